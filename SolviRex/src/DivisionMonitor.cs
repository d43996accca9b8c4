/*
 * Split-screen panel that keeps a growing list of ApoScreenBox panes and a ChannelCollection of
 * the visible ones, arranged on a square grid. Setting DivisionMode creates any missing panes,
 * hides the surplus, rebuilds Channels and lays the panes out again. GridCells maps a mode to grid
 * cells, and ArrangeChannels scales those cells to the client size. Panes read their colours and
 * border width from here when they paint. Drags over panes or the monitor go to ChannelDragOver
 * and ChannelDragDrop, which find the pane under the screen point.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("IPSurveillance.Tests")]

namespace SolviRex
{
	/// <summary>
	/// Split-screen monitor: lays out one ApoScreenBox per pane of its DivisionMode (1, 4, 6, 8, 9, 10, 13, 16).
	/// Channels are numbered from 1, row by row from the top left; a MouseDragObject dropped on a pane
	/// raises MouseDragDrop with the channel carried and the pane's number.
	/// </summary>
	public class DivisionMonitor : Panel
	{
		public delegate void MouseDragDropCallBack(object sender, MouseDragDropEventArgs e);
		public event MouseDragDropCallBack MouseDragDrop;

		/// <summary>
		/// Every pane ever created, in ID order: index i holds ScreenID i+1. Panes are never
		/// removed, so a smaller mode only hides them.
		/// </summary>
		private ArrayList boxes = new ArrayList();
		private ChannelCollection channels = new ChannelCollection();
		private DivisionMode divisionMode = DivisionMode.Division1;
		private int selectedChannelNO;
		private int channelsBorderWidth = 2;
		private Image channelBrandImage;

		public DivisionMonitor()
		{
			this.BackColor = Color.Black;
			this.ChannelHoverColor = Color.Yellow;
			this.ChannelsBorderColor = Color.DimGray;
			this.ChannelsTopPanelStartColor = Color.Black;
			this.ChannelsTopPanelEndColor = Color.DimGray;
			this.SelectedChannelColor = Color.Red;
			this.UseSelectedChannelColor = true;
			// Going through the property creates the first pane.
			this.DivisionMode = DivisionMode.Division1;
		}

		public Color ChannelHoverColor { get; set; }
		public Color ChannelsBorderColor { get; set; }
		public Color ChannelsTopPanelStartColor { get; set; }
		public Color ChannelsTopPanelEndColor { get; set; }
		public Color SelectedChannelColor { get; set; }
		public bool UseSelectedChannelColor { get; set; }
		public Cursor DragCursor { get; set; }
		public Cursor NoDropCursor { get; set; }

		public int ChannelsBorderWidth
		{
			get { return this.channelsBorderWidth; }
			set
			{
				this.channelsBorderWidth = value;
				// PerformLayout re-runs each pane's OnLayout, so its image moves to the new border
				// width.
				foreach (ApoScreenBox box in this.boxes)
					box.PerformLayout();
			}
		}

		/// <summary>
		/// Watermark shown in every empty pane.
		/// </summary>
		public Image ChannelBrandImage
		{
			get { return this.channelBrandImage; }
			set
			{
				this.channelBrandImage = value;
				foreach (ApoScreenBox box in this.boxes)
					box.SetBrandImage(value);
			}
		}

		/// <summary>
		/// Changing the mode keeps the screen boxes of the panes that stay (with their handlers) and adds new ones as needed.
		/// </summary>
		public DivisionMode DivisionMode
		{
			get { return this.divisionMode; }
			set
			{
				this.divisionMode = value;
				// The mode's value is used as the pane count, for example 9 for a nine-pane mode.
				int count = (int)value;
				while (this.boxes.Count < count)
				{
					// Each new pane takes the next ID, so IDs stay 1..Count in list order.
					ApoScreenBox box = new ApoScreenBox(this, this.boxes.Count + 1);
					box.SetBrandImage(this.channelBrandImage);
					this.boxes.Add(box);
					this.Controls.Add(box);
				}
				ArrayList list = new ArrayList();
				for (int i = 0; i < this.boxes.Count; i++)
				{
					((ApoScreenBox)this.boxes[i]).Visible = i < count;
					if (i < count)
						list.Add(new Channel((ApoScreenBox)this.boxes[i]));
				}
				// Only visible panes become channels, so channel k is the pane with ScreenID k.
				this.channels.Reset(list);
				// A selection past the new pane count is reset to 0, so no hidden pane keeps the
				// focus.
				if (this.selectedChannelNO > count)
					this.SelectedChannelNO = 0;
				this.ArrangeChannels();
			}
		}

		public ChannelCollection Channels
		{
			get { return this.channels; }
		}

		/// <summary>
		/// Number of the selected pane, 0 = none.
		/// </summary>
		public int SelectedChannelNO
		{
			get { return this.selectedChannelNO; }
			set
			{
				this.selectedChannelNO = value;
				foreach (ApoScreenBox box in this.boxes)
					box.ScreenFocus = box.ScreenID == value;
			}
		}

		public Channel SelectedChannel
		{
			get
			{
				if (this.selectedChannelNO < 1 || this.selectedChannelNO > this.channels.Count)
					return null;
				return this.channels[this.selectedChannelNO];
			}
			// Null clears the selection; otherwise the pane's ScreenID becomes the selected
			// number.
			set { this.SelectedChannelNO = value == null ? 0 : value.ScreenBox.ScreenID; }
		}

		/// <summary>
		/// Panes of a mode in grid cells (x, y, span), row by row: one large pane top left for 6 and 8,
		/// two large ones on top for 10, a large one in the middle for 13.
		/// </summary>
		internal static Rectangle[] GridCells(DivisionMode mode, out int grid)
		{
			int n = (int)mode;
			// Grid side: 1 for one pane, 2 for 4, 3 for 6 and 9, and 4 for 8, 10, 13 and 16.
			grid = n == 1 ? 1 : n == 4 ? 2 : (n == 6 || n == 9) ? 3 : 4;
			// Triples of (x, y, span) for the large panes; mode 10 has two 2×2 panes, at (0,0) and
			// (2,0).
			int[] large = n == 6 ? new int[] { 0, 0, 2 } : n == 8 ? new int[] { 0, 0, 3 } : n == 10 ? new int[] { 0, 0, 2, 2, 0, 2 } : n == 13 ? new int[] { 1, 1, 2 } : new int[0];
			bool[,] taken = new bool[grid, grid];
			ArrayList cells = new ArrayList();
			for (int y = 0; y < grid; y++)
			{
				for (int x = 0; x < grid; x++)
				{
					// A cell already covered by a large pane is skipped, so the next pane takes
					// the next free cell.
					if (taken[y, x])
						continue;
					int span = 1;
					for (int i = 0; i < large.Length; i += 3)
						if (large[i] == x && large[i + 1] == y)
							span = large[i + 2];
					for (int j = y; j < y + span; j++)
						for (int k = x; k < x + span; k++)
							taken[j, k] = true;
					// Example, mode 6 on a 3-grid: (0,0,2) covers four cells, then (2,0), (2,1),
					// (0,2), (1,2) and (2,2) follow, making six panes.
					cells.Add(new Rectangle(x, y, span, span));
				}
			}
			return (Rectangle[])cells.ToArray(typeof(Rectangle));
		}

		private void ArrangeChannels()
		{
			int grid;
			Rectangle[] cells = GridCells(this.divisionMode, out grid);
			Size size = this.ClientSize;
			for (int i = 0; i < cells.Length && i < this.channels.Count; i++)
			{
				Rectangle c = cells[i];
				// Edges come from cell boundaries, not from a fixed width per cell, so rounding
				// leaves no gaps: a width of 801 on grid 2 splits at 400, and the right pane is
				// 401 wide.
				int left = c.X * size.Width / grid, top = c.Y * size.Height / grid;
				this.channels[i + 1].ScreenBox.SetBounds(left, top, c.Right * size.Width / grid - left, c.Bottom * size.Height / grid - top);
			}
		}

		/// <summary>
		/// The channel whose pane holds a point in client coordinates, or null.
		/// </summary>
		internal Channel ChannelAt(Point point)
		{
			// Only visible channels are searched; bounds are in this control's client coordinates.
			foreach (Channel channel in this.channels)
				if (channel.ScreenBox.Bounds.Contains(point))
					return channel;
			return null;
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			this.ArrangeChannels();
			base.OnLayout(e);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			this.ChannelDragOver(e);
			base.OnDragOver(e);
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			this.ChannelDragDrop(e);
			base.OnDragDrop(e);
		}

		internal void ChannelDragOver(DragEventArgs e)
		{
			// Drag coordinates are screen coordinates, hence PointToClient. Move is allowed only
			// when drops are on, the data is a MouseDragObject, the source allows Move and the
			// point lies over a pane.
			if (this.AllowDrop && e.Data.GetDataPresent(typeof(MouseDragObject))
				&& (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move
				&& this.ChannelAt(this.PointToClient(new Point(e.X, e.Y))) != null)
				e.Effect = DragDropEffects.Move;
			else
				e.Effect = DragDropEffects.None;
		}

		internal void ChannelDragDrop(DragEventArgs e)
		{
			if (!this.AllowDrop || !e.Data.GetDataPresent(typeof(MouseDragObject)))
				return;
			Channel dest = this.ChannelAt(this.PointToClient(new Point(e.X, e.Y)));
			MouseDragObject mod = (MouseDragObject)e.Data.GetData(typeof(MouseDragObject));
			// A drop outside every pane, or with no subscriber, raises nothing; a drop back onto
			// the source pane still raises the event.
			if (dest != null && this.MouseDragDrop != null)
				this.MouseDragDrop(this, new MouseDragDropEventArgs(mod.ChannelID, dest.ScreenBox.ScreenID));
		}

		public class Channel
		{
			private ApoScreenBox screenBox;

			internal Channel(ApoScreenBox screenBox)
			{
				this.screenBox = screenBox;
			}

			public ApoScreenBox ScreenBox
			{
				get { return this.screenBox; }
			}
		}

		/// <summary>
		/// The panes of the current mode, indexed from 1.
		/// </summary>
		public class ChannelCollection : ReadOnlyCollectionBase
		{
			public Channel this[int channelNO]
			{
				// Number 1 maps to InnerList[0]; 0 or a number above Count makes the list throw.
				get { return (Channel)this.InnerList[channelNO - 1]; }
			}

			internal void Reset(ICollection list)
			{
				this.InnerList.Clear();
				this.InnerList.AddRange(list);
			}
		}

		public class MouseDragDropEventArgs : EventArgs
		{
			private int sourceChannelID;
			private int destScreenID;

			public MouseDragDropEventArgs(int sourceChannelID, int destScreenID)
			{
				this.sourceChannelID = sourceChannelID;
				this.destScreenID = destScreenID;
			}

			public int SourceChannelID
			{
				get { return this.sourceChannelID; }
			}

			public int DestScreenID
			{
				get { return this.destScreenID; }
			}
		}
	}
}
