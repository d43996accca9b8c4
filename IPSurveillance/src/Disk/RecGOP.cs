/*
 * Groups the frame records of one recorded GOP with the session ID, format, timestamp, image size
 * and VOL frame that describe them. Frames live in the inherited Hashlist storage, a key list
 * beside a keyed value store, and can be fetched by record ID string or by position. Add and
 * Remove update both stores together, while ReverseIndexs changes only the key list.
 */
using System;
using IPSurveillance.Utils;

namespace IPSurveillance.Disk
{
	public class RecGOP : Hashlist, ICloneable
	{
		private ushort m_SessionID;
		private SessionFormat m_Format;
		private DateTime m_DateTime;
		private byte[] m_VOLFrame;
		private int m_ImageWidth;
		private int m_ImageHeight;

		public RecGOP(ushort sessionID, SessionFormat format, DateTime datetime, int imageWidth, int imageHeight)
		{
			m_SessionID = sessionID;
			m_Format = format;
			m_DateTime = datetime;
			m_ImageWidth = imageWidth;
			m_ImageHeight = imageHeight;
		}

		public FrameRec this[string strRecordID]
		{
			get { return (FrameRec)base[strRecordID]; }
		}

		public FrameRec this[int Index]
		{
			get
			{
				object tempobj = base[Index];
				return (FrameRec)tempobj;
			}
		}

		public void Add(string strRecordID, FrameRec frameRec)
		{
			m_oKeys.Add(strRecordID);
			m_oValues.Add(strRecordID, frameRec);
		}

		public bool Contains(string strRecordID)
		{
			return m_oValues.Contains(strRecordID);
		}

		public bool ContainsKey(string strRecordID)
		{
			return m_oValues.ContainsKey(strRecordID);
		}

		public void Remove(string strRecordID)
		{
			m_oValues.Remove(strRecordID);
			m_oKeys.Remove(strRecordID);
		}

		public void ReverseIndexs()
		{
			m_oKeys.Reverse();
		}

		#region properties

		public ushort SessionID
		{
			get { return m_SessionID; }
		}

		public SessionFormat GopFormat
		{
			get { return m_Format; }
		}

		public DateTime GopDateTime
		{
			get { return m_DateTime; }
		}

		public int ImageWidth
		{
			get { return m_ImageWidth; }
		}

		public int ImageHeight
		{
			get { return m_ImageHeight; }
		}

		public byte[] VOLFrame
		{
			get { return m_VOLFrame; }
			set { m_VOLFrame = value; }
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// This is a shallow copy, so the clone shares the original's key and value collections
			// and VOL frame array, and adding or removing frames on either one changes both.
			return base.MemberwiseClone();
		}

		#endregion
	}
}
