/*
 * Checks disk space against DriveInfo, then drives the recorder end to end. Each recorder test
 * gets its own record folder and a fresh copy of the built database set up through StaticData,
 * builds a LocalDevice and a NetRecWriter, and feeds frames by reflection into the device's
 * private receive handler, or from a live CameraSimHost. The records are then read back through
 * ListReader and GOPReader and compared with what was fed.
 */
using System;
using System.IO;
using IPSurveillance.Disk;
using Xunit;

namespace IPSurveillance.Tests
{
	public class DiskTests
	{
		[Fact]
		public void DiskSpaceGivesTheFreeSpaceOfTheRecordFolder()
		{
			string folder = Path.GetTempPath();
			DriveInfo drive = new DriveInfo(folder);
			using (DiskSpace ds = new DiskSpace(folder))
			{
				// The total size must match exactly.
				Assert.Equal((double)drive.TotalSize, ds.GetDiskTotalSize());
				double free = ds.GetDiskFreeSpace();
				Assert.True(free > 0);
				// Free space may change between the two reads, so a 64 MB gap is allowed.
				Assert.True(Math.Abs(free - drive.AvailableFreeSpace) < 64 * 1024 * 1024);
			}
		}
	}
}

namespace IPSurveillance.Tests
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;
	using System.Threading;
	using IPSurveillance.Devices;
	using IPSurveillance.Disk;
	using IPSurveillance.Utils;
	using RenroRen;
	using Xunit;

	/// <summary>
	/// StaticData is static and changed by each test, so this collection never runs in parallel
	/// with other tests.
	/// </summary>
	[CollectionDefinition("Recording", DisableParallelization = true)]
	public class RecordingCollection { }

	[Collection("Recording")]
	public class RecorderTests : IDisposable
	{
		/// <summary>
		/// A fixed time for the hand-made frame headers, so session times can be compared exactly.
		/// </summary>
		static readonly DateTime T0 = new DateTime(2026, 3, 4, 10, 20, 30);
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own folder, and a
		/// database at the same path plus ".db".
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "rec" + Guid.NewGuid().ToString("N"));

		// The recorder made the DeviceManager on this test's database: leave none behind for other tests
		public void Dispose()
		{
			DataTests.Drop(typeof(DeviceManager));
			if (Directory.Exists(root))
				Directory.Delete(root, true);
			File.Delete(root + ".db");
		}

		// The settings the recorder reads come from a fresh copy of the built database
		void Settings(bool overwrite)
		{
			string src = AppDomain.CurrentDomain.BaseDirectory;
			// Walks up from the test binaries; TrimEnd drops a trailing slash so that
			// GetDirectoryName goes up one folder rather than just removing the slash.
			while (!File.Exists(Path.Combine(src, "bin", "IPSurveillance.db")))
				src = Path.GetDirectoryName(src.TrimEnd('/'));
			string db = root + ".db";
			File.Copy(Path.Combine(src, "bin", "IPSurveillance.db"), db, true);
			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, "Data Source=" + db);
			// The recorder writes under root; overwrite decides whether a full quota deletes old
			// segments or raises a disk-full alarm.
			StaticData.SaveSystemSetData(root, 0, overwrite, (short)3);
		}

		static DevicesProxy.LocalDevice Camera(int ch, DeviceInfo.DeviceRecordMode mode, short quota)
		{
			DeviceInfo di = new DeviceInfo(ch, "G", 1, 1, "127.0.0.1", 8080, "admin", "", "cam" + ch, false, false, false,
				mode, true, false, quota, null, DeviceInfo.ConnectMode.LAN, 0, false, "", 0, DeviceInfo.PtzProtocolType.RS485, false, false, false);
			DevicesProxy.LocalDevice d = new DevicesProxy.LocalDevice(di);
			// With the format already known as JPEG the recorder need not wait for it; the stop
			// test sets UNKNOW instead.
			d.GetCheckResult().supImageFormat = CamImageSupportFormat.JPEG;
			return d;
		}

		static IEnumerable Containers(DevicesProxy.LocalDevice d)
		{
			// The device's private dataCollection holds the containers the recorder adds;
			// enumerating it shows whether any is left.
			return (IEnumerable)typeof(DevicesProxy.LocalDevice).GetField("dataCollection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(d);
		}

		static void WaitUntil(Func<bool> done)
		{
			// Polls up to 200 times at 50 ms, about 10 seconds, then asserts once more so a
			// timeout fails.
			for (int i = 0; i < 200 && !done(); i++)
				Thread.Sleep(50);
			Assert.True(done());
		}

		// A camera frame as the stream hands it to the device: 64-byte header (time, alarm bits, size) and picture bytes
		static byte[] Frame(DateTime t, bool motion)
		{
			byte[] f = new byte[64 + 40];
			// FF D8 opens the picture; the time is then stored at fixed offsets, year low byte
			// first, day before month, minute before hour, millisecond before second.
			f[0] = 0xFF; f[1] = 0xD8;
			f[12] = (byte)t.Year; f[13] = (byte)(t.Year >> 8); f[14] = (byte)t.Day; f[15] = (byte)t.Month;
			f[16] = (byte)t.Minute; f[17] = (byte)t.Hour; f[18] = (byte)t.Millisecond; f[19] = (byte)t.Second;
			// 0x03 in byte 35 marks the frame as a motion alarm.
			f[35] = (byte)(motion ? 0x03 : 0);
			f[36] = 64; f[38] = 48;
			for (int i = 64; i < f.Length; i++)
				f[i] = (byte)(t.Ticks / TimeSpan.TicksPerMillisecond + i);
			return f;
		}

		static void Feed(DevicesProxy.LocalDevice d, byte[] frame)
		{
			MJPEGNetData nd = new MJPEGNetData("Content-Type: image/jpeg\r\nContent-Length: " + frame.Length + "\r\n\r\n");
			nd.SetNetBuffer(frame);
			LancamStream.ReceiveEventArgs e = new LancamStream.ReceiveEventArgs();
			typeof(LancamStream.ReceiveEventArgs).GetMethod("SetNetData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(e, new object[] { nd });
			// The frame goes through the private SetNetData and ls_ReceiveData just as a received
			// stream part would, without any network.
			typeof(DevicesProxy.LocalDevice).GetMethod("ls_ReceiveData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(d, new object[] { null, e });
		}

		// Records the frames, then stops once the recorder has taken them all
		static void Record(DevicesRecorder.NetRecWriter w, DevicesProxy.LocalDevice d, IList<byte[]> frames)
		{
			w.StartRecord();
			// The recorder must have added its container to the device before frames are fed to
			// it.
			WaitUntil(() => Containers(d).GetEnumerator().MoveNext());
			foreach (byte[] f in frames)
				Feed(d, f);
			// StopRecord waits until every container's buffer is empty, so no fed frame is left
			// unwritten.
			WaitUntil(() => { foreach (DeviceDataContainer c in Containers(d)) if (c.BufferCount > 0) return false; return true; });
			w.StopRecord();
		}

		static List<FrameRec> ReadBack(string root, RecChannel ch, out RecSession session)
		{
			// The newest segment and its first session are read back.
			RecSegment seg = ch.Segments[ch.Segments.Count - 1];
			session = seg.Sessions[0];
			List<FrameRec> got = new List<FrameRec>();
			using (GOPReader r = new GOPReader(root, ch.ChannelID, seg.SegmentID, session.SessionID, session.SessionImageFormat,
				session.StartRecordID, session.ImageWidth, session.ImageHeight))
			{
				// Reads every GOP forward until GetForwardGOP returns null, flattening their
				// frames in order.
				for (RecGOP gop = r.GetForwardGOP(); gop != null; gop = r.GetForwardGOP())
					for (int i = 0; i < gop.Count; i++)
						got.Add(gop[i]);
			}
			return got;
		}

		[Fact]
		public void ContinuousRecordingOfTheCameraReadsBackEveryFrame()
		{
			Settings(true);
			DevicesProxy.LocalDevice cam;
			DevicesRecorder.NetRecWriter w;
			// Frame times and the session time must fall between a second before start and a
			// second after the end.
			DateTime begin = DateTime.Now.AddSeconds(-1), end;
			using (CameraSimHost sim = new CameraSimHost())
			{
				DeviceInfo di = new DeviceInfo(9101, "G", 1, 1, "127.0.0.1", (short)sim.Port, CameraSimHost.User, CameraSimHost.Password, "cam9101",
					false, false, false, DeviceInfo.DeviceRecordMode.Continuous, true, false, 100, null, DeviceInfo.ConnectMode.LAN, 0,
					false, "", 0, DeviceInfo.PtzProtocolType.RS485, false, false, false);
				cam = new DevicesProxy.LocalDevice(di);
				cam.Connect();
				object sync = null;
				w = new DevicesRecorder.NetRecWriter(cam, ref sync);
				w.StartRecord();
				WaitUntil(() => cam.GetConnectStatus() == DevicesProxy.ConnectStatus.Connected);
				// About 2.5 seconds of recording must give at least five frames.
				Thread.Sleep(2500);
				w.StopRecord();
				cam.Disconnect();
				end = DateTime.Now.AddSeconds(1);
			}
			Assert.False(w.IsRecording);

			ListReader lr = new ListReader(root);
			RecChannel ch = lr.Channels["9101"];
			Assert.Equal(9101, ch.ChannelID);
			Assert.Equal("127.0.0.1", ch.IpAddress);
			Assert.Equal("cam9101", ch.DeviceTitle);
			RecSession s;
			List<FrameRec> got = ReadBack(root, ch, out s);
			Assert.Equal(SessionFormat.MJPEG, s.SessionImageFormat);
			Assert.InRange(s.SessionDateTime, begin, end);
			Assert.True(got.Count >= 5);
			Assert.Equal(ch.Segments[ch.Segments.Count - 1].RecordsCount, (uint)got.Count);
			foreach (FrameRec f in got)
			{
				JpegHeader h = new JpegHeader(f.ImageBuffer);
				// MJPEG frames carry no MPEG-4 frame type.
				Assert.Equal(Mpeg4FrameType.None, f.FrameType);
				Assert.True(h.IsCurrectHeader);
				Assert.Equal(s.ImageWidth, h.ImageWidth);
				Assert.InRange(h.ImageDateTime, begin, end);
			}
		}

		[Fact]
		public void EventRecordingKeepsThePreAlarmSecondsAndMarksTheMotionFrames()
		{
			Settings(true);
			DevicesProxy.LocalDevice cam = Camera(9102, DeviceInfo.DeviceRecordMode.Event, 100);
			object sync = null;
			DevicesRecorder.NetRecWriter w = new DevicesRecorder.NetRecWriter(cam, ref sync);
			List<byte[]> frames = new List<byte[]>();
			for (int i = 0; i < 15; i++)
				frames.Add(Frame(T0.AddSeconds(i), i >= 10 && i <= 12));
			Record(w, cam, frames);

			RecSession s;
			List<FrameRec> got = ReadBack(root, new ListReader(root).Channels["9102"], out s);
			Assert.Equal(T0.AddSeconds(7), s.SessionDateTime);
			// The session starts at frame 7: frames 7 to 9 come from before the alarm and 10 to 12
			// are the motion frames, while 13 and 14 are not kept, giving 6 frames.
			Assert.Equal(6, got.Count);
			for (int i = 0; i < 6; i++)
			{
				Assert.Equal(frames[7 + i], got[i].ImageBuffer);
				// Only the last three of the six, frames 10 to 12, are marked motion.
				Assert.Equal(i >= 3, got[i].IsMotionAlarm);
				Assert.False(got[i].IsSensorAlarm);
			}
		}

		[Fact]
		public void AnExhaustedQuotaDeletesTheOldestSegmentOrWithoutOverwriteRaisesDiskFull()
		{
			Settings(true);
			DevicesProxy.LocalDevice cam = Camera(9103, DeviceInfo.DeviceRecordMode.Continuous, 100);
			object sync = null;
			Record(new DevicesRecorder.NetRecWriter(cam, ref sync), cam, new byte[][] { Frame(T0, false), Frame(T0.AddSeconds(1), false) });
			// A first recording under quota 100 leaves a segment whose ID is the oldest.
			ushort oldest = new ListReader(root).Channels["9103"].Segments[0].SegmentID;

			// A quota of 0 is exhausted at once, so with overwrite on the oldest segment is
			// deleted.
			cam = Camera(9103, DeviceInfo.DeviceRecordMode.Continuous, 0);
			DevicesRecorder.NetRecWriter w = new DevicesRecorder.NetRecWriter(cam, ref sync);
			List<int> deleting = new List<int>(), deleted = new List<int>();
			w.onRecFileDeleting += delegate(object o, DevicesRecorder.NetRecWriter.RecFileDeletingEventArgs e) { deleting.Add(e.SegmentID); };
			w.onRecFileDeleted += delegate(object o, DevicesRecorder.NetRecWriter.RecFileDeletedEventArgs e) { deleted.Add(e.SegmentID); };
			Record(w, cam, new byte[][] { Frame(T0.AddMinutes(1), false) });
			Assert.Equal(new int[] { oldest }, deleting);
			// Both events fire once each, for that segment only.
			Assert.Equal(new int[] { oldest }, deleted);
			RecSession s;
			List<FrameRec> got = ReadBack(root, new ListReader(root).Channels["9103"], out s);
			Assert.Equal(T0.AddMinutes(1), s.SessionDateTime);
			// What remains is the new session at T0 plus one minute, holding its single frame.
			Assert.Single(got);

			// With overwrite off, the same full quota must raise DiskFull for this channel within
			// 5 seconds and stop recording.
			Settings(false);
			cam = Camera(9103, DeviceInfo.DeviceRecordMode.Continuous, 0);
			w = new DevicesRecorder.NetRecWriter(cam, ref sync);
			ManualResetEvent full = new ManualResetEvent(false);
			w.onDiskFullAlarm += delegate(object o, DevicesRecorder.NetRecWriter.DiskFullEventArgs e) { if (e.ChannelID == 9103) full.Set(); };
			w.StartRecord();
			Assert.True(full.WaitOne(5000));
			Assert.False(w.IsRecording);
		}

		[Fact]
		public void AStopWhileTheRecorderWaitsForTheImageFormatEnds()
		{
			Settings(true);
			DevicesProxy.LocalDevice cam = Camera(9104, DeviceInfo.DeviceRecordMode.Event, 100);
			// With the format unknown the recorder waits for it, and StopRecord must still return.
			cam.GetCheckResult().supImageFormat = CamImageSupportFormat.UNKNOW;
			object sync = null;
			DevicesRecorder.NetRecWriter w = new DevicesRecorder.NetRecWriter(cam, ref sync);
			w.StartRecord();
			Thread stop = new Thread(w.StopRecord);
			stop.Start();
			// StopRecord runs on another thread, so a stop that never returns fails this Join
			// after 5 seconds instead of hanging the run.
			Assert.True(stop.Join(5000));
			Assert.False(w.IsRecording);
		}

		[Fact]
		public void AListFileThatCannotBeOpenedEndsEitherRecorderAndReleasesTheCamera()
		{
			Settings(true);
			// Both modes are checked in turn; the folder made in the first pass is still there in
			// the second.
			foreach (DeviceInfo.DeviceRecordMode mode in new DeviceInfo.DeviceRecordMode[] { DeviceInfo.DeviceRecordMode.Continuous, DeviceInfo.DeviceRecordMode.Event })
			{
				DevicesProxy.LocalDevice cam = Camera(9105, mode, 100);
				object sync = null;
				DevicesRecorder.NetRecWriter w = new DevicesRecorder.NetRecWriter(cam, ref sync);
				// A folder where the list file belongs: it cannot be opened as a file
				Directory.CreateDirectory(Path.Combine(root, "Rec9105", "9105.exl"));
				ManualResetEvent stopped = new ManualResetEvent(false);
				w.onRecStateChanged += delegate(object o, DevicesRecorder.NetRecWriter.RecStateEventArgs e) { if (!e.IsRecording) stopped.Set(); };
				w.StartRecord();
				// The recorder must report IsRecording false through onRecStateChanged.
				Assert.True(stopped.WaitOne(5000), mode + " recorder never reported its stop");
				WaitUntil(() => !w.IsRecording);
				// No container may be left on the camera after the failed start.
				Assert.False(Containers(cam).GetEnumerator().MoveNext());
			}
		}
	}
}
