// Stands in for the camera's live streams: multipart/x-mixed-replace with JPEG, MPEG-4 and u-law audio parts.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;

namespace CameraSim
{
	public static class Streams
	{
		static void Begin(Stream ns)
		{
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: multipart/x-mixed-replace; boundary=" +
				Program.Boundary + "\r\nCache-Control: no-cache\r\nConnection: close\r\n\r\n");
			ns.Write(head, 0, head.Length);
		}

		/// <summary>
		/// One part: Content-Type first, Content-Length, the extra X- lines, a blank line, the data.
		/// </summary>
		static void Part(Stream ns, string type, string extra, byte[] data)
		{
			byte[] head = Encoding.ASCII.GetBytes("--" + Program.Boundary + "\r\nContent-Type: " + type + "\r\nContent-Length: " +
				data.Length + "\r\n" + extra + "\r\n");
			ns.Write(head, 0, head.Length);
			ns.Write(data, 0, data.Length);
			ns.Write(new byte[] { 13, 10 }, 0, 2);
		}

		static void Tick(Stream ns, bool audio, DateTime due)
		{
			if (audio)
				Part(ns, "audio/wav", "X-Codec: U-LAW\r\nX-Bitrate: 8000\r\n", Frames.ULaw(8000 / Program.Fps));
			ns.Flush();
			TimeSpan wait = due - DateTime.Now;
			if (wait > TimeSpan.Zero)
				Thread.Sleep(wait);
		}

		public static void Mjpeg(Stream ns, bool audio)
		{
			Begin(ns);
			while (true)
			{
				DateTime due = DateTime.Now.AddMilliseconds(1000 / Program.Fps);
				Part(ns, "image/jpeg", "", Frames.Jpeg(Program.NextSerial(), Program.AlarmBits()));
				Tick(ns, audio, due);
			}
		}

		/// <summary>
		/// First a header packet (00 00 01 01, the VOL, the I-VOP), then an I-VOP every second (every frame with ifrmonly=1)
		/// and P-VOPs between. X-Tag counts up; X-Time, X-Framerate, X-Resolution W*H and X-Alarm go with each part.
		/// </summary>
		public static void Mpeg4(Stream ns, bool audio, bool iOnly)
		{
			using (XvidEncoder enc = new XvidEncoder(Program.Width, Program.Height, Program.Fps))
			{
				Begin(ns);
				for (int n = 0; ; n++)
				{
					DateTime now = DateTime.Now, due = now.AddMilliseconds(1000 / Program.Fps);
					uint serial = Program.NextSerial();
					byte alarm = Program.AlarmBits();
					byte[] frame;
					using (Bitmap bmp = Frames.Draw(now, serial, alarm))
						frame = enc.Encode(bmp, iOnly || n % Program.Fps == 0, n == 0);
					Part(ns, "image/mpeg4", "X-Tag: " + serial + "\r\nX-Time: " + now.ToString("yyyy-MM-dd HH:mm:ss") +
						"\r\nX-Framerate: " + Program.Fps + "\r\nX-Resolution: " + Program.Width + "*" + Program.Height +
						"\r\nX-Alarm: " + alarm + "\r\n", frame);
					Tick(ns, audio, due);
				}
			}
		}
	}
}
