// Stands in for the VB6 DirListBox of Microsoft.VisualBasic.Compatibility (not on Mono): the folders above Path, Path and its subfolders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.Compatibility.VB6
{
	public class DirListBox : ListBox
	{
		private string path = Directory.GetCurrentDirectory();
		private List<string> dirs = new List<string>();

		public DirListBox()
		{
			Refresh();
		}

		public string Path
		{
			get { return path; }
			set
			{
				string p = System.IO.Path.GetFullPath(value);
				if(!Directory.Exists(p))
					throw new DirectoryNotFoundException("Path not found: " + value);
				path = p;
				Refresh();
			}
		}

		public override void Refresh()
		{
			dirs.Clear();
			for(DirectoryInfo d = new DirectoryInfo(path); d != null; d = d.Parent)
				dirs.Insert(0, d.FullName);
			int level = dirs.Count;
			string[] subs = Directory.GetDirectories(path);
			Array.Sort(subs, StringComparer.OrdinalIgnoreCase);
			dirs.AddRange(subs);
			BeginUpdate();
			Items.Clear();
			for(int i = 0; i < dirs.Count; i++)
			{
				string name = System.IO.Path.GetFileName(dirs[i]);
				Items.Add(new string(' ', 2 * Math.Min(i, level)) + (name.Length == 0 ? dirs[i] : name));
			}
			SelectedIndex = level - 1;
			EndUpdate();
			base.Refresh();
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			// As in VB6 the double-clicked folder becomes Path before the caller hears of it.
			if(SelectedIndex >= 0)
				Path = dirs[SelectedIndex];
			base.OnDoubleClick(e);
		}
	}
}
