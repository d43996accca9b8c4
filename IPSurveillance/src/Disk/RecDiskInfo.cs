/*
 * Answers disk questions about recorded footage: whether a path lies on one of the machine's
 * logical drives, how many bytes a folder's own files hold, how many bytes the recording folders
 * of the device-listed channels hold, how big one segment's file set is and whether a segment's
 * full file set exists. GetRecTotalSize builds each channel folder as the root plus "Rec" and the
 * channel ID, then sums it through GetDirectoryFilesSize. Segment files are named channel ID,
 * dash, segment ID, with .inx, .rec or .awv extensions, while a channel's .exl file carries the
 * channel ID alone. Every method is static and keeps no state between calls.
 */
namespace IPSurveillance.Disk
{
    using IPSurveillance.Devices;
    using System;
    using System.IO;
    using System.Management;

    public class RecDiskInfo
    {
        /// <summary>
        /// Returns true as soon as the root of chkPath equals one of the drive names; a path on no
        /// listed drive returns false.
        /// </summary>
        public static bool IsLogicalDevice(string chkPath)
        {
            bool bFound = false;
            string[] logicalDrives = Directory.GetLogicalDrives();
            for (int i = 0; i < logicalDrives.Length; i++)
            {
                // Matches the path root, upper-cased, against drive names like "C:\"; a relative
                // path has an empty root and never matches.
                if (Path.GetPathRoot(chkPath).ToUpper() == logicalDrives[i])
                {
                    bFound = true;
                    break;
                }
            }
            return bFound;
        }

        /// <summary>
        /// Sums only the files directly inside the folder, since GetFiles does not walk subfolders;
        /// a missing folder gives 0.
        /// </summary>
        public static long GetDirectoryFilesSize(string folderPath)
        {
            long totalSize = 0L;
            DirectoryInfo dirInfo = new DirectoryInfo(folderPath);
            if (dirInfo.Exists)
            {
                FileInfo[] files = dirInfo.GetFiles();
                foreach (FileInfo file in files)
                {
                    // A file removed after the listing can make Length throw; such files are
                    // skipped so the total still returns.
                    try
                    {
                        totalSize += file.Length;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return totalSize;
        }

        /// <summary>
        /// Only the channel rows in the device settings are counted, so folders of other channels
        /// under the root add nothing; a missing root gives 0.
        /// </summary>
        public static long GetRecTotalSize(string strRecRootFolder)
        {
            long totalSize = 0L;
            if (!Directory.Exists(strRecRootFolder))
            {
                return totalSize;
            }
            // The channel list is read from the shared DeviceManager instance on every call, so it
            // follows the current settings.
            DeviceManager instance = DeviceManager.GetInstance();
            dsSetting dataSet = instance.GetDataSet();
            // Only channels listed in the device settings are counted, each in its own "Rec" plus
            // channel ID folder; a failing channel is skipped.
            for (int i = 0; i <= (dataSet.WORK_DEVICE.Rows.Count - 1); i++)
            {
                try
                {
                    // For channel 3 this is the root folder plus "Rec3".
                    string path = Path.Combine(strRecRootFolder, "Rec" + dataSet.WORK_DEVICE.Rows[i]["CHANNEL_ID"].ToString());
                    if (Directory.Exists(path))
                    {
                        totalSize += GetDirectoryFilesSize(path);
                    }
                }
                catch (Exception)
                {
                }
            }
            return totalSize;
        }

        /// <summary>
        /// Files that do not exist add zero, so a missing segment gives 0.
        /// </summary>
        public static long GetSegmentTotalSize(string segmentFolderPath, int channelID, ushort segmentID)
        {
            // For channel 2 and segment 7 the three names are 2-7.inx, 2-7.rec and 2-7.awv.
            string inxPath = Path.Combine(segmentFolderPath, channelID.ToString() + "-" + segmentID.ToString() + ".inx");
            string recPath = Path.Combine(segmentFolderPath, channelID.ToString() + "-" + segmentID.ToString() + ".rec");
            string awvPath = Path.Combine(segmentFolderPath, channelID.ToString() + "-" + segmentID.ToString() + ".awv");
            long totalSize = 0L;
            if (File.Exists(inxPath))
            {
                totalSize += new FileInfo(inxPath).Length;
            }
            if (File.Exists(recPath))
            {
                totalSize += new FileInfo(recPath).Length;
            }
            if (File.Exists(awvPath))
            {
                totalSize += new FileInfo(awvPath).Length;
            }
            return totalSize;
        }

        /// <summary>
        /// True only when the folder and all four files (.exl, .inx, .rec, .awv) exist.
        /// </summary>
        public static bool CheckRecExist(string recSubPath, int chkChannelID, ushort chkSegmentID)
        {
            bool bAllExist = true;
            if (Directory.Exists(recSubPath))
            {
                // The .exl file belongs to the whole channel, so its name has no segment number.
                string exlPath = Path.Combine(recSubPath, chkChannelID.ToString() + ".exl");
                string inxPath = Path.Combine(recSubPath, chkChannelID.ToString() + "-" + chkSegmentID.ToString() + ".inx");
                string recPath = Path.Combine(recSubPath, chkChannelID.ToString() + "-" + chkSegmentID.ToString() + ".rec");
                string awvPath = Path.Combine(recSubPath, chkChannelID.ToString() + "-" + chkSegmentID.ToString() + ".awv");
                // Each check runs only while every earlier file was found, so the first missing
                // file decides the result.
                if (bAllExist && !File.Exists(exlPath))
                {
                    bAllExist = false;
                }
                if (bAllExist && !File.Exists(inxPath))
                {
                    bAllExist = false;
                }
                if (bAllExist && !File.Exists(recPath))
                {
                    bAllExist = false;
                }
                if (bAllExist && !File.Exists(awvPath))
                {
                    bAllExist = false;
                }
            }
            else
            {
                bAllExist = false;
            }
            return bAllExist;
        }
    }
}
