// Stands in for the host editor's SDK (tag-data framework), which cannot be had: the driver's
// tag files as the editor keeps them, the addresses in use on screens, and the tag file choice
// on the node page.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Form;

namespace BradeVel.BaseClasses.EditDriver
{
	public interface IDriverProperty
	{
		TagData.DriverTagData NewDriverTagDataHelper();
		TagData.TagFile NewTagFileHelper();
	}

	/// <summary>An address a screen uses: the node's model and the address text.</summary>
	public class AddressInformation
	{
		public ushort Model;
		public string Address;
	}

	/// <summary>The addresses that screens use; the tags they name are "in use".</summary>
	public class UsingTagInfomation
	{
		private readonly TagData.DriverTagData m_TagData;
		private readonly string m_PlcName;
		private List<AddressInformation> m_Addresses;

		public UsingTagInfomation(TagData.DriverTagData tagData, string plcName, AddressInformation[] informations)
		{
			m_TagData = tagData;
			m_PlcName = plcName;
			m_Addresses = new List<AddressInformation>(informations ?? new AddressInformation[0]);
		}

		public UsingTagInfomation Clone()
		{
			return new UsingTagInfomation(m_TagData, m_PlcName, GetAddressList());
		}

		public AddressInformation[] GetAddressList()
		{
			return m_Addresses.ToArray();
		}

		public void SetAddressInfo(AddressInformation[] informations)
		{
			m_Addresses = new List<AddressInformation>(informations);
		}

		private static string FullName(TagData.TagInfo tag)
		{
			return tag.ScopeName.Length == 0 ? tag.Name : tag.ScopeName + "." + tag.Name;
		}

		private static bool Names(AddressInformation address, ushort model, TagData.TagInfo tag)
		{
			string name = FullName(tag);
			return address.Model == model && address.Address != null
				&& (string.Compare(address.Address, name, true) == 0
				|| address.Address.StartsWith(name + ".", StringComparison.OrdinalIgnoreCase)
				|| address.Address.StartsWith(name + "[", StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>Sets each tag's in-use flag from the addresses.</summary>
		public void MarkUsing(TagData.TagFile file)
		{
			foreach (TagData.TagInfo tag in file.TagInfos)
				tag.SetUsingFlag(m_Addresses.Exists(a => Names(a, file.Model, tag)));
		}

		/// <summary>Moves the addresses of a renamed tag to its new name; a null new tag drops them.</summary>
		public void SetTagName(ushort model, TagData.TagInfo oldTag, TagData.TagInfo newTag)
		{
			string oldName = FullName(oldTag);
			for (int i = m_Addresses.Count - 1; i >= 0; i--)
			{
				AddressInformation address = m_Addresses[i];
				if (!Names(address, model, oldTag)) continue;
				if (newTag == null) m_Addresses.RemoveAt(i);
				else address.Address = FullName(newTag) + address.Address.Substring(oldName.Length);
			}
			if (newTag != null) newTag.SetUsingFlag(true);
		}
	}
}

namespace BradeVel.BaseClasses.EditDriver.TagData
{
	/// <summary>
	/// The driver's tag files, by model. Changes stay here until Save writes them to the
	/// editor's project (DriverProperty.TagFiles).
	/// </summary>
	public class DriverTagData
	{
		protected bool _UseUnicode;
		protected uint _MyPlcCode;
		private readonly DriverProperty m_Property;
		private SortedDictionary<ushort, TagFile> m_Files;

		public DriverTagData(uint MyPlcCode, bool UseUnicode, DriverProperty dp)
		{
			_MyPlcCode = MyPlcCode;
			_UseUnicode = UseUnicode;
			m_Property = dp;
		}

		public virtual TagFile NewTagFileHelper()
		{
			return new TagFile(_UseUnicode);
		}

		public IList<TagFile> TagFiles
		{
			get
			{
				if (m_Files == null)
				{
					m_Files = new SortedDictionary<ushort, TagFile>();
					foreach (KeyValuePair<ushort, string> stored in m_Property.TagFiles)
					{
						TagFile file = NewTagFileHelper();
						if (file.Import(stored.Value)) m_Files[file.Model] = file;
					}
				}
				return new List<TagFile>(m_Files.Values);
			}
		}

		public TagFile GetTagFile(ushort model)
		{
			return TagFiles.Count >= 0 && m_Files.ContainsKey(model) ? m_Files[model] : null;
		}

		public bool SetTagFile(TagFile file)
		{
			if (TagFiles.Count < 0 || file == null) return false;
			m_Files[file.Model] = file;
			return true;
		}

		public void RemoveTagFile(ushort model)
		{
			if (TagFiles.Count >= 0) m_Files.Remove(model);
		}

		/// <summary>Writes the tag files into the editor's project.</summary>
		public void Save()
		{
			m_Property.TagFiles.Clear();
			foreach (TagFile file in TagFiles) m_Property.TagFiles[file.Model] = file.Export();
		}
	}

	/// <summary>What changed in which tag file while the node page is open.</summary>
	public class TagDataChageStatus
	{
		private readonly Dictionary<ushort, int> m_Status = new Dictionary<ushort, int>();
		private readonly List<ushort> m_New = new List<ushort>();

		public void ChangeStatus(ushort model, int status)
		{
			if (status != 0) m_Status[model] = status;
		}

		public void AddNewAddedData(ushort model)
		{
			m_New.Add(model);
		}

		public int GetStatus(ushort model)
		{
			int status;
			return m_Status.TryGetValue(model, out status) ? status : 0;
		}

		public bool IsNew(ushort model)
		{
			return m_New.Contains(model);
		}

		public void Clear()
		{
			m_Status.Clear();
			m_New.Clear();
		}
	}

	/// <summary>
	/// The tag file choice on the node page: the combo lists the driver's tag files, New and
	/// Edit open the tag main-info dialog.
	/// </summary>
	public class SelectTagControl : UserControl
	{
		protected ComboBox _SelectedTagDataList = new ComboBox();
		protected CheckBox _UseTagData = new CheckBox();
		protected IDriverProperty _DrvProp;
		protected DriverTagData _DrvTagData;
		protected UsingTagInfomation _UsingTagInfo;
		protected ushort _NewModel;
		private ushort m_InitModel;

		public TagDataChageStatus TagDataChageStatus { get; } = new TagDataChageStatus();
		public ushort InitModel { set { m_InitModel = value; } }
		public ushort NewModel { set { _NewModel = value; } }
		public bool SkipChageStatusInfoInitializeForDefaultButton { get; set; }
		public bool ViewMode { get; set; }

		public string SelectTagName
		{
			get { return _SelectedTagDataList.Text; }
		}

		public bool UseTagData
		{
			get { return _UseTagData.Checked && GetSelectedTagFile() != null; }
		}

		public void Initialize(uint MyPlcCode, uint MaxCount, IDriverProperty dp)
		{
			_DrvProp = dp;
			_DrvTagData = dp.NewDriverTagDataHelper();
			if (!SkipChageStatusInfoInitializeForDefaultButton) TagDataChageStatus.Clear();
			SkipChageStatusInfoInitializeForDefaultButton = false;
			_SelectedTagDataList.Items.Clear();
			UpdateTagFileList();
			TagFile initial = _DrvTagData.GetTagFile(m_InitModel);
			if (initial != null) _SelectedTagDataList.SelectedItem = initial.Name;
		}

		/// <summary>Lists the tag files; the chosen one stays chosen.</summary>
		public void UpdateTagFileList()
		{
			if (_DrvTagData == null) return;
			object selected = _SelectedTagDataList.SelectedItem;
			_SelectedTagDataList.Items.Clear();
			foreach (TagFile file in _DrvTagData.TagFiles) _SelectedTagDataList.Items.Add(file.Name);
			if (selected != null && _SelectedTagDataList.Items.Contains(selected)) _SelectedTagDataList.SelectedItem = selected;
			_SelectedTagDataList.Enabled = _SelectedTagDataList.Items.Count > 0;
		}

		public TagFile GetTagFile(string name)
		{
			if (_DrvTagData == null) return null;
			foreach (TagFile file in _DrvTagData.TagFiles)
				if (file.Name == name) return file;
			return null;
		}

		private TagFile GetSelectedTagFile()
		{
			return _SelectedTagDataList.SelectedIndex < 0 ? null : GetTagFile(_SelectedTagDataList.Text);
		}

		/// <summary>Prepares a file for the dialog: the tags in use on screens are marked.</summary>
		protected void InitTagFile(TagFile file)
		{
			if (_UsingTagInfo != null) _UsingTagInfo.MarkUsing(file);
		}

		protected string CreateNewTagDataName()
		{
			for (int i = 1; ; i++)
			{
				string name = "TagFile" + i;
				if (GetTagFile(name) == null) return name;
			}
		}

		protected void ExpandWidth()
		{
			Form.TagDataDialog.FitDropDownWidth(_SelectedTagDataList);
		}

		protected virtual TagMainInfoForm NewTagMainInfoForm()
		{
			return new TagMainInfoForm();
		}

		public bool ContainsModel(ushort model)
		{
			return _DrvTagData != null && _DrvTagData.GetTagFile(model) != null;
		}

		public ushort GetSelectedTagModel()
		{
			TagFile file = GetSelectedTagFile();
			return file == null ? (ushort)0 : file.Model;
		}

		/// <summary>Nonzero when the chosen tag file was changed: -3, "model kept, data changed".</summary>
		public int GetChangeStatus()
		{
			return TagDataChageStatus.GetStatus(GetSelectedTagModel());
		}

		/// <summary>Drops the tag files made while the page was open that no node chose.</summary>
		public void RemoveUnuseTagData()
		{
			if (_DrvTagData == null) return;
			foreach (TagFile file in _DrvTagData.TagFiles)
				if (TagDataChageStatus.IsNew(file.Model) && file.Model != GetSelectedTagModel()) _DrvTagData.RemoveTagFile(file.Model);
		}

		public void SaveTagFile()
		{
			if (_DrvTagData != null) _DrvTagData.Save();
		}

		public void SetUsingTagInfo(UsingTagInfomation info)
		{
			_UsingTagInfo = info;
		}
	}
}
