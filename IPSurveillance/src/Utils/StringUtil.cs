using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Utils
{
    /// <summary>
    /// string process tool
    /// </summary>
    public class StringUtil
    {
        /// <summary>
        ///Empty CHAR "\0"
        /// </summary>
        public static readonly System.String NULL_STRING = new System.String(new char[] { '\x0000' });

        private StringUtil()
        {
        }

        /// <summary>
        /// verify the param string is empty or null
        /// </summary>
        /// <param name="str">the string verified</param>
        /// <returns>is empty or null</returns>
        public static bool IsStrNull(System.Object str)
        {
            // Counts null, the empty string and the one-char string "\0" as empty; a non-string
            // object is never equal to either string, so only null makes it empty.
            return (str == null) || str.Equals(NULL_STRING) || str.Equals("");
        }

        /// <summary>
        /// verify the string only has ASCII
        /// </summary>
        /// <param name="str">the string verified</param>
        /// <returns>has ascii or not</returns>
        public static bool IsASCII(System.String str)
        {
            // Empty or null input is reported as not ASCII; any char above 127 fails, so Latin-1
            // letters such as 'é' (233) are rejected.
            bool isASCII = !IsStrNull(str);
            if (isASCII)
            {
                char[] charArr = str.ToCharArray();
                foreach (char ch in charArr)
                {
                    if (ch > 127)
                    {
                        isASCII = false;
                        break;
                    }
                }
            }
            return isASCII;
        }

        /// <summary>
        ///  verify the string is all digital number or not
        /// </summary>
        /// <param name="str">the string verified</param>
        /// <returns>is digital number or not</returns>
        public static bool IsDigit(System.String str)
        {
            bool isDigit = !IsStrNull(str);
            if (isDigit)
            {
                for (int i = 0; i < str.Length; i++)
                {
                    // Char.IsDigit accepts every Unicode decimal digit, not only '0' to '9', so a
                    // true result does not promise that Int32.Parse will succeed.
                    if (!System.Char.IsDigit(str, i))
                    {
                        isDigit = false;
                        break;
                    }
                }
            }
            return isDigit;
        }

        /// <summary>
        /// Verify the string is HEX number or not
        /// </summary>
        /// <param name="str">the string verified</param>
        /// <returns>is hex number or not</returns>
        public static bool IsHex(System.String str)
        {
            bool isHex = !IsStrNull(str);
            if (isHex)
            {
                // Upper-casing first lets 'a' to 'f' pass; the range test keeps only '0' to '9'
                // and 'A' to 'F', and no "0x" prefix is allowed.
                char[] charArr = str.ToUpper().ToCharArray();
                foreach (char ch in charArr)
                {
                    if (ch < '0' || ch > 'F' || (ch > '9' && ch < 'A'))
                    {
                        isHex = false;
                        break;
                    }
                }
            }
            return isHex;
        }

        /// <summary>
        /// Verify the string is "ip address" format or not.
        /// </summary>
        /// <param name="str">the string verified</param>
        /// <returns>is ip address format or not</returns>
        public static bool IsIPAddress(System.String str)
        {
            bool isIP = !IsStrNull(str);
            if (isIP)
            {
                // Needs exactly four dot-separated parts; "1.2.3" and "1.2.3.4.5" both fail.
                System.Collections.ArrayList ipSeg = new System.Collections.ArrayList(str.Split(new char[] { '.' }));
                if (ipSeg.Count != 4)
                {
                    isIP = false;
                }
                for (int i = 0; i < ipSeg.Count; i++)
                {
                    // An empty part such as the one in "1..2.3" fails at once.
                    if (IsStrNull(ipSeg[i]))
                    {
                        isIP = false;
                        break;
                    }
                    foreach (char ch in ipSeg[i].ToString().ToCharArray())
                    {
                        if (ch < '0' || ch > '9')
                        {
                            isIP = false;
                            break;
                        }
                    }
                    if (isIP)
                    {
                        // Only '0' to '9' reach this point, so the value is never negative; a part
                        // too large for an int fails TryParse and so fails the check.
                        // Leading zeros are accepted, so "010" counts as 10.
                        int value;
                        if (!System.Int32.TryParse(ipSeg[i].ToString(), out value) || value < 0 || value > 255)
                        {
                            isIP = false;
                            break;
                        }
                    }
                }
            }
            return isIP;
        }

        /// <summary>
        /// Parse the one text line to bool value, true lines:
        /// "true"
        /// "t"
        /// "1"
        /// "yes"
        /// "y"
        /// </summary>
        /// <param name="data">text line</param>
        /// <returns>bool</returns>
        public static bool ParseBool(System.String data)
        {
            bool bRet = false;
            if (!IsStrNull(data))
            {
                // Comparison ignores case, so "YES" and "T" are true; any other text, null or
                // empty gives false.
                data = data.ToLower();
                //Parse true
                if (data.Equals("true") || data.Equals("t") || data.Equals("1") || data.Equals("yes") || data.Equals("y"))
                {
                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// parse 10 radix string to int value.
        /// </summary>
        /// <param name="numStr">param string</param>
        /// <param name="defaultValue">default value</param>
        /// <returns>int value</returns>
        public static int ParseInt32(System.String numStr, int defaultValue)
        {
            int value = defaultValue;
            try
            {
                // Null, empty, badly formed or out-of-range text all return defaultValue, because
                // every exception is swallowed here.
                value = System.Int32.Parse(numStr);
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// parse string to int value by style.
        /// </summary>
        /// <param name="numStr">param string</param>
        /// <param name="style">NumberStyle</param>
        /// <param name="defaultValue">default value</param>
        /// <returns>int value</returns>
        public static int ParseInt32(System.String numStr, System.Globalization.NumberStyles style, int defaultValue)
        {
            int value = defaultValue;
            try
            {
                value = System.Int32.Parse(numStr, style);
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// parse 10 radix string to long value.
        /// </summary>
        /// <param name="numStr">param string</param>
        /// <param name="defaultValue">default value</param>
        /// <returns>long value</returns>
        public static long ParseInt64(System.String numStr, long defaultValue)
        {
            long value = defaultValue;
            try
            {
                value = System.Int64.Parse(numStr);
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// parse string to int64 value by style.
        /// </summary>
        /// <param name="numStr">param string</param>
        /// <param name="style">NumberStyle</param>
        /// <param name="defaultValue">default value</param>
        /// <returns>long value</returns>
        public static long ParseInt64(System.String numStr, System.Globalization.NumberStyles style, long defaultValue)
        {
            long value = defaultValue;
            try
            {
                value = System.Int64.Parse(numStr, style);
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// string to byte array with OS default encoding.
        /// </summary>
        /// <param name="src">src string</param>
        /// <returns>byte array</returns>
        public static byte[] StrToByteArray(System.String src)
        {
            // Encoding.Default is the system ANSI code page, so the same string can give different
            // bytes on machines with other regional settings.
            return StrToByteArray(src, System.Text.Encoding.Default);
        }

        /// <summary>
        /// string to byte array with the encoding .
        /// </summary>
        /// <param name="src">src string</param>
        /// <param name="encoding">the character encoding</param>
        /// <returns>byte array</returns>
        public static byte[] StrToByteArray(System.String src, System.Text.Encoding encoding)
        {
            return encoding.GetBytes(src);
        }

        /// <summary>
        /// remove hot key '&'
        /// </summary>
        /// <param name="origStr">origstring</param>
        /// <returns>new string</returns>
        public static System.String RemoveHosKey(System.String origStr)
        {
            System.String retVal;
            if (origStr.IndexOf('&') >= 0)
            {
                //remove "(&c)"
                retVal = System.Text.RegularExpressions.Regex.Replace(origStr, @"\(&.\)", "").Replace("&", "").Replace(":", "");
            }
            else
            {
                retVal = origStr;
            }
            return retVal;
        }

        /// <summary>
        /// Translate the origStr to fixLength string with the fillChar and TextAlignment parameter
        /// </summary>
        /// <param name="origStr"></param>
        /// <param name="fixLength"></param>
        /// <param name="fillChar"></param>
        /// <param name="alignment"></param>
        /// <returns></returns>
        public static System.String FixLength(System.String origStr, int fixLength, char fillChar, TextAlignment alignment)
        {

            //If the length of origStr longer than fixLength, we don't need to fix it
            if (fixLength < origStr.Length)
            {
                // The input is never cut short; a string already longer than fixLength comes back
                // as it is.
                return origStr;
            }

            //The length of addition char
            int addLength = fixLength - origStr.Length;

            System.Text.StringBuilder strRet = new System.Text.StringBuilder();
            switch (alignment)
            {
                // An alignment value other than Left, Right or Center falls through the switch and
                // gives an empty string.
                case TextAlignment.Left:
                    //append orig
                    strRet.Append(origStr);

                    //append fix chars
                    AppendFixLenChar(strRet, addLength, fillChar);
                    break;
                case TextAlignment.Right:
                    //append fix chars
                    AppendFixLenChar(strRet, addLength, fillChar);

                    //append orig
                    strRet.Append(origStr);
                    break;
                // The odd extra fill char goes on the right: "ab" centred to 5 with '*' gives
                // "*ab**".
                case TextAlignment.Center:
                    //append fix chars 
                    AppendFixLenChar(strRet, addLength / 2, fillChar);

                    //append orig
                    strRet.Append(origStr);

                    //append fix chars 
                    AppendFixLenChar(strRet, addLength - (addLength / 2), fillChar);
                    break;
            }

            return strRet.ToString();
        }

        /// <summary>
        /// Append len char by ch.
        /// </summary>
        /// <param name="strBuilder"></param>
        /// <param name="len"></param>
        /// <param name="ch"></param>
        private static void AppendFixLenChar(System.Text.StringBuilder strBuilder, int len, char ch)
        {
            for (int i = 0; i < len; i++)
            {
                strBuilder.Append(ch);
            }
        }

        /// <summary>
        /// Fix the num string to fix-length size.<br>
        /// Example: FixNumberLength(345, 5) will return "00345".
        /// </summary>
        /// <typeparam name="T">the type, should be int.</typeparam>
        /// <param name="num">number</param>
        /// <param name="fixLength">fix length</param>
        /// <returns>string</returns>
        public static string FixNumberLength<T>(T num, int fixLength)
        {
            // Fill is added on the left, so a negative number gets zeros before the sign: -5 fixed
            // to 3 gives "0-5".
            return FixLength(num.ToString(), fixLength, '0', TextAlignment.Right);
        }

        /// <summary>
        /// Fix the num hex string to 8 length.<br>
        /// Example: FixInt32HexLength(-2) will return "FFFFFFFE".
        /// </summary>
        /// <param name="num">input value</param>
        /// <returns>new string</returns>
        public static String FixInt32HexLength(int num)
        {
            return FixInt32HexLength(num, 8);
        }

        /// <summary>
        /// Fix the num hex string to fixSize.
        /// </summary>
        /// <param name="num">input value</param>
        /// <param name="fixSize">fix size</param>
        /// <returns>new string</returns>
        public static String FixInt32HexLength(int num, int fixSize)
        {
            // The "X" format prints a negative int as its 32-bit two's complement, so -2 becomes
            // "FFFFFFFE" and needs no fill at size 8.
            return FixLength(num.ToString("X"), fixSize, '0', TextAlignment.Right);
        }

        /// <summary>
        /// Create a fixSize byte array. If the src string longer than fixSize, just save the fixSize size; 
        /// else use 0x00 to fill
        /// </summary>
        /// <param name="src">src string</param>
        /// <param name="encoding">src's encoding type</param>
        /// <param name="fixSize">fix array length</param>
        /// <returns>byte array</returns>
        public static byte[] StrToFixByteArray(System.String src, System.Text.Encoding encoding, int fixSize)
        {
            byte[] retVal = new byte[fixSize];
            if (src == null)
            {
                src = "";
            }

            // Bytes past fixSize are cut off, which can split a multi-byte character; shorter
            // input leaves the rest of the array as 0x00, and null is treated as "".
            byte[] temp = encoding.GetBytes(src);
            int copyLength = temp.Length;
            if (copyLength > retVal.Length)
            {
                copyLength = retVal.Length;
            }
            System.Array.Copy(temp, retVal, copyLength);

            return retVal;
        }

        /// <summary>
        /// Trim string array split by the char scale
        /// </summary>
        /// <param name="src">src string</param>
        /// <param name="scale">split char</param>
        /// <returns>string array</returns>
        public static string[] TrimSplitStrByChar(string src, char scale)
        {
            // Empty parts are kept, so "a,,b" gives three items and the middle one is "".
            string[] retVal = src.Split(scale);
            for (int i = 0; i < retVal.Length; i++)
            {
                retVal[i] = retVal[i].Trim();
            }

            return retVal;
        }

        /// <summary>
        /// verify the string contains the dest char
        /// </summary>
        /// <param name="src">src string</param>
        /// <param name="dest">char</param>
        /// <returns>it is dest char or not</returns>
        public static bool IsCharInString(System.String src, char dest)
        {
            bool result = false;
            if (!IsStrNull(src))
            {
                result = (src.IndexOf(dest) >= 0);
            }
            return result;
        }

        /// <summary>
        ///  This method returns a valid file name once the original string was passed in,
        ///  it will remove illegal chars for NTFS file system.
        /// </summary>
        /// <param name="origStr">origstring</param>
        /// <returns>new string</returns>
        public static System.String ReplaceFileName(System.String origStr)
        {
            System.String retVal = "";
            if (!IsStrNull(origStr))
            {
                // Only these nine characters are removed; a null or empty input gives "".
                retVal = origStr.Replace("\\", "").Replace("/", "").Replace(":", "").Replace("*", "").Replace("?", "").Replace("\"", "").Replace(">", "").Replace("<", "").Replace("|", "");
            }
            return retVal;
        }
    }
}
