/*
 * Edits the Plaze held in Settings in a fixed-size dialog and sends the changes through
 * Tasks.TagPlace on save. OnLoad fills the two combo boxes, copies the Plaze into the controls and
 * then clears the dirty flag, because those assignments fire the change handlers. Two radio
 * buttons switch between editing the address and typing coordinates. The city, latitude and
 * longitude handlers keep one flag per invalid field in _validation, and that decides whether Save
 * is enabled. Save writes either the address or the parsed coordinates back, plus kind, URL and
 * internet access. It closes with OK only when the request succeeds or nothing changed.
 */
namespace Jalnelin.Renvera
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Jalnelin.Settings;
	using Jalnelin.Widgets;

	public class frmEditPlaze : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblHeadWhere;
		private System.Windows.Forms.GroupBox fraWhere;
		private System.Windows.Forms.ComboBox cmbCountry;
		private System.Windows.Forms.TextBox txtCity;
		private System.Windows.Forms.TextBox txtZIP;
		private System.Windows.Forms.TextBox txtStreet;
		private System.Windows.Forms.Label lblCapLat;
		private System.Windows.Forms.Label lblCapLon;
		private System.Windows.Forms.TextBox txtLat;
		private System.Windows.Forms.TextBox txtLon;
		private System.Windows.Forms.Label lblHeadWhat;
		private System.Windows.Forms.GroupBox fraWhat;
		private System.Windows.Forms.Label lblCapKindOfPlaze;
		private System.Windows.Forms.ComboBox cmbKindOfJalnelin;
		private System.Windows.Forms.Label lblCapURL;
		private System.Windows.Forms.CheckBox chkIsHotspot;
		private System.Windows.Forms.CheckBox chkFreeInternet;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button bntCancel;
		private System.Windows.Forms.TextBox txtURL;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.Label lblCapCity;
		private System.Windows.Forms.Label lblCapZIP;
		private System.Windows.Forms.Label lblCapStreet;
		private System.Windows.Forms.Label lblCapCountry;
		private System.Windows.Forms.RadioButton optEditAdress;
		private System.Windows.Forms.RadioButton optChangeLatLon;
		private System.Windows.Forms.TextBox txtState;
		private System.Windows.Forms.Label lblCapState;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Holds the flags of the fields that are currently invalid. Valid means none are set.
		/// </summary>
		private EditPlazeValidation _validation = EditPlazeValidation.Valid;
		/// <summary>
		/// Set by every change handler and by EnableSave. btnSave_Click reads it to decide whether
		/// anything has to be sent at all.
		/// </summary>
		private bool _isDirty = false;

		public frmEditPlaze()
		{
			InitializeComponent();
		}

		#region form methods
		
		protected override void OnLoad(EventArgs e) 
		{
			WidgetStyler.StyleForm(this);
			
			FillCombos();
			// Combos must be filled first because FindStringExact searches their items. The
			// setters fire the change handlers, which validate the loaded values.
			FillPlaze();
			// Loading itself marks the form dirty through the handlers and EnableSave. Resetting
			// here means only later user edits count as changes.
			_isDirty = false;

			// The current position is the fallback when no position has been stored yet.
			Common.RestoreForm(
				this,
				SettingsManager.GetInt("EditPlazeLeft", base.Left),
				SettingsManager.GetInt("EditPlazeTop", base.Top)
				);
		}

		/// <summary>
		/// The position is stored on every close, including Cancel.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// save the position of the form
			SettingsManager.SetValue("EditPlazeTop", base.Top);
			SettingsManager.SetValue("EditPlazeLeft", base.Left);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		#region designer code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.lblHeadWhere = new System.Windows.Forms.Label();
			this.fraWhere = new System.Windows.Forms.GroupBox();
			this.txtState = new System.Windows.Forms.TextBox();
			this.lblCapState = new System.Windows.Forms.Label();
			this.optChangeLatLon = new System.Windows.Forms.RadioButton();
			this.optEditAdress = new System.Windows.Forms.RadioButton();
			this.cmbCountry = new System.Windows.Forms.ComboBox();
			this.lblCapCountry = new System.Windows.Forms.Label();
			this.txtZIP = new System.Windows.Forms.TextBox();
			this.txtCity = new System.Windows.Forms.TextBox();
			this.txtStreet = new System.Windows.Forms.TextBox();
			this.lblCapStreet = new System.Windows.Forms.Label();
			this.lblCapZIP = new System.Windows.Forms.Label();
			this.lblCapCity = new System.Windows.Forms.Label();
			this.txtLon = new System.Windows.Forms.TextBox();
			this.txtLat = new System.Windows.Forms.TextBox();
			this.lblCapLon = new System.Windows.Forms.Label();
			this.lblCapLat = new System.Windows.Forms.Label();
			this.lblHeadWhat = new System.Windows.Forms.Label();
			this.fraWhat = new System.Windows.Forms.GroupBox();
			this.chkFreeInternet = new System.Windows.Forms.CheckBox();
			this.chkIsHotspot = new System.Windows.Forms.CheckBox();
			this.txtURL = new System.Windows.Forms.TextBox();
			this.lblCapURL = new System.Windows.Forms.Label();
			this.cmbKindOfJalnelin = new System.Windows.Forms.ComboBox();
			this.lblCapKindOfPlaze = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.bntCancel = new System.Windows.Forms.Button();
			this.errorProvider = new System.Windows.Forms.ErrorProvider();
			this.fraWhere.SuspendLayout();
			this.fraWhat.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblHeadWhere
			// 
			this.lblHeadWhere.Location = new System.Drawing.Point(8, 12);
			this.lblHeadWhere.Name = "lblHeadWhere";
			this.lblHeadWhere.Size = new System.Drawing.Size(336, 20);
			this.lblHeadWhere.TabIndex = 0;
			this.lblHeadWhere.Text = "Where is this Plaze?";
			// 
			// fraWhere
			// 
			this.fraWhere.Controls.Add(this.txtState);
			this.fraWhere.Controls.Add(this.lblCapState);
			this.fraWhere.Controls.Add(this.optChangeLatLon);
			this.fraWhere.Controls.Add(this.optEditAdress);
			this.fraWhere.Controls.Add(this.cmbCountry);
			this.fraWhere.Controls.Add(this.lblCapCountry);
			this.fraWhere.Controls.Add(this.txtZIP);
			this.fraWhere.Controls.Add(this.txtCity);
			this.fraWhere.Controls.Add(this.txtStreet);
			this.fraWhere.Controls.Add(this.lblCapStreet);
			this.fraWhere.Controls.Add(this.lblCapZIP);
			this.fraWhere.Controls.Add(this.lblCapCity);
			this.fraWhere.Controls.Add(this.txtLon);
			this.fraWhere.Controls.Add(this.txtLat);
			this.fraWhere.Controls.Add(this.lblCapLon);
			this.fraWhere.Controls.Add(this.lblCapLat);
			this.fraWhere.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.fraWhere.Location = new System.Drawing.Point(8, 28);
			this.fraWhere.Name = "fraWhere";
			this.fraWhere.Size = new System.Drawing.Size(388, 256);
			this.fraWhere.TabIndex = 1;
			this.fraWhere.TabStop = false;
			// 
			// txtState
			// 
			this.txtState.Location = new System.Drawing.Point(83, 70);
			this.txtState.Name = "txtState";
			this.txtState.Size = new System.Drawing.Size(297, 20);
			this.txtState.TabIndex = 4;
			this.txtState.Text = "";
			this.txtState.TextChanged += new System.EventHandler(this.txtState_TextChanged);
			// 
			// lblCapState
			// 
			this.lblCapState.Location = new System.Drawing.Point(22, 70);
			this.lblCapState.Name = "lblCapState";
			this.lblCapState.Size = new System.Drawing.Size(80, 16);
			this.lblCapState.TabIndex = 3;
			this.lblCapState.Text = "State:";
			// 
			// optChangeLatLon
			// 
			this.optChangeLatLon.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optChangeLatLon.Location = new System.Drawing.Point(8, 202);
			this.optChangeLatLon.Name = "optChangeLatLon";
			this.optChangeLatLon.Size = new System.Drawing.Size(256, 16);
			this.optChangeLatLon.TabIndex = 11;
			this.optChangeLatLon.Text = "Adjust coordinates &manually";
			// 
			// optEditAdress
			// 
			this.optEditAdress.Checked = true;
			this.optEditAdress.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optEditAdress.Location = new System.Drawing.Point(8, 16);
			this.optEditAdress.Name = "optEditAdress";
			this.optEditAdress.Size = new System.Drawing.Size(256, 16);
			this.optEditAdress.TabIndex = 0;
			this.optEditAdress.TabStop = true;
			this.optEditAdress.Text = "Change this Plaze\'s &adress";
			this.optEditAdress.CheckedChanged += new System.EventHandler(this.optEditAdress_CheckedChanged);
			// 
			// cmbCountry
			// 
			this.cmbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCountry.Location = new System.Drawing.Point(83, 37);
			this.cmbCountry.Name = "cmbCountry";
			this.cmbCountry.Size = new System.Drawing.Size(297, 21);
			this.cmbCountry.TabIndex = 2;
			this.cmbCountry.SelectedIndexChanged += new System.EventHandler(this.cmbCountry_SelectedIndexChanged);
			// 
			// lblCapCountry
			// 
			this.lblCapCountry.Location = new System.Drawing.Point(23, 41);
			this.lblCapCountry.Name = "lblCapCountry";
			this.lblCapCountry.Size = new System.Drawing.Size(80, 16);
			this.lblCapCountry.TabIndex = 1;
			this.lblCapCountry.Text = "Country:";
			// 
			// txtZIP
			// 
			this.txtZIP.Location = new System.Drawing.Point(83, 135);
			this.txtZIP.Name = "txtZIP";
			this.txtZIP.Size = new System.Drawing.Size(297, 20);
			this.txtZIP.TabIndex = 8;
			this.txtZIP.Text = "";
			this.txtZIP.TextChanged += new System.EventHandler(this.txtZIP_TextChanged);
			// 
			// txtCity
			// 
			this.errorProvider.SetIconPadding(this.txtCity, -18);
			this.txtCity.Location = new System.Drawing.Point(83, 167);
			this.txtCity.Name = "txtCity";
			this.txtCity.Size = new System.Drawing.Size(297, 20);
			this.txtCity.TabIndex = 10;
			this.txtCity.Text = "";
			this.txtCity.TextChanged += new System.EventHandler(this.txtCity_TextChanged);
			// 
			// txtStreet
			// 
			this.txtStreet.Location = new System.Drawing.Point(83, 103);
			this.txtStreet.Name = "txtStreet";
			this.txtStreet.Size = new System.Drawing.Size(297, 20);
			this.txtStreet.TabIndex = 6;
			this.txtStreet.Text = "";
			this.txtStreet.TextChanged += new System.EventHandler(this.txtStreet_TextChanged);
			// 
			// lblCapStreet
			// 
			this.lblCapStreet.Location = new System.Drawing.Point(23, 103);
			this.lblCapStreet.Name = "lblCapStreet";
			this.lblCapStreet.Size = new System.Drawing.Size(80, 16);
			this.lblCapStreet.TabIndex = 5;
			this.lblCapStreet.Text = "Street:";
			// 
			// lblCapZIP
			// 
			this.lblCapZIP.Location = new System.Drawing.Point(23, 135);
			this.lblCapZIP.Name = "lblCapZIP";
			this.lblCapZIP.Size = new System.Drawing.Size(60, 16);
			this.lblCapZIP.TabIndex = 7;
			this.lblCapZIP.Text = "ZIP:";
			// 
			// lblCapCity
			// 
			this.lblCapCity.Location = new System.Drawing.Point(23, 167);
			this.lblCapCity.Name = "lblCapCity";
			this.lblCapCity.Size = new System.Drawing.Size(136, 16);
			this.lblCapCity.TabIndex = 9;
			this.lblCapCity.Text = "City:";
			// 
			// txtLon
			// 
			this.txtLon.Enabled = false;
			this.errorProvider.SetIconPadding(this.txtLon, -18);
			this.txtLon.Location = new System.Drawing.Point(256, 225);
			this.txtLon.Name = "txtLon";
			this.txtLon.Size = new System.Drawing.Size(124, 20);
			this.txtLon.TabIndex = 15;
			this.txtLon.Text = "ddd";
			this.txtLon.TextChanged += new System.EventHandler(this.txtLon_TextChanged);
			// 
			// txtLat
			// 
			this.txtLat.Enabled = false;
			this.errorProvider.SetIconPadding(this.txtLat, -18);
			this.txtLat.Location = new System.Drawing.Point(64, 225);
			this.txtLat.Name = "txtLat";
			this.txtLat.Size = new System.Drawing.Size(124, 20);
			this.txtLat.TabIndex = 13;
			this.txtLat.Text = "";
			this.txtLat.TextChanged += new System.EventHandler(this.txtLat_TextChanged);
			// 
			// lblCapLon
			// 
			this.lblCapLon.Enabled = false;
			this.lblCapLon.Location = new System.Drawing.Point(220, 228);
			this.lblCapLon.Name = "lblCapLon";
			this.lblCapLon.Size = new System.Drawing.Size(40, 16);
			this.lblCapLon.TabIndex = 14;
			this.lblCapLon.Text = "Lon:";
			// 
			// lblCapLat
			// 
			this.lblCapLat.Enabled = false;
			this.lblCapLat.Location = new System.Drawing.Point(23, 228);
			this.lblCapLat.Name = "lblCapLat";
			this.lblCapLat.Size = new System.Drawing.Size(36, 16);
			this.lblCapLat.TabIndex = 12;
			this.lblCapLat.Text = "Lat:";
			// 
			// lblHeadWhat
			// 
			this.lblHeadWhat.Location = new System.Drawing.Point(8, 296);
			this.lblHeadWhat.Name = "lblHeadWhat";
			this.lblHeadWhat.Size = new System.Drawing.Size(336, 20);
			this.lblHeadWhat.TabIndex = 2;
			this.lblHeadWhat.Text = "What\'s this Plaze?";
			// 
			// fraWhat
			// 
			this.fraWhat.Controls.Add(this.chkFreeInternet);
			this.fraWhat.Controls.Add(this.chkIsHotspot);
			this.fraWhat.Controls.Add(this.txtURL);
			this.fraWhat.Controls.Add(this.lblCapURL);
			this.fraWhat.Controls.Add(this.cmbKindOfJalnelin);
			this.fraWhat.Controls.Add(this.lblCapKindOfPlaze);
			this.fraWhat.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.fraWhat.Location = new System.Drawing.Point(8, 312);
			this.fraWhat.Name = "fraWhat";
			this.fraWhat.Size = new System.Drawing.Size(388, 132);
			this.fraWhat.TabIndex = 3;
			this.fraWhat.TabStop = false;
			// 
			// chkFreeInternet
			// 
			this.chkFreeInternet.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkFreeInternet.Location = new System.Drawing.Point(8, 96);
			this.chkFreeInternet.Name = "chkFreeInternet";
			this.chkFreeInternet.Size = new System.Drawing.Size(356, 24);
			this.chkFreeInternet.TabIndex = 5;
			this.chkFreeInternet.Text = "This Plaze has free internet";
			this.chkFreeInternet.CheckedChanged += new System.EventHandler(this.chkFreeInternet_CheckedChanged);
			// 
			// chkIsHotspot
			// 
			this.chkIsHotspot.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkIsHotspot.Location = new System.Drawing.Point(8, 68);
			this.chkIsHotspot.Name = "chkIsHotspot";
			this.chkIsHotspot.Size = new System.Drawing.Size(356, 24);
			this.chkIsHotspot.TabIndex = 4;
			this.chkIsHotspot.Text = "This Plaze is a hotspot";
			this.chkIsHotspot.CheckedChanged += new System.EventHandler(this.chkIsHotspot_CheckedChanged);
			// 
			// txtURL
			// 
			this.txtURL.Location = new System.Drawing.Point(200, 36);
			this.txtURL.Name = "txtURL";
			this.txtURL.Size = new System.Drawing.Size(180, 20);
			this.txtURL.TabIndex = 3;
			this.txtURL.Text = "";
			this.txtURL.TextChanged += new System.EventHandler(this.txtURL_TextChanged);
			// 
			// lblCapURL
			// 
			this.lblCapURL.Location = new System.Drawing.Point(200, 16);
			this.lblCapURL.Name = "lblCapURL";
			this.lblCapURL.Size = new System.Drawing.Size(180, 23);
			this.lblCapURL.TabIndex = 2;
			this.lblCapURL.Text = "URL of Plaze:";
			// 
			// cmbKindOfJalnelin
			// 
			this.cmbKindOfJalnelin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbKindOfJalnelin.Location = new System.Drawing.Point(8, 36);
			this.cmbKindOfJalnelin.Name = "cmbKindOfJalnelin";
			this.cmbKindOfJalnelin.Size = new System.Drawing.Size(180, 21);
			this.cmbKindOfJalnelin.TabIndex = 1;
			this.cmbKindOfJalnelin.SelectedIndexChanged += new System.EventHandler(this.cmbKindOfJalnelin_SelectedIndexChanged);
			// 
			// lblCapKindOfPlaze
			// 
			this.lblCapKindOfPlaze.Location = new System.Drawing.Point(8, 16);
			this.lblCapKindOfPlaze.Name = "lblCapKindOfPlaze";
			this.lblCapKindOfPlaze.TabIndex = 0;
			this.lblCapKindOfPlaze.Text = "Kind of Plaze:";
			// 
			// btnSave
			// 
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(8, 460);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(92, 24);
			this.btnSave.TabIndex = 4;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// bntCancel
			// 
			this.bntCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bntCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bntCancel.Location = new System.Drawing.Point(112, 460);
			this.bntCancel.Name = "bntCancel";
			this.bntCancel.Size = new System.Drawing.Size(92, 24);
			this.bntCancel.TabIndex = 5;
			this.bntCancel.Text = "&Cancel";
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider.ContainerControl = this;
			// 
			// frmEditPlaze
			// 
			this.AcceptButton = this.btnSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bntCancel;
			this.ClientSize = new System.Drawing.Size(403, 496);
			this.Controls.Add(this.bntCancel);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.fraWhat);
			this.Controls.Add(this.lblHeadWhat);
			this.Controls.Add(this.fraWhere);
			this.Controls.Add(this.lblHeadWhere);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEditPlaze";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Edit Plaze";
			this.fraWhere.ResumeLayout(false);
			this.fraWhat.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region private methods

		private void FillPlaze()
		{
			Plaze p = Settings.Plaze;

			this.txtCity.Text = p.City;
			// "#.###" rounds to three decimals and drops trailing zeros, so 4.89517 shows as
			// "4.895" and 0 shows as "". In coordinate mode this rounded text is what gets saved.
			this.txtLat.Text = p.Latitude.ToString("#.###");
			this.txtLon.Text = p.Longitude.ToString("#.###");
			this.txtState.Text = p.State;
			this.txtStreet.Text = p.Street;
			this.txtURL.Text = p.URL;
			this.txtZIP.Text = p.ZIP;

			// If no item matches, FindStringExact gives -1 and the selection is cleared, which is
			// why save checks SelectedItem for null.
			this.cmbCountry.SelectedIndex = this.cmbCountry.FindStringExact(p.Country);
			this.cmbKindOfJalnelin.SelectedIndex = this.cmbKindOfJalnelin.FindStringExact(p.PlazeKind);
			// hotspot information
			chkFreeInternet.Checked = p.IsFreeInternet();
			chkIsHotspot.Checked = p.IsHotspot();
		
		}

		private void FillCombos()
		{
			// Each fill selects index 0, which fires the SelectedIndexChanged handlers and sets
			// _isDirty. OnLoad clears that afterwards.
			this.FillComboboxFromCollection(this.cmbCountry, Constants.CountryMapping);
			this.FillComboboxFromCollection(this.cmbKindOfJalnelin, Constants.KindOfPlazeMapping);
		}

		/// <summary>
		/// Replaces the items with the collection's contents, which are copied into an array
		/// because AddRange takes object[]. For an empty collection the existing items are not
		/// cleared; "Unknown" is appended to them.
		/// </summary>
		private void FillComboboxFromCollection(System.Windows.Forms.ComboBox cmb, ICollection col)
		{
			if(col.Count > 0)
			{
				object[] o = new object[col.Count];
				col.CopyTo(o, 0);

				cmb.Items.Clear();
				cmb.Items.AddRange( o );
			}
			else
			{
				cmb.Items.Add("Unknown");
			}
			// Index 0 always exists here: either the collection's items or "Unknown" were added.
			cmb.SelectedIndex = 0;
		}

		/// <summary>
		/// Called by the validating handlers and by the mode switch. Any call marks the form dirty,
		/// even one that only confirms a field is valid.
		/// </summary>
		private void EnableSave(bool valid, EditPlazeValidation flags)
		{
			if(valid)
			{
				// Each flag marks one invalid field. A valid result clears only its own flags.
				// With InvalidCity|InvalidLat set, a valid city leaves InvalidLat set, so Save
				// stays disabled.
				_validation = _validation & ~flags;
			}
			else
			{
				// An invalid result adds its flags. For example, Valid | InvalidLon gives
				// InvalidLon, which disables Save until a valid longitude clears it.
				_validation = _validation | flags;
			}

			// a save will be performed
			_isDirty = true;

			// should this task be completed or not?
			this.btnSave.Enabled = (_validation == EditPlazeValidation.Valid);

		}
		#endregion
		#region event handlers

		/// <summary>
		/// The chosen radio button decides whether the address fields or the coordinates are
		/// written. Kind, URL and internet access are written in both modes.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// With nothing changed, no request is sent and the dialog still closes with OK.
			if(_isDirty)
			{
				// this may take some time
				this.Cursor = Cursors.WaitCursor;

				Plaze p = Settings.Plaze;

				if(optEditAdress.Checked)
				{
					// update the place
					p.City		= this.txtCity.Text;
					p.State		= this.txtState.Text;
					p.Street	= this.txtStreet.Text;
					p.ZIP		= this.txtZIP.Text;

					if(this.cmbCountry.SelectedItem != null)
					{
						// With no country selected, p.Country keeps its previous value. PlazeKind
						// is handled differently below and becomes "".
						p.Country = this.cmbCountry.SelectedItem.ToString();
					}

					// Address mode never sends the shown coordinates; both become 999, outside any
					// real latitude or longitude range.
					p.Latitude	= Plaze.UNKNOWN_COORDINATE;
					p.Longitude	= Plaze.UNKNOWN_COORDINATE;
				}
				else
				{
					double val = 0;

					// The result is ignored here. Save is only enabled while InvalidLat and
					// InvalidLon are clear, and the text handlers set those from this same call.
					Validator.ValidateLatLon(txtLat.Text, out val);
					p.Latitude = val;
					
					Validator.ValidateLatLon(txtLon.Text, out val);
					p.Longitude = val;
				}

				if(this.cmbKindOfJalnelin.SelectedItem != null)
				{
					p.PlazeKind = this.cmbKindOfJalnelin.SelectedItem.ToString();	
				}
				else
				{
					p.PlazeKind="";
				}

				p.URL		= this.txtURL.Text;

				// process the choice for the internet access
				// always write away what is checked:
				if(chkFreeInternet.Checked)
				{
					// free internet implies a hotspot
					p.InternetAccess = PlazeInternetAccess.Free;
				}
				else if(chkIsHotspot.Checked)
				{
					// Free internet checked gives Free; hotspot alone gives Public; neither gives
					// Private. The checkbox handlers keep hotspot checked whenever free internet
					// is, so Free implies a hotspot.
					p.InternetAccess = PlazeInternetAccess.Public;
				}
				else
				{
					p.InternetAccess = PlazeInternetAccess.Private;
				}

				// ok. we are ready to go.
				if(!Tasks.TagPlace(p))
				{
					// On failure the wait cursor is reset and DialogResult is not set, so the
					// dialog stays open for another try or Cancel. On success the cursor is left
					// as is because the form closes.
					this.Cursor = Cursors.Default;
					return;
				}
			
			}

			// everything went well
			DialogResult = DialogResult.OK;
			this.Close();
		}


		private void txtCity_TextChanged(object sender, System.EventArgs e)
		{
			Result result = Validator.ValidateCity(this.txtCity.Text);
			// The icon shows whatever message the validator returns. Only result.Success decides
			// the flag passed on.
			errorProvider.SetError(this.txtCity, result.Message);

			EnableSave(result.Success, EditPlazeValidation.InvalidCity);
		}

		private void txtLat_TextChanged(object sender, System.EventArgs e)
		{
			string s = this.txtLat.Text;

			Result result;
	
			double val = 0;

			// The parsed value is discarded here; only success and message matter. btnSave_Click
			// parses the text again to get the number it stores.
			result	= Validator.ValidateLatLon(s, out val);

			errorProvider.SetError(this.txtLat, result.Message);

			EnableSave(result.Success, EditPlazeValidation.InvalidLat);
		}

		private void txtLon_TextChanged(object sender, System.EventArgs e)
		{
			string s = this.txtLon.Text;

			Result result;
	
			double val = 0;

			result	= Validator.ValidateLatLon(s, out val);

			errorProvider.SetError(this.txtLon, result.Message);

			EnableSave(result.Success, EditPlazeValidation.InvalidLon);
		}

		/// <summary>
		/// Unchecking the hotspot while free internet is checked unchecks free internet. That fires
		/// its handler, which does nothing, because free internet is no longer checked.
		/// </summary>
		private void chkIsHotspot_CheckedChanged(object sender, System.EventArgs e)
		{
			// if a FreeInternet was denied, it cannot be a Hotspot anymore
			if(chkFreeInternet.Checked && !chkIsHotspot.Checked)
				chkFreeInternet.Checked = false;

			this._isDirty = true;
		}

		/// <summary>
		/// Checking free internet checks the hotspot box. The hotspot handler then finds both
		/// checked and changes nothing, so the two handlers cannot loop.
		/// </summary>
		private void chkFreeInternet_CheckedChanged(object sender, System.EventArgs e)
		{
			// if this is a free internet spot, automatically it is also a hotspot
			if( chkFreeInternet.Checked && !chkIsHotspot.Checked)
				chkIsHotspot.Checked = true;			

			this._isDirty = true;
		}

		private void optEditAdress_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only this radio button has a handler. Both buttons sit in fraWhere, so checking
			// either one toggles this one, and this handler covers both directions.
			bool val = optEditAdress.Checked;

			lblCapCity.Enabled		= val;
			txtCity.Enabled			= val;
			lblCapCountry.Enabled	= val;
			cmbCountry.Enabled		= val;
			lblCapState.Enabled		= val;
			txtState.Enabled		= val;
			lblCapStreet.Enabled	= val;
			txtStreet.Enabled		= val;
			lblCapZIP.Enabled		= val;
			txtZIP.Enabled			= val;

			lblCapLon.Enabled		= !val;
			txtLat.Enabled			= !val;
			lblCapLat.Enabled		= !val;
			txtLon.Enabled			= !val;

			// Switching mode clears the flags of the fields being disabled and revalidates the
			// enabled ones, so hidden input cannot block Save.
			if(val)
			{
				// Example: with a bad latitude typed in coordinate mode, switching back clears
				// InvalidLat. Save then depends only on the city check.
				this.EnableSave(true, EditPlazeValidation.InvalidLat | EditPlazeValidation.InvalidLon);
				this.txtCity_TextChanged(txtCity, e);
			}
			else
			{
				this.EnableSave(true, EditPlazeValidation.InvalidCity);
				this.txtLat_TextChanged(txtLat, e);
				this.txtLon_TextChanged(txtLon, e);
			}
		}

		/// <summary>
		/// Country, street, ZIP, kind, URL and state have no validation. They only mark the form
		/// dirty, and their contents are saved as typed or selected.
		/// </summary>
		private void cmbCountry_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this._isDirty = true;
		}

		private void txtStreet_TextChanged(object sender, System.EventArgs e)
		{
			this._isDirty = true;
		}

		private void txtZIP_TextChanged(object sender, System.EventArgs e)
		{
			this._isDirty = true;
		}

		private void cmbKindOfJalnelin_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this._isDirty = true;
		}

		private void txtURL_TextChanged(object sender, System.EventArgs e)
		{
			this._isDirty = true;
		}
		private void txtDescription_TextChanged(object sender, System.EventArgs e)
		{
			this._isDirty = true;
		}

		private void txtState_TextChanged(object sender, System.EventArgs e)
		{
			this._isDirty = true;
		}
		#endregion
	}
}
