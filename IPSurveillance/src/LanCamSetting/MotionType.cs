namespace IPSurveillance.LanCamSetting
{
	/// <summary>
	/// How the camera marks its motion area (supportmotion): none, one rectangle, or a grid of blocks.
	/// </summary>
	public enum MotionType
	{
		NULL,
		RECT,
		BLOCK
	}
}
