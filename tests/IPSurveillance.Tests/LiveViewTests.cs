using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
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
		static DevicesProxy.LocalDevice Connected(int ch, CameraSimHost sim, string title)
		{
			DeviceInfo di = new DeviceInfo(ch, "G", 1, 1, "127.0.0.1", (short)sim.Port, CameraSimHost.User, CameraSimHost.Password, title,
				false, false, false, DeviceInfo.DeviceRecordMode.Continuous, false, false, 10, null, DeviceInfo.ConnectMode.LAN, 0,
				true, "Pelco-D", 3, DeviceInfo.PtzProtocolType.RS232, false, false, false);
			DevicesProxy.LocalDevice dev = new DevicesProxy.LocalDevice(di);
			dev.Connect();
			return dev;
		}

		static void Pump(Func<bool> done, int ms)
		{
			for (int t = 0; t < ms && !done(); t += 50)
			{
				Application.DoEvents();
				Thread.Sleep(50);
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
				SeqPlayer player = new SeqPlayer(dm.Channels[1].ScreenBox, DorlaVo.SizeMode.FitMode);
				player.Items.Add(new SeqPlayerItem(a, 2, "camA"));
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
