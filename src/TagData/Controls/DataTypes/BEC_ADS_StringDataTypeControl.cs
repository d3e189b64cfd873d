/*
 * Edits string data types for BEC_ADS and differs from the base control only in its default
 * length, 80 characters.
 */
using System.ComponentModel;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.DataTypes;

namespace BradeVel.Drivers.BEC_ADS.TagData.Controls.DataTypes
{
    /// <summary>stringデータを編集するためのコントロール</summary>
    /// <remarks>stringデータを編集するためのコントロール</remarks>
    public class BEC_ADS_StringDataTypeControl : StringDataTypeControl
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            (((System.ComponentModel.ISupportInitialize)(this._Length))).BeginInit();
            this.SuspendLayout();
            // 
            // BEC_ADS_StringDataTypeControl
            // 
            this.Name = "BEC_ADS_StringDataTypeControl";
            
            (((System.ComponentModel.ISupportInitialize)(this._Length))).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親コントロール</param>
        public BEC_ADS_StringDataTypeControl(EditDataTypeControl parent) : base(parent)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces rather than extends the base default: base.SetDefaultDataTypeInfo is not
        /// called, so only the length is set here.
        /// </summary>
        protected override void SetDefaultDataTypeInfo()
        {
            // デフォルト文字数は８０文字分にしたいので
            // 基本クラスの初期値から変更する。
            _Length.Value = (decimal)80;
        }
    }
}
