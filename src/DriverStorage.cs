/*
 * Keeps one model's symbol datastore: a list of data types, each addressed by its position in the
 * list, and a name-sorted table of symbols. Both are turned into and out of a byte block held by
 * an EXTFile. Load reads a fixed header, then the data types, then the symbols. Save sizes the
 * buffer with CalculateByteLength, checks the file-size and symbol-count limits, and then writes
 * the same layout. Symbols, array base types and user-defined members all refer to data types by
 * list index, so adding and deleting types must keep those indexes and the name map in step.
 * CDataType and ArrayDim each read and write their own part of the block through a shared cursor
 * passed by ref.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using System.Runtime.InteropServices;


namespace BradeVel.Drivers.BEC_ADS
{
	public class DriverStorage
	{
        /// <summary>
        /// Written into every block that Save or GetInitSymDataBytes produces; Load refuses any
        /// block whose version is higher than this.
        /// </summary>
        private static uint m_CurrentVersion = 2;

        //general 
		private ushort m_Model;
		private string m_Name;
		private string m_TimeStamp;
		/// <summary>
		/// Read from and written to the header; nothing in this class changes it apart from the
		/// property setter.
		/// </summary>
		private uint m_RefCount;


		//iot specific
		protected ArrayList m_DataTypeList ;
		/// <summary>
		/// Maps a data type name to its position in m_DataTypeList; AddDataType and
		/// DeleteDataTypeAndUpdate keep it matching the list.
		/// </summary>
		private Hashtable m_DataTypeNameToIndex ;
		/// <summary>
		/// Ordered by the UpperCompare comparer, so GetByIndex and IndexOfKey work on that sorted
		/// order rather than on insertion order.
		/// </summary>
		protected SortedList m_SymbolList;

        private ResourceManager m_RM;
        /// <summary>
        /// Read once from BEC_ADS_Config in the constructor and used as the limit by both
        /// CheckSymbolCount overloads.
        /// </summary>
        private int m_MaxSymbolCount;

		public string Name
		{
			get{return m_Name;}
			set
			{
				// A value that is too long is dropped silently and the old name stays; no error is
				// reported.
				if (value.Length > (int)Version2Def.BEC_ADS_STR_LEN_32)
				{
					return;
				}

				m_Name = value;
			}
		}

		public string TimeStamp
		{
			get{return m_TimeStamp;}
			set
			{
				if (value.Length > (int)Version2Def.BEC_ADS_STR_LEN_32)
				{
					return;
				}

				m_TimeStamp = value ;
			}
		}

		public ushort Model
		{
			get{return m_Model;}
		}

		public uint DataTypeCount
		{
			get{return (ushort)m_DataTypeList.Count;}
		}

		public uint SymbolCount
		{
			get{return (uint) m_SymbolList.Count;}
		}

        public uint RefCount
        {
            get { return m_RefCount; }
            set { m_RefCount = value; }
        }

        /// <summary>
        /// Writes a one-byte length, then the low byte of each character, zero padded so that the
        /// whole entry fills GetStringWriteLength(length) bytes. For example, "ABCD" gives 4,
        /// 'A','B','C','D' and three zeros, which is 8 bytes. Only the low 8 bits of the length are
        /// kept.
        /// </summary>
        public static void WriteString(string strData, ref int curPos, ref byte[] symDataBytes)
        {
            int length = strData.Length;
            // the string length
            symDataBytes[curPos] = (byte)length;
            curPos++;

            // Length is always at least 1 greater than the string length
            length = GetStringWriteLength(length);
            // One byte of the padded length was already used by the length byte.
            length --;
            for (int j=0;j<length;j++)
            {			
                // string padded to be rounded to 4 byte limit
                if (j<strData.Length)
                {
                    symDataBytes[curPos] = (byte)strData[j];
                }
                else
                {
                    symDataBytes[curPos] = (byte)0;
                }
                curPos++;
            }

        }


        /// <summary>
        /// Reads with its own readPos, then moves curPos by the padded length rather than by the
        /// bytes read, so the cursor lands where WriteString stopped. For example, a length byte of
        /// 4 moves curPos by 8.
        /// </summary>
        public static void ReadString(out string strData, ref int curPos, ref byte[] symDataBytes)
        {
            strData = string.Empty;
            int readPos = curPos;
            // byte[0] contains the string length
            byte length = symDataBytes[readPos];
            readPos ++;
			       
            for (int j=0;j<(int)length;j++)
            {
                strData = string.Concat(strData, (char)symDataBytes[readPos]);
                readPos++;
            }

            // get the string length by adding the 'length' to current pointer 
            curPos += GetStringWriteLength(length);
        }

        /// <summary>
        /// Adds one byte for the length and rounds up to a multiple of 4. So 0 gives 4, 3 gives 4
        /// and 4 gives 8.
        /// </summary>
        public static int GetStringWriteLength(int length)
        {
            //Length is always atleast 1 greater than the string length
            length ++;
            byte remainder = (byte)(length%4);
            if (remainder != 0)
            {
                length += (byte)(4-remainder);
            }

            return length;
        }


		/// <summary>
		/// Example: "[X]A.B[2].C" becomes "A.B[2].C" after the first ']'. It is cut at the second
		/// dot to "A.B[2]", then at the '[' to "A.B". An address with no ']' or no dot after it
		/// yields an empty string.
		/// </summary>
		public static string GetTagNameFromAddress(string strAddress)
		{
			// Only the Named Symbol Tagnames are required for
			// requested symbol-types responses in LADDER.
			// Lets assume that to be tagnames with 1 DOT only.

			// Search for the closing square brackets, if any.
			int i = strAddress.IndexOf(']');

			if(i == -1)
				return string.Empty;

			// Start searching for a dot - after the current position i
			string strTag = strAddress.Substring(i + 1);
			i = strTag.IndexOf('.');

			if(i == -1)
				return string.Empty;

			// Search for the second dot - after the current position i.
			i = strTag.IndexOf('.',i+1);

			if(i != -1)
				strTag = strTag.Substring(0, i);

			// Search for the opening square brackets - if any.
			i = strTag.IndexOf("[");

			if(i != -1)
				strTag = strTag.Substring(0, i);

			return strTag;
		}

        /// <summary>
        /// The resource base name is "&lt;namespace&gt;.String" in the executing assembly; the
        /// symbol-count message text comes from it.
        /// </summary>
        public DriverStorage()
        {
            m_DataTypeList = new ArrayList();
            m_SymbolList = new SortedList(new UpperCompare());

            m_DataTypeNameToIndex = new Hashtable();

            string strRelativeResPath = string.Format("{0}.String", this.GetType().Namespace);
            m_RM = new ResourceManager(strRelativeResPath, System.Reflection.Assembly.GetExecutingAssembly());

            BEC_ADS_Config oConfig = new BEC_ADS_Config();
            m_MaxSymbolCount = oConfig.m_MaxSymbolCount;
        }

        /// <summary>
        /// Only the model, name and timestamp are set; the type and symbol lists stay as they are.
        /// The result is Save's result, so the size or count checks can make it false.
        /// </summary>
        public bool InitNew(EXTFile extFile)
        {
            ushort model;
            string name;
            if (extFile.GetNextModelInfo(out model, out name) == false)
                return false;

            m_Model = model;

            m_Name = name;
            m_TimeStamp = string.Empty;

            return Save(extFile);
        }

		/// <summary>
		/// Builds an empty block whose 152 bytes match the fixed part counted by
		/// CalculateByteLength. It fills in the byte length, version and a ref count of 0, and
		/// leaves every byte after them as zero.
		/// </summary>
		public static byte[] GetInitSymDataBytes()
		{
			byte[] byteData = new byte[152];
			int curPos = 0;

			// ByteLength
			byte[] bytes = System.BitConverter.GetBytes(byteData.Length);
			bytes.CopyTo(byteData, curPos);
			curPos += bytes.Length;

			// Version
			bytes = System.BitConverter.GetBytes(m_CurrentVersion);
			bytes.CopyTo(byteData, curPos);
			curPos += bytes.Length;
			
			// RefCount
			uint refCount = 0;
			bytes = System.BitConverter.GetBytes(refCount);
			bytes.CopyTo(byteData, curPos);
			curPos += bytes.Length;

			return byteData;
		}

        /// <summary>
        /// Checks that the symbol count does not exceed the configured maximum symbol count.
        /// Shows a message and returns false if it does.
        /// </summary>
        public bool CheckSymbolCount()
        {
            // The uint count and the int limit are compared as long values. The message gets the
            // limit and the excess, such as 100 and 5 for 105 symbols.
            if (SymbolCount > m_MaxSymbolCount)
            {
                MessageBox.Show(string.Format(m_RM.GetString("IOI_MSG_SYM_COUNT_EXCEED"), m_MaxSymbolCount, SymbolCount - m_MaxSymbolCount));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks whether the current symbols plus newCount would exceed the limit. The sum is done
        /// in long; with a limit of 100, 95 symbols and newCount 10, the count is 105 and the
        /// reported excess is 5.
        /// </summary>
        public bool CheckSymbolCount(int newCount)
        {
            long count = newCount + SymbolCount;
            if (count > m_MaxSymbolCount)
            {
                MessageBox.Show(string.Format(m_RM.GetString("IOI_MSG_SYM_COUNT_EXCEED"), m_MaxSymbolCount, count - m_MaxSymbolCount));
                return false;
            }
            return true;
        }


        /// <summary>
        /// Block layout: byte length, version and ref count as uint, then the name and timestamp as
        /// fixed-width UTF-16, then the type count and symbol count, then each data type and each
        /// symbol. The model is set before anything is read, so even a refused block leaves Model
        /// changed.
        /// </summary>
        public bool Load(EXTFile extFile, ushort model)
		{
			m_Model = model;

			byte[] bytes;
			extFile.GetSymbolDataBytes(m_Model, out bytes);

			int curPos = 0;            
			
			// Read only so the cursor can step past it; the value is not checked against the array
			// length.
			uint byteLength = System.BitConverter.ToUInt32(bytes, curPos);
			curPos += Marshal.SizeOf(byteLength);
            
			uint version = System.BitConverter.ToUInt32(bytes, curPos);
            // A refused version returns before the ref count, name, timestamp or lists are
            // touched.
            if (version > m_CurrentVersion)
            {
                return false;
            }

			curPos += Marshal.SizeOf(m_CurrentVersion);

			m_RefCount = System.BitConverter.ToUInt32(bytes, curPos);
			curPos += Marshal.SizeOf(m_RefCount);

			ReadName(ref curPos, ref bytes);
		
			ReadTimeStamp(ref curPos, ref bytes);
			
			uint dataTypCount = System.BitConverter.ToUInt32(bytes, curPos);
			curPos += Marshal.SizeOf(dataTypCount);
			
			uint symbolCount = System.BitConverter.ToUInt32(bytes, curPos);
			curPos += Marshal.SizeOf(symbolCount);

			// The type list, its name map and the symbols are cleared, so nothing of an earlier
			// load stays.
			m_DataTypeList.Clear();
			m_DataTypeNameToIndex.Clear();
			m_SymbolList.Clear();
			for(int j=0;j<(int)dataTypCount;j++)
			{
				CDataType cDataType = new CDataType();
				cDataType.Load(ref curPos, bytes);
				
				// Passing false keeps the leaf counts stored in the block instead of computing
				// them again.
				AddDataType(cDataType, false);
			}
			
			for(int j=0;j<(int)symbolCount;j++)
			{
				CSymbolVariable symVar = new CSymbolVariable();
				symVar.Load(ref curPos, bytes);

                // When two stored symbols match under the comparer, the later one replaces the
                // earlier.
                if (m_SymbolList.ContainsKey(symVar.Name))
                    m_SymbolList.Remove(symVar.Name);

				m_SymbolList.Add(symVar.Name, symVar);
			}

			return true;
        }

        /// <summary>
        /// Steps run in order: size the block, check the file size, check the symbol count, then
        /// write. Because the checks come first, a refused save changes neither the timestamp nor
        /// the file.
        /// </summary>
        public bool Save(EXTFile extFile)
        {
            uint byteLength = CalculateByteLength();

            byte[] symDataBytes = new byte[byteLength];
            int curPos = 0;

            if (!extFile.CheckEXTFileSize(m_Model, byteLength))
                return false;

            if (!CheckSymbolCount())
                return false;

            byte[] bytes = System.BitConverter.GetBytes(byteLength);
            bytes.CopyTo(symDataBytes, curPos);
            curPos += bytes.Length;

            bytes = System.BitConverter.GetBytes(m_CurrentVersion);
            bytes.CopyTo(symDataBytes, curPos);
            curPos += bytes.Length;

            bytes = System.BitConverter.GetBytes(m_RefCount);
            bytes.CopyTo(symDataBytes, curPos);
            curPos += bytes.Length;

            WriteName(ref curPos, ref symDataBytes);

            // Each successful save stamps the current local time in the invariant "u" pattern,
            // through the length-checked setter.
            TimeStamp = System.DateTime.Now.ToString("u", DateTimeFormatInfo.InvariantInfo);
            WriteTimeStamp(ref curPos, ref symDataBytes);

            bytes = System.BitConverter.GetBytes(DataTypeCount);
            bytes.CopyTo(symDataBytes, curPos);
            curPos += bytes.Length;

            bytes = System.BitConverter.GetBytes(SymbolCount);
            bytes.CopyTo(symDataBytes, curPos);
            curPos += bytes.Length;

            // Types are written in list order because every stored type reference is a list
            // position.
            foreach (CDataType cDataType in m_DataTypeList)
            {
                cDataType.Save(ref curPos, ref symDataBytes);
            }

            // Symbols go out in sorted-key order; Load adds them back by name, so their order does
            // not need to be kept.
            for (int i = 0; i < (int)SymbolCount; i++)
            {
                CSymbolVariable symVar = (CSymbolVariable)(m_SymbolList.GetByIndex(i));
                symVar.Save(ref curPos, ref symDataBytes);
            }

            extFile.SetSymbolDataBytes(m_Model, symDataBytes);

            return true;
        }

		/// <summary>
		/// Gives the type's name through CDataType.ToString.
		/// </summary>
		public string DataTypeNameFromIndex(int index)
		{

			if(index >= (int) DataTypeCount)
				return string.Empty;

			return m_DataTypeList[index].ToString();
		}

		/// <summary>
		/// Returns -1 for an unknown name; callers such as RemoveUnUsedDataTypes and DeleteDataType
		/// use -1 to skip a type.
		/// </summary>
		public int DataTypeIndex(string name)
		{
			if(!m_DataTypeNameToIndex.Contains(name))
				return -1;

			return (int)m_DataTypeNameToIndex[name];
		}

		public CDataType GetDataType(int index)
		{
			if(index < 0 || index >= (int)DataTypeCount)
				return null;

			return (CDataType)m_DataTypeList[index];
		}


        /// <summary>
        /// The new type is always appended, so its index is the old count. If the name already
        /// exists, the map moves to the new entry while the old entry stays in the list. The leaf
        /// count is computed after the append because GetDataTypeLeafCount finds the type by index.
        /// </summary>
        public void AddDataType(CDataType cDataType, bool bUpdateLeafCount)
        {
            int newIndex = (int)DataTypeCount;

            // Datatype container is also like an Array so also update the reverse index mapping
            m_DataTypeNameToIndex[cDataType.Name] = newIndex;

            m_DataTypeList.Add(cDataType);

            if (bUpdateLeafCount)
                SetLeafCount(newIndex);
        }

        /// <summary>
        /// Works in two passes and by name, because each deletion shifts later indexes. A type may
        /// also be removed already by an earlier recursive DeleteDataType, in which case
        /// DataTypeIndex returns -1 and it is skipped. Usage is judged once, before any deletion.
        /// </summary>
        public void RemoveUnUsedDataTypes()
        {
            ArrayList dataTypeNameList = new ArrayList();
            string inUseDataType;
            for (int i = 0; i < m_DataTypeList.Count; i++)
            {
                if (!IsDataTypeInUse((uint)i, out inUseDataType))
                {
                    dataTypeNameList.Add(((CDataType)m_DataTypeList[i]).Name);
                }
            }

            for (int i = 0; i < dataTypeNameList.Count; i++)
            {
                int dataTypeIndex = DataTypeIndex((string)dataTypeNameList[i]);
                if (dataTypeIndex != -1)
                    DeleteDataType((uint)dataTypeIndex);
            }
        }

        /// <summary>
        /// The new type takes the old slot, so references to that index now see it. The name map is
        /// not changed, so the slot stays keyed by ExistDataType's name.
        /// </summary>
        public bool ReplaceDataType(CDataType ExistDataType, CDataType NewDataType)
        {
            int existDataTypeIndex = DataTypeIndex(ExistDataType.Name);
            if (existDataTypeIndex < 0)
                return false;

            m_DataTypeList[existDataTypeIndex] = NewDataType;

            SetLeafCount(existDataTypeIndex);
            return true;
        }


        /// <summary>
        /// Adds names depth first, dependencies before the type itself, and never twice. For
        /// example, a user-defined T holding an array A of base type B yields B, A, T. Unknown
        /// names add nothing.
        /// </summary>
        public void CollectRelatedDataType(ArrayList DTList, string DTName)
        {
            CDataType cDataType = GetDataType(DataTypeIndex(DTName));
            if (cDataType != null)
            {               
                switch (BEC_ADSDef.GetElementType(cDataType.ElementType))
                {
                    case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                        CDataType cSubDataType = GetDataType((int)cDataType.ArrayInfo.BaseType);
                        if (cSubDataType != null)
                        {                                
                            CollectRelatedDataType(DTList, cSubDataType.Name);
                        }
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_UDEF:
                        foreach (CSubItem cSubItem in cDataType.SubItems)
                        {
                            CDataType cItemDataType = GetDataType((int)cSubItem.DataType);
                            if (cItemDataType != null)
                            {
                                CollectRelatedDataType(DTList, cItemDataType.Name);
                            }
                        }
                        break;
                    default:
                        break;
                }

                if (!DTList.Contains(DTName))
                    DTList.Add(DTName);
            }
        }


		/// <summary>
		/// Recomputes the count from the definitions and stores it on the type at that index.
		/// </summary>
		private void SetLeafCount(int DataTypeIndex)
		{
			uint count = 0;
			GetDataTypeLeafCount(ref count, (uint)DataTypeIndex);
			((CDataType)m_DataTypeList[DataTypeIndex]).LeafCount = count;
		}

		/// <summary>
		/// Adds the number of leaves of one type to count. A predefined type counts 1 (strings are
		/// an exception), an array counts its elements and a user-defined type counts the sum over
		/// its members.
		/// </summary>
		private void GetDataTypeLeafCount(ref uint count, uint DataTypeIndex)
		{
			CDataType cDataType = GetDataType((int)DataTypeIndex);

            switch (BEC_ADSDef.GetElementType(cDataType.ElementType))
            {
                case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
                    if ((ushort)BEC_ADS_DATATYPES.DT_STRING == cDataType.ElementType)
                    {
                        // Special Case for STRING, String take more than 1 byte per character
                        // this need to equate this into 4 bytes (2characters == 1 leafcount)
                        count += (((cDataType.BitSize / 8) - 1) / 2);
                    }
                    else
                    {
                        count += 1;
                    }
                    break;
                
                case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                    // Only a string base scales the element count. Any other base, user-defined
                    // ones included, counts one leaf per element; for example, 10 strings of
                    // BitSize 88 give 50.
                    uint elementcount = cDataType.ArrayInfo.GetArrayCount();
                    CDataType cBaseDataType = GetDataType((int)cDataType.ArrayInfo.BaseType);
                    if ((ushort)BEC_ADS_DATATYPES.DT_STRING == cBaseDataType.ElementType)
                    {
                        // Special Case for STRING, String take more than 1 byte per character
                        // this need to equate this into 4 bytes (2characters == 1 leafcount)
                        elementcount *= (((cBaseDataType.BitSize / 8) - 1) / 2);
                    }
                    count += elementcount;
                    break;
                
                case ELEMENT_TYPE.DATA_TYPE_UDEF:
                    foreach (CSubItem cSubItem in cDataType.SubItems)
                    {
                        uint localCount = 0;
                        // note we can always assume that DataTypes  will always have lower indexes than
                        // the dataTypes referencing them
                        GetDataTypeLeafCount(ref localCount, (ushort)cSubItem.DataType);
                        count += localCount;
                    }
                    break;
            }
        }


        /// <summary>
        /// A type is in use when an array has it as base type, a member has it as type, or a symbol
        /// has it as type. strParentDataType names the referring type; it stays empty when the user
        /// is a symbol or when nothing uses it.
        /// </summary>
        public bool IsDataTypeInUse(uint uiDataType, out string strParentDataType)
        {
            strParentDataType = string.Empty;
            foreach (CDataType cDataType in m_DataTypeList)
            {
                switch (BEC_ADSDef.GetElementType(cDataType.ElementType))
                {
                    case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                        if (cDataType.ArrayInfo.BaseType == uiDataType)
                        {
                            strParentDataType = cDataType.Name;
                            return true;
                        }
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_UDEF:
                        foreach (CSubItem subItem in cDataType.SubItems)
                        {
                            if (subItem.DataType == uiDataType)
                            {
                                strParentDataType = cDataType.Name;
                                return true;
                            }
                        }
                        break;
                }
            }

            for (int i = 0; i < (int)SymbolCount; i++)
            {
                if (((CSymbolVariable)m_SymbolList.GetByIndex(i)).DataType == uiDataType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes a type only when nothing uses it, then tries to delete the types it refers to.
        /// Each of those is deleted only if it is no longer used either.
        /// </summary>
        public void DeleteDataType(uint uiDataType)
        {
            try
            {
                string strParentDataType;
                if (IsDataTypeInUse(uiDataType, out strParentDataType))
                {
                    return;
                }

                CDataType cDataType = GetDataType((int)uiDataType);
                if(cDataType == null)
                    return;

                switch (BEC_ADSDef.GetElementType(cDataType.ElementType))
                {
                    case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
                        DeleteDataTypeAndUpdate(cDataType.Name);
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                        DeleteDataTypeAndUpdate(cDataType.Name);
                        // The parent has already been removed, so it no longer counts as a user of
                        // its base type. The recursion stops at the first type that is still used.
                        DeleteDataType(cDataType.ArrayInfo.BaseType);
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_UDEF:
                        // The removed type's own member indexes were not shifted by the deletion;
                        // the lookups below resolve correctly for members whose types sit before
                        // it in the list.
                        DeleteDataTypeAndUpdate(cDataType.Name);
                        {
                            // remove double entry DataTypes
                            SortedList alreadyProcessedList = new SortedList();
                            // A member type used by several subitems is collected once by name, so
                            // it is deleted at most once.
                            foreach (CSubItem subItem in cDataType.SubItems)
                            {
                                CDataType subDataType = GetDataType((int)subItem.DataType);
                                if (subDataType != null)
                                {
                                    if (!alreadyProcessedList.ContainsKey(subDataType.Name))
                                        alreadyProcessedList.Add(subDataType.Name, subDataType.Name);
                                }
                            }
                            for (int i = 0; i < alreadyProcessedList.Count; i++)
                            {
                                string subDataTypeName = (string)alreadyProcessedList.GetByIndex(i);
                                int subDTIndex = DataTypeIndex(subDataTypeName);
                                if (subDTIndex !=  -1)
                                {
                                    DeleteDataType((uint)subDTIndex);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {                
                int i = ex.Message.Length; // dummy operation
            }
        }

        /// <summary>
        /// Removes the type and renumbers every reference above it. For example, deleting index 2
        /// of 5 moves the types at 3 and 4 to 2 and 3, and references to 3 and 4 become 2 and 3.
        /// References equal to 2 are left as they are, so callers must have checked that nothing
        /// uses the type.
        /// </summary>
        private void DeleteDataTypeAndUpdate(string strDataTypeName)
        {
            try
            {                
                int deleteIndex = DataTypeIndex(strDataTypeName);
                if (deleteIndex == -1)
                    return;
                m_DataTypeNameToIndex.Remove(strDataTypeName);

                m_DataTypeList.RemoveAt(deleteIndex);

                for (int i = 0; i < (int)SymbolCount; i++)
                {
                    CSymbolVariable symVar = (CSymbolVariable)m_SymbolList.GetByIndex(i);
                    // The ulong casts compare the unsigned stored index with the int position
                    // without a sign problem.
                    if ((ulong)symVar.DataType > (ulong)deleteIndex)
                        symVar.DataType -= 1;
                }

                foreach (CDataType cDataType in m_DataTypeList)
                {
                    switch (BEC_ADSDef.GetElementType(cDataType.ElementType))
                    {
                        case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                            if ((ulong)cDataType.ArrayInfo.BaseType > (ulong)deleteIndex)
                                cDataType.ArrayInfo.BaseType -= 1;
                            break;
                        case ELEMENT_TYPE.DATA_TYPE_UDEF:
                            foreach (CSubItem subItem in cDataType.SubItems)
                            {
                                if ((ulong)subItem.DataType > (ulong)deleteIndex)
                                    subItem.DataType -= 1;
                            }
                            break;
                    }
                }
                // The map is renumbered last, after every stored reference has been shifted.
                foreach (CDataType cDataType in m_DataTypeList)
                {
                    int inx = (int)m_DataTypeNameToIndex[cDataType.Name];
                    if (inx != -1 && inx > deleteIndex)
                    {
                        m_DataTypeNameToIndex[cDataType.Name] = inx - 1;
                    }
                }

            }
            catch (Exception ex)
            {
                int i = ex.Message.Length; // dummy operation
            }
        }

		/// <summary>
		/// The index is a position in the sorted order, not the order in which symbols were added;
		/// out-of-range indexes give null.
		/// </summary>
		public CSymbolVariable GetSymbolVariable(int symIndex)
		{
			if((symIndex < 0) || (symIndex >= m_SymbolList.Count))
				return null;

			return (CSymbolVariable)m_SymbolList.GetByIndex(symIndex);
		}
		
		/// <summary>
		/// SortedList.Add throws on a duplicate key; otherwise this returns true.
		/// </summary>
		public bool AddSymbolVariable(CSymbolVariable symVar)
		{
			m_SymbolList.Add( symVar.Name, symVar);
			return true;
		}
		
		/// <summary>
		/// The symbol is removed before its type is tested, so it no longer counts as a user of
		/// that type. A missing name makes the lookup return null; the resulting exception is
		/// caught and nothing changes.
		/// </summary>
		public void DeleteSymbolVariable(string name, bool bDeleteDataType)
		{
            try
		    {
                uint dataType = ((CSymbolVariable)m_SymbolList[name]).DataType;
                m_SymbolList.Remove(name);
                if (bDeleteDataType)
                    DeleteDataType(dataType);
                
		    }
		    catch (Exception ex)
		    {	
			    int i = ex.Message.Length; // dummy operation
		    }            
        }
		
		/// <summary>
		/// Removes by sorted position and leaves the symbol's data type in the list.
		/// </summary>
		public void DeleteSymbolVariable(ushort symIndex)
		{
                      
            m_SymbolList.RemoveAt((int)symIndex);
        }

		/// <summary>
		/// Searches with the list's comparer and returns -1 when no key matches.
		/// </summary>
		public int GetSymbolIndex(string symName)
		{

            return m_SymbolList.IndexOfKey(symName);
        }

		/// <summary>
		/// Example: 152 fixed bytes plus types and symbols totalling 30 gives 182, which pads to
		/// 184. Save allocates exactly this size, so each SizeOf must match what the matching Save
		/// writes.
		/// </summary>
		public uint CalculateByteLength()
		{
			uint length = 152; // size of fixed members of the Symbol Datastore

			foreach (CDataType cDataType in m_DataTypeList)
			{
                length += cDataType.SizeOf();
			}

			for (int i = 0; i < (int)SymbolCount; i++)
			{
				CSymbolVariable syVar = (CSymbolVariable)m_SymbolList.GetByIndex(i);
				length += syVar.SizeOf();
			}
			
			// pad to 1 word bourndary
			uint padbyte = length % 4;
			if (padbyte != 0)
			{
				length += (uint)(4 - padbyte);
			}

			return length;
		}

        /// <summary>
        /// A name may start with an underscore, a bracket or an ASCII letter. Later characters may
        /// also be ':' or a digit.
        /// </summary>
        public bool IsValidSymbolName(string strSymbolName)
        {
            if (strSymbolName.Length <= 0 || strSymbolName.Length > (int)Version4Def.BEC_ADS_STR_LEN_40)
            {
                return false;
            }

            if (!IsValidFirstSymbolNameChar(strSymbolName[0]))
            {
                return false;
            }

            for (int i = 1; i < strSymbolName.Length; i++)
            {
                if (!IsValidSymbolNameChar(strSymbolName[i]))
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsValidSymbolNameChar(char c)
        {
            return (IsValidFirstSymbolNameChar(c)
                || (c == ':')
                || IsAsciiDigit(c));
        }

        private bool IsValidFirstSymbolNameChar(char c)
        {
            return ((c == '_')
                || (c == '[')
                || (c == ']')
                || ((c >= 'A') && (c <= 'Z'))
                || ((c >= 'a') && (c <= 'z')));
        }

        private bool IsAsciiDigit(char c)
        {
            return ((c >= '0') && (c <= '9'));
        }

        /// <summary>
        /// A double underscore anywhere is rejected. As in symbol names, only ASCII letters and
        /// digits are accepted, because WriteString keeps only the low byte of each character.
        /// </summary>
        public bool IsValidDataTypeName(string strDTName)
        {
            if (strDTName.Length <= 0 || strDTName.Length > (int)Version4Def.BEC_ADS_STR_LEN_40 || strDTName.IndexOf("__") != -1)
            {
                return false;
            }

            // Unlike symbol names, brackets are allowed in no position.
            if (!IsValidFirstDataTypeNameChar(strDTName[0]))
            {
                return false;
            }

            for (int i = 1; i < strDTName.Length; i++)
            {
                if (!IsValidDataTypeNameChar(strDTName[i]))
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsValidDataTypeNameChar(char c)
        {
            return IsValidFirstDataTypeNameChar(c) || (c == ':') || IsAsciiDigit(c);
        }

        private bool IsValidFirstDataTypeNameChar(char c)
        {
            return (c == '_') || ((c >= 'A') && (c <= 'Z')) || ((c >= 'a') && (c <= 'z'));
        }

        /// <summary>
        /// Writes exactly BEC_ADS_STR_LEN_32 characters of two bytes each, padding with zero
        /// characters. A longer name, which InitNew can set directly, is cut off.
        /// </summary>
        private void WriteName(ref int curPos, ref byte[] symDataBytes)
        {
            char c = (char)0;
            for (int i = 0; i < (int)Version2Def.BEC_ADS_STR_LEN_32; i++)
            {
                if (i < Name.Length)
                {
                    c = Name[i];
                }
                else
                {
                    c = (char)0;
                }
                byte[] bytes = System.BitConverter.GetBytes(c);
                bytes.CopyTo(symDataBytes, curPos);
                curPos += bytes.Length;
            }
        }

        private void WriteTimeStamp(ref int curPos, ref byte[] symDataBytes)
        {
            char c = (char)0;
            for (int i = 0; i < (int)Version2Def.BEC_ADS_STR_LEN_32; i++)
            {
                if (i < TimeStamp.Length)
                {
                    c = TimeStamp[i];
                }
                else
                {
                    c = (char)0;
                }
                byte[] bytes = System.BitConverter.GetBytes(c);
                bytes.CopyTo(symDataBytes, curPos);
                curPos += bytes.Length;
            }
        }

        /// <summary>
        /// Reads the same fixed width back. Adding to the zeroed array is the same as assigning,
        /// and trailing zero characters stay part of m_Name.
        /// </summary>
        private void ReadName(ref int curPos, ref byte[] symDataBytes)
        {
            char c;
            char[] name = new char[(int)Version2Def.BEC_ADS_STR_LEN_32];
            for (int i = 0; i < (int)Version2Def.BEC_ADS_STR_LEN_32; i++)
            {
                c = System.BitConverter.ToChar(symDataBytes, curPos);
                name[i] += c;
                curPos += 2;
            }
            m_Name = new string(name);
        }

		private void ReadTimeStamp(ref int curPos, ref byte[] symDataBytes)
		{
			char c;
			char[] timeStamp = new char[(int)Version2Def.BEC_ADS_STR_LEN_32];
			for (int i = 0; i < (int)Version2Def.BEC_ADS_STR_LEN_32; i ++)
			{
				c = System.BitConverter.ToChar(symDataBytes, curPos);
				timeStamp[i] += c;
				curPos += 2;
			}
			m_TimeStamp = new string(timeStamp);
		}
    }

	/// <summary>
	/// Describes one data type, which is predefined, an array with dimensions, or user-defined with
	/// a list of subitems. It writes its name, bit size, leaf count, element type, element count
	/// and then the kind-specific part.
	/// </summary>
	public class CDataType
	{
		// persistent values
		private string m_Name = string.Empty;
        private string m_TypeName = string.Empty;
        private uint m_Decoration;

		private uint m_BitSize;

        private uint m_LeafCount;
        
        protected ushort m_ElementType;
		private ushort m_ElementCnt; // no of array dimensions or no of subitems

		private SubTypeArray		m_ArrayType = new SubTypeArray();  // array dimension
        private ArrayList m_SubItemList = new ArrayList(); // subitem list for dtype = user defined

		public string Name 
		{
			get{return m_Name;}
			set
			{
                if (m_Name.Length <= (int)Version4Def.BEC_ADS_STR_LEN_40)
                {
                    m_Name = value;
                }
			}
		}

        public string TypeName
        {
            get{return m_TypeName;}
            set
            {
                if (m_TypeName.Length <= (int)Version4Def.BEC_ADS_STR_LEN_40)
                {
                    m_TypeName = value;
                }
            }
        }

        public uint Decoration
        {
            get { return m_Decoration; }
            set { m_Decoration = value; }
        }

		public uint BitSize
		{
			get{return m_BitSize;}
			set{m_BitSize = value;}
		}

        public uint LeafCount
        {
            get { return m_LeafCount; }
            set { m_LeafCount = value; }
        }

		public ushort ElementType
		{
			get{return m_ElementType;}
			set {m_ElementType = value;}
		}
 
		public ushort ElementCount
		{
			get{return m_ElementCnt;}
			set{m_ElementCnt = value;}
		}

        public virtual SubTypeArray ArrayInfo
        {
            get { return m_ArrayType; }
            set { m_ArrayType = value; }
        }

        public ArrayList SubItems
        {
            get { return m_SubItemList; }
            set { m_SubItemList = value; }
        }
        
		#region override functions
        /// <summary>
        /// Must equal what Save writes. For a predefined type named "INT" that is 4 + 4 + 4 + 2 + 2
        /// = 16 bytes.
        /// </summary>
        public virtual uint SizeOf()
        {
            uint count = (uint)
                   (Marshal.SizeOf(m_BitSize)               // Bitsize
                  + Marshal.SizeOf(m_LeafCount)             // LeafCount
                  + DriverStorage.GetStringWriteLength(Name.Length) // Name
                  + Marshal.SizeOf(m_ElementType)           // Element Type
                  + Marshal.SizeOf(m_ElementCnt));          // Element Count + array dimension


            switch (BEC_ADSDef.GetElementType(ElementType))
            {
                case ELEMENT_TYPE.DATA_TYPE_ARRAY:  	    // Array Info                
                        count += m_ArrayType.SizeOf();
                    
                    break;
                case ELEMENT_TYPE.DATA_TYPE_UDEF:
                    // subitem list       
                    foreach (CSubItem subitem in SubItems)
                        count += subitem.SizeOf();

                    break;
                case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
                default:
                    break;
            }

            return count;
        }
		#endregion

        #region Load/Save/Compare
        public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// The name is read into the field directly, past the length check of the setter. The
		/// stored element count gives the number of array dimensions or the number of subitems.
		/// </summary>
		public virtual void Load(ref int curPos, byte[] symDataBytes)
		{
            DriverStorage.ReadString(out m_Name, ref curPos, ref symDataBytes);

			BitSize = System.BitConverter.ToUInt32(symDataBytes, curPos) ;
			curPos += Marshal.SizeOf(BitSize);

			m_LeafCount = System.BitConverter.ToUInt32(symDataBytes, curPos);
			curPos += Marshal.SizeOf(m_LeafCount);

			ElementType = System.BitConverter.ToUInt16(symDataBytes, curPos);
			curPos += Marshal.SizeOf(ElementType);

			ushort elementCount = System.BitConverter.ToUInt16(symDataBytes, curPos);
			curPos += Marshal.SizeOf(elementCount);
			m_ElementCnt = elementCount;

			// read remaining data depending on ElementType
            SubItems.Clear();
			switch (BEC_ADSDef.GetElementType(ElementType))
			{
				case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                    // The dimension count is set before the array data is read.
                    m_ArrayType.Dimension = elementCount;
					m_ArrayType.Load(ref curPos, symDataBytes);
	                break;
				case ELEMENT_TYPE.DATA_TYPE_UDEF:
					for (int i=0;i<elementCount;i++)
					{
						// add subitem form the data store
						CSubItem cSubItem = new CSubItem();
						cSubItem.Load(ref curPos, symDataBytes);
						m_SubItemList.Add(cSubItem);
					}
					break;
				case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
				default:
					break;
			}
		}

		/// <summary>
		/// The element count written is taken from the array dimension or the subitem count, not
		/// from ElementCount; predefined types write 0.
		/// </summary>
		public virtual void Save(ref int curPos, ref byte[] symDataBytes)
		{
            DriverStorage.WriteString(m_Name, ref curPos, ref symDataBytes);
            
            byte[] bytes = System.BitConverter.GetBytes(BitSize);
			bytes.CopyTo(symDataBytes, curPos);
			curPos += bytes.Length;

			bytes = System.BitConverter.GetBytes(m_LeafCount);
			bytes.CopyTo(symDataBytes, curPos);
			curPos += bytes.Length;

			bytes = System.BitConverter.GetBytes(ElementType);
			bytes.CopyTo(symDataBytes, curPos);
			curPos += bytes.Length;

			ushort elementCount = 0;

			switch (BEC_ADSDef.GetElementType(ElementType))
			{
				case ELEMENT_TYPE.DATA_TYPE_ARRAY:
					elementCount = m_ArrayType.Dimension;
					break;
				case ELEMENT_TYPE.DATA_TYPE_UDEF:
					elementCount = (ushort)m_SubItemList.Count;
					break;
				default:
					break;
			}

			bytes = System.BitConverter.GetBytes(elementCount);
			bytes.CopyTo(symDataBytes, curPos);
			curPos += bytes.Length;

			// save remaining data depending on ElementType
			switch (BEC_ADSDef.GetElementType(ElementType))
			{
				case ELEMENT_TYPE.DATA_TYPE_ARRAY:
					m_ArrayType.Save(ref curPos, ref symDataBytes);
					break;
				case ELEMENT_TYPE.DATA_TYPE_UDEF:
					foreach (CSubItem cSubItem in m_SubItemList)
					{						
                        // subitem data
						cSubItem.Save(ref curPos, ref symDataBytes);
					}
					break;
				case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
				default:
					break;
			}
		}

        /// <summary>
        /// Compares bit size, element type, element count, then the array info or each subitem in
        /// order. Name and LeafCount are not compared, so types with different names can compare
        /// equal.
        /// </summary>
        public bool Compare(CDataType cDest)
        {
            bool equal = ((BitSize == cDest.BitSize) && (BitSize == cDest.BitSize) && (ElementType == cDest.ElementType)
                        && (ElementCount == cDest.ElementCount));
            if (equal == true)
            {
                switch (BEC_ADSDef.GetElementType(ElementType))
                {
                    case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                        equal = ArrayInfo.Compare(cDest.ArrayInfo);
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_UDEF:
                        equal = (SubItems.Count == cDest.SubItems.Count);
                        for (int i = 0; (i < SubItems.Count) && (equal != false); i++)
                        {
                            CSubItem cSubItem = (CSubItem)SubItems[i];
                            CSubItem cDestSubItem = (CSubItem)cDest.SubItems[i];
                            equal = cSubItem.Compare(cDestSubItem);
                        }
                        break;
                    default:
                        break;
                }
            }

            return equal;
        }
		#endregion
	}

	#region SubTypeArray
    /// <summary>
    /// Holds one array dimension as a lower bound and an element count; it occupies 8 bytes in the
    /// block.
    /// </summary>
    public class ArrayDim
    {
        private int m_LBound = 0;
        public int LowerBound
        {
        
            get { return m_LBound; }
            set { m_LBound = value; }
        }

        private uint m_NoOfElements = 0;
        public int UpperBound
        {
            get
            {
                // Computed in ulong and cut back to int, which still gives the signed result. For
                // example, lower -1 with 3 elements gives 1, and lower 0 with 0 elements gives -1.
                return (int)((ulong)m_LBound + ((ulong)m_NoOfElements - 1));
            }
        }

        public uint ElementCnt
        {
            get { return m_NoOfElements; }
            set { m_NoOfElements = value; }
        }


        public uint SizeOf()
        {
            return (uint)
                (Marshal.SizeOf(m_LBound)  // lower bound of array
                + Marshal.SizeOf(m_NoOfElements)); // number of elements
        }

		
		/// <summary>
		/// Example: lower bound 0 with 10 elements prints "0..9".
		/// </summary>
		public override string ToString()
		{
			return LowerBound.ToString() + ".." + UpperBound.ToString();
		}

	    public uint GetElementCount()
		{
            return m_NoOfElements;
		}

        /// <summary>
        /// Reads the int lower bound then the uint count, 4 bytes each, in the same order Save
        /// writes them.
        /// </summary>
        public void Load(ref int curPos, byte[] symDataBytes)
        {
            LowerBound = System.BitConverter.ToInt32(symDataBytes, curPos);
            curPos += Marshal.SizeOf(LowerBound);

            ElementCnt = System.BitConverter.ToUInt32(symDataBytes, curPos);
            curPos += Marshal.SizeOf(ElementCnt);
        }

        public void Save(ref int curPos, ref byte[] symDataBytes)
        {
            byte[] bytes = System.BitConverter.GetBytes(LowerBound);
            bytes.CopyTo(symDataBytes, curPos);
            curPos += bytes.Length;

            bytes = System.BitConverter.GetBytes(ElementCnt);
            bytes.CopyTo(symDataBytes, curPos);
            curPos += bytes.Length;
        }
	}
	#endregion
}
