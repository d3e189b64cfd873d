/*
 * Tag-edit control for BEC_ADS that replaces how the scope list is filled and how it reacts to
 * selection. UpdateScopeList puts an entry built with true first, then one entry per existing
 * scope in name order, and finally applies the default scope text. Picking the entry whose IsNew
 * is set opens an EditScopeForm, and an accepted scope is appended and selected.
 */
using System;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;
using System.Collections;
using BradeVel.Drivers.BEC_ADS.TagData.Form;
using BradeVel.Drivers.BEC_ADS.TagData.TwinCAT;

////////////////////////////// BEC_ADS //////////////////////////////
namespace BradeVel.Drivers.BEC_ADS.TagData.Controls
{
	/// <summary>
	/// BEC_ADSTagControl の概要の説明です。
	/// </summary>
	public class BEC_ADS_EditTagControl : EditTagControl
	{
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override void UpdateScopeList()
		{
			if ( NeedScope() )
			{
				// The list is cleared before BeginUpdate, then refilled inside the update block.
				_ScopeList.Items.Clear();
				_ScopeList.BeginUpdate();
				_ScopeList.Items.Add( new BEC_ADS_ScopeInfoItem( true, null ) );

				// A shallow copy is sorted, so the order of _TagFile.ScopeInfos is left alone; the
				// cast throws InvalidCastException if ScopeInfos is not an ArrayList.
				ArrayList al = ( ArrayList )(( ArrayList )_TagFile.ScopeInfos).Clone();
				NameSort comparer = new NameSort();
				al.Sort( comparer );
				foreach (ScopeInfo scope in al)
				{
					_ScopeList.Items.Add( new BEC_ADS_ScopeInfoItem( false, scope ) );
				}

				SetDefaultScopeInfo();
				ExpandWidthList( _ScopeList );
				_ScopeList.EndUpdate();
			}
		}

		protected override void SetDefaultScopeInfo()
		{
			// In edit mode, a tag whose old scope name is empty shows the global-scope name from
			// the driver resources.
			if( _EditMode && _OldTagInfo != null && _OldTagInfo.ScopeName == string.Empty )
			{
				_ScopeList.Text = BEC_ADS_TAG_Def.GetString( "IMPORT_GLOBAL_SCOPE_NAME" );
			}
			else
			{
				base.SetDefaultScopeInfo();
			}
		}

		/// <summary>
		/// リストボックスが 選択される前後に発生するイベント
		/// </summary>
		protected override void ScopeListSelectedIndexChanged( object sender, System.EventArgs e )
		{
			ScopeInfoItem selectedItem = _ScopeList.SelectedItem as ScopeInfoItem;
			// Only the entry flagged IsNew opens the dialog; other selections need no action here.
			if ( ( selectedItem != null ) && selectedItem.IsNew )
			{
				using ( EditScopeForm dlg = NewEditScopeForm() )
				{
					dlg.Initialize( _TagFile, null, false );
					if ( dlg.ShowDialog( FindForm() ) == DialogResult.OK )
					{
						ScopeInfo newScopeInfo = dlg.GetScopeInfo();
						// The new scope goes to the end of the list, not to its sorted place;
						// setting Text selects it.
						_ScopeList.Items.Add( new BEC_ADS_ScopeInfoItem( false, newScopeInfo ) );
						_ScopeList.Text = newScopeInfo.Name;
					}
					else
					{
						// On Cancel the selection is cleared, so the entry that opens the dialog
						// does not stay selected.
						_ScopeList.SelectedIndex = -1;
					}
				}
			}
		}

		#region Windows フォーム デザイナ生成のコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// _ScopeList
			// 
			this._ScopeList.Sorted = false;
			// 
			// BEC_ADS_EditTagControl
			// 
			this.Name = "BEC_ADS_EditTagControl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		/// <summary>
		/// InitializeComponent turns off Sorted, so the order built by UpdateScopeList is kept.
		/// </summary>
		public BEC_ADS_EditTagControl()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}
	}
}
