/*
 * Drives the program end to end through its own forms and controller, one test per job, against
 * the server reached over XML-RPC, with private fields and event handlers reached by name through
 * Help. The Jobs fixture runs first and its tests run in the order given, so state left by one
 * test carries into the next: settings, the session, the open main window, and the start behaviour
 * restored at the end of Job01. Most tests tag a fresh location with Help.Tag and log in, then
 * change controls and assert on what the controller, settings, tray and server show. JobsThatQuit
 * runs after Jobs because both of its tests shut the program down. Skype replies are built as
 * window messages and passed straight into the handler's WndProc.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Windows.Forms;
using CookComputing.XmlRpc;
using Jalnelin.Renvera.Skype;
using Jalnelin.Settings;
using Microsoft.Win32;
using NUnit.Framework;

namespace Jalnelin.Renvera.Tests
{
	/// <summary>
	/// One test a job of shared/jobs.md, through the program's own classes, against the server
	/// stand-in
	/// </summary>
	[TestFixture, Order(1)]
	public class Jobs : ProgramTest
	{
		/// <summary>
		/// The one controller the program runs on; the tests read its state through this property.
		/// </summary>
		private static frmController Controller
		{
			get { return frmController.Instance; }
		}

		private static NotifyIcon Tray
		{
			// The controller's tray icon, read from its private sysTray field; its Text and Icon
			// follow the connect state.
			get { return Help.Field<NotifyIcon>(Controller, "sysTray"); }
		}

		[Test, Order(1)]
		public void Job01_StartShowsTrayAndWindow()
		{
			// Empty credentials count as no stored account, so starting with AppStart_Connect
			// opens the main window on the account page instead of connecting.
			Settings.UserName = "";
			Settings.Password = "";
			Settings.ApplicationStartBehavior = EApplicationStartBehavior.AppStart_Connect;
			// Start(false) is an ordinary launch, governed by ApplicationStartBehavior; the
			// Start(true) calls below are governed by WindowsStartBehavior, and of the three
			// values tried only WinStart_Nothing returns false.
			Assert.IsTrue(Controller.Start(false));
			Assert.IsTrue(Tray.Visible);
			Assert.AreEqual("Renvera (Disconnected)", Tray.Text);
			Assert.IsTrue(Help.Main.Visible);
			Assert.IsTrue(Help.Field<Control>(Help.Main, "wdgEditAccount").Visible, "no stored account: the account page");

			// Closing the main window first lets each following Start show whether it opens a new
			// one.
			Help.CloseMain();
			Settings.ApplicationStartBehavior = EApplicationStartBehavior.AppStart_Nothing;
			Settings.WindowsStartBehavior = EWindowsStartBehavior.WinStart_Tray;
			Assert.IsTrue(Controller.Start(true));
			Assert.IsNull(Help.Main, "tray only");
			Settings.WindowsStartBehavior = EWindowsStartBehavior.WinStart_Nothing;
			Assert.IsFalse(Controller.Start(true));
			Assert.IsNull(Help.Main);
			Settings.WindowsStartBehavior = EWindowsStartBehavior.WinStart_AppAndTray;
			Assert.IsTrue(Controller.Start(true));
			Assert.IsTrue(Help.Main.Visible);
			// The later tests rely on connecting at start, so the test sets AppStart_Connect back
			// before it ends.
			Settings.ApplicationStartBehavior = EApplicationStartBehavior.AppStart_Connect;
		}

		[Test, Order(2)]
		public void Job02_LogIn()
		{
			// The tagged location gives the server a Plaze for this place, and its name later
			// appears in the window title.
			Help.Tag(Help.NewLocation(), "Login Cafe", "Munich", "DE");
			string nickname = Help.NewUser();
			frmMain main = Help.OpenMain();
			Controller.EditAccount();
			WdgEditAccount account = Help.Field<WdgEditAccount>(main, "wdgEditAccount");
			TextBox name = Help.Field<TextBox>(account, "txtUsername");
			TextBox password = Help.Field<TextBox>(account, "txtPassword");
			Button login = Help.Field<Button>(account, "btnLogin");

			// Login stays disabled until both the name and the password are non-empty.
			name.Text = "";
			password.Text = "some";
			Assert.IsFalse(login.Enabled, "no name");
			name.Text = nickname;
			password.Text = "";
			Assert.IsFalse(login.Enabled, "no password");

			// A wrong password draws fault 801 from the server. The state goes to Error, the fault
			// text is the first recorded dialog, and the account page stays up for another try.
			password.Text = "wrong";
			Help.Click(account, "btnLogin_Click");
			Assert.AreEqual(EConnectState.Error, Settings.ConnectState);
			StringAssert.Contains("Fault Response: 801", (string)Help.Dialogs.Shown[0]);
			Assert.IsTrue(account.Visible, "fault 801: the account page again");

			password.Text = Help.PASSWORD;
			Help.Click(account, "btnLogin_Click");
			Assert.AreEqual(EConnectState.Connected, Settings.ConnectState);
			// A good login stores a 32-character session ID and hides the account page.
			Assert.AreEqual(32, Settings.SessionID.Length);
			Assert.IsFalse(account.Visible);
			Assert.AreEqual("Renvera - Login Cafe", main.Text);
		}

		[Test, Order(3)]
		public void Job03_Register()
		{
			Help.Tag(Help.NewLocation(), "Register Cafe", "Munich", "DE");
			frmMain main = Help.OpenMain();
			Controller.EditAccount();
			WdgEditAccount account = Help.Field<WdgEditAccount>(main, "wdgEditAccount");
			TextBox name = Help.Field<TextBox>(account, "txtRegUsername");
			TextBox mail = Help.Field<TextBox>(account, "txtRegMail");
			TextBox password = Help.Field<TextBox>(account, "txtRegPwd1");
			TextBox confirmation = Help.Field<TextBox>(account, "txtRegPwd2");
			CheckBox terms = Help.Field<CheckBox>(account, "chkTOS");
			Button register = Help.Field<Button>(account, "btnRegRegister");
			// "new_" plus the first ten of the GUID's 32 hex digits, so each run registers a
			// nickname the server has not seen.
			string nickname = "new_" + Guid.NewGuid().ToString("N").Substring(0, 10);

			// With every field valid Register is enabled; each block below breaks one field,
			// checks that Register turns off, and then restores the field.
			name.Text = nickname;
			mail.Text = nickname + "@example.org";
			password.Text = "pw";
			confirmation.Text = "pw";
			terms.Checked = true;
			Assert.IsTrue(register.Enabled);
			name.Text = "a b";
			Assert.IsFalse(register.Enabled, "invalid nickname");
			name.Text = nickname;
			mail.Text = "nobody";
			Assert.IsFalse(register.Enabled, "invalid e-mail");
			mail.Text = nickname + "@example.org";
			confirmation.Text = "other";
			Assert.IsFalse(register.Enabled, "confirmation differs");
			confirmation.Text = "pw";
			terms.Checked = false;
			Assert.IsFalse(register.Enabled, "Terms of Use not agreed");
			terms.Checked = true;
			// With the newsletter unchecked, the parameter after the e-mail is the string 0, which
			// the request assertion below looks for.
			Help.Field<CheckBox>(account, "chkRegSendNewsletter").Checked = false;

			// Help.Record returns the raw XML-RPC requests the click sent, so the assertions can
			// match the method name and the parameters.
			string[] requests = Help.Record(delegate { Help.Click(account, "btnRegRegister_Click"); });
			StringAssert.Contains("<methodName>launcher.register</methodName>", requests[0]);
			StringAssert.Contains("<string>" + nickname + "@example.org</string></value></param><param><value><string>0</string>", requests[0], "no newsletter");
			// Registering also logs in; LastError is added to the failure message to explain a
			// failed registration.
			Assert.AreEqual(EConnectState.Connected, Settings.ConnectState, "the account exists on the server " + Settings.LastError);
			Assert.AreEqual(nickname, Settings.UserName);
			Assert.IsFalse(account.Visible);
		}

		[Test, Order(4)]
		public void Job04_ConnectAndDisconnect()
		{
			Help.Tag(Help.NewLocation(), "Connect Cafe", "Munich", "DE");
			Help.Login();
			WdgMainPage page = Help.MainPage();
			frmMain main = Help.Main;
			// While connected, the tray text names the Plaze and the tray shows the very icon
			// object GetStatusIcon returns for Connected.
			Assert.AreEqual("Renvera (Connect Cafe)", Tray.Text);
			Assert.AreSame(Controller.GetStatusIcon(EConnectState.Connected), Tray.Icon);
			Assert.IsTrue(Help.Field<MenuItem>(main, "mnuStatusDisconnect").Enabled);
			Assert.IsFalse(Help.Field<MenuItem>(main, "mnuStatusConnect").Enabled);
			Assert.IsTrue(Help.Field<Control>(main, "btnDisconnect").Visible);
			// Kept so the server can be asked afterwards whether this session still works.
			string session = Settings.SessionID;

			// Disconnecting flips every control: Connect items are enabled in both the window's
			// and the tray's menus, Disconnect is disabled, and the Connect button and the
			// not-connected label appear.
			Help.Click(main, "btnDisconnect_Click");
			Assert.AreEqual(EConnectState.Diconnected, Settings.ConnectState);
			Assert.AreEqual("Renvera (Disconnected)", Tray.Text);
			Assert.AreSame(Controller.GetStatusIcon(EConnectState.Diconnected), Tray.Icon);
			Assert.IsTrue(Help.Field<MenuItem>(main, "mnuStatusConnect").Enabled);
			Assert.IsTrue(Help.Field<MenuItem>(Controller, "mnuTrayConnect").Enabled);
			Assert.IsFalse(Help.Field<MenuItem>(Controller, "mnuTrayDisconnect").Enabled);
			Assert.IsTrue(Help.Field<Control>(main, "btnConnect").Visible);
			Assert.IsTrue(Help.Field<Control>(page, "lblDisconnectedThisPlaze").Visible, "not connected");
			// Disconnecting also logs the session off on the server, so an update with the old
			// session fails with fault 806.
			XmlRpcFaultException fault = Assert.Throws<XmlRpcFaultException>(delegate { XMLRPCCaller.Update(session, "", "123"); });
			Assert.AreEqual(806, fault.FaultCode, "the session is logged off");

			// Connecting from the tray menu gets a new session and brings back the Plaze name on
			// the tray and the page.
			Help.Click(Controller, "mnuTrayConnect_Click");
			Assert.AreEqual(EConnectState.Connected, Settings.ConnectState);
			Assert.AreEqual("Renvera (Connect Cafe)", Tray.Text);
			Assert.IsFalse(Help.Field<Control>(page, "lblDisconnectedThisPlaze").Visible);
		}

		[Test, Order(5)]
		public void Job05_FindOutWhereYouAre()
		{
			// With no tagged location, PlazeID is the gateway's MAC, which is compared with what
			// GatewayMacID reads from the system tables.
			Settings.RefreshPlazeID();
			Assert.AreEqual(GatewayMacID(), Settings.PlazeID, "the MAC of this machine's gateway");

			string macID = Help.NewLocation();
			Help.Tag(macID, "Where Cafe", "Munich", "DE");
			string nickname = Help.Login();
			Assert.AreEqual(macID, Settings.PlazeID);
			// A second user's buddy list shows which Plaze the server put the first user in, which
			// proves the MAC reached the server as macid.
			string other = XMLRPCCaller.Login(Help.NewUser(), Help.PASSWORD, "", "123");
			BuddyResponse me = Array.Find(XMLRPCCaller.Buddies(other, "", "123"), delegate(BuddyResponse b) { return b.name == nickname; });
			Assert.AreEqual("Where Cafe", me.plazename, "the server got the MAC as macid");

			// The network is taken away before ConnectStartup, so with WaitForConnection a tick
			// does not connect, and the schedule timer keeps polling every 10000 ms, that is every
			// 10 seconds.
			Tasks.Disconnect();
			Settings.ConnectBehavior = EConnectBehavior.WaitForConnection;
			Help.NoNetwork();
			Help.Call(Controller, "ConnectStartup");
			Help.Click(Controller, "timerSchedule_Tick");
			Assert.IsFalse(Settings.IsConnected(), "waits for a network");
			Timer schedule = Help.Field<Timer>(Controller, "timerSchedule");
			Assert.AreEqual(10000, schedule.Interval);
			Assert.IsTrue(schedule.Enabled);
			// Tagging a new location brings a network back, and the next tick connects.
			Help.Tag(Help.NewLocation(), "Back Cafe", "Munich", "DE");
			Help.Click(Controller, "timerSchedule_Tick");
			Assert.IsTrue(Settings.IsConnected(), "connects once there is one");
		}

		/// <summary>
		/// The MAC of the default gateway, as this machine's routing and ARP tables have it
		/// </summary>
		private static string GatewayMacID()
		{
			// Each line of /proc/net/route is split into interface, destination, gateway and so
			// on. The header line and every route except the default one (destination 00000000)
			// are skipped.
			foreach (string route in File.ReadAllLines("/proc/net/route"))
			{
				string[] r = route.Split(new char[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (r.Length < 3 || r[1] != "00000000")
					continue;
				// The gateway column is hex in the kernel's stored byte order, and IPAddress(long)
				// reads it back low byte first on a little-endian machine: 0101A8C0 parses to
				// 0x0101A8C0 and prints as 192.168.1.1.
				string ip = new IPAddress(long.Parse(r[2], System.Globalization.NumberStyles.HexNumber)).ToString();
				foreach (string arp in File.ReadAllLines("/proc/net/arp"))
				{
					// /proc/net/arp columns are IP address, HW type, flags and HW address. Flags
					// 0x0 mark an entry with no resolved MAC, so only a resolved entry returns its
					// address; the header line never matches an IP.
					string[] a = arp.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (a[0] == ip && a[2] != "0x0")
						return a[3];
				}
			}
			// No default route, or no resolved ARP entry for it, gives an empty string.
			return "";
		}

		[Test, Order(6)]
		public void Job06_ShowThisPlaze()
		{
			PlazeInfoResponse tagged = Help.Tag(Help.NewLocation(), "Show Cafe", "Munich", "DE");
			WdgMainPage page = Help.MainPage();
			ArrayList painters = new ArrayList();
			// Records the thread of every repaint of the map and the picture, so the end of the
			// test can check they were all on the test's own thread.
			InvalidateEventHandler painter = delegate { painters.Add(System.Threading.Thread.CurrentThread); };
			Help.Field<PictureBox>(page, "picMap").Invalidated += painter;
			Help.Field<PictureBox>(page, "picImage").Invalidated += painter;
			Help.Login();
			Assert.AreEqual("Show Cafe", Help.Field<Label>(page, "lblHeadName").Text);
			// These labels show what the page builds from the Plaze info: the city with its
			// postcode, the country name for the code DE, the kind and access as text, and the
			// coordinates as lat/lon.
			Assert.AreEqual("80331 Munich", Help.Field<Label>(page, "lblValCity").Text);
			Assert.AreEqual("Germany", Help.Field<Label>(page, "lblValCountry").Text);
			Assert.AreEqual("Cafe", Help.Field<Label>(page, "lblValKindOfPlaze").Text);
			Assert.AreEqual("Free internet", Help.Field<Label>(page, "lblValAccess").Text);
			Assert.AreEqual("www.plaze.example", Help.Field<Label>(page, "lblValURL").Text);
			Assert.AreEqual("48.137/11.575", Help.Field<Label>(page, "lblValLatLon").Text);
			StringAssert.StartsWith("local time: ", Help.Field<Label>(page, "lblValTime").Text);
			PictureBox map = Help.Field<PictureBox>(page, "picMap");
			PictureBox picture = Help.Field<PictureBox>(page, "picImage");
			// The images arrive in the background; Help.Pump returns whether both appeared at 79
			// pixels high.
			Assert.IsTrue(Help.Pump(delegate { return map.Image != null && map.Image.Height == 79 && picture.Image != null && picture.Image.Height == 79; }), "map and picture downloaded");
			// The map is cached in ImageDownloader.TempDir under a name built from the Plaze's
			// hash.
			Assert.IsTrue(File.Exists(ImageDownloader.TempDir + "map_" + tagged.plazehash + ".png"));
			foreach (System.Threading.Thread thread in painters)
				Assert.AreSame(System.Threading.Thread.CurrentThread, thread, "the pictures are set on the windows' thread");

			// Reconnecting with no network leaves no Plaze to show, so the page hides the details
			// panel and shows the plazeless one.
			Tasks.Disconnect();
			Help.NoNetwork();
			Tasks.Connect();
			Assert.IsTrue(Help.Field<Control>(page, "pnlPlazeless").Visible, "cannot locate you");
			Assert.IsFalse(Help.Field<Control>(page, "pnlPlazeDetails").Visible);
		}

		[Test, Order(7)]
		public void Job07_NameANewLocation()
		{
			// A fresh location without a tag is unknown to the server, so logging in opens the
			// new-Plaze editor.
			string macID = Help.NewLocation();
			frmMain main = Help.OpenMain();
			Help.Login();
			WdgNewPlaze editor = Help.Field<WdgNewPlaze>(main, "wdgNewPlaze");
			Assert.IsTrue(editor.Visible, "the server knows no Plaze here");
			TextBox name = Help.Field<TextBox>(editor, "txtName");
			TextBox city = Help.Field<TextBox>(editor, "txtCity");
			ComboBox country = Help.Field<ComboBox>(editor, "cmbCountry");
			Button done = Help.Field<Button>(editor, "btnSave");
			// Save stays disabled for an empty name, for the name plazeless itself, and for an
			// empty city.
			Assert.IsFalse(done.Enabled, "no name");
			name.Text = "plazeless";
			city.Text = "Munich";
			Assert.IsFalse(done.Enabled, "the name plazeless");
			name.Text = "New Cafe";
			city.Text = "";
			Assert.IsFalse(done.Enabled, "no city");
			city.Text = "Munich";
			Assert.IsTrue(done.Enabled);
			country.SelectedIndex = country.FindStringExact("Germany");

			// Saving stores the Plaze on the server; reading it back checks the name, the city,
			// the country name and the expected time zone GMT-05:00.
			Help.Click(editor, "btnSave_Click");
			PlazeInfoResponse stored = XMLRPCCaller.PlazeInfo(Settings.SessionID, macID, "123");
			Assert.AreEqual("New Cafe", stored.name);
			Assert.AreEqual("Munich", stored.city);
			Assert.AreEqual("Germany", stored.country);
			Assert.AreEqual("GMT-05:00", stored.timezone, "west of UTC");
			Assert.IsFalse(editor.Visible);
			Assert.AreEqual("Renvera - New Cafe", main.Text);
		}

		[Test, Order(8)]
		public void Job08_EditThisPlaze()
		{
			string macID = Help.NewLocation();
			Help.Tag(macID, "Edit Cafe", "Munich", "DE");
			Help.Login();
			frmMain main = Help.OpenMain();
			ArrayList enabled = new ArrayList();
			// Acts inside frmEditPlaze while it is shown modally. It records Save's Enabled state
			// after an empty city, a non-numeric latitude, a longitude of 190 and finally valid
			// coordinates, then picks Hotel with free internet and saves. Returning false leaves
			// any other form to the normal path.
			Help.Dialogs.Handler = delegate(Form form)
			{
				if (!(form is frmEditPlaze))
					return false;
				Button save = Help.Field<Button>(form, "btnSave");
				Help.Field<TextBox>(form, "txtCity").Text = "";
				enabled.Add(save.Enabled);
				Help.Field<RadioButton>(form, "optChangeLatLon").Checked = true;
				Help.Field<TextBox>(form, "txtLat").Text = "north";
				enabled.Add(save.Enabled);
				Help.Field<TextBox>(form, "txtLat").Text = "48.4";
				Help.Field<TextBox>(form, "txtLon").Text = "190";
				enabled.Add(save.Enabled);
				Help.Field<TextBox>(form, "txtLon").Text = "10.9";
				enabled.Add(save.Enabled);
				ComboBox kind = Help.Field<ComboBox>(form, "cmbKindOfJalnelin");
				kind.SelectedIndex = kind.FindStringExact("Hotel");
				Help.Field<CheckBox>(form, "chkFreeInternet").Checked = true;
				Help.Click(form, "btnSave_Click");
				return true;
			};
			Help.Click(main, "mnuStatusEditPlaze_Click");
			// Cleared so the handler cannot act on the dialogs of later tests.
			Help.Dialogs.Handler = null;
			// After switching to coordinates the empty city no longer blocks Save, so only the
			// fourth state, with both coordinates valid, is enabled.
			Assert.AreEqual(new object[] { false, false, false, true }, enabled.ToArray(), "invalid city or coordinates keep Save disabled");
			PlazeInfoResponse stored = XMLRPCCaller.PlazeInfo(Settings.SessionID, macID, "123");
			Assert.AreEqual(48.4, stored.lat, 0.0001);
			Assert.AreEqual(10.9, stored.lon, 0.0001);
			Assert.AreEqual(Constants.KindOfPlazeMapping.GetID("Hotel"), stored.plazeclass);
			Assert.AreEqual((int)PlazeInternetAccess.Free, stored.ispublic);

			// A second edit through a form shown non-modally: choosing the address sends lat 999,
			// and turning off the hotspot sends Private access.
			frmEditPlaze edit = new frmEditPlaze();
			edit.Show();
			Help.Field<RadioButton>(edit, "optEditAdress").Checked = true;
			Help.Field<TextBox>(edit, "txtCity").Text = "Augsburg";
			Help.Field<CheckBox>(edit, "chkIsHotspot").Checked = false;
			Help.Click(edit, "btnSave_Click");
			stored = XMLRPCCaller.PlazeInfo(Settings.SessionID, macID, "123");
			Assert.AreEqual("Augsburg", stored.city);
			Assert.AreEqual(999, stored.lat, "the address, with the coordinates unknown");
			Assert.AreEqual((int)PlazeInternetAccess.Private, stored.ispublic, "no hotspot, so no free internet either");
		}

		[Test, Order(9)]
		public void Job09_NewMessages()
		{
			Help.Tag(Help.NewLocation(), "Message Cafe", "Munich", "DE");
			string nickname = Help.Login();
			frmMain main = Help.OpenMain();
			// The notifier's timer is stopped before the notice is raised, so the test can read
			// the notice.
			Help.Call(TaskbarNotifyManager.Instance, "StopTimer");
			Timer update = Help.Field<Timer>(Controller, "timerUpdate");
			// Updates poll every 240000 ms, which is four minutes.
			Assert.AreEqual(240000, update.Interval);
			Assert.IsTrue(update.Enabled);

			// Two messages are queued on the server, and ticking the update timer by hand fetches
			// the count without waiting.
			Help.Server.AddMessage(nickname);
			Help.Server.AddMessage(nickname);
			Help.Click(Controller, "timerUpdate_Tick");
			Assert.AreEqual(2, Settings.Plaze.Messages);
			Assert.IsTrue(Help.Field<Control>(main, "btnMessage").Visible);
			TaskbarNotifier notice = Help.Field<TaskbarNotifier>(TaskbarNotifyManager.Instance, "_tn");
			Assert.IsTrue(notice.Visible);
			Assert.AreEqual("You have 2 new messages waiting", Help.Field<Label>(notice, "lblValMessage").Text);

			// Help.Opened returns the URLs the clicks open. The notice opens the received-messages
			// page with the session as the launcher parameter.
			string[] opened = Help.Opened(delegate { Help.Click(notice, "Notice_Click"); });
			Assert.AreEqual(new string[] { Constants.JALNELIN_BASE_URL + "messages/received/?launcher=" + Settings.SessionID }, opened, "the message center");
		}

		[Test, Order(10)]
		public void Job10_YourContacts()
		{
			// The contact logs in from its own tagged location, so its row shows that Plaze and
			// city.
			string buddyMacID = Help.RandomMacID();
			PlazeInfoResponse office = Help.Tag(buddyMacID, "Buddy Office", "Hamburg", "DE");
			string buddy = Help.NewUser();
			XMLRPCCaller.Login(buddy, Help.PASSWORD, buddyMacID, "123");
			Help.Tag(Help.NewLocation(), "Contact Cafe", "Munich", "DE");
			WdgMainPage page = Help.MainPage();
			Help.Login();

			WdgBuddy row = null;
			// Rows are matched by the nickname shown in each row's link label.
			foreach (WdgBuddy wdg in Help.Field<WdgBuddies>(page, "wdgBuddies").Controls)
			{
				if (Help.Field<LinkLabel>(wdg, "lblCapBuddy").Text == buddy)
					row = wdg;
			}
			Assert.IsNotNull(row, "a row for the contact");
			Assert.AreEqual("Buddy Office", Help.Field<LinkLabel>(row, "lblValPlaze").Text);
			Assert.AreEqual("Hamburg, Germany", Help.Field<Label>(row, "lblValCity").Text);
			PictureBox portrait = Help.Field<PictureBox>(row, "picPortrait");
			// Portraits load in the background; the test waits for one 26 pixels wide.
			Assert.IsTrue(Help.Pump(delegate { return portrait.Image != null && portrait.Image.Width == 26; }), "the portrait");

			// The three clicks open, in order, the contact's profile, the Plaze's own URL and the
			// send-message page carrying the session.
			string[] opened = Help.Opened(delegate
			{
				Help.Click(row, "lblCapBuddy_Click");
				Help.Click(row, "lblValPlaze_Click");
				Help.Click(row, "picMail_Click");
			});
			Assert.AreEqual(new string[] {
				"http://jalnelin.example/people/" + buddy,
				office.plazeurl,
				"http://jalnelin.example/messages/send/" + buddy + "?launcher=" + Settings.SessionID }, opened);

			// Update rebuilds the list, so the old row is disposed and removed from the list's
			// controls.
			Tasks.Update();
			Assert.IsTrue(row.IsDisposed, "a reload disposes the old rows");
			Assert.IsFalse(Help.Field<WdgBuddies>(page, "wdgBuddies").Controls.Contains(row));
		}

		[Test, Order(11)]
		public void Job11_Search()
		{
			PlazeInfoResponse here = Help.Tag(Help.NewLocation(), "Search Cafe", "Munich", "DE");
			WdgMainPage page = Help.MainPage();
			Help.Login();
			ComboBox radius = Help.Field<ComboBox>(page, "cmbRadius");
			// Every choice here ends up as a query parameter; Cafe, for example, is kind 3 in
			// KindOfPlazeMapping and appears as class=3.
			radius.SelectedIndex = radius.FindStringExact("5 km");
			ComboBox kind = Help.Field<ComboBox>(page, "cmbKindOfJalnelin");
			kind.SelectedIndex = kind.FindStringExact("Cafe");
			Help.Field<RadioButton>(page, "optFree").Checked = true;
			ComboBox within = Help.Field<ComboBox>(page, "cmbRadiusPeople");
			within.SelectedIndex = within.FindStringExact("This city");
			ComboBox who = Help.Field<ComboBox>(page, "cmbKindOfPeopleWho");
			who.SelectedIndex = who.FindStringExact("Have been there lately");
			Help.Field<CheckBox>(page, "chkShowOnlyFriends").Checked = true;

			string[] opened = Help.Opened(delegate
			{
				Help.Click(page, "btnOpenSearch_Click");
				Help.Click(page, "btnOpenFriendsSearch_Click");
			});
			// Both searches carry the session as launcher; the Plaze search also names the current
			// Plaze by its hash as fromhere.
			string launcher = "launcher=" + Settings.SessionID;
			Assert.AreEqual(new string[] {
				Constants.JALNELIN_BASE_URL + "search/?b=search&search=show+list&check_google=1&public=2&class=3&techclass=0&vicinity=2&fromhere=" + here.plazehash + "&" + launcher,
				Constants.JALNELIN_BASE_URL + "people/?action=peoplesearch&typeofsearch=within&within_type=1&location_type_within=1&friendsonly=on&extended=1&" + launcher }, opened);
		}

		[Test, Order(12)]
		public void Job12_OpenTheSitesPages()
		{
			PlazeInfoResponse here = Help.Tag(Help.NewLocation(), "Site Cafe", "Munich", "DE");
			WdgMainPage page = Help.MainPage();
			Help.Login();
			frmMain main = Help.Main;

			// Eight clicks give eight URLs in click order: home from the file menu, FAQ, feedback,
			// home from the tray, received messages, home from the logo, the send-Plaze page and
			// the Plaze's own URL.
			string[] opened = Help.Opened(delegate
			{
				Help.Click(main, "mnuFileOpenJalnelin_Click");
				Help.Click(main, "mnuHelpFAQ_Click");
				Help.Click(main, "mnuHelpFeedback_Click");
				Help.Click(Controller, "mnuTrayOpenJalnelin_Click");
				Help.Click(Controller, "mnuTrayOpenMessages_Click");
				// The header click opens the site only while the mouse is on the logo, so that
				// flag is set first.
				Help.Set(main, "_mouseOnLogo", true);
				Help.Click(main, "pnlHeader_Click");
				Help.Click(page, "btnEMailThisPlaze_Click");
				Help.Click(page, "btnOpenInBrowser_Click");
			});
			string site = Constants.JALNELIN_BASE_URL, launcher = "launcher=" + Settings.SessionID;
			Assert.AreEqual(new string[] {
				site + "home?" + launcher,
				site + "info/whatis/?" + launcher,
				site + "feedback/?" + launcher,
				site + "home?" + launcher,
				site + "messages/received/?" + launcher,
				site + "home?" + launcher,
				site + "sendplaze.php?plaze=" + here.plazehash + "&" + launcher,
				here.plazeurl + "?" + launcher }, opened);
		}

		[Test, Order(13)]
		public void Job13_Options()
		{
			// The Run key must exist for the options to write the start-up entry into it.
			Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");
			// The manual proxy uses the host and port from the http_proxy environment variable;
			// Uri throws if the variable is unset.
			Uri server = new Uri(Environment.GetEnvironmentVariable("http_proxy"));
			frmOptions options = new frmOptions();
			options.Show();
			Help.Field<RadioButton>(options, "optStartTray").Checked = true;
			Help.Field<RadioButton>(options, "optAppNothing").Checked = true;
			Help.Field<RadioButton>(options, "optForceConnect").Checked = true;
			Help.Field<RadioButton>(options, "optManualProxy").Checked = true;
			Help.Field<TextBox>(options, "txtProxyAddress").Text = server.Host;
			Help.Field<TextBox>(options, "txtProxyPort").Text = server.Port.ToString();
			Help.Field<TextBox>(options, "txtProxyUser").Text = "proxyuser";
			Help.Field<TextBox>(options, "txtProxyPwd").Text = "proxypassword";
			Help.Field<CheckBox>(options, "chkUpdateMoodText").Checked = true;
			Help.Field<TextBox>(options, "txtMoodText").Text = "%i at %p";
			// OK saves every choice: the tray start writes a Run value ending in /winstart, the
			// proxy password is stored in a form other than the typed text, and the proxy is
			// applied to GlobalProxySelection at once.
			Help.Click(options, "btnOK_Click");

			Assert.AreEqual(EWindowsStartBehavior.WinStart_Tray, Settings.WindowsStartBehavior);
			StringAssert.EndsWith("\" /winstart", (string)Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run").GetValue("Renvera"));
			Assert.AreEqual(EApplicationStartBehavior.AppStart_Nothing, Settings.ApplicationStartBehavior);
			Assert.AreEqual(EConnectBehavior.ForceConnection, Settings.ConnectBehavior);
			Assert.AreNotEqual("proxypassword", SettingsManager.GetString("ProxyPwd"), "stored encrypted");
			WebProxy proxy = (WebProxy)GlobalProxySelection.Select;
			Assert.AreEqual(server.Port, proxy.Address.Port, "applied at once");
			Assert.AreEqual("proxypassword", ((NetworkCredential)proxy.Credentials).Password);
			// After a new login the controller holds a Skype message handler, because the
			// mood-text option is on.
			Help.NewUser();
			Assert.IsNotNull(Help.Get(Controller, "_skypeMessageHandler"), "the Skype integration runs");

			// A fresh options form must read back every saved choice, including the proxy password
			// in its original text.
			frmOptions again = new frmOptions();
			again.Show();
			Assert.IsTrue(Help.Field<RadioButton>(again, "optStartTray").Checked);
			Assert.IsTrue(Help.Field<RadioButton>(again, "optAppNothing").Checked);
			Assert.IsTrue(Help.Field<RadioButton>(again, "optForceConnect").Checked);
			Assert.IsTrue(Help.Field<RadioButton>(again, "optManualProxy").Checked);
			Assert.AreEqual("proxyuser", Help.Field<TextBox>(again, "txtProxyUser").Text);
			Assert.AreEqual("proxypassword", Help.Field<TextBox>(again, "txtProxyPwd").Text);
			Assert.IsTrue(Help.Field<CheckBox>(again, "chkUpdateMoodText").Checked);
			Assert.AreEqual("%i at %p", Help.Field<TextBox>(again, "txtMoodText").Text);

			Help.Field<RadioButton>(again, "optStartAll").Checked = true;
			Help.Field<RadioButton>(again, "optAppConnect").Checked = true;
			Help.Field<RadioButton>(again, "optWaitForConnection").Checked = true;
			Help.Field<RadioButton>(again, "optSystemProxy").Checked = true;
			Help.Field<CheckBox>(again, "chkUpdateMoodText").Checked = false;
			Help.Click(again, "btnOK_Click");
			// Turning mood text off stops the Skype integration; the recorded dialogs are joined
			// into the failure message.
			Assert.IsNull(Help.Get(Controller, "_skypeMessageHandler"), "the Skype integration stopped " + String.Join("|", (string[])Help.Dialogs.Shown.ToArray(typeof(string))));

			// The window's position is kept across closing and reopening.
			frmMain main = Help.OpenMain();
			main.Left = 123;
			Help.CloseMain();
			Assert.AreEqual(123, Help.OpenMain().Left, "the window where it was");
		}

		[Test, Order(15)]
		public void Job15_SkypeIntegration()
		{
			Help.Tag(Help.NewLocation(), "Skype Cafe", "Munich", "DE");
			Help.Login();
			// All Skype options are set before StartSkypeIntegration so the handler starts with
			// them.
			SkypeSettings.UpdateLocation = true;
			SkypeSettings.UpdateMoodText = true;
			SkypeSettings.MoodTextTemplate = "%i at %p";
			SkypeSettings.SendMessageOut = true;
			Controller.StartSkypeIntegration();
			frmSkypeMessageHandler handler = Help.Field<frmSkypeMessageHandler>(Controller, "_skypeMessageHandler");
			// The window handle the fed messages name as their sender.
			IntPtr skype = new IntPtr(0x5151);

			string[] sent = Help.SkypeCommands(delegate
			{
				// First the attach, then the replies to the start-up queries for city and full
				// name. The handler sets the profile from the Plaze and fills the mood template:
				// "%i at %p" becomes "Ann Smith at Skype Cafe (visit jalnelin.com)". IsSubsetOf
				// allows further commands.
				Play(handler, Message.Create(handler.Handle, (int)Help.Get(handler, "MsgID_SkypeControlAPIAttach"), skype, IntPtr.Zero));
				Play(handler, CopyData(handler, skype, "#RENVERA_INIT PROFILE CITY Vienna"));
				Play(handler, CopyData(handler, skype, "#RENVERA_INIT PROFILE FULLNAME Ann Smith"));
				Tasks.Update();
			});
			CollectionAssert.IsSubsetOf(new string[] {
				"#RENVERA_INIT GET PROFILE CITY",
				"#RENVERA_PRO SET PROFILE CITY Munich",
				"#RENVERA_PRO SET PROFILE COUNTRY de",
				"#RENVERA_PRO SET PROFILE PROVINCE Bavaria",
				"#RENVERA_PRO SET PROFILE MOOD_TEXT Ann Smith at Skype Cafe (visit jalnelin.com)" }, sent, "the profile follows the Plaze");

			sent = Help.SkypeCommands(delegate
			{
				// An outgoing call goes ROUTING then RINGING, so the handler asks for the partner.
				// The partner reply makes it open a chat, and the chat reply makes it post the
				// outgoing template filled from the Plaze.
				Play(handler, CopyData(handler, skype, "CALL 7 STATUS ROUTING"));
				Play(handler, CopyData(handler, skype, "CALL 7 STATUS RINGING"));
				Play(handler, CopyData(handler, skype, "#RENVERA_GCALLPARTNER CALL 7 PARTNER_HANDLE bob"));
				Play(handler, CopyData(handler, skype, "#RENVERA_CALLCHATCREATE CHAT #bob/$ann;1 STATUS DIALOG"));
			});
			Assert.AreEqual(new string[] {
				"#RENVERA_GCALLPARTNER GET CALL 7 PARTNER_HANDLE",
				"#RENVERA_CALLCHATCREATE CHAT CREATE bob",
				"#RENVERA_CALLMSG CHATMESSAGE #bob/$ann;1 " + Help.Call(handler, "ProcessTemplate", SkypeSettings.MessageTemplateOut, Settings.Plaze) }, sent, "the location on an outgoing call");

			// With only the incoming message on, the same outgoing sequence sends nothing.
			SkypeSettings.SendMessageOut = false;
			SkypeSettings.SendMessageIn = true;
			sent = Help.SkypeCommands(delegate
			{
				Play(handler, CopyData(handler, skype, "CALL 8 STATUS ROUTING"));
				Play(handler, CopyData(handler, skype, "CALL 8 STATUS RINGING"));
			});
			Assert.IsEmpty(sent, "an outgoing call gets no message for incoming calls");
			SkypeSettings.SendMessageIn = false;

			// Stopping sends the city read at start-up, Vienna, back to the profile.
			sent = Help.SkypeCommands(delegate { Controller.StopSkypeIntegration(); });
			CollectionAssert.Contains(sent, "#RENVERA_END SET PROFILE CITY Vienna", "the profile restored");
			SkypeSettings.UpdateLocation = SkypeSettings.UpdateMoodText = SkypeSettings.SendMessageOut = false;
		}

		private static void Play(frmSkypeMessageHandler handler, Message message)
		{
			// Calls the handler's WndProc directly with the message, the way Windows delivers one.
			Help.Call(handler, "WndProc", message);
		}

		/// <summary>
		/// A WM_COPYDATA from Skype's window, carrying a reply
		/// </summary>
		private static Message CopyData(frmSkypeMessageHandler handler, IntPtr skype, string text)
		{
			// The text goes as UTF-8 with a closing NUL, and the NUL counts in the length.
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text + '\0');
			IntPtr data = System.Runtime.InteropServices.Marshal.AllocHGlobal(bytes.Length);
			System.Runtime.InteropServices.Marshal.Copy(bytes, 0, data, bytes.Length);
			// A COPYDATASTRUCT built by hand: dwData at offset 0 (pointer-sized, zero), cbData at
			// IntPtr.Size, and lpData at twice IntPtr.Size. That matches the padded layout,
			// putting lpData at 8 on 32-bit and at 16 on 64-bit.
			IntPtr copy = System.Runtime.InteropServices.Marshal.AllocHGlobal(3 * IntPtr.Size);
			System.Runtime.InteropServices.Marshal.WriteIntPtr(copy, 0, IntPtr.Zero);
			System.Runtime.InteropServices.Marshal.WriteInt32(copy, IntPtr.Size, bytes.Length);
			System.Runtime.InteropServices.Marshal.WriteIntPtr(copy, 2 * IntPtr.Size, data);
			// Skype's handle goes as wParam and the struct as lParam.
			return Message.Create(handler.Handle, 0x004A, skype, copy);
		}

		[Test, Order(16)]
		public void Job16_ErrorsAndReconnect()
		{
			Help.Tag(Help.NewLocation(), "Error Cafe", "Munich", "DE");
			Help.Login();
			Help.OpenMain();
			// Logging the session off outside the program makes the next update fail with 806. The
			// program offers to log in again and, for this fault, schedules no reconnect.
			XMLRPCCaller.Logoff(Settings.SessionID, "123");
			Tasks.Update();
			Assert.AreEqual(EConnectState.Error, Settings.ConnectState);
			StringAssert.Contains("Would you like to login again?", (string)Help.Dialogs.Shown[0], "fault 806 is shown");
			Assert.AreEqual("None", Help.Get(Controller, "_state").ToString(), "no reconnect after 806");

			Tasks.Connect();
			IWebProxy server = GlobalProxySelection.Select;
			// This proxy is set for one update only, which the assertions expect to fail with a
			// WebException; that error schedules a reconnect, which the next schedule tick carries
			// out without a dialog.
			GlobalProxySelection.Select = new WebProxy("http://127.0.0.1:9", true);
			Tasks.Update();
			GlobalProxySelection.Select = server;
			StringAssert.StartsWith("WebException: ", (string)Help.Dialogs.Shown[1]);
			Assert.AreEqual("SchedulingReconnect", Help.Get(Controller, "_state").ToString());
			Help.Click(Controller, "timerSchedule_Tick");
			Assert.AreEqual(EConnectState.Connected, Settings.ConnectState, "reconnected silently");
		}

		[Test, Order(17)]
		public void Job17_LookupLists()
		{
			// Countries map from code to name, and the list is also cached on disk under
			// LocalApplicationData.
			Assert.AreEqual("Germany", Constants.CountryMapping["DE"]);
			Assert.IsTrue(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "jalnelin.com/renvera/countries.cache")));
			Assert.AreEqual("Cafe", Constants.KindOfPlazeMapping[3]);
			Assert.AreEqual("Any", Constants.KindOfPlazeMappingFind[0]);
			Assert.AreEqual("WiFi", Constants.KindOfNetworkMapping[Constants.NETWORK_KIND_WIFI]);
			Assert.AreEqual("LAN", Constants.KindOfNetworkMapping[Constants.NETWORK_KIND_LAN]);

			// Each combo box holds exactly as many entries as its mapping.
			WdgMainPage page = Help.MainPage();
			Assert.AreEqual(Constants.RadarScopeJalnelin.Count, Help.Field<ComboBox>(page, "cmbRadius").Items.Count);
			Assert.AreEqual(Constants.RadarScopePeoples.Count, Help.Field<ComboBox>(page, "cmbRadiusPeople").Items.Count);
			Assert.AreEqual(Constants.KindOfPeoplesMapping.Count, Help.Field<ComboBox>(page, "cmbKindOfPeopleWho").Items.Count);
			Assert.AreEqual(Constants.KindOfPlazeMappingFind.Count, Help.Field<ComboBox>(page, "cmbKindOfJalnelin").Items.Count);
			frmEditPlaze edit = new frmEditPlaze();
			edit.Show();
			Assert.AreEqual(Constants.CountryMapping.Count, Help.Field<ComboBox>(edit, "cmbCountry").Items.Count);
			Assert.AreEqual(Constants.KindOfPlazeMapping.Count, Help.Field<ComboBox>(edit, "cmbKindOfJalnelin").Items.Count);
			edit.Close();
		}

		[Test, Order(18)]
		public void Job18_About()
		{
			frmMain main = Help.OpenMain();
			string shown = null;
			// The handler reads the About form's two labels and closes the form, so the modal call
			// returns.
			Help.Dialogs.Handler = delegate(Form form)
			{
				if (!(form is frmAbout))
					return false;
				shown = Help.Field<Label>(form, "lblHeadName").Text + " " + Help.Field<Label>(form, "lblValVersion").Text;
				form.Close();
				return true;
			};
			Help.Click(main, "mnuHelpInfo_Click");
			Help.Dialogs.Handler = null;
			// The expected text joins the head label, a space and the version label built from the
			// assembly that holds Tasks.
			Assert.AreEqual("Renvera Version " + typeof(Tasks).Assembly.GetName().Version, shown);
		}
	}

	/// <summary>
	/// The jobs that end the program run last
	/// </summary>
	[TestFixture, Order(3)]
	public class JobsThatQuit : ProgramTest
	{
		[Test, Order(1)]
		public void Job14_AutomaticUpdate()
		{
			Help.Tag(Help.NewLocation(), "Update Cafe", "Munich", "DE");
			// Zeroing lastUpdateCheck and clearing the updates controller makes the next login
			// check for updates again.
			SettingsManager.SetValue("lastUpdateCheck", 0);
			Help.Set(frmController.Instance, "_updatesControler", null);
			Help.Call(TaskbarNotifyManager.Instance, "StopTimer");
			Help.Login();
			frmUpdatesController updates = Help.Field<frmUpdatesController>(frmController.Instance, "_updatesControler");
			NotifyIcon tray = Help.Field<NotifyIcon>(updates, "trayUpdates");
			TaskbarNotifier notice = Help.Field<TaskbarNotifier>(TaskbarNotifyManager.Instance, "_tn");
			Label message = Help.Field<Label>(notice, "lblValMessage");
			// The check runs in the background; the notice and the update tray icon report the
			// update that was found.
			Assert.IsTrue(Help.Pump(delegate { return message.Text == "An update for Renvera was found. Click to download." && notice.Visible; }), "a notice");
			Assert.IsTrue(tray.Visible);
			Assert.AreEqual("An update for Renvera was found. Double click to download", tray.Text);
			Control window = Help.Field<Control>(tray, "window");
			// The update icon's window must exist and belong to the test's thread.
			Assert.IsTrue(window.IsHandleCreated && !window.InvokeRequired, "the update icon's window belongs to the UI thread");

			Help.Call(TaskbarNotifyManager.Instance, "StopTimer");
			// Clicking the notice downloads the installer into the updates folder under
			// LocalApplicationData, named after its version.
			Help.Click(notice, "Notice_Click");
			Assert.IsTrue(Help.Pump(delegate { return message.Text == "An update for Renvera was downloaded. Click to install."; }), "downloaded");
			string installer = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "jalnelin.com/renvera/updates/1.1.0.exe");
			Assert.IsTrue(File.Exists(installer));

			// Double-clicking the update icon shuts the program down and takes the icon out of the
			// tray; the test then waits for a .started file beside the installer as the sign that
			// it ran.
			Help.Click(updates, "trayUpdates_DoubleClick");
			Assert.IsNull(Help.Get(frmController.Instance, "sysTray"), "the program shut down");
			Assert.IsFalse((bool)Help.Get(tray, "systray_active"), "the update icon left the tray");
			Assert.IsTrue(Help.Pump(delegate { return File.Exists(installer + ".started"); }), "the downloaded installer runs");
		}

		[Test, Order(2)]
		public void Job19_Quit()
		{
			Help.Tag(Help.NewLocation(), "Quit Cafe", "Munich", "DE");
			// The update job can leave a disposed main window behind, so the controller's
			// reference to it is cleared to let a new one open.
			if (Help.Main != null && Help.Main.IsDisposed)
				Help.Set(frmController.Instance, "dlgMain", null);
			Settings.ApplicationStartBehavior = EApplicationStartBehavior.AppStart_Nothing;
			Help.Login();
			Assert.IsTrue(frmController.Instance.Start(false));
			Help.MainPage();
			SkypeSettings.UpdateLocation = true;
			frmController.Instance.StartSkypeIntegration();
			// Waits until the main page has downloaded at least one picture, so the quit has files
			// to delete.
			Assert.IsTrue(Help.Pump(delegate { return Directory.GetFiles(ImageDownloader.TempDir).Length > 0; }), "pictures downloaded");

			// Exit removes the tray icon, closes the Skype handler and the updater form, deletes
			// the downloaded pictures and closes the main window.
			Help.Click(frmController.Instance, "mnuTrayExit_Click");
			SkypeSettings.UpdateLocation = false;
			Assert.IsNull(Help.Get(frmController.Instance, "sysTray"), "no tray icon");
			Assert.IsNull(Help.Get(frmController.Instance, "_skypeMessageHandler"), "Skype closed");
			Form updates = Help.Field<Form>(frmController.Instance, "_updatesControler");
			Assert.IsTrue(updates.IsDisposed, "the updater closed");
			Exception late = null;
			// An update error raised on another thread after the quit must not throw into the
			// closed updater; any exception is caught and checked.
			System.Threading.Thread download = new System.Threading.Thread(delegate()
			{
				try { Help.Call(Help.Get(updates, "_updater"), "OnUpdateError"); }
				catch (Exception ex) { late = ex; }
			});
			download.Start();
			download.Join();
			Assert.IsNull(late, "a download that fails after the quit leaves the closed updater alone");
			Assert.IsEmpty(Directory.GetFiles(ImageDownloader.TempDir), "pictures deleted");
			Assert.IsTrue(Help.Pump(delegate { return Help.Main == null || Help.Main.IsDisposed; }), "the window closed");
		}
	}
}
