/*
 * Shows the live progress of an AVI export and keeps a log of its start, completion and error
 * messages. The constructor starts an ExportAvi run asynchronously and subscribes to its events.
 * Those events can arrive on another thread, so each handler re-invokes itself on the UI thread
 * before it touches controls. A Cancel click only sets a flag, and the next output event hands
 * that flag back to the exporter. The form also watches the channel's shared recorder writer and
 * requests cancellation when the segment being exported is about to be deleted.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using IPSurveillance.Utils;
using IPSurveillance.Export;
using IPSurveillance.Disk;
using static IPSurveillance.Disk.DevicesRecorder;

namespace IPSurveillance.Forms
{
	public class frmExportAviProgress : System.Windows.Forms.Form
	{
		/// <summary>
		/// Progress-bar values are offsets from this ID, so a range such as 100..149 maps to 0..49.
		/// </summary>
		private UInt32 m_StartRecordID;	
		private UInt32 m_EndRecordID;
		/// <summary>
		/// Inclusive count of records, shown as the total in the progress text; for example, 149 -
		/// 100 + 1 = 50.
		/// </summary>
		private UInt32 m_RecordCount;

		private ExportAvi objExportAvi;
		/// <summary>
		/// Set on the UI thread by Cancel or by a pending deletion, and read by the output handler,
		/// which passes it to the exporter.
		/// </summary>
		private bool cancel;
		/// <summary>
		/// Handle of the running export; the deletion handler checks IsCompleted so that a finished
		/// export is not cancelled.
		/// </summary>
		private IAsyncResult ar;

		/// <summary>
		/// Recorder writer for this channel, taken from the shared collection; null when that
		/// channel has no writer.
		/// </summary>
		private NetRecWriter nrw;
		private int m_ChannelID;
		private UInt16 m_SegmentID;

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ListBox lstExportHistory;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label lblDesc;
		private System.Windows.Forms.Button btnDetial;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ProgressBar progressBar1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmExportAviProgress(string recordPath, int channelID, UInt16 segmentID, UInt32 startRecordID, UInt32 endRecordID, UInt32 firstSessionStartRecordID, string aviFilePath, int frameRate, bool includeAudio)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeRes();
			this.AutoScaleMode = AutoScaleMode.None;
			m_StartRecordID = startRecordID;
			m_EndRecordID = endRecordID;
			// Unsigned arithmetic; this assumes endRecordID is not below startRecordID.
			m_RecordCount = m_EndRecordID - m_StartRecordID + 1;

			progressBar1.Minimum = 0;
			// The bar works in offsets from the start ID, so Maximum is end minus start and
			// Minimum comes out as 0.
			progressBar1.Maximum = GetInt32ValueFromRecordID(m_EndRecordID);
			progressBar1.Minimum = GetInt32ValueFromRecordID(m_StartRecordID);
			progressBar1.Value = progressBar1.Minimum;

			btnClose.Visible = false;
			btnCancel.Visible = true;

			objExportAvi = new ExportAvi(recordPath, channelID, segmentID, startRecordID, endRecordID, firstSessionStartRecordID);
			objExportAvi.AddOnExportAviStarted(new ExportAviStartedEventHandler(this.objExportAvi_onExportAviStarted));
			objExportAvi.AddOnExportAviCompleted(new ExportAviCompletedEventHandler(this.objExportAvi_onExportAviCompleted));
			objExportAvi.AddOnExportAviError(new ExportAviErrorEventHandler(this.objExportAvi_onExportAviError));
			objExportAvi.AddOnExportAviOutput(new ExportAviOutputEventHandler(this.objExportAvi_onExportAviOutput));

			// The window handle is created here, on the UI thread, so events from the export can be
			// marshalled back even before the form is shown.
			IntPtr formHandle = this.Handle;
			ar = objExportAvi.BeginExport(aviFilePath, frameRate, includeAudio, new AsyncCallback(this.EndExport), null);
			cancel = false;
			// Starts collapsed, with the history list hidden; btnDetial_Click toggles the height
			// by the same amount.
			this.Height = this.Height - lstExportHistory.Height - 10;

			m_ChannelID = channelID;
			m_SegmentID = segmentID;
			SetNetRecorder(channelID);
                 		
		}
		private void InitializeRes() {
			lblDesc.Text = ISResource.commonWord_Export;
			btnDetial.Text = ISResource.commonWord_Detail;
			btnClose.Text = ISResource.commonWord_Close;
			btnCancel.Text = ISResource.commonWord_Cancel;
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
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblDesc = new System.Windows.Forms.Label();
			this.lstExportHistory = new System.Windows.Forms.ListBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnDetial = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(319, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(95, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblDesc
			// 
			this.lblDesc.Location = new System.Drawing.Point(6, 41);
			this.lblDesc.Name = "lblDesc";
			this.lblDesc.Size = new System.Drawing.Size(310, 23);
			this.lblDesc.TabIndex = 2;
			this.lblDesc.Text = "Export";
			// 
			// lstExportHistory
			// 
			this.lstExportHistory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lstExportHistory.HorizontalScrollbar = true;
			this.lstExportHistory.ItemHeight = 15;
			this.lstExportHistory.Location = new System.Drawing.Point(6, 66);
			this.lstExportHistory.Name = "lstExportHistory";
			this.lstExportHistory.Size = new System.Drawing.Size(408, 227);
			this.lstExportHistory.TabIndex = 5;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(318, 6);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(95, 23);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnDetial
			// 
			this.btnDetial.Location = new System.Drawing.Point(319, 39);
			this.btnDetial.Name = "btnDetial";
			this.btnDetial.Size = new System.Drawing.Size(95, 23);
			this.btnDetial.TabIndex = 7;
			this.btnDetial.Text = "Detail";
			this.btnDetial.Click += new System.EventHandler(this.btnDetial_Click);
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.progressBar1);
			this.panel1.Controls.Add(this.lblDesc);
			this.panel1.Controls.Add(this.btnDetial);
			this.panel1.Controls.Add(this.lstExportHistory);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnClose);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(424, 304);
			this.panel1.TabIndex = 8;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(6, 4);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(310, 29);
			this.progressBar1.TabIndex = 8;
			this.progressBar1.Value = 30;
			// 
			// frmExportAviProgress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(424, 304);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmExportAviProgress";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmExportAviProgress";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmExportAviProgress_Closing);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	
		#region win function
		/// <summary>
		/// Converts an absolute record ID to its progress-bar offset by subtracting the start ID;
		/// it expects recordID to be at least m_StartRecordID.
		/// </summary>
		private Int32 GetInt32ValueFromRecordID(UInt32 recordID)
		{
			return (Int32)(recordID - m_StartRecordID);
		}
		private UInt32 GetRecordIDFromInt32Value(Int32 Int32Value)
		{
			return (UInt32)(Int32Value + m_StartRecordID);
		}
		/// <summary>
		/// Unsubscribes from the writer so that it stops calling into this form once the form has
		/// closed.
		/// </summary>
		private void frmExportAviProgress_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			RemoveNetRecorder();
		}
		#endregion

		#region Export Event Handler
		/// <summary>
		/// Runs as the async callback, which is not necessarily on the UI thread, so the button
		/// swap is posted to the UI thread with BeginInvoke.
		/// </summary>
		private void EndExport(IAsyncResult result)
		{
			objExportAvi.EndExport(result);
			MethodInvoker d = new MethodInvoker(this.CompletedUI);
			BeginInvoke(d);
		}
		/// <summary>
		/// Replaces Cancel with Close once the export has ended, whether it succeeded, failed or
		/// was cancelled.
		/// </summary>
		private void CompletedUI()
		{
			btnClose.Visible = true;
			btnCancel.Visible = false;
		}
		/// <summary>
		/// 此处定义事件处理函式
		/// </summary>
		private void objExportAvi_onExportAviStarted(object sender, ExportAviStartedEventArgs e)
		{
			string str;
			// Invoke is synchronous, so the export thread waits until the log lines have been
			// added.
			if (this.InvokeRequired) {
				ExportAviStartedEventHandler d = new ExportAviStartedEventHandler(this.objExportAvi_onExportAviStarted);
				this.Invoke(d, new object[] {sender, e});
			}
			else {
				str = ISResource.ExportPrgMsg01;
				lblDesc.Text = str;
				str = ISResource.ExportPrgMsg02 + " " + e.ExportFileName;
				lstExportHistory.Items.Add(str);

				str = ISResource.ExportPrgMsg03 + " " + e.StartDateTime.ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString);
				lstExportHistory.Items.Add(str);

				Size sizeTem = e.ExportImageSize;
				str = ISResource.ExportPrgMsg04 + " " + sizeTem.Width + "," + sizeTem.Height;
				lstExportHistory.Items.Add(str);

				str = "";
				lstExportHistory.Items.Add(str);
			}
		}
		private void objExportAvi_onExportAviCompleted(object sender, ExportAviCompletedEventArgs e)
		{
			string str;
			if (this.InvokeRequired) {
				ExportAviCompletedEventHandler d = new ExportAviCompletedEventHandler(this.objExportAvi_onExportAviCompleted);
				this.Invoke(d, new object[] {sender, e});
			}
			else {
				// Moves the bar to the last record written before showing the result.
				progressBar1.Value = GetInt32ValueFromRecordID(e.OutputRecordID);
				str = ISResource.ExportPrgMsg05;
				lblDesc.Text = str;

				str = ISResource.ExportPrgMsg05 + ": " + e.CompletedFileName;
				lstExportHistory.Items.Add(str);

				str = ISResource.ExportPrgMsg06 + " " + e.EndDateTime.ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString);
				lstExportHistory.Items.Add(str);

				str = ISResource.ExportPrgMsg07 + " " + e.ExportResult.ToString();
				lstExportHistory.Items.Add(str);
				
				str = "";
				lstExportHistory.Items.Add(str);

				// Called only while the channel's writer is still recording.
				if (nrw != null && nrw.IsRecording) {
					nrw.ReleaseAllFileOK();
				}
			}

		}
		private void objExportAvi_onExportAviError(object sender, ExportAviErrorEventArgs e)
		{
			string str;
			if (this.InvokeRequired) {
				ExportAviErrorEventHandler d = new ExportAviErrorEventHandler(this.objExportAvi_onExportAviError);
				this.Invoke(d, new object[] {sender, e});
			}
			else {
				// Shows how far the export got when the error was raised.
				progressBar1.Value = GetInt32ValueFromRecordID(e.OutputRecordID);
				str = ISResource.ExportPrgMsg08 + e.Message;
				lblDesc.Text = str;

				lstExportHistory.Items.Add(str);

				str = ISResource.ExportPrgMsg09 + " " + e.ErrorDateTime.ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString);
				lstExportHistory.Items.Add(str);
				
				str = "";
				lstExportHistory.Items.Add(str);
			}
		}
		private void objExportAvi_onExportAviOutput(object sender, ExportAviOutputEventArgs e)
		{
			// Invoke blocks the caller until the UI-thread run returns, so the e.Cancel set below
			// is visible to the exporter once Invoke returns.
			if (this.InvokeRequired) {
				ExportAviOutputEventHandler d = new ExportAviOutputEventHandler(this.objExportAvi_onExportAviOutput);
				this.Invoke(d, new object[] {sender, e});
			}
			else {
				// The label uses a 1-based position; for example, with a start of 100 and an
				// output of 100, it shows 1 of 50.
				progressBar1.Value = GetInt32ValueFromRecordID(e.OutputRecordID);
				e.Cancel = cancel;
				lblDesc.Text = string.Format(ISResource.ExportPrgMsg13, Convert.ToString(e.OutputRecordID - m_StartRecordID + 1), m_RecordCount.ToString());
			}
		}
		#endregion
		#region Export Control Event Handler
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Only raises the flag; the export stops at the next output event that reads it.
			cancel = true;
		}
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		private void btnDetial_Click(object sender, System.EventArgs e)
		{
			// A height smaller than the list means the list is hidden, so the form grows to show
			// it; otherwise it shrinks back.
			if(this.Height < lstExportHistory.Height) {
				this.Height = this.Height + lstExportHistory.Height + 10;
			}
			else {
				this.Height = this.Height - lstExportHistory.Height - 10;
			}
		}
		#endregion
		#region Recorder Event Functions
		/// <summary>
		/// Detaches any earlier writer first so that the form never stays subscribed to two
		/// writers.
		/// </summary>
		private void SetNetRecorder(int channelID)
		{
			RemoveNetRecorder();
			if (NetRecWriterCollection.ContainsKey(channelID)) {
				nrw = NetRecWriterCollection[channelID];
                nrw.AddOnRecFileDeleting(new NetRecWriter.RecFileDeletingCallBack(this.nrw_onRecFileDeleting));
			}			
		}
		private void RemoveNetRecorder()
		{
			if (nrw != null) {
                // A new delegate to the same method on this form compares equal to the one that
                // was added, so it names the same subscription.
                nrw.RemoveOnRecFileDeleting(new NetRecWriter.RecFileDeletingCallBack(this.nrw_onRecFileDeleting));
				nrw = null;
			}			
		}
		/// <summary>
		/// Raised by the writer before it deletes recording files; the synchronous Invoke makes
		/// sure the flags are set before the writer continues.
		/// </summary>
		private void nrw_onRecFileDeleting(Object sender, NetRecWriter.RecFileDeletingEventArgs e)
		{
			if (this.InvokeRequired) {
				NetRecWriter.RecFileDeletingCallBack d = new NetRecWriter.RecFileDeletingCallBack(this.nrw_onRecFileDeleting);
				this.Invoke(d, new object[] {sender, e});
			}
			else {
				// Acts only for the exported channel and segment while the export is still
				// running. It marks the deletion as blocked by unfinished work and queues
				// cancellation for the next output event.
				if (m_ChannelID == e.ChannelID && m_SegmentID == e.SegmentID && objExportAvi != null && !ar.IsCompleted) {
					cancel = true;
					e.HaveAnyProcessUncompleted = true;
					string str = ISResource.ExportPrgMsg10;
					lblDesc.Text = str;
					lstExportHistory.Items.Add(str);
				}
			}
		}
		#endregion
	}
}
