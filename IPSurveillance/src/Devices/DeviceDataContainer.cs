/*
 * Buffers DeviceData items for one consumer in a BlockingQueue that holds 60 items. PutData counts
 * how many non-MULaw items have arrived since the last MULaw item and writes that count onto each
 * item before queuing it. Readers take items with TryGetData, the timed GetData or the untimed
 * GetData. DataContainerCollection calls ClearBuffer when it removes or clears containers.
 */
namespace IPSurveillance.Devices
{
	public class DeviceDataContainer
	{
		public enum AcceptDataType
		{
			All = 0,
			FrameOnly = 1,
			KeyFrameOnly = 2
		}

		/// <summary>
		/// The capacity of 60 bounds how many items can wait unread, and the Capacity property
		/// reports it through queue.Size.
		/// </summary>
		private BlockingQueue queue = new BlockingQueue(60);

		private int bufferID;
		private AcceptDataType acceptData;
		private bool bFullData;
		private bool bFlag;
		private int miNoSoundCount;
        private int miCompareFlag;

		public DeviceDataContainer (int id, AcceptDataType accept)
		{
			this.bufferID = id;
			acceptData = accept;
			bFlag = false;
			bFullData = false;
			miNoSoundCount = 0;
		}

		public int GetID()
		{
			return bufferID;
		}

		public AcceptDataType AcceptData
		{
			get
			{
				return acceptData;
			}
		}

		public bool FullData
		{
			get
			{
				return bFullData;
			}

			set
			{
				bFullData = value;
			}
		}

		public bool Flag
		{
			get
			{
				return bFlag;
			}

			set
			{
				bFlag = value;
			}
		}

        public int CompareFlag
        {
            get { return miCompareFlag; }
            set { miCompareFlag = value;}
        }

		public bool PutData(DeviceData data)
		{
            bool result = false;

            if (data == null)
            {
                return result;
            }

			// This counts consecutive non-MULaw items and stops at 300, so the count cannot grow
			// without limit; any MULaw item resets it to 0. Example: five video frames get counts
			// 1 to 5, the next audio packet gets 0, and the frame after it gets 1.
			if (data.GetDataType() != RenroRen.StreamContentType.MULaw)
			{
				if (miNoSoundCount < 300)
				{
					miNoSoundCount++;
				}
			}
			else
			{
				miNoSoundCount = 0;
			}

			data.NoSoundCount = miNoSoundCount;

            // With FullData set, Enqueue is used and true is always returned. Otherwise TryEnqueue
            // decides, and a false result tells the caller the item was not queued.
            if (bFullData )
			{
                queue.Enqueue(data);
                result = true;
			}
			else
			{
				result = queue.TryEnqueue(data);
			}

            return result;
        }

        /// <summary>
        /// This read does not block: it returns false and leaves dvsData null when nothing was
        /// dequeued.
        /// </summary>
        public bool TryGetData(out DeviceData dvsData)
        {
            dvsData = null;
            object queueData;
            bool result = queue.TryDequeue(out queueData);
            if (result)
            {
                dvsData = (DeviceData)queueData;
            }

            return result;
        }

        public DeviceData GetData(int millisecondsTimeout)
        {
            DeviceData dvsData = null;

            try
            {
                // The timeout exception is swallowed, so the caller gets null instead. Null is
                // also returned if the dequeued object is not a DeviceData.
                dvsData = queue.Dequeue(millisecondsTimeout) as DeviceData;
            }
            catch (QueueTimeoutException)
            { }

            return dvsData;
        }

        public DeviceData GetData()
        {
            // This Dequeue has no timeout, and the as cast yields null for any item that is not a
            // DeviceData.
            return queue.Dequeue() as DeviceData;
        }

		public DeviceData PeekData()
		{
			return queue.Peek() as DeviceData;
		}

		public void ClearBuffer()
		{
			queue.Clear();
		}

		public int Capacity
		{
			get
			{
				return queue.Size;
			}
		}

		public int BufferCount
		{
			get
			{
				return queue.Count;
			}
		}
	}
}
