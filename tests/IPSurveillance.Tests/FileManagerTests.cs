/*
 * Feeds the file-list parsers ASCII text streams. The inputs are semicolon-separated AVI lines, a
 * whitespace-separated TAG line, an HTML error page, and a TAG's picture list whose first line
 * gives start, stop and count.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Xunit;
using ZalleRix.NoneSetting.MelralinLanCamFileManager;

namespace IPSurveillance.Tests
{
	public class FileManagerTests
	{
		static Stream Text(string s) { return new MemoryStream(Encoding.ASCII.GetBytes(s)); }

		[Fact]
		public void ParserReadsBothListsAndTheTagsPictures()
		{
			LanCamFileListParser p = new LanCamFileListParser();
			// The blank line between the two entries is skipped, so three lines give two items.
			IList avi = p.AviParser2(Text("REC0001.AVI;2048;2026-12-14 09:30:00\r\n\r\nREC0002.AVI;12;2026-12-14 10:00:05\r\n"));
			Assert.Equal(2, avi.Count);
			LanCamFileItem a = (LanCamFileItem)avi[1];
			Assert.Equal("REC0002.AVI", a.fileName);
			Assert.Equal(12, a.size);
			Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 5), a.time);
			Assert.Equal(LanCamFileItemType.TYPE_AVI, a.type);

			LanCamFileItem t = (LanCamFileItem)p.TagParser(Text("ALM0001.TAG \t 3  2026-12-14 09:30:00\n"))[0];
			Assert.Equal("ALM0001.TAG", t.fileName);
			Assert.Equal(LanCamFileItemType.TYPE_TAG, t.type);
			// An error page split on semicolons has no parsable size or time, so TagParser2 throws
			// FormatException.
			Assert.Throws<FormatException>(() => p.TagParser2(Text("<html>Not Found</html>;x;y")));

			LanCamFileItemNode node = new LanCamFileItemNode(t);
			// The first line fills node.alarm; each remaining line becomes a JPG item.
			IList jpg = p.JpgParser(Text("2026-12-14 09:30:00;2026-12-14 09:30:04;2\nA1.JPG;25;2026-12-14 09:30:00\nA2.JPG;26;2026-12-14 09:30:04\n"), node);
			Assert.Equal(2, node.alarm.count);
			Assert.Equal(new DateTime(2026, 12, 14, 9, 30, 4), node.alarm.stopTime);
			Assert.Equal("A2.JPG", ((LanCamFileItem)jpg[1]).fileName);
			Assert.Equal(LanCamFileItemType.TYPE_JPG, ((LanCamFileItem)jpg[1]).type);
		}
	}
}
