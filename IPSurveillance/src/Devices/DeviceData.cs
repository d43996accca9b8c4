/*
 * Wraps one received network packet together with its stream content type and its sensor and
 * motion alarm flags. For MULaw audio the constructor notes whether the buffer begins with a RIFF
 * header tag. DeviceDataContainer.PutData later stamps NoSoundCount onto each instance.
 */
using System;

namespace IPSurveillance.Devices
{
	public class DeviceData
	{
		private RenroRen.NetData netData;
		private RenroRen.StreamContentType dataType;
		private DateTime dtImage;
		private bool isSensorAlarm;
		private bool isMotionAlarm;
		private bool isHeaderMULaw = false;
		private int noSoundCount;

		public DeviceData (RenroRen.NetData data,
			               RenroRen.StreamContentType type,
						   bool isSensor,
						   bool isMotion)
		{
			netData = data;
			dataType = type;
			isSensorAlarm = isSensor;
			isMotionAlarm = isMotion;
			// MinValue means no image time has been assigned yet.
			dtImage = DateTime.MinValue;
			if (type == RenroRen.StreamContentType.MULaw)
			{
				byte[] headerTag = new byte[4];
				// The net buffer must hold at least four bytes, or Array.Copy throws. Only the
				// first four bytes are compared with the ASCII tag.
				Array.Copy(data.GetNetBuffer(), 0, headerTag, 0, 4);
                if (System.Text.Encoding.ASCII.GetString(headerTag) == "RIFF")
				{
					isHeaderMULaw = true;
				}
				else
				{
					isHeaderMULaw = false;
				}
			}
		}


        public RenroRen.NetData GetNetData()
		{
			return netData;
		}

        public RenroRen.StreamContentType GetDataType()
		{
			return dataType;
		}
		
		public bool IsSensorAlarm()
		{
			return isSensorAlarm;
		}
		
		public bool IsMotionAlarm()
		{
			return isMotionAlarm;
		}
		
		public bool IsAlarm()
		{
			// This is true when either flag is set. The non-short-circuit | reads both fields but
			// gives the same result as ||.
			return isSensorAlarm | isMotionAlarm;
		}
		
		public bool IsHeaderMULaw()
		{
			return isHeaderMULaw;
		}

		public DateTime ImageDateTime
		{
			get
			{
				return dtImage;
			}

			set
			{
				dtImage = value;
			}
		}
		
		public int NoSoundCount
		{
			get
			{
				return noSoundCount;
			}

			set
			{
				noSoundCount = value;
			}
		}
	}
}
