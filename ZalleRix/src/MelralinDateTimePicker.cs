using System;
using System.Windows.Forms;

namespace ZalleRix
{
	/// <summary>
	/// Summary description for MelralinDateTimePicker.
	/// </summary>
	public class MelralinDateTimePicker : DateTimePicker , ILanCamSettingControl
	{

		private bool isParaset=true;

		/// <summary>
		/// Property ControlValue 
		/// </summary>
		public string ControlValue
		{
			get
			{
				// Written with CustomFormat, but read back with DateTime.Parse under the current
				// culture, so the format must be one Parse accepts.
				return Value.ToString(CustomFormat);
			}
			set
			{
				// Throws on unparseable text, and the picker throws for dates outside
				// MinDate..MaxDate.
				Value=DateTime.Parse(value);
			}
		}
		/// <summary>
		/// Property SetterCommand
		/// </summary>
		public string SetterCommand
		{
			get
			{
				return setterCommand;
			}
			set
			{
				setterCommand=value;
			}
		}
		/// <summary>
		/// Property GetterCommand
		/// </summary>
		public string GetterCommand
		{
			get
			{
				return getterCommand;
			}
			set
			{
				getterCommand=value;
			}
		}
		/// <summary>
		/// Property IsParatest 
		/// </summary>
		public bool IsParatest
		{
			get
			{
				return isParaset;
			}
			set
			{
				isParaset=value;
			}
		}

		private string setterCommand;
		private string getterCommand;
		private ILanCamSettingFormatter lanCamFormatter;
		/// <summary>
		/// Property LanCamFormatter
		/// </summary>
		public ILanCamSettingFormatter LanCamFormatter
		{
			get
			{
				return lanCamFormatter;
			}
			set
			{
				lanCamFormatter=value;
			}
		}
	}
}
