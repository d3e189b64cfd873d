/*
 * Tag edit form for BEC_ADS; it hosts a BEC_ADS_EditTagControl and titles itself from driver
 * resources according to whether a tag is being edited or added.
 */
using System.Drawing;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.Drivers.BEC_ADS.TagData.Controls;
using BradeVel.BaseClasses.EditDriver;
using System.Resources;

namespace BradeVel.Drivers.BEC_ADS.TagData.Form
{
	/// <summary>
	/// BEC_ADS_EditTagData の概要の説明です。
	/// </summary>
	public class BEC_ADS_EditTagData : EditTagForm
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

		public BEC_ADS_EditTagData()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}
		
		public override void Initialize( TagFile tagFile, TagInfo tagInfo, BradeVel.BaseClasses.EditDriver.IDriverAPIs DrvAPIs, bool EditMode )
		{
			// Base initialization runs first, then the title is set; EditMode chooses between the
			// edit and add resource strings.
			base.Initialize (tagFile, tagInfo, DrvAPIs, EditMode);
			ResourceManager rm = BEC_ADS_TAG_Def.GetResourceMgr();
			this.Text = EditMode ? rm.GetString("BEC_ADS_EditDataTypeForm_ED_SYMBOL") :
									rm.GetString("BEC_ADS_EditDataTypeForm_ADD_SYMBOL");
		}
		#region Windows フォーム デザイナ生成のコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BEC_ADS_EditTagData));
			this._pnlOKCancel.SuspendLayout();
			this.SuspendLayout();
			// 
			// BEC_ADS_EditTagData
			// 
			this.ClientSize = new System.Drawing.Size(520, 544);
			resources.ApplyResources(this, "$this");
			this.Name = "BEC_ADS_EditTagData";
			this._pnlOKCancel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The base form calls this override to get the BEC_ADS tag control, whose scope-list
		/// handling differs from the base.
		/// </summary>
		protected override EditTagControl NewEditTagControl()
		{
			return new BEC_ADS_EditTagControl();
		}
	}
}
