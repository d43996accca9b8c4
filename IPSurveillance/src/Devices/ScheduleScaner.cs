/*
 * Runs a background thread that, once per minute, compares the current weekday-and-time value
 * against each live device's weekly recording schedule and raises onScheduleTriger when a weekly
 * set begins or ends. A begin match reports the schedule's primary mode and alarm flags, and an
 * end match reports its secondary ones. The class is a singleton reached through GetInstance.
 * StartScan and StopScan own the single scan thread, and handlers run on that thread while the
 * LiveDevices lock is held.
 */
using System;
using System.Diagnostics;

using System.Threading;


namespace IPSurveillance.Devices {
	public class ScheduleScaner
    {
        /// <summary>
        /// Immutable payload of one trigger: the channel, the recording action to switch to, and
        /// whether event mode should include motion and sensor recording.
        /// </summary>
        public class ScheduleEventArgs : EventArgs {

            public enum TrigerRecAction {
                Disable=0,
                ContinuousMode,
                EventMode
            }
            private readonly int    channelID;
            private readonly TrigerRecAction   recAction;
            private bool bMotionRecord;
            private bool bSensorRecord;
            
            public ScheduleEventArgs(int channelID,TrigerRecAction recAction,bool motionRecord,bool sensorRecord) {
                this.channelID      = channelID;
                this.recAction      = recAction;
                this.bMotionRecord  = motionRecord;
                this.bSensorRecord  = sensorRecord;
            }

            public int ChannelID {
                get {
                    return channelID;
                }
            }

            public TrigerRecAction ReceiveNewRecActionCommand {
                get {
                    return recAction;
                }
            }

            public bool EventModeIncludeMotionRecord {
                get {
                    return bMotionRecord;
                }
            }

            public bool EventModeIncludeSensorRecord {
                get {
                    return bSensorRecord;
                }
            }
        }
        
        public delegate void ScheduleTrigerCallBack(object sender,ScheduleEventArgs e);

        public event ScheduleTrigerCallBack onScheduleTriger;
       
		/// <summary>
		/// Builds the arguments and invokes subscribers only when at least one is attached; with
		/// none, the call does nothing.
		/// </summary>
		private void OnScheduleTriger(int channelID,ScheduleEventArgs.TrigerRecAction recAction,bool motionRecord,bool sensorRecord)
		{
			if (onScheduleTriger != null)
			{
                ScheduleEventArgs e=new ScheduleEventArgs(channelID,recAction,motionRecord,sensorRecord);
				onScheduleTriger(this, e);
			}
		}
		
		/// <summary>
		/// Adding to a null delegate with += works the same as assignment, so either branch
		/// subscribes handler; adding the same handler twice makes it run twice.
		/// </summary>
		public void AddOnScheduleTriger(ScheduleTrigerCallBack handler)
		{
			if (onScheduleTriger == null)
			{
				onScheduleTriger = handler; 
			}
			else
			{
				onScheduleTriger += handler; 
			}
		}

		
		public void RemoveOnScheduleTriger(ScheduleTrigerCallBack handler)
		{
			onScheduleTriger -= handler;
		}

        #region Emun Scancue related

        private ScheduleScaner(){
        }

        private static ScheduleScaner mInstance;

        /// <summary>
        /// Creates the shared instance on the first call and returns that same instance afterwards.
        /// </summary>
        public static ScheduleScaner GetInstance() {
            if (mInstance == null) {
                mInstance = new ScheduleScaner();
            }
            return mInstance;
        }
        #endregion

        #region Thread related
        private Thread   mtScan;

        /// <summary>
        /// Stops and joins any running scan thread first, so a restart does not leave two scanners
        /// firing.
        /// </summary>
        public void StartScan() {
            StopScan();
            if (this.mtScan == null) {
                this.mtScan = new System.Threading.Thread(new ThreadStart(ScanThread));
                this.mtScan.IsBackground = true;
                this.mtScan.Name = "ScheduleScaner Thread";
                this.mtScan.Priority = System.Threading.ThreadPriority.AboveNormal;
                this.mtScan.Start();
            }
        }

        public void StopScan() {
            if (this.Running) {
                WaitForStop();
            }
        }

        /// <summary>
        /// True while the thread exists and has not reached Stopped; once it has stopped, the
        /// getter clears mtScan as a side effect so StartScan can create a new one.
        /// </summary>
        private bool Running {
            get {
                if (mtScan != null) {
                    if ((this.mtScan.ThreadState & System.Threading.ThreadState.Stopped) == 0) {
                        return true;
                    } else {
                        this.Free();
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Interrupt wakes ScanThread out of Thread.Sleep with a ThreadInterruptedException, which
        /// ends its loop; Join then blocks the caller until the thread has exited.
        /// </summary>
        private void WaitForStop() {
            if (this.mtScan != null) {
                this.mtScan.Interrupt();
                this.mtScan.Join();
                this.Free();
            }
        }

        private void Free() {
            this.mtScan = null;
        }

        /// <summary>
        /// Polls every second until the clock is within seconds 0 to 10, scans once, then sleeps 45
        /// seconds so the same minute is not scanned again. Example: a scan at 12:00:03 sleeps
        /// until 12:00:48, one-second polls then resume, and the next scan falls at about 12:01:00.
        /// </summary>
        private void ScanThread() {
            try {
                int ThreadSleepTime = 1000;
                while (true) {
                    DateTime CurrentDateTime = DateTime.Now;

                    //IF Current second less then or equal 10
                    if ((CurrentDateTime.Second >= 0) && (CurrentDateTime.Second <= 10)) {
                        // Current position in the week, computed the same way as each weekly set's
                        // begin and end so the values can be compared for equality.
                        int i = ZalviTec.WeeklySet.ConvertTimeToValue(CurrentDateTime.DayOfWeek, CurrentDateTime.Hour, CurrentDateTime.Minute);

                        // Holds the live-device list's lock for the whole pass, including the
                        // event handlers raised inside it.
                        lock (DevicesProxy.LiveDevices.SyncRoot) {
                            foreach (DevicesProxy.LocalDevice localDevice in DevicesProxy.LiveDevices) {
                                DeviceInfo deviceInfo = localDevice.GetDeviceInfo();
                                RecScheduler recSchedule = deviceInfo.RecordScheduler;
                                if (recSchedule != null && (!recSchedule.DisableSchedule) && recSchedule.WeeklySets != null && recSchedule.WeeklySets.Length > 0) {
                                    for (int s = 0; s <= recSchedule.WeeklySets.Length - 1; s++) {
                                        ZalviTec.WeeklySet tempWeeklySet = recSchedule.WeeklySets[s];

                                        int iBegin = ZalviTec.WeeklySet.ConvertTimeToValue(tempWeeklySet.BeginDayOfWeek, tempWeeklySet.BeginHour, tempWeeklySet.BeginMinute);
                                        int iEnd = ZalviTec.WeeklySet.ConvertTimeToValue(tempWeeklySet.EndDayOfWeek, tempWeeklySet.EndHour, tempWeeklySet.EndMinute);

                                        // The first weekly set whose begin or end matches decides
                                        // the event; break skips this device's remaining sets, so
                                        // each device gets at most one event per scan.
                                        if (i == iBegin) {
                                            OnScheduleTriger(deviceInfo.ChannelID, RecModeParseToRecAction(recSchedule.PrimaryRecMode), recSchedule.PrimaryMotionAlarm, recSchedule.PrimarySensorAlarm);
                                            break;
                                        } else if (i == iEnd || (tempWeeklySet.EndHour == 24 && tempWeeklySet.EndMinute == 0 && i - 1 == iEnd)) {

                                            // An end matches on equality, or, for a set ending at
                                            // hour 24 minute 0, when the current value is one past
                                            // iEnd.
                                            OnScheduleTriger(deviceInfo.ChannelID, RecModeParseToRecAction(recSchedule.SecondaryRecMode), recSchedule.SecondaryMotionAlarm, recSchedule.SecondarySensorAlarm);
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        ThreadSleepTime = 45000;

                    } else {
                        ThreadSleepTime = 1000;
                    }

                    Thread.Sleep(ThreadSleepTime);

                }
            } catch (ThreadInterruptedException) {
            }
        }

        /// <summary>
        /// Maps a schedule mode to a trigger action: EventMode and Disable map to themselves, and
        /// any other mode falls back to ContinuousMode.
        /// </summary>
        private ScheduleEventArgs.TrigerRecAction RecModeParseToRecAction(RecScheduler.ScheduleRecMode recMode){

            ScheduleEventArgs.TrigerRecAction recAction = ScheduleEventArgs.TrigerRecAction.ContinuousMode;

            if (recMode == RecScheduler.ScheduleRecMode.EventMode)
                recAction=ScheduleEventArgs.TrigerRecAction.EventMode;
            else if(recMode==RecScheduler.ScheduleRecMode.Disable)
                recAction=ScheduleEventArgs.TrigerRecAction.Disable;

            return recAction;
        }


        #endregion

    }
}
