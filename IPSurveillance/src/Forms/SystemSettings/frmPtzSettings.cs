/*
 * Edits the pan-tilt controller settings (enabled flag, model, ID, protocol) of each channel in
 * the shared WORK_DEVICE table. The constructor takes the device manager's dataset and the
 * plugin's supported models. Load lists the devices, sorted by group and channel, and fills the
 * controls from the first channel. Each row change first copies the controls into the channel
 * being left, then loads the new one. Save All stores the on-screen channel and saves through the
 * device manager, and any close rejects WORK_DEVICE edits not yet saved.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using IPSurveillance.Devices;
using IPSurveillance.Utils;
using IPSurveillance.Ptz;

using PtzPluginInterface;

namespace IPSurveillance.Forms.SystemSettings
{
	public class frmPtzSettings : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.GroupBox gbxSet;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboPtzModel;
		private System.Windows.Forms.CheckBox chkPtzEnabled;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton rdoRS485;
		private System.Windows.Forms.RadioButton rdoRS232;
		private System.Windows.Forms.ComboBox cboPtzID;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.LinkLabel llblConfigure;
		private System.Windows.Forms.DataGridView dgvDvsList;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDeviceTitle;
		private System.Windows.Forms.DataGridViewTextBoxColumn colIPAddress;
		private System.Windows.Forms.DataGridViewTextBoxColumn colGroupName;


		DeviceManager		dvsManager;
		dsSetting			ds;
		/// <summary>
		/// Default view of WORK_DEVICE, used only by Load's emptiness check; the grid binds a
		/// separate sorted view.
		/// </summary>
		DataView			dv;
		/// <summary>
		/// Channel whose row the controls currently show; read by save, close and the configure
		/// link, and compared on every row change to decide whether to swap.
		/// </summary>
		int					m_CurrectChannelID;
		
		/// <summary>
		/// Supported models in plugin order; the model combo is filled in this order, so a combo
		/// index equals an index here.
		/// </summary>
		IPtzInfo[]			ptzInfos;


		#region Windows Form Designer generated code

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

		private void InitializeComponent()
		{
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPtzSettings));
            this.gbxSet = new System.Windows.Forms.GroupBox();
            this.llblConfigure = new System.Windows.Forms.LinkLabel();
            this.cboPtzID = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkPtzEnabled = new System.Windows.Forms.CheckBox();
            this.rdoRS485 = new System.Windows.Forms.RadioButton();
            this.rdoRS232 = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.cboPtzModel = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.dgvDvsList = new System.Windows.Forms.DataGridView();
            this.colDeviceTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIPAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGroupName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gbxSet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDvsList)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxSet
            // 
            this.gbxSet.Controls.Add(this.llblConfigure);
            this.gbxSet.Controls.Add(this.cboPtzID);
            this.gbxSet.Controls.Add(this.label3);
            this.gbxSet.Controls.Add(this.chkPtzEnabled);
            this.gbxSet.Controls.Add(this.rdoRS485);
            this.gbxSet.Controls.Add(this.rdoRS232);
            this.gbxSet.Controls.Add(this.label2);
            this.gbxSet.Controls.Add(this.cboPtzModel);
            this.gbxSet.Controls.Add(this.label1);
            this.gbxSet.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.gbxSet.Location = new System.Drawing.Point(2, 145);
            this.gbxSet.Name = "gbxSet";
            this.gbxSet.Size = new System.Drawing.Size(536, 154);
            this.gbxSet.TabIndex = 0;
            this.gbxSet.TabStop = false;
            this.gbxSet.Text = "192.168.0.1";
            // 
            // llblConfigure
            // 
            this.llblConfigure.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llblConfigure.Location = new System.Drawing.Point(379, 122);
            this.llblConfigure.Name = "llblConfigure";
            this.llblConfigure.Size = new System.Drawing.Size(148, 19);
            this.llblConfigure.TabIndex = 6;
            this.llblConfigure.TabStop = true;
            this.llblConfigure.Text = "Configure";
            this.llblConfigure.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.llblConfigure.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblConfigure_LinkClicked);
            // 
            // cboPtzID
            // 
            this.cboPtzID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPtzID.FormattingEnabled = true;
            this.cboPtzID.Location = new System.Drawing.Point(109, 87);
            this.cboPtzID.Name = "cboPtzID";
            this.cboPtzID.Size = new System.Drawing.Size(58, 23);
            this.cboPtzID.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(6, 90);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(97, 20);
            this.label3.TabIndex = 5;
            this.label3.Text = "ID :";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkPtzEnabled
            // 
            this.chkPtzEnabled.Font = new System.Drawing.Font("Arial", 9.75F);
            this.chkPtzEnabled.ForeColor = System.Drawing.Color.Blue;
            this.chkPtzEnabled.Location = new System.Drawing.Point(15, 21);
            this.chkPtzEnabled.Name = "chkPtzEnabled";
            this.chkPtzEnabled.Size = new System.Drawing.Size(512, 24);
            this.chkPtzEnabled.TabIndex = 1;
            this.chkPtzEnabled.Text = "Enabling Speed Dome Controller of this channel can be operated in this software.";
            // 
            // rdoRS485
            // 
            this.rdoRS485.AutoSize = true;
            this.rdoRS485.Checked = true;
            this.rdoRS485.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.rdoRS485.ForeColor = System.Drawing.Color.Black;
            this.rdoRS485.Location = new System.Drawing.Point(188, 124);
            this.rdoRS485.Name = "rdoRS485";
            this.rdoRS485.Size = new System.Drawing.Size(63, 19);
            this.rdoRS485.TabIndex = 5;
            this.rdoRS485.TabStop = true;
            this.rdoRS485.Text = "RS485";
            this.rdoRS485.UseVisualStyleBackColor = true;
            // 
            // rdoRS232
            // 
            this.rdoRS232.AutoSize = true;
            this.rdoRS232.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.rdoRS232.ForeColor = System.Drawing.Color.Black;
            this.rdoRS232.Location = new System.Drawing.Point(109, 124);
            this.rdoRS232.Name = "rdoRS232";
            this.rdoRS232.Size = new System.Drawing.Size(63, 19);
            this.rdoRS232.TabIndex = 4;
            this.rdoRS232.Text = "RS232";
            this.rdoRS232.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(6, 126);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Protocol :";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboPtzModel
            // 
            this.cboPtzModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPtzModel.FormattingEnabled = true;
            this.cboPtzModel.Location = new System.Drawing.Point(109, 51);
            this.cboPtzModel.Name = "cboPtzModel";
            this.cboPtzModel.Size = new System.Drawing.Size(137, 23);
            this.cboPtzModel.TabIndex = 2;
            this.cboPtzModel.SelectedIndexChanged += new System.EventHandler(this.cboPtzModel_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(6, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "MODEL :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.SystemColors.Control;
            this.btnClose.Location = new System.Drawing.Point(287, 307);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(112, 24);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.SystemColors.Control;
            this.btnSave.Location = new System.Drawing.Point(142, 307);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(112, 24);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save All";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // dgvDvsList
            // 
            this.dgvDvsList.AllowUserToAddRows = false;
            this.dgvDvsList.AllowUserToDeleteRows = false;
            this.dgvDvsList.AllowUserToOrderColumns = true;
            this.dgvDvsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvDvsList.BackgroundColor = System.Drawing.Color.Lavender;
            this.dgvDvsList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDvsList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDeviceTitle,
            this.colIPAddress,
            this.colGroupName});
            this.dgvDvsList.Location = new System.Drawing.Point(2, 3);
            this.dgvDvsList.MultiSelect = false;
            this.dgvDvsList.Name = "dgvDvsList";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.SlateBlue;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9.75F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvDvsList.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvDvsList.RowTemplate.Height = 18;
            this.dgvDvsList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDvsList.Size = new System.Drawing.Size(536, 136);
            this.dgvDvsList.TabIndex = 11;
            this.dgvDvsList.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDvsList_RowEnter);
            // 
            // colDeviceTitle
            // 
            this.colDeviceTitle.DataPropertyName = "DEVICE_TITLE";
            this.colDeviceTitle.HeaderText = "Name";
            this.colDeviceTitle.Name = "colDeviceTitle";
            this.colDeviceTitle.ReadOnly = true;
            this.colDeviceTitle.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colDeviceTitle.Width = 160;
            // 
            // colIPAddress
            // 
            this.colIPAddress.DataPropertyName = "IP_ADDR";
            this.colIPAddress.HeaderText = "IP Address";
            this.colIPAddress.Name = "colIPAddress";
            this.colIPAddress.ReadOnly = true;
            this.colIPAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colIPAddress.Width = 160;
            // 
            // colGroupName
            // 
            this.colGroupName.DataPropertyName = "GROUP_NAME";
            this.colGroupName.HeaderText = "Group Name";
            this.colGroupName.Name = "colGroupName";
            this.colGroupName.ReadOnly = true;
            this.colGroupName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colGroupName.Width = 140;
            // 
            // frmPtzSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(185)))), ((int)(((byte)(200)))));
            this.ClientSize = new System.Drawing.Size(541, 338);
            this.Controls.Add(this.dgvDvsList);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.gbxSet);
            this.Font = new System.Drawing.Font("Arial", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPtzSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Speed Dome Controller Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPtzSettings_FormClosing);
            this.Load += new System.EventHandler(this.frmPtzSettings_Load);
            this.gbxSet.ResumeLayout(false);
            this.gbxSet.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDvsList)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// InitializeComponent must run first, because InitializeRes writes text into the controls
        /// it creates. Every edit goes into the dataset shared through the device manager, not into
        /// a copy.
        /// </summary>
        public frmPtzSettings()
		{
			InitializeComponent();
			InitializeRes();
			
			dvsManager	= DeviceManager.GetInstance();

			ds = dvsManager.GetDataSet() as dsSetting;
			dv = ds.Tables["WORK_DEVICE"].DefaultView;
			
			PtzInfoPlugin ptzPlugin = PtzInfoPlugin.GetInstance();
			ptzInfos = ptzPlugin.GetSupportPtzInfos();
		}

		/// <summary>
		/// Replaces the designer texts with localized resource strings, including the grid's column
		/// headers.
		/// </summary>
		private void InitializeRes()
		{
			Text				= ISResource.frmPtzSettingsI01;
			llblConfigure.Text	= ISResource.frmPtzSettingsI02;
			label3.Text			= ISResource.frmPtzSettingsI03;
			chkPtzEnabled.Text	= ISResource.frmPtzSettingsI04;
			label2.Text			= ISResource.frmPtzSettingsI05;
			label1.Text			= ISResource.frmPtzSettingsI06;
			btnSave.Text 		= ISResource.commonWord_SaveAll;			
			btnClose.Text		= ISResource.commonWord_Close;

			colDeviceTitle.HeaderText	= ISResource.commonWord_Name;
			colIPAddress.HeaderText		= ISResource.commonWord_IPAddr;
			colGroupName.HeaderText		= ISResource.commonWord_GroupName;
		}

		private void frmPtzSettings_Load(object sender, EventArgs e)
		{
			// Without devices or supported PTZ models there is nothing to edit, and the model list
			// would have no entries.
			if (ds == null || this.dv.Count == 0 || ptzInfos.Length == 0)
			{
				// Closing here also raises FormClosing, so pending WORK_DEVICE edits are rejected
				// even though the form never appeared.
				this.Close();
				return;
			}

			dsTempTables.DVS_LISTDataTable	dvsListTable	= FillDevListTable();
			DataView						dv				= dvsListTable.DefaultView;
			// Rows sort by group order, then by channel order within a group: a channel with group
			// sort 1 and CH_SORT 5 comes before one with group sort 2 and CH_SORT 1.
			dv.Sort	= "GROUP_SORT,CH_SORT";

			dgvDvsList.AutoGenerateColumns  = false;			
			dgvDvsList.DataSource = dv;

			if (dgvDvsList.Rows.Count > 0)
			{
				dgvDvsList.Rows[0].Selected = true;				
				// A grid row index can be used on the view because every column is NotSortable, so
				// grid order stays the view's order.
				m_CurrectChannelID			= (int)dv[dgvDvsList.CurrentRow.Index]["CHANNEL_ID"];
			}

			// If the grid had no rows the ID is still 0, and the controls change only if a channel
			// 0 exists.
			LoadDevicePtzSetting(m_CurrectChannelID);

			dgvDvsList.RowEnter += new DataGridViewCellEventHandler(dgvDvsList_RowEnter);
		}

		/// <summary>
		/// Copies each WORK_DEVICE row into a temporary list table and adds its group's GROUP_SORT,
		/// which the device row does not carry, so the view can sort by group order.
		/// </summary>
		private dsTempTables.DVS_LISTDataTable FillDevListTable()
		{
			dsTempTables.DVS_LISTDataTable	dvsListTable	= new dsTempTables.DVS_LISTDataTable();

			int					groupSort;
			dsSetting.DEVICE_GROUPRow
										groupRow;
			DataRow						dr;

			foreach (dsSetting.WORK_DEVICERow row in ds.WORK_DEVICE)
			{
				groupSort	= 0;

				// A device whose group is not found gets GROUP_SORT 0 and sorts before the groups
				// that have a value.
				groupRow	= ds.DEVICE_GROUP.FindByGROUP_NAME(row.GROUP_NAME);
				if (groupRow != null)
				{				
					groupSort		= groupRow.GROUP_SORT;
				}

				dr	= dvsListTable.NewRow();

				dr["CHANNEL_ID"]	= row.CHANNEL_ID;
				dr["GROUP_NAME"]	= row.GROUP_NAME;
				dr["CH_SORT"]		= row.CH_SORT;
				dr["IP_ADDR"]		= row.IP_ADDR;
				dr["DEVICE_TITLE"]	= row.DEVICE_TITLE;
				dr["GROUP_SORT"]	= groupSort;

				dvsListTable.Rows.Add(dr);
			}

			return dvsListTable;
		}

		/// <summary>
		/// Writes the controls back into the channel being left before loading the new one.
		/// Reversing the order would store the new channel's values under the old one. Re-entering
		/// the same channel does nothing.
		/// </summary>
		private void dgvDvsList_RowEnter(object sender, DataGridViewCellEventArgs e)
		{
			int prevChannelID, newChannelID;

			prevChannelID	=	m_CurrectChannelID;
			// The channel is read from the bound view at the entered row index; this works because
			// grid order and view order match.
			newChannelID	=	(int)((DataView)dgvDvsList.DataSource)[e.RowIndex]["CHANNEL_ID"];
			m_CurrectChannelID	=	newChannelID;

			if (newChannelID != prevChannelID)
			{
				UpdateDevicePtzSetting( prevChannelID );
				LoadDevicePtzSetting( newChannelID );
			}
		}
		
		private void LoadDevicePtzSetting(int channelID)
		{
			// If no row matches, the controls keep showing the previous channel's values.
			dsSetting.WORK_DEVICERow row = ds.WORK_DEVICE.FindByCHANNEL_ID(channelID) as dsSetting.WORK_DEVICERow;

			if (row != null)
			{
				chkPtzEnabled.Checked = row.PTZ_ENABLED;

				cboPtzModel.Items.Clear();
				// The first model is selected by default, and a stored model name matching a later
				// entry replaces that selection.
				for(int i = 0; i < ptzInfos.Length; i++)
				{
					cboPtzModel.Items.Add(ptzInfos[i]);
					if (i == 0)
					{
						cboPtzModel.SelectedIndex = 0;
					}
					else if(row.PTZ_MODEL.Trim() == ptzInfos[i].PtzModelName)
					{
						cboPtzModel.SelectedIndex = i;
					}
				}
				
				// Rebuilt here from the chosen model, whatever the model change handler already
				// put in the list.
				cboPtzID.Items.Clear();

				IPtzInfo	ptzInfo	= (IPtzInfo)cboPtzModel.SelectedItem;
				// Example: a model with range 1..3 and stored ID 2 gives items "1", "2", "3";
				// index 0 is selected first, then index 1.
				for(ushort id = ptzInfo.MinPtzID; id <= ptzInfo.MaxPtzID; id++)
				{
					cboPtzID.Items.Add(id.ToString());
					if (id == ptzInfo.MinPtzID)
					{
						cboPtzID.SelectedIndex = 0;
					}
					else if(row.PTZ_ID == id)
					{
						cboPtzID.SelectedIndex = cboPtzID.Items.Count - 1;
					}
				}
				
				// Only 1 means RS485; any other stored value is shown as RS232. Saving writes back
				// only 0 or 1.
				if (row.PTZ_PROTOCOL == 1)
				{
					rdoRS485.Checked = true;
				}
				else
				{
					rdoRS232.Checked = true;					
				}

				gbxSet.Text = row.IP_ADDR.ToString() + " - " + row.DEVICE_TITLE.ToString();
				// The check uses the item's ToString text. Only disabling happens here;
				// re-enabling for other models comes from cboPtzModel_SelectedIndexChanged, which
				// runs when SelectedIndex is set above.
				if (cboPtzModel.Items[cboPtzModel.SelectedIndex].ToString() == "DV840")
				{
					label3.Enabled		= false;
					cboPtzID.Enabled	= false;
					label2.Enabled		= false;
					rdoRS232.Enabled	= false;
					rdoRS485.Enabled	= false;
					llblConfigure.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Changes only the in-memory WORK_DEVICE row. Nothing is persisted until SaveChanges, and
		/// FormClosing rejects whatever is still pending.
		/// </summary>
		private void UpdateDevicePtzSetting(int channelID)
		{
			dsSetting.WORK_DEVICERow row = ds.WORK_DEVICE.FindByCHANNEL_ID( channelID ) as dsSetting.WORK_DEVICERow;

			if (row != null)
			{
				row.PTZ_ENABLED		= chkPtzEnabled.Checked;	
				// The model and ID are taken from the combos even when they are disabled for
				// DV840, so the row still gets the selected values.
				IPtzInfo info		= cboPtzModel.SelectedItem as IPtzInfo;
				row.PTZ_MODEL		= info.PtzModelName;
				// The ID combo holds strings, so the selection is parsed back: "12" is stored as
				// 12.
				row.PTZ_ID			= short.Parse(cboPtzID.SelectedItem.ToString());

				if (rdoRS232.Checked)
				{
					row.PTZ_PROTOCOL	= 0;
				}
				else
				{
					row.PTZ_PROTOCOL	= 1;
				}
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// The current channel is copied into its row first, so edits still on screen are
			// included in the save.
			Cursor	= Cursors.WaitCursor;
            UpdateDevicePtzSetting(m_CurrectChannelID);
            // The edits reach storage only through the device manager's SaveDevices.
            SaveChanges();
			Cursor	= Cursors.Default;

            // The confirmation appears after the cursor has been restored.
            MessageBox.Show(ISResource.commonWord_SettingsSaved, StaticData.INISettings.AppProductLongName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// The controls are copied into the row, but closing then calls RejectChanges, so only what
		/// Save All already stored survives.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.UpdateDevicePtzSetting(m_CurrectChannelID);
			Close();
		}

		/// <summary>
		/// Every close, including the window's close box, discards pending WORK_DEVICE edits.
		/// </summary>
		private void frmPtzSettings_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.RejectChanges();
		}

		/// <summary>
		/// Rebuilds the ID list only when the new model's ID range differs. The previous ID is kept
		/// if it falls inside the new range; otherwise the minimum is selected. With range 1..255
		/// and old ID 300, for example, 1 is selected.
		/// </summary>
		private void cboPtzModel_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The ID list is empty until the first channel is loaded, so there is no old ID to
			// carry over yet.
			if (cboPtzID.Items.Count > 0)
			{
				// The list is built in ascending order, so its first and last entries give the old
				// range. Example: list "0".."63" and a new model with range 1..255 differ, so the
				// list is rebuilt and an old ID of 5 stays selected.
				short	oldPtzID	= short.Parse(cboPtzID.SelectedItem.ToString());
				short	oldMinID	= short.Parse(cboPtzID.Items[0].ToString());
				short	oldMaxID	= short.Parse(cboPtzID.Items[cboPtzID.Items.Count - 1].ToString());

				IPtzInfo	ptzInfo	= (IPtzInfo)cboPtzModel.SelectedItem;
				if (ptzInfo.MinPtzID != oldMinID || ptzInfo.MaxPtzID != oldMaxID)
				{
					cboPtzID.Items.Clear();					
					for(ushort id = ptzInfo.MinPtzID; id <= ptzInfo.MaxPtzID; id++)
					{
						cboPtzID.Items.Add(id.ToString());
						if (id == ptzInfo.MinPtzID)
						{
							cboPtzID.SelectedIndex = 0;
						}
						else if(oldPtzID == id)
						{
							cboPtzID.SelectedIndex = cboPtzID.Items.Count - 1;
						}
					}
				}
			}

			// DV840 takes no ID, protocol or device configuration, so those controls are disabled
			// for it.
			if (cboPtzModel.Items[cboPtzModel.SelectedIndex].ToString() == "DV840")
			{
				label3.Enabled		= false;
				cboPtzID.Enabled	= false;
				label2.Enabled		= false;
				rdoRS232.Enabled	= false;
				rdoRS485.Enabled	= false;
				llblConfigure.Enabled = false;
			}
			else
			{
				label3.Enabled		= true;
				cboPtzID.Enabled	= true;
				label2.Enabled		= true;
				rdoRS232.Enabled	= true;
				rdoRS485.Enabled	= true;
				llblConfigure.Enabled = true;
			}
		}

		private void llblConfigure_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The protocol passed in is the radio button's current state, even when it has not
			// been saved.
			DevicesProxy.LocalDevice dev = DevicesProxy.LiveDevices[m_CurrectChannelID];
			DeviceInfo info = dev.GetDeviceInfo();

			frmPtzDeviceConfigure frmPtzConfig	= new frmPtzDeviceConfigure(info, rdoRS485.Checked);
			frmPtzConfig.ShowDialog();
		}

		private void SaveChanges()
		{
			dvsManager.SaveDevices(false);
		}

		private void RejectChanges()
		{
			// Only WORK_DEVICE is reverted; other tables in the shared dataset keep their edits.
			ds.WORK_DEVICE.RejectChanges();
		}
	}
}
