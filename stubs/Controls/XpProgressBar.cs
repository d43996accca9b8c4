// Stand-in for the outside XpProgressBar control library (Framework.Controls), written from its callers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Framework.Controls
{
	/// <summary>
	/// XP-style progress bar: blocks SteepWidth wide, SteepDistance apart, shaded from ColorBarBorder at
	/// the edges to ColorBarCenter in the middle, filled in the ratio of Position within PositionMin..PositionMax.
	/// </summary>
	public class XpProgressBar : Control
	{
		private Color colorBackGround = Color.White;
		private Color colorBarBorder = Color.Green;
		private Color colorBarCenter = Color.LightGreen;
		private Color colorText = Color.Black;
		private int position;
		private int positionMin;
		private int positionMax = 100;
		private byte steepDistance = 2;
		private byte steepWidth = 6;

		public XpProgressBar()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public Color ColorBackGround
		{
			get { return this.colorBackGround; }
			set { this.colorBackGround = value; this.Invalidate(); }
		}

		public Color ColorBarBorder
		{
			get { return this.colorBarBorder; }
			set { this.colorBarBorder = value; this.Invalidate(); }
		}

		public Color ColorBarCenter
		{
			get { return this.colorBarCenter; }
			set { this.colorBarCenter = value; this.Invalidate(); }
		}

		public Color ColorText
		{
			get { return this.colorText; }
			set { this.colorText = value; this.Invalidate(); }
		}

		public int Position
		{
			get { return this.position; }
			set { this.position = value; this.Invalidate(); }
		}

		public int PositionMin
		{
			get { return this.positionMin; }
			set { this.positionMin = value; this.Invalidate(); }
		}

		public int PositionMax
		{
			get { return this.positionMax; }
			set { this.positionMax = value; this.Invalidate(); }
		}

		public byte SteepDistance
		{
			get { return this.steepDistance; }
			set { this.steepDistance = value; this.Invalidate(); }
		}

		public byte SteepWidth
		{
			get { return this.steepWidth; }
			set { this.steepWidth = value; this.Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle inner = new Rectangle(2, 2, this.Width - 4, this.Height - 4);
			g.Clear(this.colorBackGround);
			ControlPaint.DrawBorder(g, this.ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			if (inner.Width <= 0 || inner.Height <= 0)
				return;
			int range = Math.Max(1, this.positionMax - this.positionMin);
			int filled = inner.Width * Math.Min(Math.Max(this.position - this.positionMin, 0), range) / range;
			using (LinearGradientBrush brush = new LinearGradientBrush(inner, this.colorBarBorder, this.colorBarBorder, LinearGradientMode.Vertical))
			{
				ColorBlend blend = new ColorBlend();
				blend.Colors = new Color[] { this.colorBarBorder, this.colorBarCenter, this.colorBarBorder };
				blend.Positions = new float[] { 0f, 0.5f, 1f };
				brush.InterpolationColors = blend;
				int step = Math.Max(1, this.steepWidth + this.steepDistance);
				for (int x = 0; x < filled; x += step)
					g.FillRectangle(brush, inner.X + x, inner.Y, Math.Min(Math.Max(1, (int)this.steepWidth), filled - x), inner.Height);
			}
			if (this.Text.Length > 0)
				TextRenderer.DrawText(g, this.Text, this.Font, this.ClientRectangle, this.colorText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}
