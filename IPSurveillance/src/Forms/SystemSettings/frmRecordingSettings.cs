/*
 * Runs the recording settings dialog: the recording directory, total, free and reserved disk space
 * with a reserve slider, the pre-alarm seconds, the cycle-recording flag, and one quota row per
 * channel. The constructor loads the stored values and builds the quota rows into objQuotaCtrls.
 * Moving the slider, changing the seconds, editing a channel share or choosing a new folder all
 * lead to RefreshQuotaUI. It re-reads the disk, recomputes each channel's quota in MB and the
 * remaining free share. On OK, SaveSysData works out what changed and asks for confirmation while
 * anything is recording. It then locks the recorder, stops the affected recordings, saves, unlocks
 * and restarts the recordings it stopped.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.OleDb;

using IPSurveillance.Devices;
using IPSurveillance.Disk;
using IPSurveillance.Utils;
using IPSurveillance.Forms.Controls;

namespace IPSurveillance.Forms.SystemSettings
{
	/// <summary>
	/// Form to setting system Rec.
	/// </summary>
	public class frmRecordingSettings : Form
	{
		/// <summary>
		/// Shared device manager; supplies the data set and persists channel rows on save.
		/// </summary>
		private DeviceManager dvsManager;
		/// <summary>
		/// Data set read for groups and channels when loading, and updated with changed USE_QUOTA
		/// values when saving.
		/// </summary>
		private dsSetting ds;
		/// <summary>
		/// Maps channel id (boxed int) to its ctlSetQuota row; enumeration order is the Hashtable's
		/// own, not the display order.
		/// </summary>
		private Hashtable objQuotaCtrls;
		private CheckBox chkOverWrite;
		private Label label18;
		private PictureBox picSelPath;
		/// <summary>
		/// Its text is the working reserve in MB; refresh and save both parse it back with
		/// int.Parse or long.Parse.
		/// </summary>
		private Label lblSafeSpace;
		private Label label22;
		private Label label7;
		private Label label21;
		/// <summary>
		/// Read-only; changed only through the folder browser, and compared with
		/// StaticData.RecordPath on save to detect a path change.
		/// </summary>
		private TextBox txtRecDirectory;
		private Label label19;
		private Label label23;
		private Label lblFreeSpace;
		/// <summary>
		/// Holds the reserve negated, so its left end is the largest reserve.
		/// </summary>
		private System.Windows.Forms.TrackBar tkReserved;
		private Label lblTotalSpace;
		private Label label20;
		private GroupBox groupBox1;
		private PictureBox pictureBox1;
		private GroupBox groupBox2;
		private GroupBox groupBox3;
		private Label lblBef2;
		/// <summary>
		/// Limited by the designer to 3 to 10 seconds.
		/// </summary>
		private NumericUpDown udBeforeSecs;
		private GroupBox groupBox4;
		private GroupBox groupBox5;
		private Label lblFreeQuota;
		private Label label27;
		private Button tbnCancel;
		private Button btnOk;
		private Panel pnlQuotaSetting;
		private Label lblFreeQuotaTitle;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmRecordingSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must follow InitializeComponent, since it writes to the controls created there.
			InitializeRes();
			// Keeps the fixed pixel positions, including the per-language one, from being
			// rescaled.
			AutoScaleMode=AutoScaleMode.None;
			// Capacity 16 is only the starting size; more channels simply grow the table.
			objQuotaCtrls=new Hashtable(16);
			dvsManager=DeviceManager.GetInstance();
			ds=dvsManager.GetDataSet();
			// Runs last because it needs objQuotaCtrls and ds set above.
			LoadRecSettings();	
		}
		private void InitializeRes()
		{
			// Replaces every designer text with the localized resource string.
			chkOverWrite.Text=ISResource.frmRecordingSettingsI01;
			label18.Text=ISResource.frmRecordingSettingsI02;
			label22.Text=ISResource.frmRecordingSettingsI03;
			label19.Text=ISResource.frmRecordingSettingsI04;
			label20.Text=ISResource.frmRecordingSettingsI05;
			groupBox1.Text=ISResource.frmRecordingSettingsI06;
			groupBox5.Text=ISResource.frmRecordingSettingsI07;
			lblFreeQuotaTitle.Text=ISResource.frmRecordingSettingsI08;
			groupBox3.Text=ISResource.frmRecordingSettingsI09;
			Text=ISResource.frmRecordingSettingsI10;
			lblBef2.Text=ISResource.frmRecordingSettingsI11;
			tbnCancel.Text=ISResource.commonWord_Cancel;
			btnOk.Text=ISResource.commonWord_OK;
			// Moves the number box into the blank gap of the translated "Record ... secs. before
			// alarm" sentence.
			switch (ISResource.Culture.TwoLetterISOLanguageName)
			{
				case "de":

					udBeforeSecs.Location = new Point(83,24);
					break;
				case "it":
					udBeforeSecs.Location = new Point(63,24);
					break;
				case "fr":
					udBeforeSecs.Location = new Point(78,24);
					break;
				case "pl":
				case "nl":
				case "fi":
				case "cs":
					udBeforeSecs.Location = new Point(67,24);
					break;
				// Any language not listed above, English included, uses this offset.
				default:
					udBeforeSecs.Location = new Point(57,24);
					break;
			}//switch
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on explicit disposal, not when called from the
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRecordingSettings));
			this.chkOverWrite = new System.Windows.Forms.CheckBox();
			this.label18 = new System.Windows.Forms.Label();
			this.picSelPath = new System.Windows.Forms.PictureBox();
			this.lblSafeSpace = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.txtRecDirectory = new System.Windows.Forms.TextBox();
			this.label19 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.lblFreeSpace = new System.Windows.Forms.Label();
			this.tkReserved = new System.Windows.Forms.TrackBar();
			this.lblTotalSpace = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.pnlQuotaSetting = new System.Windows.Forms.Panel();
			this.lblFreeQuotaTitle = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.lblFreeQuota = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.udBeforeSecs = new System.Windows.Forms.NumericUpDown();
			this.lblBef2 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tbnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.picSelPath)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tkReserved)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.pnlQuotaSetting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udBeforeSecs)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkOverWrite
			// 
			this.chkOverWrite.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chkOverWrite.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkOverWrite.ForeColor = System.Drawing.Color.Black;
			this.chkOverWrite.Location = new System.Drawing.Point(16, 12);
			this.chkOverWrite.Name = "chkOverWrite";
			this.chkOverWrite.Size = new System.Drawing.Size(269, 23);
			this.chkOverWrite.TabIndex = 1;
			this.chkOverWrite.Text = "Cycle Recording";
			// 
			// label18
			// 
			this.label18.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label18.ForeColor = System.Drawing.Color.Black;
			this.label18.Location = new System.Drawing.Point(8, 11);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(301, 22);
			this.label18.TabIndex = 48;
			this.label18.Text = "Recording Directory :";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// picSelPath
			// 
			this.picSelPath.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picSelPath.Image = ((System.Drawing.Image)(resources.GetObject("picSelPath.Image")));
			this.picSelPath.Location = new System.Drawing.Point(232, 35);
			this.picSelPath.Name = "picSelPath";
			this.picSelPath.Size = new System.Drawing.Size(20, 18);
			this.picSelPath.TabIndex = 49;
			this.picSelPath.TabStop = false;
			this.picSelPath.MouseLeave += new System.EventHandler(this.picSelPath_MouseLeave);
			this.picSelPath.Click += new System.EventHandler(this.picSelPath_Click);
			this.picSelPath.MouseHover += new System.EventHandler(this.picSelPath_MouseHover);
			// 
			// lblSafeSpace
			// 
			this.lblSafeSpace.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSafeSpace.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(192)));
			this.lblSafeSpace.Location = new System.Drawing.Point(173, 70);
			this.lblSafeSpace.Name = "lblSafeSpace";
			this.lblSafeSpace.Size = new System.Drawing.Size(80, 22);
			this.lblSafeSpace.TabIndex = 57;
			this.lblSafeSpace.Text = "0";
			this.lblSafeSpace.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label22
			// 
			this.label22.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label22.ForeColor = System.Drawing.Color.Black;
			this.label22.Location = new System.Drawing.Point(13, 49);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(146, 22);
			this.label22.TabIndex = 56;
			this.label22.Text = "Free space:";
			this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label7.ForeColor = System.Drawing.Color.Black;
			this.label7.Location = new System.Drawing.Point(253, 30);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(32, 21);
			this.label7.TabIndex = 59;
			this.label7.Text = "MB";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label21
			// 
			this.label21.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label21.ForeColor = System.Drawing.Color.Black;
			this.label21.Location = new System.Drawing.Point(253, 71);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(32, 21);
			this.label21.TabIndex = 60;
			this.label21.Text = "MB";
			this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtRecDirectory
			// 
			this.txtRecDirectory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRecDirectory.ForeColor = System.Drawing.Color.Gray;
			this.txtRecDirectory.Location = new System.Drawing.Point(12, 33);
			this.txtRecDirectory.Name = "txtRecDirectory";
			this.txtRecDirectory.ReadOnly = true;
			this.txtRecDirectory.Size = new System.Drawing.Size(212, 21);
			this.txtRecDirectory.TabIndex = 50;
			// 
			// label19
			// 
			this.label19.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label19.ForeColor = System.Drawing.Color.Black;
			this.label19.Location = new System.Drawing.Point(13, 71);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(146, 21);
			this.label19.TabIndex = 51;
			this.label19.Text = "Reserved space:";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label23
			// 
			this.label23.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label23.ForeColor = System.Drawing.Color.Black;
			this.label23.Location = new System.Drawing.Point(253, 49);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(32, 22);
			this.label23.TabIndex = 61;
			this.label23.Text = "MB";
			this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblFreeSpace
			// 
			this.lblFreeSpace.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFreeSpace.ForeColor = System.Drawing.Color.Black;
			this.lblFreeSpace.Location = new System.Drawing.Point(165, 49);
			this.lblFreeSpace.Name = "lblFreeSpace";
			this.lblFreeSpace.Size = new System.Drawing.Size(88, 22);
			this.lblFreeSpace.TabIndex = 55;
			this.lblFreeSpace.Text = "0";
			this.lblFreeSpace.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tkReserved
			// 
			this.tkReserved.AutoSize = false;
			this.tkReserved.Location = new System.Drawing.Point(10, 91);
			this.tkReserved.Name = "tkReserved";
			this.tkReserved.Size = new System.Drawing.Size(275, 15);
			this.tkReserved.TabIndex = 58;
			this.tkReserved.Scroll += new System.EventHandler(this.tkReserved_Scroll);
			// 
			// lblTotalSpace
			// 
			this.lblTotalSpace.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTotalSpace.ForeColor = System.Drawing.Color.Black;
			this.lblTotalSpace.Location = new System.Drawing.Point(165, 30);
			this.lblTotalSpace.Name = "lblTotalSpace";
			this.lblTotalSpace.Size = new System.Drawing.Size(88, 21);
			this.lblTotalSpace.TabIndex = 53;
			this.lblTotalSpace.Text = "0";
			this.lblTotalSpace.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label20
			// 
			this.label20.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label20.ForeColor = System.Drawing.Color.Black;
			this.label20.Location = new System.Drawing.Point(13, 30);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(146, 21);
			this.label20.TabIndex = 52;
			this.label20.Text = "Total space:";
			this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left))));
			this.groupBox1.Controls.Add(this.groupBox5);
			this.groupBox1.Controls.Add(this.pictureBox1);
			this.groupBox1.Controls.Add(this.groupBox4);
			this.groupBox1.Controls.Add(this.groupBox3);
			this.groupBox1.Controls.Add(this.groupBox2);
			this.groupBox1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.groupBox1.Location = new System.Drawing.Point(4, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(630, 225);
			this.groupBox1.TabIndex = 65;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "                Recording  Settings";
			// 
			// groupBox5
			// 
			this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left))));
			this.groupBox5.Controls.Add(this.pnlQuotaSetting);
			this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.groupBox5.Location = new System.Drawing.Point(4, 141);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(618, 80);
			this.groupBox5.TabIndex = 69;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Recording quota setting of every channel";
			// 
			// pnlQuotaSetting
			// 
			this.pnlQuotaSetting.AutoScroll = true;
			this.pnlQuotaSetting.Controls.Add(this.lblFreeQuotaTitle);
			this.pnlQuotaSetting.Controls.Add(this.label27);
			this.pnlQuotaSetting.Controls.Add(this.lblFreeQuota);
			this.pnlQuotaSetting.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlQuotaSetting.Font = new System.Drawing.Font("Arial", 9F);
			this.pnlQuotaSetting.Location = new System.Drawing.Point(3, 17);
			this.pnlQuotaSetting.Name = "pnlQuotaSetting";
			this.pnlQuotaSetting.Size = new System.Drawing.Size(612, 60);
			this.pnlQuotaSetting.TabIndex = 72;
			// 
			// lblFreeQuotaTitle
			// 
			this.lblFreeQuotaTitle.BackColor = System.Drawing.Color.DarkTurquoise;
			this.lblFreeQuotaTitle.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFreeQuotaTitle.ForeColor = System.Drawing.Color.Black;
			this.lblFreeQuotaTitle.Location = new System.Drawing.Point(9, 15);
			this.lblFreeQuotaTitle.Name = "lblFreeQuotaTitle";
			this.lblFreeQuotaTitle.Size = new System.Drawing.Size(212, 21);
			this.lblFreeQuotaTitle.TabIndex = 63;
			this.lblFreeQuotaTitle.Text = "Free Recording Quota:";
			// 
			// label27
			// 
			this.label27.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label27.Location = new System.Drawing.Point(263, 16);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(24, 21);
			this.label27.TabIndex = 64;
			this.label27.Text = "%";
			this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblFreeQuota
			// 
			this.lblFreeQuota.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFreeQuota.ForeColor = System.Drawing.Color.Black;
			this.lblFreeQuota.Location = new System.Drawing.Point(223, 15);
			this.lblFreeQuota.Name = "lblFreeQuota";
			this.lblFreeQuota.Size = new System.Drawing.Size(32, 21);
			this.lblFreeQuota.TabIndex = 65;
			this.lblFreeQuota.Text = "100";
			this.lblFreeQuota.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(12, -4);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(40, 23);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.label18);
			this.groupBox4.Controls.Add(this.picSelPath);
			this.groupBox4.Controls.Add(this.txtRecDirectory);
			this.groupBox4.Location = new System.Drawing.Point(4, 18);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(315, 59);
			this.groupBox4.TabIndex = 68;
			this.groupBox4.TabStop = false;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.udBeforeSecs);
			this.groupBox3.Controls.Add(this.lblBef2);
			this.groupBox3.Font = new System.Drawing.Font("Arial", 9F);
			this.groupBox3.ForeColor = System.Drawing.Color.Navy;
			this.groupBox3.Location = new System.Drawing.Point(4, 78);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(315, 57);
			this.groupBox3.TabIndex = 67;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Event Mode Settings";
			// 
			// udBeforeSecs
			// 
			this.udBeforeSecs.Font = new System.Drawing.Font("Arial", 9F);
			this.udBeforeSecs.Location = new System.Drawing.Point(59, 22);
			this.udBeforeSecs.Maximum = new System.Decimal(new int[] {
            10,
            0,
            0,
            0});
			this.udBeforeSecs.Minimum = new System.Decimal(new int[] {
            3,
            0,
            0,
            0});
			this.udBeforeSecs.Name = "udBeforeSecs";
			this.udBeforeSecs.ReadOnly = true;
			this.udBeforeSecs.Size = new System.Drawing.Size(37, 21);
			this.udBeforeSecs.TabIndex = 9;
			this.udBeforeSecs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.udBeforeSecs.Value = new System.Decimal(new int[] {
            3,
            0,
            0,
            0});
			// 
			// lblBef2
			// 
			this.lblBef2.Font = new System.Drawing.Font("Arial", 9F);
			this.lblBef2.ForeColor = System.Drawing.Color.Black;
			this.lblBef2.Location = new System.Drawing.Point(9, 24);
			this.lblBef2.Name = "lblBef2";
			this.lblBef2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblBef2.Size = new System.Drawing.Size(300, 22);
			this.lblBef2.TabIndex = 10;
			this.lblBef2.Text = "Record                secs. before alarm.";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.chkOverWrite);
			this.groupBox2.Controls.Add(this.label19);
			this.groupBox2.Controls.Add(this.tkReserved);
			this.groupBox2.Controls.Add(this.label23);
			this.groupBox2.Controls.Add(this.lblTotalSpace);
			this.groupBox2.Controls.Add(this.label20);
			this.groupBox2.Controls.Add(this.lblSafeSpace);
			this.groupBox2.Controls.Add(this.lblFreeSpace);
			this.groupBox2.Controls.Add(this.label22);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.label21);
			this.groupBox2.Location = new System.Drawing.Point(325, 18);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(297, 117);
			this.groupBox2.TabIndex = 66;
			this.groupBox2.TabStop = false;
			// 
			// tbnCancel
			// 
			this.tbnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.tbnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.tbnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.tbnCancel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.tbnCancel.Image = ((System.Drawing.Image)(resources.GetObject("tbnCancel.Image")));
			this.tbnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tbnCancel.Location = new System.Drawing.Point(329, 236);
			this.tbnCancel.Name = "tbnCancel";
			this.tbnCancel.Size = new System.Drawing.Size(118, 23);
			this.tbnCancel.TabIndex = 67;
			this.tbnCancel.Text = "&Cancel";
			this.tbnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOk.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnOk.Image = ((System.Drawing.Image)(resources.GetObject("btnOk.Image")));
			this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnOk.Location = new System.Drawing.Point(205, 236);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(118, 23);
			this.btnOk.TabIndex = 66;
			this.btnOk.Text = "&Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// frmRecordingSettings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.LightBlue;
			this.ClientSize = new System.Drawing.Size(638, 265);
			this.Controls.Add(this.tbnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmRecordingSettings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Recording Settings";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmRecordingSettings_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.picSelPath)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tkReserved)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.pnlQuotaSetting.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udBeforeSecs)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmRecordingSettings_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview lets the form see these keys first. Enter and Down move focus forward, Up
			// moves it back.
			switch (e.KeyCode)
			{
				case Keys.Return:
					SendKeys.Send("{tab}");
					break;
				case Keys.Up:
					SendKeys.Send("+{tab}");
					break;
				case Keys.Down:
					SendKeys.Send("{tab}");
					break;
				// Other keys, Left and Right included, pass through unchanged.
				default:
					break;
			}
		}
		/// <summary>
		/// Load recording setting from registry
		/// </summary>
		private void LoadRecSettings()
		{
			// Creates the folder so the disk queries have a path. A failure is only shown and
			// loading continues.
			if (!Directory.Exists(StaticData.RecordPath))
			{
				try
				{
					Directory.CreateDirectory(StaticData.RecordPath);
				}
				catch ( System.Exception ex)
				{
					MessageBox.Show(ex.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);	
				}
				
			}

			// Both sizes are in bytes and refer to the drive holding the record path; the
			// DiskSpace object is disposed right after reading.
			DiskSpace diskSpace = new DiskSpace(StaticData.RecordPath);
			long l_free_space = (long)diskSpace.GetDiskFreeSpace();
			long l_total_size = (long)diskSpace.GetDiskTotalSize();
			diskSpace.Dispose();
			
			// Bytes already taken by recordings under the path; added back into the quota pool
			// below.
			long l_currentuse_size = RecDiskInfo.GetRecTotalSize(StaticData.RecordPath);
			
			//From HardDisk
			txtRecDirectory.Text=StaticData.RecordPath.Trim();
			// A stored value outside 3 to 10 makes this assignment throw, since NumericUpDown
			// rejects out-of-range values.
			udBeforeSecs.Value=StaticData.AlarmRecordBefer;
			chkOverWrite.Checked=StaticData.RecordOverWrite;

			// Attached only after the stored value is set, so loading does not trigger a refresh
			// before the quota controls exist.
			udBeforeSecs.ValueChanged +=new EventHandler(udBeforeSecs_ValueChanged);

			//try to load free disk size.
			LoadHDSpaceUI(l_total_size,l_free_space,StaticData.RecordSafeSpace);

			//Load devices and show quota		
			int iMarginTop=0;
			// An empty filter selects every group, ordered by GROUP_SORT.
			DataRow[] drGroups = ds.DEVICE_GROUP.Select("","GROUP_SORT");
			for ( int i=0;i<drGroups.Length;i++)
			{
				// Quotes are doubled so a group name containing an apostrophe does not break the
				// filter expression.
				DataRow[] drChannels=ds.WORK_DEVICE.Select("GROUP_NAME='"+drGroups[i]["GROUP_NAME"].ToString().Replace("'","''")+"'","CH_SORT");
				// Channels of one group, ordered by CH_SORT.
				for (int j=0;j<drChannels.Length;j++)
				{
					int iChannelId=(int)drChannels[j]["CHANNEL_ID"];
					// LiveDevices is indexed by channel id; its device info supplies the title and
					// stored share.
					DevicesProxy.LocalDevice dvs=DevicesProxy.LiveDevices[iChannelId];
					DeviceInfo di=dvs.GetDeviceInfo();//device info of model
					
					ctlSetQuota sq=new ctlSetQuota();
					// The 1024L literals force long arithmetic; in int, a reserve above 2047 MB
					// would overflow.
					long l_reserved_size=StaticData.RecordSafeSpace*1024L*1024L;
					// Each channel's share of a pool made of free space minus the reserve plus
					// what recordings already occupy, in MB. Example: 10000 MB free, 500 MB
					// reserved, 2000 MB recorded, UseQuota 25 gives (10000-500+2000)*0.25 = 2875
					// MB.
					long l_channel_quota_size=(long)(((l_free_space-l_reserved_size+l_currentuse_size)*(di.UseQuota/100.00))/1024/1024);
					// Size of this channel's Rec<id> folder, truncated to whole MB.
					long l_currentuseofchannel=RecDiskInfo.GetDirectoryFilesSize(Path.Combine(StaticData.RecordPath,"Rec" + iChannelId.ToString()))/1024/1024;
					sq.Caption=di.DeviceTitle;
					sq.QuotaSize=l_channel_quota_size;
					sq.UseSize=l_currentuseofchannel;
					sq.UseQuota=di.UseQuota;
					// Keeps the loaded share (a boxed short) so saving can tell which channels
					// changed.
					sq.Tag=sq.UseQuota;
					sq.onUseQuotaChanged +=new ctlSetQuota.UseQuotaChangedCallBack(sq_onUseQuotaChanged);
					// The form grows by one row for each channel.
					Height+=sq.Height;
					// Rows stack below the free-quota title in group, then channel, order.
					sq.Location=new Point(lblFreeQuotaTitle.Left,lblFreeQuotaTitle.Location.Y+lblFreeQuotaTitle.Height+sq.Height*iMarginTop);
					pnlQuotaSetting.Controls.Add(sq);
					// Hashtable.Add throws if the same channel id shows up twice.
					objQuotaCtrls.Add(iChannelId,sq);
					iMarginTop++;
				}
			}
			// The free share is 100 minus the sum of all shares. Each control may grow only by
			// that amount, so the total stays at or below 100. Example: shares 30 and 50 leave 20,
			// giving maxima of 50 and 70.
			short freeQuota=GetFreeQuota();
			// Shown as a percentage next to the title.
			lblFreeQuota.Text=freeQuota.ToString();
			SetAllMaxUseQuota(freeQuota);
		}
		/// <summary>
		/// get free quota size.
		/// </summary>
		/// <returns></returns>
		private short GetFreeQuota()
		{
			// Starts at 100 because the shares are percentages of the pool.
			short iFreeQuota=100;
			// With no channels the result stays 100; if the stored shares add up to more than 100,
			// it comes out negative.
			IDictionaryEnumerator e=objQuotaCtrls.GetEnumerator();
			while (e.MoveNext())
			{
				ctlSetQuota sq=(ctlSetQuota)e.Value;
				iFreeQuota-=sq.UseQuota;
			}
			return iFreeQuota;					
		}
		/// <summary>
		/// Set max quota
		/// </summary>
		/// <param name="freeQuota"></param>
		private void SetAllMaxUseQuota(short freeQuota)
		{
			// Lets each row rise only as far as its own share plus the unused share.
			IDictionaryEnumerator e=objQuotaCtrls.GetEnumerator();
			while (e.MoveNext())
			{
				ctlSetQuota sq=(ctlSetQuota)e.Value;
				sq.MaxUseQuota=(short)(sq.UseQuota+freeQuota);
			}
		}
		private void sq_onUseQuotaChanged(object sender, EventArgs e)
		{
			RefreshQuotaUI();
		}
		/// <summary>
		/// Refresh quota UI
		/// </summary>
		private void RefreshQuotaUI()
		{
			// Measures the drive of the directory in the text box, so a newly chosen folder is
			// reflected before it is saved.
			DiskSpace diskSpace = new DiskSpace(txtRecDirectory.Text);
			long l_free_space = (long)diskSpace.GetDiskFreeSpace();
			long l_total_size = (long)diskSpace.GetDiskTotalSize();
			diskSpace.Dispose();

			long l_currentuse_size = RecDiskInfo.GetRecTotalSize(txtRecDirectory.Text);
			
			//try to load free disk size.
			LoadHDSpaceUI(l_total_size,l_free_space,int.Parse(lblSafeSpace.Text));
			
			IDictionaryEnumerator e=objQuotaCtrls.GetEnumerator();
			while (e.MoveNext())
			{
				int iChannelId=(int)e.Key;
				ctlSetQuota sq=(ctlSetQuota)e.Value;
				// long.Parse keeps the arithmetic in long.
				long l_reserved_size=long.Parse(lblSafeSpace.Text)*1024*1024;
				// Same pool formula as at load, but uses the reserve from the label and the share
				// currently shown in the row.
				long l_channel_quota_size=(long)(((l_free_space-l_reserved_size+l_currentuse_size)*(sq.UseQuota/100.00))/1024/1024);

				long l_currentuseofchannel=RecDiskInfo.GetDirectoryFilesSize(Path.Combine(txtRecDirectory.Text,"Rec" + iChannelId.ToString()))/1024/1024;
				sq.QuotaSize=l_channel_quota_size;
				sq.UseSize=l_currentuseofchannel;
			}
			// Recomputed last so the free share and row maxima follow any share just edited.
			short freeQuota=GetFreeQuota();
			lblFreeQuota.Text=freeQuota.ToString();			
			SetAllMaxUseQuota(freeQuota);
		}
		/// <summary>
		/// Load hard disk space values to UI
		/// </summary>
		/// <param name="lTotalSize"></param>
		/// <param name="lFreeSpace"></param>
		/// <param name="intReservedSpace"></param>
		private void LoadHDSpaceUI(long lTotalSize,long lFreeSpace ,int intReservedSpace)
		{
			// Bytes to MB for display and slider range.
			int iTotalSize	=(int)(lTotalSize/1024/1024);
			// Truncated to whole MB; the slider range below is built from this value.
			int iFreeSpace	=(int)(lFreeSpace/1024/1024);
			
			// Detached while the label is set, because its handler calls RefreshQuotaUI, which
			// calls back into this method.
			lblSafeSpace.TextChanged -=new EventHandler(lblSafeSpace_TextChanged);
			lblTotalSpace.Text=iTotalSize.ToString();
			lblFreeSpace.Text=iFreeSpace.ToString();
			lblSafeSpace.Text=intReservedSpace.ToString();
			lblSafeSpace.TextChanged +=new EventHandler(lblSafeSpace_TextChanged);
			// Arrow keys move the reserve by 1 MB.
			tkReserved.SmallChange=1;
			// Example: 20000 MB free gives page steps and ticks of 2000 MB.
			tkReserved.LargeChange=iFreeSpace/10;
			tkReserved.TickFrequency=iFreeSpace/10;
			// The slider holds the negated reserve, so its range is 500 MB up to the free space.
			// Example: 20000 MB free gives Minimum -20000 and Maximum -500. With under 500 MB
			// free, both ends are -500.
			tkReserved.Minimum = (-iFreeSpace) > (-500) ? (-500) : (-iFreeSpace);//max range of -<free space>MB and -500MB
			tkReserved.Maximum = -500;//Min range 500MB
			
			//try to load free disk space as reserved space,give default value for first paras.
			if (-intReservedSpace < tkReserved.Minimum)
			{
				// Clamps the stored reserve into the slider range. Example with 20000 MB free: a
				// reserve of 30000 gives -30000 below -20000, so the slider sits at -20000. A
				// reserve of 100 gives -100 above -500, so it sits at -500.
				tkReserved.Value = tkReserved.Minimum;	 
			}
			else if (-intReservedSpace > tkReserved.Maximum)
			{
				tkReserved.Value = tkReserved.Maximum;	
			}
			else
				tkReserved.Value =-intReservedSpace;	
		}
		/// <summary>
		/// event before secs text changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void udBeforeSecs_ValueChanged(object sender, EventArgs e)
		{
			// The seconds value does not enter the quota formula; the refresh only re-reads the
			// disk.
			RefreshQuotaUI();
		}
		/// <summary>
		/// Reserved space changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lblSafeSpace_TextChanged(object sender, EventArgs e)
		{
			// Raised by slider scrolling, since the label is set with the handler detached
			// everywhere else.
			RefreshQuotaUI();//Reserved space changed too
		}
		/// <summary>
		/// Reserved space changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tkReserved_Scroll(object sender, System.EventArgs e)
		{
			// Setting the text raises TextChanged, which recomputes every channel's quota.
			lblSafeSpace.Text = (-tkReserved.Value).ToString();
		}
		/// <summary>
		/// ToolTip hint
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void picSelPath_MouseHover(object sender, EventArgs e)
		{
			// A border marks the icon as clickable; DoEvents repaints it at once.
			picSelPath.BorderStyle = BorderStyle.FixedSingle;
			Application.DoEvents();
		}
		/// <summary>
		/// ToolTip cancel hint
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void picSelPath_MouseLeave(object sender, EventArgs e)
		{
			// Removes the hover border.
			picSelPath.BorderStyle = BorderStyle.None;

			Application.DoEvents();
		}
		/// <summary>
		/// Folder browser
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void picSelPath_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog fbDialog = new FolderBrowserDialog();
			fbDialog.Description=ISResource.frmRecordingSettingsU01;
			// The browser opens at the currently shown folder.
			fbDialog.SelectedPath=txtRecDirectory.Text;
			DialogResult dlgResult = fbDialog.ShowDialog();
			if ( dlgResult == DialogResult.OK )
			{
				// Only the text box changes here; the path is stored only when OK is pressed and
				// SaveSysData runs.
				txtRecDirectory.Text = fbDialog.SelectedPath;
				RefreshQuotaUI();
			}
		}
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// The default cursor comes back after both success and a handled error, since the
			// catch blocks do not rethrow.
			Cursor = Cursors.WaitCursor;
			try
			{
				// May itself set DialogResult to None (stay open) or Cancel (nothing changed).
				SaveSysData();
			}		
			catch(OleDbException ex)
			{
				MessageBox.Show(ISResource.commonWord_DbErr+ex.Message);
				// Keeps the dialog open after a save error.
				DialogResult=DialogResult.None;
			}
			catch(System.Exception ex)
			{
				// Any other failure is reported with the same database-error prefix and also keeps
				// the dialog open.
				MessageBox.Show(ISResource.commonWord_DbErr+ex.Message);
				DialogResult=DialogResult.None;
			}
			Cursor = Cursors.Default;	
		}

		private void SaveSysData()
		{
			// At most one of these three flags is set, following the if/else-if chain below.
			bool bChangeDirectory=false;//Path changed
			bool bChangeReserve=false;//Rec reserved space changed
			bool bChangeQuota=false;
			string strPrompt="";

			// A path change takes precedence. Other edits made at the same time are then covered
			// by stopping all recordings.
			if (txtRecDirectory.Text.Trim()!=StaticData.RecordPath)
			{
				// The warning appears only when at least one writer is recording.
				if (!CheckRecordingIsAllStop())
				{
					strPrompt=ISResource.frmRecordingSettingsU02+"\n";
					strPrompt+=ISResource.frmRecordingSettingsU03+"\n";
					strPrompt+=ISResource.frmRecordingSettingsU04;
					if (MessageBox.Show(strPrompt,ISResource.commonWord_Warning,MessageBoxButtons.OKCancel,
						MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2)==DialogResult.Cancel)
					{
						// Clearing DialogResult keeps the dialog open, since btnOk otherwise
						// closes it with OK.
						DialogResult=DialogResult.None;
						// Returns before anything is locked, stopped or saved.
						return;
					}
				}
				//Change path loaction
				bChangeDirectory=true;
			}
			else if (StaticData.AlarmRecordBefer != (short)udBeforeSecs.Value || 
				StaticData.RecordSafeSpace != int.Parse(lblSafeSpace.Text) ||
				StaticData.RecordOverWrite != chkOverWrite.Checked)
			{
				//Change key values.
				if (!CheckRecordingIsAllStop())
				{
					strPrompt=ISResource.frmRecordingSettingsU05+"\n";
					strPrompt+=ISResource.frmRecordingSettingsU06+"\n";
					strPrompt+=ISResource.frmRecordingSettingsU04;
					if (MessageBox.Show(strPrompt,ISResource.commonWord_Warning,MessageBoxButtons.OKCancel,
						MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2)==DialogResult.Cancel)
					{
						DialogResult=DialogResult.None;
						return;
					}
				}
				// The seconds value and the overwrite flag count as reserve changes too.
				bChangeReserve=true;
			}
			else
			{
				// The Tag of each row holds the share it was loaded with; one difference is
				// enough.
				IDictionaryEnumerator k=objQuotaCtrls.GetEnumerator();
				while (k.MoveNext())
				{
					ctlSetQuota quota=(ctlSetQuota)k.Value;
					if (quota.UseQuota!=(short)quota.Tag)
					{
						bChangeQuota=true;
						break;
					}
				}
			}
			
			// Lets pending UI messages run, such as repainting after the prompt closes.
			Application.DoEvents();
			if (!bChangeDirectory && !bChangeReserve && !bChangeQuota)
			{
				// With nothing changed, the dialog closes as Cancel and nothing is saved.
				DialogResult=DialogResult.Cancel;
				return;
			}

			bool bLocked=false;
			try
			{
				// bLocked records whether Unlock is still owed, so the catch blocks release the
				// lock only when it is held.
				DevicesRecorder.Lock();
				bLocked=true;
				IDictionaryEnumerator ie=objQuotaCtrls.GetEnumerator();
				// Gathered before anything is stopped, so the list reflects which channels were
				// recording. Channels with a zero share are not restarted.
				ArrayList alRec=new ArrayList(16);
				while (ie.MoveNext())
				{
					int iChannelId=(int)ie.Key;
					ctlSetQuota quota=(ctlSetQuota)ie.Value;
					// A channel with no writer, or one that is not recording, is skipped.
					DevicesRecorder.NetRecWriter netRec=DevicesRecorder.NetRecWriterCollection[iChannelId];
					if (null!=netRec && netRec.IsRecording && quota.UseQuota!=0)
					{
						// Example with only quota edits: a recording channel moved from 20 to 30
						// is listed for restart, and an unchanged one is left out and keeps
						// recording.
						if (bChangeDirectory || bChangeReserve || quota.UseQuota!=(short)quota.Tag)
						{
							alRec.Add(netRec);
						}
					}
				}
				
				if (bChangeDirectory || bChangeReserve)
				{
					// A path or reserve change stops every recording. A quota change alone stops
					// only the channels whose share changed.
					DevicesRecorder.StopAll();
				}
				else if (bChangeQuota)
				{
					// Rewinds the enumerator used by the gathering loop.
					ie.Reset();
					while (ie.MoveNext())
					{
						int iChannelId=(int)ie.Key;
						ctlSetQuota quota=(ctlSetQuota)ie.Value;
						DevicesRecorder.NetRecWriter netRec=DevicesRecorder.NetRecWriterCollection[iChannelId];
						if (null!=netRec && netRec.IsRecording)
						{
							if (quota.UseQuota != (short)quota.Tag)
							{
								netRec.StopRecord();
							}
						}
					}
				}
				//save values
				StaticData.SaveSystemSetData(txtRecDirectory.Text,int.Parse(lblSafeSpace.Text),chkOverWrite.Checked,(short)udBeforeSecs.Value);
				//save quota
				ie.Reset();
				// The enumerator was rewound just above, so this pass covers every row again.
				while (ie.MoveNext())
				{
					int iChannelId=(int)ie.Key;
					ctlSetQuota quota=(ctlSetQuota)ie.Value;
					// The row for this channel in the shared data set.
					dsSetting.WORK_DEVICERow dr=ds.WORK_DEVICE.FindByCHANNEL_ID(iChannelId);
					// Only rows whose share differs from the loaded one are written.
					if (quota.UseQuota!=(short)quota.Tag)
					{
						dr.USE_QUOTA=quota.UseQuota;
					}
				}
				// Persists the data set rows changed above.
				dvsManager.SaveDevices(false);
				// Restarts take place only after the recorder is unlocked.
				DevicesRecorder.Unlock();
				bLocked=false;
				// A restart failure is shown, but the saved settings stay in place.
				try
				{
					for (int i=0;i<alRec.Count;i++)
					{
						DevicesRecorder.NetRecWriter netRec=alRec[i] as DevicesRecorder.NetRecWriter;
						// Skips writers that are already recording again.
						if (null!=netRec && !netRec.IsRecording)
						{
							// Recordings stopped by StopAll or StopRecord are started again under
							// the saved settings.
							netRec.StartRecord();
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);	

				}
				Application.DoEvents();
			}
			catch (OleDbException e)
			{
				// Releases the lock if it is still held, then passes the error up to btnOk_Click,
				// which shows it and keeps the dialog open.
				if (bLocked) DevicesRecorder.Unlock();
				throw e;
			}
			catch (System.Exception e)
			{
				if (bLocked) DevicesRecorder.Unlock();
				// Same lock release for non-database errors.
				throw e;
			}			
		}

		/// <summary>
		/// Check if all are stopped .
		/// </summary>
		/// <returns></returns>
		private bool CheckRecordingIsAllStop()
		{
			// Also true when there are no writers.
			bool bResult=true;
			// Stops at the first writer found recording.
			foreach(DevicesRecorder.NetRecWriter netRec in DevicesRecorder.NetRecWriterCollection)
			{
				if (netRec.IsRecording)
				{
					bResult=false;
					break;
				}
			}
			return bResult;
		}
	}
}
