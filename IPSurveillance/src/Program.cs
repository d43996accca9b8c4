/*
 * Runs the startup sequence: loads INI settings, picks the UI culture for both resource classes,
 * then exits early unless the user is an administrator, the performance-monitor registry check
 * passes and no other process with this name is running. After a non-cancelled login, the login
 * data is stored in StaticData before the main form runs.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Security.Principal;
using IPSurveillance.Utils;
using System.Diagnostics;

namespace IPSurveillance
{
    /// <summary>
    /// IPSuerveillance的根
    /// </summary>
	static class Program
	{
		/// <summary>
		/// 應用程式的主要進入點。
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

            #region ========	啟動前的INI設定檢查 ========
            // Must run first, because the culture choice and the product name in later messages
            // read StaticData.INISettings.
            StaticData.InitCustomINISettings();
            #endregion

            // 多國語系顯示介面
            if (StaticData.INISettings.DisplayMultiLngUI == true)
            {
                Thread.CurrentThread.CurrentUICulture = StaticData.GetUserCultureInfo();
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            }
            // Both resource classes get the thread's culture so their localized strings share one
            // language.
            IPSurveillance.CameraSetting.CamSettingsResource.Culture = Thread.CurrentThread.CurrentUICulture;
            ISResource.Culture = Thread.CurrentThread.CurrentUICulture;

            #region ========	確認是否具有本機Administrator權限 ========
            if (!new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
            {
                MessageBox.Show(ISResource.prgU3, StaticData.INISettings.AppProductShortName + " " + ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            #endregion

            #region ========	檢查XP性能監控服務有沒有加入啟動服務 ========
            if (!PerfMonitor.CheckXPRegistry())
            {
                MessageBox.Show(ISResource.prgU1);
                return;
            }
            #endregion


            #region =======	檢查應用程式是否已經啟動	=======
            try
            {
                // The result includes this process itself, so a count of two or more means another
                // instance is already running.
                System.Diagnostics.Process[] selfapp = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                if (selfapp.Length >= 2)
                {
                    MessageBox.Show( String.Format(ISResource.prgU2, StaticData.INISettings.AppProductShortName), ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            catch { } // 取得應用程式如果取得失敗,則視為沒有其他應用程式已啟動
            #endregion

            // 負責登入系統的 Login UI
			frmLogin frmL = new frmLogin();
			frmL.ShowDialog();

			// Cancelling the login ends the program before any session data is set.
			if (frmL.DialogResult == DialogResult.Cancel)
				return;

			// Called before frmMain is constructed, so the session values are stored before the
			// main form exists.
			StaticData.InitStaticData(
			   frmL.txtUSER_ID.Text,
			   frmL.GetUserAuthorityType(),
			   DateTime.Now,
			   frmL.GetDbConnectObject().ConnectionString
				);

			frmMain frmMain = new frmMain();

			// Blocks until the main form closes, which ends Main.
			Application.Run(frmMain);
		
		}
	}
}
