using System;
using System.Text.RegularExpressions;

namespace BradeVel.Drivers.BEC_ADS
{
	/// <summary>
	/// Length limits of the stored names (symbol table format version 2).
	/// </summary>
	public enum Version2Def
	{
		BEC_ADS_STR_LEN_32 = 32
	}

	/// <summary>
	/// Length limits of symbol and data type names (format version 4).
	/// </summary>
	public enum Version4Def
	{
		BEC_ADS_STR_LEN_40 = 40
	}

	/// <summary>
	/// The driver's type tables. Every table is indexed by the BEC_ADS_DATATYPES code that is
	/// stored in CDataType.ElementType.
	/// </summary>
	public class BEC_ADSDef
	{
		public static readonly string[] DATA_TYPE_NAMES = new string[]
		{
			"INVALID", "BOOL", "BYTE", "WORD", "DWORD", "LWORD", "SINT", "INT", "DINT", "LINT",
			"USINT", "UINT", "UDINT", "ULINT", "REAL", "LREAL", "TIME", "DATE", "TIME_OF_DAY", "TOD",
			"DATE_AND_TIME", "DT", "STRING", "POINTER", "ENUM", "ARRAY", "STRUCT", "ALIAS", "UNKNOWN"
		};

		public static readonly uint[] DATA_TYPE_BITSIZE = new uint[]
		{
			0, 8, 8, 16, 32, 64, 8, 16, 32, 64,
			8, 16, 32, 64, 32, 64, 32, 32, 32, 32,
			32, 32, 648, 32, 16, 0, 0, 0, 0
		};

		/// <summary>
		/// Types that the address pages offer, per code: [code, 0] bit, [code, 1] word,
		/// [code, 2] system address.
		/// </summary>
		public static readonly bool[,] SUPPORTED_TYPES_IN_PROEX = new bool[,]
		{
			{ false, false, false },	// INVALID
			{ true,  false, false },	// BOOL
			{ true,  true,  false },	// BYTE
			{ true,  true,  true  },	// WORD
			{ true,  true,  false },	// DWORD
			{ false, true,  false },	// LWORD
			{ true,  true,  false },	// SINT
			{ true,  true,  true  },	// INT
			{ true,  true,  false },	// DINT
			{ false, true,  false },	// LINT
			{ true,  true,  false },	// USINT
			{ true,  true,  true  },	// UINT
			{ true,  true,  false },	// UDINT
			{ false, true,  false },	// ULINT
			{ false, true,  false },	// REAL
			{ false, true,  false },	// LREAL
			{ false, true,  false },	// TIME
			{ false, true,  false },	// DATE
			{ false, true,  false },	// TIME_OF_DAY
			{ false, true,  false },	// TOD
			{ false, true,  false },	// DATE_AND_TIME
			{ false, true,  false },	// DT
			{ false, true,  false },	// STRING
			{ false, false, false },	// POINTER
			{ false, true,  false },	// ENUM
			{ false, false, false },	// ARRAY
			{ false, false, false },	// STRUCT
			{ false, false, false },	// ALIAS
			{ false, false, false }		// UNKNOWN
		};

		/// <summary>
		/// Names of TwinCAT system types that are never imported into a tag file.
		/// </summary>
		public static readonly string[] DATA_TYPE_NAMES_TO_REJECT = new string[]
		{
			"SYSTEMINFOTYPE", "SYSTEMTASKINFOTYPE"
		};

		private static readonly Regex s_ValidName = new Regex(@"^[\w\.\[\]\(\),:\- ]+$");

		/// <summary>
		/// The category of a stored type code: the elementary codes, STRING, POINTER and ENUM are
		/// PREDEFINED; 0 and unknown codes are ILLEGAL.
		/// </summary>
		public static ELEMENT_TYPE GetElementType(ushort elementType)
		{
			switch ((BEC_ADS_DATATYPES)elementType)
			{
				case BEC_ADS_DATATYPES.DT_ARRAY:
					return ELEMENT_TYPE.DATA_TYPE_ARRAY;
				case BEC_ADS_DATATYPES.DT_UDEF:
					return ELEMENT_TYPE.DATA_TYPE_UDEF;
				case BEC_ADS_DATATYPES.DT_ALIAS:
					return ELEMENT_TYPE.DATA_TYPE_ALIAS;
			}
			if (elementType >= (ushort)BEC_ADS_DATATYPES.DT_BOOL && elementType <= (ushort)BEC_ADS_DATATYPES.DT_ENUM)
			{
				return ELEMENT_TYPE.DATA_TYPE_PREDEFINED;
			}
			return ELEMENT_TYPE.DATA_TYPE_ILLEGAL;
		}

		/// <summary>
		/// The code of a predefined type name, DT_INVALID for any other name.
		/// </summary>
		public static ushort GetDataType(string name)
		{
			int index = Array.IndexOf(DATA_TYPE_NAMES, name);
			return (ushort)(index < 0 ? BEC_ADS_DATATYPES.DT_INVALID : (BEC_ADS_DATATYPES)index);
		}

		/// <summary>
		/// True for the IEC elementary type names, BOOL to DT and STRING.
		/// </summary>
		public static bool IsBaseDataTypeSymbol(string name)
		{
			ushort code = GetDataType(name);
			return code >= (ushort)BEC_ADS_DATATYPES.DT_BOOL && code <= (ushort)BEC_ADS_DATATYPES.DT_STRING;
		}

		/// <summary>
		/// Symbol and type names as a .tpy writes them: "MAIN.x", ".gVar", "STRING(80)",
		/// "ARRAY [0..9] OF INT".
		/// </summary>
		public static bool IsValidName(string name)
		{
			return name != null && name.Trim().Length > 0 && s_ValidName.IsMatch(name);
		}
	}
}
