/*
 * Runs a four-step dialog that either adds a network camera to the surveillance settings or edits
 * one already saved. It chooses Add or Modify by whether a device is passed in. The field nowStep
 * selects which docked panel RefreshStepUI shows, and NextStepUI and BackStepUI move it one step
 * at a time, opening the live preview on entering step 3 and closing it on leaving. Step 1 checks
 * group, address and port against the dataset; step 2 logs in through SendCamCmd and fills device
 * type, MAC, title, image format and channel list; step 3 checks the friendly name; step 4,
 * reached only in Add mode, splits the recording quota. The form only reads the dataset, and the
 * caller reads results through the public properties once the dialog returns OK; the recording
 * properties throw in Modify mode and DeviceSetting throws in Add mode.
 */
using System;
using System.Drawing;
using TELLALIXMotionSetControl;
using System.ComponentModel;
using System.Windows.Forms;
using IPSurveillance.Devices;
using IPSurveillance.Utils;
using IPSurveillance.Disk;

namespace IPSurveillance.Forms
{
	public class frmAddDevice : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblCaption1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label lblFindInfo;
		private System.Windows.Forms.Button btnAutoSearch;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Panel pnlStep1;
		private System.Windows.Forms.Button bntNext1;
		private System.Windows.Forms.Button btnCancel1;
		private System.Windows.Forms.Panel pnlStep2;
		private System.Windows.Forms.Button btnNext2;
		private System.Windows.Forms.Button btnBack2;
		private System.Windows.Forms.Button btnCancel2;
		private System.Windows.Forms.Panel pnlStep3;
		private System.Windows.Forms.TextBox txtTitle;
		private System.Windows.Forms.Button btnCancel3;
		private System.Windows.Forms.Button btnBack3;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.TextBox txtDeviceType;
		private System.Windows.Forms.TextBox txtMAC;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.Label lblIpInfo;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.ComboBox cboGroupName;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.GroupBox gbMode;
		private System.Windows.Forms.Button btnNext3;
		private System.Windows.Forms.Panel pnlStep4;
		private System.Windows.Forms.NumericUpDown udUseQuota;
		private System.Windows.Forms.Label lblFreeQuota;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.GroupBox gbRecMode;
		private System.Windows.Forms.RadioButton rdoEventMode;
		private System.Windows.Forms.RadioButton rdoContinuousMode;
		private System.Windows.Forms.GroupBox groupBox8;
		private System.Windows.Forms.GroupBox groupBox9;
		private System.Windows.Forms.Button btnCancel4;
		private System.Windows.Forms.Button btnBack4;
		private System.Windows.Forms.Button btnFinish;
		private System.Windows.Forms.CheckBox chkStartToRecord;
		private System.Windows.Forms.Label lblUseSpace;
		private System.Windows.Forms.Label lblFreeSpace;
		private System.Windows.Forms.CheckBox chkMotionAlarmRec;
		private System.Windows.Forms.CheckBox chkSensorAlarmRec;
		private System.Windows.Forms.GroupBox gbxEventModeOpts;
		private System.Windows.Forms.Label lblTotalQuota;
		private System.Windows.Forms.TextBox ipAdrControl;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RadioButton rdoLANMode;
		private System.Windows.Forms.RadioButton rdoInternetMode;
		private System.Windows.Forms.Button btnTip;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Panel pnlSpChannel;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox10;
		private System.Windows.Forms.ComboBox cboSpecifyChannel;
		private System.Windows.Forms.Panel pnlStep3Operation;
		private System.Windows.Forms.Timer tmrPer;
		private TellalixPreviewMonitor tellalixPreMonitor;
		private System.Windows.Forms.Label label11;
		/// <summary>
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// The device being edited, passed to the constructor; null in Add mode, where each read of
		/// it in this form sits behind a Modify check.
		/// </summary>
		private IPSurveillance.Devices.DeviceInfo				diDeviceInfo;
		/// <summary>
		/// The current wizard step; after the constructor only NextStepUI and BackStepUI change it,
		/// and RefreshStepUI reads it to pick the visible panel.
		/// </summary>
		private AddStep											nowStep;
		/// <summary>
		/// Group name to preselect in cboGroupName; InitDeviceSetting matches it against the
		/// DEVICE_GROUP rows.
		/// </summary>
		private string											strGroupName;
		/// <summary>
		/// Settings dataset supplied by the caller; this form reads its DEVICE_GROUP and
		/// WORK_DEVICE tables and writes nothing back.
		/// </summary>
		private dsSetting										ds = null;
		/// <summary>
		/// Set once in the constructor; it decides which step-1 fields stay editable, whether step
		/// 4 is reached and which properties may be read.
		/// </summary>
		private WizardMode										wMode;
		/// <summary>
		/// Filled by GetAudioEnable in step 2; the call's result code, not this flag, decides
		/// whether step 2 continues.
		/// </summary>
		private bool											bAudioEnable;
		/// <summary>
		/// Device type read in step 2; it decides whether the 4CH video-server path is taken for
		/// the title, image format, channel list and stream URI.
		/// </summary>
		private DeviceType										dtype;
		/// <summary>
		/// MAC text from step 2, shown in txtMAC on step 3.
		/// </summary>
		private	string											strMAC;
		/// <summary>
		/// Title fetched from the device in Add mode or copied from diDeviceInfo in Modify mode; it
		/// fills txtTitle only when that box is empty.
		/// </summary>
		private	string											strTitle = "";
		/// <summary>
		/// Image format from step 2, forced to JPEG for 4CH servers; ConnectDevice uses it to pick
		/// the stream URI and the preview decoder.
		/// </summary>
		private	CamImageSupportFormat							imgFormat;
		//name of administrator
		private string admin_name = IPSurveillance.Utils.StaticData.INISettings.DefaultDeviceAccount;

		public enum WizardMode
		{
			Add		= 0,
			Modify	= 1
		}

		/// <summary>
		/// Each value has its own panel, pnlStep1 to pnlStep4, and RefreshStepUI shows that panel
		/// alone.
		/// </summary>
		private enum AddStep
		{
			Step1 = 1,
			Step2 = 2,
			Step3 = 3,
			Step4 = 4
		}

		
		/// <summary>
		/// A non-null modifyDevice puts the wizard in Modify mode. The dataset and device are only
		/// stored here and are first read when the Load event runs InitDeviceSetting.
		/// </summary>
		public frmAddDevice(dsSetting dsSet, string currentGroupName, IPSurveillance.Devices.DeviceInfo modifyDevice)
		{
			//
			// Windows 窗體設計工具支援必要項
			//
			InitializeComponent();
			// Runs after InitializeComponent because it writes text into the controls that call
			// creates.
			InitializeRes();
			AutoScaleMode = AutoScaleMode.None;
			ds = dsSet;
			strGroupName = currentGroupName;
			diDeviceInfo = null;

			if (modifyDevice != null)
			{
				diDeviceInfo = modifyDevice;
				wMode = WizardMode.Modify;
			}
			else
			{
				wMode = WizardMode.Add;
			}

			nowStep = AddStep.Step1;
			// The height is only a starting value; RefreshStepUI resizes the window to the current
			// step on load.
			this.Height = 328;
		}

		/// <summary>
		/// Replaces designer text with resource strings. Controls not listed here keep their
		/// designer text, and gbMode's caption is set later by InitDeviceSetting.
		/// </summary>
		private void InitializeRes()
		{
			label1.Text = ISResource.frmAddDeviceI01;
			lblCaption1.Text = ISResource.frmAddDeviceI02;
			btnAutoSearch.Text = ISResource.frmAddDeviceI03;
			label2.Text = ISResource.frmAddDeviceI04;
			label7.Text = ISResource.frmAddDeviceI05;
			label6.Text = ISResource.frmAddDeviceI06;
			label5.Text = ISResource.frmAddDeviceI07;
			label4.Text= ISResource.frmAddDeviceI08;
			label3.Text= ISResource.frmAddDeviceI09;
			rdoInternetMode.Text = ISResource.frmAddDeviceI10;
			rdoLANMode.Text = ISResource.frmAddDeviceI11;
			lblFindInfo.Text = ISResource.frmAddDeviceI13;
			groupBox4.Text = ISResource.frmAddDeviceI14;
			groupBox5.Text = ISResource.frmAddDeviceI15;
			label10.Text = ISResource.frmAddDeviceI16;
			label9.Text = ISResource.frmAddDeviceI17;
			chkStartToRecord.Text = ISResource.frmAddDeviceI18;
			groupBox8.Text = ISResource.frmAddDeviceI19;
			Text = ISResource.frmAddDeviceI20;
			// Field initializers run before the constructor body, so admin_name already holds the
			// configured account name when it is formatted in here.
			label11.Text = string.Format(ISResource.frmAddDeviceI21, admin_name);
			label26.Text = ISResource.frmSettingsI19;
			label28.Text = ISResource.frmSettingsI18;
			gbRecMode.Text = ISResource.frmSettingsI21;
			chkMotionAlarmRec.Text = ISResource.commonWord_MotionAlarm;
			chkSensorAlarmRec.Text = ISResource.commonWord_SensorAlarm;
			rdoEventMode.Text = ISResource.commonWord_EventMode;
			rdoContinuousMode.Text = ISResource.commonWord_ContinuousMode;
			label12.Text = ISResource.commonWord_GroupName + " :";
			string nextStr = ISResource.commonWord_Next;
			string backStr = ISResource.commonWord_Back;
			string cancelStr = ISResource.commonWord_Cancel;
			// One Next, Back and Cancel word serves all four steps, with the arrows added here.
			bntNext1.Text = nextStr + " >>";
			btnNext2.Text = nextStr + " >>";
			btnNext3.Text = nextStr + " >>";
			btnBack2.Text = "<< " + backStr;
			btnBack3.Text = "<< " + backStr;
			btnBack4.Text = "<< " + backStr;
			btnCancel1.Text = cancelStr;
			btnCancel2.Text = cancelStr;
			btnCancel3.Text = cancelStr;
			btnCancel4.Text = cancelStr;
			btnFinish.Text = ISResource.commonWord_Finish;
		}

		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns toolTip1 and tmrPer, which InitializeComponent creates with it as
			// their container.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗體設計工具產生的程式碼
		/// <summary>
		/// The four step panels are docked to the top of the form in one stack, and RefreshStepUI
		/// later hides all but one. The panel added last, pnlStep1, docks first and sits at the
		/// top. The LAN radio and channel combo get no handlers here; NextStepUI and BackStepUI
		/// attach and detach them.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAddDevice));
			this.pnlStep1 = new System.Windows.Forms.Panel();
			this.gbMode = new System.Windows.Forms.GroupBox();
			this.ipAdrControl = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblCaption1 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.cboGroupName = new System.Windows.Forms.ComboBox();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.btnAutoSearch = new System.Windows.Forms.Button();
			this.bntNext1 = new System.Windows.Forms.Button();
			this.btnCancel1 = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlStep2 = new System.Windows.Forms.Panel();
			this.label11 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.btnCancel2 = new System.Windows.Forms.Button();
			this.btnBack2 = new System.Windows.Forms.Button();
			this.btnNext2 = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.pnlStep3 = new System.Windows.Forms.Panel();
			this.pnlStep3Operation = new System.Windows.Forms.Panel();
			this.btnBack3 = new System.Windows.Forms.Button();
			this.btnCancel3 = new System.Windows.Forms.Button();
			this.btnNext3 = new System.Windows.Forms.Button();
			this.pnlSpChannel = new System.Windows.Forms.Panel();
			this.cboSpecifyChannel = new System.Windows.Forms.ComboBox();
			this.groupBox10 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.btnTip = new System.Windows.Forms.Button();
			this.rdoInternetMode = new System.Windows.Forms.RadioButton();
			this.rdoLANMode = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.tellalixPreMonitor = new TELLALIXMotionSetControl.TellalixPreviewMonitor();
			this.lblIpInfo = new System.Windows.Forms.Label();
			this.lblFindInfo = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.txtDeviceType = new System.Windows.Forms.TextBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.txtMAC = new System.Windows.Forms.TextBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.txtTitle = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.pnlStep4 = new System.Windows.Forms.Panel();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.lblFreeSpace = new System.Windows.Forms.Label();
			this.lblUseSpace = new System.Windows.Forms.Label();
			this.lblTotalQuota = new System.Windows.Forms.Label();
			this.udUseQuota = new System.Windows.Forms.NumericUpDown();
			this.lblFreeQuota = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.label29 = new System.Windows.Forms.Label();
			this.label26 = new System.Windows.Forms.Label();
			this.label28 = new System.Windows.Forms.Label();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.btnCancel4 = new System.Windows.Forms.Button();
			this.btnBack4 = new System.Windows.Forms.Button();
			this.btnFinish = new System.Windows.Forms.Button();
			this.gbRecMode = new System.Windows.Forms.GroupBox();
			this.gbxEventModeOpts = new System.Windows.Forms.GroupBox();
			this.chkMotionAlarmRec = new System.Windows.Forms.CheckBox();
			this.chkSensorAlarmRec = new System.Windows.Forms.CheckBox();
			this.rdoEventMode = new System.Windows.Forms.RadioButton();
			this.rdoContinuousMode = new System.Windows.Forms.RadioButton();
			this.chkStartToRecord = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tmrPer = new System.Windows.Forms.Timer(this.components);
			this.pnlStep1.SuspendLayout();
			this.gbMode.SuspendLayout();
			this.pnlStep2.SuspendLayout();
			this.pnlStep3.SuspendLayout();
			this.pnlStep3Operation.SuspendLayout();
			this.pnlSpChannel.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.pnlStep4.SuspendLayout();
			this.groupBox8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udUseQuota)).BeginInit();
			this.gbRecMode.SuspendLayout();
			this.gbxEventModeOpts.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStep1
			// 
			this.pnlStep1.Controls.Add(this.gbMode);
			this.pnlStep1.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlStep1.Location = new System.Drawing.Point(0, 0);
			this.pnlStep1.Name = "pnlStep1";
			this.pnlStep1.Size = new System.Drawing.Size(461, 202);
			this.pnlStep1.TabIndex = 0;
			// 
			// gbMode
			// 
			this.gbMode.Controls.Add(this.ipAdrControl);
			this.gbMode.Controls.Add(this.label1);
			this.gbMode.Controls.Add(this.lblCaption1);
			this.gbMode.Controls.Add(this.label12);
			this.gbMode.Controls.Add(this.cboGroupName);
			this.gbMode.Controls.Add(this.groupBox7);
			this.gbMode.Controls.Add(this.btnAutoSearch);
			this.gbMode.Controls.Add(this.bntNext1);
			this.gbMode.Controls.Add(this.btnCancel1);
			this.gbMode.Controls.Add(this.groupBox1);
			this.gbMode.Controls.Add(this.txtPort);
			this.gbMode.Controls.Add(this.label2);
			this.gbMode.ForeColor = System.Drawing.Color.Maroon;
			this.gbMode.Location = new System.Drawing.Point(8, 8);
			this.gbMode.Name = "gbMode";
			this.gbMode.Size = new System.Drawing.Size(399, 187);
			this.gbMode.TabIndex = 16;
			this.gbMode.TabStop = false;
			this.gbMode.Text = "Mode";
			// 
			// ipAdrControl
			// 
			this.ipAdrControl.Location = new System.Drawing.Point(157, 87);
			this.ipAdrControl.MaxLength = 30;
			this.ipAdrControl.Name = "ipAdrControl";
			this.ipAdrControl.Size = new System.Drawing.Size(158, 22);
			this.ipAdrControl.TabIndex = 16;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.Blue;
			this.label1.Location = new System.Drawing.Point(26, 87);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(130, 22);
			this.label1.TabIndex = 1;
			this.label1.Text = "Address :";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblCaption1
			// 
			this.lblCaption1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCaption1.ForeColor = System.Drawing.Color.Black;
			this.lblCaption1.Location = new System.Drawing.Point(18, 57);
			this.lblCaption1.Name = "lblCaption1";
			this.lblCaption1.Size = new System.Drawing.Size(372, 23);
			this.lblCaption1.TabIndex = 0;
			this.lblCaption1.Text = "Please assign specific IP address and HTTP port.";
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label12.ForeColor = System.Drawing.Color.Blue;
			this.label12.Location = new System.Drawing.Point(18, 25);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(138, 22);
			this.label12.TabIndex = 15;
			this.label12.Text = "Group Name :";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboGroupName
			// 
			this.cboGroupName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboGroupName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cboGroupName.ForeColor = System.Drawing.Color.Black;
			this.cboGroupName.Location = new System.Drawing.Point(157, 25);
			this.cboGroupName.Name = "cboGroupName";
			this.cboGroupName.Size = new System.Drawing.Size(192, 24);
			this.cboGroupName.TabIndex = 0;
			// 
			// groupBox7
			// 
			this.groupBox7.Location = new System.Drawing.Point(18, 50);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(374, 7);
			this.groupBox7.TabIndex = 12;
			this.groupBox7.TabStop = false;
			// 
			// btnAutoSearch
			// 
			this.btnAutoSearch.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnAutoSearch.ForeColor = System.Drawing.Color.Black;
			this.btnAutoSearch.Location = new System.Drawing.Point(18, 155);
			this.btnAutoSearch.Name = "btnAutoSearch";
			this.btnAutoSearch.Size = new System.Drawing.Size(142, 24);
			this.btnAutoSearch.TabIndex = 5;
			this.btnAutoSearch.Text = "&Auto-Search";
			this.btnAutoSearch.Click += new System.EventHandler(this.btnAutoSearch_Click);
			// 
			// bntNext1
			// 
			this.bntNext1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bntNext1.ForeColor = System.Drawing.Color.Black;
			this.bntNext1.Location = new System.Drawing.Point(166, 155);
			this.bntNext1.Name = "bntNext1";
			this.bntNext1.Size = new System.Drawing.Size(95, 24);
			this.bntNext1.TabIndex = 3;
			this.bntNext1.Text = "&Next >>";
			this.bntNext1.Click += new System.EventHandler(this.bntNext1_Click);
			// 
			// btnCancel1
			// 
			this.btnCancel1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel1.ForeColor = System.Drawing.Color.Black;
			this.btnCancel1.Location = new System.Drawing.Point(266, 155);
			this.btnCancel1.Name = "btnCancel1";
			this.btnCancel1.Size = new System.Drawing.Size(95, 24);
			this.btnCancel1.TabIndex = 4;
			this.btnCancel1.Text = "&Cancel";
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(18, 140);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(374, 7);
			this.groupBox1.TabIndex = 11;
			this.groupBox1.TabStop = false;
			// 
			// txtPort
			// 
			this.txtPort.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPort.ForeColor = System.Drawing.Color.Black;
			this.txtPort.Location = new System.Drawing.Point(157, 117);
			this.txtPort.MaxLength = 5;
			this.txtPort.Name = "txtPort";
			this.txtPort.Size = new System.Drawing.Size(40, 22);
			this.txtPort.TabIndex = 2;
			this.txtPort.Text = "80";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.Blue;
			this.label2.Location = new System.Drawing.Point(6, 117);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(150, 22);
			this.label2.TabIndex = 2;
			this.label2.Text = "Port :";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pnlStep2
			// 
			this.pnlStep2.Controls.Add(this.label11);
			this.pnlStep2.Controls.Add(this.groupBox2);
			this.pnlStep2.Controls.Add(this.btnCancel2);
			this.pnlStep2.Controls.Add(this.btnBack2);
			this.pnlStep2.Controls.Add(this.btnNext2);
			this.pnlStep2.Controls.Add(this.label7);
			this.pnlStep2.Controls.Add(this.txtPassword);
			this.pnlStep2.Controls.Add(this.label6);
			this.pnlStep2.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlStep2.Location = new System.Drawing.Point(0, 202);
			this.pnlStep2.Name = "pnlStep2";
			this.pnlStep2.Size = new System.Drawing.Size(461, 143);
			this.pnlStep2.TabIndex = 1;
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label11.ForeColor = System.Drawing.Color.Black;
			this.label11.Location = new System.Drawing.Point(12, 35);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(386, 22);
			this.label11.TabIndex = 13;
			this.label11.Text = "(The account called \'admin\'.)";
			// 
			// groupBox2
			// 
			this.groupBox2.Location = new System.Drawing.Point(24, 84);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(374, 8);
			this.groupBox2.TabIndex = 12;
			this.groupBox2.TabStop = false;
			// 
			// btnCancel2
			// 
			this.btnCancel2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel2.Location = new System.Drawing.Point(274, 102);
			this.btnCancel2.Name = "btnCancel2";
			this.btnCancel2.Size = new System.Drawing.Size(95, 24);
			this.btnCancel2.TabIndex = 5;
			this.btnCancel2.Text = "&Cancel";
			// 
			// btnBack2
			// 
			this.btnBack2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnBack2.Location = new System.Drawing.Point(73, 102);
			this.btnBack2.Name = "btnBack2";
			this.btnBack2.Size = new System.Drawing.Size(95, 24);
			this.btnBack2.TabIndex = 6;
			this.btnBack2.Text = "<< &Back";
			this.btnBack2.Click += new System.EventHandler(this.btnBack2_Click);
			// 
			// btnNext2
			// 
			this.btnNext2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnNext2.Location = new System.Drawing.Point(174, 102);
			this.btnNext2.Name = "btnNext2";
			this.btnNext2.Size = new System.Drawing.Size(95, 24);
			this.btnNext2.TabIndex = 4;
			this.btnNext2.Text = "&Next >>";
			this.btnNext2.Click += new System.EventHandler(this.btnNext2_Click);
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.ForeColor = System.Drawing.Color.Blue;
			this.label7.Location = new System.Drawing.Point(13, 60);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(151, 22);
			this.label7.TabIndex = 3;
			this.label7.Text = "Password : ";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtPassword
			// 
			this.txtPassword.BackColor = System.Drawing.SystemColors.Window;
			this.txtPassword.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPassword.Location = new System.Drawing.Point(165, 60);
			this.txtPassword.MaxLength = 20;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(168, 22);
			this.txtPassword.TabIndex = 3;
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(12, 13);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(395, 22);
			this.label6.TabIndex = 1;
			this.label6.Text = "Please enter device\'s administrator Password. ";
			// 
			// pnlStep3
			// 
			this.pnlStep3.Controls.Add(this.pnlStep3Operation);
			this.pnlStep3.Controls.Add(this.pnlSpChannel);
			this.pnlStep3.Controls.Add(this.btnTip);
			this.pnlStep3.Controls.Add(this.rdoInternetMode);
			this.pnlStep3.Controls.Add(this.rdoLANMode);
			this.pnlStep3.Controls.Add(this.label3);
			this.pnlStep3.Controls.Add(this.groupBox6);
			this.pnlStep3.Controls.Add(this.groupBox3);
			this.pnlStep3.Controls.Add(this.txtTitle);
			this.pnlStep3.Controls.Add(this.label10);
			this.pnlStep3.Controls.Add(this.label9);
			this.pnlStep3.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlStep3.Location = new System.Drawing.Point(0, 345);
			this.pnlStep3.Name = "pnlStep3";
			this.pnlStep3.Size = new System.Drawing.Size(461, 369);
			this.pnlStep3.TabIndex = 2;
			// 
			// pnlStep3Operation
			// 
			this.pnlStep3Operation.Controls.Add(this.btnBack3);
			this.pnlStep3Operation.Controls.Add(this.btnCancel3);
			this.pnlStep3Operation.Controls.Add(this.btnNext3);
			this.pnlStep3Operation.Location = new System.Drawing.Point(11, 336);
			this.pnlStep3Operation.Name = "pnlStep3Operation";
			this.pnlStep3Operation.Size = new System.Drawing.Size(396, 30);
			this.pnlStep3Operation.TabIndex = 25;
			// 
			// btnBack3
			// 
			this.btnBack3.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnBack3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnBack3.Location = new System.Drawing.Point(62, 6);
			this.btnBack3.Name = "btnBack3";
			this.btnBack3.Size = new System.Drawing.Size(95, 24);
			this.btnBack3.TabIndex = 3;
			this.btnBack3.Text = "<< &Back";
			this.btnBack3.Click += new System.EventHandler(this.btnBack3_Click);
			// 
			// btnCancel3
			// 
			this.btnCancel3.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnCancel3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel3.Location = new System.Drawing.Point(263, 6);
			this.btnCancel3.Name = "btnCancel3";
			this.btnCancel3.Size = new System.Drawing.Size(95, 24);
			this.btnCancel3.TabIndex = 2;
			this.btnCancel3.Text = "&Cancel";
			// 
			// btnNext3
			// 
			this.btnNext3.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnNext3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnNext3.Location = new System.Drawing.Point(163, 6);
			this.btnNext3.Name = "btnNext3";
			this.btnNext3.Size = new System.Drawing.Size(95, 24);
			this.btnNext3.TabIndex = 1;
			this.btnNext3.Text = "&Next >>";
			this.btnNext3.Click += new System.EventHandler(this.btnNext3_Click);
			// 
			// pnlSpChannel
			// 
			this.pnlSpChannel.Controls.Add(this.cboSpecifyChannel);
			this.pnlSpChannel.Controls.Add(this.groupBox10);
			this.pnlSpChannel.Controls.Add(this.label5);
			this.pnlSpChannel.Controls.Add(this.label4);
			this.pnlSpChannel.Location = new System.Drawing.Point(11, 272);
			this.pnlSpChannel.Name = "pnlSpChannel";
			this.pnlSpChannel.Size = new System.Drawing.Size(396, 64);
			this.pnlSpChannel.TabIndex = 24;
			// 
			// cboSpecifyChannel
			// 
			this.cboSpecifyChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSpecifyChannel.FormattingEnabled = true;
			this.cboSpecifyChannel.Location = new System.Drawing.Point(154, 26);
			this.cboSpecifyChannel.Name = "cboSpecifyChannel";
			this.cboSpecifyChannel.Size = new System.Drawing.Size(56, 24);
			this.cboSpecifyChannel.TabIndex = 18;
			// 
			// groupBox10
			// 
			this.groupBox10.Location = new System.Drawing.Point(13, 51);
			this.groupBox10.Name = "groupBox10";
			this.groupBox10.Size = new System.Drawing.Size(374, 7);
			this.groupBox10.TabIndex = 17;
			this.groupBox10.TabStop = false;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.ForeColor = System.Drawing.Color.Blue;
			this.label5.Location = new System.Drawing.Point(6, 26);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(147, 22);
			this.label5.TabIndex = 5;
			this.label5.Text = "Channel :";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(13, 4);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(377, 22);
			this.label4.TabIndex = 4;
			this.label4.Text = "Please specify a channel of Video Server for using.";
			// 
			// btnTip
			// 
			this.btnTip.BackColor = System.Drawing.Color.Transparent;
			this.btnTip.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnTip.BackgroundImage")));
			this.btnTip.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnTip.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnTip.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnTip.Location = new System.Drawing.Point(375, 236);
			this.btnTip.Name = "btnTip";
			this.btnTip.Size = new System.Drawing.Size(24, 23);
			this.btnTip.TabIndex = 23;
			this.btnTip.TabStop = false;
			this.toolTip1.SetToolTip(this.btnTip, "Tip");
			this.btnTip.UseVisualStyleBackColor = false;
			this.btnTip.Click += new System.EventHandler(this.btnTip_Click);
			// 
			// rdoInternetMode
			// 
			this.rdoInternetMode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rdoInternetMode.Location = new System.Drawing.Point(264, 236);
			this.rdoInternetMode.Name = "rdoInternetMode";
			this.rdoInternetMode.Size = new System.Drawing.Size(105, 23);
			this.rdoInternetMode.TabIndex = 22;
			this.rdoInternetMode.Text = "Internet";
			// 
			// rdoLANMode
			// 
			this.rdoLANMode.Checked = true;
			this.rdoLANMode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rdoLANMode.Location = new System.Drawing.Point(168, 236);
			this.rdoLANMode.Name = "rdoLANMode";
			this.rdoLANMode.Size = new System.Drawing.Size(96, 23);
			this.rdoLANMode.TabIndex = 21;
			this.rdoLANMode.TabStop = true;
			this.rdoLANMode.Text = "LAN";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.ForeColor = System.Drawing.Color.Blue;
			this.label3.Location = new System.Drawing.Point(24, 237);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(140, 22);
			this.label3.TabIndex = 20;
			this.label3.Text = "Connect Mode :";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.tellalixPreMonitor);
			this.groupBox6.Controls.Add(this.lblIpInfo);
			this.groupBox6.Controls.Add(this.lblFindInfo);
			this.groupBox6.Controls.Add(this.groupBox4);
			this.groupBox6.Controls.Add(this.groupBox5);
			this.groupBox6.Location = new System.Drawing.Point(8, 8);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(399, 150);
			this.groupBox6.TabIndex = 19;
			this.groupBox6.TabStop = false;
			// 
			// tellalixPreMonitor
			// 
			this.tellalixPreMonitor.Location = new System.Drawing.Point(223, 52);
			this.tellalixPreMonitor.Name = "tellalixPreMonitor";
			this.tellalixPreMonitor.Size = new System.Drawing.Size(155, 92);
			this.tellalixPreMonitor.TabIndex = 21;
			this.tellalixPreMonitor.ConnectFailure += new TELLALIXMotionSetControl.TellalixPreviewMonitor.ConnectFailureCallBack(this.tellalixPreMonitor_ConnectFailure);
			// 
			// lblIpInfo
			// 
			this.lblIpInfo.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblIpInfo.Location = new System.Drawing.Point(9, 26);
			this.lblIpInfo.Name = "lblIpInfo";
			this.lblIpInfo.Size = new System.Drawing.Size(252, 21);
			this.lblIpInfo.TabIndex = 19;
			this.lblIpInfo.Text = "IP Address :";
			// 
			// lblFindInfo
			// 
			this.lblFindInfo.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblFindInfo.Location = new System.Drawing.Point(8, 9);
			this.lblFindInfo.Name = "lblFindInfo";
			this.lblFindInfo.Size = new System.Drawing.Size(382, 21);
			this.lblFindInfo.TabIndex = 2;
			this.lblFindInfo.Text = "We have found this network camera with specified";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.txtDeviceType);
			this.groupBox4.Location = new System.Drawing.Point(8, 47);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(189, 45);
			this.groupBox4.TabIndex = 17;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Device Type";
			// 
			// txtDeviceType
			// 
			this.txtDeviceType.BackColor = System.Drawing.SystemColors.Window;
			this.txtDeviceType.Enabled = false;
			this.txtDeviceType.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtDeviceType.Location = new System.Drawing.Point(5, 15);
			this.txtDeviceType.Name = "txtDeviceType";
			this.txtDeviceType.Size = new System.Drawing.Size(178, 22);
			this.txtDeviceType.TabIndex = 18;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.txtMAC);
			this.groupBox5.Location = new System.Drawing.Point(8, 99);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(189, 45);
			this.groupBox5.TabIndex = 18;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "MAC Address (S/N)";
			// 
			// txtMAC
			// 
			this.txtMAC.BackColor = System.Drawing.SystemColors.Window;
			this.txtMAC.Enabled = false;
			this.txtMAC.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtMAC.Location = new System.Drawing.Point(6, 15);
			this.txtMAC.Name = "txtMAC";
			this.txtMAC.Size = new System.Drawing.Size(177, 22);
			this.txtMAC.TabIndex = 18;
			// 
			// groupBox3
			// 
			this.groupBox3.Location = new System.Drawing.Point(24, 258);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(374, 7);
			this.groupBox3.TabIndex = 16;
			this.groupBox3.TabStop = false;
			// 
			// txtTitle
			// 
			this.txtTitle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtTitle.Location = new System.Drawing.Point(165, 208);
			this.txtTitle.MaxLength = 20;
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(168, 22);
			this.txtTitle.TabIndex = 0;
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label10.ForeColor = System.Drawing.Color.Blue;
			this.label10.Location = new System.Drawing.Point(24, 208);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(140, 22);
			this.label10.TabIndex = 4;
			this.label10.Text = "Friendly Name :";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label9.Location = new System.Drawing.Point(24, 163);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(392, 42);
			this.label9.TabIndex = 3;
			this.label9.Text = "Please enter a friendly name of channel and connect mode which can be used in the " +
				"software application.";
			// 
			// pnlStep4
			// 
			this.pnlStep4.Controls.Add(this.groupBox8);
			this.pnlStep4.Controls.Add(this.groupBox9);
			this.pnlStep4.Controls.Add(this.btnCancel4);
			this.pnlStep4.Controls.Add(this.btnBack4);
			this.pnlStep4.Controls.Add(this.btnFinish);
			this.pnlStep4.Controls.Add(this.gbRecMode);
			this.pnlStep4.Controls.Add(this.chkStartToRecord);
			this.pnlStep4.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlStep4.Location = new System.Drawing.Point(0, 714);
			this.pnlStep4.Name = "pnlStep4";
			this.pnlStep4.Size = new System.Drawing.Size(461, 289);
			this.pnlStep4.TabIndex = 3;
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.lblFreeSpace);
			this.groupBox8.Controls.Add(this.lblUseSpace);
			this.groupBox8.Controls.Add(this.lblTotalQuota);
			this.groupBox8.Controls.Add(this.udUseQuota);
			this.groupBox8.Controls.Add(this.lblFreeQuota);
			this.groupBox8.Controls.Add(this.label27);
			this.groupBox8.Controls.Add(this.label29);
			this.groupBox8.Controls.Add(this.label26);
			this.groupBox8.Controls.Add(this.label28);
			this.groupBox8.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox8.ForeColor = System.Drawing.Color.Maroon;
			this.groupBox8.Location = new System.Drawing.Point(14, 8);
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new System.Drawing.Size(393, 82);
			this.groupBox8.TabIndex = 77;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "Recording Quota Setting";
			// 
			// lblFreeSpace
			// 
			this.lblFreeSpace.ForeColor = System.Drawing.Color.Blue;
			this.lblFreeSpace.Location = new System.Drawing.Point(280, 22);
			this.lblFreeSpace.Name = "lblFreeSpace";
			this.lblFreeSpace.Size = new System.Drawing.Size(100, 22);
			this.lblFreeSpace.TabIndex = 78;
			this.lblFreeSpace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblUseSpace
			// 
			this.lblUseSpace.ForeColor = System.Drawing.Color.Blue;
			this.lblUseSpace.Location = new System.Drawing.Point(280, 51);
			this.lblUseSpace.Name = "lblUseSpace";
			this.lblUseSpace.Size = new System.Drawing.Size(100, 21);
			this.lblUseSpace.TabIndex = 77;
			this.lblUseSpace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTotalQuota
			// 
			this.lblTotalQuota.Location = new System.Drawing.Point(366, 53);
			this.lblTotalQuota.Name = "lblTotalQuota";
			this.lblTotalQuota.Size = new System.Drawing.Size(16, 22);
			this.lblTotalQuota.TabIndex = 75;
			this.lblTotalQuota.Visible = false;
			// 
			// udUseQuota
			// 
			this.udUseQuota.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.udUseQuota.Location = new System.Drawing.Point(202, 50);
			this.udUseQuota.Name = "udUseQuota";
			this.udUseQuota.ReadOnly = true;
			this.udUseQuota.Size = new System.Drawing.Size(48, 25);
			this.udUseQuota.TabIndex = 1;
			this.udUseQuota.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.udUseQuota.ValueChanged += new System.EventHandler(this.udUseQuota_ValueChanged);
			// 
			// lblFreeQuota
			// 
			this.lblFreeQuota.ForeColor = System.Drawing.Color.Black;
			this.lblFreeQuota.Location = new System.Drawing.Point(205, 22);
			this.lblFreeQuota.Name = "lblFreeQuota";
			this.lblFreeQuota.Size = new System.Drawing.Size(32, 22);
			this.lblFreeQuota.TabIndex = 0;
			this.lblFreeQuota.Text = "100";
			this.lblFreeQuota.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label27
			// 
			this.label27.ForeColor = System.Drawing.Color.Black;
			this.label27.Location = new System.Drawing.Point(246, 22);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(24, 22);
			this.label27.TabIndex = 70;
			this.label27.Text = "%";
			this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label29
			// 
			this.label29.ForeColor = System.Drawing.Color.Black;
			this.label29.Location = new System.Drawing.Point(247, 52);
			this.label29.Name = "label29";
			this.label29.Size = new System.Drawing.Size(24, 22);
			this.label29.TabIndex = 72;
			this.label29.Text = "%";
			this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label26
			// 
			this.label26.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label26.ForeColor = System.Drawing.Color.Black;
			this.label26.Location = new System.Drawing.Point(8, 22);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(190, 22);
			this.label26.TabIndex = 69;
			this.label26.Text = "Free Recording Quota:";
			// 
			// label28
			// 
			this.label28.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label28.ForeColor = System.Drawing.Color.Black;
			this.label28.Location = new System.Drawing.Point(8, 52);
			this.label28.Name = "label28";
			this.label28.Size = new System.Drawing.Size(190, 22);
			this.label28.TabIndex = 71;
			this.label28.Text = "Use Recording Quota:";
			// 
			// groupBox9
			// 
			this.groupBox9.Location = new System.Drawing.Point(27, 239);
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.Size = new System.Drawing.Size(374, 8);
			this.groupBox9.TabIndex = 80;
			this.groupBox9.TabStop = false;
			// 
			// btnCancel4
			// 
			this.btnCancel4.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel4.ForeColor = System.Drawing.Color.Black;
			this.btnCancel4.Location = new System.Drawing.Point(274, 259);
			this.btnCancel4.Name = "btnCancel4";
			this.btnCancel4.Size = new System.Drawing.Size(95, 24);
			this.btnCancel4.TabIndex = 3;
			this.btnCancel4.Text = "&Cancel";
			// 
			// btnBack4
			// 
			this.btnBack4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnBack4.ForeColor = System.Drawing.Color.Black;
			this.btnBack4.Location = new System.Drawing.Point(73, 259);
			this.btnBack4.Name = "btnBack4";
			this.btnBack4.Size = new System.Drawing.Size(95, 24);
			this.btnBack4.TabIndex = 2;
			this.btnBack4.Text = "<< &Back";
			this.btnBack4.Click += new System.EventHandler(this.btnBack4_Click);
			// 
			// btnFinish
			// 
			this.btnFinish.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnFinish.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnFinish.ForeColor = System.Drawing.Color.Black;
			this.btnFinish.Location = new System.Drawing.Point(174, 259);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.Size = new System.Drawing.Size(95, 24);
			this.btnFinish.TabIndex = 1;
			this.btnFinish.Text = "&Finish";
			// 
			// gbRecMode
			// 
			this.gbRecMode.Controls.Add(this.gbxEventModeOpts);
			this.gbRecMode.Controls.Add(this.rdoEventMode);
			this.gbRecMode.Controls.Add(this.rdoContinuousMode);
			this.gbRecMode.Enabled = false;
			this.gbRecMode.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gbRecMode.ForeColor = System.Drawing.Color.Blue;
			this.gbRecMode.Location = new System.Drawing.Point(13, 125);
			this.gbRecMode.Name = "gbRecMode";
			this.gbRecMode.Size = new System.Drawing.Size(394, 107);
			this.gbRecMode.TabIndex = 67;
			this.gbRecMode.TabStop = false;
			this.gbRecMode.Text = "Record Mode";
			// 
			// gbxEventModeOpts
			// 
			this.gbxEventModeOpts.Controls.Add(this.chkMotionAlarmRec);
			this.gbxEventModeOpts.Controls.Add(this.chkSensorAlarmRec);
			this.gbxEventModeOpts.Enabled = false;
			this.gbxEventModeOpts.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.gbxEventModeOpts.Location = new System.Drawing.Point(26, 68);
			this.gbxEventModeOpts.Name = "gbxEventModeOpts";
			this.gbxEventModeOpts.Size = new System.Drawing.Size(359, 34);
			this.gbxEventModeOpts.TabIndex = 4;
			this.gbxEventModeOpts.TabStop = false;
			// 
			// chkMotionAlarmRec
			// 
			this.chkMotionAlarmRec.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkMotionAlarmRec.Location = new System.Drawing.Point(8, 11);
			this.chkMotionAlarmRec.Name = "chkMotionAlarmRec";
			this.chkMotionAlarmRec.Size = new System.Drawing.Size(130, 21);
			this.chkMotionAlarmRec.TabIndex = 2;
			this.chkMotionAlarmRec.Text = "Motion alarm";
			this.chkMotionAlarmRec.CheckedChanged += new System.EventHandler(this.chkMotionAlarmRec_CheckedChanged);
			// 
			// chkSensorAlarmRec
			// 
			this.chkSensorAlarmRec.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkSensorAlarmRec.Location = new System.Drawing.Point(157, 12);
			this.chkSensorAlarmRec.Name = "chkSensorAlarmRec";
			this.chkSensorAlarmRec.Size = new System.Drawing.Size(130, 21);
			this.chkSensorAlarmRec.TabIndex = 3;
			this.chkSensorAlarmRec.Text = "Sensor alarm";
			this.chkSensorAlarmRec.CheckedChanged += new System.EventHandler(this.chkSensorAlarmRec_CheckedChanged);
			// 
			// rdoEventMode
			// 
			this.rdoEventMode.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rdoEventMode.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rdoEventMode.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.rdoEventMode.Location = new System.Drawing.Point(16, 48);
			this.rdoEventMode.Name = "rdoEventMode";
			this.rdoEventMode.Size = new System.Drawing.Size(301, 23);
			this.rdoEventMode.TabIndex = 1;
			this.rdoEventMode.Text = "Event mode";
			// 
			// rdoContinuousMode
			// 
			this.rdoContinuousMode.Checked = true;
			this.rdoContinuousMode.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rdoContinuousMode.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rdoContinuousMode.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.rdoContinuousMode.Location = new System.Drawing.Point(16, 22);
			this.rdoContinuousMode.Name = "rdoContinuousMode";
			this.rdoContinuousMode.Size = new System.Drawing.Size(275, 23);
			this.rdoContinuousMode.TabIndex = 0;
			this.rdoContinuousMode.TabStop = true;
			this.rdoContinuousMode.Text = "Continuous mode";
			this.rdoContinuousMode.CheckedChanged += new System.EventHandler(this.rdoContinuousMode_CheckedChanged);
			// 
			// chkStartToRecord
			// 
			this.chkStartToRecord.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.chkStartToRecord.Location = new System.Drawing.Point(13, 93);
			this.chkStartToRecord.Name = "chkStartToRecord";
			this.chkStartToRecord.Size = new System.Drawing.Size(403, 39);
			this.chkStartToRecord.TabIndex = 0;
			this.chkStartToRecord.Text = "Start to record after added this network camera.";
			this.chkStartToRecord.CheckedChanged += new System.EventHandler(this.chkStartToRecord_CheckedChanged);
			// 
			// tmrPer
			// 
			this.tmrPer.Interval = 1000;
			// 
			// frmAddDevice
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(478, 720);
			this.Controls.Add(this.pnlStep4);
			this.Controls.Add(this.pnlStep3);
			this.Controls.Add(this.pnlStep2);
			this.Controls.Add(this.pnlStep1);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAddDevice";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Connect Network Camera Wizard";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAddDevice_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAddDevice_KeyDown);
			this.Load += new System.EventHandler(this.frmAddDevice_Load);
			this.pnlStep1.ResumeLayout(false);
			this.gbMode.ResumeLayout(false);
			this.gbMode.PerformLayout();
			this.pnlStep2.ResumeLayout(false);
			this.pnlStep2.PerformLayout();
			this.pnlStep3.ResumeLayout(false);
			this.pnlStep3.PerformLayout();
			this.pnlStep3Operation.ResumeLayout(false);
			this.pnlSpChannel.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.pnlStep4.ResumeLayout(false);
			this.groupBox8.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udUseQuota)).EndInit();
			this.gbRecMode.ResumeLayout(false);
			this.gbxEventModeOpts.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Event Handler
		/// <summary>
		/// InitDeviceSetting runs first so the group list and Modify values are in place before
		/// RefreshStepUI sizes the window for step 1 and focuses the address box.
		/// </summary>
		private void frmAddDevice_Load(object sender, System.EventArgs e)
		{
			InitDeviceSetting();
			RefreshStepUI();
		}

		private void frmAddDevice_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The preview stream is closed however the dialog ends, whether by Cancel, Finish or
			// the window button.
			DisconnectDevice();
		}
		#endregion

		#region Private Method

		/// <summary>
		/// Fills the group combo. In Modify mode it also loads the stored device into the step-1 to
		/// step-3 fields and locks the ones that cannot change.
		/// </summary>
		private void InitDeviceSetting()
		{
			//From Add step
			foreach (System.Data.DataRow drDeviceGroup in ds.DEVICE_GROUP.Select("", "GROUP_SORT"))
			{
				// Groups are listed in GROUP_SORT order. If no name equals strGroupName nothing is
				// selected, and bntNext1_Click then refuses to go on.
				string groupName = drDeviceGroup["GROUP_NAME"].ToString();
				this.cboGroupName.Items.Add(groupName);
				if (groupName == strGroupName)
				{
					// The item just added is the last one, so this selects the matching group; if
					// several groups share the name, the later one stays selected.
					this.cboGroupName.SelectedItem = this.cboGroupName.Items[cboGroupName.Items.Count - 1];
				}
			}

			// The caption is set for Add here and replaced for Modify below.
			this.gbMode.Text = ISResource.frmAddDeviceU01;

			//From Modify step
			if (wMode == WizardMode.Modify)
			{
				// These stored values pass through the same step-1 and step-2 checks as new input
				// when the user clicks Next.
				this.ipAdrControl.Text = diDeviceInfo.IpAddress.ToString();
				this.txtPort.Text = diDeviceInfo.Port.ToString();
				this.txtPassword.Text = diDeviceInfo.AdminPassword;
				this.txtTitle.Text = diDeviceInfo.DeviceTitle;
				if (diDeviceInfo.Connect_Mode == DeviceInfo.ConnectMode.LAN)
				{
					this.rdoLANMode.Checked = true;
				}
				else
				{
					this.rdoInternetMode.Checked = true;
				}

				this.gbMode.Text = ISResource.frmAddDeviceU02;
				// Group, address and port are fixed in Modify mode; only the password, name and
				// connect mode can change.
				this.cboGroupName.Enabled = false;
				this.ipAdrControl.Enabled = false;
				this.txtPort.Enabled = false;
				this.btnAutoSearch.Enabled = false;
				// Step 3 ends the Modify path, so its Next button is relabeled Finish.
				this.btnNext3.Text = ISResource.commonWord_Finish;
			}
		}

		private short GetFreeRecordingQuota()
		{
			short	sToTalQuota = 0;			
			// Every WORK_DEVICE row counts, so in Add mode the new device's share is whatever all
			// saved devices leave over.
			for (int i=0; i <= ds.WORK_DEVICE.Rows.Count-1; i++)
			{												
				sToTalQuota += (short)ds.WORK_DEVICE.Rows[i]["USE_QUOTA"];
			}
			// Quotas are percentages of one shared pool that sums to 100. Rows using 30 and 25
			// leave 45, and an empty table leaves 100. The unboxing cast requires USE_QUOTA to
			// hold a short.
			return (short)(100 - sToTalQuota);
		}

		/// <summary>
		/// KeyPreview lets the form see keys first. Down and Enter move focus forward and Up moves
		/// it back, so Enter never presses a button.
		/// </summary>
		private void frmAddDevice_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Down:
					SendKeys.Send("{tab}");
					break;

				case Keys.Up:
					// In SendKeys, "+" stands for Shift, so this sends Shift+Tab.
					SendKeys.Send("+{tab}");
					break;

				case Keys.Enter:
					SendKeys.Send("{tab}");
					break;
			}
		}

		private void RefreshStepUI()
		{
			switch (nowStep)
			{
				case AddStep.Step1:
					// Each step sets its own panel height before the window takes that panel's
					// ClientSize, so the window height follows the step. Here it is 224, larger
					// than the designer's 202.
					pnlStep1.Height = 224;
					pnlStep1.Visible = true;
					pnlStep2.Visible = false;
					pnlStep3.Visible = false;
					pnlStep4.Visible = false;
					// The window is sized to the visible step's panel.
					ClientSize = pnlStep1.ClientSize;
					ipAdrControl.Focus();
					break;

				case AddStep.Step2:
					pnlStep2.Height = 144;
					pnlStep1.Visible = false;
					pnlStep2.Visible = true;
					pnlStep3.Visible = false;
					pnlStep4.Visible = false;
					ClientSize = pnlStep2.ClientSize;
					txtPassword.Focus();
					break;

				case AddStep.Step3:
					// pnlStep3 is shown before pnlSpChannel.Visible is read below, because a
					// WinForms child reports Visible as false while its parent is hidden.
					pnlStep1.Visible = false;
					pnlStep2.Visible = false;
					pnlStep3.Visible = true;
					pnlStep4.Visible = false;
					if (this.pnlSpChannel.Visible)
					{
						// With the channel panel shown, the button row is pinned 3 px above the
						// bottom of a 394 px panel.
						pnlStep3.Height = 394;
						this.pnlStep3Operation.Location = new Point(this.pnlStep3Operation.Location.X,
							this.pnlStep3.Height - this.pnlStep3Operation.Height - 3);
					}
					else
					{
						// Without the channel panel, the buttons take its slot and the panel
						// shrinks by its height (394 − 64 = 330).
						this.pnlStep3Operation.Location = this.pnlSpChannel.Location;
						pnlStep3.Height = 394 - this.pnlSpChannel.Height;
					}
					ClientSize = pnlStep3.ClientSize;
					txtTitle.Focus();
					break;
					
				case AddStep.Step4:
					pnlStep4.Height = 308;
					pnlStep1.Visible = false;
					pnlStep2.Visible = false;
					pnlStep3.Visible = false;
					pnlStep4.Visible = true;
					ClientSize = pnlStep4.ClientSize;
					rdoContinuousMode.Focus();
					break;
			}

			// A fixed width overrides the width taken from the panel's ClientSize above.
			this.Width = 433;
		}

		private void NextStepUI()
		{
			// At step 4 the call does nothing, so Finish is the only way on from there. Stream
			// work happens only on entering step 3 or step 4; going from step 1 to step 2 opens
			// nothing.
			if (nowStep != AddStep.Step4)
			{
				// Stepping relies on AddStep values being consecutive, from 1 to 4.
				nowStep ++;
				RefreshStepUI();
				// Lets the newly sized step panel repaint before the stream connect below runs.
				Application.DoEvents();

				//Connect or Disconnect RTSP stream
				if (nowStep == AddStep.Step3)
				{
					ConnectDevice();
					// The LAN radio and channel combo handlers are attached only while step 3 is
					// shown. Filling the channel list in btnNext2_Click and setting the LAN radio
					// in InitDeviceSetting therefore never restart a stream that is not open. Each
					// entry to step 3 attaches once and each exit detaches once, so the handlers
					// never stack.
					this.rdoLANMode.CheckedChanged += new EventHandler(this.rdoLANMode_CheckedChanged);
					this.cboSpecifyChannel.SelectedIndexChanged += new EventHandler(this.cboSpecifyChannel_SelectedIndexChanged);
				}
				else if (nowStep == AddStep.Step4)
				{
					DisconnectDevice();
					// Removing with a new delegate works because delegates compare equal when they
					// have the same target and method.
					this.rdoLANMode.CheckedChanged -= new EventHandler(this.rdoLANMode_CheckedChanged);
					this.cboSpecifyChannel.SelectedIndexChanged -= new EventHandler(this.cboSpecifyChannel_SelectedIndexChanged);
				}
			}
		}

		private void BackStepUI()
		{
			// At step 1 nothing happens. Going back from step 4 reopens the preview and reattaches
			// the handlers, and going back from step 3 closes it and detaches them. Going back to
			// step 1 does no stream work.
			if (nowStep != AddStep.Step1)
			{
				nowStep --;
				RefreshStepUI();
				Application.DoEvents();
			
				//Connect or Disconnect RTSP stream
				if (nowStep == AddStep.Step3)
				{
					ConnectDevice();
					this.rdoLANMode.CheckedChanged += new EventHandler(this.rdoLANMode_CheckedChanged);
					this.cboSpecifyChannel.SelectedIndexChanged += new EventHandler(this.cboSpecifyChannel_SelectedIndexChanged);
				}
				else if (nowStep == AddStep.Step2)
				{
					DisconnectDevice();
					this.rdoLANMode.CheckedChanged -= new EventHandler(this.rdoLANMode_CheckedChanged);
					this.cboSpecifyChannel.SelectedIndexChanged -= new EventHandler(this.cboSpecifyChannel_SelectedIndexChanged);
				}
			}
		}

		private void bntNext1_Click(object sender, System.EventArgs e)
		{
			// The address is taken as typed. The empty check below trims it, but the duplicate
			// lookup uses it untrimmed.
			string		strIP = this.ipAdrControl.Text;
			string		strPort = this.txtPort.Text.Trim();

			// Checks run in the order group, address, duplicate address, port. The first failure
			// shows its message, focuses the field and stays on step 1.
			if (this.cboGroupName.SelectedIndex == -1)
			{
				System.Windows.Forms.MessageBox.Show(ISResource.frmAddDeviceU03, ISResource.commonWord_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				this.cboGroupName.Focus();
				return;
			}
		
			if (ipAdrControl.Text.Trim() == "")
			{
				System.Windows.Forms.MessageBox.Show(ISResource.frmAddDeviceU04, ISResource.commonWord_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				ipAdrControl.Focus();
				return;
			}

			// Duplicate checking applies only when the configuration forbids duplicate addresses.
			if (IPSurveillance.Utils.StaticData.ConfigSettings.CanSetDuplicateIp == false)
			{
				bool isDuplicateIp = true;

				// Single quotes are doubled so the address is a valid literal in the DataTable
				// filter.
				System.Data.DataRow[] drWorkDevice = ds.WORK_DEVICE.Select("IP_ADDR='" + strIP.Replace("'", "''") + "'");
				if (wMode == WizardMode.Add)
				{
					if (drWorkDevice.Length > 0)
					{
						// Here false means the address is already used by a saved device.
						isDuplicateIp = false;
					}
				}
				else
				{
					if (drWorkDevice.Length > 0)
					{
						// In Modify mode a match counts only if it belongs to another channel, and
						// only the first matching row is checked.
						if ((int)drWorkDevice[0]["CHANNEL_ID"] != diDeviceInfo.ChannelID)
						{
							isDuplicateIp = false;
						}
					}
				}

				if (!isDuplicateIp)
				{
					System.Windows.Forms.MessageBox.Show(ISResource.frmAddDeviceU05, ISResource.commonWord_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					this.ipAdrControl.Focus();
					return;
				}
			}

			// int.Parse runs only after IsHttpPort passes. The extra cap matches the short Port
			// property: 8080 passes, while 40000 is always refused here because Convert.ToInt16
			// could not hold it.
			if (!IPSurveillance.Utils.CheckFunction.IsHttpPort(strPort) || int.Parse(strPort) > short.MaxValue)
			{
				System.Windows.Forms.MessageBox.Show(ISResource.frmAddDeviceU06, ISResource.commonWord_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				this.txtPort.Focus();
				this.txtPort.SelectAll();
				return;
			}
			else
			{
				int.Parse(strPort);
			}

			NextStepUI();
		}

		private void btnNext2_Click(object sender, System.EventArgs e)
		{
			// Every early return below resets the cursor before leaving, as does the normal path
			// after NextStepUI.
			Cursor = Cursors.WaitCursor;			
			// Both come from the step-1 controls through the public properties. The port text was
			// checked by bntNext1_Click before this step could be reached, so the short conversion
			// succeeds.
			string        strIP = IpAddress;
			int           nPort = Port;
			IPSurveillance.Utils.SendCamCmd.CmdResult			cmdResult;

			// Logs in as the configured admin account with the trimmed password, the same value
			// AdminPassword later returns.
			IPSurveillance.Utils.SendCamCmd camCmd = new IPSurveillance.Utils.SendCamCmd(strIP, nPort, IPSurveillance.Utils.StaticData.GetWebProxyObject(), admin_name, this.txtPassword.Text.Trim());
			
			// Admin rights are verified before any other query, and a later UA result shows the
			// same message.
			if (!camCmd.IsAdmin())
			{
				System.Windows.Forms.MessageBox.Show(ISResource.frmAddDeviceU09, ISResource.commonWord_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				this.txtPassword.Focus();
				Cursor = Cursors.Default;
				return;
			}

			// The audio query's result code routes step 2. OK continues with the device queries;
			// UA repeats the admin-rights message and selects the password; LF and any other code
			// show their own messages. Each failure keeps the wizard on step 2.
			cmdResult = camCmd.GetAudioEnable(out bAudioEnable);
			switch (cmdResult)
			{
				case IPSurveillance.Utils.SendCamCmd.CmdResult.OK:
					
					IPSurveillance.Utils.SendCamCmd.CmdResult	deviceTypeResult, macResult, titleResult, imageFormatResult;
					// Type and MAC are queried on every path, and the type must be known before
					// the 4CH checks below.
					deviceTypeResult = camCmd.GetDeviceType(out dtype);
					macResult = camCmd.GetMAC(out strMAC);

					// Queries skipped for 4CH video servers count as OK, so they cannot fail the
					// check below.
					titleResult = IPSurveillance.Utils.SendCamCmd.CmdResult.OK;
					imageFormatResult = IPSurveillance.Utils.SendCamCmd.CmdResult.OK;
					// Modify mode reuses the stored title instead of asking the device.
					if (wMode == WizardMode.Add)
					{
						if (!IPSurveillance.Utils.CheckFunction.Is4CHVideoChannel(dtype))
						{
							titleResult = camCmd.GetTitle(out strTitle);  //不支援4CH VS隨機告知名稱
						}
					}
					else
					{
						strTitle = diDeviceInfo.DeviceTitle;
					}

					//IF 4CH VS, 則必須是使用Image流
					if (!IPSurveillance.Utils.CheckFunction.Is4CHVideoChannel(dtype))
					{
						imageFormatResult = camCmd.GetImageFormat(out imgFormat);
					}
					else
					{
						// A 4CH video server is always previewed as JPEG, and its title is not
						// fetched in Add mode.
						imgFormat = CamImageSupportFormat.JPEG;
					}

					// Any failed query shows one general message; the device type is judged only
					// after all four succeed.
					if (deviceTypeResult == IPSurveillance.Utils.SendCamCmd.CmdResult.OK &&
						macResult == IPSurveillance.Utils.SendCamCmd.CmdResult.OK &&
						titleResult == IPSurveillance.Utils.SendCamCmd.CmdResult.OK &&
						imageFormatResult == IPSurveillance.Utils.SendCamCmd.CmdResult.OK)
					{												
						// A reply that names an unknown or unsupported type still stops the
						// wizard, with its own message.
						if (dtype == DeviceType.UNKNOW || dtype == DeviceType.NO_SUPPORT)
						{
							System.Windows.Forms.MessageBox.Show(ISResource.frmAddDeviceU07, ISResource.commonWord_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
							this.txtPassword.Focus();
							Cursor = Cursors.Default;
							return;
						}

						this.txtDeviceType.Text = IPSurveillance.Utils.ConvertFunction.DeviceTypeToString(dtype);
						this.txtMAC.Text = strMAC;
						// The fetched title is used only when the box is empty, so a name typed
						// earlier or loaded for Modify survives Back and Next.
						if (this.txtTitle.Text == "")
						{
							this.txtTitle.Text = strTitle;
						}
						this.lblIpInfo.Text = ISResource.frmAddDeviceI12 + " " + strIP;

						// The channel list is rebuilt each time step 2 succeeds.
						this.cboSpecifyChannel.Items.Clear();
						// A 4CH video server gets channels 1 to 4 and shows pnlSpChannel. Other
						// devices hide the panel and leave the list empty, so SpecifyChannel
						// returns 0.
						if (IPSurveillance.Utils.CheckFunction.Is4CHVideoChannel(dtype))
						{							
							for (int i = 1; i <= 4; i++)
							{
								this.cboSpecifyChannel.Items.Add(i.ToString());
							}
						
							if (this.wMode == WizardMode.Add)
							{
								// Add mode starts on channel 1 and lets the user change it.
								this.cboSpecifyChannel.SelectedIndex = 0;
								this.cboSpecifyChannel.Enabled = true;
							}
							else
							{
								// The stored channel is 1-based and is clamped to indexes 0..3. A
								// stored 0 selects index 0, and a stored 5 selects index 3.
								int tempValue = this.diDeviceInfo.SpecifyChannel - 1;
								if (tempValue < 0)
								{
									tempValue = 0;
								}
								else if (tempValue > 3)
								{
									tempValue = 3;
								}
								this.cboSpecifyChannel.SelectedIndex = tempValue;
								this.cboSpecifyChannel.Enabled = false;
							}

							// RefreshStepUI reads this Visible flag to lay out step 3.
							this.pnlSpChannel.Visible = true;
						}
						else
						{
							this.pnlSpChannel.Visible = false;
						}
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(ISResource.frmAddDeviceU08, ISResource.commonWord_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
						this.txtPassword.Focus();
						Cursor = Cursors.Default;
						return;
					}
					break;

				case IPSurveillance.Utils.SendCamCmd.CmdResult.UA:
					System.Windows.Forms.MessageBox.Show(ISResource.frmAddDeviceU09, ISResource.commonWord_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					this.txtPassword.Focus();
					this.txtPassword.SelectAll();
					Cursor = Cursors.Default;
					return;

				case IPSurveillance.Utils.SendCamCmd.CmdResult.LF:
					System.Windows.Forms.MessageBox.Show(ISResource.frmAddDeviceU10, ISResource.commonWord_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					this.txtPassword.Focus();
					Cursor = Cursors.Default;
					return;

				default:
					System.Windows.Forms.MessageBox.Show(ISResource.frmAddDeviceU11, ISResource.commonWord_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					this.txtPassword.Focus();
					Cursor = Cursors.Default;
					return;
			}

			// Moving to step 3 opens the preview stream before the cursor returns to normal.
			NextStepUI();
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Builds the preview stream address from the values filled in step 2 and the current
		/// step-3 choices, then starts the preview control on it.
		/// </summary>
		private void ConnectDevice()
		{
			// Closing first means repeated calls, from the failure callback or a mode change,
			// never leave two preview streams open.
			DisconnectDevice();

			//Ready play the device stream
			Uri streamUri = null;
			// JPEG cameras get an MJPEG stream, and 4CH video servers get the stream of the chosen
			// channel. MPEG4 uses the full stream on LAN and the I-frame stream for Internet mode.
			// Any other format leaves the URI null.
			if (imgFormat == CamImageSupportFormat.JPEG)
			{
				if (!IPSurveillance.Utils.CheckFunction.Is4CHVideoChannel(dtype))
				{
					streamUri = IPSurveillance.Utils.CommonUri.GetMjpegStreamCmd(IpAddress, Port);
				}
				else
				{
					streamUri = IPSurveillance.Utils.CommonUri.GetSpecifyChMjpegStreamCmd(IpAddress, Port, SpecifyChannel, false);
				}
			}
			else if (imgFormat == CamImageSupportFormat.MPEG4)
			{
				if (this.rdoLANMode.Checked)
				{						
					streamUri = IPSurveillance.Utils.CommonUri.GetMpeg4StreamCmd(IpAddress, Port, false);
				}
				else
				{
					streamUri = IPSurveillance.Utils.CommonUri.GetMpeg4IFrameStreamCmd(IpAddress, Port, false);
				}
			}
			
			// Any format other than JPEG is handed to the preview control as MPEG4.
			TellalixPreviewMonitor.ImageFormat iFormat = TellalixPreviewMonitor.ImageFormat.MPEG4;
			if(imgFormat == CamImageSupportFormat.JPEG)
			{
                iFormat = TellalixPreviewMonitor.ImageFormat.Jpeg;
			}

			//Plays the media item.
			//Connect to LAN or Internet
			tellalixPreMonitor.Connect(streamUri, this.admin_name, AdminPassword, IPSurveillance.Utils.StaticData.GetWebProxyObject(), iFormat, this.rdoLANMode.Checked);
		}

		/// <summary>
		/// Checking IsConnect first means a call with no stream open does nothing, as when the
		/// dialog closes from step 1 or step 2.
		/// </summary>
		private void DisconnectDevice()
		{
			//Stop Media Stream
			if (this.tellalixPreMonitor.IsConnect())
			{
				this.tellalixPreMonitor.Disconnect();
			}
		}

		private void tellalixPreMonitor_ConnectFailure(object sender, TELLALIXMotionSetControl.TellalixPreviewMonitor.ConnectFailureEventArgs e)
		{
			// Each reported failure starts a new connection attempt straight away; ConnectDevice
			// closes any open stream first.
			ConnectDevice();
		}

		/// <summary>
		/// Checks the friendly name. In Add mode it then seeds the step-4 quota and advances; in
		/// Modify mode it closes the dialog with OK.
		/// </summary>
		private void btnNext3_Click(object sender, System.EventArgs e)
		{
			// The name needs at least 3 characters after trimming, and the text box allows at most
			// 20.
			if (this.ChannelTitle.Length < 3)
			{
				System.Windows.Forms.MessageBox.Show(ISResource.frmAddDeviceU12, ISResource.commonWord_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				this.txtTitle.Focus();
				this.txtTitle.SelectAll();
				return;
			}

			bool bHave = false;
			// Names are compared trimmed and case-sensitively against live devices only. In Modify
			// mode the device's own channel is skipped.
			foreach (IPSurveillance.Devices.DevicesProxy.LocalDevice local in IPSurveillance.Devices.DevicesProxy.LiveDevices)
			{
				// Names are taken from the running devices' DeviceInfo, not from the dataset.
				IPSurveillance.Devices.DeviceInfo deviceData = local.GetDeviceInfo();
				if (this.wMode == WizardMode.Add)
				{
					// Add mode compares against every live device, and the loop stops at the first
					// match.
					if (deviceData.DeviceTitle.Trim() == this.txtTitle.Text.Trim())
					{
						bHave = true;
						break;
					}
				}
				else
				{
					// Skipping its own channel lets a modified device keep its current name.
					if (deviceData.ChannelID == this.diDeviceInfo.ChannelID)
					{
						continue;
					}
					if (deviceData.DeviceTitle.Trim() == this.txtTitle.Text.Trim())
					{
						bHave = true;
						break;
					}
				}
			}

			if (bHave)
			{
				System.Windows.Forms.MessageBox.Show(ISResource.frmAddDeviceU13, ISResource.commonWord_Alert, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				this.txtTitle.Focus();
				this.txtTitle.SelectAll();
				return;
			}
			else
			{
				if (this.wMode == WizardMode.Add)
				{
					short			defaultUseValue;
					short			restValue;
					defaultUseValue = IPSurveillance.Utils.StaticData.ConfigSettings.DefaultHddQuota;
					restValue = this.GetFreeRecordingQuota();

					// The default quota is capped by what is left. With 45 percent free and a
					// default of 50, use is 45 and free becomes 0.
					if (restValue < defaultUseValue)
					{
						defaultUseValue = restValue;
					}

					// lblTotalQuota must be set before udUseQuota.Value, because
					// udUseQuota_ValueChanged reads it to compute the free share.
					this.lblTotalQuota.Text = Convert.ToString(restValue);
					this.lblFreeQuota.Text = Convert.ToString(restValue - defaultUseValue);
					// Maximum is set before Value so the clamped default always fits the allowed
					// range.
					this.udUseQuota.Maximum = restValue;
					this.udUseQuota.Value = defaultUseValue;

					// With no free quota left, recording cannot be turned on.
					if (restValue == 0)
					{
						this.chkStartToRecord.Enabled = false;
						this.chkStartToRecord.Checked = false;
					}
					else
					{
						this.chkStartToRecord.Enabled = true;
					}

					// Entering step 4 closes the preview stream.
					NextStepUI();
					return;
				}
				else
				{					
					// In Modify mode this button reads Finish (set in InitDeviceSetting). Setting
					// DialogResult closes the dialog without step 4.
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
				}
			}
		}

		private void btnBack2_Click(object sender, System.EventArgs e)
		{
			BackStepUI();
		}

		private void btnBack3_Click(object sender, System.EventArgs e)
		{
			BackStepUI();
		}

		private void btnBack4_Click(object sender, System.EventArgs e)
		{
			BackStepUI();
		}

		/// <summary>
		/// CheckedChanged fires on this button whether it becomes checked or unchecked, so a switch
		/// either way restarts the stream. ConnectDevice then reads rdoLANMode.Checked to choose
		/// the LAN or Internet stream.
		/// </summary>
		private void rdoLANMode_CheckedChanged(object sender, System.EventArgs e)
		{
			DisconnectDevice();
			ConnectDevice();
		}

		private void cboSpecifyChannel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With an empty list SpecifyChannel would be 0, so no reconnect is tried.
			if (this.cboSpecifyChannel.Items.Count > 0)
			{
				DisconnectDevice();
				ConnectDevice();
			}
		}

		private void btnAutoSearch_Click(object sender, System.EventArgs e)
		{
			// The search dialog is modal. Only an OK result copies its selection into the address
			// and port boxes, and bntNext1_Click then validates them.
			IPSurveillance.Forms.frmSearchDevice frmSD = new IPSurveillance.Forms.frmSearchDevice();
			if (frmSD.ShowDialog() == DialogResult.OK)
			{
				IPSurveillance.Utils.DevicePacket search = frmSD.SelectedLanCam;
				try
				{
					// If the selected entry or its fields are null, the address and port keep
					// their previous values.
					this.ipAdrControl.Text = search.DeviceIPAddress.ToString();
					this.txtPort.Text = search.Port.ToString();
				}
				catch
				{
				}
			}
		}

		private void chkStartToRecord_CheckedChanged(object sender, System.EventArgs e)
		{
			// The record-mode group can be used only while this box is checked; its radios keep
			// their values while it is disabled.
			if (this.chkStartToRecord.Checked)
			{
				this.gbRecMode.Enabled = true;
			}
			else
			{
				this.gbRecMode.Enabled = false;
			}
		}

		private void udUseQuota_ValueChanged(object sender, System.EventArgs e)
		{
			// Any failure, such as lblTotalQuota holding no number yet, is swallowed and leaves
			// the labels with their previous text.
			try
			{
				//計算使用量及監控量					
				short	quotaValue = (short)this.udUseQuota.Value;				
				// lblTotalQuota holds the free pool before this device. For example, a pool of 45
				// with 25 used shows 20 free.
				long	freeQuotaValue = System.Convert.ToInt64(this.lblTotalQuota.Text) - quotaValue;
				this.lblFreeQuota.Text = Convert.ToString(freeQuotaValue);

				// A zero quota turns recording off and locks the option.
				if (quotaValue == 0)
				{
					// Clearing the check raises chkStartToRecord_CheckedChanged, which disables
					// the record-mode group.
					this.chkStartToRecord.Enabled = false;
					this.chkStartToRecord.Checked = false;
				}
				else
				{
					this.chkStartToRecord.Enabled = true;
				}

                // The disk is measured on the record path each time the value changes, so the
                // megabyte figures follow the disk as it is now.
                DiskSpace disk = new DiskSpace(IPSurveillance.Utils.StaticData.RecordPath);
                // Usable recording space in MB is disk free bytes, minus the safe margin
                // (RecordSafeSpace is in MB, hence * 1024 * 1024), plus bytes already recorded,
                // all divided by 1048576. For example, 10240 MB free, a 1024 MB margin and 2048 MB
                // recorded give 11264 MB.
                long totalUseMb = (long)System.Math.Truncate((double)(disk.GetDiskFreeSpace() - IPSurveillance.Utils.StaticData.RecordSafeSpace * 1024 * 1024 + IPSurveillance.Disk.RecDiskInfo.GetRecTotalSize(IPSurveillance.Utils.StaticData.RecordPath)) / (double)(1048576.0));

                // Both shares are truncated toward zero. With 11264 MB, 20 percent free gives 2252
                // MB and 25 percent used gives 2816 MB.
                long freeMb = (long)System.Math.Truncate(totalUseMb * (freeQuotaValue / 100.0));
				long useMb = (long)System.Math.Truncate(totalUseMb * (quotaValue / 100.0));
                disk.Dispose();

				// Both labels show the megabyte figures computed above, in the form "( N Mb )".
				this.lblFreeSpace.Text = "( " + freeMb.ToString() + " Mb )";
				this.lblUseSpace.Text = "( " + useMb.ToString() + " Mb )";

				if (quotaValue == 0)
				{
					this.chkStartToRecord.Enabled = false;
					this.chkStartToRecord.Checked = false;
				}
				else
				{
					this.chkStartToRecord.Enabled = true;
				}
			}
			catch (Exception)
			{
			}
		}

		private void rdoContinuousMode_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdoContinuousMode.Checked)
			{
				// Continuous mode clears both alarm sources, so IncludeMotionRecord and
				// IncludeSensorRecord read false.
				this.gbxEventModeOpts.Enabled = false;
				this.chkMotionAlarmRec.Checked = false;
				this.chkSensorAlarmRec.Checked = false;
			}
			else
			{
				// Switching to event mode starts with both alarm sources checked.
				this.gbxEventModeOpts.Enabled = true;
				this.chkMotionAlarmRec.Checked = true;
				this.chkSensorAlarmRec.Checked = true;
			}
		}

		private void chkMotionAlarmRec_CheckedChanged(object sender, System.EventArgs e)
		{
			// In event mode, with recording on and a nonzero quota, at least one alarm source
			// stays checked: clearing the last one re-checks the other. In continuous mode
			// rdoEventMode is unchecked, so clearing both at 1759–1760 does not trigger this.
			if (!this.chkMotionAlarmRec.Checked &&
				!this.chkSensorAlarmRec.Checked &&
				this.udUseQuota.Value != 0 &&
				this.chkStartToRecord.Checked &&
				this.rdoEventMode.Checked)
			{
				// Setting this raises chkSensorAlarmRec_CheckedChanged, whose condition is then
				// false, so the two handlers do not call each other in a loop.
				this.chkSensorAlarmRec.Checked = true;
			}
		}

		private void chkSensorAlarmRec_CheckedChanged(object sender, System.EventArgs e)
		{
			// Mirror of chkMotionAlarmRec_CheckedChanged.
			if (!this.chkSensorAlarmRec.Checked &&
				!this.chkMotionAlarmRec.Checked &&
				this.udUseQuota.Value != 0 &&
				this.chkStartToRecord.Checked &&
				this.rdoEventMode.Checked)
			{
				this.chkMotionAlarmRec.Checked = true;
			}
		}
		
		private void btnTip_Click(object sender, System.EventArgs e)
		{
			// The tip dialog is modal with this form as owner and is disposed once it closes.
			frmConnectModeTip	frmCmTip = new frmConnectModeTip();
			frmCmTip.ShowDialog(this);
			frmCmTip.Dispose();
		}

		#endregion

		#region Property
		/// <summary>
		/// Lets the caller tell which set of properties is valid to read.
		/// </summary>
		public WizardMode OperateMode	{ get { return wMode; } }

		/// <summary>
		/// Returns the same DeviceInfo that was passed to the constructor. This form does not write
		/// to it, so edited values come from the other properties.
		/// </summary>
		public DeviceInfo DeviceSetting
		{ 
			get 
			{ 
				// Only meaningful in Modify mode; reading it in Add mode throws.
				if (wMode == WizardMode.Add)
				{
					throw new System.InvalidOperationException("Invalid Wizard Mode");
				}
				else
				{
					return diDeviceInfo; 
				}
			} 
		}

		/// <summary>
		/// Text of the selected group; in Modify mode the combo is locked, so this is the
		/// preselected group.
		/// </summary>
		public string GroupName			{ get { return this.cboGroupName.Text; } }
		public string IpAddress			{ get { return this.ipAdrControl.Text; } }
		/// <summary>
		/// Text outside −32768..32767 makes Convert.ToInt16 throw OverflowException.
		/// </summary>
		public short Port				{ get { return Convert.ToInt16(this.txtPort.Text.Trim()); } }
		/// <summary>
		/// Trimmed, matching the password used for the step-2 login.
		/// </summary>
		public string AdminPassword		{ get { return this.txtPassword.Text.Trim();} }
		public string ChannelTitle		{ get { return this.txtTitle.Text.Trim(); } }

		/// <summary>
		/// LAN unless the Internet radio is checked.
		/// </summary>
		public DeviceInfo.ConnectMode ConnectMode 
		{ 
			get 
			{
				DeviceInfo.ConnectMode mode = IPSurveillance.Devices.DeviceInfo.ConnectMode.LAN;
				if (this.rdoInternetMode.Checked)
				{
					mode = DeviceInfo.ConnectMode.Internet;
				}
				return mode;
			} 
		}
		
		public bool StartToRecord
		{
			get 
			{
				// The step-4 recording properties exist only in Add mode and throw in Modify mode.
				if (wMode == WizardMode.Modify)
				{
					throw new System.InvalidOperationException("Invalid Wizard Mode");
				}
				else
				{					
					return this.chkStartToRecord.Checked; 
				}
			} 
		}

		public DeviceInfo.DeviceRecordMode RecordMode
		{
			get 
			{
				if (wMode == WizardMode.Modify)
				{
					throw new System.InvalidOperationException("Invalid Wizard Mode");
				}
				else
				{
					DeviceInfo.DeviceRecordMode mode = DeviceInfo.DeviceRecordMode.Continuous;
					if (this.rdoEventMode.Checked)
					{
						mode = DeviceInfo.DeviceRecordMode.Event;
					}
					return mode;
				}
			} 
		}

		public bool IncludeMotionRecord
		{
			get 
			{
				if (wMode == WizardMode.Modify)
				{
					throw new System.InvalidOperationException("Invalid Wizard Mode");
				}
				else
				{					
					return this.chkMotionAlarmRec.Checked; 
				}
			} 
		}

		public bool IncludeSensorRecord
		{
			get 
			{
				if (wMode == WizardMode.Modify)
				{
					throw new System.InvalidOperationException("Invalid Wizard Mode");
				}
				else
				{					
					return this.chkSensorAlarmRec.Checked; 
				}
			} 
		}

		/// <summary>
		/// udUseQuota ranges from 0 to the free pool set in btnNext3_Click, so the cast to short
		/// cannot overflow.
		/// </summary>
		public short UseQuota			
		{
			get 
			{
				if (wMode == WizardMode.Modify)
				{
					throw new System.InvalidOperationException("Invalid Wizard Mode");
				}
				else
				{					
					return (short)this.udUseQuota.Value; 
				}
			}
		}

		public short SpecifyChannel
		{
			get
			{
				// 0 when no channel list was built (not a 4CH device); otherwise 1 to 4.
				short channel = 0;
				if (this.cboSpecifyChannel.Items.Count != 0)
				{
					// Items are the strings "1" to "4", and Convert.ToInt16 of a null SelectedItem
					// gives 0.
					channel = Convert.ToInt16(this.cboSpecifyChannel.SelectedItem);
				}
				return channel;
			}
		}

		/// <summary>
		/// Write-only; the value goes straight to the preview control's PlayerSpeed.
		/// </summary>
		public int PreViewMonitorSpeed
		{
			set
			{
				this.tellalixPreMonitor.PlayerSpeed = value;
			}
		}
		#endregion
	}
}
