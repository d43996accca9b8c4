/*
 * Talks to the CameraSim fixture through LancamStream and NetRequest directly, without the device
 * layer. The tests cover MJPEG frames and their JPEG headers, the MPEG-4 VOL and the frame after
 * it, a refused password, and the command CGI. Data arrives on the stream's own thread and reaches
 * the test thread through a BlockingCollection read by Take.
 */
using System;
using System.Collections.Concurrent;
using RenroRen;
using Xunit;

namespace IPSurveillance.Tests
{
	public class CameraTests : IClassFixture<CameraSimHost>
	{
		readonly CameraSimHost sim;

		public CameraTests(CameraSimHost sim)
		{
			this.sim = sim;
		}

		static T Take<T>(BlockingCollection<T> items)
		{
			T item;
			// Waits at most 15 seconds for one item and fails the test otherwise.
			Assert.True(items.TryTake(out item, 15000), "nothing came from the camera");
			return item;
		}

		static LancamStream Open<T>(Uri uri, string password, BlockingCollection<T> frames) where T : NetData
		{
			LancamStream ls = new LancamStream(uri, null, CameraSimHost.User, password);
			ls.ReceiveData += delegate(object s, LancamStream.ReceiveEventArgs e)
			{
				// Only data of type T is kept; other kinds of data from the stream are dropped.
				if (e.GetNetData() is T)
					frames.Add((T)e.GetNetData());
			};
			return ls;
		}

		[Fact]
		public void MjpegFramesCarryPictureHeaderAndRaisedAlarm()
		{
			BlockingCollection<MJPEGNetData> frames = new BlockingCollection<MJPEGNetData>();
			LancamStream ls = Open(sim.Url("/melralin-cgi/mjpeg.cgi"), CameraSimHost.Password, frames);
			ls.Connect();
			try
			{
				MJPEGNetData first = Take(frames);
				JpegHeader h = first.JpegHeaderInfo;
				Assert.True(h.IsCurrectHeader);
				// The header's image length must equal the size of the buffer the frame carries.
				Assert.Equal((uint)first.GetNetBuffer().Length, h.ImageLength);
				Assert.Equal(320, h.ImageWidth);
				Assert.Equal(240, h.ImageHeight);
				Assert.InRange(h.ImageDateTime, DateTime.Now.AddSeconds(-10), DateTime.Now.AddSeconds(1));
				// The next frame must carry a larger serial number.
				Assert.True(Take(frames).JpegHeaderInfo.SerialNumber > h.SerialNumber);

				sim.Input("motion");
				JpegHeader alarm = null;
				// The motion mark must appear within the next 20 frames after the input.
				for (int i = 0; i < 20 && alarm == null; i++)
				{
					JpegHeader next = Take(frames).JpegHeaderInfo;
					if (next.IsMotionAlarm)
						alarm = next;
				}
				Assert.NotNull(alarm);
				Assert.True(alarm.ConfirmMotionAlarmDuration);
				Assert.False(alarm.IsSensorAlarm);
			}
			finally
			{
				ls.Disconnect();
			}
		}

		[Fact]
		public void Mpeg4StreamStartsWithVolAndPFramesTakeItsHeader()
		{
			BlockingCollection<MPEG4NetData> frames = new BlockingCollection<MPEG4NetData>();
			LancamStream ls = Open(sim.Url("/melralin-cgi/mpeg4.cgi?audiostream=1"), CameraSimHost.Password, frames);
			ls.Connect();
			try
			{
				MPEG4NetData vol = Take(frames);
				Assert.Equal(MPEG4FrameType.VOL, vol.GetFrameType());
				Assert.Equal(320, vol.GetImageWidth());
				Assert.Equal(240, vol.GetImageHeight());
				Assert.Equal(5, vol.GetFrameRate());
				Assert.InRange(vol.GetImageDateTime(), DateTime.Now.AddSeconds(-10), DateTime.Now.AddSeconds(1));
				MPEG4NetData p = Take(frames);
				Assert.Equal(MPEG4FrameType.PBFrame, p.GetFrameType());
				// The P frame carries the serial number of the VOL it follows, and GopIndex 1 as
				// the first frame after it.
				Assert.Equal(vol.GetSerialNumber(), p.GetSerialNumber());
				Assert.Equal(1, p.GopIndex);
			}
			finally
			{
				ls.Disconnect();
			}
		}

		[Fact]
		public void WrongPasswordIsReportedAsUnauthorized()
		{
			BlockingCollection<LancamStream.ConnectFailureStatus> failures = new BlockingCollection<LancamStream.ConnectFailureStatus>();
			// This frame collection is never read; only the failure event is checked.
			LancamStream ls = Open(sim.Url("/melralin-cgi/mjpeg.cgi"), "wrong", new BlockingCollection<MJPEGNetData>());
			ls.ConnectFailure += delegate(object s, LancamStream.ConnectFailureEventArgs e) { failures.Add(e.FailureStatus); };
			ls.Connect();
			Assert.Equal(LancamStream.ConnectFailureStatus.Unauthorized, Take(failures));
		}

		[Fact]
		public void CommandsGetOneOkLineEachAndSetChangesGet()
		{
			NetRequest nr = new NetRequest("127.0.0.1", sim.Port, null, CameraSimHost.User, CameraSimHost.Password);
			// Each command in the query gets one "OK" line in order; settitle's %20 comes back as
			// a space, and getformat reports 0, the format the fixture was started with.
			Assert.Equal("OK getformat=0\nOK settitle\nOK gettitle=Lobby 2\n",
				nr.WaitRequest("/melralin-cgi/command.cgi", "?getformat&settitle=Lobby%202&gettitle"));
		}
	}
}
