/*
 * A dialog that edits each channel's recording settings in the dataset shared through
 * DeviceManager: the mode radios, the alarm-trigger boxes and the weekly time ranges in the
 * scheduler control. On load it lists the devices in group order, then channel order, and shows
 * the first channel. m_CurrectChannelID ties the controls to one channel, and
 * UpdateDeviceScheduleSetting writes them back into that channel's WORK_DEVICE row and SCHEDULER
 * rows before another channel is loaded, before saving and before the data list opens. Closing the
 * form rejects every pending change in both tables and stores the scheduler's selection mode and
 * week span as defaults for the next open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using IPSurveillance.Forms;
using System.Management;
using IPSurveillance.Utils;

namespace IPSurveillance.Forms.SystemSettings
{
	/// <summary>
	/// Per-channel recording schedule editor. Edits go into the shared dataset from DeviceManager
	/// and reach storage only through Save.
	/// </summary>
	public class frmScheduler : System.Windows.Forms.Form
	{
		/// <summary>
		/// Obtained through DeviceManager.GetInstance in the constructor. It supplies the dataset
		/// and persists it in btnSave_Click.
		/// </summary>
		Devices.DeviceManager dvsManager = null;
		/// <summary>
		/// The manager's dataset. This form reads and writes its WORK_DEVICE, SCHEDULER and
		/// DEVICE_GROUP tables directly.
		/// </summary>
		dsSetting ds=null;
		/// <summary>
		/// Default view of WORK_DEVICE. It is only used in Load to tell whether there are any
		/// devices.
		/// </summary>
		DataView dv = null;
		/// <summary>
		/// Channel whose settings the controls show. It stays 0 until Load selects a grid row, and
		/// every write-back from the controls targets this channel.
		/// </summary>
		int m_CurrectChannelID;

		#region Designer
		private System.Windows.Forms.Button btnDuplicate;
		private System.Windows.Forms.Button btnUndo;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.GroupBox groupBox1;
		private ZalviTec.FormatScheduler formatScheduler1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.RadioButton rdoSecDisable;
		private System.Windows.Forms.RadioButton rdoSecEventMode;
		private System.Windows.Forms.RadioButton rdoSecContinuousMode;
		private System.Windows.Forms.RadioButton rdoPmyContinuousMode;
		private System.Windows.Forms.RadioButton rdoPmyEventMode;
		private System.Windows.Forms.CheckBox chkDisableSchedule;
		private System.Windows.Forms.GroupBox gbxPmyEventModeOpts;
		private System.Windows.Forms.CheckBox chkPmyMotionAlarmRec;
		private System.Windows.Forms.CheckBox chkPmySensorAlarmRec;
		private System.Windows.Forms.GroupBox gbxSecEventModeOpts;
		private System.Windows.Forms.CheckBox chkSecMotionAlarmRec;
		private System.Windows.Forms.CheckBox chkSecSensorAlarmRec;
		private System.Windows.Forms.Button btnScheduleData;
		private System.Windows.Forms.DataGridView dgvDvsList;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDeviceTitle;
		private System.Windows.Forms.DataGridViewTextBoxColumn colIPAddress;
		private System.Windows.Forms.DataGridViewTextBoxColumn colGroupName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		public frmScheduler()
		{
			// Runs before InitializeRes, because that method sets text on controls created here.
			InitializeComponent();
			this.InitializeRes();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;

			// The dataset is fetched once here, so every handler in this form works on this same
			// instance.
			dvsManager = Devices.DeviceManager.GetInstance();
			ds = dvsManager.GetDataSet();
			dv = ds.Tables["WORK_DEVICE"].DefaultView;
		}

		
		#region Initialize Resource

		/// <summary>
		/// Replaces the designer's default texts and column headers with localized resource
		/// strings.
		/// </summary>
		void InitializeRes()
		{
			chkDisableSchedule.Text = ISResource.frmSchedulerI01;
			groupBox1.Text = ISResource.frmSchedulerI02;
			groupBox3.Text = ISResource.frmSchedulerI03;
			btnDuplicate.Text = ISResource.frmSchedulerI04;
			btnUndo.Text = ISResource.frmSchedulerI05;
			btnClear.Text = ISResource.frmSchedulerI06;
			this.Text = ISResource.frmSchedulerI07;
			this.btnScheduleData.Text = ISResource.frmSettingsI15;

			chkPmyMotionAlarmRec.Text = ISResource.commonWord_MotionAlarm;
			chkPmySensorAlarmRec.Text = ISResource.commonWord_SensorAlarm;
			rdoPmyContinuousMode.Text = ISResource.commonWord_ContinuousMode;
			rdoPmyEventMode.Text = ISResource.commonWord_EventMode;
			rdoSecDisable.Text = ISResource.commonWord_Disable;
			chkSecMotionAlarmRec.Text = ISResource.commonWord_MotionAlarm;
			chkSecSensorAlarmRec.Text = ISResource.commonWord_SensorAlarm;
			rdoSecEventMode.Text = ISResource.commonWord_EventMode;
			rdoSecContinuousMode.Text = ISResource.commonWord_ContinuousMode;
			this.btnSave.Text = ISResource.commonWord_Save;
			this.btnClose.Text = ISResource.commonWord_Close;

			this.colDeviceTitle.HeaderText = ISResource.commonWord_Name;
			this.colIPAddress.HeaderText = ISResource.commonWord_IPAddr;
			this.colGroupName.HeaderText = ISResource.commonWord_GroupName;
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		#endregion

		
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScheduler));
			this.chkDisableSchedule = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnScheduleData = new System.Windows.Forms.Button();
			this.gbxPmyEventModeOpts = new System.Windows.Forms.GroupBox();
			this.chkPmyMotionAlarmRec = new System.Windows.Forms.CheckBox();
			this.chkPmySensorAlarmRec = new System.Windows.Forms.CheckBox();
			this.rdoPmyContinuousMode = new System.Windows.Forms.RadioButton();
			this.rdoPmyEventMode = new System.Windows.Forms.RadioButton();
			this.formatScheduler1 = new ZalviTec.FormatScheduler();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.rdoSecDisable = new System.Windows.Forms.RadioButton();
			this.gbxSecEventModeOpts = new System.Windows.Forms.GroupBox();
			this.chkSecMotionAlarmRec = new System.Windows.Forms.CheckBox();
			this.chkSecSensorAlarmRec = new System.Windows.Forms.CheckBox();
			this.rdoSecEventMode = new System.Windows.Forms.RadioButton();
			this.rdoSecContinuousMode = new System.Windows.Forms.RadioButton();
			this.btnDuplicate = new System.Windows.Forms.Button();
			this.btnUndo = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.dgvDvsList = new System.Windows.Forms.DataGridView();
			this.colDeviceTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colIPAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colGroupName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.groupBox1.SuspendLayout();
			this.gbxPmyEventModeOpts.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.gbxSecEventModeOpts.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvDvsList)).BeginInit();
			this.SuspendLayout();
			// 
			// chkDisableSchedule
			// 
			this.chkDisableSchedule.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkDisableSchedule.ForeColor = System.Drawing.Color.Black;
			this.chkDisableSchedule.Location = new System.Drawing.Point(11, 156);
			this.chkDisableSchedule.Name = "chkDisableSchedule";
			this.chkDisableSchedule.Size = new System.Drawing.Size(742, 24);
			this.chkDisableSchedule.TabIndex = 1;
			this.chkDisableSchedule.Text = "Disable recording scheduler for this channel";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnScheduleData);
			this.groupBox1.Controls.Add(this.gbxPmyEventModeOpts);
			this.groupBox1.Controls.Add(this.rdoPmyContinuousMode);
			this.groupBox1.Controls.Add(this.rdoPmyEventMode);
			this.groupBox1.Controls.Add(this.formatScheduler1);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.groupBox1.ForeColor = System.Drawing.Color.Blue;
			this.groupBox1.Location = new System.Drawing.Point(11, 178);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(742, 204);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Primary Schedule";
			// 
			// btnScheduleData
			// 
			this.btnScheduleData.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnScheduleData.ForeColor = System.Drawing.Color.Black;
			this.btnScheduleData.Location = new System.Drawing.Point(512, 168);
			this.btnScheduleData.Name = "btnScheduleData";
			this.btnScheduleData.Size = new System.Drawing.Size(209, 26);
			this.btnScheduleData.TabIndex = 39;
			this.btnScheduleData.Text = "Schedule Data List";
			this.btnScheduleData.UseVisualStyleBackColor = true;
			this.btnScheduleData.Click += new System.EventHandler(this.btnScheduleData_Click);
			// 
			// gbxPmyEventModeOpts
			// 
			this.gbxPmyEventModeOpts.Controls.Add(this.chkPmyMotionAlarmRec);
			this.gbxPmyEventModeOpts.Controls.Add(this.chkPmySensorAlarmRec);
			this.gbxPmyEventModeOpts.Location = new System.Drawing.Point(176, 160);
			this.gbxPmyEventModeOpts.Name = "gbxPmyEventModeOpts";
			this.gbxPmyEventModeOpts.Size = new System.Drawing.Size(280, 37);
			this.gbxPmyEventModeOpts.TabIndex = 3;
			this.gbxPmyEventModeOpts.TabStop = false;
			// 
			// chkPmyMotionAlarmRec
			// 
			this.chkPmyMotionAlarmRec.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkPmyMotionAlarmRec.ForeColor = System.Drawing.Color.Black;
			this.chkPmyMotionAlarmRec.Location = new System.Drawing.Point(7, 10);
			this.chkPmyMotionAlarmRec.Name = "chkPmyMotionAlarmRec";
			this.chkPmyMotionAlarmRec.Size = new System.Drawing.Size(130, 22);
			this.chkPmyMotionAlarmRec.TabIndex = 5;
			this.chkPmyMotionAlarmRec.Text = "Motion alarm";
			this.chkPmyMotionAlarmRec.CheckedChanged += new System.EventHandler(this.chkPmyMotionAlarmRec_CheckedChanged);
			// 
			// chkPmySensorAlarmRec
			// 
			this.chkPmySensorAlarmRec.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkPmySensorAlarmRec.ForeColor = System.Drawing.Color.Black;
			this.chkPmySensorAlarmRec.Location = new System.Drawing.Point(138, 10);
			this.chkPmySensorAlarmRec.Name = "chkPmySensorAlarmRec";
			this.chkPmySensorAlarmRec.Size = new System.Drawing.Size(130, 22);
			this.chkPmySensorAlarmRec.TabIndex = 4;
			this.chkPmySensorAlarmRec.Text = "Sensor alarm";
			this.chkPmySensorAlarmRec.CheckedChanged += new System.EventHandler(this.chkPmySensorAlarmRec_CheckedChanged);
			// 
			// rdoPmyContinuousMode
			// 
			this.rdoPmyContinuousMode.Checked = true;
			this.rdoPmyContinuousMode.ForeColor = System.Drawing.Color.Black;
			this.rdoPmyContinuousMode.Location = new System.Drawing.Point(8, 136);
			this.rdoPmyContinuousMode.Name = "rdoPmyContinuousMode";
			this.rdoPmyContinuousMode.Size = new System.Drawing.Size(162, 24);
			this.rdoPmyContinuousMode.TabIndex = 1;
			this.rdoPmyContinuousMode.TabStop = true;
			this.rdoPmyContinuousMode.Text = "Continuous Mode";
			this.rdoPmyContinuousMode.CheckedChanged += new System.EventHandler(this.rdoPmyContinuousMode_CheckedChanged);
			// 
			// rdoPmyEventMode
			// 
			this.rdoPmyEventMode.ForeColor = System.Drawing.Color.Black;
			this.rdoPmyEventMode.Location = new System.Drawing.Point(8, 168);
			this.rdoPmyEventMode.Name = "rdoPmyEventMode";
			this.rdoPmyEventMode.Size = new System.Drawing.Size(162, 24);
			this.rdoPmyEventMode.TabIndex = 2;
			this.rdoPmyEventMode.Text = "Event Mode";
			// 
			// formatScheduler1
			// 
			this.formatScheduler1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(185)))), ((int)(((byte)(200)))));
			this.formatScheduler1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.formatScheduler1.ForeColor = System.Drawing.Color.Black;
			this.formatScheduler1.Location = new System.Drawing.Point(8, 16);
			this.formatScheduler1.Name = "formatScheduler1";
			this.formatScheduler1.Size = new System.Drawing.Size(713, 106);
			this.formatScheduler1.TabIndex = 0;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.rdoSecDisable);
			this.groupBox3.Controls.Add(this.gbxSecEventModeOpts);
			this.groupBox3.Controls.Add(this.rdoSecEventMode);
			this.groupBox3.Controls.Add(this.rdoSecContinuousMode);
			this.groupBox3.ForeColor = System.Drawing.Color.Blue;
			this.groupBox3.Location = new System.Drawing.Point(11, 391);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(742, 132);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Secondary Schedule that is outside the Primary Schedule";
			// 
			// rdoSecDisable
			// 
			this.rdoSecDisable.Checked = true;
			this.rdoSecDisable.ForeColor = System.Drawing.Color.Black;
			this.rdoSecDisable.Location = new System.Drawing.Point(8, 24);
			this.rdoSecDisable.Name = "rdoSecDisable";
			this.rdoSecDisable.Size = new System.Drawing.Size(184, 24);
			this.rdoSecDisable.TabIndex = 0;
			this.rdoSecDisable.TabStop = true;
			this.rdoSecDisable.Text = "Disable";
			this.rdoSecDisable.CheckedChanged += new System.EventHandler(this.rdoSecDisable_CheckedChanged);
			// 
			// gbxSecEventModeOpts
			// 
			this.gbxSecEventModeOpts.Controls.Add(this.chkSecMotionAlarmRec);
			this.gbxSecEventModeOpts.Controls.Add(this.chkSecSensorAlarmRec);
			this.gbxSecEventModeOpts.Location = new System.Drawing.Point(176, 89);
			this.gbxSecEventModeOpts.Name = "gbxSecEventModeOpts";
			this.gbxSecEventModeOpts.Size = new System.Drawing.Size(280, 37);
			this.gbxSecEventModeOpts.TabIndex = 5;
			this.gbxSecEventModeOpts.TabStop = false;
			// 
			// chkSecMotionAlarmRec
			// 
			this.chkSecMotionAlarmRec.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkSecMotionAlarmRec.ForeColor = System.Drawing.Color.Black;
			this.chkSecMotionAlarmRec.Location = new System.Drawing.Point(7, 10);
			this.chkSecMotionAlarmRec.Name = "chkSecMotionAlarmRec";
			this.chkSecMotionAlarmRec.Size = new System.Drawing.Size(130, 22);
			this.chkSecMotionAlarmRec.TabIndex = 0;
			this.chkSecMotionAlarmRec.Text = "Motion alarm";
			this.chkSecMotionAlarmRec.CheckedChanged += new System.EventHandler(this.chkSecMotionAlarmRec_CheckedChanged);
			// 
			// chkSecSensorAlarmRec
			// 
			this.chkSecSensorAlarmRec.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkSecSensorAlarmRec.ForeColor = System.Drawing.Color.Black;
			this.chkSecSensorAlarmRec.Location = new System.Drawing.Point(138, 10);
			this.chkSecSensorAlarmRec.Name = "chkSecSensorAlarmRec";
			this.chkSecSensorAlarmRec.Size = new System.Drawing.Size(130, 22);
			this.chkSecSensorAlarmRec.TabIndex = 1;
			this.chkSecSensorAlarmRec.Text = "Sensor alarm";
			this.chkSecSensorAlarmRec.CheckedChanged += new System.EventHandler(this.chkSecSensorAlarmRec_CheckedChanged);
			// 
			// rdoSecEventMode
			// 
			this.rdoSecEventMode.ForeColor = System.Drawing.Color.Black;
			this.rdoSecEventMode.Location = new System.Drawing.Point(8, 96);
			this.rdoSecEventMode.Name = "rdoSecEventMode";
			this.rdoSecEventMode.Size = new System.Drawing.Size(162, 24);
			this.rdoSecEventMode.TabIndex = 2;
			this.rdoSecEventMode.Text = "Event Mode";
			// 
			// rdoSecContinuousMode
			// 
			this.rdoSecContinuousMode.ForeColor = System.Drawing.Color.Black;
			this.rdoSecContinuousMode.Location = new System.Drawing.Point(8, 60);
			this.rdoSecContinuousMode.Name = "rdoSecContinuousMode";
			this.rdoSecContinuousMode.Size = new System.Drawing.Size(184, 24);
			this.rdoSecContinuousMode.TabIndex = 1;
			this.rdoSecContinuousMode.Text = "Continuous Mode";
			this.rdoSecContinuousMode.CheckedChanged += new System.EventHandler(this.rdoSecContinuousMode_CheckedChanged);
			// 
			// btnDuplicate
			// 
			this.btnDuplicate.BackColor = System.Drawing.SystemColors.Control;
			this.btnDuplicate.Location = new System.Drawing.Point(579, 69);
			this.btnDuplicate.Name = "btnDuplicate";
			this.btnDuplicate.Size = new System.Drawing.Size(128, 24);
			this.btnDuplicate.TabIndex = 8;
			this.btnDuplicate.Text = "&Duplicate";
			this.btnDuplicate.UseVisualStyleBackColor = false;
			this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
			// 
			// btnUndo
			// 
			this.btnUndo.BackColor = System.Drawing.SystemColors.Control;
			this.btnUndo.Location = new System.Drawing.Point(130, 531);
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.Size = new System.Drawing.Size(112, 23);
			this.btnUndo.TabIndex = 4;
			this.btnUndo.Text = "&Undo";
			this.btnUndo.UseVisualStyleBackColor = true;
			this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
			// 
			// btnClear
			// 
			this.btnClear.BackColor = System.Drawing.SystemColors.Control;
			this.btnClear.Location = new System.Drawing.Point(264, 531);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(112, 23);
			this.btnClear.TabIndex = 5;
			this.btnClear.Text = "Cl&ear";
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnSave
			// 
			this.btnSave.BackColor = System.Drawing.SystemColors.Control;
			this.btnSave.Location = new System.Drawing.Point(398, 531);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(112, 23);
			this.btnSave.TabIndex = 6;
			this.btnSave.Text = "&Save";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.BackColor = System.Drawing.SystemColors.Control;
			this.btnClose.Location = new System.Drawing.Point(532, 531);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(112, 23);
			this.btnClose.TabIndex = 7;
			this.btnClose.Text = "&Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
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
			this.dgvDvsList.Location = new System.Drawing.Point(19, 12);
			this.dgvDvsList.MultiSelect = false;
			this.dgvDvsList.Name = "dgvDvsList";
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.SlateBlue;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvDvsList.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dgvDvsList.RowTemplate.Height = 18;
			this.dgvDvsList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvDvsList.Size = new System.Drawing.Size(554, 136);
			this.dgvDvsList.TabIndex = 10;
			// 
			// colDeviceTitle
			// 
			this.colDeviceTitle.DataPropertyName = "DEVICE_TITLE";
			this.colDeviceTitle.HeaderText = "Name";
			this.colDeviceTitle.Name = "colDeviceTitle";
			this.colDeviceTitle.ReadOnly = true;
			this.colDeviceTitle.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colDeviceTitle.Width = 170;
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
			this.colGroupName.Width = 150;
			// 
			// frmScheduler
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(185)))), ((int)(((byte)(200)))));
			this.ClientSize = new System.Drawing.Size(761, 560);
			this.Controls.Add(this.dgvDvsList);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnUndo);
			this.Controls.Add(this.btnDuplicate);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.chkDisableSchedule);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmScheduler";
			this.RightToLeftLayout = true;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Recording Scheduler";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmScheduler_FormClosing);
			this.Load += new System.EventHandler(this.frmScheduler_Load);
			this.groupBox1.ResumeLayout(false);
			this.gbxPmyEventModeOpts.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.gbxSecEventModeOpts.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvDvsList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void frmScheduler_Load(object sender, System.EventArgs e)
		{
			// Closing from Load when there are no devices leaves nothing to edit. FormClosing
			// still runs, so its RejectChanges calls need ds to be set.
			if (ds==null || dv.Count==0)
			{
				this.Close();
				return;
			}

			// Runs before any channel is loaded, so the scheduler control has its saved mode and
			// span before the channel's ranges are cleared and filled.
			LoadInitScheduleSettings();

			// 將WORK_DEVICE來轉成pre-sort的DataSet
			dsTempTables.DVS_LISTDataTable list = FillDevListTable();
			// The sort is applied to a view of a separate table, so WORK_DEVICE's own default view
			// is not re-sorted.
			DataView v = list.DefaultView;
			// Orders by group order, then by channel order within the group. Devices whose group
			// is not found get GROUP_SORT 0, so they sort first.
			v.Sort = "GROUP_SORT,CH_SORT";
			// With auto-generation off, only the three designer columns appear, bound by
			// DataPropertyName. CHANNEL_ID and the sort keys stay hidden.
			this.dgvDvsList.AutoGenerateColumns = false;
			this.dgvDvsList.DataSource = v;
			if (dgvDvsList.Rows.Count>0)
			{
				this.dgvDvsList.Rows[0].Selected = true;
				// The grid is bound to the sorted view, so a grid row index is also an index into
				// v. That is how the channel ID is read back.
				this.m_CurrectChannelID = Convert.ToInt32(v[dgvDvsList.CurrentRow.Index]["CHANNEL_ID"]);
			}

			// If no grid row exists, channel 0 is looked up, and an unknown channel leaves the
			// controls at their designer defaults.
			LoadDeviceScheduleSetting(m_CurrectChannelID);

			// Hooked only after the first row is selected and loaded. Otherwise, RowEnter events
			// raised while binding would write the default controls into the row of
			// m_CurrectChannelID before any channel was loaded.
			this.dgvDvsList.RowEnter += new DataGridViewCellEventHandler(dgvDvsList_RowEnter);
		}

		private void frmScheduler_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Throws away unsaved edits on every channel, so other users of the shared dataset
			// never see pending changes.
			ds.SCHEDULER.RejectChanges();
			this.ds.WORK_DEVICE.RejectChanges();
			// Stores the scheduler's current selection mode and week span as the defaults read by
			// LoadInitScheduleSettings on the next open.
			UpdInitScheduleSettings();
		}

		/// <summary>
		/// Builds one DVS_LIST row per WORK_DEVICE row for the grid to bind to. Each row adds the
		/// group's GROUP_SORT, looked up by group name. For example, a device in a group with
		/// GROUP_SORT 2 and CH_SORT 1 sorts after every device in a group with GROUP_SORT 1.
		/// </summary>
		dsTempTables.DVS_LISTDataTable FillDevListTable()
		{
			dsTempTables.DVS_LISTDataTable r = new dsTempTables.DVS_LISTDataTable();
			foreach(dsSetting.WORK_DEVICERow w in ds.WORK_DEVICE)
			{
				int groupSort = 0;
				// 取得該裝置的群組
				dsSetting.DEVICE_GROUPRow g = ds.DEVICE_GROUP.FindByGROUP_NAME(w.GROUP_NAME);
				// An unknown group leaves groupSort at 0.
				if (g!=null)
				{
					groupSort = g.GROUP_SORT;
				}
				// 將該裝置的資料插入DataTable
				DataRow row = r.NewRow();
				row["CHANNEL_ID"] = w.CHANNEL_ID;
				row["GROUP_NAME"] = w.GROUP_NAME;
				row["CH_SORT"] = w.CH_SORT;
				row["IP_ADDR"] = w.IP_ADDR;
				row["DEVICE_TITLE"] = w.DEVICE_TITLE;
				row["GROUP_SORT"] = groupSort;
				r.Rows.Add(row);
			}
			
			return r;
		}

		/// <summary>
		/// e.RowIndex is used as an index into the bound DataView, the same mapping Load relies on.
		/// Re-entering the row already shown does nothing.
		/// </summary>
		private void dgvDvsList_RowEnter(object sender, DataGridViewCellEventArgs e)
		{
			int oldCID = m_CurrectChannelID;
			DataView list = (DataView)dgvDvsList.DataSource;
			m_CurrectChannelID = Convert.ToInt32(list[e.RowIndex]["CHANNEL_ID"]);
			// The controls are written back to the old channel before the new one is loaded.
			// Swapping these steps would lose the old channel's edits.
			if (m_CurrectChannelID!=oldCID)
			{
				UpdateDeviceScheduleSetting(oldCID);
				LoadDeviceScheduleSetting(m_CurrectChannelID);
			}
		}

		/// <summary>
		/// Restores the selection mode and week span that were last used, which
		/// UpdInitScheduleSettings saves on close.
		/// </summary>
		private void LoadInitScheduleSettings()
		{
			// Tick on Scheduler
			ZalviTec.FormatScheduler.SelectScheduleMode mode = 
				(ZalviTec.FormatScheduler.SelectScheduleMode)StaticData.DefScheduleSelMode;
			// The stored day numbers are cast straight to DayOfWeek, where 0 is Sunday and 6 is
			// Saturday.
			DayOfWeek beginDay = (DayOfWeek)StaticData.DefScheduleBeginDay;
			int beginHour = StaticData.DefScheduleBeginHour;
			int beginMinute = StaticData.DefScheduleBeginMinute;
			DayOfWeek endDay = (DayOfWeek)StaticData.DefScheduleEndDay;
			int endHour = StaticData.DefScheduleEndHour;
			int endMinute = StaticData.DefScheduleEndMinute;
			ZalviTec.WeeklySet w = new ZalviTec.WeeklySet(
				beginDay,beginHour,beginMinute,
				endDay,endHour,endMinute);
			this.formatScheduler1.initSchedulerUI(mode,w);
		}

		/// <summary>
		/// The reverse of LoadInitScheduleSettings. It reads the scheduler control's current mode
		/// and week span and narrows each value to short for SaveSystemSetData.
		/// </summary>
		private void UpdInitScheduleSettings()
		{
			ZalviTec.WeeklySet w = this.formatScheduler1.GetCurrectUIAboutSelectWeeklySet();
			int mode = (int)this.formatScheduler1.GetCurrentUIAboutSelectScheduleMode();
			short beginDay = (short)w.BeginDayOfWeek;
			short beginHour = (short)w.BeginHour;
			short beginMinute = (short)w.BeginMinute;
			short endDay = (short)w.EndDayOfWeek;
			short endHour = (short)w.EndHour;
			short endMinute = (short)w.EndMinute;
			StaticData.SaveSystemSetData((short)mode, 
				beginDay, beginHour, beginMinute,
				endDay, endHour, endMinute);
		}

		/// <summary>
		/// Fills every control from the channel's WORK_DEVICE row and SCHEDULER rows. A channel ID
		/// with no matching row leaves the controls as they were.
		/// </summary>
		private void LoadDeviceScheduleSetting(int channelID)
		{
			// 讀取目前選取的Device到UI控制項上
			// 讀取WORK_DEVICE在UI上
			dsSetting.WORK_DEVICERow device = this.ds.WORK_DEVICE.FindByCHANNEL_ID(channelID);
			if (device!=null)
			{
				this.chkDisableSchedule.Checked = device.SCH_DISABLE;
				// Primary mode 0 means continuous. Any other value is treated as event mode.
				if (device.SCH_PMY_REC_MODE==0)
				{
					this.rdoPmyContinuousMode.Checked = true;
					this.gbxPmyEventModeOpts.Enabled = false;
				}
				else
				{
					this.rdoPmyEventMode.Checked = true;
					this.gbxPmyEventModeOpts.Enabled = true;
				}
				// Set after the radio buttons on purpose, because their CheckedChanged handlers
				// reset these boxes. Setting the stored flags last makes them win.
				this.chkPmyMotionAlarmRec.Checked = device.SCH_PMY_MOTION_REC;
				this.chkPmySensorAlarmRec.Checked = device.SCH_PMY_SENSOR_REC;

				// Secondary mode: 0 is disabled, 1 is continuous, anything else is event mode.
				// UpdateDeviceScheduleSetting writes 2 for event mode.
				if (device.SCH_SEC_REC_MODE==0)
				{
					this.rdoSecDisable.Checked = true;
					this.gbxSecEventModeOpts.Enabled = false;
				}
				else if (device.SCH_SEC_REC_MODE==1)
				{
					this.rdoSecContinuousMode.Checked = true;
					this.gbxSecEventModeOpts.Enabled = false;
				}
				else
				{
					this.rdoSecEventMode.Checked = true;
					this.gbxSecEventModeOpts.Enabled = true;
				}

				this.chkSecMotionAlarmRec.Checked = device.SCH_SEC_MOTION_REC;
				this.chkSecSensorAlarmRec.Checked = device.SCH_SEC_SENSOR_REC;

				// 讀取SCHEDULER在UI上
				this.formatScheduler1.ClearSettings();
				// DataTable.Select skips rows marked deleted by default, so ranges removed in
				// UpdateDeviceScheduleSetting but not yet saved are not shown.
				DataRow[] sceRows = this.ds.SCHEDULER.Select("CHANNEL_ID =" + channelID.ToString());
				// One WeeklySet per matching row. A channel with no rows passes an empty array to
				// LoadSettings.
				ZalviTec.WeeklySet[] ws = new ZalviTec.WeeklySet[sceRows.Length];
				for (int i=0;i<=sceRows.Length-1;i++)
				{
					DataRow row = sceRows[i];
					// The columns hold boxed shorts, so each value is unboxed as short first and
					// only then converted to DayOfWeek or int.
					DayOfWeek beginDay = (DayOfWeek)(short)row["BEGIN_DAY"];
					int beginHour = (short)row["BEGIN_HOUR"];
					int beginMinute = (short)row["BEGIN_MINUTE"];
					DayOfWeek endDay = (DayOfWeek)(short)row["END_DAY"];
					int endHour = (short)row["END_HOUR"];
					int endMinute = (short)row["END_MINUTE"];
					ws[i] = new ZalviTec.WeeklySet(beginDay,beginHour,beginMinute,
						endDay,endHour,endMinute);
				}
				this.formatScheduler1.LoadSettings(ws);
			}
		}

		/// <summary>
		/// Writes the current controls into the given channel's device row and replaces all of its
		/// SCHEDULER rows with the scheduler control's ranges. Duplicate calls it for other
		/// channels, so the controls need not show that channel. An unknown channel ID changes
		/// nothing.
		/// </summary>
		private void UpdateDeviceScheduleSetting(int channelID)
		{
			//讀取目前選取的Device先從WORK_DEVICE的UI上更新
			dsSetting.WORK_DEVICERow device = ds.WORK_DEVICE.FindByCHANNEL_ID(channelID);
			if (device!=null)
			{
				device.SCH_DISABLE = this.chkDisableSchedule.Checked;
				// Any state other than Continuous is stored as 1, the value Load treats as event
				// mode.
				if (this.rdoPmyContinuousMode.Checked) 
					device.SCH_PMY_REC_MODE = 0;
				else
					device.SCH_PMY_REC_MODE = 1;
				device.SCH_PMY_MOTION_REC = this.chkPmyMotionAlarmRec.Checked;
				device.SCH_PMY_SENSOR_REC = this.chkPmySensorAlarmRec.Checked;
				if (this.rdoSecDisable.Checked)
					device.SCH_SEC_REC_MODE = 0;
				else if(this.rdoSecContinuousMode.Checked)
					device.SCH_SEC_REC_MODE = 1;
				else
					device.SCH_SEC_REC_MODE = 2;
				device.SCH_SEC_MOTION_REC = this.chkSecMotionAlarmRec.Checked;
				device.SCH_SEC_SENSOR_REC = this.chkSecSensorAlarmRec.Checked;

				// 先刪除所有相關的scheduler
				DataRow[] sceRows = ds.SCHEDULER.Select("CHANNEL_ID =" + channelID.ToString());
				for (int i=0;i<=sceRows.Length-1;i++)
				{
					DataRow row = sceRows[i];
					row.Delete();
				}

				// 讀取SCHEDULER在UI上
				ZalviTec.WeeklySet[] ws = this.formatScheduler1.GetSettings();
				// A null result leaves the channel with no ranges, since its old rows are already
				// deleted.
				if (ws!=null)
				{
					for (int i=0;i<=ws.Length-1;i++)
					{
						ZalviTec.WeeklySet w = ws[i];
						short beginDay = (short) w.BeginDayOfWeek;
						short beginHour = (short)w.BeginHour;
						short beginMinute = (short)w.BeginMinute;
						short endDay = (short) w.EndDayOfWeek;
						short endHour = (short) w.EndHour;
						short endMinute = (short) w.EndMinute;
						// Adding each range through the parent device row sets the SCHEDULER row's
						// link to this channel.
						dsSetting.WORK_DEVICERow rowDevice = ds.WORK_DEVICE.FindByCHANNEL_ID(channelID);
						ds.SCHEDULER.AddSCHEDULERRow(rowDevice,
							beginDay,beginHour,beginMinute,
							endDay,endHour,endMinute);
					}
				}
			}
		}

		/// <summary>
		/// Reverts every channel's unsaved changes, including those made by Duplicate, and not only
		/// the selected channel's.
		/// </summary>
		private void btnUndo_Click(object sender, System.EventArgs e)
		{
			this.ds.SCHEDULER.RejectChanges();
			this.ds.WORK_DEVICE.RejectChanges();
			// Only the channel on screen is reloaded. Other channels show their reverted rows when
			// their grid row is entered.
			LoadDeviceScheduleSetting(m_CurrectChannelID);
		}

		/// <summary>
		/// Clears only the ranges in the scheduler control. The dataset keeps its ranges until the
		/// next write-back for this channel.
		/// </summary>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			formatScheduler1.ClearSettings();
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// The visible channel's edits are only in the controls until a row change, so they are
			// written to the dataset before saving.
			UpdateDeviceScheduleSetting(m_CurrectChannelID);
			// Called after the write-back, so the on-screen channel's edits are part of what the
			// manager saves.
			dvsManager.SaveDevices(true);
			this.Cursor = Cursors.Default;
			MessageBox.Show(ISResource.commonWord_SettingsSaved,StaticData.INISettings.AppProductLongName,
				MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Goes through FormClosing like any other close, so unsaved edits are rejected there.
			this.Close();
		}
		
		// 將目前的UI設定copy到所有其它裝置上
		private void btnDuplicate_Click(object sender, System.EventArgs e)
		{
			// Copies the controls, not the stored row, onto every other channel. The copies stay
			// unsaved until Save and can be reverted by Undo.
			DialogResult result = MessageBox.Show(
				ISResource.frmSchedulerU01,
				StaticData.INISettings.AppProductLongName,
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Asterisk);
			if (result == DialogResult.OK)
			{
				// The current channel is left out of the filter. Its dataset rows still hold what
				// was last written, not necessarily what the controls show.
				DataRow[] rows = this.ds.WORK_DEVICE.Select("CHANNEL_ID <> " + this.m_CurrectChannelID.ToString());
				for (int i=0;i<=rows.Length-1;i++)
				{
					// Each call reads the same controls, so all other channels get identical flags
					// and ranges. With channels 1, 2 and 3 and channel 2 on screen, channels 1 and
					// 3 are overwritten.
					UpdateDeviceScheduleSetting((int)rows[i]["CHANNEL_ID"]);
				}
			}
		}

		/// <summary>
		/// Only the Continuous radio has a handler. Because it fires both when checked and when
		/// unchecked, switching to event mode lands in the else branch, which turns both alarm
		/// triggers on.
		/// </summary>
		private void rdoPmyContinuousMode_CheckedChanged(object sender, System.EventArgs e)
		{
			// Also runs when LoadDeviceScheduleSetting sets the radios, which is why that method
			// sets the alarm boxes afterwards.
			if (rdoPmyContinuousMode.Checked)
			{
				this.gbxPmyEventModeOpts.Enabled = false;
				this.chkPmyMotionAlarmRec.Checked = false;
				this.chkPmySensorAlarmRec.Checked = false;
			}
			else
			{
				this.gbxPmyEventModeOpts.Enabled = true;
				this.chkPmyMotionAlarmRec.Checked = true;
				this.chkPmySensorAlarmRec.Checked = true;
			}
		}

		/// <summary>
		/// The secondary event radio has no handler of its own. Entering or leaving event mode is
		/// seen here and in rdoSecContinuousMode_CheckedChanged when the other radios change, so
		/// both check rdoSecEventMode directly.
		/// </summary>
		private void rdoSecDisable_CheckedChanged(object sender, System.EventArgs e)
		{
			// For example, switching from Disable to Event raises only this handler (Disable
			// unchecked), which enables the options. Switching from Disable to Continuous raises
			// both handlers, and each one disables them.
			if (this.rdoSecEventMode.Checked)
			{
				this.gbxSecEventModeOpts.Enabled = true;
				this.chkSecMotionAlarmRec.Checked = true;
				this.chkSecSensorAlarmRec.Checked = true;
			}
			else
			{
				this.gbxSecEventModeOpts.Enabled = false;
				this.chkSecMotionAlarmRec.Checked = false;
				this.chkSecSensorAlarmRec.Checked = false;
			}
		}

		/// <summary>
		/// Same body as rdoSecDisable_CheckedChanged. Switching from Continuous to Event reaches
		/// event mode only through this handler.
		/// </summary>
		private void rdoSecContinuousMode_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rdoSecEventMode.Checked)
			{
				this.gbxSecEventModeOpts.Enabled = true;
				this.chkSecMotionAlarmRec.Checked = true;
				this.chkSecSensorAlarmRec.Checked = true;
			}
			else
			{
				this.gbxSecEventModeOpts.Enabled = false;
				this.chkSecMotionAlarmRec.Checked = false;
				this.chkSecSensorAlarmRec.Checked = false;
			}
		}

		/// <summary>
		/// In event mode at least one trigger must stay on. Unchecking the last one re-checks the
		/// other, for example clearing Motion while Sensor is already clear re-checks Sensor.
		/// </summary>
		private void chkPmyMotionAlarmRec_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!chkPmyMotionAlarmRec.Checked && !chkPmySensorAlarmRec.Checked)
			{
				// The rule applies only in event mode. In continuous mode the mode handler itself
				// clears both boxes.
				if (rdoPmyEventMode.Checked)
					chkPmySensorAlarmRec.Checked = true;
			}
		}

		private void chkPmySensorAlarmRec_CheckedChanged(object sender, System.EventArgs e)
		{
			// Mirror of the motion handler. Re-checking Motion raises that handler, which finds a
			// box checked and stops, so the two handlers do not loop.
			if (!chkPmySensorAlarmRec.Checked && !chkPmyMotionAlarmRec.Checked)
			{
				if (rdoPmyEventMode.Checked)
					chkPmyMotionAlarmRec.Checked = true;
			}
		}

		private void chkSecMotionAlarmRec_CheckedChanged(object sender, System.EventArgs e)
		{
			// The same at-least-one rule for the secondary schedule, keyed on rdoSecEventMode.
			if (!chkSecMotionAlarmRec.Checked && !chkSecSensorAlarmRec.Checked)
			{
				if (rdoSecEventMode.Checked)
					chkSecSensorAlarmRec.Checked = true;
			}
		}

		private void chkSecSensorAlarmRec_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!chkSecSensorAlarmRec.Checked && !chkSecMotionAlarmRec.Checked)
			{
				if (rdoSecEventMode.Checked)
					chkSecMotionAlarmRec.Checked = true;
			}
		}

		private void btnScheduleData_Click(object sender, EventArgs e)
		{
			// Writes the controls into the dataset first so the current edits are in the dataset
			// before the list dialog opens.
			UpdateDeviceScheduleSetting(m_CurrectChannelID);
			// Only the channel ID is passed, and the dialog is modal, so this form waits until it
			// closes.
			frmScheduleDataList ScheduleDataList = new frmScheduleDataList(this.m_CurrectChannelID);
			ScheduleDataList.ShowDialog();
		}
	}
}
