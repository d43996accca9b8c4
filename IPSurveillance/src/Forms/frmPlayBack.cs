/*
 * Browses recorded camera footage and plays it back. The recording catalogue is loaded into a tree
 * of channels, segments and sessions. Selecting a segment or session opens a session player on it,
 * and the player drives play, pause, step, stop, seek, zoom, frame capture, time search and AVI or
 * JPEG export. The seek TrackBar and the colour status bar share one value scale on which record 0
 * is Int32.MinValue, and values convert to and from record IDs through a pair of helper methods.
 * Player and writer callbacks arrive on other threads and are marshalled to the UI thread. A Stop
 * the user did not ask for moves on to the next session. The active channel, segment and session
 * are held in node fields and in the tree icons, and the icons also encode each node's kind.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace IPSurveillance.Forms
{
	public class frmPlayBack : System.Windows.Forms.Form
	{
		/// <summary>
		/// Byte layout of the list (.exl) and index (.inx) files read below: a 60-byte list header,
		/// then 20-byte list records; index records are 33 bytes each.
		/// </summary>
		private const int LIST_FILE_HEADER_LENGTH = 60;
		private const int LIST_FILE_RECORD_LENGTH = 20;		
		private const int IDX_FILE_RECORD_LENGTH = 33;		
		/// <summary>
		/// Shared notifier used by the toolbar handlers and CheckAuthority to report a function
		/// change. Each report names the function being left, normally Playback, and the function
		/// requested.
		/// </summary>
		private IPSurveillance.Utils.CrossNotify m_NotifyInstance = null;
		/// <summary>
		/// Function most recently requested from this form. It stays None until a toolbar button or
		/// a Viewer's authority check sets it.
		/// </summary>
		private IPSurveillance.Utils.CrossNotify.MainFunction m_NewFunction = IPSurveillance.Utils.CrossNotify.MainFunction.None;
		private ToolTip toolTip1;
		private Splitter splitter2;
		private ImageList ilst24x24;
		/// <summary>
		/// Recording catalogue rooted at StaticData.RecordPath. Channels, segments and sessions are
		/// looked up in it by their IDs converted to strings. RefreshList reloads it from disk, and
		/// only RefreshListProcess calls that before rebuilding the tree.
		/// </summary>
		private IPSurveillance.Disk.ListReader m_List = null;
		private TreeView tvRecList;
		private Button btnPlay;
		private Button btnStop;
		private Button btnPause;
		private Panel pnlMonitorContainer;
		private Button btnZoomIn;
		private Button btnZoomOut;
		/// <summary>
		/// Player for exactly one channel, segment and session. DisplayImage and PlayProcess
		/// compare its ChannelID, SegmentID and SessionID with the selected path. They reuse it
		/// when all three match and otherwise replace it through RemovePlayer.
		/// </summary>
		private IPSurveillance.Disk.SessionPlayer m_Player = null;
		/// <summary>
		/// True between a user Stop and its state callback, so that Stop is not taken as the end of
		/// a session.
		/// </summary>
		private bool bManualStopFlag = false;
		/// <summary>
		/// True while the user drags tbPlayLocation during playback; player updates then leave the
		/// thumb alone.
		/// </summary>
		private bool bManualChangeLocationInPlayingFlag = false;
		/// <summary>
		/// True from an automatic move to the next session until PlayProcess clears it.
		/// </summary>
		private bool bPlayNextSession = false;
		/// <summary>
		/// Play rates indexed by tbPlayRate.Value, 0 to 8.
		/// </summary>
		private float[] m_PlayRateCollection = null;
		/// <summary>
		/// Rate slider whose value, 0 to 8 after Load, indexes m_PlayRateCollection. Each change
		/// goes straight to the player through ChangePlayRateProcess.
		/// </summary>
		private TrackBar tbPlayRate;
		private Label label1;
		private Panel panel2;
		/// <summary>
		/// Seek bar over the whole segment, not one session. Minimum stays at Int32.MinValue and
		/// Maximum is Minimum plus the last record index, so GetRecordIDFromInt32Value turns any
		/// thumb value back into a record ID.
		/// </summary>
		private TrackBar tbPlayLocation;
		private ImageList ilst20x20;
		private Button btnStepForward;
		private GroupBox groupBox1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private Label label7;
		private Label label8;
		private Label label9;
		private Label label10;
		private Panel pnlArea1;
		private Panel pnlOp2;
		private Panel pnlOp1;
		private Panel pnlArea2;
		private Panel pnlRecStatus;
		/// <summary>
		/// -1 means the colour bar shows no segment and forces the next selection to rebuild it.
		/// </summary>
		private int m_nowChannelInBar = -1;
		/// <summary>
		/// Segment currently drawn in scbRecTrace, paired with m_nowChannelInBar. Both are compared
		/// with a new selection to decide whether the bar needs rebuilding.
		/// </summary>
		private int m_nowSegmentInBar = -1;
		/// <summary>
		/// Per-record colour bar of the loaded segment, on the same Int32.MinValue-based scale as
		/// tbPlayLocation. scbRecTrace_MouseDown turns a click on it into a seek.
		/// </summary>
		private StatusColorBar.StatusColorBar scbRecTrace;
		private Label lblStartTime;
		private Label lblEndTime;
		private Button butLegend;
		private Label label12;
		private Button btnSearch;
		/// <summary>
		/// Channel, segment and session nodes of the loaded player's path; null after a reset or
		/// tree rebuild.
		/// </summary>
		private TreeNode m_ActChannelNode = null;
		private TreeNode m_ActSegmentNode = null;
		private TreeNode m_ActSessionNode = null;
		private Label lblSearchChannel;
		private GroupBox gbxTimeSearch;
		private DateTimePicker dtpSearchDate;
		private NumericUpDown nudHour;
		private NumericUpDown nudMinute;
		private Label label11;
		private Button btnCapture;
		private GroupBox gbxExport;
		private Label label13;
		private Label label14;
		private TextBox txtExportSet1;
		private Button btnExportSet1;
		private TextBox txtExportSet2;
		private Button btnExportSet2;
		private Button btnExportJpeg;
		private Button btnExportAVI;
		private Forms.Controls.AlarmMsgCtrl alarmMsgList;
		/// <summary>
		/// Writer for the selected channel; null when the channel has none, and every lock call is
		/// then skipped.
		/// </summary>
		private IPSurveillance.Disk.DevicesRecorder.NetRecWriter nrw = null;
		private ContextMenuStrip cmAlarmMsg;
		private ToolStripMenuItem clearAllEventsToolStripMenuItem;
		private ToolStrip toolStripBox;
		private ToolStripSplitButton tssbList;
		private ToolStripMenuItem tssbListItem1;
		private ToolStripMenuItem tssbListItem2;
		private ToolStripButton tsbRefresh;
		private ToolStripButton tsbSearchRecord;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton tsbMoveAreaToLeft;
		private ToolStripButton tsbMoveAreaToRight;
		private ContextMenuStrip cmSegment;
		private ToolStripMenuItem miDelSegmentRec;
		private ContextMenuStrip cmChannel;
		private ToolStripMenuItem miDelCameraRec;
		/// <summary>
		/// Display control whose channel 1 screen box receives the player's frames.
		/// SetDisplayMonitor sizes and centres it inside pnlMonitorContainer, and the zoom buttons
		/// grow or shrink it.
		/// </summary>
		private SolviRex.DivisionMonitor dm1;
		private ToolStripButton tsbAlarmList;
		private ToolStrip tbrMain;
		private ToolStripButton tsbtnLive;
		private ToolStripButton tsbtnPlayback;
		private ToolStripButton tsbtnSettings;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton tsbtnLock;
		private ToolStripButton tsbtnLogout;
		private ToolStripButton tsbtnTray;
		private ToolStripButton tsbtnExit;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Start and end points of the pending export. Init resets them on every tree selection and
		/// every list refresh, so an export range never outlives the selection it was made on.
		/// </summary>
		private ExportSourceParams exportSrcParams = null;

		#region public frmPlayBack()
		/// <summary>
		/// Builds the designer controls, applies localized text, themes both tool strips, obtains
		/// the shared notifier and applies the saved side-panel position. Recording data is not
		/// touched here; frmPlayBack_Load reads it.
		/// </summary>
		public frmPlayBack()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Localized strings overwrite the designer's English defaults, so this call has to
			// follow InitializeComponent.
			InitializeRes();
			
			// Set after InitializeComponent, so it overrides the AutoScaleBaseSize scaling set
			// there.
			this.AutoScaleMode = AutoScaleMode.None;

			// Both tool strips share one renderer setup built from the same colour table type.
			this.tbrMain.Renderer = new ToolStripProfessionalRenderer(new IPSurveillance.Utils.TanColorTable());
			this.toolStripBox.Renderer = new ToolStripProfessionalRenderer(new IPSurveillance.Utils.TanColorTable());			

			//取得Cross notify单一实例，跨Form通讯用。此Form等原来的Form结束后再使用通讯。
			m_NotifyInstance = IPSurveillance.Utils.CrossNotify.GetInstance();
			m_NewFunction = IPSurveillance.Utils.CrossNotify.MainFunction.None;

			// ProductVersion is shortened for the title bar by the Substring below.
			string strFileVer = System.Windows.Forms.Application.ProductVersion;
			this.Text = "Playback for " + IPSurveillance.Utils.StaticData.INISettings.AppProductShortName + " (Version : " + strFileVer.Substring(0,strFileVer.IndexOf('.',0)+2) + ")";  

			// 根据全局设置调用相关的方法来移动左右侧栏。
			if (IPSurveillance.Utils.StaticData.GetPlayPanelLocation() == IPSurveillance.Utils.StaticData.PlayPanelLocation.Left)
			{
				// The designer docks the panel on the right, so only a saved left position needs
				// action.
				this.MovePanelToLeft();
			}

			// Created here, before Load calls SelectedNodeProcess, which resets it through Init on
			// its first run.
			exportSrcParams = new ExportSourceParams();
		}
		#endregion

		#region public class ExportSourceParams
		/// <summary>
		/// Export range state. -1 in any field means not set; the RefFPS values come from
		/// GetGopSizeByRecordID.
		/// </summary>
		public class ExportSourceParams
		{
			public long StartRecordID = -1;			//导出的起始录影ID
			public int  RefFPS1 = -1;					//起始录影ID对应相机录制帧率（用于计算RecordInterval）
			public long EndRecordID = -1;			//导出的结束录影ID 
			public int  RefFPS2 = -1;					//终止录影ID对应相机录制帧率（用于计算RecordInterval）
			/// <summary>
			/// StartRecordID of the session that holds the start point. The export progress forms
			/// receive it as the session to begin from.
			/// </summary>
			public long FirstSessionStartRecordID = -1;
			/// <summary>
			/// StartRecordID of the session that holds the end point. It trades places with
			/// FirstSessionStartRecordID whenever the start and end points are swapped.
			/// </summary>
			public long LastSessionStartRecordID = -1;

			/// <summary>
			/// Every field begins at the -1 unset marker through Init.
			/// </summary>
			public ExportSourceParams()
			{
				this.Init();
			}

			/// <summary>
			/// Puts every field back to -1. The export handlers test that value before enabling or
			/// running an export.
			/// </summary>
			public void Init()
			{
				StartRecordID = -1;
				RefFPS1 = -1;
				EndRecordID = -1;
				RefFPS2 = -1;
				FirstSessionStartRecordID = -1;
				LastSessionStartRecordID = -1;
			}
		}
		
		#endregion

		#region private void InitializeRes()
		/// <summary>
		/// Copies localized resource strings onto the group boxes, labels, tooltips, tool strip
		/// items and menu items. Only text changes here; layout and event wiring stay as the
		/// designer set them.
		/// </summary>
		private void InitializeRes()
		{
			this.groupBox1.Text = ISResource.frmPlayBackI01;// "回放器"
			this.toolTip1.SetToolTip(this.tbPlayRate, ISResource.frmPlayBackI02);// "速率"
			this.label1.Text = ISResource.frmPlayBackI02+":";  //"速率:"
			this.toolTip1.SetToolTip(this.btnStop, ISResource.frmPlayBackI03);//"停止"
			this.toolTip1.SetToolTip(this.btnPlay, ISResource.frmPlayBackI04);//"播放"
			this.toolTip1.SetToolTip(this.btnStepForward, ISResource.frmPlayBackI05);//"单帧"
			this.toolTip1.SetToolTip(this.btnPause, ISResource.frmPlayBackI06);//"暂停"
			this.toolTip1.SetToolTip(this.btnZoomIn, ISResource.frmPlayBackI07);//"扩大图象"
			this.toolTip1.SetToolTip(this.btnZoomOut, ISResource.frmPlayBackI08);//"缩小图象"
			this.toolTip1.SetToolTip(this.btnSearch, ISResource.frmPlayBackI09);//"种类搜寻"
			this.toolTip1.SetToolTip(this.btnCapture, ISResource.frmPlayBackI10);//"抓取图像"
			this.clearAllEventsToolStripMenuItem.Text = ISResource.frmPlayBackI11;//"Clear all event"
			this.label10.Text = ISResource.frmPlayBackI12;//"正常";
			this.gbxTimeSearch.Text = ISResource.frmPlayBackI13;//"时间搜寻";
			this.label12.Text = ISResource.frmPlayBackI14;//"时间";
			this.gbxExport.Text = ISResource.frmPlayBackI15;//"视频导出";
			// Both export Set buttons take the same resource string.
			this.btnExportSet2.Text = ISResource.frmPlayBackI16;
			this.btnExportSet1.Text = ISResource.frmPlayBackI16;
			this.label13.Text = ISResource.frmPlayBackI17;
			this.label14.Text = ISResource.frmPlayBackI18;
			this.tssbList.Text = ISResource.frmPlayBackI19;
			this.tssbListItem1.Text = ISResource.frmPlayBackI19;
			this.tssbListItem2.Text = ISResource.frmPlayBackI20;
			this.tsbRefresh.Text = ISResource.frmPlayBackI21;
			this.tsbAlarmList.ToolTipText = ISResource.frmPlayBackI22;
			this.tsbSearchRecord.ToolTipText = ISResource.frmPlayBackI23;
			this.tsbMoveAreaToLeft.ToolTipText = ISResource.frmPlayBackI24;
			this.tsbMoveAreaToRight.ToolTipText = ISResource.frmPlayBackI25;
			this.butLegend.Text = ISResource.frmPlayBackI26;
			this.miDelSegmentRec.Text = ISResource.frmPlayBackI27;
			this.miDelCameraRec.Text = ISResource.frmPlayBackI28;

			// Main toolbar captions come from the shared funWord resources rather than this form's
			// own frmPlayBack strings.
			this.tsbtnLive.Text = ISResource.funWord_LiveMonitor;
			this.tsbtnPlayback.Text = ISResource.funWord_PlaybackViewer;
			this.tsbtnSettings.Text = ISResource.funWord_Settings;
			this.tsbtnLock.Text = ISResource.funWord_LockApplication;
			this.tsbtnLogout.Text = ISResource.funWord_Logout;
			this.tsbtnTray.Text = ISResource.funWord_Tray;
			this.tsbtnExit.Text = ISResource.funWord_ExitMonitor;
		}
		#endregion

		#region protected override void Dispose( bool disposing )
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only components registered in the designer container are disposed here. The player
			// and the writer hooks are released earlier, in frmPlayBack_Closing.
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

		#region private void InitializeComponent()
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPlayBack));
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tbPlayRate = new System.Windows.Forms.TrackBar();
			this.btnCapture = new System.Windows.Forms.Button();
			this.ilst20x20 = new System.Windows.Forms.ImageList(this.components);
			this.btnStop = new System.Windows.Forms.Button();
			this.btnPlay = new System.Windows.Forms.Button();
			this.btnStepForward = new System.Windows.Forms.Button();
			this.btnPause = new System.Windows.Forms.Button();
			this.btnZoomIn = new System.Windows.Forms.Button();
			this.btnZoomOut = new System.Windows.Forms.Button();
			this.btnSearch = new System.Windows.Forms.Button();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.tvRecList = new System.Windows.Forms.TreeView();
			this.ilst24x24 = new System.Windows.Forms.ImageList(this.components);
			this.pnlArea1 = new System.Windows.Forms.Panel();
			this.alarmMsgList = new IPSurveillance.Forms.Controls.AlarmMsgCtrl();
			this.cmAlarmMsg = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.clearAllEventsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pnlOp1 = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.pnlOp2 = new System.Windows.Forms.Panel();
			this.gbxTimeSearch = new System.Windows.Forms.GroupBox();
			this.dtpSearchDate = new System.Windows.Forms.DateTimePicker();
			this.label12 = new System.Windows.Forms.Label();
			this.nudHour = new System.Windows.Forms.NumericUpDown();
			this.nudMinute = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.lblSearchChannel = new System.Windows.Forms.Label();
			this.gbxExport = new System.Windows.Forms.GroupBox();
			this.btnExportJpeg = new System.Windows.Forms.Button();
			this.btnExportAVI = new System.Windows.Forms.Button();
			this.btnExportSet2 = new System.Windows.Forms.Button();
			this.txtExportSet2 = new System.Windows.Forms.TextBox();
			this.btnExportSet1 = new System.Windows.Forms.Button();
			this.txtExportSet1 = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.toolStripBox = new System.Windows.Forms.ToolStrip();
			this.tssbList = new System.Windows.Forms.ToolStripSplitButton();
			this.tssbListItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.tssbListItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbRefresh = new System.Windows.Forms.ToolStripButton();
			this.tsbAlarmList = new System.Windows.Forms.ToolStripButton();
			this.tsbSearchRecord = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbMoveAreaToLeft = new System.Windows.Forms.ToolStripButton();
			this.tsbMoveAreaToRight = new System.Windows.Forms.ToolStripButton();
			this.pnlMonitorContainer = new System.Windows.Forms.Panel();
			this.dm1 = new SolviRex.DivisionMonitor();
			this.tbPlayLocation = new System.Windows.Forms.TrackBar();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pnlRecStatus = new System.Windows.Forms.Panel();
			this.butLegend = new System.Windows.Forms.Button();
			this.lblEndTime = new System.Windows.Forms.Label();
			this.lblStartTime = new System.Windows.Forms.Label();
			this.scbRecTrace = new StatusColorBar.StatusColorBar();
			this.pnlArea2 = new System.Windows.Forms.Panel();
			this.cmSegment = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miDelSegmentRec = new System.Windows.Forms.ToolStripMenuItem();
			this.cmChannel = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miDelCameraRec = new System.Windows.Forms.ToolStripMenuItem();
			this.tbrMain = new System.Windows.Forms.ToolStrip();
			this.tsbtnLive = new System.Windows.Forms.ToolStripButton();
			this.tsbtnPlayback = new System.Windows.Forms.ToolStripButton();
			this.tsbtnSettings = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbtnLock = new System.Windows.Forms.ToolStripButton();
			this.tsbtnLogout = new System.Windows.Forms.ToolStripButton();
			this.tsbtnTray = new System.Windows.Forms.ToolStripButton();
			this.tsbtnExit = new System.Windows.Forms.ToolStripButton();
			((System.ComponentModel.ISupportInitialize)(this.tbPlayRate)).BeginInit();
			this.pnlArea1.SuspendLayout();
			this.cmAlarmMsg.SuspendLayout();
			this.pnlOp1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.pnlOp2.SuspendLayout();
			this.gbxTimeSearch.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudHour)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinute)).BeginInit();
			this.gbxExport.SuspendLayout();
			this.toolStripBox.SuspendLayout();
			this.pnlMonitorContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbPlayLocation)).BeginInit();
			this.panel2.SuspendLayout();
			this.pnlRecStatus.SuspendLayout();
			this.pnlArea2.SuspendLayout();
			this.cmSegment.SuspendLayout();
			this.cmChannel.SuspendLayout();
			this.tbrMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolTip1
			// 
			this.toolTip1.ShowAlways = true;
			// 
			// tbPlayRate
			// 
			this.tbPlayRate.AutoSize = false;
			this.tbPlayRate.Cursor = System.Windows.Forms.Cursors.Hand;
			this.tbPlayRate.LargeChange = 1;
			this.tbPlayRate.Location = new System.Drawing.Point(5, 69);
			this.tbPlayRate.Maximum = 8;
			this.tbPlayRate.Name = "tbPlayRate";
			this.tbPlayRate.Size = new System.Drawing.Size(251, 33);
			this.tbPlayRate.TabIndex = 6;
			this.toolTip1.SetToolTip(this.tbPlayRate, "Play Rate");
			this.tbPlayRate.Value = 1;
			this.tbPlayRate.ValueChanged += new System.EventHandler(this.tbPlayRate_ValueChanged);
			// 
			// btnCapture
			// 
			this.btnCapture.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.btnCapture.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCapture.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCapture.ImageIndex = 7;
			this.btnCapture.ImageList = this.ilst20x20;
			this.btnCapture.Location = new System.Drawing.Point(236, 20);
			this.btnCapture.Name = "btnCapture";
			this.btnCapture.Size = new System.Drawing.Size(32, 32);
			this.btnCapture.TabIndex = 35;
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
			this.ilst20x20.Images.SetKeyName(5, "");
			this.ilst20x20.Images.SetKeyName(6, "");
			this.ilst20x20.Images.SetKeyName(7, "");
			// 
			// btnStop
			// 
			this.btnStop.BackColor = System.Drawing.Color.LightCyan;
			this.btnStop.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnStop.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnStop.ImageIndex = 2;
			this.btnStop.ImageList = this.ilst20x20;
			this.btnStop.Location = new System.Drawing.Point(43, 18);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(32, 33);
			this.btnStop.TabIndex = 1;
			this.toolTip1.SetToolTip(this.btnStop, "Stop");
			this.btnStop.UseVisualStyleBackColor = false;
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// btnPlay
			// 
			this.btnPlay.BackColor = System.Drawing.Color.LightCyan;
			this.btnPlay.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPlay.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnPlay.ImageIndex = 0;
			this.btnPlay.ImageList = this.ilst20x20;
			this.btnPlay.Location = new System.Drawing.Point(6, 18);
			this.btnPlay.Name = "btnPlay";
			this.btnPlay.Size = new System.Drawing.Size(32, 33);
			this.btnPlay.TabIndex = 0;
			this.toolTip1.SetToolTip(this.btnPlay, "Play");
			this.btnPlay.UseVisualStyleBackColor = false;
			this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
			// 
			// btnStepForward
			// 
			this.btnStepForward.BackColor = System.Drawing.Color.LightCyan;
			this.btnStepForward.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnStepForward.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnStepForward.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnStepForward.ImageIndex = 4;
			this.btnStepForward.ImageList = this.ilst20x20;
			this.btnStepForward.Location = new System.Drawing.Point(117, 20);
			this.btnStepForward.Name = "btnStepForward";
			this.btnStepForward.Size = new System.Drawing.Size(32, 32);
			this.btnStepForward.TabIndex = 3;
			this.toolTip1.SetToolTip(this.btnStepForward, "Step Forward");
			this.btnStepForward.UseVisualStyleBackColor = false;
			this.btnStepForward.Click += new System.EventHandler(this.btnStepForward_Click);
			// 
			// btnPause
			// 
			this.btnPause.BackColor = System.Drawing.Color.LightCyan;
			this.btnPause.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPause.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPause.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnPause.ImageIndex = 3;
			this.btnPause.ImageList = this.ilst20x20;
			this.btnPause.Location = new System.Drawing.Point(80, 18);
			this.btnPause.Name = "btnPause";
			this.btnPause.Size = new System.Drawing.Size(32, 33);
			this.btnPause.TabIndex = 2;
			this.toolTip1.SetToolTip(this.btnPause, "Pause");
			this.btnPause.UseVisualStyleBackColor = false;
			this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
			// 
			// btnZoomIn
			// 
			this.btnZoomIn.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.btnZoomIn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnZoomIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnZoomIn.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
			this.btnZoomIn.ImageIndex = 5;
			this.btnZoomIn.ImageList = this.ilst20x20;
			this.btnZoomIn.Location = new System.Drawing.Point(162, 20);
			this.btnZoomIn.Name = "btnZoomIn";
			this.btnZoomIn.Size = new System.Drawing.Size(32, 32);
			this.btnZoomIn.TabIndex = 4;
			this.toolTip1.SetToolTip(this.btnZoomIn, "Zoom In");
			this.btnZoomIn.UseVisualStyleBackColor = false;
			this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
			// 
			// btnZoomOut
			// 
			this.btnZoomOut.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.btnZoomOut.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnZoomOut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnZoomOut.ImageIndex = 6;
			this.btnZoomOut.ImageList = this.ilst20x20;
			this.btnZoomOut.Location = new System.Drawing.Point(199, 20);
			this.btnZoomOut.Name = "btnZoomOut";
			this.btnZoomOut.Size = new System.Drawing.Size(32, 32);
			this.btnZoomOut.TabIndex = 5;
			this.toolTip1.SetToolTip(this.btnZoomOut, "Zoom Out");
			this.btnZoomOut.UseVisualStyleBackColor = false;
			this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
			// 
			// btnSearch
			// 
			this.btnSearch.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.btnSearch.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSearch.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
			this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
			this.btnSearch.Location = new System.Drawing.Point(240, 17);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(32, 33);
			this.btnSearch.TabIndex = 2;
			this.toolTip1.SetToolTip(this.btnSearch, "Search Record");
			this.btnSearch.UseVisualStyleBackColor = false;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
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
			this.splitter2.Size = new System.Drawing.Size(1024, 4);
			this.splitter2.TabIndex = 14;
			this.splitter2.TabStop = false;
			// 
			// tvRecList
			// 
			this.tvRecList.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tvRecList.ImageIndex = 0;
			this.tvRecList.ImageList = this.ilst24x24;
			this.tvRecList.Location = new System.Drawing.Point(34, 74);
			this.tvRecList.Name = "tvRecList";
			this.tvRecList.SelectedImageIndex = 0;
			this.tvRecList.Size = new System.Drawing.Size(156, 111);
			this.tvRecList.TabIndex = 15;
			this.tvRecList.Visible = false;
			this.tvRecList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvRecList_MouseDown);
			// 
			// ilst24x24
			// 
			this.ilst24x24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilst24x24.ImageStream")));
			this.ilst24x24.TransparentColor = System.Drawing.Color.Transparent;
			this.ilst24x24.Images.SetKeyName(0, "");
			this.ilst24x24.Images.SetKeyName(1, "");
			this.ilst24x24.Images.SetKeyName(2, "");
			this.ilst24x24.Images.SetKeyName(3, "");
			this.ilst24x24.Images.SetKeyName(4, "");
			this.ilst24x24.Images.SetKeyName(5, "");
			this.ilst24x24.Images.SetKeyName(6, "");
			this.ilst24x24.Images.SetKeyName(7, "");
			// 
			// pnlArea1
			// 
			this.pnlArea1.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.pnlArea1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlArea1.Controls.Add(this.alarmMsgList);
			this.pnlArea1.Controls.Add(this.tvRecList);
			this.pnlArea1.Controls.Add(this.pnlOp1);
			this.pnlArea1.Controls.Add(this.pnlOp2);
			this.pnlArea1.Controls.Add(this.toolStripBox);
			this.pnlArea1.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlArea1.Location = new System.Drawing.Point(739, 44);
			this.pnlArea1.Name = "pnlArea1";
			this.pnlArea1.Size = new System.Drawing.Size(285, 680);
			this.pnlArea1.TabIndex = 18;
			// 
			// alarmMsgList
			// 
			this.alarmMsgList.Column1Width = 60;
			this.alarmMsgList.Column2Width = 70;
			this.alarmMsgList.Column3Width = 140;
			this.alarmMsgList.Column4Width = 140;
			this.alarmMsgList.ContextMenuStrip = this.cmAlarmMsg;
			this.alarmMsgList.EventRecordBackColor = System.Drawing.Color.MistyRose;
			this.alarmMsgList.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.alarmMsgList.Location = new System.Drawing.Point(53, 225);
			this.alarmMsgList.Name = "alarmMsgList";
			this.alarmMsgList.Size = new System.Drawing.Size(167, 162);
			this.alarmMsgList.TabIndex = 20;
			this.alarmMsgList.Visible = false;
			this.alarmMsgList.SelectedIndexChanged += new IPSurveillance.Forms.Controls.AlarmMsgCtrl.SelectedIndexChangedHander(this.alarmMsgList_SelectedIndexChanged);
			// 
			// cmAlarmMsg
			// 
			this.cmAlarmMsg.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmAlarmMsg.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearAllEventsToolStripMenuItem});
			this.cmAlarmMsg.Name = "cmAlarmMsg";
			this.cmAlarmMsg.Size = new System.Drawing.Size(160, 26);
			this.cmAlarmMsg.Opening += new System.ComponentModel.CancelEventHandler(this.cmAlarmMsg_Opening);
			// 
			// clearAllEventsToolStripMenuItem
			// 
			this.clearAllEventsToolStripMenuItem.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.clearAllEventsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("clearAllEventsToolStripMenuItem.Image")));
			this.clearAllEventsToolStripMenuItem.Name = "clearAllEventsToolStripMenuItem";
			this.clearAllEventsToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
			this.clearAllEventsToolStripMenuItem.Text = "Clear all events";
			this.clearAllEventsToolStripMenuItem.Click += new System.EventHandler(this.clearAllEventsToolStripMenuItem_Click);
			// 
			// pnlOp1
			// 
			this.pnlOp1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlOp1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlOp1.Controls.Add(this.groupBox1);
			this.pnlOp1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlOp1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pnlOp1.Location = new System.Drawing.Point(0, 365);
			this.pnlOp1.Name = "pnlOp1";
			this.pnlOp1.Size = new System.Drawing.Size(281, 122);
			this.pnlOp1.TabIndex = 17;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tbPlayRate);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.btnCapture);
			this.groupBox1.Controls.Add(this.btnStop);
			this.groupBox1.Controls.Add(this.btnPlay);
			this.groupBox1.Controls.Add(this.btnStepForward);
			this.groupBox1.Controls.Add(this.btnPause);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.btnZoomIn);
			this.groupBox1.Controls.Add(this.btnZoomOut);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.groupBox1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(0, -1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(279, 121);
			this.groupBox1.TabIndex = 29;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Playback";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(8, 52);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(62, 15);
			this.label1.TabIndex = 28;
			this.label1.Text = "Play Rate:";
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label10.ForeColor = System.Drawing.Color.Black;
			this.label10.Location = new System.Drawing.Point(111, 102);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(42, 16);
			this.label10.TabIndex = 33;
			this.label10.Text = "normal";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.label2.Location = new System.Drawing.Point(11, 102);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(24, 16);
			this.label2.TabIndex = 30;
			this.label2.Text = "/16";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.label3.Location = new System.Drawing.Point(232, 102);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 16);
			this.label3.TabIndex = 31;
			this.label3.Text = "X16";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.label4.Location = new System.Drawing.Point(206, 102);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(24, 16);
			this.label4.TabIndex = 31;
			this.label4.Text = "X8";
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.label5.Location = new System.Drawing.Point(41, 102);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(24, 16);
			this.label5.TabIndex = 32;
			this.label5.Text = "/8";
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.label6.Location = new System.Drawing.Point(69, 102);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(24, 16);
			this.label6.TabIndex = 33;
			this.label6.Text = "/4";
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.label7.Location = new System.Drawing.Point(96, 102);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(24, 16);
			this.label7.TabIndex = 33;
			this.label7.Text = "/2";
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label8.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.label8.Location = new System.Drawing.Point(176, 102);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(24, 16);
			this.label8.TabIndex = 33;
			this.label8.Text = "X4";
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label9.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.label9.Location = new System.Drawing.Point(152, 102);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(24, 16);
			this.label9.TabIndex = 34;
			this.label9.Text = "X2";
			// 
			// pnlOp2
			// 
			this.pnlOp2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlOp2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlOp2.Controls.Add(this.gbxTimeSearch);
			this.pnlOp2.Controls.Add(this.lblSearchChannel);
			this.pnlOp2.Controls.Add(this.gbxExport);
			this.pnlOp2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlOp2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pnlOp2.Location = new System.Drawing.Point(0, 487);
			this.pnlOp2.Name = "pnlOp2";
			this.pnlOp2.Size = new System.Drawing.Size(281, 189);
			this.pnlOp2.TabIndex = 18;
			// 
			// gbxTimeSearch
			// 
			this.gbxTimeSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gbxTimeSearch.Controls.Add(this.btnSearch);
			this.gbxTimeSearch.Controls.Add(this.dtpSearchDate);
			this.gbxTimeSearch.Controls.Add(this.label12);
			this.gbxTimeSearch.Controls.Add(this.nudHour);
			this.gbxTimeSearch.Controls.Add(this.nudMinute);
			this.gbxTimeSearch.Controls.Add(this.label11);
			this.gbxTimeSearch.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gbxTimeSearch.ForeColor = System.Drawing.Color.Black;
			this.gbxTimeSearch.Location = new System.Drawing.Point(3, 22);
			this.gbxTimeSearch.Name = "gbxTimeSearch";
			this.gbxTimeSearch.Size = new System.Drawing.Size(274, 58);
			this.gbxTimeSearch.TabIndex = 28;
			this.gbxTimeSearch.TabStop = false;
			this.gbxTimeSearch.Text = "Time Search";
			// 
			// dtpSearchDate
			// 
			this.dtpSearchDate.CalendarFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dtpSearchDate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dtpSearchDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpSearchDate.Location = new System.Drawing.Point(58, 25);
			this.dtpSearchDate.Name = "dtpSearchDate";
			this.dtpSearchDate.Size = new System.Drawing.Size(93, 22);
			this.dtpSearchDate.TabIndex = 0;
			this.dtpSearchDate.Value = new System.DateTime(2005, 11, 17, 0, 0, 0, 0);
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label12.Location = new System.Drawing.Point(2, 28);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(55, 20);
			this.label12.TabIndex = 1;
			this.label12.Text = "Time:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudHour
			// 
			this.nudHour.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.nudHour.Location = new System.Drawing.Point(152, 25);
			this.nudHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
			this.nudHour.Name = "nudHour";
			this.nudHour.Size = new System.Drawing.Size(40, 22);
			this.nudHour.TabIndex = 29;
			this.nudHour.Value = new decimal(new int[] {
            23,
            0,
            0,
            0});
			// 
			// nudMinute
			// 
			this.nudMinute.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.nudMinute.Location = new System.Drawing.Point(194, 25);
			this.nudMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
			this.nudMinute.Name = "nudMinute";
			this.nudMinute.Size = new System.Drawing.Size(44, 22);
			this.nudMinute.TabIndex = 30;
			this.nudMinute.Value = new decimal(new int[] {
            59,
            0,
            0,
            0});
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label11.Location = new System.Drawing.Point(178, 23);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(8, 23);
			this.label11.TabIndex = 31;
			this.label11.Text = ":";
			// 
			// lblSearchChannel
			// 
			this.lblSearchChannel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSearchChannel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.lblSearchChannel.Image = ((System.Drawing.Image)(resources.GetObject("lblSearchChannel.Image")));
			this.lblSearchChannel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblSearchChannel.Location = new System.Drawing.Point(5, 3);
			this.lblSearchChannel.Name = "lblSearchChannel";
			this.lblSearchChannel.Size = new System.Drawing.Size(275, 21);
			this.lblSearchChannel.TabIndex = 0;
			this.lblSearchChannel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// gbxExport
			// 
			this.gbxExport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gbxExport.Controls.Add(this.btnExportJpeg);
			this.gbxExport.Controls.Add(this.btnExportAVI);
			this.gbxExport.Controls.Add(this.btnExportSet2);
			this.gbxExport.Controls.Add(this.txtExportSet2);
			this.gbxExport.Controls.Add(this.btnExportSet1);
			this.gbxExport.Controls.Add(this.txtExportSet1);
			this.gbxExport.Controls.Add(this.label14);
			this.gbxExport.Controls.Add(this.label13);
			this.gbxExport.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gbxExport.Location = new System.Drawing.Point(3, 76);
			this.gbxExport.Name = "gbxExport";
			this.gbxExport.Size = new System.Drawing.Size(274, 107);
			this.gbxExport.TabIndex = 29;
			this.gbxExport.TabStop = false;
			this.gbxExport.Text = "Export";
			// 
			// btnExportJpeg
			// 
			this.btnExportJpeg.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnExportJpeg.Location = new System.Drawing.Point(127, 78);
			this.btnExportJpeg.Name = "btnExportJpeg";
			this.btnExportJpeg.Size = new System.Drawing.Size(70, 28);
			this.btnExportJpeg.TabIndex = 7;
			this.btnExportJpeg.Text = "JPEG";
			this.btnExportJpeg.UseVisualStyleBackColor = true;
			this.btnExportJpeg.Click += new System.EventHandler(this.btnExportJpeg_Click);
			// 
			// btnExportAVI
			// 
			this.btnExportAVI.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnExportAVI.Location = new System.Drawing.Point(56, 78);
			this.btnExportAVI.Name = "btnExportAVI";
			this.btnExportAVI.Size = new System.Drawing.Size(70, 28);
			this.btnExportAVI.TabIndex = 6;
			this.btnExportAVI.Text = "AVI";
			this.btnExportAVI.UseVisualStyleBackColor = true;
			this.btnExportAVI.Click += new System.EventHandler(this.btnExportAVI_Click);
			// 
			// btnExportSet2
			// 
			this.btnExportSet2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnExportSet2.Location = new System.Drawing.Point(196, 46);
			this.btnExportSet2.Name = "btnExportSet2";
			this.btnExportSet2.Size = new System.Drawing.Size(79, 28);
			this.btnExportSet2.TabIndex = 5;
			this.btnExportSet2.Text = "Programar";
			this.btnExportSet2.UseVisualStyleBackColor = true;
			this.btnExportSet2.Click += new System.EventHandler(this.btnExportSet2_Click);
			// 
			// txtExportSet2
			// 
			this.txtExportSet2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.txtExportSet2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtExportSet2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtExportSet2.Location = new System.Drawing.Point(58, 47);
			this.txtExportSet2.Name = "txtExportSet2";
			this.txtExportSet2.ReadOnly = true;
			this.txtExportSet2.Size = new System.Drawing.Size(137, 22);
			this.txtExportSet2.TabIndex = 4;
			// 
			// btnExportSet1
			// 
			this.btnExportSet1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnExportSet1.Location = new System.Drawing.Point(196, 17);
			this.btnExportSet1.Name = "btnExportSet1";
			this.btnExportSet1.Size = new System.Drawing.Size(79, 28);
			this.btnExportSet1.TabIndex = 3;
			this.btnExportSet1.Text = "Set";
			this.btnExportSet1.UseVisualStyleBackColor = true;
			this.btnExportSet1.Click += new System.EventHandler(this.btnExportSet1_Click);
			// 
			// txtExportSet1
			// 
			this.txtExportSet1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.txtExportSet1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtExportSet1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtExportSet1.Location = new System.Drawing.Point(58, 18);
			this.txtExportSet1.Name = "txtExportSet1";
			this.txtExportSet1.ReadOnly = true;
			this.txtExportSet1.Size = new System.Drawing.Size(137, 22);
			this.txtExportSet1.TabIndex = 2;
			// 
			// label14
			// 
			this.label14.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label14.Location = new System.Drawing.Point(2, 52);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(54, 23);
			this.label14.TabIndex = 1;
			this.label14.Text = "End:";
			this.label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label13
			// 
			this.label13.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label13.Location = new System.Drawing.Point(2, 24);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(54, 23);
			this.label13.TabIndex = 0;
			this.label13.Text = "Start:";
			this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// toolStripBox
			// 
			this.toolStripBox.Font = new System.Drawing.Font("Arial", 9.75F);
			this.toolStripBox.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripBox.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssbList,
            this.tsbRefresh,
            this.tsbAlarmList,
            this.tsbSearchRecord,
            this.toolStripSeparator1,
            this.tsbMoveAreaToLeft,
            this.tsbMoveAreaToRight});
			this.toolStripBox.Location = new System.Drawing.Point(0, 0);
			this.toolStripBox.Name = "toolStripBox";
			this.toolStripBox.Size = new System.Drawing.Size(281, 25);
			this.toolStripBox.TabIndex = 19;
			// 
			// tssbList
			// 
			this.tssbList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssbListItem1,
            this.tssbListItem2});
			this.tssbList.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tssbList.Image = ((System.Drawing.Image)(resources.GetObject("tssbList.Image")));
			this.tssbList.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tssbList.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tssbList.Name = "tssbList";
			this.tssbList.Size = new System.Drawing.Size(119, 21);
			this.tssbList.Text = "Recording List";
			// 
			// tssbListItem1
			// 
			this.tssbListItem1.Image = ((System.Drawing.Image)(resources.GetObject("tssbListItem1.Image")));
			this.tssbListItem1.Name = "tssbListItem1";
			this.tssbListItem1.Size = new System.Drawing.Size(155, 22);
			this.tssbListItem1.Text = "Recording List";
			this.tssbListItem1.Click += new System.EventHandler(this.tssbListItem1_Click);
			// 
			// tssbListItem2
			// 
			this.tssbListItem2.Image = ((System.Drawing.Image)(resources.GetObject("tssbListItem2.Image")));
			this.tssbListItem2.Name = "tssbListItem2";
			this.tssbListItem2.Size = new System.Drawing.Size(155, 22);
			this.tssbListItem2.Text = "Live Event Msg";
			this.tssbListItem2.Click += new System.EventHandler(this.tssbListItem2_Click);
			// 
			// tsbRefresh
			// 
			this.tsbRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbRefresh.Image = ((System.Drawing.Image)(resources.GetObject("tsbRefresh.Image")));
			this.tsbRefresh.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tsbRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbRefresh.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tsbRefresh.Name = "tsbRefresh";
			this.tsbRefresh.Size = new System.Drawing.Size(25, 21);
			this.tsbRefresh.Text = "Refresh";
			this.tsbRefresh.Click += new System.EventHandler(this.tsbRefresh_Click);
			// 
			// tsbAlarmList
			// 
			this.tsbAlarmList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbAlarmList.Image = ((System.Drawing.Image)(resources.GetObject("tsbAlarmList.Image")));
			this.tsbAlarmList.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbAlarmList.Name = "tsbAlarmList";
			this.tsbAlarmList.Size = new System.Drawing.Size(23, 22);
			this.tsbAlarmList.ToolTipText = "Alarm List";
			this.tsbAlarmList.Click += new System.EventHandler(this.tsbAlarmList_Click);
			// 
			// tsbSearchRecord
			// 
			this.tsbSearchRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbSearchRecord.Enabled = false;
			this.tsbSearchRecord.Image = ((System.Drawing.Image)(resources.GetObject("tsbSearchRecord.Image")));
			this.tsbSearchRecord.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tsbSearchRecord.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSearchRecord.Name = "tsbSearchRecord";
			this.tsbSearchRecord.Size = new System.Drawing.Size(23, 22);
			this.tsbSearchRecord.ToolTipText = "Try to search a record from you selected.";
			this.tsbSearchRecord.Click += new System.EventHandler(this.tsbSearchRecord_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbMoveAreaToLeft
			// 
			this.tsbMoveAreaToLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbMoveAreaToLeft.Font = new System.Drawing.Font("Arial", 9.75F);
			this.tsbMoveAreaToLeft.Image = ((System.Drawing.Image)(resources.GetObject("tsbMoveAreaToLeft.Image")));
			this.tsbMoveAreaToLeft.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tsbMoveAreaToLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbMoveAreaToLeft.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tsbMoveAreaToLeft.Name = "tsbMoveAreaToLeft";
			this.tsbMoveAreaToLeft.Size = new System.Drawing.Size(25, 21);
			this.tsbMoveAreaToLeft.ToolTipText = "Move to the left side";
			this.tsbMoveAreaToLeft.Click += new System.EventHandler(this.tsbMoveAreaToLeft_Click);
			// 
			// tsbMoveAreaToRight
			// 
			this.tsbMoveAreaToRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbMoveAreaToRight.Image = ((System.Drawing.Image)(resources.GetObject("tsbMoveAreaToRight.Image")));
			this.tsbMoveAreaToRight.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tsbMoveAreaToRight.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbMoveAreaToRight.Name = "tsbMoveAreaToRight";
			this.tsbMoveAreaToRight.Size = new System.Drawing.Size(25, 22);
			this.tsbMoveAreaToRight.ToolTipText = "Move to the right side";
			this.tsbMoveAreaToRight.Visible = false;
			this.tsbMoveAreaToRight.Click += new System.EventHandler(this.tsbMoveAreaToRight_Click);
			// 
			// pnlMonitorContainer
			// 
			this.pnlMonitorContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlMonitorContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlMonitorContainer.Controls.Add(this.dm1);
			this.pnlMonitorContainer.Location = new System.Drawing.Point(3, 0);
			this.pnlMonitorContainer.Name = "pnlMonitorContainer";
			this.pnlMonitorContainer.Size = new System.Drawing.Size(735, 569);
			this.pnlMonitorContainer.TabIndex = 22;
			// 
			// dm1
			// 
			this.dm1.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.dm1.ChannelHoverColor = System.Drawing.Color.White;
			this.dm1.DragCursor = null;
			this.dm1.Location = new System.Drawing.Point(281, 82);
			this.dm1.Name = "dm1";
			this.dm1.NoDropCursor = null;
			this.dm1.SelectedChannel = null;
			this.dm1.SelectedChannelNO = 0;
			this.dm1.Size = new System.Drawing.Size(150, 173);
			this.dm1.TabIndex = 17;
			this.dm1.Visible = false;
			// 
			// tbPlayLocation
			// 
			this.tbPlayLocation.AutoSize = false;
			this.tbPlayLocation.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.tbPlayLocation.Cursor = System.Windows.Forms.Cursors.Hand;
			this.tbPlayLocation.Dock = System.Windows.Forms.DockStyle.Top;
			this.tbPlayLocation.Location = new System.Drawing.Point(0, 0);
			this.tbPlayLocation.Maximum = -2147483648;
			this.tbPlayLocation.Minimum = -2147483648;
			this.tbPlayLocation.Name = "tbPlayLocation";
			this.tbPlayLocation.Size = new System.Drawing.Size(735, 32);
			this.tbPlayLocation.TabIndex = 18;
			this.tbPlayLocation.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.tbPlayLocation.Value = -2147483648;
			this.tbPlayLocation.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbPlayLocation_MouseDown);
			this.tbPlayLocation.ValueChanged += new System.EventHandler(this.tbPlayLocation_ValueChanged);
			this.tbPlayLocation.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbPlayLocation_MouseUp);
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Controls.Add(this.tbPlayLocation);
			this.panel2.Controls.Add(this.pnlRecStatus);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 569);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(739, 111);
			this.panel2.TabIndex = 23;
			// 
			// pnlRecStatus
			// 
			this.pnlRecStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlRecStatus.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlRecStatus.Controls.Add(this.butLegend);
			this.pnlRecStatus.Controls.Add(this.lblEndTime);
			this.pnlRecStatus.Controls.Add(this.lblStartTime);
			this.pnlRecStatus.Controls.Add(this.scbRecTrace);
			this.pnlRecStatus.Location = new System.Drawing.Point(0, 0);
			this.pnlRecStatus.Name = "pnlRecStatus";
			this.pnlRecStatus.Size = new System.Drawing.Size(735, 106);
			this.pnlRecStatus.TabIndex = 19;
			// 
			// butLegend
			// 
			this.butLegend.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.butLegend.Cursor = System.Windows.Forms.Cursors.Hand;
			this.butLegend.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butLegend.Font = new System.Drawing.Font("Arial", 8.25F);
			this.butLegend.Location = new System.Drawing.Point(326, 80);
			this.butLegend.Name = "butLegend";
			this.butLegend.Size = new System.Drawing.Size(84, 24);
			this.butLegend.TabIndex = 0;
			this.butLegend.Text = "Legend";
			this.butLegend.Click += new System.EventHandler(this.butLegend_Click);
			// 
			// lblEndTime
			// 
			this.lblEndTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblEndTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblEndTime.Location = new System.Drawing.Point(577, 81);
			this.lblEndTime.Name = "lblEndTime";
			this.lblEndTime.Size = new System.Drawing.Size(144, 14);
			this.lblEndTime.TabIndex = 2;
			this.lblEndTime.Text = "2005/12/12 09:13:53 PM";
			this.lblEndTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblStartTime
			// 
			this.lblStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblStartTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStartTime.Location = new System.Drawing.Point(12, 81);
			this.lblStartTime.Name = "lblStartTime";
			this.lblStartTime.Size = new System.Drawing.Size(148, 14);
			this.lblStartTime.TabIndex = 1;
			this.lblStartTime.Text = "2005/12/12 08:12:12 PM";
			// 
			// scbRecTrace
			// 
			this.scbRecTrace.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.scbRecTrace.Cursor = System.Windows.Forms.Cursors.Hand;
			this.scbRecTrace.Location = new System.Drawing.Point(12, 37);
			this.scbRecTrace.Maximum = 13300;
			this.scbRecTrace.Minimum = 1;
			this.scbRecTrace.Name = "scbRecTrace";
			this.scbRecTrace.Size = new System.Drawing.Size(711, 40);
			this.scbRecTrace.TabIndex = 0;
			this.scbRecTrace.MouseDown += new System.Windows.Forms.MouseEventHandler(this.scbRecTrace_MouseDown);
			// 
			// pnlArea2
			// 
			this.pnlArea2.Controls.Add(this.panel2);
			this.pnlArea2.Controls.Add(this.pnlMonitorContainer);
			this.pnlArea2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlArea2.Location = new System.Drawing.Point(0, 44);
			this.pnlArea2.Name = "pnlArea2";
			this.pnlArea2.Size = new System.Drawing.Size(739, 680);
			this.pnlArea2.TabIndex = 24;
			// 
			// cmSegment
			// 
			this.cmSegment.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDelSegmentRec});
			this.cmSegment.Name = "contextMenuStrip1";
			this.cmSegment.Size = new System.Drawing.Size(184, 26);
			// 
			// miDelSegmentRec
			// 
			this.miDelSegmentRec.Image = ((System.Drawing.Image)(resources.GetObject("miDelSegmentRec.Image")));
			this.miDelSegmentRec.Name = "miDelSegmentRec";
			this.miDelSegmentRec.Size = new System.Drawing.Size(183, 22);
			this.miDelSegmentRec.Text = "Delete Segment Records";
			this.miDelSegmentRec.Click += new System.EventHandler(this.miDelSegmentRec_Click);
			// 
			// cmChannel
			// 
			this.cmChannel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDelCameraRec});
			this.cmChannel.Name = "contextMenuStrip2";
			this.cmChannel.Size = new System.Drawing.Size(197, 26);
			// 
			// miDelCameraRec
			// 
			this.miDelCameraRec.Image = ((System.Drawing.Image)(resources.GetObject("miDelCameraRec.Image")));
			this.miDelCameraRec.Name = "miDelCameraRec";
			this.miDelCameraRec.Size = new System.Drawing.Size(196, 22);
			this.miDelCameraRec.Text = "Delete Camera All Records";
			this.miDelCameraRec.Click += new System.EventHandler(this.miDelCameraRec_Click);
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
            this.toolStripSeparator2,
            this.tsbtnLock,
            this.tsbtnLogout,
            this.tsbtnTray,
            this.tsbtnExit});
			this.tbrMain.Location = new System.Drawing.Point(0, 0);
			this.tbrMain.Name = "tbrMain";
			this.tbrMain.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
			this.tbrMain.Size = new System.Drawing.Size(1024, 40);
			this.tbrMain.TabIndex = 25;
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
			this.tsbtnPlayback.Checked = true;
			this.tsbtnPlayback.CheckState = System.Windows.Forms.CheckState.Checked;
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
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Margin = new System.Windows.Forms.Padding(3);
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Padding = new System.Windows.Forms.Padding(3);
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 32);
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
			// frmPlayBack
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.ClientSize = new System.Drawing.Size(1024, 724);
			this.ControlBox = false;
			this.Controls.Add(this.pnlArea2);
			this.Controls.Add(this.pnlArea1);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.tbrMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmPlayBack";
			this.Text = "frmPlayBack";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPlayBack_Closing);
			this.Load += new System.EventHandler(this.frmPlayBack_Load);
			((System.ComponentModel.ISupportInitialize)(this.tbPlayRate)).EndInit();
			this.pnlArea1.ResumeLayout(false);
			this.pnlArea1.PerformLayout();
			this.cmAlarmMsg.ResumeLayout(false);
			this.pnlOp1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.pnlOp2.ResumeLayout(false);
			this.gbxTimeSearch.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudHour)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinute)).EndInit();
			this.gbxExport.ResumeLayout(false);
			this.gbxExport.PerformLayout();
			this.toolStripBox.ResumeLayout(false);
			this.toolStripBox.PerformLayout();
			this.pnlMonitorContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbPlayLocation)).EndInit();
			this.panel2.ResumeLayout(false);
			this.pnlRecStatus.ResumeLayout(false);
			this.pnlArea2.ResumeLayout(false);
			this.cmSegment.ResumeLayout(false);
			this.cmChannel.ResumeLayout(false);
			this.tbrMain.ResumeLayout(false);
			this.tbrMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region ToolBar Event Handle

		/// <summary>
		/// Toolbar buttons ask the shared CrossNotify to switch from Playback to another function.
		/// </summary>
		private void tsbtnLive_Click(object sender, System.EventArgs e)
		{
			// Asks for a switch from Playback to the live viewer. The form itself does nothing
			// further; the change is left to whoever handles the notifier.
			this.m_NewFunction = IPSurveillance.Utils.CrossNotify.MainFunction.LiveViewer;
			this.m_NotifyInstance.NotifyFunctionChange(IPSurveillance.Utils.CrossNotify.MainFunction.Playback, this.m_NewFunction);
		}

		/// <summary>
		/// Playback is this form, so its own toolbar button has no work to do.
		/// </summary>
		private void tsbtnPlayback_Click(object sender, System.EventArgs e)
		{
			// No processing
		}
		/// <summary>
		/// Asks for a switch from Playback to Settings through the shared notifier.
		/// </summary>
		private void tsbtnSettings_Click(object sender, System.EventArgs e)
		{
			this.m_NewFunction = IPSurveillance.Utils.CrossNotify.MainFunction.Settings;
			this.m_NotifyInstance.NotifyFunctionChange(IPSurveillance.Utils.CrossNotify.MainFunction.Playback, this.m_NewFunction);	
		}

		/// <summary>
		/// Reports a Lock request with Playback as the function being left.
		/// </summary>
		private void tsbtnLock_Click(object sender, System.EventArgs e)
		{
			this.m_NewFunction = IPSurveillance.Utils.CrossNotify.MainFunction.Lock;
			this.m_NotifyInstance.NotifyFunctionChange(IPSurveillance.Utils.CrossNotify.MainFunction.Playback, this.m_NewFunction);
		}

		/// <summary>
		/// Reports a Logout request with Playback as the function being left.
		/// </summary>
		private void tsbtnLogout_Click(object sender, System.EventArgs e)
		{
			this.m_NewFunction = IPSurveillance.Utils.CrossNotify.MainFunction.Logout;
			this.m_NotifyInstance.NotifyFunctionChange(IPSurveillance.Utils.CrossNotify.MainFunction.Playback, this.m_NewFunction);
		}

		/// <summary>
		/// Reports a Tray request with Playback as the function being left.
		/// </summary>
		private void tsbtnTray_Click(object sender, System.EventArgs e)
		{
			this.m_NewFunction = IPSurveillance.Utils.CrossNotify.MainFunction.Tray;
			this.m_NotifyInstance.NotifyFunctionChange(IPSurveillance.Utils.CrossNotify.MainFunction.Playback, this.m_NewFunction);	
		}

		private void tsbtnExit_Click(object sender, System.EventArgs e)
		{
			// Exit is reported as a change from Playback to None.
			this.m_NewFunction = IPSurveillance.Utils.CrossNotify.MainFunction.None;
			this.m_NotifyInstance.NotifyFunctionChange(IPSurveillance.Utils.CrossNotify.MainFunction.Playback, this.m_NewFunction);
		}

		#endregion

		#region private void frmPlayBack_Load(object sender, System.EventArgs e)
		/// <summary>
		/// Order matters here. m_List must exist before the tree is built, and selecting the root
		/// routes SelectedNodeProcess through its reset branch. tbPlayRate value 4 is 1x in
		/// m_PlayRateCollection, and the labels run /16 to X16 over values 0 to 8. dm1 is sized
		/// first because mode 0 measures its frame from dm1's current size.
		/// </summary>
		private void frmPlayBack_Load(object sender, System.EventArgs e)
		{
			this.bManualStopFlag = false;
			this.bManualChangeLocationInPlayingFlag = false;
			// The catalogue is created from the configured record path; the tree built next reads
			// its channels.
			this.m_List = new IPSurveillance.Disk.ListReader(IPSurveillance.Utils.StaticData.RecordPath);
			this.LoadRecTreeView();
			// Starts the event list receiving alarm messages. frmPlayBack_Closing disposes it
			// first when the form closes.
			alarmMsgList.StartReceive();
			this.SelectedNodeProcess(this.tvRecList.Nodes[0]);
			this.m_nowChannelInBar = -1;
			this.m_nowSegmentInBar = -1;
			// The time search starts at the current date, hour and minute.
			this.dtpSearchDate.Value = DateTime.Now;
			this.nudHour.Value = DateTime.Now.Hour;
			this.nudMinute.Value = DateTime.Now.Minute;
			// Each index doubles the rate of the one before: index 0 is 1/16, index 3 is 1/2 and
			// index 8 is 16.
			this.m_PlayRateCollection = new float[9]{1.0f/16.0f,1.0f/8.0f,1.0f/4.0f,1.0f/2.0f,1.0f,2.0f,4.0f,8.0f,16.0f};
			this.tbPlayRate.Maximum = 8;
			this.tbPlayRate.Minimum = 0;
			// Setting Value fires tbPlayRate_ValueChanged. It has no effect yet because the root
			// selection above left m_Player null.
			this.tbPlayRate.Value = 4;
			// The form opens with the recording tree visible and the event list hidden.
			this.ListUISelect(0);
			// A Viewer's function change is reported only after the rest of the form is set up.
			this.CheckAuthority();
			this.dm1.Size = new Size(320,240);
			// With dm1 at 320x240, mode 0 sizes it to a 640x480 image plus dm1's frame around its
			// picture box.
			this.SetDisplayMonitor(640,480,0);
			// dm1 is hidden in the designer and shown only once it has been sized and centred.
			this.dm1.Visible = true;
		}
		#endregion

		#region private void frmPlayBack_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		/// <summary>
		/// Alarm receiving stops first, then playback, then the player and writer hooks are
		/// released.
		/// </summary>
		private void frmPlayBack_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.alarmMsgList.Dispose();
			// StopProcess sets bManualStopFlag before stopping, so a late state callback is not
			// taken as the end of a session.
			this.StopProcess();
			this.RemovePlayer();
			this.RemoveNetRecorder();
		}
		#endregion

		#region private void CheckAuthority()
		/// <summary>
		/// Admin and Operator continue; a Viewer immediately triggers a function change to None
		/// with Settings as the source.
		/// </summary>
		private void CheckAuthority()
		{
			// Any authority value other than the three listed falls through with no action.
			switch(IPSurveillance.Utils.StaticData.UserAuthority)
			{
				case IPSurveillance.Utils.StaticData.AuthorityType.Admin:
				case IPSurveillance.Utils.StaticData.AuthorityType.Operator:
					break;

				case IPSurveillance.Utils.StaticData.AuthorityType.Viewer:
					this.m_NewFunction = IPSurveillance.Utils.CrossNotify.MainFunction.None;
					this.m_NotifyInstance.NotifyFunctionChange(IPSurveillance.Utils.CrossNotify.MainFunction.Settings, this.m_NewFunction);	
					break;
			}
		}
		#endregion

		#region private void LoadRecTreeView()
		/// <summary>
		/// Rebuilds the tree from m_List: root, then channel (Tag int ChannelID), segment (Tag
		/// ushort SegmentID), session (Tag ushort SessionID). Any TreeNode held elsewhere is stale
		/// afterwards, so the active-node fields are cleared first.
		/// </summary>
		private void LoadRecTreeView()
		{
			this.tvRecList.Nodes.Clear();
			this.m_ActChannelNode = null;
			this.m_ActSegmentNode = null;
			this.m_ActSessionNode = null;
			// The display mode is read once per rebuild and chooses the format of the channel
			// labels below.
			int displayMode = IPSurveillance.Utils.StaticData.GetChannelDisplayMode();
			TreeNode tn0 = new TreeNode(ISResource.frmPlayBackI19,0,1);// "录像列表"
			this.tvRecList.Nodes.Add(tn0);
			// Channels are added in m_List order. Each channel node's Tag holds the ChannelID as a
			// boxed int, and later lookups turn it back into a string key.
			for (int intChCounter = 0;intChCounter<=this.m_List.Channels.Count-1;intChCounter++)
			{
				IPSurveillance.Disk.RecChannel recChannel = this.m_List.Channels[intChCounter];
				bool bDeviceConnectState = true;
				// LiveDevices is indexed by ChannelID. A null entry means the recorded channel
				// currently has no live device.
				if(IPSurveillance.Devices.DevicesProxy.LiveDevices[recChannel.ChannelID] == null)
				{
					bDeviceConnectState = false;
				}
				TreeNode tn1 = new TreeNode();
				string sChannelTitle = "";
				// Display modes 1 to 6 choose the channel label; any other value leaves it empty.
				switch (displayMode)
				{
					case 1:
						sChannelTitle = recChannel.DeviceTitle;
						break;
					case 2:
						sChannelTitle = recChannel.IpAddress;
						break;
					case 3:
						sChannelTitle = recChannel.DeviceTitle+" - "+recChannel.IpAddress;
						break;
					case 4:
						sChannelTitle = recChannel.IpAddress+" - "+recChannel.DeviceTitle;
						break;
					case 5:
						// Modes 5 and 6 build the same label: address, a colon and the port.
						sChannelTitle = recChannel.IpAddress+" : "+recChannel.Port.ToString();
						break;
					case 6:
						sChannelTitle = recChannel.IpAddress+" : "+recChannel.Port.ToString();
						break;
				}
				tn1.Text = sChannelTitle;
				tn1.ImageIndex = 2;
				tn1.SelectedImageIndex = 2;
				tn1.Tag = recChannel.ChannelID;
				// Red marks channels with no live device entry.
				if (!bDeviceConnectState)
				{
					tn1.ForeColor = Color.Red;
				}
				tn0.Nodes.Add(tn1);
				// The root and every channel are expanded, while segments stay collapsed until the
				// user opens them.
				tn0.Expand();
				for (int intSegCounter = 0;intSegCounter<=recChannel.Segments.Count-1;intSegCounter++)
				{
					IPSurveillance.Disk.RecSegment recSegment = recChannel.Segments[intSegCounter];
					TreeNode tn2 = new TreeNode();
					// Size in MB with two decimals: 5,242,880 bytes shows as 5.00 MB.
					tn2.Text = ISResource.frmPlayBackU01 +" "+recSegment.SegmentID.ToString()+"("+String.Format("{0:F2}",recSegment.SegmentTotalSize / 1024f / 1024f)+" MB)";// "区段"
					tn2.ImageIndex = 4;
					tn2.SelectedImageIndex = 4;
					tn2.Tag = recSegment.SegmentID;
					tn1.Nodes.Add(tn2);
					tn1.Expand();
					for (int intSesCounter = 0;intSesCounter<=recSegment.Sessions.Count-1;intSesCounter++)
					{
						IPSurveillance.Disk.RecSession recSession = recSegment.Sessions[intSesCounter];
						TreeNode tn3 = new TreeNode();
						// Session nodes show the session start with the configured date format and
						// a 24-hour time.
						tn3.Text= recSession.SessionDateTime.ToString(IPSurveillance.Utils.StaticData.DateFormatString+" HH:mm:ss");
						tn3.ImageIndex = 6;
						tn3.SelectedImageIndex = 6;
						// Segment and session Tags hold boxed ushort values. C# unboxes only to
						// the exact boxed type, so every reader casts them to ushort, never
						// directly to int.
						tn3.Tag = recSession.SessionID;
						tn2.Nodes.Add(tn3);
					}
				}
			}
			// The root is left selected; whether it is processed is up to the caller.
			this.tvRecList.SelectedNode = tn0;
		}
		#endregion

		#region private void UnMarkActionNodes()
		/// <summary>
		/// Restores the normal icons (2, 4, 6) on the active channel, segment and session nodes,
		/// skipping any that are null. Callers run it before reassigning the active-node fields, so
		/// the old path does not keep its active icons.
		/// </summary>
		private void UnMarkActionNodes()
		{
			// Any exception while setting icons is swallowed, so a stale node cannot break the
			// caller's flow.
			try
			{
				if (this.m_ActChannelNode != null)
				{
					this.m_ActChannelNode.ImageIndex = 2;
					this.m_ActChannelNode.SelectedImageIndex = 2;
				}
				if (this.m_ActSegmentNode != null)
				{
					this.m_ActSegmentNode.ImageIndex = 4;
					this.m_ActSegmentNode.SelectedImageIndex = 4;
				}
				if (this.m_ActSessionNode != null)
				{
					this.m_ActSessionNode.ImageIndex = 6;
					this.m_ActSessionNode.SelectedImageIndex = 6;
				}
			}
			catch(Exception )
			{
				// 保留
			}
		}
		#endregion

		#region private void MarkActionNodes()
		/// <summary>
		/// Sets the active icons (3, 5, 7) on the current active nodes. Node kind is read from
		/// these same icon pairs, so marked nodes still pass the IsChannelNode, IsSegmentNode and
		/// IsSessionNode checks.
		/// </summary>
		private void MarkActionNodes()
		{
			try
			{
				if (this.m_ActChannelNode != null)
				{
					this.m_ActChannelNode.ImageIndex = 3;
					this.m_ActChannelNode.SelectedImageIndex = 3;
				}
				if (this.m_ActSegmentNode != null)
				{
					this.m_ActSegmentNode.ImageIndex = 5;
					this.m_ActSegmentNode.SelectedImageIndex = 5;
				}
				if (this.m_ActSessionNode != null)
				{
					this.m_ActSessionNode.ImageIndex = 7;
					this.m_ActSessionNode.SelectedImageIndex = 7;
				}
			}
			catch(Exception )
			{
				// 保留
			}
		}
		#endregion

		#region private bool IsChannelNode(TreeNode tn)
		/// <summary>
		/// A node's kind is read from its image index, not its Tag: 0 root, 2/3 channel, 4/5
		/// segment, 6/7 session, with the higher of each pair marking the active path. Icon changes
		/// in LoadRecTreeView or Mark/UnMarkActionNodes must keep these pairs. All four checks
		/// throw on null.
		/// </summary>
		private bool IsChannelNode(TreeNode tn)
		{
			if (tn == null)
			{
				throw new ArgumentNullException("This IsChannelNode's param is null!");
			}
			return (tn.ImageIndex==2 || tn.ImageIndex==3);
		}
		#endregion

		#region private bool IsSegmentNode(TreeNode tn)
		private bool IsSegmentNode(TreeNode tn)
		{
			if (tn == null)
			{
				throw new ArgumentNullException("This IsSegmentNode's param is null!");
			}
			return (tn.ImageIndex==4 || tn.ImageIndex==5);
		}
		#endregion

		#region private bool IsSessionNode(TreeNode tn)
		private bool IsSessionNode(TreeNode tn)
		{
			if (tn == null)
			{
				throw new ArgumentNullException("This IsSessionNode's param is null!");
			}
			return (tn.ImageIndex==6 || tn.ImageIndex==7);
		}
		#endregion

		#region private bool IsRootNode(TreeNode tn)
		/// <summary>
		/// The root is built with ImageIndex 0 and SelectedImageIndex 1. Only ImageIndex is tested,
		/// so selecting the root does not change the result.
		/// </summary>
		private bool IsRootNode(TreeNode tn)
		{
			if (tn == null)
			{
				throw new ArgumentNullException("This IsRootNode's param is null!");
			}
			return (tn.ImageIndex==0);
		}
		#endregion

		#region private void RemovePlayer()
		/// <summary>
		/// Callbacks are unhooked before stopping so this Stop is not treated as the end of a
		/// session.
		/// </summary>
		private void RemovePlayer()
		{
			if (this.m_Player != null)
			{
				this.m_Player.RemoveOnPlayStateChanged(new IPSurveillance.Disk.SessionPlayer.PlayStateChangedCallBack(this.m_Player_onPlayStateChanged));
				this.m_Player.RemoveOnPlayRecordIDChanged(new IPSurveillance.Disk.SessionPlayer.PlayRecordIDChangedCallBack(this.m_Player_onPlayRecordIDChanged));
				if (this.m_Player.PlayState != IPSurveillance.Disk.PlayRecState.Stop)
				{
					this.m_Player.Stop();
				}
				// Close comes before the field is cleared. The deletion handlers rely on this to
				// free files the player had open before removing them.
				this.m_Player.Close();
				this.m_Player = null;
			}
		}
		#endregion

		#region private void tvRecList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		/// <summary>
		/// A right click picks the context menu by node kind; deletion is allowed only with no
		/// player or a stopped one. For any button, the clicked node is processed only while
		/// stopped, so clicks during playback do not switch sessions.
		/// </summary>
		private void tvRecList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The wait cursor covers node processing, which can read index files and rebuild the
			// colour bar.
			this.Cursor = Cursors.WaitCursor;
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// The context menu is cleared first. Root and session nodes, and clicks on empty
				// space, then show no menu.
				this.tvRecList.ContextMenuStrip = null;
				TreeNode tn = this.tvRecList.GetNodeAt(e.X,e.Y);
				if (tn != null)
				{
					// A right click also selects the node, so the delete handlers act on the node
					// that was clicked.
					this.tvRecList.SelectedNode = tn;
					if (this.IsChannelNode(tn))
					{
						this.tvRecList.ContextMenuStrip = this.cmChannel;
						if (this.m_Player == null || (this.m_Player != null && this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Stop))
						{
							this.miDelCameraRec.Enabled = true;
						}
						else
						{
							this.miDelCameraRec.Enabled = false;
						}
					}
					else if (this.IsSegmentNode(tn))
					{
						this.tvRecList.ContextMenuStrip = this.cmSegment;
						if (this.m_Player == null || (this.m_Player != null && this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Stop))
						{
							this.miDelSegmentRec.Enabled = true;
						}
						else
						{
							this.miDelSegmentRec.Enabled = false;
						}
					}
				}
			}
			if (this.m_Player == null || (this.m_Player != null && this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Stop))
			{
				// GetNodeAt returns null over empty space, and SelectedNodeProcess ignores a null
				// node. The check against a running player stops tree clicks from switching
				// sessions mid-play.
				TreeNode tn = this.tvRecList.GetNodeAt(e.X,e.Y);
				this.SelectedNodeProcess(tn);
			}
			this.Cursor = Cursors.Default;
		}
		#endregion

		#region private void SelectedNodeProcess(TreeNode selNode)
		/// <summary>
		/// Form used for plain clicks. It passes -1, which means the frame at the start of the
		/// session.
		/// </summary>
		private void SelectedNodeProcess(TreeNode selNode)
		{
			this.SelectedNodeProcess(selNode, -1);
		}
		#endregion

		#region private void SelectedNodeProcess(TreeNode selNode, long specifyRecordID)
		/// <summary>
		/// Applies a tree selection. A segment or session node loads and shows a frame, sets up the
		/// seek bar and colour bar, and enables playback, search and export. Any other node drops
		/// the player and resets every playback control. specifyRecordID, when 0 or more, picks the
		/// frame shown instead of the session start. A null node does nothing at all.
		/// </summary>
		private void SelectedNodeProcess(TreeNode selNode, long specifyRecordID)
		{
			if (selNode != null)
			{
				// Segment and session nodes load a frame, and a segment node stands for its first
				// session. Root and channel nodes tear down the player and reset all playback UI.
				if (IsSegmentNode(selNode)||IsSessionNode(selNode))
				{
					this.tvRecList.SelectedNode = selNode;
					TreeNode tnTemp_Ses = null;
					TreeNode tnTemp_Seg = null;
					TreeNode tnTemp_Ch = null;
					if (IsSessionNode(selNode))
					{
						tnTemp_Ses = selNode;
					}
					else if (IsSegmentNode(selNode))
					{
						// A segment's first child is its first listed session. A segment node with
						// no children ends processing at the null check below.
						tnTemp_Ses = selNode.FirstNode;
					}
					if (tnTemp_Ses == null)
					{
						return;
					}
					tnTemp_Seg = tnTemp_Ses.Parent;
					tnTemp_Ch = tnTemp_Seg.Parent;
					//読取録画索引檔資料
					int intSelChannelID = (int)tnTemp_Ch.Tag;
					ushort intSelSegmentID = (ushort)tnTemp_Seg.Tag;
					ushort intSelSessionID = (ushort)tnTemp_Ses.Tag;
					// All three catalogue lookups use the IDs converted to strings as keys.
					IPSurveillance.Disk.RecChannel recChannel = m_List.Channels[intSelChannelID.ToString()];
					IPSurveillance.Disk.RecSegment recSegment = recChannel.Segments[intSelSegmentID.ToString()];
					IPSurveillance.Disk.RecSession recSession = recSegment.Sessions[intSelSessionID.ToString()];
					// For an empty segment the list is reloaded instead of showing anything; this
					// path returns before any overwrite lock is taken.
					if (recSegment.RecordsCount == 0)
					{
						this.RefreshListProcess();
						this.Cursor = Cursors.Default;
						return;
					}
					// Overwrite is locked on the channel's writer, when there is one, while the
					// frame is read; each path below that returns unlocks it again.
					this.SetNetRecorder(intSelChannelID);
					if (this.nrw != null)
					{
						this.nrw.LockOverWrite();
					}
					uint intRecordID = recSession.StartRecordID;
					// specifyRecordID of -1, as passed by the one-argument overload, means the
					// start of the session.
					if (specifyRecordID >= 0)
					{
						intRecordID = (uint)(specifyRecordID);
					}
					// DisplayImage also marks the active path and may replace the player. A false
					// result unlocks, reloads the list and returns.
					bool bIsSucess = this.DisplayImage(intRecordID);
					if (!bIsSucess)
					{
						if (this.nrw != null)
						{
							this.nrw.UnlockOverWrite();
						}
						this.RefreshListProcess();
						this.Cursor = Cursors.Default;
						return;
					}
					// Zoom availability is judged against dm1's size after DisplayImage reset it
					// to the session's native size.
					this.btnZoomIn.Enabled = this.CheckZoomIn(recSession.ImageWidth,recSession.ImageHeight);
					this.btnZoomOut.Enabled = this.CheckZoomOut(recSession.ImageWidth,recSession.ImageHeight);
					this.tbPlayLocation.Enabled = true;
					// Minimum is reset first so that Maximum and Value are set on the shared
					// Int32.MinValue-based scale.
					tbPlayLocation.Minimum = Int32.MinValue;
					// The thumb range covers records 0 to RecordsCount - 1 of the whole segment,
					// not just the session; 1000 records give Minimum to Minimum+999.
					tbPlayLocation.Maximum = (int)(tbPlayLocation.Minimum + recSegment.RecordsCount - 1);
					int intInt32Value = GetInt32ValueFromRecordID(intRecordID);
					// A specified record past the last one is clamped to the end, because Value
					// may not exceed Maximum.
					if (intInt32Value > this.tbPlayLocation.Maximum)
					{
						intInt32Value = this.tbPlayLocation.Maximum;
					}
					this.tbPlayLocation.Value = intInt32Value;
					// Gives roughly 30 ticks across the bar; 1000 records give a frequency of 33,
					// and fewer than 30 records give 0.
					this.tbPlayLocation.TickFrequency = (int)(this.GetRecordIDFromInt32Value(tbPlayLocation.Maximum)/30);					
					// The colour bar is rebuilt only when the channel or segment changes; the -1
					// values in m_nowChannelInBar and m_nowSegmentInBar force a rebuild.
					if (intSelChannelID != this.m_nowChannelInBar || intSelSegmentID != this.m_nowSegmentInBar)
					{
						this.scbRecTrace.Enabled = true;
						this.DisplayRecStatus(intSelChannelID,intSelSegmentID,recSegment.RecordsCount-1);
						this.m_nowChannelInBar = intSelChannelID;
						this.m_nowSegmentInBar = intSelSegmentID;
					}
					// m_ActChannelNode was set by DisplayImage just above. The leading spaces
					// leave room for the icon drawn at the left of the label.
					this.lblSearchChannel.Text = "         " + this.m_ActChannelNode.Text.Trim();
					this.gbxTimeSearch.Enabled = true;
					this.gbxExport.Enabled = true;
					this.btnPlay.Enabled = true;
					this.btnCapture.Enabled = true;
					if (this.nrw != null)
					{
						this.nrw.UnlockOverWrite();
					}
				}
				else
				{
					// Leaving the session level discards the player, so Play stays disabled until
					// a segment or session is chosen again.
					this.RemovePlayer();
					if (IsChannelNode(selNode))
					{
						this.lblSearchChannel.Text = "         " + selNode.Text.Trim();
						this.gbxTimeSearch.Enabled = true;
						// A channel selection still hooks that channel's writer, so the time
						// search can lock overwrite and the delete menu can stop recording.
						this.SetNetRecorder((int)selNode.Tag);
					}
					else
					{
						this.lblSearchChannel.Text = "";
						this.gbxTimeSearch.Enabled = false;
					}
					this.gbxExport.Enabled = false;
					this.UnMarkActionNodes();
					this.m_ActChannelNode = null;
					this.m_ActSegmentNode = null;
					this.m_ActSessionNode = null;
					// All frames in this form go to channel 1 of dm1, so only that screen is
					// cleared.
					this.dm1.Channels[1].ScreenBox.ClearScreenImage();
					this.btnCapture.Enabled = false;
					this.btnZoomIn.Enabled = false;
					this.btnZoomOut.Enabled = false;
					this.btnPlay.Enabled = false;
					this.btnStop.Enabled = false;
					this.btnPause.Enabled = false;
					this.btnStepForward.Enabled = false;
					this.tbPlayLocation.Enabled = false;
					// Maximum drops to Minimum, collapsing the seek bar to one position, and Value
					// follows it there.
					this.tbPlayLocation.Maximum = Int32.MinValue;
					this.tbPlayLocation.Value = Int32.MinValue;
					this.scbRecTrace.Enabled = false;
					this.scbRecTrace.ClearAreaValues();
					// The colour bar collapses to Int32.MinValue here, whereas RefreshListProcess
					// gives it a range of 100.
					this.scbRecTrace.Maximum = Int32.MinValue;
					this.m_nowChannelInBar = -1;
					this.m_nowSegmentInBar = -1;
					this.lblStartTime.Text = "";
					this.lblEndTime.Text = "";
				}
				// Any node change discards both export points, so an export range never spans two
				// selections.
				this.txtExportSet1.Text = "";
				this.txtExportSet2.Text = "";
				exportSrcParams.Init();
				this.btnExportAVI.Enabled = false;
				this.btnExportJpeg.Enabled = false;
			}
		}
		#endregion

		#region private int GetInt32ValueFromRecordID(uint recordID)
		/// <summary>
		/// Maps a record ID onto the TrackBar's signed range so that record 0 sits at
		/// Int32.MinValue. Truncating the sum to 32 bits drops the upper half of the constant,
		/// leaving recordID + 0x80000000 wrapped. Example: record 0 gives -2147483648, record 999
		/// gives -2147482649. tbPlayLocation and scbRecTrace both use this scale, with Minimum
		/// fixed at Int32.MinValue.
		/// </summary>
		private int GetInt32ValueFromRecordID(uint recordID)
		{
			// The narrowing cast relies on unchecked conversion; under checked arithmetic it would
			// overflow.
			return (int)((ulong)recordID + 0x8000000080000000);
		}
		#endregion

		#region private uint GetRecordIDFromInt32Value(int Int32Value)
		/// <summary>
		/// Inverse of GetInt32ValueFromRecordID. The int is sign-extended to ulong, the constant is
		/// subtracted, and the low 32 bits are kept. Example: -2147483648 becomes
		/// 0xFFFFFFFF80000000; minus the constant this leaves 0x7FFFFFFF00000000, whose low half is
		/// record 0.
		/// </summary>
		private uint GetRecordIDFromInt32Value(int Int32Value)
		{
			// The ulong subtraction is meant to wrap; only the low 32 bits are kept. Example:
			// -2147482649 extends to 0xFFFFFFFF800003E7, and its low half after the subtraction is
			// 0x3E7, record 999.
			return (uint)((ulong)Int32Value - 0x8000000080000000);
		}
		#endregion

		#region private void SetNetRecorder(int channelID)
		/// <summary>
		/// At most one writer is hooked at a time, and the previous one is unhooked first. Channels
		/// without a writer leave nrw null.
		/// </summary>
		private void SetNetRecorder(int channelID)
		{
			// The previous writer is unhooked first, so its deletion events stop reaching this
			// form.
			this.RemoveNetRecorder();
			// Writers are shared and keyed by channel ID. A channel that is not recording through
			// a writer has no entry and leaves nrw null.
			if (IPSurveillance.Disk.DevicesRecorder.NetRecWriterCollection.ContainsKey(channelID))
			{
				this.nrw = IPSurveillance.Disk.DevicesRecorder.NetRecWriterCollection[channelID];
				this.nrw.AddOnRecFileDeleting(new IPSurveillance.Disk.DevicesRecorder.NetRecWriter.RecFileDeletingCallBack(this.nrw_onRecFileDeleting));
				this.nrw.AddOnRecFileDeleted(new IPSurveillance.Disk.DevicesRecorder.NetRecWriter.RecFileDeletedCallBack(this.nrw_onRecFileDeleted));
			}
		}
		#endregion

		#region private void RemoveNetRecorder()
		/// <summary>
		/// Unhooks both deletion callbacks and clears nrw. Does nothing when no writer is hooked.
		/// </summary>
		private void RemoveNetRecorder()
		{
			if (this.nrw != null)
			{
				this.nrw.RemoveOnRecFileDeleting(new IPSurveillance.Disk.DevicesRecorder.NetRecWriter.RecFileDeletingCallBack(this.nrw_onRecFileDeleting));
				this.nrw.RemoveOnRecFileDeleted(new IPSurveillance.Disk.DevicesRecorder.NetRecWriter.RecFileDeletedCallBack(this.nrw_onRecFileDeleted));
				this.nrw = null;
			}
		}
		#endregion

		#region private void nrw_onRecFileDeleting(object sender, IPSurveillance.Disk.DevicesRecorder.NetRecWriter.RecFileDeletingEventArgs e)
		private void nrw_onRecFileDeleting(object sender, IPSurveillance.Disk.DevicesRecorder.NetRecWriter.RecFileDeletingEventArgs e)
		{
			// Deletion events come from the writer's thread. Only a deletion of the segment being
			// played is handled: the player is removed and the form stays disabled until
			// nrw_onRecFileDeleted. Invoke is synchronous, so the player has released its files
			// before control returns to the writer.
			if (this.InvokeRequired)
			{
				if (this.m_Player != null && this.m_Player.ChannelID == e.ChannelID && this.m_Player.SegmentID == e.SegmentID)
				{
					// The same method is entered again through Invoke on the UI thread, where
					// InvokeRequired is false, so the teardown below runs there.
					IPSurveillance.Disk.DevicesRecorder.NetRecWriter.RecFileDeletingCallBack cb = new IPSurveillance.Disk.DevicesRecorder.NetRecWriter.RecFileDeletingCallBack(this.nrw_onRecFileDeleting);
					object[] o = new object[2];
					o[0] = sender;
					o[1] = e;
					this.Invoke(cb, o);
				}
				// Deletions of any other segment return without touching the form.
				return;
			}
			this.RemovePlayer();
			this.Enabled = false;
			this.Cursor = Cursors.WaitCursor;
		}
		#endregion

		#region private void nrw_onRecFileDeleted(object sender, IPSurveillance.Disk.DevicesRecorder.NetRecWriter.RecFileDeletedEventArgs e)
		private void nrw_onRecFileDeleted(object sender, IPSurveillance.Disk.DevicesRecorder.NetRecWriter.RecFileDeletedEventArgs e)
		{
			// Marshalled only while the form is disabled, that is, after a handled
			// nrw_onRecFileDeleting; other deletions raised off the UI thread are dropped.
			if (this.InvokeRequired)
			{
				if (!this.Enabled)
				{
					IPSurveillance.Disk.DevicesRecorder.NetRecWriter.RecFileDeletedCallBack cb = new IPSurveillance.Disk.DevicesRecorder.NetRecWriter.RecFileDeletedCallBack(this.nrw_onRecFileDeleted);
					object[] o = new object[2];
					o[0] = sender;
					o[1] = e;
					this.Invoke(cb, o);
				}
				return;
			}
			// Runs on the UI thread after a handled deleting event. It restores input, sets the
			// play controls to Stop and reloads the list, which no longer holds the deleted files.
			this.Cursor = Cursors.Default;
			this.Enabled = true;
			this.SetPlayControlUI(IPSurveillance.Disk.PlayRecState.Stop);
			this.RefreshListProcess();
		}
		#endregion

		#region private void tsbRefresh_Click(object sender, System.EventArgs e)
		private void tsbRefresh_Click(object sender, System.EventArgs e)
		{
			// Refresh acts only while the recording tree is shown. The event view also hides this
			// button.
			if (this.tvRecList.Visible == true)
			{
				this.Cursor = Cursors.WaitCursor;
				this.RefreshListProcess();
				this.Cursor = Cursors.Default;
			}
		}
		#endregion

		#region  private void tsbAlarmList_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Opens the alarm list filtered to the selected channel and segment, with -1 when none is
		/// selected. On OK the tree is rebuilt and the chosen session is shown at the alarm's
		/// record.
		/// </summary>
		private void tsbAlarmList_Click(object sender, EventArgs e)
		{
			TreeNode tnSel = this.tvRecList.SelectedNode;
			TreeNode channelNode = null;
			TreeNode segmentNode = null;
			int startChannelID = -1;
			int startSegmentID = -1;
			if (IsSegmentNode(tnSel))	
			{
				segmentNode = tnSel;								
			}
			else if (IsSessionNode(tnSel))
			{
				segmentNode = tnSel.Parent;
			}

			if (segmentNode != null)
			{
				channelNode = segmentNode.Parent;
			}
			else if (this.IsChannelNode(tvRecList.SelectedNode))
			{
				channelNode = tnSel;			
			}

			if (channelNode != null)
			{
				startChannelID = (int)channelNode.Tag;
				if (segmentNode != null)
				{
					// The segment Tag is a boxed ushort, so it is unboxed as ushort before
					// widening to int.
					startSegmentID = (int)(ushort)segmentNode.Tag;
				}
			}	
			frmAlarmList frmAL = new frmAlarmList(this.m_List, startChannelID, startSegmentID);
			// The picture box is refreshed before the modal alarm dialog opens over it.
			this.dm1.Channels[1].ScreenBox.GetImageControl().Refresh();                                                 
			DialogResult dr = frmAL.ShowDialog();
			if (dr == DialogResult.OK)
			{
				TreeNode target = this.FindSessionNodeByPath(frmAL.GotoChannelID, frmAL.GotoSegmentID, frmAL.GotoSessionID);
				if (target != null)
				{
					this.tvRecList.SelectedNode = target;
					// The frame at the alarm's record is shown instead of the session start, so
					// the seek bar lands on the alarm.
					this.SelectedNodeProcess(target, frmAL.GotoRecordID);
				}
			}
		}

		#endregion
		
		#region private TreeNode FindSessionNodeByPath(int channelID, ushort segmentID, ushort sessionID)
		/// <summary>
		/// Refreshes the list first, which rebuilds the tree only when stopped, then walks channel,
		/// segment and session Tags; returns null if the path no longer exists.
		/// </summary>
		private TreeNode FindSessionNodeByPath(int channelID, ushort segmentID, ushort sessionID)
		{
			// The refresh rebuilds the tree only when no player is running, and the walk below
			// reads whichever tree is current.
			this.RefreshListProcess();
			for (int i=0; i<=this.tvRecList.Nodes[0].Nodes.Count-1; i++)
			{				
				TreeNode tnCh = this.tvRecList.Nodes[0].Nodes[i];
				// Channel Tags are boxed int, unlike the ushort Tags of segments and sessions.
				if ((int)tnCh.Tag == channelID)
				{
					for (int j=0; j<=tnCh.Nodes.Count-1; j++)
					{
						TreeNode tnSeg = tnCh.Nodes[j];
						if ((ushort)tnSeg.Tag == segmentID)
						{
							for (int k=0; k<=tnSeg.Nodes.Count-1; k++)
							{
								TreeNode tnSes = tnSeg.Nodes[k];
								if ((ushort)tnSes.Tag == sessionID)
								{
									return tnSes;
								}
							}
						}
					}
				}
			}
			return null;
		}
		#endregion
		
		#region private void tsbMoveAreaToLeft_Click(object sender, EventArgs e)
		/// <summary>
		/// Docks the control panel left and saves the choice. The constructor reads it back the
		/// next time the form is created.
		/// </summary>
		private void tsbMoveAreaToLeft_Click(object sender, EventArgs e)
		{
			this.MovePanelToLeft();
			IPSurveillance.Utils.StaticData.SavePlayPanelLocation(IPSurveillance.Utils.StaticData.PlayPanelLocation.Left);
		}
		#endregion

		#region private void tsbMoveAreaToRight_Click(object sender, EventArgs e)
		/// <summary>
		/// Docks the control panel right and saves the choice for the next form.
		/// </summary>
		private void tsbMoveAreaToRight_Click(object sender, EventArgs e)
		{
			this.MovePanelToRight();
			IPSurveillance.Utils.StaticData.SavePlayPanelLocation(IPSurveillance.Utils.StaticData.PlayPanelLocation.Right);
		}
		#endregion

		#region private void tssbListItem1_Click(object sender, EventArgs e)
		/// <summary>
		/// Shows the recording tree.
		/// </summary>
		private void tssbListItem1_Click(object sender, EventArgs e)
		{
			this.ListUISelect(0);
		}
		#endregion

		#region private void tssbListItem2_Click(object sender, EventArgs e)
		/// <summary>
		/// Shows the live event list.
		/// </summary>
		private void tssbListItem2_Click(object sender, EventArgs e)
		{
			this.ListUISelect(1);
		}
		#endregion

		#region private void ListUISelect(short selectIndex)
		/// <summary>
		/// Index 1 shows the live event list and refreshes recordings first; any other value shows
		/// the recording tree. Both fill the panel, and only one is visible.
		/// </summary>
		private void ListUISelect(short selectIndex)
		{
			this.Cursor = Cursors.WaitCursor;
			// The designer places both lists at small fixed sizes. Docking them to Fill lets
			// whichever one is visible take the whole panel.
			if (this.tvRecList.Dock != DockStyle.Fill)
			{
				this.tvRecList.Dock = DockStyle.Fill;
			}
			if (this.alarmMsgList.Dock != DockStyle.Fill)
			{
				this.alarmMsgList.Dock = DockStyle.Fill;
			}

			if (selectIndex == 1)
			{
				// Each switch to the event view reloads the recording list first, though only when
				// no player is running.
				this.RefreshListProcess();
				this.tssbList.Image = this.tssbListItem2.Image;
				this.tssbList.Text = this.tssbListItem2.Text;
				this.tvRecList.Visible = false;
				this.alarmMsgList.Visible = true;
				// Refresh and the alarm-list button apply only to the tree. Record search applies
				// only to events, and its enabled state is set elsewhere.
				this.tsbRefresh.Visible = false;
				this.tsbAlarmList.Visible = false;
				this.tsbSearchRecord.Visible = true;
			}
			else
			{
				this.tssbList.Image = this.tssbListItem1.Image;
				this.tssbList.Text = this.tssbListItem1.Text;
				this.tvRecList.Visible = true;
				this.alarmMsgList.Visible = false;
				this.tsbRefresh.Visible = true;
				this.tsbAlarmList.Visible = true;
				this.tsbSearchRecord.Visible = false;
			}
			
			this.Cursor = Cursors.Default;
		}

		#endregion
		
		#region private void MovePanelToLeft()
		/// <summary>
		/// Docks the control panel left and shows only the button that moves it back.
		/// </summary>
		private void MovePanelToLeft()
		{
			this.pnlArea1.Dock = DockStyle.Left;
			this.tsbMoveAreaToLeft.Visible = false;
			this.tsbMoveAreaToRight.Visible = true;			
		}
		#endregion

		#region private void MovePanelToRight()
		private void MovePanelToRight()
		{
			this.pnlArea1.Dock = DockStyle.Right;
			this.tsbMoveAreaToRight.Visible = false;
			this.tsbMoveAreaToLeft.Visible = true;
		}
		#endregion

		#region private void miDelCameraRec_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Deletes the whole Rec{channel} folder after confirmation. The prompt depends on whether
		/// the channel has a writer and whether it is recording; any recording is stopped first.
		/// </summary>
		private void miDelCameraRec_Click(object sender, System.EventArgs e)
		{
			TreeNode selNode = this.tvRecList.SelectedNode;
			if (selNode != null)
			{
				if (this.IsChannelNode(selNode))
				{
					int channelID = (int)selNode.Tag;
					string recordPath = IPSurveillance.Utils.StaticData.RecordPath;					
					// Each channel keeps its files in a Rec{channelID} folder under the record
					// path; channel 3 uses Rec3.
					string channelRecPath = Path.Combine(recordPath,"Rec"+channelID.ToString());
					// With no writer for the channel, one prompt is shown and no recording needs
					// stopping.
					if (this.nrw == null)
					{
						if (MessageBox.Show(ISResource.frmPlayBackU02
							,ISResource.commonWord_Warning
							,MessageBoxButtons.OKCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
						{
							return;
						}
					}
					else
					{
						if (this.nrw.IsRecording)
						{
							if (MessageBox.Show(ISResource.frmPlayBackU03
								,ISResource.commonWord_Warning
								,MessageBoxButtons.OKCancel,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
							{
								return;
							}
						}
						else
						{
							if (MessageBox.Show(ISResource.frmPlayBackU04
								,ISResource.commonWord_Warning
								,MessageBoxButtons.OKCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
							{
								return;
							}
						}
						if (this.nrw != null)
						{
							// Once the user confirms, recording is stopped whether or not it was
							// running.
							this.nrw.StopRecord();
						}
						else
						{
							return;
						}
					}
					if (this.nrw != null)
					{
						// LockStart is held across the delete and released after it, whether the
						// delete succeeded or failed.
						this.nrw.LockStart();
					}
					if (Directory.Exists(channelRecPath))
					{
						try
						{
							// The player is closed before the delete so its open files do not
							// block Directory.Delete.
							this.RemovePlayer();
							// The recursive delete removes the folder and every file in it.
							Directory.Delete(channelRecPath,true);
						}
						catch (Exception ex)
						{							
							MessageBox.Show(ISResource.commonWord_Error+" :"+ex.Message,ISResource.commonWord_Error,MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
					}
					if (this.nrw != null)
					{
						this.nrw.UnlockStart();
					}
					// The rebuilt tree no longer lists the deleted channel, and the player and
					// writer are dropped.
					this.RefreshListProcess();
				}
			}
		}
		#endregion

		#region private void miDelSegmentRec_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Deletes one segment of a channel. After confirmation, and after stopping any recording,
		/// the segment's records are cut from the channel's .exl list and its .inx, .rec and .awv
		/// files are deleted. If the list has no record for the segment, no file is deleted and an
		/// error is shown. The list is reloaded at the end in every case that passes the prompts.
		/// </summary>
		private void miDelSegmentRec_Click(object sender, System.EventArgs e)
		{
			TreeNode selNode = this.tvRecList.SelectedNode;
			if (selNode != null)
			{
				if (this.IsSegmentNode(selNode))
				{
					// The segment Tag is a boxed ushort, and the channel ID comes from the parent
					// node's boxed int.
					ushort segmentID = (ushort)selNode.Tag;
					TreeNode tnTemp_Ch = selNode.Parent;
					int channelID = (int)tnTemp_Ch.Tag;
					string recordPath = IPSurveillance.Utils.StaticData.RecordPath;					
					string channelRecPath = Path.Combine(recordPath,"Rec"+channelID.ToString());					
					//check is recording
					if (this.nrw == null)
					{
						if (MessageBox.Show(ISResource.frmPlayBackU05
							,ISResource.commonWord_Warning
							,MessageBoxButtons.OKCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
						{
							return;
						}
					}
					else
					{
						// A recording in progress gets a stronger warning; either way the writer
						// is stopped before files are touched.
						if (this.nrw.IsRecording)
						{
							if (MessageBox.Show(ISResource.frmPlayBackU06
								,ISResource.commonWord_Warning
								,MessageBoxButtons.OKCancel,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
							{
								return;
							}
						}
						else
						{
							if (MessageBox.Show(ISResource.frmPlayBackU07
								,ISResource.commonWord_Warning
								,MessageBoxButtons.OKCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
							{
								return;
							}
						}
						if (this.nrw != null)
						{
							this.nrw.StopRecord();
						}
						else
						{
							return;
						}
					}
					// LockStart stays held until the files are gone. It is released even when
					// deletion failed, because exceptions are caught above.
					if (this.nrw != null)
					{
						this.nrw.LockStart();
					}

					if (Directory.Exists(channelRecPath))
					{
						// Per-channel files: {channel}.exl lists segments, and
						// {channel}-{segment}.inx/.rec/.awv hold a segment's index, records and
						// video. Only the .exl record is edited; the other three are deleted
						// whole.
						string listFilePath = Path.Combine(channelRecPath,channelID.ToString()+".exl");
						string indexFilePath = Path.Combine(channelRecPath,channelID.ToString()+"-"+segmentID.ToString()+".inx");
						string recordFilePath = Path.Combine(channelRecPath,channelID.ToString()+"-"+segmentID.ToString()+".rec");
						string videoFilePath = Path.Combine(channelRecPath, channelID.ToString()+"-"+segmentID.ToString()+".awv");

						System.IO.FileStream fs = null;
						try
						{
							if (File.Exists(listFilePath))
							{
								this.RemovePlayer();	//必须先删除player中的资料，否则listFilePath会被锁住
								// FileShare.Read lets other readers in while no one else can write
								// the list during the rewrite. fs is closed after the try because
								// RemoveListFileRecord may have swapped it for a new stream.
								fs = new FileStream(listFilePath,FileMode.Open,FileAccess.ReadWrite,FileShare.Read);
								// The data files are deleted only after the list no longer refers
								// to the segment.
								if (this.RemoveListFileRecord(ref fs,segmentID))
								{
									try
									{
										// An IOException on the index is retried once when the
										// channel has a writer. Without a writer it becomes a new
										// IOException, caught by the outer handler and shown as an
										// error.
										File.Delete(indexFilePath);
									}
									catch(IOException)
									{
										//原因：index档的handler可能未即时关闭
										if (this.nrw != null)
											File.Delete(indexFilePath);
										else
											throw new IOException("miDelSegmentRec_Click : this.nrw is null");
									}
									// File.Delete does not throw for a file that is absent, so a
									// segment missing its .rec or .awv file still finishes.
									File.Delete(recordFilePath);
									File.Delete(videoFilePath);
								}
								else
								{
									// The list had no record for this segment, so nothing was
									// deleted.
									MessageBox.Show(ISResource.frmPlayBackU08
										,ISResource.commonWord_Error
										,MessageBoxButtons.OK,MessageBoxIcon.Error);
								}
							}
						}
						catch (Exception ex)
						{							
							MessageBox.Show(ISResource.commonWord_Error+" :"+ex.Message,ISResource.commonWord_Error,MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
						if (fs != null)
						{
							fs.Close();
							fs = null;
						}
					}
					if (this.nrw != null)
					{
						this.nrw.UnlockStart();
					}
					this.RefreshListProcess();
				}
			}
		}
		#endregion

		#region private bool RemoveListFileRecord(ref FileStream listFileStream, int delSegment)
		/// <summary>
		/// Removes every 20-byte record for delSegment from the list file by rewriting the file
		/// without them. Layout assumed: a 60-byte header, then records whose first two bytes are
		/// the segment ID, little-endian. Matching records must be contiguous, because the scan
		/// stops at the first record of another segment. Example: records at 60, 80, 100 and 120
		/// with matches at 80 and 100 keep bytes 0 to 79 and 120 onward. Returns false when the
		/// file holds only a header or has no match. The stream passed in is closed and replaced
		/// with a new one on the same path, and the caller must close that one.
		/// </summary>
		private bool RemoveListFileRecord(ref FileStream listFileStream, int delSegment)
		{
			bool isSuccess = false;
			if (listFileStream.Length <= LIST_FILE_HEADER_LENGTH)
			{
				return isSuccess;
			}
			long delTargetBeginTagPos = 0;
			// Visits the record starts at 60, 80, 100 and so on, reading two bytes at each.
			for (long pos = LIST_FILE_HEADER_LENGTH;pos<=listFileStream.Length-1;pos+=LIST_FILE_RECORD_LENGTH)
			{
				listFileStream.Seek(pos,SeekOrigin.Begin);
				// Low byte first: bytes 0x05 then 0x01 give 5 + 256 = 261.
				if ((listFileStream.ReadByte()+(listFileStream.ReadByte()<<8))==delSegment)
				{
					// After two reads the position is two bytes past the record start, so 2 is
					// subtracted.
					delTargetBeginTagPos = listFileStream.Position-2;
					break;
				}
			}
			long delTargetEndTagPos = delTargetBeginTagPos;
			// Records start at offset 60, so 0 can stand for not found.
			if (delTargetBeginTagPos > 0)
			{
				// Extends the run while the records that follow carry the same segment ID.
				for (long pos = delTargetBeginTagPos+LIST_FILE_RECORD_LENGTH;pos<=listFileStream.Length-1;pos+=LIST_FILE_RECORD_LENGTH)
				{
					listFileStream.Seek(pos,SeekOrigin.Begin);
					int segID = listFileStream.ReadByte()+(listFileStream.ReadByte()<<8);
					if (segID != delSegment)
					{
						break;
					}
					// Ends as the start of the last matching record.
					delTargetEndTagPos = listFileStream.Position-2;
				}
				listFileStream.Seek(0,SeekOrigin.Begin);
				// Everything before the first match, header included, is kept.
				byte[] beforeBytes = new byte[delTargetBeginTagPos];
				listFileStream.Read(beforeBytes,0,beforeBytes.Length);
				byte[] afterBytes = null;
				// Bytes follow the last match only if it was not the final record. A 120-byte file
				// whose last match starts at 100 leaves 120 - 120 = 0, so nothing follows.
				if (listFileStream.Length-(delTargetEndTagPos+LIST_FILE_RECORD_LENGTH) > 0)
				{
					afterBytes = new byte[listFileStream.Length-(delTargetEndTagPos+LIST_FILE_RECORD_LENGTH)];
					listFileStream.Seek(delTargetEndTagPos+LIST_FILE_RECORD_LENGTH,SeekOrigin.Begin);
					listFileStream.Read(afterBytes,0,afterBytes.Length);
				}
				listFileStream.Close();
				// FileMode.Create truncates the file before the kept bytes are written back.
				listFileStream = new FileStream(listFileStream.Name,FileMode.Create,FileAccess.ReadWrite,FileShare.Read);
				listFileStream.Write(beforeBytes,0,beforeBytes.Length);
				if (afterBytes != null)
				{
					listFileStream.Write(afterBytes,0,afterBytes.Length);
				}
				listFileStream.Flush();
				isSuccess = true;
			}		
			// Leaves the stream positioned at its end in both outcomes.
			listFileStream.Seek(0,SeekOrigin.End);
			return isSuccess;
		}
		#endregion

		#region private void btnPlay_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Starts or resumes playback while keeping the current zoom, since adjustSizeToStandard is
		/// false.
		/// </summary>
		private void btnPlay_Click(object sender, System.EventArgs e)
		{
			this.PlayProcess(false);
		}
		#endregion

		#region private void btnStop_Click(object sender, System.EventArgs e)
		private void btnStop_Click(object sender, System.EventArgs e)
		{
			this.StopProcess();
		}
		#endregion

		#region private void btnPause_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Pauses only a playing player; other states are left alone.
		/// </summary>
		private void btnPause_Click(object sender, System.EventArgs e)
		{
			this.PauseProcess();
		}
		#endregion

		#region private void btnStepForward_Click(object sender, System.EventArgs e)
		private void btnStepForward_Click(object sender, System.EventArgs e)
		{
			// The button stays disabled while the step reads and displays the next frame.
			this.btnStepForward.Enabled = false;
			this.ForwardStepProcess();
			this.btnStepForward.Enabled = true;
		}
		#endregion

		#region private void tbPlayRate_ValueChanged(object sender, System.EventArgs e)
		/// <summary>
		/// A rate change applies at once, in any state.
		/// </summary>
		private void tbPlayRate_ValueChanged(object sender, System.EventArgs e)
		{
			this.ChangePlayRateProcess();
		}
		#endregion

		#region private void tbPlayLocation_ValueChanged(object sender, System.EventArgs e)
		/// <summary>
		/// Only a stopped player reacts to thumb changes; during play the player itself moves the
		/// thumb.
		/// </summary>
		private void tbPlayLocation_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.m_Player != null && this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Stop)
			{
				this.PlayLocationChangedProcess();
			}
		}
		#endregion

		#region private void tbPlayLocation_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		/// <summary>
		/// Grabbing the thumb during play pauses the player and sets
		/// bManualChangeLocationInPlayingFlag, which stops player updates from moving the thumb
		/// under the mouse.
		/// </summary>
		private void tbPlayLocation_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A paused player also sets the flag, so releasing the mouse restarts playback from
			// the new position.
			if (this.m_Player != null && (this.m_Player.PlayState != IPSurveillance.Disk.PlayRecState.Stop))
			{
				if (this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Play)
				{
					this.PauseProcess();
				}
				this.bManualChangeLocationInPlayingFlag = true;
			}
		}
		#endregion

		#region private void tbPlayLocation_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		/// <summary>
		/// On release: stop, let the stop callback run through DoEvents, select the session holding
		/// the new position, then play from it.
		/// </summary>
		private void tbPlayLocation_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.bManualChangeLocationInPlayingFlag)
			{
				this.StopProcess();
				// DoEvents lets the queued Stop callback run while bManualStopFlag is still set.
				// It therefore redisplays the frame at the thumb instead of advancing to the next
				// session.
				Application.DoEvents();
				// Selects the session that holds the dragged position, so PlayProcess opens a new
				// player if that session differs.
				this.PlayPointToTreeLocation();
				this.PlayProcess(false);
				// Cleared only after playback restarts, so the record callbacks move the thumb
				// again.
				this.bManualChangeLocationInPlayingFlag = false;
			}
		}
		#endregion

		#region private void scbRecTrace_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		/// <summary>
		/// The bar and tbPlayLocation share one value scale, so the bar value is assigned directly.
		/// A stopped player just seeks, and ValueChanged shows the frame; a running one is stopped,
		/// moved and restarted. With no player, clicks are ignored.
		/// </summary>
		private void scbRecTrace_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// GetValueAt turns the x position into a bar value, which is already a tbPlayLocation
			// value.
			int value = this.scbRecTrace.GetValueAt(e.X);
			if (this.m_Player != null)
			{
				if (this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Stop)
				{
					this.tbPlayLocation.Value = value;
				}
				else
				{
					this.StopProcess();
					Application.DoEvents();
					// Set while stopped, so ValueChanged shows the frame and PlayProcess then
					// starts playing from it.
					this.tbPlayLocation.Value = value;
					this.PlayProcess(false);
				}
			}
		}
		#endregion

		#region private void btnZoomIn_Click(object sender, System.EventArgs e)
		private void btnZoomIn_Click(object sender, System.EventArgs e)
		{
			if(this.m_Player != null)
			{
				// The image size comes from the session the player has open, not from the current
				// tree selection.
				IPSurveillance.Disk.RecChannel tmpChannel = this.m_List.Channels[this.m_Player.ChannelID.ToString()];
				IPSurveillance.Disk.RecSegment tmpSegment = tmpChannel.Segments[this.m_Player.SegmentID.ToString()];
				IPSurveillance.Disk.RecSession tmpSession = tmpSegment.Sessions[this.m_Player.SessionID.ToString()];
				this.SetDisplayMonitor(tmpSession.ImageWidth,tmpSession.ImageHeight,1);
				if (this.m_Player.PlayState != IPSurveillance.Disk.PlayRecState.Play)
				{
					// When not playing, the last captured frame is redrawn on the resized picture
					// box.
					this.RecoverCaptureImage();
				}
				// Both buttons are judged again against the new size, so repeated zooming stops
				// once the next step would leave the container or drop below 160x120.
				this.btnZoomIn.Enabled = this.CheckZoomIn(tmpSession.ImageWidth,tmpSession.ImageHeight);
				this.btnZoomOut.Enabled = this.CheckZoomOut(tmpSession.ImageWidth,tmpSession.ImageHeight);
			}
		}
		#endregion

		#region private void btnZoomOut_Click(object sender, System.EventArgs e)
		private void btnZoomOut_Click(object sender, System.EventArgs e)
		{
			if(this.m_Player != null)
			{
				IPSurveillance.Disk.RecChannel tmpChannel = this.m_List.Channels[this.m_Player.ChannelID.ToString()];
				IPSurveillance.Disk.RecSegment tmpSegment = tmpChannel.Segments[this.m_Player.SegmentID.ToString()];
				IPSurveillance.Disk.RecSession tmpSession = tmpSegment.Sessions[this.m_Player.SessionID.ToString()];
				this.SetDisplayMonitor(tmpSession.ImageWidth,tmpSession.ImageHeight,2);
				if (this.m_Player.PlayState != IPSurveillance.Disk.PlayRecState.Play)
				{
					this.RecoverCaptureImage();
				}
				this.btnZoomIn.Enabled = this.CheckZoomIn(tmpSession.ImageWidth,tmpSession.ImageHeight);
				this.btnZoomOut.Enabled = this.CheckZoomOut(tmpSession.ImageWidth,tmpSession.ImageHeight);
			}
		}
		#endregion

		#region private void btnCapture_Click(object sender, System.EventArgs e)
		private void btnCapture_Click(object sender, System.EventArgs e)
		{
			this.CaptureProcess();
		}
		#endregion

		#region private void butLegend_Click(object sender, System.EventArgs e)
		private void butLegend_Click(object sender, System.EventArgs e)
		{
			frmPlaybackLegend frmLegend = new frmPlaybackLegend();
			frmLegend.ShowDialog(this);
			// DoEvents lets the area under the closed dialog repaint before the frame is redrawn
			// over it.
			Application.DoEvents();
			if(this.m_Player != null && this.m_Player.PlayState != IPSurveillance.Disk.PlayRecState.Play)
			{
				this.RecoverCaptureImage();
			}
		}
		#endregion

		#region private void DisplayRecStatus(int channelID, ushort segmentID, uint maxRecordID)
		/// <summary>
		/// Rebuilds the colour bar from the segment's index file, reading one 33-byte record per
		/// frame in order. Consecutive records with the same session and flags merge into one area.
		/// Colour priority: red for sensor alarm, yellow for motion, steel blue for audio, light
		/// blue otherwise. Reading ends at end of file or at the first record past maxRecordID, and
		/// the open area is closed in both cases. A missing record folder or index file leaves the
		/// bar untouched.
		/// </summary>
		private void DisplayRecStatus(int channelID, ushort segmentID, uint maxRecordID)
		{
			if (!Directory.Exists(IPSurveillance.Utils.StaticData.RecordPath))
			{
				return;
			}
			string channelRecPath = Path.Combine(IPSurveillance.Utils.StaticData.RecordPath,"Rec"+channelID.ToString());
			if (!Directory.Exists(channelRecPath))
			{
				return;
			}
			string indexFilePath = Path.Combine(channelRecPath,channelID.ToString()+"-"+segmentID.ToString()+".inx");
			if (!File.Exists(indexFilePath))
			{
				return;
			}
			// Same Int32.MinValue-based scale as tbPlayLocation, so a bar position is directly a
			// TrackBar value; 1000 records give Minimum to Minimum+999.
			this.scbRecTrace.Minimum = -2147483648;
			this.scbRecTrace.Maximum = this.scbRecTrace.Minimum + (int)maxRecordID;
			this.scbRecTrace.ClearAreaValues();
			// FileShare.ReadWrite lets the index stay open for writing elsewhere while it is read.
			FileStream fs = new FileStream(indexFilePath,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
			fs.Seek(0,SeekOrigin.Begin);			
			IPSurveillance.Disk.RecChannel recChannel = this.m_List.Channels[channelID.ToString()];
			IPSurveillance.Disk.RecSegment recSegment = recChannel.Segments[segmentID.ToString()];
			// 65535 as the previous session makes the first record count as a session change.
			ushort lastSessionID = 65535;
			bool isLastSessionSensorTag = false;
			bool isLastSessionMotionTag = false;
			bool isLastAudioEnableTag = false;
			bool isAreaBrushDecided = false;
			// The first area starts at record 0's position with the default light blue.
			int lastAreaStart = this.scbRecTrace.Minimum;
			int lastAreaEnd = this.scbRecTrace.Minimum;
			Brush lastAreaBrush = System.Drawing.Brushes.LightBlue;
			bool isSessionChanged = false;
			while (true)
			{
				try
				{
					byte[] inxRec = new byte[IDX_FILE_RECORD_LENGTH];
					uint inxRecRecordID = 0;
					ushort inxRecSessionID = 0;
					bool inxRecIsSensorAlarm = false;
					bool inxRecIsMotionAlarm = false;
					bool inxRecAudioEnable = false;

					if (fs.Read(inxRec,0,IDX_FILE_RECORD_LENGTH) != 0)
					{
						IPSurveillance.Disk.IndexFileFieldsParser indexFileFieldsParser = new IPSurveillance.Disk.IndexFileFieldsParser(inxRec);
						inxRecRecordID = indexFileFieldsParser.GetInxRecRecordID();
						inxRecSessionID = indexFileFieldsParser.GetInxRecSessionID();
						inxRecIsSensorAlarm = indexFileFieldsParser.GetInxRecIsSensorAlarm();
						inxRecIsMotionAlarm = indexFileFieldsParser.GetInxRecIsMotionAlarm();
						inxRecAudioEnable = indexFileFieldsParser.GetAudioEnable();
						if (inxRecSessionID != lastSessionID)
						{
							IPSurveillance.Disk.RecSession tempSes = recSegment.Sessions[inxRecSessionID.ToString()];
						}
						// The time labels come from record 0 and record maxRecordID; a record past
						// maxRecordID overrides the end label with its own time.
						if (inxRecRecordID == 0)
						{
							DateTime dtStartTime = indexFileFieldsParser.GetInxRecDateTime();
							this.lblStartTime.Text = dtStartTime.ToString(IPSurveillance.Utils.StaticData.DateFormatString+" "+IPSurveillance.Utils.StaticData.TimeFormatString);
						}
						else if (inxRecRecordID == maxRecordID)
						{
							DateTime dtEndTime = indexFileFieldsParser.GetInxRecDateTime();
							this.lblEndTime.Text = dtEndTime.ToString(IPSurveillance.Utils.StaticData.DateFormatString+" "+IPSurveillance.Utils.StaticData.TimeFormatString);
						}
						if (inxRecRecordID > maxRecordID)
						{
							// The open area ends at the previous record; the record past
							// maxRecordID is not drawn.
							this.scbRecTrace.SetAreaValue(lastAreaStart,lastAreaEnd,lastAreaBrush,isSessionChanged);
							DateTime dtEndTime = indexFileFieldsParser.GetInxRecDateTime();							
							this.lblEndTime.Text = dtEndTime.ToString(IPSurveillance.Utils.StaticData.DateFormatString+" "+IPSurveillance.Utils.StaticData.TimeFormatString);
							break;
						}
						// A new area starts on a session change or a sensor flag change. Motion
						// changes split areas only when there is no sensor alarm, and audio
						// changes only when there is neither alarm. So motion during a sensor
						// alarm stays inside the red area.
						if (inxRecSessionID != lastSessionID ||
							(inxRecIsSensorAlarm != isLastSessionSensorTag) ||
							(inxRecIsSensorAlarm == isLastSessionSensorTag && !inxRecIsSensorAlarm && inxRecIsMotionAlarm != isLastSessionMotionTag) ||
							(inxRecIsSensorAlarm == isLastSessionSensorTag && !inxRecIsSensorAlarm && inxRecIsMotionAlarm == isLastSessionMotionTag && !inxRecIsMotionAlarm && isLastAudioEnableTag != inxRecAudioEnable))
						{
							// Record 0 has no preceding area to flush.
							if (inxRecRecordID > 0)
							{
								this.scbRecTrace.SetAreaValue(lastAreaStart,lastAreaEnd,lastAreaBrush,isSessionChanged);
								// A new area needs its colour chosen again below.
								isAreaBrushDecided = false;
							}
							// Cleared for every new area and set again below when the area opens a
							// new session.
							isSessionChanged = false;
							lastAreaStart = this.GetInt32ValueFromRecordID(inxRecRecordID);							
						}
						// isSessionChanged is passed to SetAreaValue for the first area of each
						// session.
						if (inxRecSessionID != lastSessionID)
						{
							isSessionChanged = true;
							lastAreaBrush = System.Drawing.Brushes.LightBlue;
						}
						if (!isAreaBrushDecided)
						{
							// A sensor flag change picks the colour with the full priority order:
							// red, then yellow, then steel blue, then light blue.
							if (inxRecIsSensorAlarm != isLastSessionSensorTag)
							{
								if (inxRecIsSensorAlarm)
								{
									lastAreaBrush = System.Drawing.Brushes.Red;
								}
								else if (inxRecIsMotionAlarm)
								{
									lastAreaBrush = System.Drawing.Brushes.Yellow;
								}
								else if (inxRecAudioEnable)
								{
									lastAreaBrush = System.Drawing.Brushes.SteelBlue;
								}
								else
								{
									lastAreaBrush = System.Drawing.Brushes.LightBlue;
								}
							}
							// make blue color be drawn if motion changes
							else if (!inxRecIsSensorAlarm)
							{
								if (inxRecIsMotionAlarm)
								{
									lastAreaBrush = System.Drawing.Brushes.Yellow;
								}
								else if (inxRecAudioEnable)
								{
									lastAreaBrush = System.Drawing.Brushes.SteelBlue;
								}
								else
								{
									lastAreaBrush = System.Drawing.Brushes.LightBlue;
								}
							}
							isAreaBrushDecided = true;
						}
						// This record's session and flags become the comparison base for the next
						// record, and the area end moves to it.
						lastSessionID = inxRecSessionID;
						isLastSessionSensorTag = inxRecIsSensorAlarm;
						isLastSessionMotionTag = inxRecIsMotionAlarm;
						isLastAudioEnableTag = inxRecAudioEnable;
						lastAreaEnd = this.GetInt32ValueFromRecordID(inxRecRecordID);						
					}
					else
					{
						// End of file closes the last open area.
						this.scbRecTrace.SetAreaValue(lastAreaStart,lastAreaEnd,lastAreaBrush,isSessionChanged);
						break;
					}
				}
				catch (Exception)
				{
					// Nothing
				}
			}
			fs.Close();
			fs = null;
			// The bar is enabled and repainted once all areas are set.
			this.scbRecTrace.Enabled = true;
			this.scbRecTrace.Refresh();
		}
		#endregion

		#region private bool DisplayImage(uint intRecordID)
		/// <summary>
		/// Shows one frame without playing. Returns false while the player is running or paused,
		/// when the selection is not a segment or session (or is a segment with no sessions), or
		/// when the session's files are missing. The player is rebuilt only when the channel,
		/// segment or session differs from the current one; otherwise the open player is reused.
		/// </summary>
		private bool DisplayImage(uint intRecordID)
		{
			if (this.m_Player != null && this.m_Player.PlayState != IPSurveillance.Disk.PlayRecState.Stop)
			{
				return false;
			}
			TreeNode selNode = this.tvRecList.SelectedNode;
			if (!this.IsSegmentNode(selNode) && !this.IsSessionNode(selNode))
			{
				return false;
			}
			// Starts as the selected node and is replaced by the first session when a segment is
			// selected.
			TreeNode tnSaveTemp_Ses = this.tvRecList.SelectedNode;
			if (this.IsSegmentNode(selNode))
			{
				tnSaveTemp_Ses = selNode.FirstNode;
				if (tnSaveTemp_Ses == null)
				{
					return false;
				}
			}
			bool isNewPlayer = false;
			TreeNode tnSaveTemp_Seg = tnSaveTemp_Ses.Parent;
			TreeNode tnSaveTemp_Ch = tnSaveTemp_Seg.Parent;
			int intSelChannelID = (int)tnSaveTemp_Ch.Tag;
			ushort intSelSegmentID = (ushort)tnSaveTemp_Seg.Tag;
			ushort intSelSessionID = (ushort)tnSaveTemp_Ses.Tag;
			IPSurveillance.Disk.RecChannel recChannel = m_List.Channels[intSelChannelID.ToString()];
			IPSurveillance.Disk.RecSegment recSegment = recChannel.Segments[intSelSegmentID.ToString()];
			IPSurveillance.Disk.RecSession recSession = recSegment.Sessions[intSelSessionID.ToString()];
			// The active path is re-marked with the active icons (3, 5, 7) before the frame is
			// shown.
			UnMarkActionNodes();
			this.m_ActChannelNode = tnSaveTemp_Ch;
			this.m_ActSegmentNode = tnSaveTemp_Seg;			
			this.m_ActSessionNode = tnSaveTemp_Ses;
			MarkActionNodes();
			// Every display resets dm1 to native size for this session's image, undoing any zoom.
			this.SetDisplayMonitor(recSession.ImageWidth,recSession.ImageHeight,0);
			if (this.m_Player == null)
			{
				isNewPlayer = true;
			}
			else if (this.m_Player.ChannelID == intSelChannelID && this.m_Player.SegmentID == intSelSegmentID && this.m_Player.SessionID == intSelSessionID)
			{
				isNewPlayer = false;
			}
			else
			{
				isNewPlayer = true;
			}
			if (isNewPlayer)
			{
				this.RemovePlayer();
				IPSurveillance.Disk.SessionFormat imageFormat = recSession.SessionImageFormat;
				uint startRecordID = recSession.StartRecordID;
				try
				{
					// The player draws into channel 1's screen box and receives the channel node's
					// text, the record path, the three IDs, the image format, the session's first
					// record and the image size.
					this.m_Player = new IPSurveillance.Disk.SessionPlayer(this.dm1.Channels[1].ScreenBox,tnSaveTemp_Ch.Text,
						IPSurveillance.Utils.StaticData.RecordPath,
						intSelChannelID,intSelSegmentID,intSelSessionID,imageFormat,startRecordID,recSession.ImageWidth,recSession.ImageHeight);
				}
				catch (System.IO.FileNotFoundException)
				{
					// A missing file leaves m_Player null, since RemovePlayer already ran, and the
					// callers reload the list on false.
					return false;
				}
				m_Player.AddOnPlayStateChanged(new IPSurveillance.Disk.SessionPlayer.PlayStateChangedCallBack(this.m_Player_onPlayStateChanged));
				m_Player.AddOnPlayRecordIDChanged(new IPSurveillance.Disk.SessionPlayer.PlayRecordIDChangedCallBack(this.m_Player_onPlayRecordIDChanged));
			}
			// Shows intRecordID on either the new player or the reused one.
			m_Player.DisplayImage(intRecordID);
			return true;
		}
		#endregion

		#region private void PlayProcess(bool adjustSizeToStandard)
		/// <summary>
		/// Starts or resumes playback from the selected segment or session. While paused, the
		/// selection is forced back to the active session so resuming uses the same player. A
		/// segment node starts at its first session. adjustSizeToStandard resets the monitor to
		/// native size; it is used when moving on to the next session.
		/// </summary>
		private void PlayProcess(bool adjustSizeToStandard)
		{
			// Cleared so that position changes made from here on show frames again.
			this.bPlayNextSession = false;			
			if (this.m_Player != null &&
				this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Pause && 
				this.tvRecList.SelectedNode != this.m_ActSessionNode )
			{
				this.tvRecList.SelectedNode = this.m_ActSessionNode;
			}
			bool isNewPlayer = false;
			TreeNode selNode = this.tvRecList.SelectedNode;
			if (!IsSegmentNode(selNode) && !IsSessionNode(selNode))
			{
				return;
			}
			TreeNode tnSaveTemp_Ses, tnSaveTemp_Seg, tnSaveTemp_Ch;
			if (IsSegmentNode(selNode))
			{
				tnSaveTemp_Ses = selNode.FirstNode;
				if (tnSaveTemp_Ses != null)
				{
					// Selecting the first session lets the code below read the session node from
					// SelectedNode in every case.
					this.tvRecList.SelectedNode = tnSaveTemp_Ses;
				}
				else
				{
					return;
				}
			}
			tnSaveTemp_Ses = this.tvRecList.SelectedNode;
			tnSaveTemp_Seg = tnSaveTemp_Ses.Parent;
			tnSaveTemp_Ch = tnSaveTemp_Seg.Parent;
			int intSelChannelID = (int)tnSaveTemp_Ch.Tag;
			ushort intSelSegmentID = (ushort)tnSaveTemp_Seg.Tag;
			ushort intSelSessionID = (ushort)tnSaveTemp_Ses.Tag;
			IPSurveillance.Disk.RecChannel recChannel = m_List.Channels[intSelChannelID.ToString()];
			IPSurveillance.Disk.RecSegment recSegment = recChannel.Segments[intSelSegmentID.ToString()];
			IPSurveillance.Disk.RecSession recSession = recSegment.Sessions[intSelSessionID.ToString()];
			UnMarkActionNodes();
			this.m_ActChannelNode = tnSaveTemp_Ch;
			this.m_ActSegmentNode = tnSaveTemp_Seg;			
			this.m_ActSessionNode = tnSaveTemp_Ses;
			MarkActionNodes();
			if (adjustSizeToStandard) 
			{
				// Without adjustSizeToStandard the user's zoom is kept.
				this.SetDisplayMonitor(recSession.ImageWidth,recSession.ImageHeight,0);
			}
			btnZoomIn.Enabled = CheckZoomIn(recSession.ImageWidth,recSession.ImageHeight);
			btnZoomOut.Enabled = CheckZoomOut(recSession.ImageWidth,recSession.ImageHeight);
			if (this.m_Player == null)
			{
				isNewPlayer = true;
			}
			else if (this.m_Player.ChannelID == intSelChannelID && this.m_Player.SegmentID == intSelSegmentID && this.m_Player.SessionID == intSelSessionID)
			{
				isNewPlayer = false;
			}
			else
			{
				isNewPlayer = true;
			}
			if (isNewPlayer)
			{
				this.RemovePlayer();
				IPSurveillance.Disk.SessionFormat imageFormat = recSession.SessionImageFormat;
				uint startRecordID = recSession.StartRecordID;
				try
				{
					this.m_Player = new IPSurveillance.Disk.SessionPlayer(this.dm1.Channels[1].ScreenBox,tnSaveTemp_Ch.Text,
						IPSurveillance.Utils.StaticData.RecordPath,
						intSelChannelID,intSelSegmentID,intSelSessionID,imageFormat,startRecordID,recSession.ImageWidth,recSession.ImageHeight);
				}
				catch (System.IO.FileNotFoundException)
				{
					// A missing file reloads the list and nothing is played.
					this.RefreshListProcess();
					return;
				}				
				m_Player.AddOnPlayStateChanged(new IPSurveillance.Disk.SessionPlayer.PlayStateChangedCallBack(this.m_Player_onPlayStateChanged));
				m_Player.AddOnPlayRecordIDChanged(new IPSurveillance.Disk.SessionPlayer.PlayRecordIDChangedCallBack(this.m_Player_onPlayRecordIDChanged));
			}
			if (this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Stop)
			{
				// The rate is applied before both Play and Resume; tbPlayRate.Value indexes
				// m_PlayRateCollection.
				this.m_Player.PlayRate = this.m_PlayRateCollection[this.tbPlayRate.Value];
				// A stopped player starts from the thumb position rather than the session start,
				// so a seek or time search made while stopped is honoured.
				this.m_Player.Play(this.GetRecordIDFromInt32Value(tbPlayLocation.Value));
			}
			else if (this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Pause && this.m_Player != null)
			{
				this.m_Player.PlayRate = this.m_PlayRateCollection[this.tbPlayRate.Value];
				// Resume continues from the paused position; the thumb is not consulted.
				this.m_Player.Resume();
			}
		}
		#endregion

		#region private void StopProcess()
		/// <summary>
		/// bManualStopFlag is set before Stop so the resulting callback does not advance to the
		/// next session.
		/// </summary>
		private void StopProcess()
		{
			if (this.m_Player != null && this.m_Player.PlayState != IPSurveillance.Disk.PlayRecState.Stop)
			{
				this.bManualStopFlag = true;
				this.m_Player.Stop();
			}
		}
		#endregion

		#region private void PauseProcess()
		/// <summary>
		/// Only a playing player is paused.
		/// </summary>
		private void PauseProcess()
		{
			if (this.m_Player != null && this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Play)
			{
				this.m_Player.Pause();
			}
		}
		#endregion

		#region private void ForwardStepProcess()
		/// <summary>
		/// Stepping works only in Pause; overwrite is locked while the step reads.
		/// </summary>
		private void ForwardStepProcess()
		{
			if (this.m_Player != null && this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Pause)
			{
				if (this.nrw != null)
				{
					this.nrw.LockOverWrite();
				}
				this.m_Player.ForwardStep();
				if (this.nrw != null)
				{
					this.nrw.UnlockOverWrite();
				}
			}
		}
		#endregion

		#region private void ChangePlayRateProcess()
		/// <summary>
		/// Applies the rate at once. PlayProcess sets it again before every Play or Resume.
		/// </summary>
		private void ChangePlayRateProcess()
		{
			if (this.m_Player != null)
			{
				this.m_Player.PlayRate = this.m_PlayRateCollection[this.tbPlayRate.Value];
			}
		}
		#endregion

		#region private void PlayLocationChangedProcess()
		/// <summary>
		/// Called only while stopped. It selects the session under the thumb, then shows its frame
		/// unless a move to the next session is in progress. A failed display reloads the list.
		/// </summary>
		private void PlayLocationChangedProcess()
		{
			if (this.m_Player != null && this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Stop)
			{
				this.PlayPointToTreeLocation();
				if (!this.bPlayNextSession)
				{
					bool bIsSucess = this.DisplayImage(this.GetRecordIDFromInt32Value(this.tbPlayLocation.Value));					
					if (!bIsSucess)
					{
						this.RefreshListProcess();
					}	
				}
			}
		}
		#endregion

		#region private void RefreshListProcess()
		/// <summary>
		/// Reloads everything from disk only when no player is running; otherwise nothing changes.
		/// Rebuilding the tree invalidates node references, so the player and writer are dropped
		/// and every playback and export control is reset.
		/// </summary>
		private void RefreshListProcess()
		{
			if (this.m_Player == null || (this.m_Player != null && this.m_Player.PlayState == IPSurveillance.Disk.PlayRecState.Stop))
			{
				// The catalogue is reloaded before the tree is rebuilt from it.
				this.m_List.RefreshList();
				this.LoadRecTreeView();
				RemoveNetRecorder();
				RemovePlayer();
				this.lblSearchChannel.Text = "";
				this.gbxTimeSearch.Enabled = false;
				this.gbxExport.Enabled = false;
				this.dm1.Channels[1].ScreenBox.ClearScreenImage();
				this.btnCapture.Enabled = false;
				this.btnZoomIn.Enabled = false;
				this.btnZoomOut.Enabled = false;
				this.btnPlay.Enabled = false;
				this.btnStop.Enabled = false;
				this.btnPause.Enabled = false;
				this.btnStepForward.Enabled = false;
				// Image 0 is the play icon, and SetPlayControlUI switches it to 1 in Pause.
				this.btnPlay.ImageIndex = 0;

				this.tbPlayLocation.Enabled = false;
				this.tbPlayLocation.Maximum = Int32.MinValue;
				this.tbPlayLocation.Value = Int32.MinValue;
				this.scbRecTrace.Enabled = false;
				this.scbRecTrace.ClearAreaValues();
				// An empty bar gets a range of 100 here.
				this.scbRecTrace.Maximum = 100;
				this.m_nowChannelInBar = -1;
				this.m_nowSegmentInBar = -1;
				this.lblStartTime.Text = "";
				this.lblEndTime.Text = "";
				this.txtExportSet1.Text = "";
				this.txtExportSet2.Text = "";
				exportSrcParams.Init();
				this.btnExportAVI.Enabled = false;
				this.btnExportJpeg.Enabled = false;
				this.Cursor = Cursors.Default;
			}
		}
		#endregion

		#region private void PlayPointToTreeLocation()
		/// <summary>
		/// Selects the session that holds the thumb's record. That is the session before the first
		/// one starting after the thumb, or the last session when none starts after it. Example:
		/// with sessions starting at 0, 500 and 1200 and the thumb at 700, the session starting at
		/// 500 is selected. Assumes sessions are listed in ascending start order.
		/// </summary>
		private void PlayPointToTreeLocation()
		{
			TreeNode tnNow = this.tvRecList.SelectedNode;
			TreeNode tnSegment = null;
			TreeNode tnChannel = null;
			uint intPointRecordID = this.GetRecordIDFromInt32Value(tbPlayLocation.Value);
			if (IsSegmentNode(tnNow))
			{
				tnSegment = tnNow;
			}
			else if (IsSessionNode(tnNow))
			{
				tnSegment = tnNow.Parent;
			}
			else
			{
				return;
			}
			tnChannel = tnSegment.Parent;
			int intSelChannelID = (int)tnChannel.Tag;
			ushort intSelSegmentID = (ushort)tnSegment.Tag;
			IPSurveillance.Disk.RecChannel recChannel = this.m_List.Channels[intSelChannelID.ToString()];
			IPSurveillance.Disk.RecSegment recSegment = recChannel.Segments[intSelSegmentID.ToString()];
			TreeNode tnFind = null;
			for (int i = 0;i<=tnSegment.Nodes.Count-1;i++)
			{
				TreeNode tnSession = tnSegment.Nodes[i];
				ushort intSelSessionID = (ushort)tnSession.Tag;
				IPSurveillance.Disk.RecSession recSession = recSegment.Sessions[intSelSessionID.ToString()];
				// This is the first session starting after the point, and its previous sibling
				// holds the point. If the point lies before the first session's start, PrevNode is
				// null and the last session is taken below.
				if (recSession.StartRecordID > intPointRecordID)
				{
					tnFind = tnSession.PrevNode;
					break;
				}
			}
			if (tnFind == null)
			{
				tnFind = tnSegment.LastNode;
			}
			// The tree and the active nodes change only when the session differs from the current
			// selection.
			if (tnFind != tnNow)
			{
				this.tvRecList.SelectedNode = tnFind;
				this.UnMarkActionNodes();
				this.m_ActChannelNode = tnChannel;
				this.m_ActSegmentNode = tnSegment;
				this.m_ActSessionNode = tnFind;
				this.MarkActionNodes();
			}
		}
		#endregion

		#region private void SetDisplayMonitor(int imageWidth, int imageHeight, int intMode)
		/// <summary>
		/// Resizes and centres dm1. Mode 0 fits the image at native size plus dm1's frame around
		/// its picture box; mode 1 grows it by a quarter of the image; mode 2 shrinks it by a
		/// quarter. A result larger than the container or smaller than 160x120 leaves dm1
		/// unchanged. Half-size images are shown at double height. Example: a 640x480 image in mode
		/// 1 adds 160 x 120.
		/// </summary>
		private void SetDisplayMonitor(int imageWidth, int imageHeight, int intMode)
		{
			if (IPSurveillance.Utils.CheckFunction.IsHalfSize(imageWidth,imageHeight))
			{
				imageHeight *= 2;
			}
			int maxWidth = this.pnlMonitorContainer.Width;
			int maxHeight = this.pnlMonitorContainer.Height;
			int minWidth = 160;
			int minHeight = 120;
			SolviRex.ApoScreenBox screenBox = this.dm1.Channels[1].ScreenBox;
			int resultWidth = 0;
			int resultHeight = 0;
			switch (intMode)
			{
				case 0:
					// The frame is dm1's size minus its picture box. A 340x260 dm1 around a
					// 320x240 box adds 20x20, so a 640x480 image gives 660x500.
					resultWidth = imageWidth + (this.dm1.Width - screenBox.GetImageControl().Width);
					resultHeight = imageHeight + (this.dm1.Height - screenBox.GetImageControl().Height);
					break;
				case 1:
					resultWidth = this.dm1.Width + imageWidth / 4;
					resultHeight = this.dm1.Height + imageHeight / 4;
					break;
				case 2:
					resultWidth = this.dm1.Width - imageWidth / 4;
					resultHeight = this.dm1.Height - imageHeight / 4;
					break;
			}
			if (resultWidth > maxWidth || resultHeight > maxHeight ||
				resultWidth < minWidth || resultHeight < minHeight)
			{
				return ;
			}
			// Centred in the container: a 660x500 monitor in a 735x569 container sits at (37, 34),
			// with integer division.
			int resultColumn = (this.pnlMonitorContainer.Width - resultWidth)/2;
			int resultRow = (this.pnlMonitorContainer.Height - resultHeight)/2;
			this.dm1.Location = new Point(resultColumn  ,resultRow);
			this.dm1.Width = resultWidth;
			this.dm1.Height = resultHeight;
			this.dm1.Channels[1].ScreenBox.Refresh();
		}
		#endregion

		#region private bool CheckZoomIn(int imageWidth, int imageHeight)
		/// <summary>
		/// Mirrors the upper bound of mode 1 in SetDisplayMonitor; false without a player.
		/// </summary>
		private bool CheckZoomIn(int imageWidth, int imageHeight)
		{
			// Half-size heights are doubled here too, so the check matches what SetDisplayMonitor
			// would do.
			if (IPSurveillance.Utils.CheckFunction.IsHalfSize(imageWidth,imageHeight))
			{
				imageHeight *= 2;
			}
			bool isValid = true;
			//取得显示区最大寬高
			if (this.m_Player != null)
			{
				int maxWidth = this.pnlMonitorContainer.Width;
				int maxHeight = this.pnlMonitorContainer.Height;
				// Example: dm1 660 wide, a 640-wide image and a 735-wide container give 660 + 160
				// = 820, which exceeds 735, so zoom in is off.
				if (this.dm1.Width + imageWidth/4 > maxWidth || this.dm1.Height + imageHeight/4 > maxHeight)
				{
					isValid = false;
				}
			}
			else
			{
				isValid = false;
			}
			return isValid;
		}
		#endregion

		#region private bool CheckZoomOut(int imageWidth, int imageHeight)
		/// <summary>
		/// Mirrors the 160x120 lower bound of mode 2; false without a player.
		/// </summary>
		private bool CheckZoomOut(int imageWidth, int imageHeight)
		{
			if (IPSurveillance.Utils.CheckFunction.IsHalfSize(imageWidth,imageHeight))
			{
				imageHeight *= 2;
			}
			bool isValid = true;
			//取得最小寬高
			if (this.m_Player != null)
			{
				int minWidth = 160;
				int minHeight = 120;
				// Example: dm1 300 wide with a 640-wide image gives 300 - 160 = 140, below 160, so
				// zoom out is off.
				if (this.dm1.Width - imageWidth/4 < minWidth || this.dm1.Height - imageHeight/4 < minHeight)
				{
					isValid = false;
				}
			}
			else
			{
				isValid = false;
			}
			return isValid;
		}
		#endregion

		#region private void m_Player_onPlayStateChanged(object sender, IPSurveillance.Disk.SessionPlayer.PlayStateEventArgs e)
		/// <summary>
		/// State changes arrive from the player's thread and are re-posted asynchronously to the UI
		/// thread. A Stop not caused by StopProcess means the session ran out. The next session in
		/// the same segment is then selected and played; when none is left, the selection and thumb
		/// return to the segment start. A user Stop redisplays the frame at the thumb.
		/// </summary>
		private void m_Player_onPlayStateChanged(object sender, IPSurveillance.Disk.SessionPlayer.PlayStateEventArgs e)
		{
			if (this.InvokeRequired)
			{
				IPSurveillance.Disk.SessionPlayer.PlayStateChangedCallBack cb = new IPSurveillance.Disk.SessionPlayer.PlayStateChangedCallBack(this.m_Player_onPlayStateChanged);
				object[] o = new object[2];
				o[0] = sender;
				o[1] = e;
				// BeginInvoke queues the call without waiting, so the player's thread is not held
				// up by UI work such as PlayProcess.
				this.BeginInvoke(cb, o);
				return;
			}		
			if (!this.bManualStopFlag && e.PlayState == IPSurveillance.Disk.PlayRecState.Stop )
			{
				TreeNode tn = this.FindNextPlayNodeBySessionPlayer(this.m_Player);
				if (tn != null)
				{
					this.tvRecList.SelectedNode = tn;
					// bPlayNextSession keeps PlayLocationChangedProcess, which the +1 below
					// triggers while the state is Stop, from loading a frame that PlayProcess is
					// about to replace.
					this.bPlayNextSession = true;
					// Advances the thumb one record so PlayProcess starts just past where the
					// previous session stopped.
					this.tbPlayLocation.Value += 1;
					// DoEvents lets the ValueChanged work from the thumb step finish before the
					// next session starts.
					Application.DoEvents();
					this.PlayProcess(true);
				}
				else
				{
					// no more session to play
					SetPlayControlUI(e.PlayState);
					this.PlayStateChangedEx1();
				}
			}
			else
			{
				if (this.bManualStopFlag)
				{
					// The flag covers exactly one Stop callback and is cleared by it.
					this.bManualStopFlag = false;
				}
				// Play and Pause also come here: the buttons are updated and the selection returns
				// to the active session.
				SetPlayControlUI(e.PlayState);
				this.PlayStateChangedEx2();
				if (e.PlayState == IPSurveillance.Disk.PlayRecState.Stop)
				{
					bool bIsSucess = this.DisplayImage(this.GetRecordIDFromInt32Value(this.tbPlayLocation.Value));					
					if (!bIsSucess)
					{
						this.RefreshListProcess();
					}
				}
			}
		}
		#endregion

		#region private void PlayStateChangedEx1()
		/// <summary>
		/// At the end of the last session, selects the segment's first session and puts the thumb
		/// on record 0.
		/// </summary>
		private void PlayStateChangedEx1()
		{
			if (this.m_ActSessionNode != null)
			{
				this.UnMarkActionNodes();
				this.tvRecList.SelectedNode = this.m_ActSessionNode.Parent.FirstNode;
				this.m_ActSessionNode = this.tvRecList.SelectedNode;
				tbPlayLocation.Value = Int32.MinValue;
				this.MarkActionNodes();
			}
		}
		#endregion

		#region private void PlayStateChangedEx2()
		/// <summary>
		/// Returns the selection to the active session after any state change other than the end of
		/// the last session.
		/// </summary>
		private void PlayStateChangedEx2()
		{
			if (this.m_ActSessionNode != null)
			{
				this.tvRecList.SelectedNode = this.m_ActSessionNode;
			}
		}
		#endregion

		#region private void m_Player_onPlayRecordIDChanged(object sender, IPSurveillance.Disk.SessionPlayer.PlayRecordIDChangedEventArgs e)
		/// <summary>
		/// Moves the thumb to follow playback. Updates are ignored while the user drags the thumb,
		/// and for IDs past the segment's last record, which would exceed Maximum.
		/// </summary>
		private void m_Player_onPlayRecordIDChanged(object sender, IPSurveillance.Disk.SessionPlayer.PlayRecordIDChangedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				IPSurveillance.Disk.SessionPlayer.PlayRecordIDChangedCallBack cb = new IPSurveillance.Disk.SessionPlayer.PlayRecordIDChangedCallBack(this.m_Player_onPlayRecordIDChanged);
				object[] o = new object[2];
				o[0] = sender;
				o[1] = e;
				this.BeginInvoke(cb, o);
				return;
			}
			// Skips updates that would not move the thumb.
			if (this.GetRecordIDFromInt32Value(tbPlayLocation.Value) != e.NowRecordID && !this.bManualChangeLocationInPlayingFlag)
			{
				if (e.NowRecordID <= this.GetRecordIDFromInt32Value(tbPlayLocation.Maximum))
				{
					// While playing, the ValueChanged this raises does nothing, because only a
					// stopped player reacts to it.
					tbPlayLocation.Value = this.GetInt32ValueFromRecordID(e.NowRecordID);
				}
			}
		}
		#endregion

		#region private TreeNode FindNextPlayNodeBySessionPlayer(IPSurveillance.Disk.SessionPlayer player)
		/// <summary>
		/// Finds the next session within the same segment only; it returns null at the last
		/// session, so playback never crosses segments. Throws on null.
		/// </summary>
		private TreeNode FindNextPlayNodeBySessionPlayer(IPSurveillance.Disk.SessionPlayer player)
		{
			if (player == null)
			{
				throw new System.ArgumentNullException("FindNextPlayNodeBySessionPlayer.player is null");
			}
			bool isOK = false;
			TreeNode tnFind = null;
			int channelID = player.ChannelID;
			ushort segmentID = player.SegmentID;
			ushort sessionID = player.SessionID;
			TreeNode tnRoot = this.tvRecList.Nodes[0];
			for (int x = 0;x<=tnRoot.Nodes.Count-1;x++)
			{
				TreeNode tn1 = tnRoot.Nodes[x];
				if (channelID == (int)tn1.Tag)
				{
					for (int y = 0;y<=tn1.Nodes.Count-1;y++)
					{
						TreeNode tn2 = tn1.Nodes[y];
						if (segmentID == (ushort)tn2.Tag)
						{
							for (int z = 0;z<=tn2.Nodes.Count-1;z++)
							{
								TreeNode tn3 = tn2.Nodes[z];
								if (sessionID == (ushort)tn3.Tag)
								{
									isOK = true;
									// NextNode is null at the segment's last session, which ends
									// automatic playback.
									tnFind = tn3.NextNode;
									break;
								}
							}
							if (isOK)
							{
								break;
							}
						}
					}
					if (isOK)
					{
						break;
					}
				}
			}
			return tnFind;
		}
		#endregion

		#region private TreeNode FindPlayNodeBySessionPlayer(IPSurveillance.Disk.SessionPlayer player)
		/// <summary>
		/// Same lookup as FindNextPlayNodeBySessionPlayer, but returns the player's own session
		/// node.
		/// </summary>
		private TreeNode FindPlayNodeBySessionPlayer(IPSurveillance.Disk.SessionPlayer player)
		{
			if (player == null)
			{
				throw new System.ArgumentNullException("FindNextPlayNodeBySessionPlayer.player is null");
			}
			bool isOK = false;
			TreeNode tnFind = null;
			int channelID = player.ChannelID;
			ushort segmentID = player.SegmentID;
			ushort sessionID = player.SessionID;
			TreeNode tnRoot = this.tvRecList.Nodes[0];
			for (int x = 0;x<=tnRoot.Nodes.Count-1;x++)
			{
				TreeNode tn1 = tnRoot.Nodes[x];
				if (channelID == (int)tn1.Tag)
				{
					for (int y = 0;y<=tn1.Nodes.Count-1;y++)
					{
						TreeNode tn2 = tn1.Nodes[y];
						if (segmentID == (ushort)tn2.Tag)
						{
							for (int z = 0;z<=tn2.Nodes.Count-1;z++)
							{
								TreeNode tn3 = tn2.Nodes[z];
								if (sessionID == (ushort)tn3.Tag)
								{
									isOK = true;
									tnFind = tn3;
									break;
								}
							}
							if (isOK)
							{
								break;
							}
						}
					}
					if (isOK)
					{
						break;
					}
				}
			}
			return tnFind;
		}
		#endregion

		#region private void SetPlayControlUI(IPSurveillance.Disk.PlayRecState playState)
		/// <summary>
		/// Only the Stop state re-enables navigation, search and export; Play and Pause lock them
		/// so the tree and position cannot change under the running player. Playing switches back
		/// to the tree view.
		/// </summary>
		private void SetPlayControlUI(IPSurveillance.Disk.PlayRecState playState)
		{
			switch (playState)
			{
				case IPSurveillance.Disk.PlayRecState.Play:
					if (!this.tvRecList.Visible)
					{
						// Playback started from the event view switches back to the tree.
						this.ListUISelect(0);
					}
					this.btnPlay.Enabled = false;
					this.btnStop.Enabled = true;
					this.btnPause.Enabled = true;
					this.btnStepForward.Enabled = false;
					this.gbxTimeSearch.Enabled = false;
					this.gbxExport.Enabled = false;
					this.tsbRefresh.Enabled = false;
					this.tsbAlarmList.Enabled = false;
					this.tssbList.Enabled = false;
					this.tsbSearchRecord.Enabled = false;
					break;
				case IPSurveillance.Disk.PlayRecState.Stop:
					this.btnPlay.Enabled = true;
					this.btnStop.Enabled = false;
					this.btnPause.Enabled = false;
					this.btnStepForward.Enabled = false;
					// The tooltip and icon return to Play. Pause changes them to the resume text
					// and icon 1.
					this.toolTip1.SetToolTip(this.btnPlay,ISResource.frmPlayBackI04);//"播放"
					this.btnPlay.ImageIndex = 0;
					this.gbxTimeSearch.Enabled = true;
					this.gbxExport.Enabled = true;
					this.tsbRefresh.Enabled = true;
					this.tsbAlarmList.Enabled = true;
					this.tssbList.Enabled = true;
					// Alarm search stays off unless the selected event reports NowRecording.
					IPSurveillance.Notice.EventContect eventContent = this.alarmMsgList.GetSelectedDeviceEventObject();
					if (eventContent != null)
					{
						this.tsbSearchRecord.Enabled = eventContent.NowRecording;
					}
					else
					{
						this.tsbSearchRecord.Enabled = false;
					}
					break;
				case IPSurveillance.Disk.PlayRecState.Pause:
					this.btnPlay.Enabled = true;
					this.btnStop.Enabled = true;
					this.btnPause.Enabled = false;
					// Step forward is enabled only in Pause, which is the only state
					// ForwardStepProcess accepts.
					this.btnStepForward.Enabled = true;
					this.toolTip1.SetToolTip(this.btnPlay,ISResource.frmPlayBackU09);//"开始"
					this.btnPlay.ImageIndex = 1;
					this.gbxTimeSearch.Enabled = false;
					this.gbxExport.Enabled = false;
					this.tsbRefresh.Enabled = false;
					this.tsbAlarmList.Enabled = false;
					this.tssbList.Enabled = false;
					this.tsbSearchRecord.Enabled = false;
					break;
			}
		}
		#endregion

		#region private void CaptureProcess()
		/// <summary>
		/// Opens the viewer only for a real capture with a time, then restores the frame unless
		/// playing.
		/// </summary>
		private void CaptureProcess()
		{
			if (this.m_Player != null)
			{
				DateTime captureTime = DateTime.MinValue;
				Image tmpImage = this.m_Player.GetCaptureImage(out captureTime);
				if (tmpImage != null && captureTime != DateTime.MinValue && this.m_ActChannelNode != null)
				{
					int channelID = (int)this.m_ActChannelNode.Tag;
					IPSurveillance.Disk.RecChannel recChannel = this.m_List.Channels[channelID.ToString()];
					// The viewer receives the frame, its capture time and the channel's device
					// title.
					frmCaptureViewer cpView = new frmCaptureViewer(tmpImage,captureTime,recChannel.DeviceTitle);
					cpView.ShowDialog(this);
					Application.DoEvents();
					if(this.m_Player != null && this.m_Player.PlayState != IPSurveillance.Disk.PlayRecState.Play)
					{
						this.RecoverCaptureImage();
					}
				}			
			}
		}
		#endregion

		#region private void btnSearch_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Searches the active channel, or else a selected channel node, to the minute; when
		/// nothing matches, it offers a nearest-match search.
		/// </summary>
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			Application.DoEvents();
			TreeNode tnSearch = null;
			if (this.m_ActChannelNode != null)
			{
				tnSearch = this.m_ActChannelNode;
			}
			else if (this.IsChannelNode(this.tvRecList.SelectedNode))
			{
				tnSearch = this.tvRecList.SelectedNode;
			}
			if (tnSearch != null)
			{
				// Builds the search time from the picker's date plus the hour and minute boxes,
				// with zero seconds. Hour 14 and minute 30 give 14:30:00 on the chosen day.
				DateTime searchTime = this.dtpSearchDate.Value.Date.AddHours((int)this.nudHour.Value).AddMinutes((int)this.nudMinute.Value);					
				if (!this.TimeSearch(tnSearch, searchTime))
				{
					this.Cursor = Cursors.Default;
					DialogResult result = MessageBox.Show(ISResource.frmPlayBackU10
						,ISResource.frmPlayBackU11,
						MessageBoxButtons.OKCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
					if (result == DialogResult.OK)
					{
						this.MatchTimeSearch(tnSearch,searchTime);
					}
				}	
				// The frame is redrawn after the search whether anything was found or not, since
				// message boxes may have covered it.
				this.RecoverCaptureImage();
			}
			this.Cursor = Cursors.Default;
		}
		#endregion
		
		#region private bool TimeSearch(TreeNode searchNode, DateTime searchTime)
		/// <summary>
		/// Exact-minute search on one channel. It picks the last segment, then the last session,
		/// whose start minute is at or before the search minute, and scans that session's index
		/// records. The first record within the search minute is taken. If the search has seconds,
		/// later records in the same minute replace it until one passes that second. Returns false
		/// when nothing lies in that minute, so the caller can offer MatchTimeSearch. Segments and
		/// sessions are assumed ordered by start time.
		/// </summary>
		private bool TimeSearch(TreeNode searchNode, DateTime searchTime)
		{
			bool isFind = false;
			if (!this.IsChannelNode(searchNode))
			{
				throw new ArgumentException("Not a channel node","searchTime");
			}
			// Minute precision is used to match segments, sessions and the first record.
			DateTime searchMinTime = new DateTime(searchTime.Year,searchTime.Month,searchTime.Day,searchTime.Hour,searchTime.Minute,0);
			int channelID = (int)searchNode.Tag;
			if (!Directory.Exists(IPSurveillance.Utils.StaticData.RecordPath))
			{
				MessageBox.Show(ISResource.frmPlayBackU12
					,ISResource.commonWord_Error
					,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return isFind;
			}
			string channelRecPath = Path.Combine(IPSurveillance.Utils.StaticData.RecordPath,"Rec"+channelID.ToString());
			if (!Directory.Exists(channelRecPath))
			{
				MessageBox.Show(ISResource.frmPlayBackU12
					,ISResource.commonWord_Error
					,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return isFind;
			}
			IPSurveillance.Disk.RecSegment rSegment = null;
			IPSurveillance.Disk.RecSession rSession = null;
			long searchRecordID = -1;
			//SEARCH SEGMENT
			IPSurveillance.Disk.RecChannel recChannel = this.m_List.Channels[channelID.ToString()];
			// Segments are compared by start minute, and the loop stops at the first one that
			// starts after the search minute.
			for (int i = 0;i<=recChannel.Segments.Count-1;i++)
			{
				IPSurveillance.Disk.RecSegment recSegment = recChannel.Segments[i];
				DateTime segStartTime = recSegment.StartDateTime;
				DateTime segStartTimeEx = new DateTime(segStartTime.Year,segStartTime.Month,segStartTime.Day,segStartTime.Hour,segStartTime.Minute,0);
				if (searchMinTime >= segStartTimeEx)
				{
					rSegment = recSegment;
				}
				else
				{
					break;
				}
			}
			if (rSegment == null)
			{
				return isFind;
			}
			for (int i = 0;i<=rSegment.Sessions.Count-1;i++)
			{
				IPSurveillance.Disk.RecSession recSession = rSegment.Sessions[i];
				DateTime sesStartTime = recSession.SessionDateTime;
				DateTime sesStartTimeEx = new DateTime(sesStartTime.Year,sesStartTime.Month,sesStartTime.Day,sesStartTime.Hour,sesStartTime.Minute,0);
				if (searchMinTime >= sesStartTimeEx)
				{
					rSession = recSession;
				}
				else
				{
					break;
				}
			}
			if (rSession == null)
			{
				return isFind;
			}
			// Yields the rest of the thread's time slice.
			Thread.Sleep(0);
			string indexFilePath = Path.Combine(channelRecPath,channelID.ToString()+"-"+rSegment.SegmentID.ToString()+".inx");			
			if (!File.Exists(indexFilePath))
			{
				return isFind;
			}
			//获取时间
			if (this.nrw != null)
			{
				// Overwrite stays locked from the first read until the frame is displayed; every
				// return below unlocks it.
				this.nrw.LockOverWrite();
			}
			FileStream fs = new FileStream(indexFilePath,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
			// Index records are fixed size and addressed by record ID: record 100 starts at byte
			// 3300.
			fs.Seek(rSession.StartRecordID*IDX_FILE_RECORD_LENGTH,SeekOrigin.Begin);
			while (true)
			{
				byte[] inxRec = new byte[IDX_FILE_RECORD_LENGTH];
				uint inxRecRecordID = 0;
				ushort inxRecSessionID = 0;
				DateTime inxRecDateTime = DateTime.MinValue;
				if (fs.Read(inxRec,0,IDX_FILE_RECORD_LENGTH) == 0)
				{
					break;
				}
				IPSurveillance.Disk.IndexFileFieldsParser indexFileFieldsParser = new IPSurveillance.Disk.IndexFileFieldsParser(inxRec);
					inxRecRecordID = indexFileFieldsParser.GetInxRecRecordID();
					inxRecSessionID = indexFileFieldsParser.GetInxRecSessionID();
					inxRecDateTime = indexFileFieldsParser.GetInxRecDateTime();
				// The scan ends at the session's last record or at the segment's record count.
				if (inxRecSessionID != rSession.SessionID || inxRecRecordID > rSegment.RecordsCount - 1)
				{
					break;
				}
				if (!isFind)
				{
					// Seconds are dropped, so any record in the search minute matches first.
					DateTime inxRecMinTime = new DateTime(inxRecDateTime.Year,inxRecDateTime.Month,inxRecDateTime.Day,inxRecDateTime.Hour,inxRecDateTime.Minute,0);
					if (inxRecMinTime.Equals(searchMinTime))
					{
						searchRecordID = inxRecRecordID;
						isFind = true;
						// A search with zero seconds, as the time-search box always gives, takes
						// the first record of the minute.
						if (searchTime.Second == 0)
						{
							break;
						}
					}
				}
				else
				{
					// After a first match with seconds, later records replace it while they stay
					// in the same minute and at or before the search second; an exact time stops
					// at once. Example: searching 10:05:20 over records at :18, :19 and :21 ends
					// on :19.
					if (inxRecDateTime.Minute != searchTime.Minute)
					{
						break;
					}
					if (inxRecDateTime.Second > searchTime.Second)
					{
						break;
					}
					searchRecordID = inxRecRecordID;
					if (inxRecDateTime.Equals(searchTime))
					{
						break;
					}
				}
			}
			fs.Close();
			fs = null;
			if (!isFind)
			{
				if (this.nrw != null)
				{
					this.nrw.UnlockOverWrite();
				}
				return isFind;
			}
			Thread.Sleep(0);
			//Found Match Session and record ID
			bool isFind1 = false;
			// Selects the found session so that DisplayImage reads the path from SelectedNode.
			for (int i=0;i<=searchNode.Nodes.Count-1;i++)
			{
				TreeNode tn1 = searchNode.Nodes[i];
				if ((ushort)tn1.Tag == rSegment.SegmentID)
				{
					for (int j = 0;j<=tn1.Nodes.Count-1;j++)
					{
						TreeNode tn2 = tn1.Nodes[j];
						if ((ushort)tn2.Tag == rSession.SessionID)
						{
							this.tvRecList.SelectedNode = tn2;
							isFind1 = true;
							break;
						}
					}
					if (isFind1)
					{
						break;
					}
				}
			}
			bool isSucess = this.DisplayImage((uint)searchRecordID);
			if (!isSucess)
			{
				if (this.nrw != null)
				{
					this.nrw.UnlockOverWrite();
				}
				this.RefreshListProcess();
				return isFind;
			}
			if (this.nrw != null)
			{
				this.nrw.UnlockOverWrite();
			}
			this.btnZoomIn.Enabled = this.CheckZoomIn(rSession.ImageWidth,rSession.ImageHeight);
			this.btnZoomOut.Enabled = this.CheckZoomOut(rSession.ImageWidth,rSession.ImageHeight);
			this.tbPlayLocation.Enabled = true;
			this.tbPlayLocation.Minimum = Int32.MinValue;
			// A segment with RecordsCount 0 gets a single-position seek bar.
			if (rSegment.RecordsCount > 0)
			{
				this.tbPlayLocation.Maximum = (int)(tbPlayLocation.Minimum + rSegment.RecordsCount - 1);
			}
			else
			{
				this.tbPlayLocation.Maximum = this.tbPlayLocation.Minimum;
			}
			this.tbPlayLocation.Value = this.GetInt32ValueFromRecordID((uint)searchRecordID);
			this.tbPlayLocation.TickFrequency = (int)(this.GetRecordIDFromInt32Value(tbPlayLocation.Maximum)/30);					
			if (channelID != this.m_nowChannelInBar || rSegment.SegmentID != this.m_nowSegmentInBar)
			{
				this.DisplayRecStatus(channelID,rSegment.SegmentID,rSegment.RecordsCount-1);
				this.m_nowChannelInBar = channelID;
				this.m_nowSegmentInBar = rSegment.SegmentID;
			}
			this.lblSearchChannel.Text = "         " + searchNode.Text.Trim();
			this.btnPlay.Enabled = true;			
			this.gbxTimeSearch.Enabled = true;
			this.gbxExport.Enabled = true;
			return isFind;
		}
		#endregion

		#region private void MatchTimeSearch(TreeNode searchNode, DateTime searchTime)
		/// <summary>
		/// Nearest-match fallback for when TimeSearch finds no record in the minute. Each segment's
		/// end time comes from its last index record. When the search time falls between two
		/// segments, the one whose start or end is nearer wins; a time before every segment picks
		/// the first. Inside the chosen session, the last record at or before the search time is
		/// kept unless the first later record is closer. Example: searching for 10:05:00 with
		/// records at 10:04:58 and 10:05:03 keeps 10:04:58.
		/// </summary>
		private void MatchTimeSearch(TreeNode searchNode, DateTime searchTime)
		{
			if (!this.IsChannelNode(searchNode))
			{
				throw new ArgumentException("Not a channel node","searchTime");
			}
			DateTime searchMinTime = new DateTime(searchTime.Year,searchTime.Month,searchTime.Day,searchTime.Hour,searchTime.Minute,0);
			int channelID = (int)searchNode.Tag;
			if (!Directory.Exists(IPSurveillance.Utils.StaticData.RecordPath))
			{
				MessageBox.Show(ISResource.frmPlayBackU12
					,ISResource.commonWord_Error
					,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			string channelRecPath = Path.Combine(IPSurveillance.Utils.StaticData.RecordPath,"Rec"+channelID.ToString());
			if (!Directory.Exists(channelRecPath))
			{
				MessageBox.Show(ISResource.frmPlayBackU12
					,ISResource.commonWord_Error
					,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			IPSurveillance.Disk.RecSegment rSegment = null;
			IPSurveillance.Disk.RecSession rSession = null;
			long searchRecordID = -1;
			// Overwrite stays locked through both scans; each exit below unlocks it.
			if (this.nrw != null)
			{
				this.nrw.LockOverWrite();
			}
			IPSurveillance.Disk.RecChannel recChannel = this.m_List.Channels[channelID.ToString()];
			DateTime oldSegTimeEx = DateTime.MinValue;
			for (int i = 0;i<=recChannel.Segments.Count-1;i++)
			{
				IPSurveillance.Disk.RecSegment recSegment = recChannel.Segments[i];
				DateTime segStartTime = recSegment.StartDateTime;
				byte[] inxRec = new byte[IDX_FILE_RECORD_LENGTH];
				string indexFilePath = Path.Combine(channelRecPath,channelID.ToString()+"-"+recSegment.SegmentID.ToString()+".inx");
				if (File.Exists(indexFilePath))
				{
					FileStream fs = new FileStream(indexFilePath,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
					// A segment whose last record cannot be read is skipped.
					try
					{
						// The last record sits at (RecordsCount - 1) * 33, so 1000 records put it
						// at byte 32967.
						fs.Seek((recSegment.RecordsCount-1)*IDX_FILE_RECORD_LENGTH,SeekOrigin.Begin);
						fs.Read(inxRec,0,IDX_FILE_RECORD_LENGTH);						
					}
					catch(Exception)
					{
						fs.Close();
						continue;						
					}
					IPSurveillance.Disk.IndexFileFieldsParser indexFileFieldsParser = new IPSurveillance.Disk.IndexFileFieldsParser(inxRec);
					DateTime lastTime = indexFileFieldsParser.GetInxRecDateTime();
					fs.Close();
					DateTime segStartTimeEx = new DateTime(segStartTime.Year,segStartTime.Month,segStartTime.Day,segStartTime.Hour,segStartTime.Minute,0);
					DateTime lastTimeEx = new DateTime(lastTime.Year,lastTime.Month,lastTime.Day,lastTime.Hour,lastTime.Minute,0);
					if (searchMinTime >= segStartTimeEx)
					{
						rSegment = recSegment;
						// Keeps this segment's end minute for the distance test against the next
						// segment.
						oldSegTimeEx = lastTimeEx;
					}
					else
					{
						if (rSegment == null)
						{
							rSegment = recSegment;
							break;
						}
						//计算前后那个较小 rSegment 才是要找的
						long nextTicks = segStartTimeEx.Ticks - searchMinTime.Ticks;
						long prevTicks = searchMinTime.Ticks - oldSegTimeEx.Ticks;
						if (nextTicks < prevTicks)
						{
							break;
						}
						else
						{
							rSegment = recSegment;
							break;
						}
					}
				}
			}
			if (rSegment != null)
			{
				for (int i = 0;i<=rSegment.Sessions.Count-1;i++)
				{
					IPSurveillance.Disk.RecSession recSession = rSegment.Sessions[i];
					DateTime sesStartTime = recSession.SessionDateTime;
					DateTime sesStartTimeEx = new DateTime(sesStartTime.Year,sesStartTime.Month,sesStartTime.Day,sesStartTime.Hour,sesStartTime.Minute,0);
					if (searchMinTime >= sesStartTimeEx)
					{
						rSession = recSession;
					}
					else
					{
						// A search before the first session's start minute takes the first
						// session.
						if (rSession == null)
						{
							rSession = recSession;
						}
						break;
					}
				}
			}
			else
			{
				// Nothing matched: unlock and reload the list.
				if (this.nrw != null)
				{
					this.nrw.UnlockOverWrite();
				}
				this.RefreshListProcess();
				return;
			}
			Thread.Sleep(0);
			string indexFilePath1 = Path.Combine(channelRecPath,channelID.ToString()+"-"+rSegment.SegmentID.ToString()+".inx");			
			if (!File.Exists(indexFilePath1))
			{
				if (this.nrw != null)
				{
					this.nrw.UnlockOverWrite();
				}
				return;
			}
			// searchTicks holds the distance of the best record at or before the search minute;
			// MaxValue means none has been found yet.
			long nearestTicks = Int64.MaxValue;
			long searchTicks = Int64.MaxValue;			
			FileStream fs1 = new FileStream(indexFilePath1,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
			fs1.Seek(rSession.StartRecordID*IDX_FILE_RECORD_LENGTH,SeekOrigin.Begin);
			while (true)
			{
				byte[] inxRec = new byte[IDX_FILE_RECORD_LENGTH];
				uint inxRecRecordID = 0;
				ushort inxRecSessionID = 0;
				DateTime inxRecDateTime = DateTime.MinValue;
				if (fs1.Read(inxRec,0,IDX_FILE_RECORD_LENGTH) == 0)
				{
					break;
				}
				IPSurveillance.Disk.IndexFileFieldsParser indexFileFieldsParser = new IPSurveillance.Disk.IndexFileFieldsParser(inxRec);
					inxRecRecordID = indexFileFieldsParser.GetInxRecRecordID();
					inxRecSessionID = indexFileFieldsParser.GetInxRecSessionID();
					inxRecDateTime = indexFileFieldsParser.GetInxRecDateTime();
					// Distance is measured from the search minute with seconds dropped, not from
					// the full search time.
					nearestTicks = Math.Abs(searchMinTime.Ticks - inxRecDateTime.Ticks);
				if (inxRecRecordID > rSegment.RecordsCount - 1)
				{
					break;
				}
				// Crossing into another session switches to it only when that record is nearer
				// than the best found so far.
				if (inxRecSessionID != rSession.SessionID)
				{
					if (nearestTicks >= searchTicks)
					{
						break;
					}
					else
					{
						rSession = rSegment.Sessions[inxRecSessionID.ToString()];
						searchRecordID = inxRecRecordID;
						break;
					}
				}
				if (searchMinTime >= inxRecDateTime)
				{
					searchRecordID = inxRecRecordID;
					searchTicks = nearestTicks;
				}
				else
				{
					if (nearestTicks < searchTicks)
					{
						searchRecordID = inxRecRecordID;
					}
					break;
				}
			}
			fs1.Close();
			fs1 = null;
			Thread.Sleep(0);
			bool isFind = false;
			for (int i=0;i<=searchNode.Nodes.Count-1;i++)
			{
				TreeNode tn1 = searchNode.Nodes[i];
				if ((ushort)tn1.Tag == rSegment.SegmentID)
				{
					for (int j = 0;j<=tn1.Nodes.Count-1;j++)
					{
						TreeNode tn2 = tn1.Nodes[j];
						if ((ushort)tn2.Tag == rSession.SessionID)
						{
							this.tvRecList.SelectedNode = tn2;
							isFind = true;
							break;
						}
					}
					if (isFind)
					{
						break;
					}
				}
			}
			bool isSucess = this.DisplayImage((uint)searchRecordID);
			if (!isSucess)
			{
				if (this.nrw != null)
				{
					this.nrw.UnlockOverWrite();
				}
				this.RefreshListProcess();
				return;
			}
			if (this.nrw != null)
			{
				this.nrw.UnlockOverWrite();
			}
			this.btnZoomIn.Enabled = this.CheckZoomIn(rSession.ImageWidth,rSession.ImageHeight);
			this.btnZoomOut.Enabled = this.CheckZoomOut(rSession.ImageWidth,rSession.ImageHeight);
			this.tbPlayLocation.Enabled = true;
			this.tbPlayLocation.Minimum = Int32.MinValue;
			if (rSegment.RecordsCount > 0)
			{
				this.tbPlayLocation.Maximum = (int)(tbPlayLocation.Minimum + rSegment.RecordsCount - 1);
			}
			else
			{
				this.tbPlayLocation.Maximum = this.tbPlayLocation.Minimum;
			}
			this.tbPlayLocation.Value = this.GetInt32ValueFromRecordID((uint)searchRecordID);
			this.tbPlayLocation.TickFrequency = (int)(this.GetRecordIDFromInt32Value(tbPlayLocation.Maximum)/30);					
			if (channelID != this.m_nowChannelInBar || rSegment.SegmentID != this.m_nowSegmentInBar)
			{
				this.DisplayRecStatus(channelID,rSegment.SegmentID,rSegment.RecordsCount-1);
				this.m_nowChannelInBar = channelID;
				this.m_nowSegmentInBar = rSegment.SegmentID;
			}
			this.lblSearchChannel.Text = "         " + searchNode.Text.Trim();
			this.btnPlay.Enabled = true;
			this.gbxTimeSearch.Enabled = true;
			this.gbxExport.Enabled = true;
		}
		#endregion

		#region private void btnExportSet1_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Marks the current frame as the export start. Start and end each carry a record ID, a GOP
		/// size and the first record of their session, with -1 meaning unset. If the new start lies
		/// after the set end, the two are swapped silently when they show the same time. Otherwise
		/// the user is asked: OK swaps them, Cancel clears the end. Export buttons enable only when
		/// both points are set.
		/// </summary>
		private void btnExportSet1_Click(object sender, System.EventArgs e)
		{
			if (this.m_Player != null && this.m_ActChannelNode != null && this.m_ActSegmentNode != null && this.m_ActSessionNode != null)
			{
				// No captured frame yet, shown by DateTime.MinValue, leaves both points unchanged.
				DateTime playTime = this.m_Player.GetLastCaptureDateTime();
				if (playTime != DateTime.MinValue)
				{
					int channelID = (int)this.m_ActChannelNode.Tag;
					ushort segmentID = (ushort)this.m_ActSegmentNode.Tag;
					ushort sessionID = (ushort)this.m_ActSessionNode.Tag;
					IPSurveillance.Disk.RecChannel recChannel = this.m_List.Channels[channelID.ToString()];
					IPSurveillance.Disk.RecSegment recSegment = recChannel.Segments[segmentID.ToString()];
					IPSurveillance.Disk.RecSession recSession = recSegment.Sessions[sessionID.ToString()];
					string exportString = playTime.ToString(IPSurveillance.Utils.StaticData.DateFormatString+" HH:mm:ss");
					// The point stored is the thumb's record, while the text shows the last
					// captured frame's time.
					uint startRecordID = this.GetRecordIDFromInt32Value(this.tbPlayLocation.Value);
					int refFPS = 1;
					try
					{
						// A failed GOP lookup leaves the start point unchanged.
						refFPS = this.m_Player.GetGopSizeByRecordID(startRecordID);
					}
					catch (Exception)
					{
						return;
					}
					uint firstSessionStartRecordID = recSession.StartRecordID;
					this.txtExportSet1.Text = exportString;
					this.exportSrcParams.StartRecordID = startRecordID;
					this.exportSrcParams.RefFPS1 = refFPS;
					this.exportSrcParams.FirstSessionStartRecordID = firstSessionStartRecordID;
					Application.DoEvents();
					if (this.exportSrcParams.EndRecordID != -1)
					{
						uint endRecordID = (uint)this.exportSrcParams.EndRecordID;
						if (endRecordID < startRecordID)
						{
							// Equal text means both points show the same second, so they are
							// swapped without asking.
							if (exportString == this.txtExportSet2.Text)
							{
								this.txtExportSet1.Text = this.txtExportSet2.Text;
								this.exportSrcParams.StartRecordID = this.exportSrcParams.EndRecordID;
								this.exportSrcParams.RefFPS1 = this.exportSrcParams.RefFPS2;
								this.exportSrcParams.FirstSessionStartRecordID = this.exportSrcParams.LastSessionStartRecordID;							
								this.txtExportSet2.Text = exportString;
								this.exportSrcParams.EndRecordID = startRecordID;
								this.exportSrcParams.RefFPS2 = refFPS;
								this.exportSrcParams.LastSessionStartRecordID =  firstSessionStartRecordID;
							}
							else
							{
								DialogResult boxResult = MessageBox.Show(ISResource.frmPlayBackU13
									,ISResource.commonWord_Alert
									,MessageBoxButtons.OKCancel
									,MessageBoxIcon.Warning
									,MessageBoxDefaultButton.Button1);
								if (boxResult == DialogResult.OK)
								{
									this.txtExportSet1.Text = this.txtExportSet2.Text;
									this.exportSrcParams.StartRecordID = this.exportSrcParams.EndRecordID;
									this.exportSrcParams.RefFPS1 = this.exportSrcParams.RefFPS2;
									this.exportSrcParams.FirstSessionStartRecordID = this.exportSrcParams.LastSessionStartRecordID;	
									this.txtExportSet2.Text = exportString;
									this.exportSrcParams.EndRecordID = startRecordID;
									this.exportSrcParams.RefFPS2 = refFPS;
									this.exportSrcParams.LastSessionStartRecordID =  firstSessionStartRecordID;
								}
								else
								{
									this.txtExportSet2.Text = "";
									this.exportSrcParams.EndRecordID = -1;
									this.exportSrcParams.RefFPS2 = -1;
									this.exportSrcParams.LastSessionStartRecordID = -1;
								}
								this.RecoverCaptureImage();
							}
						}
					}
				}
				// Runs even when no frame was captured, so the export buttons always match the
				// current points.
				if ((this.exportSrcParams.StartRecordID != -1) && (this.exportSrcParams.EndRecordID != -1))
				{
					this.btnExportAVI.Enabled = true;
					this.btnExportJpeg.Enabled = true;
				}
				else
				{
					this.btnExportAVI.Enabled = false;
					this.btnExportJpeg.Enabled = false;
				}
			}
		}
		#endregion

		#region private void btnExportSet2_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Mirror of btnExportSet1_Click for the end point.
		/// </summary>
		private void btnExportSet2_Click(object sender, System.EventArgs e)
		{
			if (this.m_Player != null)
			{
				DateTime playTime = this.m_Player.GetLastCaptureDateTime();
				if (playTime != DateTime.MinValue)
				{
					int channelID = (int)this.m_ActChannelNode.Tag;
					ushort segmentID = (ushort)this.m_ActSegmentNode.Tag;
					ushort sessionID = (ushort)this.m_ActSessionNode.Tag;
					IPSurveillance.Disk.RecChannel recChannel = this.m_List.Channels[channelID.ToString()];
					IPSurveillance.Disk.RecSegment recSegment = recChannel.Segments[segmentID.ToString()];
					IPSurveillance.Disk.RecSession recSession = recSegment.Sessions[sessionID.ToString()];
					string exportString = playTime.ToString(IPSurveillance.Utils.StaticData.DateFormatString+" HH:mm:ss");
					uint endRecordID = this.GetRecordIDFromInt32Value(this.tbPlayLocation.Value);
					int refFPS = 1;
					try
					{
						refFPS = this.m_Player.GetGopSizeByRecordID(endRecordID);
					}
					catch (Exception)
					{
						return;
					}
					int firstSessionStartRecordID = (int)recSession.StartRecordID;
					this.txtExportSet2.Text = exportString;
					this.exportSrcParams.EndRecordID = endRecordID;
					this.exportSrcParams.RefFPS2 = refFPS;
					this.exportSrcParams.LastSessionStartRecordID = firstSessionStartRecordID;
					Application.DoEvents();					
					if (this.exportSrcParams.StartRecordID != -1)
					{
						uint startRecordID = (uint)this.exportSrcParams.StartRecordID;
						if (endRecordID < startRecordID)
						{
							if (exportString == this.txtExportSet1.Text)
							{
								this.txtExportSet2.Text = this.txtExportSet1.Text;
								this.exportSrcParams.EndRecordID = this.exportSrcParams.StartRecordID;
								this.exportSrcParams.RefFPS2 = this.exportSrcParams.RefFPS1;
								this.exportSrcParams.LastSessionStartRecordID = this.exportSrcParams.FirstSessionStartRecordID;
								this.txtExportSet1.Text = exportString;
								this.exportSrcParams.StartRecordID = endRecordID;
								this.exportSrcParams.RefFPS1 = refFPS;
								this.exportSrcParams.FirstSessionStartRecordID = firstSessionStartRecordID;
							}
							else
							{
								DialogResult boxResult = MessageBox.Show(ISResource.frmPlayBackU13
									,ISResource.commonWord_Alert
									,MessageBoxButtons.OKCancel
									,MessageBoxIcon.Warning
									,MessageBoxDefaultButton.Button1);
								if (boxResult == DialogResult.OK)
								{
									this.txtExportSet2.Text = this.txtExportSet1.Text;
									this.exportSrcParams.EndRecordID = this.exportSrcParams.StartRecordID;
									this.exportSrcParams.RefFPS2 = this.exportSrcParams.RefFPS1;
									this.exportSrcParams.LastSessionStartRecordID = this.exportSrcParams.FirstSessionStartRecordID;
									this.txtExportSet1.Text = exportString;
									this.exportSrcParams.StartRecordID = endRecordID;	
									this.exportSrcParams.RefFPS1 = refFPS;
									this.exportSrcParams.FirstSessionStartRecordID = firstSessionStartRecordID;
								}
								else
								{
									this.txtExportSet1.Text = "";
									this.exportSrcParams.StartRecordID = -1;
									this.exportSrcParams.RefFPS1 = -1;
									this.exportSrcParams.FirstSessionStartRecordID = -1;
								}
								this.RecoverCaptureImage();
							}
						}
					}
				}
				if ((this.exportSrcParams.StartRecordID != -1) && (this.exportSrcParams.EndRecordID != -1))
				{
					this.btnExportAVI.Enabled = true;
					this.btnExportJpeg.Enabled = true;
				}
				else
				{
					this.btnExportAVI.Enabled = false;
					this.btnExportJpeg.Enabled = false;
				}
			}
		}
		#endregion

		#region private void btnExportAVI_Click(object sender, System.EventArgs e)
		private void btnExportAVI_Click(object sender, System.EventArgs e)
		{
			// Runs only with a player, an active path, both points and both GOP sizes set.
			if (this.m_Player != null && this.m_ActChannelNode != null && this.m_ActSegmentNode != null 
				&& this.exportSrcParams.StartRecordID != -1 && this.exportSrcParams.EndRecordID != -1
				&& this.exportSrcParams.RefFPS1 != -1 && this.exportSrcParams.RefFPS2 != -1)
			{
				string recordPath = IPSurveillance.Utils.StaticData.RecordPath;
				int channelID = (int)this.m_ActChannelNode.Tag;
				ushort segmentID = (ushort)this.m_ActSegmentNode.Tag;				
				uint startRecordID = (uint)exportSrcParams.StartRecordID;
				uint endRecordID = (uint)exportSrcParams.EndRecordID;
				// The larger of the two GOP sizes is offered to the AVI options.
				int refFPS = exportSrcParams.RefFPS1>exportSrcParams.RefFPS2?exportSrcParams.RefFPS1:exportSrcParams.RefFPS2;
				IPSurveillance.Disk.RecChannel recChannel = this.m_List.Channels[channelID.ToString()];
				// The default folder is the AVI export directory plus the channel's device title,
				// and the file is named yyyyMMdd-HHmmss.avi from the current time.
				string channelPath = Path.Combine(IPSurveillance.Utils.StaticData.DefaultExportAviDir,recChannel.DeviceTitle);
				string fileName = DateTime.Now.ToString("yyyyMMdd-HHmmss")+".avi";
				frmExportAviOptions frmEao = new frmExportAviOptions(channelID,segmentID,refFPS,channelPath,fileName);
				if (frmEao.ShowDialog() == DialogResult.OK)
				{
					string outAviPath = frmEao.FilePath;
					int outAviFPS = frmEao.FrameRate;					
					bool includeAudio = frmEao.IncludeAudio;
					// Export starts from the session holding the start point, passed as
					// FirstSessionStartRecordID.
					frmExportAviProgress frmEap = new frmExportAviProgress(recordPath,channelID,segmentID,startRecordID,endRecordID,(uint)exportSrcParams.FirstSessionStartRecordID,outAviPath,outAviFPS,includeAudio);
					frmEap.ShowDialog();
				}
				// The frame is redrawn after the dialogs close, whether or not the export ran.
				this.RecoverCaptureImage();
			}
		}
		#endregion

		#region private void btnExportJpeg_Click(object sender, System.EventArgs e)
		/// <summary>
		/// JPEG counterpart of the AVI export. An options dialog picks the path and whether date,
		/// title and alarm are marked, then a progress form exports records from start to end.
		/// </summary>
		private void btnExportJpeg_Click(object sender, System.EventArgs e)
		{
			if (this.m_Player != null && this.m_ActChannelNode != null && this.m_ActSegmentNode != null 
				&& this.exportSrcParams.StartRecordID != -1 && this.exportSrcParams.EndRecordID != -1
				&& this.exportSrcParams.RefFPS1 != -1 && this.exportSrcParams.RefFPS2 != -1)
			{
				string recordPath = IPSurveillance.Utils.StaticData.RecordPath;
				int channelID = (int)this.m_ActChannelNode.Tag;
				ushort segmentID = (ushort)this.m_ActSegmentNode.Tag;				
				uint startRecordID = (uint)exportSrcParams.StartRecordID;
				uint endRecordID = (uint)exportSrcParams.EndRecordID;
				int refFPS = exportSrcParams.RefFPS1>exportSrcParams.RefFPS2?exportSrcParams.RefFPS1:exportSrcParams.RefFPS2;
				IPSurveillance.Disk.RecChannel recChannel = this.m_List.Channels[channelID.ToString()];
				string channelPath = Path.Combine(IPSurveillance.Utils.StaticData.DefaultExportJpgDir,recChannel.DeviceTitle);
				frmExportJpgOptions frmEjo = new frmExportJpgOptions(channelID,segmentID,channelPath);
				if (frmEjo.ShowDialog() == DialogResult.OK)
				{
					string outJpegPath = frmEjo.FilePath;
					bool markDateTime = frmEjo.MarkDateTime;
					bool markTitle = frmEjo.MarkTitle;
					bool markAlarm = frmEjo.MarkAlarm;
					frmExportJpgProgress frmEjp = new frmExportJpgProgress(recordPath,channelID,segmentID,startRecordID,endRecordID,(uint)exportSrcParams.FirstSessionStartRecordID,outJpegPath,markDateTime,markTitle,markAlarm);
					frmEjp.ShowDialog();
				}
				this.RecoverCaptureImage();
			}			
		}
		#endregion

		#region private void RecoverCaptureImage()
		/// <summary>
		/// Repaints the last captured frame onto the picture box after a modal dialog covered it
		/// while playback was not running. DoEvents runs first so pending paints are handled before
		/// the frame is drawn. Any failure, such as no captured image, is ignored.
		/// </summary>
		private void RecoverCaptureImage()
		{
			try
			{
				if (this.m_Player != null)
				{
					Application.DoEvents();
					SolviRex.ApoScreenBox screenBox = this.dm1.Channels[1].ScreenBox;
					System.Windows.Forms.PictureBox outer = screenBox.GetImageControl();
					// Drawing goes straight onto the control's surface, so it is not kept when the
					// control next repaints itself.
					Graphics G = outer.CreateGraphics();
					Image recoverImage = this.m_Player.GetCaptureImage();

					// The frame is stretched over the whole picture box.
					G.DrawImage(recoverImage,new Rectangle(new Point(0,0),new Size(outer.Width,outer.Height)),
						0,0,recoverImage.Width,recoverImage.Height,GraphicsUnit.Pixel);
					G.Dispose();
				}
			}
			catch (Exception)
			{
				// nothing
			}
		}
		#endregion

		#region private void alarmMsgList_SelectedIndexChanged(object sender, IPSurveillance.Forms.Controls.AlarmMsgCtrl.SelectedItemEventArgs e)
		/// <summary>
		/// Record search is enabled only for an event that reports NowRecording.
		/// </summary>
		private void alarmMsgList_SelectedIndexChanged(object sender, IPSurveillance.Forms.Controls.AlarmMsgCtrl.SelectedItemEventArgs e)
		{
			IPSurveillance.Notice.EventContect eventContent = e.DeviceEventObject;
			if (eventContent != null)
			{
				this.tsbSearchRecord.Enabled = eventContent.NowRecording;
			}
			else
			{
				this.tsbSearchRecord.Enabled = false;
			}
		}
		#endregion

		#region private void cmAlarmMsg_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		/// <summary>
		/// Clear-all is disabled while the event list is empty.
		/// </summary>
		private void cmAlarmMsg_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.alarmMsgList.GetEventsCount() == 0)
			{
				this.clearAllEventsToolStripMenuItem.Enabled = false;
			}
			else
			{
				this.clearAllEventsToolStripMenuItem.Enabled = true;
			}
		}
		#endregion

		#region private void clearAllEventsToolStripMenuItem_Click(object sender, System.EventArgs e)
		private void clearAllEventsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.alarmMsgList.ClearAll();
		}
		#endregion

		#region private void tsbSearchRecord_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Jumps to a live alarm event's recording: rebuild the list, find the event's channel,
		/// search exactly to the second, then optionally fall back to the nearest match.
		/// </summary>
		private void tsbSearchRecord_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			Application.DoEvents();
			IPSurveillance.Notice.EventContect eventContent = this.alarmMsgList.GetSelectedDeviceEventObject();
			if (eventContent == null || !eventContent.NowRecording)
			{
				this.Cursor = Cursors.Default;
				return;
			}
			// Refresh play list first.
			this.RefreshListProcess();
			TreeNode tnChannel = null;
			TreeNode tn0 = this.tvRecList.Nodes[0];
			for (int i = 0; i <= tn0.Nodes.Count-1; i++)
			{
				TreeNode tn1 = tn0.Nodes[i];
				// Channel Tags are boxed int and are compared with the event's ChannelID.
				if (eventContent.ChannelID == (int)tn1.Tag)
				{
					tnChannel = tn1;
					break;
				}
			}
			// An unknown channel, or one with no segments, shows a warning instead of searching.
			if (tnChannel == null || tnChannel.Nodes.Count == 0)
			{
				this.Cursor = Cursors.Default;
				MessageBox.Show(ISResource.frmPlayBackU14,ISResource.frmPlayBackU11,MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			else
			{
				DateTime tm = eventContent.DeviceDateTime;
				// Drops sub-second precision.
				DateTime searchTm = new DateTime(tm.Year,tm.Month,tm.Day,tm.Hour,tm.Minute,tm.Second);
				if (!this.TimeSearch(tnChannel, searchTm))
				{
					this.Cursor = Cursors.Default;
					DialogResult result = MessageBox.Show(ISResource.frmPlayBackU10
						,ISResource.frmPlayBackU11,
						MessageBoxButtons.OKCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
					if (result == DialogResult.OK)
					{
						this.MatchTimeSearch(tnChannel,searchTm);
					}
				}	
				this.RecoverCaptureImage();
			}
			this.Cursor = Cursors.Default;
		}
		#endregion
	}
}
