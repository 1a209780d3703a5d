/*
 * Lets the user log in with an existing account or register a new one, on two tabs. Each field's
 * change handler runs a Validator check, shows its message through the error provider, and sets or
 * clears that field's bit in a per-tab flag set. A tab's action button is enabled only while its
 * flag set is empty. Clear resets the fields from Settings and reruns every handler so icons and
 * buttons match. Login and Register write the credentials to Settings before calling Tasks; either
 * tab hides the control on success or on Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Jalnelin.Settings;
using Jalnelin.Widgets;

namespace Jalnelin.Renvera {
	/// <summary>
	/// Lets the user log in with an existing account or register a new one.
	/// </summary>
	public class WdgEditAccount : System.Windows.Forms.UserControl {
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.Label lblHeadAlreadyMember;
		private Jalnelin.Widgets.PZLine pzLine1;
		private System.Windows.Forms.Label lblCapUsername;
		private System.Windows.Forms.Label lblCapPassword;
		private System.Windows.Forms.TextBox txtUsername;
		private System.Windows.Forms.TextBox txtPassword;
		private Jalnelin.Widgets.PZLine pzLine2;
		private System.Windows.Forms.LinkLabel linkForgotPassword;
		private System.Windows.Forms.Button bntCancel;
		private System.Windows.Forms.Button btnLogin;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private PZLine pzLine3;
		private TextBox txtRegMail;
		private Label lblCapRegMail;
		private Label lblCapRegUser;
		private PZLine pzLine4;
		private Label lblHeadRegister;
		private Button btnRegCancel;
		private Button btnRegRegister;
		private TextBox txtRegPwd2;
		private Label lblCapRegPwd2;
		private TextBox txtRegPwd1;
		private Label lblCapRegPwd1;
		private CheckBox chkRegSendNewsletter;
		private PZLine pzLine5;
		private TextBox txtRegUsername;
		private TabPage tpExistingAccount;
		private TabPage tpCreateAcount;
		private CheckBox chkTOS;
		private LinkLabel linkReadTOS;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// When true, the login password check accepts an empty password, and btnLogin_Click keeps
		/// the stored password for a blank entry. txtUsername_TextChanged sets it true only while
		/// the typed name equals Settings.UserName.
		/// </summary>
		bool _allowEmptyPwd = false;

		/// <summary>
		/// These start with no bits set, so both buttons stay enabled until a handler or Clear
		/// runs.
		/// </summary>
		EditAccountLoginValidation _loginValidation = EditAccountLoginValidation.Valid;
		EditAccountRegisterValidation _registerValidation = EditAccountRegisterValidation.Valid;

		public WdgEditAccount() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Styling runs after InitializeComponent, when the child controls exist.
			WidgetStyler.StyleUserControl(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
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
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tpExistingAccount = new System.Windows.Forms.TabPage();
			this.bntCancel = new System.Windows.Forms.Button();
			this.btnLogin = new System.Windows.Forms.Button();
			this.linkForgotPassword = new System.Windows.Forms.LinkLabel();
			this.pzLine2 = new Jalnelin.Widgets.PZLine();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.lblCapPassword = new System.Windows.Forms.Label();
			this.lblCapUsername = new System.Windows.Forms.Label();
			this.pzLine1 = new Jalnelin.Widgets.PZLine();
			this.lblHeadAlreadyMember = new System.Windows.Forms.Label();
			this.tpCreateAcount = new System.Windows.Forms.TabPage();
			this.linkReadTOS = new System.Windows.Forms.LinkLabel();
			this.chkTOS = new System.Windows.Forms.CheckBox();
			this.pzLine5 = new Jalnelin.Widgets.PZLine();
			this.chkRegSendNewsletter = new System.Windows.Forms.CheckBox();
			this.txtRegPwd1 = new System.Windows.Forms.TextBox();
			this.lblCapRegPwd1 = new System.Windows.Forms.Label();
			this.txtRegPwd2 = new System.Windows.Forms.TextBox();
			this.lblCapRegPwd2 = new System.Windows.Forms.Label();
			this.btnRegCancel = new System.Windows.Forms.Button();
			this.btnRegRegister = new System.Windows.Forms.Button();
			this.pzLine3 = new Jalnelin.Widgets.PZLine();
			this.txtRegMail = new System.Windows.Forms.TextBox();
			this.txtRegUsername = new System.Windows.Forms.TextBox();
			this.lblCapRegMail = new System.Windows.Forms.Label();
			this.lblCapRegUser = new System.Windows.Forms.Label();
			this.pzLine4 = new Jalnelin.Widgets.PZLine();
			this.lblHeadRegister = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider();
			this.tabMain.SuspendLayout();
			this.tpExistingAccount.SuspendLayout();
			this.tpCreateAcount.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabMain
			// 
			this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabMain.Controls.Add(this.tpExistingAccount);
			this.tabMain.Controls.Add(this.tpCreateAcount);
			this.tabMain.ItemSize = new System.Drawing.Size(180, 23);
			this.tabMain.Location = new System.Drawing.Point(0, 0);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(363, 356);
			this.tabMain.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.tabMain.TabIndex = 1;
			// 
			// tpExistingAccount
			// 
			this.tpExistingAccount.BackColor = System.Drawing.Color.White;
			this.tpExistingAccount.Controls.Add(this.bntCancel);
			this.tpExistingAccount.Controls.Add(this.btnLogin);
			this.tpExistingAccount.Controls.Add(this.linkForgotPassword);
			this.tpExistingAccount.Controls.Add(this.pzLine2);
			this.tpExistingAccount.Controls.Add(this.txtPassword);
			this.tpExistingAccount.Controls.Add(this.txtUsername);
			this.tpExistingAccount.Controls.Add(this.lblCapPassword);
			this.tpExistingAccount.Controls.Add(this.lblCapUsername);
			this.tpExistingAccount.Controls.Add(this.pzLine1);
			this.tpExistingAccount.Controls.Add(this.lblHeadAlreadyMember);
			this.tpExistingAccount.Location = new System.Drawing.Point(4, 27);
			this.tpExistingAccount.Name = "tpExistingAccount";
			this.tpExistingAccount.Size = new System.Drawing.Size(355, 325);
			this.tpExistingAccount.TabIndex = 0;
			this.tpExistingAccount.Text = "Existing account";
			// 
			// bntCancel
			// 
			this.bntCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bntCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bntCancel.Location = new System.Drawing.Point(120, 288);
			this.bntCancel.Name = "bntCancel";
			this.bntCancel.Size = new System.Drawing.Size(92, 24);
			this.bntCancel.TabIndex = 9;
			this.bntCancel.Text = "&Cancel";
			this.bntCancel.Click += new System.EventHandler(this.bntCancel_Click);
			// 
			// btnLogin
			// 
			this.btnLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLogin.Location = new System.Drawing.Point(16, 288);
			this.btnLogin.Name = "btnLogin";
			this.btnLogin.Size = new System.Drawing.Size(92, 24);
			this.btnLogin.TabIndex = 8;
			this.btnLogin.Text = "&Login";
			this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
			// 
			// linkForgotPassword
			// 
			this.linkForgotPassword.Location = new System.Drawing.Point(16, 156);
			this.linkForgotPassword.Name = "linkForgotPassword";
			this.linkForgotPassword.Size = new System.Drawing.Size(308, 24);
			this.linkForgotPassword.TabIndex = 7;
			this.linkForgotPassword.TabStop = true;
			this.linkForgotPassword.Text = "I forgot my password, your honor";
			this.linkForgotPassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkForgotPassword_LinkClicked);
			// 
			// pzLine2
			// 
			this.pzLine2.LighterColorIsTop = true;
			this.pzLine2.Location = new System.Drawing.Point(15, 140);
			this.pzLine2.Name = "pzLine2";
			this.pzLine2.Size = new System.Drawing.Size(325, 1);
			this.pzLine2.TabIndex = 6;
			this.pzLine2.TabStop = false;
			this.pzLine2.Text = "pzLine2";
			// 
			// txtPassword
			// 
			this.errorProvider.SetIconPadding(this.txtPassword, -18);
			this.txtPassword.Location = new System.Drawing.Point(132, 96);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(207, 20);
			this.txtPassword.TabIndex = 5;
			this.txtPassword.Text = "";
			this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
			// 
			// txtUsername
			// 
			this.errorProvider.SetIconPadding(this.txtUsername, -18);
			this.txtUsername.Location = new System.Drawing.Point(132, 68);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(207, 20);
			this.txtUsername.TabIndex = 4;
			this.txtUsername.Text = "";
			this.txtUsername.TextChanged += new System.EventHandler(this.txtUsername_TextChanged);
			// 
			// lblCapPassword
			// 
			this.lblCapPassword.Location = new System.Drawing.Point(16, 99);
			this.lblCapPassword.Name = "lblCapPassword";
			this.lblCapPassword.Size = new System.Drawing.Size(144, 20);
			this.lblCapPassword.TabIndex = 3;
			this.lblCapPassword.Text = "Password:";
			// 
			// lblCapUsername
			// 
			this.lblCapUsername.Location = new System.Drawing.Point(16, 72);
			this.lblCapUsername.Name = "lblCapUsername";
			this.lblCapUsername.Size = new System.Drawing.Size(144, 20);
			this.lblCapUsername.TabIndex = 2;
			this.lblCapUsername.Text = "Username:";
			// 
			// pzLine1
			// 
			this.pzLine1.LighterColorIsTop = true;
			this.pzLine1.Location = new System.Drawing.Point(14, 52);
			this.pzLine1.Name = "pzLine1";
			this.pzLine1.Size = new System.Drawing.Size(325, 1);
			this.pzLine1.TabIndex = 1;
			this.pzLine1.TabStop = false;
			this.pzLine1.Text = "pzLine1";
			// 
			// lblHeadAlreadyMember
			// 
			this.lblHeadAlreadyMember.Location = new System.Drawing.Point(16, 12);
			this.lblHeadAlreadyMember.Name = "lblHeadAlreadyMember";
			this.lblHeadAlreadyMember.Size = new System.Drawing.Size(324, 28);
			this.lblHeadAlreadyMember.TabIndex = 0;
			this.lblHeadAlreadyMember.Text = "Already a member?";
			// 
			// tpCreateAcount
			// 
			this.tpCreateAcount.BackColor = System.Drawing.Color.White;
			this.tpCreateAcount.Controls.Add(this.linkReadTOS);
			this.tpCreateAcount.Controls.Add(this.chkTOS);
			this.tpCreateAcount.Controls.Add(this.pzLine5);
			this.tpCreateAcount.Controls.Add(this.chkRegSendNewsletter);
			this.tpCreateAcount.Controls.Add(this.txtRegPwd1);
			this.tpCreateAcount.Controls.Add(this.lblCapRegPwd1);
			this.tpCreateAcount.Controls.Add(this.txtRegPwd2);
			this.tpCreateAcount.Controls.Add(this.lblCapRegPwd2);
			this.tpCreateAcount.Controls.Add(this.btnRegCancel);
			this.tpCreateAcount.Controls.Add(this.btnRegRegister);
			this.tpCreateAcount.Controls.Add(this.pzLine3);
			this.tpCreateAcount.Controls.Add(this.txtRegMail);
			this.tpCreateAcount.Controls.Add(this.txtRegUsername);
			this.tpCreateAcount.Controls.Add(this.lblCapRegMail);
			this.tpCreateAcount.Controls.Add(this.lblCapRegUser);
			this.tpCreateAcount.Controls.Add(this.pzLine4);
			this.tpCreateAcount.Controls.Add(this.lblHeadRegister);
			this.tpCreateAcount.Location = new System.Drawing.Point(4, 27);
			this.tpCreateAcount.Name = "tpCreateAcount";
			this.tpCreateAcount.Size = new System.Drawing.Size(355, 325);
			this.tpCreateAcount.TabIndex = 1;
			this.tpCreateAcount.Text = "Create new account";
			this.tpCreateAcount.Visible = false;
			// 
			// linkReadTOS
			// 
			this.linkReadTOS.Location = new System.Drawing.Point(180, 248);
			this.linkReadTOS.Name = "linkReadTOS";
			this.linkReadTOS.Size = new System.Drawing.Size(160, 20);
			this.linkReadTOS.TabIndex = 20;
			this.linkReadTOS.TabStop = true;
			this.linkReadTOS.Text = "Read &Terms of Use";
			this.linkReadTOS.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.linkReadTOS.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkReadTOS_LinkClicked);
			// 
			// chkTOS
			// 
			this.chkTOS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.errorProvider.SetIconPadding(this.chkTOS, -18);
			this.chkTOS.Location = new System.Drawing.Point(16, 226);
			this.chkTOS.Name = "chkTOS";
			this.chkTOS.Size = new System.Drawing.Size(324, 16);
			this.chkTOS.TabIndex = 19;
			this.chkTOS.Text = "I agree to the Jalnelin Terms of Use";
			this.chkTOS.CheckedChanged += new System.EventHandler(this.chkTOS_CheckedChanged);
			// 
			// pzLine5
			// 
			this.pzLine5.LighterColorIsTop = true;
			this.pzLine5.Location = new System.Drawing.Point(15, 215);
			this.pzLine5.Name = "pzLine5";
			this.pzLine5.Size = new System.Drawing.Size(325, 1);
			this.pzLine5.TabIndex = 25;
			this.pzLine5.TabStop = false;
			this.pzLine5.Text = "pzLine5";
			// 
			// chkRegSendNewsletter
			// 
			this.chkRegSendNewsletter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkRegSendNewsletter.Location = new System.Drawing.Point(16, 188);
			this.chkRegSendNewsletter.Name = "chkRegSendNewsletter";
			this.chkRegSendNewsletter.Size = new System.Drawing.Size(324, 16);
			this.chkRegSendNewsletter.TabIndex = 18;
			this.chkRegSendNewsletter.Text = "&Keep me posted via e-mail on what\'s new";
			// 
			// txtRegPwd1
			// 
			this.errorProvider.SetIconPadding(this.txtRegPwd1, -18);
			this.txtRegPwd1.Location = new System.Drawing.Point(132, 118);
			this.txtRegPwd1.Name = "txtRegPwd1";
			this.txtRegPwd1.PasswordChar = '*';
			this.txtRegPwd1.Size = new System.Drawing.Size(207, 20);
			this.txtRegPwd1.TabIndex = 16;
			this.txtRegPwd1.Text = "";
			this.txtRegPwd1.TextChanged += new System.EventHandler(this.txtRegPwd1_TextChanged);
			// 
			// lblCapRegPwd1
			// 
			this.lblCapRegPwd1.Location = new System.Drawing.Point(16, 121);
			this.lblCapRegPwd1.Name = "lblCapRegPwd1";
			this.lblCapRegPwd1.Size = new System.Drawing.Size(144, 20);
			this.lblCapRegPwd1.TabIndex = 22;
			this.lblCapRegPwd1.Text = "Password:";
			// 
			// txtRegPwd2
			// 
			this.errorProvider.SetIconPadding(this.txtRegPwd2, -18);
			this.txtRegPwd2.Location = new System.Drawing.Point(132, 146);
			this.txtRegPwd2.Name = "txtRegPwd2";
			this.txtRegPwd2.PasswordChar = '*';
			this.txtRegPwd2.Size = new System.Drawing.Size(207, 20);
			this.txtRegPwd2.TabIndex = 17;
			this.txtRegPwd2.Text = "";
			this.txtRegPwd2.TextChanged += new System.EventHandler(this.txtRegPwd2_TextChanged);
			// 
			// lblCapRegPwd2
			// 
			this.lblCapRegPwd2.Location = new System.Drawing.Point(16, 149);
			this.lblCapRegPwd2.Name = "lblCapRegPwd2";
			this.lblCapRegPwd2.Size = new System.Drawing.Size(144, 20);
			this.lblCapRegPwd2.TabIndex = 20;
			this.lblCapRegPwd2.Text = "Confirm password:";
			// 
			// btnRegCancel
			// 
			this.btnRegCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnRegCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnRegCancel.Location = new System.Drawing.Point(120, 288);
			this.btnRegCancel.Name = "btnRegCancel";
			this.btnRegCancel.Size = new System.Drawing.Size(92, 24);
			this.btnRegCancel.TabIndex = 22;
			this.btnRegCancel.Text = "&Cancel";
			this.btnRegCancel.Click += new System.EventHandler(this.btnRegCancel_Click);
			// 
			// btnRegRegister
			// 
			this.btnRegRegister.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnRegRegister.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnRegRegister.Location = new System.Drawing.Point(16, 288);
			this.btnRegRegister.Name = "btnRegRegister";
			this.btnRegRegister.Size = new System.Drawing.Size(92, 24);
			this.btnRegRegister.TabIndex = 21;
			this.btnRegRegister.Text = "&Register";
			this.btnRegRegister.Click += new System.EventHandler(this.btnRegRegister_Click);
			// 
			// pzLine3
			// 
			this.pzLine3.LighterColorIsTop = true;
			this.pzLine3.Location = new System.Drawing.Point(15, 179);
			this.pzLine3.Name = "pzLine3";
			this.pzLine3.Size = new System.Drawing.Size(325, 1);
			this.pzLine3.TabIndex = 16;
			this.pzLine3.TabStop = false;
			this.pzLine3.Text = "pzLine3";
			// 
			// txtRegMail
			// 
			this.errorProvider.SetIconPadding(this.txtRegMail, -18);
			this.txtRegMail.Location = new System.Drawing.Point(132, 90);
			this.txtRegMail.Name = "txtRegMail";
			this.txtRegMail.Size = new System.Drawing.Size(207, 20);
			this.txtRegMail.TabIndex = 15;
			this.txtRegMail.Text = "";
			this.txtRegMail.TextChanged += new System.EventHandler(this.txtRegMail_TextChanged);
			// 
			// txtRegUsername
			// 
			this.errorProvider.SetIconPadding(this.txtRegUsername, -18);
			this.txtRegUsername.Location = new System.Drawing.Point(132, 62);
			this.txtRegUsername.Name = "txtRegUsername";
			this.txtRegUsername.Size = new System.Drawing.Size(207, 20);
			this.txtRegUsername.TabIndex = 14;
			this.txtRegUsername.Text = "";
			this.txtRegUsername.TextChanged += new System.EventHandler(this.txtRegUsername_TextChanged);
			// 
			// lblCapRegMail
			// 
			this.lblCapRegMail.Location = new System.Drawing.Point(16, 94);
			this.lblCapRegMail.Name = "lblCapRegMail";
			this.lblCapRegMail.Size = new System.Drawing.Size(144, 20);
			this.lblCapRegMail.TabIndex = 13;
			this.lblCapRegMail.Text = "E-mail:";
			// 
			// lblCapRegUser
			// 
			this.lblCapRegUser.Location = new System.Drawing.Point(16, 66);
			this.lblCapRegUser.Name = "lblCapRegUser";
			this.lblCapRegUser.Size = new System.Drawing.Size(144, 20);
			this.lblCapRegUser.TabIndex = 12;
			this.lblCapRegUser.Text = "Username:";
			// 
			// pzLine4
			// 
			this.pzLine4.LighterColorIsTop = true;
			this.pzLine4.Location = new System.Drawing.Point(14, 54);
			this.pzLine4.Name = "pzLine4";
			this.pzLine4.Size = new System.Drawing.Size(325, 1);
			this.pzLine4.TabIndex = 11;
			this.pzLine4.TabStop = false;
			this.pzLine4.Text = "pzLine4";
			// 
			// lblHeadRegister
			// 
			this.lblHeadRegister.Location = new System.Drawing.Point(16, 12);
			this.lblHeadRegister.Name = "lblHeadRegister";
			this.lblHeadRegister.Size = new System.Drawing.Size(332, 28);
			this.lblHeadRegister.TabIndex = 10;
			this.lblHeadRegister.Text = "Register with Jalnelin";
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider.ContainerControl = this;
			// 
			// WdgEditAccount
			// 
			this.Controls.Add(this.tabMain);
			this.Name = "WdgEditAccount";
			this.Size = new System.Drawing.Size(363, 356);
			this.tabMain.ResumeLayout(false);
			this.tpExistingAccount.ResumeLayout(false);
			this.tpCreateAcount.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Resets both tabs. The login name is prefilled from Settings and the passwords are
		/// blanked. The newsletter box is rechecked, while the Terms of Use box keeps its state.
		/// </summary>
		public void Clear() {
			txtUsername.Text = Settings.UserName;
			txtPassword.Text = "";

			_allowEmptyPwd = Settings.Password.Length > 0;

			txtRegUsername.Text = "";
			txtRegMail.Text = "";
			txtRegPwd1.Text = "";
			txtRegPwd2.Text = "";

			chkRegSendNewsletter.Checked = true;

			// Every handler is run so error icons and button states match the reset fields. The
			// Terms of Use box is not reset, but its handler still resyncs its bit.
			EventArgs e = new EventArgs();
			// Assigning Text raises TextChanged only when the value actually changes, so these
			// direct calls also cover fields that already held their reset value.
			txtUsername_TextChanged(txtUsername, e);
			txtPassword_TextChanged(txtPassword, e);

			txtRegUsername_TextChanged(txtRegUsername, e);
			txtRegMail_TextChanged(txtRegMail, e);
			txtRegPwd1_TextChanged(txtRegPwd1, e);
			txtRegPwd2_TextChanged(txtRegPwd2, e);
			chkTOS_CheckedChanged(chkTOS, e);
		}

		private void txtUsername_TextChanged(object sender, EventArgs e) {
			Result r = Validator.ValidateNickname(txtUsername.Text, false);
			errorProvider.SetError(txtUsername, r.Message);

			// The password rule depends on this flag, so the password is checked again whenever
			// the username changes. The empty-password allowance holds only while the typed name
			// equals the stored one.
			_allowEmptyPwd = (txtUsername.Text == Settings.UserName);
			txtPassword_TextChanged(txtPassword, e);

			EnableLogin(r.Success, EditAccountLoginValidation.InvalidName);
		}

		private void txtPassword_TextChanged(object sender, EventArgs e) {
			// The field is passed as both arguments, so only the single-password rules apply here.
			// The confirmation check in txtRegPwd2_TextChanged pairs two different fields.
			Result r = Validator.ValidatePassword(txtPassword.Text, txtPassword.Text, _allowEmptyPwd);
			errorProvider.SetError(txtPassword, r.Message);

			EnableLogin(r.Success, EditAccountLoginValidation.InvalidPassword);
		}

		private void linkForgotPassword_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			Tasks.OpenJalnelinSite("lostpassword");
		}

		private void btnLogin_Click(object sender, System.EventArgs e) {
			// The wait cursor stays up for the whole Tasks.Connect call, and the default cursor is
			// restored afterwards whether or not the connection succeeded.
			this.Cursor = Cursors.WaitCursor;
			Settings.UserName = txtUsername.Text;
			// A blank password under that allowance keeps the stored password. Otherwise the typed
			// text replaces it, even when empty.
			if (!_allowEmptyPwd || txtPassword.Text.Length > 0) {
				Settings.Password = txtPassword.Text;
			}
			// The panel hides only on success, which keeps the fields in place for a retry.
			bool success = Tasks.Connect();
			this.Cursor = Cursors.Default;
			if (success) {
				this.Hide();
			}
		}

		private void bntCancel_Click(object sender, EventArgs e) {
			this.Hide();
		}

		/// <summary>
		/// Each failing field owns one bit. A valid result clears only that bit, and the button is
		/// enabled only when no bit is left. For example, with InvalidName set, a valid password
		/// still leaves Login disabled.
		/// </summary>
		private void EnableLogin(bool valid, EditAccountLoginValidation flags) {
			if (valid) {
				_loginValidation &= ~flags;
			} else {
				_loginValidation |= flags;
			}

			btnLogin.Enabled = (_loginValidation == EditAccountLoginValidation.Valid);
		}

		private void txtRegUsername_TextChanged(object sender, EventArgs e) {
			// The registration name check passes true where the login check passes false, so the
			// same name can pass on one tab and fail on the other.
			Result r = Validator.ValidateNickname(txtRegUsername.Text, true);
			errorProvider.SetError(txtRegUsername, r.Message);

			EnableRegister(r.Success, EditAccountRegisterValidation.InvalidName);
		}

		private void txtRegMail_TextChanged(object sender, EventArgs e) {
			Result r = Validator.ValidateEmail(txtRegMail.Text);
			errorProvider.SetError(txtRegMail, r.Message);

			EnableRegister(r.Success, EditAccountRegisterValidation.InvalidEmail);
		}

		private void txtRegPwd1_TextChanged(object sender, EventArgs e) {
			Result r = Validator.ValidatePassword(txtRegPwd1.Text, txtRegPwd1.Text, false);
			errorProvider.SetError(txtRegPwd1, r.Message);

			EnableRegister(r.Success, EditAccountRegisterValidation.InvalidPassword);

			// The confirmation check compares against this field, so it is rerun here to follow
			// edits to the first password.
			txtRegPwd2_TextChanged(txtRegPwd2, e);
		}

		private void txtRegPwd2_TextChanged(object sender, EventArgs e) {
			// Both password handlers drive the same InvalidPassword bit, so whichever check runs
			// last decides it.
			Result r = Validator.ValidatePassword(txtRegPwd1.Text, txtRegPwd2.Text, false);
			errorProvider.SetError(txtRegPwd2, r.Message);

			EnableRegister(r.Success, EditAccountRegisterValidation.InvalidPassword);
		}

		private void btnRegRegister_Click(object sender, EventArgs e) {
			this.Cursor = Cursors.WaitCursor;
			// Credentials are saved before the server call, so they stay saved even if
			// registration fails.
			Settings.UserName = txtRegUsername.Text;
			Settings.Password = txtRegPwd1.Text;
			// Settings.Password was just set from txtRegPwd1, so it is the same text the user
			// typed.
			if (Tasks.RegisterUser(txtRegUsername.Text, Settings.Password, txtRegMail.Text, chkRegSendNewsletter.Checked)) {
				// The result of Connect is not checked here. The control hides after a successful
				// registration even if the connection that follows fails.
				Tasks.Connect();
				this.Hide();
			}
			this.Cursor = Cursors.Default;
		}

		private void btnRegCancel_Click(object sender, EventArgs e) {
			this.Hide();
		}

		/// <summary>
		/// This works like EnableLogin, with the register tab's four bits. For example, with name,
		/// e-mail and both passwords valid but the Terms of Use box unchecked, NoTOS stays set and
		/// Register stays disabled. Checking the box clears that bit and enables it.
		/// </summary>
		private void EnableRegister(bool valid, EditAccountRegisterValidation flags) {
			if (valid) {
				_registerValidation &= ~flags;
			} else {
				_registerValidation |= flags;
			}

			btnRegRegister.Enabled = (_registerValidation == EditAccountRegisterValidation.Valid);
		}

		private void linkReadTOS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			// This opens a path on the project site through Tasks, just as the forgotten-password
			// link does.
			Tasks.OpenJalnelinSite("info/terms/");
		}

		private void chkTOS_CheckedChanged(object sender, EventArgs e) {
			// An empty string removes the error icon.
			errorProvider.SetError(chkTOS, chkTOS.Checked ? "" : "Please agree to the Terms of Use");

			// The checked state itself serves as the validity result, so unchecking the box sets
			// NoTOS again and disables Register.
			EnableRegister(chkTOS.Checked, EditAccountRegisterValidation.NoTOS);
		}
	}
}
