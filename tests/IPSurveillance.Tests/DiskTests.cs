using System;
using System.IO;
using IPSurveillance.Disk;
using Xunit;

namespace IPSurveillance.Tests
{
	public class DiskTests
	{
		[Fact]
		public void DiskSpaceGivesTheFreeSpaceOfTheRecordFolder()
		{
			string folder = Path.GetTempPath();
			DriveInfo drive = new DriveInfo(folder);
			using (DiskSpace ds = new DiskSpace(folder))
			{
				Assert.Equal((double)drive.TotalSize, ds.GetDiskTotalSize());
				double free = ds.GetDiskFreeSpace();
				Assert.True(free > 0);
				Assert.True(Math.Abs(free - drive.AvailableFreeSpace) < 64 * 1024 * 1024);
			}
		}
	}
}
