/*
 * Drives the settings, search and add-camera windows through reflection, calling their private
 * click handlers and reading their private controls, then checks the results against a fresh
 * database file and the live device list. Until pumps the Windows Forms message loop while it
 * polls, so timers and handlers run on the test thread. WithModal starts a form timer before
 * running code that blocks in a modal dialog, and the timer's tick finds that dialog and drives
 * it. Groups must run before Open, since it sets up the static data and database the settings
 * window reads. Tests in the LanScan collection run one after another.
 */
using System;
using System.IO;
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
			// A name that matches no non-public instance field makes GetField return null, and
			// GetValue then throws.
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		static void Call(object o, string name, params object[] args)
		{
			// Exceptions thrown by the invoked method arrive wrapped in a
			// TargetInvocationException.
			o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		static void Click(object o, string handler)
		{
			// Handlers take the usual sender and event arguments, and sender is passed as null.
			Call(o, handler, null, EventArgs.Empty);
		}

		static bool Until(Func<bool> done)
		{
			// Polls for up to fifteen seconds, pumping messages between checks so UI timers and
			// events can progress.
			DateTime end = DateTime.Now.AddSeconds(15);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			// Checks once more after the loop, so a condition met at the deadline still counts; on
			// timeout it returns false rather than throwing, leaving the caller to assert on it or
			// ignore it.
			return done();
		}

		// Runs a handler that opens a modal form; drive gets that form once it shows.
		static void WithModal(Form owner, string handler, Action<Form> drive)
		{
			WithModal(owner, () => Click(owner, handler), drive);
		}

		// A failed assertion in drive closes the modal form and is thrown again once run returns.
		static void WithModal(Form owner, Action run, Action<Form> drive)
		{
			Exception failure = null;
			// A Windows Forms timer ticks on this thread from inside the modal dialog's own
			// message loop, which is how drive gets to run while run is still blocked.
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 200;
			t.Tick += delegate
			{
				foreach (Form o in Application.OpenForms)
					if (o != owner && o.Modal && o.Visible)
					{
						// Stops first, so later ticks cannot re-enter drive while it opens nested
						// modals of its own.
						t.Stop();
						try
						{
							drive(o);
						}
						catch (Exception e)
						{
							failure = e;
							// Setting DialogResult on a modal form closes it, which lets run
							// return so the failure can be thrown again.
							o.DialogResult = DialogResult.Cancel;
						}
						break;
					}
			};
			t.Start();
			run();
			t.Dispose();
			// The caught exception is kept as the inner exception, and the message names the owner
			// form to show which level of nested dialogs failed.
			if (failure != null)
				throw new Exception("in " + owner.Name, failure);
		}

		static void Yes(Form box)
		{
			box.DialogResult = DialogResult.Yes;
		}

		// A fresh database with the groups given, read by a new DeviceManager
		static void Groups(out string file, params string[] names)
		{
			string cs = DataTests.FreshDb(out file);
			ISResource.Culture = System.Globalization.CultureInfo.CurrentUICulture;
			StaticData.InitCustomINISettings();
			StaticData.InitStaticData("admin", StaticData.AuthorityType.Admin, DateTime.Now, cs);
			DeviceManager dm = DataTests.NewDeviceManager();
			for (int i = 0; i < names.Length; i++)
				dm.GetDataSet().DEVICE_GROUP.Rows.Add(names[i], i);
			dm.SaveDevices(true);
		}

		static frmSettings Open(out TreeView tv)
		{
			frmSettings f = new frmSettings();
			// The window is shown non-modally, and one message pump lets its load code fill the
			// tree before tvChannels is read.
			f.Show();
			Application.DoEvents();
			tv = Field<TreeView>(f, "tvChannels");
			return f;
		}

		static string Sql(string file, string query)
		{
			// Newlines between rows become slashes, so two rows compare as Hall|0/Yard|1.
			return DataTests.Sql(file, query).Replace("\n", "/");
		}

		// A stand-in just ended may still hold UDP 8992 for a moment; the next one started then gives no answers
		static bool DiscoveryPortFree()
		{
			// The kernel's UDP socket table lists ports in hexadecimal, so the match is on that
			// hex form followed by a space.
			return !System.IO.File.ReadAllText("/proc/net/udp").Contains(":2320 ");
		}

		[Fact]
		public void SearchListsTheCameraStandInAnsweringTheLanScan()
		{
			// The result is ignored; a port still held then shows up as the failing item-count
			// assertion.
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
	
		[Fact]
		public void CameraAddedThroughTheWizardStreamsAndIsRenamedMovedAndRemoved()
		{
			Until(DiscoveryPortFree);
			string file;
			Groups(out file, "Hall", "Yard");
			TreeView tv;
			using (CameraSimHost sim = new CameraSimHost())
			try
			{
				frmSettings f = Open(out tv);
				// The selected group node decides which group the wizard puts the camera in, as
				// the saved GROUP_NAME Hall shows.
				tv.SelectedNode = tv.Nodes[0];
				WithModal(f, "tsbtnAddCamera_Click", w =>
				{
					// The search dialog opens inside the wizard's modal loop, and OK hands its
					// selected camera back, which fills the port checked next.
					WithModal(w, "btnAutoSearch_Click", s =>
					{
						Assert.True(Until(() => Field<ListView>(s, "lvDevices").Items.Count > 0));
						Click(s, "btnOK_Click");
					});
					Assert.Equal(sim.Port.ToString(), Field<TextBox>(w, "txtPort").Text);
					// A port past the 16 bits the camera's port is kept in is refused on this step
					Field<TextBox>(w, "txtPort").Text = "40000";
					bool refused = false;
					// The refusal appears as a message box, and seeing it open and closing it with
					// OK shows the port was rejected.
					WithModal(w, "bntNext1_Click", box => { refused = true; box.DialogResult = DialogResult.OK; });
					Assert.True(refused);
					Field<TextBox>(w, "txtPort").Text = sim.Port.ToString();
					Click(w, "bntNext1_Click");
					Field<TextBox>(w, "txtPassword").Text = CameraSimHost.Password;
					Click(w, "btnNext2_Click");
					Assert.NotEqual("", Field<TextBox>(w, "txtMAC").Text);
					Assert.Equal(CamImageSupportFormat.JPEG, Field<CamImageSupportFormat>(w, "imgFormat"));
					Control preview = Field<Control>(w, "tellalixPreMonitor");
					Assert.True(Until(() => Field<int>(preview, "frameNo") > 0));
					Field<TextBox>(w, "txtTitle").Text = "Door";
					Click(w, "btnNext3_Click");
					Field<CheckBox>(w, "chkStartToRecord").Checked = false;
					Field<Button>(w, "btnFinish").PerformClick();
				});
				Assert.Equal("Hall|127.0.0.1|" + sim.Port + "|Door", Sql(file, "select GROUP_NAME, IP_ADDR, PORT, DEVICE_TITLE from WORK_DEVICE"));
				DeviceNode dn = (DeviceNode)tv.Nodes[0].Nodes[0];
				DevicesProxy.LocalDevice dev = DevicesProxy.LiveDevices[dn.ChannelID];
				// A non-null result from a fresh data container shows the live device still
				// streams after the wizard has closed.
				Assert.NotNull(dev.CreateDeviceDataContainer(DeviceDataContainer.AcceptDataType.All).GetData(15000));

				tv.SelectedNode = dn;
				WithModal(f, "tsbtnEditCamera_Click", w =>
				{
					// Editing reuses the wizard, and its steps are clicked through unchanged to
					// reach the title.
					Click(w, "bntNext1_Click");
					Click(w, "btnNext2_Click");
					Field<TextBox>(w, "txtTitle").Text = "Gate";
					Click(w, "btnNext3_Click");
				});
				Assert.Equal("Gate", Sql(file, "select DEVICE_TITLE from WORK_DEVICE"));
				Assert.Equal("Gate", dn.Text);

				Click(f, "miMoveToNextGroup_Click");
				Assert.Same(tv.Nodes[1], dn.Parent);
				// moves are saved when the window closes
				f.Close();
				Assert.Equal("Yard", Sql(file, "select GROUP_NAME from WORK_DEVICE"));

				f = Open(out tv);
				Assert.Equal("Gate", tv.Nodes[1].Nodes[0].Text);
				tv.SelectedNode = tv.Nodes[1].Nodes[0];
				WithModal(f, "tsbtnRemoveCamera_Click", Yes);
				Assert.Equal("0", Sql(file, "select count(*) from WORK_DEVICE"));
				Assert.False(DevicesProxy.LiveDevices.ContainsKey(dn.ChannelID));
				Assert.Empty(tv.Nodes[1].Nodes);
				f.Close();
			}
			finally
			{
				// Runs whether or not the test passed, releasing recorders and live devices before
				// the database file is removed.
				DevicesRecorder.ReleaseRecordersFromCollection();
				DeviceManager.GetInstance().DestoryLocalDevices();
				DataTests.Drop(typeof(DeviceManager));
				File.Delete(file);
			}
			Until(DiscoveryPortFree);
		}
	
		[Fact]
		public void GroupsAreAddedRenamedMovedAndRemovedInTheDatabase()
		{
			string file;
			Groups(out file, "Hall");
			TreeView tv;
			try
			{
				frmSettings f = Open(out tv);
				tv.SelectedNode = tv.Nodes[0];
				Click(f, "miAddGroup_Click");
				// The edit is ended, and the label-edit handler is then called directly with a
				// chosen label; the padded name is saved trimmed as Yard.
				tv.Nodes[1].EndEdit(true);
				Call(f, "tvChannels_AfterLabelEdit", tv, new NodeLabelEditEventArgs(tv.Nodes[1], " Yard "));
				Assert.Equal("Hall|0/Yard|1", Sql(file, "select GROUP_NAME, GROUP_SORT from DEVICE_GROUP order by GROUP_SORT"));
				// a name taken by another group is refused
				WithModal(f, () => Call(f, "tvChannels_AfterLabelEdit", tv, new NodeLabelEditEventArgs(tv.Nodes[1], "Hall")), Yes);
				Assert.Equal("Yard", tv.Nodes[1].Text);

				tv.SelectedNode = tv.Nodes[1];
				// The new sort values reach the database only when the window closes, as the next
				// query shows.
				Click(f, "miMoveTopGroup_Click");
				f.Close();
				Assert.Equal("Yard|0/Hall|1", Sql(file, "select GROUP_NAME, GROUP_SORT from DEVICE_GROUP order by GROUP_SORT"));

				f = Open(out tv);
				Assert.Equal("Yard", tv.Nodes[0].Text);
				tv.SelectedNode = tv.Nodes[0];
				// After removal, the one remaining group is renumbered to sort value 0.
				Click(f, "miRemoveGroup_Click");
				Assert.Equal("Hall|0", Sql(file, "select GROUP_NAME, GROUP_SORT from DEVICE_GROUP"));
				f.Close();
			}
			finally
			{
				DataTests.Drop(typeof(DeviceManager));
				File.Delete(file);
			}
		}
	}
}
