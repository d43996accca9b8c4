/*
 * Records nine synthetic JPEG camera frames, or a few seconds of a simulated camera's MPEG-4
 * stream, through the recorder into a fresh temporary recording root. It then reads them back
 * through the session player, the AVI and JPEG exporters, the GOP reader, the alarm list and the
 * playback window. Each test first calls Record, which copies the database, initialises StaticData
 * and fills the frames list and the channel, segment and session fields that the later steps read.
 * Dispose unregisters every writer's wait, drops the singletons the forms created and deletes the
 * root folder and its database copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using IPSurveillance.Devices;
using IPSurveillance.Disk;
using IPSurveillance.Export;
using IPSurveillance.Utils;
using RenroRen;
using Xunit;

namespace IPSurveillance.Tests
{
	/// <summary>
	/// xUnit runs tests of one collection one after another, which these need because they all set
	/// the same static StaticData, DeviceManager and EventContainer state.
	/// </summary>
	[Collection("Recording")]
	public class PlaybackTests : IDisposable
	{
		/// <summary>
		/// Device ID of the injected JPEG camera and name of its "Rec" + Ch folder; the MPEG-4
		/// recordings use Ch + 1.
		/// </summary>
		const int Ch = 9201;
		/// <summary>
		/// Time of the first recorded second; its seconds field is 58, so the third second (T0 + 2
		/// s) starts the next minute, which the minute search relies on.
		/// </summary>
		static readonly DateTime T0 = new DateTime(2026, 5, 6, 7, 8, 58);
		/// <summary>
		/// Frame i is painted Colors[i % 3], so records 3 and 7 are red and lime, and 5 is blue.
		/// </summary>
		static readonly Color[] Colors = { Color.Red, Color.Lime, Color.Blue };
		/// <summary>
		/// A new GUID per test instance keeps parallel or leftover roots apart; the database copy
		/// sits next to it as root + ".db".
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "play" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The exact bytes handed to the recorder, kept so the AVI export can be compared byte for
		/// byte.
		/// </summary>
		readonly List<byte[]> frames = new List<byte[]>();
		RecChannel channel;
		RecSegment segment;
		RecSession session;
		/// <summary>
		/// Every writer made, so Dispose can unregister each full-disk wait even when a test fails
		/// midway.
		/// </summary>
		readonly List<DevicesRecorder.NetRecWriter> writers = new List<DevicesRecorder.NetRecWriter>();

		// The recorder made the DeviceManager and holds a pool thread per wait it registered, the playback window's
		// alarm list made the EventContainer: leave none of them behind
		public void Dispose()
		{
			foreach (DevicesRecorder.NetRecWriter w in writers)
				w.RegFullDiskHandle.Unregister(null);
			DataTests.Drop(typeof(IPSurveillance.Notice.EventContainer));
			DataTests.Drop(typeof(DeviceManager));
			if (Directory.Exists(root))
				Directory.Delete(root, true);
			// File.Delete does not throw when the file is absent, so this also runs when Record
			// never copied the database.
			File.Delete(root + ".db");
		}

		// A camera frame: the 64-byte header (time, alarm bits, size) in front of a 64x48 JPEG of one colour
		static byte[] Frame(DateTime t, bool motion, Color c)
		{
			// Not disposed; ToArray below still works after the bitmap is saved into it.
			MemoryStream jpeg = new MemoryStream();
			using (Bitmap bm = new Bitmap(64, 48))
			{
				using (Graphics g = Graphics.FromImage(bm))
					g.Clear(c);
				bm.Save(jpeg, ImageFormat.Jpeg);
			}
			// Header and JPEG in one buffer: 64 header bytes, then the encoded picture.
			byte[] f = new byte[64 + jpeg.Length];
			new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x3E }.CopyTo(f, 0);
			// Year as two little-endian bytes, then day before month; the next line likewise puts
			// minute before hour and millisecond before second, each in one byte.
			f[12] = (byte)t.Year; f[13] = (byte)(t.Year >> 8); f[14] = (byte)t.Day; f[15] = (byte)t.Month;
			// The millisecond fits one byte only by truncation, so 600 ms is stored as 88 (600 −
			// 512).
			f[16] = (byte)t.Minute; f[17] = (byte)t.Hour; f[18] = (byte)t.Millisecond; f[19] = (byte)t.Second;
			// The alarm bits are set only on frames of the middle second, which the alarm list
			// must report as one motion run.
			f[35] = (byte)(motion ? 0x03 : 0);
			// Only the low bytes of width 64 and height 48 are written; the high bytes stay zero.
			f[36] = 64; f[38] = 48;
			jpeg.ToArray().CopyTo(f, 64);
			return f;
		}

		// Three recorded seconds of three frames each (a motion alarm in the second one), recorded by the
		// channel's NetRecWriter as the camera's stream hands them over
		void Record()
		{
			// Walks up from the test output folder until a bin folder holding the database
			// template is found.
			string src = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(src, "bin", "IPSurveillance.db")))
				src = Path.GetDirectoryName(src.TrimEnd('/'));
			// Each test works on its own copy, so deletions and new records never reach the
			// template or another test.
			File.Copy(Path.Combine(src, "bin", "IPSurveillance.db"), root + ".db", true);
			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, "Data Source=" + root + ".db");
			// Points recording at root before any writer is made, so the .inx, .rec and list files
			// land in the temporary folder.
			StaticData.SaveSystemSetData(root, 0, true, (short)3);
			// A LAN device on the loopback address in continuous mode; it is never connected,
			// because frames are pushed straight into its receive handler below.
			DeviceInfo di = new DeviceInfo(Ch, "G", 1, 1, "127.0.0.1", 8080, "admin", "", "cam" + Ch, false, false, false,
				DeviceInfo.DeviceRecordMode.Continuous, true, false, 100, null, DeviceInfo.ConnectMode.LAN, 0, false, "", 0, DeviceInfo.PtzProtocolType.RS485, false, false, false);
			DevicesProxy.LocalDevice d = new DevicesProxy.LocalDevice(di);
			// Declares the device's stream as JPEG, so the recorder stores the injected frames as
			// an MJPEG session.
			d.GetCheckResult().supImageFormat = CamImageSupportFormat.JPEG;
			object sync = null;
			DevicesRecorder.NetRecWriter w = new DevicesRecorder.NetRecWriter(d, ref sync);
			writers.Add(w);
			// The device's private container collection, read by reflection so the code can see
			// when the writer has attached and when it has drained the data.
			IEnumerable containers = (IEnumerable)typeof(DevicesProxy.LocalDevice).GetField("dataCollection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(d);
			w.StartRecord();
			// Injecting only after a container is registered means the writer is there to take the
			// first frame.
			WaitUntil(() => containers.GetEnumerator().MoveNext());
			for (int i = 0; i < 9; i++)
			{
				// i / 3 picks the second and i % 3 * 300 the offset: i = 5 gives T0 + 1 s + 600
				// ms, motion set, blue.
				frames.Add(Frame(T0.AddSeconds(i / 3).AddMilliseconds(i % 3 * 300), i / 3 == 1, Colors[i % 3]));
				// A multipart-style part header whose Content-Length matches the frame, as the
				// MJPEG parser expects.
				MJPEGNetData nd = new MJPEGNetData("Content-Type: image/jpeg\r\nContent-Length: " + frames[i].Length + "\r\n\r\n");
				nd.SetNetBuffer(frames[i]);
				LancamStream.ReceiveEventArgs e = new LancamStream.ReceiveEventArgs();
				// SetNetData is not public, so the event arguments are filled through reflection.
				typeof(LancamStream.ReceiveEventArgs).GetMethod("SetNetData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(e, new object[] { nd });
				// Calls the private receive handler directly with a null sender, as if the stream
				// had delivered the frame.
				typeof(DevicesProxy.LocalDevice).GetMethod("ls_ReceiveData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(d, new object[] { null, e });
			}
			// Stops only once every container's buffer is empty, so all nine frames are written
			// before StopRecord.
			WaitUntil(() => { foreach (DeviceDataContainer c in containers) if (c.BufferCount > 0) return false; return true; });
			w.StopRecord();
			// A fresh ListReader reads the list the writer just saved; channels are keyed by the
			// ID as text.
			channel = new ListReader(root).Channels[Ch.ToString()];
			segment = channel.Segments[0];
			session = segment.Sessions[0];
		}

		/// <summary>
		/// Polls up to 200 times 50 ms (about 10 s); the final check runs done once more, so a
		/// timeout fails the test instead of passing silently.
		/// </summary>
		static void WaitUntil(Func<bool> done)
		{
			for (int i = 0; i < 200 && !done(); i++)
				Thread.Sleep(50);
			Assert.True(done());
		}

		/// <summary>
		/// Plays the recorded session on screen 1 of the given monitor, using the session's format,
		/// first record and picture size.
		/// </summary>
		SessionPlayer Player(SolviRex.DivisionMonitor dm)
		{
			return new SessionPlayer(dm.Channels[1].ScreenBox, channel.DeviceTitle, root, Ch, segment.SegmentID, session.SessionID,
				session.SessionImageFormat, session.StartRecordID, session.ImageWidth, session.ImageHeight);
		}

		/// <summary>
		/// Samples the centre pixel of a 64x48 picture; the tolerance of under 40 per channel
		/// absorbs JPEG colour shift.
		/// </summary>
		static void AssertColor(Color expected, Image img)
		{
			Color c = ((Bitmap)img).GetPixel(32, 24);
			Assert.True(Math.Abs(expected.R - c.R) < 40 && Math.Abs(expected.G - c.G) < 40 && Math.Abs(expected.B - c.B) < 40, expected + " != " + c);
		}

		[Fact]
		public void SessionPlayerPlaysTheRecordedFramesInOrderStepsAndShowsAFrame()
		{
			Record();
			// Record IDs of the nine frames run from s to s + 8, one per frame in arrival order.
			uint s = session.StartRecordID;
			SolviRex.DivisionMonitor dm = new SolviRex.DivisionMonitor();
			SessionPlayer p = Player(dm);
			List<uint> ids = new List<uint>();
			List<PlayRecState> states = new List<PlayRecState>();
			// Set when the player reports Stop, letting the test wait for the end of playback
			// without polling.
			ManualResetEvent ended = new ManualResetEvent(false);
			// Record-ID events are raised while the player runs, so every read and write of ids is
			// under the same lock.
			p.AddOnPlayRecordIDChanged(delegate(object o, SessionPlayer.PlayRecordIDChangedEventArgs e) { lock (ids) ids.Add(e.NowRecordID); });
			p.AddOnPlayStateChanged(delegate(object o, SessionPlayer.PlayStateEventArgs e) { states.Add(e.PlayState); if (e.PlayState == PlayRecState.Stop) ended.Set(); });

			// 16x: the three recorded seconds play in about 0.2 s, every frame once and in order
			DateTime begin = DateTime.Now;
			p.PlayRate = 16f;
			p.Play(s);
			Assert.True(ended.WaitOne(5000));
			// Three seconds at 16x take about 0.19 s; 1.5 s leaves room for a slow machine yet
			// catches real-time playback.
			Assert.True(DateTime.Now - begin < TimeSpan.FromSeconds(1.5));
			Assert.Equal(new uint[] { s, s + 1, s + 2, s + 3, s + 4, s + 5, s + 6, s + 7, s + 8 }, ids);
			Assert.Equal(new[] { PlayRecState.Play, PlayRecState.Stop }, states.ToArray());
			// The last frame was taken at T0 + 2 s + 600 ms, but the expected capture time is to
			// the second.
			Assert.Equal(T0.AddSeconds(2), p.GetLastCaptureDateTime());

			// 1/16x from record 4: the first frame stays 5 s; pause, step one frame, stop
			ids.Clear(); states.Clear(); ended.Reset();
			p.PlayRate = 1f / 16f;
			p.Play(s + 4);
			// Only the first frame's event is awaited; at 1/16x the next one would come about 5 s
			// later.
			WaitUntil(() => { lock (ids) return ids.Count == 1; });
			p.Pause();
			// While paused one step moves from s + 4 to s + 5 without a further state event, as
			// the state list below shows.
			p.ForwardStep();
			Assert.Equal(new uint[] { s + 4, s + 5 }, ids);
			DateTime at;
			// Record s + 5 is frame 5: blue, recorded in second T0 + 1.
			AssertColor(Colors[5 % 3], p.GetCaptureImage(out at));
			Assert.Equal(T0.AddSeconds(1), at);
			// Each recorded second holds three JPEG frames, so the group around s + 5 has size 3.
			Assert.Equal(3, p.GetGopSizeByRecordID(s + 5));
			p.Stop();
			Assert.Equal(new[] { PlayRecState.Play, PlayRecState.Pause, PlayRecState.Stop }, states.ToArray());
			Assert.Equal(PlayRecState.Stop, p.PlayState);

			// Shows a single record while stopped: s + 7 is frame 7, lime, from second T0 + 2.
			p.DisplayImage(s + 7);
			AssertColor(Colors[7 % 3], p.GetCaptureImage());
			Assert.Equal(T0.AddSeconds(2), p.GetLastCaptureDateTime());
			p.Close();
		}

		// A RIFF reader: the chunks of a list body, each padded to an even length
		static Dictionary<string, List<KeyValuePair<int, int>>> Chunks(byte[] b, int from, int to)
		{
			// Maps each chunk ID, or the list type for LIST chunks, to the offset and size of
			// every chunk with that ID.
			Dictionary<string, List<KeyValuePair<int, int>>> r = new Dictionary<string, List<KeyValuePair<int, int>>>();
			for (int i = from; i < to; )
			{
				string id = Encoding.ASCII.GetString(b, i, 4);
				// The size is little-endian and excludes the 8-byte ID and size header.
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "LIST")
					id = Encoding.ASCII.GetString(b, i + 8, 4);
				if (!r.ContainsKey(id))
					r[id] = new List<KeyValuePair<int, int>>();
				r[id].Add(new KeyValuePair<int, int>(i, size));
				// Skips header, body and a pad byte for odd sizes: a 13-byte chunk at i moves to i
				// + 22.
				i += 8 + size + (size & 1);
				// A chunk running past the list's end fails here instead of being read from the
				// following bytes.
				Assert.True(i <= to);
			}
			return r;
		}

		[Fact]
		public void ExportAviWritesTheFramesAsAnMjpegAviWithItsIndex()
		{
			Record();
			uint s = session.StartRecordID;
			string avi = Path.Combine(root, "out", "x.avi");
			List<ExportResultType> results = new List<ExportResultType>();
			// Start s + 1 lies in the first recorded second, so the export begins at s and runs to
			// s + 7: eight frames.
			ExportAvi ex = new ExportAvi(root, Ch, segment.SegmentID, s + 1, s + 7, s);
			ex.AddOnExportAviCompleted(delegate(object o, ExportAviCompletedEventArgs e) { results.Add(e.ExportResult); });
			ex.Export(avi, 3, false);
			Assert.Equal(new[] { ExportResultType.OK }, results.ToArray());

			// The export starts at the first frame of the second holding the start record and ends at the end record
			byte[] b = File.ReadAllBytes(avi);
			Assert.Equal("RIFF", Encoding.ASCII.GetString(b, 0, 4));
			// The RIFF size field counts everything after itself and the ID, so it equals the file
			// length minus 8.
			Assert.Equal(b.Length - 8, BitConverter.ToInt32(b, 4));
			Assert.Equal("AVI ", Encoding.ASCII.GetString(b, 8, 4));
			Dictionary<string, List<KeyValuePair<int, int>>> top = Chunks(b, 12, b.Length);
			int hdrl = top["hdrl"][0].Key;
			// The hdrl LIST header takes 12 bytes, so the avih chunk starts right after it.
			Assert.Equal("avih", Encoding.ASCII.GetString(b, hdrl + 12, 4));
			// avih data starts 20 bytes in; the main header's total-frames field is at 16 and the
			// width at 32.
			Assert.Equal(8, BitConverter.ToInt32(b, hdrl + 20 + 16));
			Assert.Equal(64, BitConverter.ToInt32(b, hdrl + 20 + 32));
			// The avih chunk is 8 header bytes plus a 56-byte main header, so the stream list
			// follows 64 bytes after it.
			int strl = hdrl + 12 + 64;
			Assert.Equal("strl", Encoding.ASCII.GetString(b, strl + 8, 4));
			// Stream header data at strl + 20 begins with type and handler, read together as eight
			// ASCII bytes.
			Assert.Equal("vidsMJPG", Encoding.ASCII.GetString(b, strl + 20, 8));
			// Offset 32 of the stream header is its length, the stream's frame count.
			Assert.Equal(8, BitConverter.ToInt32(b, strl + 20 + 32));
			Assert.Equal("strf", Encoding.ASCII.GetString(b, strl + 12 + 64, 4));
			// The format chunk holds a 40-byte BITMAPINFOHEADER, whose first three fields are
			// size, width and height.
			Assert.Equal(40, BitConverter.ToInt32(b, strl + 12 + 68));
			Assert.Equal(new[] { 40, 64, 48 }, new[] { BitConverter.ToInt32(b, strl + 84), BitConverter.ToInt32(b, strl + 88), BitConverter.ToInt32(b, strl + 92) });
			// The bitmap header's compression field, 16 bytes in, names the codec.
			Assert.Equal("MJPG", Encoding.ASCII.GetString(b, strl + 84 + 16, 4));

			int movi = top["movi"][0].Key;
			// Chunks inside the movi list body, skipping its 12-byte LIST header; 00dc are stream
			// 0's video frames.
			List<KeyValuePair<int, int>> data = Chunks(b, movi + 12, movi + 8 + top["movi"][0].Value)["00dc"];
			Assert.Equal(8, data.Count);
			KeyValuePair<int, int> idx1 = top["idx1"][0];
			// Each idx1 entry is 16 bytes: ID, flags, offset and size, one per frame.
			Assert.Equal(8 * 16, idx1.Value);
			for (int i = 0; i < 8; i++)
			{
				int e = idx1.Key + 8 + i * 16;
				Assert.Equal("00dc", Encoding.ASCII.GetString(b, e, 4));
				// The index offset equals the chunk's absolute position in the file.
				Assert.Equal(data[i].Key, BitConverter.ToInt32(b, e + 8));
				Assert.Equal(frames[i].Length, BitConverter.ToInt32(b, e + 12));
				byte[] body = new byte[data[i].Value];
				Array.Copy(b, data[i].Key + 8, body, 0, body.Length);
				// Each chunk body is the whole recorded frame, 64-byte header included, exactly as
				// handed to the recorder.
				Assert.Equal(frames[i], body);
			}
			// No side file with the index's name is left next to the AVI.
			Assert.False(File.Exists(Path.Combine(root, "out", "x.idx1")));
		}

		[Fact]
		public void ExportJpegWritesNumberedPicturesWhoseHeaderImageViewerAccepts()
		{
			Record();
			uint s = session.StartRecordID;
			string dir = Path.Combine(root, "jpg");
			// Records s + 2 to s + 4 give three pictures, numbered from 1 in record order.
			new ExportJpeg(root, Ch, segment.SegmentID, s + 2, s + 4, s).Export(dir, false, false, false);
			Assert.Equal(new[] { "1.jpg", "2.jpg", "3.jpg" }, Array.ConvertAll(Directory.GetFiles(dir), Path.GetFileName));

			ImageViewer.frmImageViewer viewer = new ImageViewer.frmImageViewer();
			MethodInfo check = typeof(ImageViewer.frmImageViewer).GetMethod("GetImageFromFile", BindingFlags.NonPublic | BindingFlags.Instance);
			for (int i = 0; i < 3; i++)
			{
				// Invoke writes the two by-reference arguments back into this array: args[1] is
				// the accept flag and args[2] the time read from the header.
				object[] args = { Path.Combine(dir, (i + 1) + ".jpg"), false, DateTime.MinValue };
				Image img = (Image)check.Invoke(viewer, args);
				Assert.True((bool)args[1]);
				// File i + 1 holds record s + 2 + i, so its colour is Colors[(i + 2) % 3].
				AssertColor(Colors[(i + 2) % 3], img);
				// The year field carries the exporter's tag 2002; the rest is the recording time to the second
				DateTime t = T0.AddSeconds((i + 2) / 3);
				Assert.Equal(new DateTime(2002, t.Month, t.Day, t.Hour, t.Minute, t.Second), args[2]);
			}
		}
			[Fact]
		public void AlarmListFindsTheMotionRunAndGoesToItsFirstRecord()
		{
			Record();
			uint s = session.StartRecordID;
			// The list reads the recordings of one channel and segment from a fresh ListReader
			// over the same root.
			using (IPSurveillance.Forms.frmAlarmList f = new IPSurveillance.Forms.frmAlarmList(new ListReader(root), Ch, segment.SegmentID))
			{
				f.Show();
				// Reads one of the form's private fields by name.
				Func<string, object> field = n => typeof(IPSurveillance.Forms.frmAlarmList).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
				((System.Windows.Forms.Button)field("btnOptList")).PerformClick();
				// The search runs while messages are pumped; polling bSearching for up to 30 s
				// waits for it to end.
				for (int i = 0; i < 1500 && (bool)field("bSearching"); i++)
				{
					System.Windows.Forms.Application.DoEvents();
					Thread.Sleep(20);
				}
				System.Windows.Forms.ListView list = (System.Windows.Forms.ListView)field("printableListView1");
				// The three motion frames s + 3 to s + 5 are consecutive, so they form a single
				// run.
				Assert.Single(list.Items);
				System.Windows.Forms.ListViewItem run = list.Items[0];
				Assert.Equal(new[] { segment.SegmentID.ToString(), session.SessionID.ToString(), (s + 3).ToString(), "1", "Motion" },
					new[] { run.SubItems[0].Text, run.SubItems[1].Text, run.SubItems[2].Text, run.SubItems[3].Text, run.SubItems[4].Text });
				Assert.Equal("3", run.SubItems[8].Text);
				run.Selected = true;
				((System.Windows.Forms.Button)field("btnGoTo")).PerformClick();
				// Go To does not play anything; it leaves the chosen channel, segment, session and
				// first record of the run on the form for its caller.
				Assert.Equal(Ch, f.GotoChannelID);
				Assert.Equal(segment.SegmentID, f.GotoSegmentID);
				Assert.Equal(session.SessionID, f.GotoSessionID);
				Assert.Equal(s + 3, f.GotoRecordID);
			}
		}
			[Fact]
		public void PlaybackWindowListsTheRecordingFindsAMinuteAndPlaysOnFromThere()
		{
			Record();
			uint s = session.StartRecordID;
			// Loads the INI settings, without which the playback window is not built here.
			StaticData.InitCustomINISettings();
			using (IPSurveillance.Forms.frmPlayBack f = new IPSurveillance.Forms.frmPlayBack())
			{
				Type t = typeof(IPSurveillance.Forms.frmPlayBack);
				Func<string, object> field = n => t.GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
				f.Show();
				System.Windows.Forms.Application.DoEvents();
				// The first root node's first child is the channel; below it sit the segment and
				// then the session, each tagged with its ID.
				System.Windows.Forms.TreeNode chNode = ((System.Windows.Forms.TreeView)field("tvRecList")).Nodes[0].Nodes[0];
				Assert.Equal(Ch, (int)chNode.Tag);
				Assert.Equal(segment.SegmentID, (ushort)chNode.Nodes[0].Tag);
				Assert.Equal(session.SessionID, (ushort)chNode.Nodes[0].Nodes[0].Tag);

				// Time search to the minute on the channel: the first frame of 07:09 is the seventh record
				chNode.TreeView.SelectedNode = chNode;
				// The private handler is called directly so the search controls work on the
				// selected channel.
				t.GetMethod("SelectedNodeProcess", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(System.Windows.Forms.TreeNode) }, null).Invoke(f, new object[] { chNode });
				((System.Windows.Forms.DateTimePicker)field("dtpSearchDate")).Value = T0.Date;
				((System.Windows.Forms.NumericUpDown)field("nudHour")).Value = 7;
				((System.Windows.Forms.NumericUpDown)field("nudMinute")).Value = 9;
				((System.Windows.Forms.Button)field("btnSearch")).PerformClick();
				// Track values store uint(id + 0x80000000) as an int; id 5 is stored as
				// -2147483643, which as ulong is 0xFFFFFFFF80000005, and subtracting
				// 0x8000000080000000 leaves 5 in the low word.
				Func<uint> thumb = () => (uint)((ulong)((System.Windows.Forms.TrackBar)field("tbPlayLocation")).Value - 0x8000000080000000);
				// Records s + 6 to s + 8 are from T0 + 2 s, the first second of the searched
				// minute.
				Assert.Equal(s + 6, thumb());
				SessionPlayer p = (SessionPlayer)field("m_Player");
				Assert.Equal(new DateTime(2026, 5, 6, 7, 9, 0), p.GetLastCaptureDateTime());

				// Play at 16x from there to the end of the session
				List<uint> ids = new List<uint>();
				// Subscribed after the search, so only the records played from here are collected.
				p.AddOnPlayRecordIDChanged(delegate(object o, SessionPlayer.PlayRecordIDChangedEventArgs e) { lock (ids) ids.Add(e.NowRecordID); });
				((System.Windows.Forms.TrackBar)field("tbPlayRate")).Value = 8;
				((System.Windows.Forms.Button)field("btnPlay")).PerformClick();
				Assert.Equal(PlayRecState.Play, p.PlayState);
				// Pumps messages for up to 4 s, since the window handles the player's events on
				// the UI thread.
				for (int i = 0; i < 200 && p.PlayState != PlayRecState.Stop; i++)
				{
					System.Windows.Forms.Application.DoEvents();
					Thread.Sleep(20);
				}
				System.Windows.Forms.Application.DoEvents();
				Assert.Equal(new uint[] { s + 6, s + 7, s + 8 }, ids.ToArray());
				// After playback ends the location slider is back at the session's first record.
				Assert.Equal(s, thumb());

				// Export marks: start at the session's first frame, end at its last; both carry the GOP size
				((System.Windows.Forms.Button)field("btnExportSet1")).PerformClick();
				((System.Windows.Forms.TrackBar)field("tbPlayLocation")).Value = (int)(uint)(s + 8 + 0x80000000u);
				((System.Windows.Forms.Button)field("btnExportSet2")).PerformClick();
				IPSurveillance.Forms.frmPlayBack.ExportSourceParams marks = (IPSurveillance.Forms.frmPlayBack.ExportSourceParams)field("exportSrcParams");
				Assert.Equal(new long[] { s, 3, s + 8, 3 }, new long[] { marks.StartRecordID, marks.RefFPS1, marks.EndRecordID, marks.RefFPS2 });
				// AVI export becomes available once both marks are set.
				Assert.True(((System.Windows.Forms.Button)field("btnExportAVI")).Enabled);

				// The navigation buttons hand over to the main window through CrossNotify
				CrossNotify.MainFunction next = CrossNotify.MainFunction.None;
				CrossNotify.FuncChangedCallBack cb = delegate(object o, CrossNotify.FuncChangedEventArgs e) { next = e.GetNewFunction(); };
				CrossNotify.GetInstance().onFuncChanged += cb;
				((System.Windows.Forms.ToolStripButton)field("tsbtnLive")).PerformClick();
				// Unsubscribed at once, so the singleton holds no handler into this test
				// afterwards.
				CrossNotify.GetInstance().onFuncChanged -= cb;
				Assert.Equal(CrossNotify.MainFunction.LiveViewer, next);
				f.Close();
			}
		}
		// Three seconds of the stand-in's MPEG-4 stream recorded by a NetRecWriter on channel Ch + 1
		RecSegment RecordMpeg4(out RecSession ses)
		{
			// Record runs first to set up the database copy, StaticData and recording root that
			// the MPEG-4 writer also uses.
			Record();
			DevicesRecorder.NetRecWriter w;
			using (CameraSimHost sim = new CameraSimHost())
			{
				System.Net.WebClient wc = new System.Net.WebClient();
				// Basic authentication is user:password in ASCII, Base64-encoded, as the HTTP
				// scheme defines.
				wc.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(CameraSimHost.User + ":" + CameraSimHost.Password));
				// The format command must be acknowledged before the device connects; the session
				// recorded afterwards must be MPEG-4.
				Assert.Contains("OK setformat", wc.DownloadString(sim.Url("/melralin-cgi/command.cgi?setformat=1")));
				DeviceInfo di = new DeviceInfo(Ch + 1, "G", 1, 1, "127.0.0.1", (short)sim.Port, CameraSimHost.User, CameraSimHost.Password, "cam",
					false, false, false, DeviceInfo.DeviceRecordMode.Continuous, true, false, 100, null, DeviceInfo.ConnectMode.LAN, 0,
					false, "", 0, DeviceInfo.PtzProtocolType.RS485, false, false, false);
				DevicesProxy.LocalDevice cam = new DevicesProxy.LocalDevice(di);
				// A container of its own lets the code see the first frame arrive, apart from the
				// writer's container.
				DeviceDataContainer ddc = cam.CreateDeviceDataContainer(DeviceDataContainer.AcceptDataType.All);
				cam.Connect();
				object sync = null;
				w = new DevicesRecorder.NetRecWriter(cam, ref sync);
				writers.Add(w);
				w.StartRecord();
				// the stand-in's stream may be slow to start on a busy machine: record 3 s from its first frame
				Assert.NotNull(ddc.GetData(30000));
				Thread.Sleep(3000);
				// The writer stops before the camera disconnects, so it closes its files on a live
				// stream.
				w.StopRecord();
				cam.Disconnect();
			}
			RecChannel ch = new ListReader(root).Channels[(Ch + 1).ToString()];
			// Takes the channel's last segment, the one this recording created.
			RecSegment seg = ch.Segments[ch.Segments.Count - 1];
			ses = seg.Sessions[0];
			Assert.Equal(SessionFormat.Mpeg4, ses.SessionImageFormat);
			return seg;
		}

			[Fact]
		public void ExportAviWritesARecordedMpeg4SessionWithKeyFramesMarked()
		{
			RecSession ses;
			RecSegment seg = RecordMpeg4(out ses);
			// Record IDs in the segment count from zero, so RecordsCount − 1 is the last record.
			uint last = seg.RecordsCount - 1;
			string avi = Path.Combine(root, "m4.avi");
			List<ExportResultType> results = new List<ExportResultType>();
			ExportAvi ex = new ExportAvi(root, Ch + 1, seg.SegmentID, ses.StartRecordID, last, ses.StartRecordID);
			ex.AddOnExportAviCompleted(delegate(object o, ExportAviCompletedEventArgs e) { results.Add(e.ExportResult); });
			// All records from the session's first to the segment's last go into the file.
			ex.Export(avi, 10, false);
			Assert.Equal(new[] { ExportResultType.OK }, results.ToArray());

			byte[] b = File.ReadAllBytes(avi);
			Assert.Equal(b.Length - 8, BitConverter.ToInt32(b, 4));
			Dictionary<string, List<KeyValuePair<int, int>>> top = Chunks(b, 12, b.Length);
			// One AVI frame per record, first and last included.
			int n = (int)(last - ses.StartRecordID + 1);
			int strl = top["hdrl"][0].Key + 12 + 64;
			Assert.Equal(n, BitConverter.ToInt32(b, top["hdrl"][0].Key + 20 + 16));
			// MPEG-4 sessions get a different stream handler and, below, compression code than the
			// MJPEG export.
			Assert.Equal("vidsDIVX", Encoding.ASCII.GetString(b, strl + 20, 8));
			Assert.Equal("DX50", Encoding.ASCII.GetString(b, strl + 84 + 16, 4));
			Assert.Equal(new[] { (int)ses.ImageWidth, ses.ImageHeight }, new[] { BitConverter.ToInt32(b, strl + 88), BitConverter.ToInt32(b, strl + 92) });
			int movi = top["movi"][0].Key;
			List<KeyValuePair<int, int>> data = Chunks(b, movi + 12, movi + 8 + top["movi"][0].Value)["00dc"];
			Assert.Equal(n, data.Count);
			Assert.Equal(n * 16, top["idx1"][0].Value);
			// The first frame is a key frame that opens with the MPEG-4 header (00 00 01 B0 or 00 00 01 0x)
			int idx = top["idx1"][0].Key + 8;
			// Flag 0x10 marks the first index entry as a key frame.
			Assert.Equal(0x10, BitConverter.ToInt32(b, idx + 4));
			// Every MPEG-4 start code opens with the bytes 00 00 01.
			Assert.Equal(new byte[] { 0, 0, 1 }, new[] { b[data[0].Key + 8], b[data[0].Key + 9], b[data[0].Key + 10] });
			for (int i = 0; i < n; i++)
				Assert.Equal(data[i].Key, BitConverter.ToInt32(b, idx + i * 16 + 8));
		}
			[Fact]
		public void AJumpIntoAnMpeg4SecondStartsItsGroupAtAKeyFrame()
		{
			RecSession ses;
			RecSegment seg = RecordMpeg4(out ses);
			// the first P frame recorded in the same second as the frame before it
			byte[] inx = File.ReadAllBytes(Path.Combine(root, "Rec" + (Ch + 1), (Ch + 1) + "-" + seg.SegmentID + ".inx"));
			Func<uint, IndexFileFieldsParser> rec = r => new IndexFileFieldsParser(inx.Skip((int)r * 33).Take(33).ToArray());
			uint mid = ses.StartRecordID + 1;
			// Finds the first P frame whose second equals that of the record before it, so the
			// jump lands mid-group.
			while (rec(mid).GetInxRecMpeg4FrameType() != (byte)Mpeg4FrameType.P || rec(mid).GetInxRecDateTime() != rec(mid - 1).GetInxRecDateTime())
				mid++;
			GOPReader reader = new GOPReader(root, Ch + 1, seg.SegmentID, ses.SessionID, ses.SessionImageFormat, ses.StartRecordID, ses.ImageWidth, ses.ImageHeight);
			try
			{
				RecGOP gop = reader.GetGOPByRecordID(mid);
				Assert.Contains(gop[0].FrameType, new[] { Mpeg4FrameType.Mpeg4GovIFrame, Mpeg4FrameType.Mpeg4IFrame });
				Assert.InRange(gop[0].RecordID, ses.StartRecordID, mid);
			}
			finally
			{
				// Closes the reader even when an assertion fails.
				reader.Close();
			}
		}
			[Fact]
		public void DeletingTheSegmentAfterConfirmationRemovesItsFilesAndListEntry()
		{
			Record();
			StaticData.InitCustomINISettings();
			using (IPSurveillance.Forms.frmPlayBack f = new IPSurveillance.Forms.frmPlayBack())
			{
				Type t = typeof(IPSurveillance.Forms.frmPlayBack);
				Func<string, object> field = n => t.GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
				f.Show();
				System.Windows.Forms.Application.DoEvents();
				System.Windows.Forms.TreeView tv = (System.Windows.Forms.TreeView)field("tvRecList");
				// The channel node's first child, the segment node, is the one to delete.
				tv.SelectedNode = tv.Nodes[0].Nodes[0].Nodes[0];
				t.GetMethod("SelectedNodeProcess", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(System.Windows.Forms.TreeNode) }, null).Invoke(f, new object[] { tv.SelectedNode });
				// The confirmation is answered OK from inside its modal loop
				System.Windows.Forms.Timer ok = new System.Windows.Forms.Timer();
				ok.Interval = 100;
				ok.Tick += delegate
				{
					// Copied to a list because the click closes a form and changes the open-forms
					// collection.
					foreach (System.Windows.Forms.Form box in new List<System.Windows.Forms.Form>(System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>()))
						foreach (System.Windows.Forms.Control c in box.Controls)
							if (box.GetType().Name == "MessageBoxForm" && c.Text == "OK")
							{
								((System.Windows.Forms.Button)c).PerformClick();
								// One click per tick is enough; the dialog closes and the menu
								// click returns.
								return;
							}
				};
				ok.Start();
				((System.Windows.Forms.ToolStripMenuItem)field("miDelSegmentRec")).PerformClick();
				ok.Stop();
				string rec = Path.Combine(root, "Rec" + Ch, Ch + "-" + segment.SegmentID);
				// None of the segment's index, record or awv files with the channel-segment base
				// name may remain.
				Assert.False(File.Exists(rec + ".inx") || File.Exists(rec + ".rec") || File.Exists(rec + ".awv"));
				// A fresh ListReader shows the list was saved without the segment.
				Assert.Equal(0, new ListReader(root).Channels[Ch.ToString()].Segments.Count);

				// The camera's records go too with its writer attached, and the writer can start again
				DevicesRecorder.NetRecWriterCollection.Add(Ch, writers[0]);
				try
				{
					// Selects the channel node so the camera menu deletes the whole channel.
					tv.SelectedNode = tv.Nodes[0].Nodes[0];
					t.GetMethod("SelectedNodeProcess", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(System.Windows.Forms.TreeNode) }, null).Invoke(f, new object[] { tv.SelectedNode });
					ok.Start();
					((System.Windows.Forms.ToolStripMenuItem)field("miDelCameraRec")).PerformClick();
					ok.Stop();
					Assert.False(Directory.Exists(Path.Combine(root, "Rec" + Ch)));
					// The start lock is taken on another thread; if deletion left it held the
					// thread would block, and IsBackground lets the process exit anyway.
					Thread start = new Thread(() => { writers[0].LockStart(); writers[0].UnlockStart(); });
					start.IsBackground = true;
					start.Start();
					Assert.True(start.Join(5000), "the start lock is still held");
				}
				finally
				{
					// The collection is static, so the writer is removed even when an assertion
					// fails.
					DevicesRecorder.NetRecWriterCollection.Remove(Ch);
				}
				f.Close();
			}
		}
			[Fact]
		public void AlarmListGoToShowsTheFirstFrameOfTheRunInThePlaybackWindow()
		{
			Record();
			StaticData.InitCustomINISettings();
			using (IPSurveillance.Forms.frmPlayBack f = new IPSurveillance.Forms.frmPlayBack())
			{
				Type t = typeof(IPSurveillance.Forms.frmPlayBack);
				Func<string, object> field = n => t.GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
				f.Show();
				System.Windows.Forms.Application.DoEvents();
				System.Windows.Forms.TreeView tv = (System.Windows.Forms.TreeView)field("tvRecList");
				// The segment node is selected so the alarm list opens on that segment.
				tv.SelectedNode = tv.Nodes[0].Nodes[0].Nodes[0];
				// Inside the list's modal loop: search, then go to the first run found
				System.Windows.Forms.Timer user = new System.Windows.Forms.Timer();
				user.Interval = 100;
				user.Tick += delegate
				{
					foreach (System.Windows.Forms.Form box in System.Windows.Forms.Application.OpenForms)
						if (box is IPSurveillance.Forms.frmAlarmList)
						{
							Func<string, object> lf = n => typeof(IPSurveillance.Forms.frmAlarmList).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
							System.Windows.Forms.ListView list = (System.Windows.Forms.ListView)lf("printableListView1");
							// While the list is empty and idle the search is started; later ticks
							// wait until items appear.
							if (list.Items.Count == 0 && !(bool)lf("bSearching"))
								((System.Windows.Forms.Button)lf("btnOptList")).PerformClick();
							else if (list.Items.Count > 0)
							{
								// Stopped before Go To, so no tick runs against a list that is
								// closing.
								user.Stop();
								list.Items[0].Selected = true;
								((System.Windows.Forms.Button)lf("btnGoTo")).PerformClick();
							}
							// Returns right after handling the list, so the loop never goes on
							// over forms the click may have closed.
							return;
						}
				};
				user.Start();
				((System.Windows.Forms.ToolStripButton)field("tsbAlarmList")).PerformClick();
				user.Stop();
				// Same track-value decoding as in the minute search: Go To moved the thumb to the
				// run's first record.
				uint thumb = (uint)((ulong)((System.Windows.Forms.TrackBar)field("tbPlayLocation")).Value - 0x8000000080000000);
				Assert.Equal(session.StartRecordID + 3, thumb);
				Assert.Equal(T0.AddSeconds(1), ((SessionPlayer)field("m_Player")).GetLastCaptureDateTime());
				// The screen shows that frame (red) after the window has painted; another test's window may cover it for a while
				System.Windows.Forms.PictureBox pb = ((SolviRex.DivisionMonitor)field("dm1")).Channels[1].ScreenBox.GetImageControl();
				using (Bitmap screen = new Bitmap(64, 48))
				{
					// At least 5 rounds of about 100 ms, up to 20, until the centre turns red;
					// each round raises the window and copies a 64x48 area around the box centre
					// from the screen.
					for (int i = 0; i < 20 && (i < 5 || screen.GetPixel(32, 24).R < 200); i++)
					{
						f.BringToFront();
						System.Windows.Forms.Application.DoEvents();
						Thread.Sleep(100);
						using (Graphics g = Graphics.FromImage(screen))
							g.CopyFromScreen(pb.PointToScreen(new Point(pb.Width / 2 - 32, pb.Height / 2 - 24)), Point.Empty, screen.Size);
					}
					// Record s + 3 is frame 3, red.
					AssertColor(Colors[0], screen);
				}
				f.Close();
			}
		}
	}
}
