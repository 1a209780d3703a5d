/*
 * Runs the main window of the desktop client. The constructor subscribes to the shared Observer
 * and then syncs controls from Settings, and Observer_Notify repeats that sync on every connection
 * event. ShowWidget picks the page. RearrangeWidgets then stacks all three pages just under
 * pnlHeader, and ResizeWindow fits the window height to whichever page is visible.
 * UpdateMainCaption also ends in RearrangeWidgets, so state changes reflow the window as well.
 * User commands go to the static Tasks class, and other code reports failures through the public
 * ShowException.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Net;

using Jalnelin.Common;
using Jalnelin.Settings;
using CookComputing.XmlRpc;

namespace Jalnelin.Renvera
{
    /// <summary>
    /// Main window. Shows one of three page widgets below a painted header, and keeps its menus,
    /// buttons and title in step with the connection state and the current Plaze through Observer
    /// notifications.
    /// </summary>
    public class frmMain : Form
    {
        private MenuItem mnuFile;
        private MenuItem mnuFileExit;
        private MainMenu menu;
        private MenuItem mnuTools;
        private MenuItem mnuToolsOptions;
        private MenuItem mnuToolsAccount;
        private MenuItem mnuHelp;
        private MenuItem mnuHelpFAQ;
        private MenuItem mnuHelpFeedback;
        private MenuItem mnuFindNear;
        private MenuItem mnuFindMap;
        private MenuItem mnuStatus;
        private MenuItem mnuStatusConnect;
        private MenuItem mnuStatusDisconnect;
        private MenuItem mnuStatusEditPlaze;
        private MenuItem mnuFileOpenJalnelin;
        private MenuItem mnuFileOpenMessages;
        private MenuItem menuItem4;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private Widgets.PZButton btnConnect;
        private Widgets.PZButton btnDisconnect;
        private System.ComponentModel.IContainer components = null;
        private WdgMainPage wdgMainPage;
        private WdgNewPlaze wdgNewPlaze;
        private WdgEditAccount wdgEditAccount;
        private Panel pnlHeader;

        /// <summary>
        /// This is a second resource set in the executing assembly, separate from the form's own
        /// resources that InitializeComponent reads through typeof(frmMain). It is used here only
        /// for the header bitmap.
        /// </summary>
        ResourceManager _rm =
                        new ResourceManager("jalnelin.renvera.resources.images",
                        Assembly.GetExecutingAssembly());

        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem mnuHelpInfo;
        /// <summary>
        /// pnlHeader_MouseMove writes this and pnlHeader_Click reads it, so a click acts on the
        /// position from the last mouse move over the header.
        /// </summary>
        private bool _mouseOnLogo = false;
        private Widgets.PZButton btnOpenJalnelin;
        private Widgets.PZButton btnMessage;
        /// <summary>
        /// The form owns this bitmap because it is loaded outside the designer. It is released in
        /// Dispose, not through components.
        /// </summary>
        private Bitmap _headerBmp = null;

        public frmMain()
        {
            // The header bitmap comes from a separate resource set. pnlHeader_Paint tolerates a
            // null result and draws nothing.
            _headerBmp = (Bitmap)_rm.GetObject("header");

            InitializeComponent();
            // The subscription is made before the initial state sync, so no notification between
            // the two is missed.
            Observer.Instance.Notify += new ObserverEventHandler(Observer_Notify);
            // Both calls read Settings directly, so the controls match the current state before
            // the window is first shown.
            ChangeConnectionState();
            UpdatePlazeDependend();

            WidgetStyler.StyleForm(this);

            // The form starts on the main page. This case also refreshes the message and open
            // buttons and sizes the window.
            ShowWidget(MainFormWidgets.Main);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Restores the position saved in OnClosing. The current Left and Top serve as defaults
            // on first run.
            Common.RestoreForm(this, SettingsManager.GetInt("RenveraLeft", Left), SettingsManager.GetInt("RenveraTop", Top));
            // Restoring before base.OnLoad means Load event handlers already see the restored
            // position.
            base.OnLoad(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // These keys must match the ones read in OnLoad.
            SettingsManager.SetValue("RenveraTop", Top);
            SettingsManager.SetValue("RenveraLeft", Left);
        }

        #region " Windows Form Designer generated code "

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Observer is a shared instance and would otherwise keep this form alive and call
                // into disposed controls.
                Observer.Instance.Notify -= new ObserverEventHandler(Observer_Notify);

                if (components != null)
                {
                    components.Dispose();
                }

                // _headerBmp is not added to components, so it needs its own disposal.
                if(_headerBmp != null)
                {
                    _headerBmp.Dispose();
                    _headerBmp = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// btnConnect and btnDisconnect share one location, as do btnMessage and btnOpenJalnelin.
        /// The visibility logic below depends on that. The page locations set here are overwritten
        /// by RearrangeWidgets.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
            this.menu = new System.Windows.Forms.MainMenu();
            this.mnuFile = new System.Windows.Forms.MenuItem();
            this.mnuFileOpenJalnelin = new System.Windows.Forms.MenuItem();
            this.mnuFileOpenMessages = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.mnuFileExit = new System.Windows.Forms.MenuItem();
            this.mnuStatus = new System.Windows.Forms.MenuItem();
            this.mnuStatusConnect = new System.Windows.Forms.MenuItem();
            this.mnuStatusDisconnect = new System.Windows.Forms.MenuItem();
            this.mnuTools = new System.Windows.Forms.MenuItem();
            this.mnuToolsOptions = new System.Windows.Forms.MenuItem();
            this.mnuToolsAccount = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuStatusEditPlaze = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuFindNear = new System.Windows.Forms.MenuItem();
            this.mnuFindMap = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuHelpFAQ = new System.Windows.Forms.MenuItem();
            this.mnuHelpFeedback = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mnuHelpInfo = new System.Windows.Forms.MenuItem();
            this.btnConnect = new Jalnelin.Widgets.PZButton();
            this.btnDisconnect = new Jalnelin.Widgets.PZButton();
            this.wdgMainPage = new WdgMainPage();
            this.wdgNewPlaze = new WdgNewPlaze();
            this.wdgEditAccount = new WdgEditAccount();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.btnMessage = new Jalnelin.Widgets.PZButton();
            this.btnOpenJalnelin = new Jalnelin.Widgets.PZButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // menu
            // 
            this.menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                 this.mnuFile,
                                                                                 this.mnuStatus,
                                                                                 this.mnuTools,
                                                                                 this.mnuHelp});
            // 
            // mnuFile
            // 
            this.mnuFile.Index = 0;
            this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                    this.mnuFileOpenJalnelin,
                                                                                    this.mnuFileOpenMessages,
                                                                                    this.menuItem4,
                                                                                    this.mnuFileExit});
            this.mnuFile.Text = "&File";
            // 
            // mnuFileOpenJalnelin
            // 
            this.mnuFileOpenJalnelin.Index = 0;
            this.mnuFileOpenJalnelin.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftP;
            this.mnuFileOpenJalnelin.Text = "&Open Jalnelin.example...";
            this.mnuFileOpenJalnelin.Click += new System.EventHandler(this.mnuFileOpenJalnelin_Click);
            // 
            // mnuFileOpenMessages
            // 
            this.mnuFileOpenMessages.Index = 1;
            this.mnuFileOpenMessages.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftM;
            this.mnuFileOpenMessages.Text = "Open &Messages...";
            this.mnuFileOpenMessages.Click += new System.EventHandler(this.mnuFileOpenMessages_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 2;
            this.menuItem4.Text = "-";
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Index = 3;
            this.mnuFileExit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
            this.mnuFileExit.Text = "&Close";
            this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
            // 
            // mnuStatus
            // 
            this.mnuStatus.Index = 1;
            this.mnuStatus.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.mnuStatusConnect,
                                                                                      this.mnuStatusDisconnect});
            this.mnuStatus.Text = "&Status";
            // 
            // mnuStatusConnect
            // 
            this.mnuStatusConnect.Index = 0;
            this.mnuStatusConnect.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftC;
            this.mnuStatusConnect.Text = "&Connect";
            this.mnuStatusConnect.Click += new System.EventHandler(this.mnuStatusConnect_Click);
            // 
            // mnuStatusDisconnect
            // 
            this.mnuStatusDisconnect.Index = 1;
            this.mnuStatusDisconnect.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftD;
            this.mnuStatusDisconnect.Text = "&Disconnect";
            this.mnuStatusDisconnect.Click += new System.EventHandler(this.mnuStatusDisconnect_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.Index = 2;
            this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                     this.mnuToolsOptions,
                                                                                     this.mnuToolsAccount,
                                                                                     this.menuItem1,
                                                                                     this.mnuStatusEditPlaze,
                                                                                     this.menuItem2,
                                                                                     this.mnuFindNear,
                                                                                     this.mnuFindMap});
            this.mnuTools.Text = "&Tools";
            // 
            // mnuToolsOptions
            // 
            this.mnuToolsOptions.Index = 0;
            this.mnuToolsOptions.Text = "&Options...";
            this.mnuToolsOptions.Click += new System.EventHandler(this.menuToolsOptions_Click);
            // 
            // mnuToolsAccount
            // 
            this.mnuToolsAccount.Index = 1;
            this.mnuToolsAccount.Text = "&Account...";
            this.mnuToolsAccount.Click += new System.EventHandler(this.menuToolsAccount_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 2;
            this.menuItem1.Text = "-";
            // 
            // mnuStatusEditPlaze
            // 
            this.mnuStatusEditPlaze.Index = 3;
            this.mnuStatusEditPlaze.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftE;
            this.mnuStatusEditPlaze.Text = "&Edit this Plaze";
            this.mnuStatusEditPlaze.Click += new System.EventHandler(this.mnuStatusEditPlaze_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 4;
            this.menuItem2.Text = "-";
            // 
            // mnuFindNear
            // 
            this.mnuFindNear.Index = 5;
            this.mnuFindNear.Text = "Find Stuff &near me...";
            this.mnuFindNear.Click += new System.EventHandler(this.mnuFindNear_Click);
            // 
            // mnuFindMap
            // 
            this.mnuFindMap.Index = 6;
            this.mnuFindMap.Text = "Open Ma&p...";
            this.mnuFindMap.Click += new System.EventHandler(this.mnuFindMap_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.Index = 3;
            this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                    this.mnuHelpFAQ,
                                                                                    this.mnuHelpFeedback,
                                                                                    this.menuItem3,
                                                                                    this.mnuHelpInfo});
            this.mnuHelp.Text = "&Help";
            // 
            // mnuHelpFAQ
            // 
            this.mnuHelpFAQ.Index = 0;
            this.mnuHelpFAQ.Text = "&FAQ...";
            this.mnuHelpFAQ.Click += new System.EventHandler(this.mnuHelpFAQ_Click);
            // 
            // mnuHelpFeedback
            // 
            this.mnuHelpFeedback.Index = 1;
            this.mnuHelpFeedback.Text = "Give Feed&back...";
            this.mnuHelpFeedback.Click += new System.EventHandler(this.mnuHelpFeedback_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.Text = "-";
            // 
            // mnuHelpInfo
            // 
            this.mnuHelpInfo.Index = 3;
            this.mnuHelpInfo.Text = "&Info";
            this.mnuHelpInfo.Click += new System.EventHandler(this.mnuHelpInfo_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.BackColor = System.Drawing.Color.Transparent;
            this.btnConnect.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnConnect.Image = ((System.Drawing.Image)(resources.GetObject("btnConnect.Image")));
            this.btnConnect.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("btnConnect.ImageDisabled")));
            this.btnConnect.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("btnConnect.ImageMouseOver")));
            this.btnConnect.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnConnect.ImagePressed")));
            this.btnConnect.Location = new System.Drawing.Point(256, 4);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Padding = 6;
            this.btnConnect.Size = new System.Drawing.Size(102, 28);
            this.btnConnect.TabIndex = 8;
            this.btnConnect.Text = "&Connect";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnDisconnect
            // 
            this.btnDisconnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDisconnect.BackColor = System.Drawing.Color.Transparent;
            this.btnDisconnect.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDisconnect.Image = ((System.Drawing.Image)(resources.GetObject("btnDisconnect.Image")));
            this.btnDisconnect.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("btnDisconnect.ImageDisabled")));
            this.btnDisconnect.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("btnDisconnect.ImageMouseOver")));
            this.btnDisconnect.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnDisconnect.ImagePressed")));
            this.btnDisconnect.Location = new System.Drawing.Point(256, 4);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Padding = 6;
            this.btnDisconnect.Size = new System.Drawing.Size(102, 28);
            this.btnDisconnect.TabIndex = 9;
            this.btnDisconnect.Text = "&Disconnect";
            this.btnDisconnect.Click += new System.EventHandler(this.btnDisconnect_Click);
            // 
            // wdgMainPage
            // 
            this.wdgMainPage.Location = new System.Drawing.Point(0, 96);
            this.wdgMainPage.Name = "wdgMainPage";
            this.wdgMainPage.Size = new System.Drawing.Size(363, 352);
            this.wdgMainPage.TabIndex = 10;
            // 
            // wdgNewPlaze
            // 
            this.wdgNewPlaze.BackColor = System.Drawing.Color.White;
            this.wdgNewPlaze.Location = new System.Drawing.Point(68, 148);
            this.wdgNewPlaze.Name = "wdgNewPlaze";
            this.wdgNewPlaze.Size = new System.Drawing.Size(363, 400);
            this.wdgNewPlaze.TabIndex = 11;
            this.wdgNewPlaze.VisibleChanged += new System.EventHandler(this.wdgNewPlaze_VisibleChanged);
            // 
            // wdgEditAccount
            // 
            this.wdgEditAccount.Location = new System.Drawing.Point(156, 192);
            this.wdgEditAccount.Name = "wdgEditAccount";
            this.wdgEditAccount.Size = new System.Drawing.Size(363, 356);
            this.wdgEditAccount.TabIndex = 12;
            this.wdgEditAccount.VisibleChanged += new System.EventHandler(this.wdgEditAccount_VisibleChanged);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.btnMessage);
            this.pnlHeader.Controls.Add(this.btnOpenJalnelin);
            this.pnlHeader.Controls.Add(this.btnDisconnect);
            this.pnlHeader.Controls.Add(this.btnConnect);
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(369, 57);
            this.pnlHeader.TabIndex = 15;
            this.pnlHeader.Click += new System.EventHandler(this.pnlHeader_Click);
            this.pnlHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlHeader_Paint);
            this.pnlHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlHeader_MouseMove);
            // 
            // btnMessage
            // 
            this.btnMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMessage.BackColor = System.Drawing.Color.Transparent;
            this.btnMessage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMessage.Image = ((System.Drawing.Image)(resources.GetObject("btnMessage.Image")));
            this.btnMessage.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("btnMessage.ImageDisabled")));
            this.btnMessage.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("btnMessage.ImageMouseOver")));
            this.btnMessage.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnMessage.ImagePressed")));
            this.btnMessage.Location = new System.Drawing.Point(256, 28);
            this.btnMessage.Name = "btnMessage";
            this.btnMessage.Padding = 6;
            this.btnMessage.Size = new System.Drawing.Size(102, 28);
            this.btnMessage.TabIndex = 11;
            this.btnMessage.Text = "&Messages";
            this.btnMessage.Click += new System.EventHandler(this.btnMessage_Click);
            // 
            // btnOpenJalnelin
            // 
            this.btnOpenJalnelin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenJalnelin.BackColor = System.Drawing.Color.Transparent;
            this.btnOpenJalnelin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOpenJalnelin.Image = ((System.Drawing.Image)(resources.GetObject("btnOpenJalnelin.Image")));
            this.btnOpenJalnelin.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("btnOpenJalnelin.ImageDisabled")));
            this.btnOpenJalnelin.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("btnOpenJalnelin.ImageMouseOver")));
            this.btnOpenJalnelin.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnOpenJalnelin.ImagePressed")));
            this.btnOpenJalnelin.Location = new System.Drawing.Point(256, 28);
            this.btnOpenJalnelin.Name = "btnOpenJalnelin";
            this.btnOpenJalnelin.Padding = 6;
            this.btnOpenJalnelin.Size = new System.Drawing.Size(102, 28);
            this.btnOpenJalnelin.TabIndex = 10;
            this.btnOpenJalnelin.Text = "&Open Jalnelin";
            this.btnOpenJalnelin.Click += new System.EventHandler(this.btnOpenJalnelin_Click);
            // 
            // frmMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(363, 479);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.wdgEditAccount);
            this.Controls.Add(this.wdgNewPlaze);
            this.Controls.Add(this.wdgMainPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Menu = this.menu;
            this.Name = "frmMain";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Renvera";
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        // Knows how to distinguish different exceptions
        public void ShowException(Exception ex)
        {
            // Are there XmlRpcFaultExceptions ?
            if (ex is XmlRpcFaultException)
            {
                // The fault test comes first, and every branch returns, so each exception produces
                // exactly one dialog.
                XmlRpcFaultException fex = ex as XmlRpcFaultException;
                // Only these two fault codes offer a reconnect through Tasks.Connect. Every other
                // fault gets a plain error box showing its code and text.
                if (fex.FaultCode == 806 ||
                    fex.FaultCode == 805)
                {
                    // The server's fault text heads the prompt, and a Yes/No question follows
                    // after a blank line.
                    string message = fex.FaultString + "\n\nWould you like to login again?";
                    DialogResult dr = MessageBox.Show(this, message, "Reconnect?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (dr == DialogResult.Yes)
                    {
                        Tasks.Connect();
                    }
                }
                else
                {
                    // For example, code 500 with text "bad call" gives "Fault Response: 500 bad
                    // call".
                    ShowErrorBox("Fault Response: " + fex.FaultCode.ToString() + " " + fex.FaultString);
                }
                return;
            }

            // Are there WebExceptions ?
            if (ex is WebException)
            {
                WebException wex = ex as WebException;
                // Network-level failures show only the exception message and offer no reconnect.
                ShowErrorBox("WebException: " + wex.Message);
                return;
            }

            // Are there XmlRpcServerExceptions ?
            if (ex is XmlRpcServerException)
            {
                XmlRpcServerException ssex = ex as XmlRpcServerException;
                ShowErrorBox("XmlRpcServerException: " + ssex.Message);
                return;
            }

            // Any other exception type shows only its message.
            ShowErrorBox("Exception: " + ex.Message);
        }

        private void ShowErrorBox(string message)
        {
            // Passing this as owner makes the box modal to the main window.
            MessageBox.Show(this, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// This is a public entry point that lets other code switch to the new-Plaze page.
        /// </summary>
        public void EditNewPlaze()
        {
            ShowWidget(MainFormWidgets.NewPlaze);
        }

        /// <summary>
        /// This is a public entry point for the account page. That page is also cleared before it
        /// is shown.
        /// </summary>
        public void EditAccount()
        {
            ShowWidget(MainFormWidgets.Account);
        }

        /// <summary>
        /// Shows exactly one page and hides the other two, then repositions all pages and resizes
        /// the window to fit the visible one.
        /// </summary>
        private void ShowWidget(MainFormWidgets widget)
        {
            // Any value other than NewPlaze or Account, including Main, falls to the default
            // branch.
            switch (widget)
            {
                case MainFormWidgets.NewPlaze:
                {
                    // The page is cleared before it is shown, so input from an earlier visit is
                    // not carried over.
                    wdgNewPlaze.Clear();
                    // If the account page was visible, hiding it raises its VisibleChanged
                    // handler, which runs ShowWidget(Main) in a nested call. The two lines after
                    // this one undo that, so setting the target page visible must stay last.
                    wdgEditAccount.Visible = false;
                    wdgMainPage.Visible = false;
                    wdgNewPlaze.Visible = true;
                    break;
                }

                case MainFormWidgets.Account:
                    wdgEditAccount.Clear();
                    // Hiding a visible new-Plaze page here triggers the same nested
                    // ShowWidget(Main). The order of the following lines restores the account
                    // page.
                    wdgNewPlaze.Visible = false;
                    wdgMainPage.Visible = false;
                    wdgEditAccount.Visible = true;
                    break;

                default:
                    // Hiding either editor here raises its handler, which only repeats this same
                    // Main branch.
                    wdgNewPlaze.Visible = false;
                    wdgEditAccount.Visible = false;
                    wdgMainPage.Visible = true;
                    // The caption is refreshed on returning to the main page because the message
                    // count may have changed meanwhile.
                    UpdateMainCaption();
                    break;
            }

            RearrangeWidgets();
        }

        private void RearrangeWidgets()
        {
            // Position the widgets
            Point p = new Point();
            // Pages sit flush with the left edge of the client area.
            p.X = 0;
            // Every page is placed one pixel below the header.
            p.Y = pnlHeader.Bottom;
            p.Y += 1;

            // All three pages get the same position, hidden ones included, so whichever page is
            // shown next is already in place.
            wdgMainPage.Location = p;
            wdgEditAccount.Location = p;
            wdgNewPlaze.Location = p;

            ResizeWindow();
        }

        private void ResizeWindow()
        {
            // If no page reports itself visible, ctrl stays null and the height is left unchanged.
            Control ctrl = null;

            // fetch visible control
            if (wdgMainPage.Visible)
            {
                // The checks run in a fixed order, and the main page wins if more than one page is
                // visible.
                ctrl = wdgMainPage;
            }
            else if (wdgEditAccount.Visible)
            {
                ctrl = wdgEditAccount;
            }
            else if (wdgNewPlaze.Visible)
            {
                ctrl = wdgNewPlaze;
            }

            if (ctrl != null)
            {
                // size the window
                int diff = Height - ClientRectangle.Height;
                // diff is the non-client height: title bar, menu bar and borders. The window grows
                // or shrinks so the visible page ends at the client bottom. For example, with the
                // header bottom at 57, pages start at Y 58, and the 352-high main page ends at
                // 410, so Height becomes 410 + diff.
                Height = ctrl.Bottom + diff;
            }
        }

        private void Observer_Notify(object sender, ObserverEventArgs e)
        {
            // Event IDs not listed here are ignored.
            switch (e.ID)
            {
                case EObserverEventArgID.Connected:
                case EObserverEventArgID.Disconnected:
                case EObserverEventArgID.Updated:
                    ChangeConnectionState();
                    UpdatePlazeDependend();
                    // Each of these three events ends a connect or disconnect, so the wait cursor
                    // is cleared here.
                    Cursor = Cursors.Arrow;
                    break;

                case EObserverEventArgID.Connecting:
                    // A wait cursor is shown while connecting. The completion events above
                    // reset it to the arrow.
                    Cursor = Cursors.WaitCursor;
                    // UpdatePlazeDependend is not called while connecting, so Plaze-dependent menu
                    // items keep their previous state until a completion event arrives.
                    ChangeConnectionState();
                    break;
            }
        }

        /// <summary>
        /// Menu items and buttons that need a connection are enabled only in the matching state.
        /// </summary>
        private void ChangeConnectionState()
        {
            // Both flags are read once at the start, so all the controls set below agree with each
            // other.
            bool disconnected = Settings.IsDisconnected();
            bool connected = Settings.IsConnected();

            // Menu items
            mnuStatusConnect.Enabled = disconnected;
            mnuStatusDisconnect.Enabled = connected;
            // Opening messages from the menu needs a connection. btnMessage is not gated here,
            // because its visibility depends only on the message count.
            mnuFileOpenMessages.Enabled = connected;

            // the toolbar buttons
            btnConnect.Enabled = disconnected;
            btnDisconnect.Enabled = connected;
            btnConnect.Visible = disconnected;
            // btnConnect and btnDisconnect share one location. Exactly one of them is visible.
            // While the state is neither connected nor disconnected, btnDisconnect stays visible
            // but disabled.
            btnDisconnect.Visible = !disconnected;
        }

        private void UpdatePlazeDependend()
        {
            // The Plaze is dereferenced without a null check, so Settings.Plaze must always return
            // an object.
            Plaze plaze = Settings.Plaze;
            // Editing, map and nearby search all need a valid current Plaze.
            bool valid = plaze.IsValid();

            mnuStatusEditPlaze.Enabled = valid;
            mnuFindMap.Enabled = valid;
            mnuFindNear.Enabled = valid;

            // The window title always carries the current Plaze name.
            Text = "Renvera - " + plaze.Name;

            // This also reflows and resizes the window through UpdateMainCaption.
            UpdateMainCaption();
        }

        private void UpdateMainCaption()
        {
            Plaze p = Settings.Plaze;
            // btnMessage and btnOpenJalnelin share one location, so exactly one is shown. The
            // messages button appears only when at least one message is pending.
            btnMessage.Visible = (p.Messages > 0);
            // For example, Messages = 3 shows the messages button, while 0 or a negative count
            // shows the open button.
            btnOpenJalnelin.Visible = !btnMessage.Visible;
            // The header height does not change here, but the call also resizes the window for the
            // current page.
            RearrangeWidgets();
        }

        private void mnuFileExit_Click(object sender, EventArgs e)
        {
            // Close raises OnClosing, which saves the window position.
            Close();
        }

        private void menuToolsOptions_Click(object sender, EventArgs e)
        {
            Tasks.ShowOptionsForm();
        }

        private void menuToolsAccount_Click(object sender, EventArgs e)
        {
            Tasks.ShowAccountForm();
        }

        private void mnuHelpFAQ_Click(object sender, EventArgs e)
        {
            // Tasks.OpenJalnelinSite takes a relative path on the site. The help items use fixed
            // paths.
            Tasks.OpenJalnelinSite("info/whatis/");
        }

        private void mnuHelpFeedback_Click(object sender, EventArgs e)
        {
            Tasks.OpenJalnelinSite("feedback/");
        }

        private void mnuFileOpenJalnelin_Click(object sender, EventArgs e)
        {
            Tasks.OpenJalnelin();
        }

        private void mnuFileOpenMessages_Click(object sender, EventArgs e)
        {
            Tasks.OpenJalnelinMessages();
        }

        /// <summary>
        /// The menu item and btnConnect both route to the same Tasks.Connect.
        /// </summary>
        private void mnuStatusConnect_Click(object sender, EventArgs e)
        {
            Tasks.Connect();
        }

        private void mnuStatusDisconnect_Click(object sender, EventArgs e)
        {
            Tasks.Disconnect();
        }

        private void mnuStatusEditPlaze_Click(object sender, EventArgs e)
        {
            // The dialog is modal to this form. ShowDialog does not dispose the form when it
            // closes, so it is disposed explicitly afterwards.
            frmEditPlaze frmEP = new frmEditPlaze();
            frmEP.ShowDialog(this);
            frmEP.Dispose();
        }

        private void mnuFindMap_Click(object sender, EventArgs e)
        {
            // The map item is enabled only while the current Plaze is valid, as set in
            // UpdatePlazeDependend.
            Tasks.OpenJalnelinMap();
        }

        private void mnuFindNear_Click(object sender, EventArgs e)
        {
            // The argument 1 is passed through unchanged to the nearby search.
            Tasks.OpenJalnelinFindNear(1);
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            Tasks.Connect();
        }

        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            // The menu item and btnDisconnect both route to the same Tasks.Disconnect.
            Tasks.Disconnect();
        }

        /// <summary>
        /// Hiding the editor from inside it returns the form to the main page. ShowWidget(Main)
        /// sets Visible to false again, but assigning the same value raises no VisibleChanged
        /// event, so this does not recurse.
        /// </summary>
        private void wdgNewPlaze_VisibleChanged(object sender, EventArgs e)
        {
            if (wdgNewPlaze.Visible == false)
            {
                ShowWidget(MainFormWidgets.Main);
            }
        }

        private void wdgEditAccount_VisibleChanged(object sender, EventArgs e)
        {
            // This works the same way as the new-Plaze handler: hiding the account page from
            // inside it returns to the main page.
            if (wdgEditAccount.Visible == false)
            {
                ShowWidget(MainFormWidgets.Main);
            }
        }

        private void pnlHeader_Click(object sender, EventArgs e)
        {
            // A click to the right of the logo area does nothing.
            if (_mouseOnLogo)
            {
                Tasks.OpenJalnelinSite("home");
            }
        }

        private void pnlHeader_MouseMove(object sender, MouseEventArgs e)
        {
            // The logo is taken to be the left 44% of the header. At the designed width of 369
            // that means X up to 162.36. Clicks further right do nothing.
            _mouseOnLogo = e.X <= (pnlHeader.Width * 0.44);
            // The hand cursor appears only over the logo area.
            pnlHeader.Cursor = _mouseOnLogo ? Cursors.Hand : Cursors.Default;
            // An empty string removes the tooltip once the mouse leaves the logo area.
            toolTip.SetToolTip(pnlHeader, _mouseOnLogo ? "Click to open jalnelin.example" : "");
        }

        private void mnuHelpInfo_Click(object sender, System.EventArgs e)
        {
            // This follows the same pattern as the Plaze editor: a modal dialog, disposed
            // explicitly after it closes.
            frmAbout frm = new frmAbout();
            frm.ShowDialog(this);
            frm.Dispose();
        }

        private void pnlHeader_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // If the header resource is missing, the panel keeps its default background.
            if(_headerBmp == null)
                return;
            
            // The whole bitmap is stretched over the panel's client rectangle, whatever its pixel
            // size.
            e.Graphics.DrawImage(
                _headerBmp,
                pnlHeader.ClientRectangle,
                0,0,
                _headerBmp.Width, 
                _headerBmp.Height, 
                GraphicsUnit.Pixel);
        }

        private void btnMessage_Click(object sender, System.EventArgs e)
        {
            // This does the same as the Open Messages menu item, but it is reachable only while
            // messages are pending.
            Tasks.OpenJalnelinMessages();
        }

        private void btnOpenJalnelin_Click(object sender, System.EventArgs e)
        {
            // This opens the same "home" page as a click on the header logo.
            Tasks.OpenJalnelinSite("home");
        }

    }
}
