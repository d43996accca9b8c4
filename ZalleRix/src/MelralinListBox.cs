/*
 * A list box that stands in for a settings control: its value is the selected index as text, and
 * beside that it stores two command strings, a flag and a formatter object for other code to read.
 * None of the stored members affect the list box itself.
 */
using System;
using System.Windows.Forms;

namespace ZalleRix
{
    public class MelralinListBox: System.Windows.Forms.ListBox, ILanCamSettingControl
    {
        private String setterCommand;
        private String getterCommand;
        /// <summary>
        /// Starts as true, so IsParatest reads true until a caller assigns it.
        /// </summary>
        private bool isParaset = true;
        #region ILanCamSettingControl 成員

        /// <summary>
        /// The getter gives the index as decimal text, such as "2" for the third item or "-1" with
        /// nothing selected. The setter parses with Int32.Parse, so non-numeric text throws before
        /// the selection changes.
        /// </summary>
        public String ControlValue
        {
            get
            {
                return base.SelectedIndex.ToString();                
            }

            set
            {
                base.SelectedIndex = System.Int32.Parse(value);
            }
        }

        public String SetterCommand
        {
            get
            {
                return setterCommand;
            }

            set
            {
                setterCommand = value;
            }
        }

        public String GetterCommand
        {
            get
            {
                return getterCommand;
            }

            set
            {
                getterCommand = value;
            }
        }

        public bool IsParatest
        {
            get
            {
                return this.isParaset;
            }

            set
            {
                this.isParaset = value;
            }
        }
        
        private ILanCamSettingFormatter lanCamFormatter;
        public ILanCamSettingFormatter LanCamFormatter
        {
            get
            {
                return lanCamFormatter;
            }

            set
            {
                lanCamFormatter = value;
            }
        }

        #endregion
    }
}
