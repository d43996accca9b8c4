/*
 * Runs a fixed-size modal dialog that collects AVI export settings for one recorded segment: a
 * target file path, a frame rate limited to 1–30 and an audio flag. The constructor checks the
 * default file name, fills in the path and subscribes to the file-deletion callback of the
 * channel's NetRecWriter, when one exists. Load clamps the caller's reference rate into the
 * spinner's range. The picture box opens a save dialog that checks any newly chosen path, and
 * Accept keeps the dialog open until the path is rooted. If the segment being exported is deleted
 * while the dialog is open, the dialog closes itself, and Closing removes the subscription.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using IPSurveillance.Disk;
using static IPSurveillance.Disk.DevicesRecorder;


namespace IPSurveillance.Forms
{
	/// <summary>
	/// Callers read FilePath, FrameRate and IncludeAudio after the dialog returns OK.
	/// </summary>
	public class frmExportAviOptions : System.Windows.Forms.Form
	{
        /// <summary>
        /// The caller's suggested frame rate, taken as is and clamped in Load before it reaches the
        /// spinner.
        /// </summary>
        private int m_RefFrameRate;
        /// <summary>
        /// Together with m_SegmentID, this identifies the recording. Both are compared against each
        /// deletion event's arguments.
        /// </summary>
        private int m_ChannelID;
        private ushort m_SegmentID;
        /// <summary>
        /// The writer this form is currently subscribed to, or null when there is no subscription.
        /// RemoveNetRecorder relies on this to know whether to detach.
        /// </summary>
        private NetRecWriter nrw;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox picSelPath;
        private System.Windows.Forms.TextBox txtAviPath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnAccept;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.NumericUpDown numFrameRate;
        private System.Windows.Forms.CheckBox chkIncludeAudio;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// initialize export avi options form
        /// </summary>
        /// <param name="channelID">channel ID</param>
        /// <param name="segmentID">segment ID</param>
        /// <param name="refFrameRate">reference frame rate</param>
        /// <param name="initDirectory">initial directory</param>
        /// <param name="defAviFileName">initial file name</param>
        public frmExportAviOptions(int channelID, ushort segmentID, int refFrameRate, string initDirectory, string defAviFileName)
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, because it assigns text to controls created there.
            this.InitializeRes();

            // This runs after InitializeComponent, so the form uses no automatic scaling and keeps
            // the designer's fixed pixel layout.
            this.AutoScaleMode = AutoScaleMode.None;

            // check arguments
            if (!defAviFileName.ToLower().EndsWith(".avi"))
            {
                // The extension test ignores case, so "Cam1.AVI" passes. A null name fails
                // earlier, at ToLower, with a NullReferenceException.
                throw new ArgumentException(defAviFileName + " is an incorrect avi file name.");
            }

            this.m_RefFrameRate = refFrameRate;
            this.m_ChannelID = channelID;
            this.m_SegmentID = segmentID;

            // export file path
            this.txtAviPath.Text = Path.Combine(initDirectory, defAviFileName);

            // Subscribing comes last, so a constructor that throws on a bad file name never leaves
            // a handler registered with the writer.
            this.SetNetRecorder(channelID);
        }

        /// <summary>
        /// Initialize resources info
        /// </summary>
        private void InitializeRes()
        {
            // The resource strings replace the English defaults that the designer code sets.
            label1.Text = ISResource.ExportPath01;
            chkIncludeAudio.Text = ISResource.frmExportAviOptionsI01;
            label2.Text = ISResource.frmExportAviOptionsI02;

            this.Text = ISResource.frmExportAviOptionsI05;
            this.btnAccept.Text = ISResource.commonWord_Accept;
            this.btnCancel.Text = ISResource.commonWord_Cancel;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here. The writer subscription is removed in
			// the Closing handler.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExportAviOptions));
            this.label1 = new System.Windows.Forms.Label();
            this.picSelPath = new System.Windows.Forms.PictureBox();
            this.txtAviPath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnAccept = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.numFrameRate = new System.Windows.Forms.NumericUpDown();
            this.chkIncludeAudio = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.picSelPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFrameRate)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(149, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "File Path :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // picSelPath
            // 
            this.picSelPath.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSelPath.Image = ((System.Drawing.Image)(resources.GetObject("picSelPath.Image")));
            this.picSelPath.Location = new System.Drawing.Point(456, 18);
            this.picSelPath.Name = "picSelPath";
            this.picSelPath.Size = new System.Drawing.Size(20, 19);
            this.picSelPath.TabIndex = 50;
            this.picSelPath.TabStop = false;
            this.picSelPath.MouseLeave += new System.EventHandler(this.picSelPath_MouseLeave);
            this.picSelPath.Click += new System.EventHandler(this.picSelPath_Click);
            this.picSelPath.MouseHover += new System.EventHandler(this.picSelPath_MouseHover);
            // 
            // txtAviPath
            // 
            this.txtAviPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAviPath.Enabled = false;
            this.txtAviPath.ForeColor = System.Drawing.Color.Gray;
            this.txtAviPath.Location = new System.Drawing.Point(176, 15);
            this.txtAviPath.Name = "txtAviPath";
            this.txtAviPath.ReadOnly = true;
            this.txtAviPath.Size = new System.Drawing.Size(272, 21);
            this.txtAviPath.TabIndex = 51;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(2, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(159, 23);
            this.label2.TabIndex = 53;
            this.label2.Text = "Frame Per Second:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnAccept
            // 
            this.btnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAccept.Location = new System.Drawing.Point(160, 95);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(95, 24);
            this.btnAccept.TabIndex = 54;
            this.btnAccept.Text = "&Accept";
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(270, 95);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 24);
            this.btnCancel.TabIndex = 55;
            this.btnCancel.Text = "&Cancel";
            // 
            // numFrameRate
            // 
            this.numFrameRate.Location = new System.Drawing.Point(176, 51);
            this.numFrameRate.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numFrameRate.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numFrameRate.Name = "numFrameRate";
            this.numFrameRate.Size = new System.Drawing.Size(40, 21);
            this.numFrameRate.TabIndex = 58;
            this.numFrameRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numFrameRate.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // chkIncludeAudio
            // 
            this.chkIncludeAudio.AutoSize = true;
            this.chkIncludeAudio.Checked = true;
            this.chkIncludeAudio.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeAudio.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.chkIncludeAudio.Location = new System.Drawing.Point(270, 53);
            this.chkIncludeAudio.Name = "chkIncludeAudio";
            this.chkIncludeAudio.Size = new System.Drawing.Size(102, 19);
            this.chkIncludeAudio.TabIndex = 59;
            this.chkIncludeAudio.Text = "Include Audio";
            this.chkIncludeAudio.UseVisualStyleBackColor = true;
            // 
            // frmExportAviOptions
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(520, 128);
            this.Controls.Add(this.chkIncludeAudio);
            this.Controls.Add(this.numFrameRate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtAviPath);
            this.Controls.Add(this.picSelPath);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExportAviOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export to AVI file";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmExportAviOptions_Closing);
            this.Load += new System.EventHandler(this.frmExportAviOptions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picSelPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFrameRate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void frmExportAviOptions_Load(object sender, EventArgs e)
        {
            if (this.txtAviPath.Text == "")
            {
                // An empty path marks the result as Cancel, so callers don't get OK with no file
                // to write.
                this.DialogResult = DialogResult.Cancel;
            }

            // set frame rate
            if ((decimal)this.m_RefFrameRate > this.numFrameRate.Maximum)
            {
                // Assigning a NumericUpDown value outside Minimum..Maximum throws, so the value is
                // clamped first. For example, 60 becomes 30, 0 becomes 1 and 25 stays 25.
                this.m_RefFrameRate = (int)numFrameRate.Maximum;
            }
            if ((decimal)this.m_RefFrameRate < this.numFrameRate.Minimum)
            {
                this.m_RefFrameRate = (int)numFrameRate.Minimum;
            }
            // The clamped value is also kept in m_RefFrameRate, so the field and the spinner
            // agree.
            this.numFrameRate.Value = this.m_RefFrameRate;
        }

        private void frmExportAviOptions_Closing(object sender, CancelEventArgs e)
        {
            // Unsubscribing on close stops the writer from keeping this form alive and calling
            // into it after it is gone.
            this.RemoveNetRecorder();
        }

        #region select avi file path
        private void picSelPath_MouseHover(object sender, EventArgs e)
        {
            picSelPath.BorderStyle = BorderStyle.FixedSingle;
            // Pumps pending messages so that the border change repaints immediately.
            Application.DoEvents();
        }
        private void picSelPath_MouseLeave(object sender, EventArgs e)
        {
            picSelPath.BorderStyle = BorderStyle.None;
            Application.DoEvents();
        }
        private void picSelPath_Click(object sender, System.EventArgs e)
        {
            this.SelAviFile();
        }
        /// <summary>
        /// Opens a save dialog seeded from the current path and replaces the path only when the
        /// chosen file passes both checks below.
        /// </summary>
        private void SelAviFile()
        {
            try
            {
                // The folder is created so that InitialDirectory points at a real directory. If
                // creation fails, the error is only shown and the file dialog still opens.
                if (!Directory.Exists(Path.GetDirectoryName(this.txtAviPath.Text)))
                {
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(this.txtAviPath.Text));
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

				SaveFileDialog sfdlg=new SaveFileDialog();
                sfdlg.Filter = "Videos (*.avi)|*.avi";
				// RestoreDirectory puts the process's current directory back after the dialog
				// closes, so browsing doesn't change where relative paths resolve.
				sfdlg.RestoreDirectory=true;
				// For example, "D:\Exports\cam1.avi" opens in "D:\Exports" with "cam1.avi" already
				// in the name box.
				sfdlg.FileName=Path.GetFileName(this.txtAviPath.Text);
				sfdlg.InitialDirectory = Path.GetDirectoryName(this.txtAviPath.Text);

				if(sfdlg.ShowDialog(this)==DialogResult.OK)
				{
                    // A length of 4 or less means nothing comes before ".avi", so a bare ".avi" is
                    // rejected.
                    if (sfdlg.FileName.Length <= 4 || !sfdlg.FileName.ToLower().EndsWith(".avi"))
                    {
                        MessageBox.Show(ISResource.frmExportAviOptionsU01, ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    else if (!RecDiskInfo.IsLogicalDevice(Path.GetFullPath(sfdlg.FileName)))
                    {
                        MessageBox.Show(ISResource.ExportPath02, ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
					else
					{
						// This is the only place after construction where the read-only, disabled
						// text box changes.
						this.txtAviPath.Text = sfdlg.FileName;
					}
				}
			}
			catch(Exception exp)
			{
                // Any other failure, such as a malformed path during parsing, is reported, and the
                // text box keeps its earlier value.
                MessageBox.Show(exp.Message);
			}

        }
        #endregion

        private void btnAccept_Click(object sender, EventArgs e)
        {
            // A relative path such as "cam1.avi" fails this test, while "C:\Video\cam1.avi"
            // passes.
            if (!Path.IsPathRooted(this.txtAviPath.Text))
            {
                // btnAccept carries DialogResult.OK, so resetting it to None here keeps the dialog
                // open while the path is not rooted.
                this.DialogResult = DialogResult.None;
            }
        }

        #region Net Recorder Write Handler
        /// <summary>
        /// Looks up the writer for the channel. When the channel has no writer, nrw stays null and
        /// no deletion can close the dialog.
        /// </summary>
        private void SetNetRecorder(int channelID)
        {
            // Detach first so a repeated call never leaves the handler registered twice, or still
            // attached to an earlier writer.
            this.RemoveNetRecorder();
            // add net recorder to delete rec file delegate
            if (IPSurveillance.Disk.DevicesRecorder.NetRecWriterCollection.ContainsKey(channelID))
            {
                nrw = IPSurveillance.Disk.DevicesRecorder.NetRecWriterCollection[channelID];
                // From here on, the writer calls back into this form whenever it deletes a
                // recording file.
                nrw.AddOnRecFileDeleting(new NetRecWriter.RecFileDeletingCallBack(nrw_onRecFileDeleting));
            }
        }

        private void RemoveNetRecorder()
        {
            // remove net recorder to delete rec file delegate
            if (nrw != null)
            {
                // A new delegate instance works for removal because delegates compare equal by
                // target and method.
                nrw.RemoveOnRecFileDeleting(new NetRecWriter.RecFileDeletingCallBack(nrw_onRecFileDeleting));
                // Clearing the field makes a second call, such as one from Closing after an
                // earlier removal, do nothing.
                nrw = null;
            }
        }

        private void nrw_onRecFileDeleting(object sender, NetRecWriter.RecFileDeletingEventArgs e)
        {
            // The deleting event can arrive on a thread other than the UI thread. Invoke re-runs
            // this handler on the UI thread, because Close must not be called from a worker
            // thread.
            if (this.InvokeRequired)
            {
                // Invoke blocks the calling thread until the handler has finished on the UI
                // thread.
                this.Invoke(new NetRecWriter.RecFileDeletingCallBack(nrw_onRecFileDeleting), new object[] { sender, e });
                return;
            }

            // Only the deletion of the exact recording being exported closes the dialog. A
            // deletion on the same channel with another segment is ignored.
            if (this.m_ChannelID == e.ChannelID &&
                this.m_SegmentID == e.SegmentID)
            {
                // Close raises Closing, which removes this handler from the writer.
                this.Close();
            }
        }
        #endregion

        /// <summary>
        /// The path the user ends with: the constructor's default, or the last file picked in the
        /// save dialog.
        /// </summary>
        public string FilePath
        {
            get
            {
                return this.txtAviPath.Text;
            }
        }
        /// <summary>
        /// Always between 1 and 30, because the spinner's Minimum and Maximum hold it there.
        /// </summary>
        public int FrameRate
        {
            get
            {
                // Minimum and Maximum are whole numbers with no decimal places, so the cast loses
                // nothing.
                return (int)numFrameRate.Value;
            }
        }
        /// <summary>
        /// Checked by default in the designer, so audio is included unless the user clears it.
        /// </summary>
        public bool IncludeAudio
        {
            get
            {
                return chkIncludeAudio.Checked;
            }
        }
	}
}
