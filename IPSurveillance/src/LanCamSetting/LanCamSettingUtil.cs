using System;
using System.Collections;
using System.Windows.Forms;

namespace IPSurveillance.LanCamSetting
{
    /// <summary>
    /// Search and display helpers for the camera settings screens; every method is static, and the
    /// constructor is private so no instance can be made.
    /// </summary>
    public class LanCamSettingUtil
    {
        /// <summary>
        /// Empty CHAR "\0"
        /// </summary>
        public static readonly string NULL_STRING = new string(new char[] { '\x0000' });

        private LanCamSettingUtil()
        {
        }

        /// <summary>
        /// Find Control by name
        /// </summary>
        /// <param name="control"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Control FindControlByName(Control control, string name)
        {
            Control retVal = null;

            // A null or empty name gives null without searching.
            if (!IsStrNull(name))
            {
                //'t will be recursive
                IEnumerator components = GetComponents(control);
                while (components.MoveNext())
                {
                    //find one layer
                    Control result = (components.Current as Control);
                    if (result != null)
                    {
                        //target control
                        if (name.Equals(result.Name) &&
                            result is ZalleRix.ILanCamSettingControl)
                        {
                            retVal = result;
                            break;
                        }

                        //recursive next layer
                        retVal = FindControlByName(result, name);
                        if (retVal != null)
                        {
                            break;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Used to get the standard Date and Time format.
        /// </summary>
        /// <returns></returns>
        public static string GetDateFormatText()
        {
            // Date format, a space, then time format; the result is only as right as those two
            // StaticData values.
            return IPSurveillance.Utils.StaticData.DateFormatString + " " + IPSurveillance.Utils.StaticData.TimeFormatString;
        }

        /// <summary>
        /// getting all controls in the control..
        /// </summary>
        /// <param name="ctrl">Collection of controls</param>
        /// <returns></returns>
        private static IEnumerator GetComponents(Control ctrl)
        {
            // Throws if ctrl is null, and FindControlByName does not check its control argument
            // for null.
            return ctrl.Controls.GetEnumerator();
        }

        /// <summary>
        /// verify the param string is empty or null
        /// </summary>
        /// <param name="str">the string verified</param>
        /// <returns>is empty or null</returns>
        public static bool IsStrNull(object str)
        {
            return (str == null) || str.Equals(NULL_STRING) || str.Equals("");
        }

        /// <summary>
        /// Search all LanCamSettingControl
        /// </summary>
        /// <param name="control">the parent control</param>
        /// <returns>llist</returns>
        public static IList SearchLanCamSettingControl(Control control)
        {
            IList retVal = new ArrayList();
            SearchLanCamSettingControl(control, retVal);
            return retVal;
        }

        /// <summary>
        /// Search all LanCamSettingControl and save to result IList
        /// </summary>
        /// <param name="control">the parent control</param>
        /// <param name="result">llist contains the searched control</param>
        public static void SearchLanCamSettingControl(Control control, IList result)
        {
            // A null parent adds nothing; a match is still searched for nested matches, so
            // controls inside a matched control are also added.
            if (control != null)
            {
                //'t will be recursive
                IEnumerator components = GetComponents(control);
                while (components.MoveNext())
                {
                    //find one layer
                    Control subCtrl = (components.Current as Control);
                    if (subCtrl != null)
                    {
                        //is LanCamSettingControl, add it
                        if (subCtrl is ZalleRix.ILanCamSettingControl)
                        {
                            result.Add(subCtrl);
                        }

                        //recursive next layer
                        SearchLanCamSettingControl(subCtrl, result);
                    }
                }
            }
        }

        /// <summary>
        /// Covert CmdResult to string info for display..
        /// </summary>
        /// <param name="cmdResult"></param>
        /// <returns></returns>
        public static string GetCmdResultDetail(IPSurveillance.Utils.SendCamCmd.CmdResult cmdResult)
        {
            // A result value not listed here gives an empty string.
            string retVal = "";
            switch (cmdResult)
            {
                case IPSurveillance.Utils.SendCamCmd.CmdResult.OK:
                    retVal = "Command successful.";
                    break;
                case IPSurveillance.Utils.SendCamCmd.CmdResult.UA:
                    retVal = "Unauthorized access.";
                    break;
                case IPSurveillance.Utils.SendCamCmd.CmdResult.NG:
                    retVal = "Execution failed.";
                    break;
                case IPSurveillance.Utils.SendCamCmd.CmdResult.NS:
                    retVal = "Not supported command name";
                    break;
                case IPSurveillance.Utils.SendCamCmd.CmdResult.UW:
                    retVal = "Not supported command name";
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// verify the string only has ASCII
        /// </summary>
        /// <param name="str">the string verified</param>
        /// <returns>has ascii or not</returns>
        public static bool IsASCII(string str)
        {
            // Unlike the StringUtil version, empty input counts as ASCII and null makes
            // ToCharArray throw.
            bool isASCII = true;
            char[] charArr = str.ToCharArray();
            foreach (char ch in charArr)
            {
                if (ch > 127)
                {
                    isASCII = false;
                    break;
                }
            }
            return isASCII;
        }

        /// <summary>
        /// Verify the string is HEX number or not
        /// </summary>
        /// <param name="str">the string verified</param>
        /// <returns>is hex number or not</returns>
        public static bool IsHex(string str)
        {
            // Empty input counts as hex here, while the StringUtil version rejects it; null makes
            // ToUpper throw.
            bool isHex = true;
            char[] charArr = str.ToUpper().ToCharArray();
            foreach (char ch in charArr)
            {
                if (ch < '0' || ch > 'F' || (ch > '9' && ch < 'A'))
                {
                    isHex = false;
                    break;
                }
            }
            return isHex;
        }

        /// <summary>
        /// show the error message dialog
        /// </summary>
        /// <param name="owner">the parent form</param>
        /// <param name="msg">the show message</param>
        public static void ShowErrorMsg(IWin32Window owner, string msg)
        {
            MessageBox.Show(owner, msg, "ERROR", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        /// <summary>
        /// show the info message dialog
        /// </summary>
        /// <param name="owner">the parent form</param>
        /// <param name="msg">the show message</param>
        public static void ShowInfoMsg(IWin32Window owner, string msg)
        {
            MessageBox.Show(owner, msg, "INFO", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

        /// <summary>
        /// show the warning message dialog
        /// </summary>
        /// <param name="owner">the parent form</param>
        /// <param name="msg">the show message</param>
        public static bool ShowWarnMsg(IWin32Window owner, string msg)
        {
            System.Windows.Forms.DialogResult dr;
            dr = MessageBox.Show(owner, msg, "Warning", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
            // Returns true only when the user picks Yes; No, and closing the dialog, both give
            // false.
            return (dr == System.Windows.Forms.DialogResult.Yes);
        }

        /// <summary>
        /// Parse the one text line to bool value, example line:
        /// "true"
        /// "t"
        /// "1"
        /// "yes"
        /// "y"
        /// </summary>
        /// <param name="data">text line</param>
        /// <returns>bool</returns>
        public static bool ParseBool(string data)
        {
            bool bRet = false;
            if (!IsStrNull(data))
            {
                data = data.ToLower();
                //Parse true
                if (data.Equals("true") || data.Equals("t") || data.Equals("1")
                    || data.Equals("yes") || data.Equals("y"))
                {
                    bRet = true;
                }
            }
            return bRet;
        }
    }
}
