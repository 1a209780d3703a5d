using System.Windows.Forms;
using Jalnelin.Settings;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// The user's settings, kept through SettingsManager, and the state of the running session
	/// </summary>
	public class Settings
	{
		private static string _sessionID = "";
		private static string _plazeID = "";
		private static string _lastError = "";
		private static EConnectState _connectState = EConnectState.Diconnected;
		private static Plaze _plaze = new Plaze();

		#region persisted
		public static string UserName
		{
			get { return SettingsManager.GetString("UserName", ""); }
			set { SettingsManager.SetValue("UserName", value); }
		}

		/// <summary>
		/// Stored encrypted, like the proxy credentials
		/// </summary>
		public static string Password
		{
			get { return Crypt.Decrypt(SettingsManager.GetString("Password", "")); }
			set { SettingsManager.SetValue("Password", Crypt.Encrypt(value)); }
		}

		public static EApplicationStartBehavior ApplicationStartBehavior
		{
			get { return (EApplicationStartBehavior)SettingsManager.GetInt("ApplicationStartBehavior", 0); }
			set { SettingsManager.SetValue("ApplicationStartBehavior", (int)value); }
		}

		/// <summary>
		/// Also writes the Windows Run entry, which starts the program with /winstart, or removes it
		/// </summary>
		public static EWindowsStartBehavior WindowsStartBehavior
		{
			get { return (EWindowsStartBehavior)SettingsManager.GetInt("WindowsStartBehavior", 0); }
			set
			{
				SettingsManager.SetValue("WindowsStartBehavior", (int)value);
				string path = "";
				if (value != EWindowsStartBehavior.WinStart_Nothing)
				{
					path = "\"" + Application.ExecutablePath + "\" /winstart";
				}
				SettingsManager.SetAutoStart("Renvera", path);
			}
		}

		public static EConnectBehavior ConnectBehavior
		{
			get { return (EConnectBehavior)SettingsManager.GetInt("ConnectBehavior", 0); }
			set { SettingsManager.SetValue("ConnectBehavior", (int)value); }
		}
		#endregion

		#region session
		public static string SessionID
		{
			get { return _sessionID; }
			set { _sessionID = value; }
		}

		/// <summary>
		/// The id of this location: the MAC address of the default gateway
		/// </summary>
		public static string PlazeID
		{
			get { return _plazeID; }
			set { _plazeID = value; }
		}

		public static string LastError
		{
			get { return _lastError; }
			set { _lastError = value; }
		}

		public static EConnectState ConnectState
		{
			get { return _connectState; }
			set { _connectState = value; }
		}

		public static Plaze Plaze
		{
			get { return _plaze; }
		}

		public static bool IsConnected()
		{
			return _connectState == EConnectState.Connected;
		}

		/// <summary>
		/// While connecting, neither IsConnected nor IsDisconnected holds
		/// </summary>
		public static bool IsDisconnected()
		{
			return _connectState == EConnectState.Diconnected || _connectState == EConnectState.Error;
		}

		public static void RefreshPlazeID()
		{
			_plazeID = Network.Network.GetGatewayMacID();
		}
		#endregion
	}
}
