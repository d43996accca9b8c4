/*
 * Holds one camera's setting limits, option lists and capability flags, with defaults set on each
 * new instance; the constructor only stores the device description. All fields are public and
 * writable except BandwidthList, which is static and shared. QualityList runs from highest to
 * lowest while MotionList runs from lowest to highest, so the same index means opposite levels in
 * the two lists.
 */
using IPSurveillance.Devices;
using IPSurveillance.Utils;

namespace IPSurveillance.LanCamSetting
{
    /// <summary>
    ///摄像机通用信息
    /// </summary>
    public class LanCamCommonInfo
    {
        /// <summary>
        /// Length limits for the camera title, account name and password, followed by the volume
        /// ceiling.
        /// </summary>
        public int TitleLenMin = 3;
        public int TitleLenMax = 15;
        public int AccountLenMin = 3;
        public int AccountLenMax = 8;
        public int PasswordLenMax = 8;
        //音量
        public int AudioMax = 11;

        public DeviceInfo deviceInfo;

        /// <summary>
        ///是否无线
        /// </summary>
        public bool IsWireless;

        /// <summary>
        ///设备类型
        /// </summary>
        public DeviceType deviceType = DeviceType.UNKNOW;

        /// <summary>
        ///图像源
        /// </summary>
        public ImageSource imageSource;

        /// <summary>
        /// 视频格式
        /// </summary>
        public VideoFormat videoFormat;

        /// <summary>
        ///移动类型
        /// </summary>
        public MotionType motionType;

        ///本地状态视频尺寸
        public string[] ResolutionList = { "352*224", "720*448", "720*224" };

        ///本地状态视频质量
        public string[] QualityList = { "Highest", "High", "Medium", "Low", "Lowest" };

        /// <summary>
        ///移动敏感度
        /// </summary>
        public string[] MotionList = { "Lowest", "Low", "Medium", "High", "Highest" };

        /// <summary>
        ///带宽
        /// </summary>
        public static readonly string[] BandwidthList = { "10", "50", "100", "300", "500", "1000", "Unlimit" };

        /// <summary>
        ///视频频率
        /// </summary>
        public string[] FrameRateList = { "60F / 1S", "30F / 1S", "20F / 1S", "10F / 1S", "5F / 1S", "2.5F / 1S", "1.25F / 1S", "0.625F / 1S", "1F / 4S", "1F / 6S", "1F / 8S" };

        /// <summary>
        /// Values are plain text that a caller must parse; DurationList entries carry no unit,
        /// while AlarmDurationList entries include their unit and end with Non-Stop.
        /// </summary>
        public string[] DurationList = { "1", "5", "10", "20", "30", "60", "100" };

        public string[] WLKeySizeList = { "Disable", "64 bits", "128 bits" };

        public string[] AlarmDurationList = { "0 second", "30 seconds", "1 minute", "5 minutes", "10 minutes", "Non-Stop" };

        //MPEG4
        public string[] Mpeg4ResolutionList = { "" };

        /// <summary>
        /// The MPEG4 lists each start with one empty entry, so they are never null or zero-length.
        /// </summary>
        public string[] Mpeg4QualityList = { "" };

        public string[] Mpeg4FrameRateList = { "", };

        /// <summary>
        /// Motion coordinate bounds of 720 by 480, and a cap of 32 characters on the wireless
        /// ESSID.
        /// </summary>
        public int MotionMaxX = 720;
        public int MotionMaxY = 480;
        public int MaxEssidLength = 32;
        public bool isNoSupportStorage;
        public bool isSupportCard;
        public string sdFileFilter = "sdget.htm";

        #region 图像能力集

        /// <summary>
        /// Image adjustment capabilities all start false, so a feature counts as unsupported unless
        /// code sets its flag.
        /// </summary>
        public bool SupportBacklight = false;
        public bool SupportBrightness = false;
        public bool SupportSaturation = false;
        public bool SupportHue = false;
        public bool SupportSharpness = false;
        public bool SupportFluorescent = false;
        public int DatetimeFormat;


        #endregion

        #region 构造函数

        /// <summary>
        /// Only stores the given device info; a null argument is kept as is.
        /// </summary>
        public LanCamCommonInfo(DeviceInfo info)
        {
            this.deviceInfo = info;
        }

        #endregion
    }
}
