/*
 * Builds in code a fixed grid of nine check boxes, one per window and event, plus two number
 * boxes; their texts come from ISResource. LoadData copies StaticData into the controls while a
 * loading flag hides the change events. Any later user edit sets a dirty flag and raises
 * onValueChanged. SaveChanges writes all eleven values back in one StaticData call, but only when
 * that flag is set, then clears it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using IPSurveillance.Utils;

namespace IPSurveillance.Forms.SystemSettings.Parts
{
	/// <summary>
	/// Pop-up settings: which events pop up a message in which window (main window, playback,
	/// settings), the most pop-ups shown at once and how long each stays (0: until closed).
	/// </summary>
	public class ucEventPopupMessageSet : UserControl
	{
		public delegate void ValueChangedCallBack(object sender, EventArgs e);
		public event ValueChangedCallBack onValueChanged;

		private Label lblTitle;
		private GroupBox gbxPopup;
		private Label lblWindow;
		private Label lblEvent;
		private Label[] lblEvents = new Label[3];
		private Label[] lblWindows = new Label[3];
		// [window, event]: window 0 main, 1 playback, 2 settings; event 0 motion, 1 sensor, 2 disk full
		private CheckBox[,] chkPop = new CheckBox[3, 3];
		private Label lblMaxPop;
		private Label lblMaxPopRange;
		private NumericUpDown nudMaxPop;
		private Label lblPeriod;
		private Label lblPeriodRange;
		private NumericUpDown nudPeriod;
		private bool bHasChanges;
		/// <summary>
		/// True only inside LoadData, so that programmatic changes neither mark the control dirty
		/// nor raise onValueChanged.
		/// </summary>
		private bool bLoading;

		public ucEventPopupMessageSet()
		{
			InitializeComponent();
			InitializeRes();
		}

		/// <summary>
		/// Check boxes sit in rows 30 pixels apart per window and columns 130 apart per event, in
		/// line with the event labels. For example, chkPop[1,2] is named chkPop12 and placed at
		/// (528, 128).
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.gbxPopup = new GroupBox();
			this.lblWindow = new Label();
			this.lblEvent = new Label();
			this.lblMaxPop = new Label();
			this.lblMaxPopRange = new Label();
			this.nudMaxPop = new NumericUpDown();
			this.lblPeriod = new Label();
			this.lblPeriodRange = new Label();
			this.nudPeriod = new NumericUpDown();
			this.SuspendLayout();

			this.lblTitle.Font = new Font("Arial", 9F, FontStyle.Bold);
			this.lblTitle.Location = new Point(8, 13);
			this.lblTitle.Size = new Size(700, 16);
			this.lblWindow.Location = new Point(20, 72);
			this.lblWindow.Size = new Size(180, 18);
			this.lblEvent.Location = new Point(210, 42);
			this.lblEvent.Size = new Size(390, 18);
			this.lblEvent.TextAlign = ContentAlignment.TopCenter;
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblWindow);
			this.Controls.Add(this.lblEvent);
			for(int ev = 0; ev < 3; ev++)
			{
				this.lblEvents[ev] = new Label();
				this.lblEvents[ev].Location = new Point(210 + ev * 130, 72);
				this.lblEvents[ev].Size = new Size(130, 18);
				this.lblEvents[ev].TextAlign = ContentAlignment.TopCenter;
				this.Controls.Add(this.lblEvents[ev]);
			}
			for(int w = 0; w < 3; w++)
			{
				this.lblWindows[w] = new Label();
				this.lblWindows[w].Location = new Point(20, 100 + w * 30);
				this.lblWindows[w].Size = new Size(180, 18);
				this.Controls.Add(this.lblWindows[w]);
				for(int ev = 0; ev < 3; ev++)
				{
					CheckBox chk = new CheckBox();
					chk.Name = "chkPop" + w + ev;
					chk.Location = new Point(268 + ev * 130, 98 + w * 30);
					chk.Size = new Size(20, 20);
					chk.CheckedChanged += new EventHandler(this.ControlValue_Changed);
					this.chkPop[w, ev] = chk;
					this.Controls.Add(chk);
				}
			}

			this.gbxPopup.Location = new Point(12, 200);
			this.gbxPopup.Size = new Size(696, 90);
			this.gbxPopup.Controls.Add(this.lblMaxPop);
			this.gbxPopup.Controls.Add(this.nudMaxPop);
			this.gbxPopup.Controls.Add(this.lblMaxPopRange);
			this.gbxPopup.Controls.Add(this.lblPeriod);
			this.gbxPopup.Controls.Add(this.nudPeriod);
			this.gbxPopup.Controls.Add(this.lblPeriodRange);
			this.lblMaxPop.Location = new Point(8, 26);
			this.lblMaxPop.Size = new Size(230, 18);
			this.lblMaxPop.TextAlign = ContentAlignment.TopRight;
			this.nudMaxPop.Name = "nudMaxPop";
			this.nudMaxPop.Location = new Point(244, 23);
			this.nudMaxPop.Size = new Size(60, 20);
			this.nudMaxPop.Minimum = 1;
			this.nudMaxPop.Maximum = 10;
			this.nudMaxPop.ValueChanged += new EventHandler(this.ControlValue_Changed);
			this.lblMaxPopRange.Location = new Point(310, 26);
			this.lblMaxPopRange.Size = new Size(300, 18);
			this.lblPeriod.Location = new Point(8, 56);
			this.lblPeriod.Size = new Size(230, 18);
			this.lblPeriod.TextAlign = ContentAlignment.TopRight;
			this.nudPeriod.Name = "nudPeriod";
			this.nudPeriod.Location = new Point(244, 53);
			this.nudPeriod.Size = new Size(60, 20);
			this.nudPeriod.Minimum = 0;
			this.nudPeriod.Maximum = 600;
			this.nudPeriod.ValueChanged += new EventHandler(this.ControlValue_Changed);
			this.lblPeriodRange.Location = new Point(310, 56);
			this.lblPeriodRange.Size = new Size(300, 18);
			this.Controls.Add(this.gbxPopup);

			this.AutoScaleMode = AutoScaleMode.None;
			this.Name = "ucEventPopupMessageSet";
			this.Size = new Size(720, 350);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Every caption is set here from ISResource; InitializeComponent sets no text.
		/// </summary>
		private void InitializeRes()
		{
			this.lblTitle.Text = ISResource.ucEventPopupMessageSetI01;
			this.lblEvents[0].Text = ISResource.ucEventPopupMessageSetI02;
			this.lblEvents[1].Text = ISResource.ucEventPopupMessageSetI03;
			this.lblEvents[2].Text = ISResource.ucEventPopupMessageSetI04;
			this.lblMaxPop.Text = ISResource.ucEventPopupMessageSetI05;
			this.lblPeriod.Text = ISResource.ucEventPopupMessageSetI06;
			this.gbxPopup.Text = ISResource.ucEventPopupMessageSetI07;
			this.lblWindows[0].Text = ISResource.ucEventPopupMessageSetU01;
			this.lblWindows[1].Text = ISResource.ucEventPopupMessageSetU02;
			this.lblWindows[2].Text = ISResource.ucEventPopupMessageSetU03;
			this.lblMaxPopRange.Text = ISResource.ucEventPopupMessageSetU04;
			this.lblPeriodRange.Text = ISResource.ucEventPopupMessageSetU05;
			this.lblWindow.Text = ISResource.ucEventPopupMessageSetU06;
			this.lblEvent.Text = ISResource.ucEventPopupMessageSetU07;
		}

		/// <summary>
		/// Fills the controls from StaticData; the values loaded do not count as changes.
		/// </summary>
		public void LoadData()
		{
			this.bLoading = true;
			bool[] flags = new bool[] {
				StaticData.POP_MW_MA, StaticData.POP_MW_SA, StaticData.POP_MW_DF,
				StaticData.POP_PV_MA, StaticData.POP_PV_SA, StaticData.POP_PV_DF,
				StaticData.POP_SF_MA, StaticData.POP_SF_SA, StaticData.POP_SF_DF };
			// Index i maps to row i / 3 and column i % 3, so the flags must be ordered main,
			// playback, settings, each as motion, sensor, disk full. For example, i = 5 is
			// playback disk full.
			for(int i = 0; i < 9; i++)
				this.chkPop[i / 3, i % 3].Checked = flags[i];
			// Stored values outside a box's range are clamped, since NumericUpDown throws on such
			// values: a MaxNumberOfPopup of 0 shows as 1, and a PopupPeriod of 900 as 600.
			this.nudMaxPop.Value = Math.Min(Math.Max((decimal)StaticData.MaxNumberOfPopup, this.nudMaxPop.Minimum), this.nudMaxPop.Maximum);
			this.nudPeriod.Value = Math.Min(Math.Max((decimal)StaticData.PopupPeriod, this.nudPeriod.Minimum), this.nudPeriod.Maximum);
			this.bLoading = false;
		}

		public void SaveChanges()
		{
			if(this.bHasChanges)
			{
				// The decimal values fit in short because the boxes stop at 10 and 600. The flags
				// are passed in the same row-then-column order that LoadData reads them.
				StaticData.SaveSystemSetData((short)this.nudMaxPop.Value, (short)this.nudPeriod.Value,
					chkPop[0, 0].Checked, chkPop[0, 1].Checked, chkPop[0, 2].Checked,
					chkPop[1, 0].Checked, chkPop[1, 1].Checked, chkPop[1, 2].Checked,
					chkPop[2, 0].Checked, chkPop[2, 1].Checked, chkPop[2, 2].Checked);
				this.bHasChanges = false;
			}
		}

		public bool HasChanges
		{
			get
			{
				return this.bHasChanges;
			}
		}

		/// <summary>
		/// Shared by all eleven controls; the sender identifies the one that changed, and e is
		/// forwarded unchanged.
		/// </summary>
		private void ControlValue_Changed(object sender, EventArgs e)
		{
			if(this.bLoading)
				return;
			this.bHasChanges = true;
			if(onValueChanged != null)
				onValueChanged(this, e);
		}
	}
}
