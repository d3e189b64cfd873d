// Stands in for the host editor's SDK (tag-data framework), which cannot be had: the tag, data
// type and scope pages of a tag file.
using System;
using System.Collections;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Information;

namespace BradeVel.BaseClasses.EditDriver.TagData.Information
{
	public class TAGLISTVIEW_PAGE_INFO
	{
		public enum KIND { TAG, DATATYPE, SCOPE }
	}
}

namespace BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode
{
	public class TagListViewControl : UserControl
	{
		protected TabControl _TagListViewTab = new TabControl();
		protected TabPage _TagPage = new TabPage("Tags");
		protected TabPage _DataTypePage = new TabPage("Data types");
		protected TabPage _ScopePage = new TabPage("Scopes");
		protected TreeListView _TagView = new TreeListView();
		protected ColumnHeader _TagCHeaderInTag = new ColumnHeader();
		protected ColumnHeader _DataTypeCHeaderInTag = new ColumnHeader();
		private readonly TreeListView m_DataTypeView = new TreeListView();
		private readonly TreeListView m_ScopeView = new TreeListView();
		private TagFile m_File;

		/// <summary>Raised when the page or the selection changes, and on a double click.</summary>
		public event EventHandler SelectionChanged;
		public event EventHandler ItemDoubleClick;

		public TagListViewControl()
		{
			_TagCHeaderInTag.Text = "Name";
			_TagCHeaderInTag.Width = 200;
			_DataTypeCHeaderInTag.Text = "Data type";
			_DataTypeCHeaderInTag.Width = 180;
			_TagView.Name = "_TagView";
			_TagView.Dock = DockStyle.Fill;
			_TagView.Columns.AddRange(new ColumnHeader[] { _TagCHeaderInTag, _DataTypeCHeaderInTag });
			_TagView.ColumnClick += _TagView_ColumnClick;
			_TagView.DoubleClick += _TagView_DoubleClick;
			_TagView.SelectedIndexChanged += _TagView_SelectedIndexChanged;
			_TagView.VirtualItemsSelectionRangeChanged += _TagView_VirtualItemsSelectionRangeChanged;
			_TagPage.Name = "_TagPage";
			_TagPage.Controls.Add(_TagView);
			Setup(m_DataTypeView, _DataTypePage, "_DataTypeView", "Name", "Kind");
			Setup(m_ScopeView, _ScopePage, "_ScopeView", "Name");
			_TagListViewTab.Name = "_TagListViewTab";
			_TagListViewTab.Dock = DockStyle.Fill;
			_TagListViewTab.TabPages.AddRange(new TabPage[] { _TagPage, _DataTypePage, _ScopePage });
			_TagListViewTab.SelectedIndexChanged += delegate { Raise(SelectionChanged); };
			Controls.Add(_TagListViewTab);
		}

		private void Setup(TreeListView view, TabPage page, string name, params string[] columns)
		{
			view.Name = name;
			view.Dock = DockStyle.Fill;
			foreach (string column in columns) view.Columns.Add(column, 200);
			view.SelectedIndexChanged += _TagView_SelectedIndexChanged;
			view.DoubleClick += _TagView_DoubleClick;
			page.Controls.Add(view);
		}

		private void Raise(EventHandler handler)
		{
			if (handler != null) handler(this, EventArgs.Empty);
		}

		protected void _TagView_ColumnClick(object sender, ColumnClickEventArgs e) { }
		protected void _TagView_DoubleClick(object sender, EventArgs e) { Raise(ItemDoubleClick); }
		protected void _TagView_SelectedIndexChanged(object sender, EventArgs e) { Raise(SelectionChanged); }
		protected void _TagView_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e) { Raise(SelectionChanged); }

		public TAGLISTVIEW_PAGE_INFO.KIND GetCurrentPage()
		{
			return (TAGLISTVIEW_PAGE_INFO.KIND)Math.Max(0, _TagListViewTab.SelectedIndex);
		}

		public void SetCurrentPage(TAGLISTVIEW_PAGE_INFO.KIND kind)
		{
			_TagListViewTab.SelectedIndex = (int)kind;
		}

		public TreeListView GetTreeListView(TAGLISTVIEW_PAGE_INFO.KIND kind)
		{
			return kind == TAGLISTVIEW_PAGE_INFO.KIND.TAG ? _TagView : kind == TAGLISTVIEW_PAGE_INFO.KIND.DATATYPE ? m_DataTypeView : m_ScopeView;
		}

		public SelectedTreeListViewItemCollection SelectedTagInfo() { return _TagView.SelectedItems; }
		public SelectedTreeListViewItemCollection SeletedDataTypeInfo() { return m_DataTypeView.SelectedItems; }
		public SelectedTreeListViewItemCollection SelectedScopeInfo() { return m_ScopeView.SelectedItems; }
		public TreeListViewItemCollection GetTagItems() { return _TagView.Nodes; }
		public TreeListViewItemCollection GetDataTypeItems() { return m_DataTypeView.Nodes; }
		public TreeListViewItemCollection GetScopeItems() { return m_ScopeView.Nodes; }

		/// <summary>Shows a file: tags under their scopes (those of the unnamed scope at the top), its types and scopes.</summary>
		public void SetTagFile(TagFile file, Func<TagInfo, object> addressText)
		{
			m_File = file;
			if (_TagView.Columns.Count < 3) _TagView.Columns.Add("Address", 150);
			_TagView.Nodes.Clear();
			m_DataTypeView.Nodes.Clear();
			m_ScopeView.Nodes.Clear();
			foreach (TagInfo tag in file.TagInfos) AddTagInfo(tag, addressText(tag));
			foreach (TagDataType type in file.DataTypes)
				m_DataTypeView.Nodes.Add(new TreeListViewItem(new string[] { type.Name, KindText(type.Type) }) { Tag = type });
			foreach (ScopeInfo scope in file.ScopeInfos)
				if (scope.Name.Length > 0) m_ScopeView.Nodes.Add(new TreeListViewItem(new string[] { scope.Name }) { Tag = scope });
			m_DataTypeView.UpdateView();
			m_ScopeView.UpdateView();
			_TagView.UpdateView();
		}

		private static string KindText(uint type)
		{
			switch ((TagDataObject.TypeID)type)
			{
				case TagDataObject.TypeID.ARRAY: return "ARRAY";
				case TagDataObject.TypeID.STRUCT: return "STRUCT";
				case TagDataObject.TypeID.STRING: return "STRING";
				case TagDataObject.TypeID.ENUM: return "ENUM";
				case TagDataObject.TypeID.SUBRANGE: return "SUBRANGE";
			}
			return TagDataType.GetBaseDataTypeName((TagDataObject.TypeID)type);
		}

		private TreeListViewItem ScopeRow(string scope)
		{
			foreach (TreeListViewItem row in _TagView.Nodes)
				if (row.SubItems.Length == 1 && string.Compare(row.Text, scope, true) == 0) return row;
			TreeListViewItem created = new TreeListViewItem(new string[] { scope });
			_TagView.Nodes.Add(created);
			return created;
		}

		public void AddTagInfo(TagInfo tag, object address)
		{
			TreeListViewItem row = new TreeListViewItem(new string[] { tag.Name, tag.TypeName, address == null ? string.Empty : address.ToString() }) { Tag = tag };
			if (tag.ScopeName.Length == 0) _TagView.Nodes.Add(row);
			else ScopeRow(tag.ScopeName).Nodes.Add(row);
			_TagView.UpdateView();
		}

		public void RemoveTagInfo(TagInfo tag)
		{
			foreach (TreeListViewItem row in _TagView.Nodes)
			{
				if (tag.Equals(row.Tag)) { _TagView.Nodes.Remove(row); break; }
				TreeListViewItem found = null;
				foreach (TreeListViewItem child in row.Nodes) if (tag.Equals(child.Tag)) found = child;
				if (found != null) { row.Nodes.Remove(found); break; }
			}
			_TagView.UpdateView();
		}
	}
}
