using System.Collections;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.BEC_ADS.TagData.Controls;

namespace BradeVel.Drivers.BEC_ADS.TagData.TwinCAT
{
	/// <summary>
	/// Orders scopes (or any named tag data) by name, without regard to case.
	/// </summary>
	public class NameSort : IComparer
	{
		public int Compare(object x, object y)
		{
			return string.Compare(((BaseNameTagData)x).Name, ((BaseNameTagData)y).Name, true);
		}
	}

	/// <summary>
	/// Chooses which of the scopes and data types analysed from a .tpy are imported. The scopes
	/// are offered by name, the global scope under its label.
	/// </summary>
	public class BEC_ADS_FilterOptionForm : FilterOptionForm
	{
		public BEC_ADS_FilterOptionForm()
		{
			Text = BEC_ADS_TAG_Def.GetString("IMPORT_FILTER_TITLE");
		}

		protected override ScopeInfoItem NewScopeInfoItem(ScopeInfo scope)
		{
			return new BEC_ADS_ScopeInfoItem(false, scope);
		}

		protected override ArrayList SortScopes(ArrayList ScopeList)
		{
			ArrayList sorted = (ArrayList)ScopeList.Clone();
			sorted.Sort(new NameSort());
			return sorted;
		}
	}
}
