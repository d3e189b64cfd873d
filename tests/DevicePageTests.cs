/*
 * Drives the device address pages for the word, bit and system groups through their keypad, symbol
 * tree, path box and bit list, and checks what ends up in dev,address. Each test seeds properties
 * through the IDriverAPIs the page reads, opens the page, acts on it, and often reopens it to see
 * the stored value shown again. Press reports whether the page raised Closed. True goes with a
 * stored entry. False goes with a refused entry that leaves the property as it was.
 */
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using Xunit;

namespace BradeVel.Drivers.BEC_ADS.Tests
{
	public class DevicePageTests
	{
		/// <summary>Opens the address page for a group the way the editor does.</summary>
		private static DeviceControl Open(DriverProperty property, string group)
		{
			// Loads the stored address into the controls before the page is shown. Unlike the node
			// page's Open, the load result is not checked here.
			DeviceControl page = (DeviceControl)property.NewGUI(1, group);
			page.DoDataExchange(false);
			Ui.Show(page);
			return page;
		}

		private static bool Press(DeviceControl page, params string[] keys)
		{
			// The handler is attached before the first key, so a Closed raised by any key of the
			// sequence, not only the last, makes the result true.
			bool closed = false;
			page.Closed += delegate { closed = true; };
			foreach (string key in keys) Ui.Click(page, key);
			return closed;
		}

		[Fact]
		public void KeypadEntersAWordAddressAndShowsItAgain()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			api["dev,model"] = "0";
			DeviceControl page = Open(property, "guiworddevice");
			Assert.Equal("%MW", page.ControlGet("ComboDeviceType").Text);
			Assert.Equal("0", page.ControlGet("EditAddress").Text);
			// Clr empties the field and 1, 2, 3 are typed. Enter then joins the area %MW with them
			// into %MW123 and closes the page.
			Assert.True(Press(page, "Clr", "1", "2", "3", "Enter"));
			Assert.Equal("%MW123", api["dev,address"]);

			DeviceControl again = Open(property, "guiworddevice");
			Assert.Equal("123", again.ControlGet("EditAddress").Text);
			Assert.False(again.ControlGet("BtnSep").Visible);
		}

		[Fact]
		public void KeypadTakesABitThroughTheSeparatorAndRefusesAnEmptyEntry()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			api["dev,address"] = "%IX4.1";
			DeviceControl page = Open(property, "guibitdevice");
			Assert.Equal("%IX", page.ControlGet("ComboDeviceType").Text);
			Assert.Equal("4.1", page.ControlGet("EditAddress").Text);
			// An empty entry is refused here, and so is a bare 10 with no bit part further down.
			// Both leave %IX4.1 stored.
			Assert.False(Press(page, "Clr", "Enter"));
			Assert.Equal("%IX4.1", api["dev,address"]);
			Assert.False(Press(page, "1", "0", "Enter"));
			Assert.Equal("%IX4.1", api["dev,address"]);
			// Back drops the 3 just typed, so 10. plus 7 gives %IX10.7.
			Assert.True(Press(page, "Clr", "1", "0", ".", "3", "Back", "7", "Enter"));
			Assert.Equal("%IX10.7", api["dev,address"]);
		}

		[Fact]
		public void SystemPageFallsBackToTheDefaultAddressOfItsArea()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			api["dev,address"] = "%IW4";
			DeviceControl page = Open(property, "guidsystemdevice");
			// The load alone replaces %IW4, which the system page's single area does not offer,
			// with %MW0.
			Assert.Equal("%MW0", api["dev,address"]);
			Assert.Single(((ComboBox)page.ControlGet("ComboDeviceType")).Items);
		}

		private static DriverProperty PropertyWithSampleTable()
		{
			DriverProperty property = new DriverProperty();
			// Imports and saves the sample table through the node page, which must return 0.
			// dev,model 1 is the model that table is stored under, as LoadTable(api, 1) reads it
			// in the other tests.
			Assert.Equal(0u, SymbolTableTests.PageWithSampleTable(property).DoDataExchange(true));
			property.DriverAPIs(1)["dev,model"] = "1";
			return property;
		}

		/// <summary>
		/// Matches the symbol name held in the node's CTreeNodeInfo, not the display text. Returns
		/// null when no child has that name.
		/// </summary>
		private static TreeNode Node(TreeNodeCollection nodes, string name)
		{
			foreach (TreeNode node in nodes)
				if (((CTreeNodeInfo)node.Tag).strSymbolName == name) return node;
			return null;
		}

		[Fact]
		public void SymbolTreePicksAMemberOfAnArrayElementAndSelectsItAgain()
		{
			DriverProperty property = PropertyWithSampleTable();
			IDriverAPIs api = property.DriverAPIs(1);
			DeviceControl page = Open(property, "guiworddevice");
			TreeView tree = (TreeView)page.ControlGet("tvSymbolNameList");
			TreeNode arr = Node(tree.Nodes, "MAIN.arr");
			arr.Expand();
			TreeNode element = Node(arr.Nodes, "[2]");
			element.Expand();
			// Children are looked up only after Expand. Selecting member x writes the whole path,
			// element index included, into tbSymbolName.
			tree.SelectedNode = Node(element.Nodes, "x");
			Assert.Equal("MAIN.arr[2].x", page.ControlGet("tbSymbolName").Text);
			Assert.True(Press(page, "Enter"));
			Assert.Equal("MAIN.arr[2].x", api["dev,address"]);

			DeviceControl again = Open(property, "guiworddevice");
			TreeView tree2 = (TreeView)again.ControlGet("tvSymbolNameList");
			// Reopening the page selects the stored path in the tree: x under element [2].
			Assert.Equal("x", ((CTreeNodeInfo)tree2.SelectedNode.Tag).strSymbolName);
			Assert.Equal("[2]", ((CTreeNodeInfo)tree2.SelectedNode.Parent.Tag).strSymbolName);
		}

		[Fact]
		public void TypedPathSetsTheIndexesAndLeavesNoStaleOnes()
		{
			DriverProperty property = PropertyWithSampleTable();
			IDriverAPIs api = property.DriverAPIs(1);
			DeviceControl page = Open(property, "guiworddevice");
			Control text = page.ControlGet("tbSymbolName");
			text.Text = "MAIN.aWords[1,2]";
			NumericUpDown dim1 = (NumericUpDown)page.ControlGet("udDim1"), dim2 = (NumericUpDown)page.ControlGet("udDim2");
			Assert.True(dim1.Enabled && dim2.Enabled);
			Assert.Equal(1m, dim1.Value);
			Assert.Equal(2m, dim2.Value);
			Assert.False(page.ControlGet("udDim3").Enabled);

			// A path whose index comes before a member turns the dimension boxes off again, so
			// none of the earlier path's indexes stay set.
			text.Text = "MAIN.arr[3].y";
			Assert.False(dim1.Enabled);
			Assert.True(Press(page, "Enter"));
			Assert.Equal("MAIN.arr[3].y", api["dev,address"]);
		}

		[Fact]
		public void GroupRefusesGreyedTypesAndOffersBitsOfWords()
		{
			DriverProperty property = PropertyWithSampleTable();
			IDriverAPIs api = property.DriverAPIs(1);
			DeviceControl word = Open(property, "guiworddevice");
			TreeView tree = (TreeView)word.ControlGet("tvSymbolNameList");
			// MAIN.bRun is refused on the word page, and dev,address stays unset.
			tree.SelectedNode = Node(tree.Nodes, "MAIN.bRun");
			Assert.False(Press(word, "Enter"));
			Assert.Null(api["dev,address"]);

			DeviceControl bit = Open(property, "guibitdevice");
			tree = (TreeView)bit.ControlGet("tvSymbolNameList");
			tree.SelectedNode = Node(tree.Nodes, "MAIN.iCounter");
			ComboBox bits = (ComboBox)bit.ControlGet("cbSymbolNamesBit");
			Assert.True(bits.Enabled);
			// On the bit page a word symbol offers one entry per bit: 16 for MAIN.iCounter. Index
			// 5 stores MAIN.iCounter.5, and selecting MAIN.sName turns the list off.
			Assert.Equal(16, bits.Items.Count);
			bits.SelectedIndex = 5;
			Assert.True(Press(bit, "Enter"));
			Assert.Equal("MAIN.iCounter.5", api["dev,address"]);
			tree.SelectedNode = Node(tree.Nodes, "MAIN.sName");
			Assert.False(bits.Enabled);
		}
	}
}
