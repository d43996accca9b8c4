/*
 * Drives the alarm path from end to end. It uses a CameraSim process shared through the class
 * fixture and a local aiosmtpd server. Settings are saved into a fresh database copy, and frmMain
 * loads the camera from it. The camera's alarms are then checked in the event list, the mailbox
 * and the pop-up windows. A second test sets the event-notification dialog by simulated clicks and
 * reads the values back after a fresh load. A third drives its Test Settings button against a
 * listening port and a dead one. Helpers poll while pumping WinForms messages, and singletons are
 * dropped before and after use so each test loads its own database.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using IPSurveillance.Devices;
using IPSurveillance.Forms.Controls;
using IPSurveillance.Forms.SystemSettings;
using IPSurveillance.Notice;
using IPSurveillance.Utils;
using Xunit;

namespace IPSurveillance.Tests
{
	public class AlarmTests : IClassFixture<CameraSimHost>
	{
		/// <summary>
		/// Injected by xUnit; one CameraSim process serves every test in this class.
		/// </summary>
		readonly CameraSimHost sim;

		public AlarmTests(CameraSimHost sim)
		{
			this.sim = sim;
		}

		// The SMTP stand-in (Debian's aiosmtpd) on a free port, keeping each mail as a file in a maildir.
		sealed class SmtpServer : IDisposable
		{
			/// <summary>
			/// Found by FreePort before the server process starts; the server then binds it on
			/// 127.0.0.1.
			/// </summary>
			public readonly int Port;
			/// <summary>
			/// Maildir root named after the port; delivered messages appear as files in its "new"
			/// subfolder.
			/// </summary>
			readonly string dir;
			readonly Process process;

			public SmtpServer()
			{
				Port = FreePort();
				dir = Path.Combine(Path.GetTempPath(), "SmtpTest" + Port);
				// The Mailbox handler stores each received message as one file under dir.
				process = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + Port + " -c aiosmtpd.handlers.Mailbox " + dir) { UseShellExecute = false });
				// Retries a plain TCP connect for up to 20 seconds until the server accepts,
				// failing the test otherwise.
				Assert.True(Until(() => { try { new TcpClient("127.0.0.1", Port).Close(); return true; } catch (SocketException) { return false; } }, 20));
			}

			public string[] Mails()
			{
				string box = Path.Combine(dir, "new");
				// One string per delivered mail, or an empty array while nothing has arrived and
				// the folder does not exist yet.
				return Directory.Exists(box) ? Array.ConvertAll(Directory.GetFiles(box), File.ReadAllText) : new string[0];
			}

			public void Dispose()
			{
				// Killed and awaited before the folder is deleted, so nothing still writes into
				// it.
				process.Kill();
				process.WaitForExit();
				if (Directory.Exists(dir))
					Directory.Delete(dir, true);
			}
		}

		static int FreePort()
		{
			// Port 0 lets the OS pick an unused loopback port, which is read back and released for
			// the caller to bind.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		// Waits for a condition while the UI thread's messages are handled.
		static bool Until(Func<bool> done, int seconds)
		{
			// done is checked before the deadline, so a condition already true returns at once;
			// otherwise it is polled every 50 ms, and false comes back only after the given
			// seconds have passed.
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!done())
			{
				if (DateTime.Now > end)
					return false;
				// Pumping messages lets work queued for this thread (Invoke calls, timer ticks)
				// run; a plain sleep would block it and the condition could stay false.
				Application.DoEvents();
				Thread.Sleep(50);
			}
			return true;
		}

		static dsSetting.WORK_DEVICERow AddCamera(short port, bool emailMotion)
		{
			// Dropped first so the DeviceManager made next loads the database StaticData currently
			// points at.
			DataTests.Drop(typeof(DeviceManager));
			DeviceManager dm = DeviceManager.GetInstance();
			dsSetting ds = dm.GetDataSet();
			// The group row goes in before the device row that names it in GROUP_NAME.
			ds.DEVICE_GROUP.Rows.Add("G1", 0);
			dsSetting.WORK_DEVICERow w = (dsSetting.WORK_DEVICERow)ds.WORK_DEVICE.NewRow();
			w.GROUP_NAME = "G1";
			w.IP_ADDR = "127.0.0.1";
			w.PORT = port;
			w.ADMIN_PWD = CameraSimHost.Password;
			w.DEVICE_TITLE = "Door";
			w.EMAIL_MOTION = emailMotion;
			ds.WORK_DEVICE.Rows.Add(w);
			// After the save the row holds the CHANNEL_ID from the database, which callers read.
			dm.SaveDevices(true);
			return w;
		}

		static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches all descendants; when no control has the name, indexing [0] throws and the
			// test fails there.
			return (T)parent.Controls.Find(name, true)[0];
		}

		// Clicks a check box cell of a settings grid the way the mouse does: the cell turns dirty, the edit is left open.
		static void ClickCheck(DataGridView grid, string column)
		{
			// Row 0 only; the point is the middle of the cell's displayed rectangle, so the grid
			// must be shown first.
			Rectangle r = grid.GetCellDisplayRectangle(grid.Columns[column].Index, 0, false);
			MouseEventArgs m = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
			// These handlers are protected, so they are invoked by reflection in the order a real
			// click raises them.
			foreach (string on in new string[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
				typeof(DataGridView).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { m });
		}

		// The note windows frmMain's pop-up handler shows
		static Form[] Popups()
		{
			// Matched by title against the resource string, so the test's own host form is not
			// counted.
			return Application.OpenForms.Cast<Form>().Where(f => f.Text == ISResource.frmMainI2).ToArray();
		}

		[Fact]
		public void MotionAlarmIsLoggedListedMailedWithSnapshotsAndPoppedUp()
		{
			using (SmtpServer smtp = new SmtpServer())
			using (Form host = new Form())
			{
				// cs is the connection string to the copy whose path comes back in file.
				string file, cs = DataTests.FreshDb(out file);
				ISResource.Culture = System.Globalization.CultureInfo.CurrentUICulture;
				StaticData.InitCustomINISettings();
				StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, cs);
				// The server is given as "host:port", here the local server's free port.
				StaticData.SaveSystemSetData("127.0.0.1:" + smtp.Port, "alarm@localhost", 2, false, "", "");
				// motion alarms pop up while no window is open, sensor alarms do not
				StaticData.SaveSystemSetData((short)3, (short)0, true, false, false, false, false, false, false, false, false);
				int ch = AddCamera((short)sim.Port, true).CHANNEL_ID;
				// Dropped again after the save so frmMain builds fresh singletons from the saved
				// rows.
				DataTests.Drop(typeof(DeviceManager));
				DataTests.Drop(typeof(EventContainer));
				// the program's tray form: it loads the cameras, hands them to the event listener and handles their alarms
				frmMain main = new frmMain();
				// Reading Handle creates the window without showing the form, so calls marshalled
				// to its thread have a window to reach.
				IntPtr handle = main.Handle;
				AlarmMsgCtrl list = new AlarmMsgCtrl();
				host.Controls.Add(list);
				host.Show();
				list.StartReceive();
				NoticeCompletedEventArgs sent = null;
				EmailNoticeWork mailer = GlobalEmailNoticeWork.GetInstance();
				// Keeps the completion arguments; the wait below ends when this is no longer null.
				NoticeCompletedEventHandler done = delegate(object s, NoticeCompletedEventArgs e) { sent = e; };
				mailer.NoticeCompleted += done;
				EventListener listener = EventListener.GetInstance();
				// The camera's reads and the mail's wait for its snapshots run on the thread pool, beside this test's own
				// thread and the stand-ins' readers; a pool that has to grow first holds the frames back past the mail.
				int workers, ports;
				ThreadPool.GetMinThreads(out workers, out ports);
				// Raised to at least 16 of each and restored in finally, because the setting holds
				// for the whole process.
				ThreadPool.SetMinThreads(Math.Max(workers, 16), Math.Max(ports, 16));
				try
				{
					// ch keys the static LiveDevices map filled by frmMain; waits up to 30 seconds
					// for the connection.
					Assert.True(Until(() => DevicesProxy.LiveDevices[ch].GetConnectStatus() == DevicesProxy.ConnectStatus.Connected, 30), "camera not connected");
					sim.Input("motion");
					Assert.True(Until(() => sent != null, 60), "no mail sent");
					// A null Error means the send reported no failure.
					Assert.Null(sent.Error);
					// the list takes the event from the container on its own thread
					Assert.True(Until(() => list.GetEventsCount() == 1, 30), "events listed: " + list.GetEventsCount());
					Assert.Equal(NoticeEventType.MotionAlarm, EventContainer.GetInstance().GetHistoryData()[0].DeviceEventType);
					// Only one mail is expected at this point.
					string mail = smtp.Mails()[0];
					Assert.Contains("Subject: 127.0.0.1 Motion Alarm", mail);
					// Counts the JPEG parts case-insensitively; the test accepts one or two
					// attached snapshots.
					Assert.InRange(Regex.Matches(mail, "content-type: image/jpeg", RegexOptions.IgnoreCase).Count, 1, 2);
					// Exactly one pop-up, whose first control shows the alarm mark.
					Assert.Contains("[Motion Alarm]", Assert.Single(Popups()).Controls[0].Text);
					// A sensor alarm is listed too (its own type mark), and mails nothing: the camera mails motion only.
					sim.Input("sensor");
					Assert.True(Until(() => list.GetEventsCount() == 2, 30), "events listed: " + list.GetEventsCount());
					// Items[0] is the newest row, so the sensor event sits above the motion one.
					Assert.Equal("S", Find<ListView>(list, "lstAlarms").Items[0].Text);
					// Still one mail and one pop-up: the sensor alarm neither mails nor pops up
					// under the saved settings.
					Assert.Single(smtp.Mails());
					Assert.Single(Popups());
				}
				finally
				{
					ThreadPool.SetMinThreads(workers, ports);
					// Ends the raised alarm in CameraSim so later tests of this fixture start
					// without one.
					sim.Input("reset");
					mailer.NoticeCompleted -= done;
					// frmMain's shutdown when the program ends
					main.GetType().GetMethod("frmMain_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, new FormClosingEventArgs(CloseReason.None, false) });
					// A delegate made for the same instance and method equals the subscribed one,
					// so -= takes frmMain's handler off the singleton and stops it reaching a
					// disposed form.
					listener.onEventTrigger -= (EventListener.EventTriggerCallBack)Delegate.CreateDelegate(typeof(EventListener.EventTriggerCallBack), main, "eventListener_onEventTrigger");
					CrossNotify.GetInstance().onFuncChanged -= (CrossNotify.FuncChangedCallBack)Delegate.CreateDelegate(typeof(CrossNotify.FuncChangedCallBack), main, "notifyNewFunc_onFuncChanged");
					foreach (Form popup in Popups())
						popup.Close();
					main.Dispose();
					DataTests.Drop(typeof(DeviceManager));
					// The container's size is fixed by its first GetInstance: leave that to the next user.
					DataTests.Drop(typeof(EventContainer));
				}
			}
		}

		[Fact]
		public void EventNotificationSavesWhatIsClickedForTheNextLoad()
		{
			string file, cs = DataTests.FreshDb(out file);
			StaticData.InitCustomINISettings();
			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, cs);
			// Port 8080 with e-mail on motion off; the camera only has to appear as a row in the
			// dialog's grids.
			AddCamera(8080, false);
			using (frmEventNotification frm = new frmEventNotification())
			{
				frm.Show();
				TabStrip tabs = Find<TabStrip>(frm, "tabStripMenu");
				// The clicked cell is left in edit, so btnOk must still save the pending value.
				ClickCheck(Find<DataGridView>(frm, "dgvCHPrompt"), "colSensorBuzzer");
				// Each page is selected before its controls are set.
				tabs.SelectedTab = (TabStripButton)tabs.Items["tabPopupMessage"];
				Find<CheckBox>(frm, "chkPop22").Checked = true;
				Find<CheckBox>(frm, "chkPop00").Checked = false;
				Find<NumericUpDown>(frm, "nudMaxPop").Value = 8;
				Find<NumericUpDown>(frm, "nudPeriod").Value = 0;
				tabs.SelectedTab = (TabStripButton)tabs.Items["tabEMail"];
				Find<TextBox>(frm, "txtSmtpServer").Text = "127.0.0.1:2525";
				Find<TextBox>(frm, "txtEmailAddress").Text = "alarm@localhost";
				ClickCheck(Find<DataGridView>(frm, "dgvEmailEvent"), "colMotionBuzzer");
				// OK saves everything; the form is disposed when the using block ends.
				Find<Button>(frm, "btnOk").PerformClick();
			}
			// The singleton is dropped and StaticData is loaded again, so the checks read the
			// database and not values kept in memory.
			DataTests.Drop(typeof(DeviceManager));
			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, cs);
			Assert.True(StaticData.POP_SF_DF);
			Assert.False(StaticData.POP_MW_MA);
			Assert.True(StaticData.POP_MW_SA);
			Assert.Equal(8, StaticData.MaxNumberOfPopup);
			Assert.Equal(0, StaticData.PopupPeriod);
			Assert.Equal("127.0.0.1:2525", StaticData.EventSmtpServer);
			Assert.Equal("alarm@localhost", StaticData.EventEmailAddr);
			// sqlite3 prints the columns joined by "|": SENSOR_BUZZER is 1 from the prompt grid's
			// click, EMAIL_MOTION is 1 from the e-mail grid's colMotionBuzzer click, and
			// MOTION_BUZZER stays 0.
			Assert.Equal("0|1|1", DataTests.Sql(file, "select MOTION_BUZZER, SENSOR_BUZZER, EMAIL_MOTION from WORK_DEVICE"));
		}

		// Clicks Test Settings on the e-mail page and reads what the test dialog reports.
		static string TestSettings(string server)
		{
			using (frmEventNotification frm = new frmEventNotification())
			{
				frm.Show();
				TabStrip tabs = Find<TabStrip>(frm, "tabStripMenu");
				tabs.SelectedTab = (TabStripButton)tabs.Items["tabEMail"];
				Find<TextBox>(frm, "txtSmtpServer").Text = server;
				Find<TextBox>(frm, "txtEmailAddress").Text = "alarm@localhost";
				// Set by the timer; stays null when no dialog ever shows a final status.
				string report = null;
				System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
				t.Interval = 100;
				// Ticks run on the UI thread's message loop, so they still fire while the click
				// below is busy with the dialog; a dialog still showing frmTestSettingsU04 is
				// passed over.
				t.Tick += delegate
				{
					foreach (Form f in Application.OpenForms)
					{
						frmTestSettings dlg = f as frmTestSettings;
						string s = dlg == null ? null : Find<Label>(dlg, "lblStatus").Text;
						if (s != null && s != ISResource.frmTestSettingsU04)
						{
							report = s;
							t.Stop();
							// Closing the dialog lets the click return, and the helper then
							// returns the status it read.
							dlg.Close();
							return;
						}
					}
				};
				t.Start();
				Find<Button>(frm, "btnTestSettings").PerformClick();
				// Already stopped when a status was read; disposing ends it in any case.
				t.Dispose();
				return report;
			}
		}

		[Fact]
		public void TestSettingsSendsTheTestMailOrTellsWhyNot()
		{
			StaticData.InitCustomINISettings();
			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, DataTests.FreshDb(out string file));
			DataTests.Drop(typeof(DeviceManager));
			using (SmtpServer smtp = new SmtpServer())
			{
				// A listening server gives frmTestSettingsU02 and receives one mail whose subject
				// is ucEmailNoticeSetU03.
				Assert.Equal(ISResource.frmTestSettingsU02, TestSettings("127.0.0.1:" + smtp.Port));
				Assert.Contains("Subject: " + ISResource.ucEmailNoticeSetU03, smtp.Mails()[0]);
			}
			// A port just released has nothing listening, so the send fails and the dialog reports
			// frmTestSettingsU05.
			Assert.Equal(ISResource.frmTestSettingsU05, TestSettings("127.0.0.1:" + FreePort()));
		}
	}
}
