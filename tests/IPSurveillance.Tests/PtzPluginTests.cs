/*
 * Loads the PTZ plugin DLLs found in the solution's bin folder and checks the URL each one builds
 * for pan-left and stop. Plugin climbs from the test's base directory to the folder holding
 * IPSurveillance.sln, asserts that exactly these two DLLs are found, then returns the one whose
 * model name matches.
 */
using System.IO;
using System.Linq;
using PtzPluginInterface;
using Xunit;

namespace IPSurveillance.Tests
{
	public class PtzPluginTests
	{
		static IPtzInfo Plugin(string model)
		{
			DirectoryInfo dir = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
			while (!File.Exists(Path.Combine(dir.FullName, "IPSurveillance.sln")))
				dir = dir.Parent;
			FileInfo[] files = PluginFactory.FindPtzPluginDlls(Path.Combine(dir.FullName, "bin"));
			// An ordinal sort keeps the expected order independent of culture, so an added or
			// missing plugin DLL fails every test here.
			Assert.Equal(new[] { "PtzPlugin_DV840.dll", "PtzPlugin_Pelco_D.dll" }, files.Select(f => f.Name).OrderBy(n => n, System.StringComparer.Ordinal));
			// Single throws when no plugin, or more than one, reports the model name.
			return files.Select(f => PluginFactory.CreatePtzInfo(f.FullName)).Single(p => p.PtzModelName == model);
		}

		[Fact]
		public void PelcoDGivesAddressAndChecksumForPanLeftAndStop()
		{
			IPtzInfo ptz = Plugin("Pelco-D");
			ptz.PtzID = 5;
			Assert.Equal("/vb.htm?language=ie&rs485output=ff050004200029", ptz.cmdPanLeft(0x20));
			Assert.Equal("/vb.htm?language=ie&rs485output=ff050000000005", ptz.cmdEndOper(0));
			// Switching the protocol changes only the query key, from rs485output to rs232output,
			// and the frame stays the same.
			ptz.PtzProtocolType = PtzProtocol.RS232;
			Assert.Equal("/vb.htm?language=ie&rs232output=ff050000000005", ptz.cmdEndOper(0));
		}

		[Fact]
		public void DV840GivesItsFrameForPanLeftAndStop()
		{
			IPtzInfo ptz = Plugin("DV840");
			Assert.Equal(PtzProtocol.Receiver, ptz.PtzProtocolType);
			Assert.Equal("/vb.htm?language=ie&dv840output=a000042000", ptz.cmdPanLeft(0x20));
			Assert.Equal("/vb.htm?language=ie&dv840output=a000000000", ptz.cmdEndOper(0));
		}
	}
}
