/*
 * Holds one recorded video frame as read-only data: its record ID, MPEG-4 frame type, sensor and
 * motion alarm flags, audio flag and image bytes, all set in the constructor. Only the audio
 * buffer can change afterwards, and it stays null until a caller assigns it.
 */
namespace IPSurveillance.Disk
{
	public class FrameRec
	{
		private uint m_RecordID;
		private Mpeg4FrameType m_FrameType;
		private bool m_IsSensorAlarm;
		private bool m_IsMotionAlarm;
		private bool m_AudioEnable;
		private byte[] m_ImageBuffer;
		/// <summary>
		/// Stays null after construction because the constructor takes no audio; callers attach it
		/// through AudioBuffer.
		/// </summary>
		private byte[] m_AudioBuffer;

		public FrameRec(uint recordID, Mpeg4FrameType frameType, bool isSensorAlarm, bool isMotionAlarm, bool audioEnable, byte[] imgBuffer)
		{
			m_RecordID = recordID;
			m_FrameType = frameType;
			m_IsSensorAlarm = isSensorAlarm;
			m_IsMotionAlarm = isMotionAlarm;
			m_AudioEnable = audioEnable;
			m_ImageBuffer = imgBuffer;
		}

		#region properties

		public uint RecordID
		{
			get { return m_RecordID; }
		}

		public Mpeg4FrameType FrameType
		{
			get { return m_FrameType; }
		}

		public bool IsSensorAlarm
		{
			get { return m_IsSensorAlarm; }
		}

		public bool IsMotionAlarm
		{
			get { return m_IsMotionAlarm; }
		}

		public bool AudioEnable
		{
			get { return m_AudioEnable; }
		}

		public byte[] ImageBuffer
		{
			get { return m_ImageBuffer; }
		}

		public byte[] AudioBuffer
		{
			get { return m_AudioBuffer; }
			set { m_AudioBuffer = value; }
		}

		#endregion
	}
}
