/*
 * Tests for importing a TwinCAT PLC project file into a tag file through the import dialog.
 * NewTagFile and Import are shared with the other test classes: the first makes an empty tag file
 * of model 0x40 with one scope, and the second runs the import form with a Dialogs script that
 * browses to a file and confirms. The tests check the imported tags, data types and addresses, the
 * optional HTML log, and a round trip through Export and Import. They also check that files of the
 * wrong kind are refused with a message and leave the tag file empty.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.Drivers.BEC_ADS.TagData;
using BradeVel.Drivers.BEC_ADS.TagData.Form;
using Xunit;

namespace BradeVel.Drivers.BEC_ADS.Tests
{
	public class TagImportTests
	{
		private const string Caption = "Import Tags from a TwinCAT PLC Project";

		internal static TagFile NewTagFile(DriverProperty property)
		{
			TagFile file = property.NewTagFileHelper();
			file.Model = 0x40;
			file.Name = "TagFile1";
			// The added scope is the one the tests later reach through the empty scope name as the
			// global scope.
			file.AddScopeInfo(new ScopeInfo(true), true);
			return file;
		}

		/// <summary>Imports a file into a tag file through the import dialog, as the user does.</summary>
		internal static Dialogs Import(DriverProperty property, TagFile file, string path, BEC_ADS_SelectTagControl.TPY_AdditionalInfo info, bool log)
		{
			// The import form is initialized with the driver APIs of GUI 1, so that GUI is created
			// first.
			property.NewGUI(1, "guimachinelan");
			using (BEC_ADS_TagImportForm form = new BEC_ADS_TagImportForm(info))
			{
				form.Initialize(property, property.DriverAPIs(1), file, 0);
				// Browse... opens the file dialog, where the path is chosen, and OK then starts
				// the import; the second entry with the same caption answers with OK.
				Dialogs dialogs = new Dialogs
				{
					{ Caption, f =>
						{
							Ui.Get<CheckBox>(f, "_UseLogFile").Checked = log;
							return Ui.Click(f, "Browse...") && Ui.Click(f, "OK");
						} },
					{ Caption, "OK" },
					{ "Import TwinCAT PLC Project", f => Ui.ChooseFile(f, path) },
				};
				form.ShowDialog();
				// The script is disposed before it is returned, so the form's dialogs have all run
				// by then.
				dialogs.Dispose();
				return dialogs;
			}
		}

		private static TagInfo Tag(TagFile file, string scope, string name)
		{
			return file.GetTagInfo((ushort)file.GetScopeIndex(scope), name);
		}

		[Fact]
		public void TpyImportFillsTheTagFileWhichKeepsItsAddresses()
		{
			DriverProperty property = new DriverProperty();
			TagFile file = NewTagFile(property);
			BEC_ADS_SelectTagControl.TPY_AdditionalInfo info = new BEC_ADS_SelectTagControl.TPY_AdditionalInfo();
			string log = Path.ChangeExtension(SymbolTableTests.SampleTpy, ".log.html");
			// The old log is removed first, so the asserts below read the log written by this
			// import.
			File.Delete(log);
			Import(property, file, SymbolTableTests.SampleTpy, info, true);

			// Besides the tags, the import stores the project's network ID and port in the
			// additional info object passed in.
			Assert.Equal("5.12.34.56.1.1", info.m_strTPYNetID);
			Assert.Equal("801", info.m_strTPYPort);
			TagInfo value = Tag(file, "MAIN", "stValue");
			Assert.Equal("ST_Value", value.TypeName);
			// Info1 holds the offset and Info2 the group 0x40, the two parts that the address tree
			// shows as group:offset.
			Assert.Equal(4u, value.Info1);
			Assert.Equal((ushort)0x40, value.Info2);
			ArrayInfo.DimensionInfo dim = (ArrayInfo.DimensionInfo)((ArrayInfo)file.GetDataType("ARRAY [1..3] OF ST_Inner").SubInfo).DimensionList[0];
			Assert.Equal(new[] { 1, 3 }, new[] { dim.LowerBound, dim.UpperBound });
			Assert.Equal(2, ((StructureInfo)file.GetDataType("ST_Inner").SubInfo).MemberList.Count);
			Assert.Equal(2, ((EnumInfo)file.GetDataType("E_Color").SubInfo).EnumList.Count);
			// Pointer symbols are left out of the import, and the log records that.
			Assert.Null(Tag(file, "MAIN", "pValue"));
			Assert.StartsWith("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\" />", File.ReadAllText(log));
			Assert.Contains("Pointers are not imported.", File.ReadAllText(log));

			string xml = file.Export();
			// 64 is 0x40, so the export writes the group in decimal.
			Assert.Contains("<IGROUP>64</IGROUP>", xml);
			TagFile again = property.NewTagFileHelper();
			// A fresh tag file reading the export must end up with the same tag and type counts
			// and the same address for aValues.
			Assert.True(again.Import(xml));
			Assert.Equal(file.TagInfos.Count, again.TagInfos.Count);
			Assert.Equal(file.DataTypes.Count, again.DataTypes.Count);
			TagInfo read = Tag(again, "MAIN", "aValues");
			Assert.Equal(104u, read.Info1);
			Assert.Equal((ushort)0x40, read.Info2);
		}

		[Fact]
		public void AliasedStringSymbolIsImportedAsItsString()
		{
			DriverProperty property = new DriverProperty();
			TagFile file = NewTagFile(property);
			Import(property, file, SymbolTableTests.SampleTpy, new BEC_ADS_SelectTagControl.TPY_AdditionalInfo(), false);
			// A symbol whose type is an alias of a string is imported with the string type itself,
			// and that string type is added to the file; an aliased INT becomes INT.
			Assert.Equal("STRING(255)", Tag(file, "MAIN", "sMax").TypeName);
			Assert.NotNull(file.GetDataType("STRING(255)"));
			Assert.Equal("INT", Tag(file, "MAIN", "iPercent").TypeName);
		}

		[Fact]
		public void FilesOfOtherKindsAreRefused()
		{
			// Two bad inputs: a copy of the sample project with a .txt extension, and a file with
			// the .tpy extension whose XML has no symbols in it.
			string text = Path.Combine(Path.GetTempPath(), "Sample.txt"), xml = Path.Combine(Path.GetTempPath(), "Other.tpy");
			File.Copy(SymbolTableTests.SampleTpy, text, true);
			File.WriteAllText(xml, "<?xml version=\"1.0\"?><Project><Symbols/></Project>");
			string[] messages = { "The file is not a file of this PLC.", "The file is not a TwinCAT PLC project." };
			for (int i = 0; i < 2; i++)
			{
				// The first pass uses the text file and the second the XML file, each with its own
				// message in messages.
				string path = i == 0 ? text : xml;
				DriverProperty property = new DriverProperty();
				TagFile file = NewTagFile(property);
				using (Dialogs dialogs = new Dialogs
				{
					{ Caption, f => Ui.Click(f, "Browse...") && !Ui.Click(f, "OK") && Ui.Click(f, "Cancel") },
					{ Caption, f => { Ui.Click(f, "OK"); return true; } },
					{ "Import TwinCAT PLC Project", f => Ui.ChooseFile(f, path) },
				})
				{
					property.NewGUI(1, "guimachinelan");
					using (BEC_ADS_TagImportForm form = new BEC_ADS_TagImportForm(new BEC_ADS_SelectTagControl.TPY_AdditionalInfo()))
					{
						form.Initialize(property, property.DriverAPIs(1), file, 0);
						Assert.Equal(DialogResult.Cancel, form.ShowDialog());
					}
					Assert.Equal(new[] { messages[i] }, dialogs.Messages.ToArray());
				}
				// A refused file adds no tags to the tag file.
				Assert.Empty(file.TagInfos);
			}
		}
	}
}
