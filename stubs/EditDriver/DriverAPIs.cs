// Stands in for the host editor's SDK (BradeVel.BaseClasses.EditDriver), which cannot be had.
// The driver API object: the node's property bag, one EXT data block per model, and the
// editor's device-address conversion, which the driver's address page relies on.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace BradeVel.BaseClasses.EditDriver
{
	public interface IDriverAPIs
	{
		object this[string key] { get; set; }
		uint GetExtFileData(UInt16 model, ref UInt64 size, ref byte[] data);
		uint SetExtFileData(UInt16 model, ref UInt64 size, byte[] data);
		bool NeedExtraSoftPLCInfo(UInt16 Model);
		uint ObtainExtraSoftPLCInfo(UInt16 Model, string[] AddressList, out byte[] Data);
		uint MergeExtraSoftPLCInfo(UInt16 Model, string[] AddressList, byte[] Data);
		uint StringToDeviceItem(UInt16 model, string address, ref byte[] item, bool isBit);
		uint DeviceItemToString(UInt16 model, byte[] item, ref string address, bool isBit);
		uint GetDefaultAddress(UInt16 model, byte kind, ref byte[] item);
		uint SetDeviceStringSize(UInt16 size);
	}

	public class DriverAPIs : IDriverAPIs
	{
		/// <summary>What the editor keeps for the node: values come back as strings.</summary>
		public readonly SortedDictionary<string, string> Properties = new SortedDictionary<string, string>();
		/// <summary>The EXT data blocks by model.</summary>
		public readonly SortedDictionary<ushort, byte[]> ExtFiles = new SortedDictionary<ushort, byte[]>();

		private const string AREAS = "DIQM";
		private static readonly Regex s_Keypad = new Regex(@"^%([DIQM])([XW])(\d{1,9})(?:\.([0-7]))?$");
		private static readonly Regex s_Symbol = new Regex(
			@"^\.?[A-Za-z_]\w*(\[-?\d+(,-?\d+){0,2}\])?(\.[A-Za-z_]\w*(\[-?\d+(,-?\d+){0,2}\])?)*(?<bit>\.([0-9]|[12][0-9]|3[01]))?$");
		private int m_DeviceStringSize = 255;

		public object this[string key]
		{
			get { string value; return Properties.TryGetValue(key, out value) ? value : null; }
			set
			{
				// The editor reads a negative model (-1: unchanged, -3: unchanged, EXT data
				// changed) as "keep the node's model".
				if (key == "[node],model" && value != null && value.ToString().StartsWith("-"))
				{
					return;
				}
				if (value == null) Properties.Remove(key); else Properties[key] = value.ToString();
			}
		}

		public uint GetExtFileData(UInt16 model, ref UInt64 size, ref byte[] data)
		{
			byte[] stored;
			if (ExtFiles.TryGetValue(model, out stored))
			{
				data = (byte[])stored.Clone();
			}
			else
			{
				// A model never written: an empty block of the driver's format (length, version 2).
				data = new byte[152];
				data[0] = 152;
				data[4] = 2;
			}
			size = (UInt64)data.Length;
			return 0;
		}

		public uint SetExtFileData(UInt16 model, ref UInt64 size, byte[] data)
		{
			ExtFiles[model] = (byte[])data.Clone();
			return 0;
		}

		public virtual bool NeedExtraSoftPLCInfo(UInt16 Model) { return false; }

		public virtual uint ObtainExtraSoftPLCInfo(UInt16 Model, string[] AddressList, out byte[] Data)
		{
			Data = null;
			return 0;
		}

		public virtual uint MergeExtraSoftPLCInfo(UInt16 Model, string[] AddressList, byte[] Data) { return 0; }

		public uint SetDeviceStringSize(UInt16 size)
		{
			m_DeviceStringSize = size;
			return 0;
		}

		/// <summary>
		/// Model 0 takes area addresses (%MW12, %MX3.4; area D=0, I=1, Q=2, M=3 in item bytes
		/// 2-3, the offset in bytes 4-7, the bit in byte 8). Other models take symbol paths
		/// (MAIN.arr[1,2].x, with a bit number at the end for bit addresses).
		/// Returns 0 when the text is a well-formed address.
		/// </summary>
		public uint StringToDeviceItem(UInt16 model, string address, ref byte[] item, bool isBit)
		{
			if (address == null)
			{
				return 1;
			}
			address = address.Replace(" ", string.Empty);
			if (model == 0)
			{
				Match m = s_Keypad.Match(address.ToUpperInvariant());
				uint offset;
				if (!m.Success || (m.Groups[2].Value == "X") != isBit || m.Groups[4].Success != isBit
					|| !uint.TryParse(m.Groups[3].Value, out offset))
				{
					return 1;
				}
				item = NewItem(model, (ushort)AREAS.IndexOf(m.Groups[1].Value[0]), offset,
					isBit ? byte.Parse(m.Groups[4].Value) : (byte)0xFF, string.Empty);
				return 0;
			}
			Match s = s_Symbol.Match(address);
			if (!s.Success || address.Length > m_DeviceStringSize || (s.Groups["bit"].Success && !isBit))
			{
				return 1;
			}
			item = NewItem(model, 0xFFFF, 0, 0xFF, address);
			return 0;
		}

		public uint DeviceItemToString(UInt16 model, byte[] item, ref string address, bool isBit)
		{
			if (item == null || item.Length < 9)
			{
				return 1;
			}
			ushort area = BitConverter.ToUInt16(item, 2);
			if (area == 0xFFFF)
			{
				address = Encoding.UTF8.GetString(item, 9, item.Length - 9);
				return 0;
			}
			if (area >= AREAS.Length)
			{
				return 1;
			}
			address = "%" + AREAS[area] + (isBit ? "X" : "W") + BitConverter.ToUInt32(item, 4)
				+ (isBit ? "." + (item[8] == 0xFF ? 0 : item[8]) : string.Empty);
			return 0;
		}

		/// <summary>The first word (or bit) of the M area, which every address group offers.</summary>
		public uint GetDefaultAddress(UInt16 model, byte kind, ref byte[] item)
		{
			item = NewItem(model, 3, 0, (byte)(kind == 1 ? 0 : 0xFF), string.Empty);
			return 0;
		}

		private static byte[] NewItem(ushort model, ushort area, uint offset, byte bit, string path)
		{
			byte[] text = Encoding.UTF8.GetBytes(path);
			byte[] item = new byte[9 + text.Length];
			BitConverter.GetBytes(model).CopyTo(item, 0);
			BitConverter.GetBytes(area).CopyTo(item, 2);
			BitConverter.GetBytes(offset).CopyTo(item, 4);
			item[8] = bit;
			text.CopyTo(item, 9);
			return item;
		}
	}
}
