/*
 * Opens the camera's settings dialog only after the camera answers: the constructor reads its
 * defaults into the shared common info, then inserts setting pages ahead of the Account tab
 * according to what the camera reports. Selecting a tab, and showing the dialog, activates the
 * page control on that tab. The Account tab sends a new admin password and closes the dialog with
 * OK once the camera accepts it.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using IPSurveillance.Devices;
using IPSurveillance.LanCamSetting;
using IPSurveillance.LanCamSetting.Controller;
using IPSurveillance.LanCamSetting.Formatter;
using LorsaVex.Net;

namespace IPSurveillance.Forms
{
	/// <summary>
	/// The camera's settings: one tab per page the camera supports, each loaded from the camera when it
	/// is shown and applied with its own button, and the admin password. A changed password is left in
	/// the DeviceInfo given, which the caller saves.
	/// </summary>
	public class frmLanCamSettingMain : Form
	{
		private DeviceInfo deviceInfo;
		private LanCamCommonInfo commonInfo;
		private LanCamCommunicate lanCamComm;

		private TabControl tabPages;
		private TabPage pageAccount;
		private Label label1;
		private Label label2;
		private ZalleRix.MelralinTextBox textPassword;
		private TextBox textConfirm;
		private Button btnPassword;
		private Button btnClose;

		public frmLanCamSettingMain(DeviceInfo info)
		{
			this.deviceInfo = info;
			InitializeComponent();
			this.Text = info.ToString();
			this.commonInfo = new LanCamCommonInfo(info);
			this.lanCamComm = new LanCamCommunicate(info, IPSurveillance.Utils.StaticData.GetWebProxyObject(), info.AdminAccount);
			// The camera's limits and capabilities decide which pages are made; without an answer there
			// is no dialog.
			try
			{
				this.lanCamComm.InitLanCamDefault(this.commonInfo);
			}
			catch (NetErrorException)
			{
				LanCamSettingUtil.ShowErrorMsg(null, IPSurveillance.CameraSetting.CamSettingsResource.ControlBaseM3);
				// The message has no owner because no window is shown yet, and the rethrow leaves
				// the caller without a dialog.
				throw;
			}
			this.textPassword.LanCamFormatter = new FmtAdminPassword(info.AdminAccount);
			// Both boxes are capped at the longest password the camera reports.
			this.textPassword.MaxLength = this.textConfirm.MaxLength = this.commonInfo.PasswordLenMax;

			// The running index keeps the pages in this order: Motion, Wireless, SD Card, CF Card,
			// each skipped when unsupported, with Account always after them.
			int index = 0;
			AddPage("Motion", new CtrlSettingMotion(this.commonInfo, this.lanCamComm), index++);
			if (this.commonInfo.IsWireless)
			{
				AddPage("Wireless", new CtrlSettingWireless(this.commonInfo, this.lanCamComm), index++);
			}
			if (!this.commonInfo.isNoSupportStorage)
			{
				// Both storage flags come back in one request.
				IDictionary storage = this.lanCamComm.GetDataFromLanCam(new ArrayList(new string[] { "supportsd", "supportcfcard" }));
				if (LanCamSettingUtil.ParseBool((string)storage["supportsd"]))
				{
					AddPage("SD Card", new CtrlSettingSDCard(this.commonInfo, this.lanCamComm), index++);
				}
				if (LanCamSettingUtil.ParseBool((string)storage["supportcfcard"]))
				{
					AddPage("CF Card", new CtrlSettingStorage(this.commonInfo, this.lanCamComm), index++);
				}
			}
		}

		private void AddPage(string title, LanCamSettingControlBase page, int index)
		{
			TabPage tab = new TabPage(title);
			tab.Controls.Add(page);
			this.tabPages.TabPages.Insert(index, tab);
		}

		private void InitializeComponent()
		{
			this.tabPages = new TabControl();
			this.pageAccount = new TabPage();
			this.label1 = new Label();
			this.label2 = new Label();
			this.textPassword = new ZalleRix.MelralinTextBox();
			this.textConfirm = new TextBox();
			this.btnPassword = new Button();
			this.btnClose = new Button();
			this.tabPages.SuspendLayout();
			this.pageAccount.SuspendLayout();
			this.SuspendLayout();
			// tabPages
			this.tabPages.Controls.Add(this.pageAccount);
			this.tabPages.Location = new System.Drawing.Point(8, 8);
			this.tabPages.Name = "tabPages";
			this.tabPages.Size = new System.Drawing.Size(522, 440);
			this.tabPages.SelectedIndexChanged += new EventHandler(this.tabPages_SelectedIndexChanged);
			// pageAccount
			this.pageAccount.Controls.Add(this.label1);
			this.pageAccount.Controls.Add(this.textPassword);
			this.pageAccount.Controls.Add(this.label2);
			this.pageAccount.Controls.Add(this.textConfirm);
			this.pageAccount.Controls.Add(this.btnPassword);
			this.pageAccount.Name = "pageAccount";
			this.pageAccount.Text = "Account";
			// label1
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Size = new System.Drawing.Size(170, 20);
			this.label1.Text = "Admin password:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// textPassword
			this.textPassword.Location = new System.Drawing.Point(190, 24);
			this.textPassword.Name = "textPassword";
			this.textPassword.PasswordChar = '*';
			this.textPassword.SetterCommand = "setuser";
			this.textPassword.Size = new System.Drawing.Size(160, 22);
			// label2
			this.label2.Location = new System.Drawing.Point(8, 56);
			this.label2.Size = new System.Drawing.Size(170, 20);
			this.label2.Text = "Confirm password:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// textConfirm
			this.textConfirm.Location = new System.Drawing.Point(190, 56);
			this.textConfirm.Name = "textConfirm";
			this.textConfirm.PasswordChar = '*';
			this.textConfirm.Size = new System.Drawing.Size(160, 22);
			// btnPassword
			this.btnPassword.Location = new System.Drawing.Point(300, 378);
			this.btnPassword.Name = "btnPassword";
			this.btnPassword.Size = new System.Drawing.Size(100, 24);
			this.btnPassword.Text = IPSurveillance.CameraSetting.CamSettingsResource.CommonApplyBtn;
			this.btnPassword.Click += new EventHandler(this.btnPassword_Click);
			// btnClose
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(430, 454);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(100, 24);
			this.btnClose.Text = "&Close";
			// frmLanCamSettingMain
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(538, 486);
			this.Controls.Add(this.tabPages);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLanCamSettingMain";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Shown += new EventHandler(this.tabPages_SelectedIndexChanged);
			this.pageAccount.ResumeLayout(false);
			this.tabPages.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The page shown reads its values from the camera each time it is selected.
		/// </summary>
		private void tabPages_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The dialog's Shown event also comes here, so the first tab loads when the dialog
			// opens; the Account tab's first control is a label, so nothing is called for it.
			TabPage tab = this.tabPages.SelectedTab;
			if (tab != null && tab.Controls.Count > 0 && tab.Controls[0] is LanCamSettingControlBase)
			{
				((LanCamSettingControlBase)tab.Controls[0]).ControlActive();
			}
		}

		/// <summary>
		/// Sends "account:password:0"; on success the new password goes into the DeviceInfo and the
		/// window closes, since the connection still holds the old one.
		/// </summary>
		private void btnPassword_Click(object sender, EventArgs e)
		{
			// An empty password, or a confirmation that differs, stops here before anything is
			// sent.
			if (LanCamSettingUtil.IsStrNull(this.textPassword.Text) || !this.textPassword.Text.Equals(this.textConfirm.Text))
			{
				LanCamSettingUtil.ShowErrorMsg(this, "The passwords are empty or do not match.");
				return;
			}
			try
			{
				this.lanCamComm.SendSetSingalCommand(this.textPassword.SetterCommand,
					this.textPassword.LanCamFormatter.Convert(this.textPassword.ControlValue), "Set admin password fail.");
				// The typed text, not the formatted command value, is stored, and only after the
				// camera has accepted it.
				this.deviceInfo.AdminPassword = this.textPassword.Text;
				LanCamSettingUtil.ShowInfoMsg(this, IPSurveillance.CameraSetting.CamSettingsResource.ControlBaseM2);
				this.DialogResult = DialogResult.OK;
			}
			catch (NetErrorException)
			{
				// Network failures show a general message, while a command error shows the message
				// it carries.
				LanCamSettingUtil.ShowErrorMsg(this, IPSurveillance.CameraSetting.CamSettingsResource.ControlBaseM3);
			}
			catch (CommandProcessErrorException ex)
			{
				LanCamSettingUtil.ShowErrorMsg(this, ex.Message);
			}
		}
	}
}
