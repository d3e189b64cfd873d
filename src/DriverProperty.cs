/*
 * Supplies the BEC_ADS driver's editor hooks: it creates the driver API object, tag data, tag file
 * and the configuration control for each GUI group, and it reads name and maker strings from the
 * namespace's String resources. NodeAdded and NodeDeleted keep the per-model use counts in the
 * symbol file store (EXTFile) in step with units being added or removed, for models 1 to 0x20. The
 * three ExtraSoftPLCInfo methods send models 1–32 to the driver API. When tag PLC mode is active,
 * they send other models to the tag manager or the base class. NewGUI stores the driver ID and
 * this instance in static fields, and NewDriverTagDataHelper reads that stored ID.
 */
using System;
using System.Text;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.Drivers.BEC_ADS.TagData;

namespace BradeVel.Drivers.BEC_ADS
{
    public class DriverProperty : BradeVel.BaseClasses.EditDriver.DriverProperty
    {
        /// <summary>
        /// Static, so every instance shares it; it stays 0 until the first NewGUI call and
        /// afterwards holds the ID of the most recent call.
        /// </summary>
        public static uint m_DriverID = 0;
        public static BradeVel.BaseClasses.EditDriver.DriverProperty _DrvProp = null;

        public DriverProperty()
        {
        }

        protected override IDriverAPIs NewDriverAPIsHelper()
        {
            return new DriverAPIs();
        }

        public override DriverTagData NewDriverTagDataHelper()
        {
            // Uses the static m_DriverID rather than a parameter, so the PLC code comes from
            // whichever driver last went through NewGUI (or GetPropertySummary, which calls
            // NewGUI).
            return new BEC_ADS_DriverTagData(GetPlcCode(m_DriverID), true, this);
        }

        public override TagFile NewTagFileHelper()
        {
            return new BEC_ADS_TagFile(true);
        }

        public override IDriverControl NewGUI(uint DriverID, string Group)
        {
            IDriverControl ctl = null;

            // Both statics are set before the group is checked, so even an unrecognised group
            // overwrites them.
            m_DriverID = DriverID;
            _DrvProp = this;

            // The three device groups all get a plain DeviceControl; any other group returns null
            // before DriverAPIs and Group are assigned.
            if (Group == "guiportlan")
            {
                ctl = new PortLANControl();
            }
            else if (Group == "guimachinelan")
            {
                ctl = new MachineLANControlTAG(this, GetPlcCode(DriverID));
            }
            else if (Group == "guibitdevice")
            {
                ctl = new DeviceControl();
            }
            else if (Group == "guiworddevice")
            {
                ctl = new DeviceControl();
            }
            else if (Group == "guidsystemdevice")
            {
                ctl = new DeviceControl();
            }
            else
            {
                return null;
            }
            ((DriverControl)ctl).DriverAPIs = DriverAPIs(DriverID);
            ((DriverControl)ctl).Group = Group;
            return ctl;
        }

        public override uint  InQuiry(uint DriverID, string Key)
        {
  	         return base.InQuiry(DriverID, Key);
        }

        public override UInt16 DeviceStringSize()
        {
            return 255;
        }

        public override object GetPropertySummary(uint DriverID, string strKey)
        {
            DriverControl ctl = null;

                // Only the node and LAN summary keys are recognised; any other key leaves ctl null
                // and the method returns null.
                switch (strKey)
                {
                    case "[node,summary]":
                        ctl = NewGUI(DriverID, "guimachinelan") as DriverControl;
                        break;
                    case "[lan,summary]":
                        ctl = NewGUI(DriverID, "guiportlan") as DriverControl;
                        break;
                }

            if (ctl == null)
            {
                return null;
            }
            else
            {
                return ctl.GetSummary();
            }
        }

        public override object GetPropertyName(uint DriverID)
        {
            // The resource base name comes from the runtime type's namespace, so a subclass in
            // another namespace would look up a different resource set.
            string strString = string.Format("{0}.String", GetType().Namespace);
            ResourceManager rmString = new ResourceManager(strString,
                                        Assembly.GetExecutingAssembly());

            return rmString.GetString("Name");
        }

        public override object GetPropertyMakerName(uint DriverID)
        {
            string strString = string.Format("{0}.String", GetType().Namespace);
            ResourceManager rmString = new ResourceManager(strString,
                                        Assembly.GetExecutingAssembly());

            return rmString.GetString("MakerName");
        }

        public override uint NodeDeleted(uint DriverID, UInt16 Model)
        {
            // Always returns 0, whether the store failed to load, the model was unused or a file
            // was deleted.
            IDriverAPIs api = DriverAPIs(DriverID);
            
            // Model 0 is skipped so its slot is never released or deleted; tag files above 0x20 are the editor's.
            if (Model > 0 && Model <= 0x20) //EXTマネージャの0型式(0x800)削除エラーを回避するために追加
            {
                EXTFile extFileMgr = new EXTFile();
                if (!extFileMgr.LoadEXTFile(api, 32))
                {
                    return 0; // Error - 'EXTFile' not opened
                }


                string FileName;
                int Counter;
                // A false result here means the model's use count is already 0 or below, so
                // nothing is released and nothing is saved.
                if (!extFileMgr.GetEXTModelInfo(Model, out FileName, out Counter))
                {
                    return 0;
                }

                //
                // 該当機器型式定義ファイルにレファレンスカウンタが1の場合のみ、削除の確認
                //
                extFileMgr.ReleaseModel(Model); // レファレンスカウンタ更新
                // Counter was read before ReleaseModel, so 1 means the unit being removed was the
                // last user. Example: count 1 drops to 0, a warning names the file, and
                // DeleteModel resets the slot. The box has only an OK button, so the user cannot
                // keep the file.
                if (Counter == 1 && DriverProperty.IsEditableExtFile(api))
                {
                    string strString = string.Format("{0}.String", GetType().Namespace);
                    ResourceManager rmString = new ResourceManager(strString,
                                                    Assembly.GetExecutingAssembly());

                    string strMsg = string.Format(rmString.GetString("MSG_TPY_DELETE_FILE"), FileName);
                    MessageBox.Show(strMsg,
                                    rmString.GetString("TITLE_TPY_DELETE_FILE"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    extFileMgr.DeleteModel(Model);
                }
                // Writes back only the changed slots, and SaveEXTFile itself does nothing when
                // editing is disabled.
                extFileMgr.SaveEXTFile();
            }
            return 0;
        }

        public override uint NodeAdded(uint DriverID, UInt16 Model)
        {
            // Returns 0 on every path. Models outside 1..0x20 leave the store untouched.
            IDriverAPIs api = DriverAPIs(DriverID);

            //
            // (1) 新規型式定義ファイルが追加された場合
            //
            if (Model > 0 && Model <= 0x20) //32を超える型式については何も行わない
            {
                EXTFile extFileMgr = new EXTFile();
                if (!extFileMgr.LoadEXTFile(api, 0x20)) // Error - 'EXTFile' not opened
                {
                    return 0;
                }

                // (2) レファレンスカウンタの更新
                // レファレンスカウンタは使用されてるユニット台数が記録される。
                if (IsEditableExtFile(api))
                {
                    // The count goes up only when editing is allowed. Otherwise the added unit is
                    // not counted, and a later NodeDeleted for it would decrement a count it never
                    // raised.
                    extFileMgr.AddRefModel(Model);
                }
                extFileMgr.SaveEXTFile();
            }
            return 0;
        }

        public override bool NeedExtraSoftPLCInfo(uint DriverID, UInt16 Model)
        {
            IDriverAPIs api = DriverAPIs(DriverID);

            // IsTagPlc and TagManager come from the base class. Without both, every model goes
            // straight to the driver API.
            if (IsTagPlc && TagManager != null)
            {
                if (Model >= 1 && Model <= 32)
                {
                    return DriverAPIs(DriverID).NeedExtraSoftPLCInfo((UInt16)Model);
                }
                else
                {
                    // In tag PLC mode, models outside 1–32 count as needing extra info only when
                    // the tag manager recognises them as a tag PLC type for this driver's PLC
                    // code.
                    return TagManager.IsTagPLCType(GetPlcCode(DriverID), Model);
                }
            }
            else
            {
                return DriverAPIs(DriverID).NeedExtraSoftPLCInfo(Model);
            }

        }

        public override uint ObtainExtraSoftPLCInfo(uint DriverID, UInt16 Model, string[] AddressList, out byte[] Data)
        {
            IDriverAPIs api = DriverAPIs(DriverID);

            // Same routing as NeedExtraSoftPLCInfo, except that models outside 1–32 are handed to
            // the base implementation.
            if (IsTagPlc && TagManager != null)
            {
                if (Model >= 1 && Model <= 32)
                {
                    return DriverAPIs(DriverID).ObtainExtraSoftPLCInfo((UInt16)Model, AddressList, out Data);
                }
                else
                {
                    return base.ObtainExtraSoftPLCInfo(DriverID, Model, AddressList, out Data);
                }
            }
            else
            {
                return DriverAPIs(DriverID).ObtainExtraSoftPLCInfo(Model, AddressList, out Data);
            }


        }

        public override uint MergeExtraSoftPLCInfo(uint DriverID, UInt16 Model, string[] AddressList, byte[] Data)
        {
            // Mirrors ObtainExtraSoftPLCInfo so that data obtained for a model is merged back
            // through the same path.
            if (IsTagPlc && TagManager != null)
            {
                if (Model >= 1 && Model <= 32)
                {
                    return DriverAPIs(DriverID).MergeExtraSoftPLCInfo((UInt16)Model, AddressList, Data);
                }
                else
                {
                    return base.MergeExtraSoftPLCInfo(DriverID, Model, AddressList, Data);
                }

            }
            else
            {
                return DriverAPIs(DriverID).MergeExtraSoftPLCInfo(Model, AddressList, Data);
            }
        }

        /// <summary>
        /// Static so EXTFile.LoadEXTFile can use it with only an IDriverAPIs in hand.
        /// </summary>
        public static bool IsEditableExtFile(IDriverAPIs api)
        {
            // デフォルトは変更可能
            bool bEditable = true;

            try
            {
                // A null value (ToString throws) or text other than True/False in any case
                // (FormatException) lands in the catch and counts as editable.
                bEditable = Convert.ToBoolean(api["@bool@editextfile"].ToString());
            }
            catch
            {
                bEditable = true;
            }
            return bEditable;
        }

    }
}
