/*
 * Exposes a radio button's checked state as a "1"/"0" setting value, and stores the command
 * strings and formatter that the setting interface asks for.
 */
using System;
using System.Windows.Forms;

namespace ZalleRix
{
	/// <summary>
	/// Summary description for MelralinRadioButton.
	/// </summary>
	public class MelralinRadioButton : RadioButton , ILanCamSettingControl
	{

		private bool isParaset=true;

		/// <summary>
		/// Property ControlValue 
		/// </summary>
		public string ControlValue
		{
			get
			{
				// The getter always writes "1" or "0", and the setter reads "1" as checked, so a
				// value that is read and then written back keeps its state.
				if(this.Checked)
				{
					return "1";
				}
				else
				{
					return "0";
				}
			}
			set
			{
                // Anything not recognised as true unchecks the button instead of failing. For
                // example, "True" and "1" check it, while "yes", "" and null uncheck it.
                bool res = false;

                if (value != null)
                {
                    // ToUpper makes the "true" match case-insensitive.
                    if ("1".Equals(value) || value.ToUpper().Equals("TRUE"))
                    {
                        res = true;
                    }
                }

				this.Checked=res;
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
