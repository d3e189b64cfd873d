/*
 * Supplies the base driver tag data with BEC_ADS_TagFile instances: the constructor only forwards
 * its arguments, and each new tag file reuses the stored Unicode flag.
 */
using BradeVel.BaseClasses.EditDriver.TagData;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace BradeVel.Drivers.BEC_ADS.TagData
{
    public class BEC_ADS_DriverTagData : DriverTagData
    {
        public BEC_ADS_DriverTagData(uint MyPlcCode, bool UseUnicode, DriverProperty dp)
            : base(MyPlcCode, UseUnicode, dp)
        {
        }

        public override TagFile NewTagFileHelper()
        {
            return new BEC_ADS_TagFile(_UseUnicode);
        }
    }
}
