/*
 * Runs the app as a hidden controller form that owns the tray icon, its menu, the main window and
 * two timers, and exists once per process through Instance. Start reads the settings to decide
 * whether to show the tray, the app window or both, and may connect at once. Observer
 * notifications then drive the rest: they refresh the tray icon, tooltip, menu and balloons, start
 * the four-minute update timer on connect, and launch the updater. A ten-second scheduler timer
 * reads _state to retry a startup connect or to reconnect after an error, and any notification
 * resets that state to None. ShutDown tears down the tray, updater and Skype handler before
 * exiting.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Jalnelin.Network;
using Jalnelin.Common;
using Jalnelin.Renvera.Skype;
using System.Web.UI;

namespace Jalnelin.Renvera {
	/// <summary>
	/// This is the main app form. It holds all the info and provides the events for the app.
	/// </summary>
	[System.Reflection.Obfuscation]
	public class frmController : System.Windows.Forms.Form {

		[System.Reflection.Obfuscation(Exclude=true)]
		private enum EInternalStates {
			None,
			ConnectingOnStartup,
			SchedulingReconnect,
		}

		private static frmController _instance = null;

		/// <summary>
		/// Creates the form on first access and returns that same object afterwards.
		/// </summary>
		public static frmController Instance {
			get {
				if (_instance == null) {
					_instance = new frmController();
				}
				return _instance;
			}
		}

		// Either application or sys tray mode
		private System.Windows.Forms.NotifyIcon sysTray = null;
		private System.Windows.Forms.Timer timerUpdate;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem mnuTrayOpenApp;
		private System.Windows.Forms.MenuItem mnuTrayOpenJalnelin;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem mnuTrayEditPlaze;
		private System.Windows.Forms.MenuItem mnuTrayFindStuff;
		private System.Windows.Forms.MenuItem mnuTrayOpenMap;
		private System.Windows.Forms.MenuItem mnuTrayOpenMessages;
		private System.Windows.Forms.MenuItem mnuTrayOptions;
		private System.Windows.Forms.MenuItem mnuTrayAccount;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem mnuTrayConnect;
		private System.Windows.Forms.MenuItem mnuTrayDisconnect;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mnuTrayExit;
		private frmUpdatesController _updatesControler = null;
		private Jalnelin.Renvera.Skype.frmSkypeMessageHandler _skypeMessageHandler = null;
		
		// The app window
		private frmMain dlgMain;
		private EInternalStates _state = EInternalStates.None;
		private System.Windows.Forms.Timer timerSchedule;

		/// <summary>
		/// Status icons are read from this resource set on demand by GetStatusIcon and cached in
		/// the four fields below.
		/// </summary>
		private System.Resources.ResourceManager _rm = new ResourceManager("jalnelin.renvera.resources.images", System.Reflection.Assembly.GetExecutingAssembly());
		private Icon _taskbar_ok = null;
		private Icon _taskbar_busy = null;
		private Icon _taskbar_error = null;
		private Icon _taskbar_offline = null;

		/// <summary>
		/// Appended to every icon resource name. It is set once in the constructor and stays empty
		/// unless that check passes.
		/// </summary>
		private string _icon_postfix = "";

		public frmController() {
			InitializeComponent();

			Observer.Instance.Notify += new ObserverEventHandler(Observer_Notify);

			//win9x and win2000 don't get 32 color icons.
			//windows XP and greater use the "_xp" postfix, which stands for 32 colors
			if( Environment.OSVersion.Platform == PlatformID.Win32NT )
			{
				// For example, version 5.1 or 6.0 gets "_xp" and 5.0 keeps the empty postfix.
				// Platforms other than Win32NT never reach this check.
				Version os = Environment.OSVersion.Version;
				if( os.Major > 5 ||
					(os.Major == 5  && os.Minor > 0) )
				{
					//windows XP and greater
					_icon_postfix = "_xp";
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) 
					components.Dispose();
			}

			// Observer is a shared instance that would keep this form reachable, so the handler is
			// removed whether or not disposing is true. A new delegate removes it because
			// delegates compare equal by target and method.
			Observer.Instance.Notify -= new ObserverEventHandler(Observer_Notify);

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer support - DO NOT MODIFY THIS METHOD!
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.timerUpdate = new System.Windows.Forms.Timer(this.components);
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.mnuTrayOpenApp = new System.Windows.Forms.MenuItem();
			this.mnuTrayOpenJalnelin = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuTrayEditPlaze = new System.Windows.Forms.MenuItem();
			this.mnuTrayFindStuff = new System.Windows.Forms.MenuItem();
			this.mnuTrayOpenMap = new System.Windows.Forms.MenuItem();
			this.mnuTrayOpenMessages = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnuTrayOptions = new System.Windows.Forms.MenuItem();
			this.mnuTrayAccount = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.mnuTrayConnect = new System.Windows.Forms.MenuItem();
			this.mnuTrayDisconnect = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuTrayExit = new System.Windows.Forms.MenuItem();
			this.timerSchedule = new System.Windows.Forms.Timer(this.components);
			// 
			// timerUpdate
			// 
			this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuTrayOpenApp,
																						 this.mnuTrayOpenJalnelin,
																						 this.menuItem3,
																						 this.mnuTrayEditPlaze,
																						 this.mnuTrayFindStuff,
																						 this.mnuTrayOpenMap,
																						 this.mnuTrayOpenMessages,
																						 this.menuItem10,
																						 this.mnuTrayOptions,
																						 this.mnuTrayAccount,
																						 this.menuItem11,
																						 this.mnuTrayConnect,
																						 this.mnuTrayDisconnect,
																						 this.menuItem1,
																						 this.mnuTrayExit});
			// 
			// mnuTrayOpenApp
			// 
			this.mnuTrayOpenApp.DefaultItem = true;
			this.mnuTrayOpenApp.Index = 0;
			this.mnuTrayOpenApp.Text = "Open Renvera";
			this.mnuTrayOpenApp.Click += new System.EventHandler(this.mnuTrayOpenApp_Click);
			// 
			// mnuTrayOpenJalnelin
			// 
			this.mnuTrayOpenJalnelin.Index = 1;
			this.mnuTrayOpenJalnelin.Text = "Open jalnelin.com...";
			this.mnuTrayOpenJalnelin.Click += new System.EventHandler(this.mnuTrayOpenJalnelin_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// mnuTrayEditPlaze
			// 
			this.mnuTrayEditPlaze.Index = 3;
			this.mnuTrayEditPlaze.Text = "Edit This Plaze";
			this.mnuTrayEditPlaze.Click += new System.EventHandler(this.mnuTrayEditPlaze_Click);
			// 
			// mnuTrayFindStuff
			// 
			this.mnuTrayFindStuff.Index = 4;
			this.mnuTrayFindStuff.Text = "Find Stuff Near Me";
			this.mnuTrayFindStuff.Click += new System.EventHandler(this.mnuTrayFindStuff_Click);
			// 
			// mnuTrayOpenMap
			// 
			this.mnuTrayOpenMap.Index = 5;
			this.mnuTrayOpenMap.Text = "Open Map";
			this.mnuTrayOpenMap.Click += new System.EventHandler(this.mnuTrayOpenMap_Click);
			// 
			// mnuTrayOpenMessages
			// 
			this.mnuTrayOpenMessages.Index = 6;
			this.mnuTrayOpenMessages.Text = "Open Message Center";
			this.mnuTrayOpenMessages.Click += new System.EventHandler(this.mnuTrayOpenMessages_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 7;
			this.menuItem10.Text = "-";
			// 
			// mnuTrayOptions
			// 
			this.mnuTrayOptions.Index = 8;
			this.mnuTrayOptions.Text = "Options...";
			this.mnuTrayOptions.Click += new System.EventHandler(this.mnuTrayOptions_Click);
			// 
			// mnuTrayAccount
			// 
			this.mnuTrayAccount.Index = 9;
			this.mnuTrayAccount.Text = "Account...";
			this.mnuTrayAccount.Click += new System.EventHandler(this.mnuTrayAccount_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 10;
			this.menuItem11.Text = "-";
			// 
			// mnuTrayConnect
			// 
			this.mnuTrayConnect.Index = 11;
			this.mnuTrayConnect.Text = "Connect";
			this.mnuTrayConnect.Click += new System.EventHandler(this.mnuTrayConnect_Click);
			// 
			// mnuTrayDisconnect
			// 
			this.mnuTrayDisconnect.Index = 12;
			this.mnuTrayDisconnect.Text = "Disconnect";
			this.mnuTrayDisconnect.Click += new System.EventHandler(this.mnuTrayDisconnect_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 13;
			this.menuItem1.Text = "-";
			// 
			// mnuTrayExit
			// 
			this.mnuTrayExit.Index = 14;
			this.mnuTrayExit.Text = "Quit";
			this.mnuTrayExit.Click += new System.EventHandler(this.mnuTrayExit_Click);
			// 
			// timerSchedule
			// 
			this.timerSchedule.Interval = 10000;
			this.timerSchedule.Tick += new System.EventHandler(this.timerSchedule_Tick);
			// 
			// frmController
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Name = "frmController";
			this.Text = "Jalnelin Controller";

		}
		#endregion

		/// <summary>
		/// Returns false only when launched with Windows and the start setting matches neither tray
		/// option. In that case nothing is shown, and no connect, site opening or Skype start
		/// happens. The scheduler starts first, so a proxy failure passed to HandleException can
		/// already be retried as a reconnect.
		/// </summary>
		public bool Start(bool winstart) {
			try {
				Tasks.ConfigureGlobalProxy();
			} catch (Exception ex) {
				HandleException(ex);
			}
			
			StartScheduler();

			if (winstart) {
				EWindowsStartBehavior behave = Settings.WindowsStartBehavior;
				switch (behave) {
					case EWindowsStartBehavior.WinStart_AppAndTray:
						StartSysTray();
						StartApp();
						break;
					case EWindowsStartBehavior.WinStart_Tray:
						StartSysTray();
						break;
					default:
						// The scheduler is already running here, but _state is still None, so its
						// ticks do nothing.
						return false;
				}
			} else {
				StartSysTray();
				StartApp();
			}

			EApplicationStartBehavior start = Settings.ApplicationStartBehavior;
			if (start == EApplicationStartBehavior.AppStart_Connect || start == EApplicationStartBehavior.AppStart_ConnectAndOpenSite) {
				ConnectStartup();
			}

			if (start == EApplicationStartBehavior.AppStart_ConnectAndOpenSite) {
				Tasks.OpenJalnelin();
			}

			if (SkypeSettings.SkypeIntegrationEnabled) {
				StartSkypeIntegration();
			}

			return true;
		}

		/// <summary>
		/// The state is set before the internet check, so when the check fails the scheduler calls
		/// this again every ten seconds until a notification resets the state.
		/// </summary>
		private void ConnectStartup() {
			_state = EInternalStates.ConnectingOnStartup;
			if (Settings.ConnectBehavior == EConnectBehavior.WaitForConnection) {
				if (!Network.Network.IsConnectedToInternet())
					return;
			}
			Tasks.Connect();
		}

		private void Reconnect() {
			Tasks.ConnectSilent();
		}

		#region Skype Integration
		public void StartSkypeIntegration() {
			if (_skypeMessageHandler == null) {
				_skypeMessageHandler = new Jalnelin.Renvera.Skype.frmSkypeMessageHandler();
			}
			// Also runs when the handler already exists, so calling it twice asks the same handler
			// to connect again.
			_skypeMessageHandler.ConnectToSkype();
		}

		public void StopSkypeIntegration () {
			if (_skypeMessageHandler != null) {
				_skypeMessageHandler.Close();
				_skypeMessageHandler.Dispose();
				_skypeMessageHandler = null;
			}
		}
		#endregion

		#region Icon setters

		/// <summary>
		/// Connected, Connecting and Diconnected each map to their own icon, and any other state
		/// falls through to the error icon. Each icon is loaded at most once and later calls return
		/// the cached object.
		/// </summary>
		public Icon GetStatusIcon(EConnectState status) {
			Icon icon = null;

			switch (status) {
				case EConnectState.Connected:
					if (_taskbar_ok == null) {
						_taskbar_ok = (Icon)_rm.GetObject("taskbar_ok"+_icon_postfix);
					}
					icon = _taskbar_ok;
					break;

				case EConnectState.Connecting:
					if (_taskbar_busy == null) {
						_taskbar_busy = (Icon)_rm.GetObject("taskbar_busy"+_icon_postfix);
					}
					icon = _taskbar_busy;
					break;

				case EConnectState.Diconnected:
					if (_taskbar_offline == null) {
						_taskbar_offline = (Icon)_rm.GetObject("taskbar_offline"+_icon_postfix);
					}
					icon = _taskbar_offline;
					break;

				default:
				case EConnectState.Error:
					if (_taskbar_error == null) {
						_taskbar_error = (Icon)_rm.GetObject("taskbar_error"+_icon_postfix);
					}
					icon = _taskbar_error;
					break;
			}

			return icon;
		}
		#endregion

		/// <summary>
		/// Fault 801 opens the account editor instead of scheduling a reconnect, and fault 806 is
		/// only displayed. Every other exception, including those that are not XML-RPC faults, is
		/// displayed and then leads to a reconnect on the next scheduler tick.
		/// </summary>
		public void HandleException(Exception ex) {
			DisplayError(ex);
			bool setError = true;
			
			if (ex is CookComputing.XmlRpc.XmlRpcFaultException) {
				CookComputing.XmlRpc.XmlRpcFaultException xrfe = ex as CookComputing.XmlRpc.XmlRpcFaultException;
				switch (xrfe.FaultCode) {
					case 801:
						setError = false;
						EditAccount();
						break;
					case 806:
						setError = false;
						break;
				}
			}

			if (setError) {
				ScheduleReconnect();
			}
		}

		public void EditNewPlaze() {
			ShowAppWindow();
			dlgMain.EditNewPlaze();
			UpdateSysTray();
		}

		public void EditAccount() {
			ShowAppWindow();
			dlgMain.EditAccount();
			UpdateSysTray();
		}

		private void DisplayError(Exception ex) {
			if (dlgMain != null) {
				ActivateAppWindow();
				// Quit stays disabled while ShowException runs and is enabled again once it
				// returns.
				mnuTrayExit.Enabled = false;
				dlgMain.ShowException(ex);
				mnuTrayExit.Enabled = true;
			}
		}

		#region App window control
		/// <summary>
		/// Creates the window if it was closed, so callers can use dlgMain right after this
		/// returns.
		/// </summary>
		public void ShowAppWindow() {
			if (dlgMain == null)
				StartApp();
			ActivateAppWindow();
		}

		private void ActivateAppWindow() {
			if (dlgMain != null) {
				dlgMain.WindowState = FormWindowState.Normal;
				dlgMain.Activate();
			}
		}

		/// <summary>
		/// Setting the field to null lets ShowAppWindow and StartApp build a fresh window next
		/// time.
		/// </summary>
		private void frmMain_Closed(object sender, System.EventArgs e) {
			dlgMain.Closed -= new EventHandler(frmMain_Closed);
			dlgMain.Dispose();
			dlgMain = null;
		}
		#endregion

		#region Observer Management
		private void Observer_Notify(object sender, ObserverEventArgs e) {
			// Any notification clears pending scheduled work, so a Connected event ends startup
			// retries and cancels a scheduled reconnect.
			_state = EInternalStates.None;
			switch (e.ID) {
				case EObserverEventArgID.Connected:
					this.StartTimer();
					UpdateSysTray();
					// StartUpdater acts only the first time, so later reconnects do not start
					// another updater.
					StartUpdater();
					break;
				case EObserverEventArgID.Disconnected:
					this.StopTimer();
					UpdateSysTray();
					break;
				case EObserverEventArgID.Updated:
				case EObserverEventArgID.Connecting:
					UpdateSysTray();
					break;
				case EObserverEventArgID.NewPlaze:
					EditNewPlaze();
					break;
			}
		}
		#endregion
		
		private void StartApp() {
			if (dlgMain == null) {
				dlgMain = new frmMain();
				dlgMain.Closed += new EventHandler(frmMain_Closed);
			}

			dlgMain.Show();
			// Pumps pending messages so the main window can paint before the account form may
			// open.
			Application.DoEvents();

			// Check if the user fields are empty, show the Account form in this case
			if (Settings.UserName.Length == 0 || Settings.Password.Length == 0) {
				Tasks.ShowAccountForm();
			}
		}
		
		private void StartTimer() {
			// 240000 ms is four minutes between Tasks.Update calls while connected.
			this.timerUpdate.Interval = 240000;
			this.timerUpdate.Start();
		}

		private void StopTimer() {
			this.timerUpdate.Stop();
		}

		//// NOTIFY ICON ////

		// Start up the "tray" icon
		private void StartSysTray() {
			if (this.sysTray == null) {
				sysTray = new System.Windows.Forms.NotifyIcon(this.components);
				sysTray.ContextMenu = this.contextMenu1;
				sysTray.DoubleClick += new EventHandler(sysTray_DoubleClicked);
				sysTray.Click += new EventHandler(sysTray_Clicked);
			}
			// Runs on every call, so calling this again only refreshes the icon, tooltip, menu and
			// balloons.
			UpdateSysTray();
		}

		/// <summary>
		/// Does nothing until StartSysTray has created the icon. Every observer event that reaches
		/// here also triggers DisplayBalloons.
		/// </summary>
		private void UpdateSysTray() {
			if (sysTray == null) {
				return;
			}
			sysTray.Icon = Tasks.StatusIcon;

			// Update the tooltip text
			string status;
			switch (Settings.ConnectState) {
				case EConnectState.Diconnected:
					status = "Disconnected";
					break;
				case EConnectState.Error:
					status = "Error";
					if (Settings.LastError.Length > 0) {
						status += ": " + Settings.LastError;
					}
					break;
				case EConnectState.Connecting:
					status = "Connecting";
					break;
				default:
					// Connected and any state not listed above show the plaze name instead of a
					// status word.
					status = Settings.Plaze.Name;
					break;
			}

			sysTray.Text = string.Format("Renvera ({0})", ShortenText(status));
			sysTray.Visible = true;

  		UpdateMenu();
			DisplayBalloons();
		}

		private string ShortenText (string text) {
			// Shortens text to at most 49 chars, so "Renvera (" + text + ")" stays under the
			// 63-char limit of NotifyIcon.Text. It cuts at the last space at or before index 46,
			// e.g. a 60-char text with a space at 40 becomes 40 chars + "..." = 43.
			if (text.Length > 50) {
				// Searches backward from index 46. A text of exactly 50 chars is left as it is.
				int idx = text.LastIndexOf(" ", 46);
				// No space found (-1), or a space only at index 0, gives a hard cut at 46 chars.
				if (idx <= 0) {
					idx = 46;
				}
				text = text.Substring(0, idx) + "...";
			}
			return text;
		}

		private void UpdateMenu() {
			// Update the state of the menus
			this.mnuTrayConnect.Enabled = Settings.IsDisconnected();
			this.mnuTrayDisconnect.Enabled = Settings.IsConnected();
			bool valid = Settings.Plaze.IsValid();
			
			this.mnuTrayEditPlaze.Enabled = valid;
			this.mnuTrayFindStuff.Enabled = valid;
			this.mnuTrayOpenMap.Enabled = valid;
			this.mnuTrayOpenMessages.Enabled = valid;
		}

		private void DisplayBalloons() {
			if (sysTray == null) {
				return;
			}
			Plaze plaze = Settings.Plaze;
			DisplayBalloon(EBalloonContent.NewMessages, plaze.NewMessages, "You have a new message waiting", string.Format("You have {0} new messages waiting", plaze.NewMessages));
			// The count is cleared after queuing, so each batch of new messages raises one balloon
			// even though this runs on every tray update.
			plaze.ClearNewMessages();
		}

		private void DisplayBalloon (EBalloonContent type, int num, string singular, string plural) {
			// A count of zero raises no balloon. For example, 1 gives the singular text and 3
			// gives "You have 3 new messages waiting".
			if (num == 0) {
				return;
			}
			string message = num == 1 ? singular : plural;
			DisplayBalloon(type, message);
		}

		private void DisplayBalloon (EBalloonContent type, string message) {
			if (type == EBalloonContent.None) {
				return;
			}
			string title = "";
			INotifyTask task = null;
			switch (type) {
				case EBalloonContent.NewMessages:
					title = "New Messages";
					task = new NotifyTaskNewMessages();
					break;
				case EBalloonContent.NewPlaze:
					task = new NotifyTaskNewPlaze();
					title = "New Plaze";
					break;
			}

			// A type outside the two cases above still reaches here with an empty title and a null
			// task.
			TaskbarNotifyManager.Instance.AddTask(title, message, task);
		}

		// Close the "tray control" app
		private void EndSysTray() {
			if (sysTray != null) {
				sysTray.Visible = false;
				sysTray.Dispose();
				sysTray = null;
			}
		}
		#region Event Handlers (NotifyIcon)
		private void sysTray_DoubleClicked(object sender, System.EventArgs e) {
			Tasks.ShowAppWindow();
		}

		private void sysTray_Clicked(object sender, System.EventArgs e) {
		}
		#endregion
		#region tray menu
		private void mnuTrayOpenApp_Click(object sender, System.EventArgs e) {
			Tasks.ShowAppWindow();
		}

		private void mnuTrayOpenJalnelin_Click(object sender, System.EventArgs e) {
			Tasks.OpenJalnelin();
		}

		private void mnuTrayEditPlaze_Click(object sender, System.EventArgs e) {
			frmEditPlaze dlg = new frmEditPlaze();
			// Modal; the dialog is disposed as soon as it closes.
			dlg.ShowDialog(this);
			dlg.Dispose();
		}

		private void mnuTrayFindStuff_Click(object sender, System.EventArgs e) {
			Tasks.OpenJalnelinFindNear(1);
		}

		private void mnuTrayOpenMap_Click(object sender, System.EventArgs e) {
			Tasks.OpenJalnelinMap();
		}

		private void mnuTrayOpenMessages_Click(object sender, System.EventArgs e) {
			Tasks.OpenJalnelinMessages();
		}

		private void mnuTrayOptions_Click(object sender, System.EventArgs e) {
			Tasks.ShowOptionsForm();
		}

		private void mnuTrayAccount_Click(object sender, System.EventArgs e) {
			Tasks.ShowAccountForm();
		}

		private void mnuTrayConnect_Click(object sender, System.EventArgs e) {
			Tasks.Connect();
		}

		private void mnuTrayDisconnect_Click(object sender, System.EventArgs e) {
			Tasks.Disconnect();
		}

		private void mnuTrayExit_Click(object sender, System.EventArgs e) {
			ShutDown();
		}

		/// <summary>
		/// The tray icon is removed first, so it disappears before the updater, the Skype handler
		/// and the temp folder are cleaned up and the message loop ends.
		/// </summary>
		private void ShutDown() {
			EndSysTray();

			if (_updatesControler != null) {
				_updatesControler.Close();
				_updatesControler.Dispose();
			}

			StopSkypeIntegration();

			ImageDownloader.ClearTempDir();

			Application.Exit();
		}
		#endregion

		/// <summary>
		/// Raised by the updater before it installs, so the app closes through the normal teardown.
		/// </summary>
		private void UpdatesControler_StartingInstall(object sender, EventArgs e) {
			// will call app exit
			ShutDown();
		}

		#region Events from "timerUpdate"
		private void timerUpdate_Tick(object sender, System.EventArgs e) {
			Tasks.Update();
		}
		#endregion

		/// <summary>
		/// Only the first call creates and starts the updater, and its StartingInstall event is
		/// wired to ShutDown.
		/// </summary>
		private void StartUpdater() {
			if (_updatesControler == null) {
				_updatesControler = new frmUpdatesController();
				_updatesControler.StartingInstall += new EventHandler(UpdatesControler_StartingInstall);
				_updatesControler.Start();
			}
		}

		#region Scheduling actions
		private void StartScheduler() {
			timerSchedule.Start();
		}

		/// <summary>
		/// Only records the request; the reconnect itself happens on the next scheduler tick, up to
		/// ten seconds later.
		/// </summary>
		private void ScheduleReconnect() {
			_state = EInternalStates.SchedulingReconnect;
		}

		/// <summary>
		/// With _state None nothing happens. The other two states keep repeating on each tick until
		/// an observer notification resets _state.
		/// </summary>
		private void timerSchedule_Tick(object sender, System.EventArgs e) {
			switch (_state) {
				case EInternalStates.ConnectingOnStartup:
					this.ConnectStartup();
					break;
				case EInternalStates.SchedulingReconnect:
					this.Reconnect();
					break;
			}
		}
		#endregion
	}
}
