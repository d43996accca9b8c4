namespace IPSurveillance.Disk
{
	/// <summary>
	/// Image format of a recording session, as the session format byte of the list file holds it.
	/// </summary>
	public enum SessionFormat : byte
	{
		Mpeg4 = 1,
		MJPEG = 2
	}
}
