/*
 * Static yes/no checks for device setup values: IP address text, port numbers and port text,
 * whether a machine code or DeviceType is supported, specific frame sizes, numeric CLR types and
 * the four-channel device type. Parse failures inside the string overloads are caught and reported
 * as false rather than thrown.
 */
using System;
using IPSurveillance.Devices;

namespace IPSurveillance.Utils
{
    public class CheckFunction
    {

        /// <summary>
        /// IPAddress.Parse throws on null or unparseable text, and the empty catch turns either
        /// case into false. Parse also accepts short numeric forms, for example "1".
        /// </summary>
        public static bool IsIPAddress(string strIpAddress)
        {
            bool isValid = false;
            try
            {
                System.Net.IPAddress i = System.Net.IPAddress.Parse(strIpAddress);
                isValid = true;
            }
            catch
            {

            }

            return isValid;
        }

        /// <summary>
        /// Inclusive range, so 0 and 65535 both pass.
        /// </summary>
        public static bool IsHttpPort(int intPort)
        {
            bool isValid = false;
            if (intPort >= 0 && intPort <= 65535)
            {
                isValid = true;
            }

            return isValid;
        }

        /// <summary>
        /// Parses the text and then reuses the int check. Example: "80" gives true, "70000" gives
        /// false, and "abc" or null gives false through the caught exception.
        /// </summary>
        public static bool IsHttpPort(string strPort)
        {
            bool isValid = false;
            try
            {
                int intPort = Int32.Parse(strPort);
                isValid = IsHttpPort(intPort);
            }
            catch
            {

            }

            return isValid;
        }

        /// <summary>
        /// A code that GetDeviceType does not recognise maps to UNKNOW and so gives false.
        /// </summary>
        public static bool IsSupportCamera(string strMachineCode)
        {
            DeviceType type = ConvertFunction.GetDeviceType(strMachineCode);
            return IsSupportCamera(type);
        }

        public static bool IsSupportCamera(DeviceType dtype)
        {
            bool isValid = true;
            if (dtype == DeviceType.NO_SUPPORT || dtype == DeviceType.UNKNOW)
            {
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Only these six exact width and height pairs count; swapped values such as 240 by 720
        /// return false.
        /// </summary>
        public static bool IsHalfSize(int width, int height)
        {
            bool isHalfSize = false;
            if ((width == 720 && height == 240) ||
                (width == 720 && height == 224) ||
                (width == 720 && height == 288) ||
                (width == 640 && height == 240) ||
                (width == 704 && height == 224) ||
                (width == 704 && height == 272))
            {
                isHalfSize = true;
            }

            return isHalfSize;
        }

        /// <summary>
        /// Enums report their underlying type's code and so count as numeric; a null Type gives
        /// TypeCode.Empty and returns false.
        /// </summary>
        public static bool IsNumeric(Type dataType)
        {
            switch (Type.GetTypeCode(dataType))
            {
                case TypeCode.Byte:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.SByte:
                case TypeCode.Single:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return true;

                default:
                    return false;
            }
        }
         

        /// <summary>
        /// True for VS_4CH only.
        /// </summary>
        public static bool Is4CHVideoChannel(DeviceType type)
        {
            if (type == DeviceType.VS_4CH)
                return true;

            return false;
        }
    }
}
