/*
 * Supplies other test classes with a fresh database copy, a reset for the DeviceManager and
 * EventContainer singletons, and a sqlite3 query helper. Its own tests check that StaticData and
 * DeviceManager write settings and devices to the database and read them back.
 */
using System;
using System.Diagnostics;
using System.IO;
using IPSurveillance;
using IPSurveillance.Devices;
using IPSurveillance.Utils;
using Xunit;

namespace IPSurveillance.Tests
{
	public class DataTests
	{
		// A fresh copy of the database the build makes in bin/.
		internal static string FreshDb(out string file)
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			// Walks up from the test assembly's folder to the one holding the solution file; the
			// database is copied from its bin folder.
			while (!File.Exists(Path.Combine(dir, "IPSurveillance.sln")))
				dir = Path.GetDirectoryName(dir);
			// A Guid file name gives every call its own copy.
			file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
			File.Copy(Path.Combine(dir, "bin", "IPSurveillance.db"), file);
			return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file;
		}

		// A singleton (DeviceManager, EventContainer) made again by its next GetInstance
		internal static void Drop(Type singleton)
		{
			// Sets the private static mInstance field to null by reflection; the type must declare
			// that field.
			singleton.GetField("mInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		}

		// DeviceManager made again, loading the database StaticData points at
		internal static DeviceManager NewDeviceManager()
		{
			Drop(typeof(DeviceManager));
			return DeviceManager.GetInstance();
		}

		internal static string Sql(string file, string query)
		{
			// The query is wrapped in double quotes on the command line, so it must not contain
			// any itself.
			Process p = Process.Start(new ProcessStartInfo("sqlite3", "\"" + file + "\" \"" + query + "\"") { RedirectStandardOutput = true, UseShellExecute = false });
			// sqlite3 prints one row per line with columns joined by "|"; the trailing newline is
			// trimmed.
			string s = p.StandardOutput.ReadToEnd().Trim();
			p.WaitForExit();
			return s;
		}

		[Fact]
		public void SettingsSavedAreReadBackAtTheNextLogin()
		{
			string file, cs = FreshDb(out file);
			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, cs);
			// Defaults of the shipped database before anything is saved.
			Assert.Equal(5, StaticData.AlarmRecordBefer);
			Assert.Equal(SolviRex.DivisionMode.Division4, StaticData.GetLastDivisionMode());
			StaticData.SaveSystemSetData("/tmp/rec", 800, false, (short)7);
			StaticData.SaveDisplayMode(3);
			// A second InitStaticData stands for the next login and reads the saved rows.
			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, cs);
			Assert.Equal("/tmp/rec", StaticData.RecordPath);
			Assert.Equal(800, StaticData.RecordSafeSpace);
			Assert.False(StaticData.RecordOverWrite);
			Assert.Equal(7, StaticData.AlarmRecordBefer);
			Assert.Equal(3, StaticData.GetChannelDisplayMode());
		}

		[Fact]
		public void SqlErrorsReachTheCallerAsDatabaseErrors()
		{
			string file = Path.GetTempFileName();
			// An empty temp file has no tables, so the first query fails; it surfaces as a plain
			// Exception whose message starts with "Database Error:".
			Exception e = Assert.Throws<Exception>(() => StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, "Data Source=" + file));
			Assert.StartsWith("Database Error:", e.Message);
			Assert.Contains("no such table", e.Message);
		}

		[Fact]
		public void NewDeviceTakesItsChannelIdFromTheDatabaseIntoItsSchedule()
		{
			string file;
			// Set directly, without InitStaticData; DeviceManager.GetInstance reads it from here.
			StaticData.DbConnectString = FreshDb(out file);
			DeviceManager dm = DeviceManager.GetInstance();
			dsSetting ds = dm.GetDataSet();
			ds.DEVICE_GROUP.Rows.Add("G1", 0);
			dsSetting.WORK_DEVICERow w = (dsSetting.WORK_DEVICERow)ds.WORK_DEVICE.NewRow();
			w.GROUP_NAME = "G1";
			w.IP_ADDR = "127.0.0.1";
			w.PORT = 8081;
			ds.WORK_DEVICE.Rows.Add(w);
			// The scheduler row refers to w, so its CHANNEL_ID follows the one the database
			// assigns to w.
			ds.SCHEDULER.AddSCHEDULERRow(w, 1, 8, 0, 1, 18, 0);
			dm.SaveDevices(true);
			string id = Sql(file, "select CHANNEL_ID from WORK_DEVICE");
			Assert.Equal(id, w.CHANNEL_ID.ToString());
			Assert.Equal(id + "|1|8", Sql(file, "select CHANNEL_ID, BEGIN_DAY, BEGIN_HOUR from SCHEDULER"));

			// A screen row the database refuses is passed over (RowUpdated sets Continue) and the save goes on.
			Sql(file, "insert into DIVISION_SET values ('D4', 1, " + id + ")");
			// Collides with the row inserted just above.
			ds.DIVISION_SET.AddDIVISION_SETRow("D4", 1, w);
			ds.SEQ_VIEWS_SET.Rows.Add("S4", 1, w.CHANNEL_ID, 5);
			dm.SaveDevices(false);
			Assert.Equal(id + "|5", Sql(file, "select CHANNEL_ID, DWELL_TIME from SEQ_VIEWS_SET"));
		}
	}
}
