/*
 * Groups small static helpers used across the program. ConvertFunction maps machine code strings
 * to DeviceType and device types to display names taken from application settings, reads embedded
 * resources into byte arrays, and packs numbers, bit flags and four-character codes into bytes and
 * back. CommonUri builds the HTTP stream request Uris sent to a device for each stream kind and
 * audio choice. LiveConnectParams is a mutable bag pairing a screen with a channel, format and
 * audio flag. GetIniInfo exposes the Win32 INI string reader.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
namespace IPSurveillance.Utils
{

    public class ConvertFunction
    {
        /// <summary>
        /// Filled once by the static constructor; MachineCodeToString and DeviceTypeToString read
        /// names from it.
        /// </summary>
        private static AppSetting appSetting;

        /// <summary>
        /// Runs before the first use of any static member, so the name lookups always find
        /// appSetting already passed by ref to GetInstance.
        /// </summary>
        static ConvertFunction()
        {            
            AppSetting.GetInstance(ref appSetting);                  
        }

        /// <summary>
        /// Exact, case-sensitive match; any other string, including null, falls to default and
        /// gives UNKNOW. NO_SUPPORT is never produced here.
        /// </summary>
        public static DeviceType GetDeviceType(string strMachineCode)
        {
            DeviceType dType;
            switch (strMachineCode)
            {
                case "5678":
                    dType = DeviceType.IPCAM;
                    break;

                case "5679":
                    dType = DeviceType.IPCAM_W;
                    break;

                case "1688":
                    dType = DeviceType.SIMPLE_IPCAM;
                    break;

                case "1788":
                    dType = DeviceType.SIMPLE_WL_IPCAM;
                    break;

                case "1770":
                    dType = DeviceType.MPEG4_IPCAM_W;
                    break;

                case "1689":
                    dType = DeviceType.MPEG4_IPCAM;
                    break;

                case "1789":
                    dType = DeviceType.MPEG4_WL_IPCAM;
                    break;

                case "1687":
                    dType = DeviceType.MPEG4_IPCAM_HQ;
                    break;

                case "1280":
                    dType = DeviceType.VS_1CH;
                    break;

                case "1281":
                    dType = DeviceType.VS_2111;
                    break;

                case "1670":
                    dType = DeviceType.VS_2112;
                    break;

                case "1290":
                    dType = DeviceType.VS_4CH;
                    break;

                case "1771":
                    dType = DeviceType.AVC_IPCAM;
                    break;

                case "1671":
                    dType = DeviceType.AVC_IPCAM_HQ;
                    break;

                case "1672":
                    dType = DeviceType.VD_IP_DOME;
                    break;

                case "1673":
                    dType = DeviceType.MPEG4_NETWORK_CAM;
                    break;

                case "1674":
                    dType = DeviceType.ThreeAXIS_IP_DOME;
                    break;

                case "1675":
                    dType = DeviceType.MINI_IP_PTZ;
                    break;

                case "1676":
                    dType = DeviceType.HISPD_IP_PTZ;
                    break;

                default:
                    dType = DeviceType.UNKNOW;
                    break;
            }

            return dType;
        }

        public static byte[] TransferRscToArray(string WaveResourceName)
        {
            // The name must be the full manifest resource name in the executing assembly; a
            // missing resource returns null and is turned into an exception.
            Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(WaveResourceName);
            // sanity check that we have indeed found the resource
            if (resourceStream == null) {
				throw new Exception("Unable to find specified Resource");
			}

            // The buffer is sized from the stream length, and the position is reset to read from
            // the start.
            byte[] WaveArray = new byte[resourceStream.Length];
            resourceStream.Position = 0;
            resourceStream.Read(WaveArray, 0, (int)resourceStream.Length);

            return WaveArray;
        }

        public static byte[] ConvertNumToLEHex(int num, int arraySize)
        {
            // Widens to the long overload, as does the BE overload below.
            return ConvertNumToLEHex((long)num, arraySize);
        }

        public static byte[] ConvertNumToBEHex(int num, int arraySize)
        {
            return ConvertNumToBEHex((long)num, arraySize);
        }

        public static byte[] ConvertNumToLEHex(long num, int arraySize)
        {
            byte[] hexWord = new byte[arraySize];
            // Formats as uppercase hex zero-padded to two digits per byte, then converts each
            // two-digit pair back into a byte.
            string hexString = String.Format("{0:X" + arraySize * 2 + "}", num);
            for (int i = 0; i < arraySize; i++)
            {
                // Pairs are taken from the end of the string, so byte 0 is the least significant.
                // Example: 0x1234 with size 4 gives "00001234", which yields {0x34, 0x12, 0x00,
                // 0x00}.
                hexWord[i] = System.Convert.ToByte(hexString.Substring(arraySize*2 - (i + 1) * 2, 2), 16);
            }

            return hexWord;
       }


        public static byte[] ConvertNumToBEHex(long num, int arraySize)
        {
            byte[] hexWord = new byte[arraySize];
            string hexString = String.Format("{0:X" + arraySize * 2 + "}", num);

            for (int i = 0; i < arraySize; i++)
            {
                // Pairs are taken from the start, so the same 0x1234 with size 4 yields {0x00,
                // 0x00, 0x12, 0x34}.
                hexWord[i] = System.Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }

            return hexWord;
        }

        public static byte ConvertBitsToByte(bool bit4, bool bit3, bool bit2, bool bit1)
        {
            // bit4 is the highest of the low four bits. Example: true, false, true, true gives 8 +
            // 0 + 2 + 1 = 11; the upper four bits are always zero.
            return (byte)(((bit4 ? 1 : 0) << 3) + ((bit3 ? 1 : 0) << 2)
                             + ((bit2 ? 1 : 0) << 1) + (bit1 ? 1 : 0));
           
        }

        public static string Convert_bps_FormatString(int bps)
        {
            string text = "";
            // Thresholds are powers of 1024. Example: 1536 gives 1.5, shown with "N" as "1.50 K
            // bps" in a culture with two decimal digits. Negative values take the first branch.
            if (bps < 1024)
            {
                text = bps.ToString() + " bps";
            }
            else if (bps >= 1024 && bps < 1048576)
            {
                float tmp = ((float)bps) / 1024.0f;
                text = tmp.ToString("N") + " K bps";
            }
            else
            {
                float tmp = ((float)bps) / 1048576.0f;
                text = tmp.ToString("N") + " M bps";
            }

            return text;
        }


        public static string FromFourCC(int FourCC)
        {
            char[] chars = new char[4];
            // The lowest byte becomes the first character. Example: 0x64636261 gives "abcd".
            chars[0] = (char)(FourCC & 0xff);
            chars[1] = (char)((FourCC >> 8) & 0xff);
            chars[2] = (char)((FourCC >> 16) & 0xff);
            chars[3] = (char)((FourCC >> 24) & 0xff);
            return new string(chars);
        }

        /// <summary>
        /// Converts a little endian value to a 4 byte array
        /// </summary>
        public static byte[] FourCCToByteArray(int FourCC)
        {
            byte[] bytes = new byte[4];
            // Same byte order as FromFourCC, so 0x64636261 gives {0x61, 0x62, 0x63, 0x64}.
            bytes[0] = (byte)(FourCC & 0xff);
            bytes[1] = (byte)((FourCC >> 8) & 0xff);
            bytes[2] = (byte)((FourCC >> 16) & 0xff);
            bytes[3] = (byte)((FourCC >> 24) & 0xff);
            return bytes;
        }

        public static byte[] TwoCCToByteArray(Int16 TwoCC)
        {
            byte[] bytes = new byte[2];
            // Low byte first. Example: 0x0102 gives {0x02, 0x01}.
            bytes[0] = (byte)(TwoCC & 0xff);
            bytes[1] = (byte)((TwoCC >> 8) & 0xff);
            return bytes;
        }


        /// <summary>
        /// Converts a 4 character string to a little endian value
        /// </summary>
        public static int ToFourCC(string FourCC)
        {
            // Any length other than exactly four throws before packing.
            if (FourCC.Length != 4)
            {
                throw new Exception("FourCC strings must be 4 characters long " + FourCC);
            }
            // The first character goes into the lowest byte, the reverse of FromFourCC, so "abcd"
            // gives 0x64636261. Characters above 0xFF spill into neighbouring bytes.
            int result = (((int)FourCC[3]) << 24) | (((int)FourCC[2]) << 16) | (((int)FourCC[1]) << 8) | (((int)FourCC[0]));
            return result;
        }
        /// <summary>
        /// Converts a 4 character array to a little endian value
        /// </summary>
        public static int ToFourCC(char[] FourCC)
        {
            if (FourCC.Length != 4)
            {
                throw new Exception("FourCC char arrays must be 4 characters long " + new string(FourCC));
            }
            int result = (((int)FourCC[3]) << 24) | (((int)FourCC[2]) << 16) | (((int)FourCC[1]) << 8) | (((int)FourCC[0]));
            return result;
        }
        /// <summary>
        /// Converts a 4 byte array to a little endian value
        /// </summary>
        public static int ToFourCC(byte[] FourCC)
        {
            if (FourCC.Length != 4)
            {
                throw new Exception("FourCC byte arrays must be 4 characters long ");
            }
            // Addition gives the same result as OR here, because each byte fills its own eight
            // bits. A last byte of 0x80 or more makes the result negative.
            int result = (((int)FourCC[3]) << 24) + (((int)FourCC[2]) << 16) + (((int)FourCC[1]) << 8) + (((int)FourCC[0]));
            return result;
        }

        /// <summary>
        /// Converts individual chars to a little endian value
        /// </summary>
        public static int ToFourCC(char c0, char c1, char c2, char c3)
        {
            // c0 is the lowest byte, matching the other ToFourCC overloads.
            int result = (((int)c3) << 24) | (((int)c2) << 16) | (((int)c1) << 8) | (((int)c0));
            return result;
        }

        public static string MachineCodeToString(string machineCode)
        {
            string tmp;
            // The setting key is the code prefixed with MC_; a returned value equal to the bare
            // code is replaced by "UNKNOW".
            tmp = appSetting.GetString("MC_" + machineCode);
            if (tmp.Equals(machineCode))
            {
                tmp = "UNKNOW";
            }

            return tmp;
        }

        /// <summary>
        /// Uses the same MC_ keys as the codes in GetDeviceType, so a recognised code and its
        /// DeviceType give the same name. NO_SUPPORT, UNKNOW and any other type keep "UNKNOW".
        /// </summary>
        public static string DeviceTypeToString(DeviceType dType)
        {
            string machineStr = "UNKNOW";
            switch (dType)
            {
                case DeviceType.IPCAM:
                    machineStr = appSetting.GetString("MC_5678");
                    break;

                case DeviceType.IPCAM_W:
                    machineStr = appSetting.GetString("MC_5679");
                    break;

                case DeviceType.SIMPLE_IPCAM:
                    machineStr = appSetting.GetString("MC_1688");
                    break;

                case DeviceType.SIMPLE_WL_IPCAM:
                    machineStr = appSetting.GetString("MC_1788");
                    break;

                case DeviceType.MPEG4_IPCAM_W:
                    machineStr = appSetting.GetString("MC_1770");
                    break;

                case DeviceType.MPEG4_IPCAM:
                    machineStr = appSetting.GetString("MC_1689");
                    break;

                case DeviceType.MPEG4_WL_IPCAM:
                    machineStr = appSetting.GetString("MC_1789");
                    break;

                case DeviceType.MPEG4_IPCAM_HQ:
                    machineStr = appSetting.GetString("MC_1687");
                    break;

                case DeviceType.VS_1CH:
                    machineStr = appSetting.GetString("MC_1280");
                    break;

                case DeviceType.VS_2111:
                    machineStr = appSetting.GetString("MC_1281");
                    break;

                case DeviceType.VS_2112:
                    machineStr = appSetting.GetString("MC_1670");
                    break;

                case DeviceType.VS_4CH:
                    machineStr = appSetting.GetString("MC_1290");
                    break;

                case DeviceType.AVC_IPCAM:
                    machineStr = appSetting.GetString("MC_1771");
                    break;

                case DeviceType.AVC_IPCAM_HQ:
                    machineStr = appSetting.GetString("MC_1671");
                    break;

                case DeviceType.VD_IP_DOME:
                    machineStr = appSetting.GetString("MC_1672");
                    break;

                case DeviceType.MPEG4_NETWORK_CAM:
                    machineStr = appSetting.GetString("MC_1673");
                    break;

                case DeviceType.ThreeAXIS_IP_DOME:
                    machineStr = appSetting.GetString("MC_1674");
                    break;

                case DeviceType.MINI_IP_PTZ:
                    machineStr = appSetting.GetString("MC_1675");
                    break;

                case DeviceType.HISPD_IP_PTZ:
                    machineStr = appSetting.GetString("MC_1676");
                    break;

                default:
                    break;
            }

            return machineStr;
        }

    }

    /// <summary>
    /// Ports are short, so only values up to 32767 can be passed; the Uri constructor throws
    /// UriFormatException when the host text does not form a valid Uri.
    /// </summary>
    public class CommonUri
    {
        public static Uri GetMjpegStreamCmd(string Ip, short Port)
        {           
            return new  Uri("http://" + Ip + ":" + Port.ToString() + "/melralin-cgi/mjpeg.cgi");
        }

        public static Uri GetSMJPEGStreamCmd(string Ip, short Port, bool bUseAudio)
        {
            // The audiostream parameter is always sent, as 1 or 0.
            string AudioCmd = "?audiostream=";
            if (bUseAudio)
            {
                AudioCmd = AudioCmd + "1";
            }
            else
            {
                AudioCmd = AudioCmd + "0";
            }
         
            return new Uri("http://" + Ip + ":" + Port.ToString() + "/melralin-cgi/sjpeg.cgi" + AudioCmd);
        }

        public static Uri GetSpecifyChMjpegStreamCmd(string Ip, short Port,short ChannelNumber, bool bUseAudio)
        {
            // Starts with & because the channel parameter has already opened the query string.
            string AudioCmd = "&audiostream=";
            if (bUseAudio)
            {
                AudioCmd = AudioCmd + "1";
            }
            else
            {
                AudioCmd = AudioCmd + "0";
            }

            return new Uri("http://" + Ip + ":" + Port.ToString() + 
                "/melralin-cgi/sjpeg.cgi?ch=" + ChannelNumber.ToString() +
                AudioCmd);
        }

        public static Uri GetMpeg4StreamCmd(string Ip, short Port,bool bUseAudio)
        {
            string AudioCmd = "?audiostream=";
            if (bUseAudio)
            {
                AudioCmd = AudioCmd + "1";
            }
            else
            {
                AudioCmd = AudioCmd + "0";
            }

            return new Uri("http://" + Ip + ":" + Port.ToString() + "/melralin-cgi/mpeg4.cgi" + AudioCmd);
        }

        public static Uri GetMpeg4IFrameStreamCmd(string Ip, short Port, bool bUseAudio)
        {
            // Asks for I-frames only; the audio parameter is added only when audio is wanted and
            // is otherwise left out rather than sent as 0.
            string AudioCmd = "?ifrmonly=1";
            if (bUseAudio)
            {
                AudioCmd = AudioCmd + "&audiostream=1";
            }

            return new Uri("http://" + Ip + ":" + Port.ToString() + "/melralin-cgi/mpeg4.cgi" + AudioCmd);
        }
    }

    /// <summary>
    /// Defaults to an UNKNOW format with audio off; Message stays null until it is set.
    /// </summary>
    public class LiveConnectParams
    {
        private int m_screenID;
        private int m_channelID;
        private CamImageSupportFormat m_deviceFormat;
        private bool m_AudioEnable;
        private string m_message;

        public LiveConnectParams(int screenID, int channelID)
        {
            m_screenID = screenID;
            m_channelID = channelID;
            m_deviceFormat = CamImageSupportFormat.UNKNOW;
            m_AudioEnable = false;
        }

        public int ScreenID
        {
            get { return m_screenID; }
            set { m_screenID = value; }
        }

        public int ChannelID
        {
            get { return m_channelID; }
            set { m_channelID = value; }
        }

        public CamImageSupportFormat SupportFormat
        {
            get { return m_deviceFormat; }
            set { m_deviceFormat = value; }
        }

        public bool AudioEnable
        {
            get { return m_AudioEnable; }
            set { m_AudioEnable = value; }
        }

        public string Message
        {
            get { return m_message; }
            set { m_message = value; }
        }
    }


    public class GetIniInfo
    {
        /// <summary>
        /// Reads a key from an INI section into the buffer, up to size characters, returning the
        /// number copied; lpdefault is used when the key is absent.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetPrivateProfileString(string Section, string key, string lpdefault, StringBuilder stringBuffer, int size, string iniFileName);
    }
}
