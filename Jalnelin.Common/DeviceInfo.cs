/*
 * Holds a device's MAC identifier and IP address as strings, set once in the constructor and
 * read-only afterward.
 */
namespace Jalnelin.Common
{
	/// <summary>
	/// Summary description for DeviceInfo.
	/// </summary>
	public class DeviceInfo
	{
		private string	_macID;
		private string	_IP;

		public DeviceInfo(string macID, string ip)
		{
			_macID	= macID;
			_IP		= ip;
		}

		public string MacID
		{
			get { return _macID;  }
		}

		public string IP
		{
			get { return _IP;  }
		}
	}
}
