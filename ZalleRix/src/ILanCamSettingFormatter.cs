namespace ZalleRix
{
	/// <summary>
	/// Convert turns a control value into the value sent to the camera, Reverse turns the camera's
	/// value back into a control value.
	/// </summary>
	public interface ILanCamSettingFormatter
	{
		string Convert(string controlValue);
		string Reverse(string httpValue);
	}
}
