// Stands in for the host editor's SDK (tag-data framework), which cannot be had: the tag file
// and its XML form, which the project keeps.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace BradeVel.BaseClasses.EditDriver.TagData
{
	public enum OverWriteMode
	{
		None,
		OverWrite,
		OverWriteAll,
		Skip,
		SkipAll
	}

	public class TagFile : TagDataObject
	{
		private ScopeInfoCollection m_Scopes = new ScopeInfoCollection();
		private DataTypeCollection m_DataTypes = new DataTypeCollection();
		private ArrayList m_Tags = new ArrayList();

		public const int MIN_USER_DEFINED_DATATYPE_NUM = 41;

		public TagFile(bool UseUnicode) : base(UseUnicode) { }

		public string Name { get; set; } = string.Empty;
		public ushort Model { get; set; }
		public bool IsSuportScopeInfo { get { return true; } }
		public ScopeInfoCollection ScopeInfos { get { return m_Scopes; } }
		public DataTypeCollection DataTypes { get { return m_DataTypes; } }
		public ArrayList TagInfos { get { return m_Tags; } }

		/// <summary>A copy whose lists can change without touching this file.</summary>
		public TagFile Clone()
		{
			TagFile copy = (TagFile)MemberwiseClone();
			copy.m_Scopes = new ScopeInfoCollection();
			copy.m_DataTypes = new DataTypeCollection();
			copy.m_Tags = new ArrayList();
			copy.m_Scopes.AddRange(m_Scopes);
			copy.m_DataTypes.AddRange(m_DataTypes);
			foreach (TagInfo tag in m_Tags) copy.m_Tags.Add(tag.Clone());
			return copy;
		}

		public virtual ScopeInfo GetScopeInfo(string ScopeInfoName)
		{
			return ScopeInfos[ScopeInfoName];
		}

		public int GetScopeIndex(string name)
		{
			for (int i = 0; i < m_Scopes.Count; i++)
				if (string.Compare(((ScopeInfo)m_Scopes[i]).Name, name, true) == 0) return i;
			return -1;
		}

		public bool ContainsScopeInfo(object HashKey)
		{
			foreach (ScopeInfo scope in m_Scopes)
				if (scope.HashKey.Equals(HashKey)) return true;
			return false;
		}

		public bool ContainsTagInfo(object HashKey)
		{
			foreach (TagInfo tag in m_Tags)
				if (tag.HashKey.Equals(HashKey)) return true;
			return false;
		}

		public TagInfo GetTagInfo(ushort ScopeNo, string name)
		{
			string scope = ScopeNo < m_Scopes.Count ? ((ScopeInfo)m_Scopes[ScopeNo]).Name : string.Empty;
			foreach (TagInfo tag in m_Tags)
				if (string.Compare(tag.ScopeName, scope, true) == 0 && string.Compare(tag.Name, name, true) == 0) return tag;
			return null;
		}

		public bool AddScopeInfo(ScopeInfo info, bool OverWrite)
		{
			if (ContainsScopeInfo(info.HashKey))
			{
				return OverWrite;
			}
			m_Scopes.Add(info);
			return true;
		}

		/// <summary>Adds a tag after IsValidTagInfo; the tag is put in its scope.</summary>
		public uint AddTagInfo(TagInfo info, bool OverWrite)
		{
			info.ScopeIndex = Math.Max(0, GetScopeIndex(info.ScopeName));
			uint result = IsValidTagInfo(info, OverWrite);
			if (result != 0) return result;
			RemoveTagInfo(info);
			m_Tags.Add(info);
			return 0;
		}

		public bool RemoveTagInfo(TagInfo info)
		{
			int index = m_Tags.IndexOf(info);
			if (index < 0) return false;
			m_Tags.RemoveAt(index);
			return true;
		}

		public TagDataType GetDataType(string name)
		{
			int index = m_DataTypes.IndexOf(name);
			return index < 0 ? null : (TagDataType)m_DataTypes[index];
		}

		public void AddTagDataType(TagDataType type, bool OverWrite)
		{
			int index = m_DataTypes.IndexOf(type.Name);
			if (index >= 0 && OverWrite) m_DataTypes[index] = type;
			else if (index < 0) m_DataTypes.Add(type);
		}

		public void RemoveDataType(TagDataType type)
		{
			m_DataTypes.Remove(type);
		}

		public bool IsUserDefinedDataType(uint type)
		{
			return type >= MIN_USER_DEFINED_DATATYPE_NUM && type - MIN_USER_DEFINED_DATATYPE_NUM < m_DataTypes.Count;
		}

		public virtual bool IsBaseDataType(string DataTypeName)
		{
			return TagDataType.IsBaseDataType(DataTypeName);
		}

		public virtual uint GetDataTypeNo(string DataTypeName)
		{
			int index = m_DataTypes.IndexOf(DataTypeName);
			return index < 0 ? 0 : (uint)(MIN_USER_DEFINED_DATATYPE_NUM + index);
		}

		/// <summary>The name of a type number from GetDataTypeNo.</summary>
		public string GetDataTypeName(uint type)
		{
			if (IsUserDefinedDataType(type)) return ((TagDataType)m_DataTypes[(int)type - MIN_USER_DEFINED_DATATYPE_NUM]).Name;
			return TagDataType.GetBaseDataTypeName((TypeID)type);
		}

		public virtual uint IsValidScopeInfo(ScopeInfo info, bool OverWrite) { return 0; }
		public virtual uint IsValidTagInfo(TagInfo info, bool OverWrite) { return 0; }
		protected virtual object GetExportAddressInfo(TagInfo tagInfo) { return tagInfo.AddressInfo; }
		protected virtual uint ValidAddressInfo(TagDataType data, ArrayList addrInfoList) { return 0; }
		protected virtual bool ValidAddressInfo(TagInfo taginfo, object addressInfo) { return true; }
		public virtual TagDataType NewTagDataTypeHelper() { return new TagDataType(IsUseUnicodeString); }
		public virtual TagInfo NewTagInfoHelper() { return new TagInfo(IsUseUnicodeString); }

		/// <summary>Adds the scopes that are valid; the others are logged.</summary>
		protected virtual int ImportScopeInfo(ImportLog log, ArrayList ScopeList, ref OverWriteMode OverWrite)
		{
			int added = 0;
			foreach (ScopeInfo scope in ScopeList)
			{
				uint result = IsValidScopeInfo(scope, OverWrite != OverWriteMode.None);
				if (result == 0 && AddScopeInfo(scope, true))
				{
					added++;
					log[ImportLog.DataKind.Scope].SuccessCount++;
				}
				else if (result != 8)
				{
					log.AddLog(ImportLog.DataKind.Scope, LogList.LogKind.Error, scope.Name, TagDef.GetErrorString(result, scope.Name));
					log[ImportLog.DataKind.Scope].ErrorCount++;
				}
			}
			return added;
		}

		/// <summary>
		/// Puts what an import chose into the file: scopes, data types, then tags (each checked by
		/// IsValidTagInfo). What went in and what did not is added to the log.
		/// </summary>
		public void Import(ArrayList ScopeList, ArrayList DataTypeList, ArrayList TagList, ImportLog log)
		{
			OverWriteMode mode = OverWriteMode.OverWriteAll;
			if (!AddScopeInfo(new ScopeInfo(IsUseUnicodeString), true)) { }
			ImportScopeInfo(log, ScopeList, ref mode);
			foreach (TagDataType type in DataTypeList)
			{
				AddTagDataType(type, true);
				log.AddLogWithResource(ImportLog.DataKind.DataType, LogList.LogKind.Info, type.Name, "XML_INFO_IMPORT_SUCCESS");
				log[ImportLog.DataKind.DataType].SuccessCount++;
			}
			foreach (TagInfo tag in TagList)
			{
				uint result = AddTagInfo(tag, true);
				if (result == 0 && ValidAddressInfo(tag, GetExportAddressInfo(tag)))
				{
					log.AddLogWithResource(ImportLog.DataKind.Tag, LogList.LogKind.Info, tag.ScopeName + "." + tag.Name, "XML_INFO_IMPORT_SUCCESS");
					log[ImportLog.DataKind.Tag].SuccessCount++;
				}
				else
				{
					log.AddLog(ImportLog.DataKind.Tag, LogList.LogKind.Error, tag.ScopeName + "." + tag.Name, TagDef.GetErrorString(result, tag.Name));
					log[ImportLog.DataKind.Tag].ErrorCount++;
				}
			}
		}

		/// <summary>The file as XML: its scopes, data types and tags.</summary>
		public string Export()
		{
			StringBuilder text = new StringBuilder();
			using (XmlWriter xml = XmlWriter.Create(text, new XmlWriterSettings { Indent = true }))
			{
				XmlTagDataWriter writer = new XmlTagDataWriter(xml);
				xml.WriteStartElement("TAGFILE");
				xml.WriteAttributeString("NAME", Name);
				xml.WriteAttributeString("MODEL", Model.ToString());
				foreach (ScopeInfo scope in m_Scopes)
				{
					xml.WriteStartElement("SCOPE");
					xml.WriteAttributeString("NAME", scope.Name);
					xml.WriteEndElement();
				}
				foreach (TagDataType type in m_DataTypes) ExportDataType(xml, type);
				foreach (TagInfo tag in m_Tags)
				{
					xml.WriteStartElement("TAG");
					tag.Export(writer, GetExportAddressInfo(tag));
					xml.WriteEndElement();
				}
				xml.WriteEndElement();
			}
			return text.ToString();
		}

		private static void ExportDataType(XmlWriter xml, TagDataType type)
		{
			xml.WriteStartElement("DATATYPE");
			xml.WriteAttributeString("NAME", type.Name);
			xml.WriteAttributeString("TYPE", type.Type.ToString());
			xml.WriteAttributeString("SIZE", type.DataSize.ToString());
			ArrayInfo array = type.SubInfo as ArrayInfo;
			StructureInfo structure = type.SubInfo as StructureInfo;
			EnumInfo enumeration = type.SubInfo as EnumInfo;
			SubRangeInfo range = type.SubInfo as SubRangeInfo;
			if (array != null)
			{
				xml.WriteAttributeString("BASE", array.BaseTypeName);
				foreach (ArrayInfo.DimensionInfo dim in array.DimensionList)
				{
					xml.WriteStartElement("DIM");
					xml.WriteAttributeString("LOWER", dim.LowerBound.ToString());
					xml.WriteAttributeString("UPPER", dim.UpperBound.ToString());
					xml.WriteEndElement();
				}
			}
			else if (structure != null)
			{
				foreach (TagInfo member in structure.MemberList)
				{
					xml.WriteStartElement("MEMBER");
					xml.WriteAttributeString("NAME", member.Name);
					xml.WriteAttributeString("TYPE", member.TypeName);
					xml.WriteEndElement();
				}
			}
			else if (enumeration != null)
			{
				xml.WriteAttributeString("BASE", enumeration.BaseTypeName);
				foreach (EnumInfo.EnumData item in enumeration.EnumList)
				{
					xml.WriteStartElement("ENUM");
					xml.WriteAttributeString("TEXT", item.String);
					xml.WriteAttributeString("VALUE", item.Value.ToString());
					xml.WriteEndElement();
				}
			}
			else if (range != null)
			{
				xml.WriteAttributeString("BASE", range.BaseTypeName);
				xml.WriteAttributeString("LOW", range.LowRange.ToString());
				xml.WriteAttributeString("HIGH", range.HighRange.ToString());
			}
			xml.WriteEndElement();
		}

		/// <summary>Reads what Export wrote; tags go through the driver's ImportHelper.</summary>
		public bool Import(string xmlText)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xmlText);
			XmlElement root = doc.DocumentElement;
			Name = root.GetAttribute("NAME");
			Model = ushort.Parse(root.GetAttribute("MODEL"));
			m_Scopes.Clear();
			m_DataTypes.Clear();
			m_Tags.Clear();
			foreach (XmlElement node in root.SelectNodes("SCOPE"))
			{
				ScopeInfo scope = new ScopeInfo(IsUseUnicodeString);
				scope.Name = node.GetAttribute("NAME");
				m_Scopes.Add(scope);
			}
			foreach (XmlElement node in root.SelectNodes("DATATYPE")) m_DataTypes.Add(ImportDataType(node));
			foreach (XmlElement node in root.SelectNodes("TAG"))
			{
				ElementList elements = new ElementList();
				foreach (XmlNode child in node.ChildNodes)
					if (child is XmlElement) elements[child.Name.ToUpperInvariant()] = child;
				TagInfo tag = NewTagInfoHelper();
				object address;
				if (!tag.ImportHelper(new Hashtable(), elements, out address) || !ValidAddressInfo(tag, address)) return false;
				tag.AddressInfo = address;
				tag.ScopeIndex = Math.Max(0, GetScopeIndex(tag.ScopeName));
				m_Tags.Add(tag);
			}
			return true;
		}

		private TagDataType ImportDataType(XmlElement node)
		{
			TagDataType type = NewTagDataTypeHelper();
			type.Name = node.GetAttribute("NAME");
			type.Type = uint.Parse(node.GetAttribute("TYPE"));
			type.DataSize = uint.Parse(node.GetAttribute("SIZE"));
			type.SubInfo = type.CreateSubInfo((TypeID)type.Type);
			ArrayInfo array = type.SubInfo as ArrayInfo;
			StructureInfo structure = type.SubInfo as StructureInfo;
			EnumInfo enumeration = type.SubInfo as EnumInfo;
			SubRangeInfo range = type.SubInfo as SubRangeInfo;
			if (array != null)
			{
				array.BaseTypeName = node.GetAttribute("BASE");
				foreach (XmlElement dim in node.SelectNodes("DIM"))
					array.DimensionList.Add(new ArrayInfo.DimensionInfo { LowerBound = int.Parse(dim.GetAttribute("LOWER")), UpperBound = int.Parse(dim.GetAttribute("UPPER")) });
			}
			else if (structure != null)
			{
				foreach (XmlElement item in node.SelectNodes("MEMBER"))
				{
					TagInfo member = NewTagInfoHelper();
					member.Name = item.GetAttribute("NAME");
					member.TypeName = item.GetAttribute("TYPE");
					structure.MemberList.Add(member);
				}
			}
			else if (enumeration != null)
			{
				enumeration.BaseTypeName = node.GetAttribute("BASE");
				foreach (XmlElement item in node.SelectNodes("ENUM"))
					enumeration.EnumList.Add(new EnumInfo.EnumData { String = item.GetAttribute("TEXT"), Value = short.Parse(item.GetAttribute("VALUE")) });
			}
			else if (range != null)
			{
				range.BaseTypeName = node.GetAttribute("BASE");
				range.LowRange = decimal.Parse(node.GetAttribute("LOW"));
				range.HighRange = decimal.Parse(node.GetAttribute("HIGH"));
			}
			return type;
		}
	}

	/// <summary>A tag's elements by upper-case name.</summary>
	public class ElementList
	{
		private readonly Hashtable m_Elements = new Hashtable();

		public bool Contains(string name)
		{
			return m_Elements.ContainsKey(name);
		}

		public object this[string name]
		{
			get { return m_Elements[name]; }
			set { m_Elements[name] = value; }
		}
	}

	/// <summary>Walks the elements of an XML file.</summary>
	public class XmlTagDataReader
	{
		private readonly XmlReader m_Reader;

		public XmlTagDataReader(string path)
		{
			m_Reader = XmlReader.Create(path, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });
		}

		public string Name
		{
			get { return m_Reader.Name; }
		}

		/// <summary>Moves to the next start element; false at the end of the file.</summary>
		public bool GetNextElement()
		{
			while (m_Reader.NodeType != XmlNodeType.Element || m_Reader.ReadState == ReadState.Initial)
			{
				if (!m_Reader.Read()) return false;
			}
			return true;
		}

		public bool Read()
		{
			return m_Reader.Read();
		}

		/// <summary>Moves to the end of the named element.</summary>
		public void FindEndElement(string name)
		{
			while ((m_Reader.NodeType != XmlNodeType.EndElement || m_Reader.Name != name) && m_Reader.Read())
			{
			}
		}

		public void Close()
		{
			m_Reader.Close();
		}

		public static string GetValueFromElementData(object element)
		{
			XmlNode node = element as XmlNode;
			return node == null ? null : node.InnerText;
		}
	}

	public class XmlTagDataWriter
	{
		private readonly XmlWriter m_Writer;

		public XmlTagDataWriter(XmlWriter writer)
		{
			m_Writer = writer;
		}

		public void WriteElementString(string name, string value)
		{
			m_Writer.WriteElementString(name, value);
		}
	}
}
