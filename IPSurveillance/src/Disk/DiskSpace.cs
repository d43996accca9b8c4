/*
 * Reads the free space and total size of one logical disk through a WMI Win32_LogicalDisk object.
 * Each query refreshes that object, and Dispose releases it.
 */
using System;
using System.Management;

namespace IPSurveillance.Disk
{
	public class DiskSpace:IDisposable 
	{		
		private double tmpFreeSpace;
		private double tmpTotalSize;
		private ManagementObject o= new ManagementObject("Win32_LogicalDisk='c:'");

		
		public DiskSpace(string sLogicDiskName)
		{
			// Only the first character is kept, so "d:\data" and "d" both select drive d.
			string diskName = sLogicDiskName.Substring(0,1);
			o = new ManagementObject("Win32_LogicalDisk='"+ diskName +":'");
		}

		public double GetDiskFreeSpace()
		{
			try
			{
				o.Get();
				tmpFreeSpace = Convert.ToDouble(o["FreeSpace"]);
			}
			catch(Exception)
			{
			}
			// If the WMI read throws, the value from the last successful read is returned, or 0 if
			// no read has succeeded yet.
			return(tmpFreeSpace);
		}

		public double GetDiskTotalSize()
		{
			try
			{
				o.Get();
				tmpTotalSize = Convert.ToDouble(o["Size"]);
			}
			catch(Exception)
			{
			}
			return(tmpTotalSize);
		}
		
		public void Dispose()
		{			
			if(  o != null )
			{
				o.Dispose();
				o = null;
			}

		}

	}	
}
