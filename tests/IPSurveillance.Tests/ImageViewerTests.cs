/*
 * Drives frmImageViewer through its private members. GetImageFromFile must report a camera
 * picture's capture time only while both header checksums match. The file list must show only
 * pictures and load a thumbnail for each, even when one fails to decode. Delete must remove the
 * file once confirmed.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ImageViewer;
using Xunit;

// WinForms under Mono hangs when two test threads drive forms at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IPSurveillance.Tests
{
	public class ImageViewerTests
	{
		static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		// A JPEG with the camera's 64-byte header in an APP1 segment: 6 = XOR of 12..19, 7 = XOR of 64..end.
		static byte[] CameraJpeg(DateTime t)
		{
			MemoryStream ms = new MemoryStream();
			new Bitmap(16, 16).Save(ms, ImageFormat.Jpeg);
			byte[] jpg = ms.ToArray();
			byte[] d = new byte[jpg.Length + 62];
			// The APP1 length 60 counts from offset 4, so the segment ends exactly at 64. There
			// the encoded picture continues without its own start marker.
			d[0] = 0xFF; d[1] = 0xD8; d[2] = 0xFF; d[3] = 0xE1; d[5] = 60;
			Array.Copy(jpg, 2, d, 64, jpg.Length - 2);
			d[12] = (byte)t.Year; d[13] = (byte)(t.Year >> 8); d[14] = (byte)t.Day; d[15] = (byte)t.Month;
			d[16] = (byte)t.Minute; d[17] = (byte)t.Hour; d[18] = (byte)t.Millisecond; d[19] = (byte)t.Second;
			// Both checksums are computed last, after every byte they cover is in place.
			for(int i = 12; i < 20; i++) d[6] ^= d[i];
			for(int i = 64; i < d.Length; i++) d[7] ^= d[i];
			return d;
		}

		static object[] Open(frmImageViewer viewer, byte[] data)
		{
			string path = Path.GetTempFileName();
			File.WriteAllBytes(path, data);
			// GetImageFromFile takes the path and two out values. Reflection writes the out values
			// back into args, and the returned image replaces the path in args[0].
			object[] args = { path, false, DateTime.MinValue };
			args[0] = Call(viewer, "GetImageFromFile", args);
			File.Delete(path);
			return args;
		}

		[Fact]
		public void CameraPictureGivesItsCaptureTimeAndAChangedOneFails()
		{
			using(frmImageViewer viewer = new frmImageViewer())
			{
				DateTime t = new DateTime(2026, 3, 9, 17, 45, 30, 120);
				byte[] d = CameraJpeg(t);
				object[] r = Open(viewer, d);
				Assert.NotNull(r[0]);
				Assert.True((bool)r[1]);
				Assert.Equal(t, r[2]);

				// Changing the minute byte breaks the checksum at 6. The picture still opens, but
				// it is not reported as a camera picture and gives no time.
				d[16]++;
				r = Open(viewer, d);
				Assert.NotNull(r[0]);
				Assert.False((bool)r[1]);
				Assert.Equal(DateTime.MinValue, r[2]);

				d = CameraJpeg(t);
				// Flipping a bit near the end breaks the checksum at 7 instead.
				d[d.Length - 3] ^= 1;
				Assert.False((bool)Open(viewer, d)[1]);
			}
		}

		static string Folder()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			// The upper-case .JPG and the .png are listed; the .txt is not.
			new Bitmap(200, 100).Save(Path.Combine(dir, "a.JPG"), ImageFormat.Jpeg);
			new Bitmap(20, 10).Save(Path.Combine(dir, "b.png"), ImageFormat.Png);
			File.WriteAllText(Path.Combine(dir, "c.txt"), "text");
			return dir;
		}

		// Shows the folder in the file list and loads its thumbnails; returns the thumbnail list.
		static ListView Load(frmImageViewer viewer, string dir)
		{
			// Reading Handle creates the form's window before the file list and the worker are
			// driven.
			IntPtr h = viewer.Handle;
			ListBox fileBox = (ListBox)Field(viewer, "fileBox");
			fileBox.GetType().GetProperty("Path").SetValue(fileBox, dir);
			Assert.Equal(new object[] { "a.JPG", "b.png" }, fileBox.Items.Cast<object>());

			Call(viewer, "BeginAddImageToListView");
			System.ComponentModel.BackgroundWorker worker = (System.ComponentModel.BackgroundWorker)Field(viewer, "bgWorker");
			// Pumping messages lets the worker's UI-thread events run until it finishes.
			while(worker.IsBusy)
				Application.DoEvents();
			return (ListView)Field(viewer, "lstImgViewer");
		}

		[Fact]
		public void FolderListsPicturesOnlyAndLoadsTheirThumbnails()
		{
			string dir = Folder();
			using(frmImageViewer viewer = new frmImageViewer())
			{
				ListView list = Load(viewer, dir);
				Assert.Equal(2, list.Items.Count);
				// SubItems[1] holds the picture's full path.
				Assert.Equal(Path.Combine(dir, "b.png"), list.Items[1].SubItems[1].Text);
			}
			// A picture that cannot be decoded gets the error thumbnail, and the load goes on.
			File.WriteAllText(Path.Combine(dir, "a.JPG"), "text");
			using(frmImageViewer viewer = new frmImageViewer())
				Assert.Equal(2, Load(viewer, dir).Items.Count);
			Directory.Delete(dir, true);
		}

		[Fact]
		public void DeleteRemovesTheFileOnceConfirmed()
		{
			string dir = Folder();
			using(frmImageViewer viewer = new frmImageViewer())
			{
				ListView list = Load(viewer, dir);
				viewer.Show();
				list.Items[0].Selected = true;
				// Answering clicks Yes/OK on the confirmation, which removes the file and both
				// list entries.
				LanCamSettingTests.Answering(null, () => ((Button)Field(viewer, "btnDelete")).PerformClick());
				Assert.False(File.Exists(Path.Combine(dir, "a.JPG")));
				Assert.Equal(new object[] { "b.png" }, ((ListBox)Field(viewer, "fileBox")).Items.Cast<object>());
				Assert.Single(list.Items);
			}
			Directory.Delete(dir, true);
		}
	}
}
