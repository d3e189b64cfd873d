/*
 * Copies soft-PLC symbol variables and the data types they depend on out of a driver storage into
 * a flat byte buffer, and merges such a buffer back into a storage. ObtainExtraSoftPLCInfo loads
 * the storage from the EXT file and collects the tags named in the address list. It gathers their
 * related types recursively, sizes the buffer from each record's SizeOf, and writes two counts,
 * then the types, then the tags. MergeExtraSoftPLCInfo reads that layout in the same order and
 * adds only tags missing from the target, adding their missing types first. The nested ForCopy
 * classes carry type names, which the merge resolves back to indices in the target storage.
 */
#region Using directives

using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;

using BradeVel.BaseClasses.EditDriver;
using EditDriver;

#endregion

namespace BradeVel.Drivers.BEC_ADS
{
    /// <summary>
    /// Driver-specific overrides for exchanging tag data between soft-PLC projects. The nested
    /// ForCopy types define the record format of the exchanged buffer.
    /// </summary>
    public class DriverAPIs : BradeVel.BaseClasses.EditDriver.DriverAPIs
    {
        /// <summary>
        /// Structure member record extended with the name of the member's data type, stored after
        /// the base record. The merge side looks the type up by that name rather than by the source
        /// index.
        /// </summary>
        private class SubItemForCopy : CSubItem
        {
            private string _dataType = string.Empty;

            /// <summary>
            /// Produces an empty record that Load fills during a merge.
            /// </summary>
            public SubItemForCopy() 
            {
                Name = string.Empty;
                BitOffset = 0;
                BitSize = 0;
                _dataType = string.Empty;
            }

            /// <summary>
            /// Copies the member's layout but not its DataType index. The type travels only as
            /// strDataType, and the index is assigned later from the target storage.
            /// </summary>
            public SubItemForCopy(CSubItem subItem, string strDataType)
            {
                Name =  subItem.Name;
                BitOffset = subItem.BitOffset;
                BitSize = subItem.BitSize;
                _dataType = strDataType;
            }

            /// <summary>
            /// The size has to cover exactly what Save writes, the base record plus the encoded
            /// type name, because the export buffer is allocated from the summed SizeOf values.
            /// </summary>
            public override uint SizeOf()
            {
                return (uint)(base.SizeOf() + DriverStorage.GetStringWriteLength(_dataType.Length));
            }

            /// <summary>
            /// Reads in the same order Save writes: base fields first, then the type name.
            /// </summary>
            public override void Load(ref int curPos, byte[] dataBytes)
            {
                base.Load(ref curPos, dataBytes);
                DriverStorage.ReadString(out _dataType, ref curPos, ref dataBytes);
            }

            public override void Save(ref int curPos, ref byte[] dataBytes)
            {
                base.Save(ref curPos, ref dataBytes);
                DriverStorage.WriteString(_dataType, ref curPos, ref dataBytes);
            }

            public string DataTypeName
            {
                set { _dataType = value; }
                get { return _dataType; }
            }

            /// <summary>
            /// DataTypeInfo receives the carried type name. DataType is whatever index was set
            /// before the call, which AddDataTypes assigns from the target storage.
            /// </summary>
            public void CopyTo(CSubItem cSubItem)
            {
                cSubItem.BitOffset = BitOffset;
                cSubItem.BitSize = BitSize;
                cSubItem.DataType = DataType;
                cSubItem.Name = Name;
                cSubItem.DataTypeInfo = DataTypeName;
            }

        }

        /// <summary>
        /// Array description whose BaseTypeName carries the element type's name through the buffer.
        /// The BaseType index is resolved again on the merge side.
        /// </summary>
        public class SubArrayForCopy : SubTypeArray
		{
			public SubArrayForCopy() 
			{
                Dim0Info = new ArrayDim();
                Dim1Info = new ArrayDim();
                Dim2Info = new ArrayDim();
                Dimension = 0;
                BaseTypeName = string.Empty;
			}

			/// <summary>
			/// BaseType is not taken from subArray here; only the name passed by the caller is
			/// kept.
			/// </summary>
			public SubArrayForCopy(SubTypeArray subArray, string strDataType)
			{
                Dim0Info = subArray.Dim0Info;
                Dim1Info = subArray.Dim1Info;
                Dim2Info = subArray.Dim2Info;
                Dimension = subArray.Dimension;
                BaseTypeName = strDataType;
			}

            public override uint SizeOf()
            {
                return (uint)(base.SizeOf() + DriverStorage.GetStringWriteLength(BaseTypeName.Length));
            }

            /// <summary>
            /// The base array record is read first, then the base type name, mirroring Save.
            /// </summary>
            public override void Load(ref int curPos, byte[] dataBytes)
            {
                base.Load(ref curPos, dataBytes);
                string strName;
                DriverStorage.ReadString(out strName, ref curPos, ref dataBytes);
                BaseTypeName = strName;
            }

            public override void Save(ref int curPos, ref byte[] dataBytes)
            {
                base.Save(ref curPos, ref dataBytes);
                DriverStorage.WriteString(BaseTypeName, ref curPos, ref dataBytes);
            }

            /// <summary>
            /// BaseType must already hold a target index when this runs during a merge, since it is
            /// copied as is.
            /// </summary>
            public void CopyTo(SubTypeArray subtypeArray)
            {
                subtypeArray.Dimension = Dimension;
                subtypeArray.BaseTypeName = BaseTypeName;
                subtypeArray.BaseType = BaseType;
                subtypeArray.Dim0Info = Dim0Info;
                subtypeArray.Dim1Info = Dim1Info;
                subtypeArray.Dim2Info = Dim2Info;
            }
        }

        /// <summary>
        /// Full type record for the buffer, serialized as name, BitSize, LeafCount, ElementType and
        /// a 16-bit count. That header is followed by one array record or one SubItemForCopy per
        /// member, depending on the element kind.
        /// </summary>
        public class DataTypeForCopy : CDataType
        {
            /// <summary>
            /// Defaults to 0, which is INIT. Only the merge sets it to EXIST or NEW.
            /// </summary>
            private DriverAPIs.DataProcessState _state;
            private string _altName = string.Empty;

            private DriverAPIs.SubArrayForCopy _subTypeArrayForCopy = new DriverAPIs.SubArrayForCopy() ;
            private ArrayList _almembers = new ArrayList();

            public DataTypeForCopy()
            {
                Name = string.Empty;
                BitSize = 0;
                LeafCount = 0;
                ElementCount = 0;
                ElementType = 0;
                _subTypeArrayForCopy = new DriverAPIs.SubArrayForCopy();
                _almembers = new ArrayList();
                _state = DriverAPIs.DataProcessState.INIT;
                _altName = string.Empty;
            }

            /// <summary>
            /// Used for predefined types, which need no array or member data; the field
            /// initializers supply empty ones.
            /// </summary>
            public DataTypeForCopy(CDataType srcType)
            {
                Name = srcType.Name;
                BitSize = srcType.BitSize;
                LeafCount = srcType.LeafCount;
                ElementCount = srcType.ElementCount;
                ElementType = srcType.ElementType;
            }

            public DataTypeForCopy(CDataType srcType, DriverAPIs.SubArrayForCopy subArrayForCopy)
            {
                Name = srcType.Name;
                BitSize = srcType.BitSize;
                LeafCount = srcType.LeafCount;
                ElementCount = srcType.ElementCount;
                ElementType = srcType.ElementType;
                _subTypeArrayForCopy = subArrayForCopy;
            }

            public DataTypeForCopy(CDataType srcType, ArrayList subMemberForCopy)
            {
                Name = srcType.Name;
                BitSize = srcType.BitSize;
                LeafCount = srcType.LeafCount;
                ElementCount = srcType.ElementCount;
                ElementType = srcType.ElementType;
                _almembers = subMemberForCopy;
            }

            /// <summary>
            /// For arrays it writes into the target's existing ArrayInfo object. For user-defined
            /// types it builds fresh CSubItem objects, so the target never holds the copy records
            /// themselves.
            /// </summary>
            public void CopyTo(CDataType cDataType)
            {
                cDataType.Name = Name;
                cDataType.BitSize = BitSize;
                cDataType.LeafCount = LeafCount;
                cDataType.ElementType = ElementType;
                cDataType.ElementCount = ElementCount;

                // Predefined and unrecognised kinds carry only the scalar fields copied above.
                switch (BEC_ADSDef.GetElementType(ElementType))
                {
                    case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                        _subTypeArrayForCopy.CopyTo(cDataType.ArrayInfo);
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_UDEF:
                        {
                            ArrayList almembers = new ArrayList();
                            for (int i = 0; i < _almembers.Count; i++)
                            {
                                CSubItem subItem = new CSubItem();
                                (_almembers[i] as SubItemForCopy).CopyTo(subItem);
                                almembers.Add(subItem);
                            }
                            cDataType.SubItems = almembers;
                        }
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
                    default:
                        break;
                }
            }

            /// <summary>
            /// Example: a user-defined type with two members adds both SubItemForCopy sizes to the
            /// fixed fields and name. A predefined type stops after the fixed part.
            /// </summary>
            public override uint SizeOf()
            {
                uint allsize = (uint)Marshal.SizeOf(BitSize) + (uint)Marshal.SizeOf(LeafCount) 
                    + (uint)DriverStorage.GetStringWriteLength(Name.Length) 
                    + (uint)Marshal.SizeOf(ElementType) + (uint)Marshal.SizeOf(ElementCount);
                switch (BEC_ADSDef.GetElementType(ElementType))
                {
                    case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                        allsize += _subTypeArrayForCopy.SizeOf();
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_UDEF:
                        for (int i = 0; i < _almembers.Count; i++)
                        {
                            allsize += (_almembers[i] as SubItemForCopy).SizeOf();
                        }
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
                    default:
                        break;
                }
                return allsize;
            }

            /// <summary>
            /// Reads the fields in Save's order. The 16-bit count read after ElementType decides
            /// how many sub-records follow.
            /// </summary>
            public override void Load(ref int curPos, byte[] dataBytes)
            {
                string strName;
                DriverStorage.ReadString(out strName, ref curPos, ref dataBytes);
                Name = strName;
                BitSize = BitConverter.ToUInt32(dataBytes, curPos);
                curPos += Marshal.SizeOf(BitSize);
                LeafCount = BitConverter.ToUInt32(dataBytes, curPos);
                curPos += Marshal.SizeOf(LeafCount);
                ElementType = BitConverter.ToUInt16(dataBytes, curPos);
                curPos += Marshal.SizeOf(ElementType);

                // For arrays this count is the dimension; for user-defined types it is the member
                // count. For other kinds it is only stored in ElementCount.
                ushort members = BitConverter.ToUInt16(dataBytes, curPos);
                curPos += Marshal.SizeOf(members);
                ElementCount = members;

                // Cleared so a reused object does not keep members from an earlier load.
                _almembers.Clear();

                switch (BEC_ADSDef.GetElementType(ElementType))
                {
                    case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                        {
                            // The dimension from the header is set before the array record is
                            // read, e.g. 2 for a two-dimensional array.
                            _subTypeArrayForCopy = new DriverAPIs.SubArrayForCopy();
                            _subTypeArrayForCopy.Dimension = members;
                            _subTypeArrayForCopy.Load(ref curPos, dataBytes);
                        }
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_UDEF:
                        {
                            // Reads exactly the announced count, so a type written with three
                            // members yields three SubItemForCopy entries.
                            for (int i = 0; i < members; i++)
                            {
                                SubItemForCopy subItem = new SubItemForCopy();
                                subItem.Load(ref curPos, dataBytes);
                                _almembers.Add(subItem);
                            }
                        }
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
                    default:
                        break;
                }
            }

            /// <summary>
            /// Writes the layout Load expects, with the name first and the payload after the count.
            /// </summary>
            public override void Save(ref int curPos, ref byte[] dataBytes)
            {
                DriverStorage.WriteString(Name, ref curPos, ref dataBytes);

                byte[] data = BitConverter.GetBytes(BitSize);
                data.CopyTo(dataBytes, curPos);
                curPos += data.Length;

                data = BitConverter.GetBytes(LeafCount);
                data.CopyTo(dataBytes, curPos);
                curPos += data.Length;

                data = BitConverter.GetBytes(ElementType);
                data.CopyTo(dataBytes, curPos);
                curPos += data.Length;

                // The count comes from the payload actually held, so Load reads back exactly the
                // records that follow. Predefined types write 0.
                ushort members = 0;
                switch (BEC_ADSDef.GetElementType(ElementType))
                {
                    case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                        members = _subTypeArrayForCopy.Dimension;
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_UDEF:
                        members = (ushort)_almembers.Count;
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
                    default:
                        break;
                }

                data = BitConverter.GetBytes(members);
                data.CopyTo(dataBytes, curPos);
                curPos += data.Length;

                // The payload must follow the count immediately, in the same kind-based switch
                // that Load uses.
                switch (BEC_ADSDef.GetElementType(ElementType))
                {
                    case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                        _subTypeArrayForCopy.Save(ref curPos, ref dataBytes);
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_UDEF:
                        {
                            for (int i = 0; i < _almembers.Count; i++)
                            {
                                (_almembers[i] as SubItemForCopy).Save(ref curPos, ref dataBytes);
                            }
                        }
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
                    default:
                        break;
                }
            }

            public string AlterName
            {
                get { return _altName;  }
                set { _altName = value; }
            }

            public DriverAPIs.DataProcessState State
            {
                get { return _state;  }
                set { _state = value; }
            }

            public ArrayList Members
            {
                get { return _almembers;  }
                set { _almembers = value; }
            }

            public DriverAPIs.SubArrayForCopy ArrayInfoForCopy
            {
                get { return _subTypeArrayForCopy;  }
                set { _subTypeArrayForCopy = value; }
            }
        }


        /// <summary>
        /// Symbol variable record with its data type name stored after the base record. State and
        /// alternate name stay in memory only and are not serialized.
        /// </summary>
        public class TagForCopy : CSymbolVariable
        {
            private DriverAPIs.DataProcessState _state;
            private string _dataType = string.Empty;
            private string _altName = string.Empty;

            public TagForCopy()
            {
                _dataType = string.Empty;
                _state = DriverAPIs.DataProcessState.INIT;
                _altName = string.Empty;
            }

            /// <summary>
            /// The source tag's DataType index is not copied; the merge assigns one from the target
            /// storage.
            /// </summary>
            public TagForCopy(CSymbolVariable srcTag, string dataTypeName)
            {
                Name = srcTag.Name;
                BitOffset = srcTag.BitOffset;
                BitSize = srcTag.BitSize;
                GroupID = srcTag.GroupID;
                _dataType = dataTypeName;
                _state = DriverAPIs.DataProcessState.INIT;
                _altName = string.Empty;
            }

            public string DataTypeName
            {
                set { _dataType = value; }
                get { return _dataType; }
            }
			
			public DriverAPIs.DataProcessState State
			{
				set { _state = value; }
				get { return _state;  }
			}

			public string AlterName
			{
				set { _altName = value; }
				get { return _altName;  }
			}

            public override uint SizeOf()
            {
                return (uint)(base.SizeOf() + DriverStorage.GetStringWriteLength(_dataType.Length));
            }

            public override void Load(ref int curPos, byte[] dataBytes)
            {
                base.Load(ref curPos, dataBytes);
                DriverStorage.ReadString(out _dataType, ref curPos, ref dataBytes);
            }

            public override void Save(ref int curPos, ref byte[] dataBytes)
            {
                base.Save(ref curPos, ref dataBytes);
                DriverStorage.WriteString(_dataType, ref curPos, ref dataBytes);
            }

            /// <summary>
            /// Returns true when name, bit offset and type name match and this tag is at least as
            /// wide as tagEntry. For example, BitSize 32 against 16 matches, but 16 against 32 does
            /// not.
            /// </summary>
            public bool CompareWith(CSymbolVariable tagEntry, string strDataTypeName)
            {
                if (Name != tagEntry.Name) return false;
                if (BitOffset != tagEntry.BitOffset) return false;
                if (BitSize < tagEntry.BitSize) return false;
                if (DataTypeName != strDataTypeName) return false;

                return true;
            }

            /// <summary>
            /// Copies everything except the type name, so DataType must already hold a target
            /// index.
            /// </summary>
            public void CopyTo(CSymbolVariable cSymVar)
            {
                cSymVar.BitOffset = BitOffset;
                cSymVar.BitSize = BitSize;
                cSymVar.DataType = DataType;
                cSymVar.GroupID = GroupID;
                cSymVar.Name = Name;
            }

        }

        /// <summary>
        /// Only INIT, EXIST and NEW are assigned in this file.
        /// </summary>
        public enum DataProcessState : int
        {
            INIT = 0,
            RENAME = 1,
            READY = 2,
            EXIST = 3,
            RNONLY = 4,
            NEW = 5
        }

		public DriverAPIs()
		{
		}
        #region use ADS Tool.CN to obtain extra soft plc tags and data types
		/// <summary>
		/// Any model number above zero requests the extra info; model 0 does not.
		/// </summary>
		public override bool NeedExtraSoftPLCInfo(ushort Model)
		{
			if (Model > 0)
				return true;
			else
				return false;
		}

        /// <summary>
        /// Returns 0 on every path. Data stays null when the model is 0 or the storage fails to
        /// load, so callers have to check Data rather than the result.
        /// </summary>
        public override uint ObtainExtraSoftPLCInfo(ushort Model, string[] AddressList, out byte[] Data)
        {
            Data = null;
            if (Model < 1) return 0;

            EXTFile PlatformEXTFile = new EXTFile();
            PlatformEXTFile.LoadEXTFile(this, 32);
            DriverStorage m_DriverStorage = new DriverStorage();
            if (!m_DriverStorage.Load(PlatformEXTFile, Model)) return 0;

            System.Collections.Hashtable tagsForPCCopy = new Hashtable(); //Key is tagname, value is paired tag and datatypeName
            System.Collections.ArrayList dataTypeForPCCopy = new ArrayList();
            System.Collections.Hashtable dataTypeNameList = new Hashtable();

            //Caluate the total data size for copy.
            uint datasize = (uint)(Marshal.SizeOf(tagsForPCCopy.Count) + Marshal.SizeOf(dataTypeForPCCopy.Count));
            // Each address is reduced to a tag name. Empty names, repeated names and names with no
            // symbol are skipped, so each tag appears once.
            for (int i = 0; i < AddressList.Length; i++)
            {
                string strTag = DriverStorage.GetTagNameFromAddress(AddressList[i]);
                if (strTag == string.Empty) continue;

                if (tagsForPCCopy.ContainsKey(strTag)) continue;

                CSymbolVariable cSymVariable = m_DriverStorage.GetSymbolVariable(m_DriverStorage.GetSymbolIndex(strTag));
                if (cSymVariable == null) continue;
                // The type is kept by name, and the merge turns it back into an index in its own
                // storage.
                string strDataType = m_DriverStorage.DataTypeNameFromIndex((int)cSymVariable.DataType);

                DriverAPIs.TagForCopy newentry = new TagForCopy(cSymVariable, strDataType);

                tagsForPCCopy.Add(strTag, newentry);
                // Tag sizes are summed here; type sizes are added only after all types are
                // gathered.
                datasize += newentry.SizeOf();
            }

            // For each tag the storage lists its related type names, and each unseen one is added.
            // AddDataTypeToList also recurses into base and member types itself.
            IDictionaryEnumerator enuTags = tagsForPCCopy.GetEnumerator();
            while (enuTags.MoveNext())
            {
                DriverAPIs.TagForCopy tagEntry = enuTags.Value as DriverAPIs.TagForCopy;
                ArrayList dataTypeList = new ArrayList();
                m_DriverStorage.CollectRelatedDataType(dataTypeList, tagEntry.DataTypeName);
                for (int j = 0; j < dataTypeList.Count; j++)
                {
                    string strDtName = dataTypeList[j] as string;
                    if (dataTypeNameList.Contains(strDtName)) continue;

                    CDataType cDataType = m_DriverStorage.GetDataType(m_DriverStorage.DataTypeIndex(strDtName));
                    AddDataTypeToList(m_DriverStorage, dataTypeForPCCopy, 
                        dataTypeNameList, cDataType);
                }
            }

            // At this point the size equals 8 bytes for the two Int32 counts plus every tag
            // record, plus each type record added here.
            for (int k = 0; k < dataTypeForPCCopy.Count; k++)
            {
                DriverAPIs.DataTypeForCopy dtCopy = dataTypeForPCCopy[k] as DriverAPIs.DataTypeForCopy;
                datasize += dtCopy.SizeOf();
            }

            Data = new byte[datasize];

            // Type count and tag count come first, and MergeExtraSoftPLCInfo reads them in that
            // order. Types precede tags, so the merge has every type definition before it
            // processes any tag.
            int offset = 0;
            byte[] data = BitConverter.GetBytes(dataTypeForPCCopy.Count);
            data.CopyTo(Data, offset);
            offset += data.Length;
            data = BitConverter.GetBytes(tagsForPCCopy.Count);
            data.CopyTo(Data, offset);
            offset += data.Length;

            for (int i = 0; i < dataTypeForPCCopy.Count; i++)
            {
                DriverAPIs.DataTypeForCopy dtCopy = dataTypeForPCCopy[i] as DriverAPIs.DataTypeForCopy;
                dtCopy.Save(ref offset, ref Data);
            }

            // Enumerated a second time to write the tags. Hashtable order is not defined, but the
            // merge does not depend on tag order.
            enuTags = tagsForPCCopy.GetEnumerator();
            while (enuTags.MoveNext())
            {
                DriverAPIs.TagForCopy tagEntry = enuTags.Value as DriverAPIs.TagForCopy;
                tagEntry.Save(ref offset, ref Data);
            }

            return 0;
        }

        /// <summary>
        /// Adds cDataType after first adding the types it depends on, so an array's base type or a
        /// structure's member types come before it in the list. The name table stops duplicates.
        /// Any exception is swallowed, leaving the list as built so far.
        /// </summary>
        private void AddDataTypeToList(DriverStorage m_DriverStorage, ArrayList dataTypeList, 
            Hashtable dataTypeNameList, CDataType cDataType)
        {
            try
            {
                if (cDataType == null) return;
                if (dataTypeNameList.Contains(cDataType.Name)) return;

                switch (BEC_ADSDef.GetElementType(cDataType.ElementType))
                {
                    case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
                        {
                            DriverAPIs.DataTypeForCopy dtCopy =
                                new DriverAPIs.DataTypeForCopy(cDataType);
                            if (!dataTypeNameList.Contains(dtCopy.Name))
                            {
                                dataTypeList.Add(dtCopy);
                                dataTypeNameList[dtCopy.Name] = dtCopy;
                            }
                        }
                        break;

                    // If the base type index resolves to nothing, the array is left out entirely.
                    case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                        {
                            CDataType basetype = m_DriverStorage.GetDataType((int)cDataType.ArrayInfo.BaseType);
                            if (basetype == null) return;

                            AddDataTypeToList(m_DriverStorage, dataTypeList, dataTypeNameList, basetype);

                            DriverAPIs.SubArrayForCopy subArrayForCopy =
                                new SubArrayForCopy(cDataType.ArrayInfo, basetype.Name);
                            DriverAPIs.DataTypeForCopy dtCopy =
                                new DriverAPIs.DataTypeForCopy(cDataType, subArrayForCopy);
                            if (!dataTypeNameList.Contains(dtCopy.Name))
                            {
                                dataTypeList.Add(dtCopy);
                                dataTypeNameList[dtCopy.Name] = dtCopy;
                            }
                        }
                        break;
                    // Members whose type index resolves to nothing are dropped. The count written
                    // later by Save then follows the kept members.
                    case ELEMENT_TYPE.DATA_TYPE_UDEF:
                        {
                            // ElementCount is used only as the initial capacity.
                            ArrayList subitems = new ArrayList((int)cDataType.ElementCount);
                            foreach (CSubItem cSubItem in cDataType.SubItems)
                            {
                                CDataType subdatatype = m_DriverStorage.GetDataType((int)cSubItem.DataType);
                                if (subdatatype != null)
                                {
                                    AddDataTypeToList(m_DriverStorage, dataTypeList, 
                                        dataTypeNameList, subdatatype);

                                    DriverAPIs.SubItemForCopy subItem =
                                        new SubItemForCopy(cSubItem, subdatatype.Name);
                                    subitems.Add(subItem);
                                }
                            }

                            DriverAPIs.DataTypeForCopy dtCopy =
                                new DriverAPIs.DataTypeForCopy(cDataType, subitems);
                            if (!dataTypeNameList.Contains(dtCopy.Name))
                            {
                                dataTypeList.Add(dtCopy);
                                dataTypeNameList[dtCopy.Name] = dtCopy;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception)
            { }
        }

        /// <summary>
        /// Result codes: 0 when nothing was added, the model is 0 or the storage fails to load. 1
        /// after the storage and EXT file are saved. 100 when saving the storage fails or any
        /// exception is thrown while reading or merging.
        /// </summary>
        public override uint MergeExtraSoftPLCInfo(ushort Model, string[] AddressList, byte[] Data)
        {
            if (Model < 1) return 0;

            try
            {
                EXTFile PlatformEXTFile = new EXTFile();
                PlatformEXTFile.LoadEXTFile(this, 32);
                DriverStorage m_DriverStorage = new DriverStorage();
                if (!m_DriverStorage.Load(PlatformEXTFile, Model)) return 0;

                bool bModified = false;
                bool BailOut = false;

                // Reads the header written by ObtainExtraSoftPLCInfo, with the type count first
                // and then the tag count.
                int offset = 0;
                int dataTypeCount = BitConverter.ToInt32(Data, offset);
                offset += Marshal.SizeOf(dataTypeCount);
                int tagCount = BitConverter.ToInt32(Data, offset);
                offset += Marshal.SizeOf(tagCount);
                ArrayList datatypes = new ArrayList();
                System.Collections.Hashtable dtNameList = new System.Collections.Hashtable();
                // Every type record has to be read, even a duplicate, to move offset on to the tag
                // records. For a repeated name the first record is kept.
                for (int i = 0; i < dataTypeCount; i++)
                {
                    DataTypeForCopy importedDataType = new DriverAPIs.DataTypeForCopy();
                    importedDataType.Load(ref offset, Data);

                    // Records whether the target already has a type of this name.
                    if(m_DriverStorage.DataTypeIndex(importedDataType.Name) != -1)
                        importedDataType.State = DriverAPIs.DataProcessState.EXIST;
                    else
                        importedDataType.State = DriverAPIs.DataProcessState.NEW;

                    if (!dtNameList.Contains(importedDataType.Name))
                    {
                        datatypes.Add(importedDataType);
                        dtNameList[importedDataType.Name] = importedDataType;
                    }
                }

                ArrayList tags = new ArrayList();
                for (int i = 0; i < tagCount; i++)
                {
                    TagForCopy importedTag = new TagForCopy();
                    importedTag.Load(ref offset, Data);
                    tags.Add(importedTag);
                }

                // Only tags whose names are absent from the target are added. Existing tags are
                // left unchanged even if their type differs.
                for (int i = 0; i < tagCount; i++)
                {
                    TagForCopy importedTag = tags[i] as TagForCopy;
                    //the imported tag does not exist in the driver
                    if (m_DriverStorage.GetSymbolIndex(importedTag.Name) == -1)
                    {
                        int dataTypeIndex = m_DriverStorage.DataTypeIndex(importedTag.DataTypeName);
                        // A missing type is built from the imported definition. If that definition
                        // is not in the buffer, or one of its dependencies cannot be resolved, the
                        // second lookup still fails and the tag is skipped.
                        if (dataTypeIndex == -1)//datatype not existed in driver
                        {
                            DataTypeForCopy dtCopy = dtNameList[importedTag.DataTypeName] 
                                as DataTypeForCopy;
                            if (dtCopy != null)
                                AddDataTypes(m_DriverStorage, datatypes, dtNameList, dtCopy);

                            dataTypeIndex = m_DriverStorage.DataTypeIndex(importedTag.DataTypeName);
                            if (dataTypeIndex == -1)
                                continue;
                        }

                        // Replaces the source index with the target index before copying.
                        importedTag.DataType = (uint)dataTypeIndex;
                        CSymbolVariable cSymVariable = new CSymbolVariable();
                        importedTag.CopyTo(cSymVariable);
                        m_DriverStorage.AddSymbolVariable(cSymVariable);
                        bModified = true;
                    }
                }

                // The storage is written back to the EXT file only when at least one tag was
                // added.
                if (bModified)
                {
                    if (!m_DriverStorage.Save(PlatformEXTFile)) 
                        return 100; //Wrong EXT file format
                    PlatformEXTFile.SaveEXTFile();

                    return 1; //Save
                }
                else if (BailOut)
                    return 2; //Cancel
            }
            catch (System.Exception)
            {
                return 100;//Wrong EXT file format
            }

            return 0;
        }

        /// <summary>
        /// Adds an imported type to the storage after its dependencies, resolving each dependency
        /// by name: first in the storage, otherwise by recursing on the imported definition. If a
        /// dependency cannot be resolved the type is not added, and exceptions are swallowed.
        /// </summary>
        private void AddDataTypes(DriverStorage m_DriverStorage, ArrayList dataTypeList, 
            Hashtable dataTypeNameList, DriverAPIs.DataTypeForCopy dtCopy)
        {
            try
            {
                if (dtCopy == null) return;
                int index = m_DriverStorage.DataTypeIndex(dtCopy.Name);
                if (index == -1)//the datatype not existed in driver
                {
                    switch (BEC_ADSDef.GetElementType(dtCopy.ElementType))
                    {
                        case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                            {
                                // Example: for an array whose base type is in the buffer but not
                                // the storage, this recurses once, adds the base, then looks up
                                // its new index.
                                int baseindex = m_DriverStorage.DataTypeIndex(dtCopy.ArrayInfoForCopy.BaseTypeName);
                                if (baseindex == -1)
                                {
                                    if (!dataTypeNameList.Contains(dtCopy.ArrayInfoForCopy.BaseTypeName))
                                        return;
                                    DriverAPIs.DataTypeForCopy baseDtCopy = 
                                        dataTypeNameList[dtCopy.ArrayInfoForCopy.BaseTypeName] as DriverAPIs.DataTypeForCopy;
                                    AddDataTypes(m_DriverStorage, dataTypeList, dataTypeNameList, baseDtCopy);

                                    baseindex = m_DriverStorage.DataTypeIndex(dtCopy.ArrayInfoForCopy.BaseTypeName);
                                }
                                if (baseindex == -1) return;
                                
                                // BaseType is set from the target index so that CopyTo writes a
                                // valid reference.
                                dtCopy.ArrayInfoForCopy.BaseType = (uint)baseindex;
                                CDataType cDataType = new CDataType();
                                dtCopy.CopyTo(cDataType);
                                m_DriverStorage.AddDataType(cDataType, true);
                            }
                            break;
                        case ELEMENT_TYPE.DATA_TYPE_UDEF:
                            // Each member's index is rewritten in place on the imported record.
                            // One unresolvable member returns before the type is added, though
                            // earlier members keep their rewritten indices.
                            foreach (DriverAPIs.SubItemForCopy subItem in dtCopy.Members)
                            {
                                int subindex = m_DriverStorage.DataTypeIndex(subItem.DataTypeName);
                                if (subindex == -1)
                                {
                                    if (!dataTypeNameList.Contains(subItem.DataTypeName))
                                        return;
                                    DriverAPIs.DataTypeForCopy memberDtCopy =
                                        dataTypeNameList[subItem.DataTypeName]
                                        as DriverAPIs.DataTypeForCopy;
                                    AddDataTypes(m_DriverStorage, dataTypeList, 
                                        dataTypeNameList, memberDtCopy);

                                    subindex = m_DriverStorage.DataTypeIndex(subItem.DataTypeName);
                                }
                                if (subindex == -1) return;

                                subItem.DataType = (uint)subindex;
                            }
                            {
                                // Reached only when every member resolved.
                                CDataType cDataType = new CDataType();
                                dtCopy.CopyTo(cDataType);
                                m_DriverStorage.AddDataType(cDataType, true);
                            }
                            break;
                        // Predefined types have no dependencies and are added as read.
                        case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
                            {
                                CDataType cDataType = new CDataType();
                                dtCopy.CopyTo(cDataType);
                                m_DriverStorage.AddDataType(cDataType, true);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (System.Exception)
            { }
        }
        #endregion
    }
}
