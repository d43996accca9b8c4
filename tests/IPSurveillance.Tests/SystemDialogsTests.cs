/*
 * Drives the system-settings dialogs through their private controls on a per-test copy of the
 * built database, then checks that a fresh load (InitStaticData run again, or a new DeviceManager)
 * reads back what the dialogs saved. Each test starts with Login, which copies the database to db
 * and logs in as admin. Dispose drops the DeviceManager and the cameras it started, then deletes
 * the copy. Get reaches controls by reflection. WithDialogs answers the modal windows a click
 * opens by polling Application.OpenForms from a Windows Forms timer, whose ticks keep arriving
 * because each modal window runs its own message loop.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IPSurveillance.Devices;
using IPSurveillance.Forms.SystemSettings;
using IPSurveillance.Utils;
using Xunit;

namespace IPSurveillance.Tests
{
	public class SystemDialogsTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for every test, so every test gets its own file name and no
		/// two tests share a database.
		/// </summary>
		readonly string db = Path.Combine(Path.GetTempPath(), "sysdlg" + Guid.NewGuid().ToString("N") + ".db");

		public void Dispose()
		{
			// Dropped before the file goes, so the next test builds its DeviceManager from its own
			// database, not from this one's.
			DropDeviceManager();
			// A test that never called Login leaves no file, and File.Delete does not throw for a
			// path that does not exist.
			File.Delete(db);
		}

		static string Root(string path)
		{
			// Walks up from the test assembly's folder until one holds the solution file, so paths
			// such as "bin/IPSurveillance.db" resolve from the repository root wherever the tests
			// run; if no folder holds it, dir ends as null and the loop throws.
			string dir = Path.GetDirectoryName(typeof(SystemDialogsTests).Assembly.Location);
			while (!File.Exists(Path.Combine(dir, "IPSurveillance.sln")))
				dir = Path.GetDirectoryName(dir);
			return Path.Combine(dir, path);
		}

		// A fresh copy of the database the build makes, logged in as the seeded admin.
		string Login()
		{
			// File.Copy without overwrite throws if db already exists, so Login may run only once
			// per test.
			File.Copy(Root("bin/IPSurveillance.db"), db);
			string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + db;
			StaticData.InitCustomINISettings();
			// Later the tests log in again with StaticData.DbConnectString to reload settings from
			// this same database.
			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, connStr);
			return connStr;
		}

		// DeviceManager loads the database once; a new one loads what is saved now.
		static DeviceManager NewDeviceManager()
		{
			// The old instance is dropped first; otherwise GetInstance would hand back the one
			// loaded earlier, with its in-memory rows.
			DropDeviceManager();
			return DeviceManager.GetInstance();
		}

		// The cameras it started as it loaded are stopped and removed, so that no other test meets them.
		static void DropDeviceManager()
		{
			DataTests.Drop(typeof(DeviceManager));
			// Without this, channels the dropped manager registered would stay in this shared
			// collection for the next test.
			DevicesProxy.LiveDevices.Clear();
		}

		static T Get<T>(object form, string name)
		{
			// GetField returns null for a name the form does not declare, so a misspelt control
			// name fails here with a NullReferenceException rather than at an assertion.
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		// Runs click while a timer hands each dialog it opens (message boxes included) to onDialog.
		static void WithDialogs(Action click, Action<Form> onDialog)
		{
			// Forms open before the click are excluded, so only windows the click opens reach
			// onDialog.
			Form[] before = Application.OpenForms.Cast<Form>().ToArray();
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// ToArray copies the list because onDialog may close forms while it is walked. A
				// dialog still open at the next tick, 50 ms later, is handed to onDialog again.
				foreach (Form f in Application.OpenForms.Cast<Form>().Except(before).ToArray())
					if (f.Visible && f.Modal)
						onDialog(f);
			};
			timer.Start();
			// PerformClick returns only after every modal window it opened has closed, so stopping
			// the timer here cannot cut a dialog off.
			click();
			timer.Stop();
			timer.Dispose();
		}

		static void CloseDialog(Form f)
		{
			// Setting DialogResult on a modal form ends its ShowDialog, which returns OK to the
			// code that opened it.
			f.DialogResult = DialogResult.OK;
		}

		[Fact]
		public void GlobalSettingsAreSavedAndANewLoadReadsThemBack()
		{
			Login();
			// The trailing '/' is cut so the folder typed into the form is the exact string
			// expected back from DefaultSnapshopDir.
			string dir = Path.GetTempPath().TrimEnd('/');
			frmGlobalSettings frm = new frmGlobalSettings();
			// Shown so that the form's Load code fills the combo boxes and fields before the test
			// edits them.
			frm.Show();
			Get<ComboBox>(frm, "cboDateFormat").SelectedIndex = 2;
			Get<ComboBox>(frm, "cboTimeFormat").SelectedIndex = 1;
			Get<TextBox>(frm, "txtSnapshotDir").Text = dir;
			Get<NumericUpDown>(frm, "udLowestCpu").Value = 90;
			Get<CheckBox>(frm, "chkUseProxy").Checked = true;
			Get<TextBox>(frm, "txtProxyServer").Text = "127.0.0.1";
			Get<TextBox>(frm, "txtProxyPort").Text = "3128";
			string message = null;
			Button ok = Get<Button>(frm, "btnOK");
			// With the lowest CPU at 90, the first OK raises a box titled "Alert" and the form
			// stays visible, which the test takes as a refused save; with 20, the same click
			// closes the form.
			WithDialogs(ok.PerformClick, f => { message = f.Text; CloseDialog(f); });
			Assert.Equal("Alert", message);
			Assert.True(frm.Visible);

			Get<NumericUpDown>(frm, "udLowestCpu").Value = 20;
			WithDialogs(ok.PerformClick, CloseDialog);
			Assert.False(frm.Visible);

			// Logging in again reloads the settings from the database, so the asserts below see
			// what was saved rather than the form's state.
			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, StaticData.DbConnectString);
			// Date index 2 and time index 1, chosen above, are expected to come back as these
			// patterns.
			Assert.Equal("yyyy/MM/dd", StaticData.DateFormatString);
			Assert.Equal("hh:mm:ss tt", StaticData.TimeFormatString);
			Assert.Equal(dir, StaticData.DefaultSnapshopDir);
			Assert.Equal(20, StaticData.LowestCPU);
			Assert.Equal(new Uri("http://127.0.0.1:3128/"), StaticData.GetWebProxyObject().Address);
		}

		[Fact]
		public void ProxyExceptionsAndCredentialsSetInTheAdvancedDialogsAreSaved()
		{
			Login();
			frmGlobalSettings frm = new frmGlobalSettings();
			frm.Show();
			Get<CheckBox>(frm, "chkUseProxy").Checked = true;
			// btnAdvanced opens the proxy dialog, and inside its handler a nested WithDialogs
			// answers the authentication dialog. The type check keeps this outer handler away from
			// that window when its own timer sees it too.
			WithDialogs(Get<Button>(frm, "btnAdvanced").PerformClick, f =>
			{
				if (f is frmProxyAdvanced)
				{
					Get<TextBox>(f, "txtAddress").Text = "127.0.0.1";
					Get<TextBox>(f, "txtPort").Text = "8080";
					// Typed as one "; "-separated string; the bypass list is expected to come back
					// as two entries without the spaces.
					Get<TextBox>(f, "txtExceptions").Text = "192.168.*; 10.*";
					WithDialogs(Get<Button>(f, "btnAuthentication").PerformClick, a =>
					{
						// With the default-credentials box cleared, the named user is used;
						// confirm holds the same text as the password.
						Get<CheckBox>(a, "chkUseDefault").Checked = false;
						Get<TextBox>(a, "txtUserName").Text = "pxuser";
						Get<TextBox>(a, "txtPassword").Text = "pxpwd";
						Get<TextBox>(a, "txtConfirm").Text = "pxpwd";
						Get<Button>(a, "btnOK").PerformClick();
					});
					Get<Button>(f, "btnOK").PerformClick();
				}
			});
			// The main OK saves, and any box it raises is answered before the values are reloaded.
			WithDialogs(Get<Button>(frm, "btnOK").PerformClick, CloseDialog);

			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, StaticData.DbConnectString);
			System.Net.WebProxy wp = StaticData.GetWebProxyObject();
			Assert.Equal(new Uri("http://127.0.0.1:8080/"), wp.Address);
			Assert.Equal(new[] { "192.168.*", "10.*" }, wp.BypassList);
			// Only the user name is checked; the password is not read back.
			Assert.Equal("pxuser", ((System.Net.NetworkCredential)wp.Credentials).UserName);
		}

		[Fact]
		public void SequenceSavedInSeqSettingIsTheTourTheLiveViewerLoads()
		{
			Login();
			// A new manager loads this test's database copy, so the rows added below go into it.
			DeviceManager dvsManager = NewDeviceManager();
			dsSetting ds = dvsManager.GetDataSet();
			ds.DEVICE_GROUP.Rows.Add("G1", 1);
			foreach (string title in new[] { "CAM-A", "CAM-B", "CAM-C" })
			{
				DataRow r = ds.WORK_DEVICE.NewRow();
				r["GROUP_NAME"] = "G1";
				r["IP_ADDR"] = "127.0.0.1";
				r["PORT"] = (short)1;
				r["DEVICE_TITLE"] = title;
				ds.WORK_DEVICE.Rows.Add(r);
			}
			// CHANNEL_ID is read from the rows after saving and later used to pick each camera in
			// the add dialog.
			dvsManager.SaveDevices(false);
			int camC = (int)ds.WORK_DEVICE.Select("DEVICE_TITLE='CAM-C'")[0]["CHANNEL_ID"];
			int camA = (int)ds.WORK_DEVICE.Select("DEVICE_TITLE='CAM-A'")[0]["CHANNEL_ID"];

			frmSeqSetting frm = new frmSeqSetting();
			frm.Show();
			// Index 1 is the layout saved as DIVISION_CODE 'S4', as the select further down
			// expects; that layout's grid is the first visible child of seqTypeSet.
			Get<ComboBox>(frm, "cboDivision").SelectedIndex = 1;
			Control grid = Get<Control>(frm, "seqTypeSet").Controls.Cast<Control>().First(c => c.Visible);
			Control cell = grid.Controls.Cast<Control>().First(c => c.Text == "2");
			// OnClick is protected, so it is invoked by reflection to raise the cell's Click as a
			// user would, choosing screen 2.
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cell, new object[] { EventArgs.Empty });
			Get<NumericUpDown>(frm, "udDwellTime").Value = 7;
			// C is added before A, so the saved order matches only if the tour keeps the order of
			// adding rather than the table's order.
			foreach (int ch in new[] { camC, camA })
			{
				WithDialogs(Get<Button>(frm, "btnAdd").PerformClick, f =>
				{
					ListView lvw = Get<ListView>(f, "lvwDevices");
					// Each item carries its channel id in Tag.
					lvw.Items.Cast<ListViewItem>().First(i => (int)i.Tag == ch).Selected = true;
					Get<Button>(f, "btnOK").PerformClick();
				});
			}
			// Clicked without WithDialogs, so this save must open no modal window or the test
			// would never return.
			Get<Button>(frm, "btnOK").PerformClick();

			dsSetting saved = NewDeviceManager().GetDataSet();
			DataRow[] tour = saved.SEQ_VIEWS_SET.Select("DIVISION_CODE='S4' and SCREEN_ID=2");
			Assert.Equal(new[] { camC, camA }, tour.Select(r => (int)r["CHANNEL_ID"]));
			Assert.All(tour, r => Assert.Equal(7, (int)r["DWELL_TIME"]));
			// Nothing may be saved for screens other than 2.
			Assert.Empty(saved.SEQ_VIEWS_SET.Select("SCREEN_ID<>2"));
		}

		[Fact]
		public void UserAddedInAuthoritySetupLogsInWithItsAuthority()
		{
			string connStr = Login();
			frmAuthoritySetup frm = new frmAuthoritySetup();
			frm.Show();
			Get<TextBox>(frm, "txtUserID").Text = "oper1";
			Get<TextBox>(frm, "txtPassword").Text = "pw1";
			Get<TextBox>(frm, "txtConfirm").Text = "pw1";
			// The combo holds AuthorityType values, so the enum value itself is selected.
			Get<ComboBox>(frm, "cboAuthority").SelectedItem = StaticData.AuthorityType.Operator;
			Get<Button>(frm, "btnAdd").PerformClick();
			frm.Close();

			// A new form reads the user list from the database, and each item's Tag holds the
			// user's authority.
			frm = new frmAuthoritySetup();
			ListViewItem user = Get<ListView>(frm, "lvwUsers").Items.Cast<ListViewItem>().Single(i => i.Text == "oper1");
			Assert.Equal(StaticData.AuthorityType.Operator, user.Tag);
			StaticData.InitStaticData("oper1", StaticData.AuthorityType.Operator, DateTime.Now, connStr);
			// A user with no saved layout gets Division_16.
			Assert.Equal(SolviRex.DivisionMode.Division_16, StaticData.GetLastDivisionMode());
			// The second argument is kept for the logged-in user: after oper1 logs in again,
			// IsSequenceDivisionMode reports it.
			StaticData.SaveLastDivisionMode(SolviRex.DivisionMode.Division_4, true);
			StaticData.InitStaticData("oper1", StaticData.AuthorityType.Operator, DateTime.Now, connStr);
			Assert.True(StaticData.IsSequenceDivisionMode());
		}

		[Fact]
		public void PtzSettingsAreSavedForTheCameraOfTheChosenRow()
		{
			Login();
			// The plugin list is built by hand. The type is found by name and created with
			// GetUninitializedObject, so its constructor never runs. It is given the plugin infos
			// from the built bin folder, sorted by model name, and stored as the static mInstance.
			// Because of that sort, model index 1 is the name the assertion below expects.
			Type plugins = typeof(DeviceManager).Assembly.GetType("IPSurveillance.Ptz.PtzInfoPlugin");
			object instance = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(plugins);
			plugins.GetField("ptzs", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(instance, PtzPluginInterface.PluginFactory.FindPtzPluginDlls(Root("bin"))
				.Select(f => PtzPluginInterface.PluginFactory.CreatePtzInfo(f.FullName)).OrderBy(p => p.PtzModelName).ToArray());
			plugins.GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, instance);
			DeviceManager dvsManager = NewDeviceManager();
			dsSetting ds = dvsManager.GetDataSet();
			// The table order (A, B) differs from the order the grid shows (group G1 first: B, A).
			ds.DEVICE_GROUP.Rows.Add("G2", 2);
			ds.DEVICE_GROUP.Rows.Add("G1", 1);
			foreach (string title in new[] { "CAM-A", "CAM-B" })
			{
				DataRow r = ds.WORK_DEVICE.NewRow();
				r["GROUP_NAME"] = title == "CAM-A" ? "G2" : "G1";
				r["IP_ADDR"] = "127.0.0.1";
				r["PORT"] = (short)1;
				r["DEVICE_TITLE"] = title;
				ds.WORK_DEVICE.Rows.Add(r);
			}
			dvsManager.SaveDevices(false);

			frmPtzSettings frm = new frmPtzSettings();
			frm.Show();
			// The form opens on the grid's first row, CAM-B in group G1, and titles its settings
			// box "address - title".
			Assert.Equal("127.0.0.1 - CAM-B", Get<GroupBox>(frm, "gbxSet").Text);
			Get<ComboBox>(frm, "cboPtzModel").SelectedIndex = 1;
			Get<CheckBox>(frm, "chkPtzEnabled").Checked = true;
			Get<ComboBox>(frm, "cboPtzID").SelectedItem = "7";
			Get<RadioButton>(frm, "rdoRS485").Checked = true;
			DataGridView grid = Get<DataGridView>(frm, "dgvDvsList");
			// Moving to row 1 shows CAM-A. Save is then clicked with CAM-A current, yet the edits
			// made while CAM-B was shown must be saved for CAM-B, and CAM-A must stay without PTZ.
			grid.CurrentCell = grid.Rows[1].Cells[0];
			Assert.Equal("127.0.0.1 - CAM-A", Get<GroupBox>(frm, "gbxSet").Text);
			WithDialogs(Get<Button>(frm, "btnSave").PerformClick, CloseDialog);
			frm.Close();

			DataRow b = NewDeviceManager().GetDataSet().WORK_DEVICE.Select("DEVICE_TITLE='CAM-B'")[0];
			Assert.True((bool)b["PTZ_ENABLED"]);
			Assert.Equal("Pelco-D", b["PTZ_MODEL"]);
			// The ID "7" is stored as short 7, and the RS485 button as PTZ_PROTOCOL 1.
			Assert.Equal((short)7, b["PTZ_ID"]);
			Assert.Equal((short)1, b["PTZ_PROTOCOL"]);
			Assert.False((bool)NewDeviceManager().GetDataSet().WORK_DEVICE.Select("DEVICE_TITLE='CAM-A'")[0]["PTZ_ENABLED"]);
		}

		[Fact]
		public void PtzDeviceConfigureWritesTheSerialSettingsToTheCamera()
		{
			Login();
			using (CameraSimHost cam = new CameraSimHost())
			{
				// The device points at the host's port and credentials, with PTZ enabled over
				// RS485.
				DeviceInfo info = new DeviceInfo(1, "G1", 1, 1, "127.0.0.1", (short)cam.Port, CameraSimHost.User, CameraSimHost.Password, "CAM", false, false, false,
					DeviceInfo.DeviceRecordMode.Continuous, false, false, 0, null, DeviceInfo.ConnectMode.LAN, 0, true, "Pelco-D", 1, DeviceInfo.PtzProtocolType.RS485, false, false, false);
				frmPtzDeviceConfigure frm = new frmPtzDeviceConfigure(info, true);
				string shown = null;
				// Opening the form talks to the camera. Any box it raised would be recorded here,
				// so shown staying null means it opened without one.
				WithDialogs(frm.Show, f => { shown = f.Text; CloseDialog(f); });
				Assert.Null(shown);
				Assert.Equal("9600", Get<ComboBox>(frm, "cboBaudRate").Text);
				Get<ComboBox>(frm, "cboBaudRate").SelectedIndex = 1;
				Get<ComboBox>(frm, "cboDataFormat").SelectedIndex = 2;
				Get<NumericUpDown>(frm, "udID").Value = 12;
				string message = null;
				WithDialogs(Get<Button>(frm, "btnWrite").PerformClick, f => { message = f.Text; CloseDialog(f); });
				// A box may follow the write; only its title must not be "Alert".
				Assert.NotEqual("Alert", message);
				frm.Close();

				// A second form reads the values back from the camera: baud index 1 comes back as
				// "2400", along with the data format and ID written above.
				frm = new frmPtzDeviceConfigure(info, true);
				WithDialogs(frm.Show, CloseDialog);
				Assert.Equal("2400", Get<ComboBox>(frm, "cboBaudRate").Text);
				Assert.Equal(2, Get<ComboBox>(frm, "cboDataFormat").SelectedIndex);
				Assert.Equal(12, Get<NumericUpDown>(frm, "udID").Value);
				frm.Close();
			}
		}
	}
}
