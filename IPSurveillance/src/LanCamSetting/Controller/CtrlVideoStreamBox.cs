using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using IPSurveillance.Devices;
using RenroRen;

namespace IPSurveillance.LanCamSetting.Controller
{
	/// <summary>
	/// The camera's live picture (one /dms picture after another) with the motion area over it. Its
	/// value is the motion grid.
	/// </summary>
	public class CtrlVideoStreamBox : APOMotionSetControl.MotionSet, ZalleRix.ILanCamSettingControl
	{
		/// <summary>
		/// Play speed 1..9 of the settings window; the pictures are fetched speed times a second.
		/// </summary>
		public static int globalPlayerSpeed = 9;

		private string setterCommand;
		private string getterCommand;
		private bool isParatest = true;
		private ZalleRix.ILanCamSettingFormatter lanCamFormatter;

		private NetRequest netRequest;
		private System.Windows.Forms.Timer timerPlay;
		private int isFetching;

		public CtrlVideoStreamBox()
		{
			this.timerPlay = new System.Windows.Forms.Timer();
			this.timerPlay.Tick += new EventHandler(this.timerPlay_Tick);
		}

		public void SetDeviceInfo(DeviceInfo info)
		{
			netRequest = new NetRequest(info.IpAddress, info.Port, IPSurveillance.Utils.StaticData.GetWebProxyObject(), info.AdminAccount, info.AdminPassword);
			netRequest.Timeout = 5000;
			this.timerPlay.Start();
		}

		public string ControlValue
		{
			get { return this.GetComplexValue(); }
			set { this.SetComplexValue(value); }
		}

		public string SetterCommand
		{
			get { return setterCommand; }
			set { setterCommand = value; }
		}

		public string GetterCommand
		{
			get { return getterCommand; }
			set { getterCommand = value; }
		}

		public bool IsParatest
		{
			get { return isParatest; }
			set { isParatest = value; }
		}

		public ZalleRix.ILanCamSettingFormatter LanCamFormatter
		{
			get { return lanCamFormatter; }
			set { lanCamFormatter = value; }
		}

		private void timerPlay_Tick(object sender, EventArgs e)
		{
			this.timerPlay.Interval = 1000 / Math.Max(1, Math.Min(9, globalPlayerSpeed));
			// Only while the box is shown, one request at a time; a tick while one runs is skipped.
			if (this.Visible && Interlocked.CompareExchange(ref isFetching, 1, 0) == 0)
			{
				ThreadPool.QueueUserWorkItem(new WaitCallback(this.FetchPicture));
			}
		}

		private void FetchPicture(object state)
		{
			try
			{
				MemoryStream ms;
				netRequest.WaitRequest("/dms", "", out ms);
				if (ms != null && ms.Length > 0)
				{
					ms.Position = 0;
					Image image;
					using (Image read = Image.FromStream(ms))
					{
						image = new Bitmap(read);
					}
					if (this.IsHandleCreated && !this.IsDisposed)
					{
						this.BeginInvoke(new MethodInvoker(delegate { this.Picture = image; }));
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				isFetching = 0;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.timerPlay.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
