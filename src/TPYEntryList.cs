/*
 * Shows the symbol variables held in a DriverStorage loaded from an EXTFile, lets the user filter
 * them by data type, delete selected ones, import more through an ImportTPYSymbols dialog, and
 * save them under the name typed in the form. Callers construct the form and then call Initialize,
 * which loads storage for a model and, when asked to import, runs an import and save and reports
 * DLG_INIT_VALID_NO_DLG on success. The grid is bound to a private DataTable that UpdateSymbolGrid
 * rebuilds from storage after each filter change, import or deletion; UpdateFilters refills the
 * combo box first, because the grid reads the selected filter. The network ID and port chosen in
 * the last accepted import are kept for callers.
 */
using System;
using System.Resources;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;

namespace BradeVel.Drivers.BEC_ADS
{
	public class TPYEntryList : System.Windows.Forms.Form
	{
		
		#region Variable Declarations  

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btImport;
		private System.Windows.Forms.Button btAddTag;
		private System.Windows.Forms.OpenFileDialog ImportFileDialog;
		private System.Windows.Forms.ToolTip ttTagInformation;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Button btEdit;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.ComboBox cboFilter;
		private System.Windows.Forms.DataGrid dgSymbolList;
		private System.Data.DataSet dsSymbolNames;
		private System.Data.DataTable dtSymbolTable;

        /// <summary>
        /// Set only when an import dialog returns OK; until then both stay empty and GetTPYNetID
        /// and GetTPYPort return empty strings.
        /// </summary>
        private string m_strTPYNetID;
        private string m_strTPYPort;
		
		/// <summary>
		/// The table style's MappingName and SetDataBinding both use DATATABLE_NAME, and the column
		/// styles use the column names, so each pair must stay equal or the grid will not apply the
		/// styles.
		/// </summary>
		private string DATASET_NAME = "SymbolList";
		private string DATATABLE_NAME = "SymbolTable";
		private string COLUMN_SYM_NAME = "Symbol Name";
		private string COLUMN_DATA_NAME = "Data Type";
		/// <summary>
		/// When false, OK closes the form with Cancel and saves nothing. Initialize assigns it only
		/// after its import branch, so OnOK in that branch runs with the default true.
		/// </summary>
		private bool m_bEnableEdit=true;

		private DriverStorage m_DriverStorage;
		private EXTFile m_EXTFile;
		private ResourceManager m_RM;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.SaveFileDialog SaveFileDialog;
		private System.Windows.Forms.Label lblTagDataName;
		private System.Windows.Forms.Label lblFilter;
		private System.Windows.Forms.Button btView;

		#endregion

		#region Constructor

		/// <summary>
		/// InitializeComponent must run first because it creates the grid and combo box. m_RM must
		/// be set before InitSymbolGrid, which reads the column header texts from it. At this point
		/// no filter item is selected, so UpdateStatus shows FILTER_STATUS with a count of 0.
		/// </summary>
		public TPYEntryList()
		{
			
			InitializeComponent();
            
            // initialize the local variables
            m_strTPYNetID = String.Empty;
            m_strTPYPort = String.Empty;
			m_EXTFile = null;
			m_DriverStorage = new DriverStorage();

			// The resource base name is the namespace plus ".String", here
			// "BradeVel.Drivers.BEC_ADS.String".
			m_RM = new ResourceManager(string.Format("{0}.String", 
				GetType().Namespace), System.Reflection.Assembly.GetExecutingAssembly());

			InitSymbolGrid();
			this.UpdateStatus();
		}

		#endregion


		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TPYEntryList));
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.btImport = new System.Windows.Forms.Button();
			this.btAddTag = new System.Windows.Forms.Button();
			this.btDelete = new System.Windows.Forms.Button();
			this.btEdit = new System.Windows.Forms.Button();
			this.ImportFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.ttTagInformation = new System.Windows.Forms.ToolTip(this.components);
			this.lblTagDataName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblFilter = new System.Windows.Forms.Label();
			this.cboFilter = new System.Windows.Forms.ComboBox();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btView = new System.Windows.Forms.Button();
			this.dgSymbolList = new System.Windows.Forms.DataGrid();
			this.SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.dgSymbolList)).BeginInit();
			this.SuspendLayout();
			// 
			// btOK
			// 
			this.btOK.AccessibleDescription = resources.GetString("btOK.AccessibleDescription");
			this.btOK.AccessibleName = resources.GetString("btOK.AccessibleName");
			this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btOK.Anchor")));
			this.btOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btOK.BackgroundImage")));
			this.btOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btOK.Dock")));
			this.btOK.Enabled = ((bool)(resources.GetObject("btOK.Enabled")));
			this.btOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btOK.FlatStyle")));
			this.btOK.Font = ((System.Drawing.Font)(resources.GetObject("btOK.Font")));
			this.btOK.Image = ((System.Drawing.Image)(resources.GetObject("btOK.Image")));
			this.btOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btOK.ImageAlign")));
			this.btOK.ImageIndex = ((int)(resources.GetObject("btOK.ImageIndex")));
			this.btOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btOK.ImeMode")));
			this.btOK.Location = ((System.Drawing.Point)(resources.GetObject("btOK.Location")));
			this.btOK.Name = "btOK";
			this.btOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btOK.RightToLeft")));
			this.btOK.Size = ((System.Drawing.Size)(resources.GetObject("btOK.Size")));
			this.btOK.TabIndex = ((int)(resources.GetObject("btOK.TabIndex")));
			this.btOK.Text = resources.GetString("btOK.Text");
			this.btOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btOK.TextAlign")));
			this.ttTagInformation.SetToolTip(this.btOK, resources.GetString("btOK.ToolTip"));
			this.btOK.Visible = ((bool)(resources.GetObject("btOK.Visible")));
			this.btOK.Click += new System.EventHandler(this.btOKClick);
			// 
			// btCancel
			// 
			this.btCancel.AccessibleDescription = resources.GetString("btCancel.AccessibleDescription");
			this.btCancel.AccessibleName = resources.GetString("btCancel.AccessibleName");
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btCancel.Anchor")));
			this.btCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btCancel.BackgroundImage")));
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btCancel.Dock")));
			this.btCancel.Enabled = ((bool)(resources.GetObject("btCancel.Enabled")));
			this.btCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btCancel.FlatStyle")));
			this.btCancel.Font = ((System.Drawing.Font)(resources.GetObject("btCancel.Font")));
			this.btCancel.Image = ((System.Drawing.Image)(resources.GetObject("btCancel.Image")));
			this.btCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btCancel.ImageAlign")));
			this.btCancel.ImageIndex = ((int)(resources.GetObject("btCancel.ImageIndex")));
			this.btCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btCancel.ImeMode")));
			this.btCancel.Location = ((System.Drawing.Point)(resources.GetObject("btCancel.Location")));
			this.btCancel.Name = "btCancel";
			this.btCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btCancel.RightToLeft")));
			this.btCancel.Size = ((System.Drawing.Size)(resources.GetObject("btCancel.Size")));
			this.btCancel.TabIndex = ((int)(resources.GetObject("btCancel.TabIndex")));
			this.btCancel.Text = resources.GetString("btCancel.Text");
			this.btCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btCancel.TextAlign")));
			this.ttTagInformation.SetToolTip(this.btCancel, resources.GetString("btCancel.ToolTip"));
			this.btCancel.Visible = ((bool)(resources.GetObject("btCancel.Visible")));
			// 
			// btImport
			// 
			this.btImport.AccessibleDescription = resources.GetString("btImport.AccessibleDescription");
			this.btImport.AccessibleName = resources.GetString("btImport.AccessibleName");
			this.btImport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btImport.Anchor")));
			this.btImport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btImport.BackgroundImage")));
			this.btImport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btImport.Dock")));
			this.btImport.Enabled = ((bool)(resources.GetObject("btImport.Enabled")));
			this.btImport.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btImport.FlatStyle")));
			this.btImport.Font = ((System.Drawing.Font)(resources.GetObject("btImport.Font")));
			this.btImport.Image = ((System.Drawing.Image)(resources.GetObject("btImport.Image")));
			this.btImport.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btImport.ImageAlign")));
			this.btImport.ImageIndex = ((int)(resources.GetObject("btImport.ImageIndex")));
			this.btImport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btImport.ImeMode")));
			this.btImport.Location = ((System.Drawing.Point)(resources.GetObject("btImport.Location")));
			this.btImport.Name = "btImport";
			this.btImport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btImport.RightToLeft")));
			this.btImport.Size = ((System.Drawing.Size)(resources.GetObject("btImport.Size")));
			this.btImport.TabIndex = ((int)(resources.GetObject("btImport.TabIndex")));
			this.btImport.Text = resources.GetString("btImport.Text");
			this.btImport.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btImport.TextAlign")));
			this.ttTagInformation.SetToolTip(this.btImport, resources.GetString("btImport.ToolTip"));
			this.btImport.Visible = ((bool)(resources.GetObject("btImport.Visible")));
			this.btImport.Click += new System.EventHandler(this.btImportClick);
			// 
			// btAddTag
			// 
			this.btAddTag.AccessibleDescription = resources.GetString("btAddTag.AccessibleDescription");
			this.btAddTag.AccessibleName = resources.GetString("btAddTag.AccessibleName");
			this.btAddTag.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btAddTag.Anchor")));
			this.btAddTag.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btAddTag.BackgroundImage")));
			this.btAddTag.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btAddTag.Dock")));
			this.btAddTag.Enabled = ((bool)(resources.GetObject("btAddTag.Enabled")));
			this.btAddTag.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btAddTag.FlatStyle")));
			this.btAddTag.Font = ((System.Drawing.Font)(resources.GetObject("btAddTag.Font")));
			this.btAddTag.Image = ((System.Drawing.Image)(resources.GetObject("btAddTag.Image")));
			this.btAddTag.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btAddTag.ImageAlign")));
			this.btAddTag.ImageIndex = ((int)(resources.GetObject("btAddTag.ImageIndex")));
			this.btAddTag.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btAddTag.ImeMode")));
			this.btAddTag.Location = ((System.Drawing.Point)(resources.GetObject("btAddTag.Location")));
			this.btAddTag.Name = "btAddTag";
			this.btAddTag.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btAddTag.RightToLeft")));
			this.btAddTag.Size = ((System.Drawing.Size)(resources.GetObject("btAddTag.Size")));
			this.btAddTag.TabIndex = ((int)(resources.GetObject("btAddTag.TabIndex")));
			this.btAddTag.Text = resources.GetString("btAddTag.Text");
			this.btAddTag.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btAddTag.TextAlign")));
			this.ttTagInformation.SetToolTip(this.btAddTag, resources.GetString("btAddTag.ToolTip"));
			this.btAddTag.Visible = ((bool)(resources.GetObject("btAddTag.Visible")));
			// 
			// btDelete
			// 
			this.btDelete.AccessibleDescription = resources.GetString("btDelete.AccessibleDescription");
			this.btDelete.AccessibleName = resources.GetString("btDelete.AccessibleName");
			this.btDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btDelete.Anchor")));
			this.btDelete.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btDelete.BackgroundImage")));
			this.btDelete.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btDelete.Dock")));
			this.btDelete.Enabled = ((bool)(resources.GetObject("btDelete.Enabled")));
			this.btDelete.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btDelete.FlatStyle")));
			this.btDelete.Font = ((System.Drawing.Font)(resources.GetObject("btDelete.Font")));
			this.btDelete.Image = ((System.Drawing.Image)(resources.GetObject("btDelete.Image")));
			this.btDelete.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btDelete.ImageAlign")));
			this.btDelete.ImageIndex = ((int)(resources.GetObject("btDelete.ImageIndex")));
			this.btDelete.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btDelete.ImeMode")));
			this.btDelete.Location = ((System.Drawing.Point)(resources.GetObject("btDelete.Location")));
			this.btDelete.Name = "btDelete";
			this.btDelete.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btDelete.RightToLeft")));
			this.btDelete.Size = ((System.Drawing.Size)(resources.GetObject("btDelete.Size")));
			this.btDelete.TabIndex = ((int)(resources.GetObject("btDelete.TabIndex")));
			this.btDelete.Text = resources.GetString("btDelete.Text");
			this.btDelete.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btDelete.TextAlign")));
			this.ttTagInformation.SetToolTip(this.btDelete, resources.GetString("btDelete.ToolTip"));
			this.btDelete.Visible = ((bool)(resources.GetObject("btDelete.Visible")));
			this.btDelete.Click += new System.EventHandler(this.btDeleteClick);
			// 
			// btEdit
			// 
			this.btEdit.AccessibleDescription = resources.GetString("btEdit.AccessibleDescription");
			this.btEdit.AccessibleName = resources.GetString("btEdit.AccessibleName");
			this.btEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btEdit.Anchor")));
			this.btEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btEdit.BackgroundImage")));
			this.btEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btEdit.Dock")));
			this.btEdit.Enabled = ((bool)(resources.GetObject("btEdit.Enabled")));
			this.btEdit.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btEdit.FlatStyle")));
			this.btEdit.Font = ((System.Drawing.Font)(resources.GetObject("btEdit.Font")));
			this.btEdit.Image = ((System.Drawing.Image)(resources.GetObject("btEdit.Image")));
			this.btEdit.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btEdit.ImageAlign")));
			this.btEdit.ImageIndex = ((int)(resources.GetObject("btEdit.ImageIndex")));
			this.btEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btEdit.ImeMode")));
			this.btEdit.Location = ((System.Drawing.Point)(resources.GetObject("btEdit.Location")));
			this.btEdit.Name = "btEdit";
			this.btEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btEdit.RightToLeft")));
			this.btEdit.Size = ((System.Drawing.Size)(resources.GetObject("btEdit.Size")));
			this.btEdit.TabIndex = ((int)(resources.GetObject("btEdit.TabIndex")));
			this.btEdit.Text = resources.GetString("btEdit.Text");
			this.btEdit.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btEdit.TextAlign")));
			this.ttTagInformation.SetToolTip(this.btEdit, resources.GetString("btEdit.ToolTip"));
			this.btEdit.Visible = ((bool)(resources.GetObject("btEdit.Visible")));
			// 
			// ImportFileDialog
			// 
			this.ImportFileDialog.Filter = resources.GetString("ImportFileDialog.Filter");
			this.ImportFileDialog.Title = resources.GetString("ImportFileDialog.Title");
			// 
			// lblTagDataName
			// 
			this.lblTagDataName.AccessibleDescription = resources.GetString("lblTagDataName.AccessibleDescription");
			this.lblTagDataName.AccessibleName = resources.GetString("lblTagDataName.AccessibleName");
			this.lblTagDataName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTagDataName.Anchor")));
			this.lblTagDataName.AutoSize = ((bool)(resources.GetObject("lblTagDataName.AutoSize")));
			this.lblTagDataName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTagDataName.Dock")));
			this.lblTagDataName.Enabled = ((bool)(resources.GetObject("lblTagDataName.Enabled")));
			this.lblTagDataName.Font = ((System.Drawing.Font)(resources.GetObject("lblTagDataName.Font")));
			this.lblTagDataName.Image = ((System.Drawing.Image)(resources.GetObject("lblTagDataName.Image")));
			this.lblTagDataName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTagDataName.ImageAlign")));
			this.lblTagDataName.ImageIndex = ((int)(resources.GetObject("lblTagDataName.ImageIndex")));
			this.lblTagDataName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTagDataName.ImeMode")));
			this.lblTagDataName.Location = ((System.Drawing.Point)(resources.GetObject("lblTagDataName.Location")));
			this.lblTagDataName.Name = "lblTagDataName";
			this.lblTagDataName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTagDataName.RightToLeft")));
			this.lblTagDataName.Size = ((System.Drawing.Size)(resources.GetObject("lblTagDataName.Size")));
			this.lblTagDataName.TabIndex = ((int)(resources.GetObject("lblTagDataName.TabIndex")));
			this.lblTagDataName.Text = resources.GetString("lblTagDataName.Text");
			this.lblTagDataName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTagDataName.TextAlign")));
			this.ttTagInformation.SetToolTip(this.lblTagDataName, resources.GetString("lblTagDataName.ToolTip"));
			this.lblTagDataName.Visible = ((bool)(resources.GetObject("lblTagDataName.Visible")));
			// 
			// txtName
			// 
			this.txtName.AccessibleDescription = resources.GetString("txtName.AccessibleDescription");
			this.txtName.AccessibleName = resources.GetString("txtName.AccessibleName");
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtName.Anchor")));
			this.txtName.AutoSize = ((bool)(resources.GetObject("txtName.AutoSize")));
			this.txtName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtName.BackgroundImage")));
			this.txtName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtName.Dock")));
			this.txtName.Enabled = ((bool)(resources.GetObject("txtName.Enabled")));
			this.txtName.Font = ((System.Drawing.Font)(resources.GetObject("txtName.Font")));
			this.txtName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtName.ImeMode")));
			this.txtName.Location = ((System.Drawing.Point)(resources.GetObject("txtName.Location")));
			this.txtName.MaxLength = ((int)(resources.GetObject("txtName.MaxLength")));
			this.txtName.Multiline = ((bool)(resources.GetObject("txtName.Multiline")));
			this.txtName.Name = "txtName";
			this.txtName.PasswordChar = ((char)(resources.GetObject("txtName.PasswordChar")));
			this.txtName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtName.RightToLeft")));
			this.txtName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtName.ScrollBars")));
			this.txtName.Size = ((System.Drawing.Size)(resources.GetObject("txtName.Size")));
			this.txtName.TabIndex = ((int)(resources.GetObject("txtName.TabIndex")));
			this.txtName.Text = resources.GetString("txtName.Text");
			this.txtName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtName.TextAlign")));
			this.ttTagInformation.SetToolTip(this.txtName, resources.GetString("txtName.ToolTip"));
			this.txtName.Visible = ((bool)(resources.GetObject("txtName.Visible")));
			this.txtName.WordWrap = ((bool)(resources.GetObject("txtName.WordWrap")));
			// 
			// lblFilter
			// 
			this.lblFilter.AccessibleDescription = resources.GetString("lblFilter.AccessibleDescription");
			this.lblFilter.AccessibleName = resources.GetString("lblFilter.AccessibleName");
			this.lblFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblFilter.Anchor")));
			this.lblFilter.AutoSize = ((bool)(resources.GetObject("lblFilter.AutoSize")));
			this.lblFilter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblFilter.Dock")));
			this.lblFilter.Enabled = ((bool)(resources.GetObject("lblFilter.Enabled")));
			this.lblFilter.Font = ((System.Drawing.Font)(resources.GetObject("lblFilter.Font")));
			this.lblFilter.Image = ((System.Drawing.Image)(resources.GetObject("lblFilter.Image")));
			this.lblFilter.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFilter.ImageAlign")));
			this.lblFilter.ImageIndex = ((int)(resources.GetObject("lblFilter.ImageIndex")));
			this.lblFilter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblFilter.ImeMode")));
			this.lblFilter.Location = ((System.Drawing.Point)(resources.GetObject("lblFilter.Location")));
			this.lblFilter.Name = "lblFilter";
			this.lblFilter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblFilter.RightToLeft")));
			this.lblFilter.Size = ((System.Drawing.Size)(resources.GetObject("lblFilter.Size")));
			this.lblFilter.TabIndex = ((int)(resources.GetObject("lblFilter.TabIndex")));
			this.lblFilter.Text = resources.GetString("lblFilter.Text");
			this.lblFilter.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFilter.TextAlign")));
			this.ttTagInformation.SetToolTip(this.lblFilter, resources.GetString("lblFilter.ToolTip"));
			this.lblFilter.Visible = ((bool)(resources.GetObject("lblFilter.Visible")));
			// 
			// cboFilter
			// 
			this.cboFilter.AccessibleDescription = resources.GetString("cboFilter.AccessibleDescription");
			this.cboFilter.AccessibleName = resources.GetString("cboFilter.AccessibleName");
			this.cboFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboFilter.Anchor")));
			this.cboFilter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboFilter.BackgroundImage")));
			this.cboFilter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboFilter.Dock")));
			this.cboFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFilter.Enabled = ((bool)(resources.GetObject("cboFilter.Enabled")));
			this.cboFilter.Font = ((System.Drawing.Font)(resources.GetObject("cboFilter.Font")));
			this.cboFilter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboFilter.ImeMode")));
			this.cboFilter.IntegralHeight = ((bool)(resources.GetObject("cboFilter.IntegralHeight")));
			this.cboFilter.ItemHeight = ((int)(resources.GetObject("cboFilter.ItemHeight")));
			this.cboFilter.Location = ((System.Drawing.Point)(resources.GetObject("cboFilter.Location")));
			this.cboFilter.MaxDropDownItems = ((int)(resources.GetObject("cboFilter.MaxDropDownItems")));
			this.cboFilter.MaxLength = ((int)(resources.GetObject("cboFilter.MaxLength")));
			this.cboFilter.Name = "cboFilter";
			this.cboFilter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboFilter.RightToLeft")));
			this.cboFilter.Size = ((System.Drawing.Size)(resources.GetObject("cboFilter.Size")));
			this.cboFilter.Sorted = true;
			this.cboFilter.TabIndex = ((int)(resources.GetObject("cboFilter.TabIndex")));
			this.cboFilter.Text = resources.GetString("cboFilter.Text");
			this.ttTagInformation.SetToolTip(this.cboFilter, resources.GetString("cboFilter.ToolTip"));
			this.cboFilter.Visible = ((bool)(resources.GetObject("cboFilter.Visible")));
			this.cboFilter.SelectedIndexChanged += new System.EventHandler(this.cboFilter_SelectedIndexChanged);
			// 
			// lblStatus
			// 
			this.lblStatus.AccessibleDescription = resources.GetString("lblStatus.AccessibleDescription");
			this.lblStatus.AccessibleName = resources.GetString("lblStatus.AccessibleName");
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblStatus.Anchor")));
			this.lblStatus.AutoSize = ((bool)(resources.GetObject("lblStatus.AutoSize")));
			this.lblStatus.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblStatus.Dock")));
			this.lblStatus.Enabled = ((bool)(resources.GetObject("lblStatus.Enabled")));
			this.lblStatus.Font = ((System.Drawing.Font)(resources.GetObject("lblStatus.Font")));
			this.lblStatus.Image = ((System.Drawing.Image)(resources.GetObject("lblStatus.Image")));
			this.lblStatus.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStatus.ImageAlign")));
			this.lblStatus.ImageIndex = ((int)(resources.GetObject("lblStatus.ImageIndex")));
			this.lblStatus.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblStatus.ImeMode")));
			this.lblStatus.Location = ((System.Drawing.Point)(resources.GetObject("lblStatus.Location")));
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblStatus.RightToLeft")));
			this.lblStatus.Size = ((System.Drawing.Size)(resources.GetObject("lblStatus.Size")));
			this.lblStatus.TabIndex = ((int)(resources.GetObject("lblStatus.TabIndex")));
			this.lblStatus.Text = resources.GetString("lblStatus.Text");
			this.lblStatus.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStatus.TextAlign")));
			this.ttTagInformation.SetToolTip(this.lblStatus, resources.GetString("lblStatus.ToolTip"));
			this.lblStatus.Visible = ((bool)(resources.GetObject("lblStatus.Visible")));
			// 
			// btView
			// 
			this.btView.AccessibleDescription = resources.GetString("btView.AccessibleDescription");
			this.btView.AccessibleName = resources.GetString("btView.AccessibleName");
			this.btView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btView.Anchor")));
			this.btView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btView.BackgroundImage")));
			this.btView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btView.Dock")));
			this.btView.Enabled = ((bool)(resources.GetObject("btView.Enabled")));
			this.btView.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btView.FlatStyle")));
			this.btView.Font = ((System.Drawing.Font)(resources.GetObject("btView.Font")));
			this.btView.Image = ((System.Drawing.Image)(resources.GetObject("btView.Image")));
			this.btView.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btView.ImageAlign")));
			this.btView.ImageIndex = ((int)(resources.GetObject("btView.ImageIndex")));
			this.btView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btView.ImeMode")));
			this.btView.Location = ((System.Drawing.Point)(resources.GetObject("btView.Location")));
			this.btView.Name = "btView";
			this.btView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btView.RightToLeft")));
			this.btView.Size = ((System.Drawing.Size)(resources.GetObject("btView.Size")));
			this.btView.TabIndex = ((int)(resources.GetObject("btView.TabIndex")));
			this.btView.Text = resources.GetString("btView.Text");
			this.btView.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btView.TextAlign")));
			this.ttTagInformation.SetToolTip(this.btView, resources.GetString("btView.ToolTip"));
			this.btView.Visible = ((bool)(resources.GetObject("btView.Visible")));
			// 
			// dgSymbolList
			// 
			this.dgSymbolList.AccessibleDescription = resources.GetString("dgSymbolList.AccessibleDescription");
			this.dgSymbolList.AccessibleName = resources.GetString("dgSymbolList.AccessibleName");
			this.dgSymbolList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dgSymbolList.Anchor")));
			this.dgSymbolList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dgSymbolList.BackgroundImage")));
			this.dgSymbolList.CaptionFont = ((System.Drawing.Font)(resources.GetObject("dgSymbolList.CaptionFont")));
			this.dgSymbolList.CaptionText = resources.GetString("dgSymbolList.CaptionText");
			this.dgSymbolList.CaptionVisible = false;
			this.dgSymbolList.DataMember = "";
			this.dgSymbolList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dgSymbolList.Dock")));
			this.dgSymbolList.Enabled = ((bool)(resources.GetObject("dgSymbolList.Enabled")));
			this.dgSymbolList.Font = ((System.Drawing.Font)(resources.GetObject("dgSymbolList.Font")));
			this.dgSymbolList.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgSymbolList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dgSymbolList.ImeMode")));
			this.dgSymbolList.Location = ((System.Drawing.Point)(resources.GetObject("dgSymbolList.Location")));
			this.dgSymbolList.Name = "dgSymbolList";
			this.dgSymbolList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dgSymbolList.RightToLeft")));
			this.dgSymbolList.RowHeaderWidth = 10;
			this.dgSymbolList.Size = ((System.Drawing.Size)(resources.GetObject("dgSymbolList.Size")));
			this.dgSymbolList.TabIndex = ((int)(resources.GetObject("dgSymbolList.TabIndex")));
			this.ttTagInformation.SetToolTip(this.dgSymbolList, resources.GetString("dgSymbolList.ToolTip"));
			this.dgSymbolList.Visible = ((bool)(resources.GetObject("dgSymbolList.Visible")));
			// 
			// SaveFileDialog
			// 
			this.SaveFileDialog.DefaultExt = "log";
			this.SaveFileDialog.FileName = "ImportError";
			this.SaveFileDialog.Filter = resources.GetString("SaveFileDialog.Filter");
			this.SaveFileDialog.Title = resources.GetString("SaveFileDialog.Title");
			// 
			// TPYEntryList
			// 
			this.AcceptButton = this.btOK;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.btCancel;
			this.CausesValidation = false;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.Add(this.dgSymbolList);
			this.Controls.Add(this.btView);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.cboFilter);
			this.Controls.Add(this.lblFilter);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblTagDataName);
			this.Controls.Add(this.btEdit);
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.btAddTag);
			this.Controls.Add(this.btImport);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "TPYEntryList";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ttTagInformation.SetToolTip(this, resources.GetString("$this.ToolTip"));
			((System.ComponentModel.ISupportInitialize)(this.dgSymbolList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Initialize

		/// <summary>
		/// Returns DLG_INIT_FAILED if storage fails to load or the import dialog is not accepted.
		/// If the import and OnOK both succeed, it returns DLG_INIT_VALID_NO_DLG. If OnOK fails in
		/// import mode, control falls through, the form is filled, and DLG_INIT_VALID is returned.
		/// </summary>
		public INIT_RET_VALUE Initialize(EXTFile ExtFile, 
			ushort usModel, 
			string strName, 
			bool bImport, bool bEnableEdit)
		{
			m_EXTFile = ExtFile;
            txtName.Text = strName;

			// Storage must be loaded before ImportFile, which reads SymbolCount to decide whether
			// to take the name from the TPY file.
			if(!m_DriverStorage.Load(m_EXTFile, usModel))
				return INIT_RET_VALUE.DLG_INIT_FAILED;

			if(bImport)
			{
				if(!ImportFile(true))
					return INIT_RET_VALUE.DLG_INIT_FAILED;

				if(OnOK(bImport))
					return INIT_RET_VALUE.DLG_INIT_VALID_NO_DLG;

			}

			// Setting SelectedIndex inside UpdateFilters raises cboFilter_SelectedIndexChanged,
			// which also rebuilds the grid whenever an item gets selected.
			UpdateFilters();
			UpdateSymbolGrid();


			// Only Delete, Import and the name box follow this flag. OK stays enabled but takes
			// the Cancel path in btOKClick.
			m_bEnableEdit=bEnableEdit;
			btDelete.Enabled = m_bEnableEdit;
			btImport.Enabled = m_bEnableEdit;
			txtName.Enabled = m_bEnableEdit;
       
			return INIT_RET_VALUE.DLG_INIT_VALID;
		}


		#endregion

		#region Symbol Grid Methods

		/// <summary>
		/// Builds three string and number columns, but only the first two get column styles.
		/// Because the grid uses a table style, Indexer is not shown. UpdateSymbolGrid never sets
		/// it, so every row keeps the default 0.
		/// </summary>
		private void InitSymbolGrid()
		{
			dgSymbolList.ReadOnly=true;
			dgSymbolList.ColumnHeadersVisible = true;
			dsSymbolNames = new System.Data.DataSet(this.DATASET_NAME);
			dtSymbolTable = new System.Data.DataTable(this.DATATABLE_NAME);
			dsSymbolNames.Tables.Add(dtSymbolTable);
			
			// add the symbol name column first
			DataColumn column= dtSymbolTable.Columns.Add();
			column.ColumnName = this.COLUMN_SYM_NAME;
			column.DefaultValue=String.Empty;
			column.DataType=System.Type.GetType("System.String");

			// add the data type column name next
			column=dtSymbolTable.Columns.Add();
			column.ColumnName = this.COLUMN_DATA_NAME;
			column.DefaultValue=String.Empty;
			column.DataType=System.Type.GetType("System.String");


			column=dtSymbolTable.Columns.Add();
			column.ColumnName="Indexer";
			column.DefaultValue=0;
			column.DataType=System.Type.GetType("System.UInt32");

			// setup the grid style
			DataGridTableStyle tableStyle = new DataGridTableStyle();
			tableStyle.MappingName = DATATABLE_NAME;
			tableStyle.RowHeadersVisible=true;
			tableStyle.RowHeaderWidth=20;
			tableStyle.ColumnHeadersVisible=true;
			tableStyle.RowHeaderWidth=10;

			// symbol name column style
			DataGridTextBoxColumn columnStyle = new DataGridTextBoxColumn();
			columnStyle.MappingName = this.COLUMN_SYM_NAME;		
			columnStyle.HeaderText = m_RM.GetString("TPY_SYMNAME_COL");
			columnStyle.Width = 200;
			columnStyle.TextBox.BackColor = Color.White;
			columnStyle.TextBox.Enabled = true;
			tableStyle.GridColumnStyles.Add(columnStyle);
			
			// data type column style
			columnStyle = new DataGridTextBoxColumn();
			columnStyle.MappingName = this.COLUMN_DATA_NAME;
			columnStyle.HeaderText =m_RM.GetString("TPY_DATATYPE_COL");
			columnStyle.Width =90;
			columnStyle.TextBox.Enabled = false;
			tableStyle.GridColumnStyles.Add(columnStyle);

			dgSymbolList.TableStyles.Clear();
			dgSymbolList.TableStyles.Add(tableStyle);

			dgSymbolList.SetDataBinding(dsSymbolNames, this.DATATABLE_NAME);
		}
	

		private void btDeleteClick(object sender, System.EventArgs e)
		{
			DeleteTag();
		}
		
		/// <summary>
		/// Copies the column names into an untyped table, then walks every row of the bound view.
		/// For each selected row it moves the grid's current row there and imports the row read
		/// through CurrencyManager.Current. As a result, the grid's current row is left on the last
		/// selected row. Any exception ends the scan and returns the rows copied so far, possibly
		/// none.
		/// </summary>
		public DataTable GetSelectedRowsDataSet()
		{
			DataTable dtRows = new DataTable();
			try
			{
	
				
				// cache some pertinent variables
				CurrencyManager _cm = (CurrencyManager)this.dgSymbolList.BindingContext[this.dgSymbolList.DataSource,this.dgSymbolList.DataMember];
				DataView _dv = (DataView)_cm.List;

				// construct a copy of the dataset columns
				foreach(DataColumn _dcol in _dv.Table.Columns)
				{
					dtRows.Columns.Add(_dcol.ColumnName);
				}

				// now look for the selected rows.
				for(int i=0;i<_dv.Count;i++)
				{
					if(this.dgSymbolList.IsSelected(i))
					{
						// select this row in the grid
						dgSymbolList.CurrentRowIndex=i;
						
						// at this point, the user has selected a valid row
						// get the selected row reference
						DataRowView _drv = (DataRowView)_cm.Current;

						// perform a deep copy on the row updating the target row.
						dtRows.ImportRow(_drv.Row);
					}
				}
			}
			catch(Exception){}

			return dtRows;
		}


		#endregion

		#region Symbol Management
		
		/// <summary>
		/// Delete the selected rows of the table.
		/// </summary>
		private void DeleteTag()
		{
			
			DataTable  dtRows = this.GetSelectedRowsDataSet();
			// With no selected rows, the user is never asked and nothing changes.
			if(dtRows.Rows.Count<1) 
				return;


            if (MessageBox.Show(m_RM.GetString("MSG_DELETE_SYMBOL"),m_RM.GetString("TITLE_DELETE_SYMBOL"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;

		

			// now delete the items one at a time
			for(int i = dtRows.Rows.Count-1;i>=0;i--) 
			{
				
				
				try
				{
					// Column 0 holds the symbol name, which storage uses to find the variable.
					// Each failed delete is swallowed so the remaining names are still tried.
					m_DriverStorage.DeleteSymbolVariable(dtRows.Rows[i][0].ToString(),true);
					
				}
				catch(Exception){}

			}

			// Storage has changed, so the data type list and the grid are rebuilt from it.
			UpdateFilters();
			UpdateSymbolGrid();
		}

		#endregion

		#region Event handling

		private void btOKClick(object sender, System.EventArgs e)
		{
			if(!m_bEnableEdit)
			{
				DialogResult=DialogResult.Cancel;
				Close();
				return;
			}


			if(!OnOK(false))
				return;	

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Takes the model's current name, or the EXTFile's next name if none is stored. The in-use
		/// check runs only for a changed name, so keeping "Line1" when it is already the model's
		/// name passes. An invalid name is reset to the model name. In import mode the method then
		/// carries on, saving under that reset name instead of failing. The final result is the
		/// result of Save.
		/// </summary>
		private bool OnOK(bool bImport)
		{
			string strModelName = m_EXTFile.GetModelName(m_DriverStorage.Model);

			if(strModelName == null || strModelName.Length == 0)
				m_EXTFile.GetNextName(out strModelName);

			if(this.txtName.Text != strModelName && m_EXTFile.IsNameInUse(this.txtName.Text))
			{
				MessageBox.Show(string.Format(m_RM.GetString("MSG_FILE_NAME_EXISTS"),
					txtName.Text), m_RM.GetString("TITLE_SYMBOL_IMPORT"), 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtName.Text = strModelName;
				txtName.Select();
				return false;
			}

			if(!m_EXTFile.IsNameValid(this.txtName.Text, bImport))
			{
				txtName.Text = strModelName;
				txtName.Select();

				if(!bImport)
					return false;
			}

			m_DriverStorage.Name = this.txtName.Text;
			m_EXTFile.SetModelName(m_DriverStorage.Model, m_DriverStorage.Name);

			if(!m_DriverStorage.Save(m_EXTFile))
				return false;

			return true;
		}

		private void btImportClick(object sender, System.EventArgs e)
		{
			
			// CheckSymbolCount can block the import before any dialog opens.
			if(!m_DriverStorage.CheckSymbolCount())
				return;

			ImportFile(false);
		}

		private bool ImportFile(bool bImport)
		{
			// Captured before the dialog because an accepted import adds symbols. Only an import
			// into empty storage proposes the TPY file's base name.
			bool bClearEXT = (m_DriverStorage.SymbolCount == 0);

			using ImportTPYSymbols ImportTPY = new ImportTPYSymbols();

            ImportTPY.Initialize(m_DriverStorage);

			if(ImportTPY.ShowDialog(this.Parent) == DialogResult.OK)
			{

                m_strTPYNetID = ImportTPY.GetTPYNetID();
                m_strTPYPort = ImportTPY.GetTPYPort();

				if(bClearEXT)
                    UpdateEXTTPYName(ImportTPY.GetTPYFileName());

				UpdateFilters();
                UpdateSymbolGrid();
				return true;
			}

			return false;			
		}

        /// <summary>
        /// The name box is replaced only by a name the EXTFile accepts in import mode and that is
        /// not already in use. Otherwise it keeps its text.
        /// </summary>
        public void UpdateEXTTPYName(string strFile)
        {
            try
            {
                // For "C:\\proj\\Line1.tpy" or "/proj/Line1.tpy", nStart points past the last
                // separator and nDelta is the length up to the dot, so the result is "Line1". A path
                // without a dot in its file part gives a negative length, and the exception leaves
                // the name unchanged.
                int nStart = strFile.LastIndexOfAny(new char[] { '\\', '/' }) + 1;
                int nDelta = strFile.LastIndexOf(".") - nStart;

                string strName = strFile.Substring(nStart, nDelta);

                if (m_EXTFile.IsNameValid(strName, true) && !m_EXTFile.IsNameInUse(strName))
                    txtName.Text = strName;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The style at index 0 is taken before the grid is unbound and put back afterwards, then
        /// the table is bound again. A filter of -1 lists every symbol. Any other value keeps only
        /// symbols whose DataType equals it; for example, filter 2 keeps only DataType 2. Null
        /// entries from storage are skipped.
        /// </summary>
        private void UpdateSymbolGrid()
		{
			this.SuspendLayout();

			DataGridTableStyle tableStyle = dgSymbolList.TableStyles[0];

			dgSymbolList.DataSource=null;
			if(dtSymbolTable.Rows.Count > 0)
				dtSymbolTable.Rows.Clear();
	
			DataRow dr;
			
			int nFilter = getCurrentFilter();
	
			for(int i=0; i<m_DriverStorage.SymbolCount; i++)
			{
				CSymbolVariable sVariable = m_DriverStorage.GetSymbolVariable(i);

				if(sVariable != null)
				{

					if(nFilter != -1)
					{
						if(sVariable.DataType != (uint)nFilter)
							continue;
					}

					dr=dtSymbolTable.NewRow();
					dr[0] = sVariable.Name;				
					dr[1] = m_DriverStorage.DataTypeNameFromIndex((int)sVariable.DataType);
					dtSymbolTable.Rows.Add(dr);

				}
			}
	
			// Called after filling, so the count shown is the number of filtered rows.
			this.UpdateStatus();

			dgSymbolList.TableStyles.Clear();
			dgSymbolList.TableStyles.Add(tableStyle);
			dgSymbolList.SetDataBinding(dsSymbolNames, this.DATATABLE_NAME);

			this.ResumeLayout();
		}

		/// <summary>
		/// The " ALL" item, whose Index is -1, gets ALL_SYMBOL_STATUS with the row count. A type
		/// item, or no selection, gets FILTER_STATUS with the count and the combo text. The label
		/// is cleared first, so an exception while formatting leaves it empty.
		/// </summary>
		private void UpdateStatus()
		{
			try
			{
				lblStatus.Text = string.Empty;
				
				ListBoxItem lbi = (ListBoxItem)cboFilter.SelectedItem;
				if (lbi != null && lbi.Index == -1)
				{
					lblStatus.Text = string.Format(m_RM.GetString("ALL_SYMBOL_STATUS"),
						dtSymbolTable.Rows.Count);
				}
				else
				{
					lblStatus.Text = string.Format(m_RM.GetString("FILTER_STATUS"), 
						dtSymbolTable.Rows.Count, cboFilter.Text);
				}

			}
			catch{}
		}

		/// <summary>
		/// The combo is Sorted, so Add returns each item's sorted position. " ALL" is added and
		/// selected only when there are two or more types. With exactly one type, nAllIndex is that
		/// item's position, so it is selected. With none, the selection is -1 and the combo is
		/// disabled.
		/// </summary>
		private void UpdateFilters()
		{
			int nAllIndex = -1;
			cboFilter.Items.Clear();

			for(int i=0; i<m_DriverStorage.DataTypeCount; i++)
			{
				nAllIndex = cboFilter.Items.Add(new ListBoxItem(
					m_DriverStorage.DataTypeNameFromIndex(i), i));
			}

			if(m_DriverStorage.DataTypeCount > 1)
				nAllIndex = cboFilter.Items.Add(new ListBoxItem(" ALL", -1));

			cboFilter.SelectedIndex = nAllIndex;
            cboFilter.Enabled = (m_DriverStorage.DataTypeCount > 0);
		}

		/// <summary>
		/// Returns the data type index of the selected item, or -1 for " ALL" or no selection.
		/// </summary>
		private int getCurrentFilter()
		{
			if (cboFilter.SelectedIndex != -1)
			{
				ListBoxItem lbi = (ListBoxItem)cboFilter.SelectedItem;
				if(lbi != null)
					return lbi.Index;
			}

			return -1;
		}
		#endregion

		#region Events

		/// <summary>
		/// Changes to no selection, such as those caused by clearing the items, do not rebuild the
		/// grid.
		/// </summary>
		private void cboFilter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(cboFilter.SelectedIndex != -1)
				UpdateSymbolGrid();
		}

		#endregion

        public string GetTPYNetID()
        {
            return m_strTPYNetID;
        }

        public string GetTPYPort()
        {
            return m_strTPYPort;
        }
	}
}
