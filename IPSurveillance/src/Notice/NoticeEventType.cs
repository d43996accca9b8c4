namespace IPSurveillance.Notice
{
	/// <summary>
	/// Kinds of event a notice (pop-up, e-mail, alarm list) is raised for.
	/// </summary>
	public enum NoticeEventType
	{
		MotionAlarm,
		SensorAlarm,
		DiskFull
	}
}
