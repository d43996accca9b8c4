using System;
using IPSurveillance.Devices;

namespace IPSurveillance.Forms.Controls
{
    /// <summary>
    /// One stop of a sequence tour: the device, how many seconds it stays and the name shown.
    /// </summary>
    public class SeqPlayerItem
    {
        private DevicesProxy.LocalDevice mDevice;
        private int miDwellTime;
        private string mstrName;

        public SeqPlayerItem(DevicesProxy.LocalDevice device, int dwellTime, string name)
        {
            mDevice = device;
            miDwellTime = dwellTime;
            mstrName = name;
        }

        public DevicesProxy.LocalDevice Device
        {
            get { return mDevice; }
        }

        public int DwellTime
        {
            get { return miDwellTime; }
        }

        public string DeviceName
        {
            get { return mstrName; }
        }
    }
}
