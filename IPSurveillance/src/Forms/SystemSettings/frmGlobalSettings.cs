/*
 * Edits program-wide settings held in StaticData: date and time formats, display flags, CPU usage
 * limits, default folders and the web proxy. LoadSettings copies the stored values into the
 * controls on construction. btnOK_Click checks them and writes them back through
 * SaveSystemSetData, and through SaveWebProxyObject only when the proxy differs from the stored
 * one. The proxy is split between the server and port boxes, which give its address, and
 * m_WebProxy, which keeps the bypass list and credentials from frmProxyAdvanced; CopyProxy joins
 * the two. Nothing is saved until OK passes every check.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Net;

using IPSurveillance.Utils;

namespace IPSurveillance.Forms.SystemSettings
{
	/// <summary>
	/// Date and time formats, display options, CPU alert levels, default folders and the web proxy.
	/// </summary>
	public class frmGlobalSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblDateFormat;
		private System.Windows.Forms.ComboBox cboDateFormat;
		private System.Windows.Forms.Label lblTimeFormat;
		private System.Windows.Forms.ComboBox cboTimeFormat;
		private System.Windows.Forms.Label lblSnapshotDir;
		private System.Windows.Forms.TextBox txtSnapshotDir;
		private System.Windows.Forms.Button btnSnapshotDir;
		private System.Windows.Forms.Label lblExpAviDir;
		private System.Windows.Forms.TextBox txtExpAviDir;
		private System.Windows.Forms.Button btnExpAviDir;
		private System.Windows.Forms.Label lblExpJpgDir;
		private System.Windows.Forms.TextBox txtExpJpgDir;
		private System.Windows.Forms.Button btnExpJpgDir;
		private System.Windows.Forms.GroupBox gbxDisplay;
		private System.Windows.Forms.CheckBox chkProportion;
		private System.Windows.Forms.CheckBox chkRecState;
		private System.Windows.Forms.CheckBox chkTopInFullScreen;
		private System.Windows.Forms.CheckBox chkBottomInFullScreen;
		private System.Windows.Forms.GroupBox gbxCpu;
		private System.Windows.Forms.Label lblHighestCpu;
		private System.Windows.Forms.NumericUpDown udHighestCpu;
		private System.Windows.Forms.Label lblLowestCpu;
		private System.Windows.Forms.NumericUpDown udLowestCpu;
		private System.Windows.Forms.GroupBox gbxProxy;
		private System.Windows.Forms.CheckBox chkUseProxy;
		private System.Windows.Forms.Label lblProxyServer;
		private System.Windows.Forms.TextBox txtProxyServer;
		private System.Windows.Forms.Label lblProxyPort;
		private System.Windows.Forms.TextBox txtProxyPort;
		private System.Windows.Forms.Button btnAdvanced;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		// Holds the exceptions and credentials the advanced dialogs set; the address comes from the text boxes.
		private WebProxy m_WebProxy;

		public frmGlobalSettings()
		{
			InitializeComponent();
			InitializeRes();
			AutoScaleMode = AutoScaleMode.None;
			LoadSettings();
		}

		private void InitializeRes()
		{
			Text = ISResource.frmGlobalSettingsI01;
			lblDateFormat.Text = ISResource.frmGlobalSettingsI02;
			lblTimeFormat.Text = ISResource.frmGlobalSettingsI03;
			lblSnapshotDir.Text = ISResource.frmGlobalSettingsI04;
			lblExpAviDir.Text = ISResource.frmGlobalSettingsI05;
			lblExpJpgDir.Text = ISResource.frmGlobalSettingsI06;
			gbxDisplay.Text = ISResource.frmGlobalSettingsI07;
			chkProportion.Text = ISResource.frmGlobalSettingsI08;
			chkRecState.Text = ISResource.frmGlobalSettingsI09;
			chkTopInFullScreen.Text = ISResource.frmGlobalSettingsI10;
			chkBottomInFullScreen.Text = ISResource.frmGlobalSettingsI11;
			gbxCpu.Text = ISResource.frmGlobalSettingsI12;
			lblHighestCpu.Text = ISResource.frmGlobalSettingsI13;
			lblLowestCpu.Text = ISResource.frmGlobalSettingsI14;
			gbxProxy.Text = ISResource.frmGlobalSettingsI15;
			chkUseProxy.Text = ISResource.frmGlobalSettingsI16;
			lblProxyServer.Text = ISResource.frmGlobalSettingsI17;
			lblProxyPort.Text = ISResource.commonWord_Port;
			btnAdvanced.Text = ISResource.frmGlobalSettingsI18;
			btnOK.Text = ISResource.commonWord_OK;
			btnCancel.Text = ISResource.commonWord_Cancel;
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
			this.lblDateFormat = new System.Windows.Forms.Label();
			this.cboDateFormat = new System.Windows.Forms.ComboBox();
			this.lblTimeFormat = new System.Windows.Forms.Label();
			this.cboTimeFormat = new System.Windows.Forms.ComboBox();
			this.lblSnapshotDir = new System.Windows.Forms.Label();
			this.txtSnapshotDir = new System.Windows.Forms.TextBox();
			this.btnSnapshotDir = new System.Windows.Forms.Button();
			this.lblExpAviDir = new System.Windows.Forms.Label();
			this.txtExpAviDir = new System.Windows.Forms.TextBox();
			this.btnExpAviDir = new System.Windows.Forms.Button();
			this.lblExpJpgDir = new System.Windows.Forms.Label();
			this.txtExpJpgDir = new System.Windows.Forms.TextBox();
			this.btnExpJpgDir = new System.Windows.Forms.Button();
			this.gbxDisplay = new System.Windows.Forms.GroupBox();
			this.chkProportion = new System.Windows.Forms.CheckBox();
			this.chkRecState = new System.Windows.Forms.CheckBox();
			this.chkTopInFullScreen = new System.Windows.Forms.CheckBox();
			this.chkBottomInFullScreen = new System.Windows.Forms.CheckBox();
			this.gbxCpu = new System.Windows.Forms.GroupBox();
			this.lblHighestCpu = new System.Windows.Forms.Label();
			this.udHighestCpu = new System.Windows.Forms.NumericUpDown();
			this.lblLowestCpu = new System.Windows.Forms.Label();
			this.udLowestCpu = new System.Windows.Forms.NumericUpDown();
			this.gbxProxy = new System.Windows.Forms.GroupBox();
			this.chkUseProxy = new System.Windows.Forms.CheckBox();
			this.lblProxyServer = new System.Windows.Forms.Label();
			this.txtProxyServer = new System.Windows.Forms.TextBox();
			this.lblProxyPort = new System.Windows.Forms.Label();
			this.txtProxyPort = new System.Windows.Forms.TextBox();
			this.btnAdvanced = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbxDisplay.SuspendLayout();
			this.gbxCpu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udHighestCpu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udLowestCpu)).BeginInit();
			this.gbxProxy.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDateFormat
			// 
			this.lblDateFormat.Location = new System.Drawing.Point(12, 15);
			this.lblDateFormat.Name = "lblDateFormat";
			this.lblDateFormat.Size = new System.Drawing.Size(130, 18);
			this.lblDateFormat.TabIndex = 0;
			this.lblDateFormat.Text = "Date Format :";
			// 
			// cboDateFormat
			// 
			this.cboDateFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDateFormat.Items.AddRange(new object[] {
            "MM/dd/yyyy",
            "dd/MM/yyyy",
            "yyyy/MM/dd"});
			this.cboDateFormat.Location = new System.Drawing.Point(148, 12);
			this.cboDateFormat.Name = "cboDateFormat";
			this.cboDateFormat.Size = new System.Drawing.Size(130, 23);
			this.cboDateFormat.TabIndex = 1;
			// 
			// lblTimeFormat
			// 
			this.lblTimeFormat.Location = new System.Drawing.Point(12, 44);
			this.lblTimeFormat.Name = "lblTimeFormat";
			this.lblTimeFormat.Size = new System.Drawing.Size(130, 18);
			this.lblTimeFormat.TabIndex = 2;
			this.lblTimeFormat.Text = "Time Format :";
			// 
			// cboTimeFormat
			// 
			this.cboTimeFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTimeFormat.Items.AddRange(new object[] {
            "HH:mm:ss",
            "hh:mm:ss tt"});
			this.cboTimeFormat.Location = new System.Drawing.Point(148, 41);
			this.cboTimeFormat.Name = "cboTimeFormat";
			this.cboTimeFormat.Size = new System.Drawing.Size(130, 23);
			this.cboTimeFormat.TabIndex = 3;
			// 
			// lblSnapshotDir
			// 
			this.lblSnapshotDir.Location = new System.Drawing.Point(12, 73);
			this.lblSnapshotDir.Name = "lblSnapshotDir";
			this.lblSnapshotDir.Size = new System.Drawing.Size(130, 18);
			this.lblSnapshotDir.TabIndex = 4;
			this.lblSnapshotDir.Text = "Snapshot Folder :";
			// 
			// txtSnapshotDir
			// 
			this.txtSnapshotDir.Location = new System.Drawing.Point(148, 70);
			this.txtSnapshotDir.Name = "txtSnapshotDir";
			this.txtSnapshotDir.Size = new System.Drawing.Size(226, 21);
			this.txtSnapshotDir.TabIndex = 5;
			// 
			// btnSnapshotDir
			// 
			this.btnSnapshotDir.Location = new System.Drawing.Point(380, 69);
			this.btnSnapshotDir.Name = "btnSnapshotDir";
			this.btnSnapshotDir.Size = new System.Drawing.Size(28, 23);
			this.btnSnapshotDir.TabIndex = 6;
			this.btnSnapshotDir.Text = "...";
			this.btnSnapshotDir.Click += new System.EventHandler(this.btnSelectDir_Click);
			// 
			// lblExpAviDir
			// 
			this.lblExpAviDir.Location = new System.Drawing.Point(12, 102);
			this.lblExpAviDir.Name = "lblExpAviDir";
			this.lblExpAviDir.Size = new System.Drawing.Size(130, 18);
			this.lblExpAviDir.TabIndex = 7;
			this.lblExpAviDir.Text = "AVI Export Folder :";
			// 
			// txtExpAviDir
			// 
			this.txtExpAviDir.Location = new System.Drawing.Point(148, 99);
			this.txtExpAviDir.Name = "txtExpAviDir";
			this.txtExpAviDir.Size = new System.Drawing.Size(226, 21);
			this.txtExpAviDir.TabIndex = 8;
			// 
			// btnExpAviDir
			// 
			this.btnExpAviDir.Location = new System.Drawing.Point(380, 98);
			this.btnExpAviDir.Name = "btnExpAviDir";
			this.btnExpAviDir.Size = new System.Drawing.Size(28, 23);
			this.btnExpAviDir.TabIndex = 9;
			this.btnExpAviDir.Text = "...";
			this.btnExpAviDir.Click += new System.EventHandler(this.btnSelectDir_Click);
			// 
			// lblExpJpgDir
			// 
			this.lblExpJpgDir.Location = new System.Drawing.Point(12, 131);
			this.lblExpJpgDir.Name = "lblExpJpgDir";
			this.lblExpJpgDir.Size = new System.Drawing.Size(130, 18);
			this.lblExpJpgDir.TabIndex = 10;
			this.lblExpJpgDir.Text = "JPEG Export Folder :";
			// 
			// txtExpJpgDir
			// 
			this.txtExpJpgDir.Location = new System.Drawing.Point(148, 128);
			this.txtExpJpgDir.Name = "txtExpJpgDir";
			this.txtExpJpgDir.Size = new System.Drawing.Size(226, 21);
			this.txtExpJpgDir.TabIndex = 11;
			// 
			// btnExpJpgDir
			// 
			this.btnExpJpgDir.Location = new System.Drawing.Point(380, 127);
			this.btnExpJpgDir.Name = "btnExpJpgDir";
			this.btnExpJpgDir.Size = new System.Drawing.Size(28, 23);
			this.btnExpJpgDir.TabIndex = 12;
			this.btnExpJpgDir.Text = "...";
			this.btnExpJpgDir.Click += new System.EventHandler(this.btnSelectDir_Click);
			// 
			// gbxDisplay
			// 
			this.gbxDisplay.Controls.Add(this.chkProportion);
			this.gbxDisplay.Controls.Add(this.chkRecState);
			this.gbxDisplay.Controls.Add(this.chkTopInFullScreen);
			this.gbxDisplay.Controls.Add(this.chkBottomInFullScreen);
			this.gbxDisplay.Location = new System.Drawing.Point(12, 160);
			this.gbxDisplay.Name = "gbxDisplay";
			this.gbxDisplay.Size = new System.Drawing.Size(396, 72);
			this.gbxDisplay.TabIndex = 13;
			this.gbxDisplay.TabStop = false;
			this.gbxDisplay.Text = "Display";
			// 
			// chkProportion
			// 
			this.chkProportion.Location = new System.Drawing.Point(12, 18);
			this.chkProportion.Name = "chkProportion";
			this.chkProportion.Size = new System.Drawing.Size(180, 22);
			this.chkProportion.TabIndex = 0;
			this.chkProportion.Text = "Keep image proportion";
			// 
			// chkRecState
			// 
			this.chkRecState.Location = new System.Drawing.Point(200, 18);
			this.chkRecState.Name = "chkRecState";
			this.chkRecState.Size = new System.Drawing.Size(190, 22);
			this.chkRecState.TabIndex = 1;
			this.chkRecState.Text = "Show recording state";
			// 
			// chkTopInFullScreen
			// 
			this.chkTopInFullScreen.Location = new System.Drawing.Point(12, 42);
			this.chkTopInFullScreen.Name = "chkTopInFullScreen";
			this.chkTopInFullScreen.Size = new System.Drawing.Size(180, 22);
			this.chkTopInFullScreen.TabIndex = 2;
			this.chkTopInFullScreen.Text = "Show top bar in full screen";
			// 
			// chkBottomInFullScreen
			// 
			this.chkBottomInFullScreen.Location = new System.Drawing.Point(200, 42);
			this.chkBottomInFullScreen.Name = "chkBottomInFullScreen";
			this.chkBottomInFullScreen.Size = new System.Drawing.Size(190, 22);
			this.chkBottomInFullScreen.TabIndex = 3;
			this.chkBottomInFullScreen.Text = "Show bottom bar in full screen";
			// 
			// gbxCpu
			// 
			this.gbxCpu.Controls.Add(this.lblHighestCpu);
			this.gbxCpu.Controls.Add(this.udHighestCpu);
			this.gbxCpu.Controls.Add(this.lblLowestCpu);
			this.gbxCpu.Controls.Add(this.udLowestCpu);
			this.gbxCpu.Location = new System.Drawing.Point(12, 238);
			this.gbxCpu.Name = "gbxCpu";
			this.gbxCpu.Size = new System.Drawing.Size(396, 76);
			this.gbxCpu.TabIndex = 14;
			this.gbxCpu.TabStop = false;
			this.gbxCpu.Text = "CPU Usage";
			// 
			// lblHighestCpu
			// 
			this.lblHighestCpu.Location = new System.Drawing.Point(12, 22);
			this.lblHighestCpu.Name = "lblHighestCpu";
			this.lblHighestCpu.Size = new System.Drawing.Size(200, 18);
			this.lblHighestCpu.TabIndex = 0;
			this.lblHighestCpu.Text = "Highest CPU usage (%) :";
			// 
			// udHighestCpu
			// 
			this.udHighestCpu.Location = new System.Drawing.Point(220, 20);
			this.udHighestCpu.Name = "udHighestCpu";
			this.udHighestCpu.Size = new System.Drawing.Size(50, 21);
			this.udHighestCpu.TabIndex = 1;
			// 
			// lblLowestCpu
			// 
			this.lblLowestCpu.Location = new System.Drawing.Point(12, 48);
			this.lblLowestCpu.Name = "lblLowestCpu";
			this.lblLowestCpu.Size = new System.Drawing.Size(200, 18);
			this.lblLowestCpu.TabIndex = 2;
			this.lblLowestCpu.Text = "Lowest CPU usage (%) :";
			// 
			// udLowestCpu
			// 
			this.udLowestCpu.Location = new System.Drawing.Point(220, 46);
			this.udLowestCpu.Name = "udLowestCpu";
			this.udLowestCpu.Size = new System.Drawing.Size(50, 21);
			this.udLowestCpu.TabIndex = 3;
			// 
			// gbxProxy
			// 
			this.gbxProxy.Controls.Add(this.chkUseProxy);
			this.gbxProxy.Controls.Add(this.lblProxyServer);
			this.gbxProxy.Controls.Add(this.txtProxyServer);
			this.gbxProxy.Controls.Add(this.lblProxyPort);
			this.gbxProxy.Controls.Add(this.txtProxyPort);
			this.gbxProxy.Controls.Add(this.btnAdvanced);
			this.gbxProxy.Location = new System.Drawing.Point(12, 320);
			this.gbxProxy.Name = "gbxProxy";
			this.gbxProxy.Size = new System.Drawing.Size(396, 104);
			this.gbxProxy.TabIndex = 15;
			this.gbxProxy.TabStop = false;
			this.gbxProxy.Text = "Proxy";
			// 
			// chkUseProxy
			// 
			this.chkUseProxy.Location = new System.Drawing.Point(12, 18);
			this.chkUseProxy.Name = "chkUseProxy";
			this.chkUseProxy.Size = new System.Drawing.Size(370, 22);
			this.chkUseProxy.TabIndex = 0;
			this.chkUseProxy.Text = "Use a proxy server";
			this.chkUseProxy.CheckedChanged += new System.EventHandler(this.chkUseProxy_CheckedChanged);
			// 
			// lblProxyServer
			// 
			this.lblProxyServer.Location = new System.Drawing.Point(12, 47);
			this.lblProxyServer.Name = "lblProxyServer";
			this.lblProxyServer.Size = new System.Drawing.Size(96, 18);
			this.lblProxyServer.TabIndex = 1;
			this.lblProxyServer.Text = "Proxy Server :";
			// 
			// txtProxyServer
			// 
			this.txtProxyServer.Location = new System.Drawing.Point(110, 44);
			this.txtProxyServer.Name = "txtProxyServer";
			this.txtProxyServer.Size = new System.Drawing.Size(160, 21);
			this.txtProxyServer.TabIndex = 2;
			// 
			// lblProxyPort
			// 
			this.lblProxyPort.Location = new System.Drawing.Point(278, 47);
			this.lblProxyPort.Name = "lblProxyPort";
			this.lblProxyPort.Size = new System.Drawing.Size(44, 18);
			this.lblProxyPort.TabIndex = 3;
			this.lblProxyPort.Text = "Port";
			// 
			// txtProxyPort
			// 
			this.txtProxyPort.Location = new System.Drawing.Point(326, 44);
			this.txtProxyPort.MaxLength = 5;
			this.txtProxyPort.Name = "txtProxyPort";
			this.txtProxyPort.Size = new System.Drawing.Size(60, 21);
			this.txtProxyPort.TabIndex = 4;
			// 
			// btnAdvanced
			// 
			this.btnAdvanced.Location = new System.Drawing.Point(276, 72);
			this.btnAdvanced.Name = "btnAdvanced";
			this.btnAdvanced.Size = new System.Drawing.Size(110, 25);
			this.btnAdvanced.TabIndex = 5;
			this.btnAdvanced.Text = "&Advanced...";
			this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(232, 434);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(85, 25);
			this.btnOK.TabIndex = 16;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(323, 434);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(85, 25);
			this.btnCancel.TabIndex = 17;
			this.btnCancel.Text = "Cancel";
			// 
			// frmGlobalSettings
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.LightBlue;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(420, 469);
			this.Controls.Add(this.lblDateFormat);
			this.Controls.Add(this.cboDateFormat);
			this.Controls.Add(this.lblTimeFormat);
			this.Controls.Add(this.cboTimeFormat);
			this.Controls.Add(this.lblSnapshotDir);
			this.Controls.Add(this.txtSnapshotDir);
			this.Controls.Add(this.btnSnapshotDir);
			this.Controls.Add(this.lblExpAviDir);
			this.Controls.Add(this.txtExpAviDir);
			this.Controls.Add(this.btnExpAviDir);
			this.Controls.Add(this.lblExpJpgDir);
			this.Controls.Add(this.txtExpJpgDir);
			this.Controls.Add(this.btnExpJpgDir);
			this.Controls.Add(this.gbxDisplay);
			this.Controls.Add(this.gbxCpu);
			this.Controls.Add(this.gbxProxy);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmGlobalSettings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Global Settings";
			this.gbxDisplay.ResumeLayout(false);
			this.gbxCpu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udHighestCpu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udLowestCpu)).EndInit();
			this.gbxProxy.ResumeLayout(false);
			this.gbxProxy.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void LoadSettings()
		{
			// Stored types 1..3 and 1..2 are the list positions plus one; other values show the first entry,
			// as StaticData falls back to it.
			cboDateFormat.SelectedIndex = (StaticData.DateFormatType >= 1 && StaticData.DateFormatType <= 3) ? StaticData.DateFormatType - 1 : 0;
			// Only a stored 2 selects the second time format; any other value shows the first.
			cboTimeFormat.SelectedIndex = (StaticData.TimeFormatType == 2) ? 1 : 0;
			txtSnapshotDir.Text = StaticData.DefaultSnapshopDir;
			txtExpAviDir.Text = StaticData.DefaultExportAviDir;
			txtExpJpgDir.Text = StaticData.DefaultExportJpgDir;
			chkProportion.Checked = StaticData.ProportionStyle;
			chkRecState.Checked = StaticData.DisplayRecState;
			chkTopInFullScreen.Checked = StaticData.DisplayTopInFullScreen;
			chkBottomInFullScreen.Checked = StaticData.DisplayBottomInFullScreen;
			// NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside
			// Minimum..Maximum, which the designer leaves at the defaults 0..100.
			udHighestCpu.Value = StaticData.HighestCPU;
			udLowestCpu.Value = StaticData.LowestCPU;

			m_WebProxy = StaticData.GetWebProxyObject();
			chkUseProxy.Checked = (m_WebProxy != null);
			if (m_WebProxy != null)
			{
				txtProxyServer.Text = m_WebProxy.Address.Host;
				txtProxyPort.Text = m_WebProxy.Address.Port.ToString();
				m_WebProxy = CopyProxy(m_WebProxy, m_WebProxy.Address);
			}
			else
			{
				// With no stored proxy, an empty WebProxy still gives the advanced dialog an
				// object to start from, so m_WebProxy is never null after this.
				m_WebProxy = new WebProxy();
			}
			// Called directly because setting Checked to false when it already is false raises no
			// CheckedChanged, which would leave the proxy controls enabled.
			chkUseProxy_CheckedChanged(chkUseProxy, EventArgs.Empty);
		}

		/// <summary>
		/// A new proxy at the given address (null for none) with the exceptions and credentials of wp.
		/// </summary>
		internal static WebProxy CopyProxy(WebProxy wp, Uri address)
		{
			// A null address gives a proxy with no address.
			WebProxy result = new WebProxy(address);
			result.BypassList = wp.BypassList;
			// Setting UseDefaultCredentials to true replaces Credentials, so only one of the two
			// is copied. Credentials may be null.
			if (wp.UseDefaultCredentials)
			{
				result.UseDefaultCredentials = true;
			}
			else
			{
				result.Credentials = wp.Credentials;
			}
			return result;
		}

		private static string ProxyText(WebProxy wp)
		{
			// A null proxy gives "", so turning the proxy on or off always counts as a change in
			// btnOK_Click.
			if (wp == null)
			{
				return "";
			}
			NetworkCredential nc = wp.Credentials as NetworkCredential;
			// Comparison key joining the address, bypass list, default-credentials flag and any
			// NetworkCredential parts with '|'. Two proxies compare equal only if all of these
			// match as text.
			return wp.Address + "|" + String.Join(";", wp.BypassList) + "|" + wp.UseDefaultCredentials.ToString() + "|" + ((nc == null) ? "" : nc.UserName + "|" + nc.Password + "|" + nc.Domain);
		}

		private void btnSelectDir_Click(object sender, System.EventArgs e)
		{
			// One handler serves all three browse buttons. The sender picks the text box, with the
			// snapshot folder as the default.
			TextBox txt = txtSnapshotDir;
			if (sender == btnExpAviDir)
			{
				txt = txtExpAviDir;
			}
			else if (sender == btnExpJpgDir)
			{
				txt = txtExpJpgDir;
			}
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			fbd.Description = ISResource.frmGlobalSettingsU01;
			// The dialog starts at the current folder only when that folder exists.
			if (Directory.Exists(txt.Text))
			{
				fbd.SelectedPath = txt.Text;
			}
			if (fbd.ShowDialog(this) == DialogResult.OK)
			{
				txt.Text = fbd.SelectedPath;
			}
			fbd.Dispose();
		}

		private void chkUseProxy_CheckedChanged(object sender, System.EventArgs e)
		{
			lblProxyServer.Enabled = chkUseProxy.Checked;
			txtProxyServer.Enabled = chkUseProxy.Checked;
			lblProxyPort.Enabled = chkUseProxy.Checked;
			txtProxyPort.Enabled = chkUseProxy.Checked;
			btnAdvanced.Enabled = chkUseProxy.Checked;
		}

		private void btnAdvanced_Click(object sender, System.EventArgs e)
		{
			Uri address = null;
			int port;
			// The advanced dialog gets the typed address only when the server and port are valid;
			// otherwise it opens with no address.
			if (txtProxyServer.Text.Trim() != "" && int.TryParse(txtProxyPort.Text, out port) && port > 0 && port <= 65535)
			{
				try
				{
					// The WebProxy(host, port) constructor builds the Uri and throws
					// UriFormatException for a bad host. Here that exception only leaves address
					// null.
					address = new WebProxy(txtProxyServer.Text.Trim(), port).Address;
				}
				catch (UriFormatException)
				{
				}
			}
			frmProxyAdvanced frm = new frmProxyAdvanced(CopyProxy(m_WebProxy, address));
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				// The dialog's result replaces m_WebProxy entirely. The boxes change only when it
				// has an address, so clearing the address there keeps the typed server and port.
				m_WebProxy = frm.Proxy;
				if (m_WebProxy.Address != null)
				{
					txtProxyServer.Text = m_WebProxy.Address.Host;
					txtProxyPort.Text = m_WebProxy.Address.Port.ToString();
				}
			}
			frm.Dispose();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Equal lowest and highest values pass.
			if (udLowestCpu.Value > udHighestCpu.Value)
			{
				MessageBox.Show(ISResource.frmGlobalSettingsU03, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				udHighestCpu.Focus();
				return;
			}
			// A folder must exist once it is changed; the stored ones are kept as they are.
			TextBox[] dirs = new TextBox[] { txtSnapshotDir, txtExpAviDir, txtExpJpgDir };
			string[] oldDirs = new string[] { StaticData.DefaultSnapshopDir, StaticData.DefaultExportAviDir, StaticData.DefaultExportJpgDir };
			for (int i = 0; i < dirs.Length; i++)
			{
				// Compared as exact text, so an unchanged folder passes even if it no longer
				// exists, and so does a box left empty that was empty before.
				if (dirs[i].Text != oldDirs[i] && !Directory.Exists(dirs[i].Text))
				{
					MessageBox.Show(ISResource.frmGlobalSettingsU02, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					dirs[i].Focus();
					return;
				}
			}

			// wp stays null when the box is unchecked, and that null is what is compared and
			// saved.
			WebProxy wp = null;
			if (chkUseProxy.Checked)
			{
				int port;
				if (txtProxyServer.Text.Trim() == "")
				{
					MessageBox.Show(ISResource.frmGlobalSettingsU04, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtProxyServer.Focus();
					return;
				}
				if (!int.TryParse(txtProxyPort.Text, out port) || port <= 0 || port > 65535)
				{
					MessageBox.Show(ISResource.frmGlobalSettingsU05, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtProxyPort.Focus();
					return;
				}
				try
				{
					// The typed server and port replace any address in m_WebProxy, while its
					// exceptions and credentials are kept.
					wp = CopyProxy(m_WebProxy, new WebProxy(txtProxyServer.Text.Trim(), port).Address);
				}
				catch (UriFormatException)
				{
					MessageBox.Show(ISResource.frmGlobalSettingsU04, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtProxyServer.Focus();
					return;
				}
			}

			// Computed before saving, so the comparison is against the proxy stored until now.
			bool proxyChanged = ProxyText(wp) != ProxyText(StaticData.GetWebProxyObject());
			Cursor = Cursors.WaitCursor;
			try
			{
				// List positions are stored plus one, matching the minus one in LoadSettings.
				StaticData.SaveSystemSetData(cboDateFormat.SelectedIndex + 1, cboTimeFormat.SelectedIndex + 1, chkRecState.Checked, chkProportion.Checked,
					(int)udHighestCpu.Value, (int)udLowestCpu.Value, chkTopInFullScreen.Checked, chkBottomInFullScreen.Checked,
					txtSnapshotDir.Text, txtExpAviDir.Text, txtExpJpgDir.Text);
				if (proxyChanged)
				{
					StaticData.SaveWebProxyObject(wp);
				}
			}
			catch (Exception ex)
			{
				// Any exception from saving keeps the dialog open with its inputs.
				Cursor = Cursors.Default;
				MessageBox.Show(ex.Message, ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			Cursor = Cursors.Default;
			// Cameras already connected keep the proxy they were opened with.
			if (proxyChanged)
			{
				MessageBox.Show(ISResource.frmGlobalSettingsU06, StaticData.INISettings.AppProductLongName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			// Setting DialogResult ends a modal dialog. Close also closes the form when it is
			// shown modelessly.
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
