/*
 * Holds the fixed description of one recording session: its ID, image format, date and time, the
 * record ID it starts at, and the image width and height. Each value is set once by the
 * constructor and exposed only through get-only properties, so an instance cannot change after it
 * is created.
 */
using System;

namespace IPSurveillance.Disk
{
    public class RecSession
    {
        private UInt16 m_SessionID;
        private DateTime m_SessionDateTime;
        private SessionFormat m_SessionFormat;
        private UInt32 m_StartRecordID;
        private UInt16 m_ImageWidth;
        private UInt16 m_ImageHeight;

        /// <summary>
        /// Copies each argument into its field unchanged. No range or consistency checks are made,
        /// so a zero width, zero height or any start record ID is stored exactly as given.
        /// </summary>
        public RecSession(UInt16 sessionId, SessionFormat sessionFormat, DateTime dateTime, UInt32 startRecordID, UInt16 imageWidth, UInt16 imageHeight)
        {
            this.m_SessionID = sessionId;
            this.m_SessionFormat = sessionFormat;
            this.m_SessionDateTime = dateTime;
            this.m_StartRecordID = startRecordID;
            this.m_ImageWidth = imageWidth;
            this.m_ImageHeight = imageHeight;
        }

        public UInt16 SessionID
        {
            get
            {
                return m_SessionID;
            }
        }

        public SessionFormat SessionImageFormat
        {
            get
            {
                return m_SessionFormat;
            }
        }

        public DateTime SessionDateTime
        {
            get
            {
                return m_SessionDateTime;
            }

        }

        public UInt32 StartRecordID
        {
            get
            {
                return m_StartRecordID;
            }
        }

        public UInt16 ImageWidth
        {
            get
            {
                return m_ImageWidth;
            }
        }

        public UInt16 ImageHeight
        {
            get
            {
                return m_ImageHeight;
            }
        }
    }
}
