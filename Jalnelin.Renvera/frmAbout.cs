/*
 * Shows a small fixed dialog with the program name and the running assembly's version. Its single
 * OK button is both the accept and the cancel button, so Enter and Esc both close it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// Shows the program's name and version
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblHeadName;
		private System.Windows.Forms.Label lblValVersion;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmAbout()
		{
			InitializeComponent();

			WidgetStyler.StyleForm(this);

			// The text is set after InitializeComponent has created the label; Job18 expects
			// "Version " followed by the version of the assembly that holds Tasks.
			lblValVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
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
			this.lblHeadName = new System.Windows.Forms.Label();
			this.lblValVersion = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblHeadName
			// 
			this.lblHeadName.Location = new System.Drawing.Point(16, 16);
			this.lblHeadName.Name = "lblHeadName";
			this.lblHeadName.Size = new System.Drawing.Size(232, 24);
			this.lblHeadName.TabIndex = 0;
			this.lblHeadName.Text = "Renvera";
			// 
			// lblValVersion
			// 
			this.lblValVersion.Location = new System.Drawing.Point(16, 48);
			this.lblValVersion.Name = "lblValVersion";
			this.lblValVersion.Size = new System.Drawing.Size(232, 16);
			this.lblValVersion.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(88, 80);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(84, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "&OK";
			// 
			// frmAbout
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(264, 116);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblValVersion);
			this.Controls.Add(this.lblHeadName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About Renvera";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
