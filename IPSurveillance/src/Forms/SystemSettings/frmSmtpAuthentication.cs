/*
 * Edits the SMTP login settings in a modal dialog: the constructor loads the given values and
 * greys out the user and password boxes unless login is required. Any later edit marks the dialog
 * as changed. After the dialog closes, the caller reads the result through the read-only
 * properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IPSurveillance.Forms.SystemSettings
{
	/// <summary>
	/// Edits whether the SMTP server requires a login, and its user name and password.
	/// </summary>
	public class frmSmtpAuthentication : Form
	{
		private CheckBox chkRequireAuth;
		private Label lblUser;
		private Label lblPwd;
		private TextBox txtUser;
		private TextBox txtPwd;
		private Button btnOk;
		private Button btnCancel;
		private bool bHasChanged;

		public frmSmtpAuthentication(bool requireAuth, string smtpUser, string smtpPwd)
		{
			InitializeComponent();

			this.Text = ISResource.frmSmtpAuthenticationI01;
			this.chkRequireAuth.Text = ISResource.frmSmtpAuthenticationI02;
			this.lblUser.Text = ISResource.frmSmtpAuthenticationI03;
			this.lblPwd.Text = ISResource.frmSmtpAuthenticationI04;
			this.btnOk.Text = ISResource.commonWord_OK;
			this.btnCancel.Text = ISResource.commonWord_Cancel;

			this.chkRequireAuth.Checked = requireAuth;
			this.txtUser.Text = smtpUser;
			this.txtPwd.Text = smtpPwd;
			this.txtUser.Enabled = this.txtPwd.Enabled = requireAuth;
			// Filling the controls above fires CheckedChanged and TextChanged, which set the flag,
			// so it is cleared last to count only the user's edits.
			this.bHasChanged = false;
		}

		private void InitializeComponent()
		{
			this.chkRequireAuth = new CheckBox();
			this.lblUser = new Label();
			this.lblPwd = new Label();
			this.txtUser = new TextBox();
			this.txtPwd = new TextBox();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();

			this.chkRequireAuth.Location = new Point(16, 14);
			this.chkRequireAuth.Size = new Size(330, 20);
			this.chkRequireAuth.CheckedChanged += new EventHandler(this.chkRequireAuth_CheckedChanged);
			this.lblUser.Location = new Point(16, 48);
			this.lblUser.Size = new Size(110, 18);
			this.lblUser.TextAlign = ContentAlignment.TopRight;
			this.txtUser.Location = new Point(132, 45);
			this.txtUser.Size = new Size(200, 20);
			this.txtUser.MaxLength = 50;
			this.txtUser.TextChanged += new EventHandler(this.Value_Changed);
			this.lblPwd.Location = new Point(16, 78);
			this.lblPwd.Size = new Size(110, 18);
			this.lblPwd.TextAlign = ContentAlignment.TopRight;
			this.txtPwd.Location = new Point(132, 75);
			this.txtPwd.Size = new Size(200, 20);
			this.txtPwd.MaxLength = 50;
			this.txtPwd.PasswordChar = '*';
			this.txtPwd.TextChanged += new EventHandler(this.Value_Changed);
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(156, 112);
			this.btnOk.Size = new Size(85, 24);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(247, 112);
			this.btnCancel.Size = new Size(85, 24);

			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(350, 150);
			this.Controls.AddRange(new Control[] { this.chkRequireAuth, this.lblUser, this.txtUser, this.lblPwd, this.txtPwd, this.btnOk, this.btnCancel });
			this.Font = new Font("Arial", 9F);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void chkRequireAuth_CheckedChanged(object sender, EventArgs e)
		{
			this.txtUser.Enabled = this.txtPwd.Enabled = this.chkRequireAuth.Checked;
			this.bHasChanged = true;
		}

		private void Value_Changed(object sender, EventArgs e)
		{
			this.bHasChanged = true;
		}

		/// <summary>
		/// True once any value was edited since the dialog opened.
		/// </summary>
		public bool HasChanged
		{
			get { return this.bHasChanged; }
		}

		public bool RequireAuth
		{
			get { return this.chkRequireAuth.Checked; }
		}

		public string SmtpUser
		{
			// The user name is trimmed, but the password is returned exactly as typed.
			get { return this.txtUser.Text.Trim(); }
		}

		public string SmtpPwd
		{
			get { return this.txtPwd.Text; }
		}
	}
}
