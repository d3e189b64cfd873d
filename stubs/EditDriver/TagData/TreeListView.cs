// Stands in for the host editor's SDK (tag-data framework), which cannot be had: a list view in
// virtual mode that shows a tree of items, flattened as far as each item is expanded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode
{
	public interface ITreeListViewItemFilter
	{
		bool IsMatch(TreeListViewItem item);
	}

	public class TreeListViewItem
	{
		public TreeListViewItem(string[] items)
		{
			SubItems = items;
			Nodes = new TreeListViewItemCollection(this);
		}

		public string[] SubItems { get; private set; }
		public string Text { get { return SubItems.Length > 0 ? SubItems[0] : string.Empty; } }
		public TreeListViewItem Parent { get; internal set; }
		public TreeListViewItemCollection Nodes { get; private set; }
		public int NodeCount { get { return Nodes.Count; } }
		public bool IsExpanded { get; set; }
		public object Tag { get; set; }
		/// <summary>Members filled on first expand, by ExpandMember.</summary>
		public Action<TreeListViewItem> MemberExpander { get; set; }
		public bool CanExpandMember { get { return MemberExpander != null; } }

		public void ExpandMember()
		{
			Action<TreeListViewItem> expand = MemberExpander;
			MemberExpander = null;
			expand(this);
		}

		public int Level
		{
			get { return Parent == null ? 0 : Parent.Level + 1; }
		}

		internal TreeListView Owner
		{
			get { return Nodes.OwnerView; }
		}
	}

	public class TreeListViewItemCollection : IEnumerable<TreeListViewItem>
	{
		private readonly List<TreeListViewItem> m_Items = new List<TreeListViewItem>();
		private readonly TreeListViewItem m_Parent;
		internal TreeListView OwnerView;

		internal TreeListViewItemCollection(TreeListViewItem parent)
		{
			m_Parent = parent;
		}

		public int Count { get { return m_Items.Count; } }
		public TreeListViewItem this[int index] { get { return m_Items[index]; } }

		/// <summary>Adds an item; -1 when the tree holds its maximum number of items.</summary>
		public int Add(TreeListViewItem item)
		{
			TreeListView owner = m_Parent == null ? OwnerView : m_Parent.Owner;
			if (owner != null && owner.ItemCount >= owner.MaxItemCount) return -1;
			if (owner != null) owner.ItemCount++;
			item.Parent = m_Parent;
			item.Nodes.OwnerView = owner;
			m_Items.Add(item);
			return m_Items.Count - 1;
		}

		public bool Remove(TreeListViewItem item)
		{
			return m_Items.Remove(item);
		}

		public void Clear()
		{
			if (m_Parent == null && OwnerView != null) OwnerView.ItemCount = 0;
			m_Items.Clear();
		}

		public IEnumerator<TreeListViewItem> GetEnumerator() { return m_Items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_Items.GetEnumerator(); }
	}

	/// <summary>The selected items of a tree list view, as they are now.</summary>
	public class SelectedTreeListViewItemCollection : IEnumerable<TreeListViewItem>
	{
		private readonly TreeListView m_Owner;

		internal SelectedTreeListViewItemCollection(TreeListView owner)
		{
			m_Owner = owner;
		}

		private List<TreeListViewItem> Items
		{
			get
			{
				List<TreeListViewItem> items = new List<TreeListViewItem>();
				foreach (int index in m_Owner.SelectedIndices)
					if (index < m_Owner._ViewData.Count) items.Add(m_Owner._ViewData[index]);
				return items;
			}
		}

		public int Count { get { return Items.Count; } }
		public TreeListViewItem this[int index] { get { return Items[index]; } }
		public void CopyTo(TreeListViewItem[] array, int index) { Items.CopyTo(array, index); }
		public IEnumerator<TreeListViewItem> GetEnumerator() { return Items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }
	}

	public class TreeListViewVirtualItem : ListViewItem
	{
		public TreeListViewVirtualItem(TreeListViewItem item, string[] texts) : base(texts)
		{
			Item = item;
		}

		public TreeListViewItem Item { get; private set; }
	}

	public class TreeListView : ListView
	{
		public readonly TreeListViewItemCollection Nodes = new TreeListViewItemCollection(null);
		protected internal List<TreeListViewItem> _ViewData = new List<TreeListViewItem>();
		protected IComparer<TreeListViewItem>[] _Comparers;
		protected ITreeListViewItemFilter[] _Filters;
		protected bool nowChangeSelect;
		protected bool nowSelectFamily;
		private readonly Dictionary<int, TreeListViewVirtualItem> m_Cache = new Dictionary<int, TreeListViewVirtualItem>();
		private int m_Suspended;

		public int MaxItemCount = 10000;

		public TreeListView()
		{
			Nodes.OwnerView = this;
			VirtualMode = true;
			View = View.Details;
			FullRowSelect = true;
			HideSelection = false;
		}

		public ITreeListViewItemFilter[] Filters
		{
			get { return _Filters; }
			set { _Filters = value; }
		}

		public IComparer<TreeListViewItem>[] Comparers
		{
			get { return _Comparers; }
			set { _Comparers = value; }
		}

		public bool IsSelectFamilyItems { get; set; }

		public new SelectedTreeListViewItemCollection SelectedItems
		{
			get { return new SelectedTreeListViewItemCollection(this); }
		}

		public new TreeListViewVirtualItem FocusedItem
		{
			get { return base.FocusedItem as TreeListViewVirtualItem; }
		}

		/// <summary>The items added since the tree was last cleared.</summary>
		internal int ItemCount;

		protected void ClearCache()
		{
			m_Cache.Clear();
		}

		/// <summary>Selects the children of the selected items too.</summary>
		protected void SelectFamilyItems()
		{
			nowSelectFamily = true;
			foreach (TreeListViewItem item in new List<TreeListViewItem>(SelectedItems))
				foreach (TreeListViewItem child in item.Nodes)
				{
					int index = _ViewData.IndexOf(child);
					if (index >= 0 && !SelectedIndices.Contains(index)) SelectedIndices.Add(index);
				}
			nowSelectFamily = false;
		}

		public void EnsureVisibleItem(TreeListViewItem item, bool select, bool focus)
		{
			int index = _ViewData.IndexOf(item);
			if (index < 0) return;
			if (IsHandleCreated) EnsureVisible(index);
			if (select && !SelectedIndices.Contains(index)) SelectedIndices.Add(index);
		}

		/// <summary>Flattens the tree into the shown rows, by the filters and comparers of each level.</summary>
		public virtual void UpdateView()
		{
			List<TreeListViewItem> selected = new List<TreeListViewItem>(SelectedItems);
			SelectedIndices.Clear();
			_ViewData.Clear();
			ClearCache();
			Collect(Nodes, 0);
			VirtualListSize = _ViewData.Count;
			foreach (TreeListViewItem item in selected)
			{
				int index = _ViewData.IndexOf(item);
				if (index >= 0) SelectedIndices.Add(index);
			}
			Refresh();
		}

		private void Collect(TreeListViewItemCollection items, int level)
		{
			List<TreeListViewItem> shown = new List<TreeListViewItem>();
			foreach (TreeListViewItem item in items)
				if (_Filters == null || level >= _Filters.Length || _Filters[level] == null || _Filters[level].IsMatch(item)) shown.Add(item);
			if (_Comparers != null && level < _Comparers.Length && _Comparers[level] != null) shown.Sort(_Comparers[level]);
			foreach (TreeListViewItem item in shown)
			{
				_ViewData.Add(item);
				if (item.IsExpanded)
				{
					if (item.CanExpandMember) item.ExpandMember();
					Collect(item.Nodes, level + 1);
				}
			}
		}

		public void ExpandAll(bool expand)
		{
			Stack<TreeListViewItemCollection> open = new Stack<TreeListViewItemCollection>();
			open.Push(Nodes);
			while (open.Count > 0)
				foreach (TreeListViewItem item in open.Pop())
				{
					if (item.NodeCount > 0 || item.CanExpandMember) item.IsExpanded = expand;
					if (expand && item.CanExpandMember) item.ExpandMember();
					open.Push(item.Nodes);
				}
			UpdateView();
		}

		public void Toggle(TreeListViewItem item)
		{
			item.IsExpanded = !item.IsExpanded;
			UpdateView();
		}

		public void SuspendEvent()
		{
			m_Suspended++;
		}

		public void ResumeEvent()
		{
			if (m_Suspended > 0) m_Suspended--;
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (m_Suspended == 0) base.OnSelectedIndexChanged(e ?? EventArgs.Empty);
		}

		protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
		{
			TreeListViewVirtualItem row;
			if (!m_Cache.TryGetValue(e.ItemIndex, out row))
			{
				TreeListViewItem item = _ViewData[e.ItemIndex];
				string[] texts = new string[Math.Max(1, Columns.Count)];
				for (int i = 0; i < texts.Length; i++) texts[i] = i < item.SubItems.Length ? item.SubItems[i] ?? string.Empty : string.Empty;
				string glyph = item.NodeCount > 0 || item.CanExpandMember ? (item.IsExpanded ? "- " : "+ ") : "  ";
				texts[0] = new string(' ', item.Level * 4) + glyph + texts[0];
				m_Cache[e.ItemIndex] = row = new TreeListViewVirtualItem(item, texts);
			}
			e.Item = row;
		}

		/// <summary>A click on the +/- of a row opens or closes it.</summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			ListViewItem row = GetItemAt(e.X, e.Y);
			TreeListViewVirtualItem tree = row as TreeListViewVirtualItem;
			if (tree != null && (tree.Item.NodeCount > 0 || tree.Item.CanExpandMember) && e.X < 16 + tree.Item.Level * 24)
				Toggle(tree.Item);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			TreeListViewVirtualItem row = FocusedItem;
			if (row != null && ((e.KeyCode == Keys.Right && !row.Item.IsExpanded) || (e.KeyCode == Keys.Left && row.Item.IsExpanded)))
				Toggle(row.Item);
		}
	}
}
