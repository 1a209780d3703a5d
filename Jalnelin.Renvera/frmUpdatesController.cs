/*
 * Keeps a tray icon in step with an AutoUpdater's status from a hidden form. The constructor
 * creates the window handle, builds the updater for the running assembly's version and subscribes
 * to its events. Each found, downloaded or error event leads into UpdateUpdatesTray, which moves
 * to the form's thread and sets the icon and tooltip from Status. For the found and downloaded
 * states it also queues a clickable task with TaskbarNotifyManager. Double-clicking the icon moves
 * the updater one step on, and Start must be called before anything is checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Jalnelin.Renvera
{
  public class frmUpdatesController : Form
  {

    private System.Windows.Forms.NotifyIcon trayUpdates;
    private AutoUpdater _updater = null;
    private System.Windows.Forms.ContextMenu contextMenu1;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Status icons are loaded from the resource manager on first use and cached for the form's
    /// lifetime.
    /// </summary>
    private Icon _update_found = null;
    private Icon _update_downloading = null;
    private Icon _update_downloaded = null;
    private Icon _update_error = null;
    private ResourceManager _rm = new ResourceManager("jalnelin.renvera.resources.images", Assembly.GetExecutingAssembly());
    /// <summary>
    /// Raised from Updater_UpdateBeforeInstall on whichever thread the updater uses; it is not
    /// passed to the form's thread.
    /// </summary>
    public event EventHandler StartingInstall;

    public frmUpdatesController()
    {
      InitializeComponent();
      // The window, and so the tray icon's, belongs to the thread that creates it;
      // UpdateUpdatesTray passes the updater's calls from other threads over to it.
      CreateHandle();
      // The executing assembly's version is what the updater receives as the current version.
      _updater = new AutoUpdater(Constants.AUTO_UPDATE_URL, "Renvera", Assembly.GetExecutingAssembly().GetName().Version);
      _updater.UpdateDownloaded += new EventHandler(Updater_UpdateDownloaded);
      _updater.UpdateFound += new EventHandler(Updater_UpdateFound);
      _updater.UpdateError += new EventHandler(Updater_UpdateError);
      _updater.UpdateBeforeInstall += new EventHandler(Updater_UpdateBeforeInstall);

      // Sets the tray for the updater's initial status before any event arrives.
      UpdateUpdatesTray();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        // hidden first: under Mono a tray icon disposed while shown can come back and hang the exit
        EndUpdateTray();
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.trayUpdates = new System.Windows.Forms.NotifyIcon(this.components);
      this.contextMenu1 = new System.Windows.Forms.ContextMenu();
      //
      // trayUpdates
      //
      this.trayUpdates.ContextMenu = this.contextMenu1;
      this.trayUpdates.Text = "notifyIcon1";
      this.trayUpdates.Visible = true;
      this.trayUpdates.DoubleClick += new System.EventHandler(this.trayUpdates_DoubleClick);
      this.trayUpdates.Click += new System.EventHandler(this.trayUpdates_Click);
      //
      // frmUpdatesController
      //
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(292, 266);
      this.Name = "frmUpdatesController";
      this.Text = "frmUpdatesController";

    }
    #endregion

    public void Start()
    {
      // The result comes back only through the events wired in the constructor.
      _updater.CheckForUpdate();
    }

    private void UpdateUpdatesTray()
    {
      // after the shutdown the updater's thread may still report, to a form that is gone
      if (trayUpdates == null || IsDisposed)
      {
        return;
      }
      if (InvokeRequired)
      {
        // BeginInvoke works here because the constructor already created the handle.
        BeginInvoke(new MethodInvoker(UpdateUpdatesTray));
        return;
      }
      // The icon is set before the switch, so a status with no icon clears it, even in the default
      // case.
      trayUpdates.Icon = GetUpdateStatusIcon();
      string text = "";
      string notifytaskText = "";
      INotifyTask notifytask = null;
      switch (_updater.Status)
      {
        case AutoUpdaterStatus.UpdateFound:
          text = "An update for Renvera was found. Double click to download";
          notifytaskText = "An update for Renvera was found. Click to download.";
          notifytask = new NotifyTaskDownloadUpdate(_updater);
          break;
        case AutoUpdaterStatus.Downloading:
          text = "Downloading update";
          break;
        case AutoUpdaterStatus.Downloaded:
          text = "An update for Renvera was downloaded. Double click to install";
          notifytaskText = "An update for Renvera was downloaded. Click to install.";
          notifytask = new NotifyTaskInstallUpdate(_updater);
          break;
        case AutoUpdaterStatus.Error:
          text = "An error occured. Double click to close.";
          break;
        default:
          text = "";
          // The default case returns before Text and Visible are set, so the tray keeps its
          // previous text and visibility.
          return;
      }
      trayUpdates.Text = text;
      // An empty text hides the icon; every status handled above sets non-empty text.
      trayUpdates.Visible = (text.Length > 0);
      if (notifytask != null)
      {
        // A new task is added every time this runs in the found or downloaded state.
        TaskbarNotifyManager.Instance.AddTask("Renvera Update", notifytaskText, notifytask);
      }
    }

    private void EndUpdateTray()
    {
      if (trayUpdates != null)
      {
        trayUpdates.Visible = false;
      }
    }

    /// <summary>
    /// Returns null for any status other than the four handled.
    /// </summary>
    private Icon GetUpdateStatusIcon()
    {
      Icon retVal = null;
      switch (_updater.Status)
      {
        case AutoUpdaterStatus.UpdateFound:
          if (_update_found == null)
          {
            _update_found = (Icon)_rm.GetObject("taskbar_updatefound");
          }
          retVal = _update_found;
          break;
        case AutoUpdaterStatus.Downloading:
          if (_update_downloading == null)
          {
            _update_downloading = (Icon)_rm.GetObject("taskbar_updatedownloading");
          }
          retVal = _update_downloading;
          break;
        case AutoUpdaterStatus.Downloaded:
          if (_update_downloaded == null)
          {
            _update_downloaded = (Icon)_rm.GetObject("taskbar_updatedownloaded");
          }
          retVal = _update_downloaded;
          break;
        case AutoUpdaterStatus.Error:
          if (_update_error == null)
          {
            _update_error = (Icon)_rm.GetObject("taskbar_updateerror");
          }
          retVal = _update_error;
          break;
      }
      return retVal;
    }

    #region Tray Event Handler
    private void trayUpdates_DoubleClick(object sender, EventArgs e)
    {
      // Double-clicking while downloading does nothing; after an error it only hides the icon.
      switch (_updater.Status)
      {
        case AutoUpdaterStatus.UpdateFound:
          _updater.DownloadUpdate();
          break;
        case AutoUpdaterStatus.Downloaded:
          _updater.InstallUpdate();
          break;
        case AutoUpdaterStatus.Error:
          EndUpdateTray();
          break;
        case AutoUpdaterStatus.Downloading:
          break;
      }
    }

    private void trayUpdates_Click(object sender, EventArgs e)
    {
    }
    #endregion

    #region Updater Event  Handler
    private void Updater_UpdateFound(object sender, EventArgs e)
    {
      UpdateUpdatesTray();
    }

    private void Updater_UpdateDownloaded(object sender, EventArgs e)
    {
      UpdateUpdatesTray();
    }

    private void Updater_UpdateError(object sender, EventArgs e)
    {
      UpdateUpdatesTray();
    }

    /// <summary>
    /// This is the only updater event that doesn't refresh the tray; it just forwards the event to
    /// this form's subscribers.
    /// </summary>
    private void Updater_UpdateBeforeInstall(object sender, EventArgs e)
    {
      if (StartingInstall != null)
      {
        StartingInstall(this, e);
      }
    }
    #endregion

  }
}
