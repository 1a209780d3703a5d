/*
 * Checks a remote INI-style version file for a newer release, downloads its installer into a
 * per-user updates folder and launches it, reporting each stage through events. An hourly timer
 * calls CheckForUpdate, which runs EvaluateVersionFile on a background thread at most once per
 * day. When the listed version is higher, that method stores the download URL and version and
 * raises UpdateFound. The host then calls DownloadUpdate, which sets _downloadedFile and raises
 * UpdateDownloaded or UpdateError, and only after that InstallUpdate. Status follows the last
 * event raised, and events fire on timer or background threads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Timers;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Jalnelin.Settings;

namespace Jalnelin.Renvera
{
	public class AutoUpdater
	{
		/// <summary>
		/// An empty string means no update has been found yet; CheckForUpdate tests its length to
		/// skip a repeat evaluation once a URL is known.
		/// </summary>
		private string _downloadURL = "";
		private Version _downloadVersion = null;
		private string _downloadedFile = null;

		private string _versionInfoURL = null;
		private string _appName = null;
		private Version _currentVersion = null;

		/// <summary>
		/// The constructor starts this timer, so without a direct call the first check runs one
		/// hour after construction.
		/// </summary>
		private System.Timers.Timer _timer = null;

		public event EventHandler UpdateFound;
		public event EventHandler UpdateDownloaded;
		public event EventHandler UpdateError;
		public event EventHandler UpdateBeforeInstall;

		private AutoUpdaterStatus _status = AutoUpdaterStatus.NoUpdatesFound;

		/// <summary>
		/// Reads a key from an INI file through the Windows API, writing at most size characters
		/// into retVal and using def when the key is missing.
		/// </summary>
		[DllImport("kernel32")]
		private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

		public AutoUpdater(string versionInfoURL, string appName, Version currentVersion)
		{
			this._versionInfoURL = versionInfoURL;
			this._appName = appName;
			this._currentVersion = currentVersion;

			// use a timer for staring the version evaluation
			// check for the new version every hour
			_timer = new System.Timers.Timer(3600000);
			_timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
			_timer.Start();
		}

		public AutoUpdaterStatus Status { get { return this._status; } }

		private void Timer_Elapsed(object sender, ElapsedEventArgs args)
		{
			CheckForUpdate();
		}

		/// <summary>
		/// Tests if there is an update available
		/// </summary>
		public void CheckForUpdate() {
			// if we found an update, just fire the event
			// this can happen if the method is called more than once
			if (_downloadURL.Length > 0 ) {
				OnUpdateFound();
				return;
			}

			// just ask once a day
			int last = SettingsManager.GetInt("lastUpdateCheck", 0);
			// Both values are whole days since DateTime.MinValue: a stored 739000 against today's
			// 739001 gives 1, so a check runs. The default of 0 makes the first check always run.
			if (GetDaysSinceMin() - last >= 1) {
				Thread evalThread = new Thread(new ThreadStart(EvaluateVersionFile));
				evalThread.IsBackground = true;
				evalThread.Start();
			}
		}

		private void EvaluateVersionFile()
		{
			string tempDir = GetTempDir();

			try {
				if (!Directory.Exists(tempDir)) {
					Directory.CreateDirectory(tempDir);
				}

				string tempFile = tempDir + _appName + ".ini";

				// download the version info file
				WebClient client = new WebClient();
				client.DownloadFile(_versionInfoURL, tempFile);

				// parse the file and get the curret version number
				StringBuilder versionString = new StringBuilder(25);
				GetPrivateProfileString(_appName, "Version", "", versionString, 25, tempFile);
				// An empty or malformed Version value makes this constructor throw, and the empty
				// catch below leaves all state unchanged.
				Version newVersion = new Version(versionString.ToString());

				// Today's stamp is written only when no newer version exists, so a found update is
				// evaluated again after a restart.
				if (newVersion > _currentVersion) {
					StringBuilder temp = new StringBuilder(255);
					GetPrivateProfileString(_appName, "Url", "", temp, 255, tempFile);
					_downloadURL = temp.ToString();
					_downloadVersion = newVersion;
					OnUpdateFound();
				} else {
					SettingsManager.SetValue("lastUpdateCheck", GetDaysSinceMin());
				}
			}
			catch (System.Exception) {
			}
		}

		/// <summary>
		/// Downloads a new version of Renvera
		/// </summary>
		public void DownloadUpdate() {
			this._status = AutoUpdaterStatus.Downloading;
			Thread downloadThread = new Thread(new ThreadStart(DoDownload));
			downloadThread.IsBackground = true;
			downloadThread.Start();
		}

		private void DoDownload() {
			try {
				string file = GetTempDir() + _downloadVersion.ToString() + ".exe";
				FileInfo fi =  new FileInfo(file);
				if (!fi.Exists) {
					// a download cut off midway never takes the installer's name
					WebClient client = new WebClient();
					client.DownloadFile(_downloadURL, file + ".part");
					File.Move(file + ".part", file);
				}

				_downloadedFile = file;

				OnUpdateDownloaded();
			}
			catch (System.Exception) {
				OnUpdateError();
			}
		}

		public void InstallUpdate()
		{
			try {
				OnUpdateBeforeInstall();
				// let the runtime launch our installer
				System.Diagnostics.Process.Start(_downloadedFile);
			}
			catch (System.Exception)
			{
				OnUpdateError();
			}
		}

		protected void OnUpdateFound()
		{
			// Each On method sets Status before raising its event, so handlers already read the
			// new state.
			this._status = AutoUpdaterStatus.UpdateFound;
			if (UpdateFound != null) {
				UpdateFound(this, new EventArgs());
			}
		}

		protected void OnUpdateDownloaded() {
			this._status = AutoUpdaterStatus.Downloaded;
			if (UpdateDownloaded != null) {
				UpdateDownloaded(this, new EventArgs());
			}
		}

		protected void OnUpdateError()
		{
			this._status = AutoUpdaterStatus.Error;
			if (UpdateError != null) {
				UpdateError(this, new EventArgs());
			}
		}

		protected void OnUpdateBeforeInstall()
		{
			this._status = AutoUpdaterStatus.Installing;
			if (UpdateBeforeInstall != null) {
				UpdateBeforeInstall(this, new EventArgs());
			}
		}

		private int GetDaysSinceMin() {
			// Flooring keeps only whole days, so the value changes once per local calendar day.
			return (int) Math.Floor((DateTime.Now - DateTime.MinValue).TotalDays);
		}

		private string GetTempDir() {
			return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "jalnelin.com", "renvera", "updates") + Path.DirectorySeparatorChar;
		}
	}
}
