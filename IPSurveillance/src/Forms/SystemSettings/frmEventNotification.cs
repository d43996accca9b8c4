/*
 * Hosts the event notification settings dialog, which places three settings panels (channel
 * prompt, popup message, e-mail notice) in one group box and shows one at a time according to the
 * tab picked in the left-hand tab strip. On load the first tab is selected and each panel reads
 * its own data. A value-changed event from any panel enables Apply. Apply and OK both save only
 * the panels that report changes, and Apply is disabled again after it saves. Cancel closes
 * through its DialogResult without saving.
 */
using System;
using System.Windows.Forms;

using IPSurveillance.Forms.Controls;
using IPSurveillance.Forms.SystemSettings.Parts;

namespace IPSurveillance.Forms.SystemSettings
{
	public class frmEventNotification : Form
	{
		private System.ComponentModel.IContainer components;
		private TabStrip tabStripMenu;
		private Panel panel1;
		private GroupBox gbxGlobal;
		private Button btnApply;
		private Button tbnCancel;
		private Button btnOk;
		private TabStripButton tabChPrompt;
		private TabStripButton tabPopupMessage;
		private TabStripButton tabEMail;
		private ucChannelPromptSet ucChPrompt;
		private ucEventPopupMessageSet ucEventPopup;
		private ucEmailNoticeSet ucEmailNotice;

		/// <summary>
		/// Releases the designer component container only on explicit disposal; the child controls
		/// are disposed by the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEventNotification));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnApply = new System.Windows.Forms.Button();
            this.tbnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.gbxGlobal = new System.Windows.Forms.GroupBox();
            this.ucEmailNotice = new IPSurveillance.Forms.SystemSettings.Parts.ucEmailNoticeSet();
            this.ucChPrompt = new IPSurveillance.Forms.SystemSettings.Parts.ucChannelPromptSet();
            this.ucEventPopup = new IPSurveillance.Forms.SystemSettings.Parts.ucEventPopupMessageSet();
            this.tabStripMenu = new IPSurveillance.Forms.Controls.TabStrip();
            this.tabChPrompt = new IPSurveillance.Forms.Controls.TabStripButton();
            this.tabPopupMessage = new IPSurveillance.Forms.Controls.TabStripButton();
            this.tabEMail = new IPSurveillance.Forms.Controls.TabStripButton();
            this.panel1.SuspendLayout();
            this.gbxGlobal.SuspendLayout();
            this.tabStripMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.btnApply);
            this.panel1.Controls.Add(this.tbnCancel);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.gbxGlobal);
            this.panel1.Controls.Add(this.tabStripMenu);
            this.panel1.Location = new System.Drawing.Point(1, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(870, 499);
            this.panel1.TabIndex = 1;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnApply.Enabled = false;
            this.btnApply.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnApply.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnApply.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnApply.Location = new System.Drawing.Point(754, 467);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(95, 24);
            this.btnApply.TabIndex = 6;
            this.btnApply.Text = "&Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // tbnCancel
            // 
            this.tbnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.tbnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tbnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.tbnCancel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.tbnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tbnCancel.Location = new System.Drawing.Point(655, 467);
            this.tbnCancel.Name = "tbnCancel";
            this.tbnCancel.Size = new System.Drawing.Size(95, 24);
            this.tbnCancel.TabIndex = 5;
            this.tbnCancel.Text = "&Cancel";
            this.tbnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOk.Location = new System.Drawing.Point(556, 467);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(95, 24);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // gbxGlobal
            // 
            this.gbxGlobal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxGlobal.BackColor = System.Drawing.SystemColors.Window;
            this.gbxGlobal.Controls.Add(this.ucEmailNotice);
            this.gbxGlobal.Controls.Add(this.ucChPrompt);
            this.gbxGlobal.Controls.Add(this.ucEventPopup);
            this.gbxGlobal.Location = new System.Drawing.Point(125, 3);
            this.gbxGlobal.Name = "gbxGlobal";
            this.gbxGlobal.Size = new System.Drawing.Size(735, 458);
            this.gbxGlobal.TabIndex = 1;
            this.gbxGlobal.TabStop = false;
            this.gbxGlobal.Text = "groupBox1";
            // 
            // ucEmailNotice
            // 
            this.ucEmailNotice.Location = new System.Drawing.Point(15, 65);
            this.ucEmailNotice.Name = "ucEmailNotice";
            this.ucEmailNotice.Size = new System.Drawing.Size(338, 349);
            this.ucEmailNotice.TabIndex = 4;
            this.ucEmailNotice.onValueChanged += new IPSurveillance.Forms.SystemSettings.Parts.ucEmailNoticeSet.ValueChangedCallBack(this.ucEmailNotice_onValueChanged);
            // 
            // ucChPrompt
            // 
            this.ucChPrompt.Location = new System.Drawing.Point(342, 21);
            this.ucChPrompt.Name = "ucChPrompt";
            this.ucChPrompt.Size = new System.Drawing.Size(112, 105);
            this.ucChPrompt.TabIndex = 2;
            this.ucChPrompt.onValueChanged += new IPSurveillance.Forms.SystemSettings.Parts.ucChannelPromptSet.ValueChangedCallBack(this.ucChPrompt_onValueChanged);
            // 
            // ucEventPopup
            // 
            this.ucEventPopup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ucEventPopup.Location = new System.Drawing.Point(437, 21);
            this.ucEventPopup.Name = "ucEventPopup";
            this.ucEventPopup.Size = new System.Drawing.Size(69, 48);
            this.ucEventPopup.TabIndex = 3;
            this.ucEventPopup.onValueChanged += new IPSurveillance.Forms.SystemSettings.Parts.ucEventPopupMessageSet.ValueChangedCallBack(this.ucEventPopup_onValueChanged);
            // 
            // tabStripMenu
            // 
            this.tabStripMenu.AutoSize = false;
            this.tabStripMenu.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabStripMenu.FlipButtons = false;
            this.tabStripMenu.Font = new System.Drawing.Font("Arial", 9F);
            this.tabStripMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tabChPrompt,
            this.tabPopupMessage,
            this.tabEMail});
            this.tabStripMenu.Location = new System.Drawing.Point(0, 0);
            this.tabStripMenu.Name = "tabStripMenu";
            this.tabStripMenu.RenderStyle = System.Windows.Forms.ToolStripRenderMode.System;
            this.tabStripMenu.SelectedTab = this.tabChPrompt;
            this.tabStripMenu.Size = new System.Drawing.Size(122, 499);
            this.tabStripMenu.TabIndex = 0;
            this.tabStripMenu.UseVisualStyles = true;
            this.tabStripMenu.SelectedTabChanged += new System.EventHandler<IPSurveillance.Forms.Controls.SelectedTabChangedEventArgs>(this.tabStripMenu_SelectedTabChanged);
            // 
            // tabChPrompt
            // 
            this.tabChPrompt.Checked = true;
            this.tabChPrompt.Font = new System.Drawing.Font("Arial", 9F);
            this.tabChPrompt.HotTextColor = System.Drawing.SystemColors.ControlText;
            this.tabChPrompt.Image = global::IPSurveillance.Properties.Resources.sound;
            this.tabChPrompt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tabChPrompt.IsSelected = true;
            this.tabChPrompt.Margin = new System.Windows.Forms.Padding(0);
            this.tabChPrompt.Name = "tabChPrompt";
            this.tabChPrompt.Padding = new System.Windows.Forms.Padding(0);
            this.tabChPrompt.SelectedFont = new System.Drawing.Font("Arial", 9F);
            this.tabChPrompt.SelectedTextColor = System.Drawing.SystemColors.ControlText;
            this.tabChPrompt.Size = new System.Drawing.Size(121, 44);
            this.tabChPrompt.Text = "Channel Prompt";
            this.tabChPrompt.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tabPopupMessage
            // 
            this.tabPopupMessage.Font = new System.Drawing.Font("Arial", 9F);
            this.tabPopupMessage.HotTextColor = System.Drawing.SystemColors.ControlText;
            this.tabPopupMessage.Image = global::IPSurveillance.Properties.Resources.TileWindowsHorizontallyHS;
            this.tabPopupMessage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tabPopupMessage.IsSelected = false;
            this.tabPopupMessage.Margin = new System.Windows.Forms.Padding(0);
            this.tabPopupMessage.Name = "tabPopupMessage";
            this.tabPopupMessage.Padding = new System.Windows.Forms.Padding(0);
            this.tabPopupMessage.SelectedFont = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabPopupMessage.SelectedTextColor = System.Drawing.SystemColors.ControlText;
            this.tabPopupMessage.Size = new System.Drawing.Size(121, 44);
            this.tabPopupMessage.Text = "Popup Message";
            this.tabPopupMessage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tabPopupMessage.ToolTipText = "Live Event Popup Message";
            // 
            // tabEMail
            // 
            this.tabEMail.Font = new System.Drawing.Font("Arial", 9F);
            this.tabEMail.HotTextColor = System.Drawing.SystemColors.ControlText;
            this.tabEMail.Image = global::IPSurveillance.Properties.Resources.EnvelopeHS;
            this.tabEMail.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tabEMail.IsSelected = false;
            this.tabEMail.Margin = new System.Windows.Forms.Padding(0);
            this.tabEMail.Name = "tabEMail";
            this.tabEMail.Padding = new System.Windows.Forms.Padding(0);
            this.tabEMail.SelectedFont = new System.Drawing.Font("Arial", 9F);
            this.tabEMail.SelectedTextColor = System.Drawing.SystemColors.ControlText;
            this.tabEMail.Size = new System.Drawing.Size(121, 44);
            this.tabEMail.Text = "E-mail Notice";
            this.tabEMail.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // frmEventNotification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(869, 504);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEventNotification";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Event Notification Settings";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAlarmNotification_KeyDown);
            this.Load += new System.EventHandler(this.frmAlarmNotification_Load);
            this.panel1.ResumeLayout(false);
            this.gbxGlobal.ResumeLayout(false);
            this.tabStripMenu.ResumeLayout(false);
            this.tabStripMenu.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		public frmEventNotification()
		{
			// InitializeRes must run after InitializeComponent, because it overwrites the
			// designer's literal captions with localized resource strings.
			InitializeComponent();

			InitializeRes();
		}

		private void InitializeRes()
		{
			this.tabChPrompt.Text = ISResource.frmEventNotificationI01;
			this.tabPopupMessage.Text = ISResource.frmEventNotificationI02;
			this.tabPopupMessage.ToolTipText = ISResource.frmEventNotificationI03;
			this.tabEMail.Text = ISResource.frmEventNotificationI04;
			this.Text = ISResource.frmEventNotificationI05;

			this.btnApply.Text = ISResource.commonWord_Apply;
			this.tbnCancel.Text = ISResource.commonWord_Cancel;
			this.btnOk.Text = ISResource.commonWord_OK;
		}

		/// <summary>
		/// Selecting the first tab makes the channel prompt panel visible and sized. Loading
		/// afterwards fills every panel, hidden ones included, so switching tabs later needs no
		/// reload.
		/// </summary>
		private void frmAlarmNotification_Load(object sender, EventArgs e)
		{
			SelectTabStrip(this.tabChPrompt);

			InitData();
		}

		private void InitData()
		{
			this.ucChPrompt.LoadData();
			this.ucEventPopup.LoadData();
			this.ucEmailNotice.LoadData();
		}

		/// <summary>
		/// Each panel decides for itself whether it has unsaved edits. Unchanged panels are
		/// skipped, so saving with no edits calls no SaveChanges.
		/// </summary>
		private void SaveData()
		{
			if(this.ucChPrompt.HasChanges == true)
			{
				this.ucChPrompt.SaveChanges();
			}

			if(this.ucEventPopup.HasChanges == true)
			{
				this.ucEventPopup.SaveChanges();
			}

			if(this.ucEmailNotice.HasChanges == true)
			{
				this.ucEmailNotice.SaveChanges();
			}
		}

		/// <summary>
		/// All three panels are hidden first, then only the matching one is shown and stretched to
		/// fill the group box at 720x428. A tab that matches none leaves the box empty. The group
		/// box title comes from the tab's tooltip text.
		/// </summary>
		private void SelectTabStrip(TabStripButton selectedTab)
		{
			this.gbxGlobal.Text = selectedTab.ToolTipText;

			this.ucChPrompt.Visible = false;
			this.ucEventPopup.Visible = false;
			this.ucEmailNotice.Visible = false;
			
			if(selectedTab.Equals(this.tabChPrompt) == true)
			{
				this.ucChPrompt.Visible = true;
				this.ucChPrompt.Location = new System.Drawing.Point(6, 21);
				this.ucChPrompt.Size = new System.Drawing.Size(720, 428);
			}
			else if(selectedTab.Equals(this.tabPopupMessage) == true)
			{
				this.ucEventPopup.Visible = true;
				this.ucEventPopup.Location = new System.Drawing.Point(6, 21);
				this.ucEventPopup.Size = new System.Drawing.Size(720, 428);
			}
			else if(selectedTab.Equals(this.tabEMail) == true)
			{
				this.ucEmailNotice.Visible = true;
				this.ucEmailNotice.Location = new System.Drawing.Point(6, 21);
				this.ucEmailNotice.Size = new System.Drawing.Size(720, 428);
			}
		}

		private void tabStripMenu_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
		{
			SelectTabStrip(e.SelectedTab);
		}

		/// <summary>
		/// KeyPreview lets the form see keys before the focused control. Down and Return move focus
		/// forward like Tab, Up moves it back like Shift+Tab, and Right is caught but does nothing.
		/// </summary>
		private void frmAlarmNotification_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Down :
					SendKeys.Send("{tab}");
					break;
				case Keys.Up :
					SendKeys.Send("+{tab}");
					break;
				case Keys.Return :
					SendKeys.Send("{tab}");
					break;
				case Keys.Right :
					break;
			}
		}

		/// <summary>
		/// Apply is only ever switched on here, so later changes leave it enabled until a save.
		/// </summary>
		private void ucChPrompt_onValueChanged(object sender, EventArgs e)
		{
			if(this.btnApply.Enabled == false)
			{
				this.btnApply.Enabled = true;
			}
		}

		private void ucEventPopup_onValueChanged(object sender, EventArgs e)
		{
			if(this.btnApply.Enabled == false)
			{
				this.btnApply.Enabled = true;
			}
		}

		private void ucEmailNotice_onValueChanged(object sender, EventArgs e)
		{
			if(this.btnApply.Enabled == false)
			{
				this.btnApply.Enabled = true;
			}
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			SaveData();
			// Disabled again so Apply becomes available only after a new edit.
			this.btnApply.Enabled = false;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// The dialog closes through btnOk's DialogResult after this handler returns, so the
			// save finishes before the caller sees OK.
			SaveData();
		}
    }
}
