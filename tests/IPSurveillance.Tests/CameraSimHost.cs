/*
 * Runs CameraSim under mono as a child process on a random free port. It records the process's
 * stdout lines and sends commands through its stdin. On disposal it kills the process and removes
 * the process's work folder. xUnit makes one instance per class fixture, and tests may make their
 * own with a given format or a fixed port.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace IPSurveillance.Tests
{
	/// <summary>
	/// Starts stubs/CameraSim (mono, JPEG format or the one given) on a free port up to 32767 and stops it at the end.
	/// </summary>
	public class CameraSimHost : IDisposable
	{
		/// <summary>
		/// Credentials passed to CameraSim and used by every test that connects to it.
		/// </summary>
		public const string User = "admin", Password = "secret";
		public readonly int Port;
		/// <summary>
		/// Written from the output reader's thread; readers lock it, as LinePrinted does.
		/// </summary>
		public readonly List<string> Lines = new List<string>();
		readonly Process process;
		readonly string folder;

		public CameraSimHost() : this(0)
		{
		}

		internal CameraSimHost(int format, int port = 0)
		{
			Random rnd = new Random();
			Port = port;
			// With port 0, numbers from 20000 to 32767 are tried until a loopback listener can
			// bind one; a given port is used without probing.
			while (port == 0)
			{
				Port = rnd.Next(20000, 32768);
				try
				{
					TcpListener probe = new TcpListener(IPAddress.Loopback, Port);
					probe.Start();
					probe.Stop();
					break;
				}
				catch (SocketException)
				{
				}
			}
			folder = Path.Combine(Path.GetTempPath(), "CameraSimTest" + Port);
			// Arguments in order: port, password, format, user, folder.
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + typeof(CameraSim.Program).Assembly.Location + "\" " + Port + " " +
				Password + " " + format + " " + User + " \"" + folder + "\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardInput = true;
			psi.RedirectStandardOutput = true;
			ManualResetEvent ready = new ManualResetEvent(false);
			process = new Process();
			process.StartInfo = psi;
			process.OutputDataReceived += delegate(object s, DataReceivedEventArgs e)
			{
				if (e.Data != null)
					lock (Lines) Lines.Add(e.Data);
				// The constructor blocks until CameraSim prints its start-up line, and throws
				// after 30 seconds.
				if (e.Data != null && e.Data.StartsWith("camera stand-in on"))
					ready.Set();
			};
			process.Start();
			process.BeginOutputReadLine();
			if (!ready.WaitOne(30000))
				throw new TimeoutException("camera stand-in did not start");
		}

		public Uri Url(string path)
		{
			return new Uri("http://127.0.0.1:" + Port + path);
		}

		public void Input(string line)
		{
			process.StandardInput.WriteLine(line);
			// Flushed so the command reaches CameraSim at once.
			process.StandardInput.Flush();
		}

		public void Dispose()
		{
			if (!process.HasExited)
				process.Kill();
			// Waits at most 5 seconds before releasing the process and deleting the folder.
			process.WaitForExit(5000);
			process.Dispose();
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}
	}
}
