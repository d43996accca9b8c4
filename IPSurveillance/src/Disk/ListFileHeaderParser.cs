/*
 * Reads list-file header fields from a raw byte buffer at fixed offsets, decoding text, a
 * little-endian port, a backup timestamp and a trailing version byte.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Text;
using IPSurveillance.Disk;
using IPSurveillance.Utils;

namespace IPSurveillance.Disk
{
    public class ListFileHeaderParser
    {
        private const int LIST_FILE_HEADER_LENGTH = 60;

        private byte[] hdrBuffer;

        public ListFileHeaderParser(byte[] hdrBuffer)
        {
            this.hdrBuffer = hdrBuffer;
        }

        public string GetListIPAddress()
        {
            UTF8Encoding encoding = new UTF8Encoding();
            // Null padding is turned into spaces and trimmed away.
            return encoding.GetString(hdrBuffer, 0, 30).Replace('\0', ' ').Trim();
        }

        public short GetListPort()
        {
            // Bytes 0x50, 0x1F give 0x1F50 = 8016; sums above 32767 wrap negative in the short
            // cast.
            return (short)(hdrBuffer[30] + (hdrBuffer[31] << 8));
        }

        public string GetListTitle()
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetString(hdrBuffer, 32, 20).Replace('\0', ' ').Trim();
        }

        public DateTime GetBackupDateTime()
        {
            DateTime dt = DateTime.MinValue;
            try
            {                
                // Year spans bytes 52–53 little-endian; an impossible date, such as month 0,
                // throws and MinValue is returned.
                dt = new DateTime(hdrBuffer[52] + (hdrBuffer[53] << 8), hdrBuffer[54], hdrBuffer[55], hdrBuffer[56], hdrBuffer[57], hdrBuffer[58]);
            }
            catch (Exception)
            {
            }
            return dt;
        }

        public byte GetRecFileVersionCode()
        {
            // Taken from the last byte, wherever the buffer ends.
            return hdrBuffer[hdrBuffer.Length - 1];
        }
    }
}
