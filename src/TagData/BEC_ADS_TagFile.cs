using System;
using System.Collections;
using System.Text;
using System.Data;

using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.BEC_ADS.TagData
{
    /// <summary>
    /// Class declaration of the BEC_ADS_TagFile.
    /// </summary>
    public class BEC_ADS_TagFile : TagFile
    {
        /// <summary>
        /// A table for base datatype comparisons.
        /// </summary>
        private Hashtable m_BaseDataTypes = new Hashtable();

        /// <summary>
        /// Initializes a new instance of the BEC_ADS_TagFile class.
        /// </summary>
        /// <param name="UseUnicode"></param>
        public BEC_ADS_TagFile(bool UseUnicode) : base(UseUnicode)
        {
            //Base data types
            foreach (string baseTypeName in TagDataType.BaseDataTypes)
            {
                // Keys must be unique: a duplicate in BaseDataTypes, or DT or TOD already present
                // there, throws on Add.
                m_BaseDataTypes.Add(baseTypeName, baseTypeName);
            }
            // DT and TOD are also treated as base types for this driver.
            m_BaseDataTypes.Add("DT", "DT");
            m_BaseDataTypes.Add("TOD", "TOD");
        }

        /// <summary>
        /// Adds scope info to the scopeinfo list from an arraylist.
        /// </summary>
        /// <param name="log"></param>
        /// <param name="ScopeList"></param>
        /// <param name="OverWrite"></param>
        /// <returns></returns>
        protected override int ImportScopeInfo(ImportLog log, ArrayList ScopeList, ref OverWriteMode OverWrite)
        {
            ArrayList newScopeList = new ArrayList(ScopeList);

            // Iterates the original list while removing from the copy, so the loop never changes
            // the collection it enumerates.
            foreach (ScopeInfo si in ScopeList)
            {
                if (si.Name == string.Empty)
                {
                    // Unnamed scopes are never imported; they are dropped before the base import
                    // sees them.
                    newScopeList.Remove(si);
                }
            }
            return base.ImportScopeInfo(log, newScopeList, ref OverWrite);
        }

        /// <summary>
        /// Gets a scope info with a specified name.
        /// </summary>
        /// <param name="ScopeInfoName"></param>
        /// <returns></returns>
        public override ScopeInfo GetScopeInfo(string ScopeInfoName)
        {
            // The global label shown in the editor maps back to the empty-name key, mirroring the
            // display rule in the scope combobox item.
            if (ScopeInfoName == BEC_ADS_TAG_Def.GetString("IMPORT_GLOBAL_SCOPE_NAME"))
            {
                return ScopeInfos[string.Empty];
            }
            return ScopeInfos[ScopeInfoName];
        }

        /// <summary>
        /// Determines whether IEC data type is a base data type.
        /// </summary>
        /// <param name="DataTypeName"></param>
        /// <returns></returns>
        public override bool IsBaseDataType(string DataTypeName)
        {
            return m_BaseDataTypes.ContainsKey(DataTypeName);
        }

        /// <summary>
        /// Gets the device-recognized address format of the given tag information so that the address information of the tag can be easily exported to text, XML, or database file in the device-recognized address format.
        /// </summary>
        /// <param name="tagInfo"></param>
        /// <returns></returns>
        protected override object GetExportAddressInfo(TagInfo tagInfo)
        {
            // Only the low 12 bits of Info2 hold the index group, so the result is 0 to 4095; a
            // group of 0 means the tag has no exportable address.
            ushort iGroup = (ushort)(tagInfo.Info2 & 0x0FFF);
            if (iGroup != 0)
            {
                BEC_ADS_TagInfo.BEC_ADS_AddressInfo addr = new BEC_ADS_TagInfo.BEC_ADS_AddressInfo();
                addr.m_IGROUP = iGroup.ToString();
                addr.m_IOFFSET = tagInfo.Info1.ToString();
                return addr;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the device-recognized data type number of the data type.
        /// </summary>
        /// <param name="DataTypeName"></param>
        /// <returns></returns>
        public override uint GetDataTypeNo(string DataTypeName)
        {
            int iIndex;

            // Base types take their number from the type table; only the remaining types fall
            // through to the list index.
            if (IsBaseDataType(DataTypeName))
            {
                return (uint)BEC_ADS_TagDataType.GetBaseDataTypeID(DataTypeName, true);
            }

            iIndex = DataTypes.IndexOf(DataTypeName);
            if (iIndex >= 0)
            {
                // Data types that are not base types are numbered from 41 in list order, e.g. the
                // third entry in DataTypes (index 2) gets 43. Unknown names give 0.
                return (uint)(41 + iIndex);
            }
            return 0;
        }

        /// <summary>
        /// Determines whether a scope info(taginfo's parent) is valid. If this yields false, taginfo(or scopeinfo) cannot be added to the tag file.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="OverWrite"></param>
        /// <returns></returns>
        public override uint IsValidScopeInfo(ScopeInfo info, bool OverWrite)
        {
            if (info == null)
            {
                // A null info yields uint.MaxValue instead of throwing.
                return uint.MaxValue;
            }

            // Checking the name of scope
            if (!OverWrite && ContainsScopeInfo(info.HashKey))
            {
                return 8;
            }

            // Names are limited to 255 characters and must pass the scope naming rules, otherwise
            // 9.
            if (!BEC_ADS_TAG_Def.IsValidIECNames(info.Name, 255, BEC_ADS_TAG_Def.TagNameTypes.NAME_SCOPE, IsUseUnicodeString))
            {
                return 9;
            }
            return 0;
        }

        /// <summary>
        /// Determines whether taginfo is valid. If this yields false, taginfo cannot be added to the tag file.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="OverWrite"></param>
        /// <returns></returns>
        public override uint IsValidTagInfo(TagInfo info, bool OverWrite)
        {
            if (info == null)
            {
                return uint.MaxValue;
            }

            // Checking the name of tag
            if (!OverWrite && ContainsTagInfo(info.HashKey))
            {
                return 8;
            }
            // Checking for reserved words in tag name
            if (!BEC_ADS_TAG_Def.IsValidIECNames(info.Name, 255, BEC_ADS_TAG_Def.TagNameTypes.NAME_TAG, IsUseUnicodeString))
            {
                return 9;
            }

            // A scope index past the end of the scope list is rejected with 33.
            if (info.ScopeIndex >= ScopeInfos.Count)
            {
                return 33;
            }
            return 0;
        }

        /// <summary>
        /// The address list is never checked; every list is accepted as valid.
        /// </summary>
        protected override uint ValidAddressInfo(TagDataType data, ArrayList addrInfoList)
        {
            return 0;
        }

        /// <summary>
        /// Every address object is accepted for any tag.
        /// </summary>
        protected override bool ValidAddressInfo(TagInfo taginfo, object addressInfo)
        {
            return true;
        }

        /// <summary>
        /// Gets a new TagDataType object based on XML file information. You must override this method.
        /// </summary>
        /// <returns></returns>
        public override TagDataType NewTagDataTypeHelper()
        {
            return new BEC_ADS_TagDataType(IsUseUnicodeString);
        }

        /// <summary>
        /// You must override this method.
        /// </summary>
        /// <returns></returns>
        public override TagInfo NewTagInfoHelper()
        {
            return new BEC_ADS_TagInfo(IsUseUnicodeString);
        }
    }
}
