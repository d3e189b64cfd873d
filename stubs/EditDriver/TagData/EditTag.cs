// Stands in for the host editor's SDK (tag-data framework), which cannot be had: the dialogs
// that add or edit a tag and add a scope.
using System;
using System.Drawing;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.BaseClasses.EditDriver.TagData.Control
{
	/// <summary>An entry of the scope list: a scope, or the entry that makes a new one.</summary>
	public class ScopeInfoItem
	{
		public ScopeInfoItem(bool isnew, ScopeInfo info)
		{
			IsNew = isnew;
			Info = info;
		}

		public bool IsNew { get; private set; }
		public ScopeInfo Info { get; private set; }
		public string Name { get { return Info == null ? string.Empty : Info.Name; } }

		public override string ToString()
		{
			return IsNew ? "<New scope...>" : Name;
		}
	}

	public class EditTagControl : UserControl
	{
		protected ComboBox _ScopeList = new ComboBox();
		protected TextBox _TagName = new TextBox();
		protected ComboBox _DataTypeList = new ComboBox();
		protected TagFile _TagFile;
		protected bool _EditMode;
		protected TagInfo _OldTagInfo;

		public EditTagControl()
		{
			AddRow("Scope", _ScopeList, "_ScopeList", 0);
			AddRow("Name", _TagName, "_TagName", 1);
			AddRow("Data type", _DataTypeList, "_DataTypeList", 2);
			_ScopeList.DropDownStyle = ComboBoxStyle.DropDownList;
			_ScopeList.SelectedIndexChanged += delegate(object sender, EventArgs e) { ScopeListSelectedIndexChanged(sender, e); };
		}

		private void AddRow(string title, System.Windows.Forms.Control box, string name, int row)
		{
			Label label = new Label();
			label.Text = title;
			label.SetBounds(12, 16 + row * 32, 90, 18);
			box.Name = name;
			box.SetBounds(110, 12 + row * 32, 300, 22);
			Controls.Add(label);
			Controls.Add(box);
		}

		public void Initialize(TagFile file, TagInfo tag, bool editMode)
		{
			_TagFile = file;
			_OldTagInfo = tag;
			_EditMode = editMode;
			_DataTypeList.Items.Clear();
			foreach (string name in TagDataType.BaseDataTypes) _DataTypeList.Items.Add(name);
			foreach (TagDataType type in file.DataTypes) _DataTypeList.Items.Add(type.Name);
			_TagName.Text = tag == null ? string.Empty : tag.Name;
			_DataTypeList.Text = tag == null ? string.Empty : tag.TypeName;
			UpdateScopeList();
		}

		protected bool NeedScope()
		{
			return _TagFile != null && _TagFile.IsSuportScopeInfo;
		}

		protected void ExpandWidthList(ComboBox box)
		{
			Form.TagDataDialog.FitDropDownWidth(box);
		}

		protected virtual Form.EditScopeForm NewEditScopeForm()
		{
			return new Form.EditScopeForm();
		}

		protected virtual void UpdateScopeList()
		{
			_ScopeList.Items.Clear();
			_ScopeList.Items.Add(new ScopeInfoItem(true, null));
			foreach (ScopeInfo scope in _TagFile.ScopeInfos) _ScopeList.Items.Add(new ScopeInfoItem(false, scope));
			SetDefaultScopeInfo();
		}

		/// <summary>The edited tag's scope, else the first scope.</summary>
		protected virtual void SetDefaultScopeInfo()
		{
			for (int i = 0; i < _ScopeList.Items.Count; i++)
			{
				ScopeInfoItem item = _ScopeList.Items[i] as ScopeInfoItem;
				if (item != null && !item.IsNew && (_OldTagInfo == null || string.Compare(item.Name, _OldTagInfo.ScopeName, true) == 0))
				{
					_ScopeList.SelectedIndex = i;
					return;
				}
			}
		}

		protected virtual void ScopeListSelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>The tag the boxes describe, or null with the reason why not.</summary>
		public TagInfo BuildTagInfo(out string error)
		{
			error = null;
			ScopeInfo scope = _TagFile.GetScopeInfo(_ScopeList.Text);
			string type = _DataTypeList.Text.Trim();
			if (scope == null)
			{
				error = TagDef.GetErrorString(33, _ScopeList.Text);
				return null;
			}
			if (!_TagFile.IsBaseDataType(type) && _TagFile.GetDataType(type) == null)
			{
				error = TagDef.GetString("MSG_ERROR_UNKNOWN_DATATYPE");
				return null;
			}
			TagInfo tag = _OldTagInfo != null ? _OldTagInfo.Clone() : _TagFile.NewTagInfoHelper();
			tag.Name = _TagName.Text.Trim();
			tag.TypeName = type;
			tag.ScopeName = scope.Name;
			tag.ScopeIndex = _TagFile.GetScopeIndex(scope.Name);
			bool same = _OldTagInfo != null && tag.HashKey.Equals(_OldTagInfo.HashKey);
			uint code = _TagFile.IsValidTagInfo(tag, same);
			if (code != 0)
			{
				error = TagDef.GetErrorString(code, tag.Name);
				return null;
			}
			return tag;
		}
	}
}

namespace BradeVel.BaseClasses.EditDriver.TagData.Form
{
	public class EditTagForm : TagDataDialog
	{
		private EditTagControl m_Control;
		private TagFile m_File;
		private TagInfo m_OldTag;
		private TagInfo m_NewTag;

		public EditTagForm()
		{
			ClientSize = new Size(440, 170);
		}

		protected virtual EditTagControl NewEditTagControl()
		{
			return new EditTagControl();
		}

		public EditTagControl Control
		{
			get { return m_Control; }
		}

		public virtual void Initialize(TagFile tagFile, TagInfo tagInfo, IDriverAPIs DrvAPIs, bool EditMode)
		{
			m_File = tagFile;
			m_OldTag = tagInfo;
			if (m_Control == null)
			{
				m_Control = NewEditTagControl();
				SetContent(m_Control);
			}
			m_Control.Initialize(tagFile, tagInfo, EditMode);
		}

		/// <summary>Puts the tag into the file in place of the edited one; a refused tag keeps the dialog open.</summary>
		protected override bool OnOK()
		{
			string error;
			TagInfo tag = m_Control.BuildTagInfo(out error);
			if (tag == null)
			{
				MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			if (m_OldTag != null) m_File.RemoveTagInfo(m_OldTag);
			m_File.AddTagInfo(tag, true);
			m_NewTag = tag;
			return true;
		}

		public TagInfo GetTagInfo()
		{
			return m_NewTag;
		}

		public object GetAddressInfo(TagInfo tag)
		{
			return m_OldTag == null ? null : m_OldTag.AddressInfo;
		}
	}

	public class EditScopeForm : TagDataDialog
	{
		private readonly TextBox m_Name = new TextBox();
		private TagFile m_File;
		private ScopeInfo m_Scope;

		public EditScopeForm()
		{
			Text = "Scope";
			ClientSize = new Size(360, 90);
			Label label = new Label();
			label.Text = "Name";
			label.SetBounds(12, 16, 60, 18);
			m_Name.Name = "_ScopeName";
			m_Name.SetBounds(80, 12, 260, 20);
			Controls.Add(label);
			Controls.Add(m_Name);
		}

		public void Initialize(TagFile file, ScopeInfo info, bool EditMode)
		{
			m_File = file;
			m_Name.Text = info == null ? string.Empty : info.Name;
		}

		protected override bool OnOK()
		{
			ScopeInfo scope = new ScopeInfo(m_File.IsUseUnicodeString);
			scope.Name = m_Name.Text.Trim();
			uint code = m_File.IsValidScopeInfo(scope, false);
			if (code != 0)
			{
				MessageBox.Show(this, TagDef.GetErrorString(code, scope.Name), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			m_File.AddScopeInfo(scope, false);
			m_Scope = scope;
			return true;
		}

		public ScopeInfo GetScopeInfo()
		{
			return m_Scope;
		}
	}
}
