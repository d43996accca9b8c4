/*
 * Changes the primary display's resolution through the Win32 user32 functions EnumDisplaySettings
 * and ChangeDisplaySettings, and remembers one resolution to return to later. CResolution stores
 * either the primary screen size at construction or a size it is given. ChangeResolution reads the
 * current mode, changes only its width and height, tests the new mode, and then applies it with a
 * registry update. RetainResolution switches back to the stored size.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IPSurveillance.Utils
{
    class User_32
    {
        /// <summary>
        /// Passing -1 as the mode number makes EnumDisplaySettings return the mode in use now.
        /// </summary>
        public const int ENUM_CURRENT_SETTINGS = -1;
        public const int CDS_UPDATEREGISTRY = 0x01;
        /// <summary>
        /// With CDS_TEST the new mode is only checked, not applied.
        /// </summary>
        public const int CDS_TEST = 0x02;
        public const int DISP_CHANGE_SUCCESSFUL = 0;
        public const int DISP_CHANGE_RESTART = 1;
        public const int DISP_CHANGE_FAILED = -1;

        [DllImport("user32.dll")]
        public static extern int EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE1 devMode);

        [DllImport("user32.dll")]
        public static extern int ChangeDisplaySettings(ref DEVMODE1 devMode, int flags);
    }

    class CResolution
    {
        int miRetainWidth;
        int miRetainHeight;

        /// <summary>
        /// The current size is captured here, so RetainResolution later returns to the size in
        /// effect when the object was built.
        /// </summary>
        public CResolution()
        {
            Screen screen = Screen.PrimaryScreen;

            this.miRetainWidth = screen.Bounds.Width; ;
            this.miRetainHeight = screen.Bounds.Height;
        }
      
        public CResolution(int retainWidth, int retainHeight)
        {
            this.miRetainWidth = retainWidth;
            this.miRetainHeight = retainHeight;
        }
        
        public bool ChangeResolution(int x, int y)
        {
            int iSetWidth = x;
            int iSetHeight = y;

            bool bRetn = false;

            Screen screen = Screen.PrimaryScreen;
            // If the screen is already at the requested size, it returns true without calling any
            // API.
            if ((iSetWidth == screen.Bounds.Width)
                && (iSetHeight == screen.Bounds.Height))
            {
                return true;
            }

            DEVMODE1 dm = new DEVMODE1();
            dm.dmDeviceName = new String(new char[32]);
            dm.dmFormName = new String(new char[32]);
            // Win32 requires dmSize to hold the structure's size before the call; the name strings
            // are filled to 32 characters beforehand.
            dm.dmSize = (short)Marshal.SizeOf(dm);

            // A null device name means the current display device; a non-zero return means the
            // current mode was read.
            if (0 != User_32.EnumDisplaySettings(null, User_32.ENUM_CURRENT_SETTINGS, ref dm))
            {
                // Only the size changes; other fields of the current mode, such as color depth and
                // refresh rate, are kept.
                dm.dmPelsWidth = iSetWidth;
                dm.dmPelsHeight = iSetHeight;

                int iRet = User_32.ChangeDisplaySettings(ref dm, User_32.CDS_TEST);

                if (iRet != User_32.DISP_CHANGE_FAILED)
                {
                    // The test did not report failure, so the mode is now applied and saved to the
                    // registry.
                    iRet = User_32.ChangeDisplaySettings(ref dm, User_32.CDS_UPDATEREGISTRY);

                    switch (iRet)
                    {
                        case User_32.DISP_CHANGE_SUCCESSFUL:
                            {
                                bRetn = true;
                                break;
                            }
                        // A required restart still counts as success, and it shows a modal message
                        // box that blocks the calling thread until it is closed.
                        case User_32.DISP_CHANGE_RESTART:
                            {
                                bRetn = true;
                                MessageBox.Show("Description: You Need To Reboot For The Change To Happen.\n If You Feel Any Problem After Rebooting Your Machine\nThen Try To Change Resolution In Safe Mode.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                break;
                            }

                        // Any other return code leaves the result false.
                        default:
                            {
                                break;
                            }
                    }
                }
            }

            return bRetn;
        }

        public void RetainResolution()
        {
            // The result of the change is ignored, so the caller gets no sign of whether restoring
            // worked.
            this.ChangeResolution(this.miRetainWidth, this.miRetainHeight);
        }
    }//end of CResolution
}
