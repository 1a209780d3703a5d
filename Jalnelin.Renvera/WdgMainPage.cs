/*
 * Shows the current place, the user's contacts and two search forms on three tabs, and keeps them
 * in step with the shared settings and the connection state. OnLoad fills the four combos from
 * Constants collections, restores the saved choices, draws the place and then subscribes to the
 * Observer. Dispose unsubscribes and writes the same settings keys back, so the two methods must
 * agree on key names and value formats. Observer events and the clock timer drive later refreshes:
 * UpdatePlazeDependend redraws the place fields, starts the two image downloads, then calls
 * UpdateConnectionState and UpdateBuddies. The buttons read the current combo and radio choices
 * and pass them to Tasks to open searches or the place.
 */
namespace Jalnelin.Renvera {
	using System;
	using System.Web;
	using System.Threading;
	using System.Diagnostics;
	using System.Resources;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Jalnelin.Common;
	using Jalnelin.Settings;
	using Jalnelin.Network;

	public class WdgMainPage : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Both downloaders are created in the constructor and started again on each refresh of a
		/// valid place. Dispose releases them and sets them to null.
		/// </summary>
		private ImageDownloader _downloadMap = null;
		private ImageDownloader _downloadPic = null;
		private Jalnelin.Widgets.PZButton btnEMailThisPlaze;
		private Jalnelin.Widgets.PZButton btnOpenInBrowser;
		private Jalnelin.Widgets.PZButton btnEditPlaze;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tpThisPlaze;
		private System.Windows.Forms.Label lblHeadName;
		private System.Windows.Forms.TabPage tpFindStuff;
		/// <summary>
		/// Fires every 5000 ms from InitializeComponent onward and only refreshes the time label.
		/// It is not added to components, so Dispose disposes it on its own.
		/// </summary>
		private System.Timers.Timer timerClock;
		private System.Windows.Forms.Label lblHeadFindPeople;
		private System.Windows.Forms.Label lblHeadFindStuff;
		private System.Windows.Forms.GroupBox groupFindStuff;
		private System.Windows.Forms.GroupBox groupFindPeople;
		private System.Windows.Forms.ToolTip toolTip;
		private System.ComponentModel.IContainer components;
		private Jalnelin.Widgets.PZButton btnOpenSearch;
		private System.Windows.Forms.ComboBox cmbRadius;
		private System.Windows.Forms.Label lblCapRadarScope;
		private System.Windows.Forms.ComboBox cmbKindOfJalnelin;
		private System.Windows.Forms.Label lblCapSearchKindOfPlaze;
		private System.Windows.Forms.RadioButton optHotspot;
		private System.Windows.Forms.RadioButton optAny;
		private System.Windows.Forms.RadioButton optFree;
		private System.Windows.Forms.Label lblCapSearchWho;
		private System.Windows.Forms.ComboBox cmbRadiusPeople;
		private System.Windows.Forms.Label lblCapRadiusPeople;
		private System.Windows.Forms.CheckBox chkShowOnlyFriends;
		private System.Windows.Forms.ComboBox cmbKindOfPeopleWho;
		private System.Windows.Forms.Panel pnlPlazeDetails;
		private System.Windows.Forms.Label lblValAccess;
		private System.Windows.Forms.LinkLabel lblValURL;
		private System.Windows.Forms.Label lblValKindOfPlaze;
		private System.Windows.Forms.Label lblValCountry;
		private System.Windows.Forms.Label lblValCity;
		private System.Windows.Forms.Label lblValStreet;
		private System.Windows.Forms.Label lblCapCity;
		private System.Windows.Forms.Label lblCapCountry;
		private System.Windows.Forms.Label lblCapKindOfPlaze;
		private System.Windows.Forms.Label lblCapURL;
		private System.Windows.Forms.Label lblCapAccess;
		private System.Windows.Forms.Label lblCapStreet;
		private System.Windows.Forms.Label lblValTime;
		private System.Windows.Forms.Label lblValLatLon;
		private System.Windows.Forms.PictureBox picImage;
		private System.Windows.Forms.PictureBox picMap;
		private Jalnelin.Widgets.PZLine pzLine7;
		private Jalnelin.Widgets.PZLine pzLine11;
		private System.Windows.Forms.Panel pnlPlazeless;
		private System.Windows.Forms.LinkLabel lblValPlazesless;
		private System.Windows.Forms.Label lblCapPlazesless;
		private System.Windows.Forms.TabPage tpBuddies;
		private WdgBuddies wdgBuddies;
		private Jalnelin.Widgets.PZButton btnOpenFriendsSearch;
		private System.Windows.Forms.Label lblDisconnectedThisPlaze;
		private System.Windows.Forms.Label lblDisconnectedBuddies;
		private System.Windows.Forms.Label lblDisconnectedSearch;
		/// <summary>
		/// Supplies the built-in images the constructor hands to the downloaders. The base name
		/// must match an embedded resource set, or those GetObject calls fail.
		/// </summary>
		private System.Resources.ResourceManager _rm=new System.Resources.ResourceManager("jalnelin.renvera.resources.images", System.Reflection.Assembly.GetExecutingAssembly());

		public WdgMainPage ()
		{
			// InitializeComponent must run first, because the downloaders below need picMap and
			// picImage to exist already.
			InitializeComponent ();

			WidgetStyler.StyleUserControl (this);

			// Each downloader gets a built-in image from the resources and the picture box it
			// fills.
			_downloadMap=new ImageDownloader((System.Drawing.Image) _rm.GetObject ("map.png"), picMap);
			_downloadPic=new ImageDownloader((System.Drawing.Image) _rm.GetObject ("plaze.png"), picImage);
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing) {
				// The Observer is a shared instance that holds this handler. Removing it keeps
				// events from reaching a disposed control. OnLoad adds the same handler.
				Observer.Instance.Notify-=new ObserverEventHandler (Observer_Notify);
				// save combo values for next time
				SettingsManager.SetValue ("FindJalnelinRadarS", this.cmbRadius.GetItemText (this.cmbRadius.SelectedItem));
				// Choices are stored by their display text, not their index, and OnLoad finds them
				// again with an exact text match. Renaming an entry in the Constants collections
				// therefore changes what a saved value matches.
				SettingsManager.SetValue ("FindJalnelinKindS", this.cmbKindOfJalnelin.GetItemText (this.cmbKindOfJalnelin.SelectedItem));
				// GetItemText on a null SelectedItem gives an empty string. OnLoad treats an empty
				// string as nothing saved, so an empty combo leaves the default in place next
				// time.
				SettingsManager.SetValue ("FindPeopleRadarS", this.cmbRadiusPeople.GetItemText (this.cmbRadiusPeople.SelectedItem));
				SettingsManager.SetValue ("FindPeopleKindS", this.cmbKindOfPeopleWho.GetItemText (this.cmbKindOfPeopleWho.SelectedItem));
				// The network choice is stored as 0 for hotspots, 1 for free and 2 for any. OnLoad
				// reads the same numbers, so the two places must change together.
				int netsel=0;
				if (optFree.Checked) {
					netsel=1;
				}
				else if (optAny.Checked) {
					netsel=2;
				}
				SettingsManager.SetValue ("FindJalnelinNetwork", netsel);
				// Stored as 1 or 0. OnLoad treats any nonzero value as checked.
				SettingsManager.SetValue ("FindPeopleFriends", chkShowOnlyFriends.Checked?1:0);

				// my stuff
				if (components != null) {
					components.Dispose ();
				}
				// The timer is disposed after components, because it was never placed in that
				// container.
				timerClock.Dispose ();
				if (_downloadMap!=null) {
					_downloadMap.Dispose ();
					_downloadMap=null;
				}
				if (_downloadPic!=null) {
					_downloadPic.Dispose ();
					_downloadPic=null;
				}
				_rm=null;
			}
			base.Dispose (disposing);
		}

		protected override void OnLoad (EventArgs e)
		{
			// The combos must be filled before the saved text is looked up, because
			// FindStringExact searches only the items already present. Filling also selects the
			// first item as the default when nothing is saved.
			FillCombos ();
			// Draws the current place once here, because the Observer subscription is added only
			// at the end of OnLoad and no event has arrived yet.
			UpdatePlazeDependend ();
			UpdateTime ();
			string radius=SettingsManager.GetString ("FindJalnelinRadarS", "");
			if (radius.Length>0) {
				// If the saved text no longer matches any item, FindStringExact returns -1. The
				// combo then ends with no selection instead of the first item, and the search
				// buttons pass on index -1 or an empty text.
				cmbRadius.SelectedIndex=cmbRadius.FindStringExact (radius);
			}
			string kind=SettingsManager.GetString ("FindJalnelinKindS", "");
			if (kind.Length>0) {
				cmbKindOfJalnelin.SelectedIndex=cmbKindOfJalnelin.FindStringExact (kind);
			}
			string peopleRad=SettingsManager.GetString ("FindPeopleRadarS", "");
			if (peopleRad.Length>0) {
				cmbRadiusPeople.SelectedIndex=cmbRadiusPeople.FindStringExact (peopleRad);
			}
			string peopleKind=SettingsManager.GetString ("FindPeopleKindS", "");
			if (peopleKind.Length>0) {
				cmbKindOfPeopleWho.SelectedIndex=cmbKindOfPeopleWho.FindStringExact (peopleKind);
			}
			int netsel=SettingsManager.GetInt ("FindJalnelinNetwork", 0);
			switch (netsel) {
				case 0: optHotspot.Checked=true;
					break;
				case 1: optFree.Checked=true;
					break;
				// Any stored number other than 0 or 1 falls back to "any kind of network".
				default:
				case 2: optAny.Checked=true;
					break;
			}
			// Any nonzero stored value checks the box, matching the 1 or 0 that Dispose writes.
			chkShowOnlyFriends.Checked=SettingsManager.GetInt ("FindPeopleFriends", 0)!=0;

			// observer
			Observer.Instance.Notify+=new ObserverEventHandler (Observer_Notify);
		}

		private void FillCombos ()
		{
			FillComboboxFromCollection (cmbRadius, Constants.RadarScopeJalnelin);
			FillComboboxFromCollection (cmbRadiusPeople, Constants.RadarScopePeoples);
			FillComboboxFromCollection (cmbKindOfJalnelin, Constants.KindOfPlazeMappingFind);
			FillComboboxFromCollection (cmbKindOfPeopleWho, Constants.KindOfPeoplesMapping);
		}
		
		/// <summary>
		/// An empty collection leaves the combo empty with no item selected.
		/// </summary>
		private void FillComboboxFromCollection (ComboBox cmb, System.Collections.ICollection col)
		{
			cmb.Items.Clear ();
			// Items are added in the collection's enumeration order. btnOpenSearch_Click relies on
			// that order, because it passes the kind as a combo index.
			if (col.Count>0) {
				object [] items=new object [col.Count];
				col.CopyTo (items, 0);
				cmb.Items.AddRange (items);
				// Selecting index 0 makes the first entry the default whenever no saved text is
				// restored later.
				cmb.SelectedIndex=0;
			}
		}

		#region Designer stuff

		/// <summary>
		/// Builds the three tabs. pnlPlazeDetails and pnlPlazeless start hidden and optHotspot
		/// starts checked, and UpdatePlazeDependend and OnLoad later set their real state.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WdgMainPage));
			this.btnEMailThisPlaze = new Jalnelin.Widgets.PZButton();
			this.btnOpenInBrowser = new Jalnelin.Widgets.PZButton();
			this.btnEditPlaze = new Jalnelin.Widgets.PZButton();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tpThisPlaze = new System.Windows.Forms.TabPage();
			this.lblDisconnectedThisPlaze = new System.Windows.Forms.Label();
			this.pnlPlazeDetails = new System.Windows.Forms.Panel();
			this.lblValAccess = new System.Windows.Forms.Label();
			this.lblValURL = new System.Windows.Forms.LinkLabel();
			this.lblValKindOfPlaze = new System.Windows.Forms.Label();
			this.lblValCountry = new System.Windows.Forms.Label();
			this.lblValCity = new System.Windows.Forms.Label();
			this.lblValStreet = new System.Windows.Forms.Label();
			this.lblCapCity = new System.Windows.Forms.Label();
			this.lblCapCountry = new System.Windows.Forms.Label();
			this.lblCapKindOfPlaze = new System.Windows.Forms.Label();
			this.lblCapURL = new System.Windows.Forms.Label();
			this.lblCapAccess = new System.Windows.Forms.Label();
			this.lblCapStreet = new System.Windows.Forms.Label();
			this.lblValTime = new System.Windows.Forms.Label();
			this.lblValLatLon = new System.Windows.Forms.Label();
			this.picImage = new System.Windows.Forms.PictureBox();
			this.picMap = new System.Windows.Forms.PictureBox();
			this.pzLine7 = new Jalnelin.Widgets.PZLine();
			this.pzLine11 = new Jalnelin.Widgets.PZLine();
			this.lblHeadName = new System.Windows.Forms.Label();
			this.pnlPlazeless = new System.Windows.Forms.Panel();
			this.lblValPlazesless = new System.Windows.Forms.LinkLabel();
			this.lblCapPlazesless = new System.Windows.Forms.Label();
			this.tpBuddies = new System.Windows.Forms.TabPage();
			this.lblDisconnectedBuddies = new System.Windows.Forms.Label();
			this.wdgBuddies = new WdgBuddies();
			this.tpFindStuff = new System.Windows.Forms.TabPage();
			this.groupFindPeople = new System.Windows.Forms.GroupBox();
			this.chkShowOnlyFriends = new System.Windows.Forms.CheckBox();
			this.cmbKindOfPeopleWho = new System.Windows.Forms.ComboBox();
			this.lblCapSearchWho = new System.Windows.Forms.Label();
			this.cmbRadiusPeople = new System.Windows.Forms.ComboBox();
			this.lblCapRadiusPeople = new System.Windows.Forms.Label();
			this.btnOpenFriendsSearch = new Jalnelin.Widgets.PZButton();
			this.groupFindStuff = new System.Windows.Forms.GroupBox();
			this.optFree = new System.Windows.Forms.RadioButton();
			this.optAny = new System.Windows.Forms.RadioButton();
			this.optHotspot = new System.Windows.Forms.RadioButton();
			this.cmbKindOfJalnelin = new System.Windows.Forms.ComboBox();
			this.lblCapSearchKindOfPlaze = new System.Windows.Forms.Label();
			this.cmbRadius = new System.Windows.Forms.ComboBox();
			this.lblCapRadarScope = new System.Windows.Forms.Label();
			this.btnOpenSearch = new Jalnelin.Widgets.PZButton();
			this.lblHeadFindPeople = new System.Windows.Forms.Label();
			this.lblHeadFindStuff = new System.Windows.Forms.Label();
			this.timerClock = new System.Timers.Timer();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.lblDisconnectedSearch = new System.Windows.Forms.Label();
			this.tabMain.SuspendLayout();
			this.tpThisPlaze.SuspendLayout();
			this.pnlPlazeDetails.SuspendLayout();
			this.pnlPlazeless.SuspendLayout();
			this.tpBuddies.SuspendLayout();
			this.tpFindStuff.SuspendLayout();
			this.groupFindPeople.SuspendLayout();
			this.groupFindStuff.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.timerClock)).BeginInit();
			this.SuspendLayout();
			// 
			// btnEMailThisPlaze
			// 
			this.btnEMailThisPlaze.BackColor = System.Drawing.Color.Transparent;
			this.btnEMailThisPlaze.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnEMailThisPlaze.Image = ((System.Drawing.Image)(resources.GetObject("btnEMailThisPlaze.Image")));
			this.btnEMailThisPlaze.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("btnEMailThisPlaze.ImageDisabled")));
			this.btnEMailThisPlaze.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("btnEMailThisPlaze.ImageMouseOver")));
			this.btnEMailThisPlaze.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnEMailThisPlaze.ImagePressed")));
			this.btnEMailThisPlaze.Location = new System.Drawing.Point(248, 238);
			this.btnEMailThisPlaze.Name = "btnEMailThisPlaze";
			this.btnEMailThisPlaze.Padding = 4;
			this.btnEMailThisPlaze.Size = new System.Drawing.Size(98, 28);
			this.btnEMailThisPlaze.TabIndex = 3;
			this.btnEMailThisPlaze.Text = "&Recommend";
			this.toolTip.SetToolTip(this.btnEMailThisPlaze, "Tell a friend about this Plaze (Alt+R)");
			this.btnEMailThisPlaze.Click += new System.EventHandler(this.btnEMailThisPlaze_Click);
			// 
			// btnOpenInBrowser
			// 
			this.btnOpenInBrowser.BackColor = System.Drawing.Color.Transparent;
			this.btnOpenInBrowser.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnOpenInBrowser.Image = ((System.Drawing.Image)(resources.GetObject("btnOpenInBrowser.Image")));
			this.btnOpenInBrowser.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("btnOpenInBrowser.ImageDisabled")));
			this.btnOpenInBrowser.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("btnOpenInBrowser.ImageMouseOver")));
			this.btnOpenInBrowser.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnOpenInBrowser.ImagePressed")));
			this.btnOpenInBrowser.Location = new System.Drawing.Point(10, 238);
			this.btnOpenInBrowser.Name = "btnOpenInBrowser";
			this.btnOpenInBrowser.Padding = 4;
			this.btnOpenInBrowser.Size = new System.Drawing.Size(98, 28);
			this.btnOpenInBrowser.TabIndex = 1;
			this.btnOpenInBrowser.Text = "Closer &Look";
			this.toolTip.SetToolTip(this.btnOpenInBrowser, "Open this Plaze in the browser (Alt+L)");
			this.btnOpenInBrowser.Click += new System.EventHandler(this.btnOpenInBrowser_Click);
			// 
			// btnEditPlaze
			// 
			this.btnEditPlaze.BackColor = System.Drawing.Color.Transparent;
			this.btnEditPlaze.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnEditPlaze.Image = ((System.Drawing.Image)(resources.GetObject("btnEditPlaze.Image")));
			this.btnEditPlaze.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("btnEditPlaze.ImageDisabled")));
			this.btnEditPlaze.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("btnEditPlaze.ImageMouseOver")));
			this.btnEditPlaze.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnEditPlaze.ImagePressed")));
			this.btnEditPlaze.Location = new System.Drawing.Point(134, 238);
			this.btnEditPlaze.Name = "btnEditPlaze";
			this.btnEditPlaze.Padding = 4;
			this.btnEditPlaze.Size = new System.Drawing.Size(98, 28);
			this.btnEditPlaze.TabIndex = 2;
			this.btnEditPlaze.Text = "&Edit Plaze";
			this.toolTip.SetToolTip(this.btnEditPlaze, "Click to change this Plaze\'s properties (Alt+E)");
			this.btnEditPlaze.Click += new System.EventHandler(this.btnEditPlaze_Click);
			// 
			// tabMain
			// 
			this.tabMain.Controls.Add(this.tpThisPlaze);
			this.tabMain.Controls.Add(this.tpBuddies);
			this.tabMain.Controls.Add(this.tpFindStuff);
			this.tabMain.ItemSize = new System.Drawing.Size(120, 23);
			this.tabMain.Location = new System.Drawing.Point(0, 0);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(363, 352);
			this.tabMain.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.tabMain.TabIndex = 0;
			// 
			// tpThisPlaze
			// 
			this.tpThisPlaze.BackColor = System.Drawing.Color.White;
			this.tpThisPlaze.Controls.Add(this.lblDisconnectedThisPlaze);
			this.tpThisPlaze.Controls.Add(this.pnlPlazeDetails);
			this.tpThisPlaze.Controls.Add(this.lblHeadName);
			this.tpThisPlaze.Controls.Add(this.pnlPlazeless);
			this.tpThisPlaze.Location = new System.Drawing.Point(4, 27);
			this.tpThisPlaze.Name = "tpThisPlaze";
			this.tpThisPlaze.Size = new System.Drawing.Size(355, 321);
			this.tpThisPlaze.TabIndex = 0;
			this.tpThisPlaze.Text = "This Plaze";
			// 
			// lblDisconnectedThisPlaze
			// 
			this.lblDisconnectedThisPlaze.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDisconnectedThisPlaze.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(100)), ((System.Byte)(140)));
			this.lblDisconnectedThisPlaze.Location = new System.Drawing.Point(22, 129);
			this.lblDisconnectedThisPlaze.Name = "lblDisconnectedThisPlaze";
			this.lblDisconnectedThisPlaze.Size = new System.Drawing.Size(310, 62);
			this.lblDisconnectedThisPlaze.TabIndex = 52;
			this.lblDisconnectedThisPlaze.Text = "You are currently not connected!";
			// 
			// pnlPlazeDetails
			// 
			this.pnlPlazeDetails.BackColor = System.Drawing.Color.Transparent;
			this.pnlPlazeDetails.Controls.Add(this.lblValAccess);
			this.pnlPlazeDetails.Controls.Add(this.lblValURL);
			this.pnlPlazeDetails.Controls.Add(this.lblValKindOfPlaze);
			this.pnlPlazeDetails.Controls.Add(this.lblValCountry);
			this.pnlPlazeDetails.Controls.Add(this.lblValCity);
			this.pnlPlazeDetails.Controls.Add(this.lblValStreet);
			this.pnlPlazeDetails.Controls.Add(this.lblCapCity);
			this.pnlPlazeDetails.Controls.Add(this.lblCapCountry);
			this.pnlPlazeDetails.Controls.Add(this.lblCapKindOfPlaze);
			this.pnlPlazeDetails.Controls.Add(this.lblCapURL);
			this.pnlPlazeDetails.Controls.Add(this.lblCapAccess);
			this.pnlPlazeDetails.Controls.Add(this.lblCapStreet);
			this.pnlPlazeDetails.Controls.Add(this.lblValTime);
			this.pnlPlazeDetails.Controls.Add(this.lblValLatLon);
			this.pnlPlazeDetails.Controls.Add(this.picImage);
			this.pnlPlazeDetails.Controls.Add(this.picMap);
			this.pnlPlazeDetails.Controls.Add(this.pzLine7);
			this.pnlPlazeDetails.Controls.Add(this.pzLine11);
			this.pnlPlazeDetails.Controls.Add(this.btnEMailThisPlaze);
			this.pnlPlazeDetails.Controls.Add(this.btnOpenInBrowser);
			this.pnlPlazeDetails.Controls.Add(this.btnEditPlaze);
			this.pnlPlazeDetails.Location = new System.Drawing.Point(0, 48);
			this.pnlPlazeDetails.Name = "pnlPlazeDetails";
			this.pnlPlazeDetails.Size = new System.Drawing.Size(355, 270);
			this.pnlPlazeDetails.TabIndex = 28;
			this.pnlPlazeDetails.Visible = false;
			// 
			// lblValAccess
			// 
			this.lblValAccess.Location = new System.Drawing.Point(156, 208);
			this.lblValAccess.Name = "lblValAccess";
			this.lblValAccess.Size = new System.Drawing.Size(173, 14);
			this.lblValAccess.TabIndex = 40;
			this.lblValAccess.Text = "Private";
			// 
			// lblValURL
			// 
			this.lblValURL.Location = new System.Drawing.Point(156, 191);
			this.lblValURL.Name = "lblValURL";
			this.lblValURL.Size = new System.Drawing.Size(173, 14);
			this.lblValURL.TabIndex = 38;
			this.lblValURL.TabStop = true;
			this.lblValURL.Text = "www.myplace.example";
			this.lblValURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblValURL_LinkClicked);
			// 
			// lblValKindOfPlaze
			// 
			this.lblValKindOfPlaze.Location = new System.Drawing.Point(156, 174);
			this.lblValKindOfPlaze.Name = "lblValKindOfPlaze";
			this.lblValKindOfPlaze.Size = new System.Drawing.Size(173, 14);
			this.lblValKindOfPlaze.TabIndex = 36;
			this.lblValKindOfPlaze.Text = "Office";
			// 
			// lblValCountry
			// 
			this.lblValCountry.Location = new System.Drawing.Point(156, 123);
			this.lblValCountry.Name = "lblValCountry";
			this.lblValCountry.Size = new System.Drawing.Size(173, 14);
			this.lblValCountry.TabIndex = 34;
			this.lblValCountry.Text = "Germany";
			// 
			// lblValCity
			// 
			this.lblValCity.Location = new System.Drawing.Point(156, 140);
			this.lblValCity.Name = "lblValCity";
			this.lblValCity.Size = new System.Drawing.Size(173, 14);
			this.lblValCity.TabIndex = 32;
			this.lblValCity.Text = "50931 Köln";
			// 
			// lblValStreet
			// 
			this.lblValStreet.Location = new System.Drawing.Point(156, 157);
			this.lblValStreet.Name = "lblValStreet";
			this.lblValStreet.Size = new System.Drawing.Size(173, 14);
			this.lblValStreet.TabIndex = 30;
			this.lblValStreet.Text = "My Street 14";
			// 
			// lblCapCity
			// 
			this.lblCapCity.Location = new System.Drawing.Point(26, 140);
			this.lblCapCity.Name = "lblCapCity";
			this.lblCapCity.Size = new System.Drawing.Size(110, 14);
			this.lblCapCity.TabIndex = 31;
			this.lblCapCity.Text = "ZIP/City:";
			// 
			// lblCapCountry
			// 
			this.lblCapCountry.Location = new System.Drawing.Point(26, 123);
			this.lblCapCountry.Name = "lblCapCountry";
			this.lblCapCountry.Size = new System.Drawing.Size(110, 14);
			this.lblCapCountry.TabIndex = 33;
			this.lblCapCountry.Text = "Country:";
			// 
			// lblCapKindOfPlaze
			// 
			this.lblCapKindOfPlaze.Location = new System.Drawing.Point(26, 174);
			this.lblCapKindOfPlaze.Name = "lblCapKindOfPlaze";
			this.lblCapKindOfPlaze.Size = new System.Drawing.Size(110, 14);
			this.lblCapKindOfPlaze.TabIndex = 35;
			this.lblCapKindOfPlaze.Text = "Kind of plaze:";
			// 
			// lblCapURL
			// 
			this.lblCapURL.Location = new System.Drawing.Point(26, 191);
			this.lblCapURL.Name = "lblCapURL";
			this.lblCapURL.Size = new System.Drawing.Size(110, 14);
			this.lblCapURL.TabIndex = 37;
			this.lblCapURL.Text = "URL:";
			// 
			// lblCapAccess
			// 
			this.lblCapAccess.Location = new System.Drawing.Point(26, 208);
			this.lblCapAccess.Name = "lblCapAccess";
			this.lblCapAccess.Size = new System.Drawing.Size(110, 14);
			this.lblCapAccess.TabIndex = 39;
			this.lblCapAccess.Text = "Internet access:";
			// 
			// lblCapStreet
			// 
			this.lblCapStreet.Location = new System.Drawing.Point(26, 157);
			this.lblCapStreet.Name = "lblCapStreet";
			this.lblCapStreet.Size = new System.Drawing.Size(110, 14);
			this.lblCapStreet.TabIndex = 29;
			this.lblCapStreet.Text = "Street:";
			// 
			// lblValTime
			// 
			this.lblValTime.Location = new System.Drawing.Point(194, 84);
			this.lblValTime.Name = "lblValTime";
			this.lblValTime.Size = new System.Drawing.Size(145, 16);
			this.lblValTime.TabIndex = 28;
			this.lblValTime.Text = "pzLabelValue2";
			// 
			// lblValLatLon
			// 
			this.lblValLatLon.Location = new System.Drawing.Point(30, 84);
			this.lblValLatLon.Name = "lblValLatLon";
			this.lblValLatLon.Size = new System.Drawing.Size(145, 16);
			this.lblValLatLon.TabIndex = 27;
			this.lblValLatLon.Text = "pzLabelValue1";
			// 
			// picImage
			// 
			this.picImage.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picImage.Location = new System.Drawing.Point(184, 0);
			this.picImage.Name = "picImage";
			this.picImage.Size = new System.Drawing.Size(145, 79);
			this.picImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picImage.TabIndex = 42;
			this.picImage.TabStop = false;
			this.toolTip.SetToolTip(this.picImage, "Click to open Plaze in Browser");
			this.picImage.Click += new System.EventHandler(this.picImage_Click);
			this.picImage.MouseEnter += new System.EventHandler(this.picImage_MouseEnter);
			this.picImage.MouseLeave += new System.EventHandler(this.picImage_MouseLeave);
			// 
			// picMap
			// 
			this.picMap.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picMap.Location = new System.Drawing.Point(26, 0);
			this.picMap.Name = "picMap";
			this.picMap.Size = new System.Drawing.Size(145, 79);
			this.picMap.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picMap.TabIndex = 41;
			this.picMap.TabStop = false;
			this.toolTip.SetToolTip(this.picMap, "Click to open Plaze in Browser");
			this.picMap.Click += new System.EventHandler(this.picMap_Click);
			this.picMap.MouseEnter += new System.EventHandler(this.picMap_MouseEnter);
			this.picMap.MouseLeave += new System.EventHandler(this.picMap_MouseLeave);
			// 
			// pzLine7
			// 
			this.pzLine7.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.pzLine7.LighterColorIsTop = true;
			this.pzLine7.Location = new System.Drawing.Point(20, 114);
			this.pzLine7.Name = "pzLine7";
			this.pzLine7.Size = new System.Drawing.Size(315, 1);
			this.pzLine7.TabIndex = 43;
			this.pzLine7.TabStop = false;
			this.pzLine7.Text = "pzLine7";
			// 
			// pzLine11
			// 
			this.pzLine11.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.pzLine11.LighterColorIsTop = true;
			this.pzLine11.Location = new System.Drawing.Point(20, 228);
			this.pzLine11.Name = "pzLine11";
			this.pzLine11.Size = new System.Drawing.Size(315, 1);
			this.pzLine11.TabIndex = 47;
			this.pzLine11.TabStop = false;
			this.pzLine11.Text = "pzLine11";
			// 
			// lblHeadName
			// 
			this.lblHeadName.BackColor = System.Drawing.Color.White;
			this.lblHeadName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblHeadName.Location = new System.Drawing.Point(15, 12);
			this.lblHeadName.Name = "lblHeadName";
			this.lblHeadName.Size = new System.Drawing.Size(209, 20);
			this.lblHeadName.TabIndex = 0;
			this.lblHeadName.Text = "Plaze";
			// 
			// pnlPlazeless
			// 
			this.pnlPlazeless.BackColor = System.Drawing.Color.Transparent;
			this.pnlPlazeless.Controls.Add(this.lblValPlazesless);
			this.pnlPlazeless.Controls.Add(this.lblCapPlazesless);
			this.pnlPlazeless.Location = new System.Drawing.Point(26, 48);
			this.pnlPlazeless.Name = "pnlPlazeless";
			this.pnlPlazeless.Size = new System.Drawing.Size(303, 142);
			this.pnlPlazeless.TabIndex = 50;
			this.pnlPlazeless.Visible = false;
			// 
			// lblValPlazesless
			// 
			this.lblValPlazesless.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblValPlazesless.LinkArea = new System.Windows.Forms.LinkArea(52, 10);
			this.lblValPlazesless.Location = new System.Drawing.Point(0, 32);
			this.lblValPlazesless.Name = "lblValPlazesless";
			this.lblValPlazesless.Size = new System.Drawing.Size(303, 72);
			this.lblValPlazesless.TabIndex = 50;
			this.lblValPlazesless.TabStop = true;
			this.lblValPlazesless.Text = "Probably because you are using a dialup connection. Click here to learn more abou" +
				"t how Jalnelin localisation works.";
			this.lblValPlazesless.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblValPlazesless_LinkClicked);
			// 
			// lblCapPlazesless
			// 
			this.lblCapPlazesless.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Top)));
			this.lblCapPlazesless.Location = new System.Drawing.Point(0, 0);
			this.lblCapPlazesless.Name = "lblCapPlazesless";
			this.lblCapPlazesless.Size = new System.Drawing.Size(303, 30);
			this.lblCapPlazesless.TabIndex = 49;
			this.lblCapPlazesless.Text = "At this point the Renvera cannot locate you.";
			// 
			// tpBuddies
			// 
			this.tpBuddies.BackColor = System.Drawing.Color.White;
			this.tpBuddies.Controls.Add(this.lblDisconnectedBuddies);
			this.tpBuddies.Controls.Add(this.wdgBuddies);
			this.tpBuddies.Location = new System.Drawing.Point(4, 27);
			this.tpBuddies.Name = "tpBuddies";
			this.tpBuddies.Size = new System.Drawing.Size(355, 321);
			this.tpBuddies.TabIndex = 2;
			this.tpBuddies.Text = "Your Contacts";
			// 
			// lblDisconnectedBuddies
			// 
			this.lblDisconnectedBuddies.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDisconnectedBuddies.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(100)), ((System.Byte)(140)));
			this.lblDisconnectedBuddies.Location = new System.Drawing.Point(22, 129);
			this.lblDisconnectedBuddies.Name = "lblDisconnectedBuddies";
			this.lblDisconnectedBuddies.Size = new System.Drawing.Size(310, 62);
			this.lblDisconnectedBuddies.TabIndex = 53;
			this.lblDisconnectedBuddies.Text = "You are currently not connected!";
			// 
			// wdgBuddies
			// 
			this.wdgBuddies.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Top)));
			this.wdgBuddies.AutoScroll = true;
			this.wdgBuddies.Location = new System.Drawing.Point(0, 8);
			this.wdgBuddies.Name = "wdgBuddies";
			this.wdgBuddies.Size = new System.Drawing.Size(355, 304);
			this.wdgBuddies.TabIndex = 0;
			// 
			// tpFindStuff
			// 
			this.tpFindStuff.BackColor = System.Drawing.Color.White;
			this.tpFindStuff.Controls.Add(this.lblDisconnectedSearch);
			this.tpFindStuff.Controls.Add(this.groupFindPeople);
			this.tpFindStuff.Controls.Add(this.groupFindStuff);
			this.tpFindStuff.Controls.Add(this.lblHeadFindPeople);
			this.tpFindStuff.Controls.Add(this.lblHeadFindStuff);
			this.tpFindStuff.Location = new System.Drawing.Point(4, 27);
			this.tpFindStuff.Name = "tpFindStuff";
			this.tpFindStuff.Size = new System.Drawing.Size(355, 321);
			this.tpFindStuff.TabIndex = 1;
			this.tpFindStuff.Text = "Search";
			this.tpFindStuff.Visible = false;
			// 
			// groupFindPeople
			// 
			this.groupFindPeople.Controls.Add(this.chkShowOnlyFriends);
			this.groupFindPeople.Controls.Add(this.cmbKindOfPeopleWho);
			this.groupFindPeople.Controls.Add(this.lblCapSearchWho);
			this.groupFindPeople.Controls.Add(this.cmbRadiusPeople);
			this.groupFindPeople.Controls.Add(this.lblCapRadiusPeople);
			this.groupFindPeople.Controls.Add(this.btnOpenFriendsSearch);
			this.groupFindPeople.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupFindPeople.Location = new System.Drawing.Point(183, 28);
			this.groupFindPeople.Name = "groupFindPeople";
			this.groupFindPeople.Size = new System.Drawing.Size(156, 280);
			this.groupFindPeople.TabIndex = 33;
			this.groupFindPeople.TabStop = false;
			// 
			// chkShowOnlyFriends
			// 
			this.chkShowOnlyFriends.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkShowOnlyFriends.Location = new System.Drawing.Point(8, 124);
			this.chkShowOnlyFriends.Name = "chkShowOnlyFriends";
			this.chkShowOnlyFriends.Size = new System.Drawing.Size(140, 20);
			this.chkShowOnlyFriends.TabIndex = 42;
			this.chkShowOnlyFriends.Text = "Show only friends";
			this.toolTip.SetToolTip(this.chkShowOnlyFriends, "Check to look up your friends only");
			// 
			// cmbKindOfPeopleWho
			// 
			this.cmbKindOfPeopleWho.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbKindOfPeopleWho.Location = new System.Drawing.Point(8, 84);
			this.cmbKindOfPeopleWho.Name = "cmbKindOfPeopleWho";
			this.cmbKindOfPeopleWho.Size = new System.Drawing.Size(140, 21);
			this.cmbKindOfPeopleWho.TabIndex = 41;
			// 
			// lblCapSearchWho
			// 
			this.lblCapSearchWho.Location = new System.Drawing.Point(8, 68);
			this.lblCapSearchWho.Name = "lblCapSearchWho";
			this.lblCapSearchWho.Size = new System.Drawing.Size(100, 17);
			this.lblCapSearchWho.TabIndex = 38;
			this.lblCapSearchWho.Text = "Who:";
			// 
			// cmbRadiusPeople
			// 
			this.cmbRadiusPeople.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRadiusPeople.Location = new System.Drawing.Point(8, 36);
			this.cmbRadiusPeople.Name = "cmbRadiusPeople";
			this.cmbRadiusPeople.Size = new System.Drawing.Size(96, 21);
			this.cmbRadiusPeople.TabIndex = 40;
			// 
			// lblCapRadiusPeople
			// 
			this.lblCapRadiusPeople.Location = new System.Drawing.Point(8, 20);
			this.lblCapRadiusPeople.Name = "lblCapRadiusPeople";
			this.lblCapRadiusPeople.Size = new System.Drawing.Size(80, 16);
			this.lblCapRadiusPeople.TabIndex = 36;
			this.lblCapRadiusPeople.Text = "Within:";
			// 
			// btnOpenFriendsSearch
			// 
			this.btnOpenFriendsSearch.BackColor = System.Drawing.Color.Transparent;
			this.btnOpenFriendsSearch.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnOpenFriendsSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnOpenFriendsSearch.Image")));
			this.btnOpenFriendsSearch.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("btnOpenFriendsSearch.ImageDisabled")));
			this.btnOpenFriendsSearch.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("btnOpenFriendsSearch.ImageMouseOver")));
			this.btnOpenFriendsSearch.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnOpenFriendsSearch.ImagePressed")));
			this.btnOpenFriendsSearch.Location = new System.Drawing.Point(8, 244);
			this.btnOpenFriendsSearch.Name = "btnOpenFriendsSearch";
			this.btnOpenFriendsSearch.Padding = 4;
			this.btnOpenFriendsSearch.Size = new System.Drawing.Size(79, 28);
			this.btnOpenFriendsSearch.TabIndex = 43;
			this.btnOpenFriendsSearch.Text = "Browse &People";
			this.toolTip.SetToolTip(this.btnOpenFriendsSearch, "Click to execute the people search (Alt+P)");
			this.btnOpenFriendsSearch.Click += new System.EventHandler(this.btnOpenFriendsSearch_Click);
			// 
			// groupFindStuff
			// 
			this.groupFindStuff.Controls.Add(this.optFree);
			this.groupFindStuff.Controls.Add(this.optAny);
			this.groupFindStuff.Controls.Add(this.optHotspot);
			this.groupFindStuff.Controls.Add(this.cmbKindOfJalnelin);
			this.groupFindStuff.Controls.Add(this.lblCapSearchKindOfPlaze);
			this.groupFindStuff.Controls.Add(this.cmbRadius);
			this.groupFindStuff.Controls.Add(this.lblCapRadarScope);
			this.groupFindStuff.Controls.Add(this.btnOpenSearch);
			this.groupFindStuff.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupFindStuff.Location = new System.Drawing.Point(16, 28);
			this.groupFindStuff.Name = "groupFindStuff";
			this.groupFindStuff.Size = new System.Drawing.Size(156, 280);
			this.groupFindStuff.TabIndex = 32;
			this.groupFindStuff.TabStop = false;
			// 
			// optFree
			// 
			this.optFree.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optFree.Location = new System.Drawing.Point(8, 148);
			this.optFree.Name = "optFree";
			this.optFree.Size = new System.Drawing.Size(132, 20);
			this.optFree.TabIndex = 39;
			this.optFree.Text = "Free internet";
			this.toolTip.SetToolTip(this.optFree, "Check to find public and free wireless access points");
			// 
			// optAny
			// 
			this.optAny.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optAny.Location = new System.Drawing.Point(8, 172);
			this.optAny.Name = "optAny";
			this.optAny.Size = new System.Drawing.Size(132, 20);
			this.optAny.TabIndex = 38;
			this.optAny.Text = "Any kind of network";
			this.toolTip.SetToolTip(this.optAny, "Check to find Jalnelin with any kind of network");
			// 
			// optHotspot
			// 
			this.optHotspot.Checked = true;
			this.optHotspot.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optHotspot.Location = new System.Drawing.Point(8, 124);
			this.optHotspot.Name = "optHotspot";
			this.optHotspot.Size = new System.Drawing.Size(132, 20);
			this.optHotspot.TabIndex = 37;
			this.optHotspot.TabStop = true;
			this.optHotspot.Text = "Hotspots only";
			this.toolTip.SetToolTip(this.optHotspot, "Check to find public wireless access points");
			// 
			// cmbKindOfJalnelin
			// 
			this.cmbKindOfJalnelin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbKindOfJalnelin.Location = new System.Drawing.Point(8, 84);
			this.cmbKindOfJalnelin.Name = "cmbKindOfJalnelin";
			this.cmbKindOfJalnelin.Size = new System.Drawing.Size(140, 21);
			this.cmbKindOfJalnelin.TabIndex = 35;
			// 
			// lblCapSearchKindOfPlaze
			// 
			this.lblCapSearchKindOfPlaze.Location = new System.Drawing.Point(8, 68);
			this.lblCapSearchKindOfPlaze.Name = "lblCapSearchKindOfPlaze";
			this.lblCapSearchKindOfPlaze.Size = new System.Drawing.Size(100, 17);
			this.lblCapSearchKindOfPlaze.TabIndex = 34;
			this.lblCapSearchKindOfPlaze.Text = "Kind of Plaze:";
			// 
			// cmbRadius
			// 
			this.cmbRadius.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRadius.Location = new System.Drawing.Point(8, 36);
			this.cmbRadius.Name = "cmbRadius";
			this.cmbRadius.Size = new System.Drawing.Size(96, 21);
			this.cmbRadius.TabIndex = 33;
			// 
			// lblCapRadarScope
			// 
			this.lblCapRadarScope.Location = new System.Drawing.Point(8, 20);
			this.lblCapRadarScope.Name = "lblCapRadarScope";
			this.lblCapRadarScope.Size = new System.Drawing.Size(80, 16);
			this.lblCapRadarScope.TabIndex = 32;
			this.lblCapRadarScope.Text = "Within:";
			// 
			// btnOpenSearch
			// 
			this.btnOpenSearch.BackColor = System.Drawing.Color.Transparent;
			this.btnOpenSearch.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnOpenSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnOpenSearch.Image")));
			this.btnOpenSearch.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("btnOpenSearch.ImageDisabled")));
			this.btnOpenSearch.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("btnOpenSearch.ImageMouseOver")));
			this.btnOpenSearch.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnOpenSearch.ImagePressed")));
			this.btnOpenSearch.Location = new System.Drawing.Point(8, 244);
			this.btnOpenSearch.Name = "btnOpenSearch";
			this.btnOpenSearch.Padding = 4;
			this.btnOpenSearch.Size = new System.Drawing.Size(79, 28);
			this.btnOpenSearch.TabIndex = 39;
			this.btnOpenSearch.Text = "&Browse Jalnelin";
			this.toolTip.SetToolTip(this.btnOpenSearch, "Click to execute the search  (Alt+B)");
			this.btnOpenSearch.Click += new System.EventHandler(this.btnOpenSearch_Click);
			// 
			// lblHeadFindPeople
			// 
			this.lblHeadFindPeople.Location = new System.Drawing.Point(183, 12);
			this.lblHeadFindPeople.Name = "lblHeadFindPeople";
			this.lblHeadFindPeople.Size = new System.Drawing.Size(106, 20);
			this.lblHeadFindPeople.TabIndex = 10;
			this.lblHeadFindPeople.Text = "Find people";
			// 
			// lblHeadFindStuff
			// 
			this.lblHeadFindStuff.Location = new System.Drawing.Point(16, 12);
			this.lblHeadFindStuff.Name = "lblHeadFindStuff";
			this.lblHeadFindStuff.Size = new System.Drawing.Size(106, 20);
			this.lblHeadFindStuff.TabIndex = 5;
			this.lblHeadFindStuff.Text = "Find Jalnelin";
			// 
			// timerClock
			// 
			this.timerClock.Enabled = true;
			this.timerClock.Interval = 5000;
			this.timerClock.SynchronizingObject = this;
			this.timerClock.Elapsed += new System.Timers.ElapsedEventHandler(this.timerClock_Elapsed);
			// 
			// lblDisconnectedSearch
			// 
			this.lblDisconnectedSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDisconnectedSearch.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(100)), ((System.Byte)(140)));
			this.lblDisconnectedSearch.Location = new System.Drawing.Point(22, 129);
			this.lblDisconnectedSearch.Name = "lblDisconnectedSearch";
			this.lblDisconnectedSearch.Size = new System.Drawing.Size(310, 62);
			this.lblDisconnectedSearch.TabIndex = 54;
			this.lblDisconnectedSearch.Text = "You are currently not connected!";
			// 
			// WdgMainPage
			// 
			this.Controls.Add(this.tabMain);
			this.Name = "WdgMainPage";
			this.Size = new System.Drawing.Size(363, 352);
			this.tabMain.ResumeLayout(false);
			this.tpThisPlaze.ResumeLayout(false);
			this.pnlPlazeDetails.ResumeLayout(false);
			this.pnlPlazeless.ResumeLayout(false);
			this.tpBuddies.ResumeLayout(false);
			this.tpFindStuff.ResumeLayout(false);
			this.groupFindPeople.ResumeLayout(false);
			this.groupFindStuff.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.timerClock)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void Observer_Notify (object sender, ObserverEventArgs e)
		{
			// Updated and Disconnected redraw the whole page. Connecting only changes the header
			// and visibility. Any other ID is ignored.
			switch (e.ID) {
				case EObserverEventArgID.Updated:
				case EObserverEventArgID.Disconnected:
					UpdatePlazeDependend ();
					break;

				case EObserverEventArgID.Connecting:
					UpdateConnectionState ();
					break;
			}
		}

		/// <summary>
		/// The buttons, groups and panels follow whether the place is valid. The "cannot locate
		/// you" panel appears only when the place is invalid and a connection exists.
		/// </summary>
		private void UpdatePlazeDependend ()
		{
			// Settings.Plaze is read once, so every field below comes from the same place object.
			Plaze plaze=Settings.Plaze;
			bool valid=plaze.IsValid ();
			btnEditPlaze.Enabled=valid;
			btnEMailThisPlaze.Enabled=valid;
			btnOpenInBrowser.Enabled=valid;
			btnOpenSearch.Enabled=valid;
			btnOpenFriendsSearch.Enabled=valid;
			cmbRadius.Enabled=valid;
			groupFindPeople.Enabled=valid;
			groupFindStuff.Enabled=valid;
			pnlPlazeDetails.Visible=valid;
			btnEditPlaze.Visible=valid;
			// For example, an invalid place while connected shows the "cannot locate you" panel.
			// An invalid place while disconnected shows neither this panel nor the details.
			pnlPlazeless.Visible = !valid && Settings.IsConnected ();

			// properties
			lblHeadName.Text=plaze.Name;
			// Field texts are written only for a valid place. For an invalid place the detail
			// panel is hidden and keeps the previous text.
			if (valid) {
				// The ZIP goes before the city only when it is present. For example, "10115" and
				// "Berlin" give "10115 Berlin", and an empty ZIP gives just "Berlin".
				lblValCity.Text=plaze.ZIP.Length>0
					? plaze.ZIP+" "+plaze.City
					: plaze.City;
				lblValCountry.Text=plaze.Country;
				// Cleared first, so a place without both coordinates does not keep the previous
				// place's numbers.
				lblValLatLon.Text="";
				lblValAccess.Text=plaze.InternetAccessToString ();
				lblValKindOfPlaze.Text=plaze.PlazeKind;
				// The code treats 999 as a missing coordinate, so the label stays empty unless
				// both values are known. With "#.###", 50.94123 shows as "50.941", and 0.5 shows
				// as ".5" without a leading zero.
				if (plaze.Latitude!=Plaze.UNKNOWN_COORDINATE && plaze.Longitude!=Plaze.UNKNOWN_COORDINATE) {
					lblValLatLon.Text=plaze.Latitude.ToString ("#.###")+"/"+plaze.Longitude.ToString ("#.###");
				}
				lblValStreet.Text=plaze.Street;
				// Always true inside this branch, so the link is enabled whenever the details are
				// shown.
				lblValURL.Enabled=valid;
				lblValURL.Text=plaze.URL;
				toolTip.SetToolTip (lblValURL, plaze.UrlAsLink ());

				// maps
				_downloadMap.Start (plaze.MapURL, plaze.LocationChanged);
				// Both downloads start again on every refresh of a valid place, including each
				// Updated event.
				_downloadPic.Start (plaze.ImageURL, false);
			}

			// This runs after lblHeadName gets the place name, so during Connecting the status
			// text replaces the name instead of being overwritten by it.
			UpdateConnectionState ();
			UpdateBuddies ();
		}

		private void UpdateBuddies() {
			// Contacts are reloaded on every place refresh, whether or not the place is valid.
			wdgBuddies.LoadBuddies ();
		}

		private void UpdateConnectionState() {
			// Only the header text changes here. The place name comes back on the next
			// UpdatePlazeDependend call.
			if (Settings.ConnectState == EConnectState.Connecting) {
				lblHeadName.Text="Connecting...";
			}

			// buddies connection state
			bool connected=Settings.IsConnected ();
			groupFindPeople.Visible=connected;
			groupFindStuff.Visible=connected;
			lblHeadFindPeople.Visible=connected;
			lblHeadFindStuff.Visible=connected;
			wdgBuddies.Visible=connected;

			bool disconnected=Settings.IsDisconnected ();
			lblDisconnectedThisPlaze.Visible=disconnected;
			lblDisconnectedBuddies.Visible=disconnected;
			lblDisconnectedSearch.Visible=disconnected;
			lblHeadName.Visible=!disconnected;
		}

		private void UpdateTime ()
		{
			// update timestamp
			lblValTime.Text="local time: "+DateTime.Now.ToString ("t");
		}

		private void btnEditPlaze_Click (object sender, System.EventArgs e)
		{
			Tasks.Update ();
			frmEditPlaze dlg=new frmEditPlaze ();
			// ShowDialog blocks until the dialog closes. The form is disposed right after, because
			// a modal form is not disposed when it closes.
			dlg.ShowDialog (this);
			dlg.Dispose ();
		}

		private void btnOpenInBrowser_Click (object sender, System.EventArgs e)
		{
			Tasks.OpenCurrentPlaze ();
		}

		private void btnEMailThisPlaze_Click (object sender, System.EventArgs e)
		{
			Tasks.OpenEmailThisPlaze ();
		}

		/// <summary>
		/// The timer's SynchronizingObject is this control, so Elapsed runs on the UI thread and
		/// can set the label directly.
		/// </summary>
		private void timerClock_Elapsed (object sender, System.Timers.ElapsedEventArgs e)
		{
			UpdateTime ();
		}

		private void lblValURL_LinkClicked (object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The target is built from the current place, not from the label text. An empty link
			// opens nothing.
			string url=Settings.Plaze.UrlAsLink ();
			if (url.Length>0) {
				System.Diagnostics.Process.Start (url);
			}
		}

		private void btnOpenSearch_Click (object sender, System.EventArgs e)
		{
			// The kind is passed by its combo index, so the item order in KindOfPlazeMappingFind
			// must match what JalnelinSearchConfig expects.
			JalnelinSearchConfig config=new JalnelinSearchConfig (cmbKindOfJalnelin.SelectedIndex);
			// network type
			if (optHotspot.Checked) {
				// The three radios share one group box, so exactly one is checked, and the final
				// else covers optAny.
				config.InternetAccess=PlazeInternetAccess.Public;
			}
			else if (optFree.Checked) {
				config.InternetAccess=PlazeInternetAccess.Free;
			}
			else {
				config.InternetAccess=PlazeInternetAccess.Private;
			}
			// radar scope
			string rs=cmbRadius.GetItemText (cmbRadius.SelectedItem);

			// The radius text is turned back into an ID through the same collection that filled
			// the combo.
			Tasks.OpenJalnelinFindNear (Constants.RadarScopeJalnelin.GetID (rs), config);
		}

		private void btnOpenFriendsSearch_Click (object sender, System.EventArgs e)
		{
			// Both people combos are mapped back from display text to IDs through the same
			// collections FillCombos used. The friends flag is passed as it is.
			string rs=cmbRadiusPeople.GetItemText (cmbRadiusPeople.SelectedItem);
			string kp=cmbKindOfPeopleWho.GetItemText (cmbKindOfPeopleWho.SelectedItem);

			Tasks.OpenJalnelinFindPeople (Constants.RadarScopePeoples.GetID (rs),
			                            Constants.KindOfPeoplesMapping.GetID (kp),
			                            chkShowOnlyFriends.Checked);
		}

		private void picMap_Click (object sender, System.EventArgs e)
		{
			// Settings.Plaze is read again at click time, so the check uses the place as it is
			// now, not as it was last drawn.
			Plaze plaze=Settings.Plaze;
			// A valid place whose coordinates are both 999 opens the edit dialog so the user can
			// enter a latitude and longitude. Any other place opens in the browser.
			if (plaze.IsValid () && plaze.Longitude==Plaze.UNKNOWN_COORDINATE && plaze.Latitude==Plaze.UNKNOWN_COORDINATE) {
				// help user enter lat/lon
				frmEditPlaze dlg=new frmEditPlaze ();
				dlg.ShowDialog (this);
				dlg.Dispose ();
			}
			else {
				Tasks.OpenCurrentPlaze ();
			}
		}

		private void picImage_Click (object sender, System.EventArgs e)
		{
			// Unlike the map, the image always opens the place in the browser, even when the
			// coordinates are unknown.
			Tasks.OpenCurrentPlaze ();
		}

		private void lblValPlazesless_LinkClicked (object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string helpUrl="http://beta.faqhost.example/info/faq/#12";
			// Process.Start with a URL hands it to the shell, which opens it in the default
			// browser.
			System.Diagnostics.Process.Start (helpUrl);
		}

		private void btnConnectX_Clicked (object sender, System.EventArgs e)
		{
			Tasks.Connect ();
		}
		private void picMap_MouseEnter(object sender, System.EventArgs e)
		{
		}

		private void picMap_MouseLeave(object sender, System.EventArgs e)
		{
		}

		private void picImage_MouseLeave(object sender, System.EventArgs e)
		{
		}

		private void picImage_MouseEnter(object sender, System.EventArgs e)
		{
		}
	}
}
