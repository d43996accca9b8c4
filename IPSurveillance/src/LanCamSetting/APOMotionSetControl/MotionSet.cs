/*
 * Draws a picture with a motion area over it and lets the mouse edit that area. In RECT mode a
 * left-button drag builds one rectangle in picture pixels: ToScope converts from client
 * coordinates, ToClient converts back for drawing, and SelScopeChanged reports the corners on
 * release. In BLOCK mode each click toggles one cell of the grid. SetSimpleValue, SetComplexValue
 * and GetComplexValue move both forms in and out as text, and the control owns its picture,
 * disposing it when it is replaced or the control is disposed.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace APOMotionSetControl
{
	public enum APOMotionType
	{
		RECT,
		BLOCK
	}

	/// <summary>
	/// The picture with the motion area over it: one rectangle dragged with the mouse (RECT), or a grid of
	/// blocks switched by clicking (BLOCK). Points are picture pixels written "XXXYYY"; the grid is 12 x 8
	/// blocks written as 24 hex digits, four blocks a digit, row by row.
	/// </summary>
	public class MotionSet : Control
	{
		public delegate void SelScopeChangedCallBack(object sender, SelScopeEventArgs e);

		public class SelScopeEventArgs : EventArgs
		{
			private string point1;
			private string point2;

			public SelScopeEventArgs(string point1, string point2)
			{
				this.point1 = point1;
				this.point2 = point2;
			}

			public string SimpleXYPoint1
			{
				get { return point1; }
			}

			public string SimpleXYPoint2
			{
				get { return point2; }
			}
		}

		private const int COLS = 12;
		private const int ROWS = 8;
		private static readonly Size DefaultScope = new Size(720, 480);

		private APOMotionType motionType = APOMotionType.RECT;
		private Image picture;
		private Rectangle scope;
		/// <summary>
		/// Blocks are stored row by row at index row x 12 + col, which is also the order the hex
		/// digits follow.
		/// </summary>
		private bool[] blocks = new bool[COLS * ROWS];
		private Point dragStart;
		private bool isDragging;

		public event SelScopeChangedCallBack SelScopeChanged;

		public MotionSet()
		{
			// Double buffering with all painting in OnPaint keeps the overlay from flickering
			// during a drag, and ResizeRedraw repaints so the grid follows resizing.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		public APOMotionType MotionType
		{
			get { return motionType; }
			set
			{
				motionType = value;
				this.Invalidate();
			}
		}

		public void AddOnSelScopeChanged(SelScopeChangedCallBack handler)
		{
			this.SelScopeChanged += handler;
		}

		/// <summary>
		/// The picture shown; the old one is disposed.
		/// </summary>
		protected Image Picture
		{
			get { return picture; }
			set
			{
				// The old picture is disposed only after the new one is in place, so the control
				// owns every picture it is given.
				Image old = picture;
				picture = value;
				this.Invalidate();
				if (old != null)
				{
					old.Dispose();
				}
			}
		}

		/// <summary>
		/// The size points are counted in: the picture's, or 720 x 480 while there is none.
		/// </summary>
		private Size ScopeSize
		{
			get { return picture == null ? DefaultScope : picture.Size; }
		}

		/// <summary>
		/// Sets the rectangle from "X1Y1X2Y2", three digits each.
		/// </summary>
		public void SetSimpleValue(string value)
		{
			int x1 = int.Parse(value.Substring(0, 3));
			int y1 = int.Parse(value.Substring(3, 3));
			int x2 = int.Parse(value.Substring(6, 3));
			int y2 = int.Parse(value.Substring(9, 3));
			// Corners may come in either order: "300200100050" gives the same rectangle as
			// "100050300200". A string under 12 characters throws from Substring.
			scope = Rectangle.FromLTRB(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
			this.Invalidate();
		}

		public string GetComplexValue()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < blocks.Length; i += 4)
			{
				int digit = 0;
				for (int bit = 0; bit < 4; bit++)
				{
					// The first block of each four is the highest bit: blocks 0 and 3 set give 8 |
					// 1 = 9, written "9", and 96 blocks make 24 digits.
					if (blocks[i + bit]) digit |= 8 >> bit;
				}
				sb.Append(digit.ToString("X"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Sets the grid from hex digits; blocks past the digits given are cleared.
		/// </summary>
		public void SetComplexValue(string value)
		{
			for (int i = 0; i < blocks.Length; i++)
			{
				// A short string clears the remaining blocks, and a character that is not hex
				// throws from Convert.ToInt32.
				int digit = (i / 4 < value.Length) ? Convert.ToInt32(value.Substring(i / 4, 1), 16) : 0;
				blocks[i] = (digit & (8 >> (i % 4))) != 0;
			}
			this.Invalidate();
		}

		private Point ToScope(int x, int y)
		{
			Size size = this.ScopeSize;
			// Scales client pixels to picture pixels and clamps them inside the picture: on a
			// 360-wide control over a 720-wide picture, x 100 maps to 200. Max(1, ...) avoids
			// dividing by zero on a zero-size control.
			return new Point(Math.Max(0, Math.Min(size.Width - 1, x * size.Width / Math.Max(1, this.Width))),
				Math.Max(0, Math.Min(size.Height - 1, y * size.Height / Math.Max(1, this.Height))));
		}

		private Rectangle ToClient(Rectangle r)
		{
			Size size = this.ScopeSize;
			return Rectangle.FromLTRB(r.Left * this.Width / size.Width, r.Top * this.Height / size.Height,
				r.Right * this.Width / size.Width, r.Bottom * this.Height / size.Height);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left) return;
			if (motionType == APOMotionType.BLOCK)
			{
				// On a 240-wide control, x 230 gives column 230 x 12 / 240 = 11, and the Min keeps
				// a click on the last pixel inside the grid.
				int col = Math.Min(COLS - 1, e.X * COLS / Math.Max(1, this.Width));
				int row = Math.Min(ROWS - 1, e.Y * ROWS / Math.Max(1, this.Height));
				blocks[row * COLS + col] = !blocks[row * COLS + col];
				this.Invalidate();
			}
			else
			{
				dragStart = ToScope(e.X, e.Y);
				isDragging = true;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (isDragging)
			{
				Point p = ToScope(e.X, e.Y);
				scope = Rectangle.FromLTRB(Math.Min(p.X, dragStart.X), Math.Min(p.Y, dragStart.Y), Math.Max(p.X, dragStart.X), Math.Max(p.Y, dragStart.Y));
				this.Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (isDragging)
			{
				// The event fires once per drag, on release, not on every move.
				isDragging = false;
				if (SelScopeChanged != null)
				{
					SelScopeChanged(this, new SelScopeEventArgs(scope.Left.ToString("000") + scope.Top.ToString("000"),
						scope.Right.ToString("000") + scope.Bottom.ToString("000")));
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(this.BackColor);
			if (picture != null)
			{
				g.DrawImage(picture, this.ClientRectangle);
			}
			if (motionType == APOMotionType.BLOCK)
			{
				using (Brush brush = new SolidBrush(Color.FromArgb(96, Color.Red)))
				{
					for (int i = 0; i < blocks.Length; i++)
					{
						// Cell edges come from integer division of the full size, so neighbouring
						// cells share edges and the last cell reaches the control's edge.
						Rectangle cell = Rectangle.FromLTRB((i % COLS) * this.Width / COLS, (i / COLS) * this.Height / ROWS,
							(i % COLS + 1) * this.Width / COLS, (i / COLS + 1) * this.Height / ROWS);
						if (blocks[i]) g.FillRectangle(brush, cell);
						g.DrawRectangle(Pens.Gray, cell);
					}
				}
			}
			else if (!scope.IsEmpty)
			{
				g.DrawRectangle(Pens.Red, ToClient(scope));
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && picture != null)
			{
				picture.Dispose();
				picture = null;
			}
			base.Dispose(disposing);
		}
	}
}
