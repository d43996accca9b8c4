/*
 * Checks the JPEG and MPEG-4 decoders. A 64x48 picture, red above and blue below, is wrapped in
 * the camera's 64-byte header and decoded both to a bitmap and onto a form. A stored MPEG-4 clip
 * is decoded as an I-frame, then a P-frame. AssertNear allows each colour channel to differ by
 * under 40, since encoding and scaling shift colours.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DorlaVo;
using Xunit;

namespace IPSurveillance.Tests
{
	public class DorlaVoTests
	{
		// 64x48: top half red, bottom half blue; the state mark (16x16 placeholder) lands at x 32..47, y 0..15
		static void AssertNear(Color expected, Color actual)
		{
			Assert.True(Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40, expected + " != " + actual);
		}

		static byte[] CameraJpeg()
		{
			MemoryStream jpeg = new MemoryStream();
			using (Bitmap bm = new Bitmap(64, 48))
			using (Graphics g = Graphics.FromImage(bm))
			{
				g.FillRectangle(Brushes.Red, 0, 0, 64, 24);
				g.FillRectangle(Brushes.Blue, 0, 24, 64, 24);
				bm.Save(jpeg, ImageFormat.Jpeg);
			}
			// The frame is the 64-byte header followed by the whole encoded picture.
			byte[] frame = new byte[64 + jpeg.Length];
			new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x3E }.CopyTo(frame, 0);
			// Width and height are written as little-endian shorts at 36 and 38.
			BitConverterLE.GetBytes((short)64).CopyTo(frame, 36);
			BitConverterLE.GetBytes((short)48).CopyTo(frame, 38);
			jpeg.ToArray().CopyTo(frame, 64);
			return frame;
		}

		[Fact]
		public void CameraJpegDecodesToItsPictureWithTheRecordMark()
		{
			JpegDrawer drawer = new JpegDrawer();
			Bitmap plain = drawer.DecodeToImage(CameraJpeg(), StateMark.None);
			Assert.Equal(new Size(64, 48), plain.Size);
			AssertNear(Color.Red, plain.GetPixel(10, 10));
			AssertNear(Color.Blue, plain.GetPixel(10, 40));
			// Without the mark, the mark area keeps the picture's red. With the record state set
			// and StateMark.Mark, it turns white.
			AssertNear(Color.Red, plain.GetPixel(40, 8));
			drawer.SetRecordState(true);
			AssertNear(Color.White, drawer.DecodeToImage(CameraJpeg(), StateMark.Mark).GetPixel(40, 8));
		}

		[Fact]
		public void LiveViewDrawsTheFrameOntoTheControl()
		{
			using (Form form = new Form())
			{
				form.ClientSize = new Size(128, 96);
				form.Show();
				Application.DoEvents();
				JpegDrawer drawer = new JpegDrawer();
				// FitMode stretches the 64x48 picture over the 128x96 client area, so (10, 90)
				// lands in the blue half.
				drawer.DecodeToControl(CameraJpeg(), form, SizeMode.FitMode);
				Bitmap shot = new Bitmap(128, 96);
				using (Graphics g = Graphics.FromImage(shot))
					g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, shot.Size);
				AssertNear(Color.Red, shot.GetPixel(10, 10));
				AssertNear(Color.Blue, shot.GetPixel(10, 90));
			}
		}

		[Fact]
		public void Mpeg4VolIFrameAndPFrameDecodeWithTheMotionMark()
		{
			byte[] data = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "mpeg4_vol_i_p.m4v"));
			// The last 16 bytes of the clip are the P-frame. Everything before it is the VOL
			// header and I-frame, which must be decoded first.
			int p = data.Length - 16;
			byte[] first = new byte[p], second = new byte[16];
			Array.Copy(data, first, p);
			Array.Copy(data, p, second, 0, 16);
			XvidDecoder decoder = new XvidDecoder();
			Bitmap iFrame = decoder.DecodeToImage(first, StateMark.None);
			Assert.Equal(new Size(64, 48), iFrame.Size);
			AssertNear(Color.Red, iFrame.GetPixel(10, 10));
			AssertNear(Color.Blue, iFrame.GetPixel(10, 40));
			decoder.SetMotionAlarmState(true);
			Bitmap pFrame = decoder.DecodeToImage(second, StateMark.Mark);
			// The P-frame turns (40, 24) lime while the lower half stays blue.
			AssertNear(Color.Lime, pFrame.GetPixel(40, 24));
			AssertNear(Color.Blue, pFrame.GetPixel(10, 40));
			AssertNear(Color.White, pFrame.GetPixel(40, 8));
		}
	}
}
