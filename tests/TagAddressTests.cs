/*
 * Tests for the address tree control, which lists imported tags under their scope, expands arrays
 * and structures into element rows and shows each row's data type and address. Each test builds a
 * tag file, either by running the import dialog on the sample project or by hand, then passes it
 * to the control through Tree and finds rows by their text with Row. The first test also checks
 * which tag name the control reports for the selected row and how the scope filter changes it. The
 * second test checks that a very large array is cut short and a message is shown.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;
using BradeVel.Drivers.BEC_ADS.TagData.Controls.VirtualMode;
using Xunit;

namespace BradeVel.Drivers.BEC_ADS.Tests
{
	public class TagAddressTests
	{
		/// <summary>
		/// Returns the first row whose text matches, or null if none does, so a missing row shows
		/// up as a null row and not as an exception.
		/// </summary>
		private static TreeListViewItem Row(IEnumerable<TreeListViewItem> rows, string text)
		{
			foreach (TreeListViewItem row in rows)
				if (row.Text == text) return row;
			return null;
		}

		/// <summary>
		/// The control is shown before SetTagFile is called, and the tree view is then fetched by
		/// its control name so the test can walk its rows.
		/// </summary>
		private static BEC_ADS_TagAddressControl Tree(TagFile file, out TreeListView view)
		{
			BEC_ADS_TagAddressControl tree = new BEC_ADS_TagAddressControl(1);
			Ui.Show(tree);
			tree.SetTagFile(file);
			view = Ui.Get<TreeListView>(tree, "TreeListViewObj");
			return tree;
		}

		[Fact]
		public void TreeShowsTagsByScopeWithArrayElementsAndTheirAddresses()
		{
			DriverProperty property = new DriverProperty();
			TagFile file = TagImportTests.NewTagFile(property);
			TagImportTests.Import(property, file, SymbolTableTests.SampleTpy, new BEC_ADS_SelectTagControl.TPY_AdditionalInfo(), false);
			TreeListView view;
			BEC_ADS_TagAddressControl tree = Tree(file, out view);
			Assert.Equal(new[] { "Symbol", "Data type", "Address" }, new[] { view.Columns[0].Text, view.Columns[1].Text, view.Columns[2].Text });
			// Global tags sit at the top level, beside the scope rows, and the address column
			// reads as group:offset.
			Assert.Equal("32:0", Row(view.Nodes, "gTemp").SubItems[2]);
			TreeListViewItem main = Row(view.Nodes, "MAIN");
			TreeListViewItem values = Row(main.Nodes, "aValues");
			Assert.Equal(10, values.NodeCount);
			// Element rows carry their index as text; 110 is 104 + 3 × 2, where 104 is the array's
			// offset checked in TagImportTests, with 2-byte INT elements counted from index 0.
			Assert.Equal(new[] { "[3]", "INT", "64:110" }, Row(values.Nodes, "[3]").SubItems);
			TreeListViewItem element = Row(Row(main.Nodes, "arr").Nodes, "[2]");
			Assert.Equal("64:130", Row(element.Nodes, "y").SubItems[2]);

			view.ExpandAll(true);
			view.EnsureVisibleItem(Row(element.Nodes, "x"), true, true);
			// UpdateView is called after the row is made visible and selected, so that
			// SelectedTagName reflects that row; the name joins scope, member and index into one
			// dotted path.
			tree.UpdateView();
			Assert.Equal("MAIN.arr[2].x", tree.SelectedTagName);

			ComboBox scope = Ui.Get<ComboBox>(tree, "cmbScope");
			// The combo's items are copied into an array so they can be compared with the expected
			// list in order.
			Assert.Equal(new object[] { "(All)", "MAIN" }, new List<object>(new System.Collections.ArrayList(scope.Items).ToArray()).ToArray());
			scope.SelectedItem = "MAIN";
			// Once the MAIN filter is set, the global tag is no longer among the selected rows,
			// but the tag picked earlier stays selected.
			Assert.Null(Row(view.SelectedItems, "gTemp"));
			Assert.Equal("MAIN.arr[2].x", tree.SelectedTagName);
			view.SelectedIndices.Clear();
			view.EnsureVisibleItem(main, true, true);
			// A scope row is not a tag, so with only it selected there is no tag name.
			Assert.Null(tree.SelectedTagName);
		}

		[Fact]
		public void TooManyNodesAreCutWithAMessage()
		{
			DriverProperty property = new DriverProperty();
			TagFile file = TagImportTests.NewTagFile(property);
			TagDataType big = file.NewTagDataTypeHelper();
			// A hand-built array type of 20000 INT elements, which the control must not expand row
			// by row.
			big.Name = "ARRAY [0..19999] OF INT";
			big.Type = (uint)TagDataObject.TypeID.ARRAY;
			ArrayInfo info = (ArrayInfo)big.CreateSubInfo(TagDataObject.TypeID.ARRAY);
			info.BaseTypeName = "INT";
			info.DimensionList.Add(new ArrayInfo.DimensionInfo { LowerBound = 0, UpperBound = 19999 });
			big.SubInfo = info;
			file.AddTagDataType(big, false);
			TagInfo tag = file.NewTagInfoHelper();
			tag.Name = "aBig";
			tag.TypeName = big.Name;
			file.AddTagInfo(tag, false);
			TreeListView view;
			BEC_ADS_TagAddressControl tree = Tree(file, out view);
			Assert.Equal("There are too many tags to show them all.", Ui.Get<Label>(tree, "lblMessage").Text);
			// The array row keeps some children, but fewer than its 20000 elements.
			Assert.True(Row(view.Nodes, "aBig").NodeCount < 20000);
		}
	}
}
