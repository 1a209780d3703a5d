using Microsoft.Win32;

namespace Jalnelin.Settings
{
	public class SettingsManager
	{
		public static string GetString( string valueName)
		{
			return GetString( valueName, "");
		}

		/// <summary>
		/// Returns defaultVal when the value is missing or is stored with a non-string type such as
		/// a DWORD; no conversion is attempted.
		/// </summary>
		public static string GetString( string valueName, string defaultVal)
		{
			object val = GetValue( valueName);

			if (val is string)
			{
				return val as string;
			}
			
			return defaultVal;
		}

		/// <summary>
		/// Only a value read back as a boxed int is returned, so a string holding digits such as
		/// "5" still yields defaultVal.
		/// </summary>
		public static int GetInt( string valueName, int defaultVal)
		{
			object val = GetValue( valueName);

			if (val is int)
			{
				return ( int) val;
			}
			
			return defaultVal;
		}
		
		public static int GetInt( string valueName)
		{
			return GetInt( valueName, 0);
		}

		/// <summary>
		/// Opens the key afresh and closes it on every call, and returns null when no value has
		/// that name.
		/// </summary>
		public static object GetValue( string valueName)
		{
			RegistryKey key = GetDefaultKey();
			object val = key.GetValue( valueName);
			key.Close();
			return val;
		}

		public static void SetValue( string valueName, object val)
		{
			RegistryKey key = GetDefaultKey();

			key.SetValue( valueName, val);
			key.Close();
		}

		public static void SetAutoStart( string name, string path)
		{
			string installkey = @"Software\Microsoft\Windows\CurrentVersion\Run";
			RegistryKey rk = Registry.CurrentUser;

			RegistryKey startupkey = rk.OpenSubKey( installkey, true);

			if (startupkey == null)
				return;

			// An empty path removes the startup entry instead of writing it, and a missing entry
			// is not an error.
			if (path.Length == 0)
			{
				startupkey.DeleteValue( name, false);
				startupkey.Close();
				return;
			}

			startupkey.SetValue( name, path);
			startupkey.Close();
		}
		
		/// <summary>
		/// Creates the subkey on first use, and callers must close the returned key.
		/// </summary>
		private static RegistryKey GetDefaultKey()
		{
			RegistryKey parent = Registry.CurrentUser;

 			RegistryKey key = parent.OpenSubKey( @"Software\jalnelin.com\Renvera", true);

 			if (key == null)
 			{
 				key = parent.CreateSubKey( @"Software\jalnelin.com\Renvera");
			}
			
			return key;			
        }
	}
}
