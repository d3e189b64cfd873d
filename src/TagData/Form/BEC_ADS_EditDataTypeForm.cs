/*
 * Data-type edit form for BEC_ADS; it applies its resources at construction and gives the base
 * form a BEC_ADS_EditDataTypeControl to host.
 */
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.BEC_ADS.TagData.Controls;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.BEC_ADS.TagData.Form
{
	//// <summary>
	//// BEC_ADS_EditDataTypeForm の概要の説明です。
	//// </summary>
	public class BEC_ADS_EditDataTypeForm : EditDataTypeForm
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

		#region Windows フォーム デザイナ生成のコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BEC_ADS_EditDataTypeForm));
			this._pnlOKCancel.SuspendLayout();
			this.SuspendLayout();
			// 
			// BEC_ADS_EditDataTypeForm
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "BEC_ADS_EditDataTypeForm";
			this._pnlOKCancel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		public BEC_ADS_EditDataTypeForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}
	
		/// <summary>
		/// The base form calls this override to get the driver's data-type editor.
		/// </summary>
		protected override EditDataTypeControl NewEditDataTypeControl()
		{
			return new BEC_ADS_EditDataTypeControl();
		}
	}
}
