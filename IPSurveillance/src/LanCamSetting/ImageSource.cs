namespace IPSurveillance.LanCamSetting
{
	/// <summary>
	/// The camera's image source as getimagesource numbers it.
	/// </summary>
	public enum ImageSource
	{
	}
}
