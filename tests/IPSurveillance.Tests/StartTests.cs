/*
 * Runs the whole program in a child mono process. It copies bin into a fresh temp folder, adds
 * StartProbe with a copy of the program's config under StartProbe's name, and compares the lines
 * StartProbe prints with the expected sequence of windows and messages.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace IPSurveillance.Tests
{
	public class StartTests
	{
		[Fact]
		public void ProgramLogsInTheSeededAdminOpensTheLiveViewerAndRunsTheTrayJobs()
		{
			// StartProbe runs Program.Main beside a copy of bin/ and answers each window (tests/StartProbe/Program.cs)
			string here = AppDomain.CurrentDomain.BaseDirectory, src = here;
			// TrimEnd drops a trailing slash so that GetDirectoryName goes up one level each turn.
			while (!File.Exists(Path.Combine(src, "bin", "IPSurveillance.exe")))
				src = Path.GetDirectoryName(src.TrimEnd('/'));
			src = Path.Combine(src, "bin");
			string dir = Path.Combine(Path.GetTempPath(), "start" + Guid.NewGuid().ToString("N"));
			foreach (string f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
			{
				// The part of f after src starts with a separator, so concatenating it onto dir
				// rebuilds the same tree there.
				Directory.CreateDirectory(Path.GetDirectoryName(dir + f.Substring(src.Length)));
				File.Copy(f, dir + f.Substring(src.Length));
			}
			File.Copy(Path.Combine(here, "StartProbe.exe"), Path.Combine(dir, "StartProbe.exe"));
			// Under this name StartProbe reads the same configuration as the program itself.
			File.Copy(Path.Combine(dir, "IPSurveillance.exe.config"), Path.Combine(dir, "StartProbe.exe.config"));
			ProcessStartInfo psi = new ProcessStartInfo("mono", "StartProbe.exe");
			psi.WorkingDirectory = dir;
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			// MONO_IOMAP=all makes mono match file paths without regard to case.
			psi.EnvironmentVariables["MONO_IOMAP"] = "all";
			string output;
			using (Process p = Process.Start(psi))
			{
				// Reading all output before WaitForExit keeps a full pipe from blocking the child.
				// Newlines become | to match the joined expectation.
				output = p.StandardOutput.ReadToEnd().Trim().Replace("\n", "|");
				p.WaitForExit();
			}
			Directory.Delete(dir, true);
			Assert.Equal(string.Join("|", "message " + LoginTests.R("commonWord_Alert"), "live admin Admin icon True", "locked False", "unlocked",
				"message " + LoginTests.R("frmChangePasswordU1"), "logout None", "live Admin", "message " + LoginTests.R("commonWord_Warning"), "kept",
				"message " + LoginTests.R("commonWord_Warning"), "ended"), output);
		}
	}
}
