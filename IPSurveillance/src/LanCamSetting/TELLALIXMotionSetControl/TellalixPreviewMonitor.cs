using System;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DorlaVo;
using RenroRen;

namespace TELLALIXMotionSetControl
{
	/// <summary>
	/// Live preview of the camera being added: the frames of one camera stream (RenroRen) drawn into
	/// the control through DorlaVo. A failed or ended stream is reported by ConnectFailure.
	/// </summary>
	public class TellalixPreviewMonitor : Control
	{
		public enum ImageFormat
		{
			Jpeg,
			MPEG4
		}

		public delegate void ConnectFailureCallBack(object sender, ConnectFailureEventArgs e);

		public class ConnectFailureEventArgs : EventArgs
		{
			private string ipAddress;
			private LancamStream.ConnectFailureStatus status;

			public ConnectFailureEventArgs(string ipAddress, LancamStream.ConnectFailureStatus status)
			{
				this.ipAddress = ipAddress;
				this.status = status;
			}

			public string IPAddress
			{
				get { return ipAddress; }
			}

			public LancamStream.ConnectFailureStatus FailureStatus
			{
				get { return status; }
			}
		}

		public event ConnectFailureCallBack ConnectFailure;

		private LancamStream ls;
		private ImageFormat format;
		private JpegDrawer jpeg = new JpegDrawer();
		private XvidDecoder xvid = new XvidDecoder();
		private readonly object syncDecode = new object();
		private volatile int playerSpeed = 9;
		private bool haveHeader;
		private int frameNo;

		public TellalixPreviewMonitor()
		{
			this.BackColor = Color.Black;
		}

		/// <summary>
		/// 1..9: at a lower speed only every (10 - speed)th picture is drawn.
		/// </summary>
		public int PlayerSpeed
		{
			get { return playerSpeed; }
			set { playerSpeed = value; }
		}

		/// <summary>
		/// Opens the stream; Internet mode waits longer for the camera.
		/// </summary>
		public void Connect(Uri uri, string user, string password, WebProxy proxy, ImageFormat format, bool isLan)
		{
			Disconnect();
			this.format = format;
			haveHeader = false;
			ls = new LancamStream(uri, proxy, user, password);
			if (!isLan)
			{
				ls.RequestTimeOut = 30000;
				ls.ReadTimeOut = 30000;
			}
			ls.ReceiveData += new LancamStream.ReceiveDataCallBack(ls_ReceiveData);
			ls.ConnectFailure += new LancamStream.ConnectFailureCallBack(ls_ConnectFailure);
			ls.Connect();
		}

		public bool IsConnect()
		{
			return ls != null && ls.IsConnecting;
		}

		public void Disconnect()
		{
			LancamStream old = ls;
			ls = null;
			if (old != null)
			{
				old.ReceiveData -= new LancamStream.ReceiveDataCallBack(ls_ReceiveData);
				old.ConnectFailure -= new LancamStream.ConnectFailureCallBack(ls_ConnectFailure);
				// Closing waits for the stream's reader, which may be drawing here: not on the UI thread.
				ThreadPool.QueueUserWorkItem(delegate { old.Disconnect(); });
			}
			this.Invalidate();
		}

		private void ls_ReceiveData(object sender, LancamStream.ReceiveEventArgs e)
		{
			if (sender != ls || this.IsDisposed)
				return;
			NetData nd = e.GetNetData();
			try
			{
				lock (syncDecode)
				{
					bool draw = (frameNo++ % Math.Max(1, 10 - playerSpeed)) == 0 && this.Width > 0 && this.Height > 0;
					if (format == ImageFormat.MPEG4 && nd.GetContentType() == StreamContentType.MPEG4)
					{
						// Decoding starts at the header packet; each P frame rests on the one before.
						haveHeader |= ((MPEG4NetData)nd).GetFrameType() == MPEG4FrameType.GOP_Header;
						if (!haveHeader)
							return;
						if (draw)
							xvid.DecodeToControl(nd.GetNetBuffer(), this, SizeMode.Stretch);
						else
							xvid.DecodeOnly(nd.GetNetBuffer());
					}
					else if (format == ImageFormat.Jpeg && nd.GetContentType() == StreamContentType.MJPEG && draw)
					{
						jpeg.DecodeToControl(nd.GetNetBuffer(), this, SizeMode.Stretch);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void ls_ConnectFailure(object sender, LancamStream.ConnectFailureEventArgs e)
		{
			if (sender != ls)
				return;
			ls = null;
			ConnectFailureEventArgs args = new ConnectFailureEventArgs(e.IPAddress, e.FailureStatus);
			if (ConnectFailure != null && this.IsHandleCreated && !this.IsDisposed)
				this.BeginInvoke(new ConnectFailureCallBack(OnConnectFailure), new object[] { this, args });
		}

		private void OnConnectFailure(object sender, ConnectFailureEventArgs e)
		{
			if (ConnectFailure != null)
				ConnectFailure(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Disconnect();
				ThreadPool.QueueUserWorkItem(delegate
				{
					lock (syncDecode)
					{
						jpeg.Dispose();
						xvid.Dispose();
					}
				});
			}
			base.Dispose(disposing);
		}
	}
}
