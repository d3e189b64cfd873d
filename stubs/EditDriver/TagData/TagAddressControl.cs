// Stands in for the host editor's SDK (tag-data framework), which cannot be had: the tree of a
// tag file's tags that the editor shows when a screen part is bound to a tag.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode
{
	public class TagAddressControl : UserControl
	{
		public enum TLV_COLUMN { NAME, TYPE, ADDRESS, COMMENT }
		public enum TAGLISTNODE_ATTRIBUTE : uint { NONE = 0, ADR_BRANCH = 1 }

		protected const int MIN_USER_DEFINED_DATAUTYPE_NUM = TagFile.MIN_USER_DEFINED_DATATYPE_NUM;
		protected TreeListView TreeListViewObj = new TreeListView();
		protected ImageList imageCalc = new ImageList();
		protected ComboBox cmbScope = new ComboBox();
		protected ComboBox cmbShowFilter = new ComboBox();
		protected Label lblScope = new Label();
		protected Label lblMessage = new Label();
		protected readonly object FilterAll = "(All)";
		protected object LastSelectedScope;
		protected TagFile TagFileObj;
		protected readonly uint DriverID;

		private sealed class ScopeFilter : ITreeListViewItemFilter
		{
			public string Scope;
			public bool IsMatch(TreeListViewItem item) { return string.Compare(item.Text, Scope, true) == 0; }
		}

		public TagAddressControl(uint DriverID)
		{
			this.DriverID = DriverID;
			Size = new Size(760, 420);
			lblScope.Text = "Scope";
			lblScope.SetBounds(8, 10, 60, 18);
			cmbScope.Name = "cmbScope";
			cmbScope.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbScope.SetBounds(72, 6, 200, 22);
			cmbScope.SelectedIndexChanged += delegate { ChangeScope(); };
			cmbShowFilter.Name = "cmbShowFilter";
			cmbShowFilter.Visible = false;
			lblMessage.Name = "lblMessage";
			lblMessage.SetBounds(280, 10, 300, 18);
			TreeListViewObj.Name = "TreeListViewObj";
			TreeListViewObj.SetBounds(8, 34, 744, 380);
			TreeListViewObj.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			TreeListViewObj.MultiSelect = false;
			TreeListViewObj.Columns.Add("Name", 180);
			TreeListViewObj.Columns.Add("Data type", 150);
			TreeListViewObj.Columns.Add("Address", 120);
			TreeListViewObj.Columns.Add("Comment", 100);
			Controls.AddRange(new System.Windows.Forms.Control[] { lblScope, cmbScope, cmbShowFilter, lblMessage, TreeListViewObj });
		}

		/// <summary>Shows a tag file's tags; null shows nothing.</summary>
		/// <summary>Raised when a tag row is double-clicked.</summary>
		public event EventHandler TagPicked;

		public void SetTagFile(TagFile file)
		{
			TreeListViewObj.DoubleClick -= OnPicked;
			TreeListViewObj.DoubleClick += OnPicked;
			TagFileObj = file;
			lblMessage.Text = string.Empty;
			InitializeTreeListView();
			InitializeScope();
			BuildTree();
		}

		private void OnPicked(object sender, EventArgs e)
		{
			if (SelectedTagName != null && TagPicked != null) TagPicked(this, e);
		}

		/// <summary>The full name of the chosen row: scope, tag, member and element.</summary>
		public string SelectedTagName
		{
			get
			{
				SelectedTreeListViewItemCollection selected = TreeListViewObj.SelectedItems;
				if (selected.Count == 0 || selected[0].Tag == null) return null;
				string name = string.Empty;
				for (TreeListViewItem item = selected[0]; item != null; item = item.Parent)
				{
					string part = item.SubItems[0];
					name = name.Length == 0 || name.StartsWith("[") ? part + name : part + "." + name;
				}
				return name;
			}
		}

		protected virtual void InitializeTreeListView()
		{
			if (TreeListViewObj.Columns.Count > 0) TreeListViewObj.Columns[(int)TLV_COLUMN.NAME].Text = GetTreeListViewTagNameColumnName();
			if (!GetTreeListViewCommentDisp() && TreeListViewObj.Columns.Count > (int)TLV_COLUMN.COMMENT) TreeListViewObj.Columns.RemoveAt((int)TLV_COLUMN.COMMENT);
		}

		protected virtual void InitializeScope()
		{
			cmbScope.Items.Clear();
			cmbScope.Items.Add(FilterAll);
			if (CheckDispScopeControl()) SetScopeItem();
			cmbScope.SelectedIndex = 0;
		}

		protected void SetScopeItem()
		{
			foreach (ScopeInfo scope in TagFileObj.ScopeInfos)
				if (scope.Name.Length > 0) cmbScope.Items.Add(scope.Name);
		}

		protected void ExpandCmbBoxDropDownWidth(ComboBox box)
		{
			Form.TagDataDialog.FitDropDownWidth(box);
		}

		private void ChangeScope()
		{
			object scope = cmbScope.SelectedItem;
			LastSelectedScope = scope;
			TreeListViewObj.Filters = scope == null || scope == FilterAll ? null : new ITreeListViewItemFilter[] { new ScopeFilter { Scope = scope.ToString() } };
			UpdateView();
		}

		public void UpdateView()
		{
			TreeListViewObj.UpdateView();
		}

		protected virtual bool GetTreeListViewCommentDisp() { return true; }
		protected virtual string GetTreeListViewTagNameColumnName() { return "Name"; }
		protected virtual bool CheckDispScopeControl() { return TagFileObj != null; }
		protected bool GetTreeListViewAddressDisp() { return true; }

		protected int GetTreeListViewColumnCount()
		{
			return Math.Max(3, TreeListViewObj.Columns.Count);
		}

		protected virtual bool AddNode(string[] Item, TreeListViewItem ParentNode, out TreeListViewItem ChildNode)
		{
			ChildNode = new TreeListViewItem(Item);
			int index = ParentNode == null ? TreeListViewObj.Nodes.Add(ChildNode) : ParentNode.Nodes.Add(ChildNode);
			return index >= 0;
		}

		/// <summary>Adds a row; its tag marks it as a pickable tag row.</summary>
		protected bool SetItem(uint BaseType, string[] Item, TreeListViewItem ParentNode, out TreeListViewItem ChildNode)
		{
			if (!AddNode(Item, ParentNode, out ChildNode)) return false;
			ChildNode.Tag = BaseType;
			return true;
		}

		private void BuildTree()
		{
			TreeListViewObj.Nodes.Clear();
			if (TagFileObj == null) { UpdateView(); return; }
			Dictionary<string, TreeListViewItem> scopes = new Dictionary<string, TreeListViewItem>(StringComparer.OrdinalIgnoreCase);
			bool overLimit = false;
			foreach (ScopeInfo scope in TagFileObj.ScopeInfos)
			{
				TreeListViewItem node;
				if (scope.Name.Length > 0 && AddNode(new string[] { scope.Name }, null, out node)) scopes[scope.Name] = node;
			}
			foreach (TagInfo tag in TagFileObj.TagInfos)
			{
				if (overLimit) break;
				TreeListViewItem parent;
				scopes.TryGetValue(tag.ScopeName, out parent);
				uint type = TypeNo(tag.TypeName);
				string[] item = new string[GetTreeListViewColumnCount()];
				item[(int)TLV_COLUMN.NAME] = tag.Name;
				item[(int)TLV_COLUMN.TYPE] = tag.TypeName;
				item[(int)TLV_COLUMN.ADDRESS] = AddressText(tag, 0);
				TreeListViewItem node;
				if (!SetItem(type, item, parent, out node)) { overLimit = true; break; }
				TagDataType data = TagFileObj.GetDataType(tag.TypeName);
				ArrayInfo array = data == null ? null : data.SubInfo as ArrayInfo;
				if (array != null && array.DimensionList.Count > 0)
				{
					int[] current = new int[array.DimensionList.Count];
					for (int i = 0; i < current.Length; i++) current[i] = ((ArrayInfo.DimensionInfo)array.DimensionList[i]).LowerBound;
					array.BaseType = TypeNo(array.BaseTypeName);
					SetTreeListViewNodeArrayDimension(tag, 0, array, node, current, 0, (uint)TAGLISTNODE_ATTRIBUTE.NONE, ref overLimit);
				}
				else if (data != null)
				{
					SetTreeListViewNodeItemsBranch(tag, data, node, 0, (uint)TAGLISTNODE_ATTRIBUTE.NONE);
				}
			}
			if (overLimit && lblMessage.Text.Length == 0) lblMessage.Text = TagDef.GetString("MSG_ERROR_NODES_EXCEEDS_MAXIMUM_LIMIT");
			UpdateView();
		}

		private uint TypeNo(string name)
		{
			return TagFileObj.GetDataTypeNo(name);
		}

		private string AddressText(TagInfo tag, uint offset)
		{
			return string.Format("{0}:{1}", tag.Info2, tag.Info1 + offset);
		}

		/// <summary>The size of a type in bytes.</summary>
		private uint SizeOf(uint type)
		{
			if (TagFileObj.IsUserDefinedDataType(type))
			{
				TagDataType data = (TagDataType)TagFileObj.DataTypes[(int)type - MIN_USER_DEFINED_DATAUTYPE_NUM];
				ArrayInfo array = data.SubInfo as ArrayInfo;
				StructureInfo structure = data.SubInfo as StructureInfo;
				if (array != null)
				{
					uint count = 1;
					foreach (ArrayInfo.DimensionInfo dim in array.DimensionList) count *= (uint)(dim.UpperBound - dim.LowerBound + 1);
					return count * SizeOf(TypeNo(array.BaseTypeName));
				}
				if (structure != null)
				{
					uint size = 0;
					foreach (TagInfo member in structure.MemberList) size += SizeOf(TypeNo(member.TypeName));
					return size;
				}
				if (data.Type == (uint)TagDataObject.TypeID.STRING) return data.DataSize / 8 + 1;
				return 2;
			}
			switch ((TagDataObject.TypeID)type)
			{
				case TagDataObject.TypeID.WORD: case TagDataObject.TypeID.INT16: case TagDataObject.TypeID.UINT16: return 2;
				case TagDataObject.TypeID.LWORD: case TagDataObject.TypeID.INT64: case TagDataObject.TypeID.UINT64:
				case TagDataObject.TypeID.DOUBLE: case TagDataObject.TypeID.LTIME: return 8;
				case TagDataObject.TypeID.BIT: case TagDataObject.TypeID.BOOL: case TagDataObject.TypeID.BYTE:
				case TagDataObject.TypeID.INT8: case TagDataObject.TypeID.UINT8: return 1;
			}
			return 4;
		}

		protected string GetTagTypeString(uint type)
		{
			return TagFileObj.GetDataTypeName(type);
		}

		protected string GetStringArrayDimension(int CurrentDimensionPos, int[] EachCurrentNum)
		{
			return "[" + string.Join(",", Array.ConvertAll(EachCurrentNum, n => n.ToString())) + "]";
		}

		protected string GetAddressStringArrayDimension(TagInfo StartTagInfo, uint AddressOffset, ArrayInfo DataArrayInfo)
		{
			return AddressText(StartTagInfo, AddressOffset);
		}

		/// <summary>The byte offset of the element that EachCurrentNum names.</summary>
		protected uint UpdateAddressOffsetArrayDimension(uint AddressOffsetTop, ArrayInfo DataArrayInfo, int[] EachCurrentNum)
		{
			uint index = 0;
			for (int i = 0; i < DataArrayInfo.DimensionList.Count; i++)
			{
				ArrayInfo.DimensionInfo dim = (ArrayInfo.DimensionInfo)DataArrayInfo.DimensionList[i];
				index = index * (uint)(dim.UpperBound - dim.LowerBound + 1) + (uint)(EachCurrentNum[i] - dim.LowerBound);
			}
			return AddressOffsetTop + index * SizeOf(TypeNo(DataArrayInfo.BaseTypeName));
		}

		protected bool GetBaseTypeForPointerAlias(uint type, out uint BaseType)
		{
			BaseType = type;
			return true;
		}

		/// <summary>Adds a structure's members under a row, each at its offset.</summary>
		protected void SetTreeListViewNodeItemsBranch(TagInfo StartTagInfo, TagDataType DataType, TreeListViewItem ParentNode, uint AddressOffset, uint State)
		{
			StructureInfo structure = DataType.SubInfo as StructureInfo;
			if (structure == null) return;
			uint offset = AddressOffset;
			foreach (TagInfo member in structure.MemberList)
			{
				uint type = TypeNo(member.TypeName);
				string[] item = new string[GetTreeListViewColumnCount()];
				item[(int)TLV_COLUMN.NAME] = member.Name;
				item[(int)TLV_COLUMN.TYPE] = member.TypeName;
				item[(int)TLV_COLUMN.ADDRESS] = AddressText(StartTagInfo, offset);
				TreeListViewItem node;
				if (!SetItem(type, item, ParentNode, out node)) return;
				TagDataType data = TagFileObj.GetDataType(member.TypeName);
				if (data != null && data.SubInfo is StructureInfo) SetTreeListViewNodeItemsBranch(StartTagInfo, data, node, offset, State);
				offset += SizeOf(type);
			}
		}

		protected virtual bool SetTreeListViewNodeArrayDimension(TagInfo StartTagInfo, int CurrentDimensionPos,
			ArrayInfo DataArrayInfo, TreeListViewItem ParentNode, int[] EachCurrentNum, UInt32 AddressOffsetTop,
			UInt32 State, ref bool OverLimit)
		{
			return true;
		}
	}
}
