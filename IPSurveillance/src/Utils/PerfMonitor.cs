/*
 * Samples three local Windows performance counters (total processor time, available memory in
 * megabytes and physical-disk write bytes per second) and returns each reading as a string with
 * two decimals in en-US style. Connect creates and configures the counters, Disconnect disposes
 * them and clears the cached drive letter, and the Get methods read them. A Get method returns an
 * empty string when its read throws, including before Connect. GetDiskWrite with a drive letter
 * finds a matching PhysicalDisk instance through WMI and retargets the disk counter, caching the
 * letter so the lookup runs again only when the letter changes.
 */
using System;
using System.Management;
using System.Diagnostics;
using Microsoft.Win32;

namespace IPSurveillance.Utils {
    public class PerfMonitor : IDisposable {
        private PerformanceCounter pcCPU;
        private PerformanceCounter pcMem;
        private PerformanceCounter pcDisk;

        /// <summary>
        /// Upper-case drive letter whose disk instance the disk counter now targets; '0' marks that
        /// none is chosen yet.
        /// </summary>
        private char mcNowDiskDeviceName;
        private System.Globalization.NumberFormatInfo nfi;

        public PerfMonitor() {
            // Passing false ignores the user's regional overrides; with two decimals the "N"
            // format turns 1234.5 into "1,234.50".
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US", false);
            nfi = ci.NumberFormat;
            nfi.NumberDecimalDigits = 2;
            mcNowDiskDeviceName = '0';
        }

        public void Dispose() {
            Disconnect();
        }

        public bool Connect() {
            // Returns true without rebuilding anything if any of the three counters still exists.
            if(IsConnecting()) {
                return true;
            }

            // Counters are only configured here; the first NextValue on a rate counter such as
            // processor time returns 0, because a rate needs two samples.
            pcCPU = new PerformanceCounter();
            pcMem = new PerformanceCounter();
            pcDisk = new PerformanceCounter();

            pcCPU.CategoryName = "Processor";
            pcCPU.CounterName = "% Processor Time";
            pcCPU.InstanceName = "_Total";
            pcCPU.MachineName = ".";

            pcMem.CategoryName = "Memory";
            pcMem.CounterName = "Available MBytes";
            pcMem.MachineName = ".";

            pcDisk.CategoryName = "PhysicalDisk";
            pcDisk.CounterName = "Disk Write Bytes/sec";
            pcDisk.InstanceName = "_Total";
            pcDisk.MachineName = ".";
            return true;
        }

        public void Disconnect() {
            if(pcCPU != null) {
                pcCPU.Dispose();
            }

            if(pcMem != null) {
                pcMem.Dispose();
            }

            if(pcDisk != null) {
                pcDisk.Dispose();
            }

            // Clearing the letter forces a fresh WMI lookup after reconnecting, since a new disk
            // counter starts on _Total.
            mcNowDiskDeviceName = '0';
            pcCPU = null;
            pcMem = null;
            pcDisk = null; 
        }

        public bool IsConnecting() {
            bool ret = false;
             if(pcCPU != null || pcMem != null || pcDisk != null) {
                 ret = true;
             }

            return ret;
        }


        /// <summary>
        /// If the Disabling code is 1 on Registry Performance Counter, then this method set the value to 0.
        /// In XP(or 2000), occasionally, the Performance Counter cannot brought on the disk.
        /// so if count is 0 then checked the Performance Key and set the value to 0.
        /// </summary>
        /// <returns> if the specific Key is changed, return false. otherwise return true.</returns>
        public static bool CheckXPRegistry() {
            bool ret = true;
            try {
                OSVersion osv = new OSVersion();
                if(osv.XP || osv.XPSP1 || osv.XPSP2) {
                    RegistryKey rKey = null;
                    // Opened writable, which needs administrator rights; any exception is
                    // swallowed below and leaves ret as it stood.
                    rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\PerfOS\\Performance", true);
                    if(rKey != null) {
                        object oval = rKey.GetValue("Disable Performance Counters");
                        // The cast throws if the value is not a DWORD, and that exception is also
                        // swallowed.
                        if(oval != null && (Int32)oval == 1) {
                            rKey.SetValue("Disable Performance Counters", 0);
                            ret = false;
                        }

                        rKey.Close();
                    }

                    // The process-counter key gets the same check, so ret is false if either flag
                    // was cleared.
                    rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\PerfProc\\Performance", true);
                    if(rKey != null) {
                        object oval = rKey.GetValue("Disable Performance Counters");
                        if(oval != null && (Int32)oval == 1) {
                            rKey.SetValue("Disable Performance Counters", 0);
                            ret = false;
                        }

                        rKey.Close();
                    }
                }
            }
            catch(Exception) {

            }

            return ret;
        }

        /// <summary>
        /// produce a snapshot of the Disk Write(MB/s) data array and return it .
        /// </summary>
        /// <returns>return the Disk Write data</returns>
        public string GetDiskWrite(char diskDeviceName) {
            string ret = "";
            if(pcDisk == null) {
                return ret;
            }

            try {
                // Lower-case input is upper-cased so that 'c' and 'C' share one cached lookup.
                if(Char.IsLower(diskDeviceName)) {
                    diskDeviceName = Char.ToUpper(diskDeviceName);
                }

                if(diskDeviceName != mcNowDiskDeviceName) {
                    bool bFind = false;
                    string sFindName = "_total";
                    ManagementClass oClass = new ManagementClass("Win32_PerfRawData_PerfDisk_PhysicalDisk");
                    ManagementObjectCollection oColl = oClass.GetInstances();
                    foreach(ManagementObject diskIns in oColl) {
                        string diskName = (string)diskIns["Name"];
                        // Searches the instance name from index 2 onward, skipping the leading
                        // disk number; for "0 C: D:" the letter 'D' is found at index 5.
                        if(diskName.IndexOf(diskDeviceName, 2, diskName.Length - 2) >= 0) {
                            sFindName = diskName;
                            mcNowDiskDeviceName = diskDeviceName;
                            bFind = true;
                        }

                        // Each inspected instance is disposed, and the loop stops at the first
                        // match.
                        diskIns.Dispose();

                        if(bFind) {
                            break;
                        }
                    }

                    // If no instance matches, the counter keeps its previous instance and the
                    // cache stays unchanged, so the next call repeats the lookup.
                    if(bFind) {
                        pcDisk.InstanceName = sFindName;
                    }
                }

                ret = GetDiskWrite();
            }
            catch(Exception) {
                // ret is still empty here, because the parameterless overload catches its own
                // exceptions.
                return ret;
            }

            return ret;
        }

        public string GetDiskWrite() {
            string ret = "";
            try {
                // Divides bytes per second by 1048576 to give MB/s; 3145728 bytes/s becomes
                // "3.00".
                ret = (pcDisk.NextValue() / (1024.0f * 1024.0f)).ToString("N", nfi);
            }
            catch(Exception) {
            }

            return ret;
        }

        /// <summary>
        /// produce a snapshot of the CPU Processor Time(%) data array and return it .
        /// </summary>
        /// <returns>return the CPU Processor Time data</returns>
        public string GetCPU() {
            string ret = "";
            try {
                // Percent busy across all processors combined, from the _Total instance.
                ret = pcCPU.NextValue().ToString("N", nfi);
            }
            catch(Exception) {
            }

            return ret;
        }

        /// <summary>
        /// produce a snapshot of the Memory Available MBytes data array and return it .
        /// </summary>
        /// <returns>return the Memory Available MBytes data</returns>
        public string GetMem() {
            string ret = "";
            try {
                // The counter already reports megabytes, so no scaling is applied.
                ret = pcMem.NextValue().ToString("N", nfi);
            }
            catch(Exception) {
            }

            return ret;
        }
    }
}
