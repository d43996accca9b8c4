/*
 * Builds the live-monitoring window and prepares it for use. The constructor runs
 * `InitializeComponent`, then `InitializeRes` for the localized strings, then sets up four
 * `DivisionMonitor` views: `dm1` and `dm2` for live video, `sv1` and `sv2` for sequence display.
 * It gives each view its cursors, context menus and mouse handlers, and makes either `dm1` or
 * `sv1` the active monitor depending on whether sequence division mode is on. After that it loads
 * devices into the tree, hides division buttons above the configured maximum, checks authority,
 * sets up the status bar and removes the PTZ tab when no PTZ plugin reports support. `Dispose`
 * releases the designer component container before calling the base form.
 */
using System;
using System.Drawing;
using System.Dynamic;
using System.IO;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;
using SolviRex;
using IPSurveillance.Devices;
using IPSurveillance.Utils;
using PtzPluginInterface;
using IPSurveillance.DeviceNodeClass;
using IPSurveillance.Ptz;
using System.Management;
using HttpButton;

namespace IPSurveillance.Forms {
	/// <summary>
	/// Summary description for frmLiveViewer.
	/// </summary>
	public partial class frmLiveViewer : System.Windows.Forms.Form {
        #region [---共用資料區---]
        #region [+視窗與功能相關+]

        /// <summary>
        /// Set in the constructor from `CrossNotify.GetInstance()`; not otherwise used in the code
        /// here.
        /// </summary>
        private CrossNotify m_NotifyInstance;
        /// <summary>
        /// Starts as `CrossNotify.MainFunction.None` when the form is built.
        /// </summary>
        private CrossNotify.MainFunction m_NewFunction;
        private frmLanCamSettingMain settingForm;

        #endregion

        #region [+監視相關+]
        /// <summary>
        /// Points at either `dm1` or `sv1`, chosen in the constructor by sequence division mode;
        /// its `DivisionMode` drives which division button and menu item start out checked.
        /// </summary>
        private SolviRex.DivisionMonitor actMonitor; //目前操作中的監視器
        /// <summary>
        /// Filled from `dvsManager.GetDataSet()`, so `dvsManager` must be assigned first; the
        /// device tree is loaded only after both are set.
        /// </summary>
        private dsSetting ds; //所有裝置設定
        private DeviceManager dvsManager; //裝置

        #endregion

        #region [+滑鼠游標相關+]
        /// <summary>
        /// `MyNormalCursor` and `PaletteCursor` are read from .CUR files in the `Cursors` folder
        /// under the startup path, while the no-drop and magnify cursors reuse built-in `Cursors`
        /// values.
        /// </summary>
        private Cursor MyNoDropCursor;
        private Cursor MyNormalCursor;
        private Cursor MagnifyCursor;
        private Cursor PaletteCursor;
        #endregion

        #region [+其他+]
        /// <summary>
        /// Filled from the PTZ plugin at construction; an empty array causes the PTZ tab page to be
        /// removed.
        /// </summary>
        private PtzPluginInterface.IPtzInfo[] ptzInfos;
        /// <summary>
        /// Explicitly left null by the constructor.
        /// </summary>
        private IPSurveillance.Forms.Controls.SeqPlayerManager seqManager;
        #endregion
        #endregion

        #region [---元件定義區---]
        private System.Windows.Forms.TabControl tabDevice;
        private System.Windows.Forms.TabPage tpgDevices;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TreeView tvChannels;
        private System.Windows.Forms.GroupBox gbLiveMonitor;
        private System.Windows.Forms.ImageList ilst16x16;
        private System.Windows.Forms.ImageList ilst21x16;
        private System.Windows.Forms.ContextMenu cmDevice;
        private System.Windows.Forms.ContextMenu cmDisplayMode;
        private System.Windows.Forms.MenuItem miDisplayMode;
        private System.Windows.Forms.MenuItem miDisplay1;
        private System.Windows.Forms.MenuItem miDisplay2;
        private System.Windows.Forms.MenuItem miDisplay3;
        private System.Windows.Forms.MenuItem miDisplay4;
        private System.Windows.Forms.ContextMenu cmScreen;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem miStopAudio;
        private System.Windows.Forms.MenuItem miPlayAudio;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.ToolBarButton toolBarButton2;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.MenuItem miReexamineAudio;
        private System.Windows.Forms.MenuItem miDisplay5;
        private System.Windows.Forms.MenuItem miRecord;
        private System.Windows.Forms.MenuItem miItemsSplit;
        /// <summary>
        /// `dm1` is the multi-channel live view, where every channel gets handlers; `dm2` is a
        /// companion view where only `Channels[1]` is wired and it starts hidden.
        /// </summary>
        private SolviRex.DivisionMonitor dm1;
        private SolviRex.DivisionMonitor dm2;		        
		private System.Windows.Forms.Panel pnlTools;
		private System.Windows.Forms.ImageList ilst20x20;        
		private System.Windows.Forms.PictureBox picDelArea;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.MenuItem miDeleteScreen;        
		private System.Windows.Forms.GroupBox gbCommon;
		private System.Windows.Forms.Button btnPlayAudio;
		private System.Windows.Forms.Button btnRec;
		private System.Windows.Forms.MenuItem miCapture;
		private System.Windows.Forms.Button btnCapture;
		private System.Windows.Forms.TabControl tabPages;
		private System.Windows.Forms.TabPage tpAlarm;
		private IPSurveillance.Forms.Controls.AlarmMsgCtrl alarmMsgList;
		private System.Windows.Forms.MenuItem miDeviceSetting;
        private System.Windows.Forms.MenuItem miDisplay6;
		private System.Windows.Forms.Timer tmrPer;
		private System.Windows.Forms.ImageList ilst22x66;
		private System.Windows.Forms.ContextMenuStrip cmAlarmMsg;
		private System.Windows.Forms.ToolStripMenuItem clearAllEventsToolStripMenuItem;
		private System.Windows.Forms.PictureBox picCloseFScreen;
		private System.Windows.Forms.PictureBox picFSTools;
		private System.Windows.Forms.ContextMenuStrip cmFSTools;
		private System.Windows.Forms.ToolStripMenuItem miD1;
		private System.Windows.Forms.ToolStripMenuItem miD4;
		private System.Windows.Forms.ToolStripMenuItem miD6;
		private System.Windows.Forms.ToolStripMenuItem miD8;
		private System.Windows.Forms.ToolStripMenuItem miD9;
        private System.Windows.Forms.ToolStripMenuItem miD10;
        private System.Windows.Forms.ToolStripMenuItem miD13;
        private System.Windows.Forms.ToolStripMenuItem miD16;

        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem miCircle;
        private System.Windows.Forms.ToolStripMenuItem miGroupCircle;        
		private System.Windows.Forms.TabPage tpPtz;
		private IPSurveillance.Ptz.ucPtzControllerUI ucPtzControllerUI1;
		private System.Windows.Forms.Label lblNotSet;
		/// <summary>
		/// `sv1` (multi-channel) and `sv2` (single wired channel) mirror the `dm1`/`dm2` pair for
		/// sequence display, but both refuse drops.
		/// </summary>
		private SolviRex.DivisionMonitor sv2;
		private SolviRex.DivisionMonitor sv1;
        private System.Windows.Forms.ContextMenu cmScreen2;
        private System.Windows.Forms.MenuItem miCapture2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem miS1;
        private System.Windows.Forms.ToolStripMenuItem miS4;
        private System.Windows.Forms.ToolStripMenuItem miS6;
        private System.Windows.Forms.ToolStripMenuItem miS8;
        private System.Windows.Forms.Label lblLiveMonitorMode;
        private System.Windows.Forms.ToolStrip tbrMain;
        private System.Windows.Forms.ToolStripButton tsbtnLive;
        private System.Windows.Forms.ToolStripButton tsbtnPlayback;
        private System.Windows.Forms.ToolStripButton tsbtnSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbtnLock;
        private System.Windows.Forms.ToolStripButton tsbtnLogout;
        private System.Windows.Forms.ToolStripButton tsbtnTray;
        private System.Windows.Forms.ToolStripButton tsbtnExit;
        private System.Windows.Forms.ToolStrip tbrDivision;
        private System.Windows.Forms.ToolStripButton tsbtnD1;
        private System.Windows.Forms.ToolStripButton tsbtnD4;
        private System.Windows.Forms.ToolStripButton tsbtnD6;
        private System.Windows.Forms.ToolStripButton tsbtnD8;
        private System.Windows.Forms.ToolStripButton tsbtnD9;
        private System.Windows.Forms.ToolStripButton tsbtnD10;
        private System.Windows.Forms.ToolStripButton tsbtnD13;
        private System.Windows.Forms.ToolStripButton tsbtnD16;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbtnSV1;
        private System.Windows.Forms.ToolStripButton tsbtnSV4;
        private System.Windows.Forms.ToolStripButton tsbtnSV6;
        private System.Windows.Forms.ToolStripButton tsbtnSV8;
        private System.Windows.Forms.ToolStripButton tsbtnCircle;
        private System.Windows.Forms.ToolStripButton tsbtnGroupCircle;
        private System.Windows.Forms.ToolStripButton tsbtnFullScreen;
        private System.Windows.Forms.ToolStrip tbrDevices;
        private System.Windows.Forms.ToolStripButton tsbtnDeviceSetting;
        private System.Windows.Forms.StatusStrip sbrLive;
        private System.Windows.Forms.ToolStripStatusLabel tsslblOperation;
        private System.Windows.Forms.ToolStripStatusLabel tsslblDesc;
        private System.Windows.Forms.ToolStripStatusLabel tsslblVersionCaption;
        private System.Windows.Forms.ToolStripStatusLabel tsslblDateTimeCaption;
        private System.Windows.Forms.ToolStripStatusLabel tsslblVersion;
        private System.Windows.Forms.ToolStripStatusLabel tsslblDateTime;
        private System.Windows.Forms.ToolStripStatusLabel tsslblGotoNextHS;
        private System.Windows.Forms.ToolStripStatusLabel tsslblGotoPreviousHS;
        private System.Windows.Forms.ToolStripStatusLabel tsslblCpuCaption;
        private System.Windows.Forms.ToolStripStatusLabel tsslblCpu;
        private System.Windows.Forms.ToolStripStatusLabel tsslblRamCaption;
        private System.Windows.Forms.ToolStripStatusLabel tsslblRam;
        private System.Windows.Forms.ToolStripStatusLabel tsslblDiskCaption;
        private System.Windows.Forms.ToolStripStatusLabel tsslblDisk;
        private System.Windows.Forms.ToolStripStatusLabel tsslblFPSCaption;
        private System.Windows.Forms.ToolStripStatusLabel tsslblFPS;
        private System.Windows.Forms.ToolStripStatusLabel tsslblFlowRateCaption;
        private System.Windows.Forms.ToolStripStatusLabel tsslblFlowRate;
        #endregion

        private HttpButton.HttpButton btnAlarmReset;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        #region [+拖曳相關+]
        private System.Drawing.Rectangle dragBoxFromMouseDown;
        private IPSurveillance.DeviceNodeClass.DeviceNode DeviceNodeUnderMouseToDrag;
        private System.Windows.Forms.TreeNode lastGroupNodeForGroupCircle;
        #endregion

        #region [+效能監視相關+]
        private IPSurveillance.Utils.PerfMonitor pm;
        /// <summary>
        /// The alert counters are `ushort`, so each holds 0 to 65535.
        /// </summary>
        private ushort mCpuAlertHighCount;
        private ushort mMemAlertHighCount;
        private ushort mCpuAlertLowCount;
        private frmLiveViewer.PerfAlertType maType;
        public string strCpu;
        public string strRam;
        public string strDisk;
        public string strFPS;
        public string strbps;
        #endregion

        /// <summary>
        /// Marked volatile so reads and writes from different threads see the latest value; it
        /// starts at 9.
        /// </summary>
        private volatile int mDvsPlaySpeed = 9;
        /// <summary>
        /// Created unsignaled; as an `AutoResetEvent`, each `Set` releases one waiting thread and
        /// then resets by itself.
        /// </summary>
        private System.Threading.AutoResetEvent autoCEvent = new System.Threading.AutoResetEvent(false);

		/// <summary>
		/// Construction order matters: the designer controls must exist before anything below
		/// touches them, and the active monitor must be chosen before the division buttons and
		/// menus are synchronised to it.
		/// </summary>
		public frmLiveViewer() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Must follow `InitializeComponent` because it writes into the controls created there;
            // the window title it sets is overwritten a few steps later by the versioned caption.
            InitializeRes();
            // With `AutoScaleMode.None` the form does not rescale its controls for the system font
            // or DPI.
            this.AutoScaleMode = AutoScaleMode.None;
            // All three tool strips get a professional renderer with a `TanColorTable`, so they
            // share one colour scheme.
            tbrMain.Renderer = new ToolStripProfessionalRenderer(new TanColorTable());
            tbrDivision.Renderer = new ToolStripProfessionalRenderer(new TanColorTable());
            tbrDevices.Renderer = new ToolStripProfessionalRenderer(new TanColorTable());
            m_NotifyInstance = CrossNotify.GetInstance();
            m_NewFunction = CrossNotify.MainFunction.None;
            //視窗初始化
			string strVer = System.Windows.Forms.Application.ProductVersion;            
			this.Text = "Network Viewer for "
                            + StaticData.INISettings.AppProductShortName
                            + " (Version : "
                            + strVer.Substring(0,strVer.IndexOf('.',0)+2)
                            + StaticData.INISettings.VersionTailString + ")";            
			// The status-bar version uses the same truncation and tail string as the title, so the
			// two always match.
			tsslblVersion.Text = strVer.Substring(0,strVer.IndexOf('.',0)+2)+StaticData.INISettings.VersionTailString;
			// The timer is started before the monitors and device tree are configured.
			StartTimer();
			tabDevice.Width = 256;
			string CurPath = System.Windows.Forms.Application.StartupPath+@"\Cursors\";
			MyNormalCursor = new Cursor(CurPath+@"H_NW.CUR");
			MyNoDropCursor = Cursors.No;
			MagnifyCursor= Cursors.NoMove2D;
			PaletteCursor = new Cursor(CurPath+@"PALETTE.CUR");

			//初始化遠端監視顯示器
			dm1.Dock = DockStyle.Fill;
            // Only when sequence mode is off does `dm1` take the last saved division mode and
            // become visible; otherwise `dm1` keeps the mode and visibility set by the designer.
            if (!StaticData.IsSequenceDivisionMode())
            {
                dm1.DivisionMode = StaticData.GetLastDivisionMode();
                dm1.Visible = true;
            }
            // `dm1` accepts drops, with a custom drag cursor, the no-drop cursor and a drop
            // handler that is shared with `dm2`.
            dm1.AllowDrop = true;
			dm1.DragCursor = MyNormalCursor;
			dm1.NoDropCursor = MyNoDropCursor;
            dm1.MouseDragDrop +=new SolviRex.DivisionMonitor.MouseDragDropCallBack(divMonitor_MouseDragDrop);
			// Every channel of `dm1` gets the same screen context menu, magnify cursor and the
			// double-click, enter, leave and mouse-down handlers.
			foreach(SolviRex.DivisionMonitor.Channel obj in dm1.Channels){
				obj.ScreenBox.ContextMenu = cmScreen;
				obj.ScreenBox.Cursor = MagnifyCursor;
				obj.ScreenBox.DoubleClick += new EventHandler(dm1_ScreenBox_DoubleClick);
                obj.ScreenBox.MouseEnter += new EventHandler(dm1_ScreenBox_MouseEnter);
                obj.ScreenBox.MouseLeave += new EventHandler(dm1_ScreenBox_MouseLeave);
                obj.ScreenBox.MouseDown += new MouseEventHandler(dm1_ScreenBox_MouseDown);
			}

			//初始化圓形畫面分割器            
			dm2.Dock = DockStyle.Fill;
			// `dm2` starts hidden but takes drops through the same drop handler as `dm1`.
			dm2.Visible = false;
            dm2.AllowDrop = true;
			dm2.DragCursor = MyNormalCursor;
			dm2.NoDropCursor = MyNoDropCursor;
            dm2.MouseDragDrop +=new SolviRex.DivisionMonitor.MouseDragDropCallBack(divMonitor_MouseDragDrop);
            // Only the channel at index 1 of `dm2` is wired; it uses `cmScreen` like `dm1` but
            // shows the palette cursor instead of the magnify cursor.
            dm2.Channels[1].ScreenBox.DoubleClick += new EventHandler(dm2_ScreenBox_DoubleClick);
            dm2.Channels[1].ScreenBox.MouseDown += new MouseEventHandler(dm2_ScreenBox_MouseDown);
            dm2.Channels[1].ScreenBox.MouseEnter += new EventHandler(dm2_ScreenBox_MouseEnter);
            dm2.Channels[1].ScreenBox.MouseLeave += new EventHandler(dm2_ScreenBox_MouseLeave);
            dm2.Channels[1].ScreenBox.ContextMenu = cmScreen;            
            dm2.Channels[1].ScreenBox.Cursor = PaletteCursor;
            
            //初始化錄影
            sv1.Dock = DockStyle.Fill;
            // This condition is the opposite of the one used for `dm1`, so exactly one of `dm1`
            // and `sv1` receives the saved division mode and is made visible.
            if (StaticData.IsSequenceDivisionMode())
            {                
                sv1.DivisionMode = StaticData.GetLastDivisionMode();
                sv1.Visible = true;
            }
            // `sv1` does not accept drops; only its no-drop cursor is set.
            sv1.AllowDrop = false;
            sv1.NoDropCursor = MyNoDropCursor;
            foreach (SolviRex.DivisionMonitor.Channel obj in sv1.Channels)
            {
                // Sequence channels use `cmScreen2`, not `cmScreen`, so their right-click menu
                // differs from the live view's.
                obj.ScreenBox.ContextMenu = cmScreen2;
                obj.ScreenBox.Cursor = MagnifyCursor;
                obj.ScreenBox.DoubleClick += new EventHandler(sv1_ScreenBox_DoubleClick);
                obj.ScreenBox.MouseEnter += new EventHandler(sv1_ScreenBox_MouseEnter);
                obj.ScreenBox.MouseLeave += new EventHandler(sv1_ScreenBox_MouseLeave);
                obj.ScreenBox.MouseDown += new MouseEventHandler(sv1_ScreenBox_MouseDown);
            }
            //初始化錄影(單支)
            sv2.Dock = DockStyle.Fill;
            // `sv2` is hidden and refuses drops even though drag cursors are assigned; its channel
            // at index 1 is wired like `dm2`'s but with `cmScreen2`.
            sv2.Visible = false;
            sv2.AllowDrop = false;
            sv2.DragCursor = MyNormalCursor;
            sv2.NoDropCursor = MyNoDropCursor;            
            sv2.Channels[1].ScreenBox.DoubleClick += new EventHandler(sv2_ScreenBox_DoubleClick);
            sv2.Channels[1].ScreenBox.MouseDown += new MouseEventHandler(sv2_ScreenBox_MouseDown);
            sv2.Channels[1].ScreenBox.MouseEnter += new EventHandler(sv2_ScreenBox_MouseEnter);
            sv2.Channels[1].ScreenBox.MouseLeave += new EventHandler(sv2_ScreenBox_MouseLeave);
            sv2.Channels[1].ScreenBox.ContextMenu = cmScreen2;
            sv2.Channels[1].ScreenBox.Cursor = PaletteCursor;                        
            //選擇有效的監視器
            if (!StaticData.IsSequenceDivisionMode())
            {
                // The second argument passed to the two sync calls is `false` for the live monitor
                // and `true` for the sequence monitor below.
                actMonitor = dm1;
                SetDivisionButtonPushed(actMonitor.DivisionMode, false);
                SetDivisionmMenuChecked(actMonitor.DivisionMode, false);
            }
            else
            {
                actMonitor = sv1;
                SetDivisionButtonPushed(actMonitor.DivisionMode, true);
                SetDivisionmMenuChecked(actMonitor.DivisionMode, true);
            }
            //設定監視器上的浮水印
            string mgPath = System.Windows.Forms.Application.StartupPath + @"\Brand\";
			// The brand image is loaded only if the file exists, and one `Image` instance is
			// shared by `dm1` and `sv1`; GDI+ keeps the file locked while an image loaded with
			// `FromFile` is alive.
			if (System.IO.File.Exists(mgPath+"ChannelBrand.jpg")) {
                Image brandimg = Image.FromFile(mgPath + "ChannelBrand.jpg");
                dm1.ChannelBrandImage= brandimg;
                sv1.ChannelBrandImage = brandimg;
			}

            // The device tree is loaded from the dataset right after it is obtained.
            dvsManager = DeviceManager.GetInstance();
            ds = dvsManager.GetDataSet();
            LoadLanCamDevicesToTreeView();
			seqManager = null;
			// The delete area accepts drops.
			picDelArea.AllowDrop = true;
			//決定最大分割數
			int Max = StaticData.ConfigSettings.MaxDivision;
			// Division buttons follow `MaxDivision`. At 4 or less, the 6, 8, 9, 10, 13 and 16
			// split buttons and SV6/SV8 are hidden. From 5 to 9, only 10, 13 and 16 are hidden;
			// for example, `Max` = 9 keeps D9 and SV8. Above 9, all stay visible.
			if (Max <= 4) {
				tsbtnD6.Visible = false;
				tsbtnD8.Visible = false;
				tsbtnD9.Visible = false;
                tsbtnD10.Visible = false;
                tsbtnD13.Visible = false;
                tsbtnD16.Visible = false;
				tsbtnSV6.Visible = false;
				tsbtnSV8.Visible = false;
            } else if (Max <= 9) {
                tsbtnD10.Visible = false;
                tsbtnD13.Visible = false;
                tsbtnD16.Visible = false;
            }
            //檢查權限
            CheckAuthority();

            #region Status Bar Operation
            SetStatusBarToFirstArea();
            // The "next" status-bar link is shown only when live performance display is enabled in
            // the INI settings.
            tsslblGotoNextHS.Visible = StaticData.INISettings.DisplayLivePerformance;
            #endregion
						
            #region init Ptz
			//尋找支援的Ptz設備
			PtzInfoPlugin pplugin = PtzInfoPlugin.GetInstance();
			// When the plugin reports no supported PTZ devices, the PTZ tab is removed if it is
			// still in `tabPages`; otherwise the controller fills its tab.
			ptzInfos = pplugin.GetSupportPtzInfos();
			if (ptzInfos.Length == 0)
			{
				if(this.tabPages.Contains(this.tpPtz)){
					this.tabPages.TabPages.Remove(this.tpPtz);
				}
			}
			else
			{
				ucPtzControllerUI1.Dock = DockStyle.Fill;				
			}
			// Both the "not set" label and the PTZ controller start hidden whether or not PTZ
			// support exists.
			this.lblNotSet.Visible = false;
			this.ucPtzControllerUI1.Visible = false;      
            #endregion				            
        }        
        #region init res
        /// <summary>
        /// Copies localized strings from `ISResource` into the control captions, menu texts and
        /// tooltips. Several controls share one entry, such as `frmLiveViewerF01` for the capture
        /// button and both capture menu items, and the `divMode_*` entries for matching toolbar
        /// buttons and menu items.
        /// </summary>
        private void InitializeRes()
        {
            this.gbLiveMonitor.Text = ISResource.frmLiveViewerI01;
            // This title is replaced by the versioned title set later in the constructor.
            this.Text = ISResource.frmLiveViewerI01;
            this.tpAlarm.Text = ISResource.frmLiveViewerI02;
            this.clearAllEventsToolStripMenuItem.Text = ISResource.frmLiveViewerI03;
            this.tpPtz.Text = ISResource.frmLiveViewerI04;
            this.lblNotSet.Text = ISResource.frmLiveViewerI05;
            this.gbCommon.Text = ISResource.frmLiveViewerI06;
            this.toolTip1.SetToolTip(this.picDelArea, ISResource.frmLiveViewerI07);            
            this.tsbtnDeviceSetting.Text = ISResource.frmLiveViewerI08;
            this.miDeviceSetting.Text = ISResource.frmLiveViewerI08;
            this.miDeleteScreen.Text = ISResource.frmLiveViewerI09;
            this.miReexamineAudio.Text = ISResource.frmLiveViewerI10;
            this.lblLiveMonitorMode.Text = ISResource.frmLiveViewerI11;            
            this.toolTip1.SetToolTip(this.btnCapture, ISResource.frmLiveViewerF01);
            this.miRecord.Text = ISResource.frmLiveViewerF02;
            this.toolTip1.SetToolTip(this.btnRec, ISResource.frmLiveViewerF03);
            this.toolTip1.SetToolTip(this.btnPlayAudio, ISResource.frmLiveViewerF04);
            this.miPlayAudio.Text = ISResource.frmLiveViewerF04;
            this.miStopAudio.Text = ISResource.frmLiveViewerF05;
            this.miCapture.Text = ISResource.frmLiveViewerF01;
            this.miCapture2.Text = ISResource.frmLiveViewerF01;
            this.miCircle.Text = ISResource.frmLiveViewerF06;
            this.miGroupCircle.Text = ISResource.frmLiveViewerF07;
            this.tsbtnCircle.Text = ISResource.frmLiveViewerF06;
            this.tsbtnGroupCircle.Text = ISResource.frmLiveViewerF07;
            this.tsbtnFullScreen.Text = ISResource.frmLiveViewerF08;
            this.tsbtnD1.Text = ISResource.divMode_d1;
            this.tsbtnD4.Text = ISResource.divMode_d4;
            this.tsbtnD6.Text = ISResource.divMode_d6;
            this.tsbtnD8.Text = ISResource.divMode_d8;
            this.tsbtnD9.Text = ISResource.divMode_d9;
            this.tsbtnD10.Text = ISResource.divMode_d10;
            this.tsbtnD13.Text = ISResource.divMode_d13;
            this.tsbtnD16.Text = ISResource.divMode_d16;
            this.tsbtnSV1.Text = ISResource.divMode_s1;
            this.tsbtnSV4.Text = ISResource.divMode_s4;
            this.tsbtnSV6.Text = ISResource.divMode_s6;
            this.tsbtnSV8.Text = ISResource.divMode_s8;            
            this.miD1.Text = ISResource.divMode_d1;
            this.miD4.Text = ISResource.divMode_d4;
            this.miD6.Text = ISResource.divMode_d6;
            this.miD8.Text = ISResource.divMode_d8;
            this.miD9.Text = ISResource.divMode_d9;
            this.miD10.Text = ISResource.divMode_d10;
            this.miD13.Text = ISResource.divMode_d13;
            this.miD16.Text = ISResource.divMode_d16;            
            this.miS1.Text = ISResource.divMode_s1;
            this.miS4.Text = ISResource.divMode_s4;
            this.miS6.Text = ISResource.divMode_s6;
            this.miS8.Text = ISResource.divMode_s8;            
            this.tsslblGotoPreviousHS.Text = ISResource.staWord_Previous;
            this.tsslblGotoNextHS.Text = ISResource.staWord_Next;
            this.tsslblVersionCaption.Text = ISResource.staWord_Version;
            this.tsslblDateTimeCaption.Text = ISResource.staWord_DT;
            this.tsslblCpuCaption.Text = ISResource.staWord_CPU;
            this.tsslblRamCaption.Text = ISResource.staWord_AvMem;
            this.tsslblDiskCaption.Text = ISResource.staWord_Disk;
            this.tsslblFPSCaption.Text = ISResource.staWord_Rate;
            this.tsslblFlowRateCaption.Text = ISResource.staWord_Total;
            this.miDisplayMode.Text = ISResource.funWord_DisplayMode0;
            this.miDisplay1.Text = ISResource.funWord_DisplayMode1;
            this.miDisplay2.Text = ISResource.funWord_DisplayMode2;
            this.miDisplay3.Text = ISResource.funWord_DisplayMode3;
            this.miDisplay4.Text = ISResource.funWord_DisplayMode4;
            this.miDisplay5.Text = ISResource.funWord_DisplayMode5;
            this.miDisplay6.Text = ISResource.funWord_DisplayMode6;
            this.tsbtnLive.Text = ISResource.funWord_LiveMonitor;
            this.tsbtnPlayback.Text = ISResource.funWord_PlaybackViewer;
            this.tsbtnSettings.Text = ISResource.funWord_Settings;
            this.tsbtnLock.Text = ISResource.funWord_LockApplication;
            this.tsbtnLogout.Text = ISResource.funWord_Logout;
            this.tsbtnTray.Text = ISResource.funWord_Tray;
            this.tsbtnExit.Text = ISResource.funWord_ExitMonitor;
           
        }
        #endregion                
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Only an explicit dispose (`disposing` true) releases the designer container; the
			// base form is disposed in every case.
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
