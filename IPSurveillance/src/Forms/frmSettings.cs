/*
 * Declares the controls, shared state and construction of a partial Windows Forms settings window,
 * along with its disposal. The constructor runs in a fixed order: InitializeComponent creates the
 * controls, InitializeRes fills their captions from ISResource, the three tool strips get
 * tan-coloured renderers, and the title and version label are built from the product version. The
 * status bar and timer are started last. Besides controls, the class keeps state for other members
 * of the partial class: a volatile speed value, an AutoResetEvent, performance alert counters and
 * public status strings. Dispose releases only the designer's component container before handing
 * off to the base form.
 */
using System;
using System.Drawing;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Management;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

using IPSurveillance.Utils;
using IPSurveillance.DeviceNodeClass;
using IPSurveillance.Devices;

namespace IPSurveillance.Forms
{
	/// <summary>
	/// Summary description for frmSettings.
	/// </summary>
	public partial class frmSettings : System.Windows.Forms.Form
	{
		#region variable definition.
        /// <summary>
        /// Public, so code outside this form can reach the embedded browser control directly.
        /// </summary>
        public WebBrowser axWebBrowser1;
        private IPSurveillance.Utils.CrossNotify m_NotifyInstance;
        /// <summary>
        /// The constructor sets this to MainFunction.None, so the form starts with no function
        /// requested.
        /// </summary>
        private IPSurveillance.Utils.CrossNotify.MainFunction m_NewFunction;

		/// <summary>
		/// Readonly, so it can be set only in a field initializer or in a constructor. The
		/// constructor gives it a fresh object, and the reference then never changes for the life
		/// of the form.
		/// </summary>
		private readonly Object syncMouseDownAndPopupMenu;
		private frmAddDevice addDeviceForm;
		/// <summary>
		/// The constructor sets this explicitly to null, which is also the default for a reference
		/// field. Code must check it for null before use.
		/// </summary>
		private frmLanCamSettingMain settingForm;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel pnlDvsLeft;
		private System.Windows.Forms.ImageList ilst21x16;
		private System.Windows.Forms.TreeView tvChannels;
		private System.Windows.Forms.ContextMenu cmDisplayMode;
		private System.Windows.Forms.MenuItem miDisplayMode;
		private System.Windows.Forms.MenuItem miDisplay1;
		private System.Windows.Forms.MenuItem miDisplay2;
		private System.Windows.Forms.MenuItem miDisplay3;
		private System.Windows.Forms.MenuItem miDisplay4;
		private System.Windows.Forms.ContextMenu cmGroup;
		private System.Windows.Forms.MenuItem miAddGroup;
		private System.Windows.Forms.MenuItem miRemoveGroup;
		private System.Windows.Forms.MenuItem miEditGroup;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem miGroupAddCamera;
		private System.Windows.Forms.MenuItem miGroupRemoveCamera;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem miMoveTopGroup;
		private System.Windows.Forms.MenuItem miMoveUpGroup;
		private System.Windows.Forms.MenuItem miMoveDownGroup;
		private System.Windows.Forms.MenuItem miMoveBottomGroup;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.ContextMenu cmDevice;
		private System.Windows.Forms.MenuItem miAddCamera;
		private System.Windows.Forms.MenuItem miRemoveCamera;
		private System.Windows.Forms.MenuItem miMoveTopCam;
		private System.Windows.Forms.MenuItem miMoveUpCam;
		private System.Windows.Forms.MenuItem miMoveDownCam;
		private System.Windows.Forms.MenuItem miMoveBottomCam;
		private System.Windows.Forms.MenuItem miMoveToPrevGroup;
		private System.Windows.Forms.MenuItem miMoveToNextGroup;
		private System.Windows.Forms.TabControl tblDvs;
		private System.Windows.Forms.TabPage tpDvsPanel;
		private System.Windows.Forms.TabPage tpWebPage;
		private System.Windows.Forms.ImageList ilst16x16;
		private System.Windows.Forms.TextBox txtTitle;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtGroupName;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtDeviceType;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label lblFreeQuota;

		/// <summary>
		/// Holds the components the designer registers, and Dispose releases them as a group. It
		/// may be null if no component was registered, which is why Dispose checks it first.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DeviceManager dvsManager;
		private OleDbConnection conn;
		private dsSetting ds;
		/// <summary>
		/// Holds a DeviceNode reference kept at form level, with no initializer, so it stays null
		/// until some member assigns it.
		/// </summary>
		private DeviceNode selDvsNode;
		private System.Windows.Forms.GroupBox gbDeviceRecording;
		private System.Windows.Forms.GroupBox gbDvsInfo;
		private System.Windows.Forms.PictureBox pictureBox6;
		private System.Windows.Forms.PictureBox pictureBox7;
		private System.Windows.Forms.Label lblHdUsed;
		/// <summary>
		/// Volatile, so a read on one thread sees the latest write from another without a lock. The
		/// type is int, so a single read or write cannot be torn. The field starts at 9.
		/// </summary>
		private volatile int mDvsPlaySpeed = 9;
		/// <summary>
		/// Created non-signaled, so the first WaitOne blocks until Set is called. After each Set it
		/// releases one waiting thread and resets itself.
		/// </summary>
		private System.Threading.AutoResetEvent autoCEvent = new System.Threading.AutoResetEvent(false);
		private System.Windows.Forms.MenuItem miDisplay5;
		private System.Windows.Forms.MenuItem miDeviceSP1;
		private System.Windows.Forms.MenuItem miDeviceSP2;
		private System.Windows.Forms.MenuItem miDeviceSP3;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox txtFormat;
		private System.Windows.Forms.MenuItem miDeviceSetting;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.GroupBox gbRecMode;
		private System.Windows.Forms.GroupBox gbxEventModeOpts;
		private System.Windows.Forms.CheckBox chkMotionAlarmRec;
		private System.Windows.Forms.CheckBox chkSensorAlarmRec;
		private System.Windows.Forms.RadioButton rdoEventMode;
		private System.Windows.Forms.RadioButton rdoContinuousMode;
		private System.Windows.Forms.Button btnRec;
		private System.Windows.Forms.MenuItem miEditCamera;
		private System.Windows.Forms.Label lblUseQuota;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox gbAlarmProcess;
		private System.Windows.Forms.Label lblAlramFocus;
		private System.Windows.Forms.Label lblSensorBuzzer;
		private System.Windows.Forms.Label lblMotionBuzzer;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label16;
		private IPSurveillance.Utils.PerfMonitor pm;
        private System.Windows.Forms.Label label1;
        private SolviRex.DivisionMonitor dm1;
		private Framework.Controls.XpProgressBar pbHdUsed;
		private System.Windows.Forms.TextBox ipAdrControl;
		/// <summary>
		/// All three counters are ushort, starting at 0, with a range of 0 to 65535. Code that
		/// increments them must allow for wrap-around, since unchecked arithmetic turns 65535 + 1
		/// back into 0 when the result is stored.
		/// </summary>
		private ushort mCpuAlertHighCount = 0, mMemAlertHighCount = 0, mCpuAlertLowCount = 0;
		/// <summary>
		/// The starting alert kind is PerfAlertType.TooHeight.
		/// </summary>
		private PerfAlertType maType = PerfAlertType.TooHeight;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox chkDisableSchedule;
        private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox gbxPmyEventModeOpts;
		private System.Windows.Forms.CheckBox chkPmyMotionAlarmRec;
		private System.Windows.Forms.CheckBox chkPmySensorAlarmRec;
		private System.Windows.Forms.RadioButton rdoPmyContinuousMode;
		private System.Windows.Forms.RadioButton rdoPmyEventMode;
        private System.Windows.Forms.RadioButton rdoSecDisable;
		private System.Windows.Forms.GroupBox gbxSecEventModeOpts;
		private System.Windows.Forms.CheckBox chkSecMotionAlarmRec;
		private System.Windows.Forms.CheckBox chkSecSensorAlarmRec;
		private System.Windows.Forms.RadioButton rdoSecEventMode;
        private System.Windows.Forms.RadioButton rdoSecContinuousMode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Button btnScheduleData;
		private System.Windows.Forms.GroupBox gbScheduler;
		private System.Windows.Forms.MenuItem miDisplay6;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label lblConnectMode;
        private System.Windows.Forms.Timer tmrPer;
		private System.Windows.Forms.Label lblPtzState;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.ToolStrip tbrMain;
		private System.Windows.Forms.ToolStripButton tsbtnLive;
		private System.Windows.Forms.ToolStripButton tsbtnPlayback;
		private System.Windows.Forms.ToolStripButton tsbtnSettings;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsbtnLock;
		private System.Windows.Forms.ToolStripButton tsbtnLogout;
		private System.Windows.Forms.ToolStripButton tsbtnTray;
		private System.Windows.Forms.ToolStripButton tsbtnExit;
		private System.Windows.Forms.StatusStrip sbrSetting;
		private System.Windows.Forms.ToolStripStatusLabel tsslblGotoPreviousHS;
		private System.Windows.Forms.ToolStripStatusLabel tsslblOperation;
        private System.Windows.Forms.ToolStripStatusLabel tsslblDesc;
		private System.Windows.Forms.ToolStripStatusLabel tsslblVersionCaption;
		private System.Windows.Forms.ToolStripStatusLabel tsslblVersion;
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
		private System.Windows.Forms.ToolStripStatusLabel tsslblDateTimeCaption;
		private System.Windows.Forms.ToolStripStatusLabel tsslblDateTime;
		private System.Windows.Forms.ToolStripStatusLabel tsslblGotoNextHS;
		private System.Windows.Forms.ToolStrip tbrDevices;
		private System.Windows.Forms.ToolStripButton tsbtnAddGroup;
		private System.Windows.Forms.ToolStripButton tsbtnRemoveGroup;
		private System.Windows.Forms.ToolStripButton tsbtnAddCamera;
		private System.Windows.Forms.ToolStripButton tsbtnRemoveCamera;
		private System.Windows.Forms.ToolStripButton tsbtnEditCamera;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton tsbtnDeviceSetting;
		private System.Windows.Forms.ToolStripButton tsbtnSystemSettings;
		private System.Windows.Forms.ContextMenuStrip cmsSystemSettings;
		private System.Windows.Forms.ToolStripMenuItem tmiGlobalSettings;
		private System.Windows.Forms.ToolStripMenuItem tmiRecordingSettings;
		private System.Windows.Forms.ToolStripMenuItem tmiScheduler;
		private System.Windows.Forms.ToolStripMenuItem tmiSeqViews;
		private System.Windows.Forms.ToolStripMenuItem tmiPtz;
		private System.Windows.Forms.ToolStripMenuItem tmiAuthoritySetup;
		private System.Windows.Forms.ToolStripMenuItem tmiEventNotification;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label lblDiskFullEmail;
		private System.Windows.Forms.Label lblSensorEmail;
		private System.Windows.Forms.Label lblMotionEmail;
		#endregion

        #region Constructor, destructor.
		/// <summary>
		/// The order of steps matters here. Every control touched below is created by
		/// InitializeComponent, so that call must come first. The title is written after
		/// InitializeRes, which means the version-bearing title set here replaces the one
		/// InitializeRes assigns from frmSettingsI60.
		/// </summary>
		public frmSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Captions are applied after the controls exist; calling this before
            // InitializeComponent would dereference null fields.
            InitializeRes();
            // Placed after InitializeComponent, this overrides any scaling mode the designer set,
            // so the window is not rescaled for system font or DPI changes.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            // Each strip gets its own renderer built on a new TanColorTable instance, so the main
            // toolbar, device toolbar and system-settings menu all share one colour scheme.
            tbrMain.Renderer = new ToolStripProfessionalRenderer(
                new IPSurveillance.Utils.TanColorTable());
            tbrDevices.Renderer = new ToolStripProfessionalRenderer(
                new IPSurveillance.Utils.TanColorTable());
            cmsSystemSettings.Renderer = new ToolStripProfessionalRenderer(
                new IPSurveillance.Utils.TanColorTable());
            // Keeps whatever CrossNotify.GetInstance returns, so this form talks to the
            // notification object through that instance.
            m_NotifyInstance = IPSurveillance.Utils.CrossNotify.GetInstance();
            m_NewFunction = IPSurveillance.Utils.CrossNotify.MainFunction.None;
            // Application.ProductVersion is read once here, and both the title and the status-bar
            // version label are cut from this same string.
            string strApp = System.Windows.Forms.Application.ProductVersion;
            this.Text = "Settings for " + IPSurveillance.Utils.StaticData.INISettings.AppProductShortName
                + " (Version : " + strApp.Substring(0, strApp.IndexOf('.', 0) + 2)
                + IPSurveillance.Utils.StaticData.INISettings.VersionTailString + ")";
            // Applies the same cut as the title, so the status bar and the title bar show the same
            // short version plus the tail string.
            tsslblVersion.Text = strApp.Substring(0, strApp.IndexOf('.', 0) + 2)
                + IPSurveillance.Utils.StaticData.INISettings.VersionTailString;
            settingForm = null;
            this.SetStatusBarToFirstArea();
			// The "next" status label is shown only when DisplayLivePerformance is set in the INI
			// settings.
			tsslblGotoNextHS.Visible = IPSurveillance.Utils.StaticData.INISettings.DisplayLivePerformance;
			// Assigned here rather than in an initializer, which is still allowed for a readonly
			// field; after this point it cannot be reassigned.
			this.syncMouseDownAndPopupMenu = new object();
			// Runs last, once the captions, title and status bar are in place.
			this.StartTimer();
		}
		/// <summary>
		/// Sets every visible caption from ISResource, so the language of the texts follows
		/// ISResource.Culture. Several resources are used more than once: the group-menu add and
		/// remove items reuse frmSettingsI50 and frmSettingsI52 from the device menu, and two sets
		/// of mode labels get the same commonWord texts.
		/// </summary>
		private void InitializeRes()
		{
			// Only for Italian (two-letter code "it"), groupBox4 is given Arial 8 before its
			// caption is set; every other culture keeps the designer's font.
			if (ISResource.Culture.TwoLetterISOLanguageName == "it")
			{
				groupBox4.Font = new Font("Arial", 8);                  
			}
			tpDvsPanel.Text = ISResource.frmSettingsI01;
			label21.Text = ISResource.frmSettingsI02;
			label20.Text = ISResource.frmSettingsI03;
			gbAlarmProcess.Text = ISResource.frmSettingsI04;
			label24.Text = ISResource.frmSettingsI05;
			label23.Text = ISResource.frmSettingsI06;
			label22.Text = ISResource.frmSettingsI07;
			label17.Text = ISResource.frmSettingsI08;
			label16.Text = ISResource.frmSettingsI09;
			label1.Text = ISResource.frmSettingsI10;
			gbScheduler.Text = ISResource.frmSettingsI11;
			label2.Text = ISResource.frmSettingsI12;
			groupBox4.Text = ISResource.frmSettingsI13;
			groupBox3.Text = ISResource.frmSettingsI14;
			btnScheduleData.Text = ISResource.frmSettingsI15;
			gbDeviceRecording.Text = ISResource.frmSettingsI16;
			groupBox1.Text = ISResource.frmSettingsI17;
			label28.Text = ISResource.frmSettingsI18;
			label26.Text = ISResource.frmSettingsI19;
			btnRec.Text = ISResource.frmSettingsI20;
			gbRecMode.Text = ISResource.frmSettingsI21;
			gbDvsInfo.Text = ISResource.frmSettingsI22;
			label14.Text = ISResource.frmSettingsI23;
			label11.Text = ISResource.frmSettingsI24;
			label8.Text = ISResource.frmSettingsI25;
			label12.Text = ISResource.frmSettingsI26;
			label9.Text = ISResource.frmSettingsI27;
			label10.Text = ISResource.frmSettingsI28;
			tpWebPage.Text = ISResource.frmSettingsI29;
			tsbtnAddGroup.Text = ISResource.frmSettingsI30;
			tsbtnRemoveGroup.Text = ISResource.frmSettingsI31;
			tsbtnAddCamera.Text = ISResource.frmSettingsI32;
			tsbtnRemoveCamera.Text = ISResource.frmSettingsI33;
			tsbtnEditCamera.Text = ISResource.frmSettingsI34;
			tsbtnDeviceSetting.Text = ISResource.frmSettingsI35;
			tsbtnSystemSettings.Text= ISResource.frmSettingsI36;
			miDeviceSetting.Text = ISResource.frmSettingsI37;
			miMoveTopCam.Text = ISResource.frmSettingsI38;
			miMoveUpCam.Text = ISResource.frmSettingsI39;
			miMoveDownCam.Text = ISResource.frmSettingsI40;
			miMoveBottomCam.Text = ISResource.frmSettingsI41;
			miMoveToPrevGroup.Text = ISResource.frmSettingsI42;
			miMoveToNextGroup.Text = ISResource.frmSettingsI43;
			miMoveTopGroup.Text = ISResource.frmSettingsI44;
			miMoveUpGroup.Text = ISResource.frmSettingsI45;
			miMoveDownGroup.Text = ISResource.frmSettingsI46;
			miMoveBottomGroup.Text = ISResource.frmSettingsI47;
			miAddGroup.Text = ISResource.frmSettingsI48;
			miRemoveGroup.Text = ISResource.frmSettingsI49;
			miAddCamera.Text = ISResource.frmSettingsI50;
			miEditCamera.Text = ISResource.frmSettingsI51;
			miRemoveCamera.Text = ISResource.frmSettingsI52;
			// Unlike the items around it, this caption is a fixed string, so it does not change
			// with the culture.
			miEditGroup.Text = "Edit Group";
			// Uses the same resource entries as miAddCamera and miRemoveCamera, so the group menu
			// and the device menu show the same wording for these actions.
			miGroupAddCamera.Text = ISResource.frmSettingsI50;
			miGroupRemoveCamera.Text = ISResource.frmSettingsI52;
			tmiGlobalSettings.Text = ISResource.frmSettingsI53;
			tmiEventNotification.Text = ISResource.frmSettingsI54;
			tmiRecordingSettings.Text = ISResource.frmSettingsI55;
			tmiScheduler.Text = ISResource.frmSettingsI56;
			tmiSeqViews.Text = ISResource.frmSettingsI57;
			tmiPtz.Text = ISResource.frmSettingsI58;
			tmiAuthoritySetup.Text = ISResource.frmSettingsI59;
			// This title is later replaced by the constructor, which writes the versioned title
			// after this method returns.
			this.Text = ISResource.frmSettingsI60;
			label15.Text = ISResource.commonWord_Disable;
			label13.Text = ISResource.commonWord_EventMode;
			label7.Text = ISResource.commonWord_ContinuousMode;
			label18.Text = ISResource.commonWord_MotionAlarm;
			label19.Text = ISResource.commonWord_SensorAlarm;
			// label13/label7 and label4/label3 receive the same EventMode and ContinuousMode
			// words, as do label18/label19 and label5/label6 with the alarm words, giving matching
			// captions for two parallel option blocks.
			label4.Text = ISResource.commonWord_EventMode;
			label3.Text = ISResource.commonWord_ContinuousMode;
			label5.Text = ISResource.commonWord_MotionAlarm;
			label6.Text = ISResource.commonWord_SensorAlarm;
			chkMotionAlarmRec.Text = ISResource.commonWord_MotionAlarm;
			chkSensorAlarmRec.Text = ISResource.commonWord_SensorAlarm;
			rdoEventMode.Text = ISResource.commonWord_EventMode;
			rdoContinuousMode.Text = ISResource.commonWord_ContinuousMode;
			miDisplayMode.Text = ISResource.funWord_DisplayMode0;
			miDisplay1.Text = ISResource.funWord_DisplayMode1;
			miDisplay2.Text = ISResource.funWord_DisplayMode2;
			miDisplay3.Text = ISResource.funWord_DisplayMode3;
			miDisplay4.Text = ISResource.funWord_DisplayMode4;
			miDisplay5.Text = ISResource.funWord_DisplayMode5;
			miDisplay6.Text = ISResource.funWord_DisplayMode6;
			tsbtnLive.Text = ISResource.funWord_LiveMonitor;
			tsbtnPlayback.Text = ISResource.funWord_PlaybackViewer;
			tsbtnSettings.Text = ISResource.funWord_Settings;
			tsbtnLock.Text = ISResource.funWord_LockApplication;
			tsbtnLogout.Text = ISResource.funWord_Logout;
			tsbtnTray.Text = ISResource.funWord_Tray;
			tsbtnExit.Text = ISResource.funWord_ExitMonitor;
			tsslblGotoPreviousHS.Text = ISResource.staWord_Previous;
			tsslblGotoNextHS.Text = ISResource.staWord_Next;
			tsslblVersionCaption.Text = ISResource.staWord_Version;
			tsslblDateTimeCaption.Text = ISResource.staWord_DT;
			tsslblCpuCaption.Text = ISResource.staWord_CPU;
			tsslblRamCaption.Text = ISResource.staWord_AvMem;
			tsslblDiskCaption.Text = ISResource.staWord_Disk;
			tsslblFPSCaption.Text = ISResource.staWord_Rate;
			tsslblFlowRateCaption.Text = ISResource.staWord_Total;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true on an explicit Dispose call and false when the finalizer runs;
			// managed objects such as the component container are released only in the first case.
			if( disposing )
			{
				// The container can be null when no component was registered, so it is disposed
				// only if present.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Called in both cases, after this form's own cleanup, so the base Form can release
			// its window and handle.
			base.Dispose( disposing );
		}
		#endregion
		#region End of settings bar.
		#region public variable.
		/// <summary>
		/// These five public status strings have no initializer, so each is null until something
		/// assigns it. They are plain fields with no locking, so any code holding the form can read
		/// or write them.
		/// </summary>
		public string strCpu; 
		public string strRam;
		public string strDisk;
		public string strFPS;
		public string strbps;
		#endregion
		#endregion
    }
}
