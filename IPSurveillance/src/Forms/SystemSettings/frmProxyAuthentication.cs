/*
 * Edits the credentials of a WebProxy owned by the caller, writing them onto that object only when
 * OK passes validation; Cancel writes nothing. The constructor copies the current settings into
 * the controls, then runs the checkbox handler once so the fields' enabled state matches the
 * checkbox.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;

namespace IPSurveillance.Forms.SystemSettings
{
	/// <summary>
	/// Sets the credentials of the given proxy when closed with OK: the default credentials or a user,
	/// password and domain.
	/// </summary>
	public class frmProxyAuthentication : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox chkUseDefault;
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label lblConfirm;
		private System.Windows.Forms.TextBox txtConfirm;
		private System.Windows.Forms.Label lblDomain;
		private System.Windows.Forms.TextBox txtDomain;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		private WebProxy m_WebProxy;

		public frmProxyAuthentication(WebProxy wp)
		{
			InitializeComponent();
			InitializeRes();
			AutoScaleMode = AutoScaleMode.None;
			m_WebProxy = wp;
			chkUseDefault.Checked = wp.UseDefaultCredentials;
			NetworkCredential nc = wp.Credentials as NetworkCredential;
			// Fields are filled only for a NetworkCredential while default credentials are off.
			// The password goes into both boxes so an unchanged password passes the confirm check.
			if (!wp.UseDefaultCredentials && nc != null)
			{
				txtUserName.Text = nc.UserName;
				txtPassword.Text = nc.Password;
				txtConfirm.Text = nc.Password;
				txtDomain.Text = nc.Domain;
			}
			// Setting Checked raises CheckedChanged only when the value changes, so a value that
			// stays false would not run the handler; calling it directly keeps the fields in step
			// either way.
			chkUseDefault_CheckedChanged(chkUseDefault, EventArgs.Empty);
		}

		private void InitializeRes()
		{
			Text = ISResource.frmProxyAuthenticationI01;
			chkUseDefault.Text = ISResource.frmProxyAuthenticationI02;
			lblUserName.Text = ISResource.frmProxyAuthenticationI03;
			lblPassword.Text = ISResource.frmProxyAuthenticationI04;
			lblDomain.Text = ISResource.frmProxyAuthenticationI05;
			lblConfirm.Text = ISResource.frmProxyAuthenticationI06;
			btnOK.Text = ISResource.commonWord_OK;
			btnCancel.Text = ISResource.commonWord_Cancel;
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.chkUseDefault = new System.Windows.Forms.CheckBox();
			this.lblUserName = new System.Windows.Forms.Label();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblConfirm = new System.Windows.Forms.Label();
			this.txtConfirm = new System.Windows.Forms.TextBox();
			this.lblDomain = new System.Windows.Forms.Label();
			this.txtDomain = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// chkUseDefault
			// 
			this.chkUseDefault.Location = new System.Drawing.Point(12, 10);
			this.chkUseDefault.Name = "chkUseDefault";
			this.chkUseDefault.Size = new System.Drawing.Size(290, 22);
			this.chkUseDefault.TabIndex = 0;
			this.chkUseDefault.Text = "Use default credentials";
			this.chkUseDefault.CheckedChanged += new System.EventHandler(this.chkUseDefault_CheckedChanged);
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point(12, 43);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(120, 18);
			this.lblUserName.TabIndex = 1;
			this.lblUserName.Text = "User Name :";
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new System.Drawing.Point(138, 40);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(164, 21);
			this.txtUserName.TabIndex = 2;
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(12, 72);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(120, 18);
			this.lblPassword.TabIndex = 3;
			this.lblPassword.Text = "Password :";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(138, 69);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(164, 21);
			this.txtPassword.TabIndex = 4;
			// 
			// lblConfirm
			// 
			this.lblConfirm.Location = new System.Drawing.Point(12, 101);
			this.lblConfirm.Name = "lblConfirm";
			this.lblConfirm.Size = new System.Drawing.Size(120, 18);
			this.lblConfirm.TabIndex = 5;
			this.lblConfirm.Text = "Confirm Password :";
			// 
			// txtConfirm
			// 
			this.txtConfirm.Location = new System.Drawing.Point(138, 98);
			this.txtConfirm.Name = "txtConfirm";
			this.txtConfirm.PasswordChar = '*';
			this.txtConfirm.Size = new System.Drawing.Size(164, 21);
			this.txtConfirm.TabIndex = 6;
			// 
			// lblDomain
			// 
			this.lblDomain.Location = new System.Drawing.Point(12, 130);
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.Size = new System.Drawing.Size(120, 18);
			this.lblDomain.TabIndex = 7;
			this.lblDomain.Text = "Domain :";
			// 
			// txtDomain
			// 
			this.txtDomain.Location = new System.Drawing.Point(138, 127);
			this.txtDomain.Name = "txtDomain";
			this.txtDomain.Size = new System.Drawing.Size(164, 21);
			this.txtDomain.TabIndex = 8;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(126, 162);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(85, 25);
			this.btnOK.TabIndex = 9;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(217, 162);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(85, 25);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			// 
			// frmProxyAuthentication
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.LightBlue;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(314, 198);
			this.Controls.Add(this.chkUseDefault);
			this.Controls.Add(this.lblUserName);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.lblConfirm);
			this.Controls.Add(this.txtConfirm);
			this.Controls.Add(this.lblDomain);
			this.Controls.Add(this.txtDomain);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmProxyAuthentication";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Proxy Authentication";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void chkUseDefault_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabled fields keep their text, but OK ignores it while the box is checked.
			bool enabled = !chkUseDefault.Checked;
			lblUserName.Enabled = txtUserName.Enabled = enabled;
			lblPassword.Enabled = txtPassword.Enabled = enabled;
			lblConfirm.Enabled = txtConfirm.Enabled = enabled;
			lblDomain.Enabled = txtDomain.Enabled = enabled;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (chkUseDefault.Checked)
			{
				m_WebProxy.UseDefaultCredentials = true;
			}
			else
			{
				string strMsg = null;
				TextBox txtFocus = null;
				// Only the first failing check is reported: a blank user name with mismatched
				// passwords shows just the name message. The password is not trimmed, so spaces
				// count and must match exactly.
				if (txtUserName.Text.Trim() == "")
				{
					strMsg = ISResource.frmProxyAuthenticationU01;
					txtFocus = txtUserName;
				}
				else if (txtPassword.Text == "")
				{
					strMsg = ISResource.frmProxyAuthenticationU03;
					txtFocus = txtPassword;
				}
				else if (txtPassword.Text != txtConfirm.Text)
				{
					strMsg = ISResource.frmProxyAuthenticationU02;
					txtFocus = txtConfirm;
				}
				if (strMsg != null)
				{
					MessageBox.Show(strMsg, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtFocus.Focus();
					return;
				}
				// User name and domain are trimmed; the domain may be empty.
				m_WebProxy.Credentials = new NetworkCredential(txtUserName.Text.Trim(), txtPassword.Text, txtDomain.Text.Trim());
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
