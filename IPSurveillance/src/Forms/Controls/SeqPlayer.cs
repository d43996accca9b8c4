/*
 * Cycles one screen box through a list of items, creating a fresh DevicePlayer for each item and
 * disposing the previous one. A one-shot threading timer drives the cycle: PlayNext runs on a pool
 * thread, starts the item, then re-arms the timer for that item's dwell time. All player, index
 * and timer changes happen under mSync, so Stop and CaptureImage never see a half-switched player.
 * Play does nothing on an empty list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using DorlaVo;
using SolviRex;
using IPSurveillance.DeviceNodeClass;

namespace IPSurveillance.Forms.Controls
{
    /// <summary>
    /// Sequence tour of one pane: plays each item's device for its dwell time (seconds), then the next,
    /// starting again after the last.
    /// </summary>
    public class SeqPlayer
    {
        private ApoScreenBox mScreenBox;
        private SizeMode mSizeMode;
        private ArrayList mItems = new ArrayList();
        /// <summary>
        /// -1 means nothing has played yet, so the first PlayNext lands on item 0.
        /// </summary>
        private int miIndex = -1;
        private DevicePlayer mPlayer;
        private System.Threading.Timer mTimer;
        private readonly object mSync = new object();
        private int miPlayerSpeed = 9;

        public SeqPlayer(ApoScreenBox screenBox, SizeMode sizeMode)
        {
            mScreenBox = screenBox;
            mSizeMode = sizeMode;
        }

        public ArrayList Items
        {
            get { return mItems; }
        }

        public int PlayerSpeed
        {
            get { return miPlayerSpeed; }
            set
            {
                miPlayerSpeed = value;
                lock (mSync)
                {
                    if (mPlayer != null) mPlayer.PlayerSpeed = value;
                }
            }
        }

        public ApoScreenBox GetScreenBox()
        {
            return mScreenBox;
        }

        public void Play()
        {
            Stop();
            if (mItems.Count == 0)
                return;
            lock (mSync)
            {
                // A due time of 0 with an Infinite period starts the first item at once on a pool
                // thread. After that, the timer fires only when PlayNext re-arms it.
                mTimer = new System.Threading.Timer(new TimerCallback(this.PlayNext), null, 0, Timeout.Infinite);
            }
        }

        public void Stop()
        {
            lock (mSync)
            {
                if (mTimer != null)
                {
                    mTimer.Dispose();
                    mTimer = null;
                }
                if (mPlayer != null)
                {
                    mPlayer.Dispose();
                    mPlayer = null;
                }
                miIndex = -1;
            }
        }

        private void PlayNext(object state)
        {
            lock (mSync)
            {
                // A callback already queued when Stop disposed the timer finds it null and exits
                // without starting a player.
                if (mTimer == null)
                    return;
                if (mPlayer != null)
                    mPlayer.Dispose();
                // Wraps to the first item after the last; with 3 items, the order is 0, 1, 2, 0.
                miIndex = (miIndex + 1) % mItems.Count;
                SeqPlayerItem item = (SeqPlayerItem)mItems[miIndex];
                mPlayer = new DevicePlayer(item.Device, mScreenBox, mSizeMode);
                mPlayer.PlayerSpeed = miPlayerSpeed;
                mPlayer.TopInfo = item.DeviceName;
                mPlayer.ShowTopInfo();
                // Dwell times below 1 are raised to 1 second, so 0 becomes 1000 ms.
                mTimer.Change(Math.Max(1, item.DwellTime) * 1000, Timeout.Infinite);
            }
        }

        /// <summary>
        /// The last frame of the device now playing, with its time and name.
        /// </summary>
        public Image CaptureImage(out DateTime dt, out string devName)
        {
            dt = DateTime.MinValue;
            devName = "";
            lock (mSync)
            {
                if (mPlayer == null)
                    return null;
                // The index is valid here, because under this lock a non-null player only exists
                // after PlayNext has set miIndex.
                devName = ((SeqPlayerItem)mItems[miIndex]).DeviceName;
                return mPlayer.CaptureImage(out dt);
            }
        }
    }
}
