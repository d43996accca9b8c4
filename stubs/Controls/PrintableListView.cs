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
			// The preview leaves its own controller on the document: the one before is put back, so that Print prints.
			PrintController controller = this.printDoc.PrintController;
			using (PrintPreviewDialog dlg = new PrintPreviewDialog())
			{
				dlg.Document = this.printDoc;
				dlg.ShowDialog(this);
			}
			this.printDoc.PrintController = controller;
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
			// Laid out in the device's own unit, points on the printer and hundredths of an inch in the preview, with fonts
			// sized in it and line heights measured: Mono's graphics place and size text in that unit whatever the page
			// unit and Font.GetHeight say. The margins and the column widths, hundredths of an inch, are converted.
			Graphics g = e.Graphics;
			float k = 1f;
			if (!this.printDoc.PrintController.IsPreview)
			{
				g.PageUnit = GraphicsUnit.Point;
				k = 0.72f;
			}
			RectangleF margin = new RectangleF(e.MarginBounds.X * k, e.MarginBounds.Y * k, e.MarginBounds.Width * k, e.MarginBounds.Height * k);
			float size = this.Font.SizeInPoints / 0.72f * k;
			float y = margin.Top;
			if (this.nextItem == 0)
			{
				using (Font titleFont = new Font(this.Font.FontFamily, size * 1.5f, FontStyle.Bold, GraphicsUnit.World))
				{
					g.DrawString(this.title, titleFont, Brushes.Black, margin.Left, y);
					y += g.MeasureString(this.title, titleFont).Height + 4;
				}
				if (this.subTitles != null)
				{
					using (Font font = new Font(this.Font.FontFamily, size, FontStyle.Regular, GraphicsUnit.World))
					{
						foreach (string line in this.subTitles)
						{
							g.DrawString(line, font, Brushes.Black, margin.Left, y);
							y += g.MeasureString(line, font).Height;
						}
					}
				}
				y += 8;
			}
			int total = 0;
			foreach (ColumnHeader column in this.Columns)
				total += column.Width;
			// Columns side by side at their widths and the text at its size, both scaled to the page width with FitToPage
			float scale = this.fitToPage && total > 0 ? (float)e.MarginBounds.Width / total : 1f;
			using (Font font = new Font(this.Font.FontFamily, size * scale, FontStyle.Regular, GraphicsUnit.World))
			using (Font bold = new Font(font, FontStyle.Bold))
			{
				float rowHeight = g.MeasureString("Ag", bold).Height + 2;
				string[] heads = new string[this.Columns.Count];
				for (int i = 0; i < heads.Length; i++)
					heads[i] = this.Columns[i].Text;
				this.PrintRow(g, heads, bold, margin.Left, y, rowHeight, k * scale);
				y += rowHeight;
				g.DrawLine(Pens.Black, margin.Left, y, margin.Left + total * k * scale, y);
				y += 2;
				int rows = 0;
				while (this.nextItem < this.Items.Count && (rows == 0 || y + rowHeight <= margin.Bottom))
				{
					ListViewItem item = this.Items[this.nextItem];
					string[] cells = new string[this.Columns.Count];
					for (int i = 0; i < cells.Length && i < item.SubItems.Count; i++)
						cells[i] = item.SubItems[i].Text;
					this.PrintRow(g, cells, font, margin.Left, y, rowHeight, k * scale);
					y += rowHeight;
					rows++;
					this.nextItem++;
				}
			}
			e.HasMorePages = this.nextItem < this.Items.Count;
		}

		private void PrintRow(Graphics g, string[] cells, Font font, float left, float top, float height, float widthScale)
		{
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.Trimming = StringTrimming.EllipsisCharacter;
				float x = left;
				for (int i = 0; i < cells.Length; i++)
				{
					float width = this.Columns[i].Width * widthScale;
					// a zero-width column is hidden (a layout width of 0 would not limit the text)
					if (cells[i] != null && width > 0)
						g.DrawString(cells[i], font, Brushes.Black, new RectangleF(x, top, width, height), format);
					x += width;
				}
			}
		}
	}
}
