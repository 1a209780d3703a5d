/*
 * Edits the application's startup, connection, proxy and Skype options in a modal dialog. The
 * constructor copies stored values into the controls through the Update methods. The Save button
 * runs the Save methods in a fixed order. Those write to Settings, to raw SettingsManager keys and
 * to SkypeSettings, then reconfigure the global proxy and start or stop Skype integration through
 * frmController.Instance. Two CheckedChanged handlers keep the mood text box and the four proxy
 * fields enabled only while their controlling option is checked. The window position is read on
 * load and written on every close under the OptionsLeft and OptionsTop keys.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Jalnelin.Settings;
using Jalnelin.Renvera;
using Jalnelin.Renvera.Skype;
using Jalnelin.Widgets;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// Options dialog. Settings are loaded into the controls in the constructor and written back
	/// only when Save succeeds.
	/// </summary>
	public class frmOptions : System.Windows.Forms.Form
	{
		/// <summary>
		/// CancelButton points here, so Esc runs the same handler as clicking, and nothing but the
		/// position gets stored.
		/// </summary>
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// DialogResult stays None so a click does not close the dialog by itself. btnOK_Click
		/// closes it only after every save step returns. It is also the AcceptButton, so Enter
		/// saves.
		/// </summary>
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpStartUp;
		private System.Windows.Forms.TabPage tpSkype;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// The three application-start options share panel2, so checking one unchecks the others.
		/// </summary>
		private System.Windows.Forms.RadioButton optAppSite;
		private System.Windows.Forms.RadioButton optAppNothing;
		private System.Windows.Forms.RadioButton optAppConnect;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// The Windows-start options share panel1 and form their own exclusive group, apart from
		/// panel2.
		/// </summary>
		private System.Windows.Forms.RadioButton optStartTray;
		private System.Windows.Forms.RadioButton optStartNone;
		private System.Windows.Forms.RadioButton optStartAll;
		private System.Windows.Forms.Label lblCapAppStart;
		private System.Windows.Forms.Label lblCapStart;
		private System.Windows.Forms.CheckBox chkUpdateLocation;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.CheckBox chkUpdateMoodText;
		/// <summary>
		/// The text is saved verbatim as SkypeSettings.MoodTextTemplate, even while the box is
		/// disabled.
		/// </summary>
		private System.Windows.Forms.TextBox txtMoodText;
		private System.Windows.Forms.Label lblValPlaceHolders;
		private System.Windows.Forms.CheckBox chkSendMessageOut;
		private System.Windows.Forms.Label lblCapMessage;
		private System.Windows.Forms.Label lblCapAlterProfile;
		private System.Windows.Forms.Label lblCapPlaceholders;
		private System.Windows.Forms.CheckBox chkSendMessageIn;
		private System.Windows.Forms.TabPage tpConnection;
		private System.Windows.Forms.Panel panel3;
		/// <summary>
		/// optForceConnect and optWaitForConnection share panel3. Only optForceConnect is tested
		/// when saving.
		/// </summary>
		private System.Windows.Forms.RadioButton optForceConnect;
		private System.Windows.Forms.RadioButton optWaitForConnection;
		private System.Windows.Forms.Label lblCapConnectBehaviour;
		private System.Windows.Forms.Panel panel4;
		/// <summary>
		/// The CheckedChanged handler enables or disables address, port, user and password
		/// together.
		/// </summary>
		private System.Windows.Forms.RadioButton optManualProxy;
		private System.Windows.Forms.RadioButton optSystemProxy;
		private System.Windows.Forms.Label lblCapProxy;
		private System.Windows.Forms.TextBox txtProxyPort;
		private System.Windows.Forms.Label lblValProxyPort;
		private System.Windows.Forms.Label lblValProxyPassword;
		private System.Windows.Forms.Label lblValProxyUser;
		private System.Windows.Forms.TextBox txtProxyAddress;
		private System.Windows.Forms.Label lblValProxyAddress;
		/// <summary>
		/// Masked with '*'. The text is encrypted only when it is written to settings.
		/// </summary>
		private System.Windows.Forms.TextBox txtProxyPwd;
		private System.Windows.Forms.TextBox txtProxyUser;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// InitializeComponent must run first, because every later step sets properties on controls
		/// it creates.
		/// </summary>
		public frmOptions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Style Form
			WidgetStyler.StyleForm(this);

			// data to UI
			UpdateApplicationsOptions(Settings.ApplicationStartBehavior);
			UpdateWindowsOptions(Settings.WindowsStartBehavior);
			UpdateConnectOptions(Settings.ConnectBehavior);
			// Proxy values come from raw SettingsManager keys rather than Settings properties, so
			// key names must match SaveProxyOptions.
			UpdateProxy();
			UpdateSkypeOptions();			

			// generate tool tip
			string tipText = "%i: 'I' - The current Skype user\n%p: The current plaze's name\n%c: The current plaze's city, country and state, divided by comma\n%u: The current plaze's URL\n%g: The current plaze's latitude and longitude, divided by '/'\n%t: The current local time.";
			// The same placeholder list feeds the tooltip and the label. It has to match the
			// placeholders the mood text template accepts.
			toolTip.SetToolTip(txtMoodText,"Supported placeholders:\n" + tipText);
			// The label gets the bare list. Only the tooltip carries the heading line.
			lblValPlaceHolders.Text = tipText;
		}

		/// <summary>
		/// Falls back to the current Left/Top when no position has been stored.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			// first, as the base centres the dialog on its parent
			base.OnLoad(e);
			// restore position
			Common.RestoreForm(this, SettingsManager.GetInt("OptionsLeft", Left), SettingsManager.GetInt("OptionsTop", Top));
		}

		/// <summary>
		/// Runs on every close, including Cancel and a successful Save, so the position is kept
		/// regardless of whether options were saved.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// store form position
			SettingsManager.SetValue("OptionsTop", Top);
			// Read back by OnLoad, with the current Left and Top as fallbacks when these keys are
			// absent.
			SettingsManager.SetValue("OptionsLeft", Left);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the ToolTip, so disposing it releases the tooltip too.
			if( disposing )
			{
				// components is created in InitializeComponent. The check covers disposal when
				// that did not run.
				if(components != null)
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
			this.components = new System.ComponentModel.Container();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpStartUp = new System.Windows.Forms.TabPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.optAppSite = new System.Windows.Forms.RadioButton();
			this.optAppNothing = new System.Windows.Forms.RadioButton();
			this.optAppConnect = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.optStartTray = new System.Windows.Forms.RadioButton();
			this.optStartNone = new System.Windows.Forms.RadioButton();
			this.optStartAll = new System.Windows.Forms.RadioButton();
			this.lblCapAppStart = new System.Windows.Forms.Label();
			this.lblCapStart = new System.Windows.Forms.Label();
			this.tpConnection = new System.Windows.Forms.TabPage();
			this.panel4 = new System.Windows.Forms.Panel();
			this.lblValProxyPassword = new System.Windows.Forms.Label();
			this.lblValProxyUser = new System.Windows.Forms.Label();
			this.txtProxyPwd = new System.Windows.Forms.TextBox();
			this.txtProxyUser = new System.Windows.Forms.TextBox();
			this.lblValProxyPort = new System.Windows.Forms.Label();
			this.lblValProxyAddress = new System.Windows.Forms.Label();
			this.txtProxyPort = new System.Windows.Forms.TextBox();
			this.txtProxyAddress = new System.Windows.Forms.TextBox();
			this.optManualProxy = new System.Windows.Forms.RadioButton();
			this.optSystemProxy = new System.Windows.Forms.RadioButton();
			this.lblCapProxy = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.optForceConnect = new System.Windows.Forms.RadioButton();
			this.optWaitForConnection = new System.Windows.Forms.RadioButton();
			this.lblCapConnectBehaviour = new System.Windows.Forms.Label();
			this.tpSkype = new System.Windows.Forms.TabPage();
			this.lblCapPlaceholders = new System.Windows.Forms.Label();
			this.chkSendMessageIn = new System.Windows.Forms.CheckBox();
			this.lblValPlaceHolders = new System.Windows.Forms.Label();
			this.chkSendMessageOut = new System.Windows.Forms.CheckBox();
			this.lblCapMessage = new System.Windows.Forms.Label();
			this.lblCapAlterProfile = new System.Windows.Forms.Label();
			this.txtMoodText = new System.Windows.Forms.TextBox();
			this.chkUpdateMoodText = new System.Windows.Forms.CheckBox();
			this.chkUpdateLocation = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.tabControl1.SuspendLayout();
			this.tpStartUp.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tpConnection.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel3.SuspendLayout();
			this.tpSkype.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCancel.Location = new System.Drawing.Point(104, 320);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(84, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOK.Location = new System.Drawing.Point(8, 320);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(84, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "&Save";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tpStartUp,
																					  this.tpConnection,
																					  this.tpSkype});
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(328, 304);
			this.tabControl1.TabIndex = 6;
			// 
			// tpStartUp
			// 
			this.tpStartUp.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.panel2,
																					this.panel1,
																					this.lblCapAppStart,
																					this.lblCapStart});
			this.tpStartUp.Location = new System.Drawing.Point(4, 22);
			this.tpStartUp.Name = "tpStartUp";
			this.tpStartUp.Size = new System.Drawing.Size(320, 278);
			this.tpStartUp.TabIndex = 0;
			this.tpStartUp.Text = "Startup Behavior";
			// 
			// panel2
			// 
			this.panel2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.optAppSite,
																				 this.optAppNothing,
																				 this.optAppConnect});
			this.panel2.Location = new System.Drawing.Point(16, 144);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(296, 72);
			this.panel2.TabIndex = 7;
			// 
			// optAppSite
			// 
			this.optAppSite.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.optAppSite.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optAppSite.Location = new System.Drawing.Point(0, 24);
			this.optAppSite.Name = "optAppSite";
			this.optAppSite.Size = new System.Drawing.Size(286, 16);
			this.optAppSite.TabIndex = 1;
			this.optAppSite.Text = "Connect to jalnelin.com and open Jalnelin website";
			// 
			// optAppNothing
			// 
			this.optAppNothing.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.optAppNothing.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optAppNothing.Location = new System.Drawing.Point(0, 48);
			this.optAppNothing.Name = "optAppNothing";
			this.optAppNothing.Size = new System.Drawing.Size(286, 16);
			this.optAppNothing.TabIndex = 2;
			this.optAppNothing.Text = "Do nothing";
			// 
			// optAppConnect
			// 
			this.optAppConnect.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.optAppConnect.Checked = true;
			this.optAppConnect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optAppConnect.Location = new System.Drawing.Point(0, 0);
			this.optAppConnect.Name = "optAppConnect";
			this.optAppConnect.Size = new System.Drawing.Size(286, 16);
			this.optAppConnect.TabIndex = 0;
			this.optAppConnect.TabStop = true;
			this.optAppConnect.Text = "Connect to jalnelin.com";
			// 
			// panel1
			// 
			this.panel1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.optStartTray,
																				 this.optStartNone,
																				 this.optStartAll});
			this.panel1.Location = new System.Drawing.Point(16, 32);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(296, 72);
			this.panel1.TabIndex = 6;
			// 
			// optStartTray
			// 
			this.optStartTray.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.optStartTray.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optStartTray.Location = new System.Drawing.Point(0, 24);
			this.optStartTray.Name = "optStartTray";
			this.optStartTray.Size = new System.Drawing.Size(286, 16);
			this.optStartTray.TabIndex = 1;
			this.optStartTray.Text = "Start tray only";
			// 
			// optStartNone
			// 
			this.optStartNone.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.optStartNone.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optStartNone.Location = new System.Drawing.Point(0, 48);
			this.optStartNone.Name = "optStartNone";
			this.optStartNone.Size = new System.Drawing.Size(286, 16);
			this.optStartNone.TabIndex = 2;
			this.optStartNone.Text = "Do nothing";
			// 
			// optStartAll
			// 
			this.optStartAll.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.optStartAll.Checked = true;
			this.optStartAll.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optStartAll.Location = new System.Drawing.Point(0, 0);
			this.optStartAll.Name = "optStartAll";
			this.optStartAll.Size = new System.Drawing.Size(286, 16);
			this.optStartAll.TabIndex = 0;
			this.optStartAll.TabStop = true;
			this.optStartAll.Text = "Start Renvera and tray";
			// 
			// lblCapAppStart
			// 
			this.lblCapAppStart.Location = new System.Drawing.Point(8, 120);
			this.lblCapAppStart.Name = "lblCapAppStart";
			this.lblCapAppStart.Size = new System.Drawing.Size(288, 16);
			this.lblCapAppStart.TabIndex = 5;
			this.lblCapAppStart.Text = "On application startup";
			// 
			// lblCapStart
			// 
			this.lblCapStart.Location = new System.Drawing.Point(8, 8);
			this.lblCapStart.Name = "lblCapStart";
			this.lblCapStart.Size = new System.Drawing.Size(288, 16);
			this.lblCapStart.TabIndex = 4;
			this.lblCapStart.Text = "When Windows starts";
			// 
			// tpConnection
			// 
			this.tpConnection.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.panel4,
																					   this.lblCapProxy,
																					   this.panel3,
																					   this.lblCapConnectBehaviour});
			this.tpConnection.Location = new System.Drawing.Point(4, 22);
			this.tpConnection.Name = "tpConnection";
			this.tpConnection.Size = new System.Drawing.Size(320, 278);
			this.tpConnection.TabIndex = 2;
			this.tpConnection.Text = "Connection";
			// 
			// panel4
			// 
			this.panel4.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panel4.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lblValProxyPassword,
																				 this.lblValProxyUser,
																				 this.txtProxyPwd,
																				 this.txtProxyUser,
																				 this.lblValProxyPort,
																				 this.lblValProxyAddress,
																				 this.txtProxyPort,
																				 this.txtProxyAddress,
																				 this.optManualProxy,
																				 this.optSystemProxy});
			this.panel4.Location = new System.Drawing.Point(16, 120);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(296, 144);
			this.panel4.TabIndex = 13;
			// 
			// lblValProxyPassword
			// 
			this.lblValProxyPassword.Location = new System.Drawing.Point(168, 96);
			this.lblValProxyPassword.Name = "lblValProxyPassword";
			this.lblValProxyPassword.Size = new System.Drawing.Size(120, 16);
			this.lblValProxyPassword.TabIndex = 9;
			this.lblValProxyPassword.Text = "Password";
			// 
			// lblValProxyUser
			// 
			this.lblValProxyUser.Location = new System.Drawing.Point(24, 96);
			this.lblValProxyUser.Name = "lblValProxyUser";
			this.lblValProxyUser.Size = new System.Drawing.Size(128, 16);
			this.lblValProxyUser.TabIndex = 8;
			this.lblValProxyUser.Text = "Username";
			// 
			// txtProxyPwd
			// 
			this.txtProxyPwd.Location = new System.Drawing.Point(168, 112);
			this.txtProxyPwd.Name = "txtProxyPwd";
			this.txtProxyPwd.PasswordChar = '*';
			this.txtProxyPwd.Size = new System.Drawing.Size(120, 20);
			this.txtProxyPwd.TabIndex = 7;
			this.txtProxyPwd.Text = "";
			this.toolTip.SetToolTip(this.txtProxyPwd, "Enter password if proxy requires authentification.");
			// 
			// txtProxyUser
			// 
			this.txtProxyUser.Location = new System.Drawing.Point(24, 112);
			this.txtProxyUser.Name = "txtProxyUser";
			this.txtProxyUser.Size = new System.Drawing.Size(128, 20);
			this.txtProxyUser.TabIndex = 6;
			this.txtProxyUser.Text = "";
			this.toolTip.SetToolTip(this.txtProxyUser, "Enter username if proxy requires authentification.");
			// 
			// lblValProxyPort
			// 
			this.lblValProxyPort.Location = new System.Drawing.Point(240, 48);
			this.lblValProxyPort.Name = "lblValProxyPort";
			this.lblValProxyPort.Size = new System.Drawing.Size(48, 16);
			this.lblValProxyPort.TabIndex = 5;
			this.lblValProxyPort.Text = "Port";
			// 
			// lblValProxyAddress
			// 
			this.lblValProxyAddress.Location = new System.Drawing.Point(24, 48);
			this.lblValProxyAddress.Name = "lblValProxyAddress";
			this.lblValProxyAddress.Size = new System.Drawing.Size(208, 16);
			this.lblValProxyAddress.TabIndex = 4;
			this.lblValProxyAddress.Text = "Address";
			// 
			// txtProxyPort
			// 
			this.txtProxyPort.Location = new System.Drawing.Point(240, 64);
			this.txtProxyPort.Name = "txtProxyPort";
			this.txtProxyPort.Size = new System.Drawing.Size(48, 20);
			this.txtProxyPort.TabIndex = 3;
			this.txtProxyPort.Text = "";
			this.toolTip.SetToolTip(this.txtProxyPort, "Port for proxy. Required.");
			// 
			// txtProxyAddress
			// 
			this.txtProxyAddress.Location = new System.Drawing.Point(24, 64);
			this.txtProxyAddress.Name = "txtProxyAddress";
			this.txtProxyAddress.Size = new System.Drawing.Size(208, 20);
			this.txtProxyAddress.TabIndex = 2;
			this.txtProxyAddress.Text = "";
			this.toolTip.SetToolTip(this.txtProxyAddress, "Name of server, no protocol. For example: \"proxy.example.org\"");
			// 
			// optManualProxy
			// 
			this.optManualProxy.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.optManualProxy.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optManualProxy.Location = new System.Drawing.Point(0, 24);
			this.optManualProxy.Name = "optManualProxy";
			this.optManualProxy.Size = new System.Drawing.Size(286, 16);
			this.optManualProxy.TabIndex = 1;
			this.optManualProxy.Text = "Define proxy manually";
			this.optManualProxy.CheckedChanged += new System.EventHandler(this.optManualProxy_CheckedChanged);
			// 
			// optSystemProxy
			// 
			this.optSystemProxy.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.optSystemProxy.Checked = true;
			this.optSystemProxy.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optSystemProxy.Location = new System.Drawing.Point(0, 0);
			this.optSystemProxy.Name = "optSystemProxy";
			this.optSystemProxy.Size = new System.Drawing.Size(286, 16);
			this.optSystemProxy.TabIndex = 0;
			this.optSystemProxy.TabStop = true;
			this.optSystemProxy.Text = "Use system settings";
			this.toolTip.SetToolTip(this.optSystemProxy, "Use the system\'s default proxy ");
			// 
			// lblCapProxy
			// 
			this.lblCapProxy.Location = new System.Drawing.Point(8, 96);
			this.lblCapProxy.Name = "lblCapProxy";
			this.lblCapProxy.Size = new System.Drawing.Size(288, 16);
			this.lblCapProxy.TabIndex = 12;
			this.lblCapProxy.Text = "Proxy settings";
			// 
			// panel3
			// 
			this.panel3.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.optForceConnect,
																				 this.optWaitForConnection});
			this.panel3.Location = new System.Drawing.Point(16, 32);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(296, 48);
			this.panel3.TabIndex = 11;
			// 
			// optForceConnect
			// 
			this.optForceConnect.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.optForceConnect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optForceConnect.Location = new System.Drawing.Point(0, 24);
			this.optForceConnect.Name = "optForceConnect";
			this.optForceConnect.Size = new System.Drawing.Size(286, 16);
			this.optForceConnect.TabIndex = 1;
			this.optForceConnect.Text = "Force a connection to the internet";
			this.toolTip.SetToolTip(this.optForceConnect, "The Renvera will always try to connect. Use if you have trouble with initial conne" +
				"ction.");
			// 
			// optWaitForConnection
			// 
			this.optWaitForConnection.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.optWaitForConnection.Checked = true;
			this.optWaitForConnection.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.optWaitForConnection.Location = new System.Drawing.Point(0, 0);
			this.optWaitForConnection.Name = "optWaitForConnection";
			this.optWaitForConnection.Size = new System.Drawing.Size(286, 16);
			this.optWaitForConnection.TabIndex = 0;
			this.optWaitForConnection.TabStop = true;
			this.optWaitForConnection.Text = "Wait for an internet connection to be established";
			this.toolTip.SetToolTip(this.optWaitForConnection, "The Renvera will wait until an internet is available, e.g. wait until the firewall" +
				" is up and running. Recommended.");
			// 
			// lblCapConnectBehaviour
			// 
			this.lblCapConnectBehaviour.Location = new System.Drawing.Point(8, 8);
			this.lblCapConnectBehaviour.Name = "lblCapConnectBehaviour";
			this.lblCapConnectBehaviour.Size = new System.Drawing.Size(288, 16);
			this.lblCapConnectBehaviour.TabIndex = 10;
			this.lblCapConnectBehaviour.Text = "When connecting on startup";
			// 
			// tpSkype
			// 
			this.tpSkype.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.lblCapPlaceholders,
																				  this.chkSendMessageIn,
																				  this.lblValPlaceHolders,
																				  this.chkSendMessageOut,
																				  this.lblCapMessage,
																				  this.lblCapAlterProfile,
																				  this.txtMoodText,
																				  this.chkUpdateMoodText,
																				  this.chkUpdateLocation});
			this.tpSkype.Location = new System.Drawing.Point(4, 22);
			this.tpSkype.Name = "tpSkype";
			this.tpSkype.Size = new System.Drawing.Size(320, 278);
			this.tpSkype.TabIndex = 1;
			this.tpSkype.Text = "Skype";
			// 
			// lblCapPlaceholders
			// 
			this.lblCapPlaceholders.Location = new System.Drawing.Point(26, 104);
			this.lblCapPlaceholders.Name = "lblCapPlaceholders";
			this.lblCapPlaceholders.Size = new System.Drawing.Size(278, 24);
			this.lblCapPlaceholders.TabIndex = 15;
			this.lblCapPlaceholders.Text = "Allowed placeholders:";
			// 
			// chkSendMessageIn
			// 
			this.chkSendMessageIn.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.chkSendMessageIn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkSendMessageIn.Location = new System.Drawing.Point(10, 248);
			this.chkSendMessageIn.Name = "chkSendMessageIn";
			this.chkSendMessageIn.Size = new System.Drawing.Size(304, 16);
			this.chkSendMessageIn.TabIndex = 14;
			this.chkSendMessageIn.Text = "Incoming call";
			this.toolTip.SetToolTip(this.chkSendMessageIn, "Send everyone who calls you a message telling him where you are.");
			// 
			// lblValPlaceHolders
			// 
			this.lblValPlaceHolders.Location = new System.Drawing.Point(26, 128);
			this.lblValPlaceHolders.Name = "lblValPlaceHolders";
			this.lblValPlaceHolders.Size = new System.Drawing.Size(278, 64);
			this.lblValPlaceHolders.TabIndex = 13;
			this.lblValPlaceHolders.Text = "lblValPlaceHolders";
			// 
			// chkSendMessageOut
			// 
			this.chkSendMessageOut.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.chkSendMessageOut.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkSendMessageOut.Location = new System.Drawing.Point(10, 224);
			this.chkSendMessageOut.Name = "chkSendMessageOut";
			this.chkSendMessageOut.Size = new System.Drawing.Size(304, 16);
			this.chkSendMessageOut.TabIndex = 12;
			this.chkSendMessageOut.Text = "Outgoing call";
			this.toolTip.SetToolTip(this.chkSendMessageOut, "Send everyone you call a message telling her where you are.");
			// 
			// lblCapMessage
			// 
			this.lblCapMessage.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lblCapMessage.Location = new System.Drawing.Point(8, 200);
			this.lblCapMessage.Name = "lblCapMessage";
			this.lblCapMessage.Size = new System.Drawing.Size(304, 24);
			this.lblCapMessage.TabIndex = 11;
			this.lblCapMessage.Text = "Send a chat message with location on:";
			// 
			// lblCapAlterProfile
			// 
			this.lblCapAlterProfile.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lblCapAlterProfile.Location = new System.Drawing.Point(8, 8);
			this.lblCapAlterProfile.Name = "lblCapAlterProfile";
			this.lblCapAlterProfile.Size = new System.Drawing.Size(304, 24);
			this.lblCapAlterProfile.TabIndex = 10;
			this.lblCapAlterProfile.Text = "Alter profile\'s location or your mood text";
			// 
			// txtMoodText
			// 
			this.txtMoodText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.txtMoodText.Enabled = false;
			this.txtMoodText.Location = new System.Drawing.Point(26, 75);
			this.txtMoodText.Name = "txtMoodText";
			this.txtMoodText.Size = new System.Drawing.Size(278, 20);
			this.txtMoodText.TabIndex = 7;
			this.txtMoodText.Text = "";
			// 
			// chkUpdateMoodText
			// 
			this.chkUpdateMoodText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.chkUpdateMoodText.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkUpdateMoodText.Location = new System.Drawing.Point(10, 56);
			this.chkUpdateMoodText.Name = "chkUpdateMoodText";
			this.chkUpdateMoodText.Size = new System.Drawing.Size(304, 16);
			this.chkUpdateMoodText.TabIndex = 6;
			this.chkUpdateMoodText.Text = "Change mood text to:";
			this.toolTip.SetToolTip(this.chkUpdateMoodText, "Change your mood text to show Plaze information. You can use placeholders here");
			this.chkUpdateMoodText.CheckedChanged += new System.EventHandler(this.chkUpdateMoodText_CheckedChanged);
			// 
			// chkUpdateLocation
			// 
			this.chkUpdateLocation.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.chkUpdateLocation.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkUpdateLocation.Location = new System.Drawing.Point(10, 32);
			this.chkUpdateLocation.Name = "chkUpdateLocation";
			this.chkUpdateLocation.Size = new System.Drawing.Size(304, 16);
			this.chkUpdateLocation.TabIndex = 0;
			this.chkUpdateLocation.Text = "Change location in your profile";
			this.toolTip.SetToolTip(this.chkUpdateLocation, "The Renvera will change City, State and Country in your Skype profile");
			// 
			// frmOptions
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(346, 352);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabControl1,
																		  this.btnCancel,
																		  this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOptions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Jalnelin Options";
			this.tabControl1.ResumeLayout(false);
			this.tpStartUp.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.tpConnection.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.tpSkype.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		

		#region UI Updating

		/// <summary>
		/// Initialize Startup behaviour UI
		/// </summary>
		/// <param name="behaviour"></param>
		private void UpdateWindowsOptions(EWindowsStartBehavior behaviour)
		{
			// Any value other than Nothing or Tray selects optStartAll.
			switch(behaviour) 
			{
				// Each stored value maps to exactly one radio button in panel1. SaveWindowsOptions
				// reverses this mapping.
				case EWindowsStartBehavior.WinStart_Nothing:
					optStartNone.Checked = true;					
					break;

				case EWindowsStartBehavior.WinStart_Tray:
					optStartTray.Checked = true;					
					break;

				default:
					optStartAll.Checked = true;					
					break;
			}
		}

		/// <summary>
		/// Initialize application options UI
		/// </summary>
		/// <param name="behaviour"></param>
		private void UpdateApplicationsOptions(EApplicationStartBehavior behaviour)
		{
			// AppStart_Connect has no case of its own and reaches optAppConnect through default,
			// as any unlisted value does.
			switch(behaviour) 
			{
				case EApplicationStartBehavior.AppStart_ConnectAndOpenSite:
					optAppSite.Checked = true;
					break;
				
				case EApplicationStartBehavior.AppStart_Nothing:
					optAppNothing.Checked = true;
					break;

				default:
					optAppConnect.Checked = true;
					break;
			}		
		}
		
		/// <summary>
		/// Initialize connection options UI
		/// </summary>
		/// <param name="behaviour"></param>
		private void UpdateConnectOptions(EConnectBehavior behaviour)
		{
			// Every value except ForceConnection shows the wait option.
			switch(behaviour) 
			{
				// Only ForceConnection gets its own button. SaveConnectOptions maps an unchecked
				// optForceConnect back to WaitForConnection.
				case EConnectBehavior.ForceConnection:
					optForceConnect.Checked = true;
					break;

				default:
					optWaitForConnection.Checked = true;
					break;
			}		
		}

		/// <summary>
		/// Initialize proxy UI
		/// </summary>
		private void UpdateProxy()
		{
			// Setting Checked to false raises no CheckedChanged, because the designer already
			// leaves it false. The handler is therefore called directly below, so the proxy fields
			// always match the stored mode.
			optManualProxy.Checked = SettingsManager.GetInt("ManualProxy", 0) != 0;
			// The key "ProxyAdress" must stay identical to the one written in SaveProxyOptions.
			// Changing only one side would lose stored addresses.
			txtProxyAddress.Text = SettingsManager.GetString("ProxyAdress", "");
			// The port is kept as text exactly as typed. No conversion to a number happens in this
			// dialog.
			txtProxyPort.Text    = SettingsManager.GetString("ProxyPort", "");
			// User and password are stored through Crypt. Decrypt here must stay paired with
			// Encrypt in SaveProxyOptions, or saved values will not read back.
			txtProxyUser.Text    = Crypt.Decrypt(SettingsManager.GetString("ProxyUser", ""));
			txtProxyPwd.Text     = Crypt.Decrypt(SettingsManager.GetString("ProxyPwd", ""));

			// set enabled state
			optManualProxy_CheckedChanged(this, new EventArgs());
		}

		/// <summary>
		/// Initialize Skype options UI
		/// </summary>
		private void UpdateSkypeOptions()
		{
			// Each check box mirrors one SkypeSettings property, and SaveSkypeOptions writes the
			// same properties back.
			chkUpdateLocation.Checked = SkypeSettings.UpdateLocation;
			// txtMoodText starts disabled. Checking this box raises CheckedChanged, which enables
			// it, so a false value needs no extra call.
			chkUpdateMoodText.Checked = SkypeSettings.UpdateMoodText;

			chkSendMessageOut.Checked = SkypeSettings.SendMessageOut;
			chkSendMessageIn.Checked  = SkypeSettings.SendMessageIn;

			// The template is loaded whatever the check box state, so a disabled box still shows
			// and keeps the stored text.
			txtMoodText.Text = SkypeSettings.MoodTextTemplate;
		}
		#endregion

		#region Application, Windows, and Connection Options

		/// <summary>
		/// Save application options
		/// </summary>
		private void SaveApplicationOptions()
		{
			// Used when neither other option is checked. An unrecognised stored value, shown as
			// optAppConnect, is saved back as AppStart_Connect.
			EApplicationStartBehavior behaviour = EApplicationStartBehavior.AppStart_Connect;

			// A panel's radio buttons allow at most one checked, so the order of these tests does
			// not change the result.
			if(optAppSite.Checked)
			{
				behaviour = EApplicationStartBehavior.AppStart_ConnectAndOpenSite;
			}
			else if(optAppNothing.Checked)
			{
				behaviour = EApplicationStartBehavior.AppStart_Nothing;
			}
			
			Settings.ApplicationStartBehavior = behaviour;
		}

		/// <summary>
		/// Save windows startup options
		/// </summary>
		private void SaveWindowsOptions()
		{
			// Fallback matches the default branch of UpdateWindowsOptions, so an unknown stored
			// value round-trips as WinStart_AppAndTray.
			EWindowsStartBehavior behaviour = EWindowsStartBehavior.WinStart_AppAndTray;

			// Example: with optStartTray checked, the first test fails and the second sets
			// WinStart_Tray.
			if(optStartNone.Checked)
			{
				behaviour = EWindowsStartBehavior.WinStart_Nothing;
			}
			else if(optStartTray.Checked)
			{
				behaviour = EWindowsStartBehavior.WinStart_Tray;			
			}
			
			Settings.WindowsStartBehavior = behaviour;
		}

		/// <summary>
		/// Save connection options
		/// </summary>
		private void SaveConnectOptions()
		{
			// Anything other than the force option is saved as WaitForConnection, mirroring
			// UpdateConnectOptions.
			EConnectBehavior behaviour = EConnectBehavior.WaitForConnection;

			// A single test is enough because the panel holds only two options.
			if(optForceConnect.Checked)
			{
				behaviour = EConnectBehavior.ForceConnection;
			}
			
			Settings.ConnectBehavior = behaviour;
		}

		/// <summary>
		/// Save current proxy settings to application settings, then update the global
		/// proxy used.
		/// </summary>
		private void SaveProxyOptions()
		{
			// Stored as 1 or 0. UpdateProxy treats any nonzero value as manual.
			SettingsManager.SetValue("ManualProxy", optManualProxy.Checked?1:0);
			// Address, port and credentials are written even in system mode, so typed values
			// survive a switch back to manual.
			SettingsManager.SetValue("ProxyAdress", txtProxyAddress.Text);
			SettingsManager.SetValue("ProxyPort", txtProxyPort.Text);
			// Empty user and password text also pass through Encrypt, and UpdateProxy decrypts
			// whatever is stored.
			SettingsManager.SetValue("ProxyUser", Crypt.Encrypt(txtProxyUser.Text));
			SettingsManager.SetValue("ProxyPwd", Crypt.Encrypt(txtProxyPwd.Text));

			// update used proxy
			Tasks.ConfigureGlobalProxy();
		}

		/// <summary>
		/// Save Skype options, then start or stop the Skype integration
		/// </summary>
		private void SaveSkypeOptions()
		{
			// Each property is assigned before the integration check below reads SkypeSettings.
			SkypeSettings.MoodTextTemplate = txtMoodText.Text;

			SkypeSettings.SendMessageOut = chkSendMessageOut.Checked;
			SkypeSettings.SendMessageIn = chkSendMessageIn.Checked;

			SkypeSettings.UpdateLocation = chkUpdateLocation.Checked;
			SkypeSettings.UpdateMoodText = chkUpdateMoodText.Checked;

			// This runs on every save, so integration is started or stopped even when nothing on
			// this tab changed.
			if(SkypeSettings.SkypeIntegrationEnabled) 
			{
				// SkypeIntegrationEnabled is read after the four flags above are assigned.
				frmController.Instance.StartSkypeIntegration();
			}
			else
			{
				frmController.Instance.StopSkypeIntegration();
			}
		}
		#endregion
		
		#region Event Handling
		/// <summary>
		/// Also reached by Esc, because btnCancel is the form's CancelButton.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Nothing is saved on this path. Only the window position is stored, by OnClosing.
			DialogResult = DialogResult.Cancel;
			// Close raises OnClosing, which stores the window position.
			Close();
		}

		/// <summary>
		/// Runs for a click and for Enter through AcceptButton.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Each save step persists on its own. If a later one throws, the earlier ones stay
			// written, and the dialog remains open showing the message.
			try
			{
				// Each step writes through on its own call, with no batching or rollback between
				// steps.
				SaveApplicationOptions();
				SaveWindowsOptions();
				SaveConnectOptions();
				SaveProxyOptions();
				SaveSkypeOptions();

				// Set before Close, so the caller of ShowDialog receives OK.
				DialogResult = DialogResult.OK;
				Close();
			}
			catch(Exception ex)
			{
				// DialogResult stays None here, so the form stays open with the user's entries
				// unchanged for another try.
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Methods for specific value changed
		/// <summary>
		/// Also raised when UpdateSkypeOptions sets Checked to true, which is how a stored true
		/// enables the text box.
		/// </summary>
		private void chkUpdateMoodText_CheckedChanged(object sender, System.EventArgs e)
		{
			txtMoodText.Enabled = chkUpdateMoodText.Checked;
		}
		/// <summary>
		/// When the user picks optSystemProxy, optManualProxy unchecks and raises this event too,
		/// so the fields disable without a handler on optSystemProxy.
		/// </summary>
		private void optManualProxy_CheckedChanged(object sender, System.EventArgs e)
		{
			bool manual = optManualProxy.Checked;
			
			txtProxyAddress.Enabled = manual;
			txtProxyPort.Enabled = manual;
			txtProxyPwd.Enabled = manual;
			txtProxyUser.Enabled = manual;
		}
		#endregion

	}
}
