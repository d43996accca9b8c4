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
		/// /sdlist.htm?FILE=pattern lists the card as "name;size;yyyy-MM-dd HH:mm:ss" lines, /sdget.htm?FILE=pattern as
		/// "name size yyyy-MM-dd HH:mm:ss" (size in K bytes, the form LanCamFileListParser reads); /sdget.htm?FILE=name
		/// sends the file; /sddel.htm?FILE=name deletes it ("OK" or "NG"). Same for cf.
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
				string form = op == "list.htm" ? "{0};{1};{2:yyyy-MM-dd HH:mm:ss}\n" : "{0} {1} {2:yyyy-MM-dd HH:mm:ss}\n";
				StringBuilder list = new StringBuilder();
				foreach (string f in Directory.GetFiles(dir, file == "" ? "*" : file))
				{
					FileInfo fi = new FileInfo(f);
					list.AppendFormat(form, fi.Name, (fi.Length + 1023) / 1024, fi.LastWriteTime);
				}
				Program.Reply(ns, "200 OK", "text/html", Encoding.ASCII.GetBytes(list.ToString()));
			}
			else if (File.Exists(name))
				Program.Reply(ns, "200 OK", name.ToLower().EndsWith(".jpg") ? "image/jpeg" : "application/octet-stream", File.ReadAllBytes(name));
			else
				Program.Reply(ns, "200 OK", "text/html", Encoding.ASCII.GetBytes("NG\n"));
		}

		/// <summary>
		/// An alarm records three pictures a second apart on the SD card and then their ALMnnnn.TAG:
		/// "start;stop;count", then a "name;size;time" line per picture.
		/// </summary>
		public static void RecordAlarm()
		{
			string dir = Folder("sd");
			int n = Directory.GetFiles(dir, "ALM*.TAG").Length + 1;
			DateTime start = DateTime.Now;
			StringBuilder pictures = new StringBuilder();
			for (int i = 1; i <= 3; i++)
			{
				byte[] jpeg = Frames.Jpeg(Program.NextSerial(), Program.AlarmBits());
				string pic = string.Format("A{0:0000}{1:000}.JPG", n, i);
				File.WriteAllBytes(Path.Combine(dir, pic), jpeg);
				pictures.AppendFormat("{0};{1};{2:yyyy-MM-dd HH:mm:ss}\n", pic, (jpeg.Length + 1023) / 1024, DateTime.Now);
				if (i < 3)
					System.Threading.Thread.Sleep(1000);
			}
			File.WriteAllText(Path.Combine(dir, string.Format("ALM{0:0000}.TAG", n)),
				string.Format("{0:yyyy-MM-dd HH:mm:ss};{1:yyyy-MM-dd HH:mm:ss};3\n", start, DateTime.Now) + pictures);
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
