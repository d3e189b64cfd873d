/*
 * Tag import dialog that keeps the additional TPY information given to its constructor and hands
 * it to the import control it creates whenever the base form calls NewTagImportControl. The
 * designer code only applies resources and a name to the form and to the inherited OK/Cancel
 * panel, suspending layout while it does so.
 */
using System.ComponentModel; 
using System.Resources;
using System.Windows.Forms;

using BradeVel.BaseClasses.EditDriver.Interface;
using BradeVel.BaseClasses.EditDriver.Util;
using BradeVel.BaseClasses.EditDriver.Util.Error;
using BradeVel.BaseClasses.EditDriver.TagData ;
using BradeVel.BaseClasses.EditDriver.Project;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.Drivers.BEC_ADS.TagData.Controls;

namespace BradeVel.Drivers.BEC_ADS.TagData.Form
{
    public class BEC_ADS_TagImportForm : TagImportForm
    {
        private IContainer components;
        /// <summary>
        /// Set once in the constructor and read only by NewTagImportControl; the constructor does
        /// not check it for null.
        /// </summary>
        BEC_ADS_SelectTagControl.TPY_AdditionalInfo m_TPYAddInfo;

        /// <summary>
        /// BEC_ADS_TagImportFormの新しいインスタンスを初期化する。
        /// </summary>
        /// <param name="tpyAddInfo">追加情報。</param>
        public BEC_ADS_TagImportForm(BEC_ADS_SelectTagControl.TPY_AdditionalInfo tpyAddInfo)
            : base()
        {
            this.InitializeComponent();

            m_TPYAddInfo = tpyAddInfo;
        }

        /// <summary>
        /// リソースのクリーンアップを行う。
        /// </summary>
        /// <param name="disposing">マネージリソースを解放するならTrue、解放しないならfalse。</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this check keeps Dispose from
            // calling through a null reference.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BEC_ADS_TagImportForm));
            this._pnlOKCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BEC_ADS_TagImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "BEC_ADS_TagImportForm";
            this._pnlOKCancel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region タグインポート用

        /// <summary>
        /// タグインポート用のコントロールを生成する。
        /// </summary>
        /// <returns>タグインポートコントロールのインスタンス。</returns>
        protected override TagImportControl NewTagImportControl()
        {
            // A new control is built on every call, each given the stored additional information.
            return new BEC_ADS_TagImpotControl( m_TPYAddInfo );
        }
        #endregion
    }
}
