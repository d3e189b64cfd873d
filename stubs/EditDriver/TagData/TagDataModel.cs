// Stands in for the host editor's SDK (tag-data framework), which cannot be had: the tag file,
// its tags, scopes and data types, as the driver's tag classes derive from them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BradeVel.BaseClasses.EditDriver.TagData
{
	/// <summary>What every tag-data object shares; TypeID is visible to all of them.</summary>
	public abstract class TagDataObject
	{
		/// <summary>
		/// Type numbers. Base types lie below 28; user-defined types are numbered from 41. The
		/// second set of names are other names of the same values.
		/// </summary>
		public enum TypeID : uint
		{
			ILLGAL = 0, BIT = 1, BOOL = 2, BYTE = 3, WORD = 4, DWORD = 5, LWORD = 6,
			INT8 = 7, INT16 = 8, INT32 = 9, INT64 = 10, UINT8 = 11, UINT16 = 12, UINT32 = 13, UINT64 = 14,
			FLOAT = 15, DOUBLE = 16, TIME = 17, LTIME = 18, TOD = 19, DATE = 20, DT = 21, Int_LE = 22,
			FUNCTION_BLOCK = 28, STRING = 30, SUBRANGE = 31, ALIAS = 32, ENUM = 33, POINTER = 34, ARRAY = 37, STRUCT = 38,
			TT_String = STRING, Array = ARRAY, ComplexType = STRUCT, SubRange = SUBRANGE, Enum = ENUM,
			Int8 = INT8, Int16 = INT16, Int32 = INT32, Int64 = INT64, UInt8 = UINT8, UInt16 = UINT16,
			UInt32 = UINT32, UInt64 = UINT64, Float = FLOAT, Double = DOUBLE
		}

		private readonly bool m_UseUnicode;

		protected TagDataObject(bool UseUnicode)
		{
			m_UseUnicode = UseUnicode;
		}

		public bool IsUseUnicodeString
		{
			get { return m_UseUnicode; }
		}
	}

	public class BaseNameTagData : TagDataObject
	{
		public BaseNameTagData(bool UseUnicode) : base(UseUnicode) { }

		public string Name { get; set; } = string.Empty;

		public virtual object HashKey
		{
			get { return Name.ToUpperInvariant(); }
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class ScopeInfo : BaseNameTagData
	{
		public ScopeInfo(bool UseUnicode) : base(UseUnicode) { }
	}

	/// <summary>The file's scopes; a scope is also found by its name.</summary>
	public class ScopeInfoCollection : ArrayList
	{
		public ScopeInfo this[string name]
		{
			get
			{
				foreach (ScopeInfo scope in this)
					if (string.Compare(scope.Name, name, true) == 0) return scope;
				return null;
			}
		}
	}

	/// <summary>The file's user-defined types; their order gives their numbers (41 + index).</summary>
	public class DataTypeCollection : ArrayList
	{
		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
				if (string.Compare(((TagDataType)this[i]).Name, name, true) == 0) return i;
			return -1;
		}
	}

	public class TagInfo : BaseNameTagData
	{
		private uint m_Info1;
		private ushort m_Info2;
		private bool m_Using;

		public TagInfo(bool UseUnicode) : base(UseUnicode) { }

		public string TypeName { get; set; } = string.Empty;
		public string ScopeName { get; set; } = string.Empty;
		public int ScopeIndex { get; set; }
		/// <summary>What the driver's ImportHelper read as address.</summary>
		public object AddressInfo { get; set; }
		public uint Info1 { get { return m_Info1; } }
		public ushort Info2 { get { return m_Info2; } }
		public void SetInfo1(uint value) { m_Info1 = value; }
		public void SetInfo2(ushort value) { m_Info2 = value; }
		public bool GetUsingFlag() { return m_Using; }
		public void SetUsingFlag(bool value) { m_Using = value; }

		public override object HashKey
		{
			get { return (ScopeName + "." + Name).ToUpperInvariant(); }
		}

		public override bool Equals(object obj)
		{
			TagInfo other = obj as TagInfo;
			return other != null && HashKey.Equals(other.HashKey);
		}

		public override int GetHashCode()
		{
			return HashKey.GetHashCode();
		}

		public TagInfo Clone()
		{
			TagInfo copy = NewTagInfoHelper();
			copy.Name = Name;
			copy.TypeName = TypeName;
			copy.ScopeName = ScopeName;
			copy.ScopeIndex = ScopeIndex;
			copy.AddressInfo = AddressInfo;
			copy.m_Info1 = m_Info1;
			copy.m_Info2 = m_Info2;
			copy.m_Using = m_Using;
			return copy;
		}

		protected virtual TagInfo NewTagInfoHelper()
		{
			return new TagInfo(IsUseUnicodeString);
		}

		/// <summary>Reads the tag's own elements; the driver reads its address elements.</summary>
		public virtual bool ImportHelper(Hashtable Attributes, ElementList Elements, out object addressInfo)
		{
			addressInfo = null;
			if (!Elements.Contains("NAME")) return false;
			Name = XmlTagDataReader.GetValueFromElementData(Elements["NAME"]);
			TypeName = XmlTagDataReader.GetValueFromElementData(Elements["TYPE"]) ?? string.Empty;
			ScopeName = XmlTagDataReader.GetValueFromElementData(Elements["SCOPE"]) ?? string.Empty;
			uint.TryParse(XmlTagDataReader.GetValueFromElementData(Elements["INFO1"]), out m_Info1);
			ushort.TryParse(XmlTagDataReader.GetValueFromElementData(Elements["INFO2"]), out m_Info2);
			return true;
		}

		protected virtual bool ImportAdditionalMemInfo(XmlTagDataReader xmlReader, ElementList Elements, string MemberKey, out object addressInfo)
		{
			addressInfo = null;
			return false;
		}

		protected virtual void ExportAddressInfo(XmlTagDataWriter xmlWriter, object addressInfo)
		{
		}

		internal void Export(XmlTagDataWriter writer, object addressInfo)
		{
			writer.WriteElementString("NAME", Name);
			writer.WriteElementString("TYPE", TypeName);
			writer.WriteElementString("SCOPE", ScopeName);
			writer.WriteElementString("INFO1", Info1.ToString());
			writer.WriteElementString("INFO2", Info2.ToString());
			ExportAddressInfo(writer, addressInfo);
		}
	}

	public class BaseSubDataType : TagDataObject
	{
		public BaseSubDataType(bool UseUnicode) : base(UseUnicode) { }
	}

	public class ArrayInfo : BaseSubDataType
	{
		public class DimensionInfo
		{
			public int LowerBound;
			public int UpperBound;
		}

		public ArrayInfo(bool UseUnicode) : base(UseUnicode) { }

		public ArrayList DimensionList { get; } = new ArrayList();
		public string BaseTypeName { get; set; } = string.Empty;
		public uint BaseType { get; set; }

		protected virtual bool ChkDimInfoBound(DimensionInfo dinfo)
		{
			return true;
		}

		/// <summary>0 when valid; 26: a bound out of range, 24: a lower bound above its upper bound.</summary>
		public virtual uint IsValid()
		{
			foreach (DimensionInfo dim in DimensionList)
			{
				if (!ChkDimInfoBound(dim)) return 26;
				if (dim.LowerBound > dim.UpperBound) return 24;
			}
			return 0;
		}
	}

	public class StructureInfo : BaseSubDataType
	{
		public StructureInfo(bool UseUnicode) : base(UseUnicode) { }

		public ArrayList MemberList { get; } = new ArrayList();
		public uint AdditionalInfo { get; set; }

		public virtual uint IsValid(out TagInfo error_member)
		{
			error_member = null;
			return 0;
		}
	}

	public class SubRangeInfo : BaseSubDataType
	{
		public SubRangeInfo(bool UseUnicode) : base(UseUnicode) { }

		public uint BaseType { get; set; }
		public string BaseTypeName { get; set; } = string.Empty;
		public decimal HighRange { get; set; }
		public decimal LowRange { get; set; }

		public virtual bool IsSupportSubrangeBaseDataType(TypeID id)
		{
			return id >= TypeID.INT8 && id <= TypeID.UINT64;
		}

		public virtual bool GetRange(TypeID id, out decimal MinLowRange, out decimal MaxHighRange)
		{
			switch (id)
			{
				case TypeID.INT8: MinLowRange = sbyte.MinValue; MaxHighRange = sbyte.MaxValue; return true;
				case TypeID.INT16: MinLowRange = short.MinValue; MaxHighRange = short.MaxValue; return true;
				case TypeID.INT32: MinLowRange = int.MinValue; MaxHighRange = int.MaxValue; return true;
				case TypeID.INT64: MinLowRange = long.MinValue; MaxHighRange = long.MaxValue; return true;
				case TypeID.UINT8: MinLowRange = 0; MaxHighRange = byte.MaxValue; return true;
				case TypeID.UINT16: MinLowRange = 0; MaxHighRange = ushort.MaxValue; return true;
				case TypeID.UINT32: MinLowRange = 0; MaxHighRange = uint.MaxValue; return true;
				case TypeID.UINT64: MinLowRange = 0; MaxHighRange = ulong.MaxValue; return true;
			}
			MinLowRange = MaxHighRange = 0;
			return false;
		}
	}

	public class EnumInfo : BaseSubDataType
	{
		public class EnumData
		{
			public string String;
			public short Value;
		}

		public EnumInfo(bool UseUnicode) : base(UseUnicode) { }

		public string BaseTypeName { get; set; } = string.Empty;
		public ArrayList EnumList { get; } = new ArrayList();
	}

	public class TagDataType : BaseNameTagData
	{
		private static readonly string[] s_BaseNames =
		{
			"BOOL", "BYTE", "WORD", "DWORD", "LWORD", "SINT", "INT", "DINT", "LINT", "USINT", "UINT", "UDINT",
			"ULINT", "REAL", "LREAL", "TIME", "LTIME", "TIME_OF_DAY", "DATE", "DATE_AND_TIME"
		};
		private static readonly TypeID[] s_BaseIDs =
		{
			TypeID.BOOL, TypeID.BYTE, TypeID.WORD, TypeID.DWORD, TypeID.LWORD, TypeID.INT8, TypeID.INT16, TypeID.INT32,
			TypeID.INT64, TypeID.UINT8, TypeID.UINT16, TypeID.UINT32, TypeID.UINT64, TypeID.FLOAT, TypeID.DOUBLE,
			TypeID.TIME, TypeID.LTIME, TypeID.TOD, TypeID.DATE, TypeID.DT
		};

		protected uint _Type;

		public TagDataType(bool UseUnicode) : base(UseUnicode) { }

		public uint Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		public BaseSubDataType SubInfo { get; set; }
		/// <summary>The size in bits (for a string, of its characters).</summary>
		public uint DataSize { get; set; }

		public static IEnumerable<string> BaseDataTypes
		{
			get { return s_BaseNames; }
		}

		public static bool IsBaseDataType(string name)
		{
			return Array.IndexOf(s_BaseNames, name) >= 0;
		}

		public static bool IsBaseDataType(TypeID id)
		{
			return id >= TypeID.BIT && id <= TypeID.Int_LE;
		}

		public static string GetBaseDataTypeName(TypeID id)
		{
			if (id == TypeID.BIT) return "BOOL";
			int index = Array.IndexOf(s_BaseIDs, id);
			return index >= 0 ? s_BaseNames[index] : id.ToString();
		}

		public BaseSubDataType CreateSubInfo(TypeID id)
		{
			switch (id)
			{
				case TypeID.ARRAY: return NewArrayInfoHelper();
				case TypeID.STRUCT: return NewStructureInfoHelper();
				case TypeID.SUBRANGE: return NewSubRangeInfoHelper();
				case TypeID.ENUM: return new EnumInfo(IsUseUnicodeString);
			}
			return null;
		}

		/// <summary>The base types this driver supports, by its IsSupportBasicDataType.</summary>
		public List<TypeID> GetSupportedBasicDataTypeIDsForEachDriver()
		{
			List<TypeID> ids = new List<TypeID>();
			for (int i = 0; i < s_BaseNames.Length; i++)
				if (IsSupportBasicDataType(s_BaseNames[i])) ids.Add(s_BaseIDs[i]);
			if (ids.Contains(TypeID.BOOL)) ids.Add(TypeID.BIT);
			return ids;
		}

		public virtual uint GetMaxDataSize4String() { return 255 * 8; }
		public virtual bool IsValidName(string strName, int MaxNameLength) { return !string.IsNullOrEmpty(strName) && strName.Length <= MaxNameLength; }
		protected virtual bool IsSupportBasicDataType(string typename) { return IsBaseDataType(typename); }
		protected virtual bool IsSupportUserDefinedBasementDataType(string typename) { return true; }
		protected virtual BaseSubDataType NewSubRangeInfoHelper() { return new SubRangeInfo(IsUseUnicodeString); }
		protected virtual BaseSubDataType NewStructureInfoHelper() { return new StructureInfo(IsUseUnicodeString); }
		protected virtual BaseSubDataType NewArrayInfoHelper() { return new ArrayInfo(IsUseUnicodeString); }
		protected virtual TagDataType NewTagDataTypeHelper() { return new TagDataType(IsUseUnicodeString); }

		/// <summary>Whether the type can be kept: 0, or the error code of its sub information.</summary>
		public uint IsValid()
		{
			if (!IsValidName(Name, 255)) return 9;
			if (SubInfo is ArrayInfo) return ((ArrayInfo)SubInfo).IsValid();
			TagInfo member;
			if (SubInfo is StructureInfo) return ((StructureInfo)SubInfo).IsValid(out member);
			return 0;
		}

		public TagDataType Clone()
		{
			TagDataType copy = NewTagDataTypeHelper();
			copy.Name = Name;
			copy._Type = _Type;
			copy.DataSize = DataSize;
			copy.SubInfo = SubInfo;
			return copy;
		}
	}
}
