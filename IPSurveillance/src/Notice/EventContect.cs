/*
 * Holds one notice event as an immutable record: its channel, event type, the time the device
 * reported, whether recording was on, and the local time it was received. Every field is set once
 * in the constructor and exposed only through getters, so an instance can be passed to several
 * EventContainer handlers without any of them changing it.
 */
using System;

namespace IPSurveillance.Notice
{
    /// <summary>
    /// 封装事件信息
    /// </summary>
    public class EventContect
    {
        private int mChannelID;          // 通道号
        private NoticeEventType mEventType; // Notice定义的通知事件类型
        private DateTime mDeviceDateTime; // 设备上报通知事件的时间（这里不是下载的UTC时间戳）
        private DateTime mLocalDateTime;  // 本地客户端收到事件的时间
        private bool mNowRecording;         // 录像标志位

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="channelID">通道号</param>
        /// <param name="eventType">Notice定义的通知事件类型</param>
        /// <param name="deviceDateTime">设备上报通知事件的时间（这里不是下载的UTC时间戳）</param>
        /// <param name="nowRecording">录像标志位</param>
        public EventContect(int channelID, NoticeEventType eventType, DateTime deviceDateTime, bool nowRecording)
        {
            mChannelID = channelID;
            mEventType = eventType;
            mDeviceDateTime = deviceDateTime;
            // The receipt time is read from the local clock when this object is built rather than
            // passed in, so it can differ from the device timestamp; it is local time, not UTC.
            mLocalDateTime = DateTime.Now;
            mNowRecording = nowRecording;
        }

        /// <summary>
        /// 通道号
        /// </summary>
        public int ChannelID
        {
            get
            {
                return mChannelID;
            }
        }

        /// <summary>
        ///  Notice定义的通知事件类型
        /// </summary>
        public NoticeEventType DeviceEventType
        {
            get
            {
                return mEventType;
            }
        }

        /// <summary>
        /// 设备上报通知事件的时间（这里不是下载的UTC时间戳）
        /// </summary>
        public DateTime DeviceDateTime
        {
            get
            {
                return mDeviceDateTime;
            }
        }

        /// <summary>
        /// 本地客户端收到事件的时间
        /// </summary>
        public DateTime LocalDateTime
        {
            get
            {
                return mLocalDateTime;
            }
        }

        /// <summary>
        /// 录像标志位
        /// </summary>
        public bool NowRecording
        {
            get
            {
                return mNowRecording;
            }
        }
    }
}
