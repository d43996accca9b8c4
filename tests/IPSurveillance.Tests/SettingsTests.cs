using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IPSurveillance.DeviceNodeClass;
using IPSurveillance.Devices;
using IPSurveillance.Disk;
using IPSurveillance.Forms;
using IPSurveillance.Notice;
using IPSurveillance.Utils;
using Xunit;

namespace IPSurveillance.Tests
{
	// The camera stand-ins of these tests answer the LAN scan on UDP 8992 in turn
	[CollectionDefinition("LanScan", DisableParallelization = true)]
	public class LanScanCollection { }

	[Collection("LanScan")]
	public partial class SettingsTests
	{
		static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		static void Call(object o, string name, params object[] args)
		{
			o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		static void Click(object o, string handler)
		{
			Call(o, handler, null, EventArgs.Empty);
		}

		static bool Until(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(15);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			return done();
		}

		// Runs a handler that opens a modal form; drive gets that form once it shows.
		static void WithModal(Form owner, string handler, Action<Form> drive)
		{
			WithModal(owner, () => Click(owner, handler), drive);
		}

		static void WithModal(Form owner, Action run, Action<Form> drive)
		{
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 200;
			t.Tick += delegate
			{
				foreach (Form o in Application.OpenForms)
					if (o != owner && o.Modal && o.Visible)
					{
						t.Stop();
						drive(o);
						break;
					}
			};
			t.Start();
			run();
			t.Dispose();
		}

		// A stand-in just ended may still hold UDP 8992 for a moment; the next one started then gives no answers
		static bool DiscoveryPortFree()
		{
			return !System.IO.File.ReadAllText("/proc/net/udp").Contains(":2320 ");
		}

		[Fact]
		public void SearchListsTheCameraStandInAnsweringTheLanScan()
		{
			Until(DiscoveryPortFree);
			using (CameraSimHost sim = new CameraSimHost())
			using (frmSearchDevice f = new frmSearchDevice())
			{
				f.Show();
				ListView lv = Field<ListView>(f, "lvDevices");
				Assert.True(Until(() => lv.Items.Count > 0));
				Assert.Equal("127.0.0.1", f.SelectedLanCam.DeviceIPAddress.ToString());
				f.Close();
			}
			Until(DiscoveryPortFree);
		}
	}
}
