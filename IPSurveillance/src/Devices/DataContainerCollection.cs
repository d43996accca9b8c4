/*
 * Keeps a keyed set of DeviceDataContainer buffers in a synchronized Hashtable. Lookups go
 * straight to the table. Add, Remove and Clear also lock SyncRoot, so each check and the change
 * that follows it run as one step. Remove and Clear empty each container's queue before dropping
 * it.
 */
using System;
using System.Collections;

namespace IPSurveillance.Devices
{
	public class DataContainerCollection:IEnumerable
	{
		/// <summary>
		/// The synchronized wrapper serializes single Hashtable calls, but a check followed by a
		/// change still needs the SyncRoot lock.
		/// </summary>
		private Hashtable htDatas = Hashtable.Synchronized(new Hashtable());

		public readonly object SyncRoot;

		public DataContainerCollection ()
		{
			SyncRoot = new Object();
		}

		public DeviceDataContainer this[object key]
		{
			get
			{
				// A missing key gives null through the as cast rather than an exception.
				return htDatas[key] as DeviceDataContainer;
			}
		}

		public bool Add(object key, DeviceDataContainer newContainer)
		{
            lock (SyncRoot)
			{
				if (newContainer == null)
				{
					throw new ArgumentNullException("newContainer", "Add DeviceDataContainer Failed!");
				}

				// A duplicate key returns false and leaves the stored container in place. The lock
				// stops another Add from inserting between this check and the insert.
				if (htDatas.ContainsKey(key))
				{
					return false;
				}
				
				htDatas.Add(key, newContainer);
			}
			return true;
		}

		public void Remove(object key)
		{
            lock (SyncRoot)
			{
				DeviceDataContainer dvsDC = htDatas[key] as DeviceDataContainer;
				if (dvsDC != null)
				{
					// The queue is emptied before the entry is dropped, so no items stay buffered
					// in a container that has left the collection.
					dvsDC.ClearBuffer();
					htDatas.Remove(key);
				}
			}
		}

		public void Clear()
		{
            lock (SyncRoot)
			{
				IDictionaryEnumerator eKey = htDatas.GetEnumerator();
				DeviceDataContainer dvsDC;
                
                while (eKey.MoveNext())
				{
					dvsDC = (DeviceDataContainer)eKey.Value;
					dvsDC.ClearBuffer();
				}

				htDatas.Clear();
			}
		}

		public bool ContainsKey(object key)
		{
			return htDatas.ContainsKey(key);
		}

		public bool ContainsDevice(DeviceDataContainer ddc)
		{
			// ContainsValue scans every entry, so the cost grows with Count.
			return htDatas.ContainsValue(ddc);
		}

		public System.Collections.ICollection Values
		{
			get
			{
				return htDatas.Values;
			}
		}

		public int Count
		{
			get
			{
				return htDatas.Count;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return htDatas.Values.GetEnumerator();
		}
	}
}
