/*
 * Reads settings from the application's appSettings section on every property get, with no
 * caching. Each property returns a built-in default when a key is missing or its text does not
 * parse. Every exception is caught and dropped, so reading a setting does not throw.
 */
using System;
using System.Configuration;

namespace IPSurveillance.Utils
{
	/// <summary>
	/// AppConfigSettings 的摘要描述。
	/// </summary>
	public class AppConfigSettings
	{
        #region - 可否使用者自行設定IP -

        public bool CanSetDuplicateIp
        {
            get
            {
                // Only the exact text Y enables the flag; y, Yes or a missing key all give false.
                bool result = false;

                try
                {
                    string s = ConfigurationManager.AppSettings["SetDuplicateIp"];
                    if (s == "Y") { result = true; }
                }
                catch (Exception) { }

                return result;
            }
        }

        #endregion

        #region - MaxDivision - 1:2:4:(9) -

        public int MaxDivision
        {
            get
            {
                // No range check follows, so a parsed 0 or -3 is returned as it is.
                int result = 4;
                try
                {
                    // A missing key or unparsable text makes Parse throw, so the result keeps the
                    // default of 4.
                    result = System.Int32.Parse(ConfigurationManager.AppSettings["MaxDivision"]);
                }
                catch (Exception) { }

                return result;
            }
        }

        #endregion

        #region - MaxChannelCount -8:16:24:32 -

        public int MaxChannelCount
        {
            get
            {
                int result = 16;
                try
                {
                    // As with MaxDivision, a missing key keeps the default of 16.
                    result = System.Int32.Parse(ConfigurationManager.AppSettings["MaxChannelCount"]);
                }
                catch (Exception) { }

                return result;
            }
        }

        #endregion

        #region - MaxRecFileMgSize - 500 MB -

        /// <summary>
        /// <add key="MaxRecFileMgSize" value="500"/> 
        /// </summary>
        public int MaxRecFileMgSize
        {
            get
            {
                int result = 500;//500 is default

                // Math.Abs throws for -2147483648, which has no positive int, and the catch then
                // keeps the default of 500.
                try
                {
                    // Math.Abs turns a negative setting positive, e.g. "-300" becomes 300; a
                    // missing key keeps 500.
                    result = Math.Abs(System.Int32.Parse(ConfigurationManager.AppSettings["MaxRecFileMgSize"]));
                }
                catch (Exception) { }

                return result;
            }
        }

        #endregion

        #region - EventBufferSize -  -

        /// <summary>
        /// <add key="EventBufferSize" value="50"/> 
        /// </summary>
        public int EventBufferSize
        {
            get
            {
                int result = 50;//default is 50

                // The same -2147483648 case falls back to 50 here.
                try
                {
                    // Math.Abs makes "-20" read as 20; a missing key keeps 50.
                    result = Math.Abs(System.Int32.Parse(ConfigurationManager.AppSettings["EventBufferSize"]));
                }
                catch (Exception) { }

                return result;
            }
        }

        #endregion

        #region - FixResolution -  -

        public bool FixResolution
        {
            get {
                // As with CanSetDuplicateIp, only an exact Y turns this on.
                bool result = false;

                try
                {
                    string s = ConfigurationManager.AppSettings["FixResolution"];
                    if (s == "Y") { result = true; }
                }
                catch (Exception) { }

                return result;
            }
        }

        #endregion

        #region - DeviceSettingVisible -  -

        public bool DeviceSettingVisible
        {
            get {

                // Hidden by default; only an exact Y makes it true.
                bool result = false;

                try
                {
                    string s = ConfigurationManager.AppSettings["DeviceSettingVisible"];
                    if (s == "Y") { result = true; }
                }
                catch (Exception) { }

                return result;

            }
        }

        #endregion
            
        #region - DefaultHddQuota -  -

        public System.Int16 DefaultHddQuota
        {
            get
            {
                // Falls back to 10 on a missing or unparsable value.
                System.Int16 result = 10;

                try
                {
                    // Parsed as Int32 and then cast to Int16, so only values from -32768 to 32767
                    // read back unchanged.
                    result = (System.Int16)System.Int32.Parse(ConfigurationManager.AppSettings["DefaultHddQuota"]);
                }
                catch (Exception) { }

                return result;
            }
        }

        #endregion

    }
}
