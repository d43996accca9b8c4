namespace IPSurveillance.Forms.SystemSettings.Parts
{
    partial class ucChannelPromptSet
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.dgvCHPrompt = new System.Windows.Forms.DataGridView();
            this.colDeviceTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIPAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGroupName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMotionBuzzer = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colSensorBuzzer = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colAlarmFocus = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCHPrompt)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(709, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Choose whether to allow a channel prompt that a specify device has triggered a event.";
            // 
            // dgvCHPrompt
            // 
            this.dgvCHPrompt.AllowUserToAddRows = false;
            this.dgvCHPrompt.AllowUserToDeleteRows = false;
            this.dgvCHPrompt.AllowUserToOrderColumns = true;
            this.dgvCHPrompt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dgvCHPrompt.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCHPrompt.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDeviceTitle,
            this.colIPAddress,
            this.colGroupName,
            this.colMotionBuzzer,
            this.colSensorBuzzer,
            this.colAlarmFocus});
            this.dgvCHPrompt.Location = new System.Drawing.Point(12, 41);
            this.dgvCHPrompt.MultiSelect = false;
            this.dgvCHPrompt.Name = "dgvCHPrompt";
            this.dgvCHPrompt.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvCHPrompt.Size = new System.Drawing.Size(696, 297);
            this.dgvCHPrompt.TabIndex = 1;
            this.dgvCHPrompt.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvCHPrompt_CurrentCellDirtyStateChanged);
            this.dgvCHPrompt.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCHPrompt_CurrentCellDirtyStateChanged);
            // 
            // colDeviceTitle
            // 
            this.colDeviceTitle.DataPropertyName = "DEVICE_TITLE";
            this.colDeviceTitle.HeaderText = "Name";
            this.colDeviceTitle.Name = "colDeviceTitle";
            this.colDeviceTitle.ReadOnly = true;
            // 
            // colIPAddress
            // 
            this.colIPAddress.DataPropertyName = "IP_ADDR";
            this.colIPAddress.HeaderText = "IP Address";
            this.colIPAddress.Name = "colIPAddress";
            this.colIPAddress.ReadOnly = true;
            this.colIPAddress.Width = 110;
            // 
            // colGroupName
            // 
            this.colGroupName.DataPropertyName = "GROUP_NAME";
            this.colGroupName.HeaderText = "Group Name";
            this.colGroupName.Name = "colGroupName";
            this.colGroupName.ReadOnly = true;
            this.colGroupName.Width = 120;
            // 
            // colMotionBuzzer
            // 
            this.colMotionBuzzer.DataPropertyName = "MOTION_BUZZER";
            this.colMotionBuzzer.HeaderText = "Motion Buzzer";
            this.colMotionBuzzer.Name = "colMotionBuzzer";
            this.colMotionBuzzer.Width = 110;
            // 
            // colSensorBuzzer
            // 
            this.colSensorBuzzer.DataPropertyName = "SENSOR_BUZZER";
            this.colSensorBuzzer.HeaderText = "Sensor Buzzer";
            this.colSensorBuzzer.Name = "colSensorBuzzer";
            this.colSensorBuzzer.Width = 110;
            // 
            // colAlarmFocus
            // 
            this.colAlarmFocus.DataPropertyName = "ALARM_FOCUS";
            this.colAlarmFocus.HeaderText = "Alarm Focus123213";
            this.colAlarmFocus.Name = "colAlarmFocus";
            this.colAlarmFocus.Width = 110;
            // 
            // ucChannelPromptSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dgvCHPrompt);
            this.Name = "ucChannelPromptSet";
            this.Size = new System.Drawing.Size(720, 350);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCHPrompt)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dgvCHPrompt;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDeviceTitle;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIPAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGroupName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colMotionBuzzer;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colSensorBuzzer;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colAlarmFocus;
    }
}
