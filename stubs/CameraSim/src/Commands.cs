// Stands in for the camera's command CGI (one reply line per command) and its /vb.htm PTZ and alarm-reset page.
using System;
using System.Text;

namespace CameraSim
{
	public static class Commands
	{
		/// <summary>
		/// Answers "?c1&amp;c2..": getX[=ch] and bare X read a setting, paratest=X reads X (a ".ch" suffix is dropped),
		/// setX=v or X=v stores it. Each line is "OK key=value", "OK key", "NS key" or "UA key".
		/// </summary>
		public static string Run(string query, bool authorised)
		{
			StringBuilder reply = new StringBuilder();
			foreach (string cmd in query.Split('&'))
			{
				if (cmd == "")
					continue;
				int eq = cmd.IndexOf('=');
				string key = eq < 0 ? cmd : cmd.Substring(0, eq);
				string arg = eq < 0 ? "" : Uri.UnescapeDataString(cmd.Substring(eq + 1));
				if (!authorised)
					reply.Append("UA " + key);
				else if (key == "paratest")
					reply.Append(Line(key, Lookup(arg)));
				else if (key.StartsWith("get"))
					reply.Append(Line(key, Lookup(key.Substring(3))));
				else if (eq < 0)
					reply.Append(Line(key, Lookup(key)));
				else
					reply.Append(Set(key, arg) ? "OK " + key : "NS " + key);
				reply.Append('\n');
			}
			return reply.ToString();
		}

		static string Line(string key, string value)
		{
			return value == null ? "NS " + key : "OK " + key + "=" + value;
		}

		static string Lookup(string name)
		{
			if (name.EndsWith("left") || name.EndsWith("used"))
				return Storage.Capacity(name.Substring(0, 2), name.EndsWith("left"));
			string v = Program.Get(name);
			int dot = name.LastIndexOf('.');
			int ch;
			if (v == null && dot > 0 && int.TryParse(name.Substring(dot + 1), out ch))
				v = Program.Get(name.Substring(0, dot));
			return v;
		}

		static bool Set(string key, string value)
		{
			string name = key.StartsWith("set") ? key.Substring(3) : key;
			if (name == "motionlevel")
				name = "motionsensitivity";
			if (name.ToLower() == "ch")
				return true;
			if (name == "sdformat" || name == "cfformat")
				return Storage.Format(name.Substring(0, 2));
			if (name == "motionxy")
			{
				// the motion page's rectangle "X1Y1X2Y2", three digits each
				string[] keys = { "motionx1", "motiony1", "motionx2", "motiony2" };
				for (int i = 0; i < 4 && value.Length == 12; i++)
					Set(keys[i], value.Substring(i * 3, 3));
				return value.Length == 12;
			}
			if (name == "user")
			{
				// "account:password:0" sets the password of the account the stand-in checks
				string[] f = value.Split(':');
				if (f.Length < 2 || f[0] != Program.User)
					return false;
				Program.Password = f[1];
				Console.WriteLine("password of {0} changed", f[0]);
				return true;
			}
			lock (Program.Settings)
			{
				if (!Program.Settings.ContainsKey(name))
					return false;
				Program.Settings[name] = value;
			}
			Console.WriteLine("setting {0} = {1}", name, value);
			return true;
		}

		/// <summary>
		/// /vb.htm: rs485output, rs232output, dv840output carry hex bytes for the PTZ port; digitalalarmreset=1
		/// ends the alarm.
		/// </summary>
		public static string VbHtm(string query)
		{
			foreach (string part in query.Split('&'))
			{
				int eq = part.IndexOf('=');
				string key = eq < 0 ? part : part.Substring(0, eq);
				string value = eq < 0 ? "" : part.Substring(eq + 1);
				if (key.EndsWith("output"))
				{
					StringBuilder bytes = new StringBuilder();
					for (int i = 0; i + 1 < value.Length; i += 2)
						bytes.Append(value.Substring(i, 2)).Append(' ');
					Console.WriteLine("PTZ {0}: {1}", key, bytes.ToString().Trim());
				}
				else if (key == "digitalalarmreset" && value == "1")
					Program.ResetAlarm();
				else if (key.EndsWith("delay"))
					Console.WriteLine("PTZ {0}: {1} ms", key, value);
			}
			return "OK\n";
		}
	}
}
