namespace IPSurveillance.LanCamSetting
{
	/// <summary>
	/// Summary description for LanCamSettingConst.
	/// </summary>
	public class LanCamSettingConst
	{
		/// <summary>
		/// Holds no members; constructing it has no effect.
		/// </summary>
		public LanCamSettingConst()
		{
		}
	}
}
