/*
 * Checks three utilities: ProductDef.ini settings read by a separate probe process, the fields
 * DevicePacket parses from a discovery reply, and the alarm sound embedded in the assembly.
 */
using System;
using System.IO;
using System.Diagnostics;
using IPSurveillance.Utils;
using Xunit;

namespace IPSurveillance.Tests
{
	public class UtilsTests
	{
		[Fact]
		public void ProductDefIniIsReadThroughKernel32AndAbsentKeysGiveDefaults()
		{
			// StaticData reads ProductDef.ini beside the running exe: run a small exe from a folder of its own
			string here = Path.GetDirectoryName(typeof(UtilsTests).Assembly.Location);
			string dir = Path.Combine(Path.GetTempPath(), "ini" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// The probe and the files it needs to run are copied into the new folder beside the
			// ini.
			foreach (string f in new string[] { "IniProbe.exe", "IPSurveillance.exe", "IPSurveillance.exe.config", "SolviRex.dll", "libkernel32.so" })
				File.Copy(Path.Combine(here, f), Path.Combine(dir, f));
			// The long name has surrounding spaces and the short name has quotes; the output
			// expects them trimmed and unquoted. YES and no are read as True and False, and absent
			// keys give admin, admin, an empty string, False and False.
			File.WriteAllText(Path.Combine(dir, "ProductDef.ini"), "; product\r\n[customdefine]\r\nAppProductLongName = Test Long Name \r\n" +
				"AppProductShortName=\"TLN\"\r\n[DisplaySettings]\r\nDisplayPerformance=YES\r\nDisplayMultiLngUI=no\r\n");
			ProcessStartInfo psi = new ProcessStartInfo("mono", "IniProbe.exe");
			psi.WorkingDirectory = dir;
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			string output;
			using (Process p = Process.Start(psi))
			{
				// Output is read to the end before WaitForExit, so a full pipe cannot block the
				// child.
				output = p.StandardOutput.ReadToEnd().Trim();
				p.WaitForExit();
			}
			// Deleted before asserting, so a mismatch still removes the folder.
			Directory.Delete(dir, true);
			Assert.Equal("Test Long Name|TLN|admin|admin||True|False|False|False", output);
			// The tests' App.config has no MaxDivision or MaxRecFileMgSize: their defaults stay.
			Assert.Equal(4, new AppConfigSettings().MaxDivision);
			Assert.Equal(500, new AppConfigSettings().MaxRecFileMgSize);
		}

		[Fact]
		public void DiscoveryReplyGivesTheDeviceAddressPortMacAndTitle()
		{
			// Fields sit at the fixed offsets DevicePacket reads: code at 4, MAC at 6, DHCP flag
			// at 17, and three addresses from 20, of which the first and third come back as
			// address and mask. The title is at 48 and the port at 84.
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

		[Fact]
		public void AlarmSoundIsEmbeddedUnderTheNameThePlayerLoads()
		{
			byte[] wav = ConvertFunction.TransferRscToArray("IPSurveillance.AudioPlayer.alarmring.wav");
			Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
			// The test passes if loading and playing the sound throw nothing.
			IPSurveillance.AudioPlayer.AudioPlayerProxy.InitProxy();
			IPSurveillance.AudioPlayer.AudioPlayerProxy.PlayAlarm();
		}
	}
}
