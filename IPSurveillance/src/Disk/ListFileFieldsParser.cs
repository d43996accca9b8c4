/*
 * Decodes fields from a fixed byte layout. Multi-byte numbers are little-endian and built by
 * shifting the higher bytes left by 8, 16 or 24.
 */
using System;

namespace IPSurveillance.Disk
{
	/// <summary>
	/// Reads one 20-byte session record of the .exl list file.
	/// </summary>
	public class ListFileFieldsParser
	{
		private byte[] recBuffer;

		public ListFileFieldsParser(byte[] recBuffer)
		{
			this.recBuffer = recBuffer;
		}

		public UInt16 GetListSegmentID()
		{
			return( (UInt16)(recBuffer[0]+(recBuffer[1]<<8)) );
		}

		public UInt16 GetListSessionID()
		{
			return( (UInt16)(recBuffer[2]+(recBuffer[3]<<8)) );
		}

		public byte GetListSessionFormat()
		{
			return( recBuffer[4] );
		}

		public UInt32 GetListStartRecordID()
		{
			// Example: bytes 01 00 00 80 give 0x80000001. The int sum is negative, but the cast to
			// UInt32 still yields the right value.
			return( (UInt32)(recBuffer[5]+(recBuffer[6]<<8)+(recBuffer[7]<<16)+(recBuffer[8]<<24)) );
		}

		public DateTime GetListDateTime()
		{
			DateTime dt = DateTime.MinValue;
			try
			{
				// The year takes two bytes; month, day, hour, minute and second take one each. An
				// impossible date, or a buffer too short for these bytes, leaves
				// DateTime.MinValue.
				dt = new DateTime( recBuffer[9]+(recBuffer[10]<<8), recBuffer[11], recBuffer[12],
					recBuffer[13], recBuffer[14], recBuffer[15] );
			}
			catch
			{
			}
			return( dt );
		}

		public UInt16 GetImageWidth()
		{
			return( (UInt16)(recBuffer[16]+(recBuffer[17]<<8)) );
		}

		public UInt16 GetImageHeight()
		{
			return( (UInt16)(recBuffer[18]+(recBuffer[19]<<8)) );
		}
	}
}
