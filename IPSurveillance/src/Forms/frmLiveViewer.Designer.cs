namespace IPSurveillance.Forms
{
    public partial class frmLiveViewer : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLiveViewer));
            this.tabDevice = new System.Windows.Forms.TabControl();
            this.tpgDevices = new System.Windows.Forms.TabPage();
            this.tvChannels = new System.Windows.Forms.TreeView();
            this.ilst21x16 = new System.Windows.Forms.ImageList(this.components);
            this.pnlTools = new System.Windows.Forms.Panel();
            this.tabPages = new System.Windows.Forms.TabControl();
            this.tpAlarm = new System.Windows.Forms.TabPage();
            this.cmAlarmMsg = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearAllEventsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmMsgList = new IPSurveillance.Forms.Controls.AlarmMsgCtrl();
            this.tpPtz = new System.Windows.Forms.TabPage();
            this.ucPtzControllerUI1 = new IPSurveillance.Ptz.ucPtzControllerUI();
            this.lblNotSet = new System.Windows.Forms.Label();
            this.gbCommon = new System.Windows.Forms.GroupBox();
            this.btnCapture = new System.Windows.Forms.Button();
            this.ilst20x20 = new System.Windows.Forms.ImageList(this.components);
            this.btnRec = new System.Windows.Forms.Button();
            this.btnPlayAudio = new System.Windows.Forms.Button();
            this.picDelArea = new System.Windows.Forms.PictureBox();
            this.tbrDevices = new System.Windows.Forms.ToolStrip();
            this.tsbtnDeviceSetting = new System.Windows.Forms.ToolStripButton();
            this.ilst22x66 = new System.Windows.Forms.ImageList(this.components);
            this.ilst16x16 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbLiveMonitor = new System.Windows.Forms.GroupBox();
            this.lblLiveMonitorMode = new System.Windows.Forms.Label();
            this.sv2 = new SolviRex.DivisionMonitor();
            this.sv1 = new SolviRex.DivisionMonitor();
            this.picFSTools = new System.Windows.Forms.PictureBox();
            this.picCloseFScreen = new System.Windows.Forms.PictureBox();
            this.dm2 = new SolviRex.DivisionMonitor();
            this.dm1 = new SolviRex.DivisionMonitor();
            this.tbrDivision = new System.Windows.Forms.ToolStrip();
            this.tsbtnD1 = new System.Windows.Forms.ToolStripButton();
            this.tsbtnD4 = new System.Windows.Forms.ToolStripButton();
            this.tsbtnD6 = new System.Windows.Forms.ToolStripButton();
            this.tsbtnD8 = new System.Windows.Forms.ToolStripButton();
            this.tsbtnD9 = new System.Windows.Forms.ToolStripButton();
            this.tsbtnD10 = new System.Windows.Forms.ToolStripButton();
            this.tsbtnD13 = new System.Windows.Forms.ToolStripButton();
            this.tsbtnD16 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnSV1 = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSV4 = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSV6 = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSV8 = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnCircle = new System.Windows.Forms.ToolStripButton();
            this.tsbtnGroupCircle = new System.Windows.Forms.ToolStripButton();
            this.tsbtnFullScreen = new System.Windows.Forms.ToolStripButton();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.sbrLive = new System.Windows.Forms.StatusStrip();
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
            this.cmDevice = new System.Windows.Forms.ContextMenu();
            this.miDeviceSetting = new System.Windows.Forms.MenuItem();
            this.miRecord = new System.Windows.Forms.MenuItem();
            this.miItemsSplit = new System.Windows.Forms.MenuItem();
            this.cmDisplayMode = new System.Windows.Forms.ContextMenu();
            this.miDisplayMode = new System.Windows.Forms.MenuItem();
            this.miDisplay1 = new System.Windows.Forms.MenuItem();
            this.miDisplay2 = new System.Windows.Forms.MenuItem();
            this.miDisplay3 = new System.Windows.Forms.MenuItem();
            this.miDisplay4 = new System.Windows.Forms.MenuItem();
            this.miDisplay5 = new System.Windows.Forms.MenuItem();
            this.miDisplay6 = new System.Windows.Forms.MenuItem();
            this.cmScreen = new System.Windows.Forms.ContextMenu();
            this.miDeleteScreen = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.miCapture = new System.Windows.Forms.MenuItem();
            this.miPlayAudio = new System.Windows.Forms.MenuItem();
            this.miStopAudio = new System.Windows.Forms.MenuItem();
            this.miReexamineAudio = new System.Windows.Forms.MenuItem();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tmrPer = new System.Windows.Forms.Timer(this.components);
            this.cmFSTools = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miD1 = new System.Windows.Forms.ToolStripMenuItem();
            this.miD4 = new System.Windows.Forms.ToolStripMenuItem();
            this.miD6 = new System.Windows.Forms.ToolStripMenuItem();
            this.miD8 = new System.Windows.Forms.ToolStripMenuItem();
            this.miD9 = new System.Windows.Forms.ToolStripMenuItem();
            this.miD10 = new System.Windows.Forms.ToolStripMenuItem();
            this.miD13 = new System.Windows.Forms.ToolStripMenuItem();
            this.miD16 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.miS1 = new System.Windows.Forms.ToolStripMenuItem();
            this.miS4 = new System.Windows.Forms.ToolStripMenuItem();
            this.miS6 = new System.Windows.Forms.ToolStripMenuItem();
            this.miS8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.miCircle = new System.Windows.Forms.ToolStripMenuItem();
            this.miGroupCircle = new System.Windows.Forms.ToolStripMenuItem();
            this.cmScreen2 = new System.Windows.Forms.ContextMenu();
            this.miCapture2 = new System.Windows.Forms.MenuItem();
            this.tbrMain = new System.Windows.Forms.ToolStrip();
            this.tsbtnLive = new System.Windows.Forms.ToolStripButton();
            this.tsbtnPlayback = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnLock = new System.Windows.Forms.ToolStripButton();
            this.tsbtnLogout = new System.Windows.Forms.ToolStripButton();
            this.tsbtnTray = new System.Windows.Forms.ToolStripButton();
            this.tsbtnExit = new System.Windows.Forms.ToolStripButton();
            this.btnAlarmReset = new HttpButton.HttpButton();
            this.tabDevice.SuspendLayout();
            this.tpgDevices.SuspendLayout();
            this.pnlTools.SuspendLayout();
            this.tabPages.SuspendLayout();
            this.tpAlarm.SuspendLayout();
            this.cmAlarmMsg.SuspendLayout();
            this.tpPtz.SuspendLayout();
            this.gbCommon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDelArea)).BeginInit();
            this.tbrDevices.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbLiveMonitor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFSTools)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCloseFScreen)).BeginInit();
            this.tbrDivision.SuspendLayout();
            this.sbrLive.SuspendLayout();
            this.cmFSTools.SuspendLayout();
            this.tbrMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabDevice
            // 
            this.tabDevice.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabDevice.Controls.Add(this.tpgDevices);
            this.tabDevice.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tabDevice.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabDevice.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabDevice.ImageList = this.ilst22x66;
            this.tabDevice.Location = new System.Drawing.Point(0, 0);
            this.tabDevice.Multiline = true;
            this.tabDevice.Name = "tabDevice";
            this.tabDevice.SelectedIndex = 0;
            this.tabDevice.Size = new System.Drawing.Size(240, 461);
            this.tabDevice.TabIndex = 0;
            this.tabDevice.Click += new System.EventHandler(this.tabDevice_Click);
            // 
            // tpgDevices
            // 
            this.tpgDevices.Controls.Add(this.tvChannels);
            this.tpgDevices.Controls.Add(this.pnlTools);
            this.tpgDevices.Controls.Add(this.tbrDevices);
            this.tpgDevices.ImageIndex = 0;
            this.tpgDevices.Location = new System.Drawing.Point(29, 4);
            this.tpgDevices.Name = "tpgDevices";
            this.tpgDevices.Size = new System.Drawing.Size(207, 453);
            this.tpgDevices.TabIndex = 0;
            this.tpgDevices.UseVisualStyleBackColor = true;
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
            this.tvChannels.Size = new System.Drawing.Size(207, 128);
            this.tvChannels.TabIndex = 3;
            this.tvChannels.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvChannels_MouseUp);
            this.tvChannels.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvChannels_MouseMove);
            this.tvChannels.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.tvChannels_GiveFeedback);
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
            // pnlTools
            // 
            this.pnlTools.AutoScroll = true;
            this.pnlTools.Controls.Add(this.tabPages);
            this.pnlTools.Controls.Add(this.gbCommon);
            this.pnlTools.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlTools.Location = new System.Drawing.Point(0, 153);
            this.pnlTools.Name = "pnlTools";
            this.pnlTools.Size = new System.Drawing.Size(207, 300);
            this.pnlTools.TabIndex = 4;
            // 
            // tabPages
            // 
            this.tabPages.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabPages.Controls.Add(this.tpAlarm);
            this.tabPages.Controls.Add(this.tpPtz);
            this.tabPages.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabPages.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tabPages.Location = new System.Drawing.Point(0, 58);
            this.tabPages.Name = "tabPages";
            this.tabPages.SelectedIndex = 0;
            this.tabPages.Size = new System.Drawing.Size(207, 242);
            this.tabPages.TabIndex = 3;
            // 
            // tpAlarm
            // 
            this.tpAlarm.BackColor = System.Drawing.SystemColors.Window;
            this.tpAlarm.Controls.Add(this.alarmMsgList);
            this.tpAlarm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tpAlarm.Location = new System.Drawing.Point(4, 27);
            this.tpAlarm.Name = "tpAlarm";
            this.tpAlarm.Size = new System.Drawing.Size(199, 211);
            this.tpAlarm.TabIndex = 0;
            this.tpAlarm.Text = "Event Msg";
            this.tpAlarm.UseVisualStyleBackColor = true;
            // 
            // cmAlarmMsg
            // 
            this.cmAlarmMsg.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmAlarmMsg.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearAllEventsToolStripMenuItem});
            this.cmAlarmMsg.Name = "cmAlarmMsg";
            this.cmAlarmMsg.Size = new System.Drawing.Size(160, 26);
            this.cmAlarmMsg.Opening += new System.ComponentModel.CancelEventHandler(this.cmAlarmMsg_Opening);
            // 
            // clearAllEventsToolStripMenuItem
            // 
            this.clearAllEventsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("clearAllEventsToolStripMenuItem.Image")));
            this.clearAllEventsToolStripMenuItem.Name = "clearAllEventsToolStripMenuItem";
            this.clearAllEventsToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.clearAllEventsToolStripMenuItem.Text = "Clear all events";
            this.clearAllEventsToolStripMenuItem.Click += new System.EventHandler(this.clearAllEventsToolStripMenuItem_Click);
            // 
            // alarmMsgList
            // 
            this.alarmMsgList.Column1Width = 60;
            this.alarmMsgList.Column2Width = 70;
            this.alarmMsgList.Column3Width = 140;
            this.alarmMsgList.Column4Width = 140;
            this.alarmMsgList.ContextMenuStrip = this.cmAlarmMsg;
            this.alarmMsgList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.alarmMsgList.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alarmMsgList.Location = new System.Drawing.Point(0, 0);
            this.alarmMsgList.Name = "alarmMsgList";
            this.alarmMsgList.Size = new System.Drawing.Size(199, 211);
            this.alarmMsgList.TabIndex = 0;
            // 
            // tpPtz
            // 
            this.tpPtz.BackColor = System.Drawing.Color.White;
            this.tpPtz.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tpPtz.Controls.Add(this.ucPtzControllerUI1);
            this.tpPtz.Controls.Add(this.lblNotSet);
            this.tpPtz.Location = new System.Drawing.Point(4, 24);
            this.tpPtz.Name = "tpPtz";
            this.tpPtz.Size = new System.Drawing.Size(199, 214);
            this.tpPtz.TabIndex = 1;
            this.tpPtz.Text = "PTZ";
            this.tpPtz.UseVisualStyleBackColor = true;
            // 
            // ucPtzControllerUI1
            // 
            this.ucPtzControllerUI1.BackColor = System.Drawing.Color.Transparent;
            this.ucPtzControllerUI1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ucPtzControllerUI1.BackgroundImage")));
            this.ucPtzControllerUI1.Desc = "";
            this.ucPtzControllerUI1.ForeColor = System.Drawing.Color.Transparent;
            this.ucPtzControllerUI1.Location = new System.Drawing.Point(61, 57);
            this.ucPtzControllerUI1.Name = "ucPtzControllerUI1";
            this.ucPtzControllerUI1.Size = new System.Drawing.Size(118, 129);
            this.ucPtzControllerUI1.TabIndex = 0;
            // 
            // lblNotSet
            // 
            this.lblNotSet.AutoSize = true;
            this.lblNotSet.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNotSet.Location = new System.Drawing.Point(12, 9);
            this.lblNotSet.Name = "lblNotSet";
            this.lblNotSet.Size = new System.Drawing.Size(79, 17);
            this.lblNotSet.TabIndex = 1;
            this.lblNotSet.Text = "Not Setting";
            // 
            // gbCommon
            // 
            this.gbCommon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCommon.Controls.Add(this.btnAlarmReset);
            this.gbCommon.Controls.Add(this.btnCapture);
            this.gbCommon.Controls.Add(this.btnRec);
            this.gbCommon.Controls.Add(this.btnPlayAudio);
            this.gbCommon.Controls.Add(this.picDelArea);
            this.gbCommon.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbCommon.ForeColor = System.Drawing.Color.DarkOliveGreen;
            this.gbCommon.Location = new System.Drawing.Point(4, 1);
            this.gbCommon.Name = "gbCommon";
            this.gbCommon.Size = new System.Drawing.Size(201, 52);
            this.gbCommon.TabIndex = 2;
            this.gbCommon.TabStop = false;
            this.gbCommon.Text = "Common";
            // 
            // btnCapture
            // 
            this.btnCapture.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnCapture.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCapture.Enabled = false;
            this.btnCapture.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCapture.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCapture.ImageIndex = 4;
            this.btnCapture.ImageList = this.ilst20x20;
            this.btnCapture.Location = new System.Drawing.Point(89, 15);
            this.btnCapture.Name = "btnCapture";
            this.btnCapture.Size = new System.Drawing.Size(32, 30);
            this.btnCapture.TabIndex = 9;
            this.toolTip1.SetToolTip(this.btnCapture, "Capture / Print");
            this.btnCapture.UseVisualStyleBackColor = false;
            this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
            // 
            // ilst20x20
            // 
            this.ilst20x20.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilst20x20.ImageStream")));
            this.ilst20x20.TransparentColor = System.Drawing.Color.Transparent;
            this.ilst20x20.Images.SetKeyName(0, "");
            this.ilst20x20.Images.SetKeyName(1, "");
            this.ilst20x20.Images.SetKeyName(2, "");
            this.ilst20x20.Images.SetKeyName(3, "");
            this.ilst20x20.Images.SetKeyName(4, "");
            // 
            // btnRec
            // 
            this.btnRec.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnRec.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRec.Enabled = false;
            this.btnRec.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnRec.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnRec.ImageIndex = 2;
            this.btnRec.ImageList = this.ilst20x20;
            this.btnRec.Location = new System.Drawing.Point(8, 15);
            this.btnRec.Name = "btnRec";
            this.btnRec.Size = new System.Drawing.Size(32, 30);
            this.btnRec.TabIndex = 8;
            this.toolTip1.SetToolTip(this.btnRec, "Stop Record");
            this.btnRec.UseVisualStyleBackColor = false;
            this.btnRec.Click += new System.EventHandler(this.btnRec_Click);
            // 
            // btnPlayAudio
            // 
            this.btnPlayAudio.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnPlayAudio.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPlayAudio.Enabled = false;
            this.btnPlayAudio.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnPlayAudio.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnPlayAudio.ImageIndex = 0;
            this.btnPlayAudio.ImageList = this.ilst20x20;
            this.btnPlayAudio.Location = new System.Drawing.Point(48, 15);
            this.btnPlayAudio.Name = "btnPlayAudio";
            this.btnPlayAudio.Size = new System.Drawing.Size(32, 30);
            this.btnPlayAudio.TabIndex = 7;
            this.toolTip1.SetToolTip(this.btnPlayAudio, "Play Audio");
            this.btnPlayAudio.UseVisualStyleBackColor = false;
            this.btnPlayAudio.Click += new System.EventHandler(this.btnPlayAudio_Click);
            // 
            // picDelArea
            // 
            this.picDelArea.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.picDelArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picDelArea.Image = ((System.Drawing.Image)(resources.GetObject("picDelArea.Image")));
            this.picDelArea.Location = new System.Drawing.Point(163, 15);
            this.picDelArea.Name = "picDelArea";
            this.picDelArea.Size = new System.Drawing.Size(32, 30);
            this.picDelArea.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picDelArea.TabIndex = 6;
            this.picDelArea.TabStop = false;
            this.toolTip1.SetToolTip(this.picDelArea, "Drop the view here to delete view.");
            this.picDelArea.DragOver += new System.Windows.Forms.DragEventHandler(this.picDelArea_DragOver);
            this.picDelArea.DragDrop += new System.Windows.Forms.DragEventHandler(this.picDelArea_DragDrop);
            // 
            // tbrDevices
            // 
            this.tbrDevices.Font = new System.Drawing.Font("Arial", 9F);
            this.tbrDevices.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbrDevices.ImageScalingSize = new System.Drawing.Size(21, 16);
            this.tbrDevices.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnDeviceSetting});
            this.tbrDevices.Location = new System.Drawing.Point(0, 0);
            this.tbrDevices.Name = "tbrDevices";
            this.tbrDevices.Padding = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.tbrDevices.Size = new System.Drawing.Size(207, 25);
            this.tbrDevices.TabIndex = 5;
            this.tbrDevices.Text = "toolStrip1";
            // 
            // tsbtnDeviceSetting
            // 
            this.tsbtnDeviceSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnDeviceSetting.Image = global::IPSurveillance.Properties.Resources.SetC;
            this.tsbtnDeviceSetting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnDeviceSetting.Name = "tsbtnDeviceSetting";
            this.tsbtnDeviceSetting.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.tsbtnDeviceSetting.Size = new System.Drawing.Size(29, 22);
            this.tsbtnDeviceSetting.Text = "Device Setting";
            this.tsbtnDeviceSetting.Click += new System.EventHandler(this.tsbtnDeviceSetting_Click);
            // 
            // ilst22x66
            // 
            this.ilst22x66.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilst22x66.ImageStream")));
            this.ilst22x66.TransparentColor = System.Drawing.Color.Transparent;
            this.ilst22x66.Images.SetKeyName(0, "devices-left.gif");
            this.ilst22x66.Images.SetKeyName(1, "devices-right.gif");
            // 
            // ilst16x16
            // 
            this.ilst16x16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilst16x16.ImageStream")));
            this.ilst16x16.TransparentColor = System.Drawing.Color.Transparent;
            this.ilst16x16.Images.SetKeyName(0, "");
            this.ilst16x16.Images.SetKeyName(1, "");
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.gbLiveMonitor);
            this.panel1.Controls.Add(this.tbrDivision);
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.tabDevice);
            this.panel1.Controls.Add(this.sbrLive);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(732, 486);
            this.panel1.TabIndex = 2;
            // 
            // gbLiveMonitor
            // 
            this.gbLiveMonitor.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.gbLiveMonitor.Controls.Add(this.lblLiveMonitorMode);
            this.gbLiveMonitor.Controls.Add(this.sv2);
            this.gbLiveMonitor.Controls.Add(this.sv1);
            this.gbLiveMonitor.Controls.Add(this.picFSTools);
            this.gbLiveMonitor.Controls.Add(this.picCloseFScreen);
            this.gbLiveMonitor.Controls.Add(this.dm2);
            this.gbLiveMonitor.Controls.Add(this.dm1);
            this.gbLiveMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbLiveMonitor.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbLiveMonitor.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.gbLiveMonitor.Location = new System.Drawing.Point(243, 30);
            this.gbLiveMonitor.Name = "gbLiveMonitor";
            this.gbLiveMonitor.Size = new System.Drawing.Size(489, 431);
            this.gbLiveMonitor.TabIndex = 8;
            this.gbLiveMonitor.TabStop = false;
            this.gbLiveMonitor.Text = "Live Monitor";
            // 
            // lblLiveMonitorMode
            // 
            this.lblLiveMonitorMode.AutoSize = true;
            this.lblLiveMonitorMode.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLiveMonitorMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblLiveMonitorMode.Location = new System.Drawing.Point(92, 0);
            this.lblLiveMonitorMode.Name = "lblLiveMonitorMode";
            this.lblLiveMonitorMode.Size = new System.Drawing.Size(104, 14);
            this.lblLiveMonitorMode.TabIndex = 6;
            this.lblLiveMonitorMode.Text = "(Sequence Mode)";
            // 
            // sv2
            // 
            this.sv2.ChannelHoverColor = System.Drawing.Color.Lime;
            this.sv2.ChannelsBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.sv2.ChannelsBorderWidth = 3;
            this.sv2.ChannelsTopPanelEndColor = System.Drawing.Color.DarkSeaGreen;
            this.sv2.ChannelsTopPanelStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.sv2.DragCursor = null;
            this.sv2.Location = new System.Drawing.Point(228, 191);
            this.sv2.Name = "sv2";
            this.sv2.NoDropCursor = null;
            this.sv2.SelectedChannel = null;
            this.sv2.SelectedChannelColor = System.Drawing.Color.Lime;
            this.sv2.SelectedChannelNO = 0;
            this.sv2.Size = new System.Drawing.Size(150, 141);
            this.sv2.TabIndex = 5;
            this.sv2.UseSelectedChannelColor = false;
            this.sv2.Visible = false;
            // 
            // sv1
            // 
            this.sv1.ChannelsTopPanelEndColor = System.Drawing.Color.DarkSeaGreen;
            this.sv1.ChannelsTopPanelStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.sv1.DragCursor = null;
            this.sv1.Location = new System.Drawing.Point(56, 191);
            this.sv1.Name = "sv1";
            this.sv1.NoDropCursor = null;
            this.sv1.SelectedChannel = null;
            this.sv1.SelectedChannelNO = 0;
            this.sv1.Size = new System.Drawing.Size(150, 141);
            this.sv1.TabIndex = 4;
            this.sv1.UseSelectedChannelColor = false;
            this.sv1.Visible = false;
            // 
            // picFSTools
            // 
            this.picFSTools.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picFSTools.BackColor = System.Drawing.Color.Transparent;
            this.picFSTools.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picFSTools.Image = ((System.Drawing.Image)(resources.GetObject("picFSTools.Image")));
            this.picFSTools.Location = new System.Drawing.Point(443, 2);
            this.picFSTools.Name = "picFSTools";
            this.picFSTools.Size = new System.Drawing.Size(21, 19);
            this.picFSTools.TabIndex = 3;
            this.picFSTools.TabStop = false;
            this.picFSTools.Visible = false;
            this.picFSTools.MouseLeave += new System.EventHandler(this.picFSTools_MouseLeave);
            this.picFSTools.Click += new System.EventHandler(this.picFSTools_Click);
            this.picFSTools.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picFSTools_MouseDown);
            this.picFSTools.MouseEnter += new System.EventHandler(this.picFSTools_MouseEnter);
            // 
            // picCloseFScreen
            // 
            this.picCloseFScreen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picCloseFScreen.BackColor = System.Drawing.Color.Transparent;
            this.picCloseFScreen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCloseFScreen.Image = global::IPSurveillance.Properties.Resources.winClose1;
            this.picCloseFScreen.Location = new System.Drawing.Point(466, 2);
            this.picCloseFScreen.Name = "picCloseFScreen";
            this.picCloseFScreen.Size = new System.Drawing.Size(21, 19);
            this.picCloseFScreen.TabIndex = 2;
            this.picCloseFScreen.TabStop = false;
            this.picCloseFScreen.Visible = false;
            this.picCloseFScreen.MouseLeave += new System.EventHandler(this.picCloseFScreen_MouseLeave);
            this.picCloseFScreen.Click += new System.EventHandler(this.picCloseFScreen_Click);
            this.picCloseFScreen.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picCloseFScreen_MouseDown);
            this.picCloseFScreen.MouseEnter += new System.EventHandler(this.picCloseFScreen_MouseEnter);
            // 
            // dm2
            // 
            this.dm2.ChannelHoverColor = System.Drawing.Color.Lime;
            this.dm2.ChannelsBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.dm2.ChannelsBorderWidth = 3;
            this.dm2.DragCursor = null;
            this.dm2.Location = new System.Drawing.Point(228, 45);
            this.dm2.Name = "dm2";
            this.dm2.NoDropCursor = null;
            this.dm2.SelectedChannel = null;
            this.dm2.SelectedChannelColor = System.Drawing.Color.Lime;
            this.dm2.SelectedChannelNO = 0;
            this.dm2.Size = new System.Drawing.Size(150, 141);
            this.dm2.TabIndex = 1;
            this.dm2.Visible = false;
            // 
            // dm1
            // 
            this.dm1.DragCursor = null;
            this.dm1.Location = new System.Drawing.Point(56, 45);
            this.dm1.Name = "dm1";
            this.dm1.NoDropCursor = null;
            this.dm1.SelectedChannel = null;
            this.dm1.SelectedChannelNO = 0;
            this.dm1.Size = new System.Drawing.Size(150, 141);
            this.dm1.TabIndex = 0;
            this.dm1.Visible = false;
            // 
            // tbrDivision
            // 
            this.tbrDivision.Font = new System.Drawing.Font("Arial", 9.75F);
            this.tbrDivision.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbrDivision.ImageScalingSize = new System.Drawing.Size(21, 21);
            this.tbrDivision.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnD1,
            this.tsbtnD4,
            this.tsbtnD6,
            this.tsbtnD8,
            this.tsbtnD9,
            this.tsbtnD10,
            this.tsbtnD13,
            this.tsbtnD16,
            this.toolStripSeparator2,
            this.tsbtnSV1,
            this.tsbtnSV4,
            this.tsbtnSV6,
            this.tsbtnSV8,
            toolStripSeparator3,
            this.tsbtnCircle,
            this.tsbtnGroupCircle,
            this.tsbtnFullScreen});
            this.tbrDivision.Location = new System.Drawing.Point(243, 0);
            this.tbrDivision.Name = "tbrDivision";
            this.tbrDivision.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.tbrDivision.Size = new System.Drawing.Size(489, 30);
            this.tbrDivision.TabIndex = 12;
            this.tbrDivision.Text = "toolStrip1";
            // 
            // tsbtnD1
            // 
            this.tsbtnD1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnD1.Image = global::IPSurveillance.Properties.Resources.cd1;
            this.tsbtnD1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnD1.Name = "tsbtnD1";
            this.tsbtnD1.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnD1.Size = new System.Drawing.Size(29, 27);
            this.tsbtnD1.Text = "1 division";
            this.tsbtnD1.Click += new System.EventHandler(this.tsbtnD1_Click);
            // 
            // tsbtnD4
            // 
            this.tsbtnD4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnD4.Image = global::IPSurveillance.Properties.Resources.cd4;
            this.tsbtnD4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnD4.Name = "tsbtnD4";
            this.tsbtnD4.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnD4.Size = new System.Drawing.Size(29, 27);
            this.tsbtnD4.Text = "4 division";
            this.tsbtnD4.Click += new System.EventHandler(this.tsbtnD4_Click);
            // 
            // tsbtnD6
            // 
            this.tsbtnD6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnD6.Image = global::IPSurveillance.Properties.Resources.cd6;
            this.tsbtnD6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnD6.Name = "tsbtnD6";
            this.tsbtnD6.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnD6.Size = new System.Drawing.Size(29, 27);
            this.tsbtnD6.Text = "6 division";
            this.tsbtnD6.Click += new System.EventHandler(this.tsbtnD6_Click);
            // 
            // tsbtnD8
            // 
            this.tsbtnD8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnD8.Image = global::IPSurveillance.Properties.Resources.cd8;
            this.tsbtnD8.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnD8.Name = "tsbtnD8";
            this.tsbtnD8.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnD8.Size = new System.Drawing.Size(29, 27);
            this.tsbtnD8.Text = "8 division";
            this.tsbtnD8.Click += new System.EventHandler(this.tsbtnD8_Click);
            // 
            // tsbtnD9
            // 
            this.tsbtnD9.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnD9.Image = global::IPSurveillance.Properties.Resources.cd9;
            this.tsbtnD9.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnD9.Name = "tsbtnD9";
            this.tsbtnD9.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnD9.Size = new System.Drawing.Size(29, 27);
            this.tsbtnD9.Text = "9 division";
            this.tsbtnD9.Click += new System.EventHandler(this.tsbtnD9_Click);
            // 
            // tsbtnD10
            // 
            this.tsbtnD10.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnD10.Image = global::IPSurveillance.Properties.Resources.cd10;
            this.tsbtnD10.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnD10.Name = "tsbtnD10";
            this.tsbtnD10.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnD10.Size = new System.Drawing.Size(29, 27);
            this.tsbtnD10.Text = "10 division";
            this.tsbtnD10.Click += new System.EventHandler(this.tsbtnD10_Click);
            // 
            // tsbtnD13
            // 
            this.tsbtnD13.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnD13.Image = global::IPSurveillance.Properties.Resources.cd13;
            this.tsbtnD13.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnD13.Name = "tsbtnD13";
            this.tsbtnD13.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnD13.Size = new System.Drawing.Size(29, 27);
            this.tsbtnD13.Text = "13 division";
            this.tsbtnD13.Click += new System.EventHandler(this.tsbtnD13_Click);
            // 
            // tsbtnD16
            // 
            this.tsbtnD16.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnD16.Image = global::IPSurveillance.Properties.Resources.cd16;
            this.tsbtnD16.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnD16.Name = "tsbtnD16";
            this.tsbtnD16.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnD16.Size = new System.Drawing.Size(29, 27);
            this.tsbtnD16.Text = "16 division";
            this.tsbtnD16.Click += new System.EventHandler(this.tsbtnD16_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 26);
            // 
            // tsbtnSV1
            // 
            this.tsbtnSV1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSV1.Image = global::IPSurveillance.Properties.Resources.sv1;
            this.tsbtnSV1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnSV1.Name = "tsbtnSV1";
            this.tsbtnSV1.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnSV1.Size = new System.Drawing.Size(29, 27);
            this.tsbtnSV1.Text = "1 SEQ View";
            this.tsbtnSV1.Click += new System.EventHandler(this.tsbtnSV1_Click);
            // 
            // tsbtnSV4
            // 
            this.tsbtnSV4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSV4.Image = global::IPSurveillance.Properties.Resources.sv4;
            this.tsbtnSV4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnSV4.Name = "tsbtnSV4";
            this.tsbtnSV4.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnSV4.Size = new System.Drawing.Size(29, 27);
            this.tsbtnSV4.Text = "4 SEQ Views";
            this.tsbtnSV4.Click += new System.EventHandler(this.tsbtnSV4_Click);
            // 
            // tsbtnSV6
            // 
            this.tsbtnSV6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSV6.Image = global::IPSurveillance.Properties.Resources.sv6;
            this.tsbtnSV6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnSV6.Name = "tsbtnSV6";
            this.tsbtnSV6.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnSV6.Size = new System.Drawing.Size(29, 27);
            this.tsbtnSV6.Text = "6 SEQ Views";
            this.tsbtnSV6.Click += new System.EventHandler(this.tsbtnSV6_Click);
            // 
            // tsbtnSV8
            // 
            this.tsbtnSV8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSV8.Image = global::IPSurveillance.Properties.Resources.sv8;
            this.tsbtnSV8.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnSV8.Name = "tsbtnSV8";
            this.tsbtnSV8.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnSV8.Size = new System.Drawing.Size(29, 27);
            this.tsbtnSV8.Text = "8 SEQ Views";
            this.tsbtnSV8.Click += new System.EventHandler(this.tsbtnSV8_Click);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Margin = new System.Windows.Forms.Padding(2);
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(6, 26);
            // 
            // tsbtnCircle
            // 
            this.tsbtnCircle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnCircle.Image = global::IPSurveillance.Properties.Resources.circle;
            this.tsbtnCircle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnCircle.Name = "tsbtnCircle";
            this.tsbtnCircle.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnCircle.Size = new System.Drawing.Size(29, 27);
            this.tsbtnCircle.Text = "Circle Configure";
            this.tsbtnCircle.Click += new System.EventHandler(this.tsbtnCircle_Click);
            // 
            // tsbtnGroupCircle
            // 
            this.tsbtnGroupCircle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnGroupCircle.Image = global::IPSurveillance.Properties.Resources.groupCricle;
            this.tsbtnGroupCircle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnGroupCircle.Name = "tsbtnGroupCircle";
            this.tsbtnGroupCircle.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnGroupCircle.Size = new System.Drawing.Size(29, 27);
            this.tsbtnGroupCircle.Text = "Group Circle Configure";
            this.tsbtnGroupCircle.Click += new System.EventHandler(this.tsbtnGroupCircle_Click);
            // 
            // tsbtnFullScreen
            // 
            this.tsbtnFullScreen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnFullScreen.Image = global::IPSurveillance.Properties.Resources.fullScreen;
            this.tsbtnFullScreen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnFullScreen.Name = "tsbtnFullScreen";
            this.tsbtnFullScreen.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.tsbtnFullScreen.Size = new System.Drawing.Size(29, 27);
            this.tsbtnFullScreen.Text = "Full Screen";
            this.tsbtnFullScreen.Click += new System.EventHandler(this.tsbtnFullScreen_Click);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(240, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 461);
            this.splitter1.TabIndex = 11;
            this.splitter1.TabStop = false;
            // 
            // sbrLive
            // 
            this.sbrLive.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbrLive.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            this.sbrLive.Location = new System.Drawing.Point(0, 461);
            this.sbrLive.Name = "sbrLive";
            this.sbrLive.ShowItemToolTips = true;
            this.sbrLive.Size = new System.Drawing.Size(732, 25);
            this.sbrLive.TabIndex = 13;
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
            this.tsslblOperation.Size = new System.Drawing.Size(27, 20);
            this.tsslblOperation.Spring = true;
            this.tsslblOperation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslblDesc
            // 
            this.tsslblDesc.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsslblDesc.Image = global::IPSurveillance.Properties.Resources.AppState;
            this.tsslblDesc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsslblDesc.Name = "tsslblDesc";
            this.tsslblDesc.Size = new System.Drawing.Size(27, 20);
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
            this.tsslblCpu.Size = new System.Drawing.Size(27, 20);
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
            this.tsslblRam.Size = new System.Drawing.Size(27, 20);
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
            this.tsslblDisk.Size = new System.Drawing.Size(27, 20);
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
            this.tsslblFPS.Size = new System.Drawing.Size(27, 20);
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
            this.tsslblFlowRate.Size = new System.Drawing.Size(27, 20);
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
            this.tsslblGotoNextHS.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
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
            // cmDevice
            // 
            this.cmDevice.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miDeviceSetting,
            this.miRecord,
            this.miItemsSplit});
            this.cmDevice.Popup += new System.EventHandler(this.cmDevice_Popup);
            // 
            // miDeviceSetting
            // 
            this.miDeviceSetting.Index = 0;
            this.miDeviceSetting.Text = "Device Setting";
            this.miDeviceSetting.Click += new System.EventHandler(this.miCameraSetting_Click);
            // 
            // miRecord
            // 
            this.miRecord.Index = 1;
            this.miRecord.Text = "Record";
            this.miRecord.Click += new System.EventHandler(this.miRecord_Click);
            // 
            // miItemsSplit
            // 
            this.miItemsSplit.Index = 2;
            this.miItemsSplit.Text = "-";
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
            // cmScreen
            // 
            this.cmScreen.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miDeleteScreen,
            this.menuItem6,
            this.miCapture,
            this.miPlayAudio,
            this.miStopAudio,
            this.miReexamineAudio});
            this.cmScreen.Popup += new System.EventHandler(this.cmScreen_Popup);
            // 
            // miDeleteScreen
            // 
            this.miDeleteScreen.Index = 0;
            this.miDeleteScreen.Text = "Delete";
            this.miDeleteScreen.Click += new System.EventHandler(this.miDeleteScreen_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 1;
            this.menuItem6.Text = "-";
            // 
            // miCapture
            // 
            this.miCapture.Index = 2;
            this.miCapture.Text = "Capture / print";
            this.miCapture.Click += new System.EventHandler(this.miCapture_Click);
            // 
            // miPlayAudio
            // 
            this.miPlayAudio.Index = 3;
            this.miPlayAudio.Text = "Play Audio";
            this.miPlayAudio.Click += new System.EventHandler(this.miPlayAudio_Click);
            // 
            // miStopAudio
            // 
            this.miStopAudio.Index = 4;
            this.miStopAudio.Text = "Stop Audio";
            this.miStopAudio.Click += new System.EventHandler(this.miStopAudio_Click);
            // 
            // miReexamineAudio
            // 
            this.miReexamineAudio.Index = 5;
            this.miReexamineAudio.Text = "Reexamine Audio Mechanism";
            this.miReexamineAudio.Click += new System.EventHandler(this.miReexamineAudio_Click);
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Name = "toolBarButton1";
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.Name = "toolBarButton2";
            this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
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
            this.splitter2.Size = new System.Drawing.Size(732, 2);
            this.splitter2.TabIndex = 8;
            this.splitter2.TabStop = false;
            // 
            // toolTip1
            // 
            this.toolTip1.ShowAlways = true;
            // 
            // tmrPer
            // 
            this.tmrPer.Interval = 1000;
            this.tmrPer.Tick += new System.EventHandler(this.tmrPer_Tick);
            // 
            // cmFSTools
            // 
            this.cmFSTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miD1,
            this.miD4,
            this.miD6,
            this.miD8,
            this.miD9,
            this.miD10,
            this.miD13,
            this.miD16,
            this.toolStripMenuItem1,
            this.miS1,
            this.miS4,
            this.miS6,
            this.miS8,
            this.toolStripMenuItem2,
            this.miCircle,
            this.miGroupCircle});
            this.cmFSTools.Name = "contextMenuStrip1";
            this.cmFSTools.Size = new System.Drawing.Size(183, 324);
            this.cmFSTools.Opening += new System.ComponentModel.CancelEventHandler(this.cmFSTools_Opening);
            // 
            // miD1
            // 
            this.miD1.Image = global::IPSurveillance.Properties.Resources.cd1;
            this.miD1.Name = "miD1";
            this.miD1.Size = new System.Drawing.Size(182, 22);
            this.miD1.Text = "1 division";
            this.miD1.Click += new System.EventHandler(this.miD1_Click);
            // 
            // miD4
            // 
            this.miD4.Image = global::IPSurveillance.Properties.Resources.cd4;
            this.miD4.Name = "miD4";
            this.miD4.Size = new System.Drawing.Size(182, 22);
            this.miD4.Text = "4 division";
            this.miD4.Click += new System.EventHandler(this.miD4_Click);
            // 
            // miD6
            // 
            this.miD6.Image = global::IPSurveillance.Properties.Resources.cd6;
            this.miD6.Name = "miD6";
            this.miD6.Size = new System.Drawing.Size(182, 22);
            this.miD6.Text = "6 division";
            this.miD6.Click += new System.EventHandler(this.miD6_Click);
            // 
            // miD8
            // 
            this.miD8.Image = global::IPSurveillance.Properties.Resources.cd8;
            this.miD8.Name = "miD8";
            this.miD8.Size = new System.Drawing.Size(182, 22);
            this.miD8.Text = "8 division";
            this.miD8.Click += new System.EventHandler(this.miD8_Click);
            // 
            // miD9
            // 
            this.miD9.Image = global::IPSurveillance.Properties.Resources.cd9;
            this.miD9.Name = "miD9";
            this.miD9.Size = new System.Drawing.Size(182, 22);
            this.miD9.Text = "9 division";
            this.miD9.Click += new System.EventHandler(this.miD9_Click);
            // 
            // miD10
            // 
            this.miD10.Image = global::IPSurveillance.Properties.Resources.cd10;
            this.miD10.Name = "miD10";
            this.miD10.Size = new System.Drawing.Size(182, 22);
            this.miD10.Text = "10 division";
            this.miD10.Click += new System.EventHandler(this.miD10_Click);
            // 
            // miD13
            // 
            this.miD13.Image = global::IPSurveillance.Properties.Resources.cd13;
            this.miD13.Name = "miD13";
            this.miD13.Size = new System.Drawing.Size(182, 22);
            this.miD13.Text = "13 division";
            this.miD13.Click += new System.EventHandler(this.miD13_Click);
            // 
            // miD16
            // 
            this.miD16.Image = global::IPSurveillance.Properties.Resources.cd16;
            this.miD16.Name = "miD16";
            this.miD16.Size = new System.Drawing.Size(182, 22);
            this.miD16.Text = "16 division";
            this.miD16.Click += new System.EventHandler(this.miD16_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(179, 6);
            // 
            // miS1
            // 
            this.miS1.Image = global::IPSurveillance.Properties.Resources.sv1;
            this.miS1.Name = "miS1";
            this.miS1.Size = new System.Drawing.Size(182, 22);
            this.miS1.Text = "1 SEQ View";
            this.miS1.Click += new System.EventHandler(this.miS1_Click);
            // 
            // miS4
            // 
            this.miS4.Image = global::IPSurveillance.Properties.Resources.sv4;
            this.miS4.Name = "miS4";
            this.miS4.Size = new System.Drawing.Size(182, 22);
            this.miS4.Text = "4 SEQ Views";
            this.miS4.Click += new System.EventHandler(this.miS4_Click);
            // 
            // miS6
            // 
            this.miS6.Image = global::IPSurveillance.Properties.Resources.sv6;
            this.miS6.Name = "miS6";
            this.miS6.Size = new System.Drawing.Size(182, 22);
            this.miS6.Text = "6 SEQ Views";
            this.miS6.Click += new System.EventHandler(this.miS6_Click);
            // 
            // miS8
            // 
            this.miS8.Image = global::IPSurveillance.Properties.Resources.sv8;
            this.miS8.Name = "miS8";
            this.miS8.Size = new System.Drawing.Size(182, 22);
            this.miS8.Text = "8 SEQ Views";
            this.miS8.Click += new System.EventHandler(this.miS8_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(179, 6);
            // 
            // miCircle
            // 
            this.miCircle.Image = global::IPSurveillance.Properties.Resources.circle;
            this.miCircle.Name = "miCircle";
            this.miCircle.Size = new System.Drawing.Size(182, 22);
            this.miCircle.Text = "Circle Configure";
            this.miCircle.Click += new System.EventHandler(this.miCircle_Click);
            // 
            // miGroupCircle
            // 
            this.miGroupCircle.Image = global::IPSurveillance.Properties.Resources.groupCricle;
            this.miGroupCircle.Name = "miGroupCircle";
            this.miGroupCircle.Size = new System.Drawing.Size(182, 22);
            this.miGroupCircle.Text = "Group Circle Configure";
            this.miGroupCircle.Click += new System.EventHandler(this.miGroupCircle_Click);
            // 
            // cmScreen2
            // 
            this.cmScreen2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miCapture2});
            this.cmScreen2.Popup += new System.EventHandler(this.cmScreen2_Popup);
            // 
            // miCapture2
            // 
            this.miCapture2.Index = 0;
            this.miCapture2.Text = "Capture / print";
            this.miCapture2.Click += new System.EventHandler(this.miCapture2_Click);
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
            this.tbrMain.Size = new System.Drawing.Size(732, 40);
            this.tbrMain.TabIndex = 9;
            this.tbrMain.Text = "toolStrip1";
            // 
            // tsbtnLive
            // 
            this.tsbtnLive.Checked = true;
            this.tsbtnLive.CheckState = System.Windows.Forms.CheckState.Checked;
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
            // btnAlarmReset
            // 
            this.btnAlarmReset.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnAlarmReset.Enabled = false;
            this.btnAlarmReset.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAlarmReset.ForeColor = System.Drawing.Color.Black;
            this.btnAlarmReset.HttpString = "/vb.htm?digitalalarmreset=1";
            this.btnAlarmReset.Image = global::IPSurveillance.Properties.Resources.winClose1;
            this.btnAlarmReset.Location = new System.Drawing.Point(125, 15);
            this.btnAlarmReset.Name = "btnAlarmReset";
            this.btnAlarmReset.Size = new System.Drawing.Size(32, 30);
            this.btnAlarmReset.TabIndex = 10;
            this.toolTip1.SetToolTip(this.btnAlarmReset, "AlarmReset");
            this.btnAlarmReset.UseVisualStyleBackColor = false;
            // 
            // frmLiveViewer
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(732, 526);
            this.ControlBox = false;
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tbrMain);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmLiveViewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds;
            this.Text = "Live Monitor";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLiveViewer_Closing);
            this.Load += new System.EventHandler(this.frmLiveViewer_Load);
            this.tabDevice.ResumeLayout(false);
            this.tpgDevices.ResumeLayout(false);
            this.tpgDevices.PerformLayout();
            this.pnlTools.ResumeLayout(false);
            this.tabPages.ResumeLayout(false);
            this.tpAlarm.ResumeLayout(false);
            this.cmAlarmMsg.ResumeLayout(false);
            this.tpPtz.ResumeLayout(false);
            this.tpPtz.PerformLayout();
            this.gbCommon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picDelArea)).EndInit();
            this.tbrDevices.ResumeLayout(false);
            this.tbrDevices.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gbLiveMonitor.ResumeLayout(false);
            this.gbLiveMonitor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFSTools)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCloseFScreen)).EndInit();
            this.tbrDivision.ResumeLayout(false);
            this.tbrDivision.PerformLayout();
            this.sbrLive.ResumeLayout(false);
            this.sbrLive.PerformLayout();
            this.cmFSTools.ResumeLayout(false);
            this.tbrMain.ResumeLayout(false);
            this.tbrMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
