/*
 * Lists the USERS rows in a list view and lets an operator add, edit and remove users, keeping at
 * least one Admin and never removing the logged-in user. Every change is built by NewCommand,
 * which binds values to positional ? markers, and is run by Execute on the one shared connection.
 * On success, SelectUser reloads the list from the database and reselects the row. The list view
 * is the in-memory copy that FindUser and AdminCount check, with each item's Tag holding its
 * AuthorityType. Any database error closes the connection and shows a message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

using IPSurveillance.Utils;

namespace IPSurveillance.Forms.SystemSettings
{
	/// <summary>
	/// Adds, changes and removes the users the login checks (USERS) and their authority. Each user also
	/// gets the USER_SET row that keeps its display settings.
	/// </summary>
	public class frmAuthoritySetup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox gbxUsers;
		private System.Windows.Forms.ListView lvwUsers;
		private System.Windows.Forms.ColumnHeader colUserID;
		private System.Windows.Forms.ColumnHeader colAuthority;
		private System.Windows.Forms.Label lblUserID;
		private System.Windows.Forms.TextBox txtUserID;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label lblConfirm;
		private System.Windows.Forms.TextBox txtConfirm;
		private System.Windows.Forms.Label lblAuthority;
		private System.Windows.Forms.ComboBox cboAuthority;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// One connection shared by every query. Each operation opens it, and it is closed by the
		/// reader's CommandBehavior.CloseConnection, by Execute, or by ShowDbError on failure.
		/// </summary>
		private OleDbConnection conn;

		public frmAuthoritySetup()
		{
			InitializeComponent();
			InitializeRes();
			AutoScaleMode = AutoScaleMode.None;
			conn = new OleDbConnection(StaticData.DbConnectString);
			// The combo holds the enum values themselves, so lvwUsers_SelectedIndexChanged can
			// select by an item's Tag. Keep this order in line with the enum's numeric values,
			// because btnAdd_Click stores the list position as AUTHORITY.
			cboAuthority.Items.AddRange(new object[] { StaticData.AuthorityType.Admin, StaticData.AuthorityType.Operator, StaticData.AuthorityType.Viewer });
			LoadUsers();
		}

		private void InitializeRes()
		{
			Text = ISResource.frmAuthoritySetupI01;
			lblUserID.Text = ISResource.frmAuthoritySetupI02;
			lblPassword.Text = ISResource.frmAuthoritySetupI03;
			lblConfirm.Text = ISResource.frmAuthoritySetupI04;
			lblAuthority.Text = ISResource.frmAuthoritySetupI05;
			gbxUsers.Text = ISResource.frmAuthoritySetupI06;
			btnRemove.Text = ISResource.frmAuthoritySetupI07;
			btnAdd.Text = ISResource.frmAuthoritySetup_AEBtn1;
			btnEdit.Text = ISResource.frmAuthoritySetup_AEBtn2;
			btnClose.Text = ISResource.commonWord_Close;
			// Column headers reuse the label texts without trailing spaces and colons, e.g. "User
			// ID :" becomes "User ID".
			colUserID.Text = ISResource.frmAuthoritySetupI02.TrimEnd(' ', ':');
			colAuthority.Text = ISResource.frmAuthoritySetupI05.TrimEnd(' ', ':');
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
			this.gbxUsers = new System.Windows.Forms.GroupBox();
			this.lvwUsers = new System.Windows.Forms.ListView();
			this.colUserID = new System.Windows.Forms.ColumnHeader();
			this.colAuthority = new System.Windows.Forms.ColumnHeader();
			this.lblUserID = new System.Windows.Forms.Label();
			this.txtUserID = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblConfirm = new System.Windows.Forms.Label();
			this.txtConfirm = new System.Windows.Forms.TextBox();
			this.lblAuthority = new System.Windows.Forms.Label();
			this.cboAuthority = new System.Windows.Forms.ComboBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.gbxUsers.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbxUsers
			// 
			this.gbxUsers.Controls.Add(this.lvwUsers);
			this.gbxUsers.Location = new System.Drawing.Point(12, 8);
			this.gbxUsers.Name = "gbxUsers";
			this.gbxUsers.Size = new System.Drawing.Size(260, 248);
			this.gbxUsers.TabIndex = 0;
			this.gbxUsers.TabStop = false;
			this.gbxUsers.Text = "User List";
			// 
			// lvwUsers
			// 
			this.lvwUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colUserID,
            this.colAuthority});
			this.lvwUsers.FullRowSelect = true;
			this.lvwUsers.HideSelection = false;
			this.lvwUsers.Location = new System.Drawing.Point(10, 20);
			this.lvwUsers.MultiSelect = false;
			this.lvwUsers.Name = "lvwUsers";
			this.lvwUsers.Size = new System.Drawing.Size(240, 218);
			this.lvwUsers.TabIndex = 0;
			this.lvwUsers.View = System.Windows.Forms.View.Details;
			this.lvwUsers.SelectedIndexChanged += new System.EventHandler(this.lvwUsers_SelectedIndexChanged);
			// 
			// colUserID
			// 
			this.colUserID.Text = "User ID";
			this.colUserID.Width = 130;
			// 
			// colAuthority
			// 
			this.colAuthority.Text = "Authority";
			this.colAuthority.Width = 100;
			// 
			// lblUserID
			// 
			this.lblUserID.Location = new System.Drawing.Point(284, 16);
			this.lblUserID.Name = "lblUserID";
			this.lblUserID.Size = new System.Drawing.Size(122, 18);
			this.lblUserID.TabIndex = 1;
			this.lblUserID.Text = "User ID :";
			// 
			// txtUserID
			// 
			this.txtUserID.Location = new System.Drawing.Point(410, 13);
			this.txtUserID.MaxLength = 20;
			this.txtUserID.Name = "txtUserID";
			this.txtUserID.Size = new System.Drawing.Size(150, 21);
			this.txtUserID.TabIndex = 2;
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(284, 45);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(122, 18);
			this.lblPassword.TabIndex = 3;
			this.lblPassword.Text = "Password :";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(410, 42);
			this.txtPassword.MaxLength = 20;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(150, 21);
			this.txtPassword.TabIndex = 4;
			// 
			// lblConfirm
			// 
			this.lblConfirm.Location = new System.Drawing.Point(284, 74);
			this.lblConfirm.Name = "lblConfirm";
			this.lblConfirm.Size = new System.Drawing.Size(122, 18);
			this.lblConfirm.TabIndex = 5;
			this.lblConfirm.Text = "Confirm Password :";
			// 
			// txtConfirm
			// 
			this.txtConfirm.Location = new System.Drawing.Point(410, 71);
			this.txtConfirm.MaxLength = 20;
			this.txtConfirm.Name = "txtConfirm";
			this.txtConfirm.PasswordChar = '*';
			this.txtConfirm.Size = new System.Drawing.Size(150, 21);
			this.txtConfirm.TabIndex = 6;
			// 
			// lblAuthority
			// 
			this.lblAuthority.Location = new System.Drawing.Point(284, 103);
			this.lblAuthority.Name = "lblAuthority";
			this.lblAuthority.Size = new System.Drawing.Size(122, 18);
			this.lblAuthority.TabIndex = 7;
			this.lblAuthority.Text = "Authority :";
			// 
			// cboAuthority
			// 
			this.cboAuthority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAuthority.Location = new System.Drawing.Point(410, 100);
			this.cboAuthority.Name = "cboAuthority";
			this.cboAuthority.Size = new System.Drawing.Size(150, 23);
			this.cboAuthority.TabIndex = 8;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(284, 140);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(85, 25);
			this.btnAdd.TabIndex = 9;
			this.btnAdd.Text = "&Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(380, 140);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(85, 25);
			this.btnEdit.TabIndex = 10;
			this.btnEdit.Text = "&Edit";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(475, 140);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(85, 25);
			this.btnRemove.TabIndex = 11;
			this.btnRemove.Text = "&Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(475, 231);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(85, 25);
			this.btnClose.TabIndex = 12;
			this.btnClose.Text = "&Close";
			// 
			// frmAuthoritySetup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.LightBlue;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(574, 268);
			this.Controls.Add(this.gbxUsers);
			this.Controls.Add(this.lblUserID);
			this.Controls.Add(this.txtUserID);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.lblConfirm);
			this.Controls.Add(this.txtConfirm);
			this.Controls.Add(this.lblAuthority);
			this.Controls.Add(this.cboAuthority);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnClose);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAuthoritySetup";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Authority Setup";
			this.gbxUsers.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void LoadUsers()
		{
			// Clearing first means that after a database error only the rows read before it remain
			// listed.
			lvwUsers.Items.Clear();
			OleDbCommand cmd = new OleDbCommand("Select USER_ID, AUTHORITY from USERS order by USER_ID;", conn);
			try
			{
				conn.Open();
				// CloseConnection makes dr.Close close conn too, so the next Open finds it closed.
				OleDbDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				while (dr.Read())
				{
					// The boxed AUTHORITY value must be exactly a short for this unboxing cast.
					// The enum is kept in Tag for AdminCount and the edit checks.
					StaticData.AuthorityType authority = (StaticData.AuthorityType)(short)dr["AUTHORITY"];
					ListViewItem item = new ListViewItem(dr["USER_ID"].ToString());
					item.SubItems.Add(authority.ToString());
					item.Tag = authority;
					lvwUsers.Items.Add(item);
				}
				dr.Close();
			}
			catch (OleDbException ex)
			{
				ShowDbError(ex);
			}
		}

		private void ShowDbError(OleDbException ex)
		{
			// Closes conn if a failure left it open, so the next Open in LoadUsers or Execute does
			// not fail on an already open connection.
			if (conn.State != ConnectionState.Closed)
			{
				conn.Close();
			}
			MessageBox.Show(ISResource.commonWord_DbErr + ex.Message, ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		/// <summary>
		/// Runs the commands in order on one open connection; false after a database error.
		/// </summary>
		private bool Execute(params OleDbCommand[] cmds)
		{
			try
			{
				conn.Open();
				foreach (OleDbCommand cmd in cmds)
				{
					cmd.ExecuteNonQuery();
				}
				conn.Close();
			}
			catch (OleDbException ex)
			{
				ShowDbError(ex);
				return false;
			}
			return true;
		}

		private OleDbCommand NewCommand(string sql, params object[] values)
		{
			OleDbCommand cmd = new OleDbCommand(sql, conn);
			for (int i = 0; i < values.Length; i++)
			{
				// OleDb binds parameters by position, not by name, so values must come in the
				// order of the ? markers in sql; the @P names are only labels.
				cmd.Parameters.AddWithValue("@P" + i.ToString(), values[i]);
			}
			return cmd;
		}

		private ListViewItem FindUser(string userID)
		{
			foreach (ListViewItem item in lvwUsers.Items)
			{
				// Case-insensitive, so btnAdd_Click treats "Admin" and "admin" as the same user.
				if (String.Compare(item.Text, userID, true) == 0)
				{
					return item;
				}
			}
			return null;
		}

		private int AdminCount()
		{
			// Counts Admins in the list as last loaded, not in the database.
			int count = 0;
			foreach (ListViewItem item in lvwUsers.Items)
			{
				if ((StaticData.AuthorityType)item.Tag == StaticData.AuthorityType.Admin)
				{
					count++;
				}
			}
			return count;
		}

		private bool ShowAlert(string strMsg, Control ctl)
		{
			MessageBox.Show(strMsg, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			ctl.Focus();
			// Always false, so CheckInput can return the alert as its result in one statement.
			return false;
		}

		private bool CheckInput()
		{
			// Shared by add and edit. Two empty password boxes pass, which btnEdit_Click reads as
			// keeping the stored password.
			if (cboAuthority.SelectedIndex < 0)
			{
				return ShowAlert(ISResource.frmAuthoritySetupU08, cboAuthority);
			}
			if (txtPassword.Text != txtConfirm.Text)
			{
				return ShowAlert(ISResource.frmAuthoritySetupU03, txtConfirm);
			}
			return true;
		}

		private void SelectUser(string userID)
		{
			// Reloads first so the list shows the committed rows. Selecting then fires
			// lvwUsers_SelectedIndexChanged, which refills the fields.
			LoadUsers();
			ListViewItem item = FindUser(userID);
			if (item != null)
			{
				item.Selected = true;
			}
		}

		private void lvwUsers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lvwUsers.SelectedItems.Count > 0)
			{
				txtUserID.Text = lvwUsers.SelectedItems[0].Text;
				cboAuthority.SelectedItem = lvwUsers.SelectedItems[0].Tag;
				// Passwords are cleared rather than shown, so an edit left with empty boxes keeps
				// the stored password.
				txtPassword.Text = "";
				txtConfirm.Text = "";
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// The trimmed ID is both checked and stored, so an ID of only spaces counts as empty.
			string userID = txtUserID.Text.Trim();
			if (userID == "")
			{
				ShowAlert(ISResource.frmAuthoritySetupU01, txtUserID);
				return;
			}
			if (FindUser(userID) != null)
			{
				ShowAlert(ISResource.frmAuthoritySetupU02, txtUserID);
				return;
			}
			// Checks run in order: ID, duplicate, authority, matching passwords. The first failure
			// focuses its control and stops.
			if (!CheckInput())
			{
				return;
			}
			// The new user starts with the display settings the program has before any are saved.
			if (Execute(NewCommand("Insert into USERS (USER_ID, USER_PWD, AUTHORITY) Values (?, ?, ?);", userID, txtPassword.Text, (short)cboAuthority.SelectedIndex),
				NewCommand("Insert into USER_SET (USER_ID, CH_DSP_MODE, DIVISION_CODE, PLAY_PANEL_LOCATION) Values (?, ?, ?, ?);", userID, 1, "D16", (short)0)))
			{
				// Reached only when both inserts succeeded. On failure the dialog keeps its
				// inputs.
				SelectUser(userID);
			}
		}

		/// <summary>
		/// Changes the authority of the selected user, and its password when one is entered.
		/// </summary>
		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			if (lvwUsers.SelectedItems.Count == 0)
			{
				ShowAlert(ISResource.frmAuthoritySetupU04, lvwUsers);
				return;
			}
			if (!CheckInput())
			{
				return;
			}
			ListViewItem item = lvwUsers.SelectedItems[0];
			StaticData.AuthorityType authority = (StaticData.AuthorityType)cboAuthority.SelectedItem;
			// Blocks demoting the only Admin. For example, with one Admin and two Operators
			// AdminCount() is 1, so changing that Admin to Viewer is refused.
			if ((StaticData.AuthorityType)item.Tag == StaticData.AuthorityType.Admin && authority != StaticData.AuthorityType.Admin && AdminCount() == 1)
			{
				ShowAlert(ISResource.frmAuthoritySetupU07, cboAuthority);
				return;
			}
			OleDbCommand cmd = NewCommand("Update USERS Set AUTHORITY = ? where USER_ID = ?;", (short)authority, item.Text);
			// When a password is typed, the second command replaces the first, so only one update
			// runs and it sets both columns.
			if (txtPassword.Text != "")
			{
				cmd = NewCommand("Update USERS Set USER_PWD = ?, AUTHORITY = ? where USER_ID = ?;", txtPassword.Text, (short)authority, item.Text);
			}
			if (Execute(cmd))
			{
				// Keeps the running session's authority in step when logged-in users edit their
				// own entry.
				if (item.Text == StaticData.USER_ID)
				{
					StaticData.UserAuthority = authority;
				}
				SelectUser(item.Text);
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (lvwUsers.SelectedItems.Count == 0)
			{
				ShowAlert(ISResource.frmAuthoritySetupU04, lvwUsers);
				return;
			}
			ListViewItem item = lvwUsers.SelectedItems[0];
			// The logged-in user cannot remove their own entry.
			if (item.Text == StaticData.USER_ID)
			{
				ShowAlert(ISResource.frmAuthoritySetupU06, lvwUsers);
				return;
			}
			// Refuses to remove the last Admin, so this form leaves at least one Admin listed.
			if ((StaticData.AuthorityType)item.Tag == StaticData.AuthorityType.Admin && AdminCount() == 1)
			{
				ShowAlert(ISResource.frmAuthoritySetupU07, lvwUsers);
				return;
			}
			if (MessageBox.Show(ISResource.frmAuthoritySetupU05, ISResource.commonWord_Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			// Both rows of the user are removed in one Execute call, USERS first, then USER_SET.
			if (Execute(NewCommand("Delete from USERS where USER_ID = ?;", item.Text), NewCommand("Delete from USER_SET where USER_ID = ?;", item.Text)))
			{
				// The reloaded list has no selection, so the fields are cleared by hand.
				LoadUsers();
				txtUserID.Text = "";
				txtPassword.Text = "";
				txtConfirm.Text = "";
			}
		}
	}
}
