/*
 * Measures a frame rate and a byte rate. Callers add to two counters, each under its own lock. The
 * constructor starts a background thread that wakes about once a second, divides each counter by
 * the seconds that actually passed, stores the rate and sets the counter back to zero. The getters
 * return the last stored rate without locking, and StopCounter or Dispose ends the thread by
 * interrupting it and waiting for it to finish.
 */
using System;
using System.Threading;

namespace IPSurveillance.DeviceNodeClass
{
    public class DeviceFigureCounter : IDisposable
    {
        /// <summary>
        /// Sleep time in milliseconds between two rate computations; the real window is measured
        /// with ticks, so a late wake-up does not skew the rate.
        /// </summary>
        private const short COUNT_INTERVAL = 1000;
        private Thread mtCounter;

        //FPS
        private int miPicTimerCount;
        /// <summary>
        /// Shared by AddDisplayCount and CounterThread so that reading and zeroing the frame count
        /// cannot interleave with an increment.
        /// </summary>
        private readonly object mSyncPicTimerCount;
        /// <summary>
        /// Written only by the counter thread; it holds the rate of the last finished window.
        /// </summary>
        private int miFps;

        //BPS
        private int miBytesTimerCount;
        private readonly object mSyncBytesTimerCount;

        private int miBps;

        public DeviceFigureCounter()
        {
            this.mSyncPicTimerCount = new object();
            this.mSyncBytesTimerCount = new object();

            // The counter runs from construction on, so rates start updating without a separate
            // start call.
            this.StartCounter();
        }

        public int GetFPS() { return miFps; }  //Frame/Sec

        public int Get_Bps() { return miBps; } //Byte/Sec
        /// <summary>
        /// Derived from the byte rate; for example, 1500 B/s gives 12000 bit/s.
        /// </summary>
        public int Get_bps() { return miBps * 8; } //bit/Sec

        public void AddDisplayCount()
        {
            lock (mSyncPicTimerCount)
            {
                // At int.MaxValue the count restarts from zero instead of overflowing.
                if (miPicTimerCount < int.MaxValue)
                {
                    miPicTimerCount++;
                }
                else
                {
                    miPicTimerCount = 0;
                }
            }
        }

        public void AddFrameBytes(int fbs)
        {
            lock (mSyncBytesTimerCount)
            {
                // The test is written as MaxValue minus fbs so the comparison itself cannot
                // overflow; if adding fbs would pass the limit, the window's count is dropped to
                // zero.
                if (miBytesTimerCount <= int.MaxValue - fbs)
                {
                    miBytesTimerCount += fbs;
                }
                else
                {
                    miBytesTimerCount = 0;
                }
            }
        }  

        public void StartCounter()
        {
            // Stopping first means a repeated call replaces the thread rather than running two
            // counters.
            StopCounter();

            mtCounter = new Thread(new ThreadStart(this.CounterThread));
            // As a background thread it does not keep the process alive on exit.
            mtCounter.IsBackground = true;
            mtCounter.Name = "CounterThread";
            mtCounter.Priority = ThreadPriority.Normal;
            mtCounter.Start();
        }

        public void StopCounter()
        {
            if (this.IsCounterThreadRunning == true)
            {
                // Interrupt wakes the thread from Thread.Sleep with ThreadInterruptedException,
                // which ends its loop; Join then blocks until it has exited.
                mtCounter.Interrupt();
                mtCounter.Join();

                this.FreeCounterThread();
            }
        }

        private bool IsCounterThreadRunning
        {
            get
            {
                if (mtCounter != null)
                {
                    // Any state without the Stopped bit counts as running; a finished thread is
                    // dropped through FreeCounterThread and reported as not running.
                    if ((mtCounter.ThreadState & ThreadState.Stopped) == 0)
                    {
                        return true;
                    }
                    FreeCounterThread();
                }
                return false;
            }
        }

        private void FreeCounterThread()
        {
            mtCounter = null;
        }

        
        //FPS,BPS
        private void CounterThread()
        {
            // Start of the first measuring window.
            long lastTicks;
            DateTime dt = DateTime.Now;
            lastTicks = dt.Ticks;

            while (true)
            {
                try
                {
                    Thread.Sleep(COUNT_INTERVAL);

                    //FPS
                    lock (this.mSyncPicTimerCount)
                    {
                        // Ticks are 100 ns, so the tick difference divided by 10,000,000 is
                        // seconds; for example, 30 frames over 1.02 s gives 29.4, truncated to 29.
                        this.miFps = (int)((float)this.miPicTimerCount/((DateTime.Now.Ticks - lastTicks)/10000000.0f));

                        this.miPicTimerCount = 0;
                    }

                    //BPS
                    lock (this.mSyncBytesTimerCount)
                    {
                        this.miBps = (int)((float)this.miBytesTimerCount / ((DateTime.Now.Ticks - lastTicks) / 10000000.0f));

                        this.miBytesTimerCount = 0;
                    }

                    // The next window starts here, after both rates are stored.
                    lastTicks = DateTime.Now.Ticks;
                }
                catch (ThreadInterruptedException)
                {
                    // An interrupt is the only way out of the loop; any other exception is ignored
                    // and counting goes on.
                    break;
                }
                catch (Exception)
                {
                }
            }
        }

        public void Dispose()
        {
            this.StopCounter();
        }

    }
}
