using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Jalnelin.Widgets;
using Jalnelin.Settings;
using Jalnelin.Common;

namespace Jalnelin.Renvera {
	public class WdgBuddies : System.Windows.Forms.UserControl {
		private System.ComponentModel.Container components = null;

		public WdgBuddies() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.AutoScroll = true;
			this.Name = "WdgBuddies";
			this.Size = new System.Drawing.Size(232, 168);

		}
		#endregion

		public void LoadBuddies() {
            DoLoadBuddies();
		}
        public void DoLoadBuddies() {
            // Cleared before the connection check, so an offline user or a null fetch leaves the
            // panel empty. Each old row is disposed, which also takes it off the panel.
            while (Controls.Count > 0)
                Controls[0].Dispose();
            if (!Settings.IsConnected()) return;

            BuddyResponse[] buddies = Tasks.GetBuddies();
            if (null == buddies) return;

            SuspendLayout();
            int y = 0;
            bool odd = false;
            foreach (BuddyResponse buddy in buddies) {
                WdgBuddy wdg = new WdgBuddy();
                wdg.Display(buddy, odd);
                odd = !odd;
                Controls.Add(wdg);
                wdg.Location = new Point(0, y);
                // The next row starts at this row's bottom, stacking rows from the top with no
                // gap.
                y = wdg.Bottom;
                SizeControl(wdg);
            }
            ResumeLayout();
        }

        private void SizeControl(Control ctrl) {
            ctrl.Width = ClientSize.Width;
            ctrl.Left = 0;
            // Anchoring to the right keeps the row stretched to the panel's width when the panel
            // is resized.
            ctrl.Anchor = ((AnchorStyles.Left | AnchorStyles.Top) | AnchorStyles.Right);
        }
	}
}
