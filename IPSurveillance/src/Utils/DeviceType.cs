namespace IPSurveillance.Utils
{
	/// <summary>
	/// Camera and video server models, from the machine code (ConvertFunction.GetDeviceType).
	/// </summary>
	public enum DeviceType
	{
		UNKNOW = 0,
		NO_SUPPORT,
		IPCAM,
		IPCAM_W,
		SIMPLE_IPCAM,
		SIMPLE_WL_IPCAM,
		MPEG4_IPCAM_W,
		MPEG4_IPCAM,
		MPEG4_WL_IPCAM,
		MPEG4_IPCAM_HQ,
		VS_1CH,
		VS_2111,
		VS_2112,
		VS_4CH,
		AVC_IPCAM,
		AVC_IPCAM_HQ,
		VD_IP_DOME,
		MPEG4_NETWORK_CAM,
		ThreeAXIS_IP_DOME,
		MINI_IP_PTZ,
		HISPD_IP_PTZ
	}

	/// <summary>
	/// Image format a camera streams, from getformat (0 JPEG, 1 MPEG-4).
	/// </summary>
	public enum CamImageSupportFormat
	{
		UNKNOW = 0,
		NONE,
		JPEG,
		MPEG4
	}
}
