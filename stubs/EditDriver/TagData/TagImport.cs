// Stands in for the host editor's SDK (tag-data framework), which cannot be had: the import of
// a PLC's tag file into a tag file: choose a file, let the driver analyse it, filter, import.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;

namespace BradeVel.BaseClasses.EditDriver.TagData.Form
{
	public class TagImportForm : TagDataDialog
	{
		private TagImportControl m_Control;

		public TagImportForm()
		{
			Text = "Import Tags";
			ClientSize = new Size(620, 460);
		}

		protected virtual TagImportControl NewTagImportControl()
		{
			return new TagImportControl();
		}

		public TagImportControl Control
		{
			get { return m_Control; }
		}

		public void Initialize(IDriverProperty dp, IDriverAPIs DrvAPIs, TagFile File, uint MyPlcCode)
		{
			if (m_Control == null)
			{
				m_Control = NewTagImportControl();
				SetContent(m_Control);
			}
			m_Control.Initialize(dp, DrvAPIs, File, MyPlcCode);
		}

		protected override bool OnOK()
		{
			return m_Control.Import();
		}
	}

	/// <summary>Chooses the analysed scopes and data types that an import takes.</summary>
	public class FilterOptionForm : TagDataDialog
	{
		protected CheckedListBox _ScopeCheckList = new CheckedListBox();
		protected CheckedListBox _DataTypeCheckList = new CheckedListBox();

		public FilterOptionForm()
		{
			Text = "Filter";
			ClientSize = new Size(460, 320);
			Label scopes = new Label(), types = new Label();
			scopes.Text = "Scopes";
			types.Text = "Data types";
			scopes.SetBounds(8, 8, 210, 18);
			types.SetBounds(236, 8, 210, 18);
			_ScopeCheckList.Name = "_ScopeCheckList";
			_DataTypeCheckList.Name = "_DataTypeCheckList";
			_ScopeCheckList.CheckOnClick = _DataTypeCheckList.CheckOnClick = true;
			_ScopeCheckList.SetBounds(8, 28, 216, 240);
			_DataTypeCheckList.SetBounds(236, 28, 216, 240);
			Controls.AddRange(new System.Windows.Forms.Control[] { scopes, types, _ScopeCheckList, _DataTypeCheckList });
		}

		public void Initialize(ArrayList ScopeList, ArrayList DataTypeList, IDriverProperty dp, uint MyPlcCode)
		{
			_ScopeCheckList.Items.Clear();
			_DataTypeCheckList.Items.Clear();
			foreach (ScopeInfo scope in SortScopes(ScopeList)) _ScopeCheckList.Items.Add(NewScopeInfoItem(scope), true);
			foreach (TagDataType type in DataTypeList) _DataTypeCheckList.Items.Add(type.Name, true);
		}

		/// <summary>The list entry that shows a scope.</summary>
		protected virtual ScopeInfoItem NewScopeInfoItem(ScopeInfo scope)
		{
			return new ScopeInfoItem(false, scope);
		}

		/// <summary>The order in which the scopes are offered.</summary>
		protected virtual ArrayList SortScopes(ArrayList ScopeList)
		{
			return ScopeList;
		}

		public bool IsScopeChosen(string name)
		{
			for (int i = 0; i < _ScopeCheckList.Items.Count; i++)
				if (((ScopeInfoItem)_ScopeCheckList.Items[i]).Name == name) return _ScopeCheckList.GetItemChecked(i);
			return true;
		}

		public bool IsDataTypeChosen(string name)
		{
			int index = _DataTypeCheckList.Items.IndexOf(name);
			return index < 0 || _DataTypeCheckList.GetItemChecked(index);
		}
	}
}

namespace BradeVel.BaseClasses.EditDriver.TagData.Control
{
	/// <summary>
	/// Choose a file, analyse it (the driver's AnalyzeVender reads it into data types, tags and
	/// scopes), filter, and import what is chosen into the tag file.
	/// </summary>
	public class TagImportControl : UserControl
	{
		protected Panel _SelectImportFilePanel = new Panel();
		protected Panel _FilterOptionPanel = new Panel();
		protected OpenFileDialog _SelectImportFilePathDialog = new OpenFileDialog();
		protected TextBox _ImportFilePath = new TextBox();
		protected CheckBox _UseLogFile = new CheckBox();
		protected ImportLog _AnalyzeLog;
		protected ImportLog _ImportLog;
		protected Form.FilterOptionForm _FilterDialog;
		protected ArrayList _ScopeList = new ArrayList();
		protected ArrayList _DataTypeList = new ArrayList();
		protected ArrayList _TagList = new ArrayList();
		protected IDriverProperty _DrvProp;
		protected IDriverAPIs _DrvAPIs;
		protected TagFile _TagFile;
		protected uint _MyPlcCode;
		private TagListViewControl m_AnalyzeList;

		public TagImportControl()
		{
			Size = new Size(610, 420);
			_SelectImportFilePanel.SetBounds(0, 0, 610, 36);
			Label label = new Label();
			label.Text = "File";
			label.SetBounds(8, 12, 40, 18);
			_ImportFilePath.Name = "_ImportFilePath";
			_ImportFilePath.SetBounds(50, 8, 380, 20);
			_ImportFilePath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Button browse = new Button(), analyze = new Button();
			browse.Text = "Browse...";
			browse.Name = "_BrowseButton";
			browse.SetBounds(436, 6, 80, 24);
			browse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			browse.Click += delegate
			{
				if (_SelectImportFilePathDialog.ShowDialog(FindForm()) == DialogResult.OK)
				{
					_ImportFilePath.Text = _SelectImportFilePathDialog.FileName;
					Analyze();
				}
			};
			analyze.Text = "Analyse";
			analyze.Name = "_AnalyzeButton";
			analyze.SetBounds(522, 6, 80, 24);
			analyze.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			analyze.Click += delegate { Analyze(); };
			_SelectImportFilePanel.Controls.AddRange(new System.Windows.Forms.Control[] { label, _ImportFilePath, browse, analyze });
			_SelectImportFilePanel.Dock = DockStyle.Top;
			_SelectImportFilePanel.Height = 36;
			Button filter = new Button();
			filter.Text = "Filter...";
			filter.Name = "_FilterButton";
			filter.SetBounds(8, 6, 80, 24);
			filter.Click += delegate
			{
				Form.FilterOptionForm form = NewFilterOptionForm();
				form.ShowDialog(FindForm());
			};
			_UseLogFile.Text = "Write an import log";
			_UseLogFile.Name = "_UseLogFile";
			_UseLogFile.SetBounds(100, 8, 200, 20);
			_FilterOptionPanel.Controls.Add(filter);
			_FilterOptionPanel.Controls.Add(_UseLogFile);
			_FilterOptionPanel.Dock = DockStyle.Bottom;
			_FilterOptionPanel.Height = 36;
			Controls.Add(_FilterOptionPanel);
			Controls.Add(_SelectImportFilePanel);
		}

		public TagListViewControl AnalyzeList
		{
			get { return m_AnalyzeList; }
		}

		public virtual void Initialize(IDriverProperty dp, IDriverAPIs DrvAPIs, TagFile File, uint MyPlcCode)
		{
			_DrvProp = dp;
			_DrvAPIs = DrvAPIs;
			_TagFile = File;
			_MyPlcCode = MyPlcCode;
			_SelectImportFilePathDialog.Filter = TagDef.GetString("IMPORT_FILTER_MODEL");
			if (m_AnalyzeList == null)
			{
				m_AnalyzeList = NewAnalyzeTagListView();
				m_AnalyzeList.Dock = DockStyle.Fill;
				Controls.Add(m_AnalyzeList);
				m_AnalyzeList.BringToFront();
			}
		}

		/// <summary>The filter index of the editor's own tag file format.</summary>
		protected virtual int GetProEXFormatImportFilterIndex
		{
			get { return 1; }
		}

		protected virtual TagListViewControl NewAnalyzeTagListView()
		{
			return new TagListViewControl();
		}

		/// <summary>Reads the chosen file into data types, tags and scopes.</summary>
		protected virtual ImportLog AnalyzeVender(Form.TagDataProgressForm progDlg, ImportFileInfo importFileInfo,
			out ExportDriverInfo ExportInfo, out ArrayList DataTypeList, out ArrayList TagList,
			out ArrayList ScopeList, out ArrayList AddrInfoList)
		{
			ExportInfo = null;
			DataTypeList = new ArrayList();
			TagList = new ArrayList();
			ScopeList = new ArrayList();
			AddrInfoList = new ArrayList();
			return new ImportLog(ImportLog.WorkKind.Analyze, importFileInfo.FilePath);
		}

		/// <summary>Analyses the file in the path box: the editor's own format, or the driver's.</summary>
		public void Analyze()
		{
			string path = _ImportFilePath.Text;
			if (path.Length == 0) return;
			_FilterDialog = null;
			ArrayList addresses;
			ExportDriverInfo info;
			if (_SelectImportFilePathDialog.FilterIndex == GetProEXFormatImportFilterIndex && File.Exists(path))
			{
				TagFile own = _DrvProp.NewTagFileHelper();
				_AnalyzeLog = new ImportLog(ImportLog.WorkKind.Analyze, path);
				try
				{
					own.Import(File.ReadAllText(path));
				}
				catch (Exception ex)
				{
					_AnalyzeLog.FatalError = TagDef.GetErrorCodeFromErrorException(ex);
				}
				_DataTypeList = new ArrayList(own.DataTypes);
				_TagList = new ArrayList(own.TagInfos);
				_ScopeList = new ArrayList(own.ScopeInfos);
			}
			else
			{
				using (Form.TagDataProgressForm progress = new Form.TagDataProgressForm())
				{
					_AnalyzeLog = AnalyzeVender(progress, new ImportFileInfo { FilePath = path }, out info, out _DataTypeList, out _TagList, out _ScopeList, out addresses);
				}
			}
			if (_AnalyzeLog.FatalError != 0)
			{
				_DataTypeList = new ArrayList();
				_TagList = new ArrayList();
				_ScopeList = new ArrayList();
			}
			TagFile shown = _DrvProp.NewTagFileHelper();
			foreach (ScopeInfo scope in _ScopeList) shown.AddScopeInfo(scope, true);
			foreach (TagDataType type in _DataTypeList) shown.AddTagDataType(type, true);
			foreach (TagInfo tag in _TagList) shown.TagInfos.Add(tag);
			m_AnalyzeList.SetTagFile(shown, t => t.Info2 == 0 && t.Info1 == 0 ? string.Empty : string.Format("{0}:{1}", t.Info2, t.Info1));
			AnalyzeCompleteShowDlg();
		}

		protected virtual void AnalyzeCompleteShowDlg()
		{
			if (_AnalyzeLog == null) return;
			string message = _AnalyzeLog.FatalError != 0 ? TagDef.GetErrorString(_AnalyzeLog.FatalError, string.Empty) : TagDef.GetString("MSG_ANALYZE_SUCCESS");
			MessageBox.Show(FindForm(), message, ParentForm.Text, MessageBoxButtons.OK,
				_AnalyzeLog.FatalError != 0 ? MessageBoxIcon.Error : MessageBoxIcon.Information);
		}

		protected virtual Form.FilterOptionForm NewFilterOptionForm()
		{
			if (_FilterDialog == null)
			{
				_FilterDialog = new Form.FilterOptionForm();
				_FilterDialog.Initialize(_ScopeList, _DataTypeList, _DrvProp, _MyPlcCode);
			}
			return _FilterDialog;
		}

		/// <summary>Imports the analysed data that the filter lets through; false when there is none.</summary>
		public bool Import()
		{
			if (_AnalyzeLog == null || _AnalyzeLog.FatalError != 0) return false;
			ArrayList scopes = new ArrayList(), types = new ArrayList(), tags = new ArrayList();
			foreach (ScopeInfo scope in _ScopeList)
				if (_FilterDialog == null || _FilterDialog.IsScopeChosen(scope.Name)) scopes.Add(scope);
			foreach (TagDataType type in _DataTypeList)
				if (_FilterDialog == null || _FilterDialog.IsDataTypeChosen(type.Name)) types.Add(type);
			foreach (TagInfo tag in _TagList)
				if (_FilterDialog == null || (_FilterDialog.IsScopeChosen(tag.ScopeName) && _FilterDialog.IsDataTypeChosen(tag.TypeName))) tags.Add(tag);
			_ImportLog = _AnalyzeLog;
			_TagFile.Import(scopes, types, tags, _ImportLog);
			ImportCompleteShowDlg();
			return true;
		}

		/// <summary>Writes the import log beside the imported file when asked; 0 when written.</summary>
		protected uint OutputImportLog(out string path)
		{
			path = string.Empty;
			if (!_UseLogFile.Checked || _ImportLog == null) return 0;
			path = Path.ChangeExtension(_ImportFilePath.Text, ".log.html");
			return _ImportLog.Output(path);
		}

		protected virtual void ImportCompleteShowDlg()
		{
			string path;
			OutputImportLog(out path);
			MessageBox.Show(FindForm(), TagDef.GetString("XML_INFO_IMPORT_SUCCESS"), ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
