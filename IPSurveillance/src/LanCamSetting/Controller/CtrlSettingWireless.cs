/*
 * Edits the camera's wireless settings: mode, ESSID, channel, WEP key size, default key and four
 * WEP keys. Most controls are tied to camera commands through their GetterCommand and
 * SetterCommand properties. The channel and the keys are read and written by hand in the Fix*
 * overrides. On read, FixGetterDataStoreReceive turns the region index into a name and a channel
 * range, then records the channel, the keys and the card state as baselines. On write,
 * FixSetterDataStoreSend compares the fields against those baselines and fills cacheSendKeyList.
 * FixSetterDataStoreReceive then reads that list to check results, send the remaining keys and
 * move the baselines forward.
 */
namespace IPSurveillance.LanCamSetting.Controller
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	using LorsaVex.Net;

	public class CtrlSettingWireless : LanCamSettingControlBase
	{
		/// <summary>
		/// Key text per slot 0 to 3, as last read from the camera or last accepted by it.
		/// FixSetterDataStoreSend sends a slot only when its text differs from this.
		/// </summary>
		private String[] cacheKeys;
		/// <summary>
		/// SendKeyData entries for the keys changed in the current Apply. It is filled in
		/// FixSetterDataStoreSend, read in FixSetterDataStoreReceive and cleared at the end of
		/// both.
		/// </summary>
		private ArrayList cacheSendKeyList;
		/// <summary>
		/// Channel text as last read or last accepted. "setwlchannel" is added only when
		/// comboChannel differs from it.
		/// </summary>
		private String channelID;
		/// <summary>
		/// Card state as read from "wlinsert". radioWLInsert_CheckedChanged snaps the radio back to
		/// this value.
		/// </summary>
		private bool IsInsert;

		/// <summary>
		/// Region display names, indexed by the number that "regdomain" returns.
		/// </summary>
		private String[] DomainList;

		/// <summary>
		/// Position in DomainList after parsing. It picks the channel range in
		/// FixGetterDataStoreReceive.
		/// </summary>
		private int domainIndex;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private ZalleRix.MelralinTextBox textKey1;
		private ZalleRix.MelralinTextBox textKey2;
		private ZalleRix.MelralinTextBox textKey3;
		private ZalleRix.MelralinTextBox textKey4;
		private ZalleRix.MelralinTextBox textEssid;
		private ZalleRix.MelralinComboBox comboKey;
		private ZalleRix.MelralinComboBox comboKeySize;
		private ZalleRix.MelralinComboBox comboMode;
		private System.Windows.Forms.ComboBox comboChannel;
		private ZalleRix.MelralinRadioButton radioWLInsert;
		private ZalleRix.MelralinLabel labelDomain;
		private System.Windows.Forms.Label labelInsert;
		private System.Windows.Forms.Button button1;

		/// <summary>
		/// InitializeRes writes to the controls, so they must already exist when it runs, or it
		/// fails on a null field.
		/// </summary>
		public CtrlSettingWireless(LanCamCommonInfo info, LanCamCommunicate lanCamComm) : base(info, lanCamComm)
		{
			InitializeRes();
		}

		/// <summary>
		/// Replaces the designer's fixed English texts with resource strings. The key labels get
		/// the resource word plus a number suffix, such as " 1:".
		/// </summary>
		private void InitializeRes()
		{
			// Button
			this.button1.Text = IPSurveillance.CameraSetting.CamSettingsResource.CommonApplyBtn;

			// GroupBox
			this.groupBox1.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlI1;

			// Label
			this.labelInsert.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlI2;
			this.label1.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlI3;
			this.label2.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlI4;
			this.label3.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlI5;
			this.label4.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlI6;
			this.label5.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlI7;
			this.label6.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlKeyWord + " 1:";
			this.label7.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlKeyWord + " 2:";
			this.label8.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlKeyWord + " 3:";
			this.label9.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlKeyWord + " 4:";
		}

		private CtrlSettingWireless()
		{
		}

		/// <summary>
		/// Handles Apply.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			// Nothing is applied unless the user confirms the warning.
			if (!LanCamSettingUtil.ShowWarnMsg(this, IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlE11)) return;

			ApplyClick();
		}
		#region Designer
		/// <summary>
		/// Builds the layout. labelDomain and radioWLInsert have no SetterCommand, so they are only
		/// read. The key boxes have an empty SetterCommand, and comboChannel has no commands at
		/// all, because those values go through the Fix* overrides instead.
		/// </summary>
		protected override void InitializeComponent()
		{
			this.button1 = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.labelDomain = new ZalleRix.MelralinLabel();
			this.labelInsert = new System.Windows.Forms.Label();
			this.comboMode = new ZalleRix.MelralinComboBox();
			this.textEssid = new ZalleRix.MelralinTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.radioWLInsert = new ZalleRix.MelralinRadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.textKey1 = new ZalleRix.MelralinTextBox();
			this.textKey2 = new ZalleRix.MelralinTextBox();
			this.textKey3 = new ZalleRix.MelralinTextBox();
			this.textKey4 = new ZalleRix.MelralinTextBox();
			this.comboChannel = new System.Windows.Forms.ComboBox();
			this.comboKeySize = new ZalleRix.MelralinComboBox();
			this.comboKey = new ZalleRix.MelralinComboBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// button1
			this.button1.Location = new System.Drawing.Point(300, 378);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(100, 24);
			this.button1.TabIndex = 8;
			this.button1.Text = "&Apply";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// groupBox1
			this.groupBox1.Controls.Add(this.labelDomain);
			this.groupBox1.Controls.Add(this.labelInsert);
			this.groupBox1.Controls.Add(this.comboMode);
			this.groupBox1.Controls.Add(this.textEssid);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.radioWLInsert);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.textKey1);
			this.groupBox1.Controls.Add(this.textKey2);
			this.groupBox1.Controls.Add(this.textKey3);
			this.groupBox1.Controls.Add(this.textKey4);
			this.groupBox1.Controls.Add(this.comboChannel);
			this.groupBox1.Controls.Add(this.comboKeySize);
			this.groupBox1.Controls.Add(this.comboKey);
			this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(8, 7);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(496, 364);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Wireless Settings";
			// labelDomain
			this.labelDomain.ControlValue = "";
			this.labelDomain.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDomain.ForeColor = System.Drawing.Color.Red;
			this.labelDomain.GetterCommand = "regdomain";
			this.labelDomain.IsParatest = true;
			this.labelDomain.LanCamFormatter = null;
			this.labelDomain.Location = new System.Drawing.Point(267, 126);
			this.labelDomain.Name = "labelDomain";
			this.labelDomain.SetterCommand = null;
			this.labelDomain.Size = new System.Drawing.Size(148, 24);
			this.labelDomain.TabIndex = 7;
			// labelInsert
			this.labelInsert.ForeColor = System.Drawing.Color.Red;
			this.labelInsert.Location = new System.Drawing.Point(72, 24);
			this.labelInsert.Name = "labelInsert";
			this.labelInsert.Size = new System.Drawing.Size(320, 20);
			this.labelInsert.TabIndex = 6;
			this.labelInsert.Text = "Wireless Card";
			// comboMode
			this.comboMode.ControlValue = "-1";
			this.comboMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboMode.GetterCommand = "wladhoc";
			this.comboMode.IsParatest = true;
			this.comboMode.LanCamFormatter = null;
			this.comboMode.Location = new System.Drawing.Point(197, 51);
			this.comboMode.Name = "comboMode";
			this.comboMode.SetterCommand = "setwladhoc";
			this.comboMode.Size = new System.Drawing.Size(212, 24);
			this.comboMode.TabIndex = 5;
			this.comboMode.SelectedIndexChanged += new System.EventHandler(this.comboMode_SelectedIndexChanged);
			// textEssid
			this.textEssid.ControlValue = "";
			this.textEssid.GetterCommand = "wlessid";
			this.textEssid.IsParatest = true;
			this.textEssid.LanCamFormatter = null;
			this.textEssid.Location = new System.Drawing.Point(197, 89);
			this.textEssid.Name = "textEssid";
			this.textEssid.SetterCommand = "setwlessid";
			this.textEssid.Size = new System.Drawing.Size(212, 23);
			this.textEssid.TabIndex = 4;
			// label1
			this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(6, 52);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(168, 23);
			this.label1.TabIndex = 3;
			this.label1.Text = "Mode setting:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// radioWLInsert
			this.radioWLInsert.ControlValue = "0";
			this.radioWLInsert.ForeColor = System.Drawing.Color.Red;
			this.radioWLInsert.GetterCommand = "wlinsert";
			this.radioWLInsert.IsParatest = true;
			this.radioWLInsert.LanCamFormatter = null;
			this.radioWLInsert.Location = new System.Drawing.Point(52, 24);
			this.radioWLInsert.Name = "radioWLInsert";
			this.radioWLInsert.SetterCommand = null;
			this.radioWLInsert.Size = new System.Drawing.Size(14, 20);
			this.radioWLInsert.TabIndex = 2;
			this.radioWLInsert.CheckedChanged += new System.EventHandler(this.radioWLInsert_CheckedChanged);
			// label2
			this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(6, 89);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(168, 23);
			this.label2.TabIndex = 3;
			this.label2.Text = "ESSID:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// label3
			this.label3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(9, 126);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(165, 23);
			this.label3.TabIndex = 3;
			this.label3.Text = "Channel:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// label4
			this.label4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(6, 163);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(168, 23);
			this.label4.TabIndex = 3;
			this.label4.Text = "Enable WEP:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// label5
			this.label5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(6, 200);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(168, 23);
			this.label5.TabIndex = 3;
			this.label5.Text = "Default Key:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// label6
			this.label6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(9, 240);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(165, 23);
			this.label6.TabIndex = 3;
			this.label6.Text = "Key 1:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// label7
			this.label7.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.Location = new System.Drawing.Point(6, 268);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(168, 23);
			this.label7.TabIndex = 3;
			this.label7.Text = "Key 2:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// label8
			this.label8.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label8.Location = new System.Drawing.Point(12, 296);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(162, 16);
			this.label8.TabIndex = 3;
			this.label8.Text = "Key 3:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// label9
			this.label9.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label9.Location = new System.Drawing.Point(12, 324);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(162, 23);
			this.label9.TabIndex = 3;
			this.label9.Text = "Key 4:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// textKey1
			this.textKey1.ControlValue = "";
			this.textKey1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textKey1.GetterCommand = "wlwepkey.0";
			this.textKey1.IsParatest = true;
			this.textKey1.LanCamFormatter = null;
			this.textKey1.Location = new System.Drawing.Point(197, 240);
			this.textKey1.Name = "textKey1";
			this.textKey1.SetterCommand = "";
			this.textKey1.Size = new System.Drawing.Size(208, 23);
			this.textKey1.TabIndex = 4;
			// textKey2
			this.textKey2.ControlValue = "";
			this.textKey2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textKey2.GetterCommand = "wlwepkey.1";
			this.textKey2.IsParatest = true;
			this.textKey2.LanCamFormatter = null;
			this.textKey2.Location = new System.Drawing.Point(197, 268);
			this.textKey2.Name = "textKey2";
			this.textKey2.SetterCommand = "";
			this.textKey2.Size = new System.Drawing.Size(208, 23);
			this.textKey2.TabIndex = 4;
			// textKey3
			this.textKey3.ControlValue = "";
			this.textKey3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textKey3.GetterCommand = "wlwepkey.2";
			this.textKey3.IsParatest = true;
			this.textKey3.LanCamFormatter = null;
			this.textKey3.Location = new System.Drawing.Point(197, 296);
			this.textKey3.Name = "textKey3";
			this.textKey3.SetterCommand = "";
			this.textKey3.Size = new System.Drawing.Size(208, 23);
			this.textKey3.TabIndex = 4;
			// textKey4
			this.textKey4.ControlValue = "";
			this.textKey4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textKey4.GetterCommand = "wlwepkey.3";
			this.textKey4.IsParatest = true;
			this.textKey4.LanCamFormatter = null;
			this.textKey4.Location = new System.Drawing.Point(197, 324);
			this.textKey4.Name = "textKey4";
			this.textKey4.SetterCommand = "";
			this.textKey4.Size = new System.Drawing.Size(208, 23);
			this.textKey4.TabIndex = 4;
			// comboChannel
			this.comboChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboChannel.Location = new System.Drawing.Point(197, 125);
			this.comboChannel.Name = "comboChannel";
			this.comboChannel.Size = new System.Drawing.Size(64, 24);
			this.comboChannel.TabIndex = 5;
			// comboKeySize
			this.comboKeySize.ControlValue = "-1";
			this.comboKeySize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboKeySize.GetterCommand = "wlencryption";
			this.comboKeySize.IsParatest = true;
			this.comboKeySize.LanCamFormatter = null;
			this.comboKeySize.Location = new System.Drawing.Point(197, 162);
			this.comboKeySize.Name = "comboKeySize";
			this.comboKeySize.SetterCommand = "setwlencryption";
			this.comboKeySize.Size = new System.Drawing.Size(212, 24);
			this.comboKeySize.TabIndex = 5;
			this.comboKeySize.SelectedIndexChanged += new System.EventHandler(this.comboKeySize_SelectedIndexChanged);
			// comboKey
			this.comboKey.ControlValue = "-1";
			this.comboKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboKey.GetterCommand = "wlwepwhich";
			this.comboKey.IsParatest = true;
			this.comboKey.LanCamFormatter = null;
			this.comboKey.Location = new System.Drawing.Point(197, 199);
			this.comboKey.Name = "comboKey";
			this.comboKey.SetterCommand = "setwlwepwhich";
			this.comboKey.Size = new System.Drawing.Size(212, 24);
			this.comboKey.TabIndex = 5;

			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.button1);
			this.Name = "CtrlSettingWireless";
			this.Size = new System.Drawing.Size(510, 410);
			this.Load += new System.EventHandler(this.CtrlSettingWireless_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		protected override void InitData()
		{
			// There are four slots, 0 to 3, matching the getters "wlwepkey.0" to "wlwepkey.3".
			cacheKeys = new String[4];
			cacheSendKeyList = new ArrayList();

			comboKey.Items.AddRange(new object[] { 
				IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlKeyWord + " 1",
				IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlKeyWord + " 2", 
				IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlKeyWord + " 3", 
				IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlKeyWord + " 4"});
			// PageValidate and comboKeySize_SelectedIndexChanged assume this order: index 0 means
			// no keys, 1 means 10 hex digits and 2 means 26.
			comboKeySize.Items.AddRange(commonInfo.WLKeySizeList);
			// comboMode_SelectedIndexChanged treats index 1 as "Ad-Hoc".
			comboMode.Items.AddRange(new object[] { "Infra-structure", "Ad-Hoc"});

			// The index reported by "regdomain" selects the entry, so the order matters. The first
			// two entries share one display text but stay separate indices.
			DomainList = new String[] {
										  "USA && Canada",		//FCC
										  "USA && Canada",		//IC
										  "Europe(ex Span/France)",
										  "Spain", 
										  "France", 
										  "Japan", 
										  "Japan(MKK1)", 
										  "ISRAEL",
										  "Unknown region"
									  };
		}

		/// <summary>
		/// When the ESSID has already failed, isValid is false, so the &amp;&amp; below skips every
		/// CheckKey call and no key errors appear.
		/// </summary>
		protected override bool PageValidate()
		{
			bool isValid = true;

			if(LanCamSettingUtil.IsStrNull(textEssid.Text)) 
			{
				isValid = false;
				ShowError(textEssid, IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlE1);
			}
			else if (textEssid.Text.Length > commonInfo.MaxEssidLength)
			{
				isValid = false;
				ShowError(textEssid, String.Format(IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlE2, commonInfo.MaxEssidLength));
			}
			int len = 0;
			// Index 0 leaves len at 0, so no keys are checked. Index 1 needs 10 hex digits and
			// index 2 needs 26.
			if (comboKeySize.SelectedIndex == 1) len = 10;
			else if (comboKeySize.SelectedIndex == 2) len = 26;

			if(len != 0)
			{
				// The && stops at the first key that fails, so only that key's error is shown.
				isValid = isValid && CheckKey(textKey1, len) && CheckKey(textKey2, len) && CheckKey(textKey3, len) && CheckKey(textKey4, len);
			}
			
			return isValid;
		}

		/// <summary>
		/// The hex test runs apart from the empty and length tests. A key that is both the wrong
		/// length and not hex therefore reaches two ShowError calls.
		/// </summary>
		private bool CheckKey(Control ctrl, int len)
		{
			bool isValid = true;

			if(LanCamSettingUtil.IsStrNull(ctrl.Text)) 
			{
				isValid = false;
				ShowError(ctrl, IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlE3);
			}
			else if (ctrl.Text.Length != len)
			{
				isValid = false;
				ShowError(ctrl, String.Format(IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlE4, len));
			}
			if (!LanCamSettingUtil.IsHex(ctrl.Text))
			{
				isValid = false;
				ShowError(ctrl, IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlE5);
			}
			return isValid;
		}
		
		/// <summary>
		/// comboChannel has no GetterCommand, so "wlchannel" is requested here. Its value is read
		/// back in FixGetterDataStoreReceive.
		/// </summary>
		protected override void FixGetterDataStoreSend(IList getterList)
		{
			base.FixGetterDataStoreSend (getterList);
			getterList.Add("wlchannel");
		}

		/// <summary>
		/// Runs after the base has filled the bound controls. It relies on labelDomain already
		/// holding the raw "regdomain" number and on the key boxes holding the camera's keys.
		/// </summary>
		protected override void FixGetterDataStoreReceive(IDictionary getterDS)
		{
			base.FixGetterDataStoreReceive (getterDS);
			try
			{
				// A non-numeric, negative or too-large region index ends in the catch block. It
				// then falls back to the last entry, "Unknown region", which offers channels 1 to
				// 14.
				domainIndex = Int32.Parse(labelDomain.Text);
				// For example, "3" selects "Spain" and channels 10 to 11. "9" equals
				// DomainList.Length, so it throws and falls to the catch.
				if (domainIndex < DomainList.Length)
					labelDomain.Text = DomainList[domainIndex];
				else
					throw new FormatException();
			}
			catch (Exception)
			{
				domainIndex = DomainList.Length - 1;
				labelDomain.Text = DomainList[domainIndex];
			}
			// Each case must match the position of its region in DomainList. Reordering that array
			// changes which channels are offered.
			switch (domainIndex)
			{
				case 0:		// FCC
				case 1:		// IC
					SetChannel(1, 11);
					break;
				case 2:		// ETSI
					SetChannel(1, 13);
					break;
				case 3:		// Spain
					SetChannel(10, 11);
					break;
				case 4:		// France
					SetChannel(10, 13);
					break;
				case 5:		// MKK
					SetChannel(14, 14);
					break;
				case 6:		// MKK1
					SetChannel(1, 14);
					break;
				case 7:		// Israel
					SetChannel(3, 9);
					break;
				default:
					SetChannel(1, 14);
					break;
			}
			// This must follow SetChannel. In a DropDownList combo, text that is not among the
			// items is not selected.
			comboChannel.Text = (String)getterDS["wlchannel"];
			// This is the baseline for deciding whether "setwlchannel" is sent at all.
			channelID = comboChannel.Text;
			// This snapshot of the keys decides which keys count as changed on Apply.
			cacheKeys[0] = textKey1.Text;
			cacheKeys[1] = textKey2.Text;
			cacheKeys[2] = textKey3.Text;
			cacheKeys[3] = textKey4.Text;
			IsInsert = radioWLInsert.Checked;
			// With no card present, the whole panel is disabled, so nothing can be edited or
			// applied.
			if (!radioWLInsert.Checked)
			{
				labelInsert.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlE6;
				Enabled = false;
			}
			else
			{
				labelInsert.Text = IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlE7;
			}
		}

		/// <summary>
		/// Adds only the changed values: the channel when it differs from channelID, and at most
		/// one key.
		/// </summary>
		protected override void FixSetterDataStoreSend(IDictionary setterDS)
		{
			base.FixSetterDataStoreSend (setterDS);
			if (!channelID.Equals(comboChannel.Text)) setterDS.Add("setwlchannel", comboChannel.Text);
			
			// Clearing first keeps entries from an earlier Apply from being sent again.
			cacheSendKeyList.Clear();
			AddChangedKey(cacheKeys[0], textKey1.Text, 0);
			AddChangedKey(cacheKeys[1], textKey2.Text, 1);
			AddChangedKey(cacheKeys[2], textKey3.Text, 2);
			AddChangedKey(cacheKeys[3], textKey4.Text, 3);

			// Only the first changed key rides in the batched setter; any others are sent one by
			// one in FixSetterDataStoreReceive once this one succeeds.
			if (cacheSendKeyList.Count > 0)
				setterDS.Add("setwlwepkey", ((SendKeyData)(cacheSendKeyList[0])).key);
			
		}

		/// <summary>
		/// index is the slot, 0 to 3. key holds the full "index:key" value that is sent to the
		/// camera.
		/// </summary>
		private struct SendKeyData
		{
			public int index;
			public String key;
		}

		/// <summary>
		/// Adds a slot when its text differs from the cache. For example, a cached "" against a new
		/// "0000000000" in slot 1 adds index 1 with key "1:0000000000".
		/// </summary>
		private void AddChangedKey(String oldText, String newText, int index)
		{
			if (!oldText.Equals(newText))
			{
				SendKeyData tempData = new SendKeyData();
				tempData.index = index;
				// The camera takes the slot and the key in one value, "index:key". For example,
				// slot 2 with 10 hex digits gives "2:0123456789".
				tempData.key = index.ToString() + ":" + newText;
				cacheSendKeyList.Add(tempData);
			}
		}

		protected override void FixSetterDataStoreReceive(IDictionary resultDS)
		{
			base.FixSetterDataStoreReceive (resultDS);
			// The change is detected against channelID, which is updated only on success. A failed
			// channel set is therefore retried on the next Apply.
			if (!channelID.Equals(comboChannel.Text))
			{
				// A failed channel throws here, before the keys are checked. The key cache is then
				// left as it was, so the keys are compared again on the next Apply.
				if (IPSurveillance.Utils.SendCamCmd.CmdResult.OK != (IPSurveillance.Utils.SendCamCmd.CmdResult)resultDS["setwlchannel"])
					throw new CommandProcessErrorException(IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlE8);
				else
					channelID = comboChannel.Text;
			}
			if (cacheSendKeyList.Count > 0)
			{
				if (IPSurveillance.Utils.SendCamCmd.CmdResult.OK != (IPSurveillance.Utils.SendCamCmd.CmdResult)resultDS["setwlwepkey"])
					throw new CommandProcessErrorException(IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlE9);
				// Starts at 1 because entry 0 already went out with the batch as "setwlwepkey".
				// The error text shows the key as 1-based, so index 2 is reported as key 3.
				for (int i = 1; i < cacheSendKeyList.Count; i++)
				{
					SendKeyData data = (SendKeyData) cacheSendKeyList[i];
					lanCamComm.SendSetSingalCommand("setwlwepkey", data.key, String.Format(IPSurveillance.CameraSetting.CamSettingsResource.WirelessCtrlE10, data.index + 1));
				}
				// Runs only after the batched key was accepted. The keys sent one by one are
				// cached too, whatever their own result.
				updateCacheKeys();
			}
			// Emptying the list means a later receive without a new send finds no keys to process.
			cacheSendKeyList.Clear();
		}

		/// <summary>
		/// Moves every sent key, including the batched first one, into cacheKeys by its slot index.
		/// </summary>
		private void updateCacheKeys()
		{
			foreach (SendKeyData data in cacheSendKeyList)
			{
				// Strips the "index:" prefix so the cache again holds the bare key. "2:0123456789"
				// becomes "0123456789", which the next Apply compares against.
				cacheKeys[data.index] = data.key.Substring(data.key.IndexOf(":") + 1);
			}
		}

		/// <summary>
		/// Both bounds are inclusive. SetChannel(10, 13) lists "10", "11", "12" and "13". Clearing
		/// first removes the previous region's channels.
		/// </summary>
		private void SetChannel(int min, int max)
		{
			comboChannel.Items.Clear();
			for (int i = min; i <= max; i++)
			{
				comboChannel.Items.Add(i.ToString());
			}
		}

		private void CtrlSettingWireless_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Any other index, such as -1 when nothing is selected, leaves the key fields as they are.
		/// </summary>
		private void comboKeySize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(comboKeySize.SelectedIndex)
			{
				case 0:
					EnableKeyFunction(false);
					break;
				case 1:
					EnableKeyFunction(true);
					SetInitKeyText(10);
					break;
				case 2:
					EnableKeyFunction(true);
					SetInitKeyText(26);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Turns the default-key combo and all four key boxes on or off together.
		/// </summary>
		private void EnableKeyFunction(bool flag)
		{
			comboKey.Enabled = flag;
			textKey1.Enabled = flag;
			textKey2.Enabled = flag;
			textKey3.Enabled = flag;
			textKey4.Enabled = flag;
		}

		private void SetInitKeyText(int size)
		{
			textKey1.MaxLength = textKey2.MaxLength = textKey3.MaxLength = textKey4.MaxLength = size;
			// Changing the size fills every key with zeros of the new length. These then differ
			// from the cached keys and are sent on Apply.
			textKey1.Text = textKey2.Text = textKey3.Text = textKey4.Text = new string('0', size);
		}

		/// <summary>
		/// False until the first CheckedChanged, so that first change is never reverted.
		/// </summary>
		private bool IsNotFirst = false;
		private void radioWLInsert_CheckedChanged(object sender, System.EventArgs e)
		{
			// After the first event, any change that differs from the value read from the camera
			// is reverted. This keeps the radio display-only.
			if (IsNotFirst && IsInsert != radioWLInsert.Checked)
			{
				radioWLInsert.Checked = IsInsert;
			}
			IsNotFirst = true;
		}

		/// <summary>
		/// In Infra-structure mode the channel combo is disabled.
		/// </summary>
		private void comboMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The channel can be edited only when the mode is not "Ad-Hoc" (index 1).
			comboChannel.Enabled = !(comboMode.SelectedIndex == 1);
		}

	}
}
