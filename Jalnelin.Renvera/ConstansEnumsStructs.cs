/*
 * Defines the XML-RPC contract for the launcher's remote service, the data types that pass through
 * it, and enums for UI, connection and settings state. IJalnelinClient maps each method to a
 * launcher.* remote name at the endpoint given by Constants.JALNELIN_XMLRPC_URL, and XMLRPCCaller
 * builds a proxy from it. Every call except the three lookup-table fetches takes a checksum as its
 * last argument. Arguments go out by position, so the parameter order of TagPlace and the others
 * must not change. The response structs are filled from the structs the server returns. The
 * [Flags] validation enums combine bits so one value can report several invalid fields at once.
 */
using System;
using CookComputing.XmlRpc;

   namespace Jalnelin.Renvera
{
	/// <summary>
	/// Proxy interface
	/// </summary>
	[XmlRpcUrl(Constants.JALNELIN_XMLRPC_URL)]
	public interface IJalnelinClient
	{
		/// <summary>
		/// register
		/// </summary>
		[XmlRpcMethod("launcher.register")]
		int Register(string nickname, string passwort, string email, string newsletter, string developerkey, string checksum);
		/// <summary>
		/// login
		/// </summary>
		[XmlRpcMethod("launcher.login")]
		string Login(string nickname, string passwort, string macid, string developerkey, string checksum);
		/// <summary>
		/// Logoff
		/// </summary>
		[XmlRpcMethod("launcher.logoff")]
		void Logoff(string session, string developerkey, string checksum );
		/// <summary>
		/// Tag Plaze
		/// </summary>
		[XmlRpcMethod("launcher.tag")]
		PlazeInfoResponse TagPlace(
			string session, 
			string macID, 
			string name, 
			string plazeKindOf, 
			string plazekindOfFree, 
			string networkKindOf, 
			string url,
			string isPublic, 
			string timezone, 
			string countryCode, 
			string state ,
			string zip ,  
			string city ,  
			string street ,  
			string description ,  
			string lat ,  
			string lon ,  
			string developerkey,
			string checksum
			
			);
		/// <summary>
		/// Get info by loged in user
		/// </summary>
		[XmlRpcMethod("launcher.plazeinfo")]
		PlazeInfoResponse PlazeInfo(string session, string macID, string developerkey, string checksum);
		/// <summary>
		/// update info
		/// </summary>
		[XmlRpcMethod("launcher.update")]
		UpdateResponse Update(string session, string macID, string developerkey, string checksum);

		/// <summary>
		/// Get my My Buddies
		/// </summary>
		[XmlRpcMethod("launcher.buddies")]
		BuddyResponse[] Buddies(string session, string macID, string developerkey, string checksum);

		/// <summary>
		/// Get Lookuptable (PlazeClass) from server
		/// </summary>
		[XmlRpcMethod("launcher.getPlazeClasses")]
		LoadedOnDemandCollectionItem[] GetPlazeClasses(string developerkey);
		/// <summary>
		/// Get Lookuptable (PlazeTechClass) from server
		/// </summary>
		[XmlRpcMethod("launcher.getPlazeTechClasses")]
		LoadedOnDemandCollectionItem[] GetPlazeTechClasses(string developerkey);
		/// <summary>
		/// Get Lookuptable (Countrycodes) from server
		/// </summary>
		[XmlRpcMethod("launcher.getCountryCodes")]
		CountryValue[] GetCountryCodes(string developerkey);
	}
  
	#region structs and enums

	/// <summary>
	/// Helper: countrycod-Lookuptabel
	/// </summary>
	public struct CountryValue
	{
		/// <summary>
		/// Pairs a country code with its display name; GetCountryCodes returns an array of these.
		/// </summary>
		public string code;
		public string country;
	}

    /// <summary>
    /// Helper : Lookuptabelle
    /// </summary>
    public struct LoadedOnDemandDictionaryItem
	{
		public string key;
		public string name;
	}

	/// <summary>
	/// Helper : Lookuptabelle
	/// </summary>
	public struct LoadedOnDemandCollectionItem
	{
		/// <summary>
		/// Id and description pair returned as arrays by GetPlazeClasses and GetPlazeTechClasses.
		/// </summary>
		public int id;
		public string description;
	}

	/// <summary>
	/// Setup Parameters for MainForm
	/// </summary>
	internal enum MainFormWidgets
	{
		Main = 0,
		NewPlaze = 1,
		Account = 2
	}

	/// <summary>
	/// Values are implicit, so None is 0, ConnectingOnStartup 1 and SchedulingReconnect 2, and a
	/// field that was never assigned holds None.
	/// </summary>
	public enum EInternalStates
	{
		None,
		ConnectingOnStartup,
		SchedulingReconnect
	}
	/// <summary>
	/// Api Plaze Response
	/// </summary>
	public struct PlazeInfoResponse
	{
		/// <summary>
		/// Returned by both launcher.tag and launcher.plazeinfo, so TagPlace and PlazeInfo yield
		/// the same shape of result.
		/// </summary>
		public string url;
		public string plazeurl;
		public string plazehash;
		public string name;
		public string city;
		public string country;
		public string zip;
		public string description;
		/// <summary>
		/// techclass and plazeclass come back as ints, while TagPlace sends the kinds as strings.
		/// </summary>
		public int techclass;
		public int plazeclass;
		public string otherclass;
		/// <summary>
		/// ispublic arrives as an int, whereas TagPlace sends isPublic as a string.
		/// </summary>
		public int ispublic;
		public string street;
		public string state;
		public string timezone;
		/// <summary>
		/// lat and lon come back as doubles, while TagPlace sends them as strings.
		/// </summary>
		public double lat;
		public double lon;
		public string rss;
		public string image;
		public string mapimage;
	}


    /// <summary>
	/// Api ResponseUpdate
	/// </summary>
	public struct UpdateResponse
	{
		/// <summary>
		/// Returned by launcher.update; update and messages are ints and editurl is a string.
		/// </summary>
		public int update;
		public string editurl;
		public int messages;
	}


	/// <summary>
	/// Api ResponseBuddies
	/// </summary>
	public struct BuddyResponse
	{
		/// <summary>
		/// One entry of the array returned by launcher.buddies; the underscored field names are
		/// kept exactly as they are.
		/// </summary>
		public string radius_short_name;
		public string radius_pretty;
		public string name;
		public string  image;
		public string userurl;
		public string messageurl;
		public string plazename;
		public string plazeurl;
		public string city;
		public string country;
	}

	/// <summary>
	/// Behaviro on start
	/// </summary>
	public enum EApplicationStartBehavior
	{
		/// <summary>
		/// Only try to connect
		/// </summary>
		AppStart_Connect = 0,
		/// <summary>
		/// Connect and open browser
		/// </summary>
		AppStart_ConnectAndOpenSite = 1,
		/// <summary>
		/// Wait for users activity
		/// </summary>
		AppStart_Nothing = 2
	}

	/// <summary>
	/// Behavior on connect
	/// </summary>
	public enum EConnectBehavior
	{
		/// <summary>
		/// Wait for a connection
		/// </summary>
		WaitForConnection = 0,
		/// <summary>
		/// Force a connection
		/// </summary>
		ForceConnection = 1
	}

	
	/// <summary>
	/// Behavior on windows startup
	/// </summary>
	public enum EWindowsStartBehavior
	{
		/// <summary>
		/// Start app with winow starup
		/// </summary>
		WinStart_AppAndTray = 0,
		/// <summary>
		/// Only start tray icon on startup
		/// </summary>
		WinStart_Tray = 1,
		/// <summary>
		/// Wait for the user to start the app
		/// </summary>
		WinStart_Nothing = 2
	}



	/// <summary>
	/// Ballooncontents to show
	/// </summary>
	public enum EBalloonContent
	{
		/// <summary>
		/// Show no balloon
		/// </summary>
		None = 0,
		/// <summary>
		/// Show new messages if some are availeble
		/// </summary>
		NewMessages = 1,
		/// <summary>
		/// Show new currently tagged place
		/// </summary>
		NewPlaze = 2
	}

	/// <summary>
	/// Validation of user info when registering an account
	/// </summary>
	[Flags]
	internal enum EditAccountRegisterValidation
	{
		/// <summary>
		/// Bits are Name 1, Password 2, NoTOS 4 and Email 8, so a bad name together with a missing
		/// TOS gives 0x1 | 0x4 = 5. Valid (0) means no bit is set, so test single bits with a mask
		/// rather than by equality.
		/// </summary>
		Valid = 0x0,
		InvalidName = 0x1,
		InvalidPassword = 0x2,
		/// <summary>
		/// InvalidEmail takes 0x8 and NoTOS 0x4, out of declaration order; the numeric values, not
		/// the order, define the bits.
		/// </summary>
		InvalidEmail = 0x8,
		NoTOS = 0x4
	}

	/// <summary>
	/// Validation when loging in using an existing account
	/// </summary>
	[Flags]
	internal enum EditAccountLoginValidation
	{
		/// <summary>
		/// Uses the same low two bits as the register validation, so a bad name and a bad password
		/// together give 3.
		/// </summary>
		Valid = 0x0,
		InvalidName = 0x1,
		InvalidPassword = 0x2
	}
	/// <summary>
	/// Validation of Plaze when tagging
	/// </summary>
    [Flags]
	internal enum EditNewPlazeValidation
	{
		/// <summary>
		/// InvalidCity is 1 and InvalidName is 2, so both failing gives 3.
		/// </summary>
		Valid = 0x0,
		InvalidCity = 0x1,
		InvalidName = 0x2
	}

	/// <summary>
	/// Validation of Plaze when editing
	/// </summary>
	[Flags]
	internal enum EditPlazeValidation
	{
		/// <summary>
		/// Four independent bits; a bad lat and a bad lon with nothing else wrong give 0x2 | 0x4 =
		/// 6.
		/// </summary>
		Valid = 0x0,
		InvalidCity = 0x1,
		InvalidLat = 0x2,
		InvalidLon = 0x4,
		InvalidURL = 0x8
	}

	/// <summary>
	/// Different connection states
	/// </summary>
	public enum EConnectState
	{
		/// <summary>
		/// Plain states rather than flags, with values 0 to 3, so only one holds at a time; 0 is
		/// what an unassigned field holds.
		/// </summary>
		Diconnected = 0,
		Connected = 1,
		Connecting = 2,
		Error = 3
	}

	/// <summary>
	/// Internet access modes
	/// </summary>
	public enum PlazeInternetAccess
	{
		/// <summary>
		/// Values 0 to 2 form a single choice, not combinable flags.
		/// </summary>
		Private = 0,
		Public = 1,
		Free = 2
	}
     
	#endregion
}
