/*
 * NUnit tests that drive the program's rules through its own classes. Many tests use Help to reach
 * private fields and methods by name (Help.Field, Help.Get, Help.Set, Help.Call), so renaming
 * those members breaks the tests without a compile error. Tests that change shared state, such as
 * Settings, SettingsManager or the controller's _state, put it back or reset it first, because
 * later tests rely on it. Help.Pump polls a condition with an optional time limit and returns
 * whether it came true, which lets the tests wait for background work.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CookComputing.XmlRpc;
using Jalnelin.Common;
using Jalnelin.Renvera.Skype;
using Jalnelin.Settings;
using NUnit.Framework;

namespace Jalnelin.Renvera.Tests
{
	/// <summary>
	/// The rules, branches and error paths that the jobs rest on
	/// </summary>
	[TestFixture, Order(2)]
	public class Rules : ProgramTest
	{
		[Test]
		public void Validator_Rules()
		{
			Assert.IsFalse(Validator.ValidateEmail("").Success);
			Assert.IsFalse(Validator.ValidateEmail("ann@example").Success);
			Assert.IsTrue(Validator.ValidateEmail("ann.smith+x@mail.example.org").Success);
			// Mismatched passwords fail. Empty passwords fail when the third argument is false and
			// pass when it is true.
			Assert.IsFalse(Validator.ValidatePassword("a", "b", true).Success);
			Assert.IsFalse(Validator.ValidatePassword("", "", false).Success);
			Assert.IsTrue(Validator.ValidatePassword("", "", true).Success);
			Assert.IsFalse(Validator.ValidateNickname("", false).Success);
			// With false, any non-empty nickname passes, spaces included. With true, "ab" and a
			// name with spaces fail, while letters, digits, underscore, dot and dash pass.
			Assert.IsTrue(Validator.ValidateNickname("a b", false).Success, "any name logs in");
			Assert.IsFalse(Validator.ValidateNickname("ab", true).Success);
			Assert.IsFalse(Validator.ValidateNickname("a b c", true).Success);
			Assert.IsTrue(Validator.ValidateNickname("ann_s.1-x", true).Success);
			Assert.IsFalse(Validator.ValidatePlazeName("").Success);
			Assert.IsFalse(Validator.ValidatePlazeName("PlazeLess").Success);
			Assert.IsFalse(Validator.ValidateCity("").Success);
			double value;
			// Blank input is accepted and reported as 999, the unknown marker. Text that is not a
			// number fails, and so does 180.5, while -180 passes as an in-range boundary.
			Assert.IsTrue(Validator.ValidateLatLon(" ", out value).Success);
			Assert.AreEqual(999, value, "empty is unknown");
			Assert.IsFalse(Validator.ValidateLatLon("north", out value).Success);
			Assert.IsFalse(Validator.ValidateLatLon("180.5", out value).Success);
			Assert.IsTrue(Validator.ValidateLatLon("-180", out value).Success);

			Result result = new Result("first");
			result.AddMessage("second");
			// AddMessage joins messages with Environment.NewLine. An empty Result must report ""
			// rather than null.
			Assert.AreEqual("first" + Environment.NewLine + "second", result.Message);
			Assert.AreEqual("", new Result().Message, "no message clears the error icon");
		}

		[Test]
		public void EditAccount_EachInvalidFieldKeepsItsButtonDisabled()
		{
			frmMain main = Help.OpenMain();
			frmController.Instance.EditAccount();
			WdgEditAccount account = Help.Field<WdgEditAccount>(main, "wdgEditAccount");
			// The nickname is set first and is invalid. The e-mail is set last and is valid, so
			// the button staying disabled proves each field's error is kept and the last edit does
			// not overwrite it.
			Help.Field<TextBox>(account, "txtRegUsername").Text = "ab";
			Help.Field<TextBox>(account, "txtRegPwd1").Text = "pw";
			Help.Field<TextBox>(account, "txtRegPwd2").Text = "pw";
			Help.Field<CheckBox>(account, "chkTOS").Checked = true;
			Help.Field<TextBox>(account, "txtRegMail").Text = "ann@example.org";
			Assert.IsFalse(Help.Field<Button>(account, "btnRegRegister").Enabled, "a valid e-mail keeps the nickname's error");

			Settings.UserName = "stored";
			Settings.Password = "stored";
			// Clear reloads the page from Settings, so the stored name and password must be set
			// before it runs.
			account.Clear();
			Assert.IsTrue(Help.Field<Button>(account, "btnLogin").Enabled, "the stored account needs no password typed");
			Help.Field<TextBox>(account, "txtUsername").Text = "other";
			Assert.IsFalse(Help.Field<Button>(account, "btnLogin").Enabled, "another account does");
			// The stored credentials are emptied again so later tests don't log in with them.
			Settings.UserName = "";
			Settings.Password = "";
		}

		[Test]
		public void EditPlaze_TheHiddenModesErrorsDontBlockSave()
		{
			frmEditPlaze edit = new frmEditPlaze();
			edit.Show();
			Button save = Help.Field<Button>(edit, "btnSave");
			// The city is filled and then emptied so a change event runs and validation marks the
			// empty city. Just leaving it empty would not test the rule.
			Help.Field<TextBox>(edit, "txtCity").Text = "Munich";
			Help.Field<TextBox>(edit, "txtCity").Text = "";
			Assert.IsFalse(save.Enabled);
			Help.Field<RadioButton>(edit, "optChangeLatLon").Checked = true;
			Assert.IsTrue(save.Enabled, "coordinates mode ignores the city");
			// An invalid latitude is entered while coordinates mode is active. Switching to
			// address mode then shows that only the empty city blocks Save, and filling the city
			// enables Save despite the bad latitude.
			Help.Field<TextBox>(edit, "txtLat").Text = "x";
			Help.Field<RadioButton>(edit, "optEditAdress").Checked = true;
			Assert.IsFalse(save.Enabled, "the empty city counts again");
			Help.Field<TextBox>(edit, "txtCity").Text = "Munich";
			Assert.IsTrue(save.Enabled, "address mode ignores the coordinates");
			edit.Close();
		}

		/// <summary>
		/// Builds a server answer for a Plaze in Munich, Germany. Every other string field is set
		/// to "", and lat/lon get 999, the same unknown value the validator returns for blank
		/// input.
		/// </summary>
		private static PlazeInfoResponse Answer(string name, string hash)
		{
			PlazeInfoResponse answer = new PlazeInfoResponse();
			answer.name = name;
			answer.plazehash = hash;
			answer.url = answer.plazeurl = answer.zip = answer.description = answer.otherclass = answer.rss = "";
			answer.street = answer.state = answer.timezone = answer.image = answer.mapimage = "";
			answer.city = "Munich";
			answer.country = "Germany";
			answer.lat = answer.lon = 999;
			return answer;
		}

		private static UpdateResponse Messages(int count)
		{
			UpdateResponse update = new UpdateResponse();
			update.messages = count;
			return update;
		}

		[Test]
		public void Plaze_FollowsTheServersAnswers()
		{
			Plaze plaze = new Plaze();
			// With an empty hash, "plazeless" is neither valid nor new. An empty name with an
			// empty hash counts as new.
			plaze.Update(Answer("plazeless", ""));
			Assert.IsFalse(plaze.IsValid(), "cannot be located");
			Assert.IsFalse(plaze.IsNew());
			plaze.Update(Answer("", ""));
			Assert.IsFalse(plaze.IsValid());
			Assert.IsTrue(plaze.IsNew(), "a location the server doesn't know");
			plaze.Update(Answer("Cafe", "h1"));
			Assert.IsTrue(plaze.IsValid());
			Assert.IsTrue(plaze.LocationChanged);
			Assert.AreEqual("DE", plaze.CountryCode);
			Assert.AreEqual("Munich, Germany", plaze.LocationShortDescription());
			// LocationChanged follows the hash, not the name. Renaming h1 leaves it false, while
			// moving to h2 sets it.
			plaze.Update(Answer("Cafe renamed", "h1"));
			Assert.IsFalse(plaze.LocationChanged, "the same Plaze");
			plaze.Update(Answer("Office", "h2"));
			Assert.IsTrue(plaze.LocationChanged);

			// Trace: 2 then 3 messages gives NewMessages 3. ClearNewMessages makes 3 the read
			// count. An update to 1 gives 0 rather than a negative number. The next update to 2
			// gives 2-1=1 new, with Messages 2.
			plaze.Update(Messages(2));
			plaze.Update(Messages(3));
			Assert.AreEqual(3, plaze.NewMessages);
			plaze.ClearNewMessages();
			plaze.Update(Messages(1));
			Assert.AreEqual(0, plaze.NewMessages, "read messages are not new");
			plaze.Update(Messages(2));
			Assert.AreEqual(1, plaze.NewMessages);
			Assert.AreEqual(2, plaze.Messages);

			plaze.InternetAccess = PlazeInternetAccess.Free;
			Assert.IsTrue(plaze.IsHotspot());
			plaze.InternetAccess = PlazeInternetAccess.Public;
			Assert.IsFalse(plaze.IsFreeInternet());
			plaze.URL = "www.cafe.example";
			Assert.AreEqual("http://www.cafe.example", plaze.UrlAsLink());
			plaze.Country = "Austria";
			Assert.AreEqual("AT", plaze.CountryCode);
			plaze.PlazeKind = "Hotel";
			Assert.AreEqual(Constants.KindOfPlazeMapping.GetID("Hotel"), plaze.PlazeKindIndex);
			plaze.Clear();
			Assert.IsFalse(plaze.IsValid());
			Assert.AreEqual(0, plaze.Messages);
			Assert.AreEqual("", plaze.UrlAsLink());
		}

		/// <summary>
		/// A test collection whose loader counts its calls. It throws WebException while Next is
		/// null, which stands for a failed connection.
		/// </summary>
		private class Lookup : LoadedOnDemandCollection
		{
			public int Loads = 0;
			public LoadedOnDemandCollectionItem[] Next = null;

			protected override LoadedOnDemandCollectionItem[] DoLoad()
			{
				Loads++;
				if (Next == null)
					throw new WebException("no connection");
				return Next;
			}
		}

		/// <summary>
		/// Like Lookup, but DoLoad blocks on Answer, so a test can hold a load open. Answer starts
		/// signalled, so loads run through by default.
		/// </summary>
		private class Dictionary : LoadedOnDemandDictionary
		{
			public int Loads = 0;
			public LoadedOnDemandDictionaryItem[] Next = null;
			public ManualResetEvent Answer = new ManualResetEvent(true);

			protected override LoadedOnDemandDictionaryItem[] DoLoad()
			{
				Loads++;
				Answer.WaitOne();
				if (Next == null)
					throw new WebException("no connection");
				return Next;
			}
		}

		[Test]
		public void LoadedOnDemand_LoadsOnFirstUseAndAgainAfterAnEmptyOrFailedLoad()
		{
			Lookup lookup = new Lookup();
			// Creating the collection loads nothing. The first Count is load 1; it fails and reads
			// as 0.
			Assert.AreEqual(0, lookup.Loads, "nothing before first use");
			Assert.AreEqual(0, lookup.Count);
			// Trace: lookup[1] with an empty array is load 2 and returns "". With one item it is
			// load 3 and returns "one". GetID then uses the kept items, so Loads stays 3.
			lookup.Next = new LoadedOnDemandCollectionItem[0];
			Assert.AreEqual("", lookup[1]);
			lookup.Next = new LoadedOnDemandCollectionItem[1];
			lookup.Next[0].id = 1;
			lookup.Next[0].description = "one";
			Assert.AreEqual("one", lookup[1]);
			Assert.AreEqual(1, lookup.GetID("one"));
			Assert.AreEqual(3, lookup.Loads, "loaded again after the failed and the empty load, then kept");
			string[] names = new string[1];
			lookup.CopyTo(names, 0);
			Assert.AreEqual(new string[] { "one" }, names);

			Dictionary dictionary = new Dictionary();
			// Count is load 1, which fails. The indexer is load 2, which succeeds, and GetKey
			// reuses it.
			Assert.AreEqual(0, dictionary.Count);
			dictionary.Next = new LoadedOnDemandDictionaryItem[1];
			dictionary.Next[0].key = "DE";
			dictionary.Next[0].name = "Germany";
			Assert.AreEqual("Germany", dictionary["DE"]);
			Assert.AreEqual("DE", dictionary.GetKey("Germany"));
			Assert.AreEqual(2, dictionary.Loads);

			Dictionary slow = new Dictionary();
			slow.Next = dictionary.Next;
			// Resetting Answer makes the first thread's load block inside DoLoad.
			slow.Answer.Reset();
			Thread first = new Thread(delegate() { slow.Load(); });
			int seen = 0;
			Thread second = new Thread(delegate() { seen = slow.Count; });
			first.Start();
			// The second thread starts only after the first has entered DoLoad. It must then block
			// rather than start its own load, so the test waits for WaitSleepJoin before releasing
			// Answer. seen becomes 1 and Loads stays 1.
			Help.Pump(delegate { return slow.Loads == 1; }, 2000);
			second.Start();
			Help.Pump(delegate { return (second.ThreadState & ThreadState.WaitSleepJoin) != 0; }, 2000);
			slow.Answer.Set();
			first.Join();
			second.Join();
			Assert.AreEqual(1, seen);
			Assert.AreEqual(1, slow.Loads, "a thread that comes during the load gets its items");
		}

		/// <summary>
		/// Writes a countries cache file: an item count, one key and name, and a signature. With a
		/// null argument the signature is Crypt.MD5 of the key and name joined, which Countries
		/// accepts.
		/// </summary>
		private static string WriteCountryCache(string signature)
		{
			string cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "jalnelin.com/renvera/countries.cache");
			Directory.CreateDirectory(Path.GetDirectoryName(cache));
			using (BinaryWriter writer = new BinaryWriter(new FileStream(cache, FileMode.Create), Encoding.UTF8))
			{
				writer.Write(1);
				writer.Write("XX");
				writer.Write("Nowhere");
				writer.Write(signature ?? Crypt.MD5("XXNowhere"));
			}
			return cache;
		}

		[Test]
		public void Countries_TheCacheIsUsedOnlyWhenSignedAndRecent()
		{
			WriteCountryCache(null);
			Assert.AreEqual("Nowhere", new Countries()["XX"], "a recent, signed cache");

			// With a bad signature the cache is ignored. XX is unknown and DE comes from the
			// server, and the next Countries instance reads the rewritten cache.
			string cache = WriteCountryCache("damaged");
			Countries countries = new Countries();
			Assert.AreEqual("", countries["XX"]);
			Assert.AreEqual("Germany", countries["DE"], "loaded from the server");
			Assert.AreEqual("Germany", new Countries()["DE"], "and cached anew");

			cache = WriteCountryCache(null);
			// 31 days is past the 30-day limit the message names, so the file is ignored even with
			// a good signature.
			File.SetLastWriteTime(cache, DateTime.Now.AddDays(-31));
			Assert.AreEqual("", new Countries()["XX"], "older than 30 days");

			cache = WriteCountryCache(null);
			// Removing the last 10 bytes cuts into the length-prefixed signature string, so
			// reading fails and the cache is ignored.
			using (FileStream stream = new FileStream(cache, FileMode.Open))
				stream.SetLength(stream.Length - 10);
			Assert.AreEqual("", new Countries()["XX"], "cut off before its signature");
		}

		[Test]
		public void PZLine_DrawsInItsCurrentForeColor()
		{
			Jalnelin.Widgets.PZLine line = new Jalnelin.Widgets.PZLine();
			line.Width = 10;
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(10, 1))
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
			{
				// The line is painted red and then blue onto the same bitmap. A blue middle pixel
				// shows OnPaint reads ForeColor each time and does not reuse an earlier pen
				// colour.
				line.ForeColor = System.Drawing.Color.Red;
				Help.Call(line, "OnPaint", new PaintEventArgs(g, line.ClientRectangle));
				line.ForeColor = System.Drawing.Color.Blue;
				Help.Call(line, "OnPaint", new PaintEventArgs(g, line.ClientRectangle));
				Assert.AreEqual(System.Drawing.Color.Blue.ToArgb(), bitmap.GetPixel(5, 0).ToArgb());
			}
			line.Dispose();
		}

		[Test]
		public void Crypt_DecryptsWhatItEncrypts()
		{
			string secret = Crypt.Encrypt("pässword 1");
			Assert.AreNotEqual("pässword 1", secret);
			Assert.AreEqual("pässword 1", Crypt.Decrypt(secret));
			// Decrypt must return "" for an empty stored value.
			Assert.AreEqual("", Crypt.Decrypt(""), "nothing stored yet");
			// MD5 must come back as lowercase hexadecimal.
			Assert.AreEqual("900150983cd24fb0d6963f7d28e17f72", Crypt.MD5("abc"));
		}

		[Test]
		public void HandleException_ReconnectsExceptAfterFaults801And806()
		{
			frmController controller = frmController.Instance;
			// The main form is closed first, so fault 806 is handled without a window.
			Help.CloseMain();
			controller.HandleException(new XmlRpcFaultException(806, "Your session has expired"));
			Assert.AreEqual("None", Help.Get(controller, "_state").ToString());
			controller.HandleException(new WebException("no connection"));
			Assert.AreEqual("SchedulingReconnect", Help.Get(controller, "_state").ToString());

			// _state is reset to the enum's zero value through reflection. Otherwise the
			// SchedulingReconnect left by the WebException would carry into the 801 case.
			Help.Set(controller, "_state", Enum.ToObject(Help.Get(controller, "_state").GetType(), 0));
			controller.HandleException(new XmlRpcFaultException(801, "Wrong nickname or password"));
			Assert.AreEqual("None", Help.Get(controller, "_state").ToString());
			// Fault 801 reopens the main window, so Help.Main is read after the call.
			Assert.IsTrue(Help.Field<Control>(Help.Main, "wdgEditAccount").Visible, "801 opens the account page");
		}

		[Test]
		public void XmlRpc_FaultsComeBackAsFaultExceptions()
		{
			// These calls reach the server for real. Help.NewUser provides a registered nickname,
			// so Register with it must fail as taken.
			string nickname = Help.NewUser();
			XmlRpcFaultException fault = Assert.Throws<XmlRpcFaultException>(delegate { XMLRPCCaller.Login(nickname, "wrong", "", "123"); });
			Assert.AreEqual(801, fault.FaultCode);
			fault = Assert.Throws<XmlRpcFaultException>(delegate { XMLRPCCaller.PlazeInfo("unknown", "", "123"); });
			Assert.AreEqual(806, fault.FaultCode);
			fault = Assert.Throws<XmlRpcFaultException>(delegate { XMLRPCCaller.Register(nickname, "pw", "a@example.org", "0", "123"); });
			StringAssert.Contains("taken", fault.FaultString);

			// Tasks.RegisterUser catches the fault and returns false. It records the failure in
			// Settings.ConnectState and Settings.LastError.
			Assert.IsFalse(Tasks.RegisterUser(nickname, "pw", "a@example.org", true));
			Assert.AreEqual(EConnectState.Error, Settings.ConnectState);
			StringAssert.Contains("taken", Settings.LastError);
		}

		[Test]
		public void AutoUpdater_FindsANewerVersionOnceADay()
		{
			// Setting lastUpdateCheck to 0 forces a check. After the check the stored day is
			// today.
			SettingsManager.SetValue("lastUpdateCheck", 0);
			AutoUpdater same = new AutoUpdater(Constants.AUTO_UPDATE_URL, "Renvera", new Version(1, 1, 0));
			same.CheckForUpdate();
			Assert.IsTrue(Help.Pump(delegate { return SettingsManager.GetInt("lastUpdateCheck", 0) == Help.Today; }), "checked");
			Assert.AreEqual(AutoUpdaterStatus.NoUpdatesFound, same.Status, "the same version");

			AutoUpdater older = new AutoUpdater(Constants.AUTO_UPDATE_URL, "Renvera", new Version(1, 0, 0));
			older.CheckForUpdate();
			// Because lastUpdateCheck already equals today, the older version's check does nothing
			// for 2 seconds. Moving the stored day back one day lets it find the update.
			Assert.IsFalse(Help.Pump(delegate { return older.Status != AutoUpdaterStatus.NoUpdatesFound; }, 2000), "once a day only");
			SettingsManager.SetValue("lastUpdateCheck", Help.Today - 1);
			older.CheckForUpdate();
			Assert.IsTrue(Help.Pump(delegate { return older.Status == AutoUpdaterStatus.UpdateFound; }), "a newer version");
			// The stored day is set to today again so later runs don't contact the update server.
			SettingsManager.SetValue("lastUpdateCheck", Help.Today);
		}

		/// <summary>
		/// A task that counts how often a notice runs it.
		/// </summary>
		private class Task : INotifyTask
		{
			public int Runs = 0;

			public void Execute()
			{
				Runs++;
			}
		}

		[Test]
		public void TaskbarNotifyManager_ShowsOneNoticeATurn()
		{
			TaskbarNotifyManager manager = TaskbarNotifyManager.Instance;
			TaskbarNotifier notice = Help.Field<TaskbarNotifier>(manager, "_tn");
			Label message = Help.Field<Label>(notice, "lblValMessage");
			// The timer is stopped and the queue emptied so that leftover notices don't change
			// which message is shown.
			Help.Call(manager, "StopTimer");
			Help.Field<ArrayList>(manager, "_notifiers").Clear();

			Task task = new Task();
			manager.AddTask("1", "first", task);
			manager.AddTask("2", "second", null);
			// The third notice is added from another thread. The first is already showing and the
			// others wait in order, and each Timer_Tick call moves to the next one.
			Thread background = new Thread(delegate() { manager.AddTask("3", "third", null); });
			background.Start();
			background.Join();
			Assert.AreEqual("first", message.Text);
			Assert.IsTrue(notice.Visible);
			Help.Call(manager, "Timer_Tick", null, null);
			Assert.AreEqual("second", message.Text, "in the order added");
			Help.Call(manager, "Timer_Tick", null, null);
			Assert.AreEqual("third", message.Text);

			Help.Call(manager, "StopTimer");
			// With the timer stopped, a notice added from a background thread must still open. The
			// Pump waits for it to appear on the UI thread.
			background = new Thread(delegate() { manager.AddTask("4", "fourth", task); });
			background.Start();
			background.Join();
			Assert.IsTrue(Help.Pump(delegate { return message.Text == "fourth"; }), "opens on the windows' thread");
			// Clicking runs the notice's task once and hides the notice.
			Help.Click(notice, "Notice_Click");
			Assert.AreEqual(1, task.Runs, "a click runs the notice's task");
			Assert.IsFalse(notice.Visible);
		}

		[Test]
		public void Skype_TemplatesFillThePlaceholders()
		{
			PlazeInfoResponse answer = Answer("Cafe", "h1");
			answer.state = "Bavaria";
			answer.plazeurl = "http://jalnelin.example/plaze/h1";
			answer.lat = 48.13712;
			answer.lon = 11.57549;
			Settings.Plaze.Update(answer);
			frmSkypeMessageHandler handler = new frmSkypeMessageHandler();
			// The handle comes from the CURRENTUSERHANDLE reply and fills %i.
			Help.Call(handler, "ProcessSkypeMessage", "CURRENTUSERHANDLE ann.s");
			// %p is the name, %c city, country and state, %u the Plaze URL, and %g the coordinates
			// with three decimals, so 48.13712 becomes 48.137 and 11.57549 becomes 11.575.
			string template = "%i at %p, %c: %u %g";
			Assert.AreEqual("ann.s at Cafe, Munich, Germany, Bavaria: http://jalnelin.example/plaze/h1 48.137/11.575",
				Help.Call(handler, "ProcessTemplate", template, Settings.Plaze));
			// Once a full name arrives from the profile, %i uses it in place of the handle.
			Help.Call(handler, "ProcessSkypeMessage", "#RENVERA_INIT PROFILE FULLNAME Ann Smith");
			StringAssert.StartsWith("Ann Smith at", (string)Help.Call(handler, "ProcessTemplate", template, Settings.Plaze), "the full name before the handle");
			// %t is the current time in the short format "t".
			Assert.AreEqual(DateTime.Now.ToString("t"), Help.Call(handler, "ProcessTemplate", "%t", Settings.Plaze));
			handler.Dispose();
		}

		[Test]
		public void Network_ReportsTheGatewayOfEachAdapter()
		{
			// Help.NewLocation returns the gateway MAC ID that the adapter scan must report. The
			// expected gateway IP is 192.0.2.1.
			string macID = Help.NewLocation();
			Assert.IsTrue(Jalnelin.Network.Network.IsConnectedToInternet());
			AdapterInfo adapter = null;
			// The last adapter with at least one gateway is kept.
			foreach (AdapterInfo a in Jalnelin.Network.Network.GetAdapters())
			{
				if (a.Gateways.Count > 0)
					adapter = a;
			}
			Assert.IsNotNull(adapter);
			Assert.AreEqual("192.0.2.1", ((DeviceInfo)adapter.Gateways[0]).IP);
			Assert.AreEqual(macID, ((DeviceInfo)adapter.Gateways[0]).MacID);
			// The Ethernet type check runs only when sysfs reports type 1 for the interface.
			if (File.ReadAllText("/sys/class/net/" + Help.Interface() + "/type").Trim() == "1")
				Assert.AreEqual(EAdapterType.AT_Ethernet, adapter.Type);

			// Without a network, IsConnectedToInternet is false and GetGatewayMacID returns "".
			Help.NoNetwork();
			Assert.IsFalse(Jalnelin.Network.Network.IsConnectedToInternet());
			Assert.AreEqual("", Jalnelin.Network.Network.GetGatewayMacID());
		}
	}
}
