/*
 * Reads and writes ADS address data for tags. On import, after the base class succeeds, the
 * optional IGROUP and IOFFSET elements are read into a BEC_ADS_AddressInfo that holds both as
 * strings. Both elements must be present or both absent, and both must parse as numbers. Export
 * writes the same two elements back, and NewTagInfoHelper creates instances with the same Unicode
 * setting.
 */
using System;
using System.Collections;

using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.BEC_ADS.TagData
{
	internal class BEC_ADS_TagInfo : TagInfo
	{
        public const string TAG_IGROUP_ELEMENT		= "IGROUP";
        public const string TAG_IOFFSET_ELEMENT		= "IOFFSET";

        public BEC_ADS_TagInfo(bool UseUnicode) : base(UseUnicode)
        {
        }

        public override bool ImportHelper(Hashtable Attributes, ElementList Elements, out object addressInfo)
        {
            if (!base.ImportHelper(Attributes, Elements, out addressInfo))
            {
                return false;
            }
            
            // Element keys are looked up in upper case, matching the constants.
            bool bIgroup = Elements.Contains(TAG_IGROUP_ELEMENT.ToUpper());
            bool bIoffset = Elements.Contains(TAG_IOFFSET_ELEMENT.ToUpper());
                        
            // its ok to have no address info so return true.
            if(!(bIgroup || bIoffset))
            {
                return true;
            }

            // if an item is set then the other one should be set as well
            // if only 1 of the item is set then return false to indicate that
            // the file is corrupt.
            if((bIgroup ^ bIoffset))
            {
                return false;
            }

            BEC_ADS_AddressInfo bec_AdressInfo = new BEC_ADS_AddressInfo();

            bec_AdressInfo.m_IGROUP = XmlTagDataReader.GetValueFromElementData(Elements[TAG_IGROUP_ELEMENT.ToUpper()]);
            bec_AdressInfo.m_IOFFSET = XmlTagDataReader.GetValueFromElementData(Elements[TAG_IOFFSET_ELEMENT.ToUpper()]);
            
            // addressInfo is handed back before the numeric check, so a false result from that
            // check still returns the object with the raw strings.
            addressInfo = bec_AdressInfo; 
                        
            // check to see if the values are actually inteters
            uint iFileNumber;
            ushort iElementNum;

            // IGROUP must fit a ushort and IOFFSET a uint; e.g. "70000" fails for IGROUP and "-1"
            // fails both; the parsed numbers are discarded.
            if (!ushort.TryParse(bec_AdressInfo.m_IGROUP, out iElementNum) ||
                !uint.TryParse(bec_AdressInfo.m_IOFFSET, out iFileNumber))
            {
                return false;
            }

            return true;
        }

        #region Override Methods
        /// <summary>
        /// No additional member address info is imported: it always returns false with a null
        /// result.
        /// </summary>
        protected override bool ImportAdditionalMemInfo(XmlTagDataReader xmlReader, ElementList Elements, string MemberKey, out object addressInfo)
        {
            addressInfo = null;
            return false;
        }

        protected override void ExportAddressInfo(XmlTagDataWriter xmlWriter, object addressInfo)
        {
            // A null address writes nothing, matching import where both elements may be absent.
            if(addressInfo != null)
            {
                BEC_ADS_AddressInfo AddressInfo = (BEC_ADS_AddressInfo)addressInfo;

                xmlWriter.WriteElementString(TAG_IGROUP_ELEMENT, AddressInfo.m_IGROUP);
                xmlWriter.WriteElementString(TAG_IOFFSET_ELEMENT, AddressInfo.m_IOFFSET);
            }
        }


        protected override TagInfo NewTagInfoHelper()
        {
            return new BEC_ADS_TagInfo(IsUseUnicodeString);
        }

        #endregion

        public class BEC_ADS_AddressInfo
        {
            public string       m_IOFFSET;
            public string       m_IGROUP;
        }
    }
}
