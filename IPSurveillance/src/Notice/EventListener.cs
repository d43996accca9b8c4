/*
 * Collects local devices into a single shared registry, keyed by channel, and turns their alarm
 * changes into one notification stream. When a device is added, its alarm event is subscribed to.
 * If a recorder writer exists for its channel, that writer's disk-full event is subscribed to as
 * well. Both kinds of event end up in OnEventTrigger, which raises onEventTrigger with the
 * channel, the NoticeEventType and an image time. Remove and Clear take those subscriptions off
 * again, so a device that has left the registry no longer raises events through this listener.
 */
using System;
using System.Collections.Generic;
using static IPSurveillance.Devices.DevicesProxy;
using static IPSurveillance.Disk.DevicesRecorder;
using IPSurveillance.Utils;

namespace IPSurveillance.Notice
{
    /// <summary>
    /// Enumerating the listener yields only the devices, not the writers.
    /// </summary>
    class EventListener : IEnumerable<LocalDevice>
    {
        /// <summary>
        /// Devices keyed by the channelID passed to Add; this map alone decides ContainsKey, Count
        /// and what enumeration yields.
        /// </summary>
        private Dictionary<int, LocalDevice> _dvsItems;

        // For disk full push messages
        private Dictionary<int, NetRecWriter> _recItems;
        /// <summary>
        /// Created on the first GetInstance call; the private constructor leaves GetInstance as the
        /// only way to obtain an instance.
        /// </summary>
        private static EventListener mInstance;

        private EventListener()
        {
            _dvsItems = new Dictionary<int, LocalDevice>();
            _recItems = new Dictionary<int, NetRecWriter>();
        }

        public static EventListener GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new EventListener();
            }

            return mInstance;
        }

        #region EventTrigger
        /// <summary>
        /// Immutable payload: all three values are fixed in the constructor and exposed read-only.
        /// </summary>
        public class TriggerStateEventArgs : EventArgs
        {
            private readonly int channelID;
            private readonly NoticeEventType type;
            private readonly DateTime eventImageTime;

            public TriggerStateEventArgs(int channelID, NoticeEventType type, DateTime eventImageTime)
            {
                this.channelID = channelID;
                this.type = type;
                this.eventImageTime = eventImageTime;
            }

            public int ChannelID
            {
                get { return this.channelID; }
            }

            public NoticeEventType TriggerType
            {
                get { return type; }
            }

            public DateTime EventImageTime
            {
                get { return eventImageTime; }
            }
        }
        public delegate void EventTriggerCallBack(object sender, TriggerStateEventArgs e);
        /// <summary>
        /// Public, so subscribers may also attach with += directly instead of going through
        /// AddOnEventTrigger.
        /// </summary>
        public event EventTriggerCallBack onEventTrigger;


        private void OnEventTrigger(int channelID, NoticeEventType type, DateTime eventImageTime)
        {
            // With no subscribers the event field is null, so the check avoids invoking a null
            // delegate; no args object is built in that case.
            if (onEventTrigger != null)
            {
                TriggerStateEventArgs e = new TriggerStateEventArgs(channelID, type, eventImageTime);
                onEventTrigger(this, e);
            }
        }

        /// <summary>
        /// Both branches give the same result, because combining a null delegate with a handler
        /// yields just that handler.
        /// </summary>
        public void AddOnEventTrigger(EventTriggerCallBack handler)
        {
            if (onEventTrigger == null)
            {
                this.onEventTrigger = handler;
            }
            else
            {
                this.onEventTrigger += handler;
            }
        }

        public void RemoveOnEventTrigger(EventTriggerCallBack handler)
        {
            // Removing a handler that was never added leaves the invocation list unchanged.
            this.onEventTrigger -= handler;
        }

       #endregion

        /// <summary>
        /// Throws on a null device and returns false, without changing anything, when the channel
        /// already has an entry in either map. Otherwise it registers the device and returns true.
        /// A device with no matching writer is still added.
        /// </summary>
        public bool Add(int channelID, LocalDevice newDevice)
        {
            if (newDevice == null)
            {
                throw new ArgumentNullException("newDevice", "Add a Device Failed!");
            }

            if (_dvsItems.ContainsKey(channelID))
            {
                return false;
            }

            if (_recItems.ContainsKey(channelID))
            {
                return false;
            }

            _dvsItems.Add(channelID, newDevice);
            // Remove and Clear detach with a freshly built delegate; this works because delegates
            // for the same method on the same target compare equal.
            newDevice.onAlarmChanged += new LocalDevice.AlarmChangedCallBack(newDevice_onAlarmChanged);

            // For disk full push messages
            NetRecWriter nrw = NetRecWriterCollection[newDevice.GetDeviceInfo().ChannelID];
            // The writer is looked up by the channel in the device's own info, while both maps are
            // keyed by the channelID argument.
            if (nrw != null)
            {
                nrw.onDiskFullAlarm += new NetRecWriter.DiskFullAlarmCallBack(nrw_onDiskFullAlarm);
                _recItems.Add(channelID, nrw);
            }


            return true;
        }

        /// <summary>
        /// Returns false for an unknown channel; otherwise it unsubscribes the device and any
        /// writer found, then returns the result of removing the device.
        /// </summary>
        public bool Remove(int channelID)
        {
            if (!_dvsItems.ContainsKey(channelID))
            {
                return false;
            }

            LocalDevice dev = (LocalDevice)_dvsItems[channelID];
            dev.onAlarmChanged -= new LocalDevice.AlarmChangedCallBack(newDevice_onAlarmChanged);

            // For disk full push messages
            NetRecWriter nrw;
            _recItems.TryGetValue(dev.GetDeviceInfo().ChannelID, out nrw);
            if (nrw != null)
            {
                nrw.onDiskFullAlarm -= new NetRecWriter.DiskFullAlarmCallBack(nrw_onDiskFullAlarm);                
                _recItems.Remove(channelID);
            }

            return _dvsItems.Remove(channelID);
        }

        /// <summary>
        /// Handlers are detached before the maps are emptied, so devices and writers dropped here
        /// cannot call back into this listener.
        /// </summary>
        public void Clear()
        {
            foreach (KeyValuePair<int, NetRecWriter> kvp in _recItems)
            {
                kvp.Value.onDiskFullAlarm -= new NetRecWriter.DiskFullAlarmCallBack(nrw_onDiskFullAlarm);
            }

            foreach (KeyValuePair<int, LocalDevice> kvp in _dvsItems)
            {
                kvp.Value.onAlarmChanged -= new LocalDevice.AlarmChangedCallBack(newDevice_onAlarmChanged);
            }

            _recItems.Clear();
            _dvsItems.Clear();
        }

        public bool ContainsKey(int channelID)
        {
            return _dvsItems.ContainsKey(channelID);
        }

        public bool ContainsDevice(LocalDevice dvs)
        {
            // Linear scan over the values using the device's equality.
            return _dvsItems.ContainsValue(dvs);
        }
        public int Count { get { return _dvsItems.Count; } }

        /// <summary>
        /// Devices come out in dictionary order; changing the map during enumeration makes the
        /// enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerator<LocalDevice> GetEnumerator()
        {
            return (IEnumerator<LocalDevice>)_dvsItems.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)_dvsItems.Values.GetEnumerator();
        }

        #region Event Use

        /// <summary>
        /// Edge-triggered: an event fires only when an alarm goes from off to on. Example: old
        /// motion true, new motion true gives nothing, while old false, new true gives MotionAlarm.
        /// One change can raise both events, sensor first.
        /// </summary>
        private void newDevice_onAlarmChanged(object sender, LocalDevice.AlarmInfoEventArgs e)
        {
            if (e.IsSensorAlarm && !e.OldSensorAlarm)
            {
                OnEventTrigger(e.ChannelID, NoticeEventType.SensorAlarm, e.EventImageTime);
            }

            if (e.IsMotionAlarm && !e.OldMotionAlarm)
            {
                OnEventTrigger(e.ChannelID, NoticeEventType.MotionAlarm, e.EventImageTime);
           }
        }


        #endregion

        #region Private functions

        private void nrw_onDiskFullAlarm(object sender, NetRecWriter.DiskFullEventArgs e)
        {
            // A disk-full alarm has no picture, so DateTime.MinValue stands in for the image time.
            OnEventTrigger(e.ChannelID, NoticeEventType.DiskFull, DateTime.MinValue);
        }

        #endregion
    }
}
