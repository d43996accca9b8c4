/*
 * Exercises the recording-settings and scheduler dialogs by calling their private click handlers
 * through reflection. It then checks the database rows, StaticData, and the running recorder or
 * schedule scanner that pick up the saved values. OneDevice builds a fresh database with one
 * camera and logs in as admin. Each test then releases what it started and deletes its files in a
 * finally block. ClickThroughMessageBox answers the one modal window a handler opens and returns
 * it, so a test can also read the dialog it got.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IPSurveillance.Devices;
using IPSurveillance.Disk;
using IPSurveillance.Forms.Controls;
using IPSurveillance.Forms.SystemSettings;
using IPSurveillance.Utils;
using Xunit;

namespace IPSurveillance.Tests
{
	public class SystemSettingsTests
	{
		static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		static void Call(object o, string name, params object[] args)
		{
			// A handler that throws surfaces as a TargetInvocationException wrapping its
			// exception.
			o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		// clicks a button whose handler shows a message box or dialog, and answers it with OK
		static Form ClickThroughMessageBox(Form f, string handler)
		{
			Form box = null;
			// Ticks on the UI thread inside the modal loop the handler enters. The first modal
			// window other than f is recorded, closed with OK, and the timer stops, so only one
			// dialog per call is answered and box stays null when none opens.
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 200;
			t.Tick += delegate
			{
				foreach (Form o in Application.OpenForms)
					if (o != f && o.Modal)
					{
						t.Stop();
						box = o;
						o.DialogResult = DialogResult.OK;
						break;
					}
			};
			t.Start();
			// The form itself is passed as sender.
			Call(f, handler, f, EventArgs.Empty);
			// This also stops a timer that never met a dialog.
			t.Dispose();
			return box;
		}

		// a fresh database with one camera (no camera answers on port 9)
		static int OneDevice(out string file)
		{
			string cs = DataTests.FreshDb(out file);
			StaticData.InitCustomINISettings();
			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, cs);
			dsSetting ds = DataTests.NewDeviceManager().GetDataSet();
			// The camera's row names this group by GROUP_NAME.
			ds.DEVICE_GROUP.Rows.Add("G1", 0);
			dsSetting.WORK_DEVICERow w = (dsSetting.WORK_DEVICERow)ds.WORK_DEVICE.NewRow();
			w.GROUP_NAME = "G1";
			w.IP_ADDR = "127.0.0.1";
			w.PORT = 9;
			w.RECORD_MODE = 1;
			ds.WORK_DEVICE.Rows.Add(w);
			// GetInstance returns the manager NewDeviceManager just made, so the saved rows are
			// the ones added above. CHANNEL_ID is read after saving and serves as the channel key
			// in both tests.
			DeviceManager.GetInstance().SaveDevices(true);
			return w.CHANNEL_ID;
		}

		[Fact]
		public void RecordingSettingsSaveAPathAndShareThatTheRestartedRecorderUses()
		{
			string file, dir = Path.Combine(Path.GetTempPath(), "rs" + Guid.NewGuid().ToString("N"));
			int ch = OneDevice(out file);
			// The recording path starts at dir/a; the dialog below moves it to dir/b.
			StaticData.SaveSystemSetData(Path.Combine(dir, "a"), 500, true, (short)3);
			// Recorders are built from a freshly loaded device table, and the writer is looked up
			// by channel.
			DevicesRecorder.LoadRecordersFromDb(DataTests.NewDeviceManager().GetDataSet().WORK_DEVICE);
			DevicesRecorder.NetRecWriter w = DevicesRecorder.NetRecWriterCollection[ch];
			try
			{
				// Started before the dialog so the test can see that recording carries on under
				// the new path after the save.
				w.StartRecord();
				// Program.Main sets the UI culture the dialog reads
				ISResource.Culture = System.Globalization.CultureInfo.CurrentUICulture;
				frmRecordingSettings f = new frmRecordingSettings();
				Field<TextBox>(f, "txtRecDirectory").Text = Path.Combine(dir, "b");
				((ctlSetQuota)Field<Hashtable>(f, "objQuotaCtrls")[ch]).UseQuota = 40;
				// The channel's quota control, keyed by channel id in objQuotaCtrls, was set to 40
				// above; OK answers the box the save raises.
				ClickThroughMessageBox(f, "btnOk_Click");
				f.Dispose();
				// After OK the writer is still recording and a Rec<channel> folder exists under
				// dir/b. Both the writer and the WORK_DEVICE row hold quota 40, and a new login
				// reads dir/b as RecordPath.
				Assert.True(w.IsRecording);
				Assert.True(Directory.Exists(Path.Combine(dir, "b", "Rec" + ch)));
				Assert.Equal((short)40, Field<short>(w, "mUseQuota"));
				Assert.Equal("40", DataTests.Sql(file, "select USE_QUOTA from WORK_DEVICE"));
				StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, StaticData.DbConnectString);
				Assert.Equal(Path.Combine(dir, "b"), StaticData.RecordPath);
			}
			finally
			{
				DevicesRecorder.ReleaseRecordersFromCollection();
				DeviceManager.GetInstance().DestoryLocalDevices();
				DataTests.Drop(typeof(DeviceManager));
				Directory.Delete(dir, true);
				File.Delete(file);
			}
		}

		[Fact]
		public void SchedulerSavesASetThatDeviceManagerReloadsAndTheScanerStartsAtItsBegin()
		{
			string file;
			int ch = OneDevice(out file);

			DateTime now = DateTime.Now;
			// Truncated to the minute: at 10:15:01 the schedule begins at 10:15, and at 10:15:30
			// it begins at 10:16.
			DateTime at = now.AddSeconds(-now.Second).AddMilliseconds(-now.Millisecond);
			// the scanner looks in the first 10 seconds of each minute: leave time for the saving below
			if (now.Second > 2)
				at = at.AddMinutes(1);
			frmScheduler f = new frmScheduler();
			f.Show();
			// One weekly set, from that minute to 24:00 on the same day.
			Field<ZalviTec.FormatScheduler>(f, "formatScheduler1").LoadSettings(new ZalviTec.WeeklySet[] {
				new ZalviTec.WeeklySet(at.DayOfWeek, at.Hour, at.Minute, at.DayOfWeek, 24, 0) });
			// Primary event mode with sensor recording off, secondary continuous mode. The trigger
			// checked at the end must carry event mode, with motion and without sensor.
			Field<RadioButton>(f, "rdoPmyEventMode").Checked = true;
			Field<CheckBox>(f, "chkPmySensorAlarmRec").Checked = false;
			Field<RadioButton>(f, "rdoSecContinuousMode").Checked = true;
			// The list dialog opened by btnScheduleData must show one row whose second column ends
			// at 24:00.
			ListView list = Field<ListView>(ClickThroughMessageBox(f, "btnScheduleData_Click"), "lvSchedule");
			Assert.Single(list.Items);
			Assert.EndsWith("24:00", list.Items[0].SubItems[1].Text);
			ClickThroughMessageBox(f, "btnSave_Click");
			f.Close();
			// Begin and end day are both the day of at, stored as its int value.
			Assert.Equal(string.Format("{0}|{1}|{2}|{0}|24|0", (int)at.DayOfWeek, at.Hour, at.Minute),
				DataTests.Sql(file, "select BEGIN_DAY, BEGIN_HOUR, BEGIN_MINUTE, END_DAY, END_HOUR, END_MINUTE from SCHEDULER where CHANNEL_ID=" + ch));

			// A new manager loads the saved schedule into each live device's RecordScheduler.
			DataTests.NewDeviceManager();
			ScheduleScaner.ScheduleEventArgs got = null;
			// Only this channel's trigger is kept.
			ScheduleScaner.ScheduleTrigerCallBack h = delegate(object s, ScheduleScaner.ScheduleEventArgs e)
			{
				if (e.ChannelID == ch)
					got = e;
			};
			ScheduleScaner sc = ScheduleScaner.GetInstance();
			sc.AddOnScheduleTriger(h);
			try
			{
				RecScheduler rs = ((DevicesProxy.LocalDevice)DevicesProxy.LiveDevices[ch]).GetDeviceInfo().RecordScheduler;
				Assert.Equal(RecScheduler.ScheduleRecMode.ContinuousMode, rs.SecondaryRecMode);
				Assert.Single(rs.WeeklySets);
				sc.StartScan();
				// Waits up to 800 × 100 ms, 80 seconds, which covers a scan window reached in the
				// next minute.
				for (int i = 0; i < 800 && got == null; i++)
					Thread.Sleep(100);
			}
			finally
			{
				// Stopped and removed in finally so a timeout still leaves no scan running; got is
				// checked only after cleanup.
				sc.StopScan();
				sc.RemoveOnScheduleTriger(h);
				DeviceManager.GetInstance().DestoryLocalDevices();
				DataTests.Drop(typeof(DeviceManager));
				File.Delete(file);
			}
			Assert.NotNull(got);
			Assert.Equal(ScheduleScaner.ScheduleEventArgs.TrigerRecAction.EventMode, got.ReceiveNewRecActionCommand);
			Assert.True(got.EventModeIncludeMotionRecord);
			Assert.False(got.EventModeIncludeSensorRecord);
		}
	}
}
