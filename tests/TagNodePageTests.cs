/*
 * Tests for the tag file part of a node's settings page. NewTagFile creates a tag file from the
 * page, and PageWithNewTagFile does so on a node whose model is first set to 0. The tests then
 * call DoDataExchange(true) to save, reopen the page and check what it shows again. They also
 * check the ADS port for TwinCAT 3, the file list when the import type changes, a refused save
 * when no tag file is there, and that an edit cancelled in the Tag Data dialog changes nothing.
 */
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using Xunit;

namespace BradeVel.Drivers.BEC_ADS.Tests
{
	public class TagNodePageTests
	{
		/// <summary>Makes a new tag file from the node page; the tag dialog does what the action says.</summary>
		internal static void NewTagFile(MachineLANControl page, System.Func<Form, bool> inTagDialog)
		{
			((ComboBox)page.ControlGet("cbPlcSeries")).SelectedIndex = 1;
			((RadioButton)page.ControlGet("rbTag")).Checked = true;
			// The Tag Data dialog runs the given action and then OK, and the follow-up AMS Net ID
			// question is answered No.
			using (new Dialogs { { "Tag Data", f => inTagDialog(f) && Ui.Click(f, "OK") }, { "AMS Net ID", "No" } })
			{
				((Button)page.ControlGet("btTPYFileNew")).PerformClick();
			}
		}

		/// <summary>A new node's page whose node uses a new, empty tag file.</summary>
		private static MachineLANControl PageWithNewTagFile(DriverProperty property)
		{
			// Model 0 is set before the page opens.
			property.DriverAPIs(1)["[node],model"] = "0";
			MachineLANControl page = NodePageTests.Open(property);
			NewTagFile(page, f => true);
			return page;
		}

		[Fact]
		public void NewTagFileBecomesTheNodesModel()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			MachineLANControl page = PageWithNewTagFile(property);
			Assert.Equal("TagFile1", page.ControlGet("cbTPYFile").Text);
			// DoDataExchange(true) returns 0 when saving works; the node's model is then stored as
			// the three-digit 064, which is 0x40, the model of the new tag file.
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("064", api["[node],model"]);
			Assert.Equal("1", api["[node],ImportType"]);
			Assert.Contains("MODEL=\"64\"", property.TagFiles[0x40]);

			MachineLANControl again = NodePageTests.Open(property);
			Assert.True(((RadioButton)again.ControlGet("rbTag")).Checked);
			Assert.Equal("TagFile1", again.ControlGet("cbTPYFile").Text);
		}

		[Fact]
		public void TwinCat3PortIsStoredAndShownAgain()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			MachineLANControl page = PageWithNewTagFile(property);
			ComboBox type = (ComboBox)page.ControlGet("cmbTwinCATType");
			type.SelectedIndex = 1;
			// Setting SelectedIndex in code does not raise SelectionChangeCommitted in Windows
			// Forms, so the handler is called directly to show the TwinCAT 3 port box.
			Ui.Raise(type, "OnSelectionChangeCommitted", System.EventArgs.Empty);
			NumericUpDown port = (NumericUpDown)page.ControlGet("nmPortTwinCAT3");
			Assert.True(port.Visible);
			Assert.Equal(851m, port.Value);
			port.Value = 852;
			Assert.Equal(0u, page.DoDataExchange(true));
			// The port is stored with five digits, zero-padded.
			Assert.Equal("00852", api["[node],ADSPort"]);

			MachineLANControl again = NodePageTests.Open(property);
			Assert.Equal("TwinCAT 3", again.ControlGet("cmbTwinCATType").Text);
			Assert.Equal(852m, ((NumericUpDown)again.ControlGet("nmPortTwinCAT3")).Value);
			Assert.Contains("ADS port: 852 (TwinCAT 3)", (string)property.GetPropertySummary(1, "[node,summary]"));
		}

		[Fact]
		public void ImportTypeSwitchesTheListAndAnEmptyTagFileIsRefused()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			Assert.Equal(0u, SymbolTableTests.PageWithSampleTable(property, "MAIN.iCounter").DoDataExchange(true));
			api["[node],model"] = "0";
			// ImportType is cleared here, so the page starts without the tag import type saved by
			// the symbol-table page above.
			api["[node],ImportType"] = null;
			MachineLANControl page = NodePageTests.Open(property);
			ComboBox files = (ComboBox)page.ControlGet("cbTPYFile");
			((ComboBox)page.ControlGet("cbPlcSeries")).SelectedIndex = 1;
			((RadioButton)page.ControlGet("rbSymbol")).Checked = true;
			// With symbol import the file list shows the sample symbol table; with tag import it
			// is empty, because no tag file exists yet.
			Assert.Equal(new object[] { "Sample" }, new System.Collections.ArrayList(files.Items).ToArray());
			((RadioButton)page.ControlGet("rbTag")).Checked = true;
			Assert.Empty(files.Items);
			using (Dialogs dialogs = new Dialogs { { "", "OK" } })
			{
				// Saving with tag import chosen and no tag file fails with uint.MaxValue and shows
				// exactly one message.
				Assert.Equal(uint.MaxValue, page.DoDataExchange(true));
				Assert.Single(dialogs.Seen);
			}
		}

		[Fact]
		public void EditWorksOnACopyOfTheTagFile()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			MachineLANControl page = PageWithNewTagFile(property);
			Assert.Equal(0u, page.DoDataExchange(true));

			MachineLANControl again = NodePageTests.Open(property);
			using (new Dialogs { { "Tag Data", f => { Ui.Get<TextBox>(f, "_TagDataName").Text = "Line1"; return Ui.Click(f, "Cancel"); } } })
			{
				((Button)again.ControlGet("btTPYFileEdit")).PerformClick();
			}
			Assert.Equal("TagFile1", again.ControlGet("cbTPYFile").Text);
			using (new Dialogs { { "Tag Data", f => { Ui.Get<TextBox>(f, "_TagDataName").Text = "Line1"; return Ui.Click(f, "OK"); } } })
			{
				((Button)again.ControlGet("btTPYFileEdit")).PerformClick();
			}
			// The second edit is confirmed, so the new name replaces the old one in the list and
			// is saved with the tag file.
			Assert.Equal(new object[] { "Line1" }, new System.Collections.ArrayList(((ComboBox)again.ControlGet("cbTPYFile")).Items).ToArray());
			Assert.Equal(0u, again.DoDataExchange(true));
			Assert.Contains("NAME=\"Line1\"", property.TagFiles[0x40]);
			Assert.Equal("64", api["[node],model"]);
		}
	}
}
