using System;
using System.Drawing;
using System.Windows.Forms;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// The notice window: a small borderless window at the bottom right of the working area. A click
	/// runs the notice's task and closes it.
	/// </summary>
	public class TaskbarNotifier : System.Windows.Forms.Form
	{
		private delegate void ShowHandler(string title, string message, INotifyTask handler, int timeToShow, int timeToStay, int timeToHide);

		private System.Windows.Forms.Label lblCapTitle;
		private System.Windows.Forms.Label lblValMessage;
		private System.Windows.Forms.Timer timerStay;
		private System.ComponentModel.IContainer components;

		private INotifyTask _handler = null;

		public TaskbarNotifier()
		{
			InitializeComponent();

			WidgetStyler.StyleForm(this);

			// The window belongs to the thread that creates it; Show passes calls from other
			// threads over to it.
			CreateHandle();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblCapTitle = new System.Windows.Forms.Label();
			this.lblValMessage = new System.Windows.Forms.Label();
			this.timerStay = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblCapTitle
			// 
			this.lblCapTitle.Location = new System.Drawing.Point(8, 8);
			this.lblCapTitle.Name = "lblCapTitle";
			this.lblCapTitle.Size = new System.Drawing.Size(224, 16);
			this.lblCapTitle.TabIndex = 0;
			this.lblCapTitle.Click += new System.EventHandler(this.Notice_Click);
			// 
			// lblValMessage
			// 
			this.lblValMessage.Location = new System.Drawing.Point(8, 32);
			this.lblValMessage.Name = "lblValMessage";
			this.lblValMessage.Size = new System.Drawing.Size(224, 48);
			this.lblValMessage.TabIndex = 1;
			this.lblValMessage.Click += new System.EventHandler(this.Notice_Click);
			// 
			// timerStay
			// 
			this.timerStay.Tick += new System.EventHandler(this.timerStay_Tick);
			// 
			// TaskbarNotifier
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 88);
			this.Controls.Add(this.lblValMessage);
			this.Controls.Add(this.lblCapTitle);
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "TaskbarNotifier";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Renvera";
			this.TopMost = true;
			this.Click += new System.EventHandler(this.Notice_Click);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the notice for timeToStay ms; it appears and hides at once, so timeToShow and
		/// timeToHide take no time here.
		/// </summary>
		public void Show(string title, string message, INotifyTask handler, int timeToShow, int timeToStay, int timeToHide)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new ShowHandler(Show), new object[] { title, message, handler, timeToShow, timeToStay, timeToHide });
				return;
			}

			lblCapTitle.Text = title;
			lblValMessage.Text = message;
			_handler = handler;

			Rectangle work = Screen.PrimaryScreen.WorkingArea;
			Location = new Point(work.Right - Width, work.Bottom - Height);

			timerStay.Stop();
			timerStay.Interval = timeToStay;
			timerStay.Start();
			Show();
		}

		private void timerStay_Tick(object sender, EventArgs e)
		{
			timerStay.Stop();
			Hide();
		}

		private void Notice_Click(object sender, EventArgs e)
		{
			timerStay.Stop();
			Hide();
			if (_handler != null)
			{
				_handler.Execute();
			}
		}
	}
}
