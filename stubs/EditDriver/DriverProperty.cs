// Stands in for the host editor's SDK (BradeVel.BaseClasses.EditDriver), which cannot be had.
// The driver's property object as the editor sees it. What the editor knows about the PLC
// (tag PLC, PLC code, tag import, inquiry answers) is set by the host program.
using System;
using System.Collections.Generic;

namespace BradeVel.BaseClasses.EditDriver
{
	public interface IDriverControl
	{
		uint DoDataExchange(bool bSave);
		object GetSummary();
	}

	/// <summary>Tells which PLC codes the editor handles as tag PLCs.</summary>
	public class TagManager
	{
		public readonly List<uint> TagPlcCodes = new List<uint>();

		public bool IsTagPLCType(uint PlcCode, UInt16 Model)
		{
			return TagPlcCodes.Contains(PlcCode);
		}
	}

	public class DriverProperty : IDriverProperty
	{
		private readonly Dictionary<uint, IDriverAPIs> m_Apis = new Dictionary<uint, IDriverAPIs>();

		/// <summary>Set by the host: the answers of InQuiry, the PLC code and what it supports.</summary>
		public readonly Dictionary<string, uint> Inquiries = new Dictionary<string, uint>();
		public uint PlcCode;
		public bool TagImportSupported = true;
		public bool IsTagPlc { get; set; }
		/// <summary>The driver ID of the last call.</summary>
		public uint CurrentDriverID { get; private set; }
		/// <summary>The driver's tag files as the project keeps them (XML), by model.</summary>
		public readonly SortedDictionary<ushort, string> TagFiles = new SortedDictionary<ushort, string>();
		public TagManager TagManager { get; set; }

		/// <summary>One API object per driver ID, made on first use.</summary>
		public IDriverAPIs DriverAPIs(uint DriverID)
		{
			CurrentDriverID = DriverID;
			IDriverAPIs api;
			if (!m_Apis.TryGetValue(DriverID, out api))
			{
				api = NewDriverAPIsHelper();
				m_Apis[DriverID] = api;
			}
			return api;
		}

		protected virtual IDriverAPIs NewDriverAPIsHelper() { return new DriverAPIs(); }

		public uint GetPlcCode(uint DriverID) { return PlcCode; }

		public virtual TagData.DriverTagData NewDriverTagDataHelper() { return new TagData.DriverTagData(PlcCode, true, this); }

		public virtual TagData.TagFile NewTagFileHelper() { return new TagData.TagFile(true); }

		public bool SupportTagImport(uint DriverID) { return TagImportSupported; }

		public virtual IDriverControl NewGUI(uint DriverID, string Group) { return null; }

		public virtual uint InQuiry(uint DriverID, string Key)
		{
			uint value;
			return Inquiries.TryGetValue(Key, out value) ? value : 0;
		}

		public virtual UInt16 DeviceStringSize() { return 0; }
		public virtual object GetPropertySummary(uint DriverID, string strKey) { return null; }
		public virtual object GetPropertyName(uint DriverID) { return null; }
		public virtual object GetPropertyMakerName(uint DriverID) { return null; }
		public virtual uint NodeDeleted(uint DriverID, UInt16 Model) { return 0; }
		public virtual uint NodeAdded(uint DriverID, UInt16 Model) { return 0; }

		public virtual bool NeedExtraSoftPLCInfo(uint DriverID, UInt16 Model)
		{
			return DriverAPIs(DriverID).NeedExtraSoftPLCInfo(Model);
		}

		public virtual uint ObtainExtraSoftPLCInfo(uint DriverID, UInt16 Model, string[] AddressList, out byte[] Data)
		{
			Data = null;
			return 0;
		}

		public virtual uint MergeExtraSoftPLCInfo(uint DriverID, UInt16 Model, string[] AddressList, byte[] Data)
		{
			return 0;
		}
	}
}
