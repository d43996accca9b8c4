/*
 * Holds recording segments in an ordered, string-keyed collection and describes each segment by
 * its ID, size, record count, start time and session list. Add and Remove update both the key
 * order list and the value table so the two stay in step.
 */
using System;
using System.Data.SqlClient;
using System.Net.Sockets;
using IPSurveillance.Disk;

namespace IPSurveillance.Disk
{
	public class RecSegmentList : IPSurveillance.Utils.Hashlist, ICloneable
	{
		
		public RecSegmentList() : base() {}

		public RecSegment this[string strSegmentID]{	get { return (RecSegment)base[strSegmentID]; }  }
		
		public RecSegment this[int Index]{ get { return (RecSegment) base[Index]; }}
		
		public void Add(string strSegmentID, RecSegment recSeg)
		{					
			m_oKeys.Add(strSegmentID);
			m_oValues.Add(strSegmentID, recSeg);
		}

		
		public bool Contains(string strSegmentID)
		{					
			return ( m_oValues.Contains(strSegmentID) );
		}

		
		public bool ContainsKey(string strSegmentID)
		{					
			return ( m_oValues.ContainsKey(strSegmentID) );
		}

		
		public void Remove(string strSegmentID)
		{
			m_oValues.Remove(strSegmentID);
			m_oKeys.Remove(strSegmentID);
		}

		
		public void ReverseIndexs()
		{			
			// Only the key order is reversed; values stay keyed by ID, so string lookup is
			// unaffected.
			m_oKeys.Reverse();
		}

        public object Clone() 
        {
			// Shallow copy: collections held in fields are shared with the original, not
			// duplicated.
			return MemberwiseClone();
        }

	}

	public class RecSegment
	{
		private RecSessionList m_SessionList;
		private ushort		m_SegmentID;
		private long		m_SegmentTotalSize;
		private uint		m_RecordsCount;
		private DateTime	m_StartDateTime;

		public RecSegment(ushort segmentId, long segmentTotalSize, uint recordsCount, DateTime startDateTime)
		{
			m_SegmentID	= segmentId;
			m_SegmentTotalSize = segmentTotalSize;
			m_RecordsCount	= recordsCount;
			m_StartDateTime	= startDateTime;
			// Each segment gets its own session list; with no setter, callers fill it through
			// Sessions.
			m_SessionList = new RecSessionList();
		}

		public RecSessionList Sessions 
		{
			get { return m_SessionList; }
		}
		
		public ushort SegmentID
		{
			get { return m_SegmentID; }
		}

		public long SegmentTotalSize
		{
			get { return m_SegmentTotalSize; }
		}

		public uint RecordsCount
		{
			get { return m_RecordsCount; }
		}

		public DateTime StartDateTime
		{
			get { return m_StartDateTime; }
		}
	}
}
