using System.Windows.Forms;

namespace ZalleRix
{
	/// <summary>
	/// Summary description for MelralinTextBox.
	/// </summary>
	public class MelralinTextBox : TextBox , ILanCamSettingControl
	{

		/// <summary>
		/// Defaults to true; the text box only stores this flag and reads it nowhere.
		/// </summary>
		private bool isParaset=true;

		/// <summary>
		/// Property ControlValue 
		/// </summary>
		public string ControlValue
		{
			get
			{
				// The text is passed through unchanged both ways; no parsing or checks happen
				// here.
				return Text;
			}
			set
			{
				Text=value;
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
		/// <summary>
		/// Stored for callers; the text box never uses the formatter itself.
		/// </summary>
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
