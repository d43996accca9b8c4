/*
 * Exposes a drop-down list's selection as a string setting value, and stores the command strings
 * and formatter that the setting interface asks for.
 */
using System.Windows.Forms;

namespace ZalleRix
{
	/// <summary>
	/// Summary description for MelralinComboBox.
	/// </summary>
	public class MelralinComboBox : ComboBox , ILanCamSettingControl
	{
		private string setterCommand;
		private string getterCommand;
		private ILanCamSettingFormatter lanCamFormatter;

		private bool isParaset=true;
		public MelralinComboBox()
		{
			// DropDownList blocks typed text, so the value is always a list index.
			DropDownStyle=ComboBoxStyle.DropDownList;
		}

        public string ControlValue
		{
			get
			{
				// Gives "-1" while nothing is selected.
				return this.SelectedIndex.ToString();
			}
			set
			{
				// Non-numeric text makes int.Parse throw; an index outside the items makes the
				// ComboBox throw.
				this.SelectedIndex=int.Parse(value);
			}
		}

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
