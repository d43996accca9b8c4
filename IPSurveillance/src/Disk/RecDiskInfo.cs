namespace IPSurveillance.Disk
{
    using IPSurveillance.Devices;
    using System;
    using System.IO;
    using System.Management;

    public class RecDiskInfo
    {
        public static bool IsLogicalDevice(string chkPath)
        {
            bool flag = false;
            string[] logicalDrives = Directory.GetLogicalDrives();
            for (int i = 0; i < logicalDrives.Length; i++)
            {
                // Matches the path root, upper-cased, against drive names like "C:\"; a relative
                // path has an empty root and never matches.
                if (Path.GetPathRoot(chkPath).ToUpper() == logicalDrives[i])
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        public static long GetDirectoryFilesSize(string folderPath)
        {
            long num = 0L;
            DirectoryInfo info = new DirectoryInfo(folderPath);
            if (info.Exists)
            {
                FileInfo[] files = info.GetFiles();
                foreach (FileInfo info2 in files)
                {
                    // A file removed after the listing can make Length throw; such files are
                    // skipped so the total still returns.
                    try
                    {
                        num += info2.Length;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return num;
        }

        public static long GetRecTotalSize(string strRecRootFolder)
        {
            long num = 0L;
            if (!Directory.Exists(strRecRootFolder))
            {
                return num;
            }
            DeviceManager instance = DeviceManager.GetInstance();
            dsSetting dataSet = instance.GetDataSet();
            // Only channels listed in the device settings are counted, each in its own "Rec" plus
            // channel ID folder; a failing channel is skipped.
            for (int i = 0; i <= (dataSet.WORK_DEVICE.Rows.Count - 1); i++)
            {
                try
                {
                    string path = Path.Combine(strRecRootFolder, "Rec" + dataSet.WORK_DEVICE.Rows[i]["CHANNEL_ID"].ToString());
                    if (Directory.Exists(path))
                    {
                        num += GetDirectoryFilesSize(path);
                    }
                }
                catch (Exception)
                {
                }
            }
            return num;
        }

        /// <summary>
        /// Files that do not exist add zero, so a missing segment gives 0.
        /// </summary>
        public static long GetSegmentTotalSize(string segmentFolderPath, int channelID, ushort segmentID)
        {
            string path = Path.Combine(segmentFolderPath, channelID.ToString() + "-" + segmentID.ToString() + ".inx");
            string str2 = Path.Combine(segmentFolderPath, channelID.ToString() + "-" + segmentID.ToString() + ".rec");
            string str3 = Path.Combine(segmentFolderPath, channelID.ToString() + "-" + segmentID.ToString() + ".awv");
            long num = 0L;
            if (File.Exists(path))
            {
                num += new FileInfo(path).Length;
            }
            if (File.Exists(str2))
            {
                num += new FileInfo(str2).Length;
            }
            if (File.Exists(str3))
            {
                num += new FileInfo(str3).Length;
            }
            return num;
        }

        /// <summary>
        /// True only when the folder and all four files (.exl, .inx, .rec, .awv) exist.
        /// </summary>
        public static bool CheckRecExist(string recSubPath, int chkChannelID, ushort chkSegmentID)
        {
            bool flag = true;
            if (Directory.Exists(recSubPath))
            {
                string path = Path.Combine(recSubPath, chkChannelID.ToString() + ".exl");
                string str2 = Path.Combine(recSubPath, chkChannelID.ToString() + "-" + chkSegmentID.ToString() + ".inx");
                string str3 = Path.Combine(recSubPath, chkChannelID.ToString() + "-" + chkSegmentID.ToString() + ".rec");
                string str4 = Path.Combine(recSubPath, chkChannelID.ToString() + "-" + chkSegmentID.ToString() + ".awv");
                if (flag && !File.Exists(path))
                {
                    flag = false;
                }
                if (flag && !File.Exists(str2))
                {
                    flag = false;
                }
                if (flag && !File.Exists(str3))
                {
                    flag = false;
                }
                if (flag && !File.Exists(str4))
                {
                    flag = false;
                }
            }
            else
            {
                flag = false;
            }
            return flag;
        }
    }
}
