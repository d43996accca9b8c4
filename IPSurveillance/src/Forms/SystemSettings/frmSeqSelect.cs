/*
 * Lists WORK_DEVICE cameras grouped by DEVICE_GROUP order, skipping those in usedChannels. The
 * caller reads SelectedChannelIDs after ShowDialog returns OK. The OK button and a double-click on
 * the list both go to btnOK_Click. That handler copies each selected item's Tag, sets the OK
 * result and closes. With nothing selected it shows an alert and keeps the dialog open.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace IPSurveillance.Forms.SystemSettings
{
	/// <summary>
	/// Picks the cameras to add to one screen of a sequence view; cameras already in its tour are not listed.
	/// </summary>
	public class frmSeqSelect : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblScreen;
		private System.Windows.Forms.Label lblScreenID;
		private System.Windows.Forms.ListView lvwDevices;
		private System.Windows.Forms.ColumnHeader colTitle;
		private System.Windows.Forms.ColumnHeader colIPAddress;
		private System.Windows.Forms.ColumnHeader colGroupName;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Starts empty so the property never returns null, even after Cancel.
		/// </summary>
		private int[] m_SelectedChannelIDs = new int[0];

		public frmSeqSelect(dsSetting ds, string screen, ArrayList usedChannels)
		{
			InitializeComponent();
			InitializeRes();
			AutoScaleMode = AutoScaleMode.None;
			lblScreenID.Text = screen;

			// Listed in the order of the camera tree: group, then camera.
			DataRow[] grpRows = ds.DEVICE_GROUP.Select("", "GROUP_SORT");
			for (int i = 0; i < grpRows.Length; i++)
			{
				// Quotes in the group name are doubled for the filter expression, so A'B becomes
				// 'A''B'. Cameras whose group is missing from DEVICE_GROUP are never listed.
				DataRow[] dvsRows = ds.WORK_DEVICE.Select("GROUP_NAME='" + grpRows[i]["GROUP_NAME"].ToString().Replace("'", "''") + "'", "CH_SORT");
				for (int j = 0; j < dvsRows.Length; j++)
				{
					// usedChannels holds boxed ints and Contains compares with Equals, so the
					// column value must be unboxed to int to match.
					if (usedChannels.Contains((int)dvsRows[j]["CHANNEL_ID"]))
					{
						continue;
					}
					ListViewItem item = new ListViewItem(dvsRows[j]["DEVICE_TITLE"].ToString());
					item.SubItems.Add(dvsRows[j]["IP_ADDR"].ToString());
					item.SubItems.Add(dvsRows[j]["GROUP_NAME"].ToString());
					// The boxed channel ID is unboxed again in btnOK_Click.
					item.Tag = dvsRows[j]["CHANNEL_ID"];
					lvwDevices.Items.Add(item);
				}
			}
		}

		private void InitializeRes()
		{
			Text = ISResource.frmSeqSelectI01;
			lblScreen.Text = ISResource.frmSeqSelectI02;
			colTitle.Text = ISResource.commonWord_Name;
			colIPAddress.Text = ISResource.commonWord_IPAddr;
			colGroupName.Text = ISResource.commonWord_GroupName;
			btnOK.Text = ISResource.commonWord_OK;
			btnCancel.Text = ISResource.commonWord_Cancel;
		}

		/// <summary>
		/// The channels chosen, in list order, once the dialog closed with OK.
		/// </summary>
		public int[] SelectedChannelIDs
		{
			get
			{
				return m_SelectedChannelIDs;
			}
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
			this.lblScreen = new System.Windows.Forms.Label();
			this.lblScreenID = new System.Windows.Forms.Label();
			this.lvwDevices = new System.Windows.Forms.ListView();
			this.colTitle = new System.Windows.Forms.ColumnHeader();
			this.colIPAddress = new System.Windows.Forms.ColumnHeader();
			this.colGroupName = new System.Windows.Forms.ColumnHeader();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblScreen
			// 
			this.lblScreen.Location = new System.Drawing.Point(12, 12);
			this.lblScreen.Name = "lblScreen";
			this.lblScreen.Size = new System.Drawing.Size(80, 18);
			this.lblScreen.TabIndex = 0;
			this.lblScreen.Text = "Screen :";
			// 
			// lblScreenID
			// 
			this.lblScreenID.Location = new System.Drawing.Point(96, 12);
			this.lblScreenID.Name = "lblScreenID";
			this.lblScreenID.Size = new System.Drawing.Size(60, 18);
			this.lblScreenID.TabIndex = 1;
			// 
			// lvwDevices
			// 
			this.lvwDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTitle,
            this.colIPAddress,
            this.colGroupName});
			this.lvwDevices.FullRowSelect = true;
			this.lvwDevices.HideSelection = false;
			this.lvwDevices.Location = new System.Drawing.Point(12, 36);
			this.lvwDevices.Name = "lvwDevices";
			this.lvwDevices.Size = new System.Drawing.Size(370, 200);
			this.lvwDevices.TabIndex = 2;
			this.lvwDevices.View = System.Windows.Forms.View.Details;
			this.lvwDevices.DoubleClick += new System.EventHandler(this.btnOK_Click);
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
			// colGroupName
			// 
			this.colGroupName.Text = "Group Name";
			this.colGroupName.Width = 110;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(206, 246);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(85, 25);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(297, 246);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(85, 25);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// frmSeqSelect
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.LightBlue;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(394, 282);
			this.Controls.Add(this.lblScreen);
			this.Controls.Add(this.lblScreenID);
			this.Controls.Add(this.lvwDevices);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSeqSelect";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Cameras";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Reached on a double-click as well, which can happen with nothing selected.
			if (lvwDevices.SelectedItems.Count == 0)
			{
				MessageBox.Show(ISResource.frmSeqSelectU01, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			m_SelectedChannelIDs = new int[lvwDevices.SelectedItems.Count];
			for (int i = 0; i < m_SelectedChannelIDs.Length; i++)
			{
				m_SelectedChannelIDs[i] = (int)lvwDevices.SelectedItems[i].Tag;
			}
			// btnOK has no DialogResult of its own, so OK is returned only after this check
			// passes.
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
