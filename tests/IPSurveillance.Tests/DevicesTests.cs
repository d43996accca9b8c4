using System;
using System.Collections.Generic;
using System.Threading;
using IPSurveillance.DeviceNodeClass;
using IPSurveillance.Devices;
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
