// Example host: stands in for the HMI screen editor that loads the driver. It keeps what the
// editor would keep for one node of the driver in a project file: the property bag, the EXT
// data blocks, the tag files and what the editor knows about the PLC.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BradeVel.BaseClasses.EditDriver;
using Driver = BradeVel.Drivers.BEC_ADS;

namespace BradeVel.Host
{
	public class Project
	{
		public const uint DriverID = 1;
		public readonly Driver.DriverProperty Property = new Driver.DriverProperty();
		public readonly string Path;

		public DriverAPIs Api
		{
			get { return (DriverAPIs)Property.DriverAPIs(DriverID); }
		}

		/// <summary>Loads the project file; a missing file is a new project with a node of model 0.</summary>
		public Project(string path)
		{
			Path = path;
			if (!File.Exists(path))
			{
				Api["[node],model"] = "0";
				return;
			}
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] part = line.Split(new char[] { '\t' }, 3);
				if (part.Length < 3) continue;
				if (part[0] == "P") Api[part[1]] = part[2];
				else if (part[0] == "E") Api.ExtFiles[ushort.Parse(part[1])] = Convert.FromBase64String(part[2]);
				else if (part[0] == "H") SetHost(part[1], part[2]);
				else if (part[0] == "T") Property.TagFiles[ushort.Parse(part[1])] = Encoding.UTF8.GetString(Convert.FromBase64String(part[2]));
			}
		}

		private readonly SortedDictionary<string, string> m_Host = new SortedDictionary<string, string>();

		/// <summary>
		/// What the editor knows about the PLC: tagimport (true/false), tagplc (true/false),
		/// plccode (number), used (the addresses screens use). Anything else is an InQuiry answer.
		/// </summary>
		public void SetHost(string key, string value)
		{
			m_Host[key] = value;
			switch (key)
			{
				case "tagimport": Property.TagImportSupported = bool.Parse(value); break;
				case "plccode":
					Property.PlcCode = uint.Parse(value);
					if (Property.TagManager != null) Property.TagManager.TagPlcCodes.Add(Property.PlcCode);
					break;
				case "tagplc":
					Property.IsTagPlc = bool.Parse(value);
					Property.TagManager = new TagManager();
					Property.TagManager.TagPlcCodes.Add(Property.PlcCode);
					break;
				case "used": break;
				default: Property.Inquiries[key] = uint.Parse(value); break;
			}
		}

		/// <summary>The addresses screens use, from host.used ("model:address;...").</summary>
		public AddressInformation[] UsedAddresses()
		{
			List<AddressInformation> used = new List<AddressInformation>();
			string text;
			if (m_Host.TryGetValue("used", out text))
			{
				foreach (string entry in text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] part = entry.Split(new char[] { ':' }, 2);
					used.Add(new AddressInformation { Model = ushort.Parse(part[0]), Address = part[1] });
				}
			}
			return used.ToArray();
		}

		/// <summary>"key=value" sets a property, "host.key=value" a host setting.</summary>
		public void Set(string assignment)
		{
			int eq = assignment.IndexOf('=');
			string key = assignment.Substring(0, eq), value = assignment.Substring(eq + 1);
			if (key.StartsWith("host.")) SetHost(key.Substring(5), value);
			else Api[key] = value;
		}

		public void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> h in m_Host) lines.Add("H\t" + h.Key + "\t" + h.Value);
			foreach (KeyValuePair<string, string> p in Api.Properties) lines.Add("P\t" + p.Key + "\t" + p.Value);
			foreach (KeyValuePair<ushort, byte[]> e in Api.ExtFiles) lines.Add("E\t" + e.Key + "\t" + Convert.ToBase64String(e.Value));
			foreach (KeyValuePair<ushort, string> t in Property.TagFiles) lines.Add("T\t" + t.Key + "\t" + Convert.ToBase64String(Encoding.UTF8.GetBytes(t.Value)));
			File.WriteAllLines(Path, lines.ToArray(), new UTF8Encoding(false));
		}

		public void PrintProperties()
		{
			foreach (KeyValuePair<string, string> p in Api.Properties) Console.WriteLine(p.Key + "=" + p.Value);
		}
	}
}
