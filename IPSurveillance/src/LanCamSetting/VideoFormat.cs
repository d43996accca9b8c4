namespace IPSurveillance.LanCamSetting
{
	/// <summary>
	/// The camera's video format (getformat): 0 JPEG, 1 MPEG-4.
	/// </summary>
	public enum VideoFormat
	{
		JPEG,
		MPEG4
	}
}
