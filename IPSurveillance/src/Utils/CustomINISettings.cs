/*
 * Loads product naming, default account names and display switches from ProductDef.ini in the
 * program's startup folder. The constructor reads each key once through
 * GetIniInfo.GetPrivateProfileString and stores the result in a field. The properties only return
 * those fields, so edits made to the file after construction are not seen until a new instance is
 * created. Missing keys fall back to the default text passed in each call.
 */
using System;
using System.Windows.Forms;

using System.Text;

namespace IPSurveillance.Utils
{
	/// <summary>
	/// CustomINISettings 的摘要描述。
	/// </summary>
	public class CustomINISettings
	{
        private string appProductLongName;
        private string appProductShortName;

        private bool appDisplayLivePerformance;
        private bool appDisplayFlowRateOnLiveMonitorChannel;
        private bool appDisplayFlowRateOnSettingsChannel;

        private bool appDisplayMultiLngUI;

        private string defaultDeviceAccount;
        private string defaultAppAccount;

        /// <summary>
        /// Full path of the INI file; it is set first in the constructor because every reader uses
        /// it.
        /// </summary>
        private string iniPath; 
        private string appVersionTailString;

        public CustomINISettings()
		{
            // Must be assigned before the reads below, which all pass iniPath; the path joins the
            // startup folder and the file name with a backslash.
            iniPath = System.Windows.Forms.Application.StartupPath + @"\ProductDef.ini";

            appProductLongName = getAppProductLongName();
            appProductShortName = getAppProductShortName();
            
            appDisplayLivePerformance = getDisplayLivePerformance();
            appDisplayFlowRateOnLiveMonitorChannel = getDisplayFlowRateOnLiveMonitorChannel();
            appDisplayFlowRateOnSettingsChannel = getDisplayFlowRateOnSettingsChannel();
            
            appDisplayMultiLngUI = getDisplayMultiLngUI();

            defaultDeviceAccount = getDefaultDeviceAccount();
            defaultAppAccount = getDefaultAppAccount();

            appVersionTailString = getAppVersionTailString();
		}

        private string getAppVersionTailString()
        {
            // Each reader passes a section, a key, fallback text, a 128-character buffer and its
            // capacity, then trims the result.
            System.Text.StringBuilder s = new StringBuilder(128);
            int size = s.Capacity;
            GetIniInfo.GetPrivateProfileString("CustomDefine", "VersionTailString", "", s, size, iniPath);
            return s.ToString().Trim();
        }
        private string getAppProductLongName()
        {
            System.Text.StringBuilder s = new StringBuilder(128);
            int size = s.Capacity;
            // A missing key yields the fallback IP Surveillance, trimmed like any value read.
            GetIniInfo.GetPrivateProfileString("CustomDefine", "AppProductLongName", "IP Surveillance", s, size, iniPath);
            return s.ToString().Trim();
        }
        private string getAppProductShortName()
        {
            System.Text.StringBuilder s = new StringBuilder(128);
            int size = s.Capacity;
            GetIniInfo.GetPrivateProfileString("CustomDefine", "AppProductShortName", "IP-Surveillance", s, size, iniPath);
            return s.ToString().Trim();
        }

        private string getDefaultDeviceAccount()
        {
            System.Text.StringBuilder s = new StringBuilder(128);
            int size = s.Capacity;
            // Both account readers fall back to the name given in the call when the key is absent.
            GetIniInfo.GetPrivateProfileString("CustomDefine", "DefaultDeviceAccount", "admin", s, size, iniPath);
            return s.ToString().Trim();
        }
        private string getDefaultAppAccount()
        {
            System.Text.StringBuilder s = new StringBuilder(128);
            int size = s.Capacity;
            GetIniInfo.GetPrivateProfileString("CustomDefine", "DefaultAppAccount", "admin", s, size, iniPath);
            return s.ToString().Trim();
        }

        private bool getDisplayLivePerformance()
        {
            // The text is trimmed and lowercased before the check, so Yes or YES turn the flag on,
            // while true or 1 leave it off.
            bool result = false;
            System.Text.StringBuilder s = new StringBuilder(128);
            int size = s.Capacity;
            // A missing key returns the fallback no, which leaves the flag off.
            GetIniInfo.GetPrivateProfileString("DisplaySettings", "DisplayPerformance", "no", s, size, iniPath);
            if (s.ToString().Trim().ToLower() == "yes")
            { result = true; }
            return result;
        }
        private bool getDisplayFlowRateOnLiveMonitorChannel()
        {
            // Uses the same yes test as getDisplayLivePerformance, under a different key.
            bool result = false;
            System.Text.StringBuilder s = new StringBuilder(128);
            int size = s.Capacity;
            GetIniInfo.GetPrivateProfileString("DisplaySettings", "DisplayFlowRateOnLiveMonitorChannel", "no", s, size, iniPath);
            if (s.ToString().Trim().ToLower() == "yes")
            { result = true; }
            return result;
        }
        private bool getDisplayFlowRateOnSettingsChannel()
        {
            // Uses the same yes test again, for the settings channel key.
            bool result = false;
            System.Text.StringBuilder s = new StringBuilder(128);
            int size = s.Capacity;
            GetIniInfo.GetPrivateProfileString("DisplaySettings", "DisplayFlowRateOnSettingsChannel", "no", s, size, iniPath);
            if (s.ToString().Trim().ToLower() == "yes")
            { result = true; }
            return result;
        }

        private bool getDisplayMultiLngUI()
        {
            // Inverted test: the flag stays on unless the trimmed, lowercased value is no, so a
            // missing key or any other text keeps it on.
            bool result = true;
            System.Text.StringBuilder s = new StringBuilder(128);
            int size = s.Capacity;
            GetIniInfo.GetPrivateProfileString("DisplaySettings", "DisplayMultiLngUI", "yes", s, size, iniPath);
            if (s.ToString().Trim().ToLower() == "no")
            { result = false; }
            return result;
        }

        /// <summary>
        /// These properties return the values cached by the constructor and never reread the file.
        /// </summary>
        public string VersionTailString 
        {
            get 
            {
                return this.appVersionTailString;
            }
        }
        public string AppProductLongName 
        {
            get
            {
                return this.appProductLongName;
            }
        }
        public string AppProductShortName 
        {
            get
            {
                return this.appProductShortName;
            }
        }

        public string DefaultDeviceAccount
        {
            get 
            {
                return this.defaultDeviceAccount;
            }
        }
        public string DefaultAppAccount 
        {
            get 
            {
                return this.defaultAppAccount;
            }
        }

        public bool DisplayLivePerformance 
        {
            get
            {
                return this.appDisplayLivePerformance;
            }
        }
        public bool DisplayFlowRateOnLiveMonitorChannel 
        {
            get
            {
                return this.appDisplayFlowRateOnLiveMonitorChannel;
            }
        }
        public bool DisplayFlowRateOnSettingsChannel 
        {
            get
            {
                return this.appDisplayFlowRateOnSettingsChannel;
            }
        }
        public bool DisplayMultiLngUI
        {
            get
            {
                return this.appDisplayMultiLngUI;
            }
        }
	}
}
