using System.Windows.Forms;

namespace ZalleRix
{
	/// <summary>
	/// Summary description for MelralinVScrollBar.
	/// </summary>
	public class MelralinVScrollBar : VScrollBar , ILanCamSettingControl
	{

		/// <summary>
		/// Defaults to true; the scroll bar only stores this flag.
		/// </summary>
		private bool isParaset=true;

		/// <summary>
		/// Property ControlValue 
		/// </summary>
		public string ControlValue
		{
			get
			{
				// Reads back as a plain integer string, e.g. 42 gives "42".
				return Value.ToString();
			}
			set
			{
				// Throws on text that is not an integer, and the scroll bar throws if the number
				// lies outside Minimum..Maximum.
				Value=int.Parse(value);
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
