// Stands in for System.Diagnostics.PerformanceCounter, whose Memory and PhysicalDisk categories read 0
// under Mono: the counters Utils/PerfMonitor.cs reads, computed from this machine. "Processor"
// "% Processor Time" from /proc/stat, "Memory" "Available MBytes" from /proc/meminfo (MemAvailable),
// "PhysicalDisk" "Disk Write Bytes/sec" from the sectors written in /proc/diskstats (instance "_Total"
// or a disk name as stubs/Management lists it, "0 sda"). The two rates read 0 on their first call.
using System.IO;

namespace System.Diagnostics
{
	public class PerformanceCounter : IDisposable
	{
		private string categoryName;
		private string counterName;
		private string instanceName;
		private string machineName;

		private double lastTotal;
		private double lastIdle;
		private DateTime lastTime = DateTime.MinValue;

		public string CategoryName
		{
			get { return categoryName; }
			set { categoryName = value; }
		}

		public string CounterName
		{
			get { return counterName; }
			set { counterName = value; }
		}

		public string InstanceName
		{
			get { return instanceName; }
			set { instanceName = value; }
		}

		public string MachineName
		{
			get { return machineName; }
			set { machineName = value; }
		}

		public float NextValue()
		{
			if (categoryName == "Processor" && counterName == "% Processor Time")
			{
				// cpu  user nice system idle iowait irq softirq steal
				string[] f = File.ReadAllLines("/proc/stat")[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				double total = 0;
				for (int i = 1; i < f.Length && i <= 8; i++)
					total += double.Parse(f[i]);
				double idle = double.Parse(f[4]) + double.Parse(f[5]);
				float ret = 0;
				if (lastTime != DateTime.MinValue && total > lastTotal)
					ret = (float)(100.0 * (1.0 - (idle - lastIdle) / (total - lastTotal)));
				lastTotal = total;
				lastIdle = idle;
				lastTime = DateTime.Now;
				return ret;
			}
			if (categoryName == "Memory" && counterName == "Available MBytes")
			{
				foreach (string line in File.ReadAllLines("/proc/meminfo"))
				{
					if (line.StartsWith("MemAvailable:"))
						return (float)Math.Floor(double.Parse(line.Substring(13).Replace("kB", "").Trim()) / 1024.0);
				}
				return 0;
			}
			if (categoryName == "PhysicalDisk" && counterName == "Disk Write Bytes/sec")
			{
				string disk = instanceName.Substring(instanceName.IndexOf(' ') + 1);
				double bytes = 0;
				foreach (string line in File.ReadAllLines("/proc/diskstats"))
				{
					// major minor name reads merged sectors-read ms writes merged sectors-written ...
					string[] f = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (f.Length > 9 && (f[2] == disk || (disk == "_Total" && Directory.Exists("/sys/block/" + f[2]))))
						bytes += double.Parse(f[9]) * 512.0;
				}
				DateTime now = DateTime.Now;
				float ret = 0;
				if (lastTime != DateTime.MinValue && now > lastTime)
					ret = (float)((bytes - lastTotal) / (now - lastTime).TotalSeconds);
				lastTotal = bytes;
				lastTime = now;
				return ret;
			}
			throw new InvalidOperationException("Category does not exist: " + categoryName);
		}

		public void Dispose()
		{
		}
	}
}
