using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BradeVel.Drivers.BEC_ADS.TagData.Controls.VirtualMode {
    public class BEC_ADS_TagListViewControl : BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode.TagListViewControl {

        private System.ComponentModel.IContainer components;
        
        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing) {
           
				if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		  //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent() {
            this.ReplaceTagView();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BEC_ADS_TagListViewControl));
            this._TagListViewTab.SuspendLayout();
            this._TagPage.SuspendLayout();
            this._DataTypePage.SuspendLayout();
            this._ScopePage.SuspendLayout();
            this.SuspendLayout();
            // 
            // _TagPage
            // 
            resources.ApplyResources(this._TagPage, "_TagPage");
            this._TagPage.UseVisualStyleBackColor = true;
            // 
            // _DataTypePage
            // 
            this._DataTypePage.UseVisualStyleBackColor = true;
            // 
            // _ScopePage
            // 
            this._ScopePage.UseVisualStyleBackColor = true;
            // 
            // BEC_ADS_TagListViewControl
            // 
            this.Name = "BEC_ADS_TagListViewControl";
            this._TagListViewTab.ResumeLayout(false);
            this._TagPage.ResumeLayout(false);
            this._DataTypePage.ResumeLayout(false);
            this._ScopePage.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #region "Private Methods"

        private void ReplaceTagView() {
            this._TagPage.Controls.Remove(this._TagView);
            this._TagView.Columns.Remove(this._TagCHeaderInTag);
            this._TagView.Columns.Remove(_DataTypeCHeaderInTag);
            BEC_ADS_TreeListView newTagView = new BEC_ADS_TreeListView();
            newTagView.AccessibleDescription = this._TagView.AccessibleDescription;
            newTagView.AccessibleName = this._TagView.AccessibleName;
            newTagView.Alignment = this._TagView.Alignment;
            newTagView.Anchor = this._TagView.Anchor;
            newTagView.BackgroundImage = this._TagView.BackgroundImage;
            newTagView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this._TagCHeaderInTag, this._DataTypeCHeaderInTag});
            newTagView.Dock = this._TagView.Dock;
            newTagView.Enabled = this._TagView.Enabled;
            newTagView.Font = this._TagView.Font;
            newTagView.FullRowSelect = this._TagView.FullRowSelect;
            newTagView.GridLines = this._TagView.GridLines;
            newTagView.HideSelection = this._TagView.HideSelection;
            newTagView.ImeMode = this._TagView.ImeMode;
            newTagView.LabelWrap = this._TagView.LabelWrap;
            newTagView.Location = this._TagView.Location;
            newTagView.Name = this._TagView.Name;
            newTagView.RightToLeft = this._TagView.RightToLeft;
            newTagView.Size = this._TagView.Size;
            newTagView.TabIndex = this._TagView.TabIndex;
            newTagView.Text = this._TagView.Text;
            newTagView.View = this._TagView.View;
            newTagView.Visible = this._TagView.Visible;
            newTagView.ColumnClick += new ColumnClickEventHandler(this._TagView_ColumnClick);
            newTagView.DoubleClick += new EventHandler(this._TagView_DoubleClick);
            newTagView.SelectedIndexChanged += new EventHandler(this._TagView_SelectedIndexChanged);
            newTagView.VirtualItemsSelectionRangeChanged += new ListViewVirtualItemsSelectionRangeChangedEventHandler(this._TagView_VirtualItemsSelectionRangeChanged);
            this._TagView = newTagView;
            this._TagPage.Controls.Add(this._TagView);
        }
        #endregion

        #region "Constructor"

        public BEC_ADS_TagListViewControl() {
            this.InitializeComponent();		
        }
        #endregion
    }
}
