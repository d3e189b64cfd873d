// Stands in for the host editor's SDK (tag-data framework), which cannot be had: the import log,
// the host's message strings and the progress counter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace BradeVel.BaseClasses.EditDriver.TagData
{
	public class LogList
	{
		public enum LogKind { Error, Warning, Info, None }

		public class Entry
		{
			public ImportLog.DataKind Kind;
			public LogKind Level;
			public string Name;
			public string Text;
		}

		public readonly List<Entry> Entries = new List<Entry>();
	}

	/// <summary>What an analysis or import did, per kind of data.</summary>
	public class ImportLog
	{
		public enum WorkKind { WorkKind_Import, Import = WorkKind_Import, Analyze, WorkKind_Analyze = Analyze }

		/// <summary>Each kind has three names of one value.</summary>
		public enum DataKind
		{
			DataKind_DataType, Datatype = DataKind_DataType, DataType = DataKind_DataType,
			DataKind_Symbol, Variable = DataKind_Symbol, Tag = DataKind_Symbol,
			DataKind_Scope, Scope = DataKind_Scope, AssignInfo = DataKind_Scope
		}

		public class Counts
		{
			public uint ErrorCount;
			public uint SuccessCount;
		}

		private readonly Dictionary<DataKind, Counts> m_Counts = new Dictionary<DataKind, Counts>();
		public readonly LogList Log = new LogList();
		public readonly WorkKind Work;
		public readonly string Path;

		public ImportLog() : this(WorkKind.Import, string.Empty) { }

		public ImportLog(WorkKind Kind, string Path)
		{
			Work = Kind;
			this.Path = Path;
		}

		public uint FatalError { get; set; }

		public Counts this[DataKind kind]
		{
			get
			{
				Counts counts;
				if (!m_Counts.TryGetValue(kind, out counts)) m_Counts[kind] = counts = new Counts();
				return counts;
			}
		}

		public void AddLog(DataKind kind, LogList.LogKind level, string name, string text)
		{
			Log.Entries.Add(new LogList.Entry { Kind = kind, Level = level, Name = name, Text = text });
		}

		public void AddLogWithResource(DataKind kind, LogList.LogKind level, string name, string key)
		{
			AddLog(kind, level, name, TagDef.GetString(key));
		}

		/// <summary>Writes the log as an HTML table; returns the number of errors.</summary>
		protected virtual uint OutputLog(StreamWriter htmlWriter)
		{
			uint errors = 0;
			htmlWriter.WriteLine("<html><body><h3>" + WebUtility.HtmlEncode(Work + ": " + Path) + "</h3><table border=\"1\">");
			foreach (LogList.Entry entry in Log.Entries)
			{
				if (entry.Level == LogList.LogKind.Error) errors++;
				htmlWriter.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>", entry.Level, entry.Kind,
					WebUtility.HtmlEncode(entry.Name ?? string.Empty), WebUtility.HtmlEncode(entry.Text ?? string.Empty));
			}
			htmlWriter.WriteLine("</table></body></html>");
			return errors;
		}

		/// <summary>Writes the log file; 0 when written.</summary>
		public uint Output(string path)
		{
			try
			{
				using (StreamWriter writer = new StreamWriter(path, false, new UTF8Encoding(false)))
				{
					OutputLog(writer);
				}
				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
		}
	}

	/// <summary>The host's message strings and error codes.</summary>
	public static class TagDef
	{
		private static readonly Dictionary<string, string> s_Strings = new Dictionary<string, string>
		{
			{ "MSG_ERROR_UNKNOWN_DATATYPE", "Unknown data type." },
			{ "MSG_ERROR_INVALID_NAME", "The name is not valid." },
			{ "MSG_ERROR_STRUCT_MEMBER", "A member of the structure is not valid." },
			{ "MSG_ERROR_SUBRANGE_BASE_DATA_TYPE", "The base type of the subrange is not supported." },
			{ "MSG_ERROR_ENUM_INVALID_NAME", "An enumeration value has no valid name." },
			{ "MSG_ERROR_ENUM_COUNT", "The enumeration has no values." },
			{ "MSG_ERROR_ALREADY_EXISTED", "The name exists already." },
			{ "MSG_ERROR_FORMAT", "The entry is incomplete." },
			{ "MSG_ERROR_STRING_LENGTH", "The string is too long and was shortened." },
			{ "XML_INFO_ANALYZE_SUCCESS", "Analysed." },
			{ "XML_INFO_IMPORT_SUCCESS", "Imported." },
			{ "IMPORT_FILTER_MODEL", "Tag files (*.xml)|*.xml" },
			{ "FILE_SETTING_MISMATCH", "The file does not fit the PLC's settings." },
			{ "MSG_OUT_PUT_LOG_IMPORT", "The import log was written." },
			{ "MSG_ERROR_OUT_PUT_LOG", "The import log could not be written to {0}." },
			{ "MSG_DELETE_TAG_FILE", "Do you want to delete the selected tags?" },
			{ "MSG_DELETE_USING_TAG_FILE", "The tag {0} is used on a screen. Do you want to delete it?" },
			{ "MSG_ERROR_NODES_EXCEEDS_MAXIMUM_LIMIT", "There are too many tags to show them all." },
			{ "MSG_ANALYZE_SUCCESS", "The file was analysed." },
		};

		private static readonly Dictionary<uint, string> s_Errors = new Dictionary<uint, string>
		{
			{ 1, "The file could not be read." },
			{ 2, "The file was not found." },
			{ 3, "The file is not well-formed XML." },
			{ 5, "The file is not a file of this PLC." },
			{ 6, "The file is not a TwinCAT PLC project." },
			{ 8, "The name exists already." },
			{ 24, "A lower bound lies above its upper bound." },
			{ 25, "The number of dimensions is not valid." },
			{ 26, "A bound is out of range." },
			{ 27, "The number of members is not valid." },
			{ 28, "A member name is used twice." },
			{ 29, "A member name is not valid." },
			{ 9, "The name is not valid." },
			{ 33, "The scope does not exist." },
		};

		public static string GetString(string key)
		{
			string text;
			return s_Strings.TryGetValue(key, out text) ? text : key;
		}

		public static uint GetErrorCodeFromErrorException(Exception ex)
		{
			if (ex is FileNotFoundException || ex is DirectoryNotFoundException) return 2;
			if (ex is System.Xml.XmlException) return 3;
			return 1;
		}

		public static string GetErrorString(uint code, string name)
		{
			string text;
			return (s_Errors.TryGetValue(code, out text) ? text : "Error " + code + ".") + (string.IsNullOrEmpty(name) ? string.Empty : " (" + name + ")");
		}
	}

	public class Counter
	{
		public int Minimum { get; private set; }
		public int Maximum { get; private set; }
		public int Value { get; private set; }

		public void Initialize(int minimum, int maximum)
		{
			Minimum = Value = minimum;
			Maximum = maximum;
		}

		public void Increment()
		{
			if (Value < Maximum) Value++;
		}
	}

	public interface ICounterOwner
	{
		Counter Counter { get; }
	}

	public class ImportFileInfo
	{
		public string FilePath { get; set; }
	}

	public class ExportDriverInfo
	{
	}
}
