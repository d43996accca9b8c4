/*
 * Checks StatusColorBar's mapping from an x position back to a value, and its range check.
 */
using System;
using System.Drawing;
using Xunit;

namespace IPSurveillance.Tests
{
	public class StatusColorBarTests
	{
		[Fact]
		public void ClickPositionMapsBackToTheValueUnderIt()
		{
			StatusColorBar.StatusColorBar bar = new StatusColorBar.StatusColorBar();
			bar.Width = 1442;
			bar.Maximum = 1439;
			bar.Minimum = 0;
			bar.SetAreaValue(600, 720, Brushes.Red, true);
			// With width 1442 for values 0 to 1439, x 1 maps to 0 and x 601 to 600. x 5000 clamps
			// to Maximum, and an area ending at 1440 throws.
			Assert.Equal(0, bar.GetValueAt(1));
			Assert.Equal(600, bar.GetValueAt(601));
			Assert.Equal(1439, bar.GetValueAt(5000));
			Assert.Throws<ArgumentOutOfRangeException>(() => bar.SetAreaValue(0, 1440, Brushes.Red, false));
		}
	}
}
