/*
 * Fills a read-only list with one channel's SCHEDULER rows from the DeviceManager dataset, each
 * row showing its begin and end as a day name and time. The window title gets the device title
 * when the channel is found in WORK_DEVICE.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace IPSurveillance.Forms.SystemSettings
{
	/// <summary>
	/// Lists a channel's weekly schedule sets as they stand in the shared dataset.
	/// </summary>
	public class frmScheduleDataList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lvSchedule;
		private System.Windows.Forms.ColumnHeader colBegin;
		private System.Windows.Forms.ColumnHeader colEnd;
		private System.Windows.Forms.Button btnClose;

		public frmScheduleDataList(int channelID)
		{
			InitializeComponent();
			this.Text = ISResource.frmSettingsI15;
			this.colBegin.Text = ISResource.commonWord_Begin;
			this.colEnd.Text = ISResource.commonWord_End;
			this.btnClose.Text = ISResource.commonWord_Close;

			dsSetting ds = Devices.DeviceManager.GetInstance().GetDataSet();
			dsSetting.WORK_DEVICERow device = ds.WORK_DEVICE.FindByCHANNEL_ID(channelID);
			if (device!=null)
				this.Text += " - " + device.DEVICE_TITLE;
			// Sorting by day, then hour, then minute lists the rows in week order from day 0.
			DataRow[] rows = ds.SCHEDULER.Select("CHANNEL_ID =" + channelID.ToString(), "BEGIN_DAY,BEGIN_HOUR,BEGIN_MINUTE");
			foreach (DataRow row in rows)
			{
				ListViewItem item = new ListViewItem(FormatTime(row["BEGIN_DAY"],row["BEGIN_HOUR"],row["BEGIN_MINUTE"]));
				item.SubItems.Add(FormatTime(row["END_DAY"],row["END_HOUR"],row["END_MINUTE"]));
				this.lvSchedule.Items.Add(item);
			}
		}

		private static string FormatTime(object day, object hour, object minute)
		{
			// The day must be stored as a boxed short, because unboxing to any other type throws.
			// Day 1, hour 7, minute 5 gives "Monday 07:05" in an English UI culture.
			return string.Format("{0} {1:00}:{2:00}",
				CultureInfo.CurrentUICulture.DateTimeFormat.GetDayName((DayOfWeek)(short)day), hour, minute);
		}

		private void InitializeComponent()
		{
			this.lvSchedule = new System.Windows.Forms.ListView();
			this.colBegin = new System.Windows.Forms.ColumnHeader();
			this.colEnd = new System.Windows.Forms.ColumnHeader();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvSchedule
			// 
			this.lvSchedule.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.colBegin, this.colEnd});
			this.lvSchedule.FullRowSelect = true;
			this.lvSchedule.GridLines = true;
			this.lvSchedule.Location = new System.Drawing.Point(8, 8);
			this.lvSchedule.Name = "lvSchedule";
			this.lvSchedule.Size = new System.Drawing.Size(376, 248);
			this.lvSchedule.TabIndex = 0;
			this.lvSchedule.View = System.Windows.Forms.View.Details;
			this.colBegin.Width = 180;
			this.colEnd.Width = 180;
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(296, 264);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 26);
			this.btnClose.TabIndex = 1;
			// 
			// frmScheduleDataList
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(392, 298);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lvSchedule);
			this.Font = new System.Drawing.Font("Arial", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmScheduleDataList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
