/*
 * Tests for the tag main-info dialog: renaming, moving and deleting tags, and defining data types,
 * all driven through the user interface. Each test runs on a tag file that the constructor fills
 * from the sample project. The dialogs that will pop up are queued in a Dialogs script by caption,
 * each with the buttons to press or an action to run. InTagDialog then opens the main form with
 * the given screen addresses marked as in use. The asserts check the messages the form showed, the
 * addresses it hands back and the tag file after the form closes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;
using BradeVel.Drivers.BEC_ADS.TagData.Form;
using Xunit;

namespace BradeVel.Drivers.BEC_ADS.Tests
{
	public class TagEditTests
	{
		/// <summary>
		/// Each test gets its own driver property and tag file, because xUnit builds a new instance
		/// of the class for each test.
		/// </summary>
		private readonly DriverProperty m_Property = new DriverProperty();
		private readonly TagFile m_File;

		public TagEditTests()
		{
			m_File = TagImportTests.NewTagFile(m_Property);
			TagImportTests.Import(m_Property, m_File, SymbolTableTests.SampleTpy, new BEC_ADS_SelectTagControl.TPY_AdditionalInfo(), false);
		}

		/// <summary>In the tag main-info dialog: the action, then OK.</summary>
		private static System.Func<Form, bool> ThenOK(System.Func<Form, bool> action)
		{
			// The && short-circuits, so OK is pressed only when the action reports success; if it
			// does not, the dialog stays open.
			return f => action(f) && Ui.Click(f, "OK");
		}

		/// <summary>Opens the tag main-info dialog on the file, with the screens' addresses given.</summary>
		private UsingTagInfomation InTagDialog(params string[] usedAddresses)
		{
			// Each given address becomes a screen address of model 0x40, the same model the tag
			// file is given in TagImportTests.NewTagFile.
			List<AddressInformation> used = new List<AddressInformation>();
			foreach (string address in usedAddresses) used.Add(new AddressInformation { Model = 0x40, Address = address });
			UsingTagInfomation usingInfo = new UsingTagInfomation(m_Property.NewDriverTagDataHelper(), "PLC1", used.ToArray());
			// MarkUsing ties the screen addresses to tags of the file, so the form knows which
			// tags are in use and can rewrite those addresses when a tag is renamed.
			usingInfo.MarkUsing(m_File);
			using (BEC_ADS_TagMainInfoForm form = new BEC_ADS_TagMainInfoForm(new BEC_ADS_SelectTagControl.TPY_AdditionalInfo()))
			{
				form.Initialize(m_Property, m_Property.NewDriverTagDataHelper(), m_File, usingInfo);
				// The queued dialog actions have to end by pressing OK, or this assert fails.
				Assert.Equal(DialogResult.OK, form.ShowDialog());
				// The returned information carries the screen addresses as the form left them,
				// which is how the tests see a rename reach the screens.
				return form.UsingTagInfomation;
			}
		}

		/// <summary>Selects the rows of the named tags (or scopes) in the tag page.</summary>
		private static void SelectRows(Form form, params string[] names)
		{
			TreeListView view = Ui.Get<TreeListView>(form, "_TagView");
			// Everything is expanded first so child rows can be selected; only the top level and
			// one level below are searched, which covers scopes and the tags inside them.
			view.ExpandAll(true);
			foreach (TreeListViewItem row in view.Nodes)
			{
				if (System.Array.IndexOf(names, row.Text) >= 0) view.EnsureVisibleItem(row, true, true);
				foreach (TreeListViewItem child in row.Nodes)
					if (System.Array.IndexOf(names, child.Text) >= 0) view.EnsureVisibleItem(child, true, true);
			}
		}

		private TagInfo Tag(string scope, string name)
		{
			return m_File.GetTagInfo((ushort)m_File.GetScopeIndex(scope), name);
		}

		[Fact]
		public void EditRenamesAndMovesATagAndItsUseOnScreens()
		{
			string shown = null;
			using (Dialogs dialogs = new Dialogs
			{
				{ "Tag Data", ThenOK(f =>
				{
					// The row's data type is read in the same action, after the edit, because the
					// form and its tree are gone once the dialog closes.
					SelectRows(f, "iCounter");
					bool edited = Ui.Click(f, "Edit...");
					foreach (TreeListViewItem row in Ui.Get<TreeListView>(f, "_TagView").Nodes)
						if (row.Text == "iCount") shown = row.SubItems[1];
					return edited;
				}) },
				{ "Edit Tag", f =>
					{
						Ui.Get<TextBox>(f, "_TagName").Text = "iCount";
						Ui.Get<ComboBox>(f, "_ScopeList").Text = "(Global)";
						return Ui.Click(f, "OK");
					} },
			})
			{
				UsingTagInfomation used = InTagDialog("MAIN.iCounter");
				// The screen address was MAIN.iCounter; after the rename and the move to the
				// global scope it holds only the new name, with no scope prefix.
				Assert.Equal("iCount", used.GetAddressList()[0].Address);
			}
			Assert.Equal("INT", shown);
			Assert.Null(Tag("MAIN", "iCounter"));
			// Global tags are looked up through the empty scope name.
			Assert.Equal("INT", Tag(string.Empty, "iCount").TypeName);
		}

		[Fact]
		public void EditRefusesBadNamesAndOffersScopesWithTheGlobalOneNamed()
		{
			List<string> scopes = new List<string>();
			string globalDefault = null;
			using (Dialogs dialogs = new Dialogs
			{
				{ "Tag Data", ThenOK(f => { SelectRows(f, "gTemp"); return Ui.Click(f, "Edit..."); }) },
				{ "Edit Tag", f =>
					{
						ComboBox list = Ui.Get<ComboBox>(f, "_ScopeList");
						foreach (object item in list.Items) scopes.Add(item.ToString());
						globalDefault = list.Text;
						TextBox name = Ui.Get<TextBox>(f, "_TagName");
						// A name that starts with a digit is refused and the message repeats the
						// name; an empty name is refused with a message that has no name in
						// brackets. After both, Cancel leaves the tag unchanged.
						name.Text = "1abc";
						Ui.Click(f, "OK");
						name.Text = string.Empty;
						Ui.Click(f, "OK");
						return Ui.Click(f, "Cancel");
					} },
				{ "Edit Tag", "OK" },
			})
			{
				InTagDialog();
				Assert.Equal(new[] { "The name is not valid. (1abc)", "The name is not valid." }, dialogs.Messages.ToArray());
			}
			// The scope list starts with an entry for making a new scope; the global scope is
			// shown as (Global) and is preselected for a global tag.
			Assert.Equal(new[] { "<New scope...>", "(Global)", "MAIN" }, scopes.ToArray());
			Assert.Equal("(Global)", globalDefault);
			Assert.NotNull(Tag(string.Empty, "gTemp"));
		}

		[Fact]
		public void DeleteAsksAgainForTagsInUseAndSkipsScopes()
		{
			using (Dialogs dialogs = new Dialogs
			{
				{ "Tag Data", ThenOK(f => { SelectRows(f, "MAIN", "bRun", "iCounter"); return Ui.Click(f, "Delete"); }) },
				{ "Tag Data", "Yes" },
			})
			{
				// The .3 suffix still counts as a use of MAIN.iCounter, which is why deleting it
				// brings up one more Tag Data prompt before the delete goes through.
				InTagDialog("MAIN.iCounter.3");
				Assert.Equal(new[] { "Tag Data", "Tag Data", "Tag Data" }, dialogs.Seen.ToArray());
			}
			Assert.Null(Tag("MAIN", "bRun"));
			Assert.Null(Tag("MAIN", "iCounter"));
			Assert.NotNull(Tag("MAIN", "stValue"));
			// The selected scope row is skipped: its tag stValue and the scope itself are kept,
			// while the two selected tags are removed.
			Assert.True(m_File.GetScopeIndex("MAIN") >= 0);
		}

		[Fact]
		public void DataTypeEditorKeepsArraysAndStringsWithinTheDriversRules()
		{
			List<string> bases = new List<string>();
			using (Dialogs dialogs = new Dialogs())
			{
				dialogs.Add("Tag Data", ThenOK(f =>
				{
					Ui.Get<TabControl>(f, "_TagListViewTab").SelectedIndex = 1;
					// Data type... is pressed twice on the data type tab: the first dialog defines
					// the array type ARR2 and the second defines a string type.
					return Ui.Click(f, "Data type...") && Ui.Click(f, "Data type...");
				}));
				dialogs.Add("Data Type", f =>
				{
					foreach (object item in Ui.Get<ComboBox>(f, "_BaseTypeList").Items) bases.Add(item.ToString());
					TextBox name = Ui.Get<TextBox>(f, "_DataTypeName");
					// Each OK press in this action should be refused until the last one: first the
					// name, then seven dimensions, then a second dimension running from 5 down to
					// 1. The last OK is accepted after that dimension becomes 1 to 5.
					name.Text = "1abc";
					Ui.Get<ComboBox>(f, "_BaseTypeList").Text = "ST_Inner";
					Ui.Click(f, "OK");
					name.Text = "ARR2";
					Ui.Get<NumericUpDown>(f, "_Dimensions").Value = 7;
					Ui.Click(f, "OK");
					Ui.Get<NumericUpDown>(f, "_Dimensions").Value = 2;
					DataGridView grid = Ui.Get<DataGridView>(f, "dgvArrayScale");
					// The first dimension's lower bound is int.MinValue, which the editor accepts
					// and stores as it is.
					grid.Rows[0].SetValues("-2147483648", "1");
					grid.Rows[1].SetValues("5", "1");
					Ui.Click(f, "OK");
					grid.Rows[1].SetValues("1", "5");
					return Ui.Click(f, "OK");
				});
				dialogs.Add("Data Type", "OK");
				dialogs.Add("Data Type", "OK");
				dialogs.Add("Data Type", "OK");
				dialogs.Add("Data Type", f =>
				{
					Ui.Get<TextBox>(f, "_DataTypeName").Text = "STRING(40)";
					Ui.Get<ComboBox>(f, "_KindList").SelectedIndex = 1;
					NumericUpDown length = Ui.Get<NumericUpDown>(f, "_Length");
					// 80 is the default length shown when the string kind is chosen, before it is
					// set to 40.
					bool defaultLength = length.Value == 80;
					length.Value = 40;
					return defaultLength && Ui.Click(f, "OK");
				});
				dialogs.Add("Data Type", "OK");
				InTagDialog();
				Assert.Equal(new[] { "The name is not valid. (1abc)", "The number of dimensions is not valid. (ARR2)", "A lower bound lies above its upper bound. (ARR2)" }, dialogs.Messages.ToArray());
			}
			Assert.Contains("ST_Inner", bases);
			// Structures such as ST_Inner are offered as base types, but array types are not, so
			// an array of arrays cannot be built here.
			Assert.DoesNotContain("ARRAY [1..3] OF ST_Inner", bases);
			ArrayInfo array = (ArrayInfo)m_File.GetDataType("ARR2").SubInfo;
			Assert.Equal("ST_Inner", array.BaseTypeName);
			Assert.Equal(2, array.DimensionList.Count);
			Assert.Equal(int.MinValue, ((ArrayInfo.DimensionInfo)array.DimensionList[0]).LowerBound);
			// 320 is 40 × 8 for the 40-character string.
			Assert.Equal(320u, m_File.GetDataType("STRING(40)").DataSize);
		}
	}
}
