/*
 * Ties one device to a tree node. The node subscribes to the device's connect-status event and, if
 * the recorder collection holds a writer for the channel, to that writer's record-state event;
 * both handlers repaint the node's icon. Live playback goes through a DevicePlayer that exists
 * only between StartPlayLive and StopPlayLive. While no player exists, every player query returns
 * a neutral value: 0, null or Stop. Speed and bps settings are kept on the node so that each new
 * player picks them up. Dispose must be called to stop playback and unsubscribe, since the device
 * and writer reach this node through the handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorlaVo;
using SolviRex;
using IPSurveillance.Devices;
using IPSurveillance.Disk;

namespace IPSurveillance.DeviceNodeClass
{
    /// <summary>
    /// Tree node of one device: plays its live frames into a screen box, records through the
    /// device's NetRecWriter and shows the connect and record state with its icon.
    /// </summary>
    public class DeviceNode : TreeNode
    {
        public enum DeviceOperation
        {
            Stop,
            Play
        }

        public enum RecordingState
        {
            Stopping,
            Recording
        }

        private DevicesProxy.LocalDevice mDevice;
        private DevicePlayer mPlayer;
        /// <summary>
        /// These are image-list indexes handed in by the creator, and SetIcon only ever picks one
        /// of them.
        /// </summary>
        private int miConnectIcon, miFullTimeRecIcon, miAlarmRecIcon, miDisconnectIcon, miSearchIcon;
        /// <summary>
        /// Kept here so that a player created later starts at the same speed. At 9, DevicePlayer
        /// draws every frame, since 10 - 9 = 1.
        /// </summary>
        private int miPlayerSpeed = 9;
        private bool mbDisplay_bps;
        private bool mbPlayWave;
        /// <summary>
        /// Null when the collection had no writer for this channel at construction. It is looked up
        /// only in the constructor, so this node never sees a writer added later.
        /// </summary>
        private DevicesRecorder.NetRecWriter mWriter;

        public event RecStateChangedCallBack onRecStateChanged;

        public DeviceNode(DevicesProxy.LocalDevice device, int connectIcon, int fullTimeRecIcon, int alarmRecIcon, int disconnectIcon, int searchIcon)
        {
            mDevice = device;
            miConnectIcon = connectIcon;
            miFullTimeRecIcon = fullTimeRecIcon;
            miAlarmRecIcon = alarmRecIcon;
            miDisconnectIcon = disconnectIcon;
            miSearchIcon = searchIcon;
            // Until Dispose removes this handler, the device keeps this node reachable through it.
            mDevice.AddOnConnectStatusChanged(new DevicesProxy.LocalDevice.ConnectStatusChangedCallBack(this.dvs_onConnectStatusChanged));
            // ChannelID reads the device info, so mDevice must be assigned before this lookup.
            if (DevicesRecorder.NetRecWriterCollection.ContainsKey(ChannelID))
            {
                mWriter = DevicesRecorder.NetRecWriterCollection[ChannelID];
                mWriter.AddOnRecStateChanged(new DevicesRecorder.NetRecWriter.RecStateChangedCallBack(this.nrw_onRecStateChanged));
            }
            // Sets the starting icon from the current recorder and connect state, on the
            // constructing thread.
            SetIcon();
        }

        public DevicesProxy.LocalDevice Device
        {
            get { return mDevice; }
        }

        public int ChannelID
        {
            get { return mDevice.GetDeviceInfo().ChannelID; }
        }

        /// <summary>
        /// Number of the screen the device plays on, 0 = none.
        /// </summary>
        public int ScreenID
        {
            get { return mPlayer == null ? 0 : mPlayer.ScreenBox.ScreenID; }
        }

        public bool Display_bps
        {
            get { return mbDisplay_bps; }
            // The value is stored even with no player, so that StartPlayLive can copy it into the
            // next one.
            set { mbDisplay_bps = value; if (mPlayer != null) mPlayer.Display_bps = value; }
        }

        public int PlayerSpeed
        {
            get { return miPlayerSpeed; }
            set { miPlayerSpeed = value; if (mPlayer != null) mPlayer.PlayerSpeed = value; }
        }

        public bool IsPlayWave
        {
            get { return mbPlayWave; }
        }

        public DeviceOperation GetDeviceOperation()
        {
            return mPlayer == null ? DeviceOperation.Stop : DeviceOperation.Play;
        }

        public RecordingState GetRecordingState()
        {
            return (mWriter != null && mWriter.IsRecording) ? RecordingState.Recording : RecordingState.Stopping;
        }

        public void StartPlayLive(ApoScreenBox screenBox, SizeMode sizeMode)
        {
            // Any earlier player is disposed first, so a node never drives two players. Because
            // StopPlayLive also clears the wave flag, starting live play always leaves audio off.
            StopPlayLive();
            mPlayer = new DevicePlayer(mDevice, screenBox, sizeMode);
            mPlayer.PlayerSpeed = miPlayerSpeed;
            mPlayer.Display_bps = mbDisplay_bps;
            // The new player gets the current record state up front; later changes reach it
            // through nrw_onRecStateChanged.
            mPlayer.IsRecording = GetRecordingState() == RecordingState.Recording;
            // With Node set, ShowTopInfo titles the screen with this node's text instead of
            // TopInfo.
            mPlayer.Node = this;
            mPlayer.ShowTopInfo();
        }

        public void StopPlayLive()
        {
            // Audio is turned off before the player goes, so mbPlayWave is never left true without
            // a player.
            StopPlayWave();
            if (mPlayer != null)
            {
                mPlayer.Dispose();
                mPlayer = null;
            }
        }

        /// <summary>
        /// Stops playing and lets go of the device's and the recorder's events.
        /// </summary>
        public void Dispose()
        {
            StopPlayLive();
            // Removal uses a new delegate instance, which matches the subscribed one because
            // delegates with the same target and method compare equal.
            mDevice.RemoveOnConnectStatusChanged(new DevicesProxy.LocalDevice.ConnectStatusChangedCallBack(this.dvs_onConnectStatusChanged));
            if (mWriter != null)
                mWriter.RemoveOnRecStateChanged(new DevicesRecorder.NetRecWriter.RecStateChangedCallBack(this.nrw_onRecStateChanged));
        }

        public void StartPlayWave()
        {
            // The flag becomes true only while a player exists; asking for audio with no player
            // leaves it false.
            mbPlayWave = mPlayer != null;
            if (mPlayer != null)
                mPlayer.IsPlayWave = true;
        }

        public void StopPlayWave()
        {
            mbPlayWave = false;
            if (mPlayer != null)
                mPlayer.IsPlayWave = false;
        }

        public void StartRecord()
        {
            // StopRecord quietly does nothing without a writer, but starting a recording needs one
            // and throws.
            if (mWriter == null)
                throw new Exception("No recorder for channel " + ChannelID.ToString());
            mWriter.StartRecord();
        }

        public void StopRecord()
        {
            if (mWriter != null)
                mWriter.StopRecord();
        }

        public Image CaptureImage(out DateTime dt)
        {
            // dt is assigned before the null test because an out parameter must be set on every
            // path.
            dt = DateTime.MinValue;
            return mPlayer == null ? null : mPlayer.CaptureImage(out dt);
        }

        public int GetFPS()
        {
            return mPlayer == null ? 0 : mPlayer.GetFPS();
        }

        public int Get_bps()
        {
            return mPlayer == null ? 0 : mPlayer.Get_bps();
        }

        public void AddOnRecStateChanged(RecStateChangedCallBack handler)
        {
            onRecStateChanged += handler;
        }

        public void RemoveOnRecStateChanged(RecStateChangedCallBack handler)
        {
            onRecStateChanged -= handler;
        }

        /// <summary>
        /// Runs on whatever thread the writer raises the event from. The icon is therefore
        /// marshalled through InvokeSetIcon, and the channel and state are forwarded unchanged to
        /// the node's own subscribers.
        /// </summary>
        private void nrw_onRecStateChanged(object sender, DevicesRecorder.NetRecWriter.RecStateEventArgs e)
        {
            if (mPlayer != null)
                mPlayer.IsRecording = e.IsRecording;
            InvokeSetIcon();
            if (onRecStateChanged != null)
                onRecStateChanged(this, new RecStateEventArgs(e.ChannelID, e.IsRecording));
        }

        private void dvs_onConnectStatusChanged(object sender, DevicesProxy.LocalDevice.ConnectStatusEventArgs e)
        {
            InvokeSetIcon();
        }

        /// <summary>
        /// Posts SetIcon to the tree's UI thread when called from another thread. With no tree, or
        /// no handle yet, SetIcon runs directly on the caller's thread.
        /// </summary>
        private void InvokeSetIcon()
        {
            TreeView tv = this.TreeView;
            if (tv != null && tv.IsHandleCreated && tv.InvokeRequired)
                tv.BeginInvoke(new MethodInvoker(this.SetIcon));
            else
                SetIcon();
        }

        /// <summary>
        /// Recording shows the full-time or alarm recording icon; otherwise the connect state picks it.
        /// </summary>
        private void SetIcon()
        {
            int index;
            // Recording is tested first, so a channel that is disconnected but still recording
            // keeps a recording icon.
            if (mWriter != null && mWriter.IsRecording)
                index = mWriter.IsEventModeRecording ? miAlarmRecIcon : miFullTimeRecIcon;
            else if (mDevice.GetConnectStatus() == DevicesProxy.ConnectStatus.Connected)
                index = miConnectIcon;
            else if (mDevice.GetConnectStatus() == DevicesProxy.ConnectStatus.Connecting)
                index = miSearchIcon;
            else
                index = miDisconnectIcon;
            // Both indexes are set so that the icon does not change when the node is selected.
            this.ImageIndex = index;
            this.SelectedImageIndex = index;
        }

        /// <summary>
        /// An immutable copy of the writer's channel and state, handed to the subscribers of
        /// onRecStateChanged.
        /// </summary>
        public class RecStateEventArgs : EventArgs
        {
            private readonly int miChannelID;
            private readonly bool mbRecording;

            public RecStateEventArgs(int channelID, bool bRecording)
            {
                miChannelID = channelID;
                mbRecording = bRecording;
            }

            public int ChannelID
            {
                get { return miChannelID; }
            }

            public bool IsRecording
            {
                get { return mbRecording; }
            }
        }

        public delegate void RecStateChangedCallBack(object sender, RecStateEventArgs e);
    }
}
