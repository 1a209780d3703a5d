/*
 * Describes a network adapter. It adds an adapter type and a list of gateways to the MAC and IP
 * pair held in DeviceInfo, and turns the type into a display name.
 */
using System;
using System.Collections;

namespace Jalnelin.Common
{
	/// <summary>
	/// Summary description for AdapterInfo.
	/// </summary>
	public class AdapterInfo : DeviceInfo
	{
		private EAdapterType	_type;
		private ArrayList	_gateways;

		public AdapterInfo(string macID, string ip, EAdapterType type) : base (macID, ip)
		{
			_type		= type;
			// The list starts empty, and Gateways returns this same list, so callers fill it in
			// place.
			_gateways	= new ArrayList();
		}

		public EAdapterType Type
		{
			get { return _type; }
		}

		public ArrayList Gateways
		{
			get { return _gateways; }
		}

		public string TypeAsString()
		{
			switch (_type)
			{
				case EAdapterType.AT_Ethernet:
					return "Ethernet";
				case EAdapterType.AT_FDDI:
					return "FDDI";
				case EAdapterType.AT_PPP:
					return "PPP";
				case EAdapterType.AT_SLIP:
					return "SLIP";
				case EAdapterType.AT_TokenRing:
					return "Token Ring";
				case EAdapterType.AT_LoopBack:
					return "Loop Back";
				// Reached for AT_Unknown and for any value outside the enum.
				default:
					return "Unknown";
			}
		}
	}
}
