/*
 * Supplies BEC_ADS versions of the main tag editor pieces and decides which rows may be edited or
 * deleted. The factory overrides return BEC_ADS forms and a BEC_ADS list view, and the import form
 * receives the TPY info given to the constructor. Edit, delete and button enabling share one rule
 * when the tag file supports scopes: a top-level row is a scope row if its text matches a scope
 * name and it has exactly one subitem. Scope rows are never edited or deleted. A tag row is
 * resolved to a TagInfo from its scope, taken from the parent row, and its name, taken from the
 * row's first subitem.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.App;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.BaseClasses.EditDriver.TagData.Information;
using System.Resources;
using BradeVel.BaseClasses.EditDriver.TagData.Topdown;

namespace BradeVel.Drivers.BEC_ADS.TagData.Controls
{
    /// <summary>
    /// メイン情報コントロール
    /// </summary>
    public class BEC_ADS_TagMainInfoControl : TagMainInfoControl
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// BEC_ADS用TPY補助情報オブジェクト
        /// </summary>
        private BEC_ADS_SelectTagControl.TPY_AdditionalInfo _TPYAddInfo;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BEC_ADS_TagMainInfoControl(BEC_ADS_SelectTagControl.TPY_AdditionalInfo tpyAddInfo)
            : base()
        {
            // Kept so that the import dialog created later by NewTagImportForm can receive it.
            _TPYAddInfo = tpyAddInfo;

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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BEC_ADS_TagMainInfoControl));

			_TagDataNamePanel.SuspendLayout();
			_ButtonSetPanel.SuspendLayout();
			_MainListGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// _TagDataNameTitle
			// 
			resources.ApplyResources(this._TagDataNameTitle, "_TagDataNameTitle");
			// 
			// BEC_ADS_TagMainInfoControl
			// 
			this.Name = "BEC_ADS_TagMainInfoControl";
			_TagDataNamePanel.ResumeLayout(false);
			_TagDataNamePanel.PerformLayout();
			_ButtonSetPanel.ResumeLayout(false);
			_MainListGroup.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        /// <summary>
        /// 導入ダイアログ作成
        /// </summary>
        /// <returns>導入ダイアログ</returns>
        protected override BradeVel.BaseClasses.EditDriver.TagData.Form.TagImportForm NewTagImportForm()
        {
            return new BradeVel.Drivers.BEC_ADS.TagData.Form.BEC_ADS_TagImportForm(_TPYAddInfo);
        }

        /// <summary>
        /// タグリストコントロール作成
        /// </summary>
        /// <returns>TagListViewControlのインスタンス</returns>
        protected override TagListViewControl NewTagListViewControl()
        {
            return new BradeVel.Drivers.BEC_ADS.TagData.Controls.VirtualMode.BEC_ADS_TagListViewControl();
        }

        /// <summary>
        /// タグ編集フォーム作成
        /// </summary>
        /// <returns>EditTagFormのインスタンス</returns>
        protected override EditTagForm NewEditTagForm()
        {
            return new BradeVel.Drivers.BEC_ADS.TagData.Form.BEC_ADS_EditTagData();
        }

        /// <summary>
        /// ボタンの有効化制御
        /// </summary>
        protected override void UpdateButtonEnabled()
        {
            // 削除・編集ボタンの有効化制御

            TAGLISTVIEW_PAGE_INFO.KIND Kind = _TagListView.GetCurrentPage();
            // Every flag starts false, so a page kind not matched below leaves edit, delete,
            // update, expand and collapse all disabled.
            bool EditDeltState = false;
            bool ExpandCollapseState = false;
            bool UpdateState = false;

            switch (Kind)
            {
                //変数ページにおける削除・編集ボタンの有効化制御
                case TAGLISTVIEW_PAGE_INFO.KIND.TAG:
                    if( _TagFile.IsSuportScopeInfo )
                    {
                        SelectedTreeListViewItemCollection Collection = _TagListView.SelectedTagInfo();
                        if ( Collection.Count > 0 )
                        {
                            // The loop ends with true when any selected row is a child node, or a
                            // top-level row that matches no scope. For example, selecting only the
                            // scope row "MAIN" gives false, while selecting "MAIN" and a tag under
                            // it gives true through the second row.
                            foreach ( TreeListViewItem item in Collection )
                            {
                                //サブ要素であるか
                                if ( item.Parent != null )
                                {
                                    EditDeltState = true;
                                    break;
                                }

                                //スコープ名であるか
                                if ( EditDeltState == false )
                                {
                                    // With no scopes registered the inner loop never runs, so a
                                    // top-level item counts as a tag.
                                    EditDeltState = true;
                                    foreach ( BaseNameTagData Scope in ( ArrayList )_TagFile.ScopeInfos )
                                    {
                                        // This is the scope-row test; EditTag and DeleteTag repeat
                                        // it, so changing it here alone would make the buttons
                                        // disagree with what those methods act on.
                                        if ( item.Text.CompareTo(Scope.Name) == 0 && item.SubItems.Length == 1)
                                        {
                                            EditDeltState = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                        EditDeltState = _TagListView.SelectedTagInfo().Count > 0;
                    
                    UpdateState = (_TagListView.GetTagItems().Count > 0);
                    // Expand and collapse need both scope support and at least one tag row.
                    ExpandCollapseState = (_TagFile.IsSuportScopeInfo == false) ? false : UpdateState;
                    break;

                //データ型ページにおける削除・編集ボタンの有効化制御
                case TAGLISTVIEW_PAGE_INFO.KIND.DATATYPE:
                    EditDeltState = _TagListView.SeletedDataTypeInfo().Count > 0;
                    UpdateState = (_TagListView.GetDataTypeItems().Count > 0);
                    ExpandCollapseState = UpdateState;
                    break;

                //スコープページにおける削除・編集ボタンの有効化制御
                case TAGLISTVIEW_PAGE_INFO.KIND.SCOPE:
                    EditDeltState = _TagListView.SelectedScopeInfo().Count > 0;
                    UpdateState = (_TagListView.GetScopeItems().Count > 0);
                    // Scope rows have no children, so expand and collapse are always off on this
                    // page.
                    ExpandCollapseState = false;
                    break;

                default:
                    break;
            }

            // ViewMode blocks edit, delete and update, but expand and collapse follow only the
            // page state.
            _EditButton.Enabled = EditDeltState & (!ViewMode);
            _DeleteButton.Enabled = EditDeltState & (!ViewMode);
            _UpdateButton.Enabled = UpdateState & (!ViewMode);
            _ExpandAllButton.Enabled = ExpandCollapseState;
            _CollapseAllButton.Enabled = ExpandCollapseState;
        }

        /// <summary>
        /// タグ編集処理
        /// </summary>
        /// <returns>処理が開始された場合は true、それ以外のときは false</returns>
        protected override bool EditTag()
        {
            SelectedTreeListViewItemCollection Collection = _TagListView.SelectedTagInfo();
            if (Collection.Count <= 0)
            {
                return false;
            }

            //選択アイテムのリスト
            TreeListViewItem SelectedItem = null;

            if (_TagFile.IsSuportScopeInfo)
            {
                // Only the first selected row that is not a scope row is edited, and later
                // selected rows are ignored; if every selected row is a scope row, no dialog
                // opens.
                foreach (TreeListViewItem item in Collection)
                {
                    //とりあえず、スコープでなかったら編集できるようにする
                    SelectedItem = null;
                    bool isScope = false;
                    foreach (BaseNameTagData Scope in (ArrayList)_TagFile.ScopeInfos)
                    {
                        if (item.Text.CompareTo(Scope.Name) == 0 && item.SubItems.Length == 1)
                        {
                            isScope = true;
                            break;
                        }
                    }
                    
                    // スコープの場合は次へ
                    if (isScope)
                    {
                        continue;
                    }

                    //編集できる状態のものであれば格納もしくは処理終了
                    SelectedItem = item;
                    break;
                }
            }
            else
            { 
                // Without scope support the first selected row is taken directly.
                SelectedItem = Collection[0];
            }

            //編集できる状態のものがなければリターン
            if (SelectedItem == null)
            {
                return false;
            }
            
            //編集対象のスコープを取得
            TreeListViewItem ScopeItem = SelectedItem.Parent;

            string ScopeName = string.Empty;
            // A top-level tag keeps an empty scope name, while a child row takes its scope name
            // from its parent's first subitem.
            if (ScopeItem != null)
            {
                ScopeName = ScopeItem.SubItems[0].ToString();
            }
            // The scope index is narrowed to ushort and used with the row's first subitem to find
            // the tag.
            ushort ScopeNo = (ushort)_TagFile.GetScopeIndex(ScopeName);
            TagInfo OldTagInfo = _TagFile.GetTagInfo(ScopeNo, SelectedItem.SubItems[0].ToString());
            if (OldTagInfo == null)
            {
                // A row with no matching tag in the file opens no dialog and returns false.
                return false;
            }

            EditTagForm EditFormObj = NewEditTagForm();
            try
            {
                EditFormObj.Initialize(_TagFile, OldTagInfo, _DrvAPIs, true);
                if (EditFormObj.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    TagInfo NewTagInfo = EditFormObj.GetTagInfo();
                    Object OldAddressInfo = EditFormObj.GetAddressInfo(NewTagInfo);

                    // The list entry is replaced by removal and re-adding; the address text is
                    // built from the address info the form returns for the new tag.
                    _TagListView.RemoveTagInfo(OldTagInfo);
                    _TagListView.AddTagInfo(NewTagInfo, AddressInfoToTagView(NewTagInfo, OldAddressInfo));

                    // 他機能でリンク要素にチェックが入れられた時にタグ情報を更新できるよう
                    // 更新先のタグ情報を保持しておく。
                    if (OldTagInfo.GetUsingFlag())
                    {
                        _UsingTagInfo.SetTagName(_TagFile.Model, OldTagInfo, NewTagInfo);
                    }

                    return true;
                }
                // A cancelled dialog leaves the list and the file untouched.
                return false;
            }
            finally
            {
                // The form is disposed whether the dialog was accepted or cancelled, or threw an
                // exception.
                if (EditFormObj != null) EditFormObj.Dispose();
            }
        }

        /// <summary>
        /// タグ削除処理
        /// </summary>
        /// <returns>タグの削除が行われた場合は true、それ以外のときは false</returns>
        protected override bool DeleteTag()
        {
            SelectedTreeListViewItemCollection Collection = _TagListView.SelectedTagInfo();
            if (Collection.Count <= 0)
            {
                return false;
            }

            // One Yes/No question covers the whole selection, and any answer but Yes deletes
            // nothing.
            if (MessageBox.Show(FindForm(), TagDef.GetString("MSG_DELETE_TAG_FILE"), ParentForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }

            //使用中固定変数
            TagDataConfirmForm.TagDataDialogResult Result = TagDataConfirmForm.TagDataDialogResult.NONE;

            //削除したか。
            bool IsDeleted = false;

            // 削除時にフリーズ→描画更新が走ると時間がかかるのでイベントをサスペンドする。
            TreeListView TLV = _TagListView.GetTreeListView(TAGLISTVIEW_PAGE_INFO.KIND.TAG);
            // Events stay suspended for the whole loop and are resumed in the finally block, so an
            // exception while deleting cannot leave the view suspended.
            TLV.SuspendEvent();

            try
            {
                // Each selected row is handled on its own. Scope rows and rows whose tag lookup
                // fails are skipped, and IsDeleted records whether at least one DeleteTagInfo call
                // succeeded.
                foreach (TreeListViewItem Item in Collection)
                {
                    TreeListViewItem ParentItem = Item.Parent;

                    //削除対象
                    string ScopeName = string.Empty;

                    //スコープであったかどうか
                    bool IsScope = false;

                    //変数であれば本体のスコープを取得
                    if (_TagFile.IsSuportScopeInfo)
                    {
                        foreach (BaseNameTagData Scope in (ArrayList)_TagFile.ScopeInfos)
                        {
                            if (Item.Text.CompareTo(Scope.Name) == 0 && Item.SubItems.Length == 1)
                            {
                                IsScope = true;
                                break;
                            }

                        }

                        if (IsScope)
                        {
                            continue;
                        }
                    }

                    if (ParentItem != null)
                    {
                        ScopeName = ParentItem.SubItems[0].ToString();
                    }

                    // The scope and tag are looked up the same way as in EditTag.
                    ushort ScopeNo = (ushort)_TagFile.GetScopeIndex(ScopeName);
                    TagInfo Info = _TagFile.GetTagInfo(ScopeNo, Item.SubItems[0].ToString());

                    if (Info != null)
                    {
                        //タグ情報が使用されている場合は、タグ使用有無ダイアログで「はい」が選択されているか。
                        if (Info.GetUsingFlag())
                        {
                            //使用中の変数を削除するか確認
                            if (NeedConfirmDelete(Result))
                            {
                                // Result carries the answer given for the previous in-use tag into
                                // NeedConfirmDelete, so whether this tag gets its own question
                                // depends on that earlier answer.
                                string Message = string.Format(TagDef.GetString("MSG_DELETE_USING_TAG_FILE"), Info.Name);

                                using (TagDataConfirmForm Form = new TagDataConfirmForm(ParentForm.Text, Message, SystemIcons.Exclamation))
                                {
                                    // Events are resumed while the modal dialog is open and
                                    // suspended again after it closes.
                                    TLV.ResumeEvent();
                                    Form.ShowDialog(FindForm());
                                    TLV.SuspendEvent();

                                    // The answer is kept for CanDeleteTag below and for the next
                                    // in-use tag in the selection.
                                    Result = Form.DlgResult;
                                }
                            }

                            //削除確認の結果、削除しないべき場合は次のアイテムへ。
                            if (!CanDeleteTag(Result))
                            {
                                // A declined in-use tag stays in place, and the loop moves on to
                                // the next row.
                                continue;
                            }

                            //タグ使用フラグを立てているタグは、あらかじめ選択解除しておく。
                            _UsingTagInfo.SetTagName(_TagFile.Model,Info, null);
                        }

                        //タグの削除
                        if (DeleteTagInfo(Info))
                        {
                            // A false return from DeleteTagInfo does not stop the loop; the
                            // remaining rows are still tried.
                            IsDeleted = true;
                        }
                    }
                }
            }
            finally
            {
                TLV.ResumeEvent();
            }

            // True when at least one tag was removed, even if others were skipped or declined.
            return IsDeleted;
        }

        /// <summary>
        /// データ型編集ダイアログ作成。
        /// </summary>
        /// <returns></returns>
        protected override EditDataTypeForm NewEditDataTypeForm()
        {
            return new BradeVel.Drivers.BEC_ADS.TagData.Form.BEC_ADS_EditDataTypeForm();
        }
    }
}
