/*
 * Drives frmLiveViewer through its private methods and fields, waits for asynchronous results with
 * Pump, and prints each observed value so a caller can compare the lines. After login, and after
 * the recorders and audio proxy are loaded, it checks the stream, a snapshot, recording on and
 * off, and a PTZ button. It then checks screen swaps by drag and drop, division changes, a
 * sequence tour, and channel 1's screen in a reopened viewer. Environment.Exit ends the process at
 * the end, whatever threads are still running.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IPSurveillance.AudioPlayer;
using IPSurveillance.DeviceNodeClass;
using IPSurveillance.Devices;
using IPSurveillance.Disk;
using IPSurveillance.Forms;
using IPSurveillance.Utils;
using SolviRex;

/// <summary>
/// Opens the live viewer on the database beside this exe (devices 1 and 2 on the camera stand-in) and prints one line per step.
/// </summary>
static class Program
{
	static object Call(object o, string name, params object[] args)
	{
		// The method is chosen by the arguments' runtime types, so no argument may be null.
		Type[] types = Array.ConvertAll(args, a => a.GetType());
		return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, types, null).Invoke(o, args);
	}

	static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	static bool Pump(Func<bool> done)
	{
		// Pumps messages so UI-thread work can run, for up to 20 seconds in 50 ms steps; the
		// result is done() itself, which is false after a timeout.
		for (int t = 0; t < 20000 && !done(); t += 50)
		{
			Application.DoEvents();
			Thread.Sleep(50);
		}
		return done();
	}

	static void Drop(frmLiveViewer f, int channelID, int screenID)
	{
		// Calls the drop handler as if channelID had been dragged onto screenID.
		Call(f, "divMonitor_MouseDragDrop", Field<DivisionMonitor>(f, "dm1"), new DivisionMonitor.MouseDragDropEventArgs(channelID, screenID));
	}

	static void Main()
	{
		// both cameras are one stand-in (one host and port): its two streams must not take all connections to it
		System.Net.ServicePointManager.DefaultConnectionLimit = 8;
		string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
		StaticData.InitCustomINISettings();
		StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(dir, "IPSurveillance.db"));
		DeviceManager dvs = DeviceManager.GetInstance();
		DevicesRecorder.LoadRecordersFromDb(dvs.GetDataSet().WORK_DEVICE);
		AudioPlayerProxy.InitProxy();

		frmLiveViewer f = new frmLiveViewer();
		f.Show();
		DeviceNode a = (DeviceNode)Call(f, "FindDeviceNodeByChannelID", 1), b = (DeviceNode)Call(f, "FindDeviceNodeByChannelID", 2);
		DivisionMonitor dm1 = Field<DivisionMonitor>(f, "dm1");
		Pump(() => a.GetFPS() > 0);
		Console.WriteLine("open mode={0} a={1} fps={2}", (int)dm1.DivisionMode, a.ScreenID, a.GetFPS() > 0);

		DateTime dt;
		Image img = a.CaptureImage(out dt);
		// Prints whether the capture came with a time.
		Console.WriteLine("snapshot {0}x{1} {2}", img.Width, img.Height, dt != DateTime.MinValue);

		Field<TreeView>(f, "tvChannels").SelectedNode = a;
		// Acts on the channel selected in the tree; the second click is expected to reach
		// Stopping.
		Call(f, "btnRec_Click", f, EventArgs.Empty);
		bool on = Pump(() => a.GetRecordingState() == DeviceNode.RecordingState.Recording);
		Call(f, "btnRec_Click", f, EventArgs.Empty);
		bool off = Pump(() => a.GetRecordingState() == DeviceNode.RecordingState.Stopping);
		Console.WriteLine("record {0} {1}", on, off);

		Call(f, "SetSelectedUI", a, dm1.Channels[a.ScreenID].ScreenBox);
		Control ptz = Field<Control>(f, "ucPtzControllerUI1");
		Control zoomIn = ptz.Controls.Find("btnZoomIn", true)[0];
		// OnMouseDown is protected and raised by reflection. The button is pressed and never
		// released while two seconds are pumped.
		typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(zoomIn, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
		DateTime until = DateTime.Now.AddSeconds(2);
		Pump(() => DateTime.Now > until);
		Console.WriteLine("ptz {0}", Field<Array>(f, "ptzInfos").Length);

		// Channel 2 and then channel 1 go to screen 3; the printed screens show whether the two
		// swapped.
		Drop(f, 2, 3);
		Drop(f, 1, 3);
		Console.WriteLine("swap a={0} b={1}", a.ScreenID, b.ScreenID);
		Call(f, "DoDivision", DivisionMode.Division16);
		Console.WriteLine("division mode={0} a={1}", (int)dm1.DivisionMode, a.ScreenID);
		Call(f, "DoDivision", DivisionMode.Division4);
		Console.WriteLine("division mode={0} a={1} b={2}", (int)dm1.DivisionMode, a.ScreenID, b.ScreenID);

		Call(f, "DoSequencePlay", DivisionMode.Division4, true);
		DivisionMonitor sv1 = Field<DivisionMonitor>(f, "sv1");
		string seq = "";
		// Each poll captures from screen 1's tour player. The second out argument is appended when
		// it differs from the last entry, so three entries mean the tour moved on at least twice.
		Pump(() =>
		{
			object player = Call(f, "FindSeqPlayerByScreenBox", sv1.Channels[1].ScreenBox);
			object[] args = new object[] { null, null };
			if (player != null && player.GetType().GetMethod("CaptureImage").Invoke(player, args) != null && !seq.EndsWith((string)args[1]))
				seq += (seq == "" ? "" : ",") + args[1];
			return seq.Split(',').Length >= 3;
		});
		Console.WriteLine("sequence visible={0} tour={1}", sv1.Visible, seq);

		// Back to four screens before closing; a new viewer then shows where channel 1 is.
		Call(f, "DoDivision", DivisionMode.Division4);
		f.Close();
		f.Dispose();
		f = new frmLiveViewer();
		f.Show();
		a = (DeviceNode)Call(f, "FindDeviceNodeByChannelID", 1);
		Pump(() => a.GetFPS() > 0);
		Console.WriteLine("reopen a={0}", a.ScreenID);
		f.Close();
		Console.Out.Flush();
		Environment.Exit(0);
	}
}
