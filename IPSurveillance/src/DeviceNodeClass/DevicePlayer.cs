/*
 * Pulls device data on a background thread from a container made for this player. Audio is played
 * only when asked for, and video frames are decoded into the screen box's image control. The
 * decode step and the last-frame fields share mSyncDecode, so CaptureImage on another thread sees
 * a frame, type and time that belong together. Flags set from the UI thread are volatile and read
 * on each pass. Dispose stops the loop, waits briefly for the thread, then releases the container
 * and decoders. The thread starts only in the constructor, so a disposed player cannot be
 * restarted.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ApoWaveLib;
using DorlaVo;
using RenroRen;
using SolviRex;
using IPSurveillance.AudioPlayer;
using IPSurveillance.Devices;

namespace IPSurveillance.DeviceNodeClass
{
    /// <summary>
    /// Takes a device's frames from its own data container on a thread and draws them into a
    /// screen box through DorlaVo, with the record, alarm and audio marks; plays the audio when asked.
    /// </summary>
    internal class DevicePlayer : IDisposable
    {
        private DevicesProxy.LocalDevice mDevice;
        private ApoScreenBox mScreenBox;
        private SizeMode mSizeMode;
        private DeviceDataContainer mDdc;
        private Thread mtPlay;
        /// <summary>
        /// Set by Dispose and checked by the loop after each GetData call.
        /// </summary>
        private volatile bool mStop;
        private JpegDrawer mJpeg = new JpegDrawer();
        private XvidDecoder mXvid = new XvidDecoder();
        private readonly object mSyncDecode = new object();
        private DeviceFigureCounter mCounter = new DeviceFigureCounter();
        private byte[] mLastFrame;
        private StreamContentType mLastType;
        private DateTime mLastTime = DateTime.MinValue;
        /// <summary>
        /// Counts every video frame, drawn or not, for the skip rule.
        /// </summary>
        private int mFrameNo;

        public volatile int PlayerSpeed = 9;
        public volatile bool IsRecording;
        public volatile bool IsPlayWave;
        /// <summary>
        /// This title is used only while Node is null, as it is for the players SeqPlayer creates.
        /// </summary>
        public string TopInfo = "";
        public TreeNode Node;
        public bool Display_bps;

        public DevicePlayer(DevicesProxy.LocalDevice device, ApoScreenBox screenBox, SizeMode sizeMode)
        {
            mDevice = device;
            mScreenBox = screenBox;
            mSizeMode = sizeMode;
            // The container belongs to this player; Dispose hands it back through
            // ReleaseDeviceDataContainer.
            mDdc = mDevice.CreateDeviceDataContainer(DeviceDataContainer.AcceptDataType.All);
            mtPlay = new Thread(new ThreadStart(this.PlayThread));
            // Being a background thread, it does not keep the process alive.
            mtPlay.IsBackground = true;
            mtPlay.Name = "PlayThread";
            mtPlay.Start();
        }

        public ApoScreenBox ScreenBox
        {
            get { return mScreenBox; }
        }

        public int GetFPS() { return mCounter.GetFPS(); }

        public int Get_bps() { return mCounter.Get_bps(); }

        /// <summary>
        /// Decodes the last frame received again into a new image; null before the first frame.
        /// </summary>
        public Image CaptureImage(out DateTime dt)
        {
            dt = DateTime.MinValue;
            lock (mSyncDecode)
            {
                if (mLastFrame == null)
                    return null;
                dt = mLastTime;
                // Only MPEG-4 goes to the Xvid decoder; every other stored type is treated as
                // JPEG. Audio never gets here because the loop skips it before storing.
                if (mLastType == StreamContentType.MPEG4)
                    return mXvid.DecodeToImage(mLastFrame, StateMark.None);
                return mJpeg.DecodeToImage(mLastFrame, StateMark.None);
            }
        }

        private void PlayThread()
        {
            // TickCount differences stay right across its wrap-around because the subtraction is
            // in unchecked int arithmetic.
            int lastTick = Environment.TickCount;
            while (!mStop)
            {
                DeviceData dd = mDdc.GetData(200);
                // The title is refreshed about once a second, even on passes where no data came.
                if (Display_bps && Environment.TickCount - lastTick >= 1000)
                {
                    lastTick = Environment.TickCount;
                    ShowTopInfo();
                }
                // A pass with no data, or a stop request, skips decoding; the loop condition then
                // ends the thread if stopping.
                if (dd == null || mStop)
                    continue;
                // An exception from one packet is caught, and the loop goes on with the next
                // packet.
                try
                {
                    byte[] buffer = dd.GetNetData().GetNetBuffer();
                    StreamContentType type = dd.GetDataType();
                    if (type == StreamContentType.MPEGAudio)
                    {
                        // The JPEG camera's /wav.wav packets carry a RIFF header: the samples follow it.
                        if (IsPlayWave)
                            AudioPlayerProxy.PlayWave(dd.IsHeaderMULaw() ? Disk.DevicesRecorder.NetRecWriter.FilterMULawHeader(buffer) : buffer, ApoWaveFormat.APOWF_8KHz8Bit);
                        continue;
                    }
                    // Only video bytes are counted, since audio has already left the loop above.
                    mCounter.AddFrameBytes(buffer.Length);
                    lock (mSyncDecode)
                    {
                        mLastFrame = buffer;
                        mLastType = type;
                        mLastTime = dd.ImageDateTime;
                        Control ctrl = mScreenBox.GetImageControl();
                        // At a lower player speed only every (10 - speed)th frame is drawn; MPEG-4
                        // frames are all decoded, as each P frame rests on the one before.
                        bool draw = (mFrameNo++ % Math.Max(1, 10 - PlayerSpeed)) == 0 && ctrl.Width > 0 && ctrl.Height > 0;
                        if (type == StreamContentType.MPEG4)
                        {
                            // The marks are set before every MPEG-4 decode, drawn or not, so the
                            // next drawn frame carries the current states.
                            mXvid.SetRecordState(IsRecording);
                            mXvid.SetMotionAlarmState(dd.IsMotionAlarm());
                            mXvid.SetSensorAlarmState(dd.IsSensorAlarm());
                            mXvid.SetAudioState(IsPlayWave);
                            if (draw)
                                mXvid.DecodeToControl(buffer, ctrl, mSizeMode);
                            else
                                mXvid.DecodeOnly(buffer);
                        }
                        else if (draw)
                        {
                            mJpeg.SetRecordState(IsRecording);
                            mJpeg.SetMotionAlarmState(dd.IsMotionAlarm());
                            mJpeg.SetSensorAlarmState(dd.IsSensorAlarm());
                            mJpeg.SetAudioState(IsPlayWave);
                            mJpeg.DecodeToControl(buffer, ctrl, mSizeMode);
                        }
                        // Only frames actually drawn are counted as displayed.
                        if (draw)
                            mCounter.AddDisplayCount();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public void ShowTopInfo()
        {
            // The title is rebuilt on each call, so a renamed node shows at the next refresh.
            string info = Node != null ? Node.Text : TopInfo;
            if (Display_bps)
                info += "  " + GetFPS().ToString() + " fps  " + IPSurveillance.Utils.ConvertFunction.Convert_bps_FormatString(Get_bps());
            try
            {
                // BeginInvoke posts the update to the UI thread; without a handle, the update is
                // skipped.
                if (mScreenBox.IsHandleCreated)
                    mScreenBox.BeginInvoke(new MethodInvoker(delegate { mScreenBox.SetTopInfo(info, Color.White); }));
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            mStop = true;
            // Join is skipped when Dispose runs on the play thread itself, which would otherwise
            // wait for itself. Otherwise it waits at most 2000 ms.
            if (mtPlay != null && Thread.CurrentThread != mtPlay)
                mtPlay.Join(2000);
            mtPlay = null;
            if (mDdc != null)
                mDevice.ReleaseDeviceDataContainer(ref mDdc);
            mCounter.Dispose();
            mJpeg.Dispose();
            mXvid.Dispose();
        }
    }
}
