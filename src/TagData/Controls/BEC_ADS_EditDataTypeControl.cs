using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.DataTypes;
using BradeVel.Drivers.BEC_ADS.TagData.Controls.DataTypes;

namespace BradeVel.Drivers.BEC_ADS.TagData.Controls
{
	/// <summary>
	/// The driver's data type editor: arrays and strings are edited with the driver's own
	/// editors.
	/// </summary>
	public class BEC_ADS_EditDataTypeControl : EditDataTypeControl
	{
		protected override ArrayDataTypeControl NewArrayDataTypeControl()
		{
			return new BEC_ADS_ArrayDataTypeControl(this);
		}

		protected override StringDataTypeControl NewStringDataTypeControl()
		{
			return new BEC_ADS_StringDataTypeControl(this);
		}
	}
}
