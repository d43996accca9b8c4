/*
 * Displays one camera snapshot in a window built entirely in the constructor, with the camera name
 * and capture time above the image and a row of buttons below. Save writes the image through a
 * save dialog that proposes a name made from the camera and time, choosing BMP or JPEG by
 * extension. Print and preview share one PrintDocument, whose page handler draws a header and the
 * image scaled into the margins.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using IPSurveillance.Utils;

namespace IPSurveillance.Forms
{
	/// <summary>
	/// Shows a snapshot of a camera with its time; saves it (to the snapshot folder by default) or prints it.
	/// </summary>
	public class frmCaptureViewer : System.Windows.Forms.Form
	{
		private Image capImage;
		private DateTime capTime;
		private string camName;
		private PictureBox picImage;
		private Label lblInfo;
		private FlowLayoutPanel pnlButtons;
		private PrintDocument printDoc;

		public frmCaptureViewer(Image image, DateTime dt, string name)
		{
			capImage = image;
			capTime = dt;
			camName = name;
			this.Text = ISResource.frmCaptureViewerI01;
			this.StartPosition = FormStartPosition.CenterParent;
			// The window is at least 480 wide so the buttons fit, and 72 extra pixels of height
			// leave room for the label and the 32-pixel button bar; for example, a 320x240 image
			// gives a 480x312 client area.
			this.ClientSize = new Size(Math.Max(480, image.Width + 8), image.Height + 72);
			picImage = new PictureBox();
			picImage.Dock = DockStyle.Fill;
			picImage.SizeMode = PictureBoxSizeMode.Zoom;
			picImage.Image = image;
			lblInfo = new Label();
			lblInfo.Dock = DockStyle.Top;
			lblInfo.Text = ISResource.frmCaptureViewerI07 + " " + name + "    " + ISResource.frmCaptureViewerI08 + " "
				+ dt.ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString);
			pnlButtons = new FlowLayoutPanel();
			pnlButtons.Dock = DockStyle.Bottom;
			pnlButtons.Height = 32;
			AddButton(ISResource.frmCaptureViewerI02, new EventHandler(this.btnSave_Click));
			AddButton(ISResource.frmCaptureViewerI03, new EventHandler(this.btnPrint_Click));
			AddButton(ISResource.frmCaptureViewerI04, new EventHandler(this.btnPreview_Click));
			AddButton(ISResource.frmCaptureViewerI06, new EventHandler(this.btnClose_Click));
			// Docking is applied from the last added control backwards, so the button bar and
			// label claim the bottom and top first, and the picture, added first, fills only what
			// remains.
			this.Controls.Add(picImage);
			this.Controls.Add(lblInfo);
			this.Controls.Add(pnlButtons);
			printDoc = new PrintDocument();
			printDoc.PrintPage += new PrintPageEventHandler(this.printDoc_PrintPage);
		}

		private void AddButton(string text, EventHandler handler)
		{
			Button btn = new Button();
			btn.AutoSize = true;
			btn.Text = text;
			btn.Click += handler;
			pnlButtons.Controls.Add(btn);
		}

		/// <summary>
		/// Camera name and capture time make the file name, e.g. Cam1_20240131_235959.jpg.
		/// </summary>
		private string DefaultFileName
		{
			get
			{
				string name = camName;
				// Each character not allowed in file names becomes an underscore, so "Cam:1" gives
				// "Cam_1".
				foreach (char c in Path.GetInvalidFileNameChars())
					name = name.Replace(c, '_');
				return name + "_" + capTime.ToString("yyyyMMdd_HHmmss") + ".jpg";
			}
		}

		private void SaveImage(string path)
		{
			// Only a .bmp extension, in any letter case, saves as BMP; every other name is written
			// as JPEG.
			ImageFormat fmt = path.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase) ? ImageFormat.Bmp : ImageFormat.Jpeg;
			capImage.Save(path, fmt);
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title = ISResource.frmCaptureViewerU05;
			dlg.Filter = ISResource.frmCaptureViewerU04;
			// The snapshot folder is proposed only when it exists; otherwise the dialog keeps its
			// own start folder.
			if (Directory.Exists(StaticData.DefaultSnapshopDir))
				dlg.InitialDirectory = StaticData.DefaultSnapshopDir;
			dlg.FileName = DefaultFileName;
			if (dlg.ShowDialog(this) != DialogResult.OK)
				return;
			try
			{
				SaveImage(dlg.FileName);
				MessageBox.Show(this, ISResource.frmCaptureViewerU01);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ISResource.frmCaptureViewerU02 + ex.Message);
			}
		}

		private void btnPrint_Click(object sender, EventArgs e)
		{
			// With no printer installed, a message is shown instead of the print dialog, and
			// preview makes the same check.
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				MessageBox.Show(this, ISResource.frmCaptureViewerU06);
				return;
			}
			PrintDialog dlg = new PrintDialog();
			dlg.Document = printDoc;
			try
			{
				if (dlg.ShowDialog(this) == DialogResult.OK)
					printDoc.Print();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ISResource.frmCaptureViewerU03 + ex.Message);
			}
		}

		private void btnPreview_Click(object sender, EventArgs e)
		{
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				MessageBox.Show(this, ISResource.frmCaptureViewerU06);
				return;
			}
			PrintPreviewDialog dlg = new PrintPreviewDialog();
			dlg.Document = printDoc;
			dlg.ShowDialog(this);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Camera and print time on top, the image below fitted into the margins with its proportion.
		/// </summary>
		private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
		{
			Rectangle m = e.MarginBounds;
			Font font = this.Font;
			// The header shows the time of printing, not the capture time.
			e.Graphics.DrawString(ISResource.frmCaptureViewerU08 + camName + "    " + ISResource.frmCaptureViewerU07 + DateTime.Now.ToString(), font, Brushes.Black, m.Left, m.Top);
			int top = m.Top + font.Height * 2;
			// One scale for both sides keeps the proportion and can enlarge a small image: with
			// margins 650 wide, 900 high left below the header, and a 640x480 image, the scale is
			// min(1.016, 1.875) = 1.016, so the image is drawn at 650x487.
			double scale = Math.Min((double)m.Width / capImage.Width, (double)(m.Bottom - top) / capImage.Height);
			e.Graphics.DrawImage(capImage, m.Left, top, (int)(capImage.Width * scale), (int)(capImage.Height * scale));
		}
	}
}
