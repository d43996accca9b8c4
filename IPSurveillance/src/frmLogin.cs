/*
 * Modal login dialog that looks up the typed user ID in the USERS table through an OLE DB
 * connection built from the "IPSurveillance" connection string. It compares the stored password
 * with the typed one. On a match it records the user's authority and closes with DialogResult.OK.
 * Afterwards the caller reads the authority through GetUserAuthorityType and can reuse the same
 * connection object through GetDbConnectObject.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

using IPSurveillance.Utils;

namespace IPSurveillance
{
	/// <summary>
	/// Checks a user ID and password against the USERS table. OK closes the dialog only for a
	/// matching pair; Cancel or the close box gives DialogResult.Cancel.
	/// </summary>
	public class frmLogin : System.Windows.Forms.Form
	{
		private OleDbConnection conn;
		/// <summary>
		/// Set only in the match branch of btnOK_Click, so a cancelled login leaves it None.
		/// </summary>
		private StaticData.AuthorityType mAuthority = StaticData.AuthorityType.None;
		protected string msErrorMsg;

		public System.Windows.Forms.TextBox txtUSER_ID;
		protected System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label lblUserID;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel panel1;

		public frmLogin()
		{
			InitializeComponent();
			InitializeRes();
			// Turns off automatic scaling, so the designer's pixel sizes stay as set.
			this.AutoScaleMode = AutoScaleMode.None;
			// The connection is created here but not opened; each OK click opens it, and closing
			// the reader closes it again.
			conn = new OleDbConnection(ConfigurationManager.ConnectionStrings["IPSurveillance"].ConnectionString);
		}

		private void InitializeRes()
		{
			lblUserID.Text = ISResource.frmLogin_frmUnlock_I1;
			lblPassword.Text = ISResource.frmLogin_frmUnlock_I2;
			btnOK.Text = ISResource.commonWord_OK;
			btnCancel.Text = ISResource.commonWord_Cancel;
			this.Text = StaticData.INISettings.AppProductShortName + " " + ISResource.frmLogin_frmUnlock_I3;
			msErrorMsg = ISResource.frmLogin_frmUnlock_U1;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblUserID = new System.Windows.Forms.Label();
			this.txtUSER_ID = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.lblUserID);
			this.panel1.Controls.Add(this.txtUSER_ID);
			this.panel1.Controls.Add(this.lblPassword);
			this.panel1.Controls.Add(this.txtPassword);
			this.panel1.Location = new System.Drawing.Point(8, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(298, 82);
			this.panel1.TabIndex = 0;
			// 
			// lblUserID
			// 
			this.lblUserID.Location = new System.Drawing.Point(8, 14);
			this.lblUserID.Name = "lblUserID";
			this.lblUserID.Size = new System.Drawing.Size(100, 20);
			this.lblUserID.TabIndex = 0;
			this.lblUserID.Text = "User ID :";
			this.lblUserID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtUSER_ID
			// 
			this.txtUSER_ID.Location = new System.Drawing.Point(114, 14);
			this.txtUSER_ID.MaxLength = 20;
			this.txtUSER_ID.Name = "txtUSER_ID";
			this.txtUSER_ID.Size = new System.Drawing.Size(168, 21);
			this.txtUSER_ID.TabIndex = 1;
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(8, 46);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(100, 20);
			this.lblPassword.TabIndex = 2;
			this.lblPassword.Text = "Password :";
			this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(114, 46);
			this.txtPassword.MaxLength = 20;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(168, 21);
			this.txtPassword.TabIndex = 3;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(130, 98);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(85, 25);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(221, 98);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(85, 25);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// frmLogin
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(314, 131);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLogin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Login";
			this.TopMost = true;
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		public StaticData.AuthorityType GetUserAuthorityType()
		{
			return mAuthority;
		}

		public OleDbConnection GetDbConnectObject()
		{
			return conn;
		}

		/// <summary>
		/// The user ID is matched by the database; the password must match exactly. A failed try
		/// clears the password and keeps the dialog open.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			bool isOK = false;
			// OLE DB binds ? markers by position, so the name "@USER_ID" does not matter and only
			// the order of parameters counts.
			OleDbCommand cmd = new OleDbCommand("Select USER_PWD, AUTHORITY from USERS where USER_ID = ?;", conn);
			cmd.Parameters.AddWithValue("@USER_ID", txtUSER_ID.Text);
			try
			{
				conn.Open();
				// CloseConnection makes dr.Close() close conn too, so the next click can call Open
				// again.
				OleDbDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				// Short-circuit: the password is read only if a row came back, so an unknown user
				// ID counts as a failed login. Only the first returned row is checked.
				if (dr.Read() && (string)dr["USER_PWD"] == txtPassword.Text)
				{
					// The boxed value is unboxed as short, its exact type, before it is converted
					// to the enum.
					mAuthority = (StaticData.AuthorityType)(short)dr["AUTHORITY"];
					isOK = true;
				}
				dr.Close();
			}
			catch (OleDbException ex)
			{
				// The error may come after Open succeeded, so the connection is closed to leave it
				// ready for the next try.
				if (conn.State != ConnectionState.Closed)
				{
					conn.Close();
				}
				MessageBox.Show(ISResource.commonWord_DbErr + ex.Message, ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			if (isOK)
			{
				// Setting DialogResult on a modal form closes it.
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				MessageBox.Show(msErrorMsg, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				txtPassword.Text = "";
				txtPassword.Focus();
			}
		}
	}
}
