// Stands in for the host editor's SDK (tag-data framework), which cannot be had: the tag
// main-info dialog of a tag file, its buttons, and the small dialogs they use.
using System;
using System.Drawing;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;
using BradeVel.BaseClasses.EditDriver.TagData.Information;
using BradeVel.BaseClasses.EditDriver.TagData.Form;

namespace BradeVel.BaseClasses.EditDriver.TagData.Form
{
	/// <summary>A dialog with an OK/Cancel panel at its foot; the content comes from a factory.</summary>
	public class TagDataDialog : System.Windows.Forms.Form
	{
		protected Panel _pnlOKCancel = new Panel();
		protected Button _OKButton = new Button();
		protected Button _CancelButton = new Button();

		public TagDataDialog()
		{
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			MinimizeBox = false;
			ClientSize = new Size(560, 440);
			_pnlOKCancel.Dock = DockStyle.Bottom;
			_pnlOKCancel.Height = 40;
			_OKButton.Text = "OK";
			_OKButton.Name = "_OKButton";
			_CancelButton.Text = "Cancel";
			_CancelButton.Name = "_CancelButton";
			_CancelButton.DialogResult = DialogResult.Cancel;
			_OKButton.SetBounds(_pnlOKCancel.Width - 180, 8, 80, 26);
			_CancelButton.SetBounds(_pnlOKCancel.Width - 90, 8, 80, 26);
			_OKButton.Anchor = _CancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_OKButton.Click += delegate { if (OnOK()) DialogResult = DialogResult.OK; };
			_pnlOKCancel.Controls.Add(_OKButton);
			_pnlOKCancel.Controls.Add(_CancelButton);
			Controls.Add(_pnlOKCancel);
			CancelButton = _CancelButton;
		}

		/// <summary>Takes over what the dialog holds; false keeps it open.</summary>
		protected virtual bool OnOK()
		{
			return true;
		}

		/// <summary>Widens a combo box's list to its longest entry.</summary>
		public static void FitDropDownWidth(ComboBox box)
		{
			int width = box.Width;
			using (Graphics g = box.CreateGraphics())
			{
				foreach (object item in box.Items)
					width = Math.Max(width, (int)g.MeasureString(item.ToString(), box.Font).Width + 20);
			}
			box.DropDownWidth = width;
		}

		/// <summary>Puts the content above the OK/Cancel panel.</summary>
		protected void SetContent(System.Windows.Forms.Control content)
		{
			content.Dock = DockStyle.Fill;
			Controls.Add(content);
			content.BringToFront();
		}
	}

	public class TagMainInfoForm : TagDataDialog
	{
		private TagMainInfoControl m_Control;

		public TagMainInfoForm()
		{
			Text = "Tag Data";
			ClientSize = new Size(640, 480);
		}

		protected virtual TagMainInfoControl NewTagMainInfoControl()
		{
			return new TagMainInfoControl();
		}

		public void Initialize(IDriverProperty dp, DriverTagData dtd, TagFile file)
		{
			Initialize(dp, dtd, file, null);
		}

		public void Initialize(IDriverProperty dp, DriverTagData dtd, TagFile file, UsingTagInfomation usingTagInfo)
		{
			if (m_Control == null)
			{
				m_Control = NewTagMainInfoControl();
				SetContent(m_Control);
			}
			UsingTagInfomation = usingTagInfo;
			m_Control.Initialize(dp, file, usingTagInfo);
		}

		public UsingTagInfomation UsingTagInfomation { get; private set; }

		/// <summary>-3 when the dialog changed the tag file, else 0.</summary>
		public int ChangeTagStatus
		{
			get { return m_Control != null && m_Control.Changed ? -3 : 0; }
		}

		public TagMainInfoControl Control
		{
			get { return m_Control; }
		}

		protected override bool OnOK()
		{
			return m_Control.TakeName();
		}
	}

	/// <summary>Asks whether to delete a tag in use: Yes, Yes to all, No, No to all.</summary>
	public class TagDataConfirmForm : System.Windows.Forms.Form
	{
		public enum TagDataDialogResult { NONE, YES, YESALL, NO, NOALL }

		public TagDataConfirmForm(string caption, string message, Icon icon)
		{
			Text = caption;
			ClientSize = new Size(420, 110);
			StartPosition = FormStartPosition.CenterScreen;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			PictureBox picture = new PictureBox();
			picture.SetBounds(12, 12, 32, 32);
			picture.Image = icon.ToBitmap();
			Label label = new Label();
			label.SetBounds(56, 12, 352, 50);
			label.Text = message;
			Controls.Add(picture);
			Controls.Add(label);
			string[] texts = { "Yes", "Yes to all", "No", "No to all" };
			for (int i = 0; i < texts.Length; i++)
			{
				TagDataDialogResult result = (TagDataDialogResult)(i + 1);
				Button button = new Button();
				button.Text = texts[i];
				button.SetBounds(12 + i * 102, 72, 96, 26);
				button.Click += delegate { DlgResult = result; Close(); };
				Controls.Add(button);
			}
		}

		public TagDataDialogResult DlgResult { get; private set; }
	}

	/// <summary>Shows the progress of a long job.</summary>
	public class TagDataProgressForm : System.Windows.Forms.Form
	{
		private readonly ProgressBar m_Bar = new ProgressBar();
		private readonly Timer m_Timer = new Timer();
		private ICounterOwner m_Owner;

		public TagDataProgressForm()
		{
			Text = "Progress";
			ClientSize = new Size(300, 40);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.CenterScreen;
			m_Bar.SetBounds(10, 10, 280, 20);
			Controls.Add(m_Bar);
			m_Timer.Interval = 100;
			m_Timer.Tick += delegate
			{
				Counter counter = m_Owner == null ? null : m_Owner.Counter;
				if (counter == null || counter.Maximum <= counter.Minimum) return;
				m_Bar.Minimum = counter.Minimum;
				m_Bar.Maximum = counter.Maximum;
				m_Bar.Value = counter.Value;
			};
			m_Timer.Start();
		}

		public void SetCounterOwner(ICounterOwner owner)
		{
			m_Owner = owner;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) m_Timer.Dispose();
			base.Dispose(disposing);
		}
	}
}

namespace BradeVel.BaseClasses.EditDriver.TagData.Control
{
	/// <summary>
	/// A tag file's name and pages, with the buttons that import, add, edit and delete tags and
	/// edit data types; each button calls the driver's overrides.
	/// </summary>
	public class TagMainInfoControl : UserControl
	{
		protected Panel _TagDataNamePanel = new Panel();
		protected Label _TagDataNameTitle = new Label();
		protected TextBox _TagDataName = new TextBox();
		protected Panel _ButtonSetPanel = new Panel();
		protected GroupBox _MainListGroup = new GroupBox();
		protected TagListViewControl _TagListView;
		protected Button _ImportButton, _AddButton, _EditButton, _DeleteButton, _DataTypeButton, _UpdateButton, _ExpandAllButton, _CollapseAllButton;
		protected TagFile _TagFile;
		protected IDriverProperty _DrvProp;
		protected IDriverAPIs _DrvAPIs;
		protected UsingTagInfomation _UsingTagInfo;

		public bool ViewMode { get; set; }
		public bool Changed { get; private set; }

		public TagMainInfoControl()
		{
			Size = new Size(640, 440);
			_TagDataNameTitle.Text = "Tag file name";
			_TagDataNameTitle.SetBounds(8, 10, 110, 20);
			_TagDataName.Name = "_TagDataName";
			_TagDataName.SetBounds(120, 8, 300, 20);
			_TagDataNamePanel.Controls.Add(_TagDataNameTitle);
			_TagDataNamePanel.Controls.Add(_TagDataName);
			_TagDataNamePanel.Dock = DockStyle.Top;
			_TagDataNamePanel.Height = 36;
			_ButtonSetPanel.Dock = DockStyle.Right;
			_ButtonSetPanel.Width = 110;
			_ImportButton = AddButton("Import...", "_ImportButton", 0, delegate { ImportTags(); });
			_AddButton = AddButton("Add...", "_AddButton", 1, delegate { AddTag(); });
			_EditButton = AddButton("Edit...", "_EditButton", 2, delegate { if (EditTag()) Changed = true; UpdateButtonEnabled(); });
			_DeleteButton = AddButton("Delete", "_DeleteButton", 3, delegate { if (DeleteTag()) Changed = true; UpdateButtonEnabled(); });
			_DataTypeButton = AddButton("Data type...", "_DataTypeButton", 4, delegate { EditDataType(); });
			_UpdateButton = AddButton("Update", "_UpdateButton", 5, delegate { ShowFile(); });
			_ExpandAllButton = AddButton("Expand all", "_ExpandAllButton", 6, delegate { CurrentView().ExpandAll(true); });
			_CollapseAllButton = AddButton("Collapse all", "_CollapseAllButton", 7, delegate { CurrentView().ExpandAll(false); });
			_MainListGroup.Dock = DockStyle.Fill;
			_MainListGroup.Text = "Tag data";
			Controls.Add(_MainListGroup);
			Controls.Add(_ButtonSetPanel);
			Controls.Add(_TagDataNamePanel);
		}

		private Button AddButton(string text, string name, int row, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.Name = name;
			button.SetBounds(10, 12 + row * 32, 92, 26);
			button.Click += click;
			_ButtonSetPanel.Controls.Add(button);
			return button;
		}

		private TreeListView CurrentView()
		{
			return _TagListView.GetTreeListView(_TagListView.GetCurrentPage());
		}

		public TagListViewControl TagListView
		{
			get { return _TagListView; }
		}

		public void Initialize(IDriverProperty dp, TagFile file, UsingTagInfomation usingTagInfo)
		{
			_DrvProp = dp;
			_DrvAPIs = dp is DriverProperty ? ((DriverProperty)dp).DriverAPIs(((DriverProperty)dp).CurrentDriverID) : null;
			_TagFile = file;
			_UsingTagInfo = usingTagInfo;
			_TagDataName.Text = file.Name;
			_ImportButton.Enabled = _AddButton.Enabled = _DataTypeButton.Enabled = !ViewMode;
			if (_TagListView == null)
			{
				_TagListView = NewTagListViewControl();
				_TagListView.Dock = DockStyle.Fill;
				_TagListView.SelectionChanged += delegate { UpdateButtonEnabled(); };
				_TagListView.ItemDoubleClick += delegate
				{
					if (!ViewMode && _TagListView.GetCurrentPage() == TAGLISTVIEW_PAGE_INFO.KIND.TAG && EditTag()) Changed = true;
				};
				_MainListGroup.Controls.Add(_TagListView);
			}
			ShowFile();
		}

		private void ShowFile()
		{
			_TagListView.SetTagFile(_TagFile, t => AddressInfoToTagView(t, t.AddressInfo));
			UpdateButtonEnabled();
		}

		/// <summary>Takes the name from its box; false when it is empty.</summary>
		public bool TakeName()
		{
			string name = _TagDataName.Text.Trim();
			if (name.Length == 0) return false;
			if (name != _TagFile.Name) Changed = true;
			_TagFile.Name = name;
			return true;
		}

		/// <summary>The address a tag shows: its group and offset words.</summary>
		protected object AddressInfoToTagView(TagInfo tag, object addressInfo)
		{
			return tag.Info2 == 0 && tag.Info1 == 0 ? string.Empty : string.Format("{0}:{1}", tag.Info2, tag.Info1);
		}

		protected bool NeedConfirmDelete(TagDataConfirmForm.TagDataDialogResult result)
		{
			return result != TagDataConfirmForm.TagDataDialogResult.YESALL && result != TagDataConfirmForm.TagDataDialogResult.NOALL;
		}

		protected bool CanDeleteTag(TagDataConfirmForm.TagDataDialogResult result)
		{
			return result == TagDataConfirmForm.TagDataDialogResult.YES || result == TagDataConfirmForm.TagDataDialogResult.YESALL;
		}

		protected bool DeleteTagInfo(TagInfo tag)
		{
			if (!_TagFile.RemoveTagInfo(tag)) return false;
			_TagListView.RemoveTagInfo(tag);
			return true;
		}

		private void ImportTags()
		{
			using (TagImportForm form = NewTagImportForm())
			{
				form.Initialize(_DrvProp, _DrvAPIs, _TagFile, 0);
				if (form.ShowDialog(FindForm()) == DialogResult.OK)
				{
					Changed = true;
					ShowFile();
				}
			}
		}

		private void AddTag()
		{
			using (EditTagForm form = NewEditTagForm())
			{
				form.Initialize(_TagFile, null, _DrvAPIs, false);
				if (form.ShowDialog(FindForm()) == DialogResult.OK)
				{
					TagInfo tag = form.GetTagInfo();
					_TagListView.AddTagInfo(tag, AddressInfoToTagView(tag, form.GetAddressInfo(tag)));
					Changed = true;
					UpdateButtonEnabled();
				}
			}
		}

		private void EditDataType()
		{
			using (EditDataTypeForm form = NewEditDataTypeForm())
			{
				TagDataType selected = null;
				if (_TagListView.GetCurrentPage() == TAGLISTVIEW_PAGE_INFO.KIND.DATATYPE && _TagListView.SeletedDataTypeInfo().Count > 0)
					selected = _TagListView.SeletedDataTypeInfo()[0].Tag as TagDataType;
				form.Initialize(_TagFile, selected);
				if (form.ShowDialog(FindForm()) == DialogResult.OK)
				{
					Changed = true;
					ShowFile();
				}
			}
		}

		protected virtual TagImportForm NewTagImportForm() { return new TagImportForm(); }
		protected virtual TagListViewControl NewTagListViewControl() { return new TagListViewControl(); }
		protected virtual EditTagForm NewEditTagForm() { return new EditTagForm(); }
		protected virtual EditDataTypeForm NewEditDataTypeForm() { return new EditDataTypeForm(); }
		protected virtual void UpdateButtonEnabled() { }
		protected virtual bool EditTag() { return false; }
		protected virtual bool DeleteTag() { return false; }
	}
}
