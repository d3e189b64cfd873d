/*
 * Runs a dialog that loads a symbol project XML file into lists of data types and symbols, shows
 * the symbols in two checkbox trees, and on OK copies the chosen symbols and the data types they
 * need into a DriverStorage. A file picked with btImport_Click goes through ImportFile and
 * ImportTPYSymbolsFromFile, which clear every list, seed the predefined types, and then read
 * routing info, data types and symbols in that order. The user moves symbols from the available
 * tree into m_SelectedSymbolList. OK then runs OnOK, which resolves each symbol's type depth-first
 * through UpdateSubSymbolTypes so member and element types reach storage before their parents.
 * Initialize must be called before OK. Problems collect in m_arErrorInfo and can be saved as a
 * log.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Xml;

namespace BradeVel.Drivers.BEC_ADS
{
	/// <summary>
	/// Summary description for ImportTPYSymbols.
	/// </summary>
	public class ImportTPYSymbols : System.Windows.Forms.Form
	{
		#region Constants

		/// <summary>
		/// Absolute XPath paths, used with SelectSingleNode on the whole document.
		/// </summary>
		internal const string SECTION_ROUTINGINFO = "/PlcProjectInfo/RoutingInfo/AdsInfo";
		internal const string SECTION_SYMBOLS = "/PlcProjectInfo/Symbols";
		internal const string SECTION_DATATYPES = "/PlcProjectInfo/DataTypes";

		/// <summary>
		/// Child element names inside one data type element; SubItem and StaticItem elements are
		/// both read as members by UpdateSubItems.
		/// </summary>
		internal const string SECTION_SUBITEM = "SubItem";
		internal const string SECTION_STATICITEM = "StaticItem";
		internal const string SECTION_ARRAYINFO = "ArrayInfo";
		internal const string SECTION_ENUMINFO = "EnumInfo";
		internal const string SECTION_SUBRANGEINFO = "SubRangeInfo";

		/// <summary>
		/// Element names compared with == against XmlNode.Name, so they match case-sensitively;
		/// they are used in data types, members, symbols and array dimensions.
		/// </summary>
		internal const string SECTION_NAME = "Name";
		internal const string SECTION_BITSIZE = "BitSize";
		internal const string SECTION_TYPE = "Type";
		internal const string SECTION_IGROUP = "IGroup";
		internal const string SECTION_IOFFSET = "IOffset";
		internal const string SECTION_BITOFFS = "BitOffs";
		internal const string SECITON_ARRAY_LBOUND = "LBound";
		internal const string SECTION_ARRAY_ELEMENTS = "Elements";
		/// <summary>
		/// Only the presence of this attribute on a Type element counts; its value is never read.
		/// </summary>
		internal const string SECTION_TYPE_ATTR_POINTER = "Pointer";

		/// <summary>
		/// An array type name that contains "ARRAY " this many times or more skips alias resolution
		/// of its base type; "ARRAY [0..1] OF ARRAY [0..2] OF INT" counts 2 and is skipped.
		/// </summary>
		private const uint NESTARRAY_MIN_VAL = 2;
		/// <summary>
		/// A data type with more ArrayInfo elements than this is rejected, which also keeps the
		/// dimension index within the three slots Dim0Info to Dim2Info.
		/// </summary>
		public const int MAX_ARRAY_DIM = 3;

		#endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Tree node images are picked by index: 0 for predefined or unknown types, 1 for arrays, 2
		/// for structures.
		/// </summary>
		private System.Windows.Forms.ImageList imageList1;

		#region Member variables

		/// <summary>
		/// Every valid symbol parsed from the file, keyed by name through UpperCompare; the first
		/// symbol with a given key wins.
		/// </summary>
		private System.Collections.SortedList m_AvailableSymbolList;
		/// <summary>
		/// The symbols chosen for import; it holds the same CSymbolVariable objects as the
		/// available list, not copies made here.
		/// </summary>
		private System.Collections.SortedList m_SelectedSymbolList;
		/// <summary>
		/// Every known data type keyed by name; it uses CompareClass rather than UpperCompare, and
		/// all lookups go through getDataTypeFromList.
		/// </summary>
		private System.Collections.SortedList m_DataTypeList;
		/// <summary>
		/// Names of rejected data types mapped to a short reason text.
		/// </summary>
		private System.Collections.SortedList m_ErrorDataTypeList;
		/// <summary>
		/// Alias type name mapped to the type name it was declared with; GetAliasedType follows
		/// these entries to a base type.
		/// </summary>
		private System.Collections.SortedList m_DataTypeListAlias;
		/// <summary>
		/// Subrange types whose base type was unknown when they were read; UpdateDataTypes retries
		/// them once all types are read.
		/// </summary>
		private System.Collections.ArrayList  m_DataTypeNeedToUpdateList;

		/// <summary>
		/// Target of the import, set by Initialize; OnOK, AddSymbolVariables and LogFailedData use
		/// it without a null check.
		/// </summary>
		private DriverStorage m_DriverStorage;

		/// <summary>
		/// Data type or category name mapped to a boxed bool show flag; CanDataTypeShown reads it
		/// and lnkOption_LinkClicked replaces it as a whole.
		/// </summary>
		private System.Collections.SortedList m_DataTypesFilterList;

		/// <summary>
		/// CErrorInfo entries from both import and OK; ImportFile clears it, OnOK does not.
		/// </summary>
		private System.Collections.ArrayList m_arErrorInfo;
		/// <summary>
		/// The remembered answer to the overwrite prompt; ImportFile resets it to NONE, and once it
		/// holds an answer other than NONE, YES or NO, later conflicts are not prompted.
		/// </summary>
		private eBEC_ADS_UserOptions eReplaceOption;

		/// <summary>
		/// NetId and port text from the routing section; they are set only when that section is
		/// read without error.
		/// </summary>
		private string						  m_strTPYNetID;
		private string						  m_strTPYPort;
		private string						  m_strTPYFile;

		/// <summary>
		/// Looks up dialog texts in the resource named "&lt;namespace&gt;.String" of the running
		/// assembly.
		/// </summary>
		private System.Resources.ResourceManager m_RM;
		#endregion
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.SaveFileDialog SaveFileDialog;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button btSelAll;
		private System.Windows.Forms.Button btnSelOne;
		private System.Windows.Forms.Button btUnSelOne;
		private System.Windows.Forms.Button btnUnSelAll;
		private System.Windows.Forms.GroupBox grAvailable;
		private System.Windows.Forms.TreeView treeViewAvailable;
		private System.Windows.Forms.GroupBox grSelected;
		private System.Windows.Forms.LinkLabel lnkAvailSelAll;
		private System.Windows.Forms.LinkLabel lnkAvailUnSelAll;
		private System.Windows.Forms.LinkLabel lnkSelectedSelAll;
		private System.Windows.Forms.LinkLabel lnkSelectedUnSelAll;
		private System.Windows.Forms.OpenFileDialog ImportFileDialog;
		private System.Windows.Forms.GroupBox grSelection;
		private System.Windows.Forms.GroupBox grSymbolFile;
		private System.Windows.Forms.Button btImport;
		private System.Windows.Forms.TextBox txtSymFile;
		private System.Windows.Forms.LinkLabel lnkOption;
		private System.Windows.Forms.TreeView treeViewSelected;

		/// <summary>
		/// Fore colours that mark checked and unchecked tree nodes.
		/// </summary>
		private System.Drawing.Color tvNodeSelected = System.Drawing.Color.Red;
		private System.Drawing.Color tvNodeUnSelected = System.Drawing.Color.Black;
		

		#region Constructor

		/// <summary>
		/// Only the data type list uses CompareClass; every name-keyed list of symbols, errors,
		/// aliases and filters uses UpperCompare.
		/// </summary>
		public ImportTPYSymbols()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_AvailableSymbolList = new System.Collections.SortedList(new UpperCompare());
			m_SelectedSymbolList = new System.Collections.SortedList(new UpperCompare());
			m_DataTypeList = new System.Collections.SortedList(new CompareClass());
			m_ErrorDataTypeList = new System.Collections.SortedList(new UpperCompare());
			m_DataTypeListAlias = new System.Collections.SortedList(new UpperCompare());
			m_DataTypeNeedToUpdateList = new System.Collections.ArrayList();
			m_DataTypesFilterList = new System.Collections.SortedList(new UpperCompare());

			// The filter list has to exist before it is filled, so this call follows its
			// construction.
			InitDataTypesFilterList();
			m_strTPYFile = string.Empty;
			m_strTPYNetID = string.Empty;
			m_strTPYPort = string.Empty;
			m_DriverStorage = null;

			m_arErrorInfo = new ArrayList();
			eReplaceOption = eBEC_ADS_UserOptions.eUSER_OPTION_NONE;

			// The base name is derived from this class's namespace, so moving the class to another
			// namespace changes which resource is loaded.
			m_RM = new System.Resources.ResourceManager(String.Format("{0}.String",this.GetType().Namespace),
				System.Reflection.Assembly.GetExecutingAssembly());

		}

		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			// Standard designer dispose pattern; managed components are released only when
			// disposing is true.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImportTPYSymbols));
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.lblStatus = new System.Windows.Forms.Label();
			this.SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.grSelection = new System.Windows.Forms.GroupBox();
			this.btnUnSelAll = new System.Windows.Forms.Button();
			this.btUnSelOne = new System.Windows.Forms.Button();
			this.btnSelOne = new System.Windows.Forms.Button();
			this.btSelAll = new System.Windows.Forms.Button();
			this.grAvailable = new System.Windows.Forms.GroupBox();
			this.lnkAvailUnSelAll = new System.Windows.Forms.LinkLabel();
			this.lnkAvailSelAll = new System.Windows.Forms.LinkLabel();
			this.treeViewAvailable = new System.Windows.Forms.TreeView();
			this.grSelected = new System.Windows.Forms.GroupBox();
			this.lnkSelectedUnSelAll = new System.Windows.Forms.LinkLabel();
			this.lnkSelectedSelAll = new System.Windows.Forms.LinkLabel();
			this.treeViewSelected = new System.Windows.Forms.TreeView();
			this.ImportFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.grSymbolFile = new System.Windows.Forms.GroupBox();
			this.txtSymFile = new System.Windows.Forms.TextBox();
			this.btImport = new System.Windows.Forms.Button();
			this.lnkOption = new System.Windows.Forms.LinkLabel();
			this.grSelection.SuspendLayout();
			this.grAvailable.SuspendLayout();
			this.grSelected.SuspendLayout();
			this.grSymbolFile.SuspendLayout();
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
			this.btCancel.Visible = ((bool)(resources.GetObject("btCancel.Visible")));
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
			this.lblStatus.Visible = ((bool)(resources.GetObject("lblStatus.Visible")));
			// 
			// SaveFileDialog
			// 
			this.SaveFileDialog.DefaultExt = "log";
			this.SaveFileDialog.FileName = "ImportError";
			this.SaveFileDialog.Filter = resources.GetString("SaveFileDialog.Filter");
			this.SaveFileDialog.Title = resources.GetString("SaveFileDialog.Title");
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList1.ImageSize")));
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// progressBar1
			// 
			this.progressBar1.AccessibleDescription = resources.GetString("progressBar1.AccessibleDescription");
			this.progressBar1.AccessibleName = resources.GetString("progressBar1.AccessibleName");
			this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("progressBar1.Anchor")));
			this.progressBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("progressBar1.BackgroundImage")));
			this.progressBar1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("progressBar1.Dock")));
			this.progressBar1.Enabled = ((bool)(resources.GetObject("progressBar1.Enabled")));
			this.progressBar1.Font = ((System.Drawing.Font)(resources.GetObject("progressBar1.Font")));
			this.progressBar1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("progressBar1.ImeMode")));
			this.progressBar1.Location = ((System.Drawing.Point)(resources.GetObject("progressBar1.Location")));
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("progressBar1.RightToLeft")));
			this.progressBar1.Size = ((System.Drawing.Size)(resources.GetObject("progressBar1.Size")));
			this.progressBar1.TabIndex = ((int)(resources.GetObject("progressBar1.TabIndex")));
			this.progressBar1.Text = resources.GetString("progressBar1.Text");
			this.progressBar1.Visible = ((bool)(resources.GetObject("progressBar1.Visible")));
			// 
			// grSelection
			// 
			this.grSelection.AccessibleDescription = resources.GetString("grSelection.AccessibleDescription");
			this.grSelection.AccessibleName = resources.GetString("grSelection.AccessibleName");
			this.grSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grSelection.Anchor")));
			this.grSelection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grSelection.BackgroundImage")));
			this.grSelection.Controls.Add(this.btnUnSelAll);
			this.grSelection.Controls.Add(this.btUnSelOne);
			this.grSelection.Controls.Add(this.btnSelOne);
			this.grSelection.Controls.Add(this.btSelAll);
			this.grSelection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grSelection.Dock")));
			this.grSelection.Enabled = ((bool)(resources.GetObject("grSelection.Enabled")));
			this.grSelection.Font = ((System.Drawing.Font)(resources.GetObject("grSelection.Font")));
			this.grSelection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grSelection.ImeMode")));
			this.grSelection.Location = ((System.Drawing.Point)(resources.GetObject("grSelection.Location")));
			this.grSelection.Name = "grSelection";
			this.grSelection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grSelection.RightToLeft")));
			this.grSelection.Size = ((System.Drawing.Size)(resources.GetObject("grSelection.Size")));
			this.grSelection.TabIndex = ((int)(resources.GetObject("grSelection.TabIndex")));
			this.grSelection.TabStop = false;
			this.grSelection.Text = resources.GetString("grSelection.Text");
			this.grSelection.Visible = ((bool)(resources.GetObject("grSelection.Visible")));
			// 
			// btnUnSelAll
			// 
			this.btnUnSelAll.AccessibleDescription = resources.GetString("btnUnSelAll.AccessibleDescription");
			this.btnUnSelAll.AccessibleName = resources.GetString("btnUnSelAll.AccessibleName");
			this.btnUnSelAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnUnSelAll.Anchor")));
			this.btnUnSelAll.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUnSelAll.BackgroundImage")));
			this.btnUnSelAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnUnSelAll.Dock")));
			this.btnUnSelAll.Enabled = ((bool)(resources.GetObject("btnUnSelAll.Enabled")));
			this.btnUnSelAll.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnUnSelAll.FlatStyle")));
			this.btnUnSelAll.Font = ((System.Drawing.Font)(resources.GetObject("btnUnSelAll.Font")));
			this.btnUnSelAll.Image = ((System.Drawing.Image)(resources.GetObject("btnUnSelAll.Image")));
			this.btnUnSelAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnUnSelAll.ImageAlign")));
			this.btnUnSelAll.ImageIndex = ((int)(resources.GetObject("btnUnSelAll.ImageIndex")));
			this.btnUnSelAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnUnSelAll.ImeMode")));
			this.btnUnSelAll.Location = ((System.Drawing.Point)(resources.GetObject("btnUnSelAll.Location")));
			this.btnUnSelAll.Name = "btnUnSelAll";
			this.btnUnSelAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnUnSelAll.RightToLeft")));
			this.btnUnSelAll.Size = ((System.Drawing.Size)(resources.GetObject("btnUnSelAll.Size")));
			this.btnUnSelAll.TabIndex = ((int)(resources.GetObject("btnUnSelAll.TabIndex")));
			this.btnUnSelAll.Text = resources.GetString("btnUnSelAll.Text");
			this.btnUnSelAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnUnSelAll.TextAlign")));
			this.btnUnSelAll.Visible = ((bool)(resources.GetObject("btnUnSelAll.Visible")));
			this.btnUnSelAll.Click += new System.EventHandler(this.btnUnSelAll_Click);
			// 
			// btUnSelOne
			// 
			this.btUnSelOne.AccessibleDescription = resources.GetString("btUnSelOne.AccessibleDescription");
			this.btUnSelOne.AccessibleName = resources.GetString("btUnSelOne.AccessibleName");
			this.btUnSelOne.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btUnSelOne.Anchor")));
			this.btUnSelOne.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btUnSelOne.BackgroundImage")));
			this.btUnSelOne.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btUnSelOne.Dock")));
			this.btUnSelOne.Enabled = ((bool)(resources.GetObject("btUnSelOne.Enabled")));
			this.btUnSelOne.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btUnSelOne.FlatStyle")));
			this.btUnSelOne.Font = ((System.Drawing.Font)(resources.GetObject("btUnSelOne.Font")));
			this.btUnSelOne.Image = ((System.Drawing.Image)(resources.GetObject("btUnSelOne.Image")));
			this.btUnSelOne.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btUnSelOne.ImageAlign")));
			this.btUnSelOne.ImageIndex = ((int)(resources.GetObject("btUnSelOne.ImageIndex")));
			this.btUnSelOne.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btUnSelOne.ImeMode")));
			this.btUnSelOne.Location = ((System.Drawing.Point)(resources.GetObject("btUnSelOne.Location")));
			this.btUnSelOne.Name = "btUnSelOne";
			this.btUnSelOne.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btUnSelOne.RightToLeft")));
			this.btUnSelOne.Size = ((System.Drawing.Size)(resources.GetObject("btUnSelOne.Size")));
			this.btUnSelOne.TabIndex = ((int)(resources.GetObject("btUnSelOne.TabIndex")));
			this.btUnSelOne.Text = resources.GetString("btUnSelOne.Text");
			this.btUnSelOne.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btUnSelOne.TextAlign")));
			this.btUnSelOne.Visible = ((bool)(resources.GetObject("btUnSelOne.Visible")));
			this.btUnSelOne.Click += new System.EventHandler(this.btUnSelOne_Click);
			// 
			// btnSelOne
			// 
			this.btnSelOne.AccessibleDescription = resources.GetString("btnSelOne.AccessibleDescription");
			this.btnSelOne.AccessibleName = resources.GetString("btnSelOne.AccessibleName");
			this.btnSelOne.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnSelOne.Anchor")));
			this.btnSelOne.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSelOne.BackgroundImage")));
			this.btnSelOne.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnSelOne.Dock")));
			this.btnSelOne.Enabled = ((bool)(resources.GetObject("btnSelOne.Enabled")));
			this.btnSelOne.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnSelOne.FlatStyle")));
			this.btnSelOne.Font = ((System.Drawing.Font)(resources.GetObject("btnSelOne.Font")));
			this.btnSelOne.Image = ((System.Drawing.Image)(resources.GetObject("btnSelOne.Image")));
			this.btnSelOne.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnSelOne.ImageAlign")));
			this.btnSelOne.ImageIndex = ((int)(resources.GetObject("btnSelOne.ImageIndex")));
			this.btnSelOne.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnSelOne.ImeMode")));
			this.btnSelOne.Location = ((System.Drawing.Point)(resources.GetObject("btnSelOne.Location")));
			this.btnSelOne.Name = "btnSelOne";
			this.btnSelOne.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnSelOne.RightToLeft")));
			this.btnSelOne.Size = ((System.Drawing.Size)(resources.GetObject("btnSelOne.Size")));
			this.btnSelOne.TabIndex = ((int)(resources.GetObject("btnSelOne.TabIndex")));
			this.btnSelOne.Text = resources.GetString("btnSelOne.Text");
			this.btnSelOne.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnSelOne.TextAlign")));
			this.btnSelOne.Visible = ((bool)(resources.GetObject("btnSelOne.Visible")));
			this.btnSelOne.Click += new System.EventHandler(this.btnSelOne_Click);
			// 
			// btSelAll
			// 
			this.btSelAll.AccessibleDescription = resources.GetString("btSelAll.AccessibleDescription");
			this.btSelAll.AccessibleName = resources.GetString("btSelAll.AccessibleName");
			this.btSelAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btSelAll.Anchor")));
			this.btSelAll.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btSelAll.BackgroundImage")));
			this.btSelAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btSelAll.Dock")));
			this.btSelAll.Enabled = ((bool)(resources.GetObject("btSelAll.Enabled")));
			this.btSelAll.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btSelAll.FlatStyle")));
			this.btSelAll.Font = ((System.Drawing.Font)(resources.GetObject("btSelAll.Font")));
			this.btSelAll.Image = ((System.Drawing.Image)(resources.GetObject("btSelAll.Image")));
			this.btSelAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSelAll.ImageAlign")));
			this.btSelAll.ImageIndex = ((int)(resources.GetObject("btSelAll.ImageIndex")));
			this.btSelAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btSelAll.ImeMode")));
			this.btSelAll.Location = ((System.Drawing.Point)(resources.GetObject("btSelAll.Location")));
			this.btSelAll.Name = "btSelAll";
			this.btSelAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btSelAll.RightToLeft")));
			this.btSelAll.Size = ((System.Drawing.Size)(resources.GetObject("btSelAll.Size")));
			this.btSelAll.TabIndex = ((int)(resources.GetObject("btSelAll.TabIndex")));
			this.btSelAll.Text = resources.GetString("btSelAll.Text");
			this.btSelAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSelAll.TextAlign")));
			this.btSelAll.Visible = ((bool)(resources.GetObject("btSelAll.Visible")));
			this.btSelAll.Click += new System.EventHandler(this.btSelAll_Click);
			// 
			// grAvailable
			// 
			this.grAvailable.AccessibleDescription = resources.GetString("grAvailable.AccessibleDescription");
			this.grAvailable.AccessibleName = resources.GetString("grAvailable.AccessibleName");
			this.grAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grAvailable.Anchor")));
			this.grAvailable.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grAvailable.BackgroundImage")));
			this.grAvailable.Controls.Add(this.lnkAvailUnSelAll);
			this.grAvailable.Controls.Add(this.lnkAvailSelAll);
			this.grAvailable.Controls.Add(this.treeViewAvailable);
			this.grAvailable.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grAvailable.Dock")));
			this.grAvailable.Enabled = ((bool)(resources.GetObject("grAvailable.Enabled")));
			this.grAvailable.Font = ((System.Drawing.Font)(resources.GetObject("grAvailable.Font")));
			this.grAvailable.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grAvailable.ImeMode")));
			this.grAvailable.Location = ((System.Drawing.Point)(resources.GetObject("grAvailable.Location")));
			this.grAvailable.Name = "grAvailable";
			this.grAvailable.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grAvailable.RightToLeft")));
			this.grAvailable.Size = ((System.Drawing.Size)(resources.GetObject("grAvailable.Size")));
			this.grAvailable.TabIndex = ((int)(resources.GetObject("grAvailable.TabIndex")));
			this.grAvailable.TabStop = false;
			this.grAvailable.Text = resources.GetString("grAvailable.Text");
			this.grAvailable.Visible = ((bool)(resources.GetObject("grAvailable.Visible")));
			// 
			// lnkAvailUnSelAll
			// 
			this.lnkAvailUnSelAll.AccessibleDescription = resources.GetString("lnkAvailUnSelAll.AccessibleDescription");
			this.lnkAvailUnSelAll.AccessibleName = resources.GetString("lnkAvailUnSelAll.AccessibleName");
			this.lnkAvailUnSelAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lnkAvailUnSelAll.Anchor")));
			this.lnkAvailUnSelAll.AutoSize = ((bool)(resources.GetObject("lnkAvailUnSelAll.AutoSize")));
			this.lnkAvailUnSelAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lnkAvailUnSelAll.Dock")));
			this.lnkAvailUnSelAll.Enabled = ((bool)(resources.GetObject("lnkAvailUnSelAll.Enabled")));
			this.lnkAvailUnSelAll.Font = ((System.Drawing.Font)(resources.GetObject("lnkAvailUnSelAll.Font")));
			this.lnkAvailUnSelAll.Image = ((System.Drawing.Image)(resources.GetObject("lnkAvailUnSelAll.Image")));
			this.lnkAvailUnSelAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lnkAvailUnSelAll.ImageAlign")));
			this.lnkAvailUnSelAll.ImageIndex = ((int)(resources.GetObject("lnkAvailUnSelAll.ImageIndex")));
			this.lnkAvailUnSelAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lnkAvailUnSelAll.ImeMode")));
			this.lnkAvailUnSelAll.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("lnkAvailUnSelAll.LinkArea")));
			this.lnkAvailUnSelAll.Location = ((System.Drawing.Point)(resources.GetObject("lnkAvailUnSelAll.Location")));
			this.lnkAvailUnSelAll.Name = "lnkAvailUnSelAll";
			this.lnkAvailUnSelAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lnkAvailUnSelAll.RightToLeft")));
			this.lnkAvailUnSelAll.Size = ((System.Drawing.Size)(resources.GetObject("lnkAvailUnSelAll.Size")));
			this.lnkAvailUnSelAll.TabIndex = ((int)(resources.GetObject("lnkAvailUnSelAll.TabIndex")));
			this.lnkAvailUnSelAll.TabStop = true;
			this.lnkAvailUnSelAll.Text = resources.GetString("lnkAvailUnSelAll.Text");
			this.lnkAvailUnSelAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lnkAvailUnSelAll.TextAlign")));
			this.lnkAvailUnSelAll.Visible = ((bool)(resources.GetObject("lnkAvailUnSelAll.Visible")));
			this.lnkAvailUnSelAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAvailUnSelAll_LinkClicked);
			// 
			// lnkAvailSelAll
			// 
			this.lnkAvailSelAll.AccessibleDescription = resources.GetString("lnkAvailSelAll.AccessibleDescription");
			this.lnkAvailSelAll.AccessibleName = resources.GetString("lnkAvailSelAll.AccessibleName");
			this.lnkAvailSelAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lnkAvailSelAll.Anchor")));
			this.lnkAvailSelAll.AutoSize = ((bool)(resources.GetObject("lnkAvailSelAll.AutoSize")));
			this.lnkAvailSelAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lnkAvailSelAll.Dock")));
			this.lnkAvailSelAll.Enabled = ((bool)(resources.GetObject("lnkAvailSelAll.Enabled")));
			this.lnkAvailSelAll.Font = ((System.Drawing.Font)(resources.GetObject("lnkAvailSelAll.Font")));
			this.lnkAvailSelAll.Image = ((System.Drawing.Image)(resources.GetObject("lnkAvailSelAll.Image")));
			this.lnkAvailSelAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lnkAvailSelAll.ImageAlign")));
			this.lnkAvailSelAll.ImageIndex = ((int)(resources.GetObject("lnkAvailSelAll.ImageIndex")));
			this.lnkAvailSelAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lnkAvailSelAll.ImeMode")));
			this.lnkAvailSelAll.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("lnkAvailSelAll.LinkArea")));
			this.lnkAvailSelAll.Location = ((System.Drawing.Point)(resources.GetObject("lnkAvailSelAll.Location")));
			this.lnkAvailSelAll.Name = "lnkAvailSelAll";
			this.lnkAvailSelAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lnkAvailSelAll.RightToLeft")));
			this.lnkAvailSelAll.Size = ((System.Drawing.Size)(resources.GetObject("lnkAvailSelAll.Size")));
			this.lnkAvailSelAll.TabIndex = ((int)(resources.GetObject("lnkAvailSelAll.TabIndex")));
			this.lnkAvailSelAll.TabStop = true;
			this.lnkAvailSelAll.Text = resources.GetString("lnkAvailSelAll.Text");
			this.lnkAvailSelAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lnkAvailSelAll.TextAlign")));
			this.lnkAvailSelAll.Visible = ((bool)(resources.GetObject("lnkAvailSelAll.Visible")));
			this.lnkAvailSelAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAvailSelAll_LinkClicked);
			// 
			// treeViewAvailable
			// 
			this.treeViewAvailable.AccessibleDescription = resources.GetString("treeViewAvailable.AccessibleDescription");
			this.treeViewAvailable.AccessibleName = resources.GetString("treeViewAvailable.AccessibleName");
			this.treeViewAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("treeViewAvailable.Anchor")));
			this.treeViewAvailable.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("treeViewAvailable.BackgroundImage")));
			this.treeViewAvailable.CheckBoxes = true;
			this.treeViewAvailable.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("treeViewAvailable.Dock")));
			this.treeViewAvailable.Enabled = ((bool)(resources.GetObject("treeViewAvailable.Enabled")));
			this.treeViewAvailable.Font = ((System.Drawing.Font)(resources.GetObject("treeViewAvailable.Font")));
			this.treeViewAvailable.FullRowSelect = true;
			this.treeViewAvailable.ImageIndex = ((int)(resources.GetObject("treeViewAvailable.ImageIndex")));
			this.treeViewAvailable.ImageList = this.imageList1;
			this.treeViewAvailable.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("treeViewAvailable.ImeMode")));
			this.treeViewAvailable.Indent = ((int)(resources.GetObject("treeViewAvailable.Indent")));
			this.treeViewAvailable.ItemHeight = ((int)(resources.GetObject("treeViewAvailable.ItemHeight")));
			this.treeViewAvailable.Location = ((System.Drawing.Point)(resources.GetObject("treeViewAvailable.Location")));
			this.treeViewAvailable.Name = "treeViewAvailable";
			this.treeViewAvailable.PathSeparator = ".";
			this.treeViewAvailable.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("treeViewAvailable.RightToLeft")));
			this.treeViewAvailable.SelectedImageIndex = ((int)(resources.GetObject("treeViewAvailable.SelectedImageIndex")));
			this.treeViewAvailable.Size = ((System.Drawing.Size)(resources.GetObject("treeViewAvailable.Size")));
			this.treeViewAvailable.TabIndex = ((int)(resources.GetObject("treeViewAvailable.TabIndex")));
			this.treeViewAvailable.Text = resources.GetString("treeViewAvailable.Text");
			this.treeViewAvailable.Visible = ((bool)(resources.GetObject("treeViewAvailable.Visible")));
			this.treeViewAvailable.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewAvailable_AfterCheck);
			this.treeViewAvailable.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewAvailable_BeforeExpand);
			// 
			// grSelected
			// 
			this.grSelected.AccessibleDescription = resources.GetString("grSelected.AccessibleDescription");
			this.grSelected.AccessibleName = resources.GetString("grSelected.AccessibleName");
			this.grSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grSelected.Anchor")));
			this.grSelected.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grSelected.BackgroundImage")));
			this.grSelected.Controls.Add(this.lnkSelectedUnSelAll);
			this.grSelected.Controls.Add(this.lnkSelectedSelAll);
			this.grSelected.Controls.Add(this.treeViewSelected);
			this.grSelected.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grSelected.Dock")));
			this.grSelected.Enabled = ((bool)(resources.GetObject("grSelected.Enabled")));
			this.grSelected.Font = ((System.Drawing.Font)(resources.GetObject("grSelected.Font")));
			this.grSelected.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grSelected.ImeMode")));
			this.grSelected.Location = ((System.Drawing.Point)(resources.GetObject("grSelected.Location")));
			this.grSelected.Name = "grSelected";
			this.grSelected.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grSelected.RightToLeft")));
			this.grSelected.Size = ((System.Drawing.Size)(resources.GetObject("grSelected.Size")));
			this.grSelected.TabIndex = ((int)(resources.GetObject("grSelected.TabIndex")));
			this.grSelected.TabStop = false;
			this.grSelected.Text = resources.GetString("grSelected.Text");
			this.grSelected.Visible = ((bool)(resources.GetObject("grSelected.Visible")));
			// 
			// lnkSelectedUnSelAll
			// 
			this.lnkSelectedUnSelAll.AccessibleDescription = resources.GetString("lnkSelectedUnSelAll.AccessibleDescription");
			this.lnkSelectedUnSelAll.AccessibleName = resources.GetString("lnkSelectedUnSelAll.AccessibleName");
			this.lnkSelectedUnSelAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lnkSelectedUnSelAll.Anchor")));
			this.lnkSelectedUnSelAll.AutoSize = ((bool)(resources.GetObject("lnkSelectedUnSelAll.AutoSize")));
			this.lnkSelectedUnSelAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lnkSelectedUnSelAll.Dock")));
			this.lnkSelectedUnSelAll.Enabled = ((bool)(resources.GetObject("lnkSelectedUnSelAll.Enabled")));
			this.lnkSelectedUnSelAll.Font = ((System.Drawing.Font)(resources.GetObject("lnkSelectedUnSelAll.Font")));
			this.lnkSelectedUnSelAll.Image = ((System.Drawing.Image)(resources.GetObject("lnkSelectedUnSelAll.Image")));
			this.lnkSelectedUnSelAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lnkSelectedUnSelAll.ImageAlign")));
			this.lnkSelectedUnSelAll.ImageIndex = ((int)(resources.GetObject("lnkSelectedUnSelAll.ImageIndex")));
			this.lnkSelectedUnSelAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lnkSelectedUnSelAll.ImeMode")));
			this.lnkSelectedUnSelAll.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("lnkSelectedUnSelAll.LinkArea")));
			this.lnkSelectedUnSelAll.Location = ((System.Drawing.Point)(resources.GetObject("lnkSelectedUnSelAll.Location")));
			this.lnkSelectedUnSelAll.Name = "lnkSelectedUnSelAll";
			this.lnkSelectedUnSelAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lnkSelectedUnSelAll.RightToLeft")));
			this.lnkSelectedUnSelAll.Size = ((System.Drawing.Size)(resources.GetObject("lnkSelectedUnSelAll.Size")));
			this.lnkSelectedUnSelAll.TabIndex = ((int)(resources.GetObject("lnkSelectedUnSelAll.TabIndex")));
			this.lnkSelectedUnSelAll.TabStop = true;
			this.lnkSelectedUnSelAll.Text = resources.GetString("lnkSelectedUnSelAll.Text");
			this.lnkSelectedUnSelAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lnkSelectedUnSelAll.TextAlign")));
			this.lnkSelectedUnSelAll.Visible = ((bool)(resources.GetObject("lnkSelectedUnSelAll.Visible")));
			this.lnkSelectedUnSelAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectedUnSelAll_LinkClicked);
			// 
			// lnkSelectedSelAll
			// 
			this.lnkSelectedSelAll.AccessibleDescription = resources.GetString("lnkSelectedSelAll.AccessibleDescription");
			this.lnkSelectedSelAll.AccessibleName = resources.GetString("lnkSelectedSelAll.AccessibleName");
			this.lnkSelectedSelAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lnkSelectedSelAll.Anchor")));
			this.lnkSelectedSelAll.AutoSize = ((bool)(resources.GetObject("lnkSelectedSelAll.AutoSize")));
			this.lnkSelectedSelAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lnkSelectedSelAll.Dock")));
			this.lnkSelectedSelAll.Enabled = ((bool)(resources.GetObject("lnkSelectedSelAll.Enabled")));
			this.lnkSelectedSelAll.Font = ((System.Drawing.Font)(resources.GetObject("lnkSelectedSelAll.Font")));
			this.lnkSelectedSelAll.Image = ((System.Drawing.Image)(resources.GetObject("lnkSelectedSelAll.Image")));
			this.lnkSelectedSelAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lnkSelectedSelAll.ImageAlign")));
			this.lnkSelectedSelAll.ImageIndex = ((int)(resources.GetObject("lnkSelectedSelAll.ImageIndex")));
			this.lnkSelectedSelAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lnkSelectedSelAll.ImeMode")));
			this.lnkSelectedSelAll.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("lnkSelectedSelAll.LinkArea")));
			this.lnkSelectedSelAll.Location = ((System.Drawing.Point)(resources.GetObject("lnkSelectedSelAll.Location")));
			this.lnkSelectedSelAll.Name = "lnkSelectedSelAll";
			this.lnkSelectedSelAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lnkSelectedSelAll.RightToLeft")));
			this.lnkSelectedSelAll.Size = ((System.Drawing.Size)(resources.GetObject("lnkSelectedSelAll.Size")));
			this.lnkSelectedSelAll.TabIndex = ((int)(resources.GetObject("lnkSelectedSelAll.TabIndex")));
			this.lnkSelectedSelAll.TabStop = true;
			this.lnkSelectedSelAll.Text = resources.GetString("lnkSelectedSelAll.Text");
			this.lnkSelectedSelAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lnkSelectedSelAll.TextAlign")));
			this.lnkSelectedSelAll.Visible = ((bool)(resources.GetObject("lnkSelectedSelAll.Visible")));
			this.lnkSelectedSelAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectedSelAll_LinkClicked);
			// 
			// treeViewSelected
			// 
			this.treeViewSelected.AccessibleDescription = resources.GetString("treeViewSelected.AccessibleDescription");
			this.treeViewSelected.AccessibleName = resources.GetString("treeViewSelected.AccessibleName");
			this.treeViewSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("treeViewSelected.Anchor")));
			this.treeViewSelected.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("treeViewSelected.BackgroundImage")));
			this.treeViewSelected.CheckBoxes = true;
			this.treeViewSelected.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("treeViewSelected.Dock")));
			this.treeViewSelected.Enabled = ((bool)(resources.GetObject("treeViewSelected.Enabled")));
			this.treeViewSelected.Font = ((System.Drawing.Font)(resources.GetObject("treeViewSelected.Font")));
			this.treeViewSelected.FullRowSelect = true;
			this.treeViewSelected.ImageIndex = ((int)(resources.GetObject("treeViewSelected.ImageIndex")));
			this.treeViewSelected.ImageList = this.imageList1;
			this.treeViewSelected.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("treeViewSelected.ImeMode")));
			this.treeViewSelected.Indent = ((int)(resources.GetObject("treeViewSelected.Indent")));
			this.treeViewSelected.ItemHeight = ((int)(resources.GetObject("treeViewSelected.ItemHeight")));
			this.treeViewSelected.Location = ((System.Drawing.Point)(resources.GetObject("treeViewSelected.Location")));
			this.treeViewSelected.Name = "treeViewSelected";
			this.treeViewSelected.PathSeparator = ".";
			this.treeViewSelected.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("treeViewSelected.RightToLeft")));
			this.treeViewSelected.SelectedImageIndex = ((int)(resources.GetObject("treeViewSelected.SelectedImageIndex")));
			this.treeViewSelected.Size = ((System.Drawing.Size)(resources.GetObject("treeViewSelected.Size")));
			this.treeViewSelected.TabIndex = ((int)(resources.GetObject("treeViewSelected.TabIndex")));
			this.treeViewSelected.Text = resources.GetString("treeViewSelected.Text");
			this.treeViewSelected.Visible = ((bool)(resources.GetObject("treeViewSelected.Visible")));
			this.treeViewSelected.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewSelected_AfterCheck);
			this.treeViewSelected.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewSelected_BeforeExpand);
			// 
			// ImportFileDialog
			// 
			this.ImportFileDialog.Filter = resources.GetString("ImportFileDialog.Filter");
			this.ImportFileDialog.Title = resources.GetString("ImportFileDialog.Title");
			// 
			// grSymbolFile
			// 
			this.grSymbolFile.AccessibleDescription = resources.GetString("grSymbolFile.AccessibleDescription");
			this.grSymbolFile.AccessibleName = resources.GetString("grSymbolFile.AccessibleName");
			this.grSymbolFile.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grSymbolFile.Anchor")));
			this.grSymbolFile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grSymbolFile.BackgroundImage")));
			this.grSymbolFile.Controls.Add(this.txtSymFile);
			this.grSymbolFile.Controls.Add(this.btImport);
			this.grSymbolFile.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grSymbolFile.Dock")));
			this.grSymbolFile.Enabled = ((bool)(resources.GetObject("grSymbolFile.Enabled")));
			this.grSymbolFile.Font = ((System.Drawing.Font)(resources.GetObject("grSymbolFile.Font")));
			this.grSymbolFile.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grSymbolFile.ImeMode")));
			this.grSymbolFile.Location = ((System.Drawing.Point)(resources.GetObject("grSymbolFile.Location")));
			this.grSymbolFile.Name = "grSymbolFile";
			this.grSymbolFile.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grSymbolFile.RightToLeft")));
			this.grSymbolFile.Size = ((System.Drawing.Size)(resources.GetObject("grSymbolFile.Size")));
			this.grSymbolFile.TabIndex = ((int)(resources.GetObject("grSymbolFile.TabIndex")));
			this.grSymbolFile.TabStop = false;
			this.grSymbolFile.Text = resources.GetString("grSymbolFile.Text");
			this.grSymbolFile.Visible = ((bool)(resources.GetObject("grSymbolFile.Visible")));
			// 
			// txtSymFile
			// 
			this.txtSymFile.AccessibleDescription = resources.GetString("txtSymFile.AccessibleDescription");
			this.txtSymFile.AccessibleName = resources.GetString("txtSymFile.AccessibleName");
			this.txtSymFile.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtSymFile.Anchor")));
			this.txtSymFile.AutoSize = ((bool)(resources.GetObject("txtSymFile.AutoSize")));
			this.txtSymFile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtSymFile.BackgroundImage")));
			this.txtSymFile.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtSymFile.Dock")));
			this.txtSymFile.Enabled = ((bool)(resources.GetObject("txtSymFile.Enabled")));
			this.txtSymFile.Font = ((System.Drawing.Font)(resources.GetObject("txtSymFile.Font")));
			this.txtSymFile.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtSymFile.ImeMode")));
			this.txtSymFile.Location = ((System.Drawing.Point)(resources.GetObject("txtSymFile.Location")));
			this.txtSymFile.MaxLength = ((int)(resources.GetObject("txtSymFile.MaxLength")));
			this.txtSymFile.Multiline = ((bool)(resources.GetObject("txtSymFile.Multiline")));
			this.txtSymFile.Name = "txtSymFile";
			this.txtSymFile.PasswordChar = ((char)(resources.GetObject("txtSymFile.PasswordChar")));
			this.txtSymFile.ReadOnly = true;
			this.txtSymFile.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtSymFile.RightToLeft")));
			this.txtSymFile.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtSymFile.ScrollBars")));
			this.txtSymFile.Size = ((System.Drawing.Size)(resources.GetObject("txtSymFile.Size")));
			this.txtSymFile.TabIndex = ((int)(resources.GetObject("txtSymFile.TabIndex")));
			this.txtSymFile.TabStop = false;
			this.txtSymFile.Text = resources.GetString("txtSymFile.Text");
			this.txtSymFile.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtSymFile.TextAlign")));
			this.txtSymFile.Visible = ((bool)(resources.GetObject("txtSymFile.Visible")));
			this.txtSymFile.WordWrap = ((bool)(resources.GetObject("txtSymFile.WordWrap")));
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
			this.btImport.Visible = ((bool)(resources.GetObject("btImport.Visible")));
			this.btImport.Click += new System.EventHandler(this.btImport_Click);
			// 
			// lnkOption
			// 
			this.lnkOption.AccessibleDescription = resources.GetString("lnkOption.AccessibleDescription");
			this.lnkOption.AccessibleName = resources.GetString("lnkOption.AccessibleName");
			this.lnkOption.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lnkOption.Anchor")));
			this.lnkOption.AutoSize = ((bool)(resources.GetObject("lnkOption.AutoSize")));
			this.lnkOption.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lnkOption.Dock")));
			this.lnkOption.Enabled = ((bool)(resources.GetObject("lnkOption.Enabled")));
			this.lnkOption.Font = ((System.Drawing.Font)(resources.GetObject("lnkOption.Font")));
			this.lnkOption.Image = ((System.Drawing.Image)(resources.GetObject("lnkOption.Image")));
			this.lnkOption.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lnkOption.ImageAlign")));
			this.lnkOption.ImageIndex = ((int)(resources.GetObject("lnkOption.ImageIndex")));
			this.lnkOption.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lnkOption.ImeMode")));
			this.lnkOption.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("lnkOption.LinkArea")));
			this.lnkOption.Location = ((System.Drawing.Point)(resources.GetObject("lnkOption.Location")));
			this.lnkOption.Name = "lnkOption";
			this.lnkOption.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lnkOption.RightToLeft")));
			this.lnkOption.Size = ((System.Drawing.Size)(resources.GetObject("lnkOption.Size")));
			this.lnkOption.TabIndex = ((int)(resources.GetObject("lnkOption.TabIndex")));
			this.lnkOption.TabStop = true;
			this.lnkOption.Text = resources.GetString("lnkOption.Text");
			this.lnkOption.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lnkOption.TextAlign")));
			this.lnkOption.Visible = ((bool)(resources.GetObject("lnkOption.Visible")));
			this.lnkOption.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkOption_LinkClicked);
			// 
			// ImportTPYSymbols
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
			this.Controls.Add(this.lnkOption);
			this.Controls.Add(this.grSymbolFile);
			this.Controls.Add(this.grSelected);
			this.Controls.Add(this.grAvailable);
			this.Controls.Add(this.grSelection);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "ImportTPYSymbols";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.grSelection.ResumeLayout(false);
			this.grAvailable.ResumeLayout(false);
			this.grSelected.ResumeLayout(false);
			this.grSymbolFile.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Initialize

		/// <summary>
		/// Must run before the user presses OK, since OnOK uses the storage at once.
		/// </summary>
		public void Initialize(DriverStorage driverStorage)
		{
			m_DriverStorage = driverStorage;
		}

		#endregion

		#region PublicMethods

		/// <summary>
		/// Returns the path last picked in the file dialog, even when that import failed.
		/// </summary>
		public string GetTPYFileName()
		{
			return m_strTPYFile;
		}

		/// <summary>
		/// Empty until a routing section has been read; a file without that section leaves the
		/// value from an earlier import.
		/// </summary>
		public string GetTPYNetID()
		{
			return m_strTPYNetID;
		}

		public string GetTPYPort()
		{
			return m_strTPYPort;
		}
		#endregion

		#region OnOK, AddSymbolVariables
		/// <summary>
		/// Returns false only when the storage refuses the symbol count, and then nothing is added
		/// and the dialog stays open. RemoveUnUsedDataTypes runs after all additions, since
		/// replacing symbols can leave stored types with no user.
		/// </summary>
		private bool OnOK(bool bImport)
		{
			if (!m_DriverStorage.CheckSymbolCount(m_SelectedSymbolList.Count))
				return false;
			AddSymbolVariables();

			m_DriverStorage.RemoveUnUsedDataTypes();
			LogFailedData(m_arErrorInfo);
			return true;
		}

		/// <summary>
		/// Walks the selected symbols in sorted key order; for each one it settles a name clash
		/// with storage, resolves the data type and adds the symbol, logging every skip or failure.
		/// </summary>
		private void AddSymbolVariables()
		{
			SetProgressMax(m_SelectedSymbolList.Count);

			for(int i = 0; i < m_SelectedSymbolList.Count; i++)
			{
				CSymbolVariable symVar = (CSymbolVariable)m_SelectedSymbolList.GetByIndex(i);
				int nIndex = m_DriverStorage.GetSymbolIndex(symVar.Name);
				if(nIndex != -1)
				{
					// The prompt appears only while the remembered answer is NONE, YES or NO; any
					// other answer, such as NOTOALL, is reused without asking.
					switch(eReplaceOption)
					{
						case eBEC_ADS_UserOptions.eUSER_OPTION_NONE:
						case eBEC_ADS_UserOptions.eUSER_OPTION_YES:
						case eBEC_ADS_UserOptions.eUSER_OPTION_NO:
							string strMessage = string.Format(m_RM.GetString("CONF_MSG_SYM_OVERWRITE"),
								symVar.Name);
							eReplaceOption = BEC_ADS_MessageBox.Show(strMessage,
								m_RM.GetString("ERR_MSG_SYM_FILE_TITLE"), MessageBoxIcon.Question);
							break;
					}
					// NO or NOTOALL keeps the stored symbol and logs an info entry. The continue
					// also skips UpdateProgress, so the bar can stop short of its maximum.
					if(eReplaceOption == eBEC_ADS_UserOptions.eUSER_OPTION_NOTOALL ||
						eReplaceOption == eBEC_ADS_UserOptions.eUSER_OPTION_NO)
					{
						CErrorInfo infoErr = new CErrorInfo();
						infoErr.ErrorMsg = "[Info:] Existing Symbols not modified";
						infoErr.ErrSymbolName = symVar.Name;
						infoErr.ErrDataType = symVar.m_DataTypeName;
						m_arErrorInfo.Add(infoErr);
						continue;
					}
					else
					{
						// Any other answer replaces the symbol: the stored one is deleted first,
						// so the later AddSymbolVariable call meets no clash.
						CErrorInfo infoErr = new CErrorInfo();
						infoErr.ErrorMsg = "[Warning:] Existing Symbol has been replaced";
						infoErr.ErrSymbolName = symVar.Name;
						m_arErrorInfo.Add(infoErr);

						m_DriverStorage.DeleteSymbolVariable(symVar.Name,true);
					}
				}

				// The symbol is stored only once its type has a storage index; otherwise it is
				// logged as an error.
				if(DataTypeUpdate(ref symVar))
				{
					m_DriverStorage.AddSymbolVariable(symVar);
				}
				else
				{
					CErrorInfo infoErr = new CErrorInfo();
					infoErr.ErrorMsg = "[Error:] Symbol does not have proper DataType";
					infoErr.ErrSymbolName = symVar.Name;
					infoErr.ErrDataType = symVar.m_DataTypeName;
					m_arErrorInfo.Add(infoErr);
				}

				UpdateProgress();
			}

			ShowProgress(false);
		}

		/// <summary>
		/// Returns null for a null or empty name and for a name missing from the list, since the
		/// SortedList indexer yields null for absent keys. Any "POINTER TO X" without its own entry
		/// falls back to the generic pointer entry. Comparer exceptions are swallowed and also give
		/// null.
		/// </summary>
		private CDataType getDataTypeFromList(string  DataTypeName) 
		{
			if( DataTypeName == null || string.Empty == DataTypeName)
				return null;

			CDataType cDataType = null;
			try
			{
				cDataType = (CDataType)m_DataTypeList[DataTypeName];
				if(cDataType == null && DataTypeName.StartsWith("POINTER TO "))
				{
					cDataType = (CDataType)m_DataTypeList[BEC_ADSDef.DATA_TYPE_NAMES[(int)BEC_ADS_DATATYPES.DT_POINTER]];
				}
			}
			catch(System.Exception )
			{}
			return cDataType;
		}

		/// <summary>
		/// Resolves the symbol's type from the imported list and pushes it into storage, then
		/// writes its storage index into symVar.DataType. A "STRING(" type missing from the list
		/// gets a temporary type that takes the symbol's bit size and is not added to
		/// m_DataTypeList. Returns false if the type is unknown or still has no storage index.
		/// </summary>
		private bool DataTypeUpdate(ref CSymbolVariable symVar)
		{
			bool bRetVal = false;
			try
			{
				CDataType cDataType = getDataTypeFromList(symVar.m_DataTypeName);
				if(cDataType == null)
				{
					if(symVar.m_DataTypeName.StartsWith("STRING("))
					{
						cDataType = new CDataType();
						cDataType.Name = symVar.m_DataTypeName;
						cDataType.ElementType =	(int)BEC_ADS_DATATYPES.DT_STRING;
						cDataType.BitSize = symVar.BitSize;
					}
					else
					{
						return bRetVal;
					}
				}
				// This must run before the index lookup below, because it is what adds the type to
				// storage.
				UpdateSubSymbolTypes(cDataType);

				int nIndex = m_DriverStorage.DataTypeIndex(cDataType.Name);
				if(nIndex != -1)
				{
					symVar.DataType = (uint)nIndex;
					bRetVal = true;
				}
			}
			catch(System.Exception e)
			{
				bRetVal = false;

				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] While updating DataType : " + e.Message;
				infoErr.ErrSymbolName = symVar.Name;
				m_arErrorInfo.Add(infoErr);
			}

			return bRetVal;
		}

		/// <summary>
		/// Adds a type to storage, or replaces a stored type of the same name that differs,
		/// recursing first into member types and array base types. Children are stored first so
		/// their storage indices can be written into subItem.DataType or ArrayInfo.BaseType before
		/// the parent is added. Exceptions are logged against the parent's name.
		/// </summary>
		private void UpdateSubSymbolTypes(CDataType ParentDataType)
		{
			
			try
			{
				int nIndex = m_DriverStorage.DataTypeIndex(ParentDataType.Name);
				// Type not yet in storage: add it, with its children first.
				if(nIndex == -1)
				{
					ELEMENT_TYPE eType = BEC_ADSDef.GetElementType(ParentDataType.ElementType);
					switch(eType)
					{
						case ELEMENT_TYPE.DATA_TYPE_ILLEGAL:
						{
							// Illegal element types are still added, but their members are not
							// resolved.
							m_DriverStorage.AddDataType(ParentDataType, true);
						}
							break;
						case ELEMENT_TYPE.DATA_TYPE_UDEF:
						{
							foreach(CSubItem subItem in ParentDataType.SubItems)
							{
								CDataType cDataType = getDataTypeFromList(subItem.m_DataTypeName);
								if(cDataType != null)
								{
									UpdateSubSymbolTypes(cDataType);
									int nSubIndex = m_DriverStorage.DataTypeIndex(cDataType.Name);
									if(nSubIndex != -1)
									{
										subItem.DataType = (uint)nSubIndex;
									}
								}
							}
							m_DriverStorage.AddDataType(ParentDataType, true);
						}
							break;
						case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
						{
							m_DriverStorage.AddDataType(ParentDataType, true);
						}
							break;
						case ELEMENT_TYPE.DATA_TYPE_ARRAY:
						{
							// If the array's base type is unknown, the array is not stored, and
							// the caller's index lookup then fails.
							CDataType cDataType = getDataTypeFromList(ParentDataType.ArrayInfo.BaseTypeName);
							if(cDataType == null)
								return;
							UpdateSubSymbolTypes(cDataType);
							int nSubIndex = m_DriverStorage.DataTypeIndex(cDataType.Name);
							if(nSubIndex != -1)
							{
								ParentDataType.ArrayInfo.BaseType = (uint)nSubIndex;
								m_DriverStorage.AddDataType(ParentDataType, true);
							}
						}
							break;
					}
				}
				else
				{
					// Type already in storage: nothing happens when Compare finds it equal to the
					// imported one.
					CDataType cDataType = m_DriverStorage.GetDataType(nIndex);
					if(cDataType == null)
						return;
					if(!cDataType.Compare(ParentDataType))
					{
						ELEMENT_TYPE eType = BEC_ADSDef.GetElementType(ParentDataType.ElementType);
						// In this replace branch only structures, predefined types and arrays are
						// handled; other element kinds leave the stored type as it is.
						switch(eType)
						{
							case ELEMENT_TYPE.DATA_TYPE_UDEF:
							{
								foreach(CSubItem subItem in ParentDataType.SubItems)
								{
									CDataType subCDataType = getDataTypeFromList(subItem.m_DataTypeName);
									if(subCDataType != null)
									{
										UpdateSubSymbolTypes(subCDataType);
										int nSubIndex = m_DriverStorage.DataTypeIndex(subCDataType.Name);
										if(nSubIndex != -1)
										{
											subItem.DataType = (uint)nSubIndex;
										}
									}
								}
								m_DriverStorage.ReplaceDataType(cDataType, ParentDataType);
							}
								break;
							case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
							{
								m_DriverStorage.ReplaceDataType(cDataType, ParentDataType);
							}
								break;
							case ELEMENT_TYPE.DATA_TYPE_ARRAY:
							{
								CDataType subCDataType = getDataTypeFromList(ParentDataType.ArrayInfo.BaseTypeName);
								if(subCDataType == null)
									return;
								UpdateSubSymbolTypes(subCDataType);
								int nSubIndex = m_DriverStorage.DataTypeIndex(subCDataType.Name);
								if(nSubIndex != -1)
								{
									ParentDataType.ArrayInfo.BaseType = (uint)nSubIndex;
									m_DriverStorage.ReplaceDataType(cDataType, ParentDataType);
								}
							}
								break;
						}
					}
				}
			}
			catch(System.Exception e)
			{
				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] While updating SubItem in DataType  : " + e.Message;
				infoErr.ErrDataType = ParentDataType.Name;
				m_arErrorInfo.Add(infoErr);
			}
		}
		#endregion

		#region SelectSymbols, UnSelectSymbols, AvailableSymbolsSelect, SelectedSymbolsSelect
		#region SelectSymbols
		/// <summary>
		/// Looks only at top-level nodes of the available tree, so member nodes are never added
		/// alone. Symbols hidden by the filter have no node, so select-all skips them too. Keys
		/// already selected are skipped, and the selected tree is rebuilt only if something was
		/// added.
		/// </summary>
		private void SelectSymbols(bool bAll)
		{
			bool bAdded = false;
			CSymbolVariable actAvailSymbol;

			foreach(TreeNode node in treeViewAvailable.Nodes)
			{
				if(bAll || node.Checked )
				{
					string strSymName = ((CTreeNodeInfo) node.Tag).strSymbolName;
					// Nodes whose tag holds no symbol name are skipped.
					if(strSymName == null || string.Empty == strSymName)
						continue;

					actAvailSymbol = (CSymbolVariable)m_AvailableSymbolList[strSymName];
					if(!m_SelectedSymbolList.ContainsKey(actAvailSymbol.Name))
					{
						m_SelectedSymbolList.Add(actAvailSymbol.Name, actAvailSymbol);
						bAdded = true;
					}
				}
			}
			if(bAdded)
			{
				UpdateSelectedTreeView();
			}
		}
		#endregion

		#region UnSelectSymbols
		/// <summary>
		/// Removing a key that is not present does nothing in a SortedList; the selected tree is
		/// rebuilt every time, which also sets the OK button state.
		/// </summary>
		private void UnSelectSymbols(bool bAll)
		{
			foreach(TreeNode node in treeViewSelected.Nodes)
			{
				if(bAll || node.Checked )
				{
					m_SelectedSymbolList.Remove(((CTreeNodeInfo) node.Tag).strSymbolName);
				}
			}
			UpdateSelectedTreeView();
		}
		#endregion

		#region AvailableSymbolsSelect
		/// <summary>
		/// Setting Checked in code raises AfterCheck with action Unknown, which the handlers
		/// ignore, so this method sets child checks and colours itself.
		/// </summary>
		private void AvailableSymbolsSelect(bool bSelect)
		{
			foreach(TreeNode treenode in treeViewAvailable.Nodes)
			{
				treenode.Checked = bSelect;
				CheckAllChildNodes(treenode, bSelect);	
				treenode.ForeColor = bSelect ? tvNodeSelected : tvNodeUnSelected;
			}
		}
		#endregion

		#region SelectedSymbolsSelect
		private void SelectedSymbolsSelect(bool bSelect)
		{
			foreach(TreeNode treenode in treeViewSelected.Nodes)
			{
				treenode.Checked = bSelect;
				CheckAllChildNodes(treenode, bSelect);	
				treenode.ForeColor = bSelect ? tvNodeSelected : tvNodeUnSelected;
			}
		}
		#endregion
		#endregion

		#region ImportFile
		/// <summary>
		/// Returns false without touching the lists when no path is set or the file is missing.
		/// After that check the lists are rebuilt, so a failed parse leaves both trees empty.
		/// </summary>
		private bool ImportFile()
		{
			if(m_strTPYFile.Length == 0)
				return false;

			try
			{
				if(!File.Exists(m_strTPYFile))
				{
					return false;
				}
			}
			catch(Exception)
			{
				return false;
			}

			this.SuspendLayout();

			// Errors and the remembered overwrite answer are reset per import, so a new file
			// prompts again.
			m_arErrorInfo.Clear();
			eReplaceOption = eBEC_ADS_UserOptions.eUSER_OPTION_NONE;

			bool bRetVal = ImportTPYSymbolsFromFile(m_strTPYFile);

			UpdateAvailableTreeView();
			UpdateSelectedTreeView();
			ShowProgress(false);

			this.ResumeLayout();

			return bRetVal;
		}
		#endregion

		#region ImportTPYSymbolsFromFile
		/// <summary>
		/// Clears all six symbol and type lists so each import starts fresh, then seeds the
		/// predefined types before any XML is read so file entries with the same names are skipped.
		/// Data types and symbols are read only if the routing section is accepted.
		/// </summary>
		private bool ImportTPYSymbolsFromFile(string strTPYFile)
		{
			bool bRetVal = false;
			m_DataTypeList.Clear();
			m_ErrorDataTypeList.Clear();
			m_DataTypeListAlias.Clear();
			m_DataTypeNeedToUpdateList.Clear();
			m_AvailableSymbolList.Clear();
			m_SelectedSymbolList.Clear();

			Refresh();

			AddPreDefinedDataTypes();

			try
			{
				XmlDocument TpyCfgDoc = new XmlDocument();
				// With no resolver, no external DTD or entity is fetched while loading.
				TpyCfgDoc.XmlResolver = null;
				TpyCfgDoc.Load(strTPYFile);

				if(!UpdateRoutingInfo(TpyCfgDoc))
					return bRetVal;

				UpdateDataTypes(TpyCfgDoc);
				
				UpdateSymbolVariables(TpyCfgDoc);

				bRetVal = true;
			}
			catch(Exception e)
			{
				bRetVal = false;
				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] In SymbolImport : " + e.Message;
				m_arErrorInfo.Add(infoErr);

			}

			return bRetVal;
		}

		#region UpdateRoutingInfo
		/// <summary>
		/// Reads Port and NetId from the routing section. A missing child makes SelectSingleNode
		/// return null and InnerText throw; the catch then clears both fields and returns false. A
		/// missing or empty section returns false and leaves both fields unchanged.
		/// </summary>
		private bool UpdateRoutingInfo(XmlDocument XmlDoc)
		{
			try
			{
				XmlNode XmlDocNode = XmlDoc.SelectSingleNode(SECTION_ROUTINGINFO);
				if(XmlDocNode != null && XmlDocNode.HasChildNodes)
				{
					string strPort = XmlDocNode.SelectSingleNode("Port").InnerText;
					int nPort = int.Parse(strPort);

					//check whether tagimport supported for driver
					bool bSupportTagImport = DriverProperty._DrvProp.SupportTagImport(DriverProperty.m_DriverID);

					//if tagimport not supported, show a warning and stop when the port is between 851 and 899
					if(!bSupportTagImport)
					{
						// The range is inclusive: ports 851 and 899 are refused when tag import is
						// not supported, while 850 and 900 pass.
						if (nPort >= 851 && nPort <= 899) 
						{
							MessageBox.Show(this,
										m_RM.GetString("MSG_TCAT3_UNSUPPORTED"),
										m_RM.GetString("TITLE_SYMBOL_IMPORT"),
										MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return false;
						}
					}

					// The port is stored only after NetId has been read, so a failed read does not
					// leave a new port beside an old NetId.
					m_strTPYNetID	= XmlDocNode.SelectSingleNode("NetId").InnerText;
					m_strTPYPort	= strPort;
					return true;
				}
			}
			catch(Exception)
			{
				this.m_strTPYNetID = string.Empty;
				this.m_strTPYPort  = string.Empty;
			}
			return false;
		}
		#endregion

		#region AddPreDefinedDataTypes
		private void AddPreDefinedDataTypes()
		{
			// Relies on the BEC_ADS_DATATYPES values from BOOL to TIME being contiguous.
			for(int i=(int)BEC_ADS_DATATYPES.DT_BOOL; i<=(int)BEC_ADS_DATATYPES.DT_TIME;i++)
			{
				// The element type comes from the name through GetDataType, and the size from the
				// bit size table at the same index.
				CDataType cDataType = new CDataType();
				cDataType.Name			 = BEC_ADSDef.DATA_TYPE_NAMES[i];
				cDataType.ElementType	 = BEC_ADSDef.GetDataType(cDataType.Name);
				cDataType.BitSize		 = BEC_ADSDef.DATA_TYPE_BITSIZE[i];

				// The guard keeps a repeated name from making Add throw.
				if(!m_DataTypeList.ContainsKey(cDataType.Name))
				{
					m_DataTypeList.Add(cDataType.Name, cDataType);
				}
			}
		}
		#endregion

		#region AddStringDataType

		/// <summary>
		/// Size is the character count times 8 plus one extra byte: STRING(20) gives 20*8+8 = 168
		/// bits.
		/// </summary>
		private void AddStringDataType(string strStringTypeName)
		{
			if(!m_DataTypeList.ContainsKey(strStringTypeName))
			{
				CDataType cDataType = new CDataType();
				cDataType.Name = strStringTypeName;
				cDataType.ElementType =	(int)BEC_ADS_DATATYPES.DT_STRING;

				// Used when the text between the brackets does not parse; 648 is what STRING(80)
				// would give.
				uint BitSize = 648;

				try
				{
					int nStart = strStringTypeName.IndexOf("(") + 1;
					int nEnd   = strStringTypeName.IndexOf(")");
					BitSize = uint.Parse(strStringTypeName.Substring(nStart, nEnd - nStart));
					BitSize *= 8;
					BitSize += 8;
				}
				catch(Exception){}

				cDataType.BitSize = BitSize;

				m_DataTypeList.Add(cDataType.Name, cDataType);
			}
		}
		#endregion
		
		#region AddPointerDataType
		/// <summary>
		/// Every distinct "POINTER TO X" name gets its own entry with a fixed 32-bit size, whatever
		/// X is.
		/// </summary>
		private void AddPointerDataType(string strPointerTypeName)
		{
			if(!m_DataTypeList.ContainsKey(strPointerTypeName))
			{
				CDataType cDataType = new CDataType();
				cDataType.Name = strPointerTypeName;
				cDataType.ElementType =	(int)BEC_ADS_DATATYPES.DT_POINTER;
				cDataType.BitSize = 32; //Default for TwinCAT 2.9 and above version

				m_DataTypeList.Add(cDataType.Name, cDataType);
			}
		}
		#endregion
		

		#region UpdateDataTypes
		/// <summary>
		/// Works in two passes: each child element goes through UpdateOneDataType, and then the
		/// deferred subranges are retried. A deferred type is added only if its base type is in the
		/// list by then, and it takes the base type's element type. Any exception is logged and the
		/// types read so far remain.
		/// </summary>
		private void UpdateDataTypes(XmlDocument XmlDoc)
		{
			try
			{
				XmlNode XmlDocNode = XmlDoc.SelectSingleNode(SECTION_DATATYPES);
				if(XmlDocNode != null && XmlDocNode.HasChildNodes)
				{
					int nDataTypeCount = XmlDocNode.ChildNodes.Count;
					SetProgressMax(nDataTypeCount);

					// Cleared here as well as on import, so only subranges from this pass are
					// retried.
					m_DataTypeNeedToUpdateList.Clear();
					for(int i=0; i < nDataTypeCount; i++)
					{
						UpdateOneDataType(XmlDocNode.ChildNodes[i]);
						UpdateProgress();
					}

					for(int i = 0;i<m_DataTypeNeedToUpdateList.Count;i++)
					{
						CDataType cDataType = (CDataType)m_DataTypeNeedToUpdateList[i];
						CDataType SubcDataType = getDataTypeFromList(cDataType.TypeName);
						if(SubcDataType != null)
						{
							cDataType.ElementType = SubcDataType.ElementType;
							if(!m_DataTypeList.ContainsKey(cDataType.Name))
							{
								m_DataTypeList.Add(cDataType.Name, cDataType);
							}
						}
					}

					// Shows the status text; a missing resource leaves it empty.
					UpdateStatus("STATUS_MSG_DATATYPE_UPDATE");
				}
			}
			catch(XmlException xe)
			{
				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] In SymbolImport (UpdateDataTypes) : " + xe.Message;
				m_arErrorInfo.Add(infoErr);
			}
			catch(Exception e)
			{
				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] In SymbolImport (UpdateDataTypes) : " + e.Message;
				m_arErrorInfo.Add(infoErr);
			}
		}
		#endregion

		#region UpdateOneDataType
		/// <summary>
		/// Builds one CDataType from an XML element and adds it to the list when its name is new.
		/// Returns true only when something was added. Kinds are tested in the order structure,
		/// array, enum, subrange, and a later match overwrites the element type: an element with
		/// both SubItem and EnumInfo ends as an enum. Matching none of them makes the type an
		/// alias.
		/// </summary>
		private bool UpdateOneDataType(XmlNode DataTypeNode)
		{
			if(DataTypeNode == null)
				return false;

			CDataType cDataType = new CDataType();

			try
			{
				XmlNodeList				SubItemNodes	= DataTypeNode.SelectNodes(SECTION_SUBITEM);
				XmlNodeList				StaticItemNodes = DataTypeNode.SelectNodes(SECTION_STATICITEM);
				XmlNodeList				ArrayInfoNodes	= DataTypeNode.SelectNodes(SECTION_ARRAYINFO);
				XmlNodeList				EnumInfoNodes	= DataTypeNode.SelectNodes(SECTION_ENUMINFO);
				XmlNodeList				SubRangeInfoNodes	= DataTypeNode.SelectNodes(SECTION_SUBRANGEINFO);

				XmlNode					Name			= DataTypeNode.SelectSingleNode(SECTION_NAME);
				XmlNode					Bitsize			= DataTypeNode.SelectSingleNode(SECTION_BITSIZE);
				XmlNode					TypeName		= DataTypeNode.SelectSingleNode(SECTION_TYPE);

				int nSubType = 0;

				// Without Name or BitSize the element is dropped with no error entry.
				if(Name == null || Bitsize == null)
					return false;

				if(!BEC_ADSDef.IsValidName(Name.InnerText))
				{
					m_ErrorDataTypeList.Add(Name.InnerText,"DataType Name Invalid");
					return false;
				}

				// An existing name wins, so a predefined type or the first definition in the file
				// is kept.
				if(m_DataTypeList.ContainsKey(Name.InnerText))
					return false;

				cDataType.Name			= Name.InnerText;

				// A bit size that does not parse becomes 0 instead of rejecting the type.
				try
				{
					cDataType.BitSize		= uint.Parse(Bitsize.InnerText);
				}
				catch(Exception)
				{
					cDataType.BitSize = 0;
				}

				if(SubItemNodes.Count > 0 || StaticItemNodes.Count > 0)
				{
					nSubType ++;

					cDataType.ElementType   = (int)BEC_ADS_DATATYPES.DT_UDEF;

					foreach(XmlNode SubItemNode in SubItemNodes)
					{					
						UpdateSubItems(SubItemNode, ref cDataType);
					}

					foreach(XmlNode StaticItemNode in StaticItemNodes)
					{
						UpdateSubItems(StaticItemNode, ref cDataType);
					}			
				}

				if(ArrayInfoNodes.Count > 0)
				{
					// Types with more than three dimensions are dropped without an error entry.
					if(ArrayInfoNodes.Count > MAX_ARRAY_DIM) //Max Array Dim
					{
						return false;
					}
					nSubType ++;
					cDataType.ElementType = (int)BEC_ADS_DATATYPES.DT_ARRAY;

					if(TypeName == null)
					{
						m_ErrorDataTypeList.Add(cDataType.Name,"Array's DataType Not Found");
						return false;
					}

					SubTypeArray arrayInfo = new SubTypeArray();

					#region Special Array Type Handling - Aliased BaseType Names
					
					// For single-level arrays, an aliased base type is resolved. The resolved name
					// is written back into the loaded XML node, and BaseTypeName below reads that
					// text.
					if(CountString(cDataType.Name, "ARRAY ") < NESTARRAY_MIN_VAL)
					{
						string strBaseType = ProcessAliasedDataType(TypeName.InnerText);
						// Any other element type (a struct, an enum) stays as named; an array of a
						// type that the list does not hold is left out when it is stored.
						if (strBaseType != null)
							TypeName.InnerText = strBaseType;
					}

					#endregion
					arrayInfo.BaseTypeName = TypeName.InnerText;
					// A string base type gets its own list entry with a computed size.
					if(arrayInfo.BaseTypeName.StartsWith("STRING("))
					{
						//if String Type, Add it in Datatype List
						AddStringDataType(arrayInfo.BaseTypeName);
					}

					arrayInfo.Dimension	   = (ushort)ArrayInfoNodes.Count;

					for(int i = 0;i<ArrayInfoNodes.Count;i++)
					{
						ArrayDim arrayDim = new ArrayDim();
						// One unparsable dimension rejects the whole array type.
						if(!UpdateArrayItems(ArrayInfoNodes[i], ref arrayDim))
						{
							return false;
						}
						// The dimension index picks the slot; the check against MAX_ARRAY_DIM
						// keeps it at 2 or below.
						switch(i)
						{
							case 0:
							{
								arrayInfo.Dim0Info = arrayDim;
							}
								break;
							case 1:
							{
								arrayInfo.Dim1Info = arrayDim;
							}
								break;
							case 2:
							{
								arrayInfo.Dim2Info = arrayDim;
							}
								break;
						} //Switch

					} //for

					cDataType.ArrayInfo	 = arrayInfo;
				}
				
				if(EnumInfoNodes.Count > 0)
				{
					nSubType ++;
					cDataType.ElementType = (int)BEC_ADS_DATATYPES.DT_ENUM;
				}

				// A subrange takes the element type of its base type; a missing Type element
				// rejects it.
				if(SubRangeInfoNodes.Count > 0)
				{
					nSubType ++;
					if(TypeName == null)
					{
						return false;
					}
					CDataType subCDataType = getDataTypeFromList(TypeName.InnerText);
					// Base not known yet: the type is kept aside for the second pass in
					// UpdateDataTypes and not added now.
					if(subCDataType == null)
					{
						cDataType.TypeName = TypeName.InnerText;
						m_DataTypeNeedToUpdateList.Add(cDataType);
						return false;
					}
					else
						cDataType.ElementType = subCDataType.ElementType;
				}

				// Matching no kind makes the type an alias, and its target name goes into the
				// alias map.
				if(nSubType == 0)
				{
					nSubType ++;
					cDataType.ElementType = (int)BEC_ADS_DATATYPES.DT_ALIAS;
					m_DataTypeListAlias.Add(Name.InnerText,TypeName.InnerText);
				}
			}
			catch(Exception e)
			{
				// A parse error is logged, and the partly filled type still goes on to the checks
				// and the Add below.
				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] In SymbolImport (UpdateOneDataType) : " + e.Message;
				m_arErrorInfo.Add(infoErr);
			}

			// An illegal element type is logged, but the type is still added.
			if(BEC_ADSDef.GetElementType(cDataType.ElementType) == ELEMENT_TYPE.DATA_TYPE_ILLEGAL)
			{
				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] Type is invalid for  : " + cDataType.Name + " (Please check PLC Project for Warnings!)";
				m_arErrorInfo.Add(infoErr);
			}

			if(!m_DataTypeList.ContainsKey(cDataType.Name))
			{
				m_DataTypeList.Add(cDataType.Name, cDataType);
				return true;
			}

			return false;
		}
		#endregion

		#region UpdateSubItems
		/// <summary>
		/// Fills one member from the child elements of a SubItem or StaticItem element and appends
		/// it to the type; unknown children are ignored. A bit offset or size that does not parse
		/// throws to the catch in UpdateOneDataType, which keeps the members read so far. The
		/// member's storage index is set later by UpdateSubSymbolTypes.
		/// </summary>
		private bool UpdateSubItems(XmlNode SubItemNodes, ref CDataType cDataType)
		{
			CSubItem cSubItem = new CSubItem();

			foreach(XmlNode cSubNode in SubItemNodes)
			{
				if(cSubNode.Name == SECTION_NAME)
				{
					cSubItem.Name = cSubNode.InnerText;
				}
				else if(cSubNode.Name == SECTION_TYPE)
				{	
					cSubItem.m_DataTypeName = cSubNode.InnerText;
					// A Pointer attribute turns the member type into "POINTER TO X", which is
					// added to the list as a pointer type, as for a pointer symbol.
					XmlAttribute pointerAttr = cSubNode.Attributes[SECTION_TYPE_ATTR_POINTER];
					// A pointer member's type becomes "POINTER TO X" and gets a 32-bit pointer
					// entry; a string type is not checked in that case.
					if(pointerAttr != null)
					{
						cSubItem.m_DataTypeName = "POINTER TO " +  cSubNode.InnerText;
						AddPointerDataType(cSubItem.m_DataTypeName);
					}
					else if(cSubItem.m_DataTypeName.StartsWith("STRING("))
					{
						//if String Type, Add it in Datatype List
						AddStringDataType(cSubItem.m_DataTypeName);
					}
				}
				else if(cSubNode.Name == SECTION_BITOFFS)
				{
					cSubItem.BitOffset = uint.Parse(cSubNode.InnerText);
				}
				else if(cSubNode.Name == SECTION_BITSIZE)
				{
					cSubItem.BitSize = uint.Parse(cSubNode.InnerText);
				}
			}
			cDataType.SubItems.Add(cSubItem);

			return true;
		}
		#endregion

		#region UpdateArrayItems
		/// <summary>
		/// The lower bound is signed and the element count unsigned: LBound -5 with Elements 10
		/// covers indices -5 to 4. A missing child leaves that field at its default, and a parse
		/// failure is logged and returns false.
		/// </summary>
		private bool UpdateArrayItems(XmlNode ArrayItemNodes, ref ArrayDim arrayDim)
		{
			foreach(XmlNode cArrayNode in ArrayItemNodes)
			{
				try
				{
					if(cArrayNode.Name == SECITON_ARRAY_LBOUND)
					{
						arrayDim.LowerBound = int.Parse(cArrayNode.InnerText);
					}
					else if(cArrayNode.Name == SECTION_ARRAY_ELEMENTS)
					{
						arrayDim.ElementCnt = uint.Parse(cArrayNode.InnerText);
					}
				}
				catch(Exception e)
				{
					CErrorInfo infoErr = new CErrorInfo();
					infoErr.ErrorMsg = "[Error:] In SymbolImport (UpdateArrayItems) : " + e.Message;
					m_arErrorInfo.Add(infoErr);
					return false;
				}
			}
			return true;
		}
		#endregion

		#region GetAliasedTypeName
		/// <summary>
		/// Returns the base type an array's element alias stands for, or null to keep the name.
		/// Base types and strings are never rewritten. If the alias chain does not resolve within
		/// three steps, the text after " OF " is used: "ARRAY [0..3] OF INT" gives "INT".
		/// </summary>
		private string ProcessAliasedDataType(string AliasName)
		{
			string strAliasedTypeName = null;
			if(!BEC_ADSDef.IsBaseDataTypeSymbol(AliasName) && !AliasName.StartsWith("STRING("))
			{
				ushort usCounter =0;
				string BaseTypeName = GetAliasedType(AliasName, ref usCounter);
				if (BaseTypeName != null)
					strAliasedTypeName = BaseTypeName;
				else if(usCounter < 3)
				{
					//apended aliased array type, so ignore the TwinCAT aliased info
					int nPos = AliasName.IndexOf(" OF ",0);
					if(nPos != -1)
					{
						strAliasedTypeName = AliasName.Substring(nPos+4);
					}
				}
			}

			return strAliasedTypeName;
		}

		/// <summary>
		/// Follows alias entries until it reaches a base or string type, giving up after three
		/// steps. With A mapped to B and B mapped to DINT, a call for A moves the counter to 1,
		/// recurses on B and returns DINT. Matching uses a linear scan with a case-sensitive
		/// CompareTo, not the map's own UpperCompare lookup. The counter is passed by reference so
		/// the caller can see how deep the search went.
		/// </summary>
		private string GetAliasedType(string DataTypeName,ref ushort usCounter)
		{
			//Check for Aliased Array Type Member
			if(usCounter >= 3)
				return null;

			string strReturnType = null;
			foreach(DictionaryEntry dictEntry in m_DataTypeListAlias)
			{
				string strKey = dictEntry.Key.ToString();
				if(strKey.CompareTo(DataTypeName) == 0)
				{
					//Found Entry
					string strValue = dictEntry.Value.ToString();
					if(BEC_ADSDef.IsBaseDataTypeSymbol(strValue) || strValue.StartsWith("STRING("))
					{
						//AliasValue is Base Data Type or String Type
						strReturnType = strValue;
					}
					else
					{
						//Alias Value is Not a String Type
						usCounter ++;
						strReturnType = GetAliasedType(strValue,ref usCounter);
						if (strReturnType != null)
							return strReturnType;
					}
					return strReturnType;
				}
			}
			return null;
		}

		/// <summary>
		/// Counts non-overlapping matches by restarting the search after each one: "ARRAY [0..1] OF
		/// ARRAY [0..2] OF INT" with "ARRAY " gives 2.
		/// </summary>
		private int CountString(string target, string pattern)
		{
			int counter = 0;
			for(int nPos = target.IndexOf(pattern,0);
				nPos != -1;
				nPos = target.IndexOf(pattern,nPos+pattern.Length))
			{
				//Found
				counter ++;
			}
			return counter;
		}

		#endregion

		#region UpdateSymbolVariables
		/// <summary>
		/// Each valid symbol whose name is new is added to the available list; a later symbol with
		/// the same key is dropped without an error entry. The progress bar advances only for added
		/// symbols. Exceptions are logged, and the symbols read so far remain.
		/// </summary>
		private void UpdateSymbolVariables(XmlDocument XmlDoc)
		{
			try
			{
				XmlNode SymbolNode	= XmlDoc.SelectSingleNode(SECTION_SYMBOLS);

				if(SymbolNode != null && SymbolNode.HasChildNodes)
				{
					int nSymbols = SymbolNode.ChildNodes.Count;
					SetProgressMax(nSymbols);
					for(int i=0; i < nSymbols; i++)
					{
						CSymbolVariable symVarEntry = new CSymbolVariable();

						if(UpdateOneSymbolVariable(SymbolNode.ChildNodes[i], ref symVarEntry) &&
							!m_AvailableSymbolList.ContainsKey(symVarEntry.Name))
						{
							m_AvailableSymbolList.Add(symVarEntry.Name, symVarEntry);
							UpdateProgress();
						}
					}
				}
			}
			catch(XmlException xe)
			{
				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] In SymbolImport (UpdateSymbolVariables) : " + xe.Message;
				m_arErrorInfo.Add(infoErr);

			}
			catch(Exception e)
			{
				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] In SymbolImport (UpdateSymbolVariables) : " + e.Message;
				m_arErrorInfo.Add(infoErr);
			}
		}
		#endregion

		#region UpdateOneSymbolVariable
		/// <summary>
		/// Needs Name, Type, IGroup, IOffset and BitSize; if any is missing, or a name fails
		/// IsValidName, an error is logged and false is returned. On a parse failure the entry may
		/// be partly filled, and the caller discards it.
		/// </summary>
		private bool UpdateOneSymbolVariable(XmlNode SymbolNode, ref CSymbolVariable symVarEntry)
		{
			if(SymbolNode == null)
			{
				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] In Reading Symbols from TPY file";
				m_arErrorInfo.Add(infoErr);
				return false;
			}

			XmlNode					Name			= SymbolNode.SelectSingleNode(SECTION_NAME);
			XmlNode					Type			= SymbolNode.SelectSingleNode(SECTION_TYPE);
			XmlNode					IGroup			= SymbolNode.SelectSingleNode(SECTION_IGROUP);
			XmlNode					IOffset			= SymbolNode.SelectSingleNode(SECTION_IOFFSET);
			XmlNode					Bitsize			= SymbolNode.SelectSingleNode(SECTION_BITSIZE);

			try
			{
				if(Name == null || Type == null || IGroup == null || IOffset == null || Bitsize == null)
				{
					CErrorInfo infoErr = new CErrorInfo();
					infoErr.ErrorMsg = "[Error:] In Reading Symbols from TPY file ";
					infoErr.ErrSymbolName  = (Name != null)?Name.InnerText : "";
					infoErr.ErrDataType	   = (Type != null)?Type.InnerText : "";
					m_arErrorInfo.Add(infoErr);
					return false;
				}

				if(!BEC_ADSDef.IsValidName(Name.InnerText) ||
					!BEC_ADSDef.IsValidName(Type.InnerText))
				{
					CErrorInfo infoErr = new CErrorInfo();
					infoErr.ErrorMsg = "[Error:] Invalid Symbol Name";
					infoErr.ErrSymbolName = Name.InnerText;
					infoErr.ErrDataType	  = Type.InnerText;
					m_arErrorInfo.Add(infoErr);
					return false;
				}

				// check whether string type, if so add data type in datatype list
				if(Type.InnerText.StartsWith("STRING("))
				{
					//if String Type, Add it in Datatype List
					AddStringDataType(Type.InnerText);
				}

				symVarEntry.Name		= Name.InnerText;
				symVarEntry.m_DataTypeName = Type.InnerText;
				
				// An empty IGroup becomes group 0, but an empty IOffset or BitSize makes
				// uint.Parse throw.
				if(IGroup.InnerText.Length != 0)
				{
					symVarEntry.GroupID		= uint.Parse(IGroup.InnerText);
				}
				else
				{
					symVarEntry.GroupID		= 0;
				}

				symVarEntry.BitOffset	= uint.Parse(IOffset.InnerText);
				symVarEntry.BitSize		= uint.Parse(Bitsize.InnerText);


				#region POINTER data type handling
				// A Pointer attribute renames the type to "POINTER TO X" after the string check
				// above, so a pointer to STRING(10) adds both a string entry and a pointer entry.
				if(Type.Attributes.Count > 0)
				{
					XmlAttribute pointerAttr = Type.Attributes[SECTION_TYPE_ATTR_POINTER];

					if(pointerAttr != null)
					{
						string strPointer = "POINTER TO " +  Type.InnerText;
						AddPointerDataType(strPointer);
						symVarEntry.m_DataTypeName = strPointer;
					}
				}
				#endregion
			}
			catch(XmlException xe)
			{
				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] In SymbolImport (UpdateOneSymbolVariable) : " + xe.Message;
				m_arErrorInfo.Add(infoErr);
				return false;
			}
			catch(Exception e)
			{
				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] In SymbolImport (UpdateOneSymbolVariable) : " + e.Message;
				m_arErrorInfo.Add(infoErr);
				return false;
			}

			return true;
		}
		#endregion
		#endregion

		#region UpdateTreeView, UpdateAvailableTreeView, UpdateSelectedTreeView
		/// <summary>
		/// Only the available tree goes through the data type filter.
		/// </summary>
		private void UpdateAvailableTreeView()
		{
			UpdateTreeView(treeViewAvailable, m_AvailableSymbolList, true);
		}

		/// <summary>
		/// OK is enabled only while the selected tree has at least one node.
		/// </summary>
		private void UpdateSelectedTreeView()
		{
			UpdateTreeView(treeViewSelected, m_SelectedSymbolList, false);
			btOK.Enabled = !(treeViewSelected.Nodes.Count == 0);
		}
		
		/// <summary>
		/// Rebuilds the tree as flat top-level nodes in the list's sorted order. Each structure
		/// node gets a "Dummy" child with a null Tag, a placeholder that treeViewBeforeExpand
		/// replaces with members on first expansion. Enums, aliases and other kinds keep the tree's
		/// default image.
		/// </summary>
		private void UpdateTreeView(TreeView trView, SortedList sortedList, bool bFilter)
		{
			try
			{
				trView.BeginUpdate();

				if(trView.Nodes.Count > 0)
				{
					trView.Nodes.Clear();
				}

				foreach(CSymbolVariable cSymVar in sortedList.Values)
				{
					// Unfiltered trees show every symbol; filtered ones ask CanDataTypeShown.
					if(!bFilter || CanDataTypeShown(cSymVar.m_DataTypeName))
					{
						TreeNode cRtTreeNode = new TreeNode(cSymVar.Name + "  (" + cSymVar.m_DataTypeName + ")");

						CTreeNodeInfo treeNodeInfo = new CTreeNodeInfo();
						treeNodeInfo.strSymbolName   = cSymVar.Name;
						treeNodeInfo.strDataTypeName = cSymVar.m_DataTypeName;
						cRtTreeNode.Tag = treeNodeInfo; //ML-3116

						CDataType cDataType = getDataTypeFromList(cSymVar.m_DataTypeName); 
						if(cDataType == null)
						{
							cRtTreeNode.ImageIndex = 0;
						}
						else
						{
							switch(BEC_ADSDef.GetElementType(cDataType.ElementType))
							{
								case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
									cRtTreeNode.ImageIndex = 0;
									break;
								case ELEMENT_TYPE.DATA_TYPE_ARRAY:
									cRtTreeNode.ImageIndex = 1;
									break;
								case ELEMENT_TYPE.DATA_TYPE_UDEF:
									cRtTreeNode.ImageIndex = 2;
									cRtTreeNode.Nodes.Add("Dummy").Tag = null;
									break;
							}
						}
						cRtTreeNode.SelectedImageIndex = cRtTreeNode.ImageIndex;
						trView.Nodes.Add(cRtTreeNode);
					}
				}

				UpdateStatus();

				trView.EndUpdate();
			}
			catch(Exception e)
			{
				CErrorInfo infoErr = new CErrorInfo();
				infoErr.ErrorMsg = "[Error:] In SymbolImport (UpdateTreeView) : " + e.Message;
				m_arErrorInfo.Add(infoErr);
			}
		}

		/// <summary>
		/// Looks the name up in the filter map first. If it is absent, the concrete type is mapped
		/// to a category: STRING(20) to the STRING entry, any array to ARRAY, any structure to
		/// UDEF. A missing key makes the indexer return null, and unboxing that throws, so the
		/// catch returns false and the symbol is hidden.
		/// </summary>
		private bool CanDataTypeShown(string strDataType)
		{
			try
			{
				int nEntry = m_DataTypesFilterList.IndexOfKey(strDataType);
		
				//ML - 3201 (File MisMatch)
				if(nEntry < 0)
				{
					CDataType cDataType = getDataTypeFromList(strDataType);
					if(cDataType != null)
					{
						strDataType = cDataType.Name;

						ELEMENT_TYPE eType = BEC_ADSDef.GetElementType(cDataType.ElementType);
						switch(eType)
						{
							case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
							{
								//String 
								if(cDataType.ElementType == (int)BEC_ADS_DATATYPES.DT_STRING)
								{
									strDataType = BEC_ADSDef.DATA_TYPE_NAMES[(int)BEC_ADS_DATATYPES.DT_STRING];
								}
								//TIME
								else if(cDataType.ElementType == (int)BEC_ADS_DATATYPES.DT_TIME)
								{
									strDataType = BEC_ADSDef.DATA_TYPE_NAMES[(int)BEC_ADS_DATATYPES.DT_TIME];
								}
								//POINTER
								else if(cDataType.ElementType == (int)BEC_ADS_DATATYPES.DT_POINTER)
								{
									strDataType = BEC_ADSDef.DATA_TYPE_NAMES[(int)BEC_ADS_DATATYPES.DT_POINTER];
								}
								
							}
								break;
							case ELEMENT_TYPE.DATA_TYPE_ARRAY:
							{
								strDataType = BEC_ADSDef.DATA_TYPE_NAMES[(int)BEC_ADS_DATATYPES.DT_ARRAY];
							}
								break;
							case ELEMENT_TYPE.DATA_TYPE_UDEF:
							{
								strDataType = BEC_ADSDef.DATA_TYPE_NAMES[(int)BEC_ADS_DATATYPES.DT_UDEF];
							}
								break;
						}
						
					}
					
				}
				return (bool)m_DataTypesFilterList[strDataType];
			}
			catch(Exception )
			{
				return false;
			}
		}

		/// <summary>
		/// Adds one member node under the expanded parent; a member whose type is unknown gets no
		/// node. A structure member gets its own placeholder, so nested structures expand one level
		/// at a time.
		/// </summary>
		private void UpdateTree(CSubItem cSubItem, TreeNode trParentNode)
		{
			CDataType cDataType = getDataTypeFromList(cSubItem.m_DataTypeName); 
			if(cDataType == null)
				return;

			TreeNode cRtTreeNode = new TreeNode(cSubItem.Name + " (" + cDataType.Name + ")");

			CTreeNodeInfo treeNodeInfo = new CTreeNodeInfo();
			treeNodeInfo.strSymbolName   = cSubItem.Name;
			treeNodeInfo.strDataTypeName = cSubItem.m_DataTypeName;
			cRtTreeNode.Tag = treeNodeInfo;//ML-3116

			switch(BEC_ADSDef.GetElementType(cDataType.ElementType))
			{
				case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
					cRtTreeNode.ImageIndex = 0;
					break;
				case ELEMENT_TYPE.DATA_TYPE_ARRAY:
					cRtTreeNode.ImageIndex = 1;
					break;
				case ELEMENT_TYPE.DATA_TYPE_UDEF:
					cRtTreeNode.ImageIndex = 2;
					cRtTreeNode.Nodes.Add("Dummy").Tag = null;
					break;
			}

			cRtTreeNode.SelectedImageIndex = cRtTreeNode.ImageIndex;

			if(trParentNode != null)
			{
				trParentNode.Nodes.Add(cRtTreeNode);
			}
		}


		# endregion

		#region UpdateStatus, UpdateProgress, ShowProgress, SetProgressMax
		private void UpdateStatus()
		{
			lblStatus.Text = string.Empty;
		}
		
		/// <summary>
		/// The label is cleared first, so a failed resource lookup leaves it empty rather than
		/// stale.
		/// </summary>
		private void UpdateStatus(string resourceID)
		{
			lblStatus.Text      = string.Empty;
			//ML - 3117
			try
			{
				lblStatus.Text      = m_RM.GetString(resourceID);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Stops at Maximum; Update repaints at once because the work runs inside UI event
		/// handlers.
		/// </summary>
		private void UpdateProgress()
		{
			if(progressBar1.Value < progressBar1.Maximum)
			{
				progressBar1.Value += 1;
			}
			progressBar1.Update();
		}

		private void ShowProgress(bool bShow)
		{
			progressBar1.Visible = bShow;
		}

		/// <summary>
		/// Resets the value and shows the bar; every reading or adding loop calls this with its own
		/// item count.
		/// </summary>
		private void SetProgressMax(int MaxVal)
		{
			progressBar1.Value = 0;
			progressBar1.Maximum = MaxVal;

			ShowProgress(true);
		}
		#endregion

		#region btOKClick, btSelAll_Click, btnSelOne_Click, btUnSelOne_Click, btnUnSelAll_Click, lnkAvailUnSelAll_LinkClicked, lnkAvailSelAll_LinkClicked, lnkSelectedSelAll_LinkClicked, lnkSelectedUnSelAll_LinkClicked
		/// <summary>
		/// The dialog closes with OK only when OnOK succeeds.
		/// </summary>
		private void btOKClick(object sender, System.EventArgs e)
		{
			if(!OnOK(false))
				return;

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btSelAll_Click(object sender, System.EventArgs e)
		{
			SelectSymbols(true);
		}

		private void btnSelOne_Click(object sender, System.EventArgs e)
		{
			SelectSymbols(false);
		}

		private void btUnSelOne_Click(object sender, System.EventArgs e)
		{
			UnSelectSymbols(false);		
		}

		private void btnUnSelAll_Click(object sender, System.EventArgs e)
		{
			UnSelectSymbols(true);
		}

		private void lnkAvailSelAll_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			AvailableSymbolsSelect(true);
		}

		private void lnkAvailUnSelAll_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			AvailableSymbolsSelect(false);		
		}

		private void lnkSelectedSelAll_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			SelectedSymbolsSelect(true);		
		}

		private void lnkSelectedUnSelAll_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			SelectedSymbolsSelect(false);		
		}
		#endregion

		#region btImport_Click, CheckAllChildNodes, tvNodes_AfterCheck
		/// <summary>
		/// The path is trimmed and shown before import; the result of ImportFile is not checked
		/// here.
		/// </summary>
		private void btImport_Click(object sender, System.EventArgs e)
		{
			if(ImportFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				m_strTPYFile = ImportFileDialog.FileName.Trim();
				txtSymFile.Text = m_strTPYFile;
				ImportFile();
			}
		}

		/// <summary>
		/// Checks and colours every descendant, depth first. Setting Checked in code raises
		/// AfterCheck with action Unknown, which the handlers skip, so this does not recurse
		/// through events.
		/// </summary>
		private void CheckAllChildNodes(TreeNode treeNode, bool nodeChecked) 
		{
			foreach (TreeNode node in treeNode.Nodes) 
			{
				node.Checked	 = nodeChecked;
				node.ForeColor   = nodeChecked?tvNodeSelected:tvNodeUnSelected; 
				if (node.Nodes.Count > 0) 
				{
					// If the current node has child nodes, call the CheckAllChildsNodes method recursively.
					this.CheckAllChildNodes(node, nodeChecked);
				}
			}
		}

		/// <summary>
		/// Runs only for user actions. A child node is forced back to its parent's state, so a
		/// member cannot be checked on its own. The reassignment raises another AfterCheck with
		/// action Unknown, which is ignored.
		/// </summary>
		private void treeViewAvailable_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(e.Action != TreeViewAction.Unknown)
			{
				if(e.Node.Parent != null)
				{
					e.Node.Checked = e.Node.Parent.Checked;
				}
				if(e.Node.Nodes.Count > 0)
				{
					// If the current node has child nodes, call the CheckAllChildsNodes method recursively.
					this.CheckAllChildNodes(e.Node, e.Node.Checked);
				}

				e.Node.ForeColor = e.Node.Checked ? tvNodeSelected : tvNodeUnSelected;
			}
		}

		/// <summary>
		/// Same rules as the available tree: children follow their parent and only user actions are
		/// handled.
		/// </summary>
		private void treeViewSelected_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(e.Action != TreeViewAction.Unknown)
			{
				if(e.Node.Parent != null)
				{
					e.Node.Checked = e.Node.Parent.Checked;
				}
				if(e.Node.Nodes.Count > 0)
				{
					// If the current node has child nodes, call the CheckAllChildsNodes method recursively.
					this.CheckAllChildNodes(e.Node, e.Node.Checked);
				}

				e.Node.ForeColor = e.Node.Checked ? tvNodeSelected : tvNodeUnSelected;
			}
		}
		#endregion

		#region treeViewAvailable_BeforeExpand, treeViewSelected_BeforeExpand, treeView_BeforeExpand
		private void treeViewAvailable_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			treeViewBeforeExpand(sender, e);
		}

		private void treeViewSelected_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			treeViewBeforeExpand(sender, e);
		}

		/// <summary>
		/// A first child with a null Tag is the placeholder, so the node has not been expanded yet;
		/// real member nodes carry a CTreeNodeInfo and stop the rebuild. The placeholder is removed
		/// and the members of the node's data type are added. Exceptions are swallowed, which can
		/// leave the node with no children.
		/// </summary>
		private void treeViewBeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			if(e.Node.Nodes[0].Tag != null)
			{
				return;
			}

			try
			{
				e.Node.Nodes.Clear();
				CDataType cDataType = getDataTypeFromList( ( (CTreeNodeInfo)e.Node.Tag ).strDataTypeName); 
				if(cDataType != null)
				{
					foreach(CSubItem subItem in cDataType.SubItems)
					{
						UpdateTree(subItem, e.Node);
					}
				}
			}
			catch(Exception)
			{
			}
		}

		#endregion

		/// <summary>
		/// Asks whether to save the collected errors. The default log name is the symbol file path
		/// without its extension, and the dialog's default extension "log" is added to it. The
		/// storage figures are read after the import has changed storage, and any failure is shown
		/// in a message box.
		/// </summary>
		private void LogFailedData(ArrayList alErrorInfo)
		{
			try
			{
				if(alErrorInfo.Count > 0)
				{
					string strMessage = String.Format(m_RM.GetString("CONF_MSG_LOG_ERRORS"),alErrorInfo.Count);
					if(DialogResult.Yes == MessageBox.Show(strMessage, m_RM.GetString("ERR_MSG_SYM_FILE_TITLE"),MessageBoxButtons.YesNo))
					{
						// The default log name is the symbol file path without its extension.
						SaveFileDialog.FileName = Path.Combine(Path.GetDirectoryName(m_strTPYFile), Path.GetFileNameWithoutExtension(m_strTPYFile));

						if(SaveFileDialog.ShowDialog() != DialogResult.OK)
							return;

						StreamWriter swLogFile = new StreamWriter(SaveFileDialog.FileName);

						swLogFile.WriteLine("TPY Symbol Import Log File");
						swLogFile.WriteLine("--------------------------");
						swLogFile.WriteLine(string.Empty);
						swLogFile.WriteLine("Created On: " + DateTime.Now);
						swLogFile.WriteLine("Symbol File Name: " + m_strTPYFile);
						swLogFile.WriteLine(string.Empty);
						swLogFile.WriteLine(string.Empty);
						swLogFile.WriteLine("Storage Information:");
						
						uint nSize = m_DriverStorage.CalculateByteLength();
						// Integer division: 5000 bytes are written as 4 KB, while exactly 1024
						// stays "1024 Bytes".
						if(nSize > 1024)
						{
							nSize /= 1024;
							swLogFile.WriteLine(string.Format("\tSize: {0} KB",nSize));
						}
						else
						{
							swLogFile.WriteLine(string.Format("\tSize: {0} Bytes",nSize));
						}

						swLogFile.WriteLine(string.Format("\tDataType Count: {0}", m_DriverStorage.DataTypeCount));
						swLogFile.WriteLine(string.Format("\tSymbol Count: {0}", m_DriverStorage.SymbolCount));
						swLogFile.WriteLine(string.Empty);

						swLogFile.WriteLine("Error Details:");
						swLogFile.WriteLine(string.Empty);
						swLogFile.WriteLine(string.Empty);
						
						for(int i=0;i<m_arErrorInfo.Count;i++)
						{
							CErrorInfo infoErr = (CErrorInfo)alErrorInfo[i];
							swLogFile.WriteLine("\t" + infoErr.ErrorMessage);
						}
						swLogFile.WriteLine(string.Empty); 
						swLogFile.WriteLine(" -= End =- ");
						swLogFile.Flush();
						swLogFile.Close();
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message, m_RM.GetString("ERR_MSG_SYM_FILE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Every type name from BOOL to UDEF starts as shown, which relies on those enum values
		/// being contiguous.
		/// </summary>
		private void InitDataTypesFilterList()
		{
			m_DataTypesFilterList.Clear();

			//Populate the default data types with "true" meaning to display 
			for(int i = (int)BEC_ADS_DATATYPES.DT_BOOL;i<=(int)BEC_ADS_DATATYPES.DT_UDEF;i++)
			{
				m_DataTypesFilterList[BEC_ADSDef.DATA_TYPE_NAMES[i]] = true;
			}
		}

		/// <summary>
		/// On OK the returned map replaces the filter and only the available tree is rebuilt; the
		/// selected symbols stay as they are. The using declaration disposes the dialog when the
		/// method returns.
		/// </summary>
		private void lnkOption_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			using DataTypeSelection dlg = new DataTypeSelection();
			dlg.SetDataTypesShowList(m_DataTypesFilterList);
			dlg.UpdateDataTypeShowGrid();
			if(DialogResult.OK == dlg.ShowDialog())
			{
				m_DataTypesFilterList = dlg.GetDataTypesShowList();
				UpdateAvailableTreeView();
			}
		}
	}
}
