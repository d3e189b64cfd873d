// Stands in for the host editor's SDK (tag-data framework), which cannot be had: the dialog
// that adds a data type to a tag file, with its array and string editors.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.DataTypes;
using BradeVel.BaseClasses.EditDriver.TagData.Control.DataGridViewElements;

namespace BradeVel.BaseClasses.EditDriver.TagData.Control.DataGridViewElements
{
	/// <summary>A grid column of whole numbers between Minimum and Maximum.</summary>
	public class DGVNumericUpDownColumn : DataGridViewTextBoxColumn
	{
		public decimal Minimum { get; set; }
		public decimal Maximum { get; set; } = 100;
	}
}

namespace BradeVel.BaseClasses.EditDriver.TagData.Control.DataTypes
{
	/// <summary>Edits an array type: its base type and its dimensions' bounds.</summary>
	public class ArrayDataTypeControl : UserControl
	{
		protected readonly EditDataTypeControl _Parent;
		protected ComboBox _BaseTypeList = new ComboBox();
		protected NumericUpDown _Dimensions = new NumericUpDown();
		private readonly DataGridView m_Grid = new DataGridView();
		private int m_MaxDimension = 3;

		public ArrayDataTypeControl(EditDataTypeControl parent)
		{
			_Parent = parent;
			Label baseLabel = new Label(), dimLabel = new Label();
			baseLabel.Text = "Base type";
			baseLabel.SetBounds(0, 4, 90, 18);
			_BaseTypeList.Name = "_BaseTypeList";
			_BaseTypeList.SetBounds(96, 0, 220, 22);
			dimLabel.Text = "Dimensions";
			dimLabel.SetBounds(0, 34, 90, 18);
			_Dimensions.Name = "_Dimensions";
			_Dimensions.SetBounds(96, 30, 60, 22);
			_Dimensions.Minimum = 1;
			_Dimensions.ValueChanged += delegate { SetRows((int)_Dimensions.Value); };
			m_Grid.Name = "dgvArrayScale";
			m_Grid.SetBounds(0, 60, 320, 150);
			m_Grid.AllowUserToAddRows = false;
			m_Grid.Columns.Add(new DGVNumericUpDownColumn { HeaderText = "Lower bound", Minimum = 0, Maximum = 32767 });
			m_Grid.Columns.Add(new DGVNumericUpDownColumn { HeaderText = "Upper bound", Minimum = 0, Maximum = 32767 });
			m_Grid.CellValidating += OnCellValidating;
			Controls.AddRange(new System.Windows.Forms.Control[] { baseLabel, _BaseTypeList, dimLabel, _Dimensions, m_Grid });
			Size = new Size(330, 214);
		}

		public int MaxDimension
		{
			get { return m_MaxDimension; }
			set { m_MaxDimension = value; _Dimensions.Maximum = value + 1; }
		}

		public TagFile TagFile
		{
			get { return _Parent.TagFile; }
		}

		private void SetRows(int count)
		{
			while (m_Grid.Rows.Count < count) m_Grid.Rows.Add("0", "0");
			while (m_Grid.Rows.Count > count) m_Grid.Rows.RemoveAt(m_Grid.Rows.Count - 1);
		}

		private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			DGVNumericUpDownColumn column = (DGVNumericUpDownColumn)m_Grid.Columns[e.ColumnIndex];
			decimal value;
			if (!decimal.TryParse(Convert.ToString(e.FormattedValue), out value) || value < column.Minimum || value > column.Maximum) e.Cancel = true;
		}

		/// <summary>The base types offered: the base types and the file's types.</summary>
		protected virtual void InitializeBaseTypeList()
		{
			_BaseTypeList.Items.Clear();
			foreach (string name in TagDataType.BaseDataTypes) _BaseTypeList.Items.Add(name);
			foreach (TagDataType type in (ArrayList)TagFile.DataTypes) _BaseTypeList.Items.Add(type.Name);
		}

		public void Initialize(TagDataType type)
		{
			InitializeBaseTypeList();
			ArrayInfo info = type == null ? null : type.SubInfo as ArrayInfo;
			_Dimensions.Value = info == null ? 1 : Math.Max(1, info.DimensionList.Count);
			SetRows((int)_Dimensions.Value);
			if (info == null) return;
			_BaseTypeList.Text = info.BaseTypeName;
			for (int i = 0; i < info.DimensionList.Count && i < m_Grid.Rows.Count; i++)
			{
				ArrayInfo.DimensionInfo dim = (ArrayInfo.DimensionInfo)info.DimensionList[i];
				m_Grid.Rows[i].SetValues(dim.LowerBound.ToString(), dim.UpperBound.ToString());
			}
		}

		/// <summary>Writes the base type and the bounds into the type's array information.</summary>
		public void ApplyTo(TagDataType type)
		{
			ArrayInfo info = (ArrayInfo)type.CreateSubInfo(TagDataObject.TypeID.ARRAY);
			info.BaseTypeName = _BaseTypeList.Text;
			info.BaseType = TagFile.IsBaseDataType(info.BaseTypeName) ? (uint)BaseTypeID(info.BaseTypeName) : TagFile.GetDataTypeNo(info.BaseTypeName);
			foreach (DataGridViewRow row in m_Grid.Rows)
				info.DimensionList.Add(new ArrayInfo.DimensionInfo { LowerBound = int.Parse(Convert.ToString(row.Cells[0].Value)), UpperBound = int.Parse(Convert.ToString(row.Cells[1].Value)) });
			type.Type = (uint)TagDataObject.TypeID.ARRAY;
			type.SubInfo = info;
		}

		private uint BaseTypeID(string name)
		{
			return TagFile.GetDataTypeNo(name) != 0 ? TagFile.GetDataTypeNo(name) : (uint)TagDataObject.TypeID.ILLGAL;
		}
	}

	/// <summary>Edits a string type: its length in characters.</summary>
	public class StringDataTypeControl : UserControl
	{
		protected readonly EditDataTypeControl _Parent;
		protected NumericUpDown _Length = new NumericUpDown();

		public StringDataTypeControl(EditDataTypeControl parent)
		{
			_Parent = parent;
			Label label = new Label();
			label.Text = "Length";
			label.SetBounds(0, 4, 90, 18);
			_Length.Name = "_Length";
			_Length.SetBounds(96, 0, 80, 22);
			_Length.Minimum = 1;
			_Length.Maximum = 255;
			Controls.Add(label);
			Controls.Add(_Length);
			Size = new Size(330, 40);
		}

		protected virtual void SetDefaultDataTypeInfo()
		{
			_Length.Value = 32;
		}

		public void Initialize(TagDataType type)
		{
			if (type == null || type.Type != (uint)TagDataObject.TypeID.STRING) SetDefaultDataTypeInfo();
			else _Length.Value = Math.Max(1, Math.Min(255, type.DataSize / 8));
		}

		public void ApplyTo(TagDataType type)
		{
			type.Type = (uint)TagDataObject.TypeID.STRING;
			type.DataSize = (uint)_Length.Value * 8;
			type.SubInfo = null;
		}
	}
}

namespace BradeVel.BaseClasses.EditDriver.TagData.Control
{
	/// <summary>A data type's name and kind (array or string), with the kind's editor.</summary>
	public class EditDataTypeControl : UserControl
	{
		protected TextBox _DataTypeName = new TextBox();
		protected ComboBox _KindList = new ComboBox();
		private readonly Panel m_EditorPanel = new Panel();
		private ArrayDataTypeControl m_Array;
		private StringDataTypeControl m_String;
		private TagFile m_File;
		private TagDataType m_Type;

		public EditDataTypeControl()
		{
			Label name = new Label(), kind = new Label();
			name.Text = "Name";
			name.SetBounds(12, 16, 90, 18);
			_DataTypeName.Name = "_DataTypeName";
			_DataTypeName.SetBounds(108, 12, 300, 20);
			kind.Text = "Kind";
			kind.SetBounds(12, 46, 90, 18);
			_KindList.Name = "_KindList";
			_KindList.DropDownStyle = ComboBoxStyle.DropDownList;
			_KindList.Items.AddRange(new object[] { "ARRAY", "STRING" });
			_KindList.SetBounds(108, 42, 150, 22);
			_KindList.SelectedIndexChanged += delegate { ShowEditor(); };
			m_EditorPanel.SetBounds(12, 76, 400, 230);
			Controls.AddRange(new System.Windows.Forms.Control[] { name, _DataTypeName, kind, _KindList, m_EditorPanel });
		}

		public TagFile TagFile
		{
			get { return m_File; }
		}

		protected virtual ArrayDataTypeControl NewArrayDataTypeControl()
		{
			return new ArrayDataTypeControl(this);
		}

		protected virtual StringDataTypeControl NewStringDataTypeControl()
		{
			return new StringDataTypeControl(this);
		}

		public ArrayDataTypeControl ArrayEditor { get { return m_Array; } }
		public StringDataTypeControl StringEditor { get { return m_String; } }

		public void Initialize(TagFile file, TagDataType type)
		{
			m_File = file;
			m_Type = type;
			_DataTypeName.Text = type == null ? string.Empty : type.Name;
			_KindList.SelectedIndex = type != null && type.Type == (uint)TagDataObject.TypeID.STRING ? 1 : 0;
			ShowEditor();
		}

		private void ShowEditor()
		{
			if (m_File == null) return;
			m_EditorPanel.Controls.Clear();
			if (_KindList.SelectedIndex == 1)
			{
				if (m_String == null) m_String = NewStringDataTypeControl();
				m_String.Initialize(m_Type);
				m_EditorPanel.Controls.Add(m_String);
			}
			else
			{
				if (m_Array == null) m_Array = NewArrayDataTypeControl();
				m_Array.Initialize(m_Type);
				m_EditorPanel.Controls.Add(m_Array);
			}
		}

		/// <summary>The type the boxes describe.</summary>
		public TagDataType GetDataType()
		{
			TagDataType type = m_File.NewTagDataTypeHelper();
			type.Name = _DataTypeName.Text.Trim();
			if (_KindList.SelectedIndex == 1) m_String.ApplyTo(type);
			else m_Array.ApplyTo(type);
			return type;
		}
	}
}

namespace BradeVel.BaseClasses.EditDriver.TagData.Form
{
	public class EditDataTypeForm : TagDataDialog
	{
		private EditDataTypeControl m_Control;
		private TagFile m_File;
		private TagDataType m_Old;

		public EditDataTypeForm()
		{
			Text = "Data Type";
			ClientSize = new Size(430, 360);
		}

		protected virtual EditDataTypeControl NewEditDataTypeControl()
		{
			return new EditDataTypeControl();
		}

		public EditDataTypeControl Control
		{
			get { return m_Control; }
		}

		public void Initialize(TagFile file, TagDataType type)
		{
			m_File = file;
			m_Old = type;
			if (m_Control == null)
			{
				m_Control = NewEditDataTypeControl();
				SetContent(m_Control);
			}
			m_Control.Initialize(file, type);
		}

		/// <summary>Puts the type into the file; a type that breaks the driver's rules keeps the dialog open.</summary>
		protected override bool OnOK()
		{
			TagDataType type = m_Control.GetDataType();
			uint code = type.IsValid();
			if (code == 0 && m_Old == null && m_File.GetDataType(type.Name) != null) code = 8;
			if (code != 0)
			{
				MessageBox.Show(this, TagDef.GetErrorString(code, type.Name), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			if (m_Old != null) m_File.RemoveDataType(m_Old);
			m_File.AddTagDataType(type, true);
			return true;
		}
	}
}
