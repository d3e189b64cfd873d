using System;
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using Xunit;

namespace BradeVel.Drivers.BEC_ADS.Tests
{
	public class SymbolTableTests
	{
		internal static readonly string SampleTpy = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Sample.tpy");

		/// <summary>Answers for one import of the sample into a new table, as the user goes.</summary>
		internal static Dialogs ImportSample(params string[] symbolsToCheck)
		{
			return new Dialogs
			{
				{ "Symbol Table", f => Ui.Click(f, "Import...") && Ui.Click(f, "OK") },
				{ "Import Symbols", f => Ui.Click(f, "Browse...") && Check(f, symbolsToCheck) && Ui.Click(f, "OK") },
				{ "Import Symbol File", f => Ui.ChooseFile(f, SampleTpy) },
				{ "Symbol Import", "No" },
				{ "AMS Net ID", "Yes" },
			};
		}

		private static bool Check(Form import, string[] symbols)
		{
			if (symbols.Length == 0) return Ui.Click(import, ">>");
			TreeView available = Ui.Get<TreeView>(import, "treeViewAvailable");
			foreach (TreeNode node in available.Nodes)
				node.Checked = Array.IndexOf(symbols, ((CTreeNodeInfo)node.Tag).strSymbolName) >= 0;
			return Ui.Click(import, ">");
		}

		[Fact]
		public void NewTableImportedFromTpyIsListedChosenAndStored()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			api["[node],model"] = "0";
			MachineLANControl page = (MachineLANControl)property.NewGUI(1, "guimachinelan");
			page.DoDataExchange(false);
			((ComboBox)page.ControlGet("cbPlcSeries")).SelectedIndex = 1;
			using (Dialogs dialogs = ImportSample())
			{
				((Button)page.ControlGet("btTPYFileNew")).PerformClick();
				Assert.Equal(new[] { "Symbol Table", "Import Symbols", "Import Symbol File", "AMS Net ID" }, dialogs.Seen.ToArray());
			}
			Assert.Equal("Sample", page.ControlGet("cbTPYFile").Text);
			Assert.Equal("005.012.034.056.001.001", page.ControlGet("AMS_NETID_Control").Text);
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("1", api["[node],model"]);
			Assert.Equal("Sample", api["[node],IOIFile"]);
			Assert.Equal("00801", api["[node],ADSPort"]);

			EXTFile ext = new EXTFile();
			ext.LoadEXTFile(api, 32);
			DriverStorage table = new DriverStorage();
			Assert.True(table.Load(ext, 1));
			CSymbolVariable st = table.GetSymbolVariable(table.GetSymbolIndex("MAIN.stValue"));
			CDataType stType = table.GetDataType((int)st.DataType);
			Assert.Equal("ST_Value", stType.Name);
			Assert.Equal(6, stType.SubItems.Count);
			CSymbolVariable arr = table.GetSymbolVariable(table.GetSymbolIndex("MAIN.aWords"));
			CDataType arrType = table.GetDataType((int)arr.DataType);
			Assert.Equal(2, arrType.ArrayInfo.Dimension);
			Assert.Equal(3u, arrType.ArrayInfo.Dim1Info.ElementCnt);
			Assert.Equal("WORD", table.DataTypeNameFromIndex((int)arrType.ArrayInfo.BaseType));
		}
	}
}
