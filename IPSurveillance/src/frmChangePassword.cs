/*
 * Modal dialog that changes the logged-in user's password in the USERS table over OleDb. The
 * constructor lays out the controls, then replaces the designer text with ISResource strings. OK
 * runs the checks and does its reads and writes through one connection, opened and closed around
 * each command. On success it sets DialogResult to OK, while Cancel closes the dialog through its
 * button's DialogResult.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

using IPSurveillance.Utils;

namespace IPSurveillance
{
	/// <summary>
	/// Changes the password of the logged-in user. The old password must match the USERS row and
	/// the new one must be typed twice alike before the row is updated.
	/// </summary>
	public class frmChangePassword : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblOldPwd;
		private System.Windows.Forms.Label lblNewPwd;
		private System.Windows.Forms.Label lblConfirmPwd;
		private System.Windows.Forms.TextBox txtOldPwd;
		private System.Windows.Forms.TextBox txtNewPwd;
		private System.Windows.Forms.TextBox txtConfirmPwd;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel panel1;

		public frmChangePassword()
		{
			InitializeComponent();
			InitializeRes();
			// Turns off automatic scaling, so the controls keep the pixel sizes set in
			// InitializeComponent.
			this.AutoScaleMode = AutoScaleMode.None;
		}

		private void InitializeRes()
		{
			lblOldPwd.Text = ISResource.frmChangePasswordI1;
			lblNewPwd.Text = ISResource.frmChangePasswordI2;
			lblConfirmPwd.Text = ISResource.frmChangePasswordI3;
			btnOK.Text = ISResource.commonWord_OK;
			btnCancel.Text = ISResource.commonWord_Cancel;
			this.Text = ISResource.frmChangePasswordU1 + " - " + StaticData.USER_ID;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblOldPwd = new System.Windows.Forms.Label();
			this.txtOldPwd = new System.Windows.Forms.TextBox();
			this.lblNewPwd = new System.Windows.Forms.Label();
			this.txtNewPwd = new System.Windows.Forms.TextBox();
			this.lblConfirmPwd = new System.Windows.Forms.Label();
			this.txtConfirmPwd = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.lblOldPwd);
			this.panel1.Controls.Add(this.txtOldPwd);
			this.panel1.Controls.Add(this.lblNewPwd);
			this.panel1.Controls.Add(this.txtNewPwd);
			this.panel1.Controls.Add(this.lblConfirmPwd);
			this.panel1.Controls.Add(this.txtConfirmPwd);
			this.panel1.Location = new System.Drawing.Point(8, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(328, 112);
			this.panel1.TabIndex = 0;
			// 
			// lblOldPwd
			// 
			this.lblOldPwd.Location = new System.Drawing.Point(8, 14);
			this.lblOldPwd.Name = "lblOldPwd";
			this.lblOldPwd.Size = new System.Drawing.Size(130, 20);
			this.lblOldPwd.TabIndex = 0;
			this.lblOldPwd.Text = "Old Password :";
			this.lblOldPwd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtOldPwd
			// 
			this.txtOldPwd.Location = new System.Drawing.Point(144, 14);
			this.txtOldPwd.MaxLength = 20;
			this.txtOldPwd.Name = "txtOldPwd";
			this.txtOldPwd.PasswordChar = '*';
			this.txtOldPwd.Size = new System.Drawing.Size(168, 21);
			this.txtOldPwd.TabIndex = 1;
			// 
			// lblNewPwd
			// 
			this.lblNewPwd.Location = new System.Drawing.Point(8, 44);
			this.lblNewPwd.Name = "lblNewPwd";
			this.lblNewPwd.Size = new System.Drawing.Size(130, 20);
			this.lblNewPwd.TabIndex = 2;
			this.lblNewPwd.Text = "New Password :";
			this.lblNewPwd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtNewPwd
			// 
			this.txtNewPwd.Location = new System.Drawing.Point(144, 44);
			this.txtNewPwd.MaxLength = 20;
			this.txtNewPwd.Name = "txtNewPwd";
			this.txtNewPwd.PasswordChar = '*';
			this.txtNewPwd.Size = new System.Drawing.Size(168, 21);
			this.txtNewPwd.TabIndex = 3;
			// 
			// lblConfirmPwd
			// 
			this.lblConfirmPwd.Location = new System.Drawing.Point(8, 74);
			this.lblConfirmPwd.Name = "lblConfirmPwd";
			this.lblConfirmPwd.Size = new System.Drawing.Size(130, 20);
			this.lblConfirmPwd.TabIndex = 4;
			this.lblConfirmPwd.Text = "Confirm Password :";
			this.lblConfirmPwd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtConfirmPwd
			// 
			this.txtConfirmPwd.Location = new System.Drawing.Point(144, 74);
			this.txtConfirmPwd.MaxLength = 20;
			this.txtConfirmPwd.Name = "txtConfirmPwd";
			this.txtConfirmPwd.PasswordChar = '*';
			this.txtConfirmPwd.Size = new System.Drawing.Size(168, 21);
			this.txtConfirmPwd.TabIndex = 5;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(160, 128);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(85, 25);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(251, 128);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(85, 25);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// frmChangePassword
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(344, 161);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmChangePassword";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Change Password";
			this.TopMost = true;
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the warning, then focuses the box and selects its text so the user can retype at
		/// once.
		/// </summary>
		private void ShowAlert(string msg, TextBox focusBox)
		{
			MessageBox.Show(msg, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			focusBox.Focus();
			focusBox.SelectAll();
		}

		/// <summary>
		/// Checks in the order of the boxes: old password given and correct, new password given,
		/// confirmation equal. Only then is the new password written.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// An empty old password is rejected before any database work.
			if (txtOldPwd.Text.Length == 0)
			{
				ShowAlert(ISResource.frmChangePasswordU2, txtOldPwd);
				return;
			}

			OleDbConnection conn = new OleDbConnection(StaticData.DbConnectString);
			try
			{
				// OleDb binds ? placeholders by position, not by name, so parameters must be added
				// in the order the ? marks appear.
				OleDbCommand cmd = new OleDbCommand("Select USER_PWD from USERS where USER_ID = ?;", conn);
				cmd.Parameters.AddWithValue("@USER_ID", StaticData.USER_ID);
				conn.Open();
				object pwd = cmd.ExecuteScalar();
				// The connection is closed right after the read, so it is not held open while the
				// alert boxes wait for the user.
				conn.Close();
				// Null means there is no USERS row for this user and counts as a wrong password.
				// The comparison is exact and case-sensitive, so "Abc" does not match "abc".
				if (pwd == null || (string)pwd != txtOldPwd.Text)
				{
					ShowAlert(ISResource.frmChangePasswordU3, txtOldPwd);
					return;
				}
				if (txtNewPwd.Text.Length == 0)
				{
					ShowAlert(ISResource.frmChangePasswordU4, txtNewPwd);
					return;
				}
				if (txtNewPwd.Text != txtConfirmPwd.Text)
				{
					ShowAlert(ISResource.frmChangePasswordU5, txtConfirmPwd);
					return;
				}

				cmd = new OleDbCommand("Update USERS Set USER_PWD = ? where USER_ID = ?;", conn);
				cmd.Parameters.AddWithValue("@USER_PWD", txtNewPwd.Text);
				cmd.Parameters.AddWithValue("@USER_ID", StaticData.USER_ID);
				conn.Open();
				cmd.ExecuteNonQuery();
				conn.Close();
			}
			catch (OleDbException ex)
			{
				// The connection may be open or closed when the error arrives, depending on which
				// step failed.
				if (conn.State != ConnectionState.Closed)
				{
					conn.Close();
				}
				MessageBox.Show(ISResource.commonWord_DbErr + ex.Message, ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				// Returning here keeps the dialog open and skips the success message.
				return;
			}

			MessageBox.Show(ISResource.frmChangePasswordU6, ISResource.frmChangePasswordU1, MessageBoxButtons.OK, MessageBoxIcon.Information);
			// On a modal form, setting DialogResult closes it and hands OK to the ShowDialog
			// caller.
			this.DialogResult = DialogResult.OK;
		}
	}
}
