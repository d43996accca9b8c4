// Stands in for the VB6 FileListBox of Microsoft.VisualBasic.Compatibility (not on Mono): the files of Path matching Pattern.
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.Compatibility.VB6
{
	public class FileListBox : ListBox
	{
		private string path = Directory.GetCurrentDirectory();
		private string pattern = "*.*";

		public string Path
		{
			get { return path; }
			set
			{
				path = System.IO.Path.GetFullPath(value);
				Refresh();
			}
		}

		/// <summary>
		/// Wildcards separated by ';', matched without regard to case as on Windows.
		/// </summary>
		public string Pattern
		{
			get { return pattern; }
			set
			{
				pattern = value;
				Refresh();
			}
		}

		public override void Refresh()
		{
			string re = "";
			foreach(string p in pattern.Split(';'))
				re += (re.Length == 0 ? "" : "|") + Regex.Escape(p.Trim() == "*.*" ? "*" : p.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".");
			Regex match = new Regex("^(" + re + ")$", RegexOptions.IgnoreCase);
			string[] files = Directory.GetFiles(path);
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			BeginUpdate();
			Items.Clear();
			foreach(string f in files)
			{
				string name = System.IO.Path.GetFileName(f);
				if(match.IsMatch(name) && (File.GetAttributes(f) & FileAttributes.Hidden) == 0)
					Items.Add(name);
			}
			EndUpdate();
			base.Refresh();
		}
	}
}
