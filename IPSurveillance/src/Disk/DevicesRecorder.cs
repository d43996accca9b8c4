/*
 * Records each device channel's live video and audio into rotating segment files. A static
 * collection keyed by channel ID holds one NetRecWriter per device, created and started from a
 * settings table. Each writer runs one background thread, continuous or alarm-triggered. The
 * thread batches index, video and audio bytes in a RecBufferWriter, flushes them to .inx, .rec and
 * .awv files, and notes each session start in a .exl list file. At the folder quota or the
 * free-space margin it deletes the oldest segment, or stops and raises a disk-full event when
 * overwriting is off. State changes reach subscribers through one-shot thread-pool waits.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using RenroRen;

using IPSurveillance.Devices;
using IPSurveillance.Utils;


namespace IPSurveillance.Disk
{
    /// <summary>
    /// Static owner of all channel recorders. Every member works on the single shared collection,
    /// so loading, stopping, locking and status updates cover every channel at once, never just one
    /// device.
    /// </summary>
    public class DevicesRecorder
    {
        /// <summary>
        /// The one process-wide collection, keyed by channel ID. It is created with the type and
        /// afterwards only added to, removed from or cleared, never replaced, so a reference
        /// obtained through NetRecWriterCollection stays the live collection.
        /// </summary>
        private static RecorderCollection mNetRecWriterCollection = new RecorderCollection();
        /// <summary>
        /// Lock object used to serialize disk flushes across writers. Each NetRecWriter copies its
        /// value once in its constructor, so a later assignment here would not reach writers
        /// already built. A writer whose copy is null flushes without taking any lock.
        /// </summary>
        private static object SyncWriter = null;

        /// <summary>
        /// 被录制的设备集合
        /// </summary>
        public static RecorderCollection NetRecWriterCollection
        {
            // Returns the same instance on every call; callers enumerate it with foreach over
            // NetRecWriter, because its enumerator yields writers rather than key/value pairs.
            get { return mNetRecWriterCollection; }
        }
        /// <summary>
        /// 传回存储同步用的Object
        /// </summary>
        /// <returns>存储同步Object</returns>
        public static object GetSyncWriterObject()
        {
            // Hands out the same object the writers were given for their flushes. A null result
            // means flushes from different channels are not serialized against each other.
            return SyncWriter;
        }
        /// <summary>
        /// 创建录影设备对象
        /// </summary>
        public static void LoadRecordersFromDb(dsSetting.WORK_DEVICEDataTable wdTable)
        {
            //加载新设备

            for (int i = 0; i <= wdTable.Rows.Count - 1; i++)
            {
                // Both columns are unboxed with direct casts. A DBNull or a value of another type
                // throws InvalidCastException, which leaves the collection partly loaded: writers
                // for earlier rows are already added and none of them has been started yet.
                int iChannelID = (int)wdTable.Rows[i]["CHANNEL_ID"];
                bool bIsRecording = (bool)wdTable.Rows[i]["IS_RECORDING"];
                // A channel that already has a writer keeps it, so calling this again only adds
                // writers for new rows. Writers whose rows have left the table stay in the
                // collection and are still visited by the second loop.
                if (!NetRecWriterCollection.ContainsKey(iChannelID))
                {
                    // The device for this channel must already be present in
                    // DevicesProxy.LiveDevices. If the lookup yields null, the NetRecWriter
                    // constructor throws and the load stops at this row.
                    DevicesRecorder.NetRecWriter newRecWriter = new DevicesRecorder.NetRecWriter(DevicesProxy.LiveDevices[iChannelID], ref SyncWriter);
                    NetRecWriterCollection.Add(iChannelID, newRecWriter);
                }
            }

            //加载并开始设备录影
            foreach (NetRecWriter recWriter in NetRecWriterCollection)
            {
                // Every writer in the collection is checked, including ones created by earlier
                // calls, and the flag is read again from the typed row. A writer whose channel has
                // no row makes FindByCHANNEL_ID return null, and reading IS_RECORDING from it
                // throws NullReferenceException, ending the loop.
                if (wdTable.FindByCHANNEL_ID(recWriter.ChannelID).IS_RECORDING)
                {
                    // StartRecord first stops any thread this writer already runs and then rereads
                    // its settings, so a writer that was recording is restarted with fresh
                    // settings instead of getting a second thread.
                    recWriter.StartRecord();
                }
            }
        }

        /// <summary>
        /// 释放被录制设备列表
        /// </summary>
        public static void ReleaseRecordersFromCollection()
        {
            // Threads are stopped before the entries are dropped. Clear then calls StopRecord
            // again on each writer, which returns at once because no thread is running any more.
            DevicesRecorder.StopAll();
            
            NetRecWriterCollection.Clear();
        }

        /// <summary>
        /// 更新被录制设备状态
        /// </summary>
        public static void UpdRecordersStatusToDataSet(dsSetting.WORK_DEVICEDataTable wdTable)
        {
            // Copies each writer's live recording state into its channel's row. Rows for channels
            // without a writer keep whatever value they already held.
            for (int i = 0; i <= wdTable.Rows.Count - 1; i++)
            {
                int iChannelID = (int)wdTable.Rows[i]["CHANNEL_ID"];
                if (NetRecWriterCollection.ContainsKey(iChannelID))
                {
                    NetRecWriter nwr = NetRecWriterCollection[iChannelID];
                    // IsRecording inspects the thread state and, when the thread has ended, also
                    // clears the writer's thread references and closes its stop event, so this
                    // read has a side effect on the writer.
                    wdTable.Rows[i]["IS_RECORDING"] = nwr.IsRecording;
                }
            }
        }

        /// <summary>
        /// 停止被录制设备
        /// </summary>
        public static void StopAll()
        {
            //停止录影
            foreach (NetRecWriter recWriter in NetRecWriterCollection)
            {
                // StopRecord blocks until that writer's thread has flushed and closed its files,
                // so channels are stopped one after another. With many channels the waits add up,
                // each lasting up to about a second of GetData timeout plus a final flush.
                if (recWriter.IsRecording)
                    recWriter.StopRecord();
            }
        }
        /// <summary>
        /// Enters every writer's start lock on the calling thread, so StartRecord on any channel
        /// blocks until Unlock. Monitor ownership belongs to a thread, so the matching Unlock must
        /// run on this same thread.
        /// </summary>
        public static void Lock()
        {
            foreach (NetRecWriter recWriter in NetRecWriterCollection)
            {
                recWriter.LockStart();
            }
        }
        /// <summary>
        /// Exits the locks taken by Lock, walking the collection again. A writer added between Lock
        /// and Unlock was never entered, and Monitor.Exit on it throws
        /// SynchronizationLockException, so the set of writers must not change in between.
        /// </summary>
        public static void Unlock()
        {
            foreach (NetRecWriter recWriter in NetRecWriterCollection)
            {
                recWriter.UnlockStart();
            }
        }
        #region class RecorderCollection : IEnumerable
        /// <summary>
        /// Recorder Set
        /// </summary>
        public class RecorderCollection : IEnumerable
        {
            /// <summary>
            /// Guards the check-then-act sequences in Add, Remove and Clear. The plain lookups
            /// further down go only through the Hashtable wrapper and do not take this lock.
            /// </summary>
            public readonly object SyncRoot;
            /// <summary>
            /// The synchronized wrapper locks each individual write, but enumeration is not
            /// covered. If an entry is added or removed while another thread runs a foreach over
            /// this collection, the enumerator throws InvalidOperationException.
            /// </summary>
            private Hashtable htRecorders = Hashtable.Synchronized(new Hashtable());

            public RecorderCollection()
            {
                this.SyncRoot = new object();
            }

            /// <summary>
            /// Returns null for an unknown channel instead of throwing, because a Hashtable lookup
            /// of a missing key yields null and the as-cast keeps it null.
            /// </summary>
            public NetRecWriter this[int channelID]
            {
                get { return htRecorders[channelID] as NetRecWriter; }
            }

            /// <summary>
            /// 加入NetWriter至 SET
            /// </summary>
            /// <param name="newWriter">待加入之物件</param>
            /// <returns>传回值 :Bool  加入是否成功</returns>
            public bool Add(int channelID, NetRecWriter newWriter)
            {
                lock (SyncRoot)
                {
                    // A null writer throws, while a duplicate channel is reported through the
                    // false return. Both checks run under SyncRoot, so two threads adding the same
                    // channel cannot both succeed.
                    if (newWriter == null)
                        throw new System.ArgumentNullException("newWriter", "Add a Recorder Failed!");

                    // The first writer for a channel wins. Adding channel 3 twice returns true and
                    // then false, and the second writer is neither stored nor started.
                    if (htRecorders.ContainsKey(channelID))
                        return false;

                    htRecorders.Add(channelID, newWriter);

                    // True only when the writer was actually stored. LoadRecordersFromDb ignores
                    // this value because it checks ContainsKey first.
                    return true;
                }
            }

            /// <summary>
            /// Stops the channel's thread, waiting for it to finish, then drops the entry. An
            /// unknown channel ID does nothing: the lookup yields null and Hashtable ignores the
            /// removal of a missing key.
            /// </summary>
            public void Remove(int channelID)
            {
                lock (SyncRoot)
                {
                   
                    NetRecWriter recWriter = htRecorders[channelID] as NetRecWriter;
                    if (recWriter != null && recWriter.IsRecording)
                        recWriter.StopRecord();
                    recWriter = null;
                    htRecorders.Remove(channelID);
                }
            }

            /// <summary>
            /// Stops each writer while SyncRoot is held. Add and Remove from other threads
            /// therefore wait until every recording thread has ended and the table is empty.
            /// </summary>
            public void Clear()
            {
                lock (SyncRoot)
                {
                    System.Collections.IDictionaryEnumerator myEnumerator = htRecorders.GetEnumerator();
                    while (myEnumerator.MoveNext())
                    {
                        NetRecWriter recWriter = (NetRecWriter)myEnumerator.Value;
                        // No IsRecording check is needed here, because StopRecord returns at once
                        // for a writer with no running thread.
                        recWriter.StopRecord();
                    }
                    htRecorders.Clear();
                }
            }

            /// <summary>
            /// A lookup through the synchronized wrapper without SyncRoot. The answer can change
            /// before the caller acts on it, but Add still refuses a duplicate in that case.
            /// </summary>
            public bool ContainsKey(int channelID)
            {
                return htRecorders.ContainsKey(channelID);
            }

            /// <summary>
            /// Hashtable.ContainsValue scans every entry and compares with Equals, which
            /// NetRecWriter does not override. The match is therefore by reference, and its cost
            /// grows with the number of channels.
            /// </summary>
            public bool ContainsDevice(NetRecWriter nwr)
            {
                return htRecorders.ContainsValue(nwr);
            }

            /// <summary>
            /// Returns the Hashtable's own values collection, which reflects later additions and
            /// removals instead of being a snapshot.
            /// </summary>
            public ICollection Values
            {
                get { return htRecorders.Values; }
            }

            public int Count
            {
                // Read without SyncRoot, so the count can change as soon as it has been returned.
                get { return htRecorders.Count; }
            }

            /// <summary>
            /// Enumerates the writers themselves rather than key/value pairs, which is what lets
            /// callers write foreach over NetRecWriter. The order follows hash buckets, not
            /// ascending channel IDs.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return htRecorders.Values.GetEnumerator();
            }
        }
        #endregion

        #region ClassNetRecWriter; IDisposable
        /// <summary>
        /// Records one channel. StartRecord sets up events and one worker thread. That thread owns
        /// the open files from when it opens them until it sets endThreadEvent, and StopRecord sets
        /// stopEvent and waits for that signal. The public events let other components follow state
        /// changes and hold back the deletion of old segments.
        /// </summary>
        public class NetRecWriter : IDisposable
        {
            /// <summary>
            /// Length of the MPEG-4 VOL header: the first 20 bytes of each full I-frame are kept
            /// and put in front of header-less I-frames.
            /// </summary>
            private const int VOL_LENGTH = 20;
            /// <summary>
            /// The .exl list file is this 60-byte header followed by 20-byte session records. A
            /// file of at least 80 bytes therefore holds at least one record, which is the test
            /// used when resuming and in GetFirstSegment.
            /// </summary>
            private const int LIST_FILE_HEADER_LENGTH = 60;//list file header
            /// <summary>
            /// Little-endian record layout: segment (2 bytes), session (2), format (1), first
            /// record ID (4), year (2), then month, day, hour, minute and second (1 each), width
            /// (2) and height (2).
            /// </summary>
            private const int LIST_FILE_RECORD_LENGTH = 20;//list file record
            /// <summary>
            /// Each .inx entry is 33 bytes. The first 24 bytes describe one frame, and the last 9
            /// are an audio slot (format, position, length) that AddIndexAudioBuffer fills in as
            /// audio arrives.
            /// </summary>
            private const int IDX_FILE_RECORD_LENGTH = 33;//special for recording
            /// <summary>
            /// GetMaxRecSize recomputes the quota only when at least this many seconds have passed
            /// since the last computation; otherwise it returns the cached value.
            /// </summary>
            private const double CAL_SIZE_SEC = 60;//計算最大可存容量前所需要的間隔時間
            #region private members
            private int mChannelID;
            private string mRecordRootPath;
            /// <summary>
            /// Per-channel folder: the record root plus "Rec" and the channel number. Channel 5,
            /// for example, gets a folder named Rec5 under the root, and that channel's list,
            /// index, video and audio files all live there.
            /// </summary>
            private string mRecordSubPath;
            /// <summary>
            /// Largest total size in bytes of one segment's three files. Reaching it closes the
            /// segment and opens the next number.
            /// </summary>
            private long mMaxSegmentSize;
            /// <summary>
            /// Free-space margin in bytes. When the drive's free space is at or below it, recording
            /// treats the disk as full, whatever the quota says.
            /// </summary>
            private long mSafeDiskSize;
            /// <summary>
            /// Percentage applied in GetMaxRecSize to the space available for recordings.
            /// </summary>
            private short mUseQuota;
            private bool mbOverWrite;
            /// <summary>
            /// Seconds of footage kept before an alarm in alarm mode. InitRecParams rejects values
            /// below 3.
            /// </summary>
            private int miBeferRecSeconds;
            /// <summary>
            /// How long each GetData call waits for device data. It also bounds how long an idle
            /// worker takes to notice stopEvent.
            /// </summary>
            private int miTimedOutSeconds;
            /// <summary>
            /// Which alarm kinds trigger recording in alarm mode. With both false no frame counts
            /// as an alarm, so only the pre-alarm queue is kept and nothing reaches disk.
            /// </summary>
            private bool IncludeMotionAlarmRec;
            private bool IncludeSensorAlarmRec;

            /// <summary>
            /// After StartRecord at most one of these two is set, since it stops the running thread
            /// and clears both references before starting the thread for the current record mode.
            /// </summary>
            private System.Threading.Thread tFullTimeRec;
            private System.Threading.Thread tAlarmTriggerRec;

            private DevicesProxy.LocalDevice dvs;
            /// <summary>
            /// Stop request for the worker, polled without blocking at the top of each loop pass.
            /// The worker also sets it itself when the disk is full and overwriting is off.
            /// </summary>
            private ManualResetEvent stopEvent;
            /// <summary>
            /// Created signaled. OnRecFileDeleting resets it when a handler reports unfinished work
            /// on the segment about to be deleted; the worker then blocks before deleting until
            /// ReleaseAllFileOK sets it again.
            /// </summary>
            private ManualResetEvent pauseOverwriteFileEvent;
            /// <summary>
            /// The worker sets each of these once. A one-shot thread-pool wait registered in
            /// StartRecord then raises the matching event on a pool thread, away from the recording
            /// loop.
            /// </summary>
            private ManualResetEvent startStateEventHandle;
            private ManualResetEvent stopStateEventHandle;
            private ManualResetEvent fullDiskEventHandle;
            /// <summary>
            /// Set by the worker as its last step on every way out: the normal end, the early stop
            /// while waiting for an image format, and the error path. WaitForStop depends on this
            /// to return.
            /// </summary>
            private ManualResetEvent endThreadEvent;
            /// <summary>
            /// Registrations for the three one-shot waits. Each callback unregisters its own
            /// handle, and Dispose unregisters whatever is left.
            /// </summary>
            public RegisteredWaitHandle RegStartStateHandle;
            public RegisteredWaitHandle RegStopStateHandle;
            public RegisteredWaitHandle RegFullDiskHandle;

            /// <summary>
            /// Free-space helper for the drive of the channel folder. It is created in
            /// InitRecParams on every start and disposed by the worker when it ends.
            /// </summary>
            private DiskSpace m_dSpace;
            /// <summary>
            /// Streams owned by the worker. They are opened when it starts, replaced on segment
            /// changes and in RemoveListFileRecord, and closed and nulled when it ends, so they are
            /// null between runs.
            /// </summary>
            private FileStream fList;
            private FileStream fIndex;		// Index File Handle
            private FileStream fRec;			// Record File Handle
            private FileStream fAudio;		// Audio File Handle

            /// <summary>
            /// Cached quota from GetMaxRecSize and the time it was computed. Together they limit
            /// recomputation to once per CAL_SIZE_SEC.
            /// </summary>
            private long lastMaxFileSize;
            private DateTime preCalDateTime;

            /// <summary>
            /// Held by StartRecord for its whole restart and by LockStart, so an outside holder can
            /// keep this writer from starting or restarting.
            /// </summary>
            private readonly object syncStart;
            /// <summary>
            /// Held by the worker while it removes a segment's list records and files.
            /// LockOverWrite lets another component hold it; the worker then waits up to a second
            /// and skips deleting that round.
            /// </summary>
            private readonly object syncOverWrite;
            /// <summary>
            /// Copy of the shared flush lock given to the constructor. When it is null, every flush
            /// in both workers runs without locking.
            /// </summary>
            private object syncWriter;

            private EventLog eventLog1;


            #endregion
            #region events
            /// <summary>
            /// Delegate list behind onRecStateChanged. The Add and Remove methods below change it
            /// directly, while the event accessors do so under the instance lock.
            /// </summary>
            private RecStateChangedCallBack recStateChangedHandlers;
            /// <summary>
            /// onRecStateChanged - 提供外界于录影状态改变时需要特别处理的内部事件
            /// EventHandler聲明式 - 採用了增加/減少事件的處理方式，讓想作事件的處理的應用程式可以"隨時"增加或減少事件處理者
            ///     可以在此事件啟動相對於此事件的方法，與使用者自訂的方法進行連結。
            ///          publish ---onRecStateChanged +=  + 使用者的此方法(參數：object sender, RecStateEventArgs e)
            ///     也可以在事件激發後透過呼叫OnRecStateChanged事件啟動前述連結的方法
            ///          subscribe --OnRecStateChanged(new(a))）
            /// </summary>
            public event RecStateChangedCallBack onRecStateChanged
            {
                // Synchronized on an instance accessor locks this object for the call, so two
                // threads subscribing at once cannot lose each other's handler.
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    this.recStateChangedHandlers += value;
                }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    this.recStateChangedHandlers -= value;
                }
            }
            /// <summary>
            /// Called from the pool thread that observed the start or stop event, not from the
            /// recording thread. Handlers run one after another on that pool thread, and an
            /// exception from one is not caught here.
            /// </summary>
            private void OnRecStateChanged(bool bRecording)
            {
                if (recStateChangedHandlers != null)
                {
                    // A new args object per notification, carrying the channel and whether
                    // recording has just started (true) or ended (false).
                    RecStateEventArgs e = new RecStateEventArgs(mChannelID, bRecording);
                    recStateChangedHandlers(this, e);//執行使用此進行事件處理的方法
                }
            }
            //增加事件的處理者
            public void AddOnRecStateChanged(RecStateChangedCallBack handler)
            {
                // Gives the same result as the += branch alone, since combining with null yields
                // the handler itself. Unlike the event accessor, it does not take the instance
                // lock.
                if (this.recStateChangedHandlers == null)
                    this.recStateChangedHandlers = handler;
                else
                    this.recStateChangedHandlers += handler;
            }
            //減少事件的處理者
            public void RemoveOnRecStateChanged(RecStateChangedCallBack handler)
            {
                // Removing a handler that was never added leaves the list unchanged, and removing
                // the last one sets the field back to null, which silences the notification.
                this.recStateChangedHandlers -= handler;
            }

            private DiskFullAlarmCallBack diskFullAlarmHandlers;
            /// <summary>
            /// onDiskFullAlarm - 当磁碟容量将满时提供外界需要特别处理的内部事件
            /// EventHandler聲明式 - 採用了增加/減少事件的處理方式，讓想作事件的處理的應用程式可以"隨時"增加或減少事件處理者
            ///     可以在此事件啟動相對於此事件的方法，與使用者自訂的方法進行連結。
            ///          publish ---onDiskFullAlarm +=  + 使用者的此方法(參數：object sender, DiskFullEventArgs e)
            ///     也可以在事件激發後透過呼叫OnDiskFullAlarm事件啟動前述連結的方法
            ///          subscribe --OnDiskFullAlarm(new(a))）
            /// </summary>
            public event DiskFullAlarmCallBack onDiskFullAlarm
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    this.diskFullAlarmHandlers += value;
                }

                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    this.diskFullAlarmHandlers -= value;
                }
            }
            /// <summary>
            /// Raised on a pool thread after the worker set fullDiskEventHandle. That only happens
            /// once the worker has stopped itself because the disk was full and overwriting is off.
            /// </summary>
            private void OnDiskFullAlarm()
            {
                if (diskFullAlarmHandlers != null)
                {
                    DiskFullEventArgs e = new DiskFullEventArgs(mChannelID);
                    diskFullAlarmHandlers(this, e);//執行使用此進行事件處理的方法
                }
            }
            //增加事件的處理者
            public void AddOnDiskFullAlarm(DiskFullAlarmCallBack handler)
            {
                // Same combining rule as AddOnRecStateChanged; a handler added twice is called
                // twice per alarm.
                if (this.diskFullAlarmHandlers == null)
                    this.diskFullAlarmHandlers = handler;
                else
                    this.diskFullAlarmHandlers += handler;
            }
            //減少事件的處理者
            public void RemoveOnDiskFullAlarm(DiskFullAlarmCallBack handler)
            {
                this.diskFullAlarmHandlers -= handler;
            }
            private RecFileDeletingCallBack recFileDeletingHandlers;

            /// <summary>
            /// onRecFileDeleting - 录影文件删除的事前通知，以利后续处理例如RTSP串流通知用户端重新开始播放
            /// EventHandler聲明式 - 採用了增加/減少事件的處理方式，讓想作事件的處理的應用程式可以"隨時"增加或減少事件處理者
            ///     可以在此事件啟動相對於此事件的方法，與使用者自訂的方法進行連結。
            ///          publish ---onRecFileDeleting +=  + 使用者的此方法(參數：object sender, RecFileDeletingEventArgs e)
            ///     也可以在事件激發後透過呼叫OnRecFileDeleting事件啟動前述連結的方法
            ///          subscribe --OnRecFileDeleting(new(a))）
            /// </summary>
            public event RecFileDeletingCallBack onRecFileDeleting
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    this.recFileDeletingHandlers += value;
                }

                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    this.recFileDeletingHandlers -= value;
                }
            }
            /// <summary>
            /// Called on the worker thread just before the oldest segment is removed. All handlers
            /// share one args object. If any of them sets HaveAnyProcessUncompleted, the worker
            /// blocks before deleting until ReleaseAllFileOK is called, for example while a reader
            /// still has that segment open.
            /// </summary>
            private void OnRecFileDeleting(ushort delSegmentID)
            {
                if (recFileDeletingHandlers != null)
                {
                    RecFileDeletingEventArgs e = new RecFileDeletingEventArgs(mChannelID, delSegmentID);
                    recFileDeletingHandlers(this, e);//執行使用此進行事件處理的方法

                    if (e.HaveAnyProcessUncompleted)
                    {
                        // The reset happens after all handlers have returned. A ReleaseAllFileOK
                        // called from inside a handler is therefore undone by it; only a release
                        // after this point lets the worker's wait pass.
                        pauseOverwriteFileEvent.Reset();
                    }
                }
            }
            //增加事件的處理者
            public void AddOnRecFileDeleting(RecFileDeletingCallBack handler)
            {
                if (this.recFileDeletingHandlers == null)
                    this.recFileDeletingHandlers = handler;
                else
                    this.recFileDeletingHandlers += handler;
            }
            //減少事件的處理者
            public void RemoveOnRecFileDeleting(RecFileDeletingCallBack handler)
            {
                this.recFileDeletingHandlers -= handler;
            }
            private RecFileDeletedCallBack recFileDeletedHandlers;
            /// <summary>
            /// onRecFileDeleted - 录影文件删除的结束通知，以利后续处理例如RTSP串流通知用户端重新开始播放
            /// EventHandler聲明式 - 採用了增加/減少事件的處理方式，讓想作事件的處理的應用程式可以"隨時"增加或減少事件處理者
            ///     可以在此事件啟動相對於此事件的方法，與使用者自訂的方法進行連結。
            ///          publish ---onRecFileDeleted +=  + 使用者的此方法(參數：object sender, RecFileDeletedEventArgs e)
            ///     也可以在事件激發後透過呼叫OnRecFileDeleted事件啟動前述連結的方法
            ///          subscribe --OnRecFileDeleted(new(a))）
            /// </summary>
            public event RecFileDeletedCallBack onRecFileDeleted
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    this.recFileDeletedHandlers += value;
                }

                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    this.recFileDeletedHandlers -= value;
                }
            }
            /// <summary>
            /// Raised on the worker thread after the deletion step for the segment. At startup it
            /// is raised even when the overwrite lock was not obtained and nothing was deleted.
            /// </summary>
            private void OnRecFileDeleted(ushort delSegmentID)
            {
                if (recFileDeletedHandlers != null)
                {
                   RecFileDeletedEventArgs e = new RecFileDeletedEventArgs(mChannelID, delSegmentID);
                    recFileDeletedHandlers(this, e);//執行使用此進行事件處理的方法
                }
            }
            //增加事件的處理者
            public void AddOnRecFileDeleted(RecFileDeletedCallBack handler)
            {
                if (this.recFileDeletedHandlers == null)
                    this.recFileDeletedHandlers = handler;
                else
                    this.recFileDeletedHandlers += handler;
            }
            //減少事件的處理者
            public void RemoveOnRecFileDeleted(RecFileDeletedCallBack handler)
            {
                this.recFileDeletedHandlers -= handler;
            }
            #endregion

            #region EventHandler Callback
            /// <summary>
            /// Completion signals for this writer's own list-file reads and writes. Each BeginRead
            /// or BeginWrite is followed by WaitOne, so at most one operation per event is
            /// outstanding and each call acts synchronously.
            /// </summary>
            private AutoResetEvent autoWEvent;
            private AutoResetEvent autoREvent; 
            /// <summary>
            /// Byte count returned by the last completed list-file read. It is static, so every
            /// writer shares the one value.
            /// </summary>
            private static int readLength = 0;
           
            /// <summary>
            /// Runs on an I/O thread when a BeginRead finishes. EndRead completes the read, and the
            /// event then releases the worker waiting in RemoveListFileRecord.
            /// </summary>
            private static void ReadFileCallback(IAsyncResult asyncResult)
            {
                FsStateObject fsso = (FsStateObject)asyncResult.AsyncState;
                readLength = fsso.fs.EndRead(asyncResult);
                fsso.ev.Set();
            }
            /// <summary>
            /// Completes a BeginWrite on the list file and releases the worker waiting on
            /// autoWEvent, which makes each list write synchronous from the worker's point of view.
            /// </summary>
            private static void WriteToFileCallback(IAsyncResult asyncResult)
            {
                FsStateObject fsso = (FsStateObject)asyncResult.AsyncState;
                fsso.fs.EndWrite(asyncResult);
                fsso.ev.Set();
            }
            #endregion

            /// <summary>
            /// Checks the global record path and the device, then creates the locks and completion
            /// events. No file, folder or thread exists until StartRecord. The ref parameter is
            /// only read: its current value is copied into syncWriter.
            /// </summary>
            public NetRecWriter(DevicesProxy.LocalDevice usedDvs, ref object syncObject)
            //保存目录名+文件名的最大长度必须介于1~255之间，否则会出现IOException,FileName如c:\tmp\12.111
            {
                // A relative record path fails here, before any member is set, because the channel
                // folder and the drive passed to DiskSpace are later built from it.
                if (!System.IO.Path.IsPathRooted(StaticData.RecordPath))
                    throw new System.ArgumentException("The path string " + StaticData.RecordPath
                        + " contains no root information.");

                dvs = usedDvs;
                if (dvs == null)
                {
                    throw new Exception("The LocalDevice is not exist!");
                }
                // Taken from the device now so ChannelID is usable before the first start.
                // InitRecParams reads it again on each start.
                mChannelID = dvs.GetDeviceInfo().ChannelID;

                // GetData waits at most this long, so a worker with no incoming data notices a
                // stop request within about one second.
                miTimedOutSeconds = 1; //the time seconds for recorder thread to wait the net data
               
                fList = null;
                fIndex = null;
                fRec = null;
                fAudio = null;

                lastMaxFileSize = 0;
                // MinValue makes the first GetMaxRecSize call compute the quota at once, because
                // the time elapsed since then is far above CAL_SIZE_SEC.
                preCalDateTime = DateTime.MinValue;

                syncStart = new object();
                syncOverWrite = new object();
                // Both completion events start unsignaled and reset themselves after releasing one
                // waiter, so each list-file read or write consumes exactly the signal its own
                // callback produced.
                autoWEvent = new AutoResetEvent(false);
                autoREvent = new AutoResetEvent(false);
                syncWriter = syncObject;

                // EventLog.SourceExists and CreateEventSource can need administrative rights. When
                // they throw, the constructor fails and no writer is created for this device.
                eventLog1 = new EventLog();
                if (!EventLog.SourceExists("Application"))
                    EventLog.CreateEventSource("Application", "Application Debug Log");
                eventLog1.Source = "Application";
            }

            #region Public Method
            public int ChannelID
            {
                get { return mChannelID; }
            }
            /// <summary>
            /// LockStart and UnlockStart must be paired on the same thread. While the lock is held,
            /// StartRecord for this writer blocks.
            /// </summary>
            public void LockStart()
            {
                Monitor.Enter(syncStart);
            }
            public void UnlockStart()
            {
                Monitor.Exit(syncStart);
            }
            /// <summary>
            /// While another thread holds this, the worker's TryEnter times out after one second
            /// and no segment is deleted that round. The folder can then grow past its quota until
            /// a later check succeeds.
            /// </summary>
            public void LockOverWrite()
            {
                Monitor.Enter(syncOverWrite);
            }
            public void UnlockOverWrite()
            {
                Monitor.Exit(syncOverWrite);
            }
            /// <summary>
            /// Restarts recording under syncStart: stop any current thread, build fresh events and
            /// one-shot thread-pool waits, then start the thread for the device's current record
            /// mode. New events are needed each time because every registered wait fires once and
            /// then unregisters.
            /// </summary>
            public void StartRecord()
            {
                lock (syncStart)
                {
                    // Called while holding syncStart, and it waits for the old thread to end. A
                    // concurrent StartRecord or Lock therefore blocks here until the previous run
                    // has closed its files.
                    StopRecord();
                    // Set the event to nonsignaled state.
                    this.stopEvent = new ManualResetEvent(false);
                    // Created signaled, so a deletion never waits unless a deleting handler
                    // reports unfinished work.
                    this.pauseOverwriteFileEvent = new ManualResetEvent(true);
                    
                    //events for controling recorder operation
                    startStateEventHandle = new ManualResetEvent(false);
                    // Infinite timeout with executeOnlyOnce set: WaitStartCallback runs exactly
                    // once, when the worker sets the event, and never because of a timeout.
                    RegStartStateHandle = ThreadPool.RegisterWaitForSingleObject(
                        startStateEventHandle, WaitStartCallback, null, System.Threading.Timeout.Infinite, true);

                    stopStateEventHandle = new ManualResetEvent(false);
                    // Fires WaitStopCallback once when the worker sets stopStateEventHandle at its
                    // end.
                    RegStopStateHandle = ThreadPool.RegisterWaitForSingleObject(
                        stopStateEventHandle, WaitStopCallback, null, System.Threading.Timeout.Infinite, true);

                    fullDiskEventHandle = new ManualResetEvent(false);
                    // Fires WaitDiskFullCallback only if the worker ends because of a full disk;
                    // otherwise the registration stays pending until Dispose or the next
                    // StartRecord.
                    RegFullDiskHandle = ThreadPool.RegisterWaitForSingleObject(
                        fullDiskEventHandle, WaitDiskFullCallback, null, System.Threading.Timeout.Infinite, true);

                    // Left unsignaled until the new worker ends; WaitForStop blocks on it.
                    endThreadEvent = new ManualResetEvent(false);
                    
                    // The record mode is read once per start, so switching a device between
                    // continuous and alarm recording takes effect only through another
                    // StartRecord.
                    DeviceInfo dinfo = dvs.GetDeviceInfo();
                    
                    // Create the thread object. This does not start the thread.
                    if (dinfo.RecordMode == DeviceInfo.DeviceRecordMode.Continuous)
                    {
                        StartFullTimeRecord();
                    }
                    else
                    {
                        StartAlarmTriggerRecord();
                    }
                }
            }
            /// <summary>
            /// Blocks the caller until the worker has flushed, closed its files and set
            /// endThreadEvent; with no thread running it returns at once. The wait can last up to
            /// about a second of GetData timeout plus the time of the final flush.
            /// </summary>
            public void StopRecord()
            {
                if (Running)
                {
                    WaitForStop();
                }
            }
            /// <summary>
            /// Sets the event the worker waits on after a deleting handler reported unfinished
            /// work, letting the deletion proceed. Before the first StartRecord the event does not
            /// exist and the call does nothing.
            /// </summary>
            public void ReleaseAllFileOK()
            {
                if (pauseOverwriteFileEvent != null)
                    pauseOverwriteFileEvent.Set();
            }
            /// <summary>
            /// Delegates to Running, so reading it can also clear the thread references of a
            /// finished worker.
            /// </summary>
            public bool IsRecording
            {
                get
                {
                    return Running;
                }
            }
            /// <summary>
            /// True while the continuous worker has not reached Stopped. Once it has, Free clears
            /// both thread references and closes stopEvent, so this getter has a side effect.
            /// </summary>
            public bool IsContinuousModeRecording
            {
                get
                {
                    if (tFullTimeRec != null)
                    {
                        if ((tFullTimeRec.ThreadState & System.Threading.ThreadState.Stopped) == 0)
                        {
                            return true;
                        }
                        else
                        {
                            Free();
                        }
                    }
                    return false;
                }
            }
            /// <summary>
            /// Same test for the alarm worker, with the same clearing side effect once it has
            /// stopped.
            /// </summary>
            public bool IsEventModeRecording
            {
                get
                {
                    if (tAlarmTriggerRec != null)
                    {
                        if ((tAlarmTriggerRec.ThreadState & System.Threading.ThreadState.Stopped) == 0)
                        {
                            return true;
                        }
                        else
                        {
                            Free();
                        }
                    }
                    return false;
                }
            }
            public bool IsIncludeMotionAlarmRec
            {
                get { return IncludeMotionAlarmRec; }
            }
            public bool IsIncludeSensorAlarmRec
            {
                get { return IncludeSensorAlarmRec; }
            }
            #endregion
            #region Event Callback
            /// <summary>
            /// Runs once on a pool thread after the worker sets startStateEventHandle. Unregister
            /// with null releases the registration without signaling another handle.
            /// </summary>
            private void WaitStartCallback(object state, bool timedOut)
            {
                if (RegStartStateHandle != null)
                    RegStartStateHandle.Unregister(null);

                OnRecStateChanged(true);
            }
            /// <summary>
            /// Runs after the worker sets stopStateEventHandle, which comes after endThreadEvent on
            /// every ending, so StopRecord callers may already have resumed when subscribers hear
            /// of the stop.
            /// </summary>
            private void WaitStopCallback(object state, bool timedOut)
            {
                if (RegStopStateHandle != null)
                    RegStopStateHandle.Unregister(null);

                OnRecStateChanged(false);
            }
            /// <summary>
            /// Fires only when the worker set fullDiskEventHandle on its way out.
            /// </summary>
            private void WaitDiskFullCallback(object state, bool timedOut)
            {
                if (RegFullDiskHandle != null)
                    RegFullDiskHandle.Unregister(null);

                OnDiskFullAlarm();
            }
            #endregion
            #region Private Method
            /// <summary>
            /// Checks the continuous thread first and looks at the alarm thread only when that
            /// reference is null. A thread counts as running while its ThreadState lacks the
            /// Stopped bit. Once it has stopped, Free clears the references, so later calls return
            /// false without touching a Thread object.
            /// </summary>
            private bool Running
            {
                get
                {
                    if (tFullTimeRec != null)
                    {
                        try
                        {
                            if ((tFullTimeRec.ThreadState & System.Threading.ThreadState.Stopped) == 0)
                                return true;
                            else
                                Free();
                        }
                        catch (System.Threading.ThreadStateException ex)
                        {
                        }
                    }
                    else if (tAlarmTriggerRec != null)
                    {
                        try
                        {
                            if ((tAlarmTriggerRec.ThreadState & System.Threading.ThreadState.Stopped) == 0)
                                return true;
                            else
                                Free();
                        }
                        catch (System.Threading.ThreadStateException ex)
                        {
                        }
                    }
                    return false;
                }
            }
            /// <summary>
            /// Drops both thread references and closes stopEvent. The other events stay alive until
            /// the next StartRecord replaces them.
            /// </summary>
            private void Free()
            {
                tFullTimeRec = null;
                tAlarmTriggerRec = null;
                if (stopEvent != null)
                {
                    stopEvent.Close();
                    stopEvent = null;
                }
            }

            /// <summary>
            /// Signals the thread, then waits for endThreadEvent, which the thread sets after its
            /// final flush and file closes, or after closing its files when it fails.
            /// </summary>
            private void WaitForStop()
            {
                // Both branches signal the same stopEvent and wait on the same endThreadEvent;
                // only the thread reference tested differs.
                if (tFullTimeRec != null)
                {
                    stopEvent.Set();
                    // Waits with no timeout. It relies on the worker setting endThreadEvent on its
                    // normal end, on its early stop before an image format is known, and in
                    // EndRecThreadOnError.
                    endThreadEvent.WaitOne();
                    Free();
                    
                    return;
                }
                else if (tAlarmTriggerRec != null)
                {
                    stopEvent.Set();
                    endThreadEvent.WaitOne();
                    Free();
                    
                    return;
                }
            }

            /// <summary>
            /// InitRecParams runs on the caller's thread before the worker starts, so a bad setting
            /// such as fewer than 3 pre-alarm seconds throws out of StartRecord instead of inside
            /// the thread.
            /// </summary>
            private void StartFullTimeRecord()
            {
                if (tFullTimeRec == null)
                {
                    InitRecParams();
                    tFullTimeRec = new Thread(new ThreadStart(FullTimeRecThread));
                    // As a background thread, the worker does not keep the process alive. Data
                    // still buffered is lost if the process exits without StopRecord.
                    tFullTimeRec.IsBackground = true;
                    tFullTimeRec.Name = "FullTimeRecThread";

                    tFullTimeRec.Priority = System.Threading.ThreadPriority.Normal;
                    tFullTimeRec.Start();
                }
            }
            /// <summary>
            /// Same start sequence as the continuous worker. The null check means a call made while
            /// the thread reference is still set starts nothing.
            /// </summary>
            private void StartAlarmTriggerRecord()
            {
                if (tAlarmTriggerRec == null)
                {
                    InitRecParams();
                    tAlarmTriggerRec = new Thread(new ThreadStart(AlarmTriggerRecThread));
                    tAlarmTriggerRec.IsBackground = true;
                    tAlarmTriggerRec.Name = "AlarmTriggerRecThread";
                    tAlarmTriggerRec.Priority = System.Threading.ThreadPriority.Normal;
                    tAlarmTriggerRec.Start();
                }
            }
            /// <summary>
            /// Rereads device and global settings on every start, so configuration changes take
            /// effect at the next StartRecord. Sizes are configured in megabytes and converted to
            /// bytes with long arithmetic. A MaxRecFileMgSize of 100 gives 100 × 1024 × 1024 =
            /// 104,857,600 bytes, and values of 2,048 or more do not overflow an int.
            /// </summary>
            private void InitRecParams()
            {
                DeviceInfo dinfo = dvs.GetDeviceInfo();
                
                mChannelID = dinfo.ChannelID;
                mRecordRootPath = StaticData.RecordPath;
                mRecordSubPath = Path.Combine(mRecordRootPath, "Rec" + mChannelID.ToString());
                mMaxSegmentSize = StaticData.ConfigSettings.MaxRecFileMgSize * 1024L * 1024L;
                mSafeDiskSize = StaticData.RecordSafeSpace * 1024L * 1024L;
                mUseQuota = dinfo.UseQuota;
                mbOverWrite = StaticData.RecordOverWrite;
                miBeferRecSeconds = StaticData.AlarmRecordBefer;

                IncludeMotionAlarmRec = dinfo.IncludeMotionAlarmRec;
                IncludeSensorAlarmRec = dinfo.IncludeSensorAlarmRec;
                // Values of 2 or less throw ArgumentOutOfRangeException out of StartRecord; the
                // fields above have already been reassigned by then.
                if (miBeferRecSeconds < 3)//To avoid the problems that timestamp of video and audio are not equal, 
                    //we must force the playing (frame data of) video first, than playing audio
                    throw new System.ArgumentOutOfRangeException("error : miBeferRecSeconds <3");

                // DiskSpace gets only the first character of the folder path, which is the drive
                // letter for a drive-rooted path such as C:\.
                m_dSpace = new DiskSpace(mRecordSubPath.Substring(0, 1));
                // CreateDirectory also creates missing parent folders, so a root that does not
                // exist yet is created together with the channel folder.
                InitDirectory(mRecordSubPath);
            }
            /// <summary>
            /// 傳回符合設定空間值前提下的最大可存檔空間
            /// </summary>
            /// <returns>以byte為單位</returns>
            private long GetMaxRecSize()
            {
                // Quota = (free space − safe margin + size already recorded under the whole root)
                // × UseQuota / 100. Example: 50 GB free, 10 GB margin, 20 GB recorded and quota 80
                // give (50 − 10 + 20) × 0.8 = 48 GB. When free space is below the margin the
                // result can go negative, and then any folder size counts as full.
                if ((DateTime.Now.Subtract(preCalDateTime)).TotalSeconds >= CAL_SIZE_SEC)
                {
                    lastMaxFileSize = (long)((double)(m_dSpace.GetDiskFreeSpace() - mSafeDiskSize + RecDiskInfo.GetRecTotalSize(mRecordRootPath)) * 
                        mUseQuota / 100.0);  //計算自由空間值
                    preCalDateTime = DateTime.Now;
                }
                return lastMaxFileSize;
            }
            private void InitDirectory(string folderPath)
            {
                //create folder if they are not yet exist
                if (!Directory.Exists(folderPath))
                { Directory.CreateDirectory(folderPath); }
            }

            /// <summary>
            /// Continuous-mode worker. After signaling start it waits for a known image format,
            /// then opens or resumes the list file and the current segment. In its loop each video
            /// frame becomes a 33-byte index entry plus its bytes in the buffer writer, and audio
            /// fills the latest entry's audio slot. At a GOP end, at most every five seconds, quota
            /// and segment size are checked. On stop it flushes, closes files, releases the
            /// container and sets endThreadEvent.
            /// </summary>
            private void FullTimeRecThread()
            {
                DeviceDataContainer dataContainer = null;
                try
                {
                    // The start notification is raised even if the worker later stops before
                    // recording a single frame.
                    startStateEventHandle.Set();
                    //wait checking result supported image format
                    CamImageSupportFormat useDecoderType = CamImageSupportFormat.UNKNOW;
                    // Nothing is opened until the device reports a known image format.
                    while (true)
                    {
                        // A stop while waiting ends the worker before any file or container
                        // exists, so only endThreadEvent and the stop notification are needed
                        // here.
                        if (stopEvent.WaitOne(0, false))
                        {
                            endThreadEvent.Set();
                            stopStateEventHandle.Set();
                            return;
                        }

                        // Polls the device every 200 ms until it reports a format other than
                        // UNKNOW.
                        useDecoderType = dvs.GetCheckResult().supImageFormat;
                        if (useDecoderType != CamImageSupportFormat.UNKNOW)
                            break;
                        else
                            Thread.Sleep(200);
                    }

                    bool recSegmentOverflow = false;
                    dataContainer = dvs.CreateDeviceDataContainer(DeviceDataContainer.AcceptDataType.All);
                    dataContainer.FullData = true; //used for recorder

                    //the file path of the select list file 
                    string selectList = Path.Combine(mRecordSubPath, mChannelID.ToString() + ".exl");
                    //declare file path string for indexfile/recordfile
                    string recordIndex = null, recordMedia = null, recordAudio = null;//real file path string
                    //the segment varible
                    UInt16 activeSegment = 0;
                    // Session numbers count up within a segment and restart at 0 in a new segment;
                    // together with the segment they identify each list record.
                    UInt16 activeSession = 0;

                    // Index entry number within the current segment. It restarts at 0 in a new
                    // segment and follows the last stored entry when resuming.
                    UInt32 recordID = 0;
                    // True whenever the next written frame starts a session. That frame must be a
                    // full I-frame or an MJPEG frame, and writing it also writes a list record.
                    bool isFirstEntryPoint = true;
                    
                    // OpenOrCreate appends to the last segment's files when resuming. Create
                    // truncates them when the list is new or holds no record, so stale data under
                    // segment 0 is discarded.
                    FileMode fmode = FileMode.OpenOrCreate;
                    
                    #region //prepare list file
                    try
                    {
                        // A new list file gets its header and, with no record to resume from,
                        // recording starts at segment 0, session 0.
                        if (!File.Exists(selectList))
                        {
                            // Opened ReadWrite because GetFirstSegment and RemoveListFileRecord
                            // read records back; FileShare.Read lets other readers open it
                            // meanwhile.
                            fList = new FileStream(selectList, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                            WriteListFileHeader(ref fList, dvs.GetDeviceInfo());
                            fmode = FileMode.Create;
                        }
                        else
                        {
                            if (fList == null)
                                fList = new FileStream(selectList, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                            // The header is rewritten at offset 0 on every start with the device's
                            // current address, port and title; the records after it are left as
                            // they are.
                            WriteListFileHeader(ref fList, dvs.GetDeviceInfo());
                            // At least one record exists: resume from the last one, keeping its
                            // segment and using the next session number. A last record starting
                            // with bytes 03 00 07 00 resumes segment 3 at session 7 + 1 = 8.
                            if (fList.Length >= 80)
                            {
                                fList.Seek(-LIST_FILE_RECORD_LENGTH, SeekOrigin.End);
                                activeSegment = (UInt16)(fList.ReadByte() + (fList.ReadByte() << 8));
                                activeSession = (UInt16)(fList.ReadByte() + (fList.ReadByte() << 8) + 1);
                                fmode = FileMode.OpenOrCreate;
                            }
                            else
                                fmode = FileMode.Create;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure opening the list is logged and rethrown as a plain Exception.
                        // The outer catch logs it again and ends the thread through
                        // EndRecThreadOnError.
                        eventLog1.WriteEntry("DevicesRecorder.cs Error :" + ex.Message + "\n" + ex.StackTrace, EventLogEntryType.Information, 100 );
                        throw new Exception("Error: " + ex.Message);
                    }
                    #endregion

                    #region //if is to rec startup
                    //Control the state in this place.

                    if (RecDiskInfo.GetDirectoryFilesSize(mRecordSubPath) >= GetMaxRecSize() ||
                        m_dSpace.GetDiskFreeSpace() <= mSafeDiskSize)//check folder size before open first seg file
                    {
                        // Startup capacity check, before any segment file is opened: the channel
                        // folder has reached the quota, or free space is at or below the margin.
                        // With overwriting on, one oldest segment is removed; otherwise the worker
                        // stops itself before its loop runs.
                        if (mbOverWrite)
                        {
                            // First record's segment, or -1 for a list without records. With -1
                            // nothing is deleted and recording goes on over quota.
                            int iSegment = GetFirstSegment(ref fList);
                            if (iSegment >= 0)
                            {
                                UInt16 delSegment = (ushort)iSegment;
                                // Handlers are told before any lock is taken. A handler that
                                // reports unfinished work makes the wait below block until
                                // ReleaseAllFileOK.
                                OnRecFileDeleting(delSegment);

                                // If another thread holds the overwrite lock for more than a
                                // second, nothing is deleted at startup, yet OnRecFileDeleted
                                // below is still raised.
                                if (Monitor.TryEnter(syncOverWrite, 1000))
                                {
                                    // Waits without timeout while holding syncOverWrite, so
                                    // LockOverWrite callers also block until the deleting
                                    // handler's work is released.
                                    pauseOverwriteFileEvent.WaitOne();
                                    
                                    // Removes the segment's run of list records first, then its
                                    // index, video and audio files. The list stream is replaced by
                                    // RemoveListFileRecord, which is why it is passed by ref.
                                    RemoveListFileRecord(ref fList, delSegment);//trim one line of record
                                    DelSegmentRefFiles(delSegment);//delete ref files of the segment
                                    // When the segment being resumed is the one just deleted, its
                                    // session numbering restarts at 0. The number is kept, and
                                    // OpenOrCreate below creates its files afresh.
                                    if (activeSegment == delSegment)
                                    {
                                        activeSession = 0;
                                    } 
                                    Monitor.Exit(syncOverWrite);
                                }
                                OnRecFileDeleted(delSegment);
                            }
                        }
                        else
                        {
                            //stop recorder usually for no overwrite case
                            stopEvent.Set();
                            // Marks a disk-full end. stopEvent is already set, so the loop exits
                            // on its first check, and after cleanup fullDiskEventHandle leads to
                            // onDiskFullAlarm.
                            recSegmentOverflow = true;
                        }
                    }
                    else if (RecDiskInfo.GetSegmentTotalSize(mRecordSubPath, mChannelID, activeSegment) >= mMaxSegmentSize)
                    //check seg file size before open first seg file
                    {
                        // Rolls over before the first write when the resumed segment is already at
                        // the maximum size; 65535 wraps to 0. Segment 12 at or over the limit
                        // moves to 13 with session 0, and Create truncates any files numbered 13.
                        activeSegment = activeSegment >= UInt16.MaxValue ? (ushort)0 : (ushort)(activeSegment + 1);//next
                        activeSession = 0;
                        fmode = FileMode.Create;
                    }

                    //firstly to open index, rec and audio files
                    recordIndex = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + activeSegment.ToString() + ".inx");
                    // File names are channel-segment plus extension: channel 5, segment 13 gives
                    // 5-13.inx, 5-13.rec and 5-13.awv in the channel folder.
                    recordMedia = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + activeSegment.ToString() + ".rec");
                    recordAudio = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + activeSegment.ToString() + ".awv");
                    // FileShare.Read lets readers open the files while this worker writes. The
                    // index is ReadWrite because its last entry is read back below.
                    fIndex = new FileStream(recordIndex, fmode, FileAccess.ReadWrite, FileShare.Read);
                    fRec = new FileStream(recordMedia, fmode, FileAccess.Write, FileShare.Read);
                    fAudio = new FileStream(recordAudio, fmode, FileAccess.Write, FileShare.Read);

                    // Skipped when the worker has already stopped itself, since nothing will be
                    // written.
                    if (!stopEvent.WaitOne(0, false))
                    {
                        // Resuming: the next record ID follows the first 4 bytes of the last index
                        // entry, read little-endian. Bytes 0A 01 00 00 are 266, so numbering
                        // continues at 267; an empty or truncated index leaves it at 0.
                        if (fIndex.Length >= IDX_FILE_RECORD_LENGTH)
                        {
                            fIndex.Seek(-IDX_FILE_RECORD_LENGTH, SeekOrigin.End);
                            recordID = (UInt32)(fIndex.ReadByte() + (fIndex.ReadByte() << 8) + (fIndex.ReadByte() << 16) + (fIndex.ReadByte() << 24) + 1);
                        }

                        // All four streams are positioned at their end so new data appends after
                        // existing content.
                        fList.Seek(0, SeekOrigin.End);
                        fIndex.Seek(0, SeekOrigin.End);
                        fRec.Seek(0, SeekOrigin.End);
                        fAudio.Seek(0, SeekOrigin.End);
                    }
                    #endregion

                    #region //after op begin mouding, that playing
                    // Wall-clock time of the last size check; size checks run at most every five
                    // seconds.
                    long lastSizeCheckTicks = DateTime.Now.Ticks;
                    // 0 before the first frame, 1 for MPEG-4, 2 for MJPEG. The value is written
                    // into each list record, and a change between 1 and 2 starts a new session.
                    byte sessionFormat = 0;
                    byte[] mpeg4HeaderBuffer = null;
                    // Size of the last MJPEG frame, used to start a new session when the
                    // resolution changes; -1 means no frame seen yet.
                    int actImage_width = -1;
                    int actImage_height = -1;
                    // Starts true only for a device that reports audio and connects over LAN. Any
                    // audio packet turns it on, and a frame reporting more than 45 silent counts
                    // turns it off; the value goes into each index entry's flag byte.
                    bool audioEnable = dvs.GetCheckResult().bAudioEnable && dvs.GetDeviceInfo().Connect_Mode == DeviceInfo.ConnectMode.LAN;
                    // MinValue means no flush time yet; the first frame after a start or a segment
                    // change sets it.
                    DateTime recLastWrittenTime = DateTime.MinValue;
                    // A fresh buffer writer per run, so nothing buffered carries over from a
                    // previous run.
                    RecBufferWriter bufferWriter = new RecBufferWriter();
                    // Logical end of the .rec and .awv data, including bytes still buffered, so
                    // index entries point where a frame will land once flushed. With the file at
                    // 1,000 bytes and buffered frames of 300 and 200 bytes, the next frame starts
                    // at 1,500.
                    long recPosition = fRec.Position;
                    long adoPosition = fAudio.Position;
                    try
                    {
                        while (true)
                        {
                            // Stop is checked once per pass; the longest delay is the GetData
                            // timeout plus the handling of one packet.
                            if (stopEvent.WaitOne(0, false)) break;

                            Thread.Sleep(1);

                            // Null on timeout, which just loops back to the stop check.
                            DeviceData dvsData = dataContainer.GetData(this.miTimedOutSeconds * 1000);
                            if (dvsData != null)
                            {
                                StreamContentType streamContentType = dvsData.GetDataType();
                                // Video and audio are handled separately; other content types are
                                // read and dropped.
                                if (streamContentType == StreamContentType.MJPEG || streamContentType == StreamContentType.MPEG4)
                                {
                                    #region //media task
                                    if (recLastWrittenTime == DateTime.MinValue)
                                        recLastWrittenTime = dvsData.ImageDateTime;

                                    DateTime imageDateTime = dvsData.ImageDateTime;
                                    int contLength = 0;
                                    // Defaults used for MJPEG: frame type 3, and GOP end always
                                    // true, so size checks may run on any MJPEG frame.
                                    byte mp4FrameType = 3;
                                    bool isGopEnd = true;
                                    int image_width = 0;
                                    int image_height = 0;

                                    if (streamContentType == StreamContentType.MPEG4)
                                    {
                                        // The cast relies on GetDataType matching the payload
                                        // class. A mismatch throws InvalidCastException into the
                                        // loop's catch, which ends recording after the final
                                        // flush.
                                        MPEG4NetData mp4Data = (MPEG4NetData)dvsData.GetNetData();
                                        // Every full I-frame after the first, or after MJPEG,
                                        // starts a new session, so each one also gets its own list
                                        // record. The first I-frame of a run only stores its
                                        // header.
                                        if (mp4Data.GetFrameType() == MPEG4FrameType.MPEG4_I)
                                        {
                                            if (mpeg4HeaderBuffer != null || sessionFormat == 2)
                                            {
                                                activeSession += 1;
                                                isFirstEntryPoint = true;
                                                // Coming from MJPEG, the stored frame size is
                                                // forgotten.
                                                if (sessionFormat == 2)
                                                {
                                                    actImage_width = -1;
                                                    actImage_height = -1;
                                                }
                                            }

                                            // The header is refreshed from every full I-frame, so
                                            // a later header-less I-frame gets the most recent
                                            // one.
                                            mpeg4HeaderBuffer = new byte[VOL_LENGTH];
                                            Array.Copy(mp4Data.GetNetBuffer(), mpeg4HeaderBuffer, mpeg4HeaderBuffer.Length);
                                        }
                                        if (isFirstEntryPoint)
                                        {
                                            // A session must start at a frame that decodes on its
                                            // own, so P-frames are dropped until an I-frame
                                            // arrives. continue skips the write and the size
                                            // checks for them.
                                            if (mp4Data.GetFrameType() == MPEG4FrameType.MPEG4_P)
                                            {
                                                continue;
                                            }
                                            else if (mp4Data.GetFrameType() == MPEG4FrameType.MPEG4_I_NoHeader)
                                            {

                                                // A header-less I-frame that starts a session gets
                                                // the stored 20-byte header put in front and is
                                                // relabelled as a full I-frame. A 4,000-byte buffer
                                                // becomes 4,020 bytes.
                                                byte[] tmpBuffer = dvsData.GetNetData().GetNetBuffer();
                                                byte[] newTmpBuffer = new byte[VOL_LENGTH + tmpBuffer.Length];
                                                //copy MPEG4 Header From 'mpeg4HeaderBuffer' to newTmpBuffer
                                                Array.Copy(mpeg4HeaderBuffer, newTmpBuffer, VOL_LENGTH);
                                                Array.Copy(tmpBuffer, 0, newTmpBuffer, VOL_LENGTH, tmpBuffer.Length);

                                                mp4Data.SetNetBuffer(newTmpBuffer, MPEG4FrameType.MPEG4_I);
                                                tmpBuffer = null;
                                                newTmpBuffer = null;
                                            }

                                        }
                                        sessionFormat = 1;
                                        // The content length both advances recPosition and is
                                        // stored in the index entry as the frame's byte count.
                                        contLength = mp4Data.GetContentLength();
                                        mp4FrameType = (byte)mp4Data.GetFrameType();
                                        // A GOP index of frame rate minus one marks the last frame
                                        // of a GOP, such as index 24 at 25 fps. Segment checks
                                        // wait for it, so a segment ends on a GOP boundary.
                                        isGopEnd = ((mp4Data.GopIndex == (mp4Data.GetFrameRate() - 1)) ? true : false);
                                        if (isFirstEntryPoint)
                                        {
                                            // Only the frame that opens a session needs its size,
                                            // since only the list record stores it.
                                            image_width = mp4Data.GetImageWidth();
                                            image_height = mp4Data.GetImageHeight();
                                        }
                                        mp4Data = null;
                                    }
                                    else
                                    {
                                        // Switching from MPEG-4 to MJPEG starts a new session and
                                        // list record.
                                        if (sessionFormat == 1)
                                        {
                                            isFirstEntryPoint = true;
                                            activeSession += 1;
                                        }

                                        sessionFormat = 2;
                                        MJPEGNetData jpegData = (MJPEGNetData)dvsData.GetNetData();
                                        contLength = jpegData.GetContentLength();
                                        mp4FrameType = 3; //fixed to 3

                                        image_width = jpegData.JpegHeaderInfo.ImageWidth;// used for VGA & QVGA changed en/decoder
                                        image_height = jpegData.JpegHeaderInfo.ImageHeight;

                                        // Inside a session, a resolution change such as 640×480 to
                                        // 320×240 starts a new session, because each list record
                                        // carries one width and height.
                                        if (!isFirstEntryPoint)
                                        {
                                            if (image_width != actImage_width || image_height != actImage_height)
                                            {
                                                isFirstEntryPoint = true;
                                                activeSession += 1;
                                            }
                                        }
                                        // Stored on every MJPEG frame, so the comparison is always
                                        // against the previous frame.
                                        actImage_width = image_width;
                                        actImage_height = image_height;
                                        jpegData = null;
                                    }

                                    #region 
                                    // Flush when the buffered bytes together exceed 3 MiB
                                    // (3,145,728) or this frame's device timestamp is at least
                                    // five seconds after the last flush.
                                    if (bufferWriter.inxBufferTotLength + bufferWriter.recBufferTotLength + bufferWriter.adoBufferTotLength > 3 * 1024 * 1024
                                        || imageDateTime.Ticks - recLastWrittenTime.Ticks >= 5 * TimeSpan.TicksPerSecond)
                                    {
                                        // With no shared lock the flush runs directly; otherwise
                                        // it runs only if the lock is obtained within one second.
                                        if (syncWriter == null)
                                        {
                                            bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                        }
                                        else if (Monitor.TryEnter(syncWriter, 1000))
                                        {
                                            bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                            Monitor.Exit(syncWriter);
                                        }
                                        // After a flush the stream positions match the logical
                                        // ends, so both counters are taken back from the streams.
                                        recPosition = fRec.Position;
                                        adoPosition = fAudio.Position;
                                        // The flush clock follows device timestamps, while the
                                        // size-check timer uses the local clock.
                                        recLastWrittenTime = imageDateTime;
                                    }
                                    #endregion

                                    #region//if the first entry point then write record to list file and sync timestamp
                                    // The list record is written and flushed straight away, while
                                    // this frame's index entry stays in the buffer until the next
                                    // flush.
                                    if (isFirstEntryPoint)
                                    {
                                        WriteListFileRec(ref fList, activeSegment, activeSession, sessionFormat,
                                            recordID, imageDateTime, image_width, image_height);
                                        fList.Flush();//flush it become visible to other thread
                                        isFirstEntryPoint = false;  //set first entry point flag 
                                    }
                                    #endregion

                                    // More than 45 silent counts on a frame clears the audio flag
                                    // for this and later entries until audio packets arrive again.
                                    if (audioEnable && dvsData.NoSoundCount > 45)
                                    {
                                        audioEnable = false;
                                    }
                                    #region//write index file and record file
                                    // recPosition is where this frame will start in the .rec file;
                                    // the entry is built before the position advances.
                                    byte[] idxBuffer = TransferIndexRecBuffer(recordID, activeSession, mp4FrameType,
                                        imageDateTime, recPosition, contLength,
                                        dvsData.IsMotionAlarm(), dvsData.IsSensorAlarm(), audioEnable);

                                    
                                    // The entry is added before its frame, so audio that follows
                                    // attaches to this entry's slot.
                                    bufferWriter.AddIndexBuffer(idxBuffer);
                                    idxBuffer = null;
                                    bufferWriter.AddRecBuffer(dvsData.GetNetData().GetNetBuffer());
                                    recPosition += contLength;
                                    #endregion

                                    // Numbering per segment; it resets only on a segment change or
                                    // when the active segment is deleted.
                                    recordID += 1;

                                    #region//judge if to close and create new segment file
                                    // Size checks run only when at least five wall-clock seconds
                                    // have passed and only at a GOP end. The timer resets only
                                    // when a check has actually run.
                                    if (lastSizeCheckTicks + 5 * System.TimeSpan.TicksPerSecond <= System.DateTime.Now.Ticks)
                                    {
                                        if (isGopEnd)
                                        {
                                            // Same capacity test as at startup, now mid-recording.
                                            // Buffers are flushed first so the files hold
                                            // everything recorded before the deletion or stop.
                                            if (RecDiskInfo.GetDirectoryFilesSize(mRecordSubPath) >= GetMaxRecSize() ||
                                                m_dSpace.GetDiskFreeSpace() <= mSafeDiskSize)
                                            {
                                                if (syncWriter == null)
                                                {
                                                    bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                                }
                                                else if (Monitor.TryEnter(syncWriter, 1000))
                                                {
                                                    bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                                    Monitor.Exit(syncWriter);
                                                }

                                                if (mbOverWrite)
                                                {
                                                    int iSegment = GetFirstSegment(ref fList);
                                                    if (iSegment >= 0)
                                                    {
                                                        UInt16 delSegment = (ushort)iSegment;
                                                        // As at startup, handlers are told before the lock;
                                                        // here OnRecFileDeleted is raised only if the lock
                                                        // was obtained.
                                                        OnRecFileDeleting(delSegment);

                                                        if (Monitor.TryEnter(syncOverWrite, 1000))
                                                        {
                                                            pauseOverwriteFileEvent.WaitOne();
                                                            RemoveListFileRecord(ref fList, delSegment);//trim one line of record

                                                            // The first list record can belong to the segment
                                                            // being written, such as while the channel is still
                                                            // on its only segment. Its streams are then closed,
                                                            // its files deleted and recreated empty under the
                                                            // same names, and session and record numbering
                                                            // restart at 0.
                                                            if (activeSegment == iSegment)
                                                            {
                                                                fIndex.Close();
                                                                fRec.Close();
                                                                fAudio.Close();
                                                                fIndex.Dispose();
                                                                fRec.Dispose();
                                                                fAudio.Dispose();

                                                                fIndex = null;
                                                                fRec = null;
                                                                fAudio = null;

                                                                // Deleted only after the streams are closed, because
                                                                // File.Delete fails on a file this process still
                                                                // holds open without delete sharing.
                                                                DelSegmentRefFiles(delSegment);//delete ref files of the segment

                                                                activeSession = 0;
                                                                recordID = 0; 
                                                                isFirstEntryPoint = true;

                                                                // Recreated under the same names, so the segment
                                                                // number stays; the next full frame writes the first
                                                                // list record for it.
                                                                fIndex = new FileStream(recordIndex, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                                                                fRec = new FileStream(recordMedia, FileMode.Create, FileAccess.Write, FileShare.Read);
                                                                fAudio = new FileStream(recordAudio, FileMode.Create, FileAccess.Write, FileShare.Read);
                                                                recPosition = fRec.Position;
                                                                adoPosition = fAudio.Position;
                                                                // Resets the flush clock so the first frame in the
                                                                // fresh files starts it again.
                                                                recLastWrittenTime = DateTime.MinValue;

                                                            }
                                                            else
                                                            {
                                                                // A different, older segment is deleted while the
                                                                // current files stay open and keep growing.
                                                                DelSegmentRefFiles(delSegment);//delete ref files of the segment
                                                            }
                                                            // Released before OnRecFileDeleted is raised, so
                                                            // that event's handlers run without the overwrite
                                                            // lock held.
                                                            Monitor.Exit(syncOverWrite);
                                                            OnRecFileDeleted(delSegment);
                                                        }

                                                    }

                                                }
                                                else
                                                {
                                                    //stop recorder usually for no overwrite case
                                                    stopEvent.Set();
                                                    // The loop finishes this pass and breaks at its next
                                                    // stop check; cleanup then raises the disk-full
                                                    // event.
                                                    recSegmentOverflow = true;
                                                }

                                            }
                                            else if (fRec.Length + fAudio.Length + fIndex.Length >= mMaxSegmentSize)
                                            {
                                                // Segment roll once the three open files together
                                                // reach the maximum size. With a 100 MiB limit, 98.5
                                                // MiB of video, 1.3 MiB of audio and 0.3 MiB of
                                                // index reach 100.1 MiB and move to the next segment
                                                // number.
                                                if (syncWriter == null)
                                                {
                                                    bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                                }
                                                else if (Monitor.TryEnter(syncWriter, 1000))
                                                {
                                                    bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                                    Monitor.Exit(syncWriter);
                                                }

                                                // Closed after the flush above so their last
                                                // buffered bytes land in the old segment.
                                                fIndex.Close();
                                                fRec.Close();
                                                fAudio.Close();

                                                // 65535 wraps to 0.
                                                activeSegment = activeSegment >= UInt16.MaxValue ? (ushort)0 : (ushort)(activeSegment + 1);
                                                activeSession = 0;
                                                recordID = 0; 
                                                isFirstEntryPoint = true;

                                                recordIndex = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + activeSegment.ToString() + ".inx");
                                                recordMedia = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + activeSegment.ToString() + ".rec");
                                                recordAudio = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + activeSegment.ToString() + ".awv");

                                                // Create truncates any existing files with the new
                                                // number.
                                                fIndex = new FileStream(recordIndex, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                                                fRec = new FileStream(recordMedia, FileMode.Create, FileAccess.Write, FileShare.Read);
                                                fAudio = new FileStream(recordAudio, FileMode.Create, FileAccess.Write, FileShare.Read);
                                                recPosition = fRec.Position;
                                                adoPosition = fAudio.Position;
                                                recLastWrittenTime = DateTime.MinValue;
                                            }
                                            // Reset only after a check at a GOP end. A frame that
                                            // is not a GOP end leaves the timer as it is, so the
                                            // next GOP end checks at once.
                                            lastSizeCheckTicks = System.DateTime.Now.Ticks;
                                        }
                                    }
                                    #endregion
                                    #endregion
                                }
                                else if (streamContentType == StreamContentType.Audio)
                                {
                                    // Any audio packet re-enables the audio flag for later index
                                    // entries.
                                    if (!audioEnable)
                                        audioEnable = true;

                                    #region audio wave data writing task
                                    AudioNetData audioData = (AudioNetData)dvsData.GetNetData();
                                    byte[] audioBuffer = null;
                                    // Mu-law audio may come with a RIFF header, which
                                    // FilterMULawHeader strips so only the samples go to the .awv
                                    // file.
                                    if (dvsData.IsHeaderMULaw())
                                    {// Remove the RIFF header from file buffer
                                        audioBuffer = FilterMULawHeader(audioData.GetNetBuffer());
                                    }
                                    else // Only Raw Data
                                    {
                                        audioBuffer = audioData.GetNetBuffer();
                                    }

                                    // The 9-byte slot: a format byte, then the position and length
                                    // in the .awv file, 4 bytes each, little-endian.
                                    byte[] tmpAdoIndexBuffer = new byte[9];
                                    // The newest buffered index entry. It is null right after a
                                    // flush; the slot then stays unwritten and the audio bytes are
                                    // stored without an entry pointing at them.
                                    byte[] lastIdxInxBuf = bufferWriter.GetLastBufferIndex();
                                    if (lastIdxInxBuf != null)
                                    {
                                        // Byte 24 is the slot's format byte, and 0 means no audio
                                        // attached yet, so a new range starts at the current audio
                                        // position. Otherwise the range grows: a slot at position
                                        // 8,000 with length 320, plus a 320-byte block, becomes
                                        // length 640 at the same position.
                                        if (lastIdxInxBuf[24] == 0)
                                        {
                                            tmpAdoIndexBuffer[0] = 1; //format == 1
                                            Array.Copy(ConvertFunction.ConvertNumToLEHex((int)adoPosition, 4), 0, tmpAdoIndexBuffer, 1, 4); //position
                                            Array.Copy(ConvertFunction.ConvertNumToLEHex(audioBuffer.Length, 4), 0, tmpAdoIndexBuffer, 5, 4); //length
                                        }
                                        else
                                        {
                                            tmpAdoIndexBuffer[0] = lastIdxInxBuf[24]; //copy last format
                                            Array.Copy(lastIdxInxBuf, 25, tmpAdoIndexBuffer, 1, 4); //copy last position
                                            byte[] lastAudioLengthBytes = new byte[4];
                                            Array.Copy(lastIdxInxBuf, 29, lastAudioLengthBytes, 0, 4);
                                            Array.Copy(ConvertFunction.ConvertNumToLEHex(audioBuffer.Length + ConvertFunction.ToFourCC(lastAudioLengthBytes), 4), 0, tmpAdoIndexBuffer, 5, 4); //length
                                        }
                                    }

                                    // Overwrites bytes 24 to 32 of the newest entry in place. The
                                    // buffered array is the entry itself, so nothing needs
                                    // re-adding.
                                    bufferWriter.AddIndexAudioBuffer(tmpAdoIndexBuffer);
                                    bufferWriter.AddAudioBuffer(audioBuffer);
                                    // The audio position advances whether or not a slot was
                                    // written.
                                    adoPosition += audioBuffer.Length;

                                    audioData = null;
                                    tmpAdoIndexBuffer = null;
                                    #endregion
                                }
                                // Yields the rest of the time slice before the next packet.
                                Thread.Sleep(0);
                            }
                        }//while(true)
                    }
                    catch (Exception ex)
                    {
                        // A failure inside the loop is logged and ends the loop; the final flush
                        // and file closing below still run.
                        eventLog1.WriteEntry("DevicesRecorder.cs Error :" + ex.Message + "\n" + ex.StackTrace, EventLogEntryType.Information, 101);
                        if (syncWriter != null && Monitor.TryEnter(syncWriter, 100))
                            Monitor.Exit(syncWriter);
                    }
                    #endregion

                    #region //write last data
                    // Last flush of whatever the buffers still hold. When the shared lock cannot
                    // be had within a second, that data is not written.
                    if (syncWriter == null)
                    {
                        bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                    }
                    else if (Monitor.TryEnter(syncWriter, 1000))
                    {
                        bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                        Monitor.Exit(syncWriter);
                    }
                    #endregion

                    // Closed before the segment files; only the list file is known to be open on
                    // every path that reaches here.
                    fList.Close();
                    fList = null;

                    if (fIndex != null)
                    {
                        fIndex.Close();
                        fIndex = null;
                    }
                    if (fRec != null)
                    {
                        fRec.Close();
                        fRec = null;
                    }
                    if (fAudio != null)
                    {
                        fAudio.Close();
                        fAudio = null;
                    }
                    dvs.ReleaseDeviceDataContainer(ref dataContainer);
                    // Disposed on every normal end; InitRecParams creates a new one on the next
                    // start.
                    m_dSpace.Dispose();
                    // endThreadEvent comes before the notifications, so StopRecord callers resume
                    // while subscribers are still being told of the stop.
                    endThreadEvent.Set();
                    stopStateEventHandle.Set();
                    // Only a self-stop for lack of space raises the disk-full event, not a stop
                    // requested through StopRecord.
                    if (recSegmentOverflow)
                    {
                        fullDiskEventHandle.Set();
                    }
                }
                catch (Exception e)
                {
                    // Failures outside the loop, such as opening a segment file, end the thread
                    // through EndRecThreadOnError so that StopRecord still returns.
                    eventLog1.WriteEntry("DevicesRecorder.cs Error (out):" + e.Message + "\n" + e.StackTrace, EventLogEntryType.Information, 100);
                    EndRecThreadOnError(ref dataContainer);
                }
            }
            /// <summary>
            /// Alarm-mode worker. Start-up and file handling match the continuous worker, but while
            /// no alarm is active, frames wait in a queue trimmed to the pre-alarm window. An alarm
            /// frame writes the queue first, then frames go straight to the buffers while the alarm
            /// lasts. The end of an alarm flushes and starts a new session, and audio counts as
            /// alarm data only while video is being written live.
            /// </summary>
            private void AlarmTriggerRecThread()
            {
                DeviceDataContainer dataContainer = null;
                try
                {
                    // As in continuous mode, the start notification fires before any format or
                    // file check.
                    startStateEventHandle.Set();
                    //wait checking result supported image format
                    CamImageSupportFormat useDecoderType = CamImageSupportFormat.UNKNOW;
                    while (true)
                    {
                        // A stop during the format wait ends the thread with no files opened, as
                        // in continuous mode.
                        if (stopEvent.WaitOne(0, false))
                        {
                            endThreadEvent.Set();
                            stopStateEventHandle.Set();
                            return;
                        }

                        useDecoderType = dvs.GetCheckResult().supImageFormat;
                        if (useDecoderType != CamImageSupportFormat.UNKNOW)
                            break;
                        else
                            Thread.Sleep(200);
                    }

                    bool recSegmentOverflow = false;
                    dataContainer = dvs.CreateDeviceDataContainer(DeviceDataContainer.AcceptDataType.All);
                    dataContainer.FullData = true; //used for recorder

                    //the file path of the select list file 
                    string selectList = Path.Combine(mRecordSubPath, mChannelID.ToString() + ".exl");
                    //declare file path string for indexfile/recordfile
                    string recordIndex = null, recordMedia = null, recordAudio = null;//real file path string
                    //the segment varible
                    UInt16 activeSegment = 0;
                    UInt16 activeSession = 0;

                    UInt32 recordID = 0;
                    // Pre-alarm queue of DeviceData packets, oldest first, holding video and audio
                    // together; a switch of video format empties it.
                    Queue recBufferQueue = new Queue();
                    bool isFirstEntryPoint = true;

                    FileMode fmode = FileMode.OpenOrCreate;

                    #region //prepare list file
                    try
                    {
                        if (!File.Exists(selectList))
                        {
                            fList = new FileStream(selectList, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                            WriteListFileHeader(ref fList, dvs.GetDeviceInfo());
                            fmode = FileMode.Create;
                        }
                        else
                        {
                            if (fList == null)
                                fList = new FileStream(selectList, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                            WriteListFileHeader(ref fList, dvs.GetDeviceInfo());
                            // Resume rule as in continuous mode: the last record gives the segment
                            // and the next session number.
                            if (fList.Length >= 80)
                            {
                                fList.Seek(-LIST_FILE_RECORD_LENGTH, SeekOrigin.End);
                                activeSegment = (UInt16)(fList.ReadByte() + (fList.ReadByte() << 8));
                                activeSession = (UInt16)(fList.ReadByte() + (fList.ReadByte() << 8) + 1);
                                fmode = FileMode.OpenOrCreate;
                            }
                            else
                                fmode = FileMode.Create;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Unlike the continuous worker, nothing is logged here; the outer catch
                        // logs the rethrown error.
                        throw new Exception("Error: " + ex.Message);
                    }
                    #endregion

                    #region //if is to rec startup
                    //Control the state in this place.

                    if (RecDiskInfo.GetDirectoryFilesSize(mRecordSubPath) >= GetMaxRecSize() ||
                        m_dSpace.GetDiskFreeSpace() <= mSafeDiskSize)//check folder size before open first seg file
                    {
                        if (mbOverWrite)
                        {
                            int iSegment = GetFirstSegment(ref fList);
                            if (iSegment >= 0)
                            {
                                UInt16 delSegment = (ushort)iSegment;
                                OnRecFileDeleting(delSegment);

                                // As at startup in continuous mode, OnRecFileDeleted below is
                                // raised even when this lock was not obtained.
                                if (Monitor.TryEnter(syncOverWrite, 1000))
                                {
                                    pauseOverwriteFileEvent.WaitOne();

                                    RemoveListFileRecord(ref fList, delSegment);//trim one line of record
                                    DelSegmentRefFiles(delSegment);//delete ref files of the segment
                                    if (activeSegment == delSegment)
                                    {
                                        activeSession = 0;
                                    }
                                    Monitor.Exit(syncOverWrite);
                                }
                                OnRecFileDeleted(delSegment);
                            }
                        }
                        else
                        {
                            //stop recorder usually for no overwrite case
                            stopEvent.Set();
                            recSegmentOverflow = true;
                        }
                    }
                    else if (RecDiskInfo.GetSegmentTotalSize(mRecordSubPath, mChannelID, activeSegment) >= mMaxSegmentSize)
                    //check seg file size before open first seg file
                    {
                        activeSegment = activeSegment >= UInt16.MaxValue ? (ushort)0 : (ushort)(activeSegment + 1);//next
                        activeSession = 0;
                        fmode = FileMode.Create;
                    }

                    //firstly to open index, rec and audio files
                    recordIndex = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + activeSegment.ToString() + ".inx");
                    recordMedia = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + activeSegment.ToString() + ".rec");
                    recordAudio = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + activeSegment.ToString() + ".awv");
                    fIndex = new FileStream(recordIndex, fmode, FileAccess.ReadWrite, FileShare.Read);
                    fRec = new FileStream(recordMedia, fmode, FileAccess.Write, FileShare.Read);
                    fAudio = new FileStream(recordAudio, fmode, FileAccess.Write, FileShare.Read);

                    if (!stopEvent.WaitOne(0, false))
                    {
                        if (fIndex.Length >= IDX_FILE_RECORD_LENGTH)
                        {
                            fIndex.Seek(-IDX_FILE_RECORD_LENGTH, SeekOrigin.End);
                            // Record numbering resumes after the last stored index entry, read
                            // little-endian, exactly as in continuous mode.
                            recordID = (UInt32)(fIndex.ReadByte() + (fIndex.ReadByte() << 8) + (fIndex.ReadByte() << 16) + (fIndex.ReadByte() << 24) + 1);
                        }

                        fList.Seek(0, SeekOrigin.End);
                        fIndex.Seek(0, SeekOrigin.End);
                        fRec.Seek(0, SeekOrigin.End);
                        fAudio.Seek(0, SeekOrigin.End);
                    }
                    #endregion

                    #region //after op begin mouding, that playing
                    long lastSizeCheckTicks = DateTime.Now.Ticks;
                    byte sessionFormat = 0;
                    byte[] mpeg4HeaderBuffer = null;
                    // True once a live video frame has been written during the current alarm. It
                    // makes audio count as alarm data and tells the no-alarm branch that an alarm
                    // has just ended.
                    bool isRealSended = false;
                    int actImage_width = -1;
                    int actImage_height = -1;
                    bool audioEnable = dvs.GetCheckResult().bAudioEnable && dvs.GetDeviceInfo().Connect_Mode == DeviceInfo.ConnectMode.LAN;
                    DateTime recLastWrittenTime = DateTime.MinValue;
                    RecBufferWriter bufferWriter = new RecBufferWriter();
                    long recPosition = fRec.Position;
                    long adoPosition = fAudio.Position;
                    // Unlike the continuous loop there is no catch around this loop, so a failure
                    // skips the final flush and goes to EndRecThreadOnError.
                    while (true)
                    {
                        if (stopEvent.WaitOne(0, false)) break;

                        // Null on timeout; the pass then does nothing and the stop check runs
                        // again.
                        DeviceData dvsData = dataContainer.GetData(this.miTimedOutSeconds * 1000);
                        if (dvsData != null)
                        {
                            StreamContentType streamContentType = dvsData.GetDataType();

                            bool isAnyAlarm = false;
                        
                            // Which alarms count depends on the flags: both set accepts any alarm,
                            // one set accepts only that kind. Audio has no alarm state of its own.
                            if (streamContentType != StreamContentType.Audio)
                            {
                                if (IncludeMotionAlarmRec && IncludeSensorAlarmRec)
                                    isAnyAlarm = dvsData.IsAlarm();
                                else if (IncludeMotionAlarmRec)
                                    isAnyAlarm = dvsData.IsMotionAlarm();
                                else if (IncludeSensorAlarmRec)
                                    isAnyAlarm = dvsData.IsSensorAlarm();
                            }
                            else
                            {
                                // Audio follows the last video decision: written live during an
                                // alarm, queued otherwise.
                                isAnyAlarm = isRealSended;
                            }
                            
                            #region //media queue task
                            if (streamContentType == StreamContentType.MPEG4)
                            {
                                // Switching from MJPEG to MPEG-4 drops the queued MJPEG frames and
                                // forgets the frame size.
                                if (sessionFormat == 2 && recBufferQueue.Count > 0)
                                {
                                    recBufferQueue.Clear();
                                    actImage_width = -1;
                                    actImage_height = -1;
                                }
                                sessionFormat = 1;

                                MPEG4NetData mp4Data = (MPEG4NetData)dvsData.GetNetData();
                                if (mp4Data.GetFrameType() == MPEG4FrameType.MPEG4_I)
                                {
                                    //store mpeg4 header for combining I-frame data
                                    if (isAnyAlarm == false)
                                    {
                                        // Outside an alarm, each full I-frame empties the queue,
                                        // so the queue starts at the newest I-frame once this
                                        // frame is added.
                                        recBufferQueue.Clear();
                                    }
                                    else if (mpeg4HeaderBuffer != null)
                                    {
                                        // During an alarm each later full I-frame starts a new
                                        // session, as in continuous mode.
                                        activeSession += 1; //change exec sequence in surveillance
                                        isFirstEntryPoint = true;
                                    }
                                    mpeg4HeaderBuffer = new byte[VOL_LENGTH];
                                    Array.Copy(mp4Data.GetNetBuffer(), mpeg4HeaderBuffer, mpeg4HeaderBuffer.Length);
                                }
                            }
                            else if (streamContentType == StreamContentType.MJPEG)
                            {
                                // Switching to MJPEG drops queued MPEG-4 frames so one drained
                                // queue never writes both formats.
                                if (sessionFormat == 1)
                                    recBufferQueue.Clear();
                                sessionFormat = 2;

                                MJPEGNetData jpegData = (MJPEGNetData)dvsData.GetNetData();
                                int image_width = jpegData.JpegHeaderInfo.ImageWidth;
                                int image_height = jpegData.JpegHeaderInfo.ImageHeight;
                                // Resolution change: outside an alarm the queue is emptied; during
                                // an alarm a new session starts.
                                if (!isFirstEntryPoint)
                                {
                                    if (image_width != actImage_width || image_height != actImage_height)
                                    {
                                        if (!isAnyAlarm)
                                        {
                                            recBufferQueue.Clear();
                                        }
                                        else
                                        {
                                            activeSession += 1; //change exec sequence in surveillance
                                            isFirstEntryPoint = true;
                                        }
                                    }
                                }
                                actImage_width = image_width;
                                actImage_height = image_height;
                                jpegData = null;
                            }
                            #endregion

                            // No alarm on this packet: it is queued, and if an alarm was being
                            // written until now, that session is closed first.
                            if (!isAnyAlarm)
                            {
                                #region //keep the data before alarm in queue
                                // The alarm has just ended: everything buffered is flushed, and
                                // the next written frame will open a new session.
                                if (isRealSended)
                                {
                                    //write and empty left buffer 
                                    if (syncWriter == null)
                                    {
                                        bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                    }
                                    else if (Monitor.TryEnter(syncWriter, 1000))
                                    {
                                        bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                        Monitor.Exit(syncWriter);
                                    }
                                    recPosition = fRec.Position;
                                    adoPosition = fAudio.Position;
                                    recLastWrittenTime = dvsData.ImageDateTime;

                                    activeSession += 1; //change exec sequence in surveillance
                                    isFirstEntryPoint = true;
                                }

                                //drop the queued data older than the seconds to record before alarm
                                while (recBufferQueue.Count > 0 &&
                                    (dvsData.ImageDateTime.Ticks - ((DeviceData)recBufferQueue.Peek()).ImageDateTime.Ticks) / (float)TimeSpan.TicksPerSecond + 1 > miBeferRecSeconds)
                                {
                                    // Pre-alarm trimming drops the head while its age plus one
                                    // second exceeds the window. With 5 seconds, a head 4.5 s
                                    // older than this packet gives 5.5 > 5 and is dropped; one 3.9
                                    // s older gives 4.9 and stays.
                                    recBufferQueue.Dequeue();
                                }
                                // Audio outside an alarm is queued too, so it replays together
                                // with the video around it.
                                recBufferQueue.Enqueue(dvsData);
                                isRealSended = false;
                                #endregion
                            }
                            else
                            {
                                // Alarm start: the queue is drained oldest first through the same
                                // steps as live frames but without segment checks, so the
                                // pre-alarm footage lands before this frame.
                                if (isFirstEntryPoint)
                                {
                                    //both jpeg and mpeg4 must be handled beginning from here
                                    while (recBufferQueue.Count > 0)
                                    {
                                        // Each queued packet is replayed once; dequeuing also
                                        // frees the queue while the alarm lasts.
                                        DeviceData qdvsData = (DeviceData)recBufferQueue.Dequeue();
                                        StreamContentType qstreamContentType = qdvsData.GetDataType();
                                        if (qstreamContentType == StreamContentType.MJPEG || qstreamContentType == StreamContentType.MPEG4)
                                        {
                                            #region //media task
                                            if (recLastWrittenTime == DateTime.MinValue)
                                                recLastWrittenTime = qdvsData.ImageDateTime;

                                            DateTime imageDateTime = qdvsData.ImageDateTime;
                                            int contLength = 0;
                                            byte mp4FrameType = 3;
                                            int image_width = 0;
                                            int image_height = 0;

                                            if (qstreamContentType == StreamContentType.MPEG4)
                                            {
                                                MPEG4NetData mp4Data = (MPEG4NetData)qdvsData.GetNetData();
                                                if (isFirstEntryPoint)
                                                {
                                                    // As with live frames, queued P-frames are skipped
                                                    // until an I-frame opens the session; continue moves
                                                    // on to the next queued packet.
                                                    if (mp4Data.GetFrameType() == MPEG4FrameType.MPEG4_P)
                                                    {
                                                        continue;
                                                    }
                                                    else if (mp4Data.GetFrameType() == MPEG4FrameType.MPEG4_I_NoHeader)
                                                    {
                                                        byte[] tmpBuffer = qdvsData.GetNetData().GetNetBuffer();
                                                        byte[] newTmpBuffer = new byte[VOL_LENGTH + tmpBuffer.Length];
                                                        //copy MPEG4 Header From 'mpeg4HeaderBuffer' to newTmpBuffer
                                                        Array.Copy(mpeg4HeaderBuffer, newTmpBuffer, VOL_LENGTH);
                                                        Array.Copy(tmpBuffer, 0, newTmpBuffer, VOL_LENGTH, tmpBuffer.Length);

                                                        mp4Data.SetNetBuffer(newTmpBuffer, MPEG4FrameType.MPEG4_I);
                                                    
                                                        tmpBuffer = null;
                                                        newTmpBuffer = null;
                                                    }

                                                }
                                                sessionFormat = 1;
                                                contLength = mp4Data.GetContentLength();
                                                mp4FrameType = (byte)mp4Data.GetFrameType();
                                                if (isFirstEntryPoint)
                                                {
                                                    image_width = mp4Data.GetImageWidth();
                                                    image_height = mp4Data.GetImageHeight();
                                                }
                                                mp4Data = null;
                                            }
                                            else
                                            {
                                                sessionFormat = 2;
                                                MJPEGNetData jpegData = (MJPEGNetData)qdvsData.GetNetData();
                                                contLength = jpegData.GetContentLength();
                                                mp4FrameType = 3; //fixed to 3

                                                // Only the frame that opens the session needs its
                                                // size for the list record.
                                                if (isFirstEntryPoint)
                                                {
                                                    image_width = jpegData.JpegHeaderInfo.ImageWidth;
                                                    image_height = jpegData.JpegHeaderInfo.ImageHeight;
                                                }
                                                jpegData = null;
                                            }

                                            #region 
                                            // Same flush rule as for live frames, so a long
                                            // pre-alarm queue is written in several flushes.
                                            if (bufferWriter.inxBufferTotLength + bufferWriter.recBufferTotLength + bufferWriter.adoBufferTotLength > 3 * 1024 * 1024
                                                || imageDateTime.Ticks - recLastWrittenTime.Ticks >= 5 * TimeSpan.TicksPerSecond)
                                            {
                                                if (syncWriter == null)
                                                {
                                                    bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                                }
                                                else if (Monitor.TryEnter(syncWriter, 1000))
                                                {
                                                    bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                                    Monitor.Exit(syncWriter);
                                                }
                                                recPosition = fRec.Position;
                                                adoPosition = fAudio.Position;
                                                recLastWrittenTime = imageDateTime;
                                            }
                                            #endregion

                                            #region//if the first entry point then write record to list file and sync timestamp
                                            // The first written queued frame opens the session,
                                            // and its timestamp and record ID go into the list
                                            // record.
                                            if (isFirstEntryPoint)
                                            {
                                                WriteListFileRec(ref fList, activeSegment, activeSession, sessionFormat,
                                                    recordID, imageDateTime, image_width, image_height);
                                                fList.Flush();//flush it become visible to other thread
                                                isFirstEntryPoint = false;  //set first entry point flag 
                                            }
                                            #endregion

                                            if (audioEnable && qdvsData.NoSoundCount > 45)
                                            {
                                                audioEnable = false;
                                            }
                                            #region//write index file and record file
                                            byte[] idxBuffer = TransferIndexRecBuffer(recordID, activeSession, mp4FrameType,
                                                imageDateTime, recPosition, contLength,
                                                qdvsData.IsMotionAlarm(), qdvsData.IsSensorAlarm(), audioEnable);


                                            bufferWriter.AddIndexBuffer(idxBuffer);
                                            idxBuffer = null;
                                            bufferWriter.AddRecBuffer(qdvsData.GetNetData().GetNetBuffer());
                                            recPosition += contLength;
                                            #endregion

                                            recordID += 1;
                                            #endregion
                                        }
                                        else if (qstreamContentType == StreamContentType.Audio)
                                        {
                                            #region audio wave data writing task
                                            // Queued audio before the first written video frame is
                                            // dropped, since no index entry exists yet to hold its
                                            // slot.
                                            if (isFirstEntryPoint)
                                                continue;

                                            if (!audioEnable)
                                                audioEnable = true;

                                            AudioNetData audioData = (AudioNetData)qdvsData.GetNetData();
                                            byte[] audioBuffer = null;
                                            if (qdvsData.IsHeaderMULaw())
                                            {// Remove the RIFF header from file buffer
                                                audioBuffer = FilterMULawHeader(audioData.GetNetBuffer());
                                            }
                                            else // Only Raw Data
                                            {
                                                audioBuffer = audioData.GetNetBuffer();
                                            }

                                            byte[] tmpAdoIndexBuffer = new byte[9];
                                            byte[] lastIdxInxBuf = bufferWriter.GetLastBufferIndex();
                                            if (lastIdxInxBuf != null)
                                            {
                                                if (lastIdxInxBuf[24] == 0)
                                                {
                                                    tmpAdoIndexBuffer[0] = 1; //format == 1
                                                    Array.Copy(ConvertFunction.ConvertNumToLEHex((int)adoPosition, 4), 0, tmpAdoIndexBuffer, 1, 4); //position
                                                    Array.Copy(ConvertFunction.ConvertNumToLEHex(audioBuffer.Length, 4), 0, tmpAdoIndexBuffer, 5, 4); //length
                                                }
                                                else
                                                {
                                                    tmpAdoIndexBuffer[0] = lastIdxInxBuf[24]; //copy last format
                                                    Array.Copy(lastIdxInxBuf, 25, tmpAdoIndexBuffer, 1, 4); //copy last position
                                                    byte[] lastAudioLengthBytes = new byte[4];
                                                    Array.Copy(lastIdxInxBuf, 29, lastAudioLengthBytes, 0, 4);
                                                    Array.Copy(ConvertFunction.ConvertNumToLEHex(audioBuffer.Length + ConvertFunction.ToFourCC(lastAudioLengthBytes), 4), 0, tmpAdoIndexBuffer, 5, 4); //length
                                                }
                                            }

                                            bufferWriter.AddIndexAudioBuffer(tmpAdoIndexBuffer);
                                            bufferWriter.AddAudioBuffer(audioBuffer);
                                            adoPosition += audioBuffer.Length;
                                        
                                            audioData = null;
                                            tmpAdoIndexBuffer = null;
                                            #endregion
                                        }
                                    }//while(recBufferQueue.Count > 0)
                                }

                                #region//regular media task
                                // Live write of the current frame after any drained queue,
                                // following the same steps as the continuous worker.
                                if (streamContentType == StreamContentType.MJPEG || streamContentType == StreamContentType.MPEG4)
                                {
                                    if (recLastWrittenTime == DateTime.MinValue)
                                        recLastWrittenTime = dvsData.ImageDateTime;

                                    DateTime imageDateTime = dvsData.ImageDateTime;
                                    int contLength = 0;
                                    byte mp4FrameType = 3;
                                    bool isGopEnd = true;
                                    int image_width = 0;
                                    int image_height = 0;

                                    if (streamContentType == StreamContentType.MPEG4)
                                    {
                                        MPEG4NetData mp4Data = (MPEG4NetData)dvsData.GetNetData();
                                        if (isFirstEntryPoint)
                                        {
                                            if (mp4Data.GetFrameType() == MPEG4FrameType.MPEG4_P)
                                            {
                                                // Skips the rest of the pass and leaves isRealSended
                                                // unchanged, so an alarm that starts on a P-frame
                                                // with no usable queue writes nothing until an
                                                // I-frame.
                                                continue;
                                            }
                                            else if (mp4Data.GetFrameType() == MPEG4FrameType.MPEG4_I_NoHeader)
                                            {
                                                byte[] tmpBuffer = dvsData.GetNetData().GetNetBuffer();
                                                byte[] newTmpBuffer = new byte[VOL_LENGTH + tmpBuffer.Length];
                                                //copy MPEG4 Header From 'mpeg4HeaderBuffer' to newTmpBuffer
                                                Array.Copy(mpeg4HeaderBuffer, newTmpBuffer, VOL_LENGTH);
                                                Array.Copy(tmpBuffer, 0, newTmpBuffer, VOL_LENGTH, tmpBuffer.Length);

                                                mp4Data.SetNetBuffer(newTmpBuffer, MPEG4FrameType.MPEG4_I);

                                                tmpBuffer = null;
                                                newTmpBuffer = null;
                                            }
                                        }

                                        sessionFormat = 1;
                                        contLength = mp4Data.GetContentLength();
                                        mp4FrameType = (byte)mp4Data.GetFrameType();
                                        // GOP end is computed as in continuous mode and gates the
                                        // segment checks below.
                                        isGopEnd = ((mp4Data.GopIndex == (mp4Data.GetFrameRate() - 1)) ? true : false);
                                        if (isFirstEntryPoint)
                                        {
                                            image_width = mp4Data.GetImageWidth();
                                            image_height = mp4Data.GetImageHeight();
                                        }
                                        mp4Data = null;
                                    }
                                    else
                                    {
                                        sessionFormat = 2;
                                        MJPEGNetData jpegData = (MJPEGNetData)dvsData.GetNetData();
                                        contLength = jpegData.GetContentLength();
                                        mp4FrameType = 3; //fixed to 3

                                        if (isFirstEntryPoint)
                                        {
                                            image_width = jpegData.JpegHeaderInfo.ImageWidth;
                                            image_height = jpegData.JpegHeaderInfo.ImageHeight;
                                        }
                                        jpegData = null;
                                    }

                                    #region 
                                    // Same three-megabyte and five-second flush rule as the
                                    // continuous worker.
                                    if (bufferWriter.inxBufferTotLength + bufferWriter.recBufferTotLength + bufferWriter.adoBufferTotLength > 3 * 1024 * 1024
                                        || imageDateTime.Ticks - recLastWrittenTime.Ticks >= 5 * TimeSpan.TicksPerSecond)
                                    {
                                        if (syncWriter == null)
                                        {
                                            bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                        }
                                        else if (Monitor.TryEnter(syncWriter, 1000))
                                        {
                                            bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                            Monitor.Exit(syncWriter);
                                        }
                                        recPosition = fRec.Position;
                                        adoPosition = fAudio.Position;
                                        recLastWrittenTime = imageDateTime;
                                    }
                                    #endregion

                                    #region//if the first entry point then write record to list file and sync timestamp
                                    if (isFirstEntryPoint)
                                    {
                                        WriteListFileRec(ref fList, activeSegment, activeSession, sessionFormat,
                                            recordID, imageDateTime, image_width, image_height);
                                        fList.Flush();//flush it become visible to other thread
                                        isFirstEntryPoint = false;  //set first entry point flag 
                                    }
                                    #endregion

                                    if (audioEnable && dvsData.NoSoundCount > 45)
                                    {
                                        audioEnable = false;
                                    }
                                    #region//write index file and record file
                                    byte[] idxBuffer = TransferIndexRecBuffer(recordID, activeSession, mp4FrameType,
                                        imageDateTime, recPosition, contLength,
                                        dvsData.IsMotionAlarm(), dvsData.IsSensorAlarm(), audioEnable);
                                    bufferWriter.AddIndexBuffer(idxBuffer);
                                    idxBuffer = null;
                                    bufferWriter.AddRecBuffer(dvsData.GetNetData().GetNetBuffer());
                                    recPosition += contLength;
                                    #endregion

                                    recordID += 1;

                                    #region//judge if to close and create new segment file
                                    // Segment checks run only for live alarm frames; queued frames
                                    // never trigger them.
                                    if (lastSizeCheckTicks + 5 * System.TimeSpan.TicksPerSecond <= System.DateTime.Now.Ticks)
                                    {
                                        if (isGopEnd)
                                        {
                                            // Same capacity test and overwrite handling as the
                                            // continuous worker, applied during an alarm.
                                            if (RecDiskInfo.GetDirectoryFilesSize(mRecordSubPath) >= GetMaxRecSize() ||
                                                m_dSpace.GetDiskFreeSpace() <= mSafeDiskSize)
                                            {
                                                if (syncWriter == null)
                                                {
                                                    bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                                }
                                                else if (Monitor.TryEnter(syncWriter, 1000))
                                                {
                                                    bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                                    Monitor.Exit(syncWriter);
                                                }

                                                if (mbOverWrite)
                                                {
                                                    int iSegment = GetFirstSegment(ref fList);
                                                    if (iSegment >= 0)
                                                    {
                                                        UInt16 delSegment = (ushort)iSegment;
                                                        OnRecFileDeleting(delSegment);
                                                        if (Monitor.TryEnter(syncOverWrite, 1000))
                                                        {
                                                            pauseOverwriteFileEvent.WaitOne();
                                                            RemoveListFileRecord(ref fList, delSegment);//trim one line of record

                                                            // Deleting the active segment recreates its files
                                                            // empty, exactly as in continuous mode.
                                                            if (activeSegment == iSegment)
                                                            {
                                                                fIndex.Close();
                                                                fRec.Close();
                                                                fAudio.Close();
                                                                fIndex.Dispose();
                                                                fRec.Dispose();
                                                                fAudio.Dispose();
                                                                fIndex = null;
                                                                fRec = null;
                                                                fAudio = null;

                                                                DelSegmentRefFiles(delSegment);//delete ref files of the segment

                                                                activeSession = 0;
                                                                recordID = 0;
                                                                isFirstEntryPoint = true;

                                                                fIndex = new FileStream(recordIndex, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                                                                fRec = new FileStream(recordMedia, FileMode.Create, FileAccess.Write, FileShare.Read);
                                                                fAudio = new FileStream(recordAudio, FileMode.Create, FileAccess.Write, FileShare.Read);
                                                                recPosition = fRec.Position;
                                                                adoPosition = fAudio.Position;
                                                                recLastWrittenTime = DateTime.MinValue;
                                                            }
                                                            else
                                                            {
                                                                DelSegmentRefFiles(delSegment);//delete ref files of the segment
                                                            }
                                                            Monitor.Exit(syncOverWrite);
                                                            OnRecFileDeleted(delSegment);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    //stop recorder usually for no overwrite case
                                                    stopEvent.Set();
                                                    recSegmentOverflow = true;
                                                }
                                            }
                                            else if (fRec.Length + fAudio.Length + fIndex.Length >= mMaxSegmentSize)
                                            {
                                                if (syncWriter == null)
                                                {
                                                    bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                                }
                                                else if (Monitor.TryEnter(syncWriter, 1000))
                                                {
                                                    bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                                                    Monitor.Exit(syncWriter);
                                                }

                                                fIndex.Close();
                                                fRec.Close();
                                                fAudio.Close();

                                                // 65535 wraps to 0.
                                                activeSegment = activeSegment >= UInt16.MaxValue ? (ushort)0 : (ushort)(activeSegment + 1);
                                                activeSession = 0;
                                                recordID = 0;
                                                isFirstEntryPoint = true;

                                                recordIndex = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + activeSegment.ToString() + ".inx");
                                                recordMedia = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + activeSegment.ToString() + ".rec");
                                                recordAudio = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + activeSegment.ToString() + ".awv");

                                                fIndex = new FileStream(recordIndex, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                                                fRec = new FileStream(recordMedia, FileMode.Create, FileAccess.Write, FileShare.Read);
                                                fAudio = new FileStream(recordAudio, FileMode.Create, FileAccess.Write, FileShare.Read);
                                                recPosition = fRec.Position;
                                                adoPosition = fAudio.Position;
                                                recLastWrittenTime = DateTime.MinValue;
                                            }
                                            // Reset only after a check at a GOP end, as in
                                            // continuous mode.
                                            lastSizeCheckTicks = System.DateTime.Now.Ticks;
                                        }
                                    }
                                    #endregion
                                    // Marks that live video was written in this alarm, so the next
                                    // packet without an alarm closes the session.
                                    isRealSended = true;
                                }
                                else if (streamContentType == StreamContentType.Audio)
                                {
                                    #region audio wave data writing task
                                    // During an alarm audio is written straight away, filling the
                                    // audio slot of the newest buffered entry.
                                    if (!audioEnable)
                                        audioEnable = true;

                                    AudioNetData audioData = (AudioNetData)dvsData.GetNetData();
                                    byte[] audioBuffer = null;
                                    if (dvsData.IsHeaderMULaw())
                                    {// Remove the RIFF header from file buffer
                                        audioBuffer = FilterMULawHeader(audioData.GetNetBuffer());
                                    }
                                    else // Only Raw Data
                                    {
                                        audioBuffer = audioData.GetNetBuffer();
                                    }

                                    byte[] tmpAdoIndexBuffer = new byte[9];
                                    byte[] lastIdxInxBuf = bufferWriter.GetLastBufferIndex();
                                    if (lastIdxInxBuf != null)
                                    {
                                        if (lastIdxInxBuf[24] == 0)
                                        {
                                            tmpAdoIndexBuffer[0] = 1; //format == 1
                                            Array.Copy(ConvertFunction.ConvertNumToLEHex((int)adoPosition, 4), 0, tmpAdoIndexBuffer, 1, 4); //position
                                            Array.Copy(ConvertFunction.ConvertNumToLEHex(audioBuffer.Length, 4), 0, tmpAdoIndexBuffer, 5, 4); //length
                                        }
                                        else
                                        {
                                            tmpAdoIndexBuffer[0] = lastIdxInxBuf[24]; //copy last format
                                            Array.Copy(lastIdxInxBuf, 25, tmpAdoIndexBuffer, 1, 4); //copy last position
                                            byte[] lastAudioLengthBytes = new byte[4];
                                            Array.Copy(lastIdxInxBuf, 29, lastAudioLengthBytes, 0, 4);
                                            Array.Copy(ConvertFunction.ConvertNumToLEHex(audioBuffer.Length + ConvertFunction.ToFourCC(lastAudioLengthBytes), 4), 0, tmpAdoIndexBuffer, 5, 4); //length
                                        }
                                    }

                                    bufferWriter.AddIndexAudioBuffer(tmpAdoIndexBuffer);
                                    bufferWriter.AddAudioBuffer(audioBuffer);
                                    adoPosition += audioBuffer.Length;
                                
                                    audioData = null;
                                    tmpAdoIndexBuffer = null;
                                    #endregion
                                }
                                #endregion
                                Thread.Sleep(0);
                            }
                        }
                    }//while(true)
                    #endregion

                    #region //write last data
                    // Last flush; as in the continuous worker, skipped if the shared lock is not
                    // obtained within a second.
                    if (syncWriter == null)
                    {
                        bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                    }
                    else if (Monitor.TryEnter(syncWriter, 1000))
                    {
                        bufferWriter.WriteToFile(ref fIndex, ref fRec, ref fAudio);
                        Monitor.Exit(syncWriter);
                    }
                    #endregion

                    fList.Close();
                    fList = null; 
                    if (fIndex != null)
                    {
                        fIndex.Close();
                        fIndex = null;
                    }
                    if (fRec != null)
                    {
                        fRec.Close();
                        fRec = null;
                    }
                    if (fAudio != null)
                    {
                        fAudio.Close();
                        fAudio = null;
                    }
                    dvs.ReleaseDeviceDataContainer(ref dataContainer);
                    // Here endThreadEvent is set before m_dSpace is disposed, so StopRecord can
                    // return while that disposal is still pending.
                    endThreadEvent.Set();
                    m_dSpace.Dispose();
                    stopStateEventHandle.Set();
                    if (recSegmentOverflow)
                    {
                        fullDiskEventHandle.Set();
                    }
                }
                catch (Exception e)
                {
                    // Both workers log this outer failure under event ID 100.
                    eventLog1.WriteEntry("DevicesRecorder.cs Error (out):" + e.Message + "\n" + e.StackTrace, EventLogEntryType.Information, 100);
                    EndRecThreadOnError(ref dataContainer);
                }
            }
            /// <summary>
            /// Ends a recording thread that failed as its normal end does: the files it opened are
            /// closed, its container is released so the device's stream is not held up by a full
            /// buffer, and endThreadEvent and the stop notification are set.
            /// </summary>
            private void EndRecThreadOnError(ref DeviceDataContainer dataContainer)
            {
                if (fList != null)
                {
                    fList.Close();
                    fList = null;
                }
                if (fIndex != null)
                {
                    fIndex.Close();
                    fIndex = null;
                }
                if (fRec != null)
                {
                    fRec.Close();
                    fRec = null;
                }
                if (fAudio != null)
                {
                    fAudio.Close();
                    fAudio = null;
                }
                // The container is still null when the failure came before it was created, for
                // example while polling for the image format.
                if (dataContainer != null)
                    dvs.ReleaseDeviceDataContainer(ref dataContainer);
                // m_dSpace was created by InitRecParams before the thread started, so it exists on
                // every path that reaches here.
                m_dSpace.Dispose();
                endThreadEvent.Set();
                stopStateEventHandle.Set();
            }
            /// <summary>
            /// 傳回list file明細中最老的segment
            /// </summary>
            /// <param name="listFilestream">list file</param>
            /// <returns>0~65535；-1 : Fail</returns>
            private int GetFirstSegment(ref FileStream listFileStream)
            {
                int iSegment = -1;
                long position = listFileStream.Position;
                // With fewer than 80 bytes there is no record and -1 is returned. Otherwise bytes
                // 60 and 61 hold the first record's segment, so 02 00 gives 2. The position is
                // restored so the caller's next write still appends.
                if (listFileStream.Length >= 80)
                {
                    listFileStream.Seek(LIST_FILE_HEADER_LENGTH, SeekOrigin.Begin);
                    iSegment = listFileStream.ReadByte() + (listFileStream.ReadByte() << 8);
                }
                listFileStream.Seek(position, SeekOrigin.Begin);
                return iSegment;
            }
            /// <summary>
            /// Removes the contiguous run of records for delSegment that starts at its first
            /// occurrence. It reads the bytes before and after the run, recreates the file with
            /// FileMode.Create and writes both parts back. The stream is replaced, so the caller's
            /// variable, passed by ref, refers to the new stream afterwards. Returns false when the
            /// segment has no record.
            /// </summary>
            private bool RemoveListFileRecord(ref FileStream listFileStream, UInt16 delSegment)
            {
                bool isRemoved = false;
                // A file holding only the header, or less, has no record to remove.
                if (listFileStream.Length <= LIST_FILE_HEADER_LENGTH)
                    return isRemoved;

                byte[] listData;
                long delPosition = 0;
                // Scans record starts at 60, 80, 100 and so on, comparing each record's first two
                // bytes, read little-endian, with the segment.
                for (long index = LIST_FILE_HEADER_LENGTH; index <= listFileStream.Length - 1; index += LIST_FILE_RECORD_LENGTH)
                {
                    listFileStream.Seek(index, SeekOrigin.Begin);
                    if ((listFileStream.ReadByte() + (listFileStream.ReadByte() << 8)) == delSegment)
                    {
                        // ReadByte moved two bytes past the record start, so 2 is subtracted to
                        // get the record's offset.
                        delPosition = listFileStream.Position - 2;
                        break;
                    }
                }
                long lastDelPosition = delPosition;
                // Record offsets are at least 60, so 0 can only mean the segment was not found.
                if (delPosition > 0)
                {
                    // Extends the run over the following records while they have the same segment.
                    // Segments 2, 2, 3 at offsets 60, 80, 100 give a run from 60 to 80, and the
                    // kept tail starts at 100.
                    for (long index = (delPosition + LIST_FILE_RECORD_LENGTH); index <= listFileStream.Length - 1;
                        index += LIST_FILE_RECORD_LENGTH)
                    {
                        listFileStream.Seek(index, SeekOrigin.Begin);
                        int igetSegment = (listFileStream.ReadByte() + (listFileStream.ReadByte() << 8));
                        if (igetSegment != delSegment)
                            break;
                        else
                        {
                            lastDelPosition = listFileStream.Position - 2;
                        }
                    }
                    listFileStream.Seek(0, SeekOrigin.Begin);

                    FsStateObject fsso = new FsStateObject();
                    fsso.fs = listFileStream;
                    fsso.ev = autoREvent;

                    // Everything before the run, header included: delPosition bytes, which is 60
                    // when the first record goes.
                    listData = new byte[delPosition];
                    listFileStream.BeginRead(listData, 0, listData.Length, 
                        new AsyncCallback(ReadFileCallback), fsso);
                    autoREvent.WaitOne();

                    byte[] listTemp = null;
                    // Tail length = file length − (last run record + 20). A 120-byte file whose
                    // run ends at 80 keeps 20 bytes.
                    if (listFileStream.Length - (lastDelPosition + LIST_FILE_RECORD_LENGTH) > 0)
                    {
                        listTemp = new byte[listFileStream.Length - (lastDelPosition + LIST_FILE_RECORD_LENGTH)];
                        listFileStream.Seek(lastDelPosition + LIST_FILE_RECORD_LENGTH, SeekOrigin.Begin);
                        listFileStream.BeginRead(listTemp, 0, listTemp.Length, new AsyncCallback(ReadFileCallback), fsso);
                        autoREvent.WaitOne();
                    } 
                    listFileStream.Close();
                   
                    // Reopening the same name with FileMode.Create empties the file before both
                    // parts are written back.
                    listFileStream = new FileStream(listFileStream.Name, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);

                    FsStateObject fsso2 = new FsStateObject();
                    fsso2.fs = listFileStream;
                    fsso2.ev = autoWEvent;

                    listFileStream.BeginWrite(listData, 0, listData.Length, new AsyncCallback(WriteToFileCallback), fsso2);
                    autoWEvent.WaitOne();
                    if (listTemp != null)
                    {
                        listFileStream.BeginWrite(listTemp, 0, listTemp.Length, new AsyncCallback(WriteToFileCallback), fsso2);
                        autoWEvent.WaitOne();
                    }
                    listFileStream.Flush();//flush it become visible to other thread
                    listTemp = null;
                    isRemoved = true;
                }
                // Left at the end so later records append.
                listFileStream.Seek(0, SeekOrigin.End);
                return isRemoved;
            }

            /// <summary>
            /// Header layout: UTF-8 address at offset 0, cut to 30 bytes; port little-endian at
            /// 30–31; UTF-8 title at 32, cut to 20 bytes; zeros up to the last byte, which is set
            /// to 1. It is written at offset 0, leaving the stream at 60.
            /// </summary>
            private void WriteListFileHeader(ref FileStream listFileStream, DeviceInfo di)
            {
                UTF8Encoding utf8 = new UTF8Encoding();
                listFileStream.Seek(0, SeekOrigin.Begin);
                byte[] listHeaderData = new byte[LIST_FILE_HEADER_LENGTH];
                byte[] addressBytes = utf8.GetBytes(di.IpAddress);
                // A longer address or title is cut at the byte limit, not at a character boundary.
                int addressLength = addressBytes.Length > 30 ? 30 : addressBytes.Length;
                Array.Copy(addressBytes, 0, listHeaderData, 0, addressLength);
                Array.Copy(ConvertFunction.ConvertNumToLEHex(di.Port, 2), 0, listHeaderData, 30, 2);
                byte[] titleBytes = utf8.GetBytes(di.DeviceTitle);
                int titleLength = titleBytes.Length > 20 ? 20 : titleBytes.Length;
                Array.Copy(titleBytes, 0, listHeaderData, 32, titleLength);
                listHeaderData[listHeaderData.Length - 1] = 1;

                FsStateObject fsso = new FsStateObject();
                fsso.fs = listFileStream;
                fsso.ev = autoWEvent;

                listFileStream.BeginWrite(listHeaderData, 0, listHeaderData.Length, new AsyncCallback(WriteToFileCallback), fsso);
                autoWEvent.WaitOne();
                listFileStream.Flush();//flush it become visible to other thread

                listHeaderData = null;
            }
            /// <summary>
            /// Writes one 20-byte record at the current position, which callers keep at the end of
            /// the file; flushing is left to the caller.
            /// </summary>
            private void WriteListFileRec(ref FileStream listFileStream, UInt16 newSegment, UInt16 newSession, byte btSessionFormat, 
                UInt32 newRecordID, DateTime dtImage, int imageWidth, int imageHeight)
            {
                // Width and height take 2 bytes each, little-endian, so 640 is stored as 80 02.
                byte[] listData = new byte[LIST_FILE_RECORD_LENGTH];
                Array.Copy(ConvertFunction.ConvertNumToLEHex(newSegment, 2), 0, listData, 0, 2);
                Array.Copy(ConvertFunction.ConvertNumToLEHex(newSession, 2), 0, listData, 2, 2);
                listData[4] = btSessionFormat;
                Array.Copy(ConvertFunction.ConvertNumToLEHex(newRecordID, 4), 0, listData, 5, 4);
                Array.Copy(ConvertFunction.ConvertNumToLEHex(dtImage.Year, 2), 0, listData, 9, 2);
                listData[11] = ConvertFunction.ConvertNumToLEHex(dtImage.Month, 1)[0];
                listData[12] = ConvertFunction.ConvertNumToLEHex(dtImage.Day, 1)[0];
                listData[13] = ConvertFunction.ConvertNumToLEHex(dtImage.Hour, 1)[0];
                listData[14] = ConvertFunction.ConvertNumToLEHex(dtImage.Minute, 1)[0];
                listData[15] = ConvertFunction.ConvertNumToLEHex(dtImage.Second, 1)[0];
                Array.Copy(ConvertFunction.ConvertNumToLEHex(imageWidth, 2), 0, listData, 16, 2); //image width
                Array.Copy(ConvertFunction.ConvertNumToLEHex(imageHeight, 2), 0, listData, 18, 2); //image height

                FsStateObject fsso = new FsStateObject();
                fsso.fs = listFileStream;
                fsso.ev = autoWEvent;

                listFileStream.BeginWrite(listData, 0, listData.Length, new AsyncCallback(WriteToFileCallback), fsso);
                autoWEvent.WaitOne();

                listData = null;
            }
            /// <summary>
            /// Builds one 33-byte index entry for a frame. The session takes the low two bytes of
            /// its 4-byte form, which is the whole UInt16 in little-endian order, and bytes 24 to
            /// 32 start zeroed for the audio slot.
            /// </summary>
            private byte[] TransferIndexRecBuffer(UInt32 newRecordID, UInt16 newSession, byte mp4FrameType,
                DateTime dtImage, long recPosition, int contLength, bool isMotionAlarm, bool isSensorAlarm, bool audioEnable)
            {
                byte[] idxRecData = new byte[IDX_FILE_RECORD_LENGTH];

                //write index file to 0-4 byte for newRecordID
                Array.Copy(ConvertFunction.ConvertNumToLEHex(newRecordID, 4), 0, idxRecData, 0, 4);
                //write index file to 4-6 byte for newSession
                Array.Copy(ConvertFunction.ConvertNumToLEHex(newSession, 4), 0, idxRecData, 4, 2);
                //write index file to 6-7 byte for mp4FrameType
                idxRecData[6] = (byte)(mp4FrameType);
                //write index file to 7-14 byte for dtImage
                Array.Copy(ConvertFunction.ConvertNumToLEHex(dtImage.Year, 2), 0, idxRecData, 7, 2);
                idxRecData[9] = ConvertFunction.ConvertNumToLEHex(dtImage.Month, 1)[0];
                idxRecData[10] = ConvertFunction.ConvertNumToLEHex(dtImage.Day, 1)[0];
                idxRecData[11] = ConvertFunction.ConvertNumToLEHex(dtImage.Hour, 1)[0];
                idxRecData[12] = ConvertFunction.ConvertNumToLEHex(dtImage.Minute, 1)[0];
                idxRecData[13] = ConvertFunction.ConvertNumToLEHex(dtImage.Second, 1)[0];
                //write index file to 14-18 byte for recPosition
                Array.Copy(ConvertFunction.ConvertNumToLEHex(recPosition, 4), 0, idxRecData, 14, 4);
                //write index file to 18-22 byte for contLength
                Array.Copy(ConvertFunction.ConvertNumToLEHex(contLength, 4), 0, idxRecData, 18, 4);
                //write index file to 22-23 byte for content content flag
                idxRecData[22] = ConvertFunction.ConvertBitsToByte(false, false, isMotionAlarm, isSensorAlarm);
                //write index file to 23-24 byte for others other flag
                idxRecData[23] = ConvertFunction.ConvertBitsToByte(false, false, false, audioEnable);
                //write index file to 24-33 byte for media index reserved
                Array.Copy(ConvertFunction.ConvertNumToLEHex(0, 9), 0, idxRecData, 24, 9);
                return idxRecData;
            }
            /// <summary>
            /// Deletes the segment's three files when present. A missing file is skipped, and a
            /// file opened elsewhere without delete sharing makes File.Delete throw IOException to
            /// the caller.
            /// </summary>
            private void DelSegmentRefFiles(UInt16 segment)
            {
                string idxDelPath = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + segment.ToString() + ".inx");
                string recDelPath = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + segment.ToString() + ".rec");
                string adoDelPath = Path.Combine(mRecordSubPath, mChannelID.ToString() + "-" + segment.ToString() + ".awv");
                if (File.Exists(idxDelPath))
                    File.Delete(idxDelPath);
                if (File.Exists(recDelPath))
                    File.Delete(recDelPath);
                if (File.Exists(adoDelPath))
                    File.Delete(adoDelPath);
            }
            /// <summary>
            /// Strips a RIFF header by finding the "data" chunk tag and keeping what follows the
            /// tag and its 4-byte size. Tags are searched at offsets 38, 42, 46 and so on below
            /// 100, and if none matches the buffer is returned unchanged. With "data" at 50, 58
            /// bytes are dropped, so a 1,058-byte buffer yields 1,000 bytes.
            /// </summary>
            internal static byte[] FilterMULawHeader(byte[] buffer)
            {
                byte[] tmpBuf = null;
                if (Encoding.ASCII.GetString(buffer, 0, 4) == "RIFF")
                {
                    for (int i = 38; i < buffer.Length; i += 4)
                    {
                        // Gives up at offset 100, or when four bytes or fewer remain after the
                        // offset, and returns the buffer as it was.
                        if (i >= 100 || i >= buffer.Length - 4)
                        {
                            tmpBuf = buffer; break;
                        }

                        if (Encoding.ASCII.GetString(buffer, i, 4) == "data")
                        {
                            tmpBuf = new byte[buffer.Length - (i + 8)];
                            Array.Copy(buffer, i + 8, tmpBuf, 0, tmpBuf.Length);  //Remove the RIFF header
                            break;
                        }
                    }
                }
                else
                {
                    // Buffers without a RIFF tag are taken as raw samples and pass through
                    // unchanged.
                    tmpBuf= buffer;
                }
                return tmpBuf;
            }
            #endregion
            #region IDisposable
            /// <summary>
            /// Only unregisters the three thread-pool waits. It neither stops the worker nor closes
            /// files, so StopRecord is needed separately. A second call does nothing because the
            /// handles are set to null.
            /// </summary>
            public void Dispose()
            {
                if (this.RegStartStateHandle != null)
                {
                    this.RegStartStateHandle.Unregister(null);
                    this.RegStartStateHandle = null;
                }
                if (this.RegStopStateHandle != null)
                {
                    this.RegStopStateHandle.Unregister(null);
                    this.RegStopStateHandle = null;
                }
                if (this.RegFullDiskHandle != null)
                {
                    this.RegFullDiskHandle.Unregister(null);
                    this.RegFullDiskHandle = null;
                }
            }
            #endregion

            /// <summary>
            /// RecStateEventArgs - 录影状态更新所需的Event资讯
            /// </summary>
            public class RecStateEventArgs : EventArgs
            {
                private readonly int channelID;
                private readonly bool isRecording;
                /// <summary>
                /// The channel and the new recording state are fixed at construction and cannot be
                /// changed by handlers.
                /// </summary>
                public RecStateEventArgs(int channelID, bool bRecording)
                {
                    this.channelID = channelID;
                    this.isRecording = bRecording;
                }
                public int ChannelID
                {
                    get { return channelID; }
                }
                public bool IsRecording
                {
                    get { return isRecording; }
                }
            }

            /// <summary>
            /// DiskFullEventArgs - Disk容量将满时通知操作人员参考所需的Event资讯
            /// </summary>
            public class DiskFullEventArgs : EventArgs
            {
                private readonly int channelID;
                public DiskFullEventArgs(int channelID)
                {
                    this.channelID = channelID;
                    
                }
                public int ChannelID
                {
                    get { return channelID; }
                }
                
            }
            /// <summary>
            /// RecFileDeletingEventArgs - 录影档案删除的事前通知，以利后续处理例如RTSP串流通知用户端重新开始播放
            /// </summary>
            public class RecFileDeletingEventArgs : EventArgs
            {
                private readonly int channelID;
                private readonly ushort segmentID;
                /// <summary>
                /// All handlers of one deletion share this object. Once any handler sets it true it
                /// stays true for the others and for OnRecFileDeleting.
                /// </summary>
                private bool haveAnyProcessUncompleted;

                public RecFileDeletingEventArgs(int channelID, ushort segmentID)
                {
                    this.channelID = channelID;
                    this.segmentID = segmentID;
                    this.haveAnyProcessUncompleted = false;
                }
                public int ChannelID
                {
                    get { return channelID; }
                }
                public ushort SegmentID
                {
                    get { return segmentID; }
                }
                public bool HaveAnyProcessUncompleted
                {
                    get { return haveAnyProcessUncompleted; }
                    // Assigning false throws even when the flag is already false, so handlers may
                    // only ever set it to true.
                    set
                    {
                        if (value)
                            haveAnyProcessUncompleted = value;
                        else
                            throw new Exception("It can not set haveAnyProcessUncompleted to false");
                    }
                }
            }

            /// <summary>
            /// RecFileDeletedEventArgs - 录影档案删除的结束通知
            /// </summary>
            public class RecFileDeletedEventArgs : EventArgs
            {
                private readonly int channelID;
                private readonly ushort segmentID;
                
                public RecFileDeletedEventArgs(int channelID, ushort segmentID)
                {
                    this.channelID = channelID;
                    this.segmentID = segmentID;
                }
                public int ChannelID
                {
                    get { return channelID; }
                }
                public ushort SegmentID
                {
                    get { return segmentID; }
                }
            }

            /// <summary>
            /// All four delegates receive the NetRecWriter as sender.
            /// </summary>
            public delegate void DiskFullAlarmCallBack(object sender, DiskFullEventArgs e);
            public delegate void RecFileDeletedCallBack(object sender, RecFileDeletedEventArgs e);
            public delegate void RecFileDeletingCallBack(object sender, RecFileDeletingEventArgs e);
            public delegate void RecStateChangedCallBack(object sender, RecStateEventArgs e);
        }
        #endregion

        #region ClassRecBufferWriter
        /// <summary>
        /// Collects index, video and audio chunks in memory and writes each kind as one
        /// concatenated block per flush. Its lists and totals have no locking, so each worker uses
        /// its own instance.
        /// </summary>
        public class RecBufferWriter
        {
            private List<byte[]> inxBufferCollect;
            private List<byte[]> recBufferCollect;
            private List<byte[]> adoBufferCollect;
            /// <summary>
            /// Public running byte totals of each list. The workers read them for the 3 MiB flush
            /// rule, and WriteToFile sets each to 0 after taking its list.
            /// </summary>
            public long inxBufferTotLength;
            public long recBufferTotLength;
            public long adoBufferTotLength;
            
            /// <summary>
            /// One event per stream (index, video, audio), reused on every flush.
            /// </summary>
            private AutoResetEvent[] autoEvents;

            public RecBufferWriter()
            {
                inxBufferCollect = new List<byte[]>();
                recBufferCollect = new List<byte[]>();
                adoBufferCollect = new List<byte[]>();
                inxBufferTotLength = 0;
                recBufferTotLength = 0;
                adoBufferTotLength = 0;

                autoEvents = new AutoResetEvent[] {
					new AutoResetEvent(false),
					new AutoResetEvent(false),
                    new AutoResetEvent(false)
				};
            }
            #region Index Buffer
            /// <summary>
            /// Stores the array itself, not a copy, so later changes to it, such as the audio slot,
            /// are still written.
            /// </summary>
            public void AddIndexBuffer(byte[] buffer)
            {
                inxBufferCollect.Add(buffer);
                inxBufferTotLength += buffer.Length;
            }
            /// <summary>
            /// Overwrites the last 9 bytes of the newest index entry, bytes 24 to 32 of a 33-byte
            /// entry. The length is unchanged, so the total stays the same; with no buffered entry
            /// the slot is dropped.
            /// </summary>
            public void AddIndexAudioBuffer(byte[] buffer)
            {
                if (inxBufferCollect.Count != 0)
                {
                    byte[] lastIxBuf = inxBufferCollect[inxBufferCollect.Count - 1];
                    Array.Copy(buffer, 0, lastIxBuf, lastIxBuf.Length - 9, 9);
                }
            }
            /// <summary>
            /// Returns the live array, so reading its slot and writing through AddIndexAudioBuffer
            /// act on the same bytes.
            /// </summary>
            public byte[] GetLastBufferIndex()
            {
                if (inxBufferCollect.Count == 0)
                {
                    return null;
                }
                return inxBufferCollect[inxBufferCollect.Count - 1];
            }
            #endregion
            #region Recorder Buffer
            /// <summary>
            /// Stores the frame buffer by reference; the worker already advanced recPosition by the
            /// frame's content length.
            /// </summary>
            public void AddRecBuffer(byte[] buffer)
            {
                recBufferCollect.Add(buffer);
                recBufferTotLength += buffer.Length;
            }
            #endregion
            #region Audio Buffer
            public void AddAudioBuffer(byte[] buffer)
            {
                adoBufferCollect.Add(buffer);
                adoBufferTotLength += buffer.Length;
            }
            #endregion
            #region Write To File
            /// <summary>
            /// Does nothing unless all three streams are open and writable, leaving the buffers for
            /// a later call. Otherwise each non-empty list is joined into one array, cleared and
            /// written with BeginWrite; the writes run concurrently, and the method returns once
            /// all have completed. Three 33-byte entries and two frames but no audio give iReg = 2
            /// and a wait on two events.
            /// </summary>
            public void WriteToFile(ref FileStream inxFileStream, ref FileStream recFileStream, ref FileStream adoFileStream)
            {
                if (inxFileStream != null && inxFileStream.CanWrite &&
                    recFileStream != null && recFileStream.CanWrite &&
                    adoFileStream != null && adoFileStream.CanWrite)
                {
                    int iReg = 0;
                    int iEvt = 0;
                    if (inxBufferTotLength > 0)
                        iReg++;
                    if (recBufferTotLength > 0)
                        iReg++;
                    if (adoBufferTotLength > 0)
                        iReg++;
                    // Sized to exactly the writes about to start, since WaitAll rejects null
                    // entries.
                    AutoResetEvent[] afAutoEvents = new AutoResetEvent[iReg];
 
                    if (inxBufferTotLength > 0)
                    {
                        byte[] totalInxBuffer = new byte[inxBufferTotLength];
                        long inxLength = 0;
                        for (int i = 0; i <= inxBufferCollect.Count - 1; i++)
                        {
                            byte[] tmpBuf = inxBufferCollect[i];
                            Array.Copy(tmpBuf, 0, totalInxBuffer, inxLength, tmpBuf.Length);
                            inxLength += tmpBuf.Length;
                            tmpBuf = null;
                        }
                        // The list is cleared once copied; the joined array carries the data to
                        // the pending write.
                        inxBufferCollect.Clear();
                        inxBufferTotLength = 0;

                        FsStateObject fsso1 = new FsStateObject();
                        // Index uses autoEvents[0], video [1] and audio [2], each placed in the
                        // next free slot of afAutoEvents.
                        afAutoEvents[iEvt] = autoEvents[0];
                        fsso1.fs = inxFileStream;
                        fsso1.ev = autoEvents[iEvt];
                        iEvt++;
                        inxFileStream.BeginWrite(totalInxBuffer, 0, totalInxBuffer.Length,
                            new AsyncCallback(WriteToFileCallback), fsso1);
                    }

                    if (recBufferTotLength > 0)
                    {
                        byte[] totalRecBuffer = new byte[recBufferTotLength];
                        long recLength = 0;
                        for (int i = 0; i <= recBufferCollect.Count - 1; i++)
                        {
                            byte[] tmpBuf = recBufferCollect[i];
                            Array.Copy(tmpBuf, 0, totalRecBuffer, recLength, tmpBuf.Length);
                            recLength += tmpBuf.Length;
                            tmpBuf = null;
                        }
                        recBufferCollect.Clear();
                        recBufferTotLength = 0;

                        FsStateObject fsso2 = new FsStateObject();
                        afAutoEvents[iEvt] = autoEvents[1];
                        fsso2.fs = recFileStream;
                        fsso2.ev = afAutoEvents[iEvt];
                        iEvt++;
                        recFileStream.BeginWrite(totalRecBuffer, 0, totalRecBuffer.Length,
                            new AsyncCallback(WriteToFileCallback), fsso2);
                    }

                    if (adoBufferTotLength > 0)
                    {
                        byte[] totalAdoBuffer = new byte[adoBufferTotLength];
                        long adoLength = 0;
                        for (int i = 0; i <= adoBufferCollect.Count - 1; i++)
                        {
                            byte[] tmpBuf = adoBufferCollect[i];
                            Array.Copy(tmpBuf, 0, totalAdoBuffer, adoLength, tmpBuf.Length);
                            adoLength += tmpBuf.Length;
                            tmpBuf = null;
                        }
                        adoBufferCollect.Clear();
                        adoBufferTotLength = 0;

                        FsStateObject fsso3 = new FsStateObject();
                        afAutoEvents[iEvt] = autoEvents[2];
                        fsso3.fs = adoFileStream;
                        fsso3.ev = afAutoEvents[iEvt];
                        adoFileStream.BeginWrite(totalAdoBuffer, 0, totalAdoBuffer.Length,
                            new AsyncCallback(WriteToFileCallback), fsso3);
                    }
                    // WaitAll does not accept an empty array, so the wait is skipped when all
                    // three lists were empty.
                    if (afAutoEvents.Length > 0)
                    {
                        WaitHandle.WaitAll(afAutoEvents);
                    }
                }
            }
            /// <summary>
            /// Completes one write and signals its event. EndWrite runs on the I/O thread, not on
            /// the worker waiting in WaitAll.
            /// </summary>
            private static void WriteToFileCallback(IAsyncResult asyncResult)
            {
                FsStateObject fsso = (FsStateObject)asyncResult.AsyncState;
                fsso.fs.EndWrite(asyncResult);
                fsso.ev.Set();
            }
            #endregion
        }
        #endregion
    }
}
