using System;
using IPSurveillance.Utils;

namespace IPSurveillance.Disk
{
	/// <summary>
	/// Ordered collection of recorded channels looked up by channel ID string or by position.
	/// </summary>
	public class RecChannelList : Hashlist
	{
		public RecChannel this[string strChannelID]{ get { return (RecChannel)base[strChannelID]; } }

		public RecChannel this[int Index]{ get { return (RecChannel)base[Index]; } }

		public void Add(string strChannelID, RecChannel recChannel)
		{
			m_oKeys.Add(strChannelID);
			m_oValues.Add(strChannelID, recChannel);
		}
	}

	/// <summary>
	/// One channel's recordings: the device named in its list file header and its segments.
	/// </summary>
	public class RecChannel
	{
		private int m_ChannelID;
		private string m_IpAddress;
		private short m_Port;
		private string m_DeviceTitle;
		private RecSegmentList m_SegmentList;

		public RecChannel(UInt16 channelID, string ipAddress, Int16 port, string deviceTitle, string channelPath)
		{
			m_ChannelID = channelID;
			m_IpAddress = ipAddress;
			m_Port = port;
			m_DeviceTitle = deviceTitle;
			m_SegmentList = new RecSegmentList();
		}

		public int ChannelID
		{
			get { return m_ChannelID; }
		}

		public string IpAddress
		{
			get { return m_IpAddress; }
		}

		public short Port
		{
			get { return m_Port; }
		}

		public string DeviceTitle
		{
			get { return m_DeviceTitle; }
		}

		public RecSegmentList Segments
		{
			get { return m_SegmentList; }
		}
	}
}
