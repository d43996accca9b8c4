/*
 * Converts 32-bit and 16-bit integers to and from little-endian bytes, whatever the host byte
 * order. Values can be read from or written into a caller's array at an offset, returned as a new
 * array, or written to a stream. Reads combine shifted bytes with OR, and writes take each byte by
 * shifting right and truncating.
 */
namespace DorlaVo
{
    public class BitConverterLE
    {
        public static int ToInt32(byte[] value, int startIndex)
        {
            // The byte at startIndex is least significant, so bytes 78 56 34 12 (hex) give
            // 0x12345678. A top byte of 0xFF sets the sign bit and gives a negative result. Needs
            // startIndex+3 inside the array, or an IndexOutOfRangeException is thrown.
            return (int)value[startIndex] | (int)value[startIndex + 1] << 8 | (int)value[startIndex + 2] << 16 | (int)value[startIndex + 3] << 24;
        }
        public static uint ToUInt32(byte[] value, int startIndex)
        {
            return (uint)value[startIndex] | (uint)value[startIndex + 1] << 8 | (uint)value[startIndex + 2] << 16 | (uint)value[startIndex + 3] << 24;
        }
        public static void PutIntToArray(byte[] detArray, int startIndex, int value)
        {
            // The byte cast keeps only the low 8 bits, and a negative value shifts in ones, so -1
            // writes FF FF FF FF.
            detArray[startIndex] = (byte)(value);
            detArray[startIndex + 1] = (byte)(value >> 8);
            detArray[startIndex + 2] = (byte)(value >> 16);
            detArray[startIndex + 3] = (byte)(value >> 24);
        }
        public static void PutUIntToArray(byte[] detArray, int startIndex, uint value)
        {
            detArray[startIndex] = (byte)(value);
            detArray[startIndex + 1] = (byte)(value >> 8);
            detArray[startIndex + 2] = (byte)(value >> 16);
            detArray[startIndex + 3] = (byte)(value >> 24);
        }
        public static void PutShortToArray(byte[] detArray, int startIndex, short value)
        {
            // Writes only two bytes, at startIndex and startIndex+1.
            detArray[startIndex] = (byte)(value);
            detArray[startIndex + 1] = (byte)(value >> 8);
        } 

        public static byte[] GetBytes(int value) {
            byte[] arr = new byte[4];            
            arr[0] = (byte)(value);
            arr[1] = (byte)(value >> 8);
            arr[2] = (byte)(value >> 16);
            arr[3] = (byte)(value >> 24);

            return arr;
        }
        public static byte[] GetBytes(uint value) {
            byte[] arr = new byte[4];
            arr[0] = (byte)(value);
            arr[1] = (byte)(value >> 8);
            arr[2] = (byte)(value >> 16);
            arr[3] = (byte)(value >> 24);

            return arr;
        }
        public static byte[] GetBytes(short value) {
            byte[] arr = new byte[2];
            arr[0] = (byte)(value);
            arr[1] = (byte)(value >> 8);

            return arr;
        }
        /// <summary>
        /// Each call allocates a new 4-byte array through GetBytes before writing it.
        /// </summary>
        public static void WriteInt(System.IO.Stream stream, int data) {
            
            stream.Write(GetBytes(data), 0, 4);
        }
        public static void WriteInt(System.IO.Stream stream, uint data) {

            stream.Write(GetBytes(data), 0, 4);
        }

        /// <summary>
        /// Despite the shared name, the short overload writes just 2 bytes.
        /// </summary>
        public static void WriteInt(System.IO.Stream stream, short data) {

            stream.Write(GetBytes(data), 0, 2);
        }

       

    }
}
