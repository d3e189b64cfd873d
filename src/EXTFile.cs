/*
 * Keeps an in-memory copy of the driver's symbol files, with one slot per model number from 0 up
 * to the maximum given to LoadEXTFile. Each slot holds the file bytes, a file name, the number of
 * units using it and a changed flag. LoadEXTFile must run first: it fills each slot from the
 * driver API's file data and its "extfile@modelN" entry ("count,name"), and several methods return
 * false until it has. Reference counting, deletion, renaming and data replacement each mark the
 * slot as changed. SaveEXTFile writes back only changed slots, and only when editing is allowed.
 * The remaining methods pick free slots and names, check names and cap the total size, and report
 * problems in message boxes.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.BEC_ADS
{
    public class EXTFile
    {
        /// <summary>
        /// Highest model index loaded; the slot array is one element longer so that index equals
        /// model number.
        /// </summary>
        private int m_ModelNo_Max;
        public EXTFileInfo[] m_ExtFileInfo;
        private IDriverAPIs m_api;
        /// <summary>
        /// Replaced in LoadEXTFile by the driver's editextfile setting; it only gates SaveEXTFile.
        /// </summary>
        private bool m_bEnableEdit = true;
        /// <summary>
        /// Set once by LoadEXTFile, which makes loading one-shot for each instance.
        /// </summary>
        public bool m_bEXTFileLoaded;
        private ResourceManager m_rmString;
        public uint m_ulMaxEXTFileSize;

        /// <summary>
        /// Being a struct, each m_ExtFileInfo[i].field assignment changes the array element in
        /// place, which the update methods depend on.
        /// </summary>
        public struct EXTFileInfo
        {
            public string m_strName;
            public int m_Counter;
            public bool m_bChanged;
            public byte[] m_FileData;
        }

        public EXTFile()
        {
            m_ModelNo_Max = 0;
            m_api = null;
            m_ExtFileInfo = null;
            m_bEXTFileLoaded = false;
            string strResourceName = string.Format("{0}.String", GetType().Namespace);
            m_rmString = new ResourceManager(strResourceName, Assembly.GetExecutingAssembly());
            // Upper limit in bytes on the combined size of all symbol files, including the 8-byte
            // base counted in CheckEXTFileSize; MaxEXTFileSize of BEC_ADS.xml (512 KB by default).
            m_ulMaxEXTFileSize = new BEC_ADS_Config().m_ulMaxEXTFileSize;
        }

        public bool LoadEXTFile(IDriverAPIs api, int MaxModelNumber)
        {
            // Rejects a null API or a maximum below 1 without touching any state.
            if (api == null || MaxModelNumber < 1)
            {
                return false;
            }

            // A second call returns true without reloading, even with a different API or maximum.
            if (m_bEXTFileLoaded)
            {
                return true;
            }
            m_ModelNo_Max = MaxModelNumber;
            m_api = api;
            m_ExtFileInfo = new EXTFileInfo[m_ModelNo_Max + 1];

            for (UInt16 i = 0; i <= m_ModelNo_Max; i++)
            {
                UInt64 lSize = 0;
                // The size returned through lSize is not kept; only the byte array filled into the
                // slot is used.
                m_api.GetExtFileData(
                            i, ref lSize, ref m_ExtFileInfo[i].m_FileData
                            );
                // (2) 型式ファイル名と型式ファイルを使用している機器の台数
                GetEXTModelIndexerInfo(i, out m_ExtFileInfo[i].m_strName, out m_ExtFileInfo[i].m_Counter);
                m_ExtFileInfo[i].m_bChanged = false;
            }

            m_bEnableEdit = DriverProperty.IsEditableExtFile(m_api);
            m_bEXTFileLoaded = true;

            return true;
        }

        public void SaveEXTFile()
        {
            // When the store is not loaded or editing is disabled, changes stay only in memory and
            // are lost with the instance.
            if (!m_bEXTFileLoaded || m_api == null || !m_bEnableEdit)
            {
                return;
            }

            for (UInt16 i = 0; i <= m_ModelNo_Max; i++)
            {
                if (m_ExtFileInfo[i].m_bChanged)
                {
                    // Example: count 2 and name "A" are written as "2,A", the same layout
                    // GetEXTModelIndexerInfo parses on load.
                    m_api["extfile@model" + i.ToString()] =
                            m_ExtFileInfo[i].m_Counter.ToString() + ',' +
                            m_ExtFileInfo[i].m_strName;
                    UInt64 lSize = (UInt64)m_ExtFileInfo[i].m_FileData.Length;
                    m_api.SetExtFileData(i, ref lSize, m_ExtFileInfo[i].m_FileData);
                }
            }
        }

        public void GetSymbolDataBytes(int model, out byte[] tagDataBytes)
        {
            // Hands out the slot's own array rather than a copy.
            tagDataBytes = m_ExtFileInfo[model].m_FileData;
        }

        public void SetSymbolDataBytes(int model, byte[] tagDataBytes)
        {
            m_ExtFileInfo[model].m_FileData = tagDataBytes;
            // Only this setter marks the slot changed; altering the array obtained from
            // GetSymbolDataBytes does not.
            m_ExtFileInfo[model].m_bChanged = true;
        }

        public void DeleteModel(UInt16 model)
        {
            // Clearing the name as well as the count makes the slot eligible again in
            // GetNextModelInfo.
            m_ExtFileInfo[model].m_FileData = DriverStorage.GetInitSymDataBytes();
            m_ExtFileInfo[model].m_Counter = 0;
            m_ExtFileInfo[model].m_strName = String.Empty;
            m_ExtFileInfo[model].m_bChanged = true;
        }

        /// <summary>
        /// Parses the "count,name" entry. Example: "3,Pump" gives 3 and "Pump", while "0,Pump"
        /// gives 0 and null. A missing entry or one without a comma gives 0 and null.
        /// </summary>
        private void GetEXTModelIndexerInfo(int Model, out string FileName, out int Counter)
        {
            FileName = null;
            Counter = 0;

            string strIndexer = "extfile@model" + Model.ToString();
            if (m_api == null || m_api[strIndexer] == null)
            {
                return;
            }

            string strAllInfo = m_api[strIndexer].ToString();
            int pos = strAllInfo.IndexOf(',');
            if (pos == -1)
            {
                return;
            }

            string strCounter = strAllInfo.Substring(0, pos);
            // A non-numeric count makes Int32.Parse throw, and the exception leaves LoadEXTFile.
            Counter = Int32.Parse(strCounter);
            if (Counter <= 0)
            {
                return;
            }

            FileName = strAllInfo.Substring(pos + 1);
        }

        /// <summary>
        /// Even when it returns false because the count is 0 or below, the out values hold the
        /// slot's count and name.
        /// </summary>
        public bool GetEXTModelInfo(int Model, out string FileName, out int Counter)
        {
            FileName = null;
            Counter = 0;
            if(!m_bEXTFileLoaded)
            {
                return false;
            }
            Counter = m_ExtFileInfo[Model].m_Counter;
            FileName = m_ExtFileInfo[Model].m_strName;
            if (Counter <= 0)
            {
                return false;
            }
            return true;
        }

        public bool IsValidModel(int model)
        {
            // A model counts as valid only when at least one unit uses it.
            if (!m_bEXTFileLoaded || m_ExtFileInfo[model].m_Counter <= 0)
            {
                return false;
            }
            return true;
        }

        public bool SetModelName(int Model, string FileName)
        {
            if(!m_bEXTFileLoaded)
            {
                return false;
            }
            m_ExtFileInfo[Model].m_strName = FileName;
            m_ExtFileInfo[Model].m_bChanged = true;
            return true;
        }

        public string GetModelName(int model)
        {
            // Indexes past the end yield null instead of throwing.
            if (model >= m_ExtFileInfo.Length)
            {
                return null;
            }

            return m_ExtFileInfo[model].m_strName;
        }

        public bool CheckEXTFileSize(int Model, uint NewSize)
        {
            // テキスト型式ファイルサイズチェック
            UInt32 ulTotalUsed = 8;
            // The model being resized is skipped so that its old data is not counted beside
            // NewSize; slots without data add nothing.
            for (int i = 0; i <= m_ModelNo_Max; i++)
            {
                if ((m_ExtFileInfo[i].m_FileData != null) && (i != Model))
                {
                    ulTotalUsed += (UInt32)m_ExtFileInfo[i].m_FileData.Length;
                }
            }
            // The sum here is above the cap, so the unsigned subtraction below cannot wrap. An
            // excess smaller than one EXT_FILE_SIZE_1KB divides to 0 and is raised to 1, so the
            // message never reports zero over.
            if ((ulTotalUsed + NewSize) > m_ulMaxEXTFileSize)
            {
                uint MaxSize = m_ulMaxEXTFileSize / BEC_ADS_Config.EXT_FILE_SIZE_1KB;
                uint OverSize = (ulTotalUsed + NewSize - m_ulMaxEXTFileSize) / BEC_ADS_Config.EXT_FILE_SIZE_1KB;
                if (OverSize < 1)
                {
                    OverSize = 1;
                }

                string strMsg = String.Format(m_rmString.GetString("MSG_SYMBOL_FILE_SIZE"),MaxSize,OverSize);
                MessageBox.Show(strMsg,
                        m_rmString.GetString("TITLE_SYMBOL_ERROR"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        public void GetNextName(out string strName)
        {
            int i = 1;
            // TPY_FILENAME is a format string that takes the number. Candidates are tried with
            // rising numbers until IsNameInUse finds no slot with that name.
            string strBase = m_rmString.GetString("TPY_FILENAME");
            strName = string.Format(strBase,i);
            while (IsNameInUse(strName))
            {
                strName = String.Format(strBase, i++);
            }
        }

        public bool IsNameInUse(string strName)
        {
            for (int i = 0; i < m_ExtFileInfo.Length; i++)
            {
                // The comparison ignores case and covers slot 0 too, so "ABC" and "abc" clash.
                if (string.Compare(m_ExtFileInfo[i].m_strName, strName, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsNameValid(String strName, bool bSilent)
        {
            // The trimmed copy is used only for the length check; the caller's string is
            // unchanged.
            strName = strName.Trim();
            if (strName.Length == 0 || strName.Length > (int)Version2Def.BEC_ADS_STR_LEN_32)
            {
                if (!bSilent)
                {
                    MessageBox.Show(m_rmString.GetString("MSG_TPY_FILE_NAME_ERROR"),
                                    m_rmString.GetString("TITLE_TPY_FILE_NAME_ERROR"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return false;
            }

            return true;
        }

        public bool GetNextModelInfo(out UInt16 model, out string strName)
        {
            // Starts at 1, so slot 0 is never handed out.
            model = 1;
            while (model < m_ExtFileInfo.Length)
            {
                if (m_ExtFileInfo[model].m_Counter <= 0)
                {
                    // A slot released to count 0 keeps its name and is skipped; only a slot that
                    // was never named or was cleared by DeleteModel qualifies.
                    if (m_ExtFileInfo[model].m_strName == null ||
                        m_ExtFileInfo[model].m_strName.Length <= 0)
                    {
                        GetNextName(out strName);
                        return true;
                    }
                }
                model++;
            }
            MessageBox.Show(m_rmString.GetString("MSG_SYMBOL_LIMIT"), m_rmString.GetString("TITLE_SYMBOL_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // With no free slot, the user is warned and model 0 with an empty name is returned.
            model = 0;
            strName = string.Empty;
            return false;
        }

        public void AddRefModel(UInt16 model)
        {
            // Model 0 and indexes past the array are ignored.
            if (model < 1 || model >= m_ExtFileInfo.Length)
            {
                return;
            }

            // The slot count and the RefCount kept by DriverStorage are both raised, so the two
            // records stay in step.
            m_ExtFileInfo[model].m_Counter++;
            DriverStorage storage = new DriverStorage();
            storage.Load(this,model);
            storage.RefCount++;
            storage.Save(this);
            m_ExtFileInfo[model].m_bChanged = true;
        }
        
        public bool ReleaseModel(UInt16 model)
        {
            // Model 0 is reported as released without any change, while an index past the array
            // reports false.
            if (model < 1)
            {
                return true;
            }
            if (model >= m_ExtFileInfo.Length)
            {
                return false;
            }
            // The count only decrements while positive, so it never goes below 0.
            if (m_ExtFileInfo[model].m_Counter > 0)
            {
                m_ExtFileInfo[model].m_Counter--;
                DriverStorage storage = new DriverStorage();
                storage.Load(this,model);
                storage.RefCount--;
                storage.Save(this);
            }
            // Marked changed even when the count was already 0, so SaveEXTFile rewrites that slot.
            m_ExtFileInfo[model].m_bChanged = true;
            return true;
        }
    }
}
