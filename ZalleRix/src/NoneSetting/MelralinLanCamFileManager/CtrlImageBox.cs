using System.Drawing;
using System.Windows.Forms;

namespace ZalleRix.NoneSetting.MelralinLanCamFileManager
{
	/// <summary>
	/// Summary description for CtrlImageBox.
	/// </summary>
	public class CtrlImageBox : PictureBox
	{
		/// <summary>
		/// A new image of the given size with the picture scaled to fit it, proportion kept and
		/// centred.
		/// </summary>
		public static Image ResizeImage(Image image, Size size)
		{
			Bitmap result = new Bitmap(size.Width, size.Height);
			float scale = System.Math.Min((float)size.Width / image.Width, (float)size.Height / image.Height);
			int w = (int)(image.Width * scale);
			int h = (int)(image.Height * scale);
			using (Graphics g = Graphics.FromImage(result))
			{
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				g.DrawImage(image, (size.Width - w) / 2, (size.Height - h) / 2, w, h);
			}
			return result;
		}
	}
}
