/*
 * Links the app to the Skype client through its window-message control API. The constructor
 * registers the discover and attach messages and broadcasts a discover request. When WndProc
 * receives a successful attach, it stores Skype's window handle, backs up the profile fields and
 * pushes the current Plaze location and mood text. Commands go out as WM_COPYDATA strings that
 * start with "#identifier", and replies come back through WndProc into ProcessSkypeMessage, which
 * dispatches on the first word. Call events drive a three-step chain through CallStatus that ends
 * in a chat message, and closing the form writes the backed-up profile values back.
 */
namespace Jalnelin.Renvera.Skype
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Summary description for SkypeMessageHandler.
	/// </summary>
	public class frmSkypeMessageHandler : System.Windows.Forms.Form
	{
		/// <summary>
		/// These status codes arrive in lParam of the attach message. WndProc has no case for
		/// PENDING_AUTHORIZATION or NOT_AVAILABLE, so those two change nothing.
		/// </summary>
		private const int SKYPECONTROLAPI_ATTACH_SUCCESS = 0;
		private const int SKYPECONTROLAPI_ATTACH_PENDING_AUTHORIZATION = 1;
		private const int SKYPECONTROLAPI_ATTACH_REFUSED = 2;
		private const int SKYPECONTROLAPI_ATTACH_NOT_AVAILABLE = 3;
		private const int SKYPECONTROLAPI_ATTACH_API_AVAILABLE = 0x8001;

		private const int WM_COPYDATA = 0x004A;
		/// <summary>
		/// Sending to this target reaches every top-level window, so the discover request needs no
		/// known recipient.
		/// </summary>
		private const int HWND_BROADCAST=0xFFFF;

		/// <summary>
		/// Tracks one call across asynchronous replies: CallInitiated after ROUTING, then Outgoing
		/// or Incoming after RINGING, then back to None once the chat message is sent or the chain
		/// is dropped.
		/// </summary>
		private enum ECallStatus
		{
			None,
			CallInitiated,
			Outgoing,
			Incoming			
		}

		/// <summary>
		/// Mirrors the Win32 COPYDATASTRUCT passed in lParam of WM_COPYDATA. The field order must
		/// match the native layout.
		/// </summary>
		private struct COPYDATASTRUCT
		{  
			public IntPtr dwData; // Specifies data to be passed  
			public int cbData; // Specifies the data size in bytes  
			public IntPtr lpData; // Pointer to data to be passed  
		}  
	
		private int MsgID_SkypeControlAPIAttach = 0;
		private int MsgID_SkypeControlAPIDiscover = 0;			
		/// <summary>
		/// Stays zero until an attach succeeds. While it is zero, SendSkypeCommand and UpdateSkype
		/// do nothing, and WndProc accepts WM_COPYDATA only when wParam equals this handle.
		/// </summary>
		IntPtr SkypeAPIWindowHandle = IntPtr.Zero;
		
		/// <summary>
		/// Holds the profile values read at attach time. DisconnectFromSkype writes back country,
		/// city, province and mood text, while the two name fields only feed the %i template code.
		/// </summary>
		struct SkypeProfileBackup
		{
			public string City;
			public string Country;
			public string State;
			public string MoodText;
			public string UserRealName;
			public string UserAccountName;
		} ;

		SkypeProfileBackup ProfileBackup;
		ECallStatus CallStatus;

		private System.Windows.Forms.TextBox textBox1;
		
		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		static extern int SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		static extern int RegisterWindowMessage(string msg);
	
		[DllImport("user32", EntryPoint = "SendMessage")]
		private static extern int SendMessageCopyData(IntPtr hwnd, int wMsg, IntPtr wParam, ref COPYDATASTRUCT lParam);

		private System.ComponentModel.Container components = null;

		public frmSkypeMessageHandler()
		{
			InitializeComponent();

			// These start empty rather than null because ProcessTemplate reads UserRealName.Length
			// and the restore commands concatenate the values.
			ProfileBackup.City = "";
			ProfileBackup.Country = "";
			ProfileBackup.State = "";
			ProfileBackup.MoodText = "";
			ProfileBackup.UserAccountName = "";
			ProfileBackup.UserRealName = "";

			// Dispose removes this handler, and each Updated notification pushes the profile
			// again.
			Jalnelin.Common.Observer.Instance.Notify += new Jalnelin.Common.ObserverEventHandler(Observer_Notify);
			MsgID_SkypeControlAPIAttach = RegisterWindowMessage("SkypeControlAPIAttach");
			MsgID_SkypeControlAPIDiscover = RegisterWindowMessage("SkypeControlAPIDiscover");
			
			// The message ids must be registered before this broadcast because WndProc compares
			// incoming messages against them.
			ConnectToSkype();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Runs while the attach handle is still set, so the restore commands actually go out.
			DisconnectFromSkype();

			base.OnClosing (e);
		}

		private void Observer_Notify(object sender, Jalnelin.Common.ObserverEventArgs e)
		{
			switch (e.ID)
			{
				case Jalnelin.Common.EObserverEventArgID.Updated:
					UpdateSkype();
					break;

				default:
					break;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				Jalnelin.Common.Observer.Instance.Notify -= new Jalnelin.Common.ObserverEventHandler(Observer_Notify);

				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(24, 16);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.Size = new System.Drawing.Size(456, 328);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "";
			// 
			// frmSkypeMessageHandler
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 390);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.textBox1});
			this.Name = "frmSkypeMessageHandler";
			this.Text = "Renvera Skype Plugin";
			this.ResumeLayout(false);

		}
		#endregion

		private void ProcessSkypeMessage(string message)
		{	
			// Replies arrive as space-separated words. Our own replies start with "#IDENTIFIER"
			// echoed back from SendSkypeCommand, so "#RENVERA_INIT" marks the answer to a GET
			// PROFILE sent by BackupProfile.
			string[] param = message.Split(' ');
	
			if (param.Length < 2)
				return;

			string cmd = param[0].ToUpper();
							
			if ( cmd == "CURRENTUSERHANDLE" )
			{				
				// The account name is everything after the first word. Once it is known, the
				// profile is pushed again.
				ProfileBackup.UserAccountName = String.Join( " ", param, 1, param.Length - 1 );
				UpdateSkype();
			}
			else if( cmd == "#RENVERA_INIT" )
			{
				// The code takes the field name from param[2] and the value from param[3] onward.
				// For example, "#RENVERA_INIT PROFILE CITY New York" sets City to "New York".
				// Country keeps only param[3].
				if ( param.Length < 4 )
					return;

				switch ( param[2].ToUpper() )
				{
					case "COUNTRY":
						ProfileBackup.Country = param[3];
						break;

					case "CITY":
						ProfileBackup.City = String.Join( " ", param, 3, param.Length - 3 );
						break;
				
					case "PROVINCE":
						ProfileBackup.State = String.Join( " ", param, 3, param.Length - 3 );
						break;

					case "MOOD_TEXT":
						ProfileBackup.MoodText = String.Join( " ", param, 3, param.Length - 3 );
						break;

					case "FULLNAME":
						ProfileBackup.UserRealName = String.Join( " ", param, 3, param.Length - 3 );
						break;

					default:
						break;
				}
			}
			/// HANDLE CALL EVENT
			else if( cmd == "CALL" )
			{
				if ( !Jalnelin.Renvera.SkypeSettings.SendMessageOnCall )
						return;

				if ( !Jalnelin.Renvera.Settings.Plaze.IsValid() )
					return;

				// The code takes the call id from param[1] and the call state from param[3].
				if ( param.Length < 4 )
					return;

				switch( param[3].ToUpper() )
				{
					default:
						return;

					// Outgoing Call Initiated
					case "ROUTING":
						CallStatus = ECallStatus.CallInitiated;
						break;

					case "RINGING":
						// RINGING after ROUTING counts as outgoing, and RINGING without ROUTING
						// counts as incoming. If the setting for that direction is off, the state
						// resets and nothing is sent.
						if ( CallStatus == ECallStatus.CallInitiated && Jalnelin.Renvera.SkypeSettings.SendMessageOut )
							CallStatus = ECallStatus.Outgoing;
						else if ( CallStatus != ECallStatus.CallInitiated && Jalnelin.Renvera.SkypeSettings.SendMessageIn )
							CallStatus = ECallStatus.Incoming;
						else
						{
							CallStatus = ECallStatus.None;
							return;
						}
						string callID = param[1];
						// The partner handle comes back in a later "#RENVERA_GCALLPARTNER" reply,
						// which then opens a chat. The message is sent once
						// "#RENVERA_CALLCHATCREATE" arrives, so CallStatus must survive between
						// these replies.
						SendSkypeCommand("GET CALL " + callID + " PARTNER_HANDLE", "RENVERA_GCALLPARTNER");
						break;
				}
			}
			else if( cmd == "#RENVERA_GCALLPARTNER" )
			{
				if ( param.Length >= 5 )
				{
					// The partner handle is taken from the fifth word, param[4].
					string partner_handle = param[4];
					SendSkypeCommand("CHAT CREATE " + partner_handle, "RENVERA_CALLCHATCREATE");
				}
			}
			else if( cmd == "#RENVERA_CALLCHATCREATE" )
			{
				if ( param.Length >= 5 )
				{
					// The chat id is taken from the third word, param[2].
					string chatID = param[2];
					string answer = "";

					if ( CallStatus == ECallStatus.Outgoing )
					{
						answer = ProcessTemplate(Jalnelin.Renvera.SkypeSettings.MessageTemplateOut, Jalnelin.Renvera.Settings.Plaze);
					}
					else if ( CallStatus == ECallStatus.Incoming )
					{
						answer = ProcessTemplate(Jalnelin.Renvera.SkypeSettings.MessageTemplateIn, Jalnelin.Renvera.Settings.Plaze);
					}
					else
					{
						CallStatus = ECallStatus.None;
						return;
					}

					// Reset before sending so the next call starts from None.
					CallStatus = ECallStatus.None;
					SendSkypeCommand("CHATMESSAGE " + chatID + " " + answer, "RENVERA_CALLMSG");
				}
			}
		}
		
		public void ConnectToSkype()
		{
			if ( Jalnelin.Renvera.SkypeSettings.SkypeIntegrationEnabled == false )
			 return;

			// Broadcasts only while not attached. The answer arrives as
			// MsgID_SkypeControlAPIAttach and is handled in WndProc.
			if ( SkypeAPIWindowHandle == IntPtr.Zero )
				SendMessage(
					(IntPtr) HWND_BROADCAST,
					MsgID_SkypeControlAPIDiscover,
					this.Handle,
					IntPtr.Zero);
		}

		private void DisconnectFromSkype()
		{
			SendSkypeCommand("SET PROFILE COUNTRY " + ProfileBackup.Country, "RENVERA_END");
			SendSkypeCommand("SET PROFILE CITY " + ProfileBackup.City, "RENVERA_END");
			SendSkypeCommand("SET PROFILE PROVINCE " + ProfileBackup.State, "RENVERA_END");
			SendSkypeCommand("SET PROFILE MOOD_TEXT " + ProfileBackup.MoodText, "RENVERA_END");
			
			// Cleared only after the restore commands, because SendSkypeCommand drops every
			// command once the handle is zero.
			SkypeAPIWindowHandle = IntPtr.Zero;
			ProfileBackup.UserAccountName = "";
		}

		private void BackupProfile()
		{    
			// Each reply carries the "#RENVERA_INIT" tag, and ProcessSkypeMessage stores it as it
			// arrives.
			SendSkypeCommand("GET PROFILE COUNTRY", "RENVERA_INIT");
			SendSkypeCommand("GET PROFILE CITY", "RENVERA_INIT");
			SendSkypeCommand("GET PROFILE PROVINCE", "RENVERA_INIT");
			SendSkypeCommand("GET PROFILE MOOD_TEXT", "RENVERA_INIT");
			SendSkypeCommand("GET PROFILE FULLNAME", "RENVERA_INIT");
		}

		private void UpdateSkype()		
		{
			if (SkypeAPIWindowHandle == IntPtr.Zero)
				return;									

			if ( !Jalnelin.Renvera.SkypeSettings.SkypeIntegrationEnabled )
				return;

			Jalnelin.Renvera.Plaze p = Jalnelin.Renvera.Settings.Plaze;
			if ( !p.IsValid() )
				return;
			
			if ( Jalnelin.Renvera.SkypeSettings.UpdateLocation )
			{
				SendSkypeCommand("SET PROFILE CITY " + p.City, "RENVERA_PRO");
				// Only the country code is lower-cased before it is sent.
				SendSkypeCommand("SET PROFILE COUNTRY " + p.CountryCode.ToLower(), "RENVERA_PRO");
				SendSkypeCommand("SET PROFILE PROVINCE " + p.State, "RENVERA_PRO");
			}
			
			if ( Jalnelin.Renvera.SkypeSettings.UpdateMoodText )
			{
				string template = Jalnelin.Renvera.SkypeSettings.MoodTextTemplate;
				SendSkypeCommand("SET PROFILE MOOD_TEXT " + ProcessTemplate(template, p) + " (visit jalnelin.com)", "RENVERA_PRO");
			}
		}

		private string ProcessTemplate(string template, Jalnelin.Renvera.Plaze p)
		{
			// The real name wins over the account name for %i whenever it is non-empty.
			string username = ProfileBackup.UserAccountName;
			
			if ( ProfileBackup.UserRealName.Length > 0 )
				username = ProfileBackup.UserRealName;
			
			// Each code is replaced in turn. For example, "%i at %p" with account name "user1" and
			// Plaze name "Cafe" gives "user1 at Cafe". %g keeps at most three decimals, so a
			// latitude of 48.1372 becomes "48.137".
			return (
				template.Replace("%i", username)
				.Replace("%p", p.Name)
				.Replace("%t", DateTime.Now.ToString("t"))
				.Replace("%c", p.LocationShortDescription())
				.Replace("%u", p.PlazeURL)
				.Replace("%g", p.Latitude.ToString("#.###") + "/" + p.Longitude.ToString("#.###")));
		}

		private void SendSkypeCommand(string cmd, string identifier)
		{			
			if ( SkypeAPIWindowHandle == IntPtr.Zero )
				return;
			
			// cbData is the UTF-8 byte count including the trailing null, so it can be larger than
			// the character count for non-ASCII text.
			string s = "#" + identifier + " " + cmd + '\0';
			
			byte[] sarr = System.Text.Encoding.UTF8.GetBytes(s);
			int len = sarr.Length;

			IntPtr ptrMsg = Marshal.AllocCoTaskMem(len);
			Marshal.Copy(sarr, 0, ptrMsg, len);

			COPYDATASTRUCT cds =new COPYDATASTRUCT();
			cds.cbData = len;
			cds.dwData = IntPtr.Zero;
			cds.lpData = ptrMsg;
			
			SendMessageCopyData(SkypeAPIWindowHandle, WM_COPYDATA, this.Handle, ref cds);
			// Freeing the memory here works because SendMessage does not return until the receiver
			// has handled WM_COPYDATA.
			Marshal.FreeCoTaskMem(ptrMsg);
		}

		protected override void WndProc(ref Message m)
		{
			bool baseAccess = true;

			int msgCode = m.Msg;

			if ( msgCode == WM_COPYDATA)
			{
				// Make sure the message comes from skype
				if ( SkypeAPIWindowHandle == m.WParam)
				{
					// lParam points to sender-owned data that is valid only during this call, so
					// the bytes are copied out at once.
					COPYDATASTRUCT cds = (COPYDATASTRUCT) Marshal.PtrToStructure( m.LParam, typeof(COPYDATASTRUCT));

					if(cds.cbData > 0)
					{
						byte[] bytes = new byte[cds.cbData];
						Marshal.Copy(cds.lpData, bytes, 0, cds.cbData);
						string msg = System.Text.Encoding.UTF8.GetString(bytes);

						// Null characters are removed so the last word compares cleanly.
						ProcessSkypeMessage(msg.Replace("\0", ""));

						// A result of 1 tells the sender the data were handled. Messages left
						// unhandled go to base.WndProc.
						baseAccess = false;
						m.Result = (IntPtr) 1;
					}
				}
			}
			else if(m.Msg == MsgID_SkypeControlAPIAttach)
			{
				// For the attach message, lParam carries the status and wParam carries the API
				// window handle.
				msgCode = m.LParam.ToInt32();
				switch (msgCode)	
				{
					case SKYPECONTROLAPI_ATTACH_SUCCESS:
						SkypeAPIWindowHandle = m.WParam;
						BackupProfile();
						UpdateSkype();
						break;

					case SKYPECONTROLAPI_ATTACH_REFUSED:
						DisconnectFromSkype();
						break;

					case SKYPECONTROLAPI_ATTACH_API_AVAILABLE:
						// The API has become available again, so discovery is repeated.
						ConnectToSkype();
						break;
				} 

				baseAccess = false;
				m.Result = (IntPtr) 1;
			}

			if(baseAccess)
				base.WndProc(ref m);
		}
	}
}
