/*
 * Checks three UI pieces without a database. The first is how DivisionMonitor lays out and
 * hit-tests its panes in several modes. The second is an HttpButton that sends the alarm reset
 * path to a CameraSim process. The third is how pop-up message boxes stack.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SolviRex;
using Xunit;

namespace IPSurveillance.Tests
{
	public class ControlsTests
	{
		[Fact]
		public void DivisionMonitorLaysOutSplitPanesRowByRowAndMapsPointsToThem()
		{
			DivisionMonitor dm = new DivisionMonitor();
			dm.Size = new Size(300, 300);
			// Kept to show that the same ScreenBox survives mode changes; Channels is keyed from
			// 1.
			ApoScreenBox first = dm.Channels[1].ScreenBox;
			dm.DivisionMode = DivisionMode.D6;
			Assert.Equal(6, dm.Channels.Count);
			// D6 on 300×300: channel 1 takes a 200×200 block at the top left, and the rest are
			// 100×100 cells filling row by row.
			Assert.Equal(new Rectangle(0, 0, 200, 200), dm.Channels[1].ScreenBox.Bounds);
			Assert.Equal(new Rectangle(200, 100, 100, 100), dm.Channels[3].ScreenBox.Bounds);
			Assert.Equal(new Rectangle(100, 200, 100, 100), dm.Channels[5].ScreenBox.Bounds);
			// (150, 250) lies in channel 5's cell, x 100–200 and y 200–300.
			Assert.Equal(5, dm.ChannelAt(new Point(150, 250)).ScreenBox.ScreenID);
			dm.DivisionMode = DivisionMode.D13;
			// D13 puts channel 6 as a 150×150 pane in the centre.
			Assert.Equal(new Rectangle(75, 75, 150, 150), dm.Channels[6].ScreenBox.Bounds);
			Assert.Equal(6, dm.ChannelAt(new Point(150, 150)).ScreenBox.ScreenID);
			Assert.Equal(10, dm.ChannelAt(new Point(10, 290)).ScreenBox.ScreenID);
			dm.DivisionMode = DivisionMode.Quad;
			// Panes beyond the mode's count are hidden, not removed.
			Assert.Equal(4, dm.Controls.Cast<Control>().Count(c => c.Visible));
			Assert.Equal(new Rectangle(150, 150, 150, 150), dm.Channels[4].ScreenBox.Bounds);
			Assert.Same(first, dm.Channels[1].ScreenBox);
		}

		[Fact]
		public void AlarmResetButtonEndsTheRaisedAlarmOfTheCamera()
		{
			using (CameraSimHost sim = new CameraSimHost())
			using (Form form = new Form())
			{
				sim.Input("motion");
				Assert.True(LinePrinted(sim, "alarm raised"));
				// as frmLiveViewer's designer and SetSelectedUI set it up for the selected camera
				HttpButton.HttpButton btn = new HttpButton.HttpButton();
				btn.HttpString = "/vb.htm?digitalalarmreset=1";
				form.Controls.Add(btn);
				form.Show();
				btn.InitHttpInfo("127.0.0.1", sim.Port, null, CameraSimHost.User, CameraSimHost.Password);
				btn.PerformClick();
				Assert.True(LinePrinted(sim, "alarm reset"));
			}
		}

		static bool LinePrinted(CameraSimHost sim, string line)
		{
			// Polls for up to 10 seconds, 50 ms apart, under the same lock the output reader uses.
			for (int t = 0; t < 10000; t += 50)
			{
				lock (sim.Lines)
					if (sim.Lines.Exists(l => l.StartsWith(line)))
						return true;
				System.Threading.Thread.Sleep(50);
			}
			return false;
		}

		[Fact]
		public void PopupMessageHandlerStacksAtMostMaxBoxesDroppingTheOldest()
		{
			using (Container container = new Container())
			{
				PI.PopupMessageHandler popup = new PI.PopupMessageHandler(container);
				popup.WindowTitle = "PopupTest";
				popup.MaxBoxes = 2;
				popup.AddMessage("one");
				popup.AddMessage("two");
				popup.AddMessage("three");
				// Sorted lowest window first, so shown[0] is the older message still kept; "one"
				// is the one dropped.
				Form[] shown = Application.OpenForms.Cast<Form>().Where(f => f.Text == "PopupTest").OrderByDescending(f => f.Top).ToArray();
				Assert.Equal(new[] { "two", "three" }, shown.Select(f => f.Controls[0].Text));
				// The newer box sits above the older one.
				Assert.True(shown[1].Bottom <= shown[0].Top);
			}
			// Disposing the container closes the boxes.
			Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Text == "PopupTest");
		}
	}
}
