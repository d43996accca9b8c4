/*
 * Drives a pan-tilt-zoom camera from a WinForms panel: each button handler asks the IPtzInfo
 * object for a command and hands it to a NetRequest that talks to the camera host. InitPtzInfo
 * supplies both objects together, fills the speed and preset lists and shows or hides controls
 * according to the model name, and every handler first passes through checkInitPtzInfo. Movement
 * and lens buttons send a start command on MouseDown and a grouped stop through EndOper on
 * MouseUp. Preset, scan, pattern, flip, zero and menu buttons send one command per click. The
 * speed and preset lists supply the numbers that the command builders take.
 */
namespace IPSurveillance.Ptz
{
    using RenroRen;
    using IPSurveillance.Properties;
    using PtzPluginInterface;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net;
    using System.Windows.Forms;
    using Utils;
    using StringUtil = global::Utils.StringUtil;

    /// <summary>
    /// Panel of camera move, lens, preset, scan and pattern buttons. Nothing is sent until
    /// InitPtzInfo has supplied the command source and the request object; before that every button
    /// only shows a message.
    /// </summary>
    public class ucPtzControllerUI : UserControl
    {
        private Button btnApertureDwindle;
        private Button btnApertureEnlarge;
        private Button btnAutoScan;
        private Button btnAutoScanStop;
        private Button btnBottomLeft;
        private Button btnBottomRight;
        private Button btnFlip;
        private Button btnFocusFar;
        private Button btnFocusNear;
        private Button btnGoto;
        private Button btnMenu;
        private Button btnPanLeft;
        private Button btnPanRight;
        private Button btnPatternRun;
        private Button btnPatternStart;
        private Button btnPatternStop;
        private Button btnPresetDel;
        private Button btnSet;
        private Button btnTiltDown;
        private Button btnTiltUp;
        private Button btnTopLeft;
        private Button btnTopRight;
        private Button btnZero;
        private Button btnZoomIn;
        private Button btnZoomOut;
        private IContainer components;
        private Label label1;
        private Label lblDesc;
        /// <summary>
        /// Filled only for DV840, where it stays hidden; the pattern handlers never read its
        /// selection, so their commands carry no pattern number.
        /// </summary>
        private ComboBox mPatternCbox;
        /// <summary>
        /// Holds preset numbers as ints, and the handlers read an item's text rather than its index
        /// to get the number. For models outside the switch it stays empty, with SelectedIndex at
        /// -1.
        /// </summary>
        private ComboBox mPresetCbox;
        /// <summary>
        /// Filled only for DV840 and hidden for both named models; the scan buttons send their
        /// commands without reading it.
        /// </summary>
        private ComboBox mScanCbox;
        /// <summary>
        /// The move handlers index Items with SelectedIndex and no range check, so they rely on
        /// InitPtzInfo having filled this list and selected an item. As a DropDownList it cannot be
        /// cleared by typing afterwards.
        /// </summary>
        private ComboBox mSpeedCbox;
        /// <summary>
        /// Null until InitPtzInfo, and replaced by each later call. It is protected, so a derived
        /// control reaches the same connection the buttons use.
        /// </summary>
        protected NetRequest netRequest;
        /// <summary>
        /// Source of every command passed to DoRequest. It is paired with netRequest, and a handler
        /// acts only when both are non-null.
        /// </summary>
        private IPtzInfo iPtz;
        private ToolTip toolTip1;

        /// <summary>
        /// After construction the lists are empty and both fields are null, so the panel is shown
        /// but sends nothing until InitPtzInfo runs.
        /// </summary>
        public ucPtzControllerUI()
        {
            // Creates every control and attaches the handlers; until this returns, each control
            // field is still null.
            this.InitializeComponent();
            // Must follow InitializeComponent, because toolTip1 and the buttons are created there.
            // The localized tooltips set here replace the English ones set in the layout.
            this.InitializeRes();
        }

        /// <summary>
        /// Guard used by every button handler. It shows the message and returns false when
        /// InitPtzInfo has not run, so the handlers never dereference a null field.
        /// </summary>
        private bool checkInitPtzInfo()
        {
            // Both fields are needed: a handler uses iPtz to build the command and netRequest to
            // send it, so either one alone is not enough.
            if ((this.iPtz == null) || (this.netRequest == null))
            {
                // The message is shown on each failing call. EndOper runs this guard too, so the
                // release of a move button reports it as well as the press.
                MessageBox.Show(ISResource.ucPtzControllerUIU01);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the stop command for the action group given by number. Pan, tilt, the diagonals
        /// and aperture pass 0, focus passes 1 and zoom passes 2. A new MouseUp handler must use
        /// the same number as its group.
        /// </summary>
        private void EndOper(ushort number)
        {
            if (this.checkInitPtzInfo())
            {
                // The stop command depends only on the group number, not on which button was
                // pressed, so zoom in and zoom out release with the same call, cmdEndOper(2).
                this.netRequest.DoRequest(this.iPtz.cmdEndOper(number), "");
            }
        }

        /// <summary>
        /// Can be called again to switch cameras. Each call replaces the request object and
        /// rebuilds all four lists, so the lists never hold duplicate entries.
        /// </summary>
        public void InitPtzInfo(IPtzInfo iptz, string strHostname, int port, WebProxy wp, string UserName, string Password)
        {
            this.iPtz = iptz;
            // Each call builds a fresh NetRequest from the given host, port, proxy and
            // credentials, and this control no longer refers to the previous one.
            this.netRequest = new NetRequest(strHostname, port, wp, UserName, Password);
            // 0x2710 is 10000.
            this.netRequest.Timeout = 0x2710;
            // All optional controls are made visible first, so the model switch below only hides
            // them. A control hidden for one model then reappears after switching to another
            // model.
            this.mScanCbox.Visible = true;
            // The pattern and menu buttons are shown again here because DV840 hides them, while
            // Pelco-D leaves them visible.
            this.btnPatternRun.Visible = true;
            this.btnPatternStart.Visible = true;
            this.btnPatternStop.Visible = true;
            this.mPatternCbox.Visible = true;
            this.btnMenu.Visible = true;
            // Clear also resets SelectedIndex to -1. For a model outside the switch, the preset
            // list stays empty at -1, which is why the preset handlers check SelectedIndex >= 0
            // before reading it.
            this.mSpeedCbox.Items.Clear();
            this.mPresetCbox.Items.Clear();
            this.mScanCbox.Items.Clear();
            this.mPatternCbox.Items.Clear();
            // Only these two model names fill the preset list. For any other name, the preset,
            // scan and pattern lists stay empty.
            string ptzModelName = iptz.PtzModelName.ToString();
            // A C# string switch matches exactly and case-sensitively. For example, "pelco-d"
            // matches neither case, so it goes straight to the speed loop with every optional
            // control visible and the preset list empty.
            switch (ptzModelName)
            {
                case "Pelco-D":
                    this.mScanCbox.Visible = false;
                    this.mPatternCbox.Visible = false;
                    // Pelco-D presets run from 1 to 99, which is 99 entries.
                    for (int num = 1; num < 100; num++)
                    {
                        this.mPresetCbox.Items.Add(num);
                    }
                    // Index 0 holds preset 1, so Goto has a valid target right after set-up.
                    this.mPresetCbox.SelectedIndex = 0;
                    break;

                case "DV840":
                    this.mScanCbox.Visible = false;
                    this.btnPatternRun.Visible = false;
                    this.btnPatternStart.Visible = false;
                    this.btnPatternStop.Visible = false;
                    this.mPatternCbox.Visible = false;
                    // Besides the scan list, DV840 hides the menu button and all pattern controls,
                    // but both scan buttons stay visible.
                    this.btnMenu.Visible = false;
                    // DV840 presets are 1–29, 36–79 and 86–89, which is 29 + 44 + 4 = 77 entries.
                    // The gaps between the ranges are left out on purpose.
                    for (int i = 1; i < 30; i++)
                    {
                        this.mPresetCbox.Items.Add(i);
                    }
                    for (int j = 0x24; j < 80; j++)
                    {
                        this.mPresetCbox.Items.Add(j);
                    }
                    for (int k = 0x56; k < 90; k++)
                    {
                        this.mPresetCbox.Items.Add(k);
                    }
                    // Index 0 is preset 1, and index 29 is preset 36, because 29 items come before
                    // it. From there on, index and preset number part ways.
                    this.mPresetCbox.SelectedIndex = 0;
                    // The scan list (1–29) and the pattern list (1–47) are filled, but both stay
                    // hidden for this model.
                    for (int m = 1; m < 30; m++)
                    {
                        this.mScanCbox.Items.Add(m);
                    }
                    this.mScanCbox.SelectedIndex = 0;
                    for (int n = 1; n < 0x30; n++)
                    {
                        this.mPatternCbox.Items.Add(n);
                    }
                    this.mPatternCbox.SelectedIndex = 0;
                    break;
            }
            // Speeds run from 0 to 63. Each item's value equals its index, so index 35 selects
            // speed 35.
            for (int index = 0; index < 0x40; index++)
            {
                this.mSpeedCbox.Items.Add(index);
            }
            // 0x23 is 35. Each call resets the speed to 35, even if the user had picked another
            // speed for the previous camera.
            this.mSpeedCbox.SelectedIndex = 0x23;
        }

        /// <summary>
        /// Builds the layout and wires the handlers. The moving and lens buttons use MouseDown to
        /// start and MouseUp to stop. Presets, scan, pattern, flip, zero and menu fire once on
        /// Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.btnZoomOut = new Button();
            this.btnZoomIn = new Button();
            this.btnApertureDwindle = new Button();
            this.btnApertureEnlarge = new Button();
            this.btnFocusFar = new Button();
            this.btnFocusNear = new Button();
            this.btnGoto = new Button();
            this.btnSet = new Button();
            this.btnTiltUp = new Button();
            this.btnTiltDown = new Button();
            this.btnPanLeft = new Button();
            this.btnPanRight = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.btnPresetDel = new Button();
            this.btnAutoScan = new Button();
            this.btnAutoScanStop = new Button();
            this.btnPatternStop = new Button();
            this.btnPatternRun = new Button();
            this.btnFlip = new Button();
            this.btnZero = new Button();
            this.btnMenu = new Button();
            this.btnPatternStart = new Button();
            this.lblDesc = new Label();
            this.mSpeedCbox = new ComboBox();
            this.mPresetCbox = new ComboBox();
            this.mScanCbox = new ComboBox();
            this.mPatternCbox = new ComboBox();
            this.btnTopLeft = new Button();
            this.btnTopRight = new Button();
            this.btnBottomLeft = new Button();
            this.btnBottomRight = new Button();
            this.label1 = new Label();
            base.SuspendLayout();
            this.btnZoomOut.BackColor = Color.Transparent;
            this.btnZoomOut.BackgroundImage = Resources.UI_delzoon;
            this.btnZoomOut.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnZoomOut.Cursor = Cursors.Hand;
            this.btnZoomOut.FlatStyle = FlatStyle.Popup;
            this.btnZoomOut.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnZoomOut.Location = new Point(0x2c, 0x55);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new Size(0x1c, 0x19);
            this.btnZoomOut.TabIndex = 5;
            this.toolTip1.SetToolTip(this.btnZoomOut, "Zoom Out");
            this.btnZoomOut.UseVisualStyleBackColor = false;
            this.btnZoomOut.MouseDown += new MouseEventHandler(this.btnZoomOut_MouseDown);
            this.btnZoomOut.MouseUp += new MouseEventHandler(this.btnZoomOut_MouseUp);
            this.btnZoomIn.BackColor = Color.Transparent;
            this.btnZoomIn.BackgroundImage = Resources.UI_addzoon;
            this.btnZoomIn.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnZoomIn.Cursor = Cursors.Hand;
            this.btnZoomIn.FlatStyle = FlatStyle.Popup;
            this.btnZoomIn.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnZoomIn.Location = new Point(0xe, 0x55);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new Size(0x1c, 0x19);
            this.btnZoomIn.TabIndex = 6;
            this.toolTip1.SetToolTip(this.btnZoomIn, "Zoom In");
            this.btnZoomIn.UseVisualStyleBackColor = false;
            this.btnZoomIn.MouseDown += new MouseEventHandler(this.btnZoomIn_MouseDown);
            this.btnZoomIn.MouseUp += new MouseEventHandler(this.btnZoomIn_MouseUp);
            this.btnApertureDwindle.BackColor = Color.Transparent;
            this.btnApertureDwindle.BackgroundImage = Resources.UI_deliris;
            this.btnApertureDwindle.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnApertureDwindle.Cursor = Cursors.Hand;
            this.btnApertureDwindle.FlatStyle = FlatStyle.Popup;
            this.btnApertureDwindle.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnApertureDwindle.Location = new Point(0x2c, 0x6f);
            this.btnApertureDwindle.Name = "btnApertureDwindle";
            this.btnApertureDwindle.Size = new Size(0x1c, 0x19);
            this.btnApertureDwindle.TabIndex = 7;
            this.toolTip1.SetToolTip(this.btnApertureDwindle, "Aperture -");
            this.btnApertureDwindle.UseVisualStyleBackColor = false;
            this.btnApertureDwindle.MouseDown += new MouseEventHandler(this.btnApertureDwindle_MouseDown);
            this.btnApertureDwindle.MouseUp += new MouseEventHandler(this.btnApertureDwindle_MouseUp);
            this.btnApertureEnlarge.BackColor = Color.Transparent;
            this.btnApertureEnlarge.BackgroundImage = Resources.UI_addiris;
            this.btnApertureEnlarge.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnApertureEnlarge.Cursor = Cursors.Hand;
            this.btnApertureEnlarge.FlatStyle = FlatStyle.Popup;
            this.btnApertureEnlarge.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnApertureEnlarge.Location = new Point(0xe, 0x6f);
            this.btnApertureEnlarge.Name = "btnApertureEnlarge";
            this.btnApertureEnlarge.Size = new Size(0x1c, 0x19);
            this.btnApertureEnlarge.TabIndex = 8;
            this.toolTip1.SetToolTip(this.btnApertureEnlarge, "Aperture +");
            this.btnApertureEnlarge.UseVisualStyleBackColor = false;
            this.btnApertureEnlarge.MouseDown += new MouseEventHandler(this.btnApertureEnlarge_MouseDown);
            this.btnApertureEnlarge.MouseUp += new MouseEventHandler(this.btnApertureEnlarge_MouseUp);
            this.btnFocusFar.BackColor = Color.Transparent;
            this.btnFocusFar.BackgroundImage = Resources.UI_addfocus;
            this.btnFocusFar.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnFocusFar.Cursor = Cursors.Hand;
            this.btnFocusFar.FlatStyle = FlatStyle.Popup;
            this.btnFocusFar.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnFocusFar.Location = new Point(0xe, 0x89);
            this.btnFocusFar.Name = "btnFocusFar";
            this.btnFocusFar.Size = new Size(0x1c, 0x19);
            this.btnFocusFar.TabIndex = 9;
            this.toolTip1.SetToolTip(this.btnFocusFar, "Focus Far");
            this.btnFocusFar.UseVisualStyleBackColor = false;
            this.btnFocusFar.MouseDown += new MouseEventHandler(this.btnFocusFar_MouseDown);
            this.btnFocusFar.MouseUp += new MouseEventHandler(this.btnFocusFar_MouseUp);
            this.btnFocusNear.BackColor = Color.Transparent;
            this.btnFocusNear.BackgroundImage = Resources.UI_delfocus;
            this.btnFocusNear.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnFocusNear.Cursor = Cursors.Hand;
            this.btnFocusNear.FlatStyle = FlatStyle.Popup;
            this.btnFocusNear.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnFocusNear.Location = new Point(0x2c, 0x89);
            this.btnFocusNear.Name = "btnFocusNear";
            this.btnFocusNear.Size = new Size(0x1c, 0x19);
            this.btnFocusNear.TabIndex = 10;
            this.toolTip1.SetToolTip(this.btnFocusNear, "Focus Near");
            this.btnFocusNear.UseVisualStyleBackColor = false;
            this.btnFocusNear.MouseDown += new MouseEventHandler(this.btnFocusNear_MouseDown);
            this.btnFocusNear.MouseUp += new MouseEventHandler(this.btnFocusNear_MouseUp);
            this.btnGoto.BackColor = Color.Transparent;
            this.btnGoto.BackgroundImage = Resources.UI_gopreset;
            this.btnGoto.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnGoto.Cursor = Cursors.Hand;
            this.btnGoto.FlatStyle = FlatStyle.Popup;
            this.btnGoto.Font = new Font("Arial", 9f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.btnGoto.Location = new Point(0x51, 0x55);
            this.btnGoto.Name = "btnGoto";
            this.btnGoto.Size = new Size(0x1c, 0x19);
            this.btnGoto.TabIndex = 11;
            this.btnGoto.TabStop = false;
            this.toolTip1.SetToolTip(this.btnGoto, "Preset Goto");
            this.btnGoto.UseVisualStyleBackColor = false;
            this.btnGoto.Click += new EventHandler(this.btnGoto_Click);
            this.btnSet.BackColor = Color.Transparent;
            this.btnSet.BackgroundImage = Resources.UI_setpreset;
            this.btnSet.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnSet.Cursor = Cursors.Hand;
            this.btnSet.FlatStyle = FlatStyle.Popup;
            this.btnSet.Font = new Font("Arial", 9f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.btnSet.Location = new Point(112, 0x55);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new Size(0x1c, 0x19);
            this.btnSet.TabIndex = 12;
            this.toolTip1.SetToolTip(this.btnSet, "Preset");
            this.btnSet.UseVisualStyleBackColor = false;
            this.btnSet.Click += new EventHandler(this.btnSet_Click);
            this.btnTiltUp.BackColor = Color.Transparent;
            this.btnTiltUp.BackgroundImage = Resources.UI_ptz_top;
            this.btnTiltUp.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnTiltUp.Cursor = Cursors.Hand;
            this.btnTiltUp.FlatStyle = FlatStyle.Popup;
            this.btnTiltUp.Location = new Point(0x29, 4);
            this.btnTiltUp.Name = "btnTiltUp";
            this.btnTiltUp.Size = new Size(0x19, 0x19);
            this.btnTiltUp.TabIndex = 0;
            this.btnTiltUp.UseVisualStyleBackColor = false;
            this.btnTiltUp.MouseDown += new MouseEventHandler(this.btnTiltUp_MouseDown);
            this.btnTiltUp.MouseUp += new MouseEventHandler(this.btnTiltUp_MouseUp);
            this.btnTiltDown.BackColor = Color.Transparent;
            this.btnTiltDown.BackgroundImage = Resources.UI_ptz_down;
            this.btnTiltDown.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnTiltDown.Cursor = Cursors.Hand;
            this.btnTiltDown.FlatStyle = FlatStyle.Popup;
            this.btnTiltDown.Location = new Point(0x29, 0x38);
            this.btnTiltDown.Name = "btnTiltDown";
            this.btnTiltDown.Size = new Size(0x19, 0x19);
            this.btnTiltDown.TabIndex = 1;
            this.btnTiltDown.UseVisualStyleBackColor = false;
            this.btnTiltDown.MouseDown += new MouseEventHandler(this.btnTiltDown_MouseDown);
            this.btnTiltDown.MouseUp += new MouseEventHandler(this.btnTiltDown_MouseUp);
            this.btnPanLeft.BackColor = Color.Transparent;
            this.btnPanLeft.BackgroundImage = Resources.UI_ptz_left;
            this.btnPanLeft.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnPanLeft.Cursor = Cursors.Hand;
            this.btnPanLeft.DialogResult = DialogResult.Yes;
            this.btnPanLeft.FlatAppearance.BorderColor = Color.White;
            this.btnPanLeft.FlatAppearance.BorderSize = 0;
            this.btnPanLeft.FlatStyle = FlatStyle.Popup;
            this.btnPanLeft.Location = new Point(0xe, 30);
            this.btnPanLeft.Name = "btnPanLeft";
            this.btnPanLeft.Size = new Size(0x19, 0x19);
            this.btnPanLeft.TabIndex = 2;
            this.btnPanLeft.UseVisualStyleBackColor = false;
            this.btnPanLeft.MouseDown += new MouseEventHandler(this.btnPanLeft_MouseDown);
            this.btnPanLeft.MouseUp += new MouseEventHandler(this.btnPanLeft_MouseUp);
            this.btnPanRight.BackColor = Color.Transparent;
            this.btnPanRight.BackgroundImage = Resources.UI_ptz_right;
            this.btnPanRight.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnPanRight.Cursor = Cursors.Hand;
            this.btnPanRight.FlatStyle = FlatStyle.Popup;
            this.btnPanRight.Location = new Point(0x44, 30);
            this.btnPanRight.Name = "btnPanRight";
            this.btnPanRight.Size = new Size(0x19, 0x19);
            this.btnPanRight.TabIndex = 3;
            this.btnPanRight.UseVisualStyleBackColor = false;
            this.btnPanRight.MouseDown += new MouseEventHandler(this.btnPanRight_MouseDown);
            this.btnPanRight.MouseUp += new MouseEventHandler(this.btnPanRight_MouseUp);
            this.btnPresetDel.BackColor = Color.Transparent;
            this.btnPresetDel.BackgroundImage = Resources.UI_delpreset;
            this.btnPresetDel.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnPresetDel.Cursor = Cursors.Hand;
            this.btnPresetDel.FlatStyle = FlatStyle.Popup;
            this.btnPresetDel.Font = new Font("Arial", 9f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.btnPresetDel.Location = new Point(0x8f, 0x55);
            this.btnPresetDel.Name = "btnPresetDel";
            this.btnPresetDel.Size = new Size(0x1c, 0x19);
            this.btnPresetDel.TabIndex = 0x13;
            this.toolTip1.SetToolTip(this.btnPresetDel, "Preset Clear");
            this.btnPresetDel.UseVisualStyleBackColor = false;
            this.btnPresetDel.MouseDown += new MouseEventHandler(this.btnPresetDel_MouseDown);
            this.btnAutoScan.BackColor = Color.Transparent;
            this.btnAutoScan.BackgroundImage = Resources.UI_scanpreset;
            this.btnAutoScan.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnAutoScan.Cursor = Cursors.Hand;
            this.btnAutoScan.FlatStyle = FlatStyle.Popup;
            this.btnAutoScan.Font = new Font("Arial", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.btnAutoScan.Location = new Point(0x51, 0x6f);
            this.btnAutoScan.Name = "btnAutoScan";
            this.btnAutoScan.Size = new Size(0x1c, 0x19);
            this.btnAutoScan.TabIndex = 20;
            this.toolTip1.SetToolTip(this.btnAutoScan, "Auto Scan");
            this.btnAutoScan.UseVisualStyleBackColor = false;
            this.btnAutoScan.Click += new EventHandler(this.btnAutoScan_Click);
            this.btnAutoScanStop.BackColor = Color.Transparent;
            this.btnAutoScanStop.BackgroundImage = Resources.UI_no_scanpreset;
            this.btnAutoScanStop.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnAutoScanStop.Cursor = Cursors.Hand;
            this.btnAutoScanStop.FlatStyle = FlatStyle.Popup;
            this.btnAutoScanStop.Font = new Font("Arial", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.btnAutoScanStop.Location = new Point(0x70, 0x6f);
            this.btnAutoScanStop.Name = "btnAutoScanStop";
            this.btnAutoScanStop.Size = new Size(0x1c, 0x19);
            this.btnAutoScanStop.TabIndex = 0x15;
            this.toolTip1.SetToolTip(this.btnAutoScanStop, "Stop Auto Scan");
            this.btnAutoScanStop.UseVisualStyleBackColor = false;
            this.btnAutoScanStop.Click += new EventHandler(this.btnAutoScanStop_Click);
            this.btnPatternStop.BackColor = Color.Transparent;
            this.btnPatternStop.BackgroundImage = Resources.UI_tourstop;
            this.btnPatternStop.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnPatternStop.Cursor = Cursors.Hand;
            this.btnPatternStop.FlatStyle = FlatStyle.Popup;
            this.btnPatternStop.Font = new Font("Arial", 9f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.btnPatternStop.Location = new Point(0x70, 0x89);
            this.btnPatternStop.Name = "btnPatternStop";
            this.btnPatternStop.Size = new Size(0x1c, 0x19);
            this.btnPatternStop.TabIndex = 0x17;
            this.toolTip1.SetToolTip(this.btnPatternStop, "Pattern Stop");
            this.btnPatternStop.UseVisualStyleBackColor = false;
            this.btnPatternStop.Click += new EventHandler(this.btnPatternStop_Click);
            this.btnPatternRun.BackColor = Color.Transparent;
            this.btnPatternRun.BackgroundImage = Resources.UI_tourrun;
            this.btnPatternRun.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnPatternRun.Cursor = Cursors.Hand;
            this.btnPatternRun.FlatStyle = FlatStyle.Popup;
            this.btnPatternRun.Font = new Font("Arial", 9f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.btnPatternRun.Location = new Point(0x8f, 0x89);
            this.btnPatternRun.Name = "btnPatternRun";
            this.btnPatternRun.Size = new Size(0x1c, 0x19);
            this.btnPatternRun.TabIndex = 0x18;
            this.toolTip1.SetToolTip(this.btnPatternRun, "Pattern Run");
            this.btnPatternRun.UseVisualStyleBackColor = false;
            this.btnPatternRun.Click += new EventHandler(this.btnPatternRun_Click);
            this.btnFlip.BackColor = Color.Transparent;
            this.btnFlip.BackgroundImage = Resources.UI_flip;
            this.btnFlip.Cursor = Cursors.Hand;
            this.btnFlip.FlatStyle = FlatStyle.Popup;
            this.btnFlip.Font = new Font("Arial", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.btnFlip.Location = new Point(30, 0xa7);
            this.btnFlip.Name = "btnFlip";
            this.btnFlip.Size = new Size(0x20, 0x18);
            this.btnFlip.TabIndex = 0x19;
            this.toolTip1.SetToolTip(this.btnFlip, "Flip");
            this.btnFlip.UseVisualStyleBackColor = false;
            this.btnFlip.Click += new EventHandler(this.btnFlip_Click);
            this.btnZero.BackColor = Color.Transparent;
            this.btnZero.BackgroundImage = Resources.UI_opoint;
            this.btnZero.Cursor = Cursors.Hand;
            this.btnZero.FlatStyle = FlatStyle.Popup;
            this.btnZero.Font = new Font("Arial", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.btnZero.Location = new Point(0x4a, 0xa7);
            this.btnZero.Name = "btnZero";
            this.btnZero.Size = new Size(0x20, 0x18);
            this.btnZero.TabIndex = 0x1a;
            this.toolTip1.SetToolTip(this.btnZero, "Zero");
            this.btnZero.UseVisualStyleBackColor = false;
            this.btnZero.Click += new EventHandler(this.btnZero_Click);
            this.btnMenu.BackColor = Color.Transparent;
            this.btnMenu.BackgroundImage = Resources.UI_osd;
            this.btnMenu.Cursor = Cursors.Hand;
            this.btnMenu.FlatStyle = FlatStyle.Popup;
            this.btnMenu.Font = new Font("Arial", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.btnMenu.Location = new Point(120, 0xa7);
            this.btnMenu.Name = "btnMenu";
            this.btnMenu.Size = new Size(0x20, 0x18);
            this.btnMenu.TabIndex = 0x1b;
            this.toolTip1.SetToolTip(this.btnMenu, "Menu");
            this.btnMenu.UseVisualStyleBackColor = false;
            this.btnMenu.Click += new EventHandler(this.btnMenu_Click);
            this.btnPatternStart.BackColor = Color.Transparent;
            this.btnPatternStart.BackgroundImage = Resources.UI_tourstar;
            this.btnPatternStart.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnPatternStart.Cursor = Cursors.Hand;
            this.btnPatternStart.FlatStyle = FlatStyle.Popup;
            this.btnPatternStart.Font = new Font("Arial", 9f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.btnPatternStart.Location = new Point(0x51, 0x89);
            this.btnPatternStart.Name = "btnPatternStart";
            this.btnPatternStart.Size = new Size(0x1c, 0x19);
            this.btnPatternStart.TabIndex = 0x16;
            this.toolTip1.SetToolTip(this.btnPatternStart, "Pattern Start");
            this.btnPatternStart.UseVisualStyleBackColor = false;
            this.btnPatternStart.Click += new EventHandler(this.btnPatternStart_Click);
            this.lblDesc.AutoSize = true;
            this.lblDesc.BackColor = Color.Transparent;
            this.lblDesc.ForeColor = SystemColors.ControlDark;
            this.lblDesc.Location = new Point(0x3e, 0xc2);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Size = new Size(0, 12);
            this.lblDesc.TabIndex = 0x10;
            this.mSpeedCbox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.mSpeedCbox.FormattingEnabled = true;
            this.mSpeedCbox.Location = new Point(0x76, 30);
            this.mSpeedCbox.Name = "mSpeedCbox";
            this.mSpeedCbox.Size = new Size(0x4b, 20);
            this.mSpeedCbox.TabIndex = 0x11;
            this.mPresetCbox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.mPresetCbox.FormattingEnabled = true;
            this.mPresetCbox.Location = new Point(0xb0, 0x55);
            this.mPresetCbox.Name = "mPresetCbox";
            this.mPresetCbox.Size = new Size(0x23, 20);
            this.mPresetCbox.TabIndex = 0x1c;
            this.mScanCbox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.mScanCbox.FormattingEnabled = true;
            this.mScanCbox.Location = new Point(0xb0, 0x6f);
            this.mScanCbox.Name = "mScanCbox";
            this.mScanCbox.Size = new Size(0x23, 20);
            this.mScanCbox.TabIndex = 0x1d;
            this.mPatternCbox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.mPatternCbox.FormattingEnabled = true;
            this.mPatternCbox.Location = new Point(0xb0, 0x89);
            this.mPatternCbox.Name = "mPatternCbox";
            this.mPatternCbox.Size = new Size(0x23, 20);
            this.mPatternCbox.TabIndex = 30;
            this.btnTopLeft.BackColor = Color.Transparent;
            this.btnTopLeft.BackgroundImage = Resources.UI_ptz_top左斜;
            this.btnTopLeft.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnTopLeft.Cursor = Cursors.Hand;
            this.btnTopLeft.FlatStyle = FlatStyle.Popup;
            this.btnTopLeft.Location = new Point(14, 4);
            this.btnTopLeft.Name = "btnTopLeft";
            this.btnTopLeft.Size = new Size(0x19, 0x19);
            this.btnTopLeft.TabIndex = 0x1f;
            this.btnTopLeft.UseVisualStyleBackColor = false;
            this.btnTopLeft.MouseDown += new MouseEventHandler(this.btnTopLeft_MouseDown);
            this.btnTopLeft.MouseUp += new MouseEventHandler(this.btnTopLeft_MouseUp);
            this.btnTopRight.BackColor = Color.Transparent;
            this.btnTopRight.BackgroundImage = Resources.UI_ptz_top右斜;
            this.btnTopRight.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnTopRight.Cursor = Cursors.Hand;
            this.btnTopRight.FlatStyle = FlatStyle.Popup;
            this.btnTopRight.Location = new Point(0x44, 4);
            this.btnTopRight.Name = "btnTopRight";
            this.btnTopRight.Size = new Size(0x19, 0x19);
            this.btnTopRight.TabIndex = 0x20;
            this.btnTopRight.UseVisualStyleBackColor = false;
            this.btnTopRight.MouseDown += new MouseEventHandler(this.btnTopRight_MouseDown);
            this.btnTopRight.MouseUp += new MouseEventHandler(this.btnTopRight_MouseUp);
            this.btnBottomLeft.BackColor = Color.Transparent;
            this.btnBottomLeft.BackgroundImage = Resources.UI_ptz_down左斜;
            this.btnBottomLeft.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnBottomLeft.Cursor = Cursors.Hand;
            this.btnBottomLeft.FlatStyle = FlatStyle.Popup;
            this.btnBottomLeft.Location = new Point(14, 0x38);
            this.btnBottomLeft.Name = "btnBottomLeft";
            this.btnBottomLeft.Size = new Size(0x19, 0x19);
            this.btnBottomLeft.TabIndex = 0x21;
            this.btnBottomLeft.UseVisualStyleBackColor = false;
            this.btnBottomLeft.MouseDown += new MouseEventHandler(this.btnBottomLeft_MouseDown);
            this.btnBottomLeft.MouseUp += new MouseEventHandler(this.btnBottomLeft_MouseUp);
            this.btnBottomRight.BackColor = Color.Transparent;
            this.btnBottomRight.BackgroundImage = Resources.UI_ptz_down右斜;
            this.btnBottomRight.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnBottomRight.Cursor = Cursors.Hand;
            this.btnBottomRight.FlatStyle = FlatStyle.Popup;
            this.btnBottomRight.Location = new Point(0x44, 0x38);
            this.btnBottomRight.Name = "btnBottomRight";
            this.btnBottomRight.Size = new Size(0x19, 0x19);
            this.btnBottomRight.TabIndex = 0x22;
            this.btnBottomRight.UseVisualStyleBackColor = false;
            this.btnBottomRight.MouseDown += new MouseEventHandler(this.btnBottomRight_MouseDown);
            this.btnBottomRight.MouseUp += new MouseEventHandler(this.btnBottomRight_MouseUp);
            this.label1.Font = new Font("新細明體", 9f, FontStyle.Bold, GraphicsUnit.Point, 0x88);
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(0x76, 10);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x4b, 20);
            this.label1.TabIndex = 0x23;
            this.label1.Text = "Speed";
            base.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.BackgroundImage = Resources.UI_bk;
            base.Controls.Add(this.label1);
            base.Controls.Add(this.btnBottomRight);
            base.Controls.Add(this.btnBottomLeft);
            base.Controls.Add(this.btnTopRight);
            base.Controls.Add(this.btnTopLeft);
            base.Controls.Add(this.mPatternCbox);
            base.Controls.Add(this.mScanCbox);
            base.Controls.Add(this.mPresetCbox);
            base.Controls.Add(this.btnMenu);
            base.Controls.Add(this.btnZero);
            base.Controls.Add(this.btnFlip);
            base.Controls.Add(this.btnPatternRun);
            base.Controls.Add(this.btnPatternStop);
            base.Controls.Add(this.btnPatternStart);
            base.Controls.Add(this.btnAutoScanStop);
            base.Controls.Add(this.btnAutoScan);
            base.Controls.Add(this.btnPresetDel);
            base.Controls.Add(this.lblDesc);
            base.Controls.Add(this.btnTiltUp);
            base.Controls.Add(this.btnApertureEnlarge);
            base.Controls.Add(this.mSpeedCbox);
            base.Controls.Add(this.btnApertureDwindle);
            base.Controls.Add(this.btnGoto);
            base.Controls.Add(this.btnPanLeft);
            base.Controls.Add(this.btnFocusFar);
            base.Controls.Add(this.btnTiltDown);
            base.Controls.Add(this.btnPanRight);
            base.Controls.Add(this.btnZoomIn);
            base.Controls.Add(this.btnZoomOut);
            base.Controls.Add(this.btnFocusNear);
            base.Controls.Add(this.btnSet);
            this.ForeColor = Color.Transparent;
            base.Name = "ucPtzControllerUI";
            base.Size = new Size(0xd7, 0xd3);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Only the zoom, aperture and focus tooltips are localized. The aperture pair shares one
        /// text and is told apart by a " -" or " +" suffix.
        /// </summary>
        private void InitializeRes()
        {
            this.toolTip1.SetToolTip(this.btnZoomOut, ISResource.ucPtzControllerUII02);
            this.toolTip1.SetToolTip(this.btnZoomIn, ISResource.ucPtzControllerUII03);
            this.toolTip1.SetToolTip(this.btnApertureDwindle, ISResource.ucPtzControllerUII04 + " -");
            this.toolTip1.SetToolTip(this.btnApertureEnlarge, ISResource.ucPtzControllerUII04 + " +");
            this.toolTip1.SetToolTip(this.btnFocusFar, ISResource.ucPtzControllerUII05);
            this.toolTip1.SetToolTip(this.btnFocusNear, ISResource.ucPtzControllerUII06);
        }

        private void RequestCmd_RequestComplete(object sender, NetCompleteEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so the tooltip is released here.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // This runs whether disposing is true or false, so the base class always finishes its
            // own disposal.
            base.Dispose(disposing);
        }

        /// <summary>
        /// The aperture, focus and zoom commands take no speed, so the speed list has no effect on
        /// these buttons.
        /// </summary>
        private void btnApertureDwindle_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdApertureDwindle, "");
            }
        }

        private void btnApertureDwindle_MouseUp(object sender, MouseEventArgs e)
        {
            // Aperture shares stop group 0 with the move buttons instead of having a number of its
            // own.
            this.EndOper(0);
        }

        private void btnApertureEnlarge_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdApertureEnlarge, "");
            }
        }

        private void btnApertureEnlarge_MouseUp(object sender, MouseEventArgs e)
        {
            this.EndOper(0);
        }

        private void btnAutoScan_Click(object sender, EventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                // The scan and pattern commands are fixed properties that take no number, so the
                // scan and pattern lists play no part in them.
                this.netRequest.DoRequest(this.iPtz.cmdAutoScan, "");
            }
        }

        private void btnAutoScanStop_Click(object sender, EventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdAutoScanStop, "");
            }
        }

        private void btnBottomLeft_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                // The same selected speed is passed for both arguments. Items are ints, so the
                // string round-trip through ParseInt32 gives back the shown value, and 0 if it
                // cannot be parsed.
                this.netRequest.DoRequest(this.iPtz.cmdBottomLeft(StringUtil.ParseInt32(this.mSpeedCbox.Items[this.mSpeedCbox.SelectedIndex].ToString(), 0), StringUtil.ParseInt32(this.mSpeedCbox.Items[this.mSpeedCbox.SelectedIndex].ToString(), 0)), "");
            }
        }

        private void btnBottomLeft_MouseUp(object sender, MouseEventArgs e)
        {
            this.EndOper(0);
        }

        private void btnBottomRight_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                // This is the same two-speed call as the bottom-left handler; with the default
                // selection, both arguments are 35.
                this.netRequest.DoRequest(this.iPtz.cmdBottomRight(StringUtil.ParseInt32(this.mSpeedCbox.Items[this.mSpeedCbox.SelectedIndex].ToString(), 0), StringUtil.ParseInt32(this.mSpeedCbox.Items[this.mSpeedCbox.SelectedIndex].ToString(), 0)), "");
            }
        }

        private void btnBottomRight_MouseUp(object sender, MouseEventArgs e)
        {
            this.EndOper(0);
        }

        private void btnFlip_Click(object sender, EventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                // Flip, zero and menu are single-shot commands, with no stop sent when the button
                // is released.
                this.netRequest.DoRequest(this.iPtz.cmdFlip, "");
            }
        }

        private void btnFocusFar_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdFocusFar, "");
            }
        }

        private void btnFocusFar_MouseUp(object sender, MouseEventArgs e)
        {
            this.EndOper(1);
        }

        private void btnFocusNear_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdFocusNear, "");
            }
        }

        private void btnFocusNear_MouseUp(object sender, MouseEventArgs e)
        {
            this.EndOper(1);
        }

        private void btnGoto_Click(object sender, EventArgs e)
        {
            // With an empty preset list the index is -1, so the click does nothing and shows no
            // message.
            if (this.checkInitPtzInfo() && (this.mPresetCbox.SelectedIndex >= 0))
            {
                // The preset number comes from the item's text, not from its index. DV840's list
                // has gaps, so index and preset number differ there.
                this.netRequest.DoRequest(this.iPtz.cmdGotoLocaion(StringUtil.ParseInt32(this.mPresetCbox.Items[this.mPresetCbox.SelectedIndex].ToString(), 0)), "");
            }
        }

        private void btnMenu_Click(object sender, EventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdMenu, "");
            }
        }

        private void btnPanLeft_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                // The speed travels as the item's text: with index 35 selected, item 35 gives
                // "35", which parses back to 35 for cmdPanLeft.
                this.netRequest.DoRequest(this.iPtz.cmdPanLeft(StringUtil.ParseInt32(this.mSpeedCbox.Items[this.mSpeedCbox.SelectedIndex].ToString(), 0)), null);
            }
        }

        private void btnPanLeft_MouseUp(object sender, MouseEventArgs e)
        {
            this.EndOper(0);
        }

        private void btnPanRight_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdPanRight(StringUtil.ParseInt32(this.mSpeedCbox.Items[this.mSpeedCbox.SelectedIndex].ToString(), 0)), null);
            }
        }

        private void btnPanRight_MouseUp(object sender, MouseEventArgs e)
        {
            this.EndOper(0);
        }

        private void btnPatternRun_Click(object sender, EventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdPatternRun, "");
            }
        }

        private void btnPatternStart_Click(object sender, EventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdPatternStart, "");
            }
        }

        private void btnPatternStop_Click(object sender, EventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdPatternStop, "");
            }
        }

        private void btnPresetDel_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo() && (this.mPresetCbox.SelectedIndex >= 0))
            {
                // This fires on press rather than Click. The preset is cleared as soon as the
                // mouse button goes down.
                this.netRequest.DoRequest(this.iPtz.cmdLocationDelete(StringUtil.ParseInt32(this.mPresetCbox.Items[this.mPresetCbox.SelectedIndex].ToString(), 0)), null);
            }
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            // This is guarded like Goto. With the DV840 list, picking index 29 stores preset 36,
            // not 30.
            if (this.checkInitPtzInfo() && (this.mPresetCbox.SelectedIndex >= 0))
            {
                // Unlike the other preset handlers, this one uses ushort.Parse, which throws
                // rather than falling back to 0. The listed presets (1–99) all fit in a ushort.
                this.netRequest.DoRequest(this.iPtz.cmdSetLocation(ushort.Parse(this.mPresetCbox.Items[this.mPresetCbox.SelectedIndex].ToString())), "");
            }
        }

        private void btnTiltDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                // Tilt takes one speed argument, like pan, while the diagonals take two.
                this.netRequest.DoRequest(this.iPtz.cmdTiltDown(StringUtil.ParseInt32(this.mSpeedCbox.Items[this.mSpeedCbox.SelectedIndex].ToString(), 0)), null);
            }
        }

        private void btnTiltDown_MouseUp(object sender, MouseEventArgs e)
        {
            this.EndOper(0);
        }

        private void btnTiltUp_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdTiltUp(StringUtil.ParseInt32(this.mSpeedCbox.Items[this.mSpeedCbox.SelectedIndex].ToString(), 0)), null);
            }
        }

        private void btnTiltUp_MouseUp(object sender, MouseEventArgs e)
        {
            this.EndOper(0);
        }

        private void btnTopLeft_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                // The same selected speed is passed for both arguments, as in the other diagonals.
                this.netRequest.DoRequest(this.iPtz.cmdTopLeft(StringUtil.ParseInt32(this.mSpeedCbox.Items[this.mSpeedCbox.SelectedIndex].ToString(), 0), StringUtil.ParseInt32(this.mSpeedCbox.Items[this.mSpeedCbox.SelectedIndex].ToString(), 0)), "");
            }
        }

        private void btnTopLeft_MouseUp(object sender, MouseEventArgs e)
        {
            this.EndOper(0);
        }

        private void btnTopRight_MouseDown(object sender, MouseEventArgs e)
        {
            // As with the other diagonals, the single selected speed fills both arguments.
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdTopRight(StringUtil.ParseInt32(this.mSpeedCbox.Items[this.mSpeedCbox.SelectedIndex].ToString(), 0), StringUtil.ParseInt32(this.mSpeedCbox.Items[this.mSpeedCbox.SelectedIndex].ToString(), 0)), "");
            }
        }

        private void btnTopRight_MouseUp(object sender, MouseEventArgs e)
        {
            this.EndOper(0);
        }

        private void btnZero_Click(object sender, EventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdZero, "");
            }
        }

        private void btnZoomIn_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdZoomIn, "");
            }
        }

        private void btnZoomIn_MouseUp(object sender, MouseEventArgs e)
        {
            // Zoom uses stop group 2; passing 0 here would build cmdEndOper(0), the same call the
            // move buttons make, instead of the zoom one.
            this.EndOper(2);
        }

        private void btnZoomOut_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.checkInitPtzInfo())
            {
                this.netRequest.DoRequest(this.iPtz.cmdZoomOut, "");
            }
        }

        private void btnZoomOut_MouseUp(object sender, MouseEventArgs e)
        {
            this.EndOper(2);
        }

        /// <summary>
        /// The label auto-sizes, so a longer text widens it in place at its fixed location.
        /// </summary>
        public string Desc
        {
            get
            {
                // The control never assigns this label, so it stays empty until a caller sets
                // Desc.
                return this.lblDesc.Text;
            }
            set
            {
                this.lblDesc.Text = value;
            }
        }

        /// <summary>
        /// The members take the implicit values 0 through 5 in declaration order, so reordering
        /// them changes their numbers.
        /// </summary>
        public enum CmdResult
        {
            OK,
            UA,
            NG,
            UW,
            NS,
            LF
        }
    }
}
