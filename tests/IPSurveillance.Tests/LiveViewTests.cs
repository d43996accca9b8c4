/*
 * Drives the live viewer against a CameraSimHost on the loopback address. The first test seeds a
 * copied database with two cameras, a division layout and a tour. It then runs LiveProbe.exe under
 * mono in that copy and checks the lines it prints, the host's log and the layout it saved. The
 * other two tests stay in this process: Connected builds and connects a LocalDevice, Pump keeps
 * the message loop turning while it polls, and DeviceNode or SeqPlayer draw into a DivisionMonitor
 * pane.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IPSurveillance.DeviceNodeClass;
using IPSurveillance.Devices;
using IPSurveillance.Forms.Controls;
using IPSurveillance.Ptz;
using IPSurveillance.Utils;
using PtzPluginInterface;
using SolviRex;
using Xunit;

namespace IPSurveillance.Tests
{
	public class LiveViewTests
	{
		/// <summary>
		/// Builds a LocalDevice for channel ch aimed at the host's port with its user and password,
		/// connects it and waits up to 20 s for the Connected status. Pump gives up without
		/// failing, so a device that never connects is still returned and the caller's later
		/// assertions are what fail.
		/// </summary>
		static DevicesProxy.LocalDevice Connected(int ch, CameraSimHost sim, string title)
		{
			DeviceInfo di = new DeviceInfo(ch, "G", 1, 1, "127.0.0.1", (short)sim.Port, CameraSimHost.User, CameraSimHost.Password, title,
				false, false, false, DeviceInfo.DeviceRecordMode.Continuous, false, false, 10, null, DeviceInfo.ConnectMode.LAN, 0,
				true, "Pelco-D", 3, DeviceInfo.PtzProtocolType.RS232, false, false, false);
			DevicesProxy.LocalDevice dev = new DevicesProxy.LocalDevice(di);
			// both cameras are one stand-in (one host and port): their streams must not take all connections to it
			System.Net.ServicePointManager.DefaultConnectionLimit = 8;
			dev.Connect();
			Pump(() => dev.GetConnectStatus() == DevicesProxy.ConnectStatus.Connected, 20000);
			return dev;
		}

		/// <summary>
		/// Checks done before every 50 ms sleep until it holds or ms has passed, so 20000 allows at
		/// most 400 rounds. DoEvents lets the form's controls and message-loop timers run between
		/// polls, which a plain sleep would block.
		/// </summary>
		static void Pump(Func<bool> done, int ms)
		{
			for (int t = 0; t < ms && !done(); t += 50)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		/// <summary>
		/// The live viewer on a copy of bin/ (StartupPath must hold the cursors, plug-ins and database): two cameras of
		/// the stand-in, camA on pane 2 of D4 and a tour camA/camB on pane 1 of S4.
		/// </summary>
		[Fact]
		public void LiveViewerPlaysSwapsSwitchesRecordsMovesThePtzAndKeepsTheLayout()
		{
			string here = Path.GetDirectoryName(typeof(LiveViewTests).Assembly.Location);
			string root = here;
			while (!File.Exists(Path.Combine(root, "IPSurveillance.sln")))
				root = Path.GetDirectoryName(root);
			// Uses a fresh GUID-named folder per run. Cursors is created first because File.Copy
			// does not create missing folders.
			string dir = Path.Combine(Path.GetTempPath(), "live" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "Cursors"));
			foreach (string f in Directory.GetFiles(Path.Combine(root, "bin")))
				File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
			foreach (string f in Directory.GetFiles(Path.Combine(root, "bin", "Cursors")))
				File.Copy(f, Path.Combine(dir, "Cursors", Path.GetFileName(f)));
			File.Copy(Path.Combine(here, "LiveProbe.exe"), Path.Combine(dir, "LiveProbe.exe"), true);
			string db = Path.Combine(dir, "IPSurveillance.db");
			using (CameraSimHost sim = new CameraSimHost())
			{
				// This is the row template for WORK_DEVICE: {0} is the device number, {1} its
				// title and {2} a flag that is 1 for camA and 0 for camB.
				string dev = "'G',{0},'127.0.0.1'," + sim.Port + ",'" + CameraSimHost.Password + "','{1}',0,0,0,1,0,0,10,0,0,1,0,0,0,0,0,0,{2},'Pelco-D',3,0,0,0,0,0";
				Sql(db, "UPDATE SYS_SETTINGS SET REC_PATH='" + Path.Combine(dir, "Record") + "'; INSERT INTO DEVICE_GROUP VALUES ('G',1);" +
					"INSERT INTO WORK_DEVICE VALUES (1," + string.Format(dev, 1, "camA", 1) + "); INSERT INTO WORK_DEVICE VALUES (2," + string.Format(dev, 2, "camB", 0) + ");" +
					"INSERT INTO DIVISION_SET VALUES ('D4',2,1); INSERT INTO SEQ_VIEWS_SET VALUES ('S4',1,1,2); INSERT INTO SEQ_VIEWS_SET VALUES ('S4',1,2,2);");
				ProcessStartInfo psi = new ProcessStartInfo("mono", "LiveProbe.exe");
				psi.WorkingDirectory = dir;
				psi.UseShellExecute = false;
				psi.RedirectStandardOutput = true;
				string[] lines;
				using (Process p = Process.Start(psi))
				{
					// Standard output is read asynchronously before waiting, so a probe that fills
					// the pipe cannot block while the test waits for it to exit. After 180 s the
					// probe is killed and whatever it printed is compared.
					System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
					if (!p.WaitForExit(180000))
						p.Kill();
					// Trimming drops carriage returns and blank lines, so only the report lines
					// are compared, in order.
					lines = output.Result.Split('\n').Select(l => l.Trim()).Where(l => l != "").ToArray();
				}
				try
				{
					Assert.Equal(new string[] {
						"open mode=4 a=2 fps=True",
						"snapshot 320x240 True",
						"record True True",
						"ptz 2",
						"swap a=3 b=2",
						"division mode=16 a=0",
						"division mode=4 a=3 b=2",
						"sequence visible=True tour=camA,camB,camA",
						"reopen a=3" }, lines);
					lock (sim.Lines)
						Assert.Contains(sim.Lines, l => l.StartsWith("PTZ rs232output: ff 03"));
					// The single seeded D4 row has become two rows, listed by SCREEN_ID. sqlite3
					// prints one row per line with columns joined by '|'.
					Assert.Equal("D4|2|2\nD4|3|1", Sql(db, "SELECT * FROM DIVISION_SET ORDER BY SCREEN_ID"));
					Assert.Equal("D4", Sql(db, "SELECT DIVISION_CODE FROM USER_SET"));
				}
				finally
				{
					Directory.Delete(dir, true);
				}
			}
		}

		static string Sql(string file, string query)
		{
			// Runs the sqlite3 shell with the file and the query each in double quotes, so a query
			// must not itself hold a double quote. Output is read to the end before waiting.
			Process p = Process.Start(new ProcessStartInfo("sqlite3", "\"" + file + "\" \"" + query + "\"") { RedirectStandardOutput = true, UseShellExecute = false });
			string s = p.StandardOutput.ReadToEnd().Trim();
			p.WaitForExit();
			return s;
		}

		[Fact]
		public void DeviceNodeDrawsTheCameraFramesIntoItsPane()
		{
			using (CameraSimHost sim = new CameraSimHost())
			using (Form form = new Form())
			{
				DivisionMonitor dm = new DivisionMonitor();
				dm.Dock = DockStyle.Fill;
				dm.DivisionMode = DivisionMode.Division4;
				TreeView tv = new TreeView();
				tv.Dock = DockStyle.Left;
				form.Controls.Add(dm);
				form.Controls.Add(tv);
				form.Show();
				DevicesProxy.LocalDevice dev = Connected(9103, sim, "camC");
				DeviceNode dn = new DeviceNode(dev, 1, 4, 5, 2, 3);
				tv.Nodes.Add(dn);
				try
				{
					// The pane is picked by its index in Channels, and the node keeps that index
					// as ScreenID until StopPlayLive sets it back to 0.
					dn.StartPlayLive(dm.Channels[3].ScreenBox, DorlaVo.SizeMode.FitMode);
					Pump(() => dn.GetFPS() > 0, 20000);
					Assert.Equal(DeviceNode.DeviceOperation.Play, dn.GetDeviceOperation());
					Assert.Equal(3, dn.ScreenID);
					Assert.True(dn.GetFPS() > 0);
					Assert.Equal(1, dn.ImageIndex);
					DateTime dt;
					Assert.Equal(240, dn.CaptureImage(out dt).Height);
					dn.StopPlayLive();
					Assert.Equal(0, dn.ScreenID);
				}
				finally
				{
					dn.Dispose();
					dev.Disconnect();
				}
			}
		}

		[Fact]
		public void SequenceTourDrawsFramesAndMovesOnAfterTheDwellTime()
		{
			using (CameraSimHost sim = new CameraSimHost())
			using (Form form = new Form())
			{
				DivisionMonitor dm = new DivisionMonitor();
				dm.Dock = DockStyle.Fill;
				dm.DivisionMode = DivisionMode.Division1;
				form.Controls.Add(dm);
				form.Show();
				DevicesProxy.LocalDevice a = Connected(9101, sim, "camA"), b = Connected(9102, sim, "camB");
				// Division1 leaves a single pane, Channels[1], which the one SeqPlayer fills in
				// turn with camA for 3 s and then camB for 30 s.
				SeqPlayer player = new SeqPlayer(dm.Channels[1].ScreenBox, DorlaVo.SizeMode.FitMode);
				player.Items.Add(new SeqPlayerItem(a, 3, "camA"));
				player.Items.Add(new SeqPlayerItem(b, 30, "camB"));
				SeqPlayerManager manager = new SeqPlayerManager(new SeqPlayer[] { player });
				try
				{
					manager.PlayAll();
					DateTime dt;
					string name = null;
					Image img = null;
					Pump(() => (img = player.CaptureImage(out dt, out name)) != null, 15000);
					Assert.Equal("camA", name);
					Assert.Equal(320, img.Width);
					// camA's dwell is 3 s, so camB must be showing well inside the 15 s allowed.
					Pump(() => { player.CaptureImage(out dt, out name); return name == "camB"; }, 15000);
					Assert.Equal("camB", name);
				}
				finally
				{
					manager.Dispose();
					a.Disconnect();
					b.Disconnect();
				}
			}
		}
	}
}
