/*
 * Drives the symbol table side of the node page end to end: importing a .tpy into a new table,
 * editing and deleting symbols, re-importing, freeing tables on cancel and save, the symbol limit,
 * read-only mode, and the import dialog's trees. The helpers chain together. PageForSymbolTables
 * opens a node page with series 1 and symbol import chosen, Import holds the answers for one pass
 * through the dialogs, and PageWithSampleTable clicks New while those answers are in place.
 * LoadTable reads the saved table back from the EXT data so its symbols and types can be checked;
 * the other test classes reuse these helpers.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using Xunit;

namespace BradeVel.Drivers.BEC_ADS.Tests
{
	public class SymbolTableTests
	{
		/// <summary>
		/// Sample.tpy is read from a data folder next to the test assembly.
		/// </summary>
		internal static readonly string SampleTpy = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Sample.tpy");

		/// <summary>Answers for one import of a .tpy into the table dialog, as the user goes.</summary>
		internal static Dialogs Import(string tpy, params string[] symbolsToCheck)
		{
			// Each entry pairs a dialog caption with its action. Symbol Table clicks Import...
			// then OK, Import Symbols browses, selects and confirms, the file dialog gets the tpy
			// path, and the AMS Net ID prompt is answered Yes.
			return new Dialogs
			{
				{ "Symbol Table", f => Ui.Click(f, "Import...") && Ui.Click(f, "OK") },
				{ "Import Symbols", f => Ui.Click(f, "Browse...") && Select(f, symbolsToCheck) && Ui.Click(f, "OK") },
				{ "Import Symbol File", f => Ui.ChooseFile(f, tpy) },
				{ "AMS Net ID", "Yes" },
			};
		}

		/// <summary>Checks the named symbols (all when none is named) and moves them to the selected tree.</summary>
		internal static bool Select(Form import, string[] symbols)
		{
			// With no names given, >> moves every symbol. Otherwise only top-level nodes are
			// checked, by symbol name, and > moves the checked ones.
			if (symbols.Length == 0) return Ui.Click(import, ">>");
			foreach (TreeNode node in Ui.Get<TreeView>(import, "treeViewAvailable").Nodes)
				node.Checked = Array.IndexOf(symbols, ((CTreeNodeInfo)node.Tag).strSymbolName) >= 0;
			return Ui.Click(import, ">");
		}

		/// <summary>A new node's page with the PLC series and import type of symbol tables chosen.</summary>
		internal static MachineLANControl PageForSymbolTables(DriverProperty property)
		{
			// Model 0 marks a new node. Series index 1 enables the New button, as NodePageTests
			// shows, and rbSymbol picks symbol tables as the import type.
			property.DriverAPIs(1)["[node],model"] = "0";
			MachineLANControl page = NodePageTests.Open(property);
			((ComboBox)page.ControlGet("cbPlcSeries")).SelectedIndex = 1;
			((RadioButton)page.ControlGet("rbSymbol")).Checked = true;
			return page;
		}

		/// <summary>A node page whose node uses a new table imported from the sample.</summary>
		internal static MachineLANControl PageWithSampleTable(DriverProperty property, params string[] symbols)
		{
			MachineLANControl page = PageForSymbolTables(property);
			// The answers are registered before the click because the dialogs open inside
			// PerformClick.
			using (Import(SampleTpy, symbols))
			{
				((Button)page.ControlGet("btTPYFileNew")).PerformClick();
			}
			return page;
		}

		internal static DriverStorage LoadTable(IDriverAPIs api, ushort model)
		{
			EXTFile ext = new EXTFile();
			ext.LoadEXTFile(api, 32);
			DriverStorage table = new DriverStorage();
			// The test fails when no table can be loaded for the model.
			Assert.True(table.Load(ext, model));
			return table;
		}

		private static CDataType TypeOf(DriverStorage table, string symbol)
		{
			// Chains symbol name to index, index to variable, the variable's type index to the
			// type record.
			return table.GetDataType((int)table.GetSymbolVariable(table.GetSymbolIndex(symbol)).DataType);
		}

		[Fact]
		public void NewTableImportedFromTpyIsListedChosenAndStored()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			MachineLANControl page = PageWithSampleTable(property);
			// After the import the new table is listed and chosen, and the node page shows Net ID
			// 005.012.034.056.001.001 although it was never typed.
			Assert.Equal("Sample", page.ControlGet("cbTPYFile").Text);
			Assert.Equal("005.012.034.056.001.001", page.ControlGet("AMS_NETID_Control").Text);
			Assert.Equal(0u, page.DoDataExchange(true));
			// Saving moves the node to model 1, names the table in IOIFile and stores port 00801.
			Assert.Equal("1", api["[node],model"]);
			Assert.Equal("Sample", api["[node],IOIFile"]);
			Assert.Equal("00801", api["[node],ADSPort"]);
			Assert.Contains("File: Sample", (string)property.GetPropertySummary(1, "[node,summary]"));

			DriverStorage table = LoadTable(api, 1);
			CDataType st = TypeOf(table, "MAIN.stValue");
			Assert.Equal("ST_Value", st.Name);
			Assert.Equal(6, st.SubItems.Count);
			// Member 5 of ST_Value keeps its pointer type name. aWords has two dimensions, with 3
			// elements in the second; arr starts at index 1; and TIME comes through as a type of
			// its own.
			Assert.Equal("POINTER TO INT", table.DataTypeNameFromIndex((int)((CSubItem)st.SubItems[5]).DataType));
			CDataType words = TypeOf(table, "MAIN.aWords");
			Assert.Equal(2, words.ArrayInfo.Dimension);
			Assert.Equal(3u, words.ArrayInfo.Dim1Info.ElementCnt);
			Assert.Equal("WORD", table.DataTypeNameFromIndex((int)words.ArrayInfo.BaseType));
			CDataType arr = TypeOf(table, "MAIN.arr");
			Assert.Equal("ST_Inner", table.DataTypeNameFromIndex((int)arr.ArrayInfo.BaseType));
			Assert.Equal(1, arr.ArrayInfo.Dim0Info.LowerBound);
			Assert.Equal("TIME", TypeOf(table, "MAIN.tCycle").Name);
		}

		[Fact]
		public void EditShowsTheTableAndDeletesTheChosenSymbolAfterThePrompt()
		{
			DriverProperty property = new DriverProperty();
			MachineLANControl page = PageWithSampleTable(property, "MAIN.iCounter", "MAIN.bRun", "MAIN.stValue");
			// The row count and status label are read inside the dialog callback and asserted only
			// after the dialog closes.
			int rows = -1;
			string status = null;
			using (Dialogs dialogs = new Dialogs
			{
				{ "Symbol Table", f =>
					{
						DataTable grid = (DataTable)Ui.Field(f, "dtSymbolTable");
						rows = grid.Rows.Count;
						status = Ui.Get<Label>(f, "lblStatus").Text;
						DataGrid dg = Ui.Get<DataGrid>(f, "dgSymbolList");
						// Finds the MAIN.bRun row by its first column and selects it, then clicks
						// Delete and OK. The Delete Symbols confirmation is answered Yes.
						for (int i = 0; i < grid.Rows.Count; i++)
							if ((string)grid.Rows[i][0] == "MAIN.bRun") dg.Select(i);
						return Ui.Click(f, "Delete") && Ui.Click(f, "OK");
					} },
				{ "Delete Symbols", "Yes" },
			})
			{
				((Button)page.ControlGet("btTPYFileEdit")).PerformClick();
				Assert.Equal(new[] { "Symbol Table", "Delete Symbols" }, dialogs.Seen.ToArray());
			}
			Assert.Equal(3, rows);
			// The status still counts the three imported symbols, taken before the delete.
			Assert.Equal("3 symbols", status);
			Assert.Equal(0u, page.DoDataExchange(true));
			DriverStorage table = LoadTable(property.DriverAPIs(1), 1);
			// After the save the table holds 2 symbols and MAIN.bRun is gone (-1).
			Assert.Equal(2u, table.SymbolCount);
			Assert.Equal(-1, table.GetSymbolIndex("MAIN.bRun"));
		}

		[Fact]
		public void CancelOnANewTableFreesItsSlot()
		{
			DriverProperty property = new DriverProperty();
			MachineLANControl page = PageForSymbolTables(property);
			// Cancelling the dialog for a new table leaves the list empty, and GetNextModelInfo
			// still offers model 1 for the next table.
			using (new Dialogs { { "Symbol Table", "Cancel" } })
			{
				((Button)page.ControlGet("btTPYFileNew")).PerformClick();
			}
			Assert.Empty(((ComboBox)page.ControlGet("cbTPYFile")).Items);
			EXTFile ext = (EXTFile)Ui.Field(page, "m_EXTFile");
			ushort model;
			string name;
			Assert.True(ext.GetNextModelInfo(out model, out name));
			Assert.Equal(1, model);
		}

		[Fact]
		public void SaveDeletesTheUnusedTablesAndKeepsTheChosenOneAfterTheGap()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			MachineLANControl page = PageWithSampleTable(property, "MAIN.iCounter");
			// Two more imports make three tables. Choosing index 1 and saving asks Delete Symbol
			// Table once for each of the other two, answered Yes, and only the chosen table is
			// kept.
			for (int i = 0; i < 2; i++)
				using (Import(SampleTpy, "MAIN.iCounter"))
					((Button)page.ControlGet("btTPYFileNew")).PerformClick();
			ComboBox files = (ComboBox)page.ControlGet("cbTPYFile");
			files.SelectedIndex = 1;
			string chosen = files.Text;
			using (Dialogs dialogs = new Dialogs { { "Delete Symbol Table", "Yes" } })
			{
				Assert.Equal(0u, page.DoDataExchange(true));
				Assert.Equal(2, dialogs.Seen.Count);
			}
			Assert.Equal(chosen, api["[node],IOIFile"]);
			Assert.Equal(new object[] { chosen }, new ArrayList(files.Items).ToArray());
		}

		[Fact]
		public void ReimportAsksBeforeOverwritingAndWritesTheLog()
		{
			DriverProperty property = new DriverProperty();
			MachineLANControl page = PageWithSampleTable(property, "MAIN.iCounter", "MAIN.bRun");
			// The log goes to a fixed temp path and is deleted first, so only text written by this
			// run is read.
			string log = Path.Combine(Path.GetTempPath(), "bec_ads_import.log");
			File.Delete(log);
			using (Dialogs dialogs = Import(SampleTpy, "MAIN.iCounter", "MAIN.bRun"))
			{
				// Three Symbol Import prompts are expected in this pass, plus a Save Import Log
				// file dialog. The log must record MAIN.bRun as kept and MAIN.iCounter as
				// replaced, with 2 symbols.
				dialogs.Add("Symbol Import", "No");
				dialogs.Add("Symbol Import", "Yes");
				dialogs.Add("Symbol Import", "Yes");
				dialogs.Add("Save Import Log", f => Ui.ChooseFile(f, log));
				((Button)page.ControlGet("btTPYFileEdit")).PerformClick();
				Assert.Equal(3, dialogs.Seen.FindAll(c => c == "Symbol Import").Count);
			}
			string text = File.ReadAllText(log);
			Assert.Contains("Existing Symbols not modified [SYMBOL: MAIN.bRun]", text);
			Assert.Contains("Existing Symbol has been replaced [SYMBOL: MAIN.iCounter]", text);
			Assert.Contains("Symbol Count: 2", text);

			using (Dialogs dialogs = Import(SampleTpy, "MAIN.iCounter", "MAIN.bRun"))
			{
				// With No to all, the second pass shows two Symbol Import prompts instead of
				// three, and the saved table still has 2 symbols.
				dialogs.Add("Symbol Import", "No to all");
				dialogs.Add("Symbol Import", "No");
				((Button)page.ControlGet("btTPYFileEdit")).PerformClick();
				Assert.Equal(2, dialogs.Seen.FindAll(c => c == "Symbol Import").Count);
			}
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal(2u, LoadTable(property.DriverAPIs(1), 1).SymbolCount);
		}

		[Fact]
		public void ImportPastMaxSymbolCountIsRefused()
		{
			// Writes a settings file next to the driver assembly with MaxSymbolCount 2. The
			// finally block restores the old file, or deletes the file if there was none, so other
			// tests see the original settings.
			string xml = Path.Combine(Path.GetDirectoryName(typeof(BEC_ADS_Config).Assembly.Location), BEC_ADS_Config.XML_FILE_NAME);
			string saved = File.Exists(xml) ? File.ReadAllText(xml) : null;
			File.WriteAllText(xml, "<BEC_ADSSettings><MaxSymbolCount>2</MaxSymbolCount><MaxEXTFileSize>512</MaxEXTFileSize></BEC_ADSSettings>");
			try
			{
				DriverProperty property = new DriverProperty();
				MachineLANControl page = PageForSymbolTables(property);
				// Three symbols exceed the limit of 2. OK must leave Import Symbols visible, and a
				// prompt with an empty caption is answered OK. Because the assignment sits inside
				// the && chain, Cancel is clicked only when the form was still visible; no table
				// is listed afterwards.
				bool stillOpen = false;
				using (Dialogs dialogs = new Dialogs
				{
					{ "Symbol Table", f => Ui.Click(f, "Import...") && Ui.Click(f, "Cancel") },
					{ "Import Symbols", f => Ui.Click(f, "Browse...") && Select(f, new[] { "MAIN.iCounter", "MAIN.bRun", "MAIN.stValue" })
						&& Ui.Click(f, "OK") && (stillOpen = f.Visible) && Ui.Click(f, "Cancel") },
					{ "Import Symbol File", f => Ui.ChooseFile(f, SampleTpy) },
					{ "", "OK" },
				})
				{
					((Button)page.ControlGet("btTPYFileNew")).PerformClick();
					Assert.Contains("", dialogs.Seen);
				}
				Assert.True(stillOpen);
				Assert.Empty(((ComboBox)page.ControlGet("cbTPYFile")).Items);
			}
			finally
			{
				if (saved == null) File.Delete(xml); else File.WriteAllText(xml, saved);
			}
		}

		[Fact]
		public void TableListFiltersByTypeAndChecksTheName()
		{
			DriverProperty property = new DriverProperty();
			MachineLANControl page = PageWithSampleTable(property, "MAIN.iCounter", "MAIN.bRun", "MAIN.stValue");
			int intRows = -1;
			string status = null, afterInUse = null, afterEmpty = null;
			using (Dialogs dialogs = new Dialogs
			{
				{ "Symbol Table", f =>
					{
						// Choosing INT in cboFilter leaves one row and the status 1 symbols of
						// type INT.
						ComboBox filter = Ui.Get<ComboBox>(f, "cboFilter");
						foreach (object item in filter.Items)
							if (item.ToString() == "INT") filter.SelectedItem = item;
						intRows = ((DataTable)Ui.Field(f, "dtSymbolTable")).Rows.Count;
						status = Ui.Get<Label>(f, "lblStatus").Text;
						TextBox name = Ui.Get<TextBox>(f, "txtName");
						// SymbolTable1 is given to model 2 before the click, so typing that name
						// is refused with a Symbol Import prompt and the name goes back to Sample.
						// A blank name is refused with Symbol Table Name and also goes back.
						name.Text = "SymbolTable1";
						Ui.Click(f, "OK");
						afterInUse = name.Text;
						name.Text = " ";
						Ui.Click(f, "OK");
						afterEmpty = name.Text;
						return Ui.Click(f, "Cancel");
					} },
				{ "Symbol Import", "OK" },
				{ "Symbol Table Name", "OK" },
			})
			{
				EXTFile ext = (EXTFile)Ui.Field(page, "m_EXTFile");
				ext.SetModelName(2, "SymbolTable1");
				((Button)page.ControlGet("btTPYFileEdit")).PerformClick();
				Assert.Equal(new[] { "Symbol Table", "Symbol Import", "Symbol Table Name" }, dialogs.Seen.ToArray());
			}
			Assert.Equal(1, intRows);
			Assert.Equal("1 symbols of type INT", status);
			Assert.Equal("Sample", afterInUse);
			Assert.Equal("Sample", afterEmpty);
		}

		[Fact]
		public void TableIsReadOnlyWhenTheEditorSaysSo()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			Assert.Equal(0u, PageWithSampleTable(property, "MAIN.iCounter").DoDataExchange(true));
			// The flag is set as a bool here, where NodeCopyTests uses the string False. With it
			// off the edit button reads View..., the series combo is disabled, and Delete and
			// Import in the table dialog are off.
			api["@bool@editextfile"] = false;
			MachineLANControl page = NodePageTests.Open(property);
			Assert.Equal("View...", page.ControlGet("btTPYFileEdit").Text);
			Assert.False(page.ControlGet("cbPlcSeries").Enabled);
			bool canDelete = true, canImport = true;
			using (new Dialogs
			{
				{ "Symbol Table", f =>
					{
						canDelete = Ui.Get<Button>(f, "btDelete").Enabled;
						canImport = Ui.Get<Button>(f, "btImport").Enabled;
						return Ui.Click(f, "OK");
					} },
			})
			{
				((Button)page.ControlGet("btTPYFileEdit")).PerformClick();
			}
			Assert.False(canDelete);
			Assert.False(canImport);
		}

		[Fact]
		public void TwinCat3FileIsRefusedOnlyWithoutTagImport()
		{
			// Copies the sample with port 801 changed to 851 and imports it once without and once
			// with TagImportSupported.
			string tc3 = Path.Combine(Path.GetTempPath(), "TC3.tpy");
			File.WriteAllText(tc3, File.ReadAllText(SampleTpy).Replace("<Port>801</Port>", "<Port>851</Port>"));
			foreach (bool supported in new[] { false, true })
			{
				DriverProperty property = new DriverProperty();
				property.TagImportSupported = supported;
				// The returned page is not used. The import dialog is then built directly on an
				// empty DriverStorage.
				property.NewGUI(1, "guimachinelan");
				ImportTPYSymbols import = new ImportTPYSymbols();
				import.Initialize(new DriverStorage());
				int available = -1;
				using (Dialogs dialogs = new Dialogs
				{
					{ "Import Symbols", f => Ui.Click(f, "Browse...") && (available = Ui.Get<TreeView>(f, "treeViewAvailable").Nodes.Count) >= 0 && Ui.Click(f, "Cancel") },
					{ "Import Symbol File", f => Ui.ChooseFile(f, tc3) },
					{ "Symbol Import", "OK" },
				})
				{
					Assert.Equal(DialogResult.Cancel, import.ShowDialog());
					// Without tag import the file is refused with a Symbol Import prompt,
					// GetTPYPort is empty and no symbols are listed. With it, the port reads 851
					// and symbols appear.
					Assert.Equal(!supported, dialogs.Seen.Contains("Symbol Import"));
				}
				Assert.Equal(supported ? "851" : string.Empty, import.GetTPYPort());
				Assert.Equal(supported, available > 0);
			}
		}

		[Fact]
		public void ImportTreesCheckExpandFilterAndMoveSymbols()
		{
			new DriverProperty().NewGUI(1, "guimachinelan");
			ImportTPYSymbols import = new ImportTPYSymbols();
			// This is the dialog's target table; it must stay empty because the dialog ends with
			// Cancel.
			DriverStorage table = new DriverStorage();
			import.Initialize(table);
			string firstMember = null;
			bool memberFollowsParent = false, memberAloneRefused = false, allChecked = false, noneChecked = false, intHidden = false, okWhenEmpty = true;
			int selected = -1;
			using (new Dialogs
			{
				{ "Import Symbols", f =>
					{
						Ui.Click(f, "Browse...");
						TreeView available = Ui.Get<TreeView>(f, "treeViewAvailable");
						TreeNode st = null;
						foreach (TreeNode node in available.Nodes)
							if (node.Text.StartsWith("MAIN.stValue")) st = node;
						// Expanding the structure lists its members with their type in the text,
						// bOn (BOOL) first.
						st.Expand();
						firstMember = st.Nodes[0].Text;
						st.Checked = true;
						// OnAfterCheck is raised by hand as a mouse action so the dialog handles
						// each Checked change as a user click.
						Ui.Raise(available, "OnAfterCheck", new TreeViewEventArgs(st, TreeViewAction.ByMouse));
						// Checking the structure checks member 2 as well.
						memberFollowsParent = st.Nodes[2].Checked;
						st.Checked = false;
						Ui.Raise(available, "OnAfterCheck", new TreeViewEventArgs(st, TreeViewAction.ByMouse));
						st.Nodes[1].Checked = true;
						Ui.Raise(available, "OnAfterCheck", new TreeViewEventArgs(st.Nodes[1], TreeViewAction.ByMouse));
						// A member checked on its own is unchecked again.
						memberAloneRefused = !st.Nodes[1].Checked;

						LinkLabel checkAll = Ui.Get<LinkLabel>(f, "lnkAvailSelAll"), uncheckAll = Ui.Get<LinkLabel>(f, "lnkAvailUnSelAll");
						// The select-all and unselect-all links reach top-level nodes and nested
						// members alike.
						Ui.Raise(checkAll, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(checkAll.Links[0]));
						allChecked = available.Nodes[0].Checked && st.Nodes[3].Checked;
						Ui.Raise(uncheckAll, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(uncheckAll.Links[0]));
						noneChecked = !available.Nodes[0].Checked && !st.Nodes[3].Checked;

						LinkLabel option = Ui.Get<LinkLabel>(f, "lnkOption");
						// lnkOption opens Data Types, where INT is unticked. After OK no node
						// ending in (INT) may remain in the available tree.
						Ui.Raise(option, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(option.Links[0]));
						intHidden = true;
						foreach (TreeNode node in available.Nodes)
							if (node.Text.EndsWith("(INT)")) intHidden = false;

						// Two symbols moved with > fill the selected tree. << empties it, and btOK
						// turns off with nothing selected.
						Select(f, new[] { "MAIN.bRun", "MAIN.sName" });
						selected = Ui.Get<TreeView>(f, "treeViewSelected").Nodes.Count;
						Ui.Click(f, "<<");
						okWhenEmpty = Ui.Get<Button>(f, "btOK").Enabled;
						return Ui.Click(f, "Cancel");
					} },
				{ "Import Symbol File", f => Ui.ChooseFile(f, SampleTpy) },
				{ "Data Types", f =>
					{
						CheckedListBox types = Ui.Get<CheckedListBox>(f, "lstDataTypes");
						types.SetItemChecked(types.Items.IndexOf("INT"), false);
						return Ui.Click(f, "OK");
					} },
			})
			{
				Assert.Equal(DialogResult.Cancel, import.ShowDialog());
			}
			Assert.Equal("bOn (BOOL)", firstMember);
			Assert.True(memberFollowsParent);
			Assert.True(memberAloneRefused);
			Assert.True(allChecked);
			Assert.True(noneChecked);
			Assert.True(intHidden);
			Assert.Equal(2, selected);
			Assert.False(okWhenEmpty);
			// Because the dialog was cancelled, no symbol reaches the table.
			Assert.Equal(0u, table.SymbolCount);
		}
	}
}
