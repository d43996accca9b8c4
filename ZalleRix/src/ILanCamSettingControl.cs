namespace ZalleRix
{
	/// <summary>
	/// A setting control whose value is read from and written to the camera with the getter and
	/// setter commands.
	/// </summary>
	public interface ILanCamSettingControl
	{
		string ControlValue { get; set; }
		string SetterCommand { get; set; }
		string GetterCommand { get; set; }
		bool IsParatest { get; set; }
		ILanCamSettingFormatter LanCamFormatter { get; set; }
	}
}
