/*
 * Rebuilds the flat row list behind a virtual-mode tree list view and restores the previous
 * selection and focus. UpdateView clears selection, view data and cache, then calls CollectItems
 * on the root nodes. CollectItems walks the tree depth-first, filtering and sorting each level
 * with per-level filter and comparer arrays, and appends the visible rows to _ViewData. Items
 * bound through SubItems[1] at the top level, and all their descendants, are tested against the
 * filter one level deeper. After the rebuild, saved selected items are mapped to their new indices
 * while nowChangeSelect is held true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;

namespace BradeVel.Drivers.BEC_ADS.TagData.Controls.VirtualMode
{
    public class BEC_ADS_TreeListView : TreeListView
    {
        public override void UpdateView()
        {
            // The focused item itself is saved, not its index, because every row index may change
            // after the rebuild.
            TreeListViewItem oldFocused = FocusedItem != null ? FocusedItem.Item : null;
            SelectedTreeListViewItemCollection oldSelect =  SelectedItems;
            TreeListViewItem[] selArray = new TreeListViewItem[oldSelect.Count];
            // The selection is copied into an array here, because oldSelect reflects the indices
            // cleared below; the restore loop walks the copy.
            oldSelect.CopyTo(selArray, 0);

            this.SelectedIndices.Clear();
            this._ViewData.Clear();
            ClearCache();
            // Collection starts at the root Nodes with level 0 and globalScope false, so only
            // top-level items with a second sub-item begin a bound subtree.
            CollectItems(Nodes, _Comparers, _Filters, 0, _ViewData, false);

            // The list's row count comes from the rebuilt _ViewData.
            VirtualListSize = _ViewData.Count;
            Refresh();

            //现在在这里进行重新选择
            bool isSelectedChange = false;
            // nowChangeSelect is set for the whole reselection and put back in finally, so an
            // exception cannot leave it set.
            bool oldOfNowSelect = nowChangeSelect;
            nowChangeSelect = true;
            try
            {
                foreach (TreeListViewItem item in selArray)
                {
                    // Items now hidden by a filter or a collapsed parent give -1 and drop out of
                    // the selection; the Contains check keeps a repeated item from adding its
                    // index twice.
                    int index = _ViewData.IndexOf(item);
                    if (index >= 0&&!this.SelectedIndices.Contains(index))
                    {
                        isSelectedChange = true;
                        SelectedIndices.Add(index);
                    }
                }

                // Family selection runs only when enabled and not already in progress.
                if (!nowSelectFamily&&IsSelectFamilyItems)
                {
                    SelectFamilyItems();
                }
            }
            finally
            {
                nowChangeSelect = oldOfNowSelect;
            }



            if (oldFocused != null)
            {
                EnsureVisibleItem(oldFocused,false,true);
            }
            if (isSelectedChange)
            {
                // Raised once after reselection, with null event args, only if at least one index
                // was restored.
                this.OnSelectedIndexChanged(null);
            }
        }


        /// <summary>
        /// Appends to res, in display order, the items of _List that pass their level's filter,
        /// sorted by comps[level], each followed by the visible rows of its expanded subtree.
        /// globalScope is true when _List belongs to a bound item, shifting every item's filter
        /// index up by one. An empty _List adds nothing.
        /// </summary>
        public virtual void CollectItems(TreeListViewItemCollection _List, IComparer<TreeListViewItem>[] comps, ITreeListViewItemFilter[] filters, int level, List<TreeListViewItem> res,bool globalScope)
        {
            if (_List.Count > 0)
            {
                // Holds this level's surviving items before sorting.
                List<TreeListViewItem> levelItems = new List<TreeListViewItem>();
                //绑定类型的根节点需要进行考虑,对于通道的设备和设备下面的变量都要进行考虑
                Hashtable bindRoots = new Hashtable();
                //进行过滤
                if (filters != null && filters.Length > 0)
                {
                    for (int j = 0; j < _List.Count; j++)
                    {
                        bool isMatch = true;
                        int offLevel = 0;
                        TreeListViewItem item = _List[j];
                        if (item != null)
                        {
                            //只看顶级别的子项目是否进行过重新绑定
                            if (item.SubItems.Length > 1 && item.SubItems[1] != null&& level==0)
                            {
                                // A bound top-level item is filtered one level deeper; when
                                // filters[0] is set, the bound item is skipped here and never
                                // reaches levelItems.
                                offLevel = 1;
                                bindRoots.Add(item, item);
                                if (filters.Length > 0 && filters[0] != null)
                                {
                                    continue;
                                }
                            }
                            else if (globalScope)
                            {
                                // Within a bound subtree every item is recorded as bound, so its
                                // own children are collected with globalScope true too.
                                offLevel = 1;
                                bindRoots.Add(item, item);
                            }

                            // Example: a child of a bound root, at level 1, is tested against
                            // filters[2]; if that index is past the array or holds null, the item
                            // passes.
                            if (level + offLevel < filters.Length && filters[level + offLevel] != null)
                            {
                                //第一次的比较是否进行了过滤
                                if (!filters[level + offLevel].IsMatch(item))
                                {
                                    isMatch = false;
                                }

                                // A non-matching item with children is still dropped unless a
                                // child is bound; isMatch is already false, so this check never
                                // brings the item back.
                                if (!isMatch && item.NodeCount > 0)
                                {
                                    bool bindSub = false;
                                    foreach (TreeListViewItem subItem in item.Nodes)
                                    {
                                        if (subItem.SubItems.Length > 1 && subItem.SubItems[1] != null)
                                        {
                                            bindSub = true;
                                            break;
                                        }
                                    }
                                    if (!bindSub)
                                    {
                                        isMatch = false;
                                    }
                                }
                            }

                            if (isMatch)
                            {
                                levelItems.Add(item);
                            }
                        }
                    }
                }
                else
                {
                    // With no filters every entry is taken, including nulls, which the loop below
                    // skips.
                    levelItems.AddRange(_List);
                }

                // The comparer is chosen by level alone, without the bound-item shift used for
                // filters.
                if (comps != null && comps.Length > level && comps[level] != null)
                {
                    levelItems.Sort(comps[level]);
                }

                for (int j = 0; j < levelItems.Count; j++)
                {
                    TreeListViewItem item = levelItems[j];
                    if (item != null)
                    {
                        res.Add(item);

                        // countWithItem records res.Count right after the item is added. If
                        // recursion adds nothing, the expanded item has no visible children and
                        // is removed, hiding empty branches.
                        int countWithItem = res.Count;
                        if (item.IsExpanded)
                        {
                            if (item.CanExpandMember)
                            {
                                // ExpandMember is called before Nodes.Count is read, so any
                                // children it adds are included.
                                item.ExpandMember();
                            }

                            if (item.Nodes.Count > 0)
                            {
                                // A bound item passes globalScope true, moving its subtree's
                                // filters one level deeper.
                                CollectItems(item.Nodes, comps, filters, level + 1, res, bindRoots.ContainsKey(item));
                            }

                            if (countWithItem == res.Count)
                            {
                                // Example: res holds 4 rows, the item makes it 5 and countWithItem
                                // is 5; if recursion adds nothing, RemoveAt(4) drops the item.
                                // This also happens when the expanded item has no child nodes.
                                res.RemoveAt(res.Count - 1);
                            }
                        }
                        else if (item.Nodes.Count > 0)
                        {
                            //检验子一级别是否通过过滤测试
                            bool hasMatch = true;
                            // A collapsed item is kept only if a trial collect of its children
                            // with the next level's filter finds at least one match. The trial
                            // list, trialItems, is discarded afterwards.
                            if (filters != null && filters.Length > level + 1 && filters[level + 1] != null)
                            {
                                List<TreeListViewItem> trialItems = new List<TreeListViewItem>();
                                // The trial walks the children fully, including expanded
                                // descendants, using the same bound scope as a real collect.
                                CollectItems(item.Nodes, comps, filters, level + 1, trialItems, bindRoots.ContainsKey(item));
                                if (trialItems.Count == 0)
                                {
                                    hasMatch = false;
                                }
                            }

                            if (!hasMatch)
                            {
                                // The collapsed item is still the last entry of res, so removing
                                // index Count - 1 drops exactly it.
                                res.RemoveAt(res.Count - 1);
                            }
                        }
                    }
                }
            }
        }
    }
}
