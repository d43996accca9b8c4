using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IPSurveillance.Forms
{
  public partial class frmSettings : System.Windows.Forms.Form
  {
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
      this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
      this.splitter2 = new System.Windows.Forms.Splitter();
      this.tblDvs = new System.Windows.Forms.TabControl();
      this.tpDvsPanel = new System.Windows.Forms.TabPage();
      this.lblPtzState = new System.Windows.Forms.Label();
      this.label21 = new System.Windows.Forms.Label();
      this.lblConnectMode = new System.Windows.Forms.Label();
      this.label20 = new System.Windows.Forms.Label();
      this.dm1 = new SolviRex.DivisionMonitor();
      this.gbAlarmProcess = new System.Windows.Forms.GroupBox();
      this.lblMotionBuzzer = new System.Windows.Forms.Label();
      this.lblDiskFullEmail = new System.Windows.Forms.Label();
      this.lblSensorEmail = new System.Windows.Forms.Label();
      this.lblMotionEmail = new System.Windows.Forms.Label();
      this.lblAlramFocus = new System.Windows.Forms.Label();
      this.lblSensorBuzzer = new System.Windows.Forms.Label();
      this.label24 = new System.Windows.Forms.Label();
      this.label23 = new System.Windows.Forms.Label();
      this.label22 = new System.Windows.Forms.Label();
      this.label17 = new System.Windows.Forms.Label();
      this.label16 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.gbScheduler = new System.Windows.Forms.GroupBox();
      this.label2 = new System.Windows.Forms.Label();
      this.chkDisableSchedule = new System.Windows.Forms.CheckBox();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.label15 = new System.Windows.Forms.Label();
      this.label13 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.rdoSecDisable = new System.Windows.Forms.RadioButton();
      this.gbxSecEventModeOpts = new System.Windows.Forms.GroupBox();
      this.label19 = new System.Windows.Forms.Label();
      this.label18 = new System.Windows.Forms.Label();
      this.chkSecMotionAlarmRec = new System.Windows.Forms.CheckBox();
      this.chkSecSensorAlarmRec = new System.Windows.Forms.CheckBox();
      this.rdoSecEventMode = new System.Windows.Forms.RadioButton();
      this.rdoSecContinuousMode = new System.Windows.Forms.RadioButton();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.btnScheduleData = new System.Windows.Forms.Button();
      this.label4 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.gbxPmyEventModeOpts = new System.Windows.Forms.GroupBox();
      this.chkPmyMotionAlarmRec = new System.Windows.Forms.CheckBox();
      this.chkPmySensorAlarmRec = new System.Windows.Forms.CheckBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.rdoPmyContinuousMode = new System.Windows.Forms.RadioButton();
      this.rdoPmyEventMode = new System.Windows.Forms.RadioButton();
      this.pictureBox7 = new System.Windows.Forms.PictureBox();
      this.gbDeviceRecording = new System.Windows.Forms.GroupBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.pbHdUsed = new Framework.Controls.XpProgressBar();
      this.label28 = new System.Windows.Forms.Label();
      this.lblUseQuota = new System.Windows.Forms.Label();
      this.label26 = new System.Windows.Forms.Label();
      this.label27 = new System.Windows.Forms.Label();
      this.label29 = new System.Windows.Forms.Label();
      this.lblFreeQuota = new System.Windows.Forms.Label();
      this.lblHdUsed = new System.Windows.Forms.Label();
      this.btnRec = new System.Windows.Forms.Button();
      this.ilst16x16 = new System.Windows.Forms.ImageList(this.components);
      this.gbRecMode = new System.Windows.Forms.GroupBox();
      this.rdoEventMode = new System.Windows.Forms.RadioButton();
      this.gbxEventModeOpts = new System.Windows.Forms.GroupBox();
      this.chkMotionAlarmRec = new System.Windows.Forms.CheckBox();
      this.chkSensorAlarmRec = new System.Windows.Forms.CheckBox();
      this.rdoContinuousMode = new System.Windows.Forms.RadioButton();
      this.pictureBox6 = new System.Windows.Forms.PictureBox();
      this.gbDvsInfo = new System.Windows.Forms.GroupBox();
      this.ipAdrControl = new System.Windows.Forms.TextBox();
      this.txtFormat = new System.Windows.Forms.TextBox();
      this.label14 = new System.Windows.Forms.Label();
      this.txtDeviceType = new System.Windows.Forms.TextBox();
      this.label11 = new System.Windows.Forms.Label();
      this.txtGroupName = new System.Windows.Forms.TextBox();
      this.label8 = new System.Windows.Forms.Label();
      this.label12 = new System.Windows.Forms.Label();
      this.txtPort = new System.Windows.Forms.TextBox();
      this.label9 = new System.Windows.Forms.Label();
      this.txtTitle = new System.Windows.Forms.TextBox();
      this.label10 = new System.Windows.Forms.Label();
      this.tpWebPage = new System.Windows.Forms.TabPage();
      this.axWebBrowser1 = new System.Windows.Forms.WebBrowser();
      this.pnlDvsLeft = new System.Windows.Forms.Panel();
      this.tvChannels = new System.Windows.Forms.TreeView();
      this.ilst21x16 = new System.Windows.Forms.ImageList(this.components);
      this.tbrDevices = new System.Windows.Forms.ToolStrip();
      this.tsbtnAddGroup = new System.Windows.Forms.ToolStripButton();
      this.tsbtnRemoveGroup = new System.Windows.Forms.ToolStripButton();
      this.tsbtnAddCamera = new System.Windows.Forms.ToolStripButton();
      this.tsbtnRemoveCamera = new System.Windows.Forms.ToolStripButton();
      this.tsbtnEditCamera = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.tsbtnDeviceSetting = new System.Windows.Forms.ToolStripButton();
      this.tsbtnSystemSettings = new System.Windows.Forms.ToolStripButton();
      this.cmDevice = new System.Windows.Forms.ContextMenu();
      this.miAddCamera = new System.Windows.Forms.MenuItem();
      this.miEditCamera = new System.Windows.Forms.MenuItem();
      this.miRemoveCamera = new System.Windows.Forms.MenuItem();
      this.miDeviceSetting = new System.Windows.Forms.MenuItem();
      this.miDeviceSP1 = new System.Windows.Forms.MenuItem();
      this.miMoveTopCam = new System.Windows.Forms.MenuItem();
      this.miMoveUpCam = new System.Windows.Forms.MenuItem();
      this.miMoveDownCam = new System.Windows.Forms.MenuItem();
      this.miMoveBottomCam = new System.Windows.Forms.MenuItem();
      this.miDeviceSP2 = new System.Windows.Forms.MenuItem();
      this.miMoveToPrevGroup = new System.Windows.Forms.MenuItem();
      this.miMoveToNextGroup = new System.Windows.Forms.MenuItem();
      this.miDeviceSP3 = new System.Windows.Forms.MenuItem();
      this.panel2 = new System.Windows.Forms.Panel();
      this.splitter1 = new System.Windows.Forms.Splitter();
      this.cmDisplayMode = new System.Windows.Forms.ContextMenu();
      this.miDisplayMode = new System.Windows.Forms.MenuItem();
      this.miDisplay1 = new System.Windows.Forms.MenuItem();
      this.miDisplay2 = new System.Windows.Forms.MenuItem();
      this.miDisplay3 = new System.Windows.Forms.MenuItem();
      this.miDisplay4 = new System.Windows.Forms.MenuItem();
      this.miDisplay5 = new System.Windows.Forms.MenuItem();
      this.miDisplay6 = new System.Windows.Forms.MenuItem();
      this.cmGroup = new System.Windows.Forms.ContextMenu();
      this.miAddGroup = new System.Windows.Forms.MenuItem();
      this.miRemoveGroup = new System.Windows.Forms.MenuItem();
      this.miEditGroup = new System.Windows.Forms.MenuItem();
      this.menuItem2 = new System.Windows.Forms.MenuItem();
      this.miGroupAddCamera = new System.Windows.Forms.MenuItem();
      this.miGroupRemoveCamera = new System.Windows.Forms.MenuItem();
      this.menuItem5 = new System.Windows.Forms.MenuItem();
      this.miMoveTopGroup = new System.Windows.Forms.MenuItem();
      this.miMoveUpGroup = new System.Windows.Forms.MenuItem();
      this.miMoveDownGroup = new System.Windows.Forms.MenuItem();
      this.miMoveBottomGroup = new System.Windows.Forms.MenuItem();
      this.menuItem4 = new System.Windows.Forms.MenuItem();
      this.tmrPer = new System.Windows.Forms.Timer(this.components);
      this.tbrMain = new System.Windows.Forms.ToolStrip();
      this.tsbtnLive = new System.Windows.Forms.ToolStripButton();
      this.tsbtnPlayback = new System.Windows.Forms.ToolStripButton();
      this.tsbtnSettings = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.tsbtnLock = new System.Windows.Forms.ToolStripButton();
      this.tsbtnLogout = new System.Windows.Forms.ToolStripButton();
      this.tsbtnTray = new System.Windows.Forms.ToolStripButton();
      this.tsbtnExit = new System.Windows.Forms.ToolStripButton();
      this.sbrSetting = new System.Windows.Forms.StatusStrip();
      this.tsslblGotoPreviousHS = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblOperation = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblDesc = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblVersionCaption = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblVersion = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblCpuCaption = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblCpu = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblRamCaption = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblRam = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblDiskCaption = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblDisk = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblFPSCaption = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblFPS = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblFlowRateCaption = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblFlowRate = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblDateTimeCaption = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblDateTime = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsslblGotoNextHS = new System.Windows.Forms.ToolStripStatusLabel();
      this.cmsSystemSettings = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.tmiGlobalSettings = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiEventNotification = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiRecordingSettings = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiScheduler = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiSeqViews = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiPtz = new System.Windows.Forms.ToolStripMenuItem();
      this.tmiAuthoritySetup = new System.Windows.Forms.ToolStripMenuItem();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
      this.tblDvs.SuspendLayout();
      this.tpDvsPanel.SuspendLayout();
      this.gbAlarmProcess.SuspendLayout();
      this.gbScheduler.SuspendLayout();
      this.groupBox4.SuspendLayout();
      this.gbxSecEventModeOpts.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.gbxPmyEventModeOpts.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
      this.gbDeviceRecording.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.gbRecMode.SuspendLayout();
      this.gbxEventModeOpts.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
      this.gbDvsInfo.SuspendLayout();
      this.tpWebPage.SuspendLayout();
      this.pnlDvsLeft.SuspendLayout();
      this.tbrDevices.SuspendLayout();
      this.panel2.SuspendLayout();
      this.tbrMain.SuspendLayout();
      this.sbrSetting.SuspendLayout();
      this.cmsSystemSettings.SuspendLayout();
      this.SuspendLayout();
      // 
      // errorProvider1
      // 
      this.errorProvider1.ContainerControl = this;
      // 
      // splitter2
      // 
      this.splitter2.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
      this.splitter2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.splitter2.Cursor = System.Windows.Forms.Cursors.Default;
      this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
      this.splitter2.Enabled = false;
      this.splitter2.Location = new System.Drawing.Point(0, 40);
      this.splitter2.Name = "splitter2";
      this.splitter2.Size = new System.Drawing.Size(804, 3);
      this.splitter2.TabIndex = 13;
      this.splitter2.TabStop = false;
      // 
      // tblDvs
      // 
      this.tblDvs.Controls.Add(this.tpDvsPanel);
      this.tblDvs.Controls.Add(this.tpWebPage);
      this.tblDvs.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tblDvs.ImageList = this.ilst16x16;
      this.tblDvs.Location = new System.Drawing.Point(232, 0);
      this.tblDvs.Name = "tblDvs";
      this.tblDvs.SelectedIndex = 0;
      this.tblDvs.Size = new System.Drawing.Size(570, 534);
      this.tblDvs.TabIndex = 0;
      this.tblDvs.SelectedIndexChanged += new System.EventHandler(this.tblDvs_SelectedIndexChanged);
      // 
      // tpDvsPanel
      // 
      this.tpDvsPanel.AutoScroll = true;
      this.tpDvsPanel.BackColor = System.Drawing.SystemColors.Window;
      this.tpDvsPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.tpDvsPanel.Controls.Add(this.lblPtzState);
      this.tpDvsPanel.Controls.Add(this.label21);
      this.tpDvsPanel.Controls.Add(this.lblConnectMode);
      this.tpDvsPanel.Controls.Add(this.label20);
      this.tpDvsPanel.Controls.Add(this.dm1);
      this.tpDvsPanel.Controls.Add(this.gbAlarmProcess);
      this.tpDvsPanel.Controls.Add(this.gbScheduler);
      this.tpDvsPanel.Controls.Add(this.gbDeviceRecording);
      this.tpDvsPanel.Controls.Add(this.gbDvsInfo);
      this.tpDvsPanel.ImageIndex = 0;
      this.tpDvsPanel.Location = new System.Drawing.Point(4, 25);
      this.tpDvsPanel.Name = "tpDvsPanel";
      this.tpDvsPanel.Size = new System.Drawing.Size(562, 505);
      this.tpDvsPanel.TabIndex = 0;
      this.tpDvsPanel.Text = "Device Panel";
      this.tpDvsPanel.UseVisualStyleBackColor = true;
      // 
      // lblPtzState
      // 
      this.lblPtzState.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.lblPtzState.Location = new System.Drawing.Point(247, 627);
      this.lblPtzState.Name = "lblPtzState";
      this.lblPtzState.Size = new System.Drawing.Size(92, 21);
      this.lblPtzState.TabIndex = 37;
      // 
      // label21
      // 
      this.label21.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.label21.Location = new System.Drawing.Point(18, 627);
      this.label21.Name = "label21";
      this.label21.Size = new System.Drawing.Size(228, 21);
      this.label21.TabIndex = 36;
      this.label21.Text = "Speed Dome Controller :";
      // 
      // lblConnectMode
      // 
      this.lblConnectMode.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.lblConnectMode.Location = new System.Drawing.Point(521, 285);
      this.lblConnectMode.Name = "lblConnectMode";
      this.lblConnectMode.Size = new System.Drawing.Size(161, 16);
      this.lblConnectMode.TabIndex = 35;
      // 
      // label20
      // 
      this.label20.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.label20.Location = new System.Drawing.Point(350, 285);
      this.label20.Name = "label20";
      this.label20.Size = new System.Drawing.Size(169, 21);
      this.label20.TabIndex = 34;
      this.label20.Text = "Connect Mode :";
      this.label20.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // dm1
      // 
      this.dm1.ChannelHoverColor = System.Drawing.Color.White;
      this.dm1.DragCursor = null;
      this.dm1.Location = new System.Drawing.Point(8, 16);
      this.dm1.Name = "dm1";
      this.dm1.NoDropCursor = null;
      this.dm1.SelectedChannel = null;
      this.dm1.SelectedChannelNO = 0;
      this.dm1.Size = new System.Drawing.Size(322, 284);
      this.dm1.TabIndex = 33;
      // 
      // gbAlarmProcess
      // 
      this.gbAlarmProcess.Controls.Add(this.lblMotionBuzzer);
      this.gbAlarmProcess.Controls.Add(this.lblDiskFullEmail);
      this.gbAlarmProcess.Controls.Add(this.lblSensorEmail);
      this.gbAlarmProcess.Controls.Add(this.lblMotionEmail);
      this.gbAlarmProcess.Controls.Add(this.lblAlramFocus);
      this.gbAlarmProcess.Controls.Add(this.lblSensorBuzzer);
      this.gbAlarmProcess.Controls.Add(this.label24);
      this.gbAlarmProcess.Controls.Add(this.label23);
      this.gbAlarmProcess.Controls.Add(this.label22);
      this.gbAlarmProcess.Controls.Add(this.label17);
      this.gbAlarmProcess.Controls.Add(this.label16);
      this.gbAlarmProcess.Controls.Add(this.label1);
      this.gbAlarmProcess.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.gbAlarmProcess.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
      this.gbAlarmProcess.Location = new System.Drawing.Point(345, 185);
      this.gbAlarmProcess.Name = "gbAlarmProcess";
      this.gbAlarmProcess.Size = new System.Drawing.Size(418, 94);
      this.gbAlarmProcess.TabIndex = 32;
      this.gbAlarmProcess.TabStop = false;
      this.gbAlarmProcess.Text = "Application Event Notification";
      // 
      // lblMotionBuzzer
      // 
      this.lblMotionBuzzer.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.lblMotionBuzzer.Location = new System.Drawing.Point(177, 22);
      this.lblMotionBuzzer.Name = "lblMotionBuzzer";
      this.lblMotionBuzzer.Size = new System.Drawing.Size(34, 23);
      this.lblMotionBuzzer.TabIndex = 10;
      this.lblMotionBuzzer.Text = "Yes";
      // 
      // lblDiskFullEmail
      // 
      this.lblDiskFullEmail.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.lblDiskFullEmail.Location = new System.Drawing.Point(382, 68);
      this.lblDiskFullEmail.Name = "lblDiskFullEmail";
      this.lblDiskFullEmail.Size = new System.Drawing.Size(34, 19);
      this.lblDiskFullEmail.TabIndex = 18;
      this.lblDiskFullEmail.Text = "Yes";
      // 
      // lblSensorEmail
      // 
      this.lblSensorEmail.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.lblSensorEmail.Location = new System.Drawing.Point(382, 45);
      this.lblSensorEmail.Name = "lblSensorEmail";
      this.lblSensorEmail.Size = new System.Drawing.Size(34, 19);
      this.lblSensorEmail.TabIndex = 17;
      this.lblSensorEmail.Text = "Yes";
      // 
      // lblMotionEmail
      // 
      this.lblMotionEmail.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.lblMotionEmail.Location = new System.Drawing.Point(382, 22);
      this.lblMotionEmail.Name = "lblMotionEmail";
      this.lblMotionEmail.Size = new System.Drawing.Size(34, 19);
      this.lblMotionEmail.TabIndex = 16;
      this.lblMotionEmail.Text = "Yes";
      // 
      // lblAlramFocus
      // 
      this.lblAlramFocus.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.lblAlramFocus.Location = new System.Drawing.Point(177, 68);
      this.lblAlramFocus.Name = "lblAlramFocus";
      this.lblAlramFocus.Size = new System.Drawing.Size(34, 19);
      this.lblAlramFocus.TabIndex = 12;
      this.lblAlramFocus.Text = "Yes";
      // 
      // lblSensorBuzzer
      // 
      this.lblSensorBuzzer.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.lblSensorBuzzer.Location = new System.Drawing.Point(177, 45);
      this.lblSensorBuzzer.Name = "lblSensorBuzzer";
      this.lblSensorBuzzer.Size = new System.Drawing.Size(34, 23);
      this.lblSensorBuzzer.TabIndex = 11;
      this.lblSensorBuzzer.Text = "Yes";
      // 
      // label24
      // 
      this.label24.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label24.ForeColor = System.Drawing.Color.Maroon;
      this.label24.Location = new System.Drawing.Point(213, 63);
      this.label24.Name = "label24";
      this.label24.Size = new System.Drawing.Size(172, 23);
      this.label24.TabIndex = 15;
      this.label24.Text = "Disk Full Email : ";
      this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label23
      // 
      this.label23.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label23.ForeColor = System.Drawing.Color.Maroon;
      this.label23.Location = new System.Drawing.Point(213, 40);
      this.label23.Name = "label23";
      this.label23.Size = new System.Drawing.Size(172, 23);
      this.label23.TabIndex = 14;
      this.label23.Text = "Sensor Email : ";
      this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label22
      // 
      this.label22.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label22.ForeColor = System.Drawing.Color.Maroon;
      this.label22.Location = new System.Drawing.Point(213, 17);
      this.label22.Name = "label22";
      this.label22.Size = new System.Drawing.Size(172, 23);
      this.label22.TabIndex = 13;
      this.label22.Text = "Motion Email : ";
      this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label17
      // 
      this.label17.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label17.ForeColor = System.Drawing.Color.Maroon;
      this.label17.Location = new System.Drawing.Point(2, 63);
      this.label17.Name = "label17";
      this.label17.Size = new System.Drawing.Size(172, 23);
      this.label17.TabIndex = 9;
      this.label17.Text = "Alarm Focus :";
      this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label16
      // 
      this.label16.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label16.ForeColor = System.Drawing.Color.Maroon;
      this.label16.Location = new System.Drawing.Point(2, 40);
      this.label16.Name = "label16";
      this.label16.Size = new System.Drawing.Size(172, 23);
      this.label16.TabIndex = 8;
      this.label16.Text = "Sensor Buzzer :";
      this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label1
      // 
      this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.ForeColor = System.Drawing.Color.Maroon;
      this.label1.Location = new System.Drawing.Point(2, 17);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(172, 23);
      this.label1.TabIndex = 7;
      this.label1.Text = "Motion Buzzer :";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // gbScheduler
      // 
      this.gbScheduler.Controls.Add(this.label2);
      this.gbScheduler.Controls.Add(this.chkDisableSchedule);
      this.gbScheduler.Controls.Add(this.groupBox4);
      this.gbScheduler.Controls.Add(this.groupBox3);
      this.gbScheduler.Controls.Add(this.pictureBox7);
      this.gbScheduler.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.gbScheduler.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
      this.gbScheduler.Location = new System.Drawing.Point(345, 309);
      this.gbScheduler.Name = "gbScheduler";
      this.gbScheduler.Size = new System.Drawing.Size(418, 339);
      this.gbScheduler.TabIndex = 31;
      this.gbScheduler.TabStop = false;
      this.gbScheduler.Text = "        Recording Scheduler";
      // 
      // label2
      // 
      this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label2.ForeColor = System.Drawing.Color.Maroon;
      this.label2.Location = new System.Drawing.Point(35, 28);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(371, 20);
      this.label2.TabIndex = 35;
      this.label2.Text = "Disable recording scheduler for this channel";
      // 
      // chkDisableSchedule
      // 
      this.chkDisableSchedule.Enabled = false;
      this.chkDisableSchedule.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.chkDisableSchedule.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.chkDisableSchedule.ForeColor = System.Drawing.Color.Black;
      this.chkDisableSchedule.Location = new System.Drawing.Point(11, 24);
      this.chkDisableSchedule.Name = "chkDisableSchedule";
      this.chkDisableSchedule.Size = new System.Drawing.Size(16, 24);
      this.chkDisableSchedule.TabIndex = 34;
      // 
      // groupBox4
      // 
      this.groupBox4.Controls.Add(this.label15);
      this.groupBox4.Controls.Add(this.label13);
      this.groupBox4.Controls.Add(this.label7);
      this.groupBox4.Controls.Add(this.rdoSecDisable);
      this.groupBox4.Controls.Add(this.gbxSecEventModeOpts);
      this.groupBox4.Controls.Add(this.rdoSecEventMode);
      this.groupBox4.Controls.Add(this.rdoSecContinuousMode);
      this.groupBox4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.groupBox4.ForeColor = System.Drawing.Color.Blue;
      this.groupBox4.Location = new System.Drawing.Point(8, 172);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.Size = new System.Drawing.Size(404, 156);
      this.groupBox4.TabIndex = 33;
      this.groupBox4.TabStop = false;
      this.groupBox4.Text = "Secondary Schedule that is outside the Primary Schedule";
      // 
      // label15
      // 
      this.label15.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label15.ForeColor = System.Drawing.Color.Maroon;
      this.label15.Location = new System.Drawing.Point(24, 28);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(148, 20);
      this.label15.TabIndex = 39;
      this.label15.Text = "Disable";
      // 
      // label13
      // 
      this.label13.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label13.ForeColor = System.Drawing.Color.Maroon;
      this.label13.Location = new System.Drawing.Point(24, 93);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(152, 20);
      this.label13.TabIndex = 38;
      this.label13.Text = "Event Mode";
      // 
      // label7
      // 
      this.label7.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label7.ForeColor = System.Drawing.Color.Maroon;
      this.label7.Location = new System.Drawing.Point(24, 61);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(159, 20);
      this.label7.TabIndex = 37;
      this.label7.Text = "Continuous Mode";
      // 
      // rdoSecDisable
      // 
      this.rdoSecDisable.Enabled = false;
      this.rdoSecDisable.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.rdoSecDisable.ForeColor = System.Drawing.Color.Black;
      this.rdoSecDisable.Location = new System.Drawing.Point(8, 24);
      this.rdoSecDisable.Name = "rdoSecDisable";
      this.rdoSecDisable.Size = new System.Drawing.Size(16, 24);
      this.rdoSecDisable.TabIndex = 6;
      // 
      // gbxSecEventModeOpts
      // 
      this.gbxSecEventModeOpts.Controls.Add(this.label19);
      this.gbxSecEventModeOpts.Controls.Add(this.label18);
      this.gbxSecEventModeOpts.Controls.Add(this.chkSecMotionAlarmRec);
      this.gbxSecEventModeOpts.Controls.Add(this.chkSecSensorAlarmRec);
      this.gbxSecEventModeOpts.Location = new System.Drawing.Point(24, 112);
      this.gbxSecEventModeOpts.Name = "gbxSecEventModeOpts";
      this.gbxSecEventModeOpts.Size = new System.Drawing.Size(374, 37);
      this.gbxSecEventModeOpts.TabIndex = 9;
      this.gbxSecEventModeOpts.TabStop = false;
      // 
      // label19
      // 
      this.label19.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label19.ForeColor = System.Drawing.Color.Maroon;
      this.label19.Location = new System.Drawing.Point(176, 14);
      this.label19.Name = "label19";
      this.label19.Size = new System.Drawing.Size(172, 20);
      this.label19.TabIndex = 40;
      this.label19.Text = "Sensor alarm";
      // 
      // label18
      // 
      this.label18.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label18.ForeColor = System.Drawing.Color.Maroon;
      this.label18.Location = new System.Drawing.Point(24, 13);
      this.label18.Name = "label18";
      this.label18.Size = new System.Drawing.Size(124, 20);
      this.label18.TabIndex = 39;
      this.label18.Text = "Motion alarm";
      // 
      // chkSecMotionAlarmRec
      // 
      this.chkSecMotionAlarmRec.Enabled = false;
      this.chkSecMotionAlarmRec.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.chkSecMotionAlarmRec.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.chkSecMotionAlarmRec.ForeColor = System.Drawing.Color.Black;
      this.chkSecMotionAlarmRec.Location = new System.Drawing.Point(7, 11);
      this.chkSecMotionAlarmRec.Name = "chkSecMotionAlarmRec";
      this.chkSecMotionAlarmRec.Size = new System.Drawing.Size(17, 22);
      this.chkSecMotionAlarmRec.TabIndex = 0;
      // 
      // chkSecSensorAlarmRec
      // 
      this.chkSecSensorAlarmRec.Enabled = false;
      this.chkSecSensorAlarmRec.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.chkSecSensorAlarmRec.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.chkSecSensorAlarmRec.ForeColor = System.Drawing.Color.Black;
      this.chkSecSensorAlarmRec.Location = new System.Drawing.Point(154, 11);
      this.chkSecSensorAlarmRec.Name = "chkSecSensorAlarmRec";
      this.chkSecSensorAlarmRec.Size = new System.Drawing.Size(18, 22);
      this.chkSecSensorAlarmRec.TabIndex = 1;
      // 
      // rdoSecEventMode
      // 
      this.rdoSecEventMode.Enabled = false;
      this.rdoSecEventMode.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.rdoSecEventMode.ForeColor = System.Drawing.Color.Black;
      this.rdoSecEventMode.Location = new System.Drawing.Point(8, 88);
      this.rdoSecEventMode.Name = "rdoSecEventMode";
      this.rdoSecEventMode.Size = new System.Drawing.Size(16, 24);
      this.rdoSecEventMode.TabIndex = 8;
      // 
      // rdoSecContinuousMode
      // 
      this.rdoSecContinuousMode.Enabled = false;
      this.rdoSecContinuousMode.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.rdoSecContinuousMode.ForeColor = System.Drawing.Color.Black;
      this.rdoSecContinuousMode.Location = new System.Drawing.Point(8, 56);
      this.rdoSecContinuousMode.Name = "rdoSecContinuousMode";
      this.rdoSecContinuousMode.Size = new System.Drawing.Size(16, 24);
      this.rdoSecContinuousMode.TabIndex = 7;
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.btnScheduleData);
      this.groupBox3.Controls.Add(this.label4);
      this.groupBox3.Controls.Add(this.label3);
      this.groupBox3.Controls.Add(this.gbxPmyEventModeOpts);
      this.groupBox3.Controls.Add(this.rdoPmyContinuousMode);
      this.groupBox3.Controls.Add(this.rdoPmyEventMode);
      this.groupBox3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.groupBox3.ForeColor = System.Drawing.Color.Blue;
      this.groupBox3.Location = new System.Drawing.Point(8, 48);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(404, 120);
      this.groupBox3.TabIndex = 32;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "Primary Schedule";
      // 
      // btnScheduleData
      // 
      this.btnScheduleData.BackColor = System.Drawing.SystemColors.Info;
      this.btnScheduleData.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnScheduleData.ForeColor = System.Drawing.Color.Black;
      this.btnScheduleData.Location = new System.Drawing.Point(189, 19);
      this.btnScheduleData.Name = "btnScheduleData";
      this.btnScheduleData.Size = new System.Drawing.Size(209, 26);
      this.btnScheduleData.TabIndex = 38;
      this.btnScheduleData.Text = "Schedule Data List";
      this.btnScheduleData.UseVisualStyleBackColor = false;
      this.btnScheduleData.Click += new System.EventHandler(this.btnScheduleData_Click);
      // 
      // label4
      // 
      this.label4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label4.ForeColor = System.Drawing.Color.Maroon;
      this.label4.Location = new System.Drawing.Point(25, 61);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(158, 19);
      this.label4.TabIndex = 37;
      this.label4.Text = "Event Mode";
      // 
      // label3
      // 
      this.label3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label3.ForeColor = System.Drawing.Color.Maroon;
      this.label3.Location = new System.Drawing.Point(24, 29);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(159, 21);
      this.label3.TabIndex = 36;
      this.label3.Text = "Continuous Mode";
      // 
      // gbxPmyEventModeOpts
      // 
      this.gbxPmyEventModeOpts.Controls.Add(this.chkPmyMotionAlarmRec);
      this.gbxPmyEventModeOpts.Controls.Add(this.chkPmySensorAlarmRec);
      this.gbxPmyEventModeOpts.Controls.Add(this.label5);
      this.gbxPmyEventModeOpts.Controls.Add(this.label6);
      this.gbxPmyEventModeOpts.Location = new System.Drawing.Point(22, 77);
      this.gbxPmyEventModeOpts.Name = "gbxPmyEventModeOpts";
      this.gbxPmyEventModeOpts.Size = new System.Drawing.Size(376, 37);
      this.gbxPmyEventModeOpts.TabIndex = 6;
      this.gbxPmyEventModeOpts.TabStop = false;
      // 
      // chkPmyMotionAlarmRec
      // 
      this.chkPmyMotionAlarmRec.Enabled = false;
      this.chkPmyMotionAlarmRec.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.chkPmyMotionAlarmRec.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.chkPmyMotionAlarmRec.ForeColor = System.Drawing.Color.Blue;
      this.chkPmyMotionAlarmRec.Location = new System.Drawing.Point(7, 10);
      this.chkPmyMotionAlarmRec.Name = "chkPmyMotionAlarmRec";
      this.chkPmyMotionAlarmRec.Size = new System.Drawing.Size(17, 22);
      this.chkPmyMotionAlarmRec.TabIndex = 5;
      // 
      // chkPmySensorAlarmRec
      // 
      this.chkPmySensorAlarmRec.Enabled = false;
      this.chkPmySensorAlarmRec.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.chkPmySensorAlarmRec.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.chkPmySensorAlarmRec.ForeColor = System.Drawing.Color.Black;
      this.chkPmySensorAlarmRec.Location = new System.Drawing.Point(158, 11);
      this.chkPmySensorAlarmRec.Name = "chkPmySensorAlarmRec";
      this.chkPmySensorAlarmRec.Size = new System.Drawing.Size(18, 22);
      this.chkPmySensorAlarmRec.TabIndex = 4;
      // 
      // label5
      // 
      this.label5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label5.ForeColor = System.Drawing.Color.Maroon;
      this.label5.Location = new System.Drawing.Point(24, 13);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(130, 20);
      this.label5.TabIndex = 38;
      this.label5.Text = "Motion alarm";
      // 
      // label6
      // 
      this.label6.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label6.ForeColor = System.Drawing.Color.Maroon;
      this.label6.Location = new System.Drawing.Point(178, 14);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(130, 20);
      this.label6.TabIndex = 39;
      this.label6.Text = "Sensor alarm";
      // 
      // rdoPmyContinuousMode
      // 
      this.rdoPmyContinuousMode.Enabled = false;
      this.rdoPmyContinuousMode.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.rdoPmyContinuousMode.ForeColor = System.Drawing.Color.Black;
      this.rdoPmyContinuousMode.Location = new System.Drawing.Point(8, 24);
      this.rdoPmyContinuousMode.Name = "rdoPmyContinuousMode";
      this.rdoPmyContinuousMode.Size = new System.Drawing.Size(16, 24);
      this.rdoPmyContinuousMode.TabIndex = 4;
      // 
      // rdoPmyEventMode
      // 
      this.rdoPmyEventMode.Enabled = false;
      this.rdoPmyEventMode.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.rdoPmyEventMode.ForeColor = System.Drawing.Color.Black;
      this.rdoPmyEventMode.Location = new System.Drawing.Point(8, 56);
      this.rdoPmyEventMode.Name = "rdoPmyEventMode";
      this.rdoPmyEventMode.Size = new System.Drawing.Size(16, 24);
      this.rdoPmyEventMode.TabIndex = 5;
      // 
      // pictureBox7
      // 
      this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
      this.pictureBox7.Location = new System.Drawing.Point(18, 1);
      this.pictureBox7.Name = "pictureBox7";
      this.pictureBox7.Size = new System.Drawing.Size(24, 24);
      this.pictureBox7.TabIndex = 31;
      this.pictureBox7.TabStop = false;
      // 
      // gbDeviceRecording
      // 
      this.gbDeviceRecording.BackColor = System.Drawing.Color.White;
      this.gbDeviceRecording.Controls.Add(this.groupBox1);
      this.gbDeviceRecording.Controls.Add(this.btnRec);
      this.gbDeviceRecording.Controls.Add(this.gbRecMode);
      this.gbDeviceRecording.Controls.Add(this.pictureBox6);
      this.gbDeviceRecording.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.gbDeviceRecording.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
      this.gbDeviceRecording.Location = new System.Drawing.Point(8, 309);
      this.gbDeviceRecording.Name = "gbDeviceRecording";
      this.gbDeviceRecording.Size = new System.Drawing.Size(322, 303);
      this.gbDeviceRecording.TabIndex = 30;
      this.gbDeviceRecording.TabStop = false;
      this.gbDeviceRecording.Text = "        Device Recording";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.pbHdUsed);
      this.groupBox1.Controls.Add(this.label28);
      this.groupBox1.Controls.Add(this.lblUseQuota);
      this.groupBox1.Controls.Add(this.label26);
      this.groupBox1.Controls.Add(this.label27);
      this.groupBox1.Controls.Add(this.label29);
      this.groupBox1.Controls.Add(this.lblFreeQuota);
      this.groupBox1.Controls.Add(this.lblHdUsed);
      this.groupBox1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.groupBox1.ForeColor = System.Drawing.Color.Blue;
      this.groupBox1.Location = new System.Drawing.Point(8, 184);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(304, 112);
      this.groupBox1.TabIndex = 70;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Recording Quota";
      // 
      // pbHdUsed
      // 
      this.pbHdUsed.ColorBackGround = System.Drawing.Color.White;
      this.pbHdUsed.ColorBarBorder = System.Drawing.Color.Green;
      this.pbHdUsed.ColorBarCenter = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.pbHdUsed.ColorText = System.Drawing.Color.Black;
      this.pbHdUsed.Location = new System.Drawing.Point(12, 80);
      this.pbHdUsed.Name = "pbHdUsed";
      this.pbHdUsed.Position = 1;
      this.pbHdUsed.PositionMax = 45;
      this.pbHdUsed.PositionMin = 0;
      this.pbHdUsed.Size = new System.Drawing.Size(150, 16);
      this.pbHdUsed.SteepDistance = ((byte)(0));
      this.pbHdUsed.SteepWidth = ((byte)(3));
      this.pbHdUsed.TabIndex = 67;
      // 
      // label28
      // 
      this.label28.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label28.ForeColor = System.Drawing.Color.Black;
      this.label28.Location = new System.Drawing.Point(13, 52);
      this.label28.Name = "label28";
      this.label28.Size = new System.Drawing.Size(190, 23);
      this.label28.TabIndex = 51;
      this.label28.Text = "Use Recording Quota:";
      this.label28.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // lblUseQuota
      // 
      this.lblUseQuota.Location = new System.Drawing.Point(226, 48);
      this.lblUseQuota.Name = "lblUseQuota";
      this.lblUseQuota.Size = new System.Drawing.Size(32, 23);
      this.lblUseQuota.TabIndex = 66;
      this.lblUseQuota.Text = "100";
      this.lblUseQuota.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label26
      // 
      this.label26.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label26.ForeColor = System.Drawing.Color.Black;
      this.label26.Location = new System.Drawing.Point(13, 29);
      this.label26.Name = "label26";
      this.label26.Size = new System.Drawing.Size(190, 23);
      this.label26.TabIndex = 49;
      this.label26.Text = "Free Recording Quota:";
      this.label26.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // label27
      // 
      this.label27.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.label27.Location = new System.Drawing.Point(256, 24);
      this.label27.Name = "label27";
      this.label27.Size = new System.Drawing.Size(24, 23);
      this.label27.TabIndex = 50;
      this.label27.Text = "%";
      this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label29
      // 
      this.label29.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.label29.Location = new System.Drawing.Point(256, 48);
      this.label29.Name = "label29";
      this.label29.Size = new System.Drawing.Size(24, 23);
      this.label29.TabIndex = 52;
      this.label29.Text = "%";
      this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblFreeQuota
      // 
      this.lblFreeQuota.ForeColor = System.Drawing.Color.Black;
      this.lblFreeQuota.Location = new System.Drawing.Point(226, 24);
      this.lblFreeQuota.Name = "lblFreeQuota";
      this.lblFreeQuota.Size = new System.Drawing.Size(32, 23);
      this.lblFreeQuota.TabIndex = 53;
      this.lblFreeQuota.Text = "100";
      this.lblFreeQuota.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblHdUsed
      // 
      this.lblHdUsed.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHdUsed.ForeColor = System.Drawing.Color.Black;
      this.lblHdUsed.Location = new System.Drawing.Point(171, 80);
      this.lblHdUsed.Name = "lblHdUsed";
      this.lblHdUsed.Size = new System.Drawing.Size(131, 23);
      this.lblHdUsed.TabIndex = 64;
      this.lblHdUsed.Text = "( 100/1000 Mb )";
      // 
      // btnRec
      // 
      this.btnRec.BackColor = System.Drawing.SystemColors.Info;
      this.btnRec.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnRec.Enabled = false;
      this.btnRec.ForeColor = System.Drawing.Color.Black;
      this.btnRec.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.btnRec.ImageIndex = 4;
      this.btnRec.ImageList = this.ilst16x16;
      this.btnRec.Location = new System.Drawing.Point(10, 24);
      this.btnRec.Name = "btnRec";
      this.btnRec.Size = new System.Drawing.Size(256, 26);
      this.btnRec.TabIndex = 69;
      this.btnRec.Text = "START REC";
      this.btnRec.UseVisualStyleBackColor = false;
      this.btnRec.Click += new System.EventHandler(this.btnRec_Click);
      // 
      // ilst16x16
      // 
      this.ilst16x16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilst16x16.ImageStream")));
      this.ilst16x16.TransparentColor = System.Drawing.Color.Transparent;
      this.ilst16x16.Images.SetKeyName(0, "");
      this.ilst16x16.Images.SetKeyName(1, "");
      this.ilst16x16.Images.SetKeyName(2, "");
      this.ilst16x16.Images.SetKeyName(3, "");
      this.ilst16x16.Images.SetKeyName(4, "");
      this.ilst16x16.Images.SetKeyName(5, "");
      this.ilst16x16.Images.SetKeyName(6, "");
      // 
      // gbRecMode
      // 
      this.gbRecMode.BackColor = System.Drawing.SystemColors.Info;
      this.gbRecMode.Controls.Add(this.rdoEventMode);
      this.gbRecMode.Controls.Add(this.gbxEventModeOpts);
      this.gbRecMode.Controls.Add(this.rdoContinuousMode);
      this.gbRecMode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.gbRecMode.ForeColor = System.Drawing.Color.Blue;
      this.gbRecMode.Location = new System.Drawing.Point(8, 56);
      this.gbRecMode.Name = "gbRecMode";
      this.gbRecMode.Size = new System.Drawing.Size(308, 115);
      this.gbRecMode.TabIndex = 68;
      this.gbRecMode.TabStop = false;
      this.gbRecMode.Text = "Record Mode";
      // 
      // rdoEventMode
      // 
      this.rdoEventMode.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.rdoEventMode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
      this.rdoEventMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
      this.rdoEventMode.Location = new System.Drawing.Point(16, 53);
      this.rdoEventMode.Name = "rdoEventMode";
      this.rdoEventMode.Size = new System.Drawing.Size(264, 24);
      this.rdoEventMode.TabIndex = 1;
      this.rdoEventMode.Text = "Event mode";
      // 
      // gbxEventModeOpts
      // 
      this.gbxEventModeOpts.Controls.Add(this.chkMotionAlarmRec);
      this.gbxEventModeOpts.Controls.Add(this.chkSensorAlarmRec);
      this.gbxEventModeOpts.Enabled = false;
      this.gbxEventModeOpts.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.gbxEventModeOpts.Location = new System.Drawing.Point(26, 72);
      this.gbxEventModeOpts.Name = "gbxEventModeOpts";
      this.gbxEventModeOpts.Size = new System.Drawing.Size(280, 32);
      this.gbxEventModeOpts.TabIndex = 4;
      this.gbxEventModeOpts.TabStop = false;
      // 
      // chkMotionAlarmRec
      // 
      this.chkMotionAlarmRec.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.chkMotionAlarmRec.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.chkMotionAlarmRec.Location = new System.Drawing.Point(3, 10);
      this.chkMotionAlarmRec.Name = "chkMotionAlarmRec";
      this.chkMotionAlarmRec.Size = new System.Drawing.Size(142, 19);
      this.chkMotionAlarmRec.TabIndex = 2;
      this.chkMotionAlarmRec.Text = "Motion alarm";
      this.chkMotionAlarmRec.CheckedChanged += new System.EventHandler(this.chkMotionAlarmRec_CheckedChanged);
      // 
      // chkSensorAlarmRec
      // 
      this.chkSensorAlarmRec.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.chkSensorAlarmRec.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
      this.chkSensorAlarmRec.Location = new System.Drawing.Point(146, 8);
      this.chkSensorAlarmRec.Name = "chkSensorAlarmRec";
      this.chkSensorAlarmRec.Size = new System.Drawing.Size(130, 22);
      this.chkSensorAlarmRec.TabIndex = 3;
      this.chkSensorAlarmRec.Text = "Sensor alarm";
      this.chkSensorAlarmRec.CheckedChanged += new System.EventHandler(this.chkSensorAlarmRec_CheckedChanged);
      // 
      // rdoContinuousMode
      // 
      this.rdoContinuousMode.Checked = true;
      this.rdoContinuousMode.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.rdoContinuousMode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
      this.rdoContinuousMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
      this.rdoContinuousMode.Location = new System.Drawing.Point(16, 24);
      this.rdoContinuousMode.Name = "rdoContinuousMode";
      this.rdoContinuousMode.Size = new System.Drawing.Size(264, 24);
      this.rdoContinuousMode.TabIndex = 0;
      this.rdoContinuousMode.TabStop = true;
      this.rdoContinuousMode.Text = "Continuous mode";
      this.rdoContinuousMode.CheckedChanged += new System.EventHandler(this.rdoContinuousMode_CheckedChanged);
      // 
      // pictureBox6
      // 
      this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
      this.pictureBox6.Location = new System.Drawing.Point(18, 1);
      this.pictureBox6.Name = "pictureBox6";
      this.pictureBox6.Size = new System.Drawing.Size(24, 24);
      this.pictureBox6.TabIndex = 31;
      this.pictureBox6.TabStop = false;
      // 
      // gbDvsInfo
      // 
      this.gbDvsInfo.Controls.Add(this.ipAdrControl);
      this.gbDvsInfo.Controls.Add(this.txtFormat);
      this.gbDvsInfo.Controls.Add(this.label14);
      this.gbDvsInfo.Controls.Add(this.txtDeviceType);
      this.gbDvsInfo.Controls.Add(this.label11);
      this.gbDvsInfo.Controls.Add(this.txtGroupName);
      this.gbDvsInfo.Controls.Add(this.label8);
      this.gbDvsInfo.Controls.Add(this.label12);
      this.gbDvsInfo.Controls.Add(this.txtPort);
      this.gbDvsInfo.Controls.Add(this.label9);
      this.gbDvsInfo.Controls.Add(this.txtTitle);
      this.gbDvsInfo.Controls.Add(this.label10);
      this.gbDvsInfo.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.gbDvsInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
      this.gbDvsInfo.Location = new System.Drawing.Point(345, 8);
      this.gbDvsInfo.Name = "gbDvsInfo";
      this.gbDvsInfo.Size = new System.Drawing.Size(418, 176);
      this.gbDvsInfo.TabIndex = 0;
      this.gbDvsInfo.TabStop = false;
      this.gbDvsInfo.Text = "Device Information";
      // 
      // ipAdrControl
      // 
      this.ipAdrControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.ipAdrControl.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ipAdrControl.Location = new System.Drawing.Point(179, 75);
      this.ipAdrControl.Name = "ipAdrControl";
      this.ipAdrControl.ReadOnly = true;
      this.ipAdrControl.Size = new System.Drawing.Size(168, 20);
      this.ipAdrControl.TabIndex = 34;
      this.ipAdrControl.TabStop = false;
      // 
      // txtFormat
      // 
      this.txtFormat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtFormat.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtFormat.Location = new System.Drawing.Point(179, 152);
      this.txtFormat.Name = "txtFormat";
      this.txtFormat.ReadOnly = true;
      this.txtFormat.Size = new System.Drawing.Size(88, 20);
      this.txtFormat.TabIndex = 33;
      this.txtFormat.TabStop = false;
      // 
      // label14
      // 
      this.label14.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label14.ForeColor = System.Drawing.Color.Maroon;
      this.label14.Location = new System.Drawing.Point(11, 151);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(163, 23);
      this.label14.TabIndex = 32;
      this.label14.Text = "Image Format :";
      this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtDeviceType
      // 
      this.txtDeviceType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtDeviceType.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtDeviceType.Location = new System.Drawing.Point(179, 127);
      this.txtDeviceType.Name = "txtDeviceType";
      this.txtDeviceType.ReadOnly = true;
      this.txtDeviceType.Size = new System.Drawing.Size(168, 20);
      this.txtDeviceType.TabIndex = 25;
      this.txtDeviceType.TabStop = false;
      // 
      // label11
      // 
      this.label11.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label11.ForeColor = System.Drawing.Color.Maroon;
      this.label11.Location = new System.Drawing.Point(11, 125);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(163, 23);
      this.label11.TabIndex = 23;
      this.label11.Text = "Device Type :";
      this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtGroupName
      // 
      this.txtGroupName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtGroupName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtGroupName.Location = new System.Drawing.Point(179, 48);
      this.txtGroupName.Name = "txtGroupName";
      this.txtGroupName.ReadOnly = true;
      this.txtGroupName.Size = new System.Drawing.Size(168, 20);
      this.txtGroupName.TabIndex = 22;
      this.txtGroupName.TabStop = false;
      // 
      // label8
      // 
      this.label8.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label8.ForeColor = System.Drawing.Color.Maroon;
      this.label8.Location = new System.Drawing.Point(11, 73);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(163, 23);
      this.label8.TabIndex = 17;
      this.label8.Text = "IP Address :";
      this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label12
      // 
      this.label12.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label12.ForeColor = System.Drawing.Color.Maroon;
      this.label12.Location = new System.Drawing.Point(11, 47);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(163, 23);
      this.label12.TabIndex = 21;
      this.label12.Text = "Group Name :";
      this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtPort
      // 
      this.txtPort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtPort.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtPort.ForeColor = System.Drawing.Color.Black;
      this.txtPort.Location = new System.Drawing.Point(179, 101);
      this.txtPort.MaxLength = 5;
      this.txtPort.Name = "txtPort";
      this.txtPort.ReadOnly = true;
      this.txtPort.Size = new System.Drawing.Size(40, 20);
      this.txtPort.TabIndex = 19;
      this.txtPort.TabStop = false;
      // 
      // label9
      // 
      this.label9.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label9.ForeColor = System.Drawing.Color.Maroon;
      this.label9.Location = new System.Drawing.Point(11, 99);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(163, 23);
      this.label9.TabIndex = 20;
      this.label9.Text = "HTTP Port :";
      this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtTitle
      // 
      this.txtTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtTitle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtTitle.Location = new System.Drawing.Point(179, 21);
      this.txtTitle.MaxLength = 20;
      this.txtTitle.Name = "txtTitle";
      this.txtTitle.ReadOnly = true;
      this.txtTitle.Size = new System.Drawing.Size(168, 20);
      this.txtTitle.TabIndex = 5;
      // 
      // label10
      // 
      this.label10.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label10.ForeColor = System.Drawing.Color.Maroon;
      this.label10.Location = new System.Drawing.Point(11, 21);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(163, 23);
      this.label10.TabIndex = 6;
      this.label10.Text = "Friendly Name :";
      this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // tpWebPage
      // 
      this.tpWebPage.BackColor = System.Drawing.SystemColors.Window;
      this.tpWebPage.Controls.Add(this.axWebBrowser1);
      this.tpWebPage.ImageIndex = 1;
      this.tpWebPage.Location = new System.Drawing.Point(4, 23);
      this.tpWebPage.Name = "tpWebPage";
      this.tpWebPage.Size = new System.Drawing.Size(562, 507);
      this.tpWebPage.TabIndex = 1;
      this.tpWebPage.Text = "Web Page";
      this.tpWebPage.UseVisualStyleBackColor = true;
      // 
      // axWebBrowser1
      // 
      this.axWebBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.axWebBrowser1.Location = new System.Drawing.Point(0, 0);
      this.axWebBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
      this.axWebBrowser1.Name = "axWebBrowser1";
      this.axWebBrowser1.Size = new System.Drawing.Size(562, 507);
      this.axWebBrowser1.TabIndex = 0;
      this.axWebBrowser1.Url = new System.Uri("", System.UriKind.Relative);
      // 
      // pnlDvsLeft
      // 
      this.pnlDvsLeft.Controls.Add(this.tvChannels);
      this.pnlDvsLeft.Controls.Add(this.tbrDevices);
      this.pnlDvsLeft.Dock = System.Windows.Forms.DockStyle.Left;
      this.pnlDvsLeft.Location = new System.Drawing.Point(0, 0);
      this.pnlDvsLeft.Name = "pnlDvsLeft";
      this.pnlDvsLeft.Size = new System.Drawing.Size(232, 534);
      this.pnlDvsLeft.TabIndex = 0;
      // 
      // tvChannels
      // 
      this.tvChannels.BackColor = System.Drawing.SystemColors.Info;
      this.tvChannels.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tvChannels.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tvChannels.HideSelection = false;
      this.tvChannels.HotTracking = true;
      this.tvChannels.ImageIndex = 0;
      this.tvChannels.ImageList = this.ilst21x16;
      this.tvChannels.ItemHeight = 22;
      this.tvChannels.Location = new System.Drawing.Point(0, 25);
      this.tvChannels.Name = "tvChannels";
      this.tvChannels.SelectedImageIndex = 0;
      this.tvChannels.Size = new System.Drawing.Size(232, 509);
      this.tvChannels.TabIndex = 5;
      this.tvChannels.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvChannels_AfterLabelEdit);
      this.tvChannels.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvChannels_MouseDown);
      // 
      // ilst21x16
      // 
      this.ilst21x16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilst21x16.ImageStream")));
      this.ilst21x16.TransparentColor = System.Drawing.Color.Transparent;
      this.ilst21x16.Images.SetKeyName(0, "");
      this.ilst21x16.Images.SetKeyName(1, "");
      this.ilst21x16.Images.SetKeyName(2, "");
      this.ilst21x16.Images.SetKeyName(3, "");
      this.ilst21x16.Images.SetKeyName(4, "");
      this.ilst21x16.Images.SetKeyName(5, "");
      // 
      // tbrDevices
      // 
      this.tbrDevices.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tbrDevices.ImageScalingSize = new System.Drawing.Size(21, 16);
      this.tbrDevices.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnAddGroup,
            this.tsbtnRemoveGroup,
            this.tsbtnAddCamera,
            this.tsbtnRemoveCamera,
            this.tsbtnEditCamera,
            this.toolStripSeparator2,
            this.tsbtnDeviceSetting,
            this.tsbtnSystemSettings});
      this.tbrDevices.Location = new System.Drawing.Point(0, 0);
      this.tbrDevices.Name = "tbrDevices";
      this.tbrDevices.Padding = new System.Windows.Forms.Padding(10, 0, 1, 0);
      this.tbrDevices.Size = new System.Drawing.Size(232, 25);
      this.tbrDevices.TabIndex = 6;
      this.tbrDevices.Text = "toolStrip1";
      // 
      // tsbtnAddGroup
      // 
      this.tsbtnAddGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnAddGroup.Image = global::IPSurveillance.Properties.Resources.Camlist;
      this.tsbtnAddGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnAddGroup.Name = "tsbtnAddGroup";
      this.tsbtnAddGroup.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
      this.tsbtnAddGroup.Size = new System.Drawing.Size(27, 22);
      this.tsbtnAddGroup.Text = "Add a new Device Group";
      this.tsbtnAddGroup.Click += new System.EventHandler(this.tsbtnAddGroup_Click);
      // 
      // tsbtnRemoveGroup
      // 
      this.tsbtnRemoveGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnRemoveGroup.Image = global::IPSurveillance.Properties.Resources.DelCamlist;
      this.tsbtnRemoveGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnRemoveGroup.Name = "tsbtnRemoveGroup";
      this.tsbtnRemoveGroup.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
      this.tsbtnRemoveGroup.Size = new System.Drawing.Size(27, 22);
      this.tsbtnRemoveGroup.Text = "To remove Group";
      this.tsbtnRemoveGroup.Click += new System.EventHandler(this.tsbtnRemoveGroup_Click);
      // 
      // tsbtnAddCamera
      // 
      this.tsbtnAddCamera.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnAddCamera.Image = global::IPSurveillance.Properties.Resources.addC;
      this.tsbtnAddCamera.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnAddCamera.Name = "tsbtnAddCamera";
      this.tsbtnAddCamera.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
      this.tsbtnAddCamera.Size = new System.Drawing.Size(27, 22);
      this.tsbtnAddCamera.Text = "Add Camera";
      this.tsbtnAddCamera.Click += new System.EventHandler(this.tsbtnAddCamera_Click);
      // 
      // tsbtnRemoveCamera
      // 
      this.tsbtnRemoveCamera.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnRemoveCamera.Image = global::IPSurveillance.Properties.Resources.revC;
      this.tsbtnRemoveCamera.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnRemoveCamera.Name = "tsbtnRemoveCamera";
      this.tsbtnRemoveCamera.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
      this.tsbtnRemoveCamera.Size = new System.Drawing.Size(27, 22);
      this.tsbtnRemoveCamera.Text = "To remove Camera";
      this.tsbtnRemoveCamera.Click += new System.EventHandler(this.tsbtnRemoveCamera_Click);
      // 
      // tsbtnEditCamera
      // 
      this.tsbtnEditCamera.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnEditCamera.Image = global::IPSurveillance.Properties.Resources.EditC;
      this.tsbtnEditCamera.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnEditCamera.Name = "tsbtnEditCamera";
      this.tsbtnEditCamera.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
      this.tsbtnEditCamera.Size = new System.Drawing.Size(27, 22);
      this.tsbtnEditCamera.Text = "To edit Camera";
      this.tsbtnEditCamera.Click += new System.EventHandler(this.tsbtnEditCamera_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // tsbtnDeviceSetting
      // 
      this.tsbtnDeviceSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnDeviceSetting.Image = global::IPSurveillance.Properties.Resources.SetC;
      this.tsbtnDeviceSetting.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnDeviceSetting.Name = "tsbtnDeviceSetting";
      this.tsbtnDeviceSetting.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
      this.tsbtnDeviceSetting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.tsbtnDeviceSetting.Size = new System.Drawing.Size(27, 22);
      this.tsbtnDeviceSetting.Text = "Device Setting";
      this.tsbtnDeviceSetting.Click += new System.EventHandler(this.tsbtnDeviceSetting_Click);
      // 
      // tsbtnSystemSettings
      // 
      this.tsbtnSystemSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnSystemSettings.Image = global::IPSurveillance.Properties.Resources.settings;
      this.tsbtnSystemSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnSystemSettings.Name = "tsbtnSystemSettings";
      this.tsbtnSystemSettings.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
      this.tsbtnSystemSettings.Size = new System.Drawing.Size(27, 22);
      this.tsbtnSystemSettings.Text = "System Settings";
      this.tsbtnSystemSettings.Click += new System.EventHandler(this.tsbtnSystemSettings_Click);
      // 
      // cmDevice
      // 
      this.cmDevice.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miAddCamera,
            this.miEditCamera,
            this.miRemoveCamera,
            this.miDeviceSetting,
            this.miDeviceSP1,
            this.miMoveTopCam,
            this.miMoveUpCam,
            this.miMoveDownCam,
            this.miMoveBottomCam,
            this.miDeviceSP2,
            this.miMoveToPrevGroup,
            this.miMoveToNextGroup,
            this.miDeviceSP3});
      this.cmDevice.Popup += new System.EventHandler(this.cmDevice_Popup);
      // 
      // miAddCamera
      // 
      this.miAddCamera.Index = 0;
      this.miAddCamera.Text = "Add Camera";
      this.miAddCamera.Click += new System.EventHandler(this.miAddCamera_Click);
      // 
      // miEditCamera
      // 
      this.miEditCamera.Index = 1;
      this.miEditCamera.Text = "Edit Camera";
      this.miEditCamera.Click += new System.EventHandler(this.miEditCamera_Click);
      // 
      // miRemoveCamera
      // 
      this.miRemoveCamera.Index = 2;
      this.miRemoveCamera.Text = "Remove Camera";
      this.miRemoveCamera.Click += new System.EventHandler(this.miRemoveCamera_Click);
      // 
      // miDeviceSetting
      // 
      this.miDeviceSetting.Index = 3;
      this.miDeviceSetting.Text = "Device Setting";
      this.miDeviceSetting.Click += new System.EventHandler(this.miDeviceSetting_Click);
      // 
      // miDeviceSP1
      // 
      this.miDeviceSP1.Index = 4;
      this.miDeviceSP1.Text = "-";
      // 
      // miMoveTopCam
      // 
      this.miMoveTopCam.Index = 5;
      this.miMoveTopCam.Text = "Move Top";
      this.miMoveTopCam.Click += new System.EventHandler(this.miMoveTopCam_Click);
      // 
      // miMoveUpCam
      // 
      this.miMoveUpCam.Index = 6;
      this.miMoveUpCam.Text = "Move Up";
      this.miMoveUpCam.Click += new System.EventHandler(this.miMoveUpCam_Click);
      // 
      // miMoveDownCam
      // 
      this.miMoveDownCam.Index = 7;
      this.miMoveDownCam.Text = "Move Down";
      this.miMoveDownCam.Click += new System.EventHandler(this.miMoveDownCam_Click);
      // 
      // miMoveBottomCam
      // 
      this.miMoveBottomCam.Index = 8;
      this.miMoveBottomCam.Text = "Move Bottom";
      this.miMoveBottomCam.Click += new System.EventHandler(this.miMoveBottomCam_Click);
      // 
      // miDeviceSP2
      // 
      this.miDeviceSP2.Index = 9;
      this.miDeviceSP2.Text = "-";
      // 
      // miMoveToPrevGroup
      // 
      this.miMoveToPrevGroup.Index = 10;
      this.miMoveToPrevGroup.Text = "Move to Previous Group";
      this.miMoveToPrevGroup.Click += new System.EventHandler(this.miMoveToPrevGroup_Click);
      // 
      // miMoveToNextGroup
      // 
      this.miMoveToNextGroup.Index = 11;
      this.miMoveToNextGroup.Text = "Move to Next Group";
      this.miMoveToNextGroup.Click += new System.EventHandler(this.miMoveToNextGroup_Click);
      // 
      // miDeviceSP3
      // 
      this.miDeviceSP3.Index = 12;
      this.miDeviceSP3.Text = "-";
      // 
      // panel2
      // 
      this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panel2.Controls.Add(this.splitter1);
      this.panel2.Controls.Add(this.tblDvs);
      this.panel2.Controls.Add(this.pnlDvsLeft);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(0, 43);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(804, 536);
      this.panel2.TabIndex = 16;
      // 
      // splitter1
      // 
      this.splitter1.BackColor = System.Drawing.SystemColors.ScrollBar;
      this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.splitter1.Location = new System.Drawing.Point(232, 0);
      this.splitter1.Name = "splitter1";
      this.splitter1.Size = new System.Drawing.Size(3, 534);
      this.splitter1.TabIndex = 16;
      this.splitter1.TabStop = false;
      // 
      // cmDisplayMode
      // 
      this.cmDisplayMode.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miDisplayMode});
      // 
      // miDisplayMode
      // 
      this.miDisplayMode.Index = 0;
      this.miDisplayMode.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miDisplay1,
            this.miDisplay2,
            this.miDisplay3,
            this.miDisplay4,
            this.miDisplay5,
            this.miDisplay6});
      this.miDisplayMode.Text = "Channel Display Mode";
      // 
      // miDisplay1
      // 
      this.miDisplay1.Index = 0;
      this.miDisplay1.Text = "Name";
      this.miDisplay1.Click += new System.EventHandler(this.miDisplay1_Click);
      // 
      // miDisplay2
      // 
      this.miDisplay2.Index = 1;
      this.miDisplay2.Text = "IP";
      this.miDisplay2.Click += new System.EventHandler(this.miDisplay2_Click);
      // 
      // miDisplay3
      // 
      this.miDisplay3.Index = 2;
      this.miDisplay3.Text = "Name + IP";
      this.miDisplay3.Click += new System.EventHandler(this.miDisplay3_Click);
      // 
      // miDisplay4
      // 
      this.miDisplay4.Index = 3;
      this.miDisplay4.Text = "IP + Name";
      this.miDisplay4.Click += new System.EventHandler(this.miDisplay4_Click);
      // 
      // miDisplay5
      // 
      this.miDisplay5.Index = 4;
      this.miDisplay5.Text = "IP + Port";
      this.miDisplay5.Click += new System.EventHandler(this.miDisplay5_Click);
      // 
      // miDisplay6
      // 
      this.miDisplay6.Index = 5;
      this.miDisplay6.Text = "IP:Port - Connect Mode";
      this.miDisplay6.Click += new System.EventHandler(this.miDisplay6_Click);
      // 
      // cmGroup
      // 
      this.cmGroup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miAddGroup,
            this.miRemoveGroup,
            this.miEditGroup,
            this.menuItem2,
            this.miGroupAddCamera,
            this.miGroupRemoveCamera,
            this.menuItem5,
            this.miMoveTopGroup,
            this.miMoveUpGroup,
            this.miMoveDownGroup,
            this.miMoveBottomGroup,
            this.menuItem4});
      this.cmGroup.Popup += new System.EventHandler(this.cmGroup_Popup);
      // 
      // miAddGroup
      // 
      this.miAddGroup.Index = 0;
      this.miAddGroup.Text = "Add Group";
      this.miAddGroup.Click += new System.EventHandler(this.miAddGroup_Click);
      // 
      // miRemoveGroup
      // 
      this.miRemoveGroup.Index = 1;
      this.miRemoveGroup.Text = "Remove Group";
      this.miRemoveGroup.Click += new System.EventHandler(this.miRemoveGroup_Click);
      // 
      // miEditGroup
      // 
      this.miEditGroup.Index = 2;
      this.miEditGroup.Text = "Edit Group";
      this.miEditGroup.Click += new System.EventHandler(this.miEditGroup_Click);
      // 
      // menuItem2
      // 
      this.menuItem2.Index = 3;
      this.menuItem2.Text = "-";
      // 
      // miGroupAddCamera
      // 
      this.miGroupAddCamera.Index = 4;
      this.miGroupAddCamera.Text = "Add Camera";
      this.miGroupAddCamera.Click += new System.EventHandler(this.miGroupAddCamera_Click);
      // 
      // miGroupRemoveCamera
      // 
      this.miGroupRemoveCamera.Index = 5;
      this.miGroupRemoveCamera.Text = "Remove Camera";
      this.miGroupRemoveCamera.Click += new System.EventHandler(this.miGroupRemoveCamera_Click);
      // 
      // menuItem5
      // 
      this.menuItem5.Index = 6;
      this.menuItem5.Text = "-";
      // 
      // miMoveTopGroup
      // 
      this.miMoveTopGroup.Index = 7;
      this.miMoveTopGroup.Text = "Move Top";
      this.miMoveTopGroup.Click += new System.EventHandler(this.miMoveTopGroup_Click);
      // 
      // miMoveUpGroup
      // 
      this.miMoveUpGroup.Index = 8;
      this.miMoveUpGroup.Text = "Move Up";
      this.miMoveUpGroup.Click += new System.EventHandler(this.miMoveUpGroup_Click);
      // 
      // miMoveDownGroup
      // 
      this.miMoveDownGroup.Index = 9;
      this.miMoveDownGroup.Text = "Move Down";
      this.miMoveDownGroup.Click += new System.EventHandler(this.miMoveDownGroup_Click);
      // 
      // miMoveBottomGroup
      // 
      this.miMoveBottomGroup.Index = 10;
      this.miMoveBottomGroup.Text = "Move Bottom";
      this.miMoveBottomGroup.Click += new System.EventHandler(this.miMoveBottomGroup_Click);
      // 
      // menuItem4
      // 
      this.menuItem4.Index = 11;
      this.menuItem4.Text = "-";
      // 
      // tmrPer
      // 
      this.tmrPer.Interval = 1000;
      this.tmrPer.Tick += new System.EventHandler(this.tmrPer_Tick);
      // 
      // tbrMain
      // 
      this.tbrMain.Font = new System.Drawing.Font("Arial", 9.75F);
      this.tbrMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tbrMain.ImageScalingSize = new System.Drawing.Size(40, 25);
      this.tbrMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnLive,
            this.tsbtnPlayback,
            this.tsbtnSettings,
            this.toolStripSeparator1,
            this.tsbtnLock,
            this.tsbtnLogout,
            this.tsbtnTray,
            this.tsbtnExit});
      this.tbrMain.Location = new System.Drawing.Point(0, 0);
      this.tbrMain.Name = "tbrMain";
      this.tbrMain.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
      this.tbrMain.Size = new System.Drawing.Size(804, 40);
      this.tbrMain.TabIndex = 18;
      this.tbrMain.Text = "toolStrip1";
      // 
      // tsbtnLive
      // 
      this.tsbtnLive.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnLive.Image = global::IPSurveillance.Properties.Resources.Viewer;
      this.tsbtnLive.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnLive.Name = "tsbtnLive";
      this.tsbtnLive.Padding = new System.Windows.Forms.Padding(3);
      this.tsbtnLive.Size = new System.Drawing.Size(50, 35);
      this.tsbtnLive.Text = "Live Monitor";
      this.tsbtnLive.Click += new System.EventHandler(this.tsbtnLive_Click);
      // 
      // tsbtnPlayback
      // 
      this.tsbtnPlayback.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnPlayback.Image = global::IPSurveillance.Properties.Resources.Playback;
      this.tsbtnPlayback.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnPlayback.Name = "tsbtnPlayback";
      this.tsbtnPlayback.Padding = new System.Windows.Forms.Padding(3);
      this.tsbtnPlayback.Size = new System.Drawing.Size(50, 35);
      this.tsbtnPlayback.Text = "Playback Viewer";
      this.tsbtnPlayback.Click += new System.EventHandler(this.tsbtnPlayback_Click);
      // 
      // tsbtnSettings
      // 
      this.tsbtnSettings.Checked = true;
      this.tsbtnSettings.CheckState = System.Windows.Forms.CheckState.Checked;
      this.tsbtnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnSettings.Image = global::IPSurveillance.Properties.Resources.System;
      this.tsbtnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnSettings.Name = "tsbtnSettings";
      this.tsbtnSettings.Padding = new System.Windows.Forms.Padding(3);
      this.tsbtnSettings.Size = new System.Drawing.Size(50, 35);
      this.tsbtnSettings.Text = "Settings";
      this.tsbtnSettings.Click += new System.EventHandler(this.tsbtnSettings_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(3);
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Padding = new System.Windows.Forms.Padding(3);
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 32);
      // 
      // tsbtnLock
      // 
      this.tsbtnLock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnLock.Image = global::IPSurveillance.Properties.Resources._lock;
      this.tsbtnLock.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnLock.Name = "tsbtnLock";
      this.tsbtnLock.Padding = new System.Windows.Forms.Padding(3);
      this.tsbtnLock.Size = new System.Drawing.Size(50, 35);
      this.tsbtnLock.Text = "Lock Application";
      this.tsbtnLock.Click += new System.EventHandler(this.tsbtnLock_Click);
      // 
      // tsbtnLogout
      // 
      this.tsbtnLogout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnLogout.Image = global::IPSurveillance.Properties.Resources.logout;
      this.tsbtnLogout.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnLogout.Name = "tsbtnLogout";
      this.tsbtnLogout.Padding = new System.Windows.Forms.Padding(3);
      this.tsbtnLogout.Size = new System.Drawing.Size(50, 35);
      this.tsbtnLogout.Text = "Logout";
      this.tsbtnLogout.Click += new System.EventHandler(this.tsbtnLogout_Click);
      // 
      // tsbtnTray
      // 
      this.tsbtnTray.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnTray.Image = global::IPSurveillance.Properties.Resources.Tray;
      this.tsbtnTray.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnTray.Name = "tsbtnTray";
      this.tsbtnTray.Padding = new System.Windows.Forms.Padding(3);
      this.tsbtnTray.Size = new System.Drawing.Size(50, 35);
      this.tsbtnTray.Text = "Tray";
      this.tsbtnTray.Click += new System.EventHandler(this.tsbtnTray_Click);
      // 
      // tsbtnExit
      // 
      this.tsbtnExit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbtnExit.Image = global::IPSurveillance.Properties.Resources.Exit;
      this.tsbtnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbtnExit.Name = "tsbtnExit";
      this.tsbtnExit.Padding = new System.Windows.Forms.Padding(3);
      this.tsbtnExit.Size = new System.Drawing.Size(50, 35);
      this.tsbtnExit.Text = "Exit Monitor";
      this.tsbtnExit.Click += new System.EventHandler(this.tsbtnExit_Click);
      // 
      // sbrSetting
      // 
      this.sbrSetting.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.sbrSetting.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslblGotoPreviousHS,
            this.tsslblOperation,
            this.tsslblDesc,
            this.tsslblVersionCaption,
            this.tsslblVersion,
            this.tsslblCpuCaption,
            this.tsslblCpu,
            this.tsslblRamCaption,
            this.tsslblRam,
            this.tsslblDiskCaption,
            this.tsslblDisk,
            this.tsslblFPSCaption,
            this.tsslblFPS,
            this.tsslblFlowRateCaption,
            this.tsslblFlowRate,
            this.tsslblDateTimeCaption,
            this.tsslblDateTime,
            this.tsslblGotoNextHS});
      this.sbrSetting.Location = new System.Drawing.Point(0, 579);
      this.sbrSetting.Name = "sbrSetting";
      this.sbrSetting.ShowItemToolTips = true;
      this.sbrSetting.Size = new System.Drawing.Size(804, 25);
      this.sbrSetting.TabIndex = 19;
      // 
      // tsslblGotoPreviousHS
      // 
      this.tsslblGotoPreviousHS.AutoToolTip = true;
      this.tsslblGotoPreviousHS.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
      this.tsslblGotoPreviousHS.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedInner;
      this.tsslblGotoPreviousHS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsslblGotoPreviousHS.Image = global::IPSurveillance.Properties.Resources.GoToPrevious;
      this.tsslblGotoPreviousHS.Name = "tsslblGotoPreviousHS";
      this.tsslblGotoPreviousHS.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
      this.tsslblGotoPreviousHS.Size = new System.Drawing.Size(22, 20);
      this.tsslblGotoPreviousHS.Text = "Go to previous";
      this.tsslblGotoPreviousHS.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsslblGotoPreviousHS_MouseUp);
      this.tsslblGotoPreviousHS.MouseLeave += new System.EventHandler(this.tsslblGotoPreviousHS_MouseLeave);
      this.tsslblGotoPreviousHS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsslblGotoPreviousHS_MouseDown);
      this.tsslblGotoPreviousHS.Click += new System.EventHandler(this.tsslblGotoPreviousHS_Click);
      // 
      // tsslblOperation
      // 
      this.tsslblOperation.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
      this.tsslblOperation.Image = global::IPSurveillance.Properties.Resources.MSGBOX04;
      this.tsslblOperation.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.tsslblOperation.Name = "tsslblOperation";
      this.tsslblOperation.Size = new System.Drawing.Size(37, 20);
      this.tsslblOperation.Spring = true;
      this.tsslblOperation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tsslblDesc
      // 
      this.tsslblDesc.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
      this.tsslblDesc.Image = global::IPSurveillance.Properties.Resources.AppState;
      this.tsslblDesc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.tsslblDesc.Name = "tsslblDesc";
      this.tsslblDesc.Size = new System.Drawing.Size(37, 20);
      this.tsslblDesc.Spring = true;
      this.tsslblDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tsslblVersionCaption
      // 
      this.tsslblVersionCaption.Name = "tsslblVersionCaption";
      this.tsslblVersionCaption.Size = new System.Drawing.Size(58, 20);
      this.tsslblVersionCaption.Text = "Version : ";
      this.tsslblVersionCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tsslblVersion
      // 
      this.tsslblVersion.AutoSize = false;
      this.tsslblVersion.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
      this.tsslblVersion.Name = "tsslblVersion";
      this.tsslblVersion.Size = new System.Drawing.Size(50, 20);
      this.tsslblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tsslblCpuCaption
      // 
      this.tsslblCpuCaption.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedInner;
      this.tsslblCpuCaption.Name = "tsslblCpuCaption";
      this.tsslblCpuCaption.Size = new System.Drawing.Size(42, 20);
      this.tsslblCpuCaption.Text = "CPU : ";
      this.tsslblCpuCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // tsslblCpu
      // 
      this.tsslblCpu.AutoSize = false;
      this.tsslblCpu.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
      this.tsslblCpu.Name = "tsslblCpu";
      this.tsslblCpu.Size = new System.Drawing.Size(37, 20);
      this.tsslblCpu.Spring = true;
      this.tsslblCpu.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tsslblRamCaption
      // 
      this.tsslblRamCaption.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedInner;
      this.tsslblRamCaption.Name = "tsslblRamCaption";
      this.tsslblRamCaption.Size = new System.Drawing.Size(58, 20);
      this.tsslblRamCaption.Text = "Av Mem : ";
      this.tsslblRamCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // tsslblRam
      // 
      this.tsslblRam.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
      this.tsslblRam.Name = "tsslblRam";
      this.tsslblRam.Size = new System.Drawing.Size(37, 20);
      this.tsslblRam.Spring = true;
      this.tsslblRam.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tsslblDiskCaption
      // 
      this.tsslblDiskCaption.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedInner;
      this.tsslblDiskCaption.Name = "tsslblDiskCaption";
      this.tsslblDiskCaption.Size = new System.Drawing.Size(41, 20);
      this.tsslblDiskCaption.Text = "Disk : ";
      this.tsslblDiskCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // tsslblDisk
      // 
      this.tsslblDisk.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
      this.tsslblDisk.Name = "tsslblDisk";
      this.tsslblDisk.Size = new System.Drawing.Size(37, 20);
      this.tsslblDisk.Spring = true;
      this.tsslblDisk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tsslblFPSCaption
      // 
      this.tsslblFPSCaption.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedInner;
      this.tsslblFPSCaption.Name = "tsslblFPSCaption";
      this.tsslblFPSCaption.Size = new System.Drawing.Size(42, 20);
      this.tsslblFPSCaption.Text = "Rate : ";
      this.tsslblFPSCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // tsslblFPS
      // 
      this.tsslblFPS.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
      this.tsslblFPS.Name = "tsslblFPS";
      this.tsslblFPS.Size = new System.Drawing.Size(37, 20);
      this.tsslblFPS.Spring = true;
      this.tsslblFPS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tsslblFlowRateCaption
      // 
      this.tsslblFlowRateCaption.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedInner;
      this.tsslblFlowRateCaption.Name = "tsslblFlowRateCaption";
      this.tsslblFlowRateCaption.Size = new System.Drawing.Size(101, 20);
      this.tsslblFlowRateCaption.Text = "Total Flow Rate : ";
      this.tsslblFlowRateCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // tsslblFlowRate
      // 
      this.tsslblFlowRate.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
      this.tsslblFlowRate.Name = "tsslblFlowRate";
      this.tsslblFlowRate.Size = new System.Drawing.Size(37, 20);
      this.tsslblFlowRate.Spring = true;
      this.tsslblFlowRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tsslblDateTimeCaption
      // 
      this.tsslblDateTimeCaption.Name = "tsslblDateTimeCaption";
      this.tsslblDateTimeCaption.Size = new System.Drawing.Size(84, 20);
      this.tsslblDateTimeCaption.Text = "Date && Time : ";
      // 
      // tsslblDateTime
      // 
      this.tsslblDateTime.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
      this.tsslblDateTime.Name = "tsslblDateTime";
      this.tsslblDateTime.Size = new System.Drawing.Size(4, 20);
      this.tsslblDateTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tsslblGotoNextHS
      // 
      this.tsslblGotoNextHS.AutoToolTip = true;
      this.tsslblGotoNextHS.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
      this.tsslblGotoNextHS.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedInner;
      this.tsslblGotoNextHS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsslblGotoNextHS.Image = global::IPSurveillance.Properties.Resources.GoToNextHS;
      this.tsslblGotoNextHS.Name = "tsslblGotoNextHS";
      this.tsslblGotoNextHS.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
      this.tsslblGotoNextHS.Size = new System.Drawing.Size(22, 20);
      this.tsslblGotoNextHS.Text = "Go to next";
      this.tsslblGotoNextHS.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsslblGotoNextHS_MouseUp);
      this.tsslblGotoNextHS.MouseLeave += new System.EventHandler(this.tsslblGotoNextHS_MouseLeave);
      this.tsslblGotoNextHS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsslblGotoNextHS_MouseDown);
      this.tsslblGotoNextHS.Click += new System.EventHandler(this.tsslblGotoNextHS_Click);
      // 
      // cmsSystemSettings
      // 
      this.cmsSystemSettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiGlobalSettings,
            this.tmiEventNotification,
            this.tmiRecordingSettings,
            this.tmiScheduler,
            this.tmiSeqViews,
            this.tmiPtz,
            this.tmiAuthoritySetup});
      this.cmsSystemSettings.Name = "cmsSystemSettings";
      this.cmsSystemSettings.Size = new System.Drawing.Size(168, 158);
      this.cmsSystemSettings.Opening += new System.ComponentModel.CancelEventHandler(this.cmsSystemSettings_Opening);
      // 
      // tmiGlobalSettings
      // 
      this.tmiGlobalSettings.Image = ((System.Drawing.Image)(resources.GetObject("tmiGlobalSettings.Image")));
      this.tmiGlobalSettings.Name = "tmiGlobalSettings";
      this.tmiGlobalSettings.Size = new System.Drawing.Size(167, 22);
      this.tmiGlobalSettings.Text = "Global Settings...";
      this.tmiGlobalSettings.Click += new System.EventHandler(this.tmiGlobalSettings_Click);
      // 
      // tmiEventNotification
      // 
      this.tmiEventNotification.Image = ((System.Drawing.Image)(resources.GetObject("tmiEventNotification.Image")));
      this.tmiEventNotification.Name = "tmiEventNotification";
      this.tmiEventNotification.Size = new System.Drawing.Size(167, 22);
      this.tmiEventNotification.Text = "Event Notification...";
      this.tmiEventNotification.Click += new System.EventHandler(this.tmiAlarmNotification_Click);
      // 
      // tmiRecordingSettings
      // 
      this.tmiRecordingSettings.Image = ((System.Drawing.Image)(resources.GetObject("tmiRecordingSettings.Image")));
      this.tmiRecordingSettings.Name = "tmiRecordingSettings";
      this.tmiRecordingSettings.Size = new System.Drawing.Size(167, 22);
      this.tmiRecordingSettings.Text = "Recording Settings...";
      this.tmiRecordingSettings.Click += new System.EventHandler(this.tmiRecordingSettings_Click);
      // 
      // tmiScheduler
      // 
      this.tmiScheduler.Image = ((System.Drawing.Image)(resources.GetObject("tmiScheduler.Image")));
      this.tmiScheduler.Name = "tmiScheduler";
      this.tmiScheduler.Size = new System.Drawing.Size(167, 22);
      this.tmiScheduler.Text = "Scheduler...";
      this.tmiScheduler.Click += new System.EventHandler(this.tmiScheduler_Click);
      // 
      // tmiSeqViews
      // 
      this.tmiSeqViews.Image = ((System.Drawing.Image)(resources.GetObject("tmiSeqViews.Image")));
      this.tmiSeqViews.Name = "tmiSeqViews";
      this.tmiSeqViews.Size = new System.Drawing.Size(167, 22);
      this.tmiSeqViews.Text = "Sequence Views...";
      this.tmiSeqViews.Click += new System.EventHandler(this.tmiSeqViews_Click);
      // 
      // tmiPtz
      // 
      this.tmiPtz.Image = ((System.Drawing.Image)(resources.GetObject("tmiPtz.Image")));
      this.tmiPtz.Name = "tmiPtz";
      this.tmiPtz.Size = new System.Drawing.Size(167, 22);
      this.tmiPtz.Text = "Speed Dome ...";
      this.tmiPtz.Click += new System.EventHandler(this.tmiPtz_Click);
      // 
      // tmiAuthoritySetup
      // 
      this.tmiAuthoritySetup.Image = ((System.Drawing.Image)(resources.GetObject("tmiAuthoritySetup.Image")));
      this.tmiAuthoritySetup.Name = "tmiAuthoritySetup";
      this.tmiAuthoritySetup.Size = new System.Drawing.Size(167, 22);
      this.tmiAuthoritySetup.Text = "Authority Setup...";
      this.tmiAuthoritySetup.Click += new System.EventHandler(this.tmiAuthoritySetup_Click);
      // 
      // frmSettings
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(804, 604);
      this.ControlBox = false;
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.splitter2);
      this.Controls.Add(this.tbrMain);
      this.Controls.Add(this.sbrSetting);
      this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.Name = "frmSettings";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "System Setting";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSettings_Closing);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSettings_KeyDown);
      this.Load += new System.EventHandler(this.frmSettings_Load);
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
      this.tblDvs.ResumeLayout(false);
      this.tpDvsPanel.ResumeLayout(false);
      this.gbAlarmProcess.ResumeLayout(false);
      this.gbScheduler.ResumeLayout(false);
      this.groupBox4.ResumeLayout(false);
      this.gbxSecEventModeOpts.ResumeLayout(false);
      this.groupBox3.ResumeLayout(false);
      this.gbxPmyEventModeOpts.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
      this.gbDeviceRecording.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.gbRecMode.ResumeLayout(false);
      this.gbxEventModeOpts.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
      this.gbDvsInfo.ResumeLayout(false);
      this.gbDvsInfo.PerformLayout();
      this.tpWebPage.ResumeLayout(false);
      this.pnlDvsLeft.ResumeLayout(false);
      this.pnlDvsLeft.PerformLayout();
      this.tbrDevices.ResumeLayout(false);
      this.tbrDevices.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.tbrMain.ResumeLayout(false);
      this.tbrMain.PerformLayout();
      this.sbrSetting.ResumeLayout(false);
      this.sbrSetting.PerformLayout();
      this.cmsSystemSettings.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
