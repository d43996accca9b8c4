// Stand-in for the outside PrintableListView control library, written from its caller (frmAlarmList).
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PrintableListView
{
	/// <summary>
	/// ListView that prints its columns and rows under a title and subtitles; with FitToPage the table
	/// is scaled to the page width.
	/// </summary>
	public class PrintableListView : ListView
	{
		private PrintDocument printDoc = new PrintDocument();
		private string title = "";
		private string[] subTitles;
		private bool fitToPage;
		private int nextItem;

		public PrintableListView()
		{
			this.printDoc.BeginPrint += delegate(object s, PrintEventArgs e) { this.nextItem = 0; };
			this.printDoc.PrintPage += new PrintPageEventHandler(this.printDoc_PrintPage);
		}

		public string Title
		{
			get { return this.title; }
			set { this.title = value; }
		}

		public string[] SubTitles
		{
			get { return this.subTitles; }
			set { this.subTitles = value; }
		}

		public bool FitToPage
		{
			get { return this.fitToPage; }
			set { this.fitToPage = value; }
		}

		public void PageSetup()
		{
			using (PageSetupDialog dlg = new PageSetupDialog())
			{
				dlg.Document = this.printDoc;
				dlg.ShowDialog(this);
			}
		}

		public void PrintPreview()
		{
			using (PrintPreviewDialog dlg = new PrintPreviewDialog())
			{
				dlg.Document = this.printDoc;
				dlg.ShowDialog(this);
			}
		}

		public void Print()
		{
			using (PrintDialog dlg = new PrintDialog())
			{
				dlg.Document = this.printDoc;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					this.printDoc.Print();
			}
		}

		private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle margin = e.MarginBounds;
			float y = margin.Top;
			if (this.nextItem == 0)
			{
				using (Font titleFont = new Font(this.Font.FontFamily, this.Font.Size * 1.5f, FontStyle.Bold))
				{
					g.DrawString(this.title, titleFont, Brushes.Black, margin.Left, y);
					y += titleFont.GetHeight(g) + 4;
				}
				if (this.subTitles != null)
				{
					foreach (string line in this.subTitles)
					{
						g.DrawString(line, this.Font, Brushes.Black, margin.Left, y);
						y += this.Font.GetHeight(g);
					}
				}
				y += 8;
			}
			int total = 0;
			foreach (ColumnHeader column in this.Columns)
				total += column.Width;
			float scale = this.fitToPage && total > 0 ? (float)margin.Width / total : 1f;
			float rowHeight = this.Font.GetHeight(g) + 4;
			float bottom = (margin.Bottom - y) / scale;
			g.TranslateTransform(margin.Left, y);
			g.ScaleTransform(scale, scale);
			using (Font bold = new Font(this.Font, FontStyle.Bold))
			{
				string[] heads = new string[this.Columns.Count];
				for (int i = 0; i < heads.Length; i++)
					heads[i] = this.Columns[i].Text;
				this.PrintRow(g, heads, bold, 0);
			}
			g.DrawLine(Pens.Black, 0, rowHeight, total, rowHeight);
			float rowTop = rowHeight + 2;
			int rows = 0;
			while (this.nextItem < this.Items.Count && (rows == 0 || rowTop + rowHeight <= bottom))
			{
				ListViewItem item = this.Items[this.nextItem];
				string[] cells = new string[this.Columns.Count];
				for (int i = 0; i < cells.Length && i < item.SubItems.Count; i++)
					cells[i] = item.SubItems[i].Text;
				this.PrintRow(g, cells, this.Font, rowTop);
				rowTop += rowHeight;
				rows++;
				this.nextItem++;
			}
			g.ResetTransform();
			e.HasMorePages = this.nextItem < this.Items.Count;
		}

		private void PrintRow(Graphics g, string[] cells, Font font, float top)
		{
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.Trimming = StringTrimming.EllipsisCharacter;
				float x = 0;
				for (int i = 0; i < cells.Length; i++)
				{
					float width = this.Columns[i].Width;
					if (cells[i] != null)
						g.DrawString(cells[i], font, Brushes.Black, new RectangleF(x, top, width, font.GetHeight(g) + 4), format);
					x += width;
				}
			}
		}
	}
}
