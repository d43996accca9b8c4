/*
 * Runs the application's own entry point and steers it through a failed and a good login, lock and
 * unlock, a password change, logout, login with the new password, and exit. It prints a line at
 * each checkpoint. step counts the actions posted. A tick first answers any message box, then acts
 * only when the windows match what the current step waits for, so an early tick does nothing.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using IPSurveillance;
using IPSurveillance.Utils;

// Each timer tick looks at the open windows and posts the next step, so the program's own modal loops keep running.
static class Program
{
	static int step;

	static object Field(object o, string name)
	{
		Type t = o.GetType();
		while (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) t = t.BaseType;
		return t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	static void Post(Form f, string method, params string[] boxAndText)
	{
		// Arguments come in pairs: a TextBox field name, then the text for it.
		for (int i = 0; i < boxAndText.Length; i += 2) ((TextBox)Field(f, boxAndText[i])).Text = boxAndText[i + 1];
		Type t = f.GetType();
		while (t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic) == null) t = t.BaseType;
		MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
		// BeginInvoke runs the handler on the form's thread after this tick returns, with a null
		// sender. step moves on at once, so the next ticks wait for the state this action leads
		// to.
		f.BeginInvoke((MethodInvoker)delegate { m.Invoke(f, new object[] { null, EventArgs.Empty }); });
		step++;
	}

	static void Tick(object sender, EventArgs e)
	{
		Form modal = null, main = null;
		foreach (Form o in Application.OpenForms)
		{
			if (o.Modal) modal = o;
			if (o is frmMain) main = o;
		}
		// Message boxes are found by type name. Every box is answered OK except the one at step
		// 10, which is cancelled and moves the run to step 11.
		if (modal != null && modal.GetType().Name == "MessageBoxForm")
		{
			Console.WriteLine("message " + modal.Text);
			modal.DialogResult = step == 10 ? DialogResult.Cancel : DialogResult.OK;
			if (step == 10) step++;
			return;
		}
		// Null until the main form exists.
		Form live = main == null ? null : (Form)Field(main, "fLive");
		switch (step)
		{
			// Any box the wrong password raises is answered above, and step 1 then retries with
			// the right one.
			case 0: if (modal is frmLogin) Post(modal, "btnOK_Click", "txtUSER_ID", "admin", "txtPassword", "wrong"); break;
			case 1: if (modal is frmLogin) Post(modal, "btnOK_Click", "txtPassword", "admin"); break;
			case 2:
				if (live != null && live.Visible)
				{
					Console.WriteLine("live " + StaticData.USER_ID + " " + StaticData.UserAuthority + " icon " + (((NotifyIcon)Field(main, "notifyIcon1")).Icon != null));
					Post(main, "miLock_Click");
				}
				break;
			// Prints whether the live window stays visible while locked.
			case 3: if (modal is frmUnLock) { Console.WriteLine("locked " + live.Visible); Post(modal, "btnOK_Click", "txtPassword", "admin"); } break;
			case 4: if (modal == null && live.Visible) { Console.WriteLine("unlocked"); Post(main, "miChangePassword_Click"); } break;
			case 5: if (modal is frmChangePassword) Post(modal, "btnOK_Click", "txtOldPwd", "admin", "txtNewPwd", "n3w", "txtConfirmPwd", "n3w"); break;
			case 6: if (modal == null) Post(main, "miLogout_Click"); break;
			case 7: if (modal == null && live == null) { Console.WriteLine("logout " + StaticData.UserAuthority); Post(main, "miMonitor_Click"); } break;
			case 8: if (modal is frmLogin) Post(modal, "btnOK_Click", "txtUSER_ID", "admin", "txtPassword", "n3w"); break;
			// Closes the main form directly. The box this raises is cancelled at step 10, and step
			// 11 prints "kept" once no modal is left, then exits through the menu.
			case 9: if (live != null && live.Visible) { Console.WriteLine("live " + StaticData.UserAuthority); main.BeginInvoke((MethodInvoker)delegate { main.Close(); }); step++; } break;
			case 11: if (modal == null) { Console.WriteLine("kept"); Post(main, "miExit_Click"); } break;
		}
	}

	[STAThread]
	static void Main()
	{
		Timer t = new Timer();
		t.Interval = 200;
		t.Tick += Tick;
		t.Start();
		// EntryPoint is invoked with no arguments, and "ended" is printed once it returns.
		typeof(frmMain).Assembly.EntryPoint.Invoke(null, null);
		Console.WriteLine("ended");
	}
}
