/*
 * Records the outcome of checking one channel's device: support, device type, authority, audio,
 * image format and a message. The constructor and InitParams set the channel and reset every other
 * field to false, UNKNOW or empty.
 */
using IPSurveillance.Utils;

namespace IPSurveillance.Devices {
	/// <summary>
	/// 檢查裝置存取結果
	/// </summary>
	public class CheckDeviceResult
	{
		public int intChannelID;
		public bool    bSupportDevice;
		public DeviceType deviceType;
		public bool  bAuthority;
		public bool  bAudioEnable;
		public CamImageSupportFormat supImageFormat;
		public string chkMessage;

		public CheckDeviceResult(int channelID) {
			this.InitParams(channelID);
		}

		public void InitParams(int channelID) {
			this.intChannelID = channelID;
			this.bAuthority         = false;
			this.bAudioEnable		= false;
			this.bSupportDevice     = false;
			this.deviceType         = DeviceType.UNKNOW;
			this.supImageFormat     = CamImageSupportFormat.UNKNOW;
			this.chkMessage = "";
		}

		public void SetAudioEnable(bool  bAudioEnable) {
			this.bAudioEnable = bAudioEnable ;
		}


	}
}
