// Stands in for the IP camera: its command CGI, MJPEG/MPEG-4 streams, audio, PTZ and storage pages and its
// LAN discovery answer, on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CameraSim
{
	public class Program
	{
		public const string Boundary = "myboundary";
		public static int Port;
		public static string User = "admin", Password = "admin", StorageDir;
		public static int Width = 320, Height = 240, Fps = 5;
		public static readonly Dictionary<string, string> Settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		static readonly object alarmLock = new object();
		static DateTime motionUntil = DateTime.MinValue, sensorUntil = DateTime.MinValue;
		static uint serial;

		public static int Main(string[] args)
		{
			if (args.Length < 1 || !int.TryParse(args[0], out Port) || Port < 1 || Port > 32767)
			{
				Console.WriteLine("usage: mono CameraSim.exe <port 1-32767> [password [format 0|1 [user [storage folder]]]]");
				return 1;
			}
			if (args.Length > 1) Password = args[1];
			string format = args.Length > 2 ? args[2] : "0";
			if (args.Length > 3) User = args[3];
			StorageDir = args.Length > 4 ? args[4] : Path.Combine(Path.GetTempPath(), "CameraSim" + Port);
			Directory.CreateDirectory(StorageDir);
			foreach (string kv in new string[] {
				"machinecode=" + (format == "1" ? "1689" : "5678"), "format=" + format, "audioenable=1", "protectcode=1",
				"mac0=00:0E:53:00:" + (Port >> 8).ToString("X2") + ":" + (Port & 0xFF).ToString("X2"), "title=CAM-" + Port,
				"supportrs485=1", "485speed=3", "485type=0", "485ID=1", "maxrs485id=255", "uartspeed=3", "uarttype=0",
				"mintitlelen=1", "maxtitlelen=12", "minnamelen=1", "maxnamelen=12", "maxpwdlen=12", "audioinmax=10",
				"resolutionname.all=320x240", "qualityname.all=Low;Normal;High", "supportwireless=1",
				"motionname.all=Low;Normal;High", "recordtype.all=1;2;5;10", "sddurationname.all=10;30;60",
				"imagesource=0", "motionxlimit=" + (Width / 16), "motionylimit=" + (Height / 16),
				"encryptionname.all=Disable;64 bit;128 bit", "supportmotion=1", "supporthue=1", "supportbrightness=1",
				"supportbacklight=1", "supportsaturation=1", "supportsharpness=1", "supportfluorescent=1", "timeformat=0",
				"brandname=CamSim", "maxessidlen=32", "mpeg4qualityname.all=Low;Normal;High", "mpeg4resname.all=320x240",
				"mpeg4frameratename.all=" + Fps, "supportcfcard=0", "supportsd=1", "sdinsert=1", "sdcount=0", "sdduration=0", "sdrate=0",
				"sdrecordtype=0", "motionenable=1", "motionsensitivity=1", "motionblock=000000000000000000000000",
				"alarmduration=1", "motionx1=000", "motiony1=000", "motionx2=" + (Width / 16 - 1).ToString("000"),
				"motiony2=" + (Height / 16 - 1).ToString("000"),
				"regdomain=1", "wladhoc=0", "wlessid=camsim", "wlinsert=0", "wlchannel=1", "wlencryption=0",
				"wlwepwhich=0", "wlwepkey.0=", "wlwepkey.1=", "wlwepkey.2=", "wlwepkey.3=" })
			{
				int eq = kv.IndexOf('=');
				Settings[kv.Substring(0, eq)] = kv.Substring(eq + 1);
			}

			TcpListener listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			Console.WriteLine("camera stand-in on 127.0.0.1:{0}, user {1}, format {2}, storage {3}", Port, User, format, StorageDir);
			Start(Discovery);
			Start(ReadConsole);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				Start(delegate { Serve(client); });
			}
		}

		static void Start(ThreadStart work)
		{
			Thread t = new Thread(delegate()
			{
				try
				{
					work();
				}
				catch (Exception ex)
				{
					Console.WriteLine("error: " + ex.Message);
				}
			});
			t.IsBackground = true;
			t.Start();
		}

		public static string Get(string key)
		{
			lock (Settings)
			{
				string v;
				return Settings.TryGetValue(key, out v) ? v : null;
			}
		}

		#region alarm
		/// <summary>
		/// The alarm lasts as the alarmduration index says: 0 s (shown 2 s), 30 s, 1, 5, 10 min, until reset.
		/// </summary>
		public static void RaiseAlarm(bool motion, bool sensor)
		{
			int index;
			int.TryParse(Get("alarmduration"), out index);
			int[] seconds = { 2, 30, 60, 300, 600 };
			DateTime until = index >= 0 && index < seconds.Length ? DateTime.Now.AddSeconds(seconds[index]) : DateTime.MaxValue;
			lock (alarmLock)
			{
				if (motion) motionUntil = until;
				if (sensor) sensorUntil = until;
			}
			Console.WriteLine("alarm raised: motion={0} sensor={1} until {2:HH:mm:ss}", motion, sensor, until);
			if (Get("sdinsert") == "1")
				Start(Storage.RecordAlarm);
		}

		public static void ResetAlarm()
		{
			lock (alarmLock)
			{
				motionUntil = sensorUntil = DateTime.MinValue;
			}
			Console.WriteLine("alarm reset");
		}

		/// <summary>
		/// Alarm bits of the picture header: 0x08 motion, 0x04 sensor, 0x01 ongoing, 0x02 the ongoing alarm is motion.
		/// </summary>
		public static byte AlarmBits()
		{
			DateTime now = DateTime.Now;
			lock (alarmLock)
			{
				if (now < motionUntil)
					return (byte)(0x0B | (now < sensorUntil ? 0x04 : 0));
				return (byte)(now < sensorUntil ? 0x05 : 0);
			}
		}

		public static uint NextSerial()
		{
			lock (alarmLock)
			{
				return ++serial;
			}
		}

		static void ReadConsole()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim().ToLower();
				if (line == "motion" || line == "sensor")
					RaiseAlarm(line == "motion", line == "sensor");
				else if (line == "reset")
					ResetAlarm();
				else if (line != "")
					Console.WriteLine("type: motion | sensor | reset");
			}
		}
		#endregion

		#region discovery
		static void Discovery()
		{
			UdpClient udp;
			try
			{
				udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 8992));
			}
			catch (SocketException ex)
			{
				Console.WriteLine("no discovery answers: UDP 8992 " + ex.Message);
				return;
			}
			while (true)
			{
				IPEndPoint from = null;
				byte[] q = udp.Receive(ref from);
				if (q.Length != 84 || q[0] != 0x55 || q[1] != 0xAA || q[8] != 0x11 || q[9] != 0x01)
					continue;
				Console.WriteLine("{0:HH:mm:ss} UDP discovery from {1}", DateTime.Now, from);
				byte[] r = new byte[88];
				r[0] = 0x55; r[1] = 0xAA; r[8] = 0x11; r[9] = 0x02;
				ushort code = Convert.ToUInt16(Get("machinecode"), 16);
				r[4] = (byte)code; r[5] = (byte)(code >> 8);
				string[] mac = Get("mac0").Split(':');
				for (int i = 0; i < 6; i++)
					r[6 + i] = Convert.ToByte(mac[i], 16);
				new byte[] { 127, 0, 0, 1, 127, 0, 0, 1, 255, 0, 0, 0 }.CopyTo(r, 20);
				byte[] title = Encoding.ASCII.GetBytes(Get("title"));
				Array.Copy(title, 0, r, 48, Math.Min(12, title.Length));
				r[84] = (byte)Port; r[85] = (byte)(Port >> 8);
				udp.Send(r, r.Length, from);
			}
		}
		#endregion

		#region http
		static void Serve(TcpClient client)
		{
			string target = "";
			try
			{
				using (client)
				using (NetworkStream ns = client.GetStream())
				{
					StringBuilder head = new StringBuilder();
					int b;
					while (head.Length < 8192 && (b = ns.ReadByte()) != -1)
					{
						head.Append((char)b);
						if (head.Length > 3 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
							break;
					}
					string[] lines = head.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.None);
					string[] first = lines[0].Split(' ');
					if (first.Length < 2)
						return;
					target = first[1];
					bool authorised = false;
					foreach (string l in lines)
					{
						if (l.StartsWith("Authorization: Basic ", StringComparison.OrdinalIgnoreCase))
							authorised = Encoding.ASCII.GetString(Convert.FromBase64String(l.Substring(21).Trim())) == User + ":" + Password;
					}
					Console.WriteLine("{0:HH:mm:ss} {1} {2}{3}", DateTime.Now, first[0], target, authorised ? "" : " (no login)");
					int q = target.IndexOf('?');
					string path = (q < 0 ? target : target.Substring(0, q)).ToLower();
					string query = q < 0 ? "" : target.Substring(q + 1);
					Dispatch(ns, path, query, authorised);
				}
			}
			catch (IOException)
			{
				Console.WriteLine("{0:HH:mm:ss} closed {1}", DateTime.Now, target);
			}
		}

		static void Dispatch(Stream ns, string path, string query, bool authorised)
		{
			Dictionary<string, string> args = ParseQuery(query);
			if (path == "/melralin-cgi/command.cgi")
			{
				Reply(ns, "200 OK", "text/html", Encoding.ASCII.GetBytes(Commands.Run(query, authorised)));
				return;
			}
			if (path == "/sim/alarm")
			{
				if (args.ContainsKey("reset"))
					ResetAlarm();
				else
					RaiseAlarm(args.ContainsKey("motion") && args["motion"] != "0", args.ContainsKey("sensor") && args["sensor"] != "0");
				Reply(ns, "200 OK", "text/html", Encoding.ASCII.GetBytes("OK\n"));
				return;
			}
			if (!authorised)
			{
				Reply(ns, "401 Unauthorized", "text/html", Encoding.ASCII.GetBytes("401 Unauthorized\n"),
					"WWW-Authenticate: Basic realm=\"camera\"\r\n");
				return;
			}
			bool audio = args.ContainsKey("audiostream") && args["audiostream"] == "1";
			switch (path)
			{
				case "/melralin-cgi/mjpeg.cgi":
				case "/melralin-cgi/sjpeg.cgi":
					Streams.Mjpeg(ns, audio && path.EndsWith("sjpeg.cgi"));
					break;
				case "/melralin-cgi/mpeg4.cgi":
					Streams.Mpeg4(ns, audio, args.ContainsKey("ifrmonly") && args["ifrmonly"] == "1");
					break;
				case "/dms":
					Reply(ns, "200 OK", "image/jpeg", Frames.Jpeg(NextSerial(), AlarmBits()));
					break;
				case "/wav.wav":
					Reply(ns, "200 OK", "audio/wav", Frames.Wav(Frames.ULaw(4000)));
					break;
				case "/vb.htm":
					Reply(ns, "200 OK", "text/html", Encoding.ASCII.GetBytes(Commands.VbHtm(query)));
					break;
				case "/sdget.htm":
				case "/cfget.htm":
				case "/sdlist.htm":
				case "/cflist.htm":
				case "/sddel.htm":
				case "/cfdel.htm":
					Storage.Page(ns, path, args.ContainsKey("FILE") ? args["FILE"] : "");
					break;
				default:
					Reply(ns, "404 Not Found", "text/html", Encoding.ASCII.GetBytes("404 Not Found\n"));
					break;
			}
		}

		public static Dictionary<string, string> ParseQuery(string query)
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			foreach (string part in query.Split('&'))
			{
				int eq = part.IndexOf('=');
				if (part != "")
					args[eq < 0 ? part : part.Substring(0, eq)] = eq < 0 ? "" : Uri.UnescapeDataString(part.Substring(eq + 1));
			}
			return args;
		}

		public static void Reply(Stream ns, string status, string type, byte[] body, string extra = "")
		{
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " +
				body.Length + "\r\n" + extra + "Connection: close\r\n\r\n");
			ns.Write(head, 0, head.Length);
			ns.Write(body, 0, body.Length);
		}
		#endregion
	}
}
