/*
 * Settings page for recording to a camera's storage card and browsing the card's files. Its input
 * controls are bound to getter and setter command names that FixInitData fills in, so a subclass
 * can point the same page at another card by overriding only that method. When getter data
 * arrives, the inserted-card state decides whether the page can be used and whether the file tree
 * is built. The button hands the changes to the base class's apply step.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using LorsaVex.Net;
using ZalleRix;
using ZalleRix.NoneSetting;
using ZalleRix.NoneSetting.MelralinLanCamFileManager;

namespace IPSurveillance.LanCamSetting.Controller
{
	/// <summary>
	/// Recording to the camera's storage card and the files on it. The commands are the CF card's;
	/// CtrlSettingSDCard sets the SD card's in FixInitData.
	/// </summary>
	public class CtrlSettingStorage : LanCamSettingControlBase
	{
		protected StorageType storageType;
		/// <summary>
		/// These command names are read only when InitializeComponent copies them into the
		/// controls, so changing them afterwards does not rebind anything.
		/// </summary>
		protected string GET_RECORD_TYPE;
		protected string SET_RECORD_TYPE;
		protected string GET_FRAME_RATE;
		protected string SET_FRAME_RATE;
		protected string GET_DURATION;
		protected string SET_DURATION;
		protected string IS_INSERT;
		protected string GET_LEFT;
		protected string GET_USED;
		protected string GET_COUNT;
		protected string SET_COUNT;

		protected CtrlLanCamFileManager lanCamFM;
		private CtrlDisplayPanel displayPanel;
		private GroupBox groupBox1;
		private MelralinCheckBox chkInsert;
		private MelralinCheckBox chkRecord;
		private MelralinComboBox comboFrameRate;
		private MelralinComboBox comboDuration;
		private MelralinTextBox textCount;
		private Label label1;
		private Label label2;
		private Label label3;
		private Button button1;

		public CtrlSettingStorage(LanCamCommonInfo info, LanCamCommunicate lanCamComm)
			: base(info, lanCamComm)
		{
		}

		/// <summary>
		/// Only derived classes can call this, and it passes no info or communicator to the base.
		/// </summary>
		protected CtrlSettingStorage()
		{
		}

		/// <summary>
		/// The card's commands; runs inside InitializeComponent, after lanCamFM is made and before the
		/// controls take their commands.
		/// </summary>
		protected virtual void FixInitData()
		{
			storageType = StorageType.Cf;
			GET_RECORD_TYPE = "cfrecordtype";
			SET_RECORD_TYPE = "setcfrecordtype";
			GET_FRAME_RATE = "cfrate";
			SET_FRAME_RATE = "setcfrate";
			GET_DURATION = "cfduration";
			SET_DURATION = "setcfduration";
			IS_INSERT = "cfinsert";
			GET_LEFT = "cfleft";
			GET_USED = "cfused";
			GET_COUNT = "cfcount";
			SET_COUNT = "setcfcount";
		}

		/// <summary>
		/// lanCamFM already exists when FixInitData runs, but every other control field is still
		/// null at that point, so an override must not touch them.
		/// </summary>
		protected override void InitializeComponent()
		{
			this.lanCamFM = new CtrlLanCamFileManager();
			this.FixInitData();
			this.displayPanel = new CtrlDisplayPanel();
			this.groupBox1 = new GroupBox();
			this.chkInsert = new MelralinCheckBox();
			this.chkRecord = new MelralinCheckBox();
			this.comboFrameRate = new MelralinComboBox();
			this.comboDuration = new MelralinComboBox();
			this.textCount = new MelralinTextBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.button1 = new Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// groupBox1
			this.groupBox1.Controls.Add(this.chkInsert);
			this.groupBox1.Controls.Add(this.chkRecord);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.comboFrameRate);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.comboDuration);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.textCount);
			this.groupBox1.Location = new System.Drawing.Point(8, 7);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(496, 110);
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Recording";
			// chkInsert: shows whether a card is in; never sent
			this.chkInsert.AutoCheck = false;
			this.chkInsert.ControlValue = "0";
			this.chkInsert.GetterCommand = IS_INSERT;
			this.chkInsert.Location = new System.Drawing.Point(16, 20);
			this.chkInsert.Name = "chkInsert";
			this.chkInsert.SetterCommand = null;
			this.chkInsert.Size = new System.Drawing.Size(200, 20);
			this.chkInsert.Text = "Card inserted";
			// chkRecord
			this.chkRecord.ControlValue = "0";
			this.chkRecord.GetterCommand = GET_RECORD_TYPE;
			this.chkRecord.Location = new System.Drawing.Point(250, 20);
			this.chkRecord.Name = "chkRecord";
			this.chkRecord.SetterCommand = SET_RECORD_TYPE;
			this.chkRecord.Size = new System.Drawing.Size(200, 20);
			this.chkRecord.TabIndex = 1;
			this.chkRecord.Text = "Record on alarm";
			// label1
			this.label1.Location = new System.Drawing.Point(6, 50);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 20);
			this.label1.Text = "Frame rate:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// comboFrameRate
			this.comboFrameRate.ControlValue = "-1";
			this.comboFrameRate.GetterCommand = GET_FRAME_RATE;
			this.comboFrameRate.Location = new System.Drawing.Point(110, 50);
			this.comboFrameRate.Name = "comboFrameRate";
			this.comboFrameRate.SetterCommand = SET_FRAME_RATE;
			this.comboFrameRate.Size = new System.Drawing.Size(110, 22);
			this.comboFrameRate.TabIndex = 2;
			// label2
			this.label2.Location = new System.Drawing.Point(230, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 20);
			this.label2.Text = "Duration (sec):";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// comboDuration
			this.comboDuration.ControlValue = "-1";
			this.comboDuration.GetterCommand = GET_DURATION;
			this.comboDuration.Location = new System.Drawing.Point(354, 50);
			this.comboDuration.Name = "comboDuration";
			this.comboDuration.SetterCommand = SET_DURATION;
			this.comboDuration.Size = new System.Drawing.Size(110, 22);
			this.comboDuration.TabIndex = 3;
			// label3
			this.label3.Location = new System.Drawing.Point(6, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 20);
			this.label3.Text = "Count:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// textCount
			this.textCount.ControlValue = "";
			this.textCount.GetterCommand = GET_COUNT;
			this.textCount.Location = new System.Drawing.Point(110, 80);
			this.textCount.Name = "textCount";
			this.textCount.SetterCommand = SET_COUNT;
			this.textCount.Size = new System.Drawing.Size(110, 22);
			this.textCount.TabIndex = 4;
			// lanCamFM
			this.lanCamFM.Location = new System.Drawing.Point(8, 124);
			this.lanCamFM.Name = "lanCamFM";
			this.lanCamFM.Size = new System.Drawing.Size(300, 246);
			this.lanCamFM.TabIndex = 5;
			this.lanCamFM.DisplayControl = this.displayPanel;
			this.lanCamFM.Parser = new LanCamFileListParser();
			this.lanCamFM.DelegateFileManager = this.lanCamComm;
			this.lanCamFM.Storage = storageType;
			// displayPanel
			this.displayPanel.Location = new System.Drawing.Point(316, 124);
			this.displayPanel.Name = "displayPanel";
			this.displayPanel.Size = new System.Drawing.Size(188, 246);
			// button1
			this.button1.Location = new System.Drawing.Point(300, 378);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(100, 24);
			this.button1.TabIndex = 6;
			this.button1.Text = IPSurveillance.CameraSetting.CamSettingsResource.CommonApplyBtn;
			this.button1.Click += new EventHandler(this.button1_Click);
			// CtrlSettingStorage
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.lanCamFM);
			this.Controls.Add(this.displayPanel);
			this.Controls.Add(this.button1);
			this.Name = "CtrlSettingStorage";
			this.Size = new System.Drawing.Size(510, 410);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The items are added after any the combo boxes already hold and do not replace them.
		/// </summary>
		protected override void InitData()
		{
			this.comboFrameRate.Items.AddRange(this.commonInfo.FrameRateList);
			this.comboDuration.Items.AddRange(this.commonInfo.DurationList);
		}

		protected override bool PageValidate()
		{
			return true;
		}

		/// <summary>
		/// With a card in, its files are listed (AVI files for MPEG-4 video, alarm TAGs otherwise);
		/// without one the page is disabled.
		/// </summary>
		protected override void FixGetterDataStoreReceive(IDictionary getterDS)
		{
			// This runs on every getter reply, so a card removed later disables the page again.
			this.groupBox1.Enabled = this.lanCamFM.Enabled = this.button1.Enabled = this.chkInsert.Checked;
			if (this.chkInsert.Checked)
			{
				try
				{
					this.lanCamFM.CreateTree(IsMpeg4Video() ? LanCamFileItemType.TYPE_AVI : LanCamFileItemType.TYPE_TAG);
				}
				catch (CommandProcessErrorException ex)
				{
					// The page stays enabled, and the error is shown inside the file manager.
					this.lanCamFM.ShowErrorMsg(ex.Message);
				}
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			this.ApplyClick();
		}
	}
}
