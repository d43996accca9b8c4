using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PI
{
	/// <summary>
	/// Shows each message in a small window, stacked upwards from the lower right of the screen.
	/// A window drops away after DefaultDisplayPeriod seconds (never when InfinitePeriod); when
	/// MaxBoxes windows are up, the oldest goes to make room for a new one.
	/// </summary>
	public class PopupMessageHandler : Component
	{
		private ArrayList boxes = new ArrayList();
		private Timer timer = new Timer();
		private string windowTitle = "";
		private int defaultDisplayPeriod = 10;
		private int dropspeed = 250;
		private int maxBoxes = 5;
		private bool infinitePeriod;

		public PopupMessageHandler(IContainer container)
		{
			container.Add(this);
			this.timer.Interval = 250;
			this.timer.Tick += new EventHandler(this.timer_Tick);
		}

		public string WindowTitle
		{
			get { return this.windowTitle; }
			set { this.windowTitle = value; }
		}

		/// <summary>
		/// Seconds a window stays before it drops away.
		/// </summary>
		public int DefaultDisplayPeriod
		{
			get { return this.defaultDisplayPeriod; }
			set { this.defaultDisplayPeriod = value; }
		}

		/// <summary>
		/// Pixels per second a window falls when its period is over.
		/// </summary>
		public int Dropspeed
		{
			get { return this.dropspeed; }
			set { this.dropspeed = value; }
		}

		/// <summary>
		/// Milliseconds between two steps of the windows.
		/// </summary>
		public int Ticklength
		{
			get { return this.timer.Interval; }
			set { this.timer.Interval = value; }
		}

		public int MaxBoxes
		{
			get { return this.maxBoxes; }
			set { this.maxBoxes = value; }
		}

		public bool InfinitePeriod
		{
			get { return this.infinitePeriod; }
			set { this.infinitePeriod = value; }
		}

		public void AddMessage(string message)
		{
			while (this.boxes.Count > 0 && this.boxes.Count >= this.maxBoxes)
			{
				Form oldest = (Form)this.boxes[0];
				this.boxes.RemoveAt(0);
				oldest.Close();
			}
			PopupBox box = new PopupBox(this.windowTitle, message, this.infinitePeriod ? -1 : this.defaultDisplayPeriod * 1000);
			box.FormClosed += new FormClosedEventHandler(this.box_FormClosed);
			this.boxes.Add(box);
			this.StackBoxes();
			box.Show();
			this.timer.Enabled = true;
		}

		private void StackBoxes()
		{
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			int bottom = area.Bottom;
			foreach (PopupBox box in this.boxes)
			{
				bottom -= box.Height;
				if (!box.Dropping)
					box.Location = new Point(area.Right - box.Width, bottom);
			}
		}

		private void box_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.boxes.Remove(sender);
			this.StackBoxes();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			int screenBottom = Screen.PrimaryScreen.Bounds.Bottom;
			foreach (PopupBox box in this.boxes.ToArray())
			{
				if (box.Dropping)
				{
					box.Top += Math.Max(1, this.dropspeed * this.timer.Interval / 1000);
					if (box.Top >= screenBottom)
					{
						this.boxes.Remove(box);
						box.Close();
					}
				}
				else if (box.Remain >= 0)
				{
					box.Remain -= this.timer.Interval;
					box.Dropping = box.Remain <= 0;
				}
			}
			if (this.boxes.Count == 0)
				this.timer.Enabled = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.timer.Dispose();
				foreach (Form box in this.boxes.ToArray())
					box.Close();
			}
			base.Dispose(disposing);
		}

		private class PopupBox : Form
		{
			public int Remain;
			public bool Dropping;

			public PopupBox(string title, string message, int period)
			{
				this.Remain = period;
				this.Text = title;
				this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
				this.ShowInTaskbar = false;
				this.TopMost = true;
				this.StartPosition = FormStartPosition.Manual;
				this.ClientSize = new Size(220, 60);
				Label label = new Label();
				label.Dock = DockStyle.Fill;
				label.TextAlign = ContentAlignment.MiddleCenter;
				label.Text = message;
				this.Controls.Add(label);
			}
		}
	}
}
