/*
 * Checks how a node's symbol table is counted, copied and pasted. Node add and delete calls change
 * a user count kept in extfile@model1 as count,name. Copying packs the named tags with their types
 * into bytes, and merging those bytes into another project adds the tags with their types resolved
 * by name. The last test checks which models NeedExtraSoftPLCInfo reports once the project is a
 * tag PLC.
 */
using System;
using BradeVel.BaseClasses.EditDriver;
using Xunit;

namespace BradeVel.Drivers.BEC_ADS.Tests
{
	public class NodeCopyTests
	{
		/// <summary>
		/// Builds a project whose node uses the sample table with the given symbols imported. When
		/// no symbol is named, all of them are imported.
		/// </summary>
		private static DriverProperty ProjectWithSampleTable(params string[] symbols)
		{
			DriverProperty property = new DriverProperty();
			Assert.Equal(0u, SymbolTableTests.PageWithSampleTable(property, symbols).DoDataExchange(true));
			return property;
		}

		[Fact]
		public void NodesCountTheTableUsersAndTheLastDeleteFreesIt()
		{
			DriverProperty property = ProjectWithSampleTable("MAIN.iCounter");
			IDriverAPIs api = property.DriverAPIs(1);
			Assert.Equal("1,Sample", api["extfile@model1"]);
			property.NodeAdded(1, 1);
			Assert.Equal("2,Sample", api["extfile@model1"]);
			Assert.Equal(2u, SymbolTableTests.LoadTable(api, 1).RefCount);
			// Deletes for model 0 and for 0x40 leave the count at 2, and the 0x40 call returns 0.
			property.NodeDeleted(1, 0);
			Assert.Equal(0u, property.NodeDeleted(1, 0x40));
			using (Dialogs dialogs = new Dialogs { { "Delete Symbol Table", "OK" } })
			{
				// The first delete only drops the count to 1, with no prompt. The second takes it
				// to 0 and shows Delete Symbol Table, answered OK. After that the entry reads 0,
				// with no name, and the table is empty.
				property.NodeDeleted(1, 1);
				Assert.Empty(dialogs.Seen);
				Assert.Equal("1,Sample", api["extfile@model1"]);
				property.NodeDeleted(1, 1);
				Assert.Equal(new[] { "Delete Symbol Table" }, dialogs.Seen.ToArray());
			}
			Assert.Equal("0,", api["extfile@model1"]);
			Assert.Equal(0u, SymbolTableTests.LoadTable(api, 1).SymbolCount);

			// With @bool@editextfile set to False, NodeAdded leaves the freed entry at 0,.
			api["@bool@editextfile"] = "False";
			property.NodeAdded(1, 1);
			Assert.Equal("0,", api["extfile@model1"]);
		}

		[Fact]
		public void PasteAddsTheCopiedTagsWithTheirTypesResolvedByName()
		{
			DriverProperty a = ProjectWithSampleTable();
			byte[] data;
			Assert.True(a.NeedExtraSoftPLCInfo(1, 1));
			Assert.Equal(0u, a.ObtainExtraSoftPLCInfo(1, 1, new[] { "[PLC1]MAIN.stValue.rValue", "[PLC1]MAIN.arr[2].x", "[PLC1]MAIN.stValue" }, out data));
			DriverAPIs.DataTypeForCopy copied = new DriverAPIs.DataTypeForCopy();
			// The data starts with an Int32 type count, and entries are read from byte 8 on. Load
			// advances at past each entry; the loop stops at ST_Value, which must have 6 elements.
			for (int i = 0, at = 8; i < BitConverter.ToInt32(data, 0) && copied.Name != "ST_Value"; i++)
			{
				copied = new DriverAPIs.DataTypeForCopy();
				copied.Load(ref at, data);
			}
			Assert.Equal(6, copied.ElementCount);

			DriverProperty b = ProjectWithSampleTable("MAIN.sName");
			IDriverAPIs api = b.DriverAPIs(1);
			// Project b already holds MAIN.sName. The merge returns 1 and adds the root symbols
			// MAIN.stValue and MAIN.arr behind the three copied addresses, making 3 in all.
			Assert.Equal(1u, b.MergeExtraSoftPLCInfo(1, 1, new string[0], data));
			DriverStorage table = SymbolTableTests.LoadTable(api, 1);
			Assert.Equal(3u, table.SymbolCount);
			CDataType st = table.GetDataType((int)table.GetSymbolVariable(table.GetSymbolIndex("MAIN.stValue")).DataType);
			Assert.Equal("ST_Value", st.Name);
			Assert.Equal(6, st.SubItems.Count);
			Assert.Equal(6, st.ElementCount);
			Assert.Equal("BOOL", table.DataTypeNameFromIndex((int)((CSubItem)st.SubItems[0]).DataType));
			// Nested types are carried along: member 2 of ST_Value resolves to ST_Inner, which is
			// also the base type of MAIN.arr, with 3 elements in its first dimension.
			CDataType inner = table.GetDataType((int)((CSubItem)st.SubItems[2]).DataType);
			Assert.Equal("ST_Inner", inner.Name);
			Assert.Equal(2, inner.SubItems.Count);
			CDataType arr = table.GetDataType((int)table.GetSymbolVariable(table.GetSymbolIndex("MAIN.arr")).DataType);
			Assert.Equal("ST_Inner", table.DataTypeNameFromIndex((int)arr.ArrayInfo.BaseType));
			Assert.Equal(3u, arr.ArrayInfo.Dim0Info.ElementCnt);

			// Merging the same data a second time returns 0. Three zero bytes return 100, which
			// the host turns into exit code 1.
			Assert.Equal(0u, b.MergeExtraSoftPLCInfo(1, 1, new string[0], data));
			Assert.Equal(100u, b.MergeExtraSoftPLCInfo(1, 1, new string[0], new byte[3]));
		}

		[Fact]
		public void TagPlcSendsOnlySymbolTableModelsToTheDriver()
		{
			DriverProperty property = new DriverProperty();
			// A plain project needs the info for model 0x40. As a tag PLC it still does for model
			// 1 but not for 0x40, until PlcCode is added to TagPlcCodes.
			Assert.True(property.NeedExtraSoftPLCInfo(1, 0x40));
			property.IsTagPlc = true;
			property.TagManager = new TagManager();
			Assert.True(property.NeedExtraSoftPLCInfo(1, 1));
			Assert.False(property.NeedExtraSoftPLCInfo(1, 0x40));
			property.TagManager.TagPlcCodes.Add(property.PlcCode);
			Assert.True(property.NeedExtraSoftPLCInfo(1, 0x40));
		}
	}
}
