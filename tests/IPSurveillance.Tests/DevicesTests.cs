using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IPSurveillance.DeviceNodeClass;
using IPSurveillance.Devices;
using IPSurveillance.Utils;
using Xunit;

namespace IPSurveillance.Tests
{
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
				pre.BeginCheckDevice(7, new SendCamCmd("127.0.0.1", port, null, "admin", "pwd"), delegate(IAsyncResult ar)
				{
					CheckDeviceResult r;
					pre.EndCheckDevice(out r, ar);
					done.SetResult(r);
				}, null);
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
			Assert.Equal(DeviceType.MPEG4_IPCAM, r.deviceType);
			Assert.True(r.bSupportDevice && r.bAuthority && r.bAudioEnable);
			Assert.Equal(CamImageSupportFormat.MPEG4, r.supImageFormat);

			replies["?getaudioenable"] = "UA\n";
			r = CheckDevice(replies);
			Assert.True(r.bSupportDevice);
			Assert.False(r.bAuthority);
			Assert.Equal("Unauthorized.", r.chkMessage);
			Assert.Equal(CamImageSupportFormat.UNKNOW, r.supImageFormat);
		}

		static DevicesProxy.LocalDevice Device(int ch, DateTime begin, DateTime end)
		{
			ZalviTec.WeeklySet ws = new ZalviTec.WeeklySet(begin.DayOfWeek, begin.Hour, begin.Minute, end.DayOfWeek, end.Hour, end.Minute);
			RecScheduler rs = new RecScheduler(false, RecScheduler.ScheduleRecMode.EventMode, true, false,
				RecScheduler.ScheduleRecMode.Disable, false, true, new ZalviTec.WeeklySet[] { ws });
			DeviceInfo di = new DeviceInfo(ch, "G", 1, 1, "127.0.0.1", 8080, "admin", "", "cam" + ch, false, false, false,
				DeviceInfo.DeviceRecordMode.Continuous, false, false, 10, rs, DeviceInfo.ConnectMode.LAN, 0,
				false, "", 0, DeviceInfo.PtzProtocolType.RS485, false, false, false);
			return new DevicesProxy.LocalDevice(di);
		}

		[Fact]
		public void ScheduleScanerStartsThePrimaryModeAtABeginAndTheSecondaryAtAnEnd()
		{
			DateTime now = DateTime.Now;
			DateTime at = now.AddSeconds(-now.Second).AddMilliseconds(-now.Millisecond);
			if (now.Second > 7)
				at = at.AddMinutes(1);
			Dictionary<int, ScheduleScaner.ScheduleEventArgs> got = new Dictionary<int, ScheduleScaner.ScheduleEventArgs>();
			ScheduleScaner.ScheduleTrigerCallBack h = delegate(object s, ScheduleScaner.ScheduleEventArgs e)
			{
				lock (got)
				{
					if (e.ChannelID >= 9001 && e.ChannelID <= 9002 && !got.ContainsKey(e.ChannelID))
						got.Add(e.ChannelID, e);
				}
			};
			DevicesProxy.LiveDevices.Add(9001, Device(9001, at, at.AddMinutes(30)));
			DevicesProxy.LiveDevices.Add(9002, Device(9002, at.AddMinutes(-30), at));
			ScheduleScaner sc = ScheduleScaner.GetInstance();
			sc.AddOnScheduleTriger(h);
			sc.StartScan();
			try
			{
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
			Assert.Equal(ScheduleScaner.ScheduleEventArgs.TrigerRecAction.EventMode, got[9001].ReceiveNewRecActionCommand);
			Assert.True(got[9001].EventModeIncludeMotionRecord);
			Assert.False(got[9001].EventModeIncludeSensorRecord);
			Assert.Equal(ScheduleScaner.ScheduleEventArgs.TrigerRecAction.Disable, got[9002].ReceiveNewRecActionCommand);
			Assert.True(got[9002].EventModeIncludeSensorRecord);
		}
	}
}
