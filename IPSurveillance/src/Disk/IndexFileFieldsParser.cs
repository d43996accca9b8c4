/*
 * Decodes the fields of one fixed-layout index record held in a byte buffer. Each getter reads its
 * own fixed offsets, and multi-byte integers are stored little-endian. Reading every field needs
 * at least 33 bytes, offsets 0 to 32.
 */
using System;

namespace IPSurveillance.Disk
{
	/// <summary>
	/// Summary description for IndexFileFieldsParser.
	/// </summary>
	public class IndexFileFieldsParser
	{
		private byte[] recBuffer;

		public IndexFileFieldsParser(byte[] recBuffer)
		{
			this.recBuffer = recBuffer;
		}

		public UInt32 GetInxRecRecordID()
		{
			// Bytes 0 to 3 are little-endian, lowest byte first: 01 02 00 00 gives 1 + (2<<8) =
			// 513.
			return( (UInt32)(recBuffer[0]+(recBuffer[1]<<8)+(recBuffer[2]<<16)+(recBuffer[3]<<24) ));
		}

		public UInt16 GetInxRecSessionID()
		{
			return( (UInt16)(recBuffer[4]+(recBuffer[5]<<8)) );
		}

		public byte GetInxRecMpeg4FrameType()
		{
			return( recBuffer[6] );
		}

		public DateTime GetInxRecDateTime()
		{
			DateTime dt = DateTime.MinValue;
			try
			{
				// The year is two bytes at offsets 7 and 8, followed by one byte each for month,
				// day, hour, minute and second. An invalid value such as month 0 makes the
				// constructor throw, and DateTime.MinValue is returned instead.
				dt = new DateTime ( recBuffer[7] + ( recBuffer[8] << 8 ),
					recBuffer[9],
					recBuffer[10],
					recBuffer[11],
					recBuffer[12],
					recBuffer[13] ); 								
			}
			catch
			{
			}
			return( dt );
		}

		public UInt32 GetInxRecFrameStartPos()
		{
			return( (UInt32)(recBuffer[14]+(recBuffer[15]<<8)+(recBuffer[16]<<16)+(recBuffer[17]<<24) ));
		}

		public int GetInxRecFrameLength()
		{
			// The sum is computed as an int, so a top byte of 0x80 or more yields a negative
			// length.
			return( recBuffer[18]+(recBuffer[19]<<8)+(recBuffer[20]<<16)+(recBuffer[21]<<24) );
		}


		public bool GetInxRecIsSensorAlarm()
		{
			// Byte 22 is a flag set: bit 0 marks a sensor alarm and bit 1 a motion alarm.
			return( ( recBuffer[22] & 0x01 ) > 0 );
		}

		public bool GetInxRecIsMotionAlarm()
		{
			return( ( recBuffer[22] & 0x02 ) > 0 );
		}

		public bool GetAudioEnable()
		{
			return( recBuffer[23] > 0 );
		}

		public bool GetInxRecSyncAudio()
		{
			return( recBuffer[24] > 0 );
		}

		public UInt32 GetInxRecAudioStartPos()
		{
			return( (UInt32)(recBuffer[25]+(recBuffer[26]<<8)+(recBuffer[27]<<16)+(recBuffer[28]<<24) ));
		}

		public int GetInxRecAudioLength()
		{
			return( recBuffer[29]+(recBuffer[30]<<8)+(recBuffer[31]<<16)+(recBuffer[32]<<24) );
		}
	}
}
