/*
 * Parses a fixed 64-byte binary header that comes before image data. The bytes are copied into a
 * private buffer, ParseHeader checks the leading signature, and then each virtual set method
 * decodes one field at a fixed offset; the read-only properties expose the results. All multi-byte
 * numbers are little-endian, low byte first. A buffer or stream shorter than 64 bytes, or a failed
 * signature check, only clears IsCurrectHeader: no exception is thrown and every field keeps its
 * default (0, false, DateTime.MinValue). Subclasses can override any set method to change how one
 * field is decoded.
 */
using System;
using System.IO;

namespace RenroRen
{
    /// <summary>
    /// JPEG Header處理
    /// </summary>
	public class JpegHeader
	{
        //屬性
        protected uint miImageLength;	                //影像長度
        protected uint mSerialNumber;	                //影像序號
        protected bool mbAlarmDuration;                 //偵測到警報持續中旗標
        protected bool mbMotionAlarmDuration;           //Motion偵測到警報持續中旗標 
        protected bool mbSensorAlarmDuration;           //Sensor偵測到警報持續中旗標
        protected bool mbSensorAlarm;	                //Sensor警報中旗標
        protected bool mbMotionAlarm;	                //Motion警報中旗標
        protected ushort musImageWidth;	                //影像寬度
        protected ushort musImageHeight;                //影像高度
        /// <summary>
        /// Stays DateTime.MinValue when the header is invalid or when its date bytes do not form a
        /// valid date.
        /// </summary>
        protected DateTime m_DateTime = DateTime.MinValue;

        //Header緩衝區
		protected byte[] m_JPEGHeaderArray = new byte[64];
		/// <summary>
		/// Starts true and is only ever cleared, never set back, so callers must test
		/// IsCurrectHeader before trusting any other property.
		/// </summary>
		protected bool mbIsCurrectHeader = true;

		#region Constructors
		#region JpegHeader(byte[] headerBuffer)
		public JpegHeader(byte[] headerBuffer)
		{
			// A short buffer leaves the header unparsed. A longer one is accepted, but only its
			// first 64 bytes are used.
			if (headerBuffer.Length < 64)
			{
				mbIsCurrectHeader = false;

				return;
			}

			Array.Copy(headerBuffer, m_JPEGHeaderArray, 64);

            // Only reached after a full 64-byte copy, so every fixed offset below is inside the
            // buffer.
            ParseHeader();
		}
		#endregion

		#region JpegHeader(MemoryStream memStream)
		public JpegHeader(MemoryStream memStream)
		{
            // A null stream is treated like a short one, so the flag is cleared instead of an
            // exception being thrown.
            if (memStream == null || memStream.Length < 64)
			{
				mbIsCurrectHeader = false;

				return;
			}

            // Reads 64 bytes starting at the stream's current position and moves the position past
            // them.
            memStream.Read(m_JPEGHeaderArray, 0, 64);

            ParseHeader();
		}
		#endregion
		#endregion

        /// <summary>
        /// 解析JPEG Header
        /// </summary>
		protected virtual void ParseHeader()
		{
            if (!checkValid(m_JPEGHeaderArray))
			{
				mbIsCurrectHeader = false;
				return;
			}

            // Each setter reads only the buffer and writes only its own field, so their order does
            // not matter. None of them runs when the signature check fails.
            setImageLength(m_JPEGHeaderArray);
            setDateTime(m_JPEGHeaderArray);
            setSerialNumber(m_JPEGHeaderArray);
            setSensorAlarm(m_JPEGHeaderArray);
            setMotionAlarm(m_JPEGHeaderArray);
            setAlarmDuration(m_JPEGHeaderArray);
            setSensorAlarmDuration(m_JPEGHeaderArray);
            setMotionAlarmDuration(m_JPEGHeaderArray);
            setImageWidth(m_JPEGHeaderArray);
            setImageHeight(m_JPEGHeaderArray);
		}

        /// <summary>
        /// Check JPEG Header is Valid.
        /// </summary>
        protected virtual bool checkValid(byte[] buffer)
        {
            // Accepts either the JPEG start-of-image bytes FF D8 or the ASCII letters G, I, F at
            // the start. Any other start writes a debug line and fails.
            if (buffer[0] != 0xFF || buffer[1] != 0xD8)
            {
                if (buffer[0] != (byte)'G' || buffer[1] != (byte)'I' || buffer[2] != (byte)'F')
                {
                    System.Diagnostics.Debug.WriteLine("frame head error!");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Set JPEG Image Length.
        /// </summary>
        protected virtual void setImageLength(byte[] buffer)
        {
            // Bytes 8 to 11 form an unsigned little-endian count. For example, 10 27 00 00 (hex)
            // gives 0x2710 = 10000.
            miImageLength = buffer[8] + ((uint)buffer[9] << 8) + ((uint)buffer[10] << 16) + ((uint)buffer[11] << 24);
        }

        /// <summary>
        /// Set JPEG Image Create DateTime.
        /// </summary>
        protected virtual void setDateTime(byte[] buffer)
        {
            // A part out of range, such as month 13, hour 24 or a millisecond over 999, makes the
            // DateTime constructor throw, and the empty catch then leaves m_DateTime unchanged.
            try
            {
                // The year is bytes 12–13, low byte first. Each later pair is stored with its two
                // parts swapped: month at 15 and day at 14, hour at 17 and minute at 16, second at
                // 19 and millisecond at 18.
                m_DateTime = new DateTime(buffer[12] + (buffer[13] << 8), buffer[15],
                                                                          buffer[14],
                                                                          buffer[17],
                                                                          buffer[16],
                                                                          buffer[19],
                                                                          buffer[18]);
            }
            catch { }
        }

        /// <summary>
        /// Set Image serial number.
        /// </summary>
        protected virtual void setSerialNumber(byte[] buffer)
        {
            // Bytes 20 to 23 form an unsigned little-endian number, read the same way as the image
            // length.
            mSerialNumber = buffer[20] + ((uint)buffer[21] << 8) + ((uint)buffer[22] << 16) + ((uint)buffer[23] << 24);
        }

        /// <summary>
        /// Set Sensor Alarm flag.
        /// </summary>
        protected virtual void setSensorAlarm(byte[] buffer)
        {
            // Byte 35 is a bit field shared by all five flag setters: 0x01 is alarm duration, 0x02
            // picks motion instead of sensor for that duration, 0x04 is sensor alarm and 0x08 is
            // motion alarm.
            mbSensorAlarm = (buffer[35] & 0x04) > 0;
        }
        /// <summary>
        /// Set Motion Alarm flag.
        /// </summary>
        protected virtual void setMotionAlarm(byte[] buffer)
        {
            mbMotionAlarm = (buffer[35] & 0x08) > 0;
        }
        /// <summary>
        /// Set Alarm Duration Flag.
        /// </summary>
        protected virtual void setAlarmDuration(byte[] buffer)
        {
            mbAlarmDuration = (buffer[35] & 0x01) > 0;
        }
        /// <summary>
        /// Set Sensor Alarm Duration Flag.
        /// </summary>
        protected virtual void setSensorAlarmDuration(byte[] buffer)
        {
            // For example, byte 35 = 0x01 makes this true and the motion duration false, while
            // 0x03 gives the reverse. With bit 0x01 clear, both duration flags are false.
            mbSensorAlarmDuration = ((buffer[35] & 0x01) > 0) && ((buffer[35] & 0x02) == 0);
        }
        /// <summary>
        /// Set Motion Alarm Duration Flag.
        /// </summary>
        protected virtual void setMotionAlarmDuration(byte[] buffer)
        {
            mbMotionAlarmDuration =  ((buffer[35] & 0x01) > 0) && ((buffer[35] & 0x02) > 0);
        }
        /// <summary>
        /// Set Image Width
        /// </summary>
        protected virtual void setImageWidth(byte[] buffer)
        {
            // Bytes 36–37, low byte first. For example, 80 02 (hex) gives 0x0280 = 640.
            musImageWidth = (ushort) (buffer[36] + (buffer[37] << 8));
        }
        /// <summary>
        /// Set Image Height.
        /// </summary>
        protected virtual void setImageHeight(byte[] buffer)
        {
            // Bytes 38–39, decoded the same way as the width.
            musImageHeight = (ushort) (buffer[38] + (buffer[39] << 8));
        }

        #region Properties
        /// <summary>
        /// Is Valid Header 
        /// </summary>
        public bool IsCurrectHeader
		{
			get { return mbIsCurrectHeader;	}
		}
        /// <summary>
        /// Get Image JPEG Header.
        /// </summary>
        public byte[] JPEGHeader
		{
			// Returns the internal array itself. Edits made by the caller change the stored bytes
			// but do not run ParseHeader again, so the parsed properties keep their old values.
			get { return m_JPEGHeaderArray;	}
		}
        /// <summary>
        /// Get Image Length.
        /// </summary>
        public uint ImageLength
		{
			get { return miImageLength;	}
		}
        /// <summary>
        /// Get Image Date Time.
        /// </summary>
        public DateTime ImageDateTime
        {
            get { return m_DateTime; }
        }
        /// <summary>
        /// Get Image serial Number.
        /// </summary>
        public uint SerialNumber
		{
			get { return mSerialNumber; }
		}
        /// <summary>
        /// Is Alarm
        /// </summary>
        public bool IsAlarm
		{
			// Combines only the two live alarm bits; the duration flags are not included.
			get { return (mbSensorAlarm || mbMotionAlarm); }
		}
        /// <summary>
        /// Is Sensor Alarm
        /// </summary>
        public bool IsSensorAlarm
        {
            get { return mbSensorAlarm; }
        }
        /// <summary>
        /// Is Motion Alarm
        /// </summary>
        public bool IsMotionAlarm
        {
            get { return mbMotionAlarm; }
        }
        /// <summary>
        /// Is Alarm Duration
        /// </summary>
        public bool IsAlarmDuration
		{
			get { return mbAlarmDuration; }
		}
        /// <summary>
        /// Confirm Sensor Alarm Duration
        /// </summary>
        public bool ConfirmSensorAlarmDuration
        {
            get { return mbSensorAlarmDuration; }
        }
        /// <summary>
        /// Confirm Motion Alarm Duration
        /// </summary>
        public bool ConfirmMotionAlarmDuration
        {
            get { return mbMotionAlarmDuration; }
        }
        /// <summary>
        /// Get Image Width.
        /// </summary>
        public ushort ImageWidth
		{
			get { return musImageWidth; }
		}
        /// <summary>
        /// Get Image Height.
        /// </summary>
        public ushort ImageHeight
		{
			get { return musImageHeight; }
		}
		#endregion
	}
}
