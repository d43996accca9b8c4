// Stands in for the outside grid layout library (namespace LayoutManager) that CtrlLanCamFileManager
// uses: a container whose Manager places the child controls. Compiled into ZalleRix.dll.
using System.Windows.Forms;

namespace LayoutManager
{
	public interface ILayoutManager
	{
		void LayoutContainer(Control container);
	}

	/// <summary>
	/// Equal cells, rows x columns, filling the container; children in Controls order, row by row.
	/// </summary>
	public class GridLayout : ILayoutManager
	{
		private int rows;
		private int columns;

		public GridLayout(int rows, int columns)
		{
			this.rows = rows;
			this.columns = columns;
		}

		public void LayoutContainer(Control container)
		{
			System.Drawing.Rectangle area = container.DisplayRectangle;
			for (int i = 0; i < container.Controls.Count && i < rows * columns; i++)
			{
				int r = i / columns, c = i % columns;
				int x = area.Left + area.Width * c / columns, y = area.Top + area.Height * r / rows;
				container.Controls[i].SetBounds(x, y, area.Left + area.Width * (c + 1) / columns - x,
					area.Top + area.Height * (r + 1) / rows - y);
			}
		}
	}

	public class LayoutControl : Panel
	{
		private ILayoutManager manager;

		public ILayoutManager Manager
		{
			get { return manager; }
			set { manager = value; PerformLayout(); }
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (manager != null)
				manager.LayoutContainer(this);
		}
	}
}
