namespace IPSurveillance.Disk
{
	/// <summary>
	/// Frame type byte of an index record: an MPEG-4 I-frame with its header, a bare I-frame, a
	/// P-frame, or none for an MJPEG frame.
	/// </summary>
	public enum Mpeg4FrameType : byte
	{
		Mpeg4GovIFrame = 0,
		Mpeg4IFrame = 1,
		P = 2,
		None = 3
	}
}
