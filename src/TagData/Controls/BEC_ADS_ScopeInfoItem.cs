using System.Text;

using BradeVel.Drivers.BEC_ADS.TagData;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.Base;

namespace BradeVel.Drivers.BEC_ADS.TagData.Controls
{
    /// <summary>
    /// Declaration of the BEC_ADS_ScopeInfoItem class.
    /// </summary>
    public class BEC_ADS_ScopeInfoItem : ScopeInfoItem
    {
        /// <summary>
        /// Initializes a new instance of the BEC_ADS_ScopeInfoItem class.
        /// </summary>
        /// <param name="isnew"></param>
        /// <param name="info"></param>
        public BEC_ADS_ScopeInfoItem(bool isnew, ScopeInfo info) : base(isnew, info)
        {
        }

        /// <summary>
        /// Get the string to be displayed in tag editor combobox.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // New items keep the base text, so the global-scope label only replaces the name of an
            // existing scope.
            if (IsNew)
            {
                return base.ToString();
            }
            // A scope with an empty name is the unnamed scope; it is shown under the global label
            // instead of as a blank entry.
            if (Name == string.Empty)
            {
                return BEC_ADS_TAG_Def.GetString("IMPORT_GLOBAL_SCOPE_NAME");
            }
            return Name;
        }
    }
}
