/*
 * Shows one row of the buddy list: name, plaze, city and country, and a portrait handed to an
 * ImageDownloader. The portrait starts as a default image at 26×36. Display fills the controls
 * from a BuddyResponse and picks the light or dark background so that rows can alternate. The
 * click handlers open the stored buddy's URLs only when they are http or https, and they swallow
 * all errors. Before the first Display the stored buddy is null, so clicks do nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Diagnostics;

namespace Jalnelin.Renvera
{
	public class WdgBuddy : System.Windows.Forms.UserControl
	{
		private BuddyResponse		_buddy;
        private LinkLabel lblCapBuddy;
        private LinkLabel lblValPlaze;
        private PictureBox picPortrait;
        private Label lblValCity;
		private ImageDownloader		_downloader = null;
		/// <summary>
		/// Supplies the default portrait image from the assembly's embedded image resources.
		/// </summary>
		private ResourceManager		_rm = new ResourceManager("jalnelin.renvera.resources.images", Assembly.GetExecutingAssembly());
		private System.Drawing.Color _BackColorLight = System.Drawing.Color.White;
		private System.Drawing.Color _BackColorDark = System.Drawing.Color.FromArgb(238,238,238);
		private System.Windows.Forms.ToolTip ttpBuddy;
		private PictureBox picMail;
 		private System.ComponentModel.IContainer components;

		public WdgBuddy()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			WidgetStyler.StyleUserControl( this );
			// Created after InitializeComponent because the downloader needs picPortrait to exist.
			_downloader = new ImageDownloader( (Image)_rm.GetObject("buddy_default"), picPortrait, new Size( 26, 36 ) );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}

				// Nulled after disposal so that a later Display skips the download instead of
				// using a disposed downloader.
				if( _downloader != null )
				{
					_downloader.Dispose();
					_downloader = null;
				}

				_rm = null;
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WdgBuddy));
            this.picPortrait = new System.Windows.Forms.PictureBox();
            this.lblCapBuddy = new System.Windows.Forms.LinkLabel();
            this.lblValPlaze = new System.Windows.Forms.LinkLabel();
            this.lblValCity = new System.Windows.Forms.Label();
            this.ttpBuddy = new System.Windows.Forms.ToolTip(this.components);
            this.picMail = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // picPortrait
            // 
            this.picPortrait.Location = new System.Drawing.Point(16, 1);
            this.picPortrait.Name = "picPortrait";
            this.picPortrait.Size = new System.Drawing.Size(26, 36);
            this.picPortrait.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picPortrait.TabIndex = 0;
            this.picPortrait.TabStop = false;
            this.ttpBuddy.SetToolTip(this.picPortrait, "Click to open this buddy\'s page");
            this.picPortrait.Click += new System.EventHandler(this.picPortrait_Click);
            // 
            // lblCapBuddy
            // 
            this.lblCapBuddy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCapBuddy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblCapBuddy.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(140)))));
            this.lblCapBuddy.Location = new System.Drawing.Point(47, 2);
            this.lblCapBuddy.Name = "lblCapBuddy";
            this.lblCapBuddy.Size = new System.Drawing.Size(123, 16);
            this.lblCapBuddy.TabIndex = 1;
            this.lblCapBuddy.TabStop = true;
            this.lblCapBuddy.Text = "linkLabel1";
            this.ttpBuddy.SetToolTip(this.lblCapBuddy, "Click to open this buddy\'s page");
            this.lblCapBuddy.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(140)))));
            this.lblCapBuddy.Click += new System.EventHandler(this.lblCapBuddy_Click);
            // 
            // lblValPlaze
            // 
            this.lblValPlaze.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblValPlaze.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(140)))));
            this.lblValPlaze.Location = new System.Drawing.Point(170, 2);
            this.lblValPlaze.Name = "lblValPlaze";
            this.lblValPlaze.Size = new System.Drawing.Size(180, 16);
            this.lblValPlaze.TabIndex = 2;
            this.lblValPlaze.TabStop = true;
            this.lblValPlaze.Text = "linkLabel2";
            this.ttpBuddy.SetToolTip(this.lblValPlaze, "Click to open this Plaze");
            this.lblValPlaze.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(140)))));
            this.lblValPlaze.Click += new System.EventHandler(this.lblValPlaze_Click);
            // 
            // lblValCity
            // 
            this.lblValCity.Location = new System.Drawing.Point(170, 19);
            this.lblValCity.Name = "lblValCity";
            this.lblValCity.Size = new System.Drawing.Size(176, 16);
            this.lblValCity.TabIndex = 3;
            this.lblValCity.Text = "label1";
            // 
            // picMail
            // 
            this.picMail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picMail.Image = ((System.Drawing.Image)(resources.GetObject("picMail.Image")));
            this.picMail.Location = new System.Drawing.Point(47, 19);
            this.picMail.Name = "picMail";
            this.picMail.Size = new System.Drawing.Size(20, 16);
            this.picMail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picMail.TabIndex = 4;
            this.picMail.TabStop = false;
            this.ttpBuddy.SetToolTip(this.picMail, "Click to write a message to this buddy");
            this.picMail.Click += new System.EventHandler(this.picMail_Click);
            // 
            // WdgBuddy
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.picMail);
            this.Controls.Add(this.lblValCity);
            this.Controls.Add(this.lblValPlaze);
            this.Controls.Add(this.lblCapBuddy);
            this.Controls.Add(this.picPortrait);
            this.Name = "WdgBuddy";
            this.Size = new System.Drawing.Size(355, 38);
            this.ResumeLayout(false);

		}
		#endregion


		public Color BackColorLight
		{
			get { return _BackColorLight; }
			set { _BackColorLight = value; }
		}

		public Color BackColorDark
		{
			get { return _BackColorDark; }
			set { _BackColorDark = value; }
		}

		/// <summary>
		/// Keeps the buddy for the click handlers and starts loading its image before filling the
		/// labels.
		/// </summary>
		public void Display( BuddyResponse buddy, bool useLightColor )
		{
			_buddy = buddy;

			if( _downloader != null )
				_downloader.Start( buddy.image, false );

			lblCapBuddy.Text = buddy.name;
			lblValPlaze.Text = buddy.plazename;

			String city = buddy.city;
			// Adds the comma only when both parts are present. For example, "Berlin" and "DE" give
			// "Berlin, DE", while an empty city gives just "DE".
			if( city.Length > 0 && buddy.country.Length > 0 )
				city += ", ";
			city += buddy.country;
			lblValCity.Text = city;

			if( useLightColor )
				this.BackColor = BackColorLight;
			else
				this.BackColor = BackColorDark;

			Refresh();
		}

		private void lblCapBuddy_Click(object sender, System.EventArgs e)
		{
			try
			{
				if( IsWebUrl( _buddy.userurl ) )
					Process.Start( _buddy.userurl );
			}
			catch(Exception)
			{
			}
		}

		private void lblValPlaze_Click(object sender, System.EventArgs e)
		{
			try
			{
				if( IsWebUrl( _buddy.plazeurl ) )
					Process.Start( _buddy.plazeurl );
			}
			catch(Exception)
			{
			}
		}

		private void picMail_Click(object sender, System.EventArgs e)
		{
			try
			{
				string url = _buddy.messageurl;
				// Like the site links in Tasks, the message link carries the current session ID as
				// the launcher parameter.
				url = Common.AppendParamToURL( url, "launcher", Settings.SessionID );

				if( IsWebUrl( url ) )
					Process.Start( url );
			}
			catch(Exception)
			{
			}
		}

		private void picPortrait_Click(object sender, System.EventArgs e)
		{
			try
			{
				if( IsWebUrl( _buddy.userurl ) )
					Process.Start( _buddy.userurl );
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Same rule as the check in Tasks: only absolute http or https URLs are opened.
		/// </summary>
		private static bool IsWebUrl( string url )
		{
			Uri uri;
			return Uri.TryCreate( url, UriKind.Absolute, out uri )
				&& ( uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps );
		}

	}
}
