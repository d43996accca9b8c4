// Stands in for the camera's picture and sound source: a drawn clock picture, the 64-byte picture header, u-law audio.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace CameraSim
{
	public static class Frames
	{
		static long phase;
		// libgdiplus is not safe for pictures drawn and saved on several stream threads at once
		static readonly object gdiLock = new object();

		public static Bitmap Draw(DateTime now, uint serial, byte alarm)
		{
			Bitmap bmp = new Bitmap(Program.Width, Program.Height, PixelFormat.Format24bppRgb);
			lock (gdiLock)
			using (Graphics g = Graphics.FromImage(bmp))
			using (Font big = new Font(FontFamily.GenericSansSerif, 28, FontStyle.Bold))
			using (Font small = new Font(FontFamily.GenericSansSerif, 10))
			{
				g.Clear(Color.FromArgb(20, 40, 90));
				int x = (int)(serial * 8 % (uint)Program.Width);
				g.FillRectangle(Brushes.Orange, x, Program.Height - 24, 24, 16);
				g.DrawString(now.ToString("HH:mm:ss"), big, Brushes.White, 20, 70);
				g.DrawString(now.ToString("yyyy-MM-dd") + "  #" + serial, small, Brushes.LightGray, 24, 120);
				g.DrawString(Program.Get("title"), small, Brushes.Yellow, 8, 8);
				if ((alarm & 0x08) != 0)
					g.DrawString("MOTION", small, Brushes.Red, 8, 150);
				if ((alarm & 0x04) != 0)
					g.DrawString("SENSOR", small, Brushes.Red, 100, 150);
			}
			return bmp;
		}

		/// <summary>
		/// A JPEG picture as the camera sends it: SOI and an APP0 segment whose 62 bytes hold 6 XOR of 12..19,
		/// 7 XOR of 64..end, 8-11 length, 12-19 date and time, 20-23 serial, 35 alarm bits, 36-39 width and height
		/// (little-endian), then the whole JPEG from byte 64.
		/// </summary>
		public static byte[] Jpeg(uint serial, byte alarm)
		{
			DateTime now = DateTime.Now;
			MemoryStream ms = new MemoryStream();
			lock (gdiLock)
				using (Bitmap bmp = Draw(now, serial, alarm))
					bmp.Save(ms, ImageFormat.Jpeg);
			byte[] jpeg = ms.ToArray();
			byte[] d = new byte[64 + jpeg.Length];
			jpeg.CopyTo(d, 64);
			d[0] = 0xFF; d[1] = 0xD8; d[2] = 0xFF; d[3] = 0xE0; d[4] = 0; d[5] = 0x3E;
			PutLE(d, 8, (uint)d.Length, 4);
			PutLE(d, 12, (uint)now.Year, 2);
			d[14] = (byte)now.Day; d[15] = (byte)now.Month; d[16] = (byte)now.Minute; d[17] = (byte)now.Hour;
			d[18] = (byte)(now.Millisecond / 4); d[19] = (byte)now.Second;
			PutLE(d, 20, serial, 4);
			d[35] = alarm;
			PutLE(d, 36, (uint)Program.Width, 2);
			PutLE(d, 38, (uint)Program.Height, 2);
			for (int i = 12; i <= 19; i++)
				d[6] ^= d[i];
			for (int i = 64; i < d.Length; i++)
				d[7] ^= d[i];
			return d;
		}

		static void PutLE(byte[] d, int at, uint value, int count)
		{
			for (int i = 0; i < count; i++)
				d[at + i] = (byte)(value >> (8 * i));
		}

		/// <summary>
		/// count samples (8 kHz) of a quiet 440 Hz tone, G.711 u-law coded.
		/// </summary>
		public static byte[] ULaw(int count)
		{
			byte[] s = new byte[count];
			for (int i = 0; i < count; i++)
			{
				int pcm = (int)(2000 * Math.Sin(2 * Math.PI * 440 * phase++ / 8000));
				int sign = pcm < 0 ? 0x80 : 0;
				pcm = Math.Min(Math.Abs(pcm), 32635) + 0x84;
				int exp = 7;
				for (int mask = 0x4000; (pcm & mask) == 0 && exp > 0; mask >>= 1)
					exp--;
				s[i] = (byte)~(sign | (exp << 4) | ((pcm >> (exp + 3)) & 0x0F));
			}
			return s;
		}

		/// <summary>
		/// u-law samples in a RIFF/WAVE file (18-byte fmt chunk, so "data" is at byte 38).
		/// </summary>
		public static byte[] Wav(byte[] samples)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write("RIFF".ToCharArray()); w.Write(38 + samples.Length); w.Write("WAVEfmt ".ToCharArray()); w.Write(18);
			w.Write((short)7); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8); w.Write((short)0);
			w.Write("data".ToCharArray()); w.Write(samples.Length); w.Write(samples);
			w.Flush();
			return ms.ToArray();
		}
	}
}
