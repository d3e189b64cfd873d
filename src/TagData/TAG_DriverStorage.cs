/*
 * Converts imported data types, scopes and symbol variables into driver tag data types, scope
 * entries and tag entries, writing accepted and rejected items to an ImportLog together with
 * success and error counts. The constructor takes its output lists from TPY_Data. Symbols are
 * registered with AddSymbolVariable. AnalyzeDataTypes then fills the lists in a fixed order:
 * scopes first, then every source data type dispatched to the simple, array or structure builder,
 * then the built non-base types, then the tags. The builders share the DataTypeList name lookup,
 * which the tag step checks later, so a variable is accepted only when its resolved type was
 * built.
 */
using System;
using System.Collections;
using System.Text;
using BradeVel.Twincat.InfoWrapper;
using BradeVel.BaseClasses.EditDriver.TagData;
using System.Resources;
using ComTools;


namespace BradeVel.Drivers.BEC_ADS.TagData
{ 
    /// <summary>
    /// Appends its results to the list objects that TPY_Data.GetData returned. It keeps no output
    /// of its own apart from the DataTypeList lookup.
    /// </summary>
    public class TAG_DriverStorage : DriverStorage
    {
        private Hashtable ScopeHashTable = new Hashtable();

        /// <summary>
        /// These are resource keys, not message text. They are passed to AddLogWithResource or
        /// looked up through BEC_ADS_TAG_Def before being logged.
        /// </summary>
        private const String XML_INFO_ANALYZE_SUCCESS = "XML_INFO_ANALYZE_SUCCESS";
        private const String IMPORT_INFO_ENUM_IGNORED = "IMPORT_INFO_ENUM_IGNORED";
        private const String MSG_ERROR_UNKNOWN_DATATYPE = "MSG_ERROR_UNKNOWN_DATATYPE";
        private const String IMPORT_ERROR_NESTED_ARRAY_STRUCT = "IMPORT_ERROR_NESTED_ARRAY_STRUCT";
        private const String MSG_ERROR_STRING_LENGTH = "MSG_ERROR_STRING_LENGTH";

        /// <summary>
        /// The text behind this key is used as a format string, with the offending type name as its
        /// single argument.
        /// </summary>
        public const String IMPORT_ERR_UNSUPPORTED_TYPE = "IMPORT_ERR_UNSUPPORTED_TYPE";
        public const String IMPORT_ERR_RECURSED_DEFINITION = "IMPORT_ERR_RECURSED_DEFINITION";
        private const String IMPORT_EMPTY_STRCTURE = "IMPORT_EMPTY_STRCTURE";
        private const String IMPORT_SUBRANGE_ERR_IGNORED = "IMPORT_SUBRANGE_ERR_IGNORED";
        private const String IMPORT_ARRAY_OVER_6_DIM = "IMPORT_ARRAY_OVER_6_DIM";
        /// <summary>
        /// Built types keyed by name. The first type stored under a name wins, and later types with
        /// the same name are dropped. Base types are kept here too, because the tag step relies on
        /// them when it checks a variable's type.
        /// </summary>
        private Hashtable DataTypeList;
        /// <summary>
        /// Output lists received in the constructor. AnalyzeDataTypes appends to DataTypeArrayList,
        /// TagList and ScopeList.
        /// </summary>
        private ArrayList DataTypeArrayList;
        private ArrayList TagList;
        private ArrayList ScopeList;
        private ArrayList AddressInfo;
        private ImportLog _importLog;
        private CScopeAndVariables m_ScopeAndVariables;
        /// <summary>
        /// Only stores references and fetches the output lists. No analysis happens until
        /// AnalyzeDataTypes is called.
        /// </summary>
        public TAG_DriverStorage(ImportLog importLog, String Path, CScopeAndVariables scopeAndVariables, TPY_Data tpy_Data )
        {
            m_ScopeAndVariables = scopeAndVariables;
            _importLog = importLog;
            DataTypeList = new Hashtable();
            tpy_Data.GetData(out DataTypeArrayList, out TagList, out ScopeList, out AddressInfo);
        }

        /// <summary>
        /// Registers a symbol under its full name so the tag step of AnalyzeDataTypes can analyse
        /// it. A symbol must be added before that call to be included. Always returns true.
        /// </summary>
        public bool AddSymbolVariable(CScopedSymbolVariable symVar)
        {
            m_SymbolList.Add(symVar.Fullname, symVar);

            return true;
        }

        /// <summary>
        /// Builds the driver type for a predefined element type. It sizes strings, fills in range
        /// or enum details, or borrows the member layout of an already built type, then stores the
        /// result in DataTypeList unless the name is taken.
        /// </summary>
        private void AddSimpleDataType(CDataTypeEx datatype)
        {
            BEC_ADS_TagDataType BEC_ADS_TagDataType = new BEC_ADS_TagDataType(true);
            BEC_ADS_TagDataType.Name = datatype.Name;
            // BitSize is in bits, and integer division drops any partial byte, so 12 bits gives 1.
            uint byteSize = datatype.BitSize / 8;
            BEC_ADS_TagDataType.Type = BEC_ADS_TagDataType.GetTypeID(datatype.ElementTypeEnum);

            // A subrange does not become its own type here. After the warning, both the new type
            // and the source type are renamed to the base type name, so the entry stored below is
            // keyed by that base name.
            if (datatype.SubRangeMax != null || datatype.SubRangeMin != null)
            {
                _importLog.AddLog(ImportLog.DataKind.Datatype, LogList.LogKind.Warning, datatype.Name, BEC_ADS_TAG_Def.GetResourceMgr().GetString(IMPORT_SUBRANGE_ERR_IGNORED));
                datatype.Name = BEC_ADS_TagDataType.Name = BEC_ADSDef.DATA_TYPE_NAMES[(int)datatype.ElementType];
            }

            BEC_ADS_TagDataType.SubInfo = BEC_ADS_TagDataType.CreateSubInfo(BEC_ADS_TagDataType.Type);

            switch (BEC_ADS_TagDataType.Type)
            {
                case TagDataType.TypeID.TT_String:
                    BEC_ADS_TagDataType.DataSize = byteSize;

                    // One byte is dropped when more than one is present, then the size is
                    // converted to bits. For example, 81 bytes gives (81 - 1) * 8 = 640, while a
                    // 1-byte string stays at 8.
                    if (BEC_ADS_TagDataType.DataSize > 1)
                    {
                        BEC_ADS_TagDataType.DataSize -= 1;
                    }

                    BEC_ADS_TagDataType.DataSize *= 8;

                    // Oversized strings are clamped to the driver maximum and imported with a
                    // warning instead of being rejected.
                    if (BEC_ADS_TagDataType.DataSize > BEC_ADS_TagDataType.GetMaxDataSize4String())
                    {
                        BEC_ADS_TagDataType.DataSize = BEC_ADS_TagDataType.GetMaxDataSize4String();
                        _importLog.AddLogWithResource(ImportLog.DataKind.Datatype, LogList.LogKind.Warning, BEC_ADS_TagDataType.Name, MSG_ERROR_STRING_LENGTH);
                    }
                    break;

                case TagDataType.TypeID.Array:
                case TagDataType.TypeID.ComplexType:
                    // The entry must already be in DataTypeList. Otherwise UDefDataType is null
                    // and reading its SubInfo throws, so the array or structure with this name has
                    // to be built first.
                    BEC_ADS_TagDataType UDefDataType = DataTypeList[BEC_ADS_TagDataType.Name] as BEC_ADS_TagDataType;
                    BEC_ADS_TagDataType.SubInfo = UDefDataType.SubInfo;
                    break;

                case TagDataType.TypeID.SubRange:
                    if (BEC_ADS_TagDataType.SubInfo is SubRangeInfo)
                    {
                        SubRangeInfo subInfo = (SubRangeInfo)BEC_ADS_TagDataType.SubInfo;
                        TagDataType.TypeID baseType = BEC_ADS_TagDataType.GetTypeID(datatype.ElementTypeEnum);
                        subInfo.BaseType = (uint)baseType;
                        subInfo.BaseTypeName = TagDataType.GetBaseDataTypeName(baseType);

                        switch (baseType)
                        {
                            case TagDataType.TypeID.Int8:
                            case TagDataType.TypeID.Int16:
                            case TagDataType.TypeID.Int32:
                            case TagDataType.TypeID.Float:
                            case TagDataType.TypeID.Double:
                            case TagDataType.TypeID.UInt8:
                            case TagDataType.TypeID.UInt16:
                            case TagDataType.TypeID.UInt32:
                            case TagDataType.TypeID.Int64:
                            case TagDataType.TypeID.UInt64:
                            case TagDataType.TypeID.Int_LE:
                                // decimal.Parse throws on null or non-numeric text, so both bounds
                                // must be present for these base types.
                                subInfo.HighRange = decimal.Parse(datatype.SubRangeMax);
                                subInfo.LowRange = decimal.Parse(datatype.SubRangeMin);
                                break;
                            default:
                                break;
                        }
                    }

                    break;

                case TagDataType.TypeID.Enum:
                    if (BEC_ADS_TagDataType.SubInfo is EnumInfo)
                    {
                        EnumInfo subInfo = (EnumInfo)BEC_ADS_TagDataType.SubInfo;

                        // The enum base name follows the storage width: 1, 2, 4 or 8 bytes map to
                        // UInt8, UInt16, UInt32 or UInt64. A width of 3 or any other size keeps
                        // whatever base name CreateSubInfo set.
                        switch (byteSize)
                        {
                            case 1:
                                subInfo.BaseTypeName = TagDataType.GetBaseDataTypeName(TagDataType.TypeID.UInt8);
                                break;

                            case 2:
                                subInfo.BaseTypeName = TagDataType.GetBaseDataTypeName(TagDataType.TypeID.UInt16);
                                break;

                            case 4:
                                subInfo.BaseTypeName = TagDataType.GetBaseDataTypeName(TagDataType.TypeID.UInt32);
                                break;

                            case 8:
                                subInfo.BaseTypeName = TagDataType.GetBaseDataTypeName(TagDataType.TypeID.UInt64);
                                break;

                            case 3:
                            default:
                                break;
                        }

                        foreach (DictionaryEntry item in datatype.EnumList)
                        {
                            short parsedValue = 0;

                            // Only values that fit a short are kept. For example, "40000" or a
                            // non-numeric value is logged as Info and left out, while the enum
                            // itself is still imported.
                            if (short.TryParse((string)item.Value, out parsedValue))
                            {
                                EnumInfo.EnumData enumData = new EnumInfo.EnumData();
                                enumData.String = (string)item.Key;
                                enumData.Value = short.Parse((string)item.Value);
                                subInfo.EnumList.Add(enumData);
                            }
                            else
                            {
                                _importLog.AddLog(ImportLog.DataKind.Datatype, LogList.LogKind.Info, datatype.Name + "." + (string)item.Key, BEC_ADS_TAG_Def.GetResourceMgr().GetString(IMPORT_INFO_ENUM_IGNORED));
                            }
                        }
                    }
                    break;

                default:
                    BEC_ADSDef.GetElementType(datatype.ElementType);
                    break;
            }
            // Duplicate names are skipped silently, with no log entry or count.
            if (!DataTypeList.ContainsKey(BEC_ADS_TagDataType.Name))
            {
                DataTypeList.Add(datatype.Name, BEC_ADS_TagDataType);
            }
        }

        /// <summary>
        /// Builds an Array type after checking every nesting level. Any rejection logs an error,
        /// bumps the error count and returns without storing the type.
        /// </summary>
        private void AddArrayDataType(CDataTypeEx DataType)
        {
            BEC_ADS_TagDataType BEC_ADS_TagDataType = new BEC_ADS_TagDataType(true);

            // Aliases are resolved first, so the name, element type and dimensions come from the
            // aliased type. The ref only replaces this method's parameter.
            DereferenceAliases(ref DataType);
            BEC_ADS_TagDataType.Name = DataType.Name;
            BEC_ADS_TagDataType.Type = TagDataType.TypeID.Array;

            ArrayInfo subInfo = BEC_ADS_TagDataType.CreateSubInfo(TagDataType.TypeID.Array) as ArrayInfo;

            BEC_ADS_TagDataType.SubInfo = subInfo;
            subInfo.BaseTypeName = DataType.ArrayInfo.BaseTypeName;
            
            // Dereference array type
            CDataTypeEx subType = DataType;
            bool isInnerArray = false;
            bool subTypeIsSupported;
            // Walks through arrays of arrays down to the first non-array element. A structure
            // directly under the outer array is allowed. After the first step, isInnerArray is
            // true, so a structure under an inner array is rejected.
            do
            {
                // GetDataType is indexed by the numeric BaseType of the current level, so each
                // pass moves one array level deeper.
                subType = (CDataTypeEx)GetDataType((int)subType.ArrayInfo.BaseType);
                if (subType.ElementTypeEnum == BEC_ADS_DATATYPES.DT_UDEF
                    && isInnerArray)
                {
                    _importLog.AddLog(ImportLog.DataKind.Datatype, LogList.LogKind.Error,
                                DataType.Name, BEC_ADS_TAG_Def.GetResourceMgr().GetString(IMPORT_ERROR_NESTED_ARRAY_STRUCT));
                    _importLog[ImportLog.DataKind.Datatype].ErrorCount++;
                    // Returning here keeps the array out of DataTypeList, so variables of this
                    // type later fail the lookup in AnalyzeTagAndScopeInfo.
                    return;
                }
                // Each level is checked, so an unsupported element at any depth stops the whole
                // array type.
                subTypeIsSupported = IsDataTypeAvailable(BEC_ADS_TagDataType, subType);
                if (!subTypeIsSupported)
                {
                    _importLog.AddLog(ImportLog.DataKind.Datatype, LogList.LogKind.Error,
                            DataType.Name, String.Format(BEC_ADS_TAG_Def.GetString(IMPORT_ERR_UNSUPPORTED_TYPE), subType.Name));
                    _importLog[ImportLog.DataKind.Datatype].ErrorCount++;
                    return;
                }
                isInnerArray = true;
            } while (subType.ElementTypeEnum == BEC_ADS_DATATYPES.DT_ARRAY);

            SubTypeArrayEx newArrayInfo = (SubTypeArrayEx)DataType.ArrayInfo;
            // Only the outer array's own dimensions are counted here: 7 dimensions is rejected, 6
            // is accepted.
            if (newArrayInfo.DimensionArray.Count > 6)
            {
                _importLog.AddLog(ImportLog.DataKind.Datatype, LogList.LogKind.Error,
                            DataType.Name, BEC_ADS_TAG_Def.GetString(IMPORT_ARRAY_OVER_6_DIM));
                _importLog[ImportLog.DataKind.Datatype].ErrorCount++;
                return;
            }
            // Bounds are copied per dimension in source order. For example, dimensions 0..9 and
            // 1..3 give two entries, (0, 9) and (1, 3).
            foreach (ArrayDim Dimension in newArrayInfo.DimensionArray)
            {
                ArrayInfo.DimensionInfo dimensionInfo = new ArrayInfo.DimensionInfo();
                dimensionInfo.LowerBound = Dimension.LowerBound;
                dimensionInfo.UpperBound = Dimension.UpperBound;
                subInfo.DimensionList.Add(dimensionInfo);
            }
            if (!DataTypeList.ContainsKey(BEC_ADS_TagDataType.Name))
            {
                DataTypeList.Add(BEC_ADS_TagDataType.Name, BEC_ADS_TagDataType);
            }
        }

        /// <summary>
        /// Decides whether an element type can be used inside an array or structure. Strings,
        /// structures and enums pass, arrays pass unless their element name is on the reject list,
        /// invalid and unknown types fail, and everything else must map to a supported basic
        /// TypeID.
        /// </summary>
        public bool IsDataTypeAvailable(BEC_ADS_TagDataType dataTypeStruct, CDataTypeEx cSubDataType)
        {
            // The TypeID is computed up front but is used only by the default branch.
            TagDataType.TypeID newType = BEC_ADS_TagDataType.GetTypeID(cSubDataType.ElementTypeEnum);
            bool isAvailable = false;

            switch (cSubDataType.ElementTypeEnum)
            {
                case BEC_ADS_DATATYPES.DT_STRING:
                case BEC_ADS_DATATYPES.DT_UDEF:
                    isAvailable = cSubDataType != null;
                    break;
                // For an array, only its element type name is compared against the reject list.
                // The element type itself is not checked here.
                case BEC_ADS_DATATYPES.DT_ARRAY:
                    {
                        isAvailable = cSubDataType != null;
                        // Skip additional user defined types
                        foreach (string name in BEC_ADSDef.DATA_TYPE_NAMES_TO_REJECT)
                            if (name == cSubDataType.ArrayInfo.BaseTypeName)
                            {
                                isAvailable = false;
                                break;
                            }
                    }
                    break;
                case BEC_ADS_DATATYPES.DT_ENUM:
                    isAvailable = cSubDataType != null;
                    break;
                case BEC_ADS_DATATYPES.DT_INVALID:
                case BEC_ADS_DATATYPES.DT_UNKNOWN:
                    isAvailable = false;
                    break;
                case BEC_ADS_DATATYPES.DT_POINTER:
                case BEC_ADS_DATATYPES.DT_ALIAS:
                default:
                    // Pointers, aliases and all other basic types are accepted only if their
                    // TypeID is in the driver's supported basic list.
                    isAvailable = dataTypeStruct.GetSupportedBasicDataTypeIDsForEachDriver().Contains(newType);
                    break;
            }

            return isAvailable;
        }
        /// <summary>
        /// Builds a ComplexType from the structure's members. Members that fail a check are logged
        /// and dropped one by one, and the structure is stored only if at least one member
        /// survives.
        /// </summary>
        protected void AddUdefDataType(CDataType DataType)
        {
            BEC_ADS_TagDataType BEC_ADS_TagDataType = new BEC_ADS_TagDataType(true);
            BEC_ADS_TagDataType.Name = DataType.Name;
            BEC_ADS_TagDataType.Type = TagDataType.TypeID.ComplexType;

            StructureInfo subInfo = BEC_ADS_TagDataType.CreateSubInfo(TagDataType.TypeID.ComplexType) as StructureInfo;
            BEC_ADS_TagDataType.SubInfo = subInfo;
            uint bitSize = DataType.BitSize;
            subInfo.AdditionalInfo = 0;
            bool dt_predefined = false;

            for (int i = 0; i < DataType.SubItems.Count; i++)
            {
                CSubItem subItem = DataType.SubItems[i] as CSubItem;

                BEC_ADS_TagInfo BEC_ADS_TagInfo = new BEC_ADS_TagInfo(true);
                BEC_ADS_TagInfo.Name = subItem.Name;

                // Member types are looked up by numeric type id in m_DataTypeList, then resolved
                // past any aliases.
                CDataTypeEx subDataType = (CDataTypeEx)m_DataTypeList[(int)subItem.DataType];
                DereferenceAliases(ref subDataType);

                CDataTypeEx innerDataType = subDataType;
                bool foundErrors = false;

                // Walks nested arrays to the innermost element. At each level it checks the
                // dimension count and whether the next type id exists.
                while (innerDataType.ElementTypeEnum == BEC_ADS_DATATYPES.DT_ARRAY)
                {
                    if (((SubTypeArrayEx)innerDataType.ArrayInfo).DimensionArray.Count > 6)
                    {
                        _importLog.AddLog(ImportLog.DataKind.Datatype, LogList.LogKind.Error,
                                subItem.Name, String.Format(BEC_ADS_TAG_Def.GetString(IMPORT_ERR_UNSUPPORTED_TYPE), subDataType.Name));
                        _importLog[ImportLog.DataKind.Datatype].ErrorCount++;
                        foundErrors = true;
                        break;
                    }
                    // An out-of-range BaseType index is logged as an unsupported type instead of
                    // being allowed to throw.
                    if (m_DataTypeList.Count > (int)innerDataType.ArrayInfo.BaseType)
                    {
                        innerDataType = (CDataTypeEx)m_DataTypeList[(int)innerDataType.ArrayInfo.BaseType];
                    }
                    else
                    {
                        _importLog.AddLog(ImportLog.DataKind.Datatype, LogList.LogKind.Error,
                                subItem.Name, String.Format(BEC_ADS_TAG_Def.GetString(IMPORT_ERR_UNSUPPORTED_TYPE), subDataType.Name));
                        _importLog[ImportLog.DataKind.Datatype].ErrorCount++;
                        foundErrors = true;
                        break;
                    }
                }
                if (!foundErrors)
                {
                    // Only the innermost element is checked for support. The array levels above it
                    // passed the checks in the loop.
                    bool foundDataType = IsDataTypeAvailable(BEC_ADS_TagDataType, innerDataType);
                    if (!foundDataType)
                    {
                        _importLog.AddLog(ImportLog.DataKind.Datatype, LogList.LogKind.Error,
                                subItem.Name, String.Format(BEC_ADS_TAG_Def.GetString(IMPORT_ERR_UNSUPPORTED_TYPE), subDataType.Name));
                        _importLog[ImportLog.DataKind.Datatype].ErrorCount++;
                    }
                    else
                    {
                        // The member keeps the alias-resolved name of its declared type, not the
                        // innermost element name. For example, a member declared as an array of
                        // INT is named after the array type.
                        BEC_ADS_TagInfo.TypeName = subDataType.Name;
                        subInfo.MemberList.Add(BEC_ADS_TagInfo);
                    }
                }
            }

            // When all members were dropped, the structure is rejected and never reaches
            // DataTypeList.
            if (subInfo.MemberList.Count == 0)
            {
                _importLog.AddLog(ImportLog.DataKind.Datatype, LogList.LogKind.Error,
                        DataType.Name, BEC_ADS_TAG_Def.GetString(IMPORT_EMPTY_STRCTURE));
                _importLog[ImportLog.DataKind.Datatype].ErrorCount++;
                return;
            }

            if(!dt_predefined && !DataTypeList.ContainsKey(BEC_ADS_TagDataType.Name))
            {
                DataTypeList.Add(DataType.Name, BEC_ADS_TagDataType);
            }
        }

        /// <summary>
        /// Must run after all symbols are registered. The order of the steps matters: tags are
        /// checked against the DataTypeList that the type steps build.
        /// </summary>
        public void AnalyzeDataTypes() 
        {
            // The local ScopeList hides the field, which is why the output list is reached as
            // this.ScopeList.
            ArrayList ScopeList = m_ScopeAndVariables.ScopeList;

            foreach (CScope scope in ScopeList)
            {
                ScopeInfo scopeInfo = new ScopeInfo(true);
                scopeInfo.Name = scope.FullName;
                this.ScopeList.Add(scopeInfo);
                _importLog.AddLogWithResource(ImportLog.DataKind.Scope, LogList.LogKind.Info, scopeInfo.Name,
                                              XML_INFO_ANALYZE_SUCCESS);
                _importLog[ImportLog.DataKind.Scope].SuccessCount++;
            }

            // Types are dispatched in m_DataTypeList order. A predefined type that borrows an
            // array or structure layout by name therefore needs that type to appear earlier.
            foreach (CDataTypeEx cDataType in m_DataTypeList)
            {
                ELEMENT_TYPE elementType = BEC_ADSDef.GetElementType(cDataType.ElementType);

                switch (elementType)
                {
                    case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
                        AddSimpleDataType(cDataType);
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                        AddArrayDataType(cDataType);
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_UDEF:
                        AddUdefDataType(cDataType);
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_ILLEGAL:
                    default:
                        break;
                }
            }

            // collect the datatypes
            foreach (DictionaryEntry entry in DataTypeList)
            {
                BEC_ADS_TagDataType tagDataType = (BEC_ADS_TagDataType)entry.Value;
                if (TagDataType.IsBaseDataType(tagDataType.Type) == false)
                {
                    DataTypeArrayList.Add(tagDataType);
                    _importLog.AddLogWithResource(ImportLog.DataKind.Datatype, LogList.LogKind.Info, tagDataType.Name,
                                                  XML_INFO_ANALYZE_SUCCESS);
                    _importLog[ImportLog.DataKind.Datatype].SuccessCount++;
                }
            }

            //Analyzing Tag information from CVariable
            foreach (DictionaryEntry entry in m_SymbolList)
            {

                var cSymbolVariable = entry.Value as CScopedSymbolVariable;
                // The symbol's DataType is used as an index into m_DataTypeList, just as for
                // structure members.
                CDataTypeEx cDataType = (CDataTypeEx) m_DataTypeList[(int)cSymbolVariable.DataType];
                AnalyzeTagAndScopeInfo(cSymbolVariable, cDataType, TagList);
            }
        }

        /// <summary>
        /// Follows the AliasedType chain to its end and writes the final type back through ref. A
        /// chain that led back to an earlier type would never end.
        /// </summary>
        private void DereferenceAliases(ref CDataTypeEx DataType)
        {
                while (DataType.AliasedType != null)
                    DataType = (CDataTypeEx)DataType.AliasedType;
         }

        /// <summary>
        /// Builds one tag entry for a symbol, rejects it if its resolved type name is on the reject
        /// list or unknown, and appends it to TagList unless an equal entry is already there.
        /// </summary>
        protected virtual void AnalyzeTagAndScopeInfo(CScopedSymbolVariable SymbolVariable, CDataTypeEx DataType, ArrayList TagList)
        {
            BEC_ADS_TagInfo TPY_ADS_TagInfo = new BEC_ADS_TagInfo(true);
            DereferenceAliases(ref DataType);

            TPY_ADS_TagInfo.ScopeName = SymbolVariable.Scope.FullName;
            TPY_ADS_TagInfo.Name = SymbolVariable.Name;
            TPY_ADS_TagInfo.TypeName = DataType.Name;
            BEC_ADS_TagDataType.GetTypeID(DataType.ElementTypeEnum);

            // The check uses the alias-resolved type name, so an alias of a rejected type is
            // rejected too.
            foreach (string name in BEC_ADSDef.DATA_TYPE_NAMES_TO_REJECT)
                if (name == DataType.Name)
                {
                    _importLog.AddLog(ImportLog.DataKind.Variable, LogList.LogKind.Error,
                            SymbolVariable.Fullname, String.Format(BEC_ADS_TAG_Def.GetString(IMPORT_ERR_UNSUPPORTED_TYPE), DataType.Name));
                    _importLog[ImportLog.DataKind.Variable].ErrorCount++;
                    return;
                }

            // A subrange only produces a warning here. The tag is still imported, with the
            // resolved type name.
            if (DataType.SubRangeMax != null || DataType.SubRangeMin != null)
            {
                _importLog.AddLog(ImportLog.DataKind.Variable, LogList.LogKind.Warning, TPY_ADS_TagInfo.Name,
                                  BEC_ADS_TAG_Def.GetResourceMgr().GetString(IMPORT_SUBRANGE_ERR_IGNORED));
            }
            TPY_ADS_TagInfo.SetInfo1(SymbolVariable.BitOffset);
            // Only the low 12 bits of the group id are kept. For example, 0x4020 becomes 0x020.
            TPY_ADS_TagInfo.SetInfo2((ushort)(SymbolVariable.GroupID & 0xFFF));

            // Both base types and built types are in DataTypeList, so a variable of a plain base
            // type passes this check.
            if (DataTypeList.ContainsKey(TPY_ADS_TagInfo.TypeName))
            {
                // A tag equal to one already in TagList, by BEC_ADS_TagInfo equality, is skipped
                // with no log entry or count.
                if (!TagList.Contains(TPY_ADS_TagInfo))
                {
                    TagList.Add(TPY_ADS_TagInfo);
                    _importLog.AddLogWithResource(ImportLog.DataKind.Variable, LogList.LogKind.Info, SymbolVariable.Fullname,
                            XML_INFO_ANALYZE_SUCCESS);
                    _importLog[ImportLog.DataKind.Variable].SuccessCount++;
                }
            }
            else
            {
                _importLog.AddLogWithResource(ImportLog.DataKind.Variable, LogList.LogKind.Error,
                        SymbolVariable.Fullname, MSG_ERROR_UNKNOWN_DATATYPE);
                _importLog[ImportLog.DataKind.Variable].ErrorCount++;
            }
        }
    }
}
