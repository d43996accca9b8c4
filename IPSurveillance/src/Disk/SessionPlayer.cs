using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ApoWaveLib;
using DorlaVo;
using IPSurveillance.AudioPlayer;

namespace IPSurveillance.Disk
{
	public enum PlayRecState
	{
		Stop,
		Play,
		Pause
	}

	/// <summary>
	/// Plays one recording session onto a screen box, GOP by GOP through GOPReader. A GOP holds
	/// the frames of one recorded second, so each frame is shown for 1 / (frames in its GOP)
	/// seconds, divided by PlayRate. State and record changes are raised on the play thread
	/// (or on the caller's thread for Play, Pause, Resume and Stop).
	/// </summary>
	public class SessionPlayer
	{
		public delegate void PlayStateChangedCallBack(object sender, PlayStateEventArgs e);
		public delegate void PlayRecordIDChangedCallBack(object sender, PlayRecordIDChangedEventArgs e);

		public class PlayStateEventArgs : EventArgs
		{
			private PlayRecState m_PlayState;
			public PlayStateEventArgs(PlayRecState playState) { m_PlayState = playState; }
			public PlayRecState PlayState { get { return m_PlayState; } }
		}

		public class PlayRecordIDChangedEventArgs : EventArgs
		{
			private uint m_NowRecordID;
			public PlayRecordIDChangedEventArgs(uint nowRecordID) { m_NowRecordID = nowRecordID; }
			public uint NowRecordID { get { return m_NowRecordID; } }
		}

		private SolviRex.ApoScreenBox m_ScreenBox;
		private string m_ChannelTitle;
		private string m_RecordPath;
		private int m_ChannelID;
		private ushort m_SegmentID;
		private ushort m_SessionID;
		private SessionFormat m_Format;
		private uint m_StartRecordID;
		private int m_ImageWidth;
		private int m_ImageHeight;
		private GOPReader m_Reader;
		private JpegDrawer m_JpegDrawer;
		private XvidDecoder m_XvidDecoder;
		private RecGOP m_GOP;
		private int m_FrameIndex;
		private Bitmap m_CaptureImage;
		private DateTime m_CaptureDateTime = DateTime.MinValue;
		private PlayRecState m_PlayState = PlayRecState.Stop;
		private float m_PlayRate = 1.0f;
		private Thread m_PlayThread;
		private volatile bool m_StopFlag;
		private ManualResetEvent m_ResumeEvent = new ManualResetEvent(true);
		private object m_Sync = new object();
		private PlayStateChangedCallBack m_OnPlayStateChanged;
		private PlayRecordIDChangedCallBack m_OnPlayRecordIDChanged;

		/// <summary>
		/// Throws FileNotFoundException (from GOPReader) when the segment's files are missing.
		/// </summary>
		public SessionPlayer(SolviRex.ApoScreenBox screenBox, string channelTitle, string recordPath, int channelID, ushort segmentID, ushort sessionID,
			SessionFormat imageFormat, uint startRecordID, int imageWidth, int imageHeight)
		{
			m_ScreenBox = screenBox;
			m_ChannelTitle = channelTitle;
			m_RecordPath = recordPath;
			m_ChannelID = channelID;
			m_SegmentID = segmentID;
			m_SessionID = sessionID;
			m_Format = imageFormat;
			m_StartRecordID = startRecordID;
			m_ImageWidth = imageWidth;
			m_ImageHeight = imageHeight;
			m_Reader = NewReader();
			m_ScreenBox.GetImageControl().Paint += new PaintEventHandler(this.ImageControl_Paint);
		}

		private GOPReader NewReader()
		{
			return new GOPReader(m_RecordPath, m_ChannelID, m_SegmentID, m_SessionID, m_Format, m_StartRecordID, m_ImageWidth, m_ImageHeight);
		}

		#region events

		public void AddOnPlayStateChanged(PlayStateChangedCallBack handler)
		{
			m_OnPlayStateChanged = (PlayStateChangedCallBack)Delegate.Combine(m_OnPlayStateChanged, handler);
		}

		public void RemoveOnPlayStateChanged(PlayStateChangedCallBack handler)
		{
			m_OnPlayStateChanged = (PlayStateChangedCallBack)Delegate.Remove(m_OnPlayStateChanged, handler);
		}

		public void AddOnPlayRecordIDChanged(PlayRecordIDChangedCallBack handler)
		{
			m_OnPlayRecordIDChanged = (PlayRecordIDChangedCallBack)Delegate.Combine(m_OnPlayRecordIDChanged, handler);
		}

		public void RemoveOnPlayRecordIDChanged(PlayRecordIDChangedCallBack handler)
		{
			m_OnPlayRecordIDChanged = (PlayRecordIDChangedCallBack)Delegate.Remove(m_OnPlayRecordIDChanged, handler);
		}

		private void SetPlayState(PlayRecState playState)
		{
			m_PlayState = playState;
			PlayStateChangedCallBack handler = m_OnPlayStateChanged;
			if (handler != null)
			{
				handler(this, new PlayStateEventArgs(playState));
			}
		}

		private void OnPlayRecordIDChanged(uint recordID)
		{
			PlayRecordIDChangedCallBack handler = m_OnPlayRecordIDChanged;
			if (handler != null)
			{
				handler(this, new PlayRecordIDChangedEventArgs(recordID));
			}
		}

		#endregion

		#region properties

		public int ChannelID { get { return m_ChannelID; } }
		public ushort SegmentID { get { return m_SegmentID; } }
		public ushort SessionID { get { return m_SessionID; } }
		public PlayRecState PlayState { get { return m_PlayState; } }

		/// <summary>
		/// 1/16 to 16; takes effect from the next frame.
		/// </summary>
		public float PlayRate
		{
			get { return m_PlayRate; }
			set { m_PlayRate = value; }
		}

		#endregion

		#region play control

		public void Play(uint recordID)
		{
			if (m_PlayState != PlayRecState.Stop)
			{
				return;
			}
			lock (m_Sync)
			{
				Seek(recordID);
			}
			m_StopFlag = false;
			m_ResumeEvent.Set();
			SetPlayState(PlayRecState.Play);
			m_PlayThread = new Thread(new ThreadStart(this.PlayThread));
			m_PlayThread.IsBackground = true;
			m_PlayThread.Start();
		}

		public void Pause()
		{
			if (m_PlayState == PlayRecState.Play)
			{
				m_ResumeEvent.Reset();
				SetPlayState(PlayRecState.Pause);
			}
		}

		public void Resume()
		{
			if (m_PlayState == PlayRecState.Pause)
			{
				SetPlayState(PlayRecState.Play);
				m_ResumeEvent.Set();
			}
		}

		/// <summary>
		/// Waits for the play thread to end, then reports Stop on the caller's thread.
		/// </summary>
		public void Stop()
		{
			Thread t = m_PlayThread;
			m_StopFlag = true;
			m_ResumeEvent.Set();
			if (t != null && t != Thread.CurrentThread)
			{
				t.Join();
			}
			m_PlayThread = null;
			SetPlayState(PlayRecState.Stop);
		}

		/// <summary>
		/// Shows the next frame while paused.
		/// </summary>
		public void ForwardStep()
		{
			if (m_PlayState != PlayRecState.Pause)
			{
				return;
			}
			FrameRec frame;
			lock (m_Sync)
			{
				frame = NextFrame();
				if (frame != null)
				{
					ShowFrame(frame, true);
				}
			}
			if (frame != null)
			{
				OnPlayRecordIDChanged(frame.RecordID);
			}
		}

		/// <summary>
		/// Shows the frame of recordID without playing.
		/// </summary>
		public void DisplayImage(uint recordID)
		{
			lock (m_Sync)
			{
				Seek(recordID);
				FrameRec frame = NextFrame();
				if (frame != null)
				{
					ShowFrame(frame, false);
				}
			}
		}

		public void Close()
		{
			if (m_PlayState != PlayRecState.Stop)
			{
				Stop();
			}
			m_ScreenBox.GetImageControl().Paint -= new PaintEventHandler(this.ImageControl_Paint);
			lock (m_Sync)
			{
				if (m_Reader != null)
				{
					m_Reader.Close();
					m_Reader = null;
				}
				if (m_JpegDrawer != null)
				{
					m_JpegDrawer.Dispose();
					m_JpegDrawer = null;
				}
				if (m_XvidDecoder != null)
				{
					m_XvidDecoder.Dispose();
					m_XvidDecoder = null;
				}
			}
		}

		#endregion

		#region capture

		public Image GetCaptureImage()
		{
			DateTime captureTime;
			return GetCaptureImage(out captureTime);
		}

		/// <summary>
		/// A copy of the last shown frame and its recording time; null and DateTime.MinValue before
		/// any frame was shown.
		/// </summary>
		public Image GetCaptureImage(out DateTime captureTime)
		{
			lock (m_Sync)
			{
				captureTime = m_CaptureDateTime;
				return m_CaptureImage == null ? null : new Bitmap(m_CaptureImage);
			}
		}

		public DateTime GetLastCaptureDateTime()
		{
			return m_CaptureDateTime;
		}

		/// <summary>
		/// Frames in the GOP (recorded second) holding recordID, read through a reader of its own so
		/// the play position stays; throws when no GOP holds it.
		/// </summary>
		public int GetGopSizeByRecordID(uint recordID)
		{
			GOPReader reader = NewReader();
			try
			{
				RecGOP gop = reader.GetGOPByRecordID(recordID);
				if (gop == null)
				{
					throw new Exception("No GOP holds record " + recordID.ToString());
				}
				return gop.Count;
			}
			finally
			{
				reader.Close();
			}
		}

		#endregion

		#region private

		/// <summary>
		/// Moves to the GOP holding recordID (the session start when none does) with a fresh
		/// decoder; MPEG-4 frames before recordID are decoded without being shown.
		/// </summary>
		private void Seek(uint recordID)
		{
			m_GOP = m_Reader.GetGOPByRecordID(recordID);
			if (m_GOP == null)
			{
				m_GOP = m_Reader.GetGOPByRecordID(m_StartRecordID);
			}
			m_FrameIndex = 0;
			if (m_XvidDecoder != null)
			{
				m_XvidDecoder.Dispose();
				m_XvidDecoder = null;
			}
			while (m_GOP != null && m_FrameIndex < m_GOP.Count && m_GOP[m_FrameIndex].RecordID < recordID)
			{
				if (m_Format == SessionFormat.Mpeg4)
				{
					Decoder().DecodeOnly(m_GOP[m_FrameIndex].ImageBuffer);
				}
				m_FrameIndex++;
			}
		}

		private XvidDecoder Decoder()
		{
			if (m_XvidDecoder == null)
			{
				m_XvidDecoder = new XvidDecoder();
				if (m_GOP.VOLFrame != null)
				{
					m_XvidDecoder.DecodeOnly(m_GOP.VOLFrame);
				}
			}
			return m_XvidDecoder;
		}

		private FrameRec NextFrame()
		{
			if (m_GOP == null || m_FrameIndex >= m_GOP.Count)
			{
				m_GOP = m_Reader.GetForwardGOP();
				m_FrameIndex = 0;
				if (m_GOP == null)
				{
					return null;
				}
			}
			return m_GOP[m_FrameIndex++];
		}

		private void ShowFrame(FrameRec frame, bool playAudio)
		{
			Bitmap bmp;
			if (m_Format == SessionFormat.Mpeg4)
			{
				bmp = Decoder().DecodeToImage(frame.ImageBuffer, StateMark.None);
			}
			else
			{
				if (m_JpegDrawer == null)
				{
					m_JpegDrawer = new JpegDrawer();
				}
				bmp = m_JpegDrawer.DecodeToImage(frame.ImageBuffer, StateMark.None);
			}
			if (bmp == null)
			{
				return;
			}
			m_CaptureImage = bmp;
			m_CaptureDateTime = m_GOP.GopDateTime;
			PictureBox pb = m_ScreenBox.GetImageControl();
			if (pb.IsHandleCreated)
			{
				using (Graphics g = pb.CreateGraphics())
				{
					g.DrawImage(bmp, new Rectangle(0, 0, pb.Width, pb.Height), 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel);
				}
				string info = m_ChannelTitle + "  " + m_CaptureDateTime.ToString(IPSurveillance.Utils.StaticData.DateFormatString + " HH:mm:ss");
				m_ScreenBox.BeginInvoke(new MethodInvoker(delegate { m_ScreenBox.SetTopInfo(info, Color.White); }));
			}
			if (playAudio && frame.AudioBuffer != null && m_PlayRate == 1.0f)
			{
				try
				{
					AudioPlayerProxy.PlayWave(frame.AudioBuffer, ApoWaveFormat.APOWF_8KHz8Bit);
				}
				catch (Exception)
				{
					// no sound device
				}
			}
		}

		/// <summary>
		/// A repaint of the picture box (uncovered, resized) draws the last shown frame again, so
		/// it stays on screen while stopped or paused.
		/// </summary>
		private void ImageControl_Paint(object sender, PaintEventArgs e)
		{
			PictureBox pb = (PictureBox)sender;
			lock (m_Sync)
			{
				if (m_CaptureImage != null)
				{
					e.Graphics.DrawImage(m_CaptureImage, new Rectangle(0, 0, pb.Width, pb.Height), 0, 0, m_CaptureImage.Width, m_CaptureImage.Height, GraphicsUnit.Pixel);
				}
			}
		}

		private void PlayThread()
		{
			while (true)
			{
				m_ResumeEvent.WaitOne();
				if (m_StopFlag)
				{
					return;
				}
				FrameRec frame;
				int waitMs = 0;
				lock (m_Sync)
				{
					frame = NextFrame();
					if (frame != null)
					{
						ShowFrame(frame, true);
						waitMs = (int)(1000.0f / m_GOP.Count / m_PlayRate);
					}
				}
				if (frame == null)
				{
					break;
				}
				OnPlayRecordIDChanged(frame.RecordID);
				DateTime due = DateTime.Now.AddMilliseconds(waitMs);
				while (!m_StopFlag && DateTime.Now < due)
				{
					Thread.Sleep(Math.Min(10, waitMs));
				}
			}
			// End of the session: reported as a Stop that no Stop call caused.
			m_PlayThread = null;
			if (!m_StopFlag)
			{
				SetPlayState(PlayRecState.Stop);
			}
		}

		#endregion
	}
}
