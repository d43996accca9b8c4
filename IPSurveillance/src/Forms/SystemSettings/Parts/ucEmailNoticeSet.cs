/*
 * A settings panel for e-mail event notices: it shows the SMTP server, the recipient address, the
 * attachment count and per-channel notice flags, and tracks edits to them. LoadData fills the
 * controls from StaticData and builds a sorted copy of the device rows. Change tracking is
 * detached while it fills and reattached afterwards, so filling the controls does not itself set
 * the change flags. Each edit sets one of two flags and raises onValueChanged, and SaveChanges
 * writes back only the parts whose flag is set. LoadData must run before SaveChanges, because ds,
 * dvsManager and tblNotice are assigned there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Net;
using System.Net.Mail;
using IPSurveillance.Devices;
using IPSurveillance.Utils;

namespace IPSurveillance.Forms.SystemSettings.Parts {
    public class ucEmailNoticeSet : UserControl {

        private IContainer components = null;
        private Label label1;
        private Label label3;
        private Label label2;
        private Label label4;
        private TextBox txtSmtpServer;
        private TextBox txtEmailAddress;
        private Button btnAdvanced;
        private Label label5;
        private Label label6;
        private DataGridViewTextBoxColumn colDeviceTitle;
        private DataGridViewTextBoxColumn colIPAddress;
        private DataGridViewTextBoxColumn colGroupName;
        private DataGridViewCheckBoxColumn colMotionBuzzer;
        private DataGridViewCheckBoxColumn colSensorBuzzer;
        private DataGridViewCheckBoxColumn colAlarmFocus;
        private DataGridView dgvEmailEvent;
        private Label label7;
        private ComboBox cboAttatchedFile;
        private Button btnTestSettings;
        /// <summary> 
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 구성 요소 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSmtpServer = new System.Windows.Forms.TextBox();
            this.txtEmailAddress = new System.Windows.Forms.TextBox();
            this.btnAdvanced = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.dgvEmailEvent = new System.Windows.Forms.DataGridView();
            this.colDeviceTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIPAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGroupName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMotionBuzzer = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colSensorBuzzer = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colAlarmFocus = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.label7 = new System.Windows.Forms.Label();
            this.cboAttatchedFile = new System.Windows.Forms.ComboBox();
            this.btnTestSettings = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEmailEvent)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(9, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(164, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Outgoing Server Settings";
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label3.Location = new System.Drawing.Point(9, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(699, 24);
            this.label3.TabIndex = 81;
            this.label3.Text = "__________________________________________________________________________________" +
                "________________________________________________";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(232, 18);
            this.label2.TabIndex = 82;
            this.label2.Text = "Outgoing Mail Server (SMTP) :";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(15, 83);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(229, 17);
            this.label4.TabIndex = 83;
            this.label4.Text = "Email Address :";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtSmtpServer
            // 
            this.txtSmtpServer.Location = new System.Drawing.Point(250, 49);
            this.txtSmtpServer.MaxLength = 50;
            this.txtSmtpServer.Name = "txtSmtpServer";
            this.txtSmtpServer.Size = new System.Drawing.Size(181, 20);
            this.txtSmtpServer.TabIndex = 0;
            
            // 
            // txtEmailAddress
            // 
            this.txtEmailAddress.Location = new System.Drawing.Point(250, 80);
            this.txtEmailAddress.MaxLength = 128;
            this.txtEmailAddress.Name = "txtEmailAddress";
            this.txtEmailAddress.Size = new System.Drawing.Size(181, 20);
            this.txtEmailAddress.TabIndex = 1;
            // 
            // btnAdvanced
            // 
            this.btnAdvanced.Location = new System.Drawing.Point(437, 47);
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.Size = new System.Drawing.Size(148, 24);
            this.btnAdvanced.TabIndex = 86;
            this.btnAdvanced.Text = "Authentication...";
            this.btnAdvanced.UseVisualStyleBackColor = true;
            this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(9, 152);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(178, 14);
            this.label5.TabIndex = 87;
            this.label5.Text = "Enable Event Send Via Email";
            // 
            // label6
            // 
            this.label6.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label6.Location = new System.Drawing.Point(9, 157);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(699, 18);
            this.label6.TabIndex = 88;
            this.label6.Text = "__________________________________________________________________________________" +
                "________________________________________________";
            // 
            // dgvEmailEvent
            // 
            this.dgvEmailEvent.AllowUserToAddRows = false;
            this.dgvEmailEvent.AllowUserToDeleteRows = false;
            this.dgvEmailEvent.AllowUserToOrderColumns = true;
            this.dgvEmailEvent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvEmailEvent.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEmailEvent.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDeviceTitle,
            this.colIPAddress,
            this.colGroupName,
            this.colMotionBuzzer,
            this.colSensorBuzzer,
            this.colAlarmFocus});
            this.dgvEmailEvent.Location = new System.Drawing.Point(12, 178);
            this.dgvEmailEvent.MultiSelect = false;
            this.dgvEmailEvent.Name = "dgvEmailEvent";
            this.dgvEmailEvent.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvEmailEvent.Size = new System.Drawing.Size(705, 245);
            this.dgvEmailEvent.TabIndex = 3;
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
            this.colIPAddress.Width = 120;
            // 
            // colGroupName
            // 
            this.colGroupName.DataPropertyName = "GROUP_NAME";
            this.colGroupName.HeaderText = "Group Name";
            this.colGroupName.Name = "colGroupName";
            this.colGroupName.ReadOnly = true;
            this.colGroupName.Width = 110;
            // 
            // colMotionBuzzer
            // 
            this.colMotionBuzzer.DataPropertyName = "EMAIL_MOTION";
            this.colMotionBuzzer.HeaderText = "Motion Alarm";
            this.colMotionBuzzer.Name = "colMotionBuzzer";
            this.colMotionBuzzer.Width = 120;
            // 
            // colSensorBuzzer
            // 
            this.colSensorBuzzer.DataPropertyName = "EMAIL_SENSOR";
            this.colSensorBuzzer.HeaderText = "Sensor Alarm";
            this.colSensorBuzzer.Name = "colSensorBuzzer";
            this.colSensorBuzzer.Width = 110;
            // 
            // colAlarmFocus
            // 
            this.colAlarmFocus.DataPropertyName = "EMAIL_FULL";
            this.colAlarmFocus.HeaderText = "Disk Full";
            this.colAlarmFocus.Name = "colAlarmFocus";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(18, 114);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(226, 18);
            this.label7.TabIndex = 90;
            this.label7.Text = "Attatched File Numbers :";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboAttatchedFile
            // 
            this.cboAttatchedFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAttatchedFile.FormattingEnabled = true;
            this.cboAttatchedFile.Location = new System.Drawing.Point(250, 111);
            this.cboAttatchedFile.Name = "cboAttatchedFile";
            this.cboAttatchedFile.Size = new System.Drawing.Size(74, 21);
            this.cboAttatchedFile.TabIndex = 2;
            
            // 
            // btnTestSettings
            // 
            this.btnTestSettings.Location = new System.Drawing.Point(437, 80);
            this.btnTestSettings.Name = "btnTestSettings";
            this.btnTestSettings.Size = new System.Drawing.Size(148, 24);
            this.btnTestSettings.TabIndex = 91;
            this.btnTestSettings.Text = "Test Settings";
            this.btnTestSettings.UseVisualStyleBackColor = true;
            this.btnTestSettings.Click += new System.EventHandler(this.btnTestSettings_Click);
            // 
            // ucEmailNoticeSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnTestSettings);
            this.Controls.Add(this.cboAttatchedFile);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.dgvEmailEvent);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnAdvanced);
            this.Controls.Add(this.txtEmailAddress);
            this.Controls.Add(this.txtSmtpServer);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label6);
            this.Name = "ucEmailNoticeSet";
            this.Size = new System.Drawing.Size(720, 426);
            ((System.ComponentModel.ISupportInitialize)(this.dgvEmailEvent)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region 이벤트 설정
        /// <summary>
        /// The signature matches EventHandler, and callers receive no extra data: OnValueChanged
        /// always passes an empty EventArgs.
        /// </summary>
        public delegate void ValueChangedCallBack( object sender, EventArgs e );
        public event ValueChangedCallBack onValueChanged;

        private void OnValueChanged()
        {
            // An event with no subscribers is null, and invoking it would throw
            // NullReferenceException.
            if( onValueChanged != null ) {
                EventArgs e = new EventArgs();
                onValueChanged( this, e );
            }

        }

        /// <summary>
        /// Both branches end with the handler subscribed, because += on a null delegate also works.
        /// Adding the same handler twice makes it run twice per change.
        /// </summary>
        public void AddOnValueChanged( ValueChangedCallBack handler )
        {
            if( onValueChanged == null ) {
                onValueChanged = new ValueChangedCallBack(handler);
            } else {
                onValueChanged += handler;
            }
        }

        /// <summary>
        /// Removing a handler that was never added leaves the invocation list unchanged.
        /// </summary>
        public void RemoveOnValueChanged( ValueChangedCallBack handler )
        {
            onValueChanged -= handler;
        }
        #endregion
        #region 생성자, 폼로더
        private bool bHasChanges1;                                                                              // txtSmtpServer, txtEmailAddress, ccbAttatchedFile의 설정값이 변경되었음을 나타냄
        private bool bHasChanges2;                                                                              // dgvEmailEvent의 설정값이 변경되었음을 나타냄
        /// <summary>
        /// These three values stay here until SaveChanges passes them to StaticData. Only
        /// btnAdvanced_Click changes them after load.
        /// </summary>
        private bool mSmtpRequireAuth;                                                                          // SMTP 서버의 인증필요 여부
        private string mSmtpUser;                                                                               // SMTP 서버의 인증 사용자 계정명
        private string mSmtpPwd;                                                                                // SMTP 서버의 인증 사용자 패스워드
        private DeviceManager dvsManager;                                                                       // 장치 관리자
        private dsSetting ds;                                                                                   // 데이터셋
        /// <summary>
        /// Working copy shown in the grid. After AcceptChanges its row states separate user edits
        /// from loaded values.
        /// </summary>
        private dsTempTables.CH_NOTICE_LISTDataTable tblNotice;

        /// <summary>
        /// InitializeRes must follow InitializeComponent, because it writes into the controls
        /// created there.
        /// </summary>
        public ucEmailNoticeSet()
        {
            InitializeComponent();
            InitializeRes();
        }

        private void InitializeRes()
        {
            label1.Text = ISResource.ucEmailNoticeSetI01;
            label2.Text = ISResource.ucEmailNoticeSetI02;
            label4.Text = ISResource.ucEmailNoticeSetI03;
            btnAdvanced.Text = ISResource.ucEmailNoticeSetI04;
            label5.Text = ISResource.ucEmailNoticeSetI05;
            label7.Text = ISResource.ucEmailNoticeSetI06;
            btnTestSettings.Text = ISResource.ucEmailNoticeSetI07;

            colDeviceTitle.HeaderText = ISResource.commonWord_Name;
            colGroupName.HeaderText = ISResource.commonWord_GroupName;
            colMotionBuzzer.HeaderText = ISResource.commonWord_MotionAlarm;
            colSensorBuzzer.HeaderText = ISResource.commonWord_SensorAlarm;
            colIPAddress.HeaderText = ISResource.commonWord_IPAddr;
            colAlarmFocus.HeaderText = ISResource.commonWord_DiskFull;
        }
        #endregion
        #region 공개 메서드
        // 데이터테이블의 정보를 입력하는 메서드
        public void LoadData()
        {
            // Detaching first keeps the Text and DataSource assignments below from setting
            // bHasChanges1. It also stops handlers from stacking when LoadData runs again, since
            // AddTrackEvent re-adds them at the end.
            RemoveTrackEvent();                                                                                 // 설정값 변경 추적 이벤트 제거
            // Attatched File Numbers 컨트롤 값 지정
            DataTable t = new DataTable("Attatched File Numbers");
            t.Columns.Add("Text", typeof(String));                                                              // 표시 문자열
            t.Columns.Add("Value", typeof(Int32));                                                              // 표시 값

            // Nine entries, 0 through 8, each with its number as display text and as Int32 value.
            for( Int32 i = 0; i <= 8; i++ ) {
                t.Rows.Add(i.ToString(), i);
            }
            cboAttatchedFile.DataSource = t;
            cboAttatchedFile.DisplayMember = "Text";
            cboAttatchedFile.ValueMember = "Value";

            // Selects the entry whose Value equals the stored count; for example, a stored 3
            // selects index 3. A stored value outside 0..8 matches nothing, and no index is set
            // here.
            for( Int32 i = 0; i <= cboAttatchedFile.Items.Count - 1; i++ ) {
                DataRowView r = (DataRowView) cboAttatchedFile.Items[i];
                if( StaticData.EventAttatchedFileNumbers == (Int32) r.Row["Value"] ) {
                    cboAttatchedFile.SelectedIndex = i;
                    break;
                }
            }
            

            // txtSmtpServer, txtEmailAddress 컨트롤 값 지정
            txtSmtpServer.Text = StaticData.EventSmtpServer;
            txtEmailAddress.Text = StaticData.EventEmailAddr;
            mSmtpRequireAuth = StaticData.SmtpRequireAuth;
            mSmtpUser = StaticData.SmtpUser;
            mSmtpPwd = StaticData.SmtpPwd;

            // dgvEmailEvent 초기화
            dvsManager = DeviceManager.GetInstance();
            // Shared dataset of the device manager; SaveChanges writes into its WORK_DEVICE rows.
            ds = dvsManager.GetDataSet();
            tblNotice = FillChNoticeTable();
            DataView v = tblNotice.DefaultView;
            // Ascending by group order, then by channel order. Devices whose group was not found
            // get GROUP_SORT 0 in FillChNoticeTable and so sort ahead of the others.
            v.Sort = "GROUP_SORT,CH_SORT";
            // Only the designer columns appear, bound through DataPropertyName, so CHANNEL_ID and
            // the sort columns stay hidden.
            dgvEmailEvent.AutoGenerateColumns = false;
            dgvEmailEvent.DataSource = v;
            AddTrackEvent();                                                                                // 설정값 변경 추적 이벤트 설정
        }

        // 설정 변경사항을 저장하는 메서드
        public void SaveChanges()
        {
            try {
                // 일반(이메일서버) 정보의 저장
                if( bHasChanges1 ) {
                    // The text values are saved trimmed. The Int32 cast needs an item to be
                    // selected in cboAttatchedFile.
                    StaticData.SaveSystemSetData(
                        txtSmtpServer.Text.Trim(),
                        txtEmailAddress.Text.Trim(),
                        (Int32) cboAttatchedFile.SelectedValue,
                        mSmtpRequireAuth,
                        mSmtpUser, mSmtpPwd
                        );
                    // The flag is cleared only after the save returns; if it throws, the flag
                    // stays set so a later call tries again.
                    bHasChanges1 = false;
                }

                // dgvEmailEvent 정보 저장
                if(bHasChanges2)
                {
                    // The clicked cell and its row are committed to the table first, so GetChanges sees them.
                    dgvEmailEvent.EndEdit();
                    // EndCurrentEdit on the binding manager ends the pending row-view edit, which
                    // is what writes the value into tblNotice.
                    dgvEmailEvent.BindingContext[dgvEmailEvent.DataSource].EndCurrentEdit();
                    // Returns only rows edited since FillChNoticeTable accepted the loaded rows.
                    // Null when a click changed no row (a click on a name cell).
                    DataTable tblChanges = tblNotice.GetChanges();
                    // The null test in the condition skips the loop when GetChanges found no
                    // edited rows.
                    for( Int32 i = 0; tblChanges != null && i <= tblChanges.Rows.Count - 1; i++ ) {
                        DataRow r = tblChanges.Rows[i];
                        // Rows are matched by CHANNEL_ID. A channel no longer present in
                        // WORK_DEVICE gives null and is skipped.
                        dsSetting.WORK_DEVICERow r2 = ds.WORK_DEVICE.FindByCHANNEL_ID((Int32) r["CHANNEL_ID"]);
                        if( r2 != null ) {
                            r2.EMAIL_MOTION = (Boolean) r["EMAIL_MOTION"];
                            r2.EMAIL_SENSOR = (Boolean) r["EMAIL_SENSOR"];
                            r2.EMAIL_FULL = (Boolean) r["EMAIL_FULL"];
                        }
                    }

                    if( dvsManager != null ) {
                        dvsManager.SaveDevices(false);
                    }
                }
            }
            catch( OleDbException ex ) {
                throw ex;
            }
            catch( Exception ex ) {
                throw ex;
            }
        }
        #endregion
        #region 비공개 메서드
        // 테이블 뷰 Table 값 지정
        private dsTempTables.CH_NOTICE_LISTDataTable FillChNoticeTable()
        {
            // A new table is built on each call, so reloading discards unsaved grid edits.
            dsTempTables.CH_NOTICE_LISTDataTable t = new dsTempTables.CH_NOTICE_LISTDataTable();

            // Table 에 Row 를 추가하여 DataGridView 에 표시되게 합니다
            foreach( dsSetting.WORK_DEVICERow r in ds.WORK_DEVICE ) {
                // Stays 0 when the device's group name has no DEVICE_GROUP row.
                Int32 iGroupSort = 0;
                dsSetting.DEVICE_GROUPRow r1 = ds.DEVICE_GROUP.FindByGROUP_NAME(r.GROUP_NAME);
                if( r1 != null ) {
                    iGroupSort = r1.GROUP_SORT;
                }

                DataRow r2 = t.NewRow();
                r2["CHANNEL_ID"] = r.CHANNEL_ID;
                r2["GROUP_NAME"] = r.GROUP_NAME;
                r2["CH_SORT"] = r.CH_SORT;
                r2["IP_ADDR"] = r.IP_ADDR;
                r2["DEVICE_TITLE"] = r.DEVICE_TITLE;
                r2["GROUP_SORT"] = iGroupSort;
                r2["EMAIL_MOTION"] = r.EMAIL_MOTION;
                r2["EMAIL_SENSOR"] = r.EMAIL_SENSOR;
                r2["EMAIL_FULL"] = r.EMAIL_FULL;
                t.Rows.Add(r2);
            }
            // Marks every added row Unchanged. Without this, GetChanges would return all rows as
            // Added and SaveChanges would copy every row back.
            t.AcceptChanges();
            return t;
        }
        #endregion
        #region 공개 속성
        // 변경사항 여부
        public Boolean HasChanges
        {
            get {
                // True if either the server settings or the grid flags were changed.
                return bHasChanges1 || bHasChanges2;
            }
        }
        #endregion
        #region 이벤트 핸들러
        // 설정값 변경을 추적하기 위한 이벤트 추가하는 메서드
        private void AddTrackEvent()
        {
            txtSmtpServer.TextChanged += new EventHandler(ControlValue_Changed);
            txtEmailAddress.TextChanged += new EventHandler(ControlValue_Changed);
            // TextChanged on a drop-down list fires when the selected entry changes.
            cboAttatchedFile.TextChanged += new EventHandler(ControlValue_Changed);
            dgvEmailEvent.CurrentCellDirtyStateChanged += new EventHandler(dgvEmailEvent_CurrentCellDirtyStateChanged);
            // The same handler serves both events, because its EventArgs parameter accepts
            // DataGridViewCellEventArgs. One checkbox click can fire both events, which raises
            // onValueChanged twice.
            dgvEmailEvent.CellContentClick += new DataGridViewCellEventHandler(dgvEmailEvent_CurrentCellDirtyStateChanged);
           
        }

        // 설정값 변경을 추적하기 위한 이벤트 제거하는 메서드
        private void RemoveTrackEvent()
        {
            // A new delegate removes the earlier one, because delegates compare equal when their
            // target and method match.
            txtSmtpServer.TextChanged -= new EventHandler(ControlValue_Changed);
            txtEmailAddress.TextChanged -= new EventHandler(ControlValue_Changed);
            cboAttatchedFile.TextChanged -= new EventHandler(ControlValue_Changed);
            dgvEmailEvent.CurrentCellDirtyStateChanged -= new EventHandler(dgvEmailEvent_CurrentCellDirtyStateChanged);
            dgvEmailEvent.CellContentClick -= new DataGridViewCellEventHandler(dgvEmailEvent_CurrentCellDirtyStateChanged);
        }

        // txtSmtpServer, txtEmailAddress, ccbAttatchedFile의 설정값이 변경시 이벤트
        private void ControlValue_Changed(object sender, EventArgs e)
        {
            // onValueChanged is raised on every change, even when the flag is already set.
            bHasChanges1 = true;
            OnValueChanged();
        }

        // dgvEmailEvent의 설정값이 변경시 이벤트
        private void dgvEmailEvent_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Fires as soon as a cell is made dirty, for example when a checkbox is clicked, which
            // is before the value is committed to the row. Under Mono it is the content click.
            bHasChanges2 = true;
            OnValueChanged();
        }

        // btnAdvanced 컨트롤 클릭 이벤트
        private void btnAdvanced_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current values. The fields change only on OK with
            // HasChanged; Cancel leaves everything as it was.
            frmSmtpAuthentication frm = new frmSmtpAuthentication(mSmtpRequireAuth, mSmtpUser, mSmtpPwd);
            if( frm.ShowDialog() == DialogResult.OK && frm.HasChanged ) {
                mSmtpRequireAuth = frm.RequireAuth;
                mSmtpUser = frm.SmtpUser;
                mSmtpPwd = frm.SmtpPwd;
                bHasChanges1 = true;
                OnValueChanged();
            }
        }

        // btnTestSettings 컨트롤 클릭 이벤트
        private void btnTestSettings_Click(object sender, EventArgs e)
        {
            // The server is checked before the address, so only one error message is shown per
            // click.
            if( txtSmtpServer.Text.Trim() == "") {
                MessageBox.Show(ISResource.ucEmailNoticeSetU01,
                    ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if( txtEmailAddress.Text.Trim() == "" ) {
                MessageBox.Show(ISResource.ucEmailNoticeSetU02,
                    ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // SmtpClient 및 MailMessage 선언
            SmtpClient client = Notice.EmailNoticeWork.CreateSmtpClient(txtSmtpServer.Text.Trim());
            // The address serves as both sender and recipient, so the test mail goes to itself.
            MailMessage msg = new MailMessage(txtEmailAddress.Text.Trim(), txtEmailAddress.Text.Trim());

            // Email Header 및 Body 정의
            msg.Subject = ISResource.ucEmailNoticeSetU03;
            // The resource's format placeholder is filled with the product short name.
            msg.Body = String.Format(ISResource.ucEmailNoticeSetU04, StaticData.INISettings.AppProductShortName);

            // 인증필요
            if( mSmtpRequireAuth ) {
                // Credentials are set only when authentication is required; otherwise the client
                // keeps what CreateSmtpClient gave it.
                client.Credentials = new NetworkCredential(mSmtpUser, mSmtpPwd);
            }

            frmTestSettings frm = new frmTestSettings();
            // The test uses the unsaved text box values and the current auth fields, so it checks
            // edits before they are saved. Sending is left to frmTestSettings.
            frm.ShowDialog(client, msg, this);
        }
        #endregion

    }
}
