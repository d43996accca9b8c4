/*
 * Drives WeeklyScheduler and DailyScheduler by calling their private pnlSet mouse handlers with
 * chosen x positions, then reads the resulting sets. The panel widths are set so that one pixel
 * equals one minute, which lets each x be traced to a time.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZalviTec;

namespace IPSurveillance.Tests
{
	public class SchedulerTests
	{
		// one pixel per minute: WeeklyScheduler's scale is 10087 values over width - 6, DailyScheduler's 1441 over width
		static void Drag(Control c, MouseButtons b, int x1, int x2)
		{
			// The press carries one click at x1 and the release zero clicks at x2, both at y 5.
			// Invoking the private handlers directly needs no real mouse or shown form.
			object[] down = { c, new MouseEventArgs(b, 1, x1, 5, 0) }, up = { c, new MouseEventArgs(b, 0, x2, 5, 0) };
			c.GetType().GetMethod("pnlSet_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, down);
			c.GetType().GetMethod("pnlSet_MouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, up);
		}

		static string Text(WeeklySet w)
		{
			return string.Format("{0} {1}:{2:00}-{3} {4}:{5:00}", w.BeginDayOfWeek, w.BeginHour, w.BeginMinute, w.EndDayOfWeek, w.EndHour, w.EndMinute);
		}

		[Fact]
		public void WeeklyDragComesBackAsThatWeeklySetUpTo2359()
		{
			WeeklyScheduler ws = new WeeklyScheduler();
			// 10093 - 6 = 10087 values gives one pixel per minute of a Sunday-first week.
			ws.Controls["pnlSet"].Width = 10093;
			// From the assertion, x 1982 lands on minute 1980 (1440 + 540, Monday 9:00) and x 2521
			// on 2519 (Monday 17:59), two pixels after each minute. The end minute is inclusive.
			Drag(ws, MouseButtons.Left, 1982, 2521);
			Assert.Equal("Monday 9:00-Monday 17:59", Text(ws.GetAllWeeklySets()[0]));
			Drag(ws, MouseButtons.Left, 2642, 2881);
			WeeklySet[] sets = ws.GetAllWeeklySets();
			// The second drag, 2640 to 2879 (Monday 20:00 to 23:59), overlaps nothing, so two
			// separate sets come back.
			Assert.Equal(2, sets.Length);
			Assert.Equal("Monday 20:00-Monday 23:59", Text(sets[1]));
			// A set that runs on past Saturday covers the days inside it whole.
			WeeklySet wrap = new WeeklySet(DayOfWeek.Friday, 20, 0, DayOfWeek.Monday, 8, 0);
			DailySet sunday = WeeklySet.GetDailySetFromWeeklySet(wrap, DayOfWeek.Sunday);
			// Plain concatenation prints the minutes unpadded, so a whole day reads 0:0-24:0.
			Assert.Equal("0:0-24:0", sunday.BeginHour + ":" + sunday.BeginMinute + "-" + sunday.EndHour + ":" + sunday.EndMinute);
			Assert.Null(WeeklySet.GetDailySetFromWeeklySet(wrap, DayOfWeek.Wednesday));
		}

		[Fact]
		public void DailyLeftDragAddsRightDragErases()
		{
			DailyScheduler ds = new DailyScheduler();
			// Width 1441 matches the 1441-value daily scale, so x is the minute of the day: 540 is
			// 9:00 and 1439 is 23:59.
			ds.Controls["pnlSet"].Width = 1441;
			MouseSelectedDailySetEventArgs got = null;
			// The handler keeps only the last event, so each assertion sees the drag just made.
			ds.onMouseSelectedDailySet += delegate(object s, MouseSelectedDailySetEventArgs e) { got = e; };
			Drag(ds, MouseButtons.Left, 540, 1439);
			Assert.Equal(MouseSelectType.Add, got.SelectType);
			Assert.Equal(new[] { 9, 0, 23, 59 }, new[] { got.NewSelectedDailySet.BeginHour, got.NewSelectedDailySet.BeginMinute, got.NewSelectedDailySet.EndHour, got.NewSelectedDailySet.EndMinute });
			// A right drag from 1440 back to 720 comes out with its begin at 12:00. Its end at x
			// 1440 reads as 24:00, not 23:59.
			Drag(ds, MouseButtons.Right, 1440, 720);
			Assert.Equal(MouseSelectType.Erase, got.SelectType);
			Assert.Equal(new[] { 12, 0, 24, 0 }, new[] { got.NewSelectedDailySet.BeginHour, got.NewSelectedDailySet.BeginMinute, got.NewSelectedDailySet.EndHour, got.NewSelectedDailySet.EndMinute });
		}
	}
}
