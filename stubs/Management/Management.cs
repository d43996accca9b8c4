// Stands in for System.Management (WMI), which Mono lacks: the members Disk/DiskSpace.cs and
// Utils/PerfMonitor.cs call. Win32_LogicalDisk answers from DriveInfo (a drive letter is the root
// file system, as MONO_IOMAP maps it); Win32_PerfRawData_PerfDisk_PhysicalDisk lists the disks
// of /proc/diskstats.
using System.Collections;
using System.IO;

namespace System.Management
{
	public class ManagementBaseObject : IDisposable
	{
		protected Hashtable props = new Hashtable();

		public object this[string propertyName]
		{
			get { return props[propertyName]; }
		}

		/// <summary>
		/// Dispose does nothing in this stub, unlike System.Management, where it releases the WMI
		/// object behind the instance.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class ManagementObject : ManagementBaseObject
	{
		private readonly string path;

		public ManagementObject(string path)
		{
			this.path = path;
		}

		internal ManagementObject(string name, object value)
		{
			props[name] = value;
		}

		public void Get()
		{
			if (!path.StartsWith("Win32_LogicalDisk="))
				throw new ManagementException("Not found: " + path);
			DriveInfo drive = new DriveInfo("/");
			props["FreeSpace"] = (ulong)drive.AvailableFreeSpace;
			props["Size"] = (ulong)drive.TotalSize;
		}
	}

	public class ManagementClass : ManagementObject
	{
		private readonly string className;

		public ManagementClass(string path) : base(path)
		{
			className = path;
		}

		public ManagementObjectCollection GetInstances()
		{
			ArrayList list = new ArrayList();
			if (className != "Win32_PerfRawData_PerfDisk_PhysicalDisk")
				throw new ManagementException("Not found: " + className);
			foreach (string line in File.ReadAllLines("/proc/diskstats"))
			{
				string[] f = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (f.Length > 2 && Directory.Exists("/sys/block/" + f[2]))
					list.Add(new ManagementObject("Name", list.Count + " " + f[2]));
			}
			list.Add(new ManagementObject("Name", "_Total"));
			return new ManagementObjectCollection(list);
		}
	}

	public class ManagementObjectCollection : IEnumerable, IDisposable
	{
		private readonly ArrayList items;

		internal ManagementObjectCollection(ArrayList items)
		{
			this.items = items;
		}

		public int Count
		{
			get { return items.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public void Dispose()
		{
		}
	}

	public class ManagementException : SystemException
	{
		public ManagementException(string message) : base(message)
		{
		}
	}
}
