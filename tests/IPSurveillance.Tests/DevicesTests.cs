/*
 * Tests the device layer against local servers. It covers the frame counter, PreCheckDevice
 * against an HttpListener that answers command queries, ScheduleScaner with two schedules, and
 * LocalDevice connections to CameraSim in MJPEG, MPEG-4 and Internet modes. It also covers
 * reconnecting after the camera goes away, motion reaching the EventListener, and the LAN scan.
 * DevicesProxy.LiveDevices, EventListener and ScheduleScaner are shared, so tests use their own
 * channel ids from 9001 up and remove what they added in finally.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IPSurveillance.DeviceNodeClass;
using IPSurveillance.Devices;
using IPSurveillance.Notice;
using IPSurveillance.Utils;
using RenroRen;
using Xunit;

namespace IPSurveillance.Tests
{
	/// <summary>
	/// Test classes in the same xUnit collection run one after another, never in parallel with each
	/// other.
	/// </summary>
	[Collection("LanScan")]
	public class DevicesTests
	{
		[Fact]
		public void FigureCounterGivesFramesAndBitsPerSecond()
		{
			using (DeviceFigureCounter c = new DeviceFigureCounter())
			{
				for (int i = 0; i < 30; i++)
				{
					c.AddDisplayCount();
					c.AddFrameBytes(1000);
				}
				// Waits up to 3 seconds for the counter to report; 30 frames of 1000 bytes give at
				// most 30 fps and 30 × 1000 × 8 = 240000 bits per second.
				for (int w = 0; w < 30 && c.GetFPS() == 0; w++)
					Thread.Sleep(100);
				Assert.InRange(c.GetFPS(), 25, 30);
				Assert.InRange(c.Get_bps(), 200000, 240000);
			}
		}

		static CheckDeviceResult CheckDevice(Dictionary<string, string> replies)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			HttpListener http = new HttpListener();
			http.Prefixes.Add("http://127.0.0.1:" + port + "/");
			http.Start();
			// Answers each request with the reply keyed by its query string; an unknown query, or
			// closing the listener, throws and ends the loop.
			Task.Run(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext ctx = http.GetContext();
						byte[] data = Encoding.ASCII.GetBytes(replies[ctx.Request.Url.Query]);
						ctx.Response.ContentType = "text/html";
						ctx.Response.ContentLength64 = data.Length;
						ctx.Response.OutputStream.Write(data, 0, data.Length);
						ctx.Response.Close();
					}
				}
				catch (Exception) { }
			});
			try
			{
				PreCheckDevice pre = new PreCheckDevice();
				TaskCompletionSource<CheckDeviceResult> done = new TaskCompletionSource<CheckDeviceResult>();
				// Channel 7 is carried through to the result; the callback ends the check and
				// passes the result on through the TaskCompletionSource.
				pre.BeginCheckDevice(7, new SendCamCmd("127.0.0.1", port, null, "admin", "pwd"), delegate(IAsyncResult ar)
				{
					CheckDeviceResult r;
					pre.EndCheckDevice(out r, ar);
					done.SetResult(r);
				}, null);
				// Fails when the check takes more than 20 seconds.
				Assert.True(done.Task.Wait(20000));
				return done.Task.Result;
			}
			finally
			{
				http.Close();
			}
		}

		[Fact]
		public void CheckDeviceReadsTypeAudioAndFormatOrStopsAtUnauthorized()
		{
			Dictionary<string, string> replies = new Dictionary<string, string>();
			replies["?getmachinecode"] = "OK getmachinecode=1689\n";
			replies["?getaudioenable"] = "OK getaudioenable=1\n";
			replies["?getformat"] = "OK getformat=1\n";
			CheckDeviceResult r = CheckDevice(replies);
			Assert.Equal(7, r.intChannelID);
			// With these three replies the device reads as an MPEG4_IPCAM with audio and the MPEG4
			// format.
			Assert.Equal(DeviceType.MPEG4_IPCAM, r.deviceType);
			Assert.True(r.bSupportDevice && r.bAuthority && r.bAudioEnable);
			Assert.Equal(CamImageSupportFormat.MPEG4, r.supImageFormat);

			// Only the audio query now answers "UA": the device is still supported, but authority
			// is refused and the format stays unset.
			replies["?getaudioenable"] = "UA\n";
			r = CheckDevice(replies);
			Assert.True(r.bSupportDevice);
			Assert.False(r.bAuthority);
			Assert.Equal("Unauthorized.", r.chkMessage);
			Assert.Equal(CamImageSupportFormat.UNKNOW, r.supImageFormat);
		}

		static DevicesProxy.LocalDevice Device(int ch, DateTime begin, DateTime end, int port = 8080, string pwd = "",
			DeviceInfo.ConnectMode mode = DeviceInfo.ConnectMode.LAN)
		{
			// The weekly span runs from begin to end by day of week, hour and minute; seconds are
			// dropped.
			ZalviTec.WeeklySet ws = new ZalviTec.WeeklySet(begin.DayOfWeek, begin.Hour, begin.Minute, end.DayOfWeek, end.Hour, end.Minute);
			RecScheduler rs = new RecScheduler(false, RecScheduler.ScheduleRecMode.EventMode, true, false,
				RecScheduler.ScheduleRecMode.Disable, false, true, new ZalviTec.WeeklySet[] { ws });
			DeviceInfo di = new DeviceInfo(ch, "G", 1, 1, "127.0.0.1", (short)port, "admin", pwd, "cam" + ch, false, false, false,
				DeviceInfo.DeviceRecordMode.Continuous, false, false, 10, rs, mode, 0,
				false, "", 0, DeviceInfo.PtzProtocolType.RS485, false, false, false);
			return new DevicesProxy.LocalDevice(di);
		}

		[Fact]
		public void ScheduleScanerStartsThePrimaryModeAtABeginAndTheSecondaryAtAnEnd()
		{
			DateTime now = DateTime.Now;
			// at is the current minute with the seconds cut off, moved one minute on when more
			// than 7 seconds have passed: at 10:15:05 it stays 10:15:00, at 10:15:20 it becomes
			// 10:16:00.
			DateTime at = now.AddSeconds(-now.Second).AddMilliseconds(-now.Millisecond);
			if (now.Second > 7)
				at = at.AddMinutes(1);
			Dictionary<int, ScheduleScaner.ScheduleEventArgs> got = new Dictionary<int, ScheduleScaner.ScheduleEventArgs>();
			ScheduleScaner.ScheduleTrigerCallBack h = delegate(object s, ScheduleScaner.ScheduleEventArgs e)
			{
				lock (got)
				{
					// Keeps only the first event of each of the two test channels; other channels
					// in the shared map may fire too.
					if (e.ChannelID >= 9001 && e.ChannelID <= 9002 && !got.ContainsKey(e.ChannelID))
						got.Add(e.ChannelID, e);
				}
			};
			// 9001's schedule begins at at, and 9002's ends there.
			DevicesProxy.LiveDevices.Add(9001, Device(9001, at, at.AddMinutes(30)));
			DevicesProxy.LiveDevices.Add(9002, Device(9002, at.AddMinutes(-30), at));
			ScheduleScaner sc = ScheduleScaner.GetInstance();
			sc.AddOnScheduleTriger(h);
			sc.StartScan();
			try
			{
				// Polls for up to 80 seconds until both channels have reported.
				for (int w = 0; w < 800; w++)
				{
					lock (got)
						if (got.Count == 2)
							break;
					Thread.Sleep(100);
				}
			}
			finally
			{
				sc.StopScan();
				sc.RemoveOnScheduleTriger(h);
				DevicesProxy.LiveDevices.Remove(9001);
				DevicesProxy.LiveDevices.Remove(9002);
			}
			// A channel that never reported throws KeyNotFoundException here and fails the test.
			Assert.Equal(ScheduleScaner.ScheduleEventArgs.TrigerRecAction.EventMode, got[9001].ReceiveNewRecActionCommand);
			Assert.True(got[9001].EventModeIncludeMotionRecord);
			Assert.False(got[9001].EventModeIncludeSensorRecord);
			Assert.Equal(ScheduleScaner.ScheduleEventArgs.TrigerRecAction.Disable, got[9002].ReceiveNewRecActionCommand);
			Assert.True(got[9002].EventModeIncludeSensorRecord);
		}

		static DevicesProxy.LocalDevice Live(int ch, CameraSimHost sim, DeviceInfo.ConnectMode mode = DeviceInfo.ConnectMode.LAN)
		{
			// Begin and end are both now; these tests only connect and check no schedule.
			return Device(ch, DateTime.Now, DateTime.Now, sim.Port, CameraSimHost.Password, mode);
		}

		static DeviceData Next(DeviceDataContainer ddc, StreamContentType type)
		{
			for (int i = 0; i < 100; i++)
			{
				// Each read waits up to 15 seconds; a null means nothing came.
				DeviceData dd = ddc.GetData(15000);
				Assert.NotNull(dd);
				// Items of other types are skipped, at most 100 in all before giving up.
				if (dd.GetDataType() == type)
					return dd;
			}
			throw new Exception("no " + type + " data");
		}

		[Fact]
		public void LocalDeviceConnectsToTheCameraAndItsContainerGetsJpegFrames()
		{
			using (CameraSimHost sim = new CameraSimHost())
			{
				DevicesProxy.LocalDevice dev = Live(9201, sim);
				DeviceDataContainer ddc = dev.CreateDeviceDataContainer(DeviceDataContainer.AcceptDataType.All);
				dev.Connect();
				try
				{
					DeviceData dd = Next(ddc, StreamContentType.MJPEG);
					JpegHeader h = ((MJPEGNetData)dd.GetNetData()).JpegHeaderInfo;
					Assert.Equal(320, h.ImageWidth);
					Assert.Equal(240, h.ImageHeight);
					Assert.Equal(h.ImageDateTime, dd.ImageDateTime);
					Assert.InRange(dd.ImageDateTime, DateTime.Now.AddSeconds(-10), DateTime.Now.AddSeconds(1));
					Assert.Equal(DevicesProxy.ConnectStatus.Connected, dev.GetConnectStatus());
					Assert.Equal(DeviceType.IPCAM, dev.GetCheckResult().deviceType);
				}
				finally
				{
					// Disposed, then disconnected, as in every device test here.
					dev.Dispose();
					dev.Disconnect();
				}
			}
		}

		[Fact]
		public void Mpeg4ContainerJoiningMidStreamFirstGetsAnIFrameWithTheVolInFront()
		{
			// Format 1 starts CameraSim with an MPEG-4 stream.
			using (CameraSimHost sim = new CameraSimHost(1))
			{
				DevicesProxy.LocalDevice dev = Live(9202, sim);
				DeviceDataContainer first = dev.CreateDeviceDataContainer(DeviceDataContainer.AcceptDataType.All);
				dev.Connect();
				try
				{
					byte[] vol = Next(first, StreamContentType.MPEG4).GetNetData().GetNetBuffer();
					Assert.Equal(new byte[] { 0, 0, 1, 1 }, new ArraySegment<byte>(vol, 0, 4));
					Assert.Equal(MPEG4FrameType.PBFrame, ((MPEG4NetData)Next(first, StreamContentType.MPEG4).GetNetData()).GetFrameType());
					// Made after frames have flowed, so it joins in mid-stream.
					DeviceDataContainer late = dev.CreateDeviceDataContainer(DeviceDataContainer.AcceptDataType.All);
					MPEG4NetData md = (MPEG4NetData)Next(late, StreamContentType.MPEG4).GetNetData();
					byte[] buf = md.GetNetBuffer();
					Assert.Equal(MPEG4FrameType.VOL, md.GetFrameType());
					// The late container's first item is marked VOL and starts with the VOL's
					// first 20 bytes; then comes the given four-byte marker, and byte 24 must have
					// bit 0x40 clear.
					Assert.Equal(new ArraySegment<byte>(vol, 0, 20), new ArraySegment<byte>(buf, 0, 20));
					Assert.Equal(new byte[] { 0, 0, 1, 0xB6 }, new ArraySegment<byte>(buf, 20, 4));
					Assert.Equal(0, buf[24] & 0x40);
				}
				finally
				{
					dev.Dispose();
					dev.Disconnect();
				}
			}
		}

		[Fact]
		public void Mpeg4InInternetModeTakesTheIFrameOnlyStream()
		{
			using (CameraSimHost sim = new CameraSimHost(1))
			{
				// In Internet mode none of the first four MPEG-4 items may be a PBFrame.
				DevicesProxy.LocalDevice dev = Live(9205, sim, DeviceInfo.ConnectMode.Internet);
				DeviceDataContainer ddc = dev.CreateDeviceDataContainer(DeviceDataContainer.AcceptDataType.All);
				dev.Connect();
				try
				{
					for (int i = 0; i < 4; i++)
						Assert.NotEqual(MPEG4FrameType.PBFrame, ((MPEG4NetData)Next(ddc, StreamContentType.MPEG4).GetNetData()).GetFrameType());
				}
				finally
				{
					dev.Dispose();
					dev.Disconnect();
				}
			}
		}

		[Fact]
		public void LostConnectionIsReportedAndTheDeviceReconnects()
		{
			DevicesProxy.LocalDevice dev;
			BlockingCollection<DevicesProxy.ConnectStatus> states = new BlockingCollection<DevicesProxy.ConnectStatus>();
			DeviceDataContainer ddc;
			int port;
			using (CameraSimHost sim = new CameraSimHost())
			{
				port = sim.Port;
				dev = Live(9203, sim);
				dev.AddOnConnectStatusChanged(delegate(object s, DevicesProxy.LocalDevice.ConnectStatusEventArgs e) { states.Add(e.NewConnectStatus); });
				ddc = dev.CreateDeviceDataContainer(DeviceDataContainer.AcceptDataType.FrameOnly);
				dev.Connect();
				// One frame proves the connection; leaving the using block kills the CameraSim
				// process.
				Next(ddc, StreamContentType.MJPEG);
			}
			try
			{
				DevicesProxy.ConnectStatus st;
				// Drains status changes until ConnectFailed, waiting up to 15 seconds for each.
				while (states.TryTake(out st, 15000) && st != DevicesProxy.ConnectStatus.ConnectFailed)
				{
				}
				Assert.Equal(DevicesProxy.ConnectStatus.ConnectFailed, dev.GetConnectStatus());
				// Drops frames left from the first process, so the next frame must come from the
				// new one.
				ddc.ClearBuffer();
				// Same port as before, so the device can reach it again at the address it already
				// has.
				using (CameraSimHost again = new CameraSimHost(0, port))
				{
					Next(ddc, StreamContentType.MJPEG);
					Assert.Equal(DevicesProxy.ConnectStatus.Connected, dev.GetConnectStatus());
				}
			}
			finally
			{
				dev.Dispose();
				dev.Disconnect();
			}
		}

		[Fact]
		public void MotionRaisedInTheCameraReachesTheEventListenerAsMotionAlarm()
		{
			using (CameraSimHost sim = new CameraSimHost())
			{
				DevicesProxy.LocalDevice dev = Live(9204, sim);
				BlockingCollection<EventListener.TriggerStateEventArgs> events = new BlockingCollection<EventListener.TriggerStateEventArgs>();
				EventListener.EventTriggerCallBack h = delegate(object s, EventListener.TriggerStateEventArgs e) { events.Add(e); };
				// Registered with the shared listener before connecting, and removed again in
				// finally.
				EventListener.GetInstance().Add(9204, dev);
				EventListener.GetInstance().AddOnEventTrigger(h);
				DeviceDataContainer ddc = dev.CreateDeviceDataContainer(DeviceDataContainer.AcceptDataType.FrameOnly);
				dev.Connect();
				try
				{
					DateTime t = Next(ddc, StreamContentType.MJPEG).ImageDateTime;
					sim.Input("motion");
					EventListener.TriggerStateEventArgs a;
					Assert.True(events.TryTake(out a, 15000));
					Assert.Equal(9204, a.ChannelID);
					Assert.Equal(NoticeEventType.MotionAlarm, a.TriggerType);
					// The alarm's image time must lie within 10 seconds after the first frame's
					// time.
					Assert.InRange(a.EventImageTime, t, t.AddSeconds(10));
				}
				finally
				{
					EventListener.GetInstance().RemoveOnEventTrigger(h);
					EventListener.GetInstance().Remove(9204);
					dev.Dispose();
					dev.Disconnect();
				}
			}
		}

		[Fact]
		public void LanScanAtTheSettingAddressReportsTheCamera()
		{
			// A stand-in of an earlier test may hold UDP 8992 for a moment after it ends
			for (int i = 0; i < 150 && System.IO.File.ReadAllText("/proc/net/udp").Contains(":2320 "); i++)
				Thread.Sleep(100);
			// Started only after no earlier process holds the port, or after 15 seconds.
			using (CameraSimHost sim = new CameraSimHost())
			{
				// Waits up to 10 seconds for the new process's entry to appear in /proc/net/udp.
				for (int i = 0; i < 100 && !System.IO.File.ReadAllText("/proc/net/udp").Contains(":2320 "); i++)
					Thread.Sleep(100);
				BlockingCollection<DevicePacket> found = new BlockingCollection<DevicePacket>();
				ScanNetDevices scan = new ScanNetDevices();
				scan.OnDeviceFound += delegate(object s, DevicePacket p) { found.Add(p); };
				// Found devices arrive through OnDeviceFound; the first one within 10 seconds is
				// taken, and the scan is stopped before any assert can fail.
				scan.Scan();
				DevicePacket dp;
				bool got = found.TryTake(out dp, 10000);
				scan.Stop();
				Assert.True(got);
				Assert.Equal("127.0.0.1", dp.DeviceIPAddress.ToString());
				Assert.Equal(sim.Port, dp.Port);
				// The last two MAC bytes are the port's high and low bytes: port 20000 is 0x4E20,
				// giving "00:0E:53:00:4E:20".
				Assert.Equal("00:0E:53:00:" + (sim.Port >> 8).ToString("X2") + ":" + (sim.Port & 0xFF).ToString("X2"), dp.MAC);
				Assert.Equal("CAM-" + sim.Port, dp.Title);
			}
		}
	}
}
