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
	public class SettingsTests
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

		// Renames a group the way the user does: menu, edit box, end of edit
		static void Rename(frmSettings f, TreeNode node, string label)
		{
			node.TreeView.SelectedNode = node;
			Click(f, "miEditGroup_Click");
			Application.DoEvents();
			((TextBox)typeof(TreeView).GetField("edit_text_box", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(node.TreeView)).Text = label;
			node.EndEdit(false);
		}

		// A fresh database with two groups; its channel numbers start at 7101, clear of other tests' devices
		static frmSettings OpenSettings(out string file)
		{
			string cs = DataTests.FreshDb(out file);
			DataTests.Sql(file, "insert into DEVICE_GROUP values ('G1', 0); insert into DEVICE_GROUP values ('G2', 1); insert into sqlite_sequence values ('WORK_DEVICE', 7100)");
			StaticData.InitCustomINISettings();
			// as at the program's start
			ISResource.Culture = System.Globalization.CultureInfo.CurrentUICulture;
			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, cs);
			typeof(DeviceManager).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			frmSettings f = new frmSettings();
			f.Show();
			Application.DoEvents();
			return f;
		}

		[Fact]
		public void CameraAddedThroughTheWizardIsStoredStartedRenamedMovedAndRemoved()
		{
			using (CameraSimHost sim = new CameraSimHost())
			{
				string file;
				frmSettings f = OpenSettings(out file);
				TreeView tv = Field<TreeView>(f, "tvChannels");
				tv.SelectedNode = tv.Nodes[0];
				bool preview = false;
				string mac = null;
				WithModal(f, "tsbtnAddCamera_Click", w =>
				{
					Field<TextBox>(w, "ipAdrControl").Text = "127.0.0.1";
					Field<TextBox>(w, "txtPort").Text = sim.Port.ToString();
					Click(w, "bntNext1_Click");
					Field<TextBox>(w, "txtPassword").Text = CameraSimHost.Password;
					Click(w, "btnNext2_Click");
					mac = Field<TextBox>(w, "txtMAC").Text;
					preview = Field<TELLALIXMotionSetControl.TellalixPreviewMonitor>(w, "tellalixPreMonitor").IsConnect();
					Field<TextBox>(w, "txtTitle").Text = "Door";
					Click(w, "btnNext3_Click");
					w.DialogResult = DialogResult.OK;
				});
				Assert.True(preview);
				Assert.NotEqual("", mac);
				Assert.Equal("G1|127.0.0.1|" + sim.Port + "|Door|secret|7101", DataTests.Sql(file, "select GROUP_NAME, IP_ADDR, PORT, DEVICE_TITLE, ADMIN_PWD, CHANNEL_ID from WORK_DEVICE"));
				DevicesProxy.LocalDevice ld = DevicesProxy.LiveDevices[7101];
				Assert.True(Until(() => ld.GetConnectStatus() == DevicesProxy.ConnectStatus.Connected));
				Assert.True(EventListener.GetInstance().ContainsKey(7101));
				Assert.True(DevicesRecorder.NetRecWriterCollection.ContainsKey(7101));

				// renamed through the wizard in its Modify mode
				WithModal(f, "tsbtnEditCamera_Click", w =>
				{
					Click(w, "bntNext1_Click");
					Click(w, "btnNext2_Click");
					Field<TextBox>(w, "txtTitle").Text = "Gate";
					Click(w, "btnNext3_Click");
				});
				Assert.Equal("Gate", DataTests.Sql(file, "select DEVICE_TITLE from WORK_DEVICE"));
				Assert.Equal("Gate", ld.GetDeviceInfo().DeviceTitle);

				// moved to the next group, which is then renamed: the rename saves both
				Click(f, "miMoveToNextGroup_Click");
				TreeNode g2 = tv.Nodes[1];
				Rename(f, g2, " Yard ");
				Assert.Equal("Yard|7101", DataTests.Sql(file, "select GROUP_NAME, CHANNEL_ID from WORK_DEVICE"));
				Assert.Equal("G1|0,Yard|1", DataTests.Sql(file, "select GROUP_NAME, GROUP_SORT from DEVICE_GROUP order by GROUP_SORT").Replace("\n", ","));
				Assert.Equal("Yard", ld.GetDeviceInfo().GroupName);

				// removed after its confirmation, then the empty first group; the camera leaves the program
				tv.SelectedNode = g2.Nodes[0];
				WithModal(f, "tsbtnRemoveCamera_Click", box => box.DialogResult = DialogResult.Yes);
				Assert.Equal("", DataTests.Sql(file, "select * from WORK_DEVICE"));
				Assert.Null(DevicesProxy.LiveDevices[7101]);
				Assert.False(EventListener.GetInstance().ContainsKey(7101));
				tv.SelectedNode = tv.Nodes[0];
				Click(f, "tsbtnRemoveGroup_Click");
				f.Close();
				Assert.Equal("Yard|0", DataTests.Sql(file, "select GROUP_NAME, GROUP_SORT from DEVICE_GROUP"));
			}
		}

		[Fact]
		public void AGroupIsNotRenamedToANameInUse()
		{
			string file;
			frmSettings f = OpenSettings(out file);
			TreeView tv = Field<TreeView>(f, "tvChannels");
			WithModal(f, () => Rename(f, tv.Nodes[1], "G1"), box => box.Close());
			Assert.Equal("G2", tv.Nodes[1].Text);
			f.Close();
			Assert.Equal("G1|0,G2|1", DataTests.Sql(file, "select GROUP_NAME, GROUP_SORT from DEVICE_GROUP order by GROUP_SORT").Replace("\n", ","));
		}

		[Fact]
		public void SearchListsTheCameraStandInAnsweringTheLanScan()
		{
			using (CameraSimHost sim = new CameraSimHost())
			using (frmSearchDevice f = new frmSearchDevice())
			{
				f.Show();
				ListView lv = Field<ListView>(f, "lvDevices");
				Assert.True(Until(() => lv.Items.Count > 0));
				Assert.Equal("127.0.0.1", f.SelectedLanCam.DeviceIPAddress.ToString());
			}
		}
	}
}
