/*
 * Connects the UI to the remote service by keeping the shared connection state in Settings in step
 * with the remote calls made through XMLRPCCaller. It announces each change through Observer
 * events and routes dialogs and errors to frmController. A connect runs DoConnect to log in and
 * mark the session Connected, then DoUpdate, which sends an update and calls DoGetInfo to refresh
 * Settings.Plaze. Most failures end in DisconnectOnError, which records the error, logs off and
 * clears the session through DoDisconnect, and moves the state to Error. The Open* helpers build
 * paths relative to the site base URL and add the session ID as the launcher parameter before
 * opening them in a browser.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Jalnelin.Common;
using System.Net;
using Jalnelin.Settings;
using System.Globalization;

namespace Jalnelin.Renvera
{
	public class Tasks
	{
		/// <summary>
		/// Always drops an existing session first, so every call performs a fresh login. With
		/// missing credentials it opens the account form and returns false. Any exception from the
		/// login or the first update disconnects into the Error state, reports the error and
		/// returns false.
		/// </summary>
		public static bool Connect()
		{
			if (Settings.IsConnected())
				Disconnect();

			if( Settings.UserName.Length == 0 || Settings.Password.Length == 0 )
			{
				// Disconnect runs before the account form opens, so the status already shows that
				// there is no session while the user edits the credentials.
				Disconnect();
				ShowAccountForm();
				return false;
			}

			try
			{
				Settings.LastError = "";
				// The Connecting event and state are set before the blocking login, so listeners
				// can show progress. DoConnect later replaces the state with Connected.
				Jalnelin.Common.Observer.Instance.FireEvent( null, EObserverEventArgID.Connecting );
				Settings.ConnectState = EConnectState.Connecting;
				DoConnect();
				DoUpdate(false);
				return true;
			}
			catch(Exception ex)
			{
				DisconnectOnError(ex);
			}

			return false;
		}

		/// <summary>
		/// Runs without any UI and without touching LastError. It returns true at once when a
		/// session already exists. On failure it restores the ConnectState seen on entry instead of
		/// going to the Error state.
		/// </summary>
		public static bool ConnectSilent()
		{
			if( Settings.IsConnected() )
				return true;

			if( Settings.UserName.Length == 0 || Settings.Password.Length == 0 )
				return false;

			EConnectState oldConnectState = Settings.ConnectState;

			try
			{
				Settings.RefreshPlazeID();

				DoConnect();
				DoUpdate(false);
				return true;
			}
			catch(Exception)
			{
				Settings.ConnectState = oldConnectState;
			}
			return false;
		}

		/// <summary>
		/// Merges the plaze info reply into Settings.Plaze. NewPlaze fires only when the merged
		/// plaze reports itself as new, and it always comes before Updated.
		/// </summary>
		private static void DoGetInfo()
		{
			PlazeInfoResponse plaze = XMLRPCCaller.PlazeInfo( Settings.SessionID, Settings.PlazeID, "123" );
			Settings.Plaze.Update( plaze );

			// new plaze?
			if( Settings.Plaze.IsNew() )
				Jalnelin.Common.Observer.Instance.FireEvent( null, EObserverEventArgID.NewPlaze );

			Jalnelin.Common.Observer.Instance.FireEvent( null, EObserverEventArgID.Updated );
		}

		/// <summary>
		/// Refreshes the plaze ID first because the login call sends it. The session ID and the
		/// Connected state are stored before the mappings load and before Connected fires. If Login
		/// throws, none of this state changes and the caller handles the error.
		/// </summary>
		private static void DoConnect()
		{
			Settings.RefreshPlazeID();
			string sessionID = XMLRPCCaller.Login( Settings.UserName, Settings.Password, Settings.PlazeID, "123" );

			Settings.SessionID = sessionID;
			Settings.ConnectState = EConnectState.Connected;

		    Constants.KindOfPlazeMapping.Load();
		    Constants.KindOfNetworkMapping.Load();

			Jalnelin.Common.Observer.Instance.FireEvent( null, EObserverEventArgID.Connected );
		}

		/// <summary>
		/// Records the message and switches to the Error state, but shows nothing to the user.
		/// </summary>
		public static void DisconnectOnError(string errMessage)
		{
			Settings.LastError = errMessage;
			DoDisconnect( EConnectState.Error );
		}

		/// <summary>
		/// Unlike the string overload, this one also reports through HandleException, which writes
		/// the same message to LastError again.
		/// </summary>
		public static void DisconnectOnError(Exception ex)
		{
			Settings.LastError = ex.Message;
			DoDisconnect( EConnectState.Error );
			HandleException( ex );
		}

		public static void Disconnect()
		{
			DoDisconnect( EConnectState.Diconnected );
		}

		/// <summary>
		/// Tries Logoff only when there is both a session ID and a connected state, and ignores any
		/// failure. The finally block resets the state on every call, so Disconnected fires even if
		/// the client was already disconnected.
		/// </summary>
		private static void DoDisconnect( EConnectState newState )
		{
			try
			{
				if( Settings.SessionID.Length > 0 && Settings.IsConnected())
				{
					XMLRPCCaller.Logoff( Settings.SessionID, "123" );
				}
			}
			catch(Exception)
			{
				// Do NOT show errormessage when disconnection runs into an error
				// this would lead to an error message everytime a user logs out without a net
				// connection...
			}
			finally
			{
				// These fields are cleared in finally so that a Logoff that throws still leaves no
				// stale session or plaze data.
				Settings.SessionID = "";
				Settings.PlazeID = "";
				Settings.Plaze.Clear();

				Settings.ConnectState = newState;
				Jalnelin.Common.Observer.Instance.FireEvent( null, EObserverEventArgID.Disconnected );
			}
		}

		/// <summary>
		/// Manual refresh: clears the last error and refreshes the plaze ID before updating. Any
		/// failure disconnects into the Error state.
		/// </summary>
		public static void Update()
		{
			try
			{
				Settings.LastError = "";
				Settings.RefreshPlazeID();
				DoUpdate(true);
			}
			catch(Exception e)
			{
				DisconnectOnError(e);
			}
		}

		/// <summary>
		/// Does nothing unless Settings.IsConnected() is true. Otherwise it makes two remote calls
		/// in order: the update reply is merged first, then DoGetInfo fetches the info and fires
		/// the events.
		/// </summary>
		private static void DoUpdate(bool fireEvent)
		{
			if( Settings.IsConnected() )
			{
				UpdateResponse upd = XMLRPCCaller.Update( Settings.SessionID, Settings.PlazeID, "123" );
				Settings.Plaze.Update( upd );
				DoGetInfo();
			}
		}

		public static void OpenJalnelin()
		{
			OpenJalnelinSite( "home" );
		}

		/// <summary>
		/// Falls back to the home page when the plaze has no URL. Otherwise it adds the launcher
		/// session parameter and opens the result only if it is an absolute http or https address,
		/// silently ignoring anything else.
		/// </summary>
		public static void OpenCurrentPlaze()
		{
			try
			{
				string url = Settings.Plaze.PlazeURL;
				if( url == null || url.Length == 0 )
					OpenJalnelin();	// go to the home page when no plaze is set
				else
				{
					url = Common.AppendParamToURL( url, "launcher", Settings.SessionID );
					if( IsWebUrl( url ) )
						Process.Start( url );
				}
			}
			catch(Exception ex)
			{
				HandleException( ex );
			}
		}


		public static void OpenJalnelinSite( string site )
		{
			try
			{
				string webpageURL = MakeJalnelinURL( site );
				System.Diagnostics.Process.Start(webpageURL);
			}
			catch (Exception ex)
			{
				HandleException( ex );
			}
		}

		/// <summary>
		/// Joins the base constant and the relative path, then adds launcher set to the session ID.
		/// For example, "friends" becomes the base URL followed by "friends" with that parameter
		/// added.
		/// </summary>
		private static string MakeJalnelinURL( string url )
		{
			string fullURL = Constants.JALNELIN_BASE_URL + url;
			return Common.AppendParamToURL( fullURL ,"launcher", Settings.SessionID );
		}

		public static void OpenJalnelinMessages()
		{
			OpenJalnelinSite( "messages/received/" );
		}

		public static void OpenJalnelinFriends()
		{
			OpenJalnelinSite( "friends" );
		}


		/// <summary>
		/// The coordinates are formatted with the invariant culture so the decimal separator is
		/// always '.'. For example, 52.5 stays "52.5" and does not become "52,5" under a
		/// comma-decimal culture.
		/// </summary>
		public static void OpenJalnelinMap()
		{
			Plaze plaze = Settings.Plaze;
			string lat = plaze.Latitude.ToString( CultureInfo.InvariantCulture );
			string lon = plaze.Longitude.ToString( CultureInfo.InvariantCulture );

			string url = "gmaps/inline.php?big=1&sat=1";
			url = Common.AppendParamToURL( url, "lat", lat );
			url = Common.AppendParamToURL( url, "lon", lon );

			OpenJalnelinSite( url );
		}


		public static void OpenJalnelinFindNear( int vicinityIndex )
		{
			JalnelinSearchConfig searchConfig = new JalnelinSearchConfig(0);
			OpenJalnelinFindNear( vicinityIndex, searchConfig );
		}


		/// <summary>
		/// Flags are sent as "1" or "0", the access enum as its integer value, and the search
		/// starts from the current plaze hash.
		/// </summary>
		public static void OpenJalnelinFindNear( int vicinityIndex, JalnelinSearchConfig config )
		{
			string url;
			url = "search/?b=search&search=show+list";
			url = Common.AppendParamToURL( url, "check_google", bool2string(config.ShowGoogleMap) );
			url = Common.AppendParamToURL( url, "public", ((int)config.InternetAccess).ToString() );
			url = Common.AppendParamToURL( url, "class", config.KindOfPlazeIndex.ToString() );
			url = Common.AppendParamToURL( url, "techclass", config.KindOfNetworkIndex.ToString() );
			url = Common.AppendParamToURL( url, "vicinity", vicinityIndex.ToString() );
			url = Common.AppendParamToURL( url, "fromhere", Settings.Plaze.Hash );

			OpenJalnelinSite( url );
		}

		public static void OpenJalnelinFindPeople( int radar, int kindOfPeopleIndex, bool showOnlyFriends )
		{
			string url;
			url = "people/?action=peoplesearch&typeofsearch=within";
			url = Common.AppendParamToURL( url, "within_type", radar.ToString() );
			url = Common.AppendParamToURL( url, "location_type_within", kindOfPeopleIndex.ToString() );
			// These two flags are appended as literal query text rather than through
			// AppendParamToURL.
			if( showOnlyFriends )
				url += "&friendsonly=on&extended=1";

			OpenJalnelinSite( url );
		}

		public static void OpenJalnelinGallery()
		{
			string url = "gallery/" + Settings.Plaze.Hash;
			OpenJalnelinSite( url );
		}

		public static void OpenEmailThisPlaze()
		{
			string url = "sendplaze.php";
			url = Common.AppendParamToURL( url, "plaze", Settings.Plaze.Hash );
			OpenJalnelinSite( url );
		}

		public static void EditNewPlaze()
		{
			frmController.Instance.EditNewPlaze();
		}

		/// <summary>
		/// Success means the server returned a nonzero user ID. A failure goes through
		/// DisconnectOnError, which also drops any current session.
		/// </summary>
		public static bool RegisterUser( string nickname, string password, string email, bool newsletter )
		{
			try
			{
				int userid = XMLRPCCaller.Register( nickname, password, email, bool2string(newsletter), "123" );
				return userid != 0;
			}
			catch(Exception ex)
			{
				DisconnectOnError(ex);
				return false;
			}
		}

		/// <summary>
		/// Every field is sent as a string, with the indexes and enums as integers and the
		/// coordinates in the invariant culture. The reply replaces the cached plaze data and fires
		/// Updated, and any failure disconnects.
		/// </summary>
		public static bool TagPlace( Plaze data )
		{
			try
			{
				PlazeInfoResponse plaze = XMLRPCCaller.TagPlace( Settings.SessionID,
					Settings.PlazeID,
					data.Name,
					data.PlazeKindIndex.ToString(),
					data.PlazeKindOther,
					data.NetworkIndex.ToString(),
					data.URL,
					((int)data.InternetAccess).ToString(),
					data.Timezone,
					data.CountryCode,
					data.State,
					data.ZIP,
					data.City,
					data.Street,
					data.Latitude.ToString( CultureInfo.InvariantCulture ),
					data.Longitude.ToString( CultureInfo.InvariantCulture ),
					"123" );

				Settings.Plaze.Update( plaze );
				Jalnelin.Common.Observer.Instance.FireEvent( null, EObserverEventArgID.Updated );
				return true;
			}
			catch(Exception ex)
			{
				DisconnectOnError(ex);
				return false;
			}
		}

		/// <summary>
		/// Returns null after a failed call, which has also disconnected, so callers must check for
		/// null.
		/// </summary>
		public static BuddyResponse[] GetBuddies()
		{
			try
			{
				BuddyResponse[] buddies = XMLRPCCaller.Buddies( Settings.SessionID,
					Settings.PlazeID,
					"123" );

				return buddies;
			}
			catch(Exception ex)
			{
				DisconnectOnError(ex);
				return null;
			}
		}

		public static void ShowAccountForm()
		{
			frmController.Instance.EditAccount();
		}

		/// <summary>
		/// Opens the options dialog modally and disposes it once it closes. Errors are reported
		/// rather than thrown.
		/// </summary>
		public static void ShowOptionsForm()
		{
			try
			{
				frmOptions options = new frmOptions();
				options.ShowDialog();
				options.Dispose();
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}

		}

		public static void ShowAppWindow()
		{
			try
			{
				frmController.Instance.ShowAppWindow();
			}
			catch(Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// Picks the icon for the current ConnectState through frmController, and returns null if
		/// that throws.
		/// </summary>
		public static Icon StatusIcon
		{
			get
			{
				try
				{
					return frmController.Instance.GetStatusIcon( Settings.ConnectState );
				}
				catch(Exception ex)
				{
					HandleException(ex);
				}
				return null;
			}
		}


		/// <summary>
		/// The wire form of a bool: true becomes "1" and false becomes "0".
		/// </summary>
		static string bool2string(bool val)
		{
			return val ? "1" : "0";
		}

		/// <summary>
		/// Accepts only absolute URIs with an http or https scheme. Relative paths and other
		/// schemes, such as file, are rejected, so Process.Start never receives them.
		/// </summary>
		private static bool IsWebUrl( string url )
		{
			Uri uri;
			return Uri.TryCreate( url, UriKind.Absolute, out uri )
				&& ( uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps );
		}

		/// <summary>
		/// Keeps the message in LastError for status display and then hands the exception to
		/// frmController.
		/// </summary>
		public static void HandleException(Exception ex)
		{
			Settings.LastError = ex.Message;
			frmController.Instance.HandleException( ex );
		}

		public static void ConfigureGlobalProxy()
		{
		    IWebProxy proxy = null;

		    if( Jalnelin.Settings.SettingsManager.GetInt( "ManualProxy", 0) != 0 )
		    {
		        string proxyAdress = Jalnelin.Settings.SettingsManager.GetString( "ProxyAdress", "" );
		        string proxyPort = Jalnelin.Settings.SettingsManager.GetString( "ProxyPort", "" );

		        string url = "http://" + proxyAdress + ":" + proxyPort;

		        string user = Crypt.Decrypt( Jalnelin.Settings.SettingsManager.GetString( "ProxyUser", "" ) );
		        if( user.Length > 0 )
		        {
		            string pwd  = Crypt.Decrypt( Jalnelin.Settings.SettingsManager.GetString( "ProxyPwd", "" ) );
		            NetworkCredential credential = new NetworkCredential( user, pwd );
		            proxy = new WebProxy( url, true, null, credential );
               }
                else
		            proxy = new WebProxy( url, true );
			}
			else
			{
			    proxy = WebProxy.GetDefaultProxy();
			}
            GlobalProxySelection.Select = proxy;
        }
	}

}
