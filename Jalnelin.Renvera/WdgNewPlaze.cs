/*
 * Collects a name, country, city, ZIP and street for a newly found place in a WinForms panel and
 * saves it. On load it fills the country list, guesses the country from the installed UI culture,
 * then clears the fields. Each text change in the name or city box runs a check that sets or
 * clears one flag in _validation, and Save is enabled only while no flag is set. Save writes the
 * entered values and a derived time zone into Settings.Plaze and passes it to Tasks.TagPlace,
 * hiding the panel on success; Cancel just hides it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using Jalnelin.Widgets;
using Jalnelin.Network;
using Jalnelin.Settings;

namespace Jalnelin.Renvera {
	public class WdgNewPlaze : System.Windows.Forms.UserControl {
		private System.Windows.Forms.Label lblHeadNewLocation;
		private System.Windows.Forms.Label lblCapExplain;
		private System.Windows.Forms.Label lblCapName;
		private Jalnelin.Widgets.PZLine pzLine1;
		private System.Windows.Forms.Label lblHeadWhere;
		private System.Windows.Forms.Label lblCapCountry;
		
		private System.Windows.Forms.TextBox txtCity;
		private System.Windows.Forms.Label lblCapCity;
		private System.Windows.Forms.TextBox txtZIP;
		private System.Windows.Forms.Label lblCapZIP;
		private System.Windows.Forms.TextBox txtStreet;
		private System.Windows.Forms.Label lblCapStreet;
		private Jalnelin.Widgets.PZLine pzLine2;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox cmbCountry;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Holds one bit per failed field check; it starts as Valid until Clear runs the name and
		/// city checks at load.
		/// </summary>
		private EditNewPlazeValidation _validation = EditNewPlazeValidation.Valid;
		

		public WdgNewPlaze() {
			InitializeComponent();
			// style as configured.
			WidgetStyler.StyleUserControl(this);
		}

		/// <summary>
		/// Clear runs after the combo is filled, so the error icons and the Save state match the
		/// empty fields when the panel first shows.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			this.FillCombos();
			this.Clear();
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
            this.lblHeadNewLocation = new System.Windows.Forms.Label();
            this.lblCapExplain = new System.Windows.Forms.Label();
            this.lblCapName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.pzLine1 = new Jalnelin.Widgets.PZLine();
            this.lblHeadWhere = new System.Windows.Forms.Label();
            this.lblCapCountry = new System.Windows.Forms.Label();
            this.txtCity = new System.Windows.Forms.TextBox();
            this.lblCapCity = new System.Windows.Forms.Label();
            this.txtZIP = new System.Windows.Forms.TextBox();
            this.lblCapZIP = new System.Windows.Forms.Label();
            this.txtStreet = new System.Windows.Forms.TextBox();
            this.lblCapStreet = new System.Windows.Forms.Label();
            this.cmbCountry = new System.Windows.Forms.ComboBox();
            this.pzLine2 = new Jalnelin.Widgets.PZLine();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.SuspendLayout();
            // 
            // lblHeadNewLocation
            // 
            this.lblHeadNewLocation.Location = new System.Drawing.Point(16, 12);
            this.lblHeadNewLocation.Name = "lblHeadNewLocation";
            this.lblHeadNewLocation.Size = new System.Drawing.Size(332, 28);
            this.lblHeadNewLocation.TabIndex = 0;
            this.lblHeadNewLocation.Text = "New Location";
            // 
            // lblCapExplain
            // 
            this.lblCapExplain.Location = new System.Drawing.Point(18, 52);
            this.lblCapExplain.Name = "lblCapExplain";
            this.lblCapExplain.Size = new System.Drawing.Size(322, 56);
            this.lblCapExplain.TabIndex = 1;
            this.lblCapExplain.Text = "You have discovered a new location, Jalnelin doesn\'t know yet. Enter where you are" +
                " to make full use of the Jalnelin magic. You can alter or complete anything of thi" +
                "s later.";
            // 
            // lblCapName
            // 
            this.lblCapName.Location = new System.Drawing.Point(16, 123);
            this.lblCapName.Name = "lblCapName";
            this.lblCapName.Size = new System.Drawing.Size(110, 20);
            this.lblCapName.TabIndex = 2;
            this.lblCapName.Text = "Name this Plaze:";
            // 
            // txtName
            // 
            this.errorProvider.SetIconPadding(this.txtName, -18);
            this.txtName.Location = new System.Drawing.Point(132, 120);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(207, 20);
            this.txtName.TabIndex = 3;
            this.txtName.Text = "";
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // pzLine1
            // 
            this.pzLine1.LighterColorIsTop = true;
            this.pzLine1.Location = new System.Drawing.Point(15, 152);
            this.pzLine1.Name = "pzLine1";
            this.pzLine1.Size = new System.Drawing.Size(325, 1);
            this.pzLine1.TabIndex = 4;
            this.pzLine1.TabStop = false;
            this.pzLine1.Text = "pzLine1";
            // 
            // lblHeadWhere
            // 
            this.lblHeadWhere.Location = new System.Drawing.Point(16, 168);
            this.lblHeadWhere.Name = "lblHeadWhere";
            this.lblHeadWhere.Size = new System.Drawing.Size(340, 28);
            this.lblHeadWhere.TabIndex = 5;
            this.lblHeadWhere.Text = "Where is this Plaze?";
            // 
            // lblCapCountry
            // 
            this.lblCapCountry.Location = new System.Drawing.Point(18, 203);
            this.lblCapCountry.Name = "lblCapCountry";
            this.lblCapCountry.Size = new System.Drawing.Size(110, 20);
            this.lblCapCountry.TabIndex = 6;
            this.lblCapCountry.Text = "Country:";
            // 
            // txtCity
            // 
            this.errorProvider.SetIconPadding(this.txtCity, -18);
            this.txtCity.Location = new System.Drawing.Point(132, 236);
            this.txtCity.Name = "txtCity";
            this.txtCity.Size = new System.Drawing.Size(207, 20);
            this.txtCity.TabIndex = 9;
            this.txtCity.Text = "";
            this.txtCity.TextChanged += new System.EventHandler(this.txtCity_TextChanged);
            // 
            // lblCapCity
            // 
            this.lblCapCity.Location = new System.Drawing.Point(18, 239);
            this.lblCapCity.Name = "lblCapCity";
            this.lblCapCity.Size = new System.Drawing.Size(110, 20);
            this.lblCapCity.TabIndex = 8;
            this.lblCapCity.Text = "City:";
            // 
            // txtZIP
            // 
            this.txtZIP.Location = new System.Drawing.Point(132, 272);
            this.txtZIP.Name = "txtZIP";
            this.txtZIP.Size = new System.Drawing.Size(207, 20);
            this.txtZIP.TabIndex = 11;
            this.txtZIP.Text = "";
            // 
            // lblCapZIP
            // 
            this.lblCapZIP.Location = new System.Drawing.Point(18, 275);
            this.lblCapZIP.Name = "lblCapZIP";
            this.lblCapZIP.Size = new System.Drawing.Size(110, 20);
            this.lblCapZIP.TabIndex = 10;
            this.lblCapZIP.Text = "ZIP:";
            // 
            // txtStreet
            // 
            this.txtStreet.Location = new System.Drawing.Point(132, 308);
            this.txtStreet.Name = "txtStreet";
            this.txtStreet.Size = new System.Drawing.Size(207, 20);
            this.txtStreet.TabIndex = 13;
            this.txtStreet.Text = "";
            // 
            // lblCapStreet
            // 
            this.lblCapStreet.Location = new System.Drawing.Point(18, 311);
            this.lblCapStreet.Name = "lblCapStreet";
            this.lblCapStreet.Size = new System.Drawing.Size(110, 20);
            this.lblCapStreet.TabIndex = 12;
            this.lblCapStreet.Text = "Street:";
            // 
            // cmbCountry
            // 
            this.cmbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCountry.Location = new System.Drawing.Point(132, 200);
            this.cmbCountry.Name = "cmbCountry";
            this.cmbCountry.Size = new System.Drawing.Size(207, 21);
            this.cmbCountry.TabIndex = 7;
            // 
            // pzLine2
            // 
            this.pzLine2.LighterColorIsTop = true;
            this.pzLine2.Location = new System.Drawing.Point(15, 340);
            this.pzLine2.Name = "pzLine2";
            this.pzLine2.Size = new System.Drawing.Size(325, 1);
            this.pzLine2.TabIndex = 14;
            this.pzLine2.TabStop = false;
            this.pzLine2.Text = "pzLine2";
            // 
            // btnSave
            // 
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSave.Location = new System.Drawing.Point(16, 356);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(92, 24);
            this.btnSave.TabIndex = 15;
            this.btnSave.Text = "D&one";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCancel.Location = new System.Drawing.Point(120, 356);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(92, 24);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            this.errorProvider.DataMember = "";
            // 
            // WdgNewPlaze
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.pzLine2);
            this.Controls.Add(this.cmbCountry);
            this.Controls.Add(this.txtStreet);
            this.Controls.Add(this.lblCapStreet);
            this.Controls.Add(this.txtZIP);
            this.Controls.Add(this.lblCapZIP);
            this.Controls.Add(this.txtCity);
            this.Controls.Add(this.lblCapCity);
            this.Controls.Add(this.lblCapCountry);
            this.Controls.Add(this.lblHeadWhere);
            this.Controls.Add(this.pzLine1);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblCapName);
            this.Controls.Add(this.lblCapExplain);
            this.Controls.Add(this.lblHeadNewLocation);
            this.Name = "WdgNewPlaze";
            this.Size = new System.Drawing.Size(363, 400);
            this.ResumeLayout(false);

        }
		
		/// <summary>
		/// Street and ZIP have no checks, so only the name and city handlers are run again here.
		/// </summary>
		public void Clear() {
			txtName.Text = "";
			txtCity.Text = "";
			txtStreet.Text = "";
			txtZIP.Text = "";
			
			// Emptying an already empty box raises no TextChanged, so the handlers run directly to
			// set the error icons and Save state for the empty fields.
			EventArgs e = new EventArgs();
			txtName_TextChanged(txtName, e);
			txtCity_TextChanged(txtCity, e);
		}

		
		/// <summary>
		/// Each handler sets or clears only its own bit; Save is enabled only while no bit is set.
		/// </summary>
		private void EnableSave(bool valid, EditNewPlazeValidation flags) {
			if(valid) {
				// With InvalidName and InvalidCity both set, a valid name clears only InvalidName,
				// so Save stays disabled until the city also passes.
				_validation &= ~flags;
			} else {
				_validation |= flags;
			}

			btnSave.Enabled = (_validation == EditNewPlazeValidation.Valid);
		}
		
		private void FillCombos() {
			FillComboboxFromCollection(cmbCountry, Constants.CountryMapping);
			
			// try to determine country by CultureInfo settings.
			CultureInfo ci = CultureInfo.InstalledUICulture;
			string country = ci.Name;
			// Takes the region from a culture name such as "de-DE", giving "DE"; names shorter
			// than five characters, such as the invariant culture's empty name, give no guess.
			country = country.Length >= 5 ? country.Substring(3, 2) : "";
			if(country.Length == 2) {
				country = country.ToUpper();
				string name = Constants.CountryMapping[country];
				if(name.Length > 0) {
					// FindStringExact returns -1 when the name is not listed, which leaves no
					// country selected, so the saved country is empty.
					cmbCountry.SelectedIndex = cmbCountry.FindStringExact(name);
				}
			}
		}
		
		/// <summary>
		/// The items are copied into an array because AddRange takes object[]. Selecting index 0
		/// picks the first entry, which FillCombos may then replace with the culture guess.
		/// </summary>
		private void FillComboboxFromCollection(ComboBox cmb, ICollection col) {
			// An empty collection leaves the combo's items and selection unchanged.
			if(col.Count > 0) {
				object[] values = new object[col.Count];
				col.CopyTo(values, 0);
				
				cmb.Items.Clear();
				cmb.Items.AddRange(values);
				
				cmb.SelectedIndex = 0;
			}
		}
		
		#region event handler

		private void txtName_TextChanged(object sender, EventArgs e) {
			Result r = Validator.ValidatePlazeName(txtName.Text);
			// The validator's message becomes the error icon's tooltip; ErrorProvider removes the
			// icon when the message is empty.
			errorProvider.SetError(txtName, r.Message);

			EnableSave(r.Success, EditNewPlazeValidation.InvalidName);
		}

		private void txtCity_TextChanged(object sender, EventArgs e) {
			Result r = Validator.ValidateCity(txtCity.Text);
			errorProvider.SetError(txtCity, r.Message);

			EnableSave(r.Success, EditNewPlazeValidation.InvalidCity);
		}
	
		private void btnSave_Click(object sender, System.EventArgs e) {
			this.Cursor = Cursors.WaitCursor;
			
			Plaze plaze = Settings.Plaze;			
			
			System.TimeZone tz = System.TimeZone.CurrentTimeZone;
			// Only whole hours are kept, so +2:00 gives "GMT+02:00" and +5:30 gives "GMT+05:00".
			int offset = tz.GetUtcOffset(DateTime.Now).Hours;
			
			string plazeTimezone = "GMT";
			// The sign comes from the offset and Math.Abs keeps the hours unsigned, so -5 gives
			// "GMT-05:00" and 0 gives "GMT+00:00".
			plazeTimezone += (offset >= 0 ? "+" : "-");
			plazeTimezone += Math.Abs(offset).ToString("00");
			plazeTimezone += ":00";
			
			plaze.Timezone = plazeTimezone;
			plaze.NetworkIndex = Constants.NETWORK_KIND_LAN;
			plaze.PlazeKind = "";						// always

			plaze.Name = txtName.Text;
			plaze.City = txtCity.Text;
			
			plaze.Country = cmbCountry.GetItemText(cmbCountry.SelectedItem);
			plaze.InternetAccess = PlazeInternetAccess.Private;
			plaze.Street = txtStreet.Text;
			plaze.ZIP = txtZIP.Text;

			// On failure the panel stays visible so the user can retry.
			if(Tasks.TagPlace(plaze)) {
				this.Cursor = Cursors.Default;
				this.Visible = false;
			} else {
				this.Cursor = Cursors.Default;
			}

		}

		/// <summary>
		/// Cancel leaves the fields and settings untouched, so the entered text is still there if
		/// the panel is shown again.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e) {
			this.Visible = false;
		}
		
		#endregion
	
	}
}
