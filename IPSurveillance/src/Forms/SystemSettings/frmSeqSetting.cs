/*
 * Edits the SEQ_VIEWS_SET rows of the shared DeviceManager dataset directly, one screen of one
 * division at a time. Changing the division combo sets the mode on seqTypeSet. The control's
 * LayoutLocationChanged event then syncs the combo and calls ShowScreen. ShowScreen records
 * m_DivisionCode and m_ScreenID and lists that screen's rows, each list item carrying its DataRow
 * in Tag. The dwell box, Add and Delete change those rows in place. OK saves through
 * DeviceManager, and closing always rejects whatever SEQ_VIEWS_SET changes are still pending.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using IPSurveillance.Devices;
using IPSurveillance.Forms.Controls;

namespace IPSurveillance.Forms.SystemSettings
{
	/// <summary>
	/// Sets the cameras each screen of a sequence view (S1, S4, S6, S8) shows in turn, with their dwell
	/// times, as SEQ_VIEWS_SET rows that the live viewer plays.
	/// </summary>
	public class frmSeqSetting : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblDivision;
		private System.Windows.Forms.ComboBox cboDivision;
		private IPSurveillance.Forms.Controls.ctlSeqTypeSet seqTypeSet;
		private System.Windows.Forms.Label lblScreen;
		private System.Windows.Forms.Label lblScreenID;
		private System.Windows.Forms.GroupBox gbxCameras;
		private System.Windows.Forms.ListView lvwCameras;
		private System.Windows.Forms.ColumnHeader colTitle;
		private System.Windows.Forms.ColumnHeader colIPAddress;
		private System.Windows.Forms.ColumnHeader colDwellTime;
		private System.Windows.Forms.Label lblDwellTime;
		private System.Windows.Forms.NumericUpDown udDwellTime;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The order must match the cboDivision items added in InitializeRes: a combo index picks a
		/// mode, and Array.IndexOf maps a mode back.
		/// </summary>
		private static readonly ctlSeqTypeSet.SeqViewMode[] seqModes = new ctlSeqTypeSet.SeqViewMode[] {
			ctlSeqTypeSet.SeqViewMode.Division1, ctlSeqTypeSet.SeqViewMode.Division4,
			ctlSeqTypeSet.SeqViewMode.Division6, ctlSeqTypeSet.SeqViewMode.Division8 };

		private DeviceManager dvsManager;
		private dsSetting ds;
		/// <summary>
		/// The screen currently listed; btnAdd_Click stamps these two values on new rows.
		/// </summary>
		private string m_DivisionCode;
		private int m_ScreenID;
		/// <summary>
		/// True only while a row's dwell time is copied into the box, so that selecting an item
		/// does not write back to the rows.
		/// </summary>
		private bool m_Loading;

		public frmSeqSetting()
		{
			InitializeComponent();
			InitializeRes();
			AutoScaleMode = AutoScaleMode.None;
			dvsManager = DeviceManager.GetInstance();
			ds = dvsManager.GetDataSet();

			// Subscribed before the combo is set so the resulting mode change is handled.
			// ShowScreen below also runs directly, so the list is filled whether or not the
			// control raised the event.
			seqTypeSet.LayoutLocationChanged += new ctlSeqTypeSet.LayoutLocationChangedCallBack(seqTypeSet_LayoutLocationChanged);
			cboDivision.SelectedIndex = 0;
			ShowScreen(seqTypeSet.SequenceViewMode, seqTypeSet.SelectedScreenID);
		}

		private void InitializeRes()
		{
			Text = ISResource.frmSeqSettingI01;
			lblDivision.Text = ISResource.frmSeqSettingI02;
			lblScreen.Text = ISResource.frmSeqSettingI03;
			gbxCameras.Text = ISResource.frmSeqSettingI04;
			lblDwellTime.Text = ISResource.frmSeqSettingI05;
			colTitle.Text = ISResource.commonWord_Name;
			colIPAddress.Text = ISResource.commonWord_IPAddr;
			colDwellTime.Text = ISResource.commonWord_DwellTime;
			btnAdd.Text = ISResource.commonWord_Add;
			btnDelete.Text = ISResource.commonWord_Delete;
			btnOK.Text = ISResource.commonWord_OK;
			btnCancel.Text = ISResource.commonWord_Cancel;
			cboDivision.Items.AddRange(new object[] { ISResource.divMode_s1, ISResource.divMode_s4, ISResource.divMode_s6, ISResource.divMode_s8 });
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblDivision = new System.Windows.Forms.Label();
			this.cboDivision = new System.Windows.Forms.ComboBox();
			this.seqTypeSet = new IPSurveillance.Forms.Controls.ctlSeqTypeSet();
			this.lblScreen = new System.Windows.Forms.Label();
			this.lblScreenID = new System.Windows.Forms.Label();
			this.gbxCameras = new System.Windows.Forms.GroupBox();
			this.lvwCameras = new System.Windows.Forms.ListView();
			this.colTitle = new System.Windows.Forms.ColumnHeader();
			this.colIPAddress = new System.Windows.Forms.ColumnHeader();
			this.colDwellTime = new System.Windows.Forms.ColumnHeader();
			this.lblDwellTime = new System.Windows.Forms.Label();
			this.udDwellTime = new System.Windows.Forms.NumericUpDown();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbxCameras.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udDwellTime)).BeginInit();
			this.SuspendLayout();
			// 
			// lblDivision
			// 
			this.lblDivision.Location = new System.Drawing.Point(12, 14);
			this.lblDivision.Name = "lblDivision";
			this.lblDivision.Size = new System.Drawing.Size(80, 18);
			this.lblDivision.TabIndex = 0;
			this.lblDivision.Text = "Division :";
			// 
			// cboDivision
			// 
			this.cboDivision.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDivision.Location = new System.Drawing.Point(96, 11);
			this.cboDivision.Name = "cboDivision";
			this.cboDivision.Size = new System.Drawing.Size(121, 23);
			this.cboDivision.TabIndex = 1;
			this.cboDivision.SelectedIndexChanged += new System.EventHandler(this.cboDivision_SelectedIndexChanged);
			// 
			// seqTypeSet
			// 
			this.seqTypeSet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.seqTypeSet.Location = new System.Drawing.Point(12, 42);
			this.seqTypeSet.Name = "seqTypeSet";
			this.seqTypeSet.Size = new System.Drawing.Size(205, 161);
			this.seqTypeSet.TabIndex = 2;
			// 
			// lblScreen
			// 
			this.lblScreen.Location = new System.Drawing.Point(12, 212);
			this.lblScreen.Name = "lblScreen";
			this.lblScreen.Size = new System.Drawing.Size(80, 18);
			this.lblScreen.TabIndex = 3;
			this.lblScreen.Text = "Screen :";
			// 
			// lblScreenID
			// 
			this.lblScreenID.Location = new System.Drawing.Point(96, 212);
			this.lblScreenID.Name = "lblScreenID";
			this.lblScreenID.Size = new System.Drawing.Size(60, 18);
			this.lblScreenID.TabIndex = 4;
			// 
			// gbxCameras
			// 
			this.gbxCameras.Controls.Add(this.lvwCameras);
			this.gbxCameras.Controls.Add(this.lblDwellTime);
			this.gbxCameras.Controls.Add(this.udDwellTime);
			this.gbxCameras.Controls.Add(this.btnAdd);
			this.gbxCameras.Controls.Add(this.btnDelete);
			this.gbxCameras.Location = new System.Drawing.Point(228, 4);
			this.gbxCameras.Name = "gbxCameras";
			this.gbxCameras.Size = new System.Drawing.Size(370, 236);
			this.gbxCameras.TabIndex = 5;
			this.gbxCameras.TabStop = false;
			this.gbxCameras.Text = "Cameras in sequence";
			// 
			// lvwCameras
			// 
			this.lvwCameras.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTitle,
            this.colIPAddress,
            this.colDwellTime});
			this.lvwCameras.FullRowSelect = true;
			this.lvwCameras.HideSelection = false;
			this.lvwCameras.Location = new System.Drawing.Point(10, 20);
			this.lvwCameras.Name = "lvwCameras";
			this.lvwCameras.Size = new System.Drawing.Size(350, 172);
			this.lvwCameras.TabIndex = 0;
			this.lvwCameras.View = System.Windows.Forms.View.Details;
			this.lvwCameras.SelectedIndexChanged += new System.EventHandler(this.lvwCameras_SelectedIndexChanged);
			// 
			// colTitle
			// 
			this.colTitle.Text = "Name";
			this.colTitle.Width = 140;
			// 
			// colIPAddress
			// 
			this.colIPAddress.Text = "IP Address";
			this.colIPAddress.Width = 110;
			// 
			// colDwellTime
			// 
			this.colDwellTime.Text = "Dwell Time";
			this.colDwellTime.Width = 80;
			// 
			// lblDwellTime
			// 
			this.lblDwellTime.Location = new System.Drawing.Point(10, 204);
			this.lblDwellTime.Name = "lblDwellTime";
			this.lblDwellTime.Size = new System.Drawing.Size(124, 18);
			this.lblDwellTime.TabIndex = 1;
			this.lblDwellTime.Text = "Dwell Time (secs) :";
			// 
			// udDwellTime
			// 
			this.udDwellTime.Location = new System.Drawing.Point(136, 202);
			this.udDwellTime.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
			this.udDwellTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udDwellTime.Name = "udDwellTime";
			this.udDwellTime.Size = new System.Drawing.Size(60, 21);
			this.udDwellTime.TabIndex = 2;
			this.udDwellTime.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.udDwellTime.ValueChanged += new System.EventHandler(this.udDwellTime_ValueChanged);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(214, 200);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(70, 25);
			this.btnAdd.TabIndex = 3;
			this.btnAdd.Text = "&Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(290, 200);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(70, 25);
			this.btnDelete.TabIndex = 4;
			this.btnDelete.Text = "&Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(422, 250);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(85, 25);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(513, 250);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(85, 25);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			// 
			// frmSeqSetting
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.LightBlue;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(610, 286);
			this.Controls.Add(this.lblDivision);
			this.Controls.Add(this.cboDivision);
			this.Controls.Add(this.seqTypeSet);
			this.Controls.Add(this.lblScreen);
			this.Controls.Add(this.lblScreenID);
			this.Controls.Add(this.gbxCameras);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSeqSetting";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Sequence Views";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSeqSetting_FormClosing);
			this.gbxCameras.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udDwellTime)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void cboDivision_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The control raises LayoutLocationChanged when the mode changes, which shows screen 1.
			seqTypeSet.SequenceViewMode = seqModes[cboDivision.SelectedIndex];
		}

		private void seqTypeSet_LayoutLocationChanged(object sender, ctlSeqTypeSet.LayoutLocationChangedEventArgs e)
		{
			// Keeps the combo in step when the mode is changed on the control itself.
			cboDivision.SelectedIndex = Array.IndexOf(seqModes, e.ViewMode);
			ShowScreen(e.ViewMode, e.ScreenID);
		}

		/// <summary>
		/// Lists the rows of one screen in the order the live viewer plays them.
		/// </summary>
		private void ShowScreen(ctlSeqTypeSet.SeqViewMode mode, int screenID)
		{
			// The code is "S" plus the mode's integer value; a mode whose value is 4 gives "S4".
			m_DivisionCode = "S" + ((int)mode).ToString();
			m_ScreenID = screenID;
			lblScreenID.Text = screenID.ToString();

			lvwCameras.BeginUpdate();
			lvwCameras.Items.Clear();
			// Both parts are built from an int, so no quoting is needed. Select returns current
			// rows only, so rows deleted earlier stay hidden when switching screens.
			DataRow[] rows = ds.SEQ_VIEWS_SET.Select("DIVISION_CODE='" + m_DivisionCode + "' and SCREEN_ID=" + screenID.ToString());
			for (int i = 0; i < rows.Length; i++)
			{
				lvwCameras.Items.Add(NewCameraItem(rows[i]));
			}
			lvwCameras.EndUpdate();
			// Called directly so the Delete button and dwell box follow the new list, which has no
			// selection.
			lvwCameras_SelectedIndexChanged(lvwCameras, EventArgs.Empty);
		}

		private ListViewItem NewCameraItem(DataRow row)
		{
			// Title and IP come from WORK_DEVICE. Tag holds the SEQ_VIEWS_SET row itself, so later
			// edits and deletes act on the dataset.
			dsSetting.WORK_DEVICERow dvsRow = ds.WORK_DEVICE.FindByCHANNEL_ID((int)row["CHANNEL_ID"]);
			ListViewItem item = new ListViewItem(dvsRow.DEVICE_TITLE);
			item.SubItems.Add(dvsRow.IP_ADDR);
			item.SubItems.Add(row["DWELL_TIME"].ToString());
			item.Tag = row;
			return item;
		}

		private void lvwCameras_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			btnDelete.Enabled = (lvwCameras.SelectedItems.Count > 0);
			if (lvwCameras.SelectedItems.Count > 0)
			{
				m_Loading = true;
				// The value is clamped because assigning outside 1 to 3600 throws; a stored 0
				// shows 1 and 5000 shows 3600. Only the first selected item's value is shown.
				udDwellTime.Value = Math.Max(udDwellTime.Minimum, Math.Min(udDwellTime.Maximum, (int)((DataRow)lvwCameras.SelectedItems[0].Tag)["DWELL_TIME"]));
				m_Loading = false;
			}
		}

		/// <summary>
		/// The dwell time applies to the selected cameras, and to the cameras added next.
		/// </summary>
		private void udDwellTime_ValueChanged(object sender, System.EventArgs e)
		{
			if (m_Loading)
			{
				return;
			}
			foreach (ListViewItem item in lvwCameras.SelectedItems)
			{
				DataRow row = (DataRow)item.Tag;
				// Only rows whose value differs are written, and their cell text is refreshed.
				if ((int)row["DWELL_TIME"] != (int)udDwellTime.Value)
				{
					row["DWELL_TIME"] = (int)udDwellTime.Value;
					item.SubItems[2].Text = row["DWELL_TIME"].ToString();
				}
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// A camera is in a screen's tour once (the table's key).
			ArrayList usedChannels = new ArrayList();
			foreach (ListViewItem item in lvwCameras.Items)
			{
				usedChannels.Add((int)((DataRow)item.Tag)["CHANNEL_ID"]);
			}
			frmSeqSelect frm = new frmSeqSelect(ds, lblScreenID.Text, usedChannels);
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				foreach (int channelID in frm.SelectedChannelIDs)
				{
					DataRow row = ds.SEQ_VIEWS_SET.NewRow();
					row["DIVISION_CODE"] = m_DivisionCode;
					row["SCREEN_ID"] = m_ScreenID;
					row["CHANNEL_ID"] = channelID;
					// New rows take whatever the dwell box shows at that moment.
					row["DWELL_TIME"] = (int)udDwellTime.Value;
					ds.SEQ_VIEWS_SET.Rows.Add(row);
					lvwCameras.Items.Add(NewCameraItem(row));
				}
			}
			// ShowDialog does not dispose the form, so it is disposed here.
			frm.Dispose();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// The selection is copied first, because removing items changes SelectedItems while it
			// would be enumerated.
			ListViewItem[] items = new ListViewItem[lvwCameras.SelectedItems.Count];
			lvwCameras.SelectedItems.CopyTo(items, 0);
			foreach (ListViewItem item in items)
			{
				((DataRow)item.Tag).Delete();
				lvwCameras.Items.Remove(item);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			dvsManager.SaveDevices(false);
			Cursor = Cursors.Default;
			DialogResult = DialogResult.OK;
			// Close still raises FormClosing, which rejects any SEQ_VIEWS_SET changes left pending
			// after the save.
			Close();
		}

		/// <summary>
		/// Whatever was not saved with OK is dropped.
		/// </summary>
		private void frmSeqSetting_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Restores modified and deleted rows and removes added ones. It runs on Cancel, Esc,
			// the close box, and after OK.
			ds.SEQ_VIEWS_SET.RejectChanges();
		}
	}
}
