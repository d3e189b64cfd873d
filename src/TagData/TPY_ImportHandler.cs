/*
 * Imports a PLC project file in XML form into a TAG_DriverStorage, turning its DataTypes and
 * Symbols sections into data type and symbol entries and returning an ImportLog of what failed.
 * ImportFile runs the work in a fixed order. It seeds m_DataTypeList with the built-in types,
 * loads the document and reads routing info. It then parses every data type node, then every
 * symbol node into m_AvailableSymbolList. Finally it resolves each symbol's type through
 * DataTypeUpdate, which registers the type tree depth-first in storage before the symbol is added.
 * All parsing state lives in instance fields that ImportFile fills, so one handler serves one
 * import at a time.
 */
using static BradeVel.Drivers.BEC_ADS.BEC_ADS_SelectTagControl;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml;

namespace BradeVel.Drivers.BEC_ADS.TagData
{
    public class TPY_ImportHandler : ICounterOwner
    {
        /// <summary>
        /// Resource keys, not message text: they are passed to AddLogWithResource or
        /// TagDef.GetString, which look up the shown message.
        /// </summary>
        private const string MSG_ERROR_INVALID_NAME = "MSG_ERROR_INVALID_NAME";
        private const string MSG_ERROR_STRUCT_MEMBER = "MSG_ERROR_STRUCT_MEMBER";
        private const string MSG_ERROR_SUBRANGE_BASE_DATA_TYPE = "MSG_ERROR_SUBRANGE_BASE_DATA_TYPE";
        private const string MSG_ERROR_ENUM_COUNT = "MSG_ERROR_ENUM_COUNT";
        private const string MSG_ERROR_ENUM_INVALID_NAME = "MSG_ERROR_ENUM_INVALID_NAME";
        private const string MSG_ERROR_UNKNOWN_DATATYPE = "MSG_ERROR_UNKNOWN_DATATYPE";
        private const string MSG_ERROR = "MSG_ERROR";
        private const string MSG_ERROR_FORMAT = "MSG_ERROR_FORMAT";
        private const string MSG_ERROR_ALREADY_EXISTED = "MSG_ERROR_ALREADY_EXISTED";
        private const string IMPORT_ERROR_POINTER = "IMPORT_ERROR_POINTER";
        private const string SECTION_SUBRANGEINFO_ROOT = "SubRangeInfo";
        /// <summary>
        /// Relative XPath paths under a data type node, so they read "SubRangeInfo/MinInclusive"
        /// and "SubRangeInfo/MaxInclusive".
        /// </summary>
        private const string SECTION_SUBRANGEINFO_MIN = SECTION_SUBRANGEINFO_ROOT + "/MinInclusive";
        private const string SECTION_SUBRANGEINFO_MAX = SECTION_SUBRANGEINFO_ROOT + "/MaxInclusive";
        /// <summary>
        /// Bit size given to each "POINTER TO" type that AddPointerDataType creates.
        /// </summary>
        private const uint POINTER_SIZE = 32u;
        /// <summary>
        /// A definition name with at least this many "ARRAY " occurrences counts as a directly
        /// nested array, and the alias lookup on its base type is skipped.
        /// </summary>
        private const uint NESTARRAY_MIN_VAL = 2u;
        private CScopeAndVariables m_ScopeAndVariables = new CScopeAndVariables();
        private TPY_AdditionalInfo m_TPYAddInfo;
        /// <summary>
        /// Parsed symbols keyed by Fullname under UpperCompare; a second symbol whose name that
        /// comparer judges equal is rejected as a duplicate.
        /// </summary>
        private SortedList m_AvailableSymbolList;
        private SortedList m_DataTypeList;
        /// <summary>
        /// Maps the raw name of each alias data type to the raw Type text it names; GetAliasedType
        /// walks this map to follow alias chains.
        /// </summary>
        private SortedList m_DataTypeListAlias;
        /// <summary>
        /// Subrange types whose base type was not yet known when their node was read;
        /// UpdateDataTypes finishes them after all nodes are parsed.
        /// </summary>
        private ArrayList m_DataTypeNeedToUpdateList;
        /// <summary>
        /// Names of the types on the current descent path of UpdateSubSymbolTypes, used to spot a
        /// type that contains itself directly or indirectly.
        /// </summary>
        private Hashtable m_SubTypeTreeList = new Hashtable();
        protected TAG_DriverStorage m_DriverStorage;
        private ResourceManager m_RM;
        private TagDataProgressForm _ProgressDlg;
        private string _importFilePath;
        protected BradeVel.BaseClasses.EditDriver.TagData.Counter _AnalyzeCounter;
        private ImportLog _importLog;
        /// <summary>
        /// Returns null for a null or empty name. A "POINTER TO X" name missing from the list falls
        /// back to the single generic pointer entry, so every pointer resolves to that type unless
        /// a specific entry was added.
        /// </summary>
        private CDataTypeEx getDataTypeFromList(string DataTypeName)
        {
            if ((null == DataTypeName) || (string.Empty == DataTypeName))
            {
                return null;
            }
            CDataTypeEx returnData = (CDataTypeEx)m_DataTypeList[DataTypeName];
            if ((null == returnData) && DataTypeName.StartsWith("POINTER TO "))
            {
                returnData = (CDataTypeEx)m_DataTypeList[BEC_ADSDef.DATA_TYPE_NAMES[(int)BEC_ADS_DATATYPES.DT_POINTER]];
            }
            return returnData;
        }

        /// <summary>
        /// Resolves a symbol's type name to a data type, registers that type and its sub types in
        /// storage, and stores the storage index in symVar.DataType. Returns false and logs a
        /// symbol error when the type is unknown or could not be registered, and the caller then
        /// drops the symbol.
        /// </summary>
        private bool DataTypeUpdate(CScopedSymbolVariable symVar)
        {
            CDataTypeEx dataType = null;
            try
            {
                dataType = getDataTypeFromList(symVar.m_DataTypeName);
                // A STRING(n) type that was never listed is built on the fly, with the symbol's
                // own bit size as the type's size.
                if ((null == dataType) && symVar.m_DataTypeName.StartsWith("STRING("))
                {
                    dataType = new CDataTypeEx();
                    dataType.Name = symVar.m_DataTypeName;
                    dataType.ElementTypeEnum = BEC_ADS_DATATYPES.DT_STRING;
                    dataType.BitSize = symVar.BitSize;
                }
                if (null == dataType)
                {
                    _importLog.AddLog(ImportLog.DataKind.DataKind_Symbol, LogList.LogKind.Error, symVar.Fullname, string.Format("{0} ({1})", TagDef.GetString(MSG_ERROR_UNKNOWN_DATATYPE), symVar.m_DataTypeName));
                    _importLog[ImportLog.DataKind.DataKind_Symbol].ErrorCount++;
                    return false;
                }
                // The path set is cleared so no name left from an earlier symbol's walk is taken
                // as a cycle.
                m_SubTypeTreeList.Clear();
                UpdateSubSymbolTypes(dataType, 0);
                // UpdateSubSymbolTypes can refuse a type, for example one with an unknown array
                // base, so a missing index here means registration failed.
                int dtindex = m_DriverStorage.DataTypeIndex(dataType.Name);
                if (dtindex != -1)
                {
                    symVar.DataType = (UInt32)dtindex;
                    return true;
                }
                else
                {
                    _importLog.AddLog(ImportLog.DataKind.DataKind_Symbol, LogList.LogKind.Error, symVar.Fullname, string.Format("{0} ({1})", TagDef.GetString(MSG_ERROR_UNKNOWN_DATATYPE), symVar.m_DataTypeName));
                    _importLog[ImportLog.DataKind.DataKind_Symbol].ErrorCount++;
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, dataType.Name, ex.Message);
                _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                return false;
            }
        }

        /// <summary>
        /// Registers a data type in storage after its sub types, so each parent can record the
        /// storage index of every child. A type already in storage is left as it is. Any failure
        /// logs the error and returns without adding the parent, so every type above it also fails
        /// to get an index.
        /// </summary>
        private void UpdateSubSymbolTypes(CDataTypeEx ParentDataType, int recursionLevel)
        {
            // Hard depth cap of 255 levels; deeper nesting returns silently and leaves the type
            // unregistered.
            if (recursionLevel > 255) return;

            recursionLevel++;
            int dtindex = m_DriverStorage.DataTypeIndex(ParentDataType.Name);
            if (dtindex == -1)
            {
                CDataTypeEx subType;
                ELEMENT_TYPE elmType = BEC_ADSDef.GetElementType(ParentDataType.ElementType);

                // The category comes from BEC_ADSDef.GetElementType. Illegal and predefined types
                // need no children, so they are added directly.
                switch (elmType)
                {
                    case ELEMENT_TYPE.DATA_TYPE_ILLEGAL:
                        {
                            m_DriverStorage.AddDataType(ParentDataType, true);
                            break;
                        }
                    case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
                        {
                            m_DriverStorage.AddDataType(ParentDataType, true);
                            break;
                        }
                    case ELEMENT_TYPE.DATA_TYPE_ARRAY:
                        {
                            // An array needs its base type registered first so that
                            // ArrayInfo.BaseType can hold the base type's storage index.
                            subType = getDataTypeFromList(ParentDataType.ArrayInfo.BaseTypeName);
                            if (subType == null)
                            {
                                _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, ParentDataType.Name, string.Format(BEC_ADS_TAG_Def.GetString("IMPORT_ERR_UNSUPPORTED_TYPE"), ParentDataType.ArrayInfo.BaseTypeName));
                                _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount += 1;

                                //で	DataStoreに登録しない
                                return;
                            }
                            else if ((ParentDataType.Name == subType.Name)
                                     || (m_SubTypeTreeList.Contains(subType.Name)))
                            {
                                // The base is its own type, or a type already on the descent path
                                // (for example A is an array of B and B contains A). Recursing
                                // would never end, so the array is rejected.
                                _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, ParentDataType.Name, string.Format(BEC_ADS_TAG_Def.GetString("IMPORT_ERR_RECURSED_DEFINITION"), ParentDataType.ArrayInfo.BaseTypeName));
                                _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount += 1;
                                //で	DataStoreに登録しない
                                return;
                            }

                            // 正しいときのみ継続
                            m_SubTypeTreeList.Add(subType.Name, subType);
                            // The name is pushed before recursing and removed after, so only the
                            // current path is held and two siblings that share a type are not
                            // mistaken for a cycle.
                            UpdateSubSymbolTypes(subType, recursionLevel);
                            m_SubTypeTreeList.Remove(subType.Name);
                            int subIndex = m_DriverStorage.DataTypeIndex(subType.Name);
                            if (subIndex != -1)
                            {
                                ParentDataType.ArrayInfo.BaseType = (UInt32)subIndex;
                                m_DriverStorage.AddDataType(ParentDataType, true);
                            }
                            else
                            {
                                _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, ParentDataType.Name, string.Format(BEC_ADS_TAG_Def.GetString("IMPORT_ERR_UNSUPPORTED_TYPE"), ParentDataType.ArrayInfo.BaseTypeName));
                                _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount += 1;
                                //で	DataStoreに登録しない
                                return;
                            }

                            break;
                        }
                    case ELEMENT_TYPE.DATA_TYPE_UDEF:
                        {
                            // A struct member whose type cannot be resolved is dropped rather than
                            // failing the struct. Its index is collected and removed after the
                            // loop so that the loop's indexes stay valid.
                            ArrayList deleteIndex = new ArrayList();
                            for (int i = 0; i < ParentDataType.SubItems.Count; i++)
                            {
                                CSubItem subitem = (CSubItem)ParentDataType.SubItems[i];
                                subType = getDataTypeFromList(subitem.m_DataTypeName);
                                if (subType == null)
                                {
                                    _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, ParentDataType.Name, string.Format(BEC_ADS_TAG_Def.GetString("IMPORT_ERR_UNSUPPORTED_TYPE"), subitem.m_DataTypeName));
                                    _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount += 1;
                                    //で	メンバ削除
                                    deleteIndex.Add(i);
                                    continue;
                                }
                                else if ((ParentDataType.Name == subType.Name)
                                         || (m_SubTypeTreeList.Contains(subType.Name)))
                                {
                                    // A recursive member stops the walk at once, and the struct is
                                    // not added to storage.
                                    _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, ParentDataType.Name, string.Format(BEC_ADS_TAG_Def.GetString("IMPORT_ERR_RECURSED_DEFINITION"), subitem.m_DataTypeName));
                                    _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount += 1;
                                    // 正しいものが含まれるかもしれないので他はそのまま，チェックだけやめる
                                    return;
                                }
                                // 正しいときのみ継続
                                m_SubTypeTreeList.Add(subType.Name, subType);
                                UpdateSubSymbolTypes(subType, recursionLevel);
                                m_SubTypeTreeList.Remove(subType.Name);
                                int subIndex = m_DriverStorage.DataTypeIndex(subType.Name);
                                if (subIndex != -1)
                                {
                                    // Each member keeps the storage index of its type, so its type
                                    // must be registered before the struct is added.
                                    subitem.DataType = (UInt32)subIndex;
                                }
                                else
                                {
                                    _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, ParentDataType.Name, string.Format(BEC_ADS_TAG_Def.GetString("IMPORT_ERR_UNSUPPORTED_TYPE"), subitem.m_DataTypeName));
                                    _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount += 1;
                                    //で	メンバ削除
                                    deleteIndex.Add(i);
                                    continue;
                                }
                            }

                            // Removing from the highest index down keeps the lower indexes valid;
                            // for indexes [1, 3], item 3 goes first and item 1 still points at the
                            // original second member.
                            deleteIndex.Reverse();
                            foreach (int di in deleteIndex)
                            {
                                ParentDataType.SubItems.RemoveAt(di);
                            }
                            m_DriverStorage.AddDataType(ParentDataType, true);
                        }
                        break;
                    case ELEMENT_TYPE.DATA_TYPE_ALIAS:
                        {
                            // The aliased type is registered first, as an array's base type is, so
                            // that a symbol of the alias finds the type it stands for.
                            if (ParentDataType.AliasedType != null)
                            {
                                UpdateSubSymbolTypes((CDataTypeEx)ParentDataType.AliasedType, recursionLevel);
                            }
                            m_DriverStorage.AddDataType(ParentDataType, true);
                            break;
                        }
                }

            }
            else
            {
                CDataTypeEx type = (CDataTypeEx)m_DriverStorage.GetDataType(dtindex);
            }
        }

        /// <summary>
        /// Drops a parenthesised suffix from a type name, for example "INT (0..100)" gives "INT".
        /// Any name containing "STRING" in any letter case is returned unchanged so that its length
        /// in parentheses is kept.
        /// </summary>
        private String StripSubRangeInfo(string inDataType)
        {
            if (inDataType.IndexOf("STRING", StringComparison.OrdinalIgnoreCase) < 0)
            {
                string outdatatype = null;
                // Group 1 takes everything before the first "(" and group 2 the text up to the
                // next ")". A name with no parentheses, such as "ARRAY [0..2] OF INT", does not
                // match and is only trimmed.
                Regex sriRegEx = new Regex(@"([^\(]+)\(([^\)]+)\)");
                Match match = sriRegEx.Match(inDataType);
                if (match.Success)
                {
                    outdatatype = match.Groups[1].Captures[0].Value.Trim();
                }
                else
                {
                    outdatatype = inDataType.Trim();
                }

                return outdatatype;
            }

            return inDataType;
        }


        /// <summary>
        /// Creates the lists that each import fills. The storage, log and counter are created only
        /// in ImportFile, so they are null until it runs.
        /// </summary>
        public TPY_ImportHandler(TPY_AdditionalInfo tpyAddInfo)
        {
            m_TPYAddInfo = tpyAddInfo;
            // The symbol list and the alias list compare keys with UpperCompare, and the data type
            // list uses CompareClass, so lookups in each list follow its own comparer.
            m_AvailableSymbolList = new SortedList(new UpperCompare());
            m_DataTypeList = new SortedList(new CompareClass());
            m_DataTypeListAlias = new SortedList(new UpperCompare());
            m_DataTypeNeedToUpdateList = new ArrayList();
            _importFilePath = string.Empty;
            // The resource base name is this class's namespace plus ".String", loaded from the
            // executing assembly.
            m_RM = new ResourceManager(string.Format("{0}.String", this.GetType().Namespace), Assembly.GetExecutingAssembly());
        }


        #region ICounterOwner メンバ

        /// <summary>
        /// Hands out the counter that ImportFile creates for each run. It is null before the first
        /// import.
        /// </summary>
        BradeVel.BaseClasses.EditDriver.TagData.Counter ICounterOwner.Counter
        {
            get { return this._AnalyzeCounter; }
        }

        #endregion

        /// <summary>
        /// Runs a full import and always returns the log. Problems with one item are logged and
        /// counted while the import carries on. A load failure or an exception while parsing sets
        /// FatalError and returns early. The progress dialog is closed in the finally block on
        /// every path.
        /// </summary>
        public ImportLog ImportFile(TagDataProgressForm progDlg, string TPYFilePath, TPY_Data tpy_Data)
        {
            try
            {
                this._AnalyzeCounter = new BradeVel.BaseClasses.EditDriver.TagData.Counter();

                this._importLog = new BEC_ADS_ImportLog(ImportLog.WorkKind.WorkKind_Import, TPYFilePath);

                this.m_DriverStorage = new TAG_DriverStorage(_importLog, TPYFilePath, m_ScopeAndVariables, tpy_Data);
                XmlDocument XmlDoc = new XmlDocument();
                // With no resolver, XmlDocument does not fetch external resources such as DTDs or
                // entities referenced by the file.
                XmlDoc.XmlResolver = null;

                _importFilePath = TPYFilePath;
                _ProgressDlg = progDlg;
                _ProgressDlg.SetCounterOwner(this);

                // add pre-defined datatypes
                this.AddPreDefinedDataTypes();

                try
                {
                    // load the lib file
                    XmlDoc.Load(_importFilePath);
                }
                catch (System.Exception ex)
                {
                    _importLog.FatalError = TagDef.GetErrorCodeFromErrorException(ex);
                    return _importLog;
                }

                // The dialog is shown only once the file has loaded, so a load failure returns
                // before it appears.
                _ProgressDlg.Show();

                // get the DataTypes and Symbol nodes from the XML Doc
                try
                {
                    this.UpdateRoutingInfo(XmlDoc);

                    XmlNode DataTypeNodes = XmlDoc.SelectSingleNode("/PlcProjectInfo/DataTypes");
                    XmlNode SymbolNodes = XmlDoc.SelectSingleNode("/PlcProjectInfo/Symbols");

                    // A file that lacks either section returns the log with no error and nothing
                    // imported.
                    if ((null == SymbolNodes) || (null == DataTypeNodes))
                    {
                        return _importLog;
                    }

                    int TotalDataTypes = DataTypeNodes.ChildNodes.Count;
                    int TotalSymbols = SymbolNodes.ChildNodes.Count;

                    // The counter's range covers both data type and symbol nodes. Only
                    // UpdateSymbolVariables advances it, once for each accepted symbol.
                    _AnalyzeCounter.Initialize(0, TotalDataTypes + TotalSymbols);

                    this.UpdateDataTypes(DataTypeNodes, TotalDataTypes);
                    this.UpdateSymbolVariables(SymbolNodes, TotalSymbols);
                }
                catch (System.Exception ex)
                {
                    _importLog.FatalError = TagDef.GetErrorCodeFromErrorException(ex);
                    return _importLog;
                }


                // Symbols are resolved only after every data type node is parsed, so a symbol may
                // name a type defined later in the file. The sorted list sets the order in which
                // symbols and their types reach storage.
                foreach (DictionaryEntry entry in this.m_AvailableSymbolList)
                {
                    CScopedSymbolVariable symVar = (CScopedSymbolVariable)entry.Value;
                    if (DataTypeUpdate(symVar))
                    {
                        m_DriverStorage.AddSymbolVariable(symVar);
                    }
                }

                // Called once, after all accepted symbols and their types are in storage.
                this.m_DriverStorage.AnalyzeDataTypes();
            }
            catch (System.Exception ex)
            {
                _importLog.FatalError = TagDef.GetErrorCodeFromErrorException(ex);

            }
            finally
            {
                _ProgressDlg.Close();
            }

            return _importLog;
        }

        /// <summary>
        /// Copies the ADS NetId and Port from the routing section into the shared additional info.
        /// If either child is missing, SelectSingleNode returns null and the NullReferenceException
        /// lands in the catch, which resets both values to empty. A missing AdsInfo node leaves
        /// both values as they were.
        /// </summary>
        private void UpdateRoutingInfo(XmlDocument XmlDoc)
        {
            try
            {
                XmlNode AdsInfoNode = XmlDoc.SelectSingleNode("/PlcProjectInfo/RoutingInfo/AdsInfo");
                if (null != AdsInfoNode && AdsInfoNode.HasChildNodes)
                {
                    this.m_TPYAddInfo.m_strTPYNetID = AdsInfoNode.SelectSingleNode("NetId").InnerText;
                    this.m_TPYAddInfo.m_strTPYPort = AdsInfoNode.SelectSingleNode("Port").InnerText;
                }
            }
            catch
            {
                this.m_TPYAddInfo.m_strTPYNetID = string.Empty;
                this.m_TPYAddInfo.m_strTPYPort = string.Empty;
            }
        }

        /// <summary>
        /// Adds one entry for each enum value from DT_BOOL up to and including DT_POINTER + 1, with
        /// the name, element type and bit size taken from the BEC_ADSDef tables at that index.
        /// Names already listed are skipped.
        /// </summary>
        private void AddPreDefinedDataTypes()
        {
            for (int i = (int)BEC_ADS_DATATYPES.DT_BOOL;
                i <= (int)BEC_ADS_DATATYPES.DT_POINTER + 1; i++)
            {
                CDataTypeEx newDataType = new CDataTypeEx();
                newDataType.Name = BEC_ADSDef.DATA_TYPE_NAMES[i];
                newDataType.ElementType = BEC_ADSDef.GetDataType(newDataType.Name);
                newDataType.BitSize = BEC_ADSDef.DATA_TYPE_BITSIZE[i];
                if (!m_DataTypeList.ContainsKey(newDataType.Name))
                {
                    m_DataTypeList.Add(newDataType.Name, newDataType);
                }
            }
        }

        // Add String datatype
        private void AddStringDataType(String strStringTypeName)
        {
            // Each distinct STRING(n) name is added once. Later calls for the same name do
            // nothing, so the first computed size stands.
            if (!m_DataTypeList.ContainsKey(strStringTypeName))
            {
                CDataTypeEx newDataType = new CDataTypeEx();
                newDataType.Name = strStringTypeName;
                newDataType.ElementTypeEnum = BEC_ADS_DATATYPES.DT_STRING;

                UInt32 bitsize = 648;
                // The length is the text between the first "(" and the first ")". A name without
                // them, or with a non-numeric length, makes Substring or Parse throw, and callers
                // log that as an error.
                int stridx = strStringTypeName.IndexOf("(") + 1;
                int endidx = strStringTypeName.IndexOf(")");
                bitsize = UInt32.Parse(strStringTypeName.Substring(stridx, endidx - stridx));
                //in Using bit you specify the size of the string (not including the terminating\0).
                bitsize *= 8;
                // Worked example: "STRING(10)" gives a length of 10, so 10 * 8 = 80 bits plus 8
                // for the terminator gives a BitSize of 88.
                bitsize += 8;
                newDataType.BitSize = bitsize;

                m_DataTypeList.Add(newDataType.Name, newDataType);
            }
        }

        /// <summary>
        /// Returns the "POINTER TO baseTypeName" name and adds a pointer entry for it the first
        /// time, with BaseTypeName set to the given base.
        /// </summary>
        private String AddPointerDataType(String baseTypeName)
        {
            String pValue = "POINTER TO " + baseTypeName;
            if (!m_DataTypeList.ContainsKey(pValue))
            {
                CDataTypeEx newDataType = new CDataTypeEx();
                newDataType.Name = pValue;
                newDataType.ElementTypeEnum = BEC_ADS_DATATYPES.DT_POINTER;
                newDataType.BitSize = POINTER_SIZE;
                newDataType.BaseTypeName = baseTypeName;

                m_DataTypeList.Add(newDataType.Name, newDataType);
            }
            return pValue;
        }

        /// <summary>
        /// Parses every data type node in document order, then finishes the deferred subranges.
        /// Each deferred type takes its base type's element type and is listed only if the base is
        /// now known; a base still missing leaves the type out.
        /// </summary>
        private void UpdateDataTypes(XmlNode DataTypeNodes, int TotalDataTypes)
        {
            m_DataTypeNeedToUpdateList.Clear();

            for (int i = 0; i < TotalDataTypes; i++)
            {
                UpdateOneDataType(DataTypeNodes.ChildNodes[i]);
            }

            // One pass only. A subrange whose base is itself a deferred subrange further down this
            // list is not found and stays out.
            foreach (CDataTypeEx vartype in m_DataTypeNeedToUpdateList)
            {
                CDataTypeEx basetype = getDataTypeFromList(vartype.TypeName);
                if (null != basetype)
                {
                    vartype.ElementTypeEnum = basetype.ElementTypeEnum;
                    if (!m_DataTypeList.ContainsKey(vartype.Name))
                    {
                        m_DataTypeList.Add(vartype.Name, vartype);
                    }
                }
            }
        }

        /// <summary>
        /// Parses one data type node into a CDataTypeEx and adds it to m_DataTypeList. It returns
        /// false on any error, on a deferred subrange and on a duplicate name. The member sections
        /// are checked in a fixed order: struct, array, enum, subrange. Each match raises count and
        /// overwrites ElementTypeEnum, so the last section found decides the element type. A node
        /// matching none of them becomes an alias of its Type.
        /// </summary>
        private bool UpdateOneDataType(XmlNode DataTypeNode)
        {
            CDataTypeEx newDataType = new CDataTypeEx();
            try
            {
                XmlNodeList SubItemNodes = DataTypeNode.SelectNodes("SubItem");
                XmlNodeList StaticItemNodes = DataTypeNode.SelectNodes("StaticItem");
                XmlNodeList ArrayNodes = DataTypeNode.SelectNodes("ArrayInfo");
                XmlNodeList EnumNodes = DataTypeNode.SelectNodes("EnumInfo");
                XmlNode Name = DataTypeNode.SelectSingleNode("Name");
                XmlNode BitSize = DataTypeNode.SelectSingleNode("BitSize");
                XmlNode Type = DataTypeNode.SelectSingleNode("Type");
                int count = 0;

                // A node without Name or BitSize is skipped with no log entry.
                if ((null == Name) || (null == BitSize))
                {
                    // Not new format. Old lib files are not supported.
                    return false;
                }

                if (!BEC_ADS_TAG_Def.IsValidIECNames(Name.InnerText, 255,
                    BEC_ADS_TAG_Def.TagNameTypes.NAME_DATATYPE, true))
                {
                    _importLog.AddLogWithResource(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, Name.InnerText, MSG_ERROR_INVALID_NAME);
                    _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                    return false;
                }

                // A raw name that is already listed, such as a built-in type or a repeat, counts
                // as success and the first definition is kept.
                if (m_DataTypeList.ContainsKey(Name.InnerText))
                {
                    return true;
                }

                // The stored name has any parenthesised suffix removed, so the final duplicate
                // check below compares the stripped name, not the raw one.
                newDataType.Name = StripSubRangeInfo(Name.InnerText);
                try
                {
                    newDataType.BitSize = UInt32.Parse(BitSize.InnerText);
                }
                catch (System.Exception ex)
                {
                    _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, newDataType.Name, ex.Message);
                    _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                    return false;
                }

                // Static items are stored as ordinary members. One bad member rejects the whole
                // struct, after every member has been tried.
                if ((SubItemNodes.Count > 0) || (StaticItemNodes.Count > 0))
                {
                    count++;
                    newDataType.ElementTypeEnum = BEC_ADS_DATATYPES.DT_UDEF;
                    bool allMembersValid = true;

                    foreach (XmlNode SubItemNode in SubItemNodes)
                    {
                        allMembersValid &= this.UpdateSubItems(SubItemNode, newDataType);
                    }

                    foreach (XmlNode StaticItemNode in StaticItemNodes)
                    {
                        allMembersValid &= this.UpdateSubItems(StaticItemNode, newDataType);
                    }

                    if (false == allMembersValid)
                    {
                        _importLog.AddLogWithResource(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, newDataType.Name, MSG_ERROR_STRUCT_MEMBER);
                        _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                        return false;
                    }
                }

                if (ArrayNodes.Count > 0)
                {
                    count++;
                    newDataType.ElementTypeEnum = BEC_ADS_DATATYPES.DT_ARRAY;
                    SubTypeArrayEx newArray = new SubTypeArrayEx();
                    String arrayBaseName = null;
                    if (Type == null)
                    {
                        _importLog.AddLogWithResource(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, newDataType.Name, MSG_ERROR_SUBRANGE_BASE_DATA_TYPE);
                        _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                        return false;
                    }
                    //Check for direct nested array here, we need to rename original base name
                    //check how many string "ARRAY " exist in original definition, if more than one, it's a nest array.
                    if (CountString(Name.InnerText, "ARRAY ") < NESTARRAY_MIN_VAL)
                    {
                        // Only a non-nested array has its element type resolved through the alias
                        // map. The resolved name is written back into the XML node, so later reads
                        // of Type.InnerText see the base type name.
                        arrayBaseName = ProcessAliasedDataType(Type.InnerText);
                        if (arrayBaseName != null)
                        {
                            Type.InnerText = arrayBaseName;
                        }
                    }
                    // Arrays whose elements are pointers are rejected outright.
                    newArray.BaseTypeName = StripSubRangeInfo(Type.InnerText);
                    XmlAttribute pointerAttr = Type.Attributes["Pointer"];
                    if (null != pointerAttr)
                    {
                        _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, "POINTER TO " + Type.InnerText, BEC_ADS_TAG_Def.GetResourceMgr().GetString(IMPORT_ERROR_POINTER));
                        _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                        return false;
                    }

                    // A STRING(n) element type is added here so that the array's base name
                    // resolves when its sub types are registered.
                    if (newArray.BaseTypeName.StartsWith("STRING("))
                    {
                        try
                        {
                            this.AddStringDataType(newArray.BaseTypeName);
                        }
                        catch (System.Exception ex)
                        {
                            _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, newDataType.Name, ex.Message);
                            _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                            return false;
                        }
                    }

                    ArrayDim arrayDim = null;

                    // One ArrayDim is added for each ArrayInfo node, in document order. A bound
                    // that fails to parse rejects the whole type.
                    int ArrayPosCount = ArrayNodes.Count;
                    for (int i = 0; i < ArrayPosCount; i++)
                    {
                        arrayDim = new ArrayDim();
                        try
                        {
                            this.UpdateArrayItems(ArrayNodes[i], ref arrayDim);
                        }
                        catch (System.Exception ex)
                        {
                            _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, newArray.NameWithArray, ex.Message);
                            _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                            return false;
                        }

                        newArray.DimensionArray.Add(arrayDim);
                    }
                    newDataType.ArrayInfo = newArray;
                }

                // Every entry needs a valid IEC name and a value that parses as a decimal. The
                // value is stored as its original text, not the parsed number.
                if (EnumNodes.Count > 0)
                {
                    count++;
                    newDataType.ElementTypeEnum = BEC_ADS_DATATYPES.DT_ENUM;
                    foreach (XmlNode EnumNode in EnumNodes)
                    {
                        XmlNode enumText = EnumNode.SelectSingleNode("Text");
                        XmlNode enumValue = EnumNode.SelectSingleNode("Enum");
                        decimal enumVal;

                        if ((enumText == null) || (!BEC_ADS_TAG_Def.IsValidIECNames(enumText.InnerText, 255,
                            BEC_ADS_TAG_Def.TagNameTypes.NAME_TAG, true)))
                        {
                            _importLog.AddLogWithResource(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, newDataType.Name, MSG_ERROR_ENUM_INVALID_NAME);
                            _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                            return false;
                        }
                        if ((enumValue == null) || (!Decimal.TryParse(enumValue.InnerText, out enumVal)))
                        {
                            _importLog.AddLogWithResource(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, newDataType.Name, MSG_ERROR_ENUM_COUNT);
                            _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                            return false;
                        }
                        newDataType.EnumList.Add(enumText.InnerText, enumValue.InnerText);
                    }
                }

                // A subrange takes the element type of its base type and keeps its bounds as text.
                // A bound node that is missing leaves that bound unset.
                if (null != DataTypeNode.SelectSingleNode(SECTION_SUBRANGEINFO_ROOT))
                {
                    count++;
                    if (Type == null)
                    {
                        _importLog.AddLogWithResource(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, newDataType.Name, MSG_ERROR_SUBRANGE_BASE_DATA_TYPE);
                        _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                        return false;
                    }
                    CDataTypeEx subRangeBaseType = getDataTypeFromList(Type.InnerText);
                    if (subRangeBaseType == null)
                    {
                        // The base type may be defined later in the file, so the type is parked
                        // for UpdateDataTypes to finish. Returning false here keeps it out of the
                        // list for now.
                        newDataType.TypeName = Type.InnerText;
                        m_DataTypeNeedToUpdateList.Add(newDataType);
                        return false;
                    }
                    newDataType.ElementTypeEnum = subRangeBaseType.ElementTypeEnum;
                    XmlNode minNode = DataTypeNode.SelectSingleNode(SECTION_SUBRANGEINFO_MIN);
                    XmlNode maxNode = DataTypeNode.SelectSingleNode(SECTION_SUBRANGEINFO_MAX);
                    if (maxNode != null)
                    {
                        newDataType.SubRangeMax = maxNode.InnerText;
                    }
                    if (minNode != null)
                    {
                        newDataType.SubRangeMin = minNode.InnerText;
                    }
                }

                // With no struct, array, enum or subrange section, the node is taken as an alias.
                // The target is looked up by its stripped name, and the raw name and Type text go
                // into the alias map for GetAliasedType.
                if (count == 0)
                {
                    // A string target is listed as the string types of members and symbols are.
                    if (Type.InnerText.StartsWith("STRING("))
                    {
                        AddStringDataType(Type.InnerText);
                    }
                    CDataTypeEx aliasedType = getDataTypeFromList(StripSubRangeInfo(Type.InnerText));
                    newDataType.AliasedType = aliasedType;
                    newDataType.ElementTypeEnum = BEC_ADS_DATATYPES.DT_ALIAS;
                    count++;
                    m_DataTypeListAlias.Add(Name.InnerText, Type.InnerText);
                }
            }
            catch (System.Exception ex)
            {
                _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, newDataType.Name, ex.Message);
                _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                return false;
            }

            // A type whose element type maps to illegal is still listed; the entry has
            // LogKind.None, so it is not counted as an error.
            if (BEC_ADSDef.GetElementType(newDataType.ElementType) == ELEMENT_TYPE.DATA_TYPE_ILLEGAL)
            {
                _importLog.AddLogWithResource(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.None,
                                              newDataType.Name, MSG_ERROR_UNKNOWN_DATATYPE);
            }
            // A second definition whose stripped name is already listed is dropped without a log
            // entry.
            if (m_DataTypeList.ContainsKey(newDataType.Name))
            {
                return false;
            }

            m_DataTypeList.Add(newDataType.Name, newDataType);

            return true;
        }

        /// <summary>
        /// Reads one struct member from the child elements of a SubItem or StaticItem node and
        /// appends it to the parent's SubItems. A parse failure on BitOffs or BitSize returns
        /// false, which rejects the parent struct.
        /// </summary>
        private bool UpdateSubItems(XmlNode SubItemNodes, CDataTypeEx parentDataType)
        {
            CSubItem subItem = new CSubItem();
            try
            {
                foreach (XmlNode SubItemNode in SubItemNodes)
                {
                    if (SubItemNode.Name == "Name")
                    {
                        subItem.Name = SubItemNode.InnerText;
                    }
                    else if (SubItemNode.Name == "Type")
                    {
                        // ここでsubitemの型でのエラーはでないので継続
                        subItem.m_DataTypeName = this.StripSubRangeInfo(SubItemNode.InnerText);
                        // A pointer member is logged and left out of SubItems. Returning true
                        // keeps the enclosing struct from being rejected by UpdateOneDataType.
                        XmlAttribute pointerAttr = SubItemNode.Attributes["Pointer"];
                        if (null != pointerAttr)
                        {
                            _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, "POINTER TO " + SubItemNode.InnerText, BEC_ADS_TAG_Def.GetResourceMgr().GetString(IMPORT_ERROR_POINTER));
                            _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                            return true;
                        }

                        else if (subItem.m_DataTypeName.StartsWith("STRING("))
                        {
                            AddStringDataType(subItem.m_DataTypeName);
                        }
                    }
                    else if (SubItemNode.Name == "BitOffs")
                    {
                        // Children are read in document order, and elements with any other name
                        // are ignored. A member that lacks BitOffs or BitSize keeps the default
                        // value of that field.
                        subItem.BitOffset = UInt32.Parse(SubItemNode.InnerText);
                    }
                    else if (SubItemNode.Name == "BitSize")
                    {
                        subItem.BitSize = UInt32.Parse(SubItemNode.InnerText);
                    }
                }

                parentDataType.SubItems.Add(subItem);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Fills one dimension from the LBound and Elements children. The lower bound may be
        /// negative; the element count must parse as unsigned. Parse exceptions reach the caller,
        /// which logs them against the array.
        /// </summary>
        private void UpdateArrayItems(XmlNode ArrayItemNodes, ref ArrayDim arrayDim)
        {
            foreach (XmlNode ArrayItemNode in ArrayItemNodes)
            {
                if (ArrayItemNode.Name == "LBound")
                {
                    arrayDim.LowerBound = Int32.Parse(ArrayItemNode.InnerText);
                }
                else if (ArrayItemNode.Name == "Elements")
                {
                    arrayDim.ElementCnt = UInt32.Parse(ArrayItemNode.InnerText);
                }
            }
        }

        /// <summary>
        /// Parses each symbol node into a fresh entry and keeps it under its Fullname. When two
        /// symbols share a name the first one is kept and each later one is logged. An exception
        /// sets FatalError and stops the loop, but the symbols already collected stay in the list.
        /// </summary>
        private void UpdateSymbolVariables(XmlNode SymbolNodes, int TotalSymbols)
        {
            try
            {
                for (int i = 0; i < TotalSymbols; i++)
                {
                    CScopedSymbolVariable newSymVarEntry = new CScopedSymbolVariable();
                    if (this.UpdateOneSymbolVariable(SymbolNodes.ChildNodes[i], ref newSymVarEntry))
                    {
                        if (this.m_AvailableSymbolList.ContainsKey(newSymVarEntry.Fullname))
                        {
                            // Already defined.
                            _importLog.AddLogWithResource(ImportLog.DataKind.DataKind_Symbol, LogList.LogKind.Error,
                                                          newSymVarEntry.Fullname, MSG_ERROR_ALREADY_EXISTED);
                            _importLog[ImportLog.DataKind.DataKind_Symbol].ErrorCount++;
                            continue;
                        }
                        m_AvailableSymbolList.Add(newSymVarEntry.Fullname, newSymVarEntry);
                        // Only accepted symbols advance the progress counter.
                        _AnalyzeCounter.Increment();
                    }
                }
            }
            catch (XmlException ex)
            {
                _importLog.FatalError = TagDef.GetErrorCodeFromErrorException(ex);
            }
            catch (System.Exception ex)
            {
                _importLog.FatalError = TagDef.GetErrorCodeFromErrorException(ex);
            }
        }

        /// <summary>
        /// Fills symVarEntry from one symbol node and returns true only when every check passes.
        /// Fields are set before some checks run, so a false result may leave the entry partly
        /// filled; the caller then drops it.
        /// </summary>
        private bool UpdateOneSymbolVariable(XmlNode SymbolNode, ref CScopedSymbolVariable symVarEntry)
        {
            XmlNode Name = SymbolNode.SelectSingleNode("Name");
            XmlNode Type = SymbolNode.SelectSingleNode("Type");
            XmlNode IGroup = SymbolNode.SelectSingleNode("IGroup");
            XmlNode IOffset = SymbolNode.SelectSingleNode("IOffset");
            XmlNode BitSize = SymbolNode.SelectSingleNode("BitSize");

            try
            {
                // Name, Type, IGroup, IOffset and BitSize are all required; a missing one is
                // logged under the symbol's name, or under an empty name if Name itself is absent.
                if (null == Name || null == Type || null == IGroup || null == IOffset || null == BitSize)
                {
                    _importLog.AddLogWithResource(ImportLog.DataKind.DataKind_Symbol, LogList.LogKind.Error,
                                                  (null == Name) ? string.Empty : Name.InnerText, MSG_ERROR_FORMAT);
                    _importLog[ImportLog.DataKind.DataKind_Symbol].ErrorCount++;
                    return false;
                }
                else if (!BEC_ADS_TAG_Def.IsValidIECNames(Type.InnerText,
                                                            255,
                                                            BEC_ADS_TAG_Def.TagNameTypes.NAME_DATATYPE,
                                                            true))
                {
                    _importLog.AddLogWithResource(ImportLog.DataKind.DataKind_Symbol, LogList.LogKind.Error,
                                                  Type.InnerText, MSG_ERROR_INVALID_NAME);
                    _importLog[ImportLog.DataKind.DataKind_Symbol].ErrorCount++;
                    return false;
                }
                else if (Type.InnerText.StartsWith("STRING("))
                {
                    AddStringDataType(Type.InnerText);
                }

                symVarEntry.Name = Name.InnerText;
                ArrayList scopeList;
                // GetScope splits the full name into its scope and returns the scope chain in
                // scopeList. Each scope in that list is checked below, and any invalid one rejects
                // the symbol.
                symVarEntry.SetNameAndScope(Name.InnerText, this.m_ScopeAndVariables.GetScope(Name.InnerText, out scopeList));
                symVarEntry.m_DataTypeName = this.StripSubRangeInfo(Type.InnerText);
                // An empty IGroup becomes group 0, while an empty IOffset or BitSize makes Parse
                // throw and rejects the symbol.
                if (IGroup.InnerText.Length != 0)
                {
                    symVarEntry.GroupID = UInt32.Parse(IGroup.InnerText);
                }
                else
                {
                    symVarEntry.GroupID = 0;
                }
                symVarEntry.BitOffset = UInt32.Parse(IOffset.InnerText);
                symVarEntry.BitSize = UInt32.Parse(BitSize.InnerText);

                foreach (CScope scopeItem in scopeList)
                {
                    if (!BEC_ADS_TAG_Def.IsValidIECNames(scopeItem.FullName,
                                                            255,
                                                            BEC_ADS_TAG_Def.TagNameTypes.NAME_SCOPE,
                                                            true))
                    {
                        _importLog.AddLogWithResource(ImportLog.DataKind.DataKind_Scope, LogList.LogKind.Error,
                                                      scopeItem.FullName, MSG_ERROR_INVALID_NAME);
                        _importLog[ImportLog.DataKind.DataKind_Scope].ErrorCount++;
                        return false;
                    }
                }

                if (!BEC_ADS_TAG_Def.IsValidIECNames(symVarEntry.Name,
                                                           255,
                                                           BEC_ADS_TAG_Def.TagNameTypes.NAME_TAG,
                                                           true))
                {
                    _importLog.AddLogWithResource(ImportLog.DataKind.DataKind_Symbol, LogList.LogKind.Error,
                                                  Name.InnerText, MSG_ERROR_INVALID_NAME);
                    _importLog[ImportLog.DataKind.DataKind_Symbol].ErrorCount++;
                    return false;
                }

                // A symbol whose Type carries a Pointer attribute is rejected, and the error is
                // logged under the data type kind, not the symbol kind.
                if (Type.Attributes.Count > 0)
                {
                    XmlAttribute pointerAttr = Type.Attributes["Pointer"];
                    if (null != pointerAttr)
                    {
                        _importLog.AddLog(ImportLog.DataKind.DataKind_DataType, LogList.LogKind.Error, "POINTER TO " + Type.InnerText, BEC_ADS_TAG_Def.GetResourceMgr().GetString(IMPORT_ERROR_POINTER));
                        _importLog[ImportLog.DataKind.DataKind_DataType].ErrorCount++;
                        return false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                _importLog.AddLog(ImportLog.DataKind.DataKind_Symbol, LogList.LogKind.Error,
                                              Name != null ? Name.InnerText : string.Empty, ex.Message);
                _importLog[ImportLog.DataKind.DataKind_Symbol].ErrorCount++;
                return false;
            }

            return true;
        }

        // this function resolves aliases till it finds the base datatype
        private string ProcessAliasedDataType(String AliasName)
        {
            // Returns the built-in or STRING type that an alias name finally stands for, or null
            // when the name is already built-in or a STRING, or cannot be resolved.
            string aliasedTypeName = null;

            // Ignore if base type or STRING
            if (!TagDataType.IsBaseDataType(AliasName) && !AliasName.StartsWith("STRING("))
            {
                // aliasDepth counts the alias hops GetAliasedType took, and only a failed lookup
                // with fewer than 3 hops tries the " OF " fallback.
                ushort aliasDepth = 0;
                string baseTypeName = GetAliasedType(AliasName, ref aliasDepth);
                if (baseTypeName != null)
                {
                    aliasedTypeName = baseTypeName;
                }
                else if (aliasDepth < 3)
                {
                    // If the string is for more than two layers nested array 
                    // We cannnot use the index SINCE array symbol name should indlude the index, search from the start
                    // This time, use name directly
                    int ofPos = AliasName.IndexOf(" OF ", 0);
                    // Fallback for array text: everything after the first " OF " is used as the
                    // element type, so "ARRAY [0..1] OF ARRAY [0..2] OF INT" gives "ARRAY [0..2]
                    // OF INT".
                    if (ofPos != -1)
                    {
                        string realType = AliasName.Substring(ofPos + " OF ".Length);// "ARRAY [0..2] OF INT" -> "INT"
                        aliasedTypeName = realType;
                    }
                }
            }
            return aliasedTypeName;
        }

        /// <summary>
        /// Counts non-overlapping matches, so "ARRAY [0..1] OF ARRAY [0..2] OF INT" gives 2 for
        /// "ARRAY ". An empty pattern would loop forever, because the search position never
        /// advances.
        /// </summary>
        private int CountString(string target, string pattern)
        {
            int result = 0;

            for (int pos = target.IndexOf(pattern, 0);
                pos != -1; pos = target.IndexOf(pattern, pos + pattern.Length))
            {
                result++;
            }

            return result;
        }

        // find out the type that the alias resolves to
        // this will recursively look up the type in the aliased list of types
        private String GetAliasedType(String DataTypeName, ref ushort usCounter)
        {
            // Each hop raises usCounter, and the walk stops after 3 hops. This also ends alias
            // cycles such as A naming B and B naming A, which then give null.
            if (usCounter >= 3)
            {
                return null;
            }
            String baseTypeName = null;
            // A linear scan with an exact, case-sensitive key match, unlike the UpperCompare
            // comparer the list is sorted by.
            foreach (DictionaryEntry entry in this.m_DataTypeListAlias)
            {
                string key = entry.Key.ToString();
                if (key.CompareTo(DataTypeName) == 0)
                {
                    string baseName = entry.Value.ToString();
                    if (TagDataType.IsBaseDataType(baseName) || baseName.StartsWith("STRING("))
                    {
                        baseTypeName = baseName;
                    }
                    else
                    {
                        // Example: A maps to B and B maps to INT. A is found, B is not built-in,
                        // so the counter goes to 1 and B is looked up, giving INT. A chain that
                        // ends in a type that is not built-in gives null.
                        usCounter++;
                        baseTypeName = this.GetAliasedType(baseName, ref usCounter);
                        if (baseTypeName != null)
                        {
                            return baseTypeName;
                        }
                    }
                    return baseTypeName;
                }
            }
            return null;
        }
    }
}
