/*
 * Reads and writes one camera's serial port settings through a single SendCamCmd built from the
 * DeviceInfo given to the constructor. The constructor fixes m_IsRS485, which chooses the RS-485
 * or RS-232 command set in both handlers and decides whether the ID row is shown. btnRead_Click
 * runs on Load and again on the Read button. It chains device queries, checks the returned indexes
 * against the combo lists and only then fills the controls. btnWrite_Click sends the selected
 * combo positions back in the same chained way. Any failure is turned into text by ResultMessage
 * and shown by ShowAlert.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using IPSurveillance.Devices;
using IPSurveillance.Utils;

namespace IPSurveillance.Forms.SystemSettings
{
	/// <summary>
	/// Reads and writes the serial port of the camera the speed dome hangs on: RS-485 (speed, data
	/// format, ID) or RS-232 (speed, data format). The lists are the camera's setting indexes.
	/// </summary>
	public class frmPtzDeviceConfigure : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox gbxSerial;
		private System.Windows.Forms.Label lblInterface;
		private System.Windows.Forms.Label lblInterfaceName;
		private System.Windows.Forms.Label lblBaudRate;
		private System.Windows.Forms.ComboBox cboBaudRate;
		private System.Windows.Forms.Label lblDataFormat;
		private System.Windows.Forms.ComboBox cboDataFormat;
		private System.Windows.Forms.Label lblID;
		private System.Windows.Forms.NumericUpDown udID;
		private System.Windows.Forms.Button btnRead;
		private System.Windows.Forms.Button btnWrite;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		private SendCamCmd scc;
		private bool m_IsRS485;

		public frmPtzDeviceConfigure(DeviceInfo info, bool isRS485)
		{
			InitializeComponent();
			// Must run after InitializeComponent, since it sets text on the controls created
			// there.
			InitializeRes();
			AutoScaleMode = AutoScaleMode.None;
			m_IsRS485 = isRS485;
			lblInterfaceName.Text = isRS485 ? "RS-485" : "RS-232";
			lblID.Visible = isRS485;
			udID.Visible = isRS485;
			// Built once and reused by every read and write of this dialog.
			scc = new SendCamCmd(info.IpAddress, info.Port, StaticData.GetWebProxyObject(), info.AdminAccount, info.AdminPassword);
			gbxSerial.Text = ISResource.frmPtzDeviceConfigureI09 + " - " + info.IpAddress + " - " + info.DeviceTitle;
		}

		private void InitializeRes()
		{
			Text = ISResource.frmPtzDeviceConfigureI01;
			lblBaudRate.Text = ISResource.frmPtzDeviceConfigureI02;
			lblDataFormat.Text = ISResource.frmPtzDeviceConfigureI03;
			lblID.Text = ISResource.frmPtzDeviceConfigureI04;
			lblInterface.Text = ISResource.frmPtzDeviceConfigureI06;
			btnRead.Text = ISResource.frmPtzDeviceConfigureI07;
			btnWrite.Text = ISResource.frmPtzDeviceConfigureI08;
			btnClose.Text = ISResource.commonWord_Close;
		}

		protected override void Dispose( bool disposing )
		{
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
		private void InitializeComponent()
		{
			this.gbxSerial = new System.Windows.Forms.GroupBox();
			this.lblInterface = new System.Windows.Forms.Label();
			this.lblInterfaceName = new System.Windows.Forms.Label();
			this.lblBaudRate = new System.Windows.Forms.Label();
			this.cboBaudRate = new System.Windows.Forms.ComboBox();
			this.lblDataFormat = new System.Windows.Forms.Label();
			this.cboDataFormat = new System.Windows.Forms.ComboBox();
			this.lblID = new System.Windows.Forms.Label();
			this.udID = new System.Windows.Forms.NumericUpDown();
			this.btnRead = new System.Windows.Forms.Button();
			this.btnWrite = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.gbxSerial.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udID)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxSerial
			// 
			this.gbxSerial.Controls.Add(this.lblInterface);
			this.gbxSerial.Controls.Add(this.lblInterfaceName);
			this.gbxSerial.Controls.Add(this.lblBaudRate);
			this.gbxSerial.Controls.Add(this.cboBaudRate);
			this.gbxSerial.Controls.Add(this.lblDataFormat);
			this.gbxSerial.Controls.Add(this.cboDataFormat);
			this.gbxSerial.Controls.Add(this.lblID);
			this.gbxSerial.Controls.Add(this.udID);
			this.gbxSerial.Location = new System.Drawing.Point(12, 8);
			this.gbxSerial.Name = "gbxSerial";
			this.gbxSerial.Size = new System.Drawing.Size(316, 140);
			this.gbxSerial.TabIndex = 0;
			this.gbxSerial.TabStop = false;
			this.gbxSerial.Text = "Serial Port Settings";
			// 
			// lblInterface
			// 
			this.lblInterface.Location = new System.Drawing.Point(12, 24);
			this.lblInterface.Name = "lblInterface";
			this.lblInterface.Size = new System.Drawing.Size(120, 18);
			this.lblInterface.TabIndex = 0;
			this.lblInterface.Text = "Interface :";
			// 
			// lblInterfaceName
			// 
			this.lblInterfaceName.Location = new System.Drawing.Point(140, 24);
			this.lblInterfaceName.Name = "lblInterfaceName";
			this.lblInterfaceName.Size = new System.Drawing.Size(120, 18);
			this.lblInterfaceName.TabIndex = 1;
			// 
			// lblBaudRate
			// 
			this.lblBaudRate.Location = new System.Drawing.Point(12, 53);
			this.lblBaudRate.Name = "lblBaudRate";
			this.lblBaudRate.Size = new System.Drawing.Size(120, 18);
			this.lblBaudRate.TabIndex = 2;
			this.lblBaudRate.Text = "Baud Rate :";
			// 
			// cboBaudRate
			// 
			this.cboBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboBaudRate.Items.AddRange(new object[] {
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
			this.cboBaudRate.Location = new System.Drawing.Point(140, 50);
			this.cboBaudRate.Name = "cboBaudRate";
			this.cboBaudRate.Size = new System.Drawing.Size(120, 23);
			this.cboBaudRate.TabIndex = 3;
			// 
			// lblDataFormat
			// 
			this.lblDataFormat.Location = new System.Drawing.Point(12, 82);
			this.lblDataFormat.Name = "lblDataFormat";
			this.lblDataFormat.Size = new System.Drawing.Size(120, 18);
			this.lblDataFormat.TabIndex = 4;
			this.lblDataFormat.Text = "Data Format :";
			// 
			// cboDataFormat
			// 
			this.cboDataFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDataFormat.Items.AddRange(new object[] {
            "8, None, 1",
            "8, Even, 1",
            "8, Odd, 1",
            "7, None, 1",
            "7, Even, 1",
            "7, Odd, 1"});
			this.cboDataFormat.Location = new System.Drawing.Point(140, 79);
			this.cboDataFormat.Name = "cboDataFormat";
			this.cboDataFormat.Size = new System.Drawing.Size(120, 23);
			this.cboDataFormat.TabIndex = 5;
			// 
			// lblID
			// 
			this.lblID.Location = new System.Drawing.Point(12, 111);
			this.lblID.Name = "lblID";
			this.lblID.Size = new System.Drawing.Size(120, 18);
			this.lblID.TabIndex = 6;
			this.lblID.Text = "ID :";
			// 
			// udID
			// 
			this.udID.Location = new System.Drawing.Point(140, 108);
			this.udID.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.udID.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udID.Name = "udID";
			this.udID.Size = new System.Drawing.Size(60, 21);
			this.udID.TabIndex = 7;
			this.udID.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// btnRead
			// 
			this.btnRead.Location = new System.Drawing.Point(12, 158);
			this.btnRead.Name = "btnRead";
			this.btnRead.Size = new System.Drawing.Size(85, 25);
			this.btnRead.TabIndex = 1;
			this.btnRead.Text = "&Read";
			this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
			// 
			// btnWrite
			// 
			this.btnWrite.Location = new System.Drawing.Point(103, 158);
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.Size = new System.Drawing.Size(85, 25);
			this.btnWrite.TabIndex = 2;
			this.btnWrite.Text = "&Write";
			this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(243, 158);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(85, 25);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "&Close";
			// 
			// frmPtzDeviceConfigure
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.LightBlue;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(340, 194);
			this.Controls.Add(this.gbxSerial);
			this.Controls.Add(this.btnRead);
			this.Controls.Add(this.btnWrite);
			this.Controls.Add(this.btnClose);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPtzDeviceConfigure";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Speed Dome Configure";
			this.Load += new System.EventHandler(this.btnRead_Click);
			this.gbxSerial.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udID)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The message for a failed command: no reply, a wrong password, or the other text given.
		/// </summary>
		private static string ResultMessage(SendCamCmd.CmdResult result, string strOtherMsg)
		{
			if (result == SendCamCmd.CmdResult.LF)
			{
				return ISResource.frmPtzDeviceConfigureU01;
			}
			if (result == SendCamCmd.CmdResult.UA)
			{
				return ISResource.frmPtzDeviceConfigureU06;
			}
			return strOtherMsg;
		}

		private static void ShowAlert(string strMsg)
		{
			MessageBox.Show(strMsg, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		private void btnRead_Click(object sender, System.EventArgs e)
		{
			// These start values only satisfy definite assignment: they reach the controls only
			// when every call returned OK, and each call overwrites its out argument. On RS-232,
			// id and maxID are never used.
			int speed = 0, type = 0, id = 1, maxID = 255;
			SendCamCmd.CmdResult result;
			Cursor = Cursors.WaitCursor;
			try
			{
				if (m_IsRS485)
				{
					bool support;
					// A device that answers OK without RS-485 support gets Write disabled and
					// stops here. A non-OK answer skips the chain below and is reported by the
					// general failure alert.
					result = scc.GetSupportRS485(out support);
					if (result == SendCamCmd.CmdResult.OK && !support)
					{
						// Reset here because the return skips the reset after the try block.
						Cursor = Cursors.Default;
						btnWrite.Enabled = false;
						ShowAlert(ISResource.frmPtzDeviceConfigureU05);
						return;
					}
					// Each query runs only while all earlier ones returned OK, so the first
					// failing result is the one reported.
					if (result == SendCamCmd.CmdResult.OK) result = scc.GetRS485_BaudRateIndex(out speed);
					if (result == SendCamCmd.CmdResult.OK) result = scc.GetRS485_TypeIndex(out type);
					if (result == SendCamCmd.CmdResult.OK) result = scc.GetRS485_ID(out id);
					if (result == SendCamCmd.CmdResult.OK) result = scc.GetRS485_MaxID(out maxID);
				}
				else
				{
					result = scc.GetRS232_BaudRateIndex(out speed);
					if (result == SendCamCmd.CmdResult.OK) result = scc.GetRS232_TypeIndex(out type);
				}
			}
			catch (Exception)
			{
				// Any exception is reported exactly as an LF result would be.
				result = SendCamCmd.CmdResult.LF;
			}
			Cursor = Cursors.Default;

			// An index outside a list would throw when assigned to SelectedIndex, so it counts as
			// a read failure. For example, speed 8 against the eight baud items (0 to 7) shows the
			// U04 message.
			if (result != SendCamCmd.CmdResult.OK || speed < 0 || speed >= cboBaudRate.Items.Count || type < 0 || type >= cboDataFormat.Items.Count)
			{
				ShowAlert(ResultMessage(result, ISResource.frmPtzDeviceConfigureU04));
				return;
			}
			cboBaudRate.SelectedIndex = speed;
			cboDataFormat.SelectedIndex = type;
			if (m_IsRS485)
			{
				// Maximum is set before Value so the clamp uses the device's limit, never below
				// the Minimum of 1. With maxID 0 the maximum becomes 1. An id of 300 with maxID
				// 255 shows 255, and an id of 0 shows 1.
				udID.Maximum = Math.Max(maxID, 1);
				udID.Value = Math.Max(Math.Min(id, (int)udID.Maximum), 1);
			}
		}

		private void btnWrite_Click(object sender, System.EventArgs e)
		{
			// Nothing is selected after a failed read or before any read, so nothing is sent.
			if (cboBaudRate.SelectedIndex < 0 || cboDataFormat.SelectedIndex < 0)
			{
				ShowAlert(ISResource.frmPtzDeviceConfigureU03);
				return;
			}
			SendCamCmd.CmdResult result;
			Cursor = Cursors.WaitCursor;
			try
			{
				if (m_IsRS485)
				{
					// The combo position itself is sent, so the item order in InitializeComponent
					// must match the camera's setting indexes.
					result = scc.SetRS485_BaudRateIndex(cboBaudRate.SelectedIndex);
					if (result == SendCamCmd.CmdResult.OK) result = scc.SetRS485_TypeIndex(cboDataFormat.SelectedIndex);
					if (result == SendCamCmd.CmdResult.OK) result = scc.SetRS485_ID((int)udID.Value);
				}
				else
				{
					result = scc.SetRS232_BaudRateIndex(cboBaudRate.SelectedIndex);
					if (result == SendCamCmd.CmdResult.OK) result = scc.SetRS232_TypeIndex(cboDataFormat.SelectedIndex);
				}
			}
			catch (Exception)
			{
				result = SendCamCmd.CmdResult.LF;
			}
			Cursor = Cursors.Default;

			if (result == SendCamCmd.CmdResult.OK)
			{
				// Success needs every step OK. A failure part way leaves the earlier steps already
				// sent.
				MessageBox.Show(ISResource.frmPtzDeviceConfigureU02, StaticData.INISettings.AppProductLongName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				ShowAlert(ResultMessage(result, ISResource.frmPtzDeviceConfigureU03));
			}
		}
	}
}
