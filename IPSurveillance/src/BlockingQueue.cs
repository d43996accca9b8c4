using System;
using System.Collections;
using System.Threading;

namespace IPSurveillance
{
	/// <summary>
	/// Fixed-size FIFO queue shared between threads. Enqueue waits while it is full, Dequeue waits
	/// while it is empty; the Try forms never wait.
	/// </summary>
	public class BlockingQueue
	{
		private readonly Queue queue;
		private readonly int size;

		public BlockingQueue(int size)
		{
			this.size = size;
			queue = new Queue(size);
		}

		public int Size
		{
			get { return size; }
		}

		public int Count
		{
			get { lock (queue) { return queue.Count; } }
		}

		public void Enqueue(object item)
		{
			lock (queue)
			{
				while (queue.Count >= size)
				{
					Monitor.Wait(queue);
				}
				queue.Enqueue(item);
				Monitor.PulseAll(queue);
			}
		}

		public bool TryEnqueue(object item)
		{
			lock (queue)
			{
				if (queue.Count >= size)
				{
					return false;
				}
				queue.Enqueue(item);
				Monitor.PulseAll(queue);
				return true;
			}
		}

		public object Dequeue()
		{
			return Dequeue(Timeout.Infinite);
		}

		/// <summary>
		/// Throws QueueTimeoutException when nothing arrives within the given time.
		/// </summary>
		public object Dequeue(int millisecondsTimeout)
		{
			lock (queue)
			{
				while (queue.Count == 0)
				{
					if (!Monitor.Wait(queue, millisecondsTimeout))
					{
						throw new QueueTimeoutException();
					}
				}
				object item = queue.Dequeue();
				Monitor.PulseAll(queue);
				return item;
			}
		}

		public bool TryDequeue(out object item)
		{
			lock (queue)
			{
				item = null;
				if (queue.Count == 0)
				{
					return false;
				}
				item = queue.Dequeue();
				Monitor.PulseAll(queue);
				return true;
			}
		}

		/// <summary>
		/// Returns the first item without removing it, or null when the queue is empty.
		/// </summary>
		public object Peek()
		{
			lock (queue)
			{
				return queue.Count > 0 ? queue.Peek() : null;
			}
		}

		public void Clear()
		{
			lock (queue)
			{
				queue.Clear();
				Monitor.PulseAll(queue);
			}
		}

		public void CopyTo(Array array, int index)
		{
			lock (queue)
			{
				queue.CopyTo(array, index);
			}
		}
	}

	public class QueueTimeoutException : Exception
	{
		public QueueTimeoutException() : base("Queue timeout")
		{
		}
	}
}
