/*
 * Runs a LAN camera scan inside a dialog. Search, pressed automatically on load, starts a
 * ScanNetDevices scan and a two-second timer whose single tick ends the scan and enables searching
 * again. Found devices are passed to the UI thread with BeginInvoke and then added as one row per
 * MAC, with the packet kept in the row's Tag. OK closes the dialog only when a row is selected,
 * and closing stops any scan still running.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IPSurveillance.Utils;

namespace IPSurveillance.Forms
{
	/// <summary>
	/// Lists the cameras that answer the LAN scan (ScanNetDevices) for two seconds; the one chosen is
	/// SelectedLanCam.
	/// </summary>
	public class frmSearchDevice : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView lvDevices;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Timer tmrScan;
		/// <summary>
		/// Non-null only while a scan runs, and StopScan sets it back to null.
		/// </summary>
		private ScanNetDevices scan;

		public frmSearchDevice()
		{
			InitializeComponent();
			this.Text = ISResource.frmSearchDeviceI01;
			btnSearch.Text = ISResource.frmSearchDeviceI02;
			label1.Text = ISResource.frmSearchDeviceI03;
			lvDevices.Columns.Add(ISResource.commonWord_IPAddr, 110);
			lvDevices.Columns.Add(ISResource.frmSearchDeviceI04, 120);
			lvDevices.Columns.Add(ISResource.frmSearchDeviceI05, 70);
			lvDevices.Columns.Add(ISResource.commonWord_Title, 120);
			btnOK.Text = ISResource.commonWord_OK;
			btnCancel.Text = ISResource.commonWord_Cancel;
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.lvDevices = new System.Windows.Forms.ListView();
			this.btnSearch = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tmrScan = new System.Windows.Forms.Timer();
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Size = new System.Drawing.Size(300, 18);
			this.lvDevices.Location = new System.Drawing.Point(12, 34);
			this.lvDevices.Size = new System.Drawing.Size(440, 180);
			this.lvDevices.View = System.Windows.Forms.View.Details;
			this.lvDevices.FullRowSelect = true;
			this.lvDevices.MultiSelect = false;
			this.lvDevices.HideSelection = false;
			this.lvDevices.DoubleClick += new System.EventHandler(this.lvDevices_DoubleClick);
			this.btnSearch.Location = new System.Drawing.Point(12, 224);
			this.btnSearch.Size = new System.Drawing.Size(95, 24);
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.btnOK.Location = new System.Drawing.Point(256, 224);
			this.btnOK.Size = new System.Drawing.Size(95, 24);
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(357, 224);
			this.btnCancel.Size = new System.Drawing.Size(95, 24);
			this.tmrScan.Interval = 2000;
			this.tmrScan.Tick += new System.EventHandler(this.tmrScan_Tick);
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(464, 260);
			this.Controls.AddRange(new Control[] { this.label1, this.lvDevices, this.btnSearch, this.btnOK, this.btnCancel });
			this.Font = new System.Drawing.Font("Arial", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.frmSearchDevice_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSearchDevice_FormClosing);
		}

		public DevicePacket SelectedLanCam
		{
			get
			{
				// Null when nothing is selected. Otherwise it is the DevicePacket stored in the
				// selected row's Tag.
				if (lvDevices.SelectedItems.Count == 0)
					return null;
				return (DevicePacket)lvDevices.SelectedItems[0].Tag;
			}
		}

		private void frmSearchDevice_Load(object sender, System.EventArgs e)
		{
			btnSearch.PerformClick();
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// Any earlier scan is stopped and its rows cleared before the new one starts.
			StopScan();
			lvDevices.Items.Clear();
			btnSearch.Enabled = false;
			Cursor = Cursors.WaitCursor;
			scan = new ScanNetDevices();
			scan.OnDeviceFound += new DelegateDeviceFound(scan_OnDeviceFound);
			scan.Scan();
			tmrScan.Start();
		}

		private void scan_OnDeviceFound(object sender, DevicePacket e)
		{
			// Skipped once the form has no handle or is disposed, because BeginInvoke needs a live
			// window handle.
			if (this.IsHandleCreated && !this.IsDisposed)
				this.BeginInvoke(new DelegateDeviceFound(AddDevice), new object[] { sender, e });
		}

		private void AddDevice(object sender, DevicePacket e)
		{
			// A camera answering twice is listed once.
			foreach (ListViewItem it in lvDevices.Items)
			{
				if (((DevicePacket)it.Tag).MAC == e.MAC)
					return;
			}
			ListViewItem item = new ListViewItem(new string[] { e.DeviceIPAddress.ToString(), e.MAC, e.Port.ToString(), e.Title });
			item.Tag = e;
			lvDevices.Items.Add(item);
			// The first row found is selected, so OK works without a click.
			if (lvDevices.Items.Count == 1)
				item.Selected = true;
		}

		private void tmrScan_Tick(object sender, System.EventArgs e)
		{
			// StopScan also stops the timer, so each search gets only one tick.
			StopScan();
			btnSearch.Enabled = true;
			Cursor = Cursors.Default;
			if (lvDevices.Items.Count == 0)
				MessageBox.Show(this, ISResource.frmSearchDeviceU01, ISResource.commonWord_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void StopScan()
		{
			tmrScan.Stop();
			if (scan != null)
			{
				// Removing a new delegate instance works because delegates with the same target
				// and method compare equal.
				scan.OnDeviceFound -= new DelegateDeviceFound(scan_OnDeviceFound);
				scan.Stop();
				scan = null;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// With no selection the dialog stays open.
			if (SelectedLanCam != null)
				this.DialogResult = DialogResult.OK;
		}

		private void lvDevices_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click acts as OK.
			btnOK.PerformClick();
		}

		private void frmSearchDevice_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Runs however the dialog closes, whether by OK, Cancel or the window's close box.
			StopScan();
		}
	}
}
