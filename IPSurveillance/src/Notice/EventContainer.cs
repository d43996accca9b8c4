/*
 * Keeps one process-wide buffer of recent notice events and tells subscribers when an event is
 * added or when one is taken out to make room. Callers get the shared instance through
 * GetInstance, push events with PutData, read a snapshot with GetHistoryData and empty the buffer
 * with ClearAllEvents. PutData, GetHistoryData and ClearAllEvents all take the same lock. Both
 * notifications are raised while that lock is held, so other threads calling these methods wait
 * until every handler returns.
 */
using System;

namespace IPSurveillance.Notice
{
    /// <summary>
    /// 事件观察者，包含一个缓存数据队列
    /// Singleton设计模式
    /// </summary>
    public class EventContainer
    {
        // singleton model
        private static EventContainer mInstance;
        // event buffer
        private BlockingQueue qEventBuffer;

        // Synchronization Objects
        private readonly object syncRead = new object();

        #region add-new event

        public delegate void AddNewCallBack(object sender, EventInfoEventArgs e);

        /// <summary>
        /// Wraps the event that PutData has just stored so that AddNew subscribers receive it.
        /// </summary>
        public class EventInfoEventArgs : EventArgs
        {
            readonly EventContect dEvent;
            public EventInfoEventArgs(EventContect de)
            {
                dEvent = de;
            }
            public EventContect NewEventContect
            {
                get
                {
                    return dEvent;
                }
            }
        }
        private event AddNewCallBack AddNew;
        /// <summary>
        /// These accessors forward to the private AddNew field, so subscribing here and through
        /// AddOnAddNew fills the same invocation list.
        /// </summary>
        public event AddNewCallBack onAddNew
        {
            add { AddNew += value; }
            remove { AddNew -= value; }
        }
        private void OnAddNew(EventContect de)
        {
            if (AddNew != null)
            {
                EventContainer.EventInfoEventArgs e = new EventInfoEventArgs(de);
                AddNew(this, e);
            }
        }
        public void AddOnAddNew(AddNewCallBack handler)
        {
            // Combining a handler onto a null delegate yields that handler alone, so both branches
            // end with the same list.
            if (AddNew == null)
            {
                AddNew = handler;
            }
            else
            {
                AddNew += handler;
            }
        }
        public void RemoveOnAddNew(AddNewCallBack handler)
        {
            AddNew -= handler;
        }

        #endregion

        #region remove-last event

        public delegate void RemoveLastCallBack(object sender, EventArgs e);

        private event RemoveLastCallBack RemoveLast;
        public event RemoveLastCallBack onRemoveLast
        {
            add { RemoveLast += value; }
            remove { RemoveLast -= value; }
        }
        private void OnRemoveLast()
        {
            if (RemoveLast != null)
            {
                // Subscribers get an empty EventArgs; the removed item is not passed along.
                EventArgs e = new EventArgs();
                RemoveLast(this, e);
            }
        }
        public void AddOnRemoveLast(RemoveLastCallBack handler)
        {
            if (RemoveLast == null)
            {
                RemoveLast = handler;
            }
            else
            {
                RemoveLast += handler;
            }
        }
        public void RemoveOnRemoveLast(RemoveLastCallBack handler)
        {
            RemoveLast -= handler;
        }

        #endregion

        // constructor
        private EventContainer(int bufferSize)
        {
            qEventBuffer = new BlockingQueue(bufferSize);
        }

        /// <summary>
        /// singleton model
        /// </summary>
        /// <param name="bufferSize">缓冲池大小</param>
        /// <returns></returns>
        public static EventContainer GetInstance(int bufferSize)
        {
            // Only the first call creates the instance, so bufferSize is ignored on later calls:
            // GetInstance(10) after GetInstance(100) still returns the instance built with 100.
            if (mInstance == null)
            {
                mInstance = new EventContainer(bufferSize);
            }
            return mInstance;
        }

        /// <summary>
        /// 获取单例对象，缓存数据的数量采用默认值
        /// </summary>
        /// <returns></returns>
        public static EventContainer GetInstance()
        {
            if (mInstance == null)
            {
                // A buffer size of 50 is used only when this is the first call.
                mInstance = new EventContainer(50);
            }
            return mInstance;
        }

        /// <summary>
        /// 向队列中放置一个数据
        /// </summary>
        /// <param name="dEvent"></param>
        public void PutData(EventContect dEvent)
        {
            // Multiple threads cannot access the 
            // resource at the same time.
            lock (syncRead)
            {
                // Each failed TryEnqueue takes one item out with TryDequeue and raises RemoveLast
                // before retrying, so subscribers see one RemoveLast for every item taken out.
                do
                {
                    if (qEventBuffer.TryEnqueue(dEvent))
                    {
                        break; // put data success, then exit this loop
                    }

                    // if put data failed, then remove the last event in queue
                    object last = null;
                    // The dequeued object is discarded; only the notification reports that room
                    // was made.
                    qEventBuffer.TryDequeue(out last);
                    OnRemoveLast();
                }
                while (true);

                // Raised after the event is stored, so an AddNew handler that calls GetHistoryData
                // on this thread already sees it, because the lock is re-entrant.
                OnAddNew(dEvent); // 触发事件
            }
        }

        /// <summary>
        /// 获取所有的历史事件
        /// </summary>
        /// <returns></returns>
        public EventContect[] GetHistoryData()
        {
            EventContect[] arrObjEvent = null;

            // Multiple threads cannot access the 
            // resource at the same time.
            lock (syncRead)
            {
                // Returns null, not an empty array, when the buffer holds nothing, so callers must
                // check for null.
                if (qEventBuffer.Count > 0) // 如果目前历史事件队列中有数据
                {
                    // Sizing and copying happen under the same lock, so PutData cannot change the
                    // count between them.
                    arrObjEvent = new EventContect[qEventBuffer.Count];

                    qEventBuffer.CopyTo(arrObjEvent, 0);
                }
            }

            return arrObjEvent;
        }

        /// <summary>
        /// 清除所有事件
        /// </summary>
        public void ClearAllEvents()
        {
            // Multiple threads cannot access the 
            // resource at the same time.
            lock (syncRead)
            {
                // Clearing raises no RemoveLast notification.
                qEventBuffer.Clear();
            }
        }

        /// <summary>
        ///  当前缓冲池中的事件数量
        /// </summary>
        public int Count
        {
            get
            {
                return qEventBuffer.Count;
            }
        }
    }
}
