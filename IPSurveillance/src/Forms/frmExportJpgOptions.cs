/*
 * Modal dialog that collects a target folder and three overlay options (date/time, title, alarm)
 * for a JPG export; the caller reads them through the read-only properties. It closes with Cancel
 * on load when no initial folder is given, and it stays open on Accept while the path is not
 * rooted. While it is open, it listens to the channel's recorder writer and closes itself if the
 * files of its channel and segment are about to be deleted.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using IPSurveillance.Utils;
using IPSurveillance.Export;
using IPSurveillance.Disk;
using static IPSurveillance.Disk.DevicesRecorder;

namespace IPSurveillance.Forms
{
	public class frmExportJpgOptions : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared recorder writer for the channel; it stays null when the collection has no entry
		/// for that channel.
		/// </summary>
		private NetRecWriter nrw;
		private int m_ChannelID;
		private UInt16 m_SegmentID;

		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.CheckBox chkAlarm;
		private System.Windows.Forms.CheckBox chkTitle;
		private System.Windows.Forms.CheckBox chkDateTime;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.PictureBox picSelPath;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtJpgPath;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmExportJpgOptions(int channelID, UInt16 segmentID, string initDirectory)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeRes();
			this.AutoScaleMode = AutoScaleMode.None;

			m_ChannelID = channelID;
			m_SegmentID = segmentID;
			// Subscribes to file-deletion notices so that the dialog can close if its segment
			// disappears.
			SetNetRecorder(channelID);

			// The text box is disabled and read-only, so this value and the folder browser are the
			// only ways to set the path.
			txtJpgPath.Text = initDirectory;
		}
		private void InitializeRes() {
			this.Text = ISResource.frmExportJpgOptionsI01;
			label1.Text = ISResource.frmExportJpgOptionsI02;
			label3.Text = ISResource.ExportIncText;
			chkDateTime.Text = ISResource.ExportInc01;
			chkTitle.Text = ISResource.ExportInc02;
			chkAlarm.Text = ISResource.ExportInc03;
			btnCancel.Text = ISResource.commonWord_Cancel;
			btnAccept.Text = ISResource.commonWord_Accept;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExportJpgOptions));
			this.panel2 = new System.Windows.Forms.Panel();
			this.chkAlarm = new System.Windows.Forms.CheckBox();
			this.chkTitle = new System.Windows.Forms.CheckBox();
			this.chkDateTime = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnAccept = new System.Windows.Forms.Button();
			this.txtJpgPath = new System.Windows.Forms.TextBox();
			this.picSelPath = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picSelPath)).BeginInit();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.chkAlarm);
			this.panel2.Controls.Add(this.chkTitle);
			this.panel2.Controls.Add(this.chkDateTime);
			this.panel2.Location = new System.Drawing.Point(132, 38);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(340, 32);
			this.panel2.TabIndex = 67;
			// 
			// chkAlarm
			// 
			this.chkAlarm.Location = new System.Drawing.Point(219, 5);
			this.chkAlarm.Name = "chkAlarm";
			this.chkAlarm.Size = new System.Drawing.Size(88, 24);
			this.chkAlarm.TabIndex = 2;
			this.chkAlarm.Text = "Alarm";
			// 
			// chkTitle
			// 
			this.chkTitle.Location = new System.Drawing.Point(129, 5);
			this.chkTitle.Name = "chkTitle";
			this.chkTitle.Size = new System.Drawing.Size(81, 24);
			this.chkTitle.TabIndex = 1;
			this.chkTitle.Text = "Title";
			// 
			// chkDateTime
			// 
			this.chkDateTime.Location = new System.Drawing.Point(2, 5);
			this.chkDateTime.Name = "chkDateTime";
			this.chkDateTime.Size = new System.Drawing.Size(160, 24);
			this.chkDateTime.TabIndex = 0;
			this.chkDateTime.Text = "Date and Time";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(11, 47);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(117, 23);
			this.label3.TabIndex = 66;
			this.label3.Text = "Include:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(272, 85);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(95, 23);
			this.btnCancel.TabIndex = 65;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnAccept
			// 
			this.btnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnAccept.Location = new System.Drawing.Point(157, 85);
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.Size = new System.Drawing.Size(95, 23);
			this.btnAccept.TabIndex = 64;
			this.btnAccept.Text = "&Accept";
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			// 
			// txtJpgPath
			// 
			this.txtJpgPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtJpgPath.Enabled = false;
			this.txtJpgPath.ForeColor = System.Drawing.Color.Gray;
			this.txtJpgPath.Location = new System.Drawing.Point(134, 10);
			this.txtJpgPath.Name = "txtJpgPath";
			this.txtJpgPath.ReadOnly = true;
			this.txtJpgPath.Size = new System.Drawing.Size(272, 21);
			this.txtJpgPath.TabIndex = 63;
			// 
			// picSelPath
			// 
			this.picSelPath.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picSelPath.Image = ((System.Drawing.Image)(resources.GetObject("picSelPath.Image")));
			this.picSelPath.Location = new System.Drawing.Point(414, 10);
			this.picSelPath.Name = "picSelPath";
			this.picSelPath.Size = new System.Drawing.Size(20, 19);
			this.picSelPath.TabIndex = 62;
			this.picSelPath.TabStop = false;
			this.picSelPath.MouseLeave += new System.EventHandler(this.picSelPath_MouseLeave);
			this.picSelPath.Click += new System.EventHandler(this.picSelPath_Click);
			this.picSelPath.MouseHover += new System.EventHandler(this.picSelPath_MouseHover);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 23);
			this.label1.TabIndex = 61;
			this.label1.Text = "File Path:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// frmExportJpgOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(520, 112);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnAccept);
			this.Controls.Add(this.txtJpgPath);
			this.Controls.Add(this.picSelPath);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Arial", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmExportJpgOptions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Export to Jpg Files";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmExportJpgOptions_Closing);
			this.Load += new System.EventHandler(this.frmExportJpgOptions_Load);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picSelPath)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Win Event Handler
		/// <summary>
		/// Unsubscribes so that the writer holds no handler on this closed dialog.
		/// </summary>
		private void frmExportJpgOptions_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			RemoveNetRecorder();
		}

		/// <summary>
		/// Hover and leave toggle a border on the folder icon as a visual cue.
		/// </summary>
		private void picSelPath_MouseHover(object sender, System.EventArgs e)
		{
			picSelPath.BorderStyle = BorderStyle.FixedSingle;
			Application.DoEvents();	
		}

		private void picSelPath_MouseLeave(object sender, System.EventArgs e)
		{
			picSelPath.BorderStyle = BorderStyle.None;	
			Application.DoEvents();
		}

		private void picSelPath_Click(object sender, System.EventArgs e)
		{
			ShowFolder();
		}

		/// <summary>
		/// Creates the current folder when it is missing so that the browser can preselect it. A
		/// creation error is shown, and the browser still opens. A chosen folder that
		/// RecDiskInfo.IsLogicalDevice rejects leaves the path unchanged.
		/// </summary>
		private void ShowFolder()
		{
			if(!Directory.Exists(txtJpgPath.Text)) {
				try {
					Directory.CreateDirectory(txtJpgPath.Text);
				}
				catch(Exception ex) {
					MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			FolderBrowserDialog objFolderBrowserDialog = new FolderBrowserDialog();
			objFolderBrowserDialog.Description = ISResource.frmExportJpgOptionsU01;
			objFolderBrowserDialog.SelectedPath = txtJpgPath.Text;

			DialogResult objDialogResult = objFolderBrowserDialog.ShowDialog();

			if (objDialogResult == DialogResult.OK) {
				if(!RecDiskInfo.IsLogicalDevice(objFolderBrowserDialog.SelectedPath)) {
					MessageBox.Show(ISResource.ExportPath02, ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				txtJpgPath.Text = objFolderBrowserDialog.SelectedPath;
			}
		}

		/// <summary>
		/// Setting DialogResult during Load closes the modal dialog with Cancel before the user can
		/// act when no initial folder was given.
		/// </summary>
		private void frmExportJpgOptions_Load(object sender, System.EventArgs e)
		{
			if(txtJpgPath.Text == "") {
				this.DialogResult = DialogResult.Cancel;
			}
		}
		/// <summary>
		/// btnAccept carries DialogResult.OK. Resetting it to None keeps the dialog open for a path
		/// that is not rooted, such as "exports", whereas "C:\exports" closes it.
		/// </summary>
		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			if(!Path.IsPathRooted(txtJpgPath.Text))
				this.DialogResult = DialogResult.None;
		}
		#endregion

		#region Recorder Event Functions
		private void SetNetRecorder(int channelID)
		{
			RemoveNetRecorder();
			if (NetRecWriterCollection.ContainsKey(channelID)) {
				nrw = NetRecWriterCollection[channelID];
                nrw.AddOnRecFileDeleting(new NetRecWriter.RecFileDeletingCallBack(nrw_onRecFileDeleting));
			}			
		}
		private void RemoveNetRecorder()
		{
			if (nrw != null) {
                nrw.RemoveOnRecFileDeleting(new NetRecWriter.RecFileDeletingCallBack(nrw_onRecFileDeleting));
				nrw = null;
			}			
		}
		/// <summary>
		/// Marshals to the UI thread, then closes the dialog only for the matching channel and
		/// segment. The caller then sees a result other than OK.
		/// </summary>
		private void nrw_onRecFileDeleting(Object sender, NetRecWriter.RecFileDeletingEventArgs e)
		{
			if (this.InvokeRequired) {
                NetRecWriter.RecFileDeletingCallBack d = new NetRecWriter.RecFileDeletingCallBack(nrw_onRecFileDeleting);
				this.Invoke(d, new object[] {sender, e});
			}
			else {
				if (m_ChannelID == e.ChannelID && m_SegmentID == e.SegmentID) {
					this.Close();
				}
			}
		}
		#endregion
		#region Properties
			/// <summary>
			/// Read after the dialog returns; the values come straight from the controls.
			/// </summary>
			public string FilePath {
				get {
					return txtJpgPath.Text;
				}
			}
			public bool MarkDateTime {
				get {
					return chkDateTime.Checked;
				}
			}
			public bool MarkTitle {
				get {
					return chkTitle.Checked;
				}
			}
			public bool MarkAlarm {
				get {
					return chkAlarm.Checked;
				}
			}
		#endregion

	}
}
