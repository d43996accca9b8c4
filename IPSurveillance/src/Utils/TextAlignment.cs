namespace Utils
{
	/// <summary>
	/// Where StringUtil.FixLength puts the text inside the fixed width.
	/// </summary>
	public enum TextAlignment
	{
		Left,
		Right,
		Center
	}
}
