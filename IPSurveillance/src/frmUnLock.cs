using System;
using System.Windows.Forms;

namespace IPSurveillance
{
	/// <summary>
	/// The login dialog with the user ID fixed to the user who locked the program, so only that
	/// user's password unlocks it.
	/// </summary>
	public class frmUnLock : frmLogin
	{
		public frmUnLock(string user)
		{
			this.txtUSER_ID.Text = user;
			this.txtUSER_ID.ReadOnly = true;
			this.txtUSER_ID.TabStop = false;
			this.ActiveControl = this.txtPassword;
			this.Text = ISResource.frmUnLockI1;
			this.msErrorMsg = ISResource.frmUnLockU1;
		}
	}
}
