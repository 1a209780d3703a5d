using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CookComputing.XmlRpc;
using Jalnelin.Settings;
using NUnit.Framework;

[assembly: Apartment(ApartmentState.STA)]

namespace Jalnelin.Renvera.Tests
{
	/// <summary>
	/// Runs once, as Program.Main does: the notices and the controller on this thread. The tests keep
	/// their registry and files in a temporary folder and reach the server stand-in through the
	/// system proxy setting (http_proxy).
	/// </summary>
	[SetUpFixture]
	public class Setup
	{
		[OneTimeSetUp]
		public void Start()
		{
			// west of UTC, with no summer time, before anything reads the time zone
			Environment.SetEnvironmentVariable("TZ", "America/Bogota");
			TimeZoneInfo.ClearCachedData();
			string folder = Path.Combine(Path.GetTempPath(), "renvera-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(folder, "registry"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "data"));
			Help.Folder = folder;
			// the update check runs only where a test asks for it
			SettingsManager.SetValue("lastUpdateCheck", Help.Today);
			Tasks.ConfigureGlobalProxy();
			Help.Dialogs.Start();
			// an exception in an event handler would otherwise close every window
			Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e) { Help.Unhandled.Add(e.Exception); };
			TaskbarNotifyManager notices = TaskbarNotifyManager.Instance;
			frmController controller = frmController.Instance;
		}
	}

	/// <summary>
	/// Each test starts disconnected, at this machine's real location.
	/// </summary>
	public class ProgramTest
	{
		[SetUp]
		public void Reset()
		{
			if (Settings.IsConnected())
				Tasks.Disconnect();
			Settings.ConnectState = EConnectState.Diconnected;
			Help.RealNetwork();
			Help.Dialogs.Shown.Clear();
			Settings.Plaze.Clear();
			Help.Unhandled.Clear();
		}

		/// <summary>
		/// Mono's LinkLabel sometimes fails to paint or to follow the mouse, inside Mono; an
		/// exception from the program's own code fails the test.
		/// </summary>
		[TearDown]
		public void NoUnhandledExceptions()
		{
			foreach (Exception ex in Help.Unhandled)
				Assert.IsFalse(ex.StackTrace.Contains("Jalnelin."), ex.ToString());
		}
	}

	/// <summary>
	/// Calls of the server stand-in that the client's interface lacks
	/// </summary>
	[XmlRpcUrl(Constants.JALNELIN_XMLRPC_URL)]
	public interface IStandIn
	{
		[XmlRpcMethod("stub.addMessage")]
		int AddMessage(string nickname);
	}

	public class Help
	{
		public const string PASSWORD = "secret";
		public static string Folder;
		public static ModalWatcher Dialogs = new ModalWatcher();
		public static ArrayList Unhandled = new ArrayList();
		private static int _count = 0;
		private static string _taggerSession = null;

		public static int Today
		{
			get { return (int)Math.Floor((DateTime.Now - DateTime.MinValue).TotalDays); }
		}

		#region reflection
		private static FieldInfo FindField(object target, string name)
		{
			for (Type type = target as Type ?? target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
				if (field != null)
					return field;
			}
			throw new MissingFieldException(name);
		}

		public static object Get(object target, string name)
		{
			return FindField(target, name).GetValue(target is Type ? null : target);
		}

		public static void Set(object target, string name, object value)
		{
			FindField(target, name).SetValue(target is Type ? null : target, value);
		}

		public static object Call(object target, string name, params object[] args)
		{
			Type type = target as Type ?? target.GetType();
			for (; type != null; type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
				{
					if (method.Name == name && method.GetParameters().Length == args.Length)
						return method.Invoke(target is Type ? null : target, args);
				}
			}
			throw new MissingMethodException(name);
		}

		/// <summary>
		/// Runs an event handler of a form or widget, as a click does
		/// </summary>
		public static void Click(object target, string handler)
		{
			Call(target, handler, target, EventArgs.Empty);
		}

		public static T Field<T>(object target, string name)
		{
			return (T)Get(target, name);
		}
		#endregion

		#region windows
		/// <summary>
		/// Lets the windows work until the condition holds; false when it didn't in time
		/// </summary>
		public static bool Pump(Func<bool> until, int milliseconds = 15000)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (true)
			{
				Application.DoEvents();
				if (until())
					return true;
				if (watch.ElapsedMilliseconds > milliseconds)
					return false;
				Thread.Sleep(20);
			}
		}

		public static frmMain Main
		{
			get { return (frmMain)Get(frmController.Instance, "dlgMain"); }
		}

		public static frmMain OpenMain()
		{
			frmController.Instance.ShowAppWindow();
			Pump(() => Main.Visible, 5000);
			return Main;
		}

		/// <summary>
		/// The main window with its main page, "This Plaze"
		/// </summary>
		public static WdgMainPage MainPage()
		{
			frmMain main = OpenMain();
			Type pages = typeof(frmMain).Assembly.GetType("Jalnelin.Renvera.MainFormWidgets");
			Call(main, "ShowWidget", Enum.ToObject(pages, 0));
			WdgMainPage page = Field<WdgMainPage>(main, "wdgMainPage");
			Field<TabControl>(page, "tabMain").SelectedIndex = 0;
			Pump(() => page.Visible, 5000);
			return page;
		}

		public static void CloseMain()
		{
			if (Main != null)
			{
				Main.Close();
				Pump(() => Main == null, 5000);
			}
		}
		#endregion

		#region the server
		public static IStandIn Server
		{
			get { return (IStandIn)XmlRpcProxyGen.Create(typeof(IStandIn)); }
		}

		public static string NewUser()
		{
			string nickname = "user" + Interlocked.Increment(ref _count) + "_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			XMLRPCCaller.Register(nickname, PASSWORD, nickname + "@example.org", "0", "123");
			return nickname;
		}

		/// <summary>
		/// Logs a new user in through Tasks.Connect, at the current location
		/// </summary>
		public static string Login()
		{
			string nickname = NewUser();
			Settings.UserName = nickname;
			Settings.Password = PASSWORD;
			Assert.IsTrue(Tasks.Connect(), Settings.LastError);
			return nickname;
		}

		/// <summary>
		/// Tags the Plaze of a MAC on the server, as another user
		/// </summary>
		public static PlazeInfoResponse Tag(string macID, string name, string city, string countryCode)
		{
			if (_taggerSession == null)
				_taggerSession = XMLRPCCaller.Login(NewUser(), PASSWORD, "", "123");
			return XMLRPCCaller.TagPlace(_taggerSession, macID, name, "3", "", "2", "www.plaze.example", "2",
				"GMT+01:00", countryCode, "Bavaria", "80331", city, "Main Street 1", "48.137", "11.575", "123");
		}
		#endregion

		/// <summary>
		/// The XML-RPC requests the program sends while the action runs; they pass on to the server
		/// </summary>
		public static string[] Record(Action action)
		{
			ArrayList requests = new ArrayList();
			IWebProxy server = GlobalProxySelection.Select;
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://*:" + port + "/");
			listener.Start();
			Thread forward = new Thread(delegate()
			{
				while (listener.IsListening)
				{
					try
					{
						HttpListenerContext context = listener.GetContext();
						string body = new StreamReader(context.Request.InputStream).ReadToEnd();
						lock (requests)
							requests.Add(body);
						WebClient client = new WebClient();
						client.Proxy = server;
						byte[] answer = context.Request.HttpMethod == "POST"
							? client.UploadData(context.Request.RawUrl, Encoding.UTF8.GetBytes(body))
							: client.DownloadData(context.Request.RawUrl);
						context.Response.ContentLength64 = answer.Length;
						context.Response.OutputStream.Write(answer, 0, answer.Length);
						context.Response.Close();
					}
					catch (Exception)
					{
					}
				}
			});
			forward.IsBackground = true;
			forward.Start();
			GlobalProxySelection.Select = new WebProxy("http://127.0.0.1:" + port, true);
			try
			{
				action();
			}
			finally
			{
				GlobalProxySelection.Select = server;
				listener.Stop();
			}
			lock (requests)
				return (string[])requests.ToArray(typeof(string));
		}

		#region location
		/// <summary>
		/// Points the Windows API stand-in at a gateway with a MAC of its own, a location the
		/// server doesn't know yet; returns the MAC
		/// </summary>
		public static string NewLocation()
		{
			string macID = RandomMacID();
			Network(true, macID);
			return macID;
		}

		public static string RandomMacID()
		{
			byte[] mac = Guid.NewGuid().ToByteArray();
			return String.Format("02:{0:x2}:{1:x2}:{2:x2}:{3:x2}:{4:x2}", mac[0], mac[1], mac[2], mac[3], mac[4]);
		}

		public static void NoNetwork()
		{
			Network(false, "");
		}

		public static void RealNetwork()
		{
			Environment.SetEnvironmentVariable("JALNELIN_WIN32_NET", null);
		}

		private static void Network(bool gateway, string macID)
		{
			string folder = Path.Combine(Folder, "net" + Interlocked.Increment(ref _count));
			Directory.CreateDirectory(folder);
			StringBuilder route = new StringBuilder("Iface\tDestination\tGateway\tFlags\tRefCnt\tUse\tMetric\tMask\tMTU\tWindow\tIRTT\n");
			if (gateway)
				route.AppendFormat("{0}\t00000000\t010200C0\t0003\t0\t0\t0\t00000000\t0\t0\t0\n", Interface());
			File.WriteAllText(Path.Combine(folder, "route"), route.ToString());
			File.WriteAllText(Path.Combine(folder, "arp"), "IP address       HW type     Flags       HW address            Mask     Device\n"
				+ "192.0.2.1        0x1         0x2         " + macID + "     *        " + Interface() + "\n");
			Environment.SetEnvironmentVariable("JALNELIN_WIN32_NET", folder);
		}

		/// <summary>
		/// The first network interface with an IPv4 address, other than the loopback
		/// </summary>
		public static string Interface()
		{
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
					continue;
				foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses)
				{
					if (address.Address.AddressFamily == AddressFamily.InterNetwork)
						return nic.Name;
				}
			}
			return "lo";
		}
		#endregion

		#region what native code writes
		[DllImport("__Internal")]
		private static extern void mono_trace_set_level_string(string level);
		[DllImport("__Internal")]
		private static extern void mono_trace_set_mask_string(string mask);
		[DllImport("libc")]
		private static extern int dup(int fd);
		[DllImport("libc")]
		private static extern int dup2(int fd, int fd2);
		[DllImport("libc")]
		private static extern int close(int fd);
		[DllImport("libc")]
		private static extern int fflush(IntPtr stream);

		/// <summary>
		/// What native code, Mono's process log among it, writes to standard output and error
		/// while the action runs
		/// </summary>
		public static string CaptureOutput(Action action)
		{
			string file = Path.Combine(Folder, "output" + Interlocked.Increment(ref _count));
			mono_trace_set_mask_string("io-layer-process");
			mono_trace_set_level_string("debug");
			using (FileStream stream = new FileStream(file, FileMode.Create))
			{
				fflush(IntPtr.Zero);
				int stdout = dup(1), stderr = dup(2);
				int fd = (int)stream.SafeFileHandle.DangerousGetHandle();
				dup2(fd, 1);
				dup2(fd, 2);
				try
				{
					action();
				}
				finally
				{
					fflush(IntPtr.Zero);
					dup2(stdout, 1);
					dup2(stderr, 2);
					close(stdout);
					close(stderr);
					mono_trace_set_level_string("error");
				}
			}
			return File.ReadAllText(file);
		}

		/// <summary>
		/// The URLs handed to the system's browser while the action runs (there is none here, so
		/// Mono logs each one it can't start)
		/// </summary>
		public static string[] Opened(Action action)
		{
			ArrayList urls = new ArrayList();
			foreach (Match match in Regex.Matches(CaptureOutput(action), "Couldn't find executable (\\S+)"))
				urls.Add(match.Groups[1].Value);
			return (string[])urls.ToArray(typeof(string));
		}

		/// <summary>
		/// The commands sent to Skype's window while the action runs
		/// </summary>
		public static string[] SkypeCommands(Action action)
		{
			ArrayList commands = new ArrayList();
			foreach (Match match in Regex.Matches(CaptureOutput(action), "skype stand-in: (.*)"))
				commands.Add(match.Groups[1].Value.TrimEnd());
			return (string[])commands.ToArray(typeof(string));
		}
		#endregion
	}

	/// <summary>
	/// Answers the modal dialogs the program opens, so that no test waits on one: records the text
	/// of each message box and closes it, or hands the dialog to the test's own handler.
	/// </summary>
	public class ModalWatcher
	{
		public ArrayList Shown = new ArrayList();
		public Func<Form, bool> Handler = null;
		private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();

		public void Start()
		{
			_timer.Interval = 100;
			_timer.Tick += new EventHandler(Tick);
			_timer.Start();
		}

		private void Tick(object sender, EventArgs e)
		{
			foreach (Form form in new ArrayList(Application.OpenForms))
			{
				if (!form.Modal || !form.Visible)
					continue;
				if (Handler != null && Handler(form))
					continue;
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				Shown.Add(text != null ? (string)text.GetValue(form) : form.Name);
				form.DialogResult = DialogResult.No;
			}
		}
	}
}
