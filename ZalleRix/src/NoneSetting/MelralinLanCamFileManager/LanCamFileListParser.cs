using System;
using System.Collections;
using System.Globalization;
using System.IO;

namespace ZalleRix.NoneSetting.MelralinLanCamFileManager
{
	/// <summary>
	/// Reads the camera's storage lists (plain text, one entry a line, blank lines skipped, sizes
	/// in K bytes, times as yyyy-MM-dd HH:mm:ss). "sd" pages serve the SD card, "cf" pages the CF card.
	/// 1. /sdlist.htm?FILE=*.AVI (or *.TAG), read by AviParser2/TagParser2, tried first:
	///    name;size;yyyy-MM-dd HH:mm:ss            e.g. "REC0001.AVI;2048;2026-12-14 09:30:00"
	/// 2. /sdget.htm?FILE=*.AVI (or *.TAG), read by AviParser/TagParser when list 1 fails or is
	///    empty: name size yyyy-MM-dd HH:mm:ss, fields split by spaces or tabs
	///                                              e.g. "REC0001.AVI 2048 2026-12-14 09:30:00"
	/// 3. /sdget.htm?FILE=ALM0001.TAG, the TAG file, read by JpgParser: a first line
	///    start;stop;count (alarm start and stop time, picture count), then the pictures as in list 1
	///    e.g. "2026-12-14 09:30:00;2026-12-14 09:30:04;2" "ALM00001.JPG;25;2026-12-14 09:30:00" ...
	/// /sdget.htm?FILE=name answers the file's bytes; /sddel.htm?FILE=name answers "OK" when deleted.
	/// </summary>
	public class LanCamFileListParser
	{
		private const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

		public IList TagParser(Stream stream)
		{
			return Parse(stream, LanCamFileItemType.TYPE_TAG, null);
		}

		public IList AviParser(Stream stream)
		{
			return Parse(stream, LanCamFileItemType.TYPE_AVI, null);
		}

		public IList TagParser2(Stream stream)
		{
			return Parse(stream, LanCamFileItemType.TYPE_TAG, new char[] {';'});
		}

		public IList AviParser2(Stream stream)
		{
			return Parse(stream, LanCamFileItemType.TYPE_AVI, new char[] {';'});
		}

		public IList JpgParser(Stream stream, LanCamFileItemNode node)
		{
			IList lines = ReadLines(stream);
			LanCamFileAlarm alarm = new LanCamFileAlarm();
			if (lines.Count > 0)
			{
				string[] fields = ((string)lines[0]).Split(';');
				alarm.startTime = ParseTime(fields[0]);
				alarm.stopTime = ParseTime(fields[1]);
				alarm.count = int.Parse(fields[2]);
				lines.RemoveAt(0);
			}
			node.alarm = alarm;
			return ParseItems(lines, LanCamFileItemType.TYPE_JPG, new char[] {';'});
		}

		private IList Parse(Stream stream, LanCamFileItemType type, char[] separator)
		{
			return ParseItems(ReadLines(stream), type, separator);
		}

		// separator null: name, size, date and time split by white space
		private IList ParseItems(IList lines, LanCamFileItemType type, char[] separator)
		{
			ArrayList items = new ArrayList();
			foreach (string line in lines)
			{
				string[] fields = separator == null
					? line.Split(new char[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries)
					: line.Split(separator);
				LanCamFileItem item = new LanCamFileItem();
				item.fileName = fields[0].Trim();
				item.type = type;
				item.size = long.Parse(fields[1]);
				item.time = ParseTime(separator == null ? fields[2] + " " + fields[3] : fields[2]);
				items.Add(item);
			}
			return items;
		}

		private IList ReadLines(Stream stream)
		{
			ArrayList lines = new ArrayList();
			StreamReader reader = new StreamReader(stream);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if (line.Trim().Length > 0)
					lines.Add(line.Trim());
			}
			return lines;
		}

		private DateTime ParseTime(string text)
		{
			return DateTime.ParseExact(text.Trim(), TIME_FORMAT, CultureInfo.InvariantCulture);
		}
	}
}
