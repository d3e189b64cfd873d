/*
 * Customizes the tag address view for BEC_ADS. During InitializeComponent, the base tree list view
 * is swapped for a BEC_ADS_TreeListView that copies its layout and takes over its columns. Array
 * tags are expanded recursively, one dimension per call, into leaf nodes under a shared parent. A
 * counter array tracks the current index in each dimension, and a ref flag stops all levels once a
 * node cannot be added. The scope filter is shown whenever a tag file is loaded. Columns are
 * widened, with extra room for the name column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;
using BradeVel.BaseClasses.EditDriver.TagData.Information;
using BradeVel.BaseClasses.EditDriver.TagData.Compare;

namespace BradeVel.Drivers.BEC_ADS.TagData.Controls.VirtualMode
{
    /// <summary>コントロールを実装するクラス。</summary>
    /// <remarks>コントロールを実装するクラス</remarks>
    public class BEC_ADS_TagAddressControl : TagAddressControl
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="DriverID">ドライバのID</param>
        public BEC_ADS_TagAddressControl(uint DriverID) : base(DriverID)
        {
            InitializeComponent();
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// コンポーネント デザイナ サポートに必要なメソッドです。 
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            //Treelistviewのみ差し替える。
            ReplaceTreeListView();

            ComponentResourceManager resources = new ComponentResourceManager(typeof(BEC_ADS_TagAddressControl));
            this.SuspendLayout();
            //
            // imageCalc
            //
            this.imageCalc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageCalc.ImageStream")));
            this.imageCalc.Images.SetKeyName(0, "");
            // 
            // BEC_ADS_TagAddress
            // 
            this.Name = "BEC_ADS_TagAddressControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Treelistviewのみ差し替える。
        /// </summary>
        private void ReplaceTreeListView()
        {
            // The old view leaves Controls first but stays readable for the property copy until it
            // is disposed below.
            Controls.Remove(TreeListViewObj);

            BEC_ADS_TreeListView newTreeListViewObj = new BEC_ADS_TreeListView();

            // Only the properties listed here carry over to the new view.
            newTreeListViewObj.AccessibleDescription = TreeListViewObj.AccessibleDescription;
            newTreeListViewObj.AccessibleName = TreeListViewObj.AccessibleName;
            newTreeListViewObj.Alignment = TreeListViewObj.Alignment;
            newTreeListViewObj.Anchor = TreeListViewObj.Anchor;
            newTreeListViewObj.BackgroundImage = TreeListViewObj.BackgroundImage;
            newTreeListViewObj.Dock = TreeListViewObj.Dock;
            newTreeListViewObj.Enabled = TreeListViewObj.Enabled;
            newTreeListViewObj.Filters = TreeListViewObj.Filters;
            newTreeListViewObj.Font = TreeListViewObj.Font;
            newTreeListViewObj.FullRowSelect = TreeListViewObj.FullRowSelect;
            newTreeListViewObj.GridLines = TreeListViewObj.GridLines;
            newTreeListViewObj.HideSelection = TreeListViewObj.HideSelection;
            newTreeListViewObj.ImeMode = TreeListViewObj.ImeMode;
            newTreeListViewObj.LabelWrap = TreeListViewObj.LabelWrap;
            newTreeListViewObj.Location = TreeListViewObj.Location;
            newTreeListViewObj.MultiSelect = TreeListViewObj.MultiSelect;
            newTreeListViewObj.Name = TreeListViewObj.Name;
            newTreeListViewObj.RightToLeft = TreeListViewObj.RightToLeft;
            newTreeListViewObj.Size = TreeListViewObj.Size;
            newTreeListViewObj.TabIndex = TreeListViewObj.TabIndex;
            newTreeListViewObj.Text = TreeListViewObj.Text;
            newTreeListViewObj.View = TreeListViewObj.View;
            newTreeListViewObj.Visible = TreeListViewObj.Visible;
            // The columns move to the replacement, as ReplaceTagView moves its two.
            ColumnHeader[] columns = new ColumnHeader[TreeListViewObj.Columns.Count];
            ((ICollection)TreeListViewObj.Columns).CopyTo(columns, 0);
            TreeListViewObj.Columns.Clear();
            newTreeListViewObj.Columns.AddRange(columns);

            // The old view is disposed only after its columns have been moved off. The field then
            // points at the new view, which is added back to Controls.
            TreeListViewObj.Dispose();
            TreeListViewObj = newTreeListViewObj;
            Controls.Add(TreeListViewObj);
        }

        /// <summary>
        /// スコープ指定の初期化
        /// </summary>
        protected override void InitializeScope()
        {
            // The combo always starts with just FilterAll, which is also recorded as the last
            // selected scope and selected at the end.
            cmbScope.Items.Clear();
            cmbScope.Items.Add(FilterAll);
            LastSelectedScope = FilterAll;

            if (CheckDispScopeControl())
            {
                SetScopeItem();
                ExpandCmbBoxDropDownWidth(cmbScope);
            }
            else
            {
                // Without a tag file, the scope label and combo are hidden instead of being
                // filled.
                lblScope.Hide();
                cmbScope.Hide();
            }

            cmbScope.SelectedIndex = cmbScope.Items.IndexOf(FilterAll);
        }

        /// <summary>
        /// TreeListView にシンボルコメント表示が有効か。
        /// </summary>
        /// <returns></returns>
        protected override bool GetTreeListViewCommentDisp()
        {
            // Returning false turns off the symbol comment display in the tree list view.
            return false;
        }

        #region BradeVel.BaseClasses.EditDriver.TagData.Control.TagFileの基本クラスオーバーライド処理

        /// <summary>
        /// ノード追加
        /// </summary>
        /// <param name="Item">サブアイテム</param>
        /// <param name="ParentNode">親ノード</param>
        /// <returns>追加した子ノード</returns>
        protected override bool AddNode(string[] Item, TreeListViewItem ParentNode, out TreeListViewItem ChildNode)
        {
            // ChildNode is created before the checks, so the out parameter is set on every path,
            // even when nothing is added.
            ChildNode = new TreeListViewItem(Item);

            // Null or empty input fails, and so does an empty name under a parent. An empty name
            // at top level returns true without adding a node.
            if (Item == null || Item.Length == 0 || ((Item[0].Length == 0) && (ParentNode != null)))
            {
                return false;
            }

            int Index = 0;
            if (Item[0].Length == 0)
            {
                return true;
            }
            else if (ParentNode == null)
            {
                Index = TreeListViewObj.Nodes.Add(ChildNode);
            }
            else
            {
                Index = ParentNode.Nodes.Add(ChildNode);
            }

            // A negative index from Nodes.Add is treated as the node limit being reached; the
            // message label is set and false is returned.
            if (Index < 0)
            {
                lblMessage.Text = TagDef.GetString("MSG_ERROR_NODES_EXCEEDS_MAXIMUM_LIMIT");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 配列変数
        /// </summary>
        /// <remarks>
        /// アドレスは指定できるが、開始アドレスを変更しても変数のアドレスは按分配置のみとする。
        /// </remarks>
        /// <param name="StartTagInfo">編集開始タグ</param>
        /// <param name="CurrentDimensionPos">次元指定数</param>
        /// <param name="DataArrayInfo">配列情報</param>
        /// <param name="ParentNode">親ノード</param>
        /// <param name="EachCurrentNum">増減配列</param>
        /// <param name="AddressOffsetTop">オフセット先頭アドレス</param>
        /// <param name="State">状態フラグ</param>
        /// <param name="OverLimit">限界到達</param>
        /// <returns>取り込み成否</returns>
        protected override bool SetTreeListViewNodeArrayDimension(TagInfo StartTagInfo, int CurrentDimensionPos,
            ArrayInfo DataArrayInfo, TreeListViewItem ParentNode, int[] EachCurrentNum, UInt32 AddressOffsetTop,
            UInt32 State, ref bool OverLimit)
        {
            // 次元のループ
            ArrayInfo.DimensionInfo CurrentDimension = (ArrayInfo.DimensionInfo)DataArrayInfo.DimensionList[CurrentDimensionPos];
            int NextDimensionPos = CurrentDimensionPos + 1;
            UInt32 AddressOffset = 0;
            UInt32 BaseType = 0;

            // ポインタ型とエイリアス型の場合はデータ型を辿る。
            if (!GetBaseTypeForPointerAlias(DataArrayInfo.BaseType, out BaseType))
            {
                // If the pointer or alias chain cannot be resolved, no elements are added.
                return false;
            }

            TreeListViewItem ChildNode;
            // The loop variable only counts iterations; the index shown comes from EachCurrentNum,
            // which must hold each dimension's lower bound on entry. For example, [0..1][0..2]
            // runs the outer loop twice and the inner one, reached by recursion, three times per
            // pass, giving six leaves.
            for (Decimal CurrentArrayElementsNum = CurrentDimension.LowerBound; CurrentArrayElementsNum <= CurrentDimension.UpperBound; CurrentArrayElementsNum++)
            {
                // 取り込み限界１万件
                if (OverLimit)
                {
                    // OverLimit is passed by ref, so a failure deep in the recursion stops every
                    // level at its next iteration.
                    return false;
                }

                // 最終段でなければ、
                if (NextDimensionPos < DataArrayInfo.DimensionList.Count)
                {
                    // 次の配列を作る
                    SetTreeListViewNodeArrayDimension(StartTagInfo, NextDimensionPos, DataArrayInfo, ParentNode, EachCurrentNum, AddressOffsetTop, State, ref OverLimit);
                }
                // 最終段に来ていたら、
                else
                {
                    // Only the last dimension produces nodes. Every element goes under the same
                    // ParentNode, so a multi-dimension array appears as one flat list and is not
                    // nested per dimension.
                    AddressOffset = UpdateAddressOffsetArrayDimension(AddressOffsetTop, DataArrayInfo, EachCurrentNum);

                    //**********************************************************************
                    // 変数名
                    string[] Item = new string[GetTreeListViewColumnCount()];
                    Item[(int)TLV_COLUMN.NAME] = GetStringArrayDimension(CurrentDimensionPos, EachCurrentNum);

                    //**********************************************************************
                    // データ型
                    Item[(int)TLV_COLUMN.TYPE] = GetTagTypeString(DataArrayInfo.BaseType);

                    //**********************************************************************
                    // アドレス情報：表示ＯＮであること
                    if (GetTreeListViewAddressDisp())
                    {
                        // The address text uses the offset computed from the current indexes in
                        // EachCurrentNum.
                        Item[(int)TLV_COLUMN.ADDRESS] = GetAddressStringArrayDimension(StartTagInfo, AddressOffset, DataArrayInfo);
                    }

                    //**********************************************************************
                    // 子ノード追加
                    if (!SetItem(BaseType, Item, ParentNode, out ChildNode))
                    {
                        // A failed SetItem counts as reaching the limit and stops the remaining
                        // elements at every level.
                        OverLimit = true;
                        return false;
                    }

                    // ユーザ定義データ型
                    if (TagFileObj.IsUserDefinedDataType(DataArrayInfo.BaseType))
                    {
                        // User-defined type numbers start at MIN_USER_DEFINED_DATAUTYPE_NUM and
                        // map to positions in DataTypes, so a base type of that minimum plus 2
                        // reads DataTypes[2]. Its members are added under this element, with the
                        // ADR_BRANCH bit added to State.
                        int DataTypeIndex = (int)DataArrayInfo.BaseType - MIN_USER_DEFINED_DATAUTYPE_NUM;
                        TagDataType DataType = (TagDataType)((ArrayList)TagFileObj.DataTypes)[DataTypeIndex];
                        SetTreeListViewNodeItemsBranch(StartTagInfo, DataType, ChildNode, AddressOffset, State | (uint)TAGLISTNODE_ATTRIBUTE.ADR_BRANCH);
                    }
                }

                // 配列の数を１つずつ増やす。
                EachCurrentNum[CurrentDimensionPos]++;

                // 上限に達したとき、初期化する
                if (CurrentDimension.UpperBound < EachCurrentNum[CurrentDimensionPos])
                {
                    // Past the upper bound the counter wraps to the lower bound, so the next pass
                    // of an outer dimension starts this one again; for example, [0..2] counts 0,
                    // 1, 2 and then back to 0.
                    EachCurrentNum[CurrentDimensionPos] = CurrentDimension.LowerBound;
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// TreeListView の初期化.
        /// </summary>
        protected override void InitializeTreeListView()
        {
            // 基本クラスのやり方は、タグデータと実アドレス配置のTreeのカラム幅を
            // 同時刻登録しているため見苦しいので、わかりやすいようにTreeの駆動系統タブ
            // のみ変更できるようにする。
            base.InitializeTreeListView();

            //// カラム幅の調整
            int Width = 150;
            // With more than one column the control width is split evenly; otherwise 150 is used.
            // Then 30 is subtracted and the result is raised to at least 150. For example, a width
            // of 800 with 4 columns gives 170 per column and 200 for the name column, and a width
            // of 400 gives 150 and 180.
            if (1 < TreeListViewObj.Columns.Count)
            {
                Width = ((Control)TreeListViewObj).Width / TreeListViewObj.Columns.Count;
            }
            // small iconの分を引く
            Width -= 30;
            if (Width < 150)
            {
                Width = 150;
            }

            foreach (ColumnHeader ColumnHeader in TreeListViewObj.Columns)
            {
                // 資料上で名称になっているので、部品の表示は"名称"のまま
                // 変えずにName列を長くする。
                if (ColumnHeader.Index == (int)TLV_COLUMN.NAME)
                {
                    // 名称列は幅150 + 30(SmallIconの分)サイズだけ拡張する。
                    ColumnHeader.Width = Width + 30;
                }
                else
                {
                    ColumnHeader.Width = Width;
                }
            }
            TreeListViewObj.UpdateView();
        }

        /// <summary>
        /// TreeListViewの先頭カラム見出しを返す。
        /// </summary>
        protected override string GetTreeListViewTagNameColumnName()
        {
            // This is the same base name that BEC_ADS_TAG_Def.GetResourceMgr builds from its
            // namespace, read from the executing assembly.
            ResourceManager _Rm = new ResourceManager("BradeVel.Drivers.BEC_ADS.TagData.TagDataString", System.Reflection.Assembly.GetExecutingAssembly());
            return _Rm.GetString("TAG_ADDRESS_COLUMN_SYMBOL");
        }

        /// <summary>
        /// TagFileObjがNULLでないこと。
        /// </summary>
        protected override bool CheckDispScopeControl()
        {
            // Only the presence of a tag file is checked, so the scope controls stay visible even
            // when that file lists no scopes.
            if (TagFileObj == null)
            {
                return false;
            }

            return true;
        }
    }
}
