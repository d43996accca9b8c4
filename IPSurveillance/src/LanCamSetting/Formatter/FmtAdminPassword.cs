/*
 * Builds a password setting string around the admin name given at construction; Reverse always
 * returns null.
 */
using System;

namespace IPSurveillance.LanCamSetting.Formatter
{
	/// <summary>
	/// Summary description for FmtAdminPassword.
	/// </summary>
	public class FmtAdminPassword : ZalleRix.ILanCamSettingFormatter
	{
		private string admin_name;
		public FmtAdminPassword(string admin_name)
		{
			this.admin_name = admin_name;
		}
		public string Convert(string controlValue)
		{
			// For name admin and value 1234 this yields admin:1234:0.
			return admin_name+":"+controlValue+":0";
		}
		public string Reverse(string httpValue)
		{
			return null;
		}
	}

}
