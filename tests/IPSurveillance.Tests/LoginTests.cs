/*
 * Drives the login, password-change and unlock forms through their private members. Each test
 * starts from a fresh copy of the built database with two extra users. PressOK fills named text
 * boxes, invokes the OK handler directly, and returns the text of any message box the handler
 * opened, which a timer reads and closes from inside the box's modal loop. R fetches the program's
 * own message strings, so assertions match whatever the forms show.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using IPSurveillance.Utils;
using Xunit;

namespace IPSurveillance.Tests
{
	public class LoginTests
	{
		public LoginTests()
		{
			// The login forms open bin/IPSurveillance.db beside the program: a fresh copy of the built one
			string dir = AppDomain.CurrentDomain.BaseDirectory, src = dir;
			// Walks up until a bin folder holding the database is found. The trailing '/' is
			// trimmed because GetDirectoryName of a path ending in '/' only drops that slash, so
			// the first step would not go up.
			while (!File.Exists(Path.Combine(src, "bin", "IPSurveillance.db")))
				src = Path.GetDirectoryName(src.TrimEnd('/'));
			File.Copy(Path.Combine(src, "bin", "IPSurveillance.db"), Path.Combine(dir, "IPSurveillance.db"), true);
			// Adds op and view with passwords op1 and v1, which the tests expect to log in as
			// Operator and Viewer; USER_SET gives op the D4 layout.
			Sql("INSERT INTO USERS VALUES ('op', 'op1', 1); INSERT INTO USERS VALUES ('view', 'v1', 2); INSERT INTO USER_SET VALUES ('op', 1, 'D4', 0);");
			StaticData.InitCustomINISettings();
		}

		internal static string R(string name)
		{
			// Reads a static non-public property of ISResource in the program's assembly. An
			// unknown name makes GetProperty return null and the call throw.
			return (string)typeof(frmLogin).Assembly.GetType("IPSurveillance.ISResource").GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		}

		static string Sql(string sql)
		{
			ProcessStartInfo psi = new ProcessStartInfo("sqlite3", "IPSurveillance.db \"" + sql + "\"");
			psi.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			using (Process p = Process.Start(psi))
			{
				string o = p.StandardOutput.ReadToEnd().Trim();
				p.WaitForExit();
				return o;
			}
		}

		// Sets the form's text boxes, presses OK and gives the text of the message box it showed (closed at once), or null
		static string PressOK(Form f, params string[] boxAndText)
		{
			// Arguments come in pairs of field name and text; fields are looked up on the form's
			// own type, public or not.
			for (int i = 0; i < boxAndText.Length; i += 2)
				((TextBox)f.GetType().GetField(boxAndText[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(f)).Text = boxAndText[i + 1];
			string shown = null;
			// A WinForms timer ticks only while messages are pumped, which happens inside the
			// modal loop of a message box the handler opens. If no box opens, the timer never
			// ticks and null is returned.
			Timer t = new Timer();
			t.Interval = 50;
			t.Tick += delegate {
				foreach (Form o in Application.OpenForms)
					if (o != f && o.Visible) { shown = string.Join("|", ControlTexts(o)); o.Close(); break; }
			};
			t.Start();
			// The handler may be declared on a base form, so the search climbs the type chain.
			Type ft = f.GetType();
			while (ft.GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic) == null) ft = ft.BaseType;
			ft.GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, EventArgs.Empty });
			t.Dispose();
			return shown;
		}

		// Mono's message box draws its text itself: read it from the form's own string fields
		static System.Collections.Generic.IEnumerable<string> ControlTexts(Form o)
		{
			foreach (FieldInfo fi in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				if (fi.FieldType == typeof(string)) yield return (string)fi.GetValue(o);
		}

		[Fact]
		public void LoginAcceptsTheSeededAdminRefusesAWrongPasswordAndGivesEachUsersAuthority()
		{
			frmLogin f = new frmLogin();
			// The same form is reused. A wrong password and an unknown user both bring the same
			// refusal, leave the dialog result other than OK and grant no authority.
			Assert.Contains(R("frmLogin_frmUnlock_U1"), PressOK(f, "txtUSER_ID", "admin", "txtPassword", "wrong"));
			Assert.NotEqual(DialogResult.OK, f.DialogResult);
			Assert.Equal(StaticData.AuthorityType.None, f.GetUserAuthorityType());
			Assert.Contains(R("frmLogin_frmUnlock_U1"), PressOK(f, "txtUSER_ID", "nobody", "txtPassword", ""));
			Assert.Null(PressOK(f, "txtUSER_ID", "admin", "txtPassword", "admin"));
			Assert.Equal(DialogResult.OK, f.DialogResult);
			Assert.Equal(StaticData.AuthorityType.Admin, f.GetUserAuthorityType());
			// The main window's shared data comes from the login's connection
			StaticData.InitStaticData(f.txtUSER_ID.Text, f.GetUserAuthorityType(), DateTime.Now, f.GetDbConnectObject().ConnectionString);
			Assert.Equal(SolviRex.DivisionMode.Quad, StaticData.GetLastDivisionMode());
			f = new frmLogin();
			PressOK(f, "txtUSER_ID", "op", "txtPassword", "op1");
			Assert.Equal(StaticData.AuthorityType.Operator, f.GetUserAuthorityType());
			f = new frmLogin();
			PressOK(f, "txtUSER_ID", "view", "txtPassword", "v1");
			Assert.Equal(StaticData.AuthorityType.Viewer, f.GetUserAuthorityType());
		}

		[Fact]
		public void ChangedPasswordIsStoredAndUnlocksOnlyTheLockingUser()
		{
			// Logged in as op, so the change form checks the old password against op's and refuses
			// admin's.
			StaticData.InitStaticData("op", StaticData.AuthorityType.Operator, DateTime.Now, new frmLogin().GetDbConnectObject().ConnectionString);
			frmChangePassword c = new frmChangePassword();
			Assert.Contains(R("frmChangePasswordU3"), PressOK(c, "txtOldPwd", "admin", "txtNewPwd", "n3w", "txtConfirmPwd", "n3w"));
			Assert.Contains(R("frmChangePasswordU5"), PressOK(c, "txtOldPwd", "op1", "txtNewPwd", "n3w", "txtConfirmPwd", "n3x"));
			Assert.Equal("op1", Sql("SELECT USER_PWD FROM USERS WHERE USER_ID = 'op'"));
			Assert.Contains(R("frmChangePasswordU6"), PressOK(c, "txtOldPwd", "op1", "txtNewPwd", "n3w", "txtConfirmPwd", "n3w"));
			Assert.Equal(DialogResult.OK, c.DialogResult);
			Assert.Equal("admin", Sql("SELECT USER_PWD FROM USERS WHERE USER_ID = 'admin'"));

			frmUnLock u = new frmUnLock("op");
			Assert.True(u.txtUSER_ID.ReadOnly);
			Assert.Contains(R("frmUnLockU1"), PressOK(u, "txtPassword", "op1"));
			Assert.Null(PressOK(u, "txtPassword", "n3w"));
			Assert.Equal(DialogResult.OK, u.DialogResult);
			Assert.Equal("op", u.txtUSER_ID.Text);
			Assert.Equal(StaticData.AuthorityType.Operator, u.GetUserAuthorityType());
		}
	}
}
