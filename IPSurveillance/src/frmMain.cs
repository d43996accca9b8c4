/*
 * Runs the application shell from a borderless, minimized window that never appears in the
 * taskbar: the tray icon and its context menu open the live viewer, playback and settings windows,
 * each kept as a single instance and gated by a login or unlock dialog. The constructor wires
 * shared singletons (device manager, recorders, schedule scanner, e-mail worker, event listener
 * and the cross-window notifier), and this form routes their callbacks. Camera events and schedule
 * changes are re-posted with BeginInvoke when they arrive off the UI thread, before they touch
 * windows, the event container, recorders or the device dataset. Requests from child windows come
 * through CrossNotify and close, hide to the tray, lock or swap windows, while
 * StaticData.UserAuthority and msLockUser carry login and lock state between these paths. On
 * closing, the form shows itself as a wait notice, shuts the services down in a fixed order and
 * then restores the screen resolution.
 */
namespace IPSurveillance
{
    using IPSurveillance.Devices;
    using IPSurveillance.Disk;
    using IPSurveillance.Forms;
    using IPSurveillance.Notice;
    using IPSurveillance.Utils;
    using PI;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Net.Mail;
    using System.Threading;
    using System.Windows.Forms;

    public class frmMain : Form
    {
        /// <summary>
        /// Splash window shown while a large child window is being built; OpenLogoForm and
        /// CloseLogoForm create and dispose it around each construction.
        /// </summary>
        private frmLogo fLogo;
        private IPSurveillance.Forms.frmLiveViewer fLive;
        private IPSurveillance.Forms.frmSettings fSettings;
        private IPSurveillance.Forms.frmPlayBack fPlayback;
        private frmUnLock fUnlock;
        private frmLogin fLogin;
        private frmChangePassword fChangePwd;
        /// <summary>
        /// User ID captured when the session is locked. Non-null means the session is locked: tray
        /// clicks then go to the unlock dialog instead of the menu, and a successful unlock sets it
        /// back to null.
        /// </summary>
        private string msLockUser;
        /// <summary>
        /// Remembers which child window was hidden by a tray request so a later tray click can
        /// bring it back; None means nothing is parked.
        /// </summary>
        private TrayForm mfTray;
        /// <summary>
        /// Shared notifier through which child windows ask for a switch of the main function (live,
        /// playback, settings, lock, tray, logout).
        /// </summary>
        private CrossNotify notifyNewFunc;
        private IPSurveillance.Devices.DeviceManager dvsManager;
        private ScheduleScaner mScheduleScaner;
        private CResolution changeRes;
        private EventListener eventListener;
        private IPSurveillance.Notice.EventContainer mEventsObject;
        private IPSurveillance.Notice.EmailNoticeWork mEmailNotice;
        private NotifyIcon notifyIcon1;
        /// <summary>
        /// Fires once after a lock request from a child window; its tick shows the unlock dialog
        /// outside the notifier callback and then disables itself.
        /// </summary>
        private System.Windows.Forms.Timer UnlockTimer;
        private Panel panel1;
        private Label lblEndMsg;
        /// <summary>
        /// Popup box handler for event notices; its limits, display period and tick length are
        /// synced to StaticData just before each message is added.
        /// </summary>
        private PopupMessageHandler popupMessageHandler;
        private ContextMenuStrip menuOptions;
        private ToolStripMenuItem miMonitor;
        private ToolStripMenuItem miPlayback;
        private ToolStripMenuItem miSettings;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem miTools;
        private ToolStripMenuItem miChangePassword;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem miLock;
        private ToolStripMenuItem miLogout;
        private ToolStripMenuItem miExit;
        private IContainer components;

        public frmMain()
        {
            // InitializeComponent must run first: InitializeRes writes localized text onto the
            // menu items and popup handler it creates, replacing the designer defaults.
            this.InitializeComponent();
            this.InitializeRes();

            this.AutoScaleMode = AutoScaleMode.None;

            // The CResolution instance is kept in a field because frmMain_FormClosed uses the same
            // object to restore the resolution it may change.
            changeRes = new CResolution();

            // The size check below runs after this call, so with FixResolution enabled the screen
            // has already been switched to 1024x768 when it is measured.
            this.ProcessResolution();


            Screen icscreen = Screen.PrimaryScreen;
            // Too small a screen only brings up a warning; startup carries on regardless.
            if ((icscreen.Bounds.Width < 1024) || (icscreen.Bounds.Height < 768)) 
            {
                MessageBox.Show(ISResource.frmMainU6, StaticData.INISettings.AppProductLongName,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }


            this.lblEndMsg.Text = String.Format(ISResource.frmMainU1,StaticData.INISettings.AppProductShortName);

            string ver = Application.ProductVersion;
            this.Text = StaticData.INISettings.AppProductLongName + " (" + ISResource.frmMainU2 + " : " +
                ver.Substring(0, ver.IndexOf('.', 0) + 2) + ")";

            this.notifyIcon1.Text = StaticData.INISettings.AppProductLongName;

            // Starts unlocked with no window parked in the tray.
            msLockUser = null;
            mfTray = TrayForm.None;



            this.notifyNewFunc = CrossNotify.GetInstance();
            this.notifyNewFunc.onFuncChanged += new CrossNotify.FuncChangedCallBack(notifyNewFunc_onFuncChanged);

            

            IPSurveillance.AudioPlayer.AudioPlayerProxy.InitProxy();

            // The shared event container is created with the buffer size from the configuration;
            // PutEventToContainer stores each alarm here.
            this.mEventsObject = IPSurveillance.Notice.EventContainer.GetInstance(StaticData.ConfigSettings.EventBufferSize);

            this.dvsManager = IPSurveillance.Devices.DeviceManager.GetInstance();

            try
            {
                // A failure loading recorders from the device table is reported but does not stop
                // startup; channels without a recorder are skipped later where the recorder lookup
                // yields null.
                DevicesRecorder.LoadRecordersFromDb(this.dvsManager.GetDataSet().WORK_DEVICE);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            this.mScheduleScaner = ScheduleScaner.GetInstance();
            // The schedule handler is registered before StartScan, so it is in place from the
            // first scan.
            this.mScheduleScaner.AddOnScheduleTriger(new ScheduleScaner.ScheduleTrigerCallBack(this.mScheduleScaner_onScheduleTriger));
            this.mScheduleScaner.StartScan();


            this.mEmailNotice = GlobalEmailNoticeWork.GetInstance();
            this.mEmailNotice.NoticeCompleted += new NoticeCompletedEventHandler(this.mEmailNotice_NoticeCompleted);




            this.eventListener = EventListener.GetInstance();
            // Each live device is registered under its channel ID; eventListener_onEventTrigger
            // later looks the device up in DevicesProxy.LiveDevices by that same ID.
            eventListener.onEventTrigger += new EventListener.EventTriggerCallBack(this.eventListener_onEventTrigger);

            foreach (DevicesProxy.LocalDevice localDevice in DevicesProxy.LiveDevices)
            {
                eventListener.Add(localDevice.GetDeviceInfo().ChannelID, localDevice);
            }


            {
                {
                    // An icon file in the Brand folder next to the executable, if present,
                    // replaces the designer's tray icon; it is loaded at 16x16, the usual tray
                    // size.
                    string brandPath = Application.StartupPath + @"\Brand\";
                    if (System.IO.File.Exists(brandPath + "notifyIcon.ICO"))
                    {
                        Icon icon1 = new Icon(brandPath + "notifyIcon.ICO", new System.Drawing.Size(16, 16));
                        this.notifyIcon1.Icon = icon1;
                    }

                }
         
                
            }




        }

        /// <summary>
        /// Replaces the designer's fixed English captions with localized resource strings.
        /// </summary>
        private void InitializeRes()
        {
            this.popupMessageHandler.WindowTitle = ISResource.frmMainI2;
            this.miMonitor.Text = ISResource.frmMainI3;
            this.miPlayback.Text = ISResource.frmMainI4;
            this.miSettings.Text = ISResource.frmMainI5;
            this.miTools.Text = ISResource.frmMainI6;
            this.miChangePassword.Text = ISResource.frmMainI7;
            this.miLock.Text = ISResource.frmMainI8;
            this.miLogout.Text = ISResource.frmMainI9;
            this.miExit.Text = ISResource.frmMainI10;
        }

        /// <summary>
        /// May be raised off the UI thread. The call is re-posted with BeginInvoke so that form
        /// fields and the popup handler are touched only on the UI thread. The steps then run in
        /// order: log entry, e-mail, popup, buzzer.
        /// </summary>
        private void eventListener_onEventTrigger(object sender, EventListener.TriggerStateEventArgs e)
        {
            // When raised from another thread, the same handler is queued on the UI thread and
            // this call returns at once; the queued call then passes this check and runs the
            // steps.
            if (this.InvokeRequired)
            {

                EventListener.EventTriggerCallBack evt = new EventListener.EventTriggerCallBack(this.eventListener_onEventTrigger);
                this.BeginInvoke(evt, new object[] { sender, e });

                return;
            }

            // Looks the device up by channel ID; devices were registered with the listener in the
            // constructor using the same key.
            DevicesProxy.LocalDevice localDevice = DevicesProxy.LiveDevices[e.ChannelID];

            this.PutEventToContainer(localDevice, e.TriggerType, e.EventImageTime);

            this.EmailNoticeProcess(localDevice, e.TriggerType);

            this.PopupMessageProcess(localDevice, e.TriggerType);

            // The buzzer sounds for the alarm types the camera has it set for.
            DeviceInfo di = localDevice.GetDeviceInfo();
            if ((di.MotionBuzzer && e.TriggerType == NoticeEventType.MotionAlarm)
                || (di.SensorBuzzer && e.TriggerType == NoticeEventType.SensorAlarm))
            {
                IPSurveillance.AudioPlayer.AudioPlayerProxy.PlayAlarm();
            }

        }

        /// <summary>
        /// Stores an alarm in the shared event container, flagging whether the recorder was
        /// capturing it. Motion and sensor alarms are stored only when the channel has a recorder;
        /// disk-full is always stored with the flag off; any other type is not stored.
        /// </summary>
        private void PutEventToContainer(DevicesProxy.LocalDevice dvs, NoticeEventType type, DateTime eventImageTime)
        {
            DeviceInfo di = dvs.GetDeviceInfo();

            int chID = di.ChannelID;

            DevicesRecorder.NetRecWriter recorder = DevicesRecorder.NetRecWriterCollection[chID];

            bool isInRecord = false;
            EventContect eventContent = null;

            switch (type)
            {
                case NoticeEventType.MotionAlarm:

                    if (recorder != null)
                    {
                        if (recorder.IsRecording)
                        {
                            // An alarm counts as recorded when the recorder runs continuously, or
                            // runs in event mode set to include this alarm type. A recorder that
                            // is stopped, or in event mode without motion recording, still gets an
                            // entry, but with isInRecord false.
                            if ((recorder.IsContinuousModeRecording)
                                || (recorder.IsEventModeRecording && recorder.IsIncludeMotionAlarmRec))
                                isInRecord = true;
                        }

                        eventContent = new EventContect(chID, NoticeEventType.MotionAlarm, eventImageTime, isInRecord);
                        this.mEventsObject.PutData(eventContent);
                    }

                    break;

                case NoticeEventType.SensorAlarm:

                    if (recorder != null)
                    {
                        if (recorder.IsRecording)
                        {
                            // Same rule as for motion alarms, but checked against the
                            // sensor-inclusion flag of event mode.
                            if ((recorder.IsContinuousModeRecording)
                                || (recorder.IsEventModeRecording && recorder.IsIncludeSensorAlarmRec))
                                isInRecord = true;
                        }

                        eventContent = new EventContect(chID, NoticeEventType.SensorAlarm, eventImageTime, isInRecord);
                        this.mEventsObject.PutData(eventContent);
                    }

                    break;

                case NoticeEventType.DiskFull:

                    // Disk-full entries never depend on the recorder, so the entry is written even
                    // when the channel has no recorder.
                    eventContent = new EventContect(chID, NoticeEventType.DiskFull, eventImageTime, false);
                    this.mEventsObject.PutData(eventContent);

                    break;

            }

        }

        /// <summary>
        /// Queues an e-mail only when the device's per-type e-mail flag matches the event type, so
        /// the default case below is never reached through this guard.
        /// </summary>
        private void EmailNoticeProcess(DevicesProxy.LocalDevice dvs, NoticeEventType type)
        {
            DeviceInfo di = dvs.GetDeviceInfo();

            if ((di.EmailMotion && type == NoticeEventType.MotionAlarm)
                || (di.EmailSensor && type == NoticeEventType.SensorAlarm)
                || (di.EmailDiskFull && type == NoticeEventType.DiskFull))
            {

                int chID = di.ChannelID;

                // The attachment limit is written onto the shared e-mail worker before every send,
                // so a changed setting applies to the next notice.
                mEmailNotice.MaxAttatchmentCount = StaticData.EventAttatchedFileNumbers;

                MailMessage mMail = new MailMessage();
                // The configured event address serves as both sender and recipient.
                mMail.From = new MailAddress(StaticData.EventEmailAddr);
                mMail.To.Add(StaticData.EventEmailAddr);
                // The subject starts with the device IP and a space; the switch below appends the
                // event name.
                mMail.Subject = di.IpAddress + " ";


                NetworkCredential smtpAuthCred = null;
                // Credentials are built only when SMTP authentication is required; otherwise null
                // is passed to the e-mail worker.
                if (StaticData.SmtpRequireAuth)
                {
                    smtpAuthCred = new NetworkCredential(StaticData.SmtpUser, StaticData.SmtpPwd);
                }


                // Key identifying the notice, made from channel and event type, e.g. channel 3
                // with a motion alarm gives "3-MotionAlarm".
                string EmailNoticeGuid = chID.ToString() + "-" + type.ToString();
                mMail.Body = "[" + StaticData.INISettings.AppProductShortName + "] sent this mail by event.\nThe event occurs in the ["
                    + di.DeviceTitle + "] device."; 
                String smtpServer = StaticData.EventSmtpServer;


                switch (type)
                {
                    case NoticeEventType.MotionAlarm:
                        mMail.Subject += "Motion Alarm";

                        // Any exception from queuing the send is discarded, so the popup and
                        // buzzer steps in eventListener_onEventTrigger still run.
                        try
                        {

                            mEmailNotice.EmailNoticeAsync(smtpServer, smtpAuthCred, mMail, type, chID, EmailNoticeGuid, null);

                        }
                        catch (Exception)
                        {
                        }

                        break;

                    case NoticeEventType.SensorAlarm:
                        mMail.Subject += "Sensor Alarm";

                        try
                        {

                            mEmailNotice.EmailNoticeAsync(smtpServer, smtpAuthCred, mMail, type, chID, EmailNoticeGuid, null);
                        }
                        catch (Exception)
                        {
                        }
                        break;

                    case NoticeEventType.DiskFull:
                        mMail.Subject += "Disk Full";

                        try
                        {

                            mEmailNotice.EmailNoticeAsync(smtpServer, smtpAuthCred, mMail, type, chID, EmailNoticeGuid, null);
                        }
                        catch (Exception)
                        {
                        }
                        break;

                    default:
                        break;

                }
            }
        }

        /// <summary>
        /// Decides whether to show a popup and with which setting set. Nothing pops up while the
        /// live viewer is open and visible. The main-window settings (POP_MW_*) apply when no child
        /// window exists or any existing one is hidden; the playback settings (POP_PV_*) apply only
        /// when playback is visible and no existing window is hidden; settings-window rules
        /// (POP_SF_*) apply otherwise when settings is visible.
        /// </summary>
        private void PopupMessageProcess(DevicesProxy.LocalDevice dvs, NoticeEventType type)
        {
            if (fLive == null || (fLive != null && !fLive.Visible))
            {
                bool ispop = false;
                // && binds tighter than ||, so the first clause means all three windows are null.
                // Example: live null, playback visible, settings hidden: the settings clause is
                // true, so the main-window rules are used, not the playback ones.
                if (fLive == null && fPlayback == null && fSettings == null
                    || (fLive != null && !fLive.Visible)
                    || (fPlayback != null && !fPlayback.Visible)
                    || (fSettings != null && !fSettings.Visible))
                {
                    switch (type)
                    {
                        case NoticeEventType.MotionAlarm:
                            ispop = StaticData.POP_MW_MA;
                            break;

                        case NoticeEventType.SensorAlarm:
                            ispop = StaticData.POP_MW_SA;
                            break;

                        case NoticeEventType.DiskFull:
                            ispop = StaticData.POP_MW_DF;
                            break;
                    }
                }
                else if (fPlayback != null && fPlayback.Visible)
                {
                    switch (type)
                    {
                        case NoticeEventType.MotionAlarm:
                            ispop = StaticData.POP_PV_MA;
                            break;

                        case NoticeEventType.SensorAlarm:
                            ispop = StaticData.POP_PV_SA;
                            break;

                        case NoticeEventType.DiskFull:
                            ispop = StaticData.POP_PV_DF;
                            break;
                    }
                }
                else if (fSettings != null && fSettings.Visible)
                {
                    switch (type)
                    {
                        case NoticeEventType.MotionAlarm:
                            ispop = StaticData.POP_SF_MA;
                            break;

                        case NoticeEventType.SensorAlarm:
                            ispop = StaticData.POP_SF_SA;
                            break;

                        case NoticeEventType.DiskFull:
                            ispop = StaticData.POP_SF_DF;
                            break;
                    }
                }




                if (ispop)
                {

                    // The handler's properties are written only when they differ from StaticData,
                    // so repeated events leave an unchanged configuration alone.
                    if (this.popupMessageHandler.MaxBoxes != StaticData.MaxNumberOfPopup)
                    {
                        this.popupMessageHandler.MaxBoxes = (int)StaticData.MaxNumberOfPopup;
                    }

                    // A positive period gives timed boxes; zero or less switches the handler to
                    // boxes that stay until closed.
                    if (StaticData.PopupPeriod > 0)
                    {

                        if (this.popupMessageHandler.InfinitePeriod)
                        {
                            this.popupMessageHandler.InfinitePeriod = false;
                        }

                        if (this.popupMessageHandler.DefaultDisplayPeriod != StaticData.PopupPeriod)
                        {
                            this.popupMessageHandler.DefaultDisplayPeriod = (int)StaticData.PopupPeriod;
                        }

                        // Long periods use the slower 500 tick length; e.g. a period of 10 keeps
                        // 250, a period of 90 switches to 500. Infinite boxes also use 500.
                        if (StaticData.PopupPeriod >= 60)
                        {
                            if (this.popupMessageHandler.Ticklength != 500)
                            {
                                this.popupMessageHandler.Ticklength = 500;
                            }
                        }
                        else
                        {
                            if (this.popupMessageHandler.Ticklength != 250)
                            {
                                this.popupMessageHandler.Ticklength = 250;
                            }
                        }
                    }
                    else
                    {
                        if (!this.popupMessageHandler.InfinitePeriod)
                        {
                            this.popupMessageHandler.InfinitePeriod = true;
                        }

                        if (this.popupMessageHandler.Ticklength != 500)
                        {
                            this.popupMessageHandler.Ticklength = 500;
                        }
                    }

                    try
                    {
                        DeviceInfo di = dvs.GetDeviceInfo();
                        // The channel display mode picks the device label: 1 title, 2 IP, 3 title
                        // - IP, 4 IP - title, 5 IP : port, 6 IP : port - connect mode. Any other
                        // value leaves the label empty, and the popup then shows only the event
                        // tag.
                        int channelDisplayMode = StaticData.GetChannelDisplayMode();
                        string msg = "";
                        switch (channelDisplayMode)
                        {
                            case 1:
                                msg = di.DeviceTitle;
                                break;

                            case 2:
                                msg = di.IpAddress;
                                break;

                            case 3:
                                msg = di.DeviceTitle + " - " + di.IpAddress;
                                break;

                            case 4:
                                msg = di.IpAddress + " - " + di.DeviceTitle;
                                break;

                            case 5:
                                msg = di.IpAddress + " : " + di.Port.ToString();
                                break;

                            case 6:
                                msg = di.IpAddress + " : " + di.Port.ToString() + " - " + di.Connect_Mode.ToString();
                                break;
                        }


                        // The event tag goes on a second line under the device label; unknown
                        // types get a generic "[Alarm]" tag.
                        switch (type)
                        {
                            case NoticeEventType.MotionAlarm:
                                msg += "\n [Motion Alarm] ";
                                break;

                            case NoticeEventType.SensorAlarm:
                                msg += "\n [Sensor Alarm] ";
                                break;

                            case NoticeEventType.DiskFull:
                                msg += "\n [Disk Full] ";
                                break;

                            default:
                                msg += "\n [Alarm] ";
                                break;
                        }

                        this.popupMessageHandler.AddMessage(msg);

                    }
                    catch (Exception)
                    {
                    }

                }

            }
        }

        /// <summary>
        /// Completion callback for sends queued by EmailNoticeProcess; a cancelled send, as from
        /// AllEmailNoticeCancelAsync during closing, returns here with no further action.
        /// </summary>
        private void mEmailNotice_NoticeCompleted(object sender, NoticeCompletedEventArgs e)
        {
            if (e.Cancelled)
            {

                return;
            }

            if (e.Error != null)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The form is borderless, minimized and kept out of the taskbar, so
        /// normally only the tray icon is seen; its single label becomes visible only when
        /// FormClosing restores the window as a shutdown notice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.UnlockTimer = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblEndMsg = new System.Windows.Forms.Label();
            this.popupMessageHandler = new PI.PopupMessageHandler(this.components);
            this.menuOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.miPlayback = new System.Windows.Forms.ToolStripMenuItem();
            this.miSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.miTools = new System.Windows.Forms.ToolStripMenuItem();
            this.miChangePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.miLock = new System.Windows.Forms.ToolStripMenuItem();
            this.miLogout = new System.Windows.Forms.ToolStripMenuItem();
            this.miExit = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.menuOptions.SuspendLayout();
            this.SuspendLayout();
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseUp);
            this.UnlockTimer.Tick += new System.EventHandler(this.UnlockTimer_Tick);
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lblEndMsg);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(494, 40);
            this.panel1.TabIndex = 0;
            this.lblEndMsg.Location = new System.Drawing.Point(6, 10);
            this.lblEndMsg.Name = "lblEndMsg";
            this.lblEndMsg.Size = new System.Drawing.Size(483, 23);
            this.lblEndMsg.TabIndex = 0;
            this.lblEndMsg.Text = "IP Surveillance is in course of finishing, please wait a moment....";
            this.lblEndMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.popupMessageHandler.DefaultDisplayPeriod = 10;
            this.popupMessageHandler.Dropspeed = 250;
            this.popupMessageHandler.Ticklength = 250;
            this.popupMessageHandler.WindowTitle = "Event";
            this.menuOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miMonitor, this.miPlayback, this.miSettings, this.toolStripMenuItem1, this.miTools, this.toolStripMenuItem2, this.miLock, this.miLogout, this.miExit });
            this.menuOptions.Name = "menuOptions";
            this.menuOptions.Size = new System.Drawing.Size(117, 170);
            this.menuOptions.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            this.miMonitor.Image = ((System.Drawing.Image)(resources.GetObject("miMonitor.Image")));
            this.miMonitor.Name = "miMonitor";
            this.miMonitor.Size = new System.Drawing.Size(116, 22);
            this.miMonitor.Text = "&Monitor";
            this.miMonitor.Click += new System.EventHandler(this.miMonitor_Click);
            this.miPlayback.Image = ((System.Drawing.Image)(resources.GetObject("miPlayback.Image")));
            this.miPlayback.Name = "miPlayback";
            this.miPlayback.Size = new System.Drawing.Size(116, 22);
            this.miPlayback.Text = "&Playback";
            this.miPlayback.Click += new System.EventHandler(this.miPlayback_Click);
            this.miSettings.Image = ((System.Drawing.Image)(resources.GetObject("miSettings.Image")));
            this.miSettings.Name = "miSettings";
            this.miSettings.Size = new System.Drawing.Size(116, 22);
            this.miSettings.Text = "&Settings";
            this.miSettings.Click += new System.EventHandler(this.miSettings_Click);
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(113, 6);
            this.miTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miChangePassword });
            this.miTools.Name = "miTools";
            this.miTools.Size = new System.Drawing.Size(116, 22);
            this.miTools.Text = "&Tools";
            this.miChangePassword.Name = "miChangePassword";
            this.miChangePassword.Size = new System.Drawing.Size(160, 22);
            this.miChangePassword.Text = "&Change password";
            this.miChangePassword.Click += new System.EventHandler(this.miChangePassword_Click);
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(113, 6);
            this.miLock.Image = ((System.Drawing.Image)(resources.GetObject("miLock.Image")));
            this.miLock.Name = "miLock";
            this.miLock.Size = new System.Drawing.Size(116, 22);
            this.miLock.Text = "&Lock";
            this.miLock.Click += new System.EventHandler(this.miLock_Click);
            this.miLogout.Image = ((System.Drawing.Image)(resources.GetObject("miLogout.Image")));
            this.miLogout.Name = "miLogout";
            this.miLogout.Size = new System.Drawing.Size(116, 22);
            this.miLogout.Text = "Log&out";
            this.miLogout.Click += new System.EventHandler(this.miLogout_Click);
            this.miExit.Image = ((System.Drawing.Image)(resources.GetObject("miExit.Image")));
            this.miExit.Name = "miExit";
            this.miExit.Size = new System.Drawing.Size(116, 22);
            this.miExit.Text = "&Exit";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.ClientSize = new System.Drawing.Size(494, 40);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Arial", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmMain";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmMain";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.panel1.ResumeLayout(false);
            this.menuOptions.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// At startup the live viewer opens, after a login dialog if no user is signed in.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            this.ShowLiveViewer();
        }

        /// <summary>
        /// A user close or an Application.Exit call asks for confirmation, with Cancel as the
        /// default button; other close reasons go straight to cleanup. Cancel keeps the application
        /// running.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult dlgResult = DialogResult.OK;

            if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.ApplicationExitCall)
            {
                dlgResult = MessageBox.Show(ISResource.frmMainU3 + "\n" + 
                    ISResource.frmMainU5, ISResource.commonWord_Warning, 
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            if (dlgResult == DialogResult.OK)
            {
                // Child windows are closed first, then this form is brought to the front and
                // pumped with DoEvents so the wait message is painted before the slow shutdown
                // steps.
                this.ReleaseAllForm();

                this.Cursor = Cursors.WaitCursor;
                this.TopMost = true;
                this.WindowState = FormWindowState.Normal;
                this.Activate();
                Application.DoEvents();

                // Event sources stop before the services they feed: listener cleared, pending
                // e-mails cancelled, schedule handler removed and scanning stopped.
                eventListener.Clear();

                mEmailNotice.AllEmailNoticeCancelAsync(true);

                mScheduleScaner.RemoveOnScheduleTriger(new ScheduleScaner.ScheduleTrigerCallBack(this.mScheduleScaner_onScheduleTriger));
                mScheduleScaner.StopScan();

                // Recorder status is written into the device rows before SaveDevices so the saved
                // data reflects it; only then are the recorders released and the devices
                // destroyed.
                DevicesRecorder.UpdRecordersStatusToDataSet(this.dvsManager.GetDataSet().WORK_DEVICE);
                this.dvsManager.SaveDevices(true);
                DevicesRecorder.ReleaseRecordersFromCollection();

                this.dvsManager.DestoryLocalDevices();

                IPSurveillance.AudioPlayer.AudioPlayerProxy.DestoryProxy();


                // Hiding the tray icon keeps it from lingering in the notification area after
                // exit.
                this.notifyIcon1.Visible = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Undoes the resolution change made by ProcessResolution once the form has closed.
            changeRes.RetainResolution();
        }

        private void mScheduleScaner_onScheduleTriger(object sender, ScheduleScaner.ScheduleEventArgs e)
        {
            // Like the event handler, a call from another thread is queued on the UI thread and
            // this call returns at once.
            if (this.InvokeRequired)
            {
                ScheduleScaner.ScheduleTrigerCallBack schdTriger = new ScheduleScaner.ScheduleTrigerCallBack(this.mScheduleScaner_onScheduleTriger);
                this.BeginInvoke(schdTriger, new object[] { sender, e });

                return;
            }

            dsSetting ds = this.dvsManager.GetDataSet();
            dsSetting.WORK_DEVICERow row = ds.WORK_DEVICE.FindByCHANNEL_ID(e.ChannelID);
            // The device row is updated and saved before the recorder is touched. Record mode 1 is
            // continuous and 2 is event mode with its motion and sensor flags; Disable only clears
            // IS_RECORDING and leaves mode and flags as they were.
            if (e.ReceiveNewRecActionCommand != ScheduleScaner.ScheduleEventArgs.TrigerRecAction.Disable)
            {
                row.IS_RECORDING = true;
                if (e.ReceiveNewRecActionCommand == ScheduleScaner.ScheduleEventArgs.TrigerRecAction.ContinuousMode)
                {
                    row.RECORD_MODE = 1;
                }
                else
                {
                    row.RECORD_MODE = 2;
                }
                row.MOTION_REC = e.EventModeIncludeMotionRecord;
                row.SENSOR_REC = e.EventModeIncludeSensorRecord;
            }
            else
            {
                row.IS_RECORDING = false;
            }
            this.dvsManager.SaveDevices(false);


            DevicesRecorder.NetRecWriter recorder = DevicesRecorder.NetRecWriterCollection[e.ChannelID];
            // Channels without a recorder keep only the saved row change.
            if (recorder == null)
            {
                return;
            }

            switch (e.ReceiveNewRecActionCommand)
            {
                case ScheduleScaner.ScheduleEventArgs.TrigerRecAction.Disable:

                    if (recorder.IsRecording)
                    {
                        recorder.StopRecord();
                    }
                    break;

                case ScheduleScaner.ScheduleEventArgs.TrigerRecAction.ContinuousMode:

                    // A restart happens only if the recorder is not already recording
                    // continuously; a stop, a half-second pause on the UI thread, then a start. A
                    // start failure is shown but the schedule change stays saved.
                    if (!(recorder.IsRecording && recorder.IsContinuousModeRecording))
                    {
                        recorder.StopRecord();
                        try
                        {
                            Thread.Sleep(500);
                            recorder.StartRecord();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }

                    break;

                case ScheduleScaner.ScheduleEventArgs.TrigerRecAction.EventMode:

                    // Event mode restarts unless the recorder is already in event mode with both
                    // inclusion flags equal to the scheduled ones, so a change in only the motion
                    // or sensor flag still forces a restart.
                    if (!(recorder.IsRecording && recorder.IsEventModeRecording &&
                        recorder.IsIncludeMotionAlarmRec == e.EventModeIncludeMotionRecord && recorder.IsIncludeSensorAlarmRec == e.EventModeIncludeSensorRecord))
                    {
                        recorder.StopRecord();
                        try
                        {
                            Thread.Sleep(500);
                            recorder.StartRecord();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }

                    break;


            }







        }

        /// <summary>
        /// Forces 1024x768 only when FixResolution is set; called before each child window is shown
        /// and again on unlock and tray restore.
        /// </summary>
        private void ProcessResolution()
        {
            if (StaticData.ConfigSettings.FixResolution)
            {
                changeRes.ChangeResolution(1024, 768);
            }

        }

        /// <summary>
        /// Any earlier splash is closed first so only one exists; DoEvents lets it paint before the
        /// caller blocks building the next window.
        /// </summary>
        private void OpenLogoForm()
        {
            this.CloseLogoForm();
            fLogo = new frmLogo();
            fLogo.StartPosition = FormStartPosition.CenterScreen;
            fLogo.TopMost = true;
            fLogo.Show();
            Application.DoEvents();
        }

        private void CloseLogoForm()
        {
            if (fLogo != null)
            {
                fLogo.Close();
                fLogo.Dispose();
                fLogo = null;
            }
        }

        /// <summary>
        /// Opens the live viewer, signing in first if nobody is logged in; a cancelled login stops
        /// here. An existing viewer is only activated, so there is at most one. Viewer accounts are
        /// allowed here, unlike playback and settings.
        /// </summary>
        private void ShowLiveViewer()
        {
            bool doshow = true;

            if (StaticData.UserAuthority == IPSurveillance.Utils.StaticData.AuthorityType.None)
            {
                if (!this.ShowLoginForm())
                {
                    doshow = false;
                }
            }

            if (doshow)
            {
                this.ProcessResolution();
                if (fLive == null)
                {
                    this.OpenLogoForm();
                    fLive = new IPSurveillance.Forms.frmLiveViewer();
                    fLive.WindowState = FormWindowState.Maximized;
                    fLive.Show();

                    this.CloseLogoForm();
                }
                else
                {
                    fLive.Activate();
                }
            }
        }

        private void ShowPlayback()
        {
            bool doshow = true;

            if (StaticData.UserAuthority == IPSurveillance.Utils.StaticData.AuthorityType.None)
            {
                if (!this.ShowLoginForm())
                {
                    doshow = false;
                }
            }

            // Checked after the login step, so a user who has just signed in as a Viewer is
            // refused in the same call.
            if (StaticData.UserAuthority == IPSurveillance.Utils.StaticData.AuthorityType.Viewer)
            {
                MessageBox.Show(ISResource.frmMainU4, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                doshow = false;
            }
            if (doshow)
            {
                this.ProcessResolution();
                if (this.fPlayback == null)
                {
                    this.OpenLogoForm();
                    fPlayback = new IPSurveillance.Forms.frmPlayBack();
                    fPlayback.WindowState = FormWindowState.Maximized;
                    fPlayback.Show();

                    this.CloseLogoForm();
                }
                else
                {
                    fPlayback.Activate();
                }
            }
        }

        /// <summary>
        /// Same flow as ShowPlayback: login if needed, Viewer accounts refused, one instance reused
        /// by activation.
        /// </summary>
        private void ShowSettings()
        {
            bool doshow = true;

            if (StaticData.UserAuthority == IPSurveillance.Utils.StaticData.AuthorityType.None)
            {
                if (!this.ShowLoginForm())
                {
                    doshow = false;
                }
            }
            if (StaticData.UserAuthority == IPSurveillance.Utils.StaticData.AuthorityType.Viewer)
            {
                MessageBox.Show(ISResource.frmMainU4, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                doshow = false;
            }
            if (doshow)
            {
                this.ProcessResolution();
                if (fSettings == null)
                {
                    this.OpenLogoForm();
                    fSettings = new IPSurveillance.Forms.frmSettings();
                    fSettings.WindowState = FormWindowState.Maximized;
                    fSettings.Show();

                    this.CloseLogoForm();
                }
                else
                {
                    fSettings.Activate();
                }
            }
        }


        /// <summary>
        /// Shows a modal login dialog and returns true only when it is not cancelled; on success
        /// the session data is set with the current time as login time. If a login dialog is
        /// already open, it is activated and false is returned.
        /// </summary>
        private bool ShowLoginForm()
        {
            bool isOK = false;
            if (this.fLogin == null)
            {
                this.fLogin = new frmLogin();
                if (this.fLogin.ShowDialog() == DialogResult.Cancel)
                {
                    isOK = false;
                }
                else
                {
                    StaticData.InitStaticData(this.fLogin.txtUSER_ID.Text, this.fLogin.GetUserAuthorityType(), DateTime.Now, this.fLogin.GetDbConnectObject().ConnectionString);
                    isOK = true;
                }
                this.fLogin.Dispose();
                this.fLogin = null;
            }
            else
            {
                this.fLogin.Activate();
                isOK = false;
            }
            return isOK;
        }

        /// <summary>
        /// Modal unlock dialog for the user stored in msLockUser. On success the lock is cleared
        /// and the session is rebuilt with the original login time kept. A cancel leaves msLockUser
        /// set, so the session stays locked.
        /// </summary>
        private bool ShowUnlockForm()
        {
            bool isOK = false;
            if (this.fUnlock == null)
            {
                this.fUnlock = new frmUnLock(this.msLockUser);
                this.fUnlock.Activate();
                if (this.fUnlock.ShowDialog() == DialogResult.Cancel)
                {
                    isOK = false;
                }
                else
                {
                    this.ProcessResolution();
                    this.msLockUser = null;
                    StaticData.InitStaticData(this.fUnlock.txtUSER_ID.Text, this.fUnlock.GetUserAuthorityType(), IPSurveillance.Utils.StaticData.LoginTime, this.fUnlock.GetDbConnectObject().ConnectionString);
                    isOK = true;
                }
                this.fUnlock.Dispose();
                this.fUnlock = null;
            }
            else
            {
                this.fUnlock.Activate();
                isOK = false;
            }
            return isOK;
        }

        /// <summary>
        /// Modal password dialog, disposed as soon as it returns; a second request while it is open
        /// only activates it.
        /// </summary>
        private void ShowChgPwdForm()
        {
            if (this.fChangePwd == null)
            {
                this.fChangePwd = new frmChangePassword();
                this.fChangePwd.Activate();
                this.fChangePwd.ShowDialog();
                this.fChangePwd.Dispose();
                this.fChangePwd = null;
            }
            else
            {
                this.fChangePwd.Activate();
            }
        }

        /// <summary>
        /// Hides the window belonging to the function that asked for the tray and records it in
        /// mfTray; if that window does not exist nothing is parked.
        /// </summary>
        private void DoTray(CrossNotify.MainFunction oldFunction)
        {
            switch (oldFunction)
            {
                case CrossNotify.MainFunction.LiveViewer:
                    if (this.fLive != null)
                    {
                        this.mfTray = frmMain.TrayForm.Live;
                        this.fLive.Visible = false;
                    }
                    break;

                case CrossNotify.MainFunction.Playback:
                    if (this.fPlayback != null)
                    {
                        this.mfTray = frmMain.TrayForm.Playback;
                        this.fPlayback.Visible = false;
                    }
                    break;

                case CrossNotify.MainFunction.Settings:
                    if (this.fSettings != null)
                    {
                        this.mfTray = frmMain.TrayForm.Settings;
                        this.fSettings.Visible = false;
                    }
                    break;

            }
        }

        /// <summary>
        /// Shows the parked window again (after reapplying the resolution) and clears mfTray, so
        /// the next tray click opens the menu.
        /// </summary>
        private void UnDoTray()
        {
            this.ProcessResolution();
            switch (this.mfTray)
            {
                case frmMain.TrayForm.Live:
                    if (this.fLive != null) { this.fLive.Visible = true; this.fLive.Activate(); }
                    break;

                case frmMain.TrayForm.Playback:
                    if (this.fPlayback != null) { this.fPlayback.Visible = true; this.fPlayback.Activate(); }
                    break;

                case frmMain.TrayForm.Settings:
                    if (this.fSettings != null) { this.fSettings.Visible = true; this.fSettings.Activate(); }
                    break;

            }
            this.mfTray = frmMain.TrayForm.None;
        }

        /// <summary>
        /// Lock only hides the windows; they keep their state and are shown again by UnlockAllForm.
        /// </summary>
        private void LockAllForm()
        {
            if (this.fLive != null) { this.fLive.Visible = false; }
            if (this.fPlayback != null) { this.fPlayback.Visible = false; }
            if (this.fSettings != null) { this.fSettings.Visible = false; }
            Application.DoEvents();
        }

        private void UnlockAllForm()
        {
            if (this.fLive != null) { this.fLive.Visible = true; this.fLive.Activate(); }
            if (this.fPlayback != null) { this.fPlayback.Visible = true; this.fPlayback.Activate(); }
            if (this.fSettings != null) { this.fSettings.Visible = true; this.fSettings.Activate(); }
            Application.DoEvents();

        }

        /// <summary>
        /// Closes, disposes and clears all three main windows; used at shutdown.
        /// </summary>
        private void ReleaseAllForm()
        {
            if (this.fLive != null) { this.fLive.Close(); this.fLive.Dispose(); this.fLive = null; }
            if (this.fPlayback != null) { this.fPlayback.Close(); this.fPlayback.Dispose(); this.fPlayback = null; }
            if (this.fSettings != null) { this.fSettings.Close(); this.fSettings.Dispose(); this.fSettings = null; }
            Application.DoEvents();
        }

        /// <summary>
        /// Sets menu item visibility by authority, the same table as contextMenuStrip1_Opening but
        /// without the password item.
        /// </summary>
        private void menuOptions_Popup(object sender, EventArgs e)
        {
            switch (StaticData.UserAuthority)
            {
                case IPSurveillance.Utils.StaticData.AuthorityType.Admin:
                    this.miPlayback.Visible = true;
                    this.miSettings.Visible = true;
                    this.miLock.Visible = true;
                    this.miLogout.Visible = true;
                    break;

                case IPSurveillance.Utils.StaticData.AuthorityType.Operator:
                    this.miPlayback.Visible = true;
                    this.miSettings.Visible = true;
                    this.miLock.Visible = true;
                    this.miLogout.Visible = true;
                    break;

                case IPSurveillance.Utils.StaticData.AuthorityType.Viewer:
                    this.miPlayback.Visible = false;
                    this.miSettings.Visible = false;
                    this.miLock.Visible = false;
                    this.miLogout.Visible = true;
                    break;

                case IPSurveillance.Utils.StaticData.AuthorityType.None:
                    this.miPlayback.Visible = true;
                    this.miSettings.Visible = true;
                    this.miLock.Visible = false;
                    this.miLogout.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Runs each time the tray menu opens, so items follow the current authority: Viewer loses
        /// playback, settings and lock; with nobody signed in, lock and logout are hidden and
        /// password change is disabled, while playback and settings stay visible and lead to a
        /// login.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            switch (StaticData.UserAuthority)
            {
                case IPSurveillance.Utils.StaticData.AuthorityType.Admin:
                    this.miPlayback.Visible = true;
                    this.miSettings.Visible = true;
                    this.miLock.Visible = true;
                    this.miLogout.Visible = true;

                    this.miChangePassword.Enabled = true;

                    break;

                case IPSurveillance.Utils.StaticData.AuthorityType.Operator:
                    this.miPlayback.Visible = true;
                    this.miSettings.Visible = true;
                    this.miLock.Visible = true;
                    this.miLogout.Visible = true;

                    this.miChangePassword.Enabled = true;
                    break;

                case IPSurveillance.Utils.StaticData.AuthorityType.Viewer:
                    this.miPlayback.Visible = false;
                    this.miSettings.Visible = false;
                    this.miLock.Visible = false;
                    this.miLogout.Visible = true;

                    this.miChangePassword.Enabled = true;
                    break;

                case IPSurveillance.Utils.StaticData.AuthorityType.None:
                    this.miPlayback.Visible = true;
                    this.miSettings.Visible = true;
                    this.miLock.Visible = false;
                    this.miLogout.Visible = false;

                    this.miChangePassword.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Closes the settings window before showing the live viewer, so the two are not open
        /// together.
        /// </summary>
        private void miMonitor_Click(object sender, EventArgs e)
        {
            if (this.fSettings != null)
            {
                fSettings.Close();
                fSettings.Dispose();
                fSettings = null;
            }
            this.ShowLiveViewer();
        }

        private void miPlayback_Click(object sender, EventArgs e)
        {
            this.ShowPlayback();
        }

        /// <summary>
        /// The mirror of miMonitor_Click: the live viewer is closed before settings opens.
        /// </summary>
        private void miSettings_Click(object sender, EventArgs e)
        {
            if (this.fLive != null)
            {
                fLive.Close();
                fLive.Dispose();
                fLive = null;
            }
            this.ShowSettings();
        }

        private void miChangePassword_Click(object sender, EventArgs e)
        {
            this.ShowChgPwdForm();
        }

        /// <summary>
        /// Ignored when nobody is signed in. After hiding everything, a cancelled unlock keeps the
        /// windows hidden and msLockUser set, so the next tray click asks for the unlock again.
        /// </summary>
        private void miLock_Click(object sender, EventArgs e)
        {
            if (StaticData.UserAuthority != IPSurveillance.Utils.StaticData.AuthorityType.None)
            {
                this.msLockUser = StaticData.USER_ID;
                this.LockAllForm();
                if (this.ShowUnlockForm())
                {
                    this.UnlockAllForm();
                }
            }
        }

        /// <summary>
        /// Clearing the authority means the next menu action asks for a login; the open windows are
        /// closed right away.
        /// </summary>
        private void miLogout_Click(object sender, EventArgs e)
        {
            if (StaticData.UserAuthority != IPSurveillance.Utils.StaticData.AuthorityType.None)
            {
                StaticData.UserAuthority = IPSurveillance.Utils.StaticData.AuthorityType.None;
                this.CloseNonUseForm();

            }
        }

        private void miExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closes the main windows and the password dialog and drops the references, without
        /// calling Dispose as ReleaseAllForm does.
        /// </summary>
        private void CloseNonUseForm()
        {
            if (this.fLive != null)
            {
                this.fLive.Close();
                this.fLive = null;
            }
            if (this.fPlayback != null)
            {
                this.fPlayback.Close();
                this.fPlayback = null;
            }
            if (this.fSettings != null)
            {
                this.fSettings.Close();
                this.fSettings = null;
            }
            if (this.fChangePwd != null)
            {
                this.fChangePwd.Close();
                this.fChangePwd = null;
            }
        }

        /// <summary>
        /// Tray clicks are handled in priority order: a locked session asks for unlock, a parked
        /// window is restored, and only otherwise is the menu shown.
        /// </summary>
        private void notifyIcon1_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.msLockUser != null)
            {
                if (this.ShowUnlockForm())
                {
                    this.UnlockAllForm();
                }
            }
            else if (this.mfTray != frmMain.TrayForm.None)
            {
                this.UnDoTray();
            }

            else if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left
                || (e.Button & System.Windows.Forms.MouseButtons.Right) == System.Windows.Forms.MouseButtons.Right)
            {
                this.Activate();
                // The menu is attached only for the call to Show at the cursor (converted to form
                // coordinates) and detached again afterwards.
                this.ContextMenuStrip = menuOptions;
                this.ContextMenuStrip.Show(this, this.PointToClient(Cursor.Position));
                this.ContextMenuStrip = null;
            }
        }

        /// <summary>
        /// Handles a function switch requested by a child window. Lock hides everything and tray
        /// parks the old window; any other request closes and disposes the old window. The second
        /// switch then opens the new function, e.g. LiveViewer to Playback closes the viewer and
        /// calls ShowPlayback.
        /// </summary>
        private void notifyNewFunc_onFuncChanged(object sender, CrossNotify.FuncChangedEventArgs e)
        {
            if (e.GetNewFunction() == CrossNotify.MainFunction.Lock)
            {
                this.LockAllForm();
            }
            else if (e.GetNewFunction() == CrossNotify.MainFunction.Tray)
            {
                this.DoTray(e.GetOldFunction());
            }
            else
            {
                switch (e.GetOldFunction())
                {
                    case CrossNotify.MainFunction.LiveViewer:
                        if (this.fLive != null)
                        {
                            fLive.Close(); fLive.Dispose(); fLive = null;
                        }
                        break;

                    case CrossNotify.MainFunction.Playback:
                        if (this.fPlayback != null)
                        {
                            fPlayback.Close(); fPlayback.Dispose(); fPlayback = null;
                        }
                        break;

                    case CrossNotify.MainFunction.Settings:
                        if (this.fSettings != null)
                        {
                            fSettings.Close(); fSettings.Dispose(); fSettings = null;
                        }
                        break;

                }
            }

            switch (e.GetNewFunction())
            {
                case CrossNotify.MainFunction.LiveViewer:
                    this.ShowLiveViewer();
                    break;

                case CrossNotify.MainFunction.Playback:
                    this.ShowPlayback();
                    break;

                case CrossNotify.MainFunction.Settings:
                    this.ShowSettings();
                    break;

                case CrossNotify.MainFunction.Logout:
                    IPSurveillance.Utils.StaticData.UserAuthority = IPSurveillance.Utils.StaticData.AuthorityType.None;
                    break;

                case CrossNotify.MainFunction.Lock:
                    // The unlock dialog is not shown here; the timer raises it from a later tick
                    // once this handler has returned.
                    msLockUser = StaticData.USER_ID;
                    UnlockTimer.Enabled = true;

                    break;

                case CrossNotify.MainFunction.Tray:
                    break;
            }
        }


        /// <summary>
        /// Which child window is hidden to the tray, stored in mfTray.
        /// </summary>
        private enum TrayForm
        {
            None=0,
            Live=1,
            Playback=2,
            Settings=3
        }

        private void UnlockTimer_Tick(object sender, EventArgs e)
        {
            // Disabled first so the timer fires only once per lock; a cancelled unlock leaves
            // msLockUser set and the tray click path handles the next attempt.
            UnlockTimer.Enabled = false;
            if (ShowUnlockForm())
            {
                UnlockAllForm();
            }

        }













    }
}
