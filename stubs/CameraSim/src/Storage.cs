// Stands in for the camera's SD/CF card pages, served from the folders sd/ and cf/ under the storage folder.
using System;
using System.IO;
using System.Text;

namespace CameraSim
{
	public static class Storage
	{
		const long CardSize = 512L * 1024 * 1024;

		static string Folder(string kind)
		{
			return Directory.CreateDirectory(Path.Combine(Program.StorageDir, kind)).FullName;
		}

		/// <summary>
		/// /sdlist.htm and /sdget.htm with a pattern (or none) list the card, one line "name,size,yyyy-MM-dd HH:mm:ss";
		/// /sdget.htm?FILE=name sends the file; /sddel.htm?FILE=name deletes it ("OK" or "NG"). Same for cf.
		/// </summary>
		public static void Page(Stream ns, string path, string file)
		{
			string dir = Folder(path.Substring(1, 2));
			string op = path.Substring(3);
			string name = Path.Combine(dir, Path.GetFileName(file));
			if (op == "del.htm")
			{
				bool found = file != "" && File.Exists(name);
				if (found)
					File.Delete(name);
				Program.Reply(ns, "200 OK", "text/html", Encoding.ASCII.GetBytes(found ? "OK\n" : "NG\n"));
			}
			else if (op == "list.htm" || file == "" || file.IndexOfAny(new char[] { '*', '?' }) >= 0)
			{
				StringBuilder list = new StringBuilder();
				foreach (string f in Directory.GetFiles(dir, file == "" ? "*" : file))
				{
					FileInfo fi = new FileInfo(f);
					list.AppendFormat("{0},{1},{2:yyyy-MM-dd HH:mm:ss}\n", fi.Name, fi.Length, fi.LastWriteTime);
				}
				Program.Reply(ns, "200 OK", "text/html", Encoding.ASCII.GetBytes(list.ToString()));
			}
			else if (File.Exists(name))
				Program.Reply(ns, "200 OK", name.ToLower().EndsWith(".jpg") ? "image/jpeg" : "application/octet-stream", File.ReadAllBytes(name));
			else
				Program.Reply(ns, "200 OK", "text/html", Encoding.ASCII.GetBytes("NG\n"));
		}

		public static string Capacity(string kind, bool left)
		{
			long used = 0;
			foreach (string f in Directory.GetFiles(Folder(kind)))
				used += new FileInfo(f).Length;
			return (left ? CardSize - used : used).ToString();
		}

		public static bool Format(string kind)
		{
			foreach (string f in Directory.GetFiles(Folder(kind)))
				File.Delete(f);
			Console.WriteLine("{0} card formatted", kind);
			return true;
		}
	}
}
