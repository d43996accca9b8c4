/*
 * Panel painted as a coloured border around a gradient title strip with text, with a picture box
 * filling the rest. Its colours, border width and cursors are read from the owning DivisionMonitor
 * at layout and paint time. Mouse, click and drag events of the picture box go to this panel's own
 * overrides, with coordinates shifted into panel space, so one set of handlers serves both
 * controls. A left press arms a drag box; moving out of it starts a Move drag of DragObject.
 * Drag-over and drop are passed to the monitor, which decides the effect and reports the drop.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SolviRex
{
	/// <summary>
	/// One pane of a DivisionMonitor: a border, a title bar and the picture box the frames are drawn onto.
	/// Mouse and drag events of the picture box are raised as the pane's own.
	/// </summary>
	public class ApoScreenBox : Panel
	{
		/// <summary>
		/// Height in pixels of the title strip between the top border and the image.
		/// </summary>
		private const int TopHeight = 16;
		private DivisionMonitor monitor;
		private PictureBox pbImage;
		private ToolTip toolTip;
		private int screenID;
		private bool screenFocus;
		private bool hover;
		private string topInfo = "";
		private Color topInfoColor = Color.White;
		private MouseDragObject dragObject;
		/// <summary>
		/// Area around the press point that the mouse must leave before a drag starts; Empty means
		/// no drag is armed.
		/// </summary>
		private Rectangle dragBox = Rectangle.Empty;

		internal ApoScreenBox(DivisionMonitor monitor, int screenID)
		{
			this.monitor = monitor;
			this.screenID = screenID;
			// User painting with double buffering lets OnPaint draw the border and title without
			// flicker. ResizeRedraw repaints the whole pane on a resize, so the border follows the
			// new size.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			this.AllowDrop = true;
			this.pbImage = new PictureBox();
			this.pbImage.BackColor = Color.Black;
			this.pbImage.BackgroundImageLayout = ImageLayout.Center;
			this.pbImage.AllowDrop = true;
			// The handlers pass pbImage's mouse coordinates through FromImage, so dragBox is
			// tested in panel coordinates whichever control got the event.
			this.pbImage.MouseDown += delegate(object s, MouseEventArgs e) { this.OnMouseDown(this.FromImage(e)); };
			this.pbImage.MouseMove += delegate(object s, MouseEventArgs e) { this.OnMouseMove(this.FromImage(e)); };
			this.pbImage.MouseUp += delegate(object s, MouseEventArgs e) { this.OnMouseUp(this.FromImage(e)); };
			this.pbImage.Click += delegate(object s, EventArgs e) { this.OnClick(e); };
			this.pbImage.DoubleClick += delegate(object s, EventArgs e) { this.OnDoubleClick(e); };
			this.pbImage.MouseEnter += delegate(object s, EventArgs e) { this.OnMouseEnter(e); };
			this.pbImage.MouseLeave += delegate(object s, EventArgs e) { this.OnMouseLeave(e); };
			this.pbImage.DragOver += delegate(object s, DragEventArgs e) { this.OnDragOver(e); };
			this.pbImage.DragDrop += delegate(object s, DragEventArgs e) { this.OnDragDrop(e); };
			this.Controls.Add(this.pbImage);
		}

		private MouseEventArgs FromImage(MouseEventArgs e)
		{
			// Example: with border 2, pbImage sits at (2, 18), so a press at (10, 5) in the image
			// becomes (12, 23) in the panel.
			return new MouseEventArgs(e.Button, e.Clicks, e.X + this.pbImage.Left, e.Y + this.pbImage.Top, e.Delta);
		}

		public int ScreenID
		{
			get { return this.screenID; }
		}

		/// <summary>
		/// Marks the pane as the selected one: its border takes the monitor's SelectedChannelColor.
		/// </summary>
		public bool ScreenFocus
		{
			get { return this.screenFocus; }
			set { this.screenFocus = value; this.Invalidate(); }
		}

		public string ToolTip
		{
			get { return this.toolTip == null ? "" : this.toolTip.GetToolTip(this.pbImage); }
			set
			{
				if (this.toolTip == null)
					this.toolTip = new System.Windows.Forms.ToolTip();
				// The tip is set on both controls so it also shows over the border and title
				// strip; the getter reads the one on pbImage.
				this.toolTip.SetToolTip(this.pbImage, value);
				this.toolTip.SetToolTip(this, value);
			}
		}

		/// <summary>
		/// The channel shown in this pane; a left-button drag out of the pane carries it (null = nothing to drag).
		/// </summary>
		public MouseDragObject DragObject
		{
			get { return this.dragObject; }
			set { this.dragObject = value; }
		}

		public override ContextMenu ContextMenu
		{
			get { return base.ContextMenu; }
			// The image covers most of the pane, so it needs the same menu or a right click there
			// would show none.
			set { base.ContextMenu = value; this.pbImage.ContextMenu = value; }
		}

		public PictureBox GetImageControl()
		{
			return this.pbImage;
		}

		public void ClearScreenImage()
		{
			this.pbImage.Image = null;
			this.pbImage.Invalidate();
		}

		public void SetTopInfo(string info, Color color)
		{
			this.topInfo = info;
			this.topInfoColor = color;
			this.Invalidate();
		}

		internal void SetBrandImage(Image image)
		{
			// The background is drawn centred under Image, so it shows wherever no frame image
			// covers it, for example after ClearScreenImage.
			this.pbImage.BackgroundImage = image;
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			int b = this.monitor.ChannelsBorderWidth;
			// The image is placed below the border and title strip; Math.Max keeps its size at 0
			// when the pane is smaller than the borders. Example: a 200×150 pane with border 2
			// gives bounds (2, 18, 196, 128).
			this.pbImage.SetBounds(b, b + TopHeight, Math.Max(0, this.Width - 2 * b), Math.Max(0, this.Height - 2 * b - TopHeight));
			base.OnLayout(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Color border = this.monitor.ChannelsBorderColor;
			if (this.screenFocus && this.monitor.UseSelectedChannelColor)
				border = this.monitor.SelectedChannelColor;
			else if (this.hover)
				border = this.monitor.ChannelHoverColor;
			// Fills the whole pane with the border colour, and the title and image cover all but a
			// b-pixel frame. Focus, if enabled, takes priority over hover.
			e.Graphics.Clear(border);
			int b = this.monitor.ChannelsBorderWidth;
			Rectangle top = new Rectangle(b, b, this.Width - 2 * b, TopHeight);
			// With no width left for the title strip, only the border colour is painted; the
			// gradient brush cannot take a zero-width rectangle.
			if (top.Width <= 0)
				return;
			using (LinearGradientBrush brush = new LinearGradientBrush(top, this.monitor.ChannelsTopPanelStartColor, this.monitor.ChannelsTopPanelEndColor, LinearGradientMode.Horizontal))
				e.Graphics.FillRectangle(brush, top);
			TextRenderer.DrawText(e.Graphics, this.topInfo, this.Font, top, this.topInfoColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			this.hover = true;
			this.Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this.hover = false;
			this.Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Every press clears the old box. A new one is armed only for the left button, when
			// there is something to drag and the monitor accepts drops.
			this.dragBox = Rectangle.Empty;
			if (e.Button == MouseButtons.Left && this.dragObject != null && this.monitor.AllowDrop)
			{
				Size size = SystemInformation.DragSize;
				// The box has the system drag size and is centred on the press; a 4×4 drag size at
				// (50, 40) gives (48, 38, 4, 4).
				this.dragBox = new Rectangle(e.X - size.Width / 2, e.Y - size.Height / 2, size.Width, size.Height);
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left && this.dragBox != Rectangle.Empty && !this.dragBox.Contains(e.X, e.Y))
			{
				// The box is cleared before DoDragDrop, which does not return until the drag ends,
				// so one press starts only one drag.
				this.dragBox = Rectangle.Empty;
				this.DoDragDrop(this.dragObject, DragDropEffects.Move);
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			this.dragBox = Rectangle.Empty;
			base.OnMouseUp(e);
		}

		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			// A Move effect shows DragCursor and anything else shows NoDropCursor; if that cursor
			// is null, the system default cursors are used.
			Cursor cursor = (e.Effect & DragDropEffects.Move) == DragDropEffects.Move ? this.monitor.DragCursor : this.monitor.NoDropCursor;
			e.UseDefaultCursors = cursor == null;
			if (cursor != null)
				Cursor.Current = cursor;
			base.OnGiveFeedback(e);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			// Panes cover the monitor, so they get the drag events; the monitor picks the effect
			// from the pane under the point.
			this.monitor.ChannelDragOver(e);
			base.OnDragOver(e);
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			this.monitor.ChannelDragDrop(e);
			base.OnDragDrop(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.toolTip != null)
				this.toolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
