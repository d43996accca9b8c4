using System;
using System.IO;
using System.Text;
using IPSurveillance.Utils;
using Xunit;

namespace IPSurveillance.Tests
{
	public class UtilsTests
	{
		[Fact]
		public void ProductDefIniIsReadThroughKernel32AndAbsentKeysGiveDefaults()
		{
			string dir = Path.Combine(Path.GetTempPath(), "ini" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "ProductDef.ini"), "; product\r\n[customdefine]\r\nAppProductLongName = Test Long Name \r\n" +
				"[DisplaySettings]\r\ndisplayperformance=\"yes\"\r\n");
			StringBuilder s = new StringBuilder(128);
			Assert.Equal(14, GetIniInfo.GetPrivateProfileString("CustomDefine", "AppProductLongName", "x", s, s.Capacity, dir + @"\ProductDef.ini"));
			Assert.Equal("Test Long Name", s.ToString());
			GetIniInfo.GetPrivateProfileString("DisplaySettings", "DisplayPerformance", "no", s, s.Capacity, dir + @"\ProductDef.ini");
			Assert.Equal("yes", s.ToString());
			GetIniInfo.GetPrivateProfileString("DisplaySettings", "AppProductLongName", "absent", s, s.Capacity, dir + @"\ProductDef.ini");
			Assert.Equal("absent", s.ToString());
			Directory.Delete(dir, true);

			// no ProductDef.ini beside the test host: every key reads its default
			StaticData.InitCustomINISettings();
			CustomINISettings ini = StaticData.INISettings;
			Assert.Equal("IP Surveillance", ini.AppProductLongName);
			Assert.Equal("IP-Surveillance", ini.AppProductShortName);
			Assert.Equal("admin", ini.DefaultDeviceAccount);
			Assert.Equal("", ini.VersionTailString);
			Assert.False(ini.DisplayLivePerformance);
			Assert.True(ini.DisplayMultiLngUI);
		}

		[Fact]
		public void DiscoveryReplyGivesTheDeviceAddressPortMacAndTitle()
		{
			byte[] d = new byte[88];
			d[4] = 0x89; d[5] = 0x16;
			new byte[] { 0x00, 0x0E, 0x53, 0x01, 0x02, 0x03 }.CopyTo(d, 6);
			d[17] = 1;
			new byte[] { 192, 168, 1, 10, 192, 168, 1, 1, 255, 255, 255, 0 }.CopyTo(d, 20);
			System.Text.Encoding.ASCII.GetBytes("Front door").CopyTo(d, 48);
			d[84] = 0x50; d[85] = 0x1F;
			DevicePacket p = new DevicePacket(d);
			Assert.Equal("1689", p.MachineCode);
			Assert.Equal(DeviceType.MPEG4_IPCAM, ConvertFunction.GetDeviceType(p.MachineCode));
			Assert.Equal("00:0E:53:01:02:03", p.MAC);
			Assert.True(p.DHCP);
			Assert.Equal("192.168.1.10", p.DeviceIPAddress.ToString());
			Assert.Equal("255.255.255.0", p.NetMask.ToString());
			Assert.Equal("Front door", p.Title);
			Assert.Equal(8016, p.Port);
		}
	}
}
