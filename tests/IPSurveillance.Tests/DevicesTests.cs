using System.Threading;
using IPSurveillance.DeviceNodeClass;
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
	}
}
