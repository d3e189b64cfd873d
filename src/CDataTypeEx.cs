/*
 * Extends CDataType with the extra details a derived ADS type can carry: enumeration members, an
 * aliased type, a subrange whose bounds are kept as strings, and a base type name. ElementTypeEnum
 * is a typed view of the inherited m_ElementType, so both names read and write the same stored
 * value.
 */
using System.Collections.Specialized;

namespace BradeVel.Drivers.BEC_ADS
{
	public class CDataTypeEx : CDataType
	{
        protected StringDictionary m_EnumList = new StringDictionary();            // For enumerated types

        protected CDataType  m_AliasedType;
        protected string     m_SubRangeMin;
        protected string     m_SubRangeMax;
        protected BEC_ADS_DATATYPES  m_eSubRangeBaseType;      // data type of array element
        protected string     m_BaseTypeName;
        
        public BEC_ADS_DATATYPES ElementTypeEnum
        {
            get { return (BEC_ADS_DATATYPES)m_ElementType; }
            // The cast stores the enum's numeric value as a ushort, and the getter casts it back.
            set { m_ElementType = (ushort)value; }
        }
        public CDataType AliasedType
        {
            get { return m_AliasedType ; }
            set { m_AliasedType = value ; }
        }
        public string SubRangeMin
        {
            get { return m_SubRangeMin; }
            set { m_SubRangeMin = value; }
        }
        public string SubRangeMax
        {
            get { return m_SubRangeMax; }
            set { m_SubRangeMax = value; }
        }
        /// <summary>
        /// Only a getter is exposed, so callers fill the one dictionary in place; StringDictionary
        /// keys are case-insensitive, so names differing only in case collide.
        /// </summary>
        public StringDictionary EnumList
        {
            get
            {
                return m_EnumList;
            }
        }
        public string BaseTypeName
        {
            get { return m_BaseTypeName; }
            set { m_BaseTypeName = value; }
        }
    }
}
