/*
 * Tests the stream and command client against a CameraSimHost shared by the class through
 * IClassFixture, plus one hand-made server on a loopback TcpListener. Each streaming test
 * subscribes a typed BlockingCollection to LancamStream.ReceiveData before Connect, takes parsed
 * frames from it with a timeout and disconnects in finally.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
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

		/// <summary>
		/// Waits at most 15 seconds, so a silent camera fails the test instead of hanging it.
		/// </summary>
		static T Take<T>(BlockingCollection<T> items)
		{
			T item;
			Assert.True(items.TryTake(out item, 15000), "nothing came from the camera");
			return item;
		}

		/// <summary>
		/// Only data of type T is queued; parts of any other type are dropped, so a collection sees
		/// one kind of frame.
		/// </summary>
		static LancamStream Open<T>(Uri uri, string password, BlockingCollection<T> frames) where T : NetData
		{
			LancamStream ls = new LancamStream(uri, null, CameraSimHost.User, password);
			ls.ReceiveData += delegate(object s, LancamStream.ReceiveEventArgs e)
			{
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
				// The header's image length must equal the whole buffer received for the frame.
				Assert.Equal((uint)first.GetNetBuffer().Length, h.ImageLength);
				Assert.Equal(320, h.ImageWidth);
				Assert.Equal(240, h.ImageHeight);
				Assert.InRange(h.ImageDateTime, DateTime.Now.AddSeconds(-10), DateTime.Now.AddSeconds(1));
				// Each frame takes a new serial, so the second frame's must be larger.
				Assert.True(Take(frames).JpegHeaderInfo.SerialNumber > h.SerialNumber);

				sim.Input("motion");
				JpegHeader alarm = null;
				// Frames already sent before the input may not carry the alarm, so up to 20 are
				// read until one shows motion.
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
				// The stream opens with the header packet, which reports the VOL type and the
				// picture size and rate.
				MPEG4NetData vol = Take(frames);
				Assert.Equal(MPEG4FrameType.VOL, vol.GetFrameType());
				Assert.Equal(320, vol.GetImageWidth());
				Assert.Equal(240, vol.GetImageHeight());
				Assert.Equal(5, vol.GetFrameRate());
				Assert.InRange(vol.GetImageDateTime(), DateTime.Now.AddSeconds(-10), DateTime.Now.AddSeconds(1));
				MPEG4NetData p = Take(frames);
				Assert.Equal(MPEG4FrameType.PBFrame, p.GetFrameType());
				// The first P frame reports the serial of the VOL that opens its group, with its
				// place in the group as GopIndex 1.
				Assert.Equal(vol.GetSerialNumber(), p.GetSerialNumber());
				Assert.Equal(1, p.GopIndex);
			}
			finally
			{
				ls.Disconnect();
			}
		}

		// One multipart part as the camera sends it: Content-Type first, then the MPEG-4 packet
		static byte[] Part(byte[] packet)
		{
			// A fixed X-Tag of 7 becomes the serial checked below; the part ends with CR LF after
			// the packet.
			byte[] head = Encoding.ASCII.GetBytes("--b\r\nContent-Type: image/mpeg4\r\nContent-Length: " + packet.Length + "\r\nX-Tag: 7\r\nX-Framerate: 5\r\n\r\n");
			byte[] part = new byte[head.Length + packet.Length + 2];
			head.CopyTo(part, 0);
			packet.CopyTo(part, head.Length);
			part[part.Length - 2] = 13;
			part[part.Length - 1] = 10;
			return part;
		}

		[Fact]
		public void Mpeg4PFramesBeforeTheFirstKeyFrameAreSkipped()
		{
			// A P frame that arrives in the same read as its header, and one that spans reads
			foreach (int size in new int[] { 16, 1000 })
			{
				// Port 0 lets the system choose a free port, read back from LocalEndpoint for the
				// URL.
				TcpListener server = new TcpListener(IPAddress.Loopback, 0);
				server.Start();
				BlockingCollection<MPEG4NetData> frames = new BlockingCollection<MPEG4NetData>();
				LancamStream ls = Open(new Uri("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/melralin-cgi/mpeg4.cgi"), CameraSimHost.Password, frames);
				ls.Connect();
				try
				{
					using (TcpClient client = server.AcceptTcpClient())
					{
						NetworkStream ns = client.GetStream();
						string request = "";
						// The whole request is read up to its blank line before the reply is
						// written.
						while (!request.EndsWith("\r\n\r\n"))
							request += (char)ns.ReadByte();
						byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: multipart/x-mixed-replace; boundary=--b\r\n\r\n");
						ns.Write(head, 0, head.Length);
						byte[] p = new byte[size], vol = new byte[24];
						// 00 00 01 B6 starts a VOP and 0x40 sets its coding type to P; the VOL
						// packet follows it, so the P frame comes first.
						new byte[] { 0, 0, 1, 0xB6, 0x40 }.CopyTo(p, 0);
						new byte[] { 0, 0, 1, 1 }.CopyTo(vol, 0);
						foreach (byte[] part in new byte[][] { Part(p), Part(vol) })
							ns.Write(part, 0, part.Length);
						MPEG4NetData first = Take(frames);
						Assert.Equal(MPEG4FrameType.VOL, first.GetFrameType());
						// The frame taken first is the VOL, so the P frame before it was skipped.
						Assert.Equal(7u, first.GetSerialNumber());
					}
				}
				finally
				{
					ls.Disconnect();
					server.Stop();
				}
			}
		}

		[Fact]
		public void WrongPasswordIsReportedAsUnauthorized()
		{
			BlockingCollection<LancamStream.ConnectFailureStatus> failures = new BlockingCollection<LancamStream.ConnectFailureStatus>();
			LancamStream ls = Open(sim.Url("/melralin-cgi/mjpeg.cgi"), "wrong", new BlockingCollection<MJPEGNetData>());
			ls.ConnectFailure += delegate(object s, LancamStream.ConnectFailureEventArgs e) { failures.Add(e.FailureStatus); };
			// No Disconnect is needed; the test only waits for the reported failure.
			ls.Connect();
			Assert.Equal(LancamStream.ConnectFailureStatus.Unauthorized, Take(failures));
		}

		[Fact]
		public void CommandsGetOneOkLineEachAndSetChangesGet()
		{
			NetRequest nr = new NetRequest("127.0.0.1", sim.Port, null, CameraSimHost.User, CameraSimHost.Password);
			// Three commands in one query get one OK line each, in order; settitle's value is
			// URL-decoded, and gettitle already returns it.
			Assert.Equal("OK getformat=0\nOK settitle\nOK gettitle=Lobby 2\n",
				nr.WaitRequest("/melralin-cgi/command.cgi", "?getformat&settitle=Lobby%202&gettitle"));
		}
	}
}
