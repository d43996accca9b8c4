// Stands in for the VB6 DriveListBox of Microsoft.VisualBasic.Compatibility (not on Mono): lists the drives of this system.
using System;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.Compatibility.VB6
{
	public class DriveListBox : ComboBox
	{
		public DriveListBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			foreach(string d in Directory.GetLogicalDrives())
			{
				if(Directory.Exists(d))
					Items.Add(d);
			}
			// The current drive is the one holding the current directory.
			string cur = Directory.GetCurrentDirectory();
			for(int i = 0; i < Items.Count; i++)
			{
				if(cur.StartsWith(Items[i].ToString(), StringComparison.OrdinalIgnoreCase) && (SelectedIndex < 0 || Items[i].ToString().Length > Drive.Length))
					SelectedIndex = i;
			}
		}

		public string Drive
		{
			get { return SelectedIndex < 0 ? "" : Items[SelectedIndex].ToString(); }
			set
			{
				// A drive letter this system lacks (no drive letters under Unix) names its first drive, the root.
				int i = FindString(value);
				SelectedIndex = i < 0 ? 0 : i;
			}
		}
	}
}
