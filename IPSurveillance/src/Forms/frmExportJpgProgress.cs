/*
 * Runs one JPEG export on a background call started in the constructor and mirrors its events in
 * the window. Each export event handler re-invokes itself on the UI thread, then moves the
 * progress bar by the record offset and writes to the label and log. Cancelling is cooperative:
 * the Cancel button, or deletion of the recording being exported, sets one flag, which goes back
 * to the exporter with each output event. When the channel has a recording writer, the form
 * listens for its file deletions until it closes.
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
	/// <summary>
	/// Runs one JPEG export in the background and shows progress and a detail log; the picture
	/// counterpart of frmExportAviProgress, with the same layout and cancel rules.
	/// </summary>
	public class frmExportJpgProgress : System.Windows.Forms.Form
	{
		private UInt32 m_StartRecordID;
		private UInt32 m_RecordCount;
		private ExportJpeg objExportJpeg;
		private bool cancel;
		private IAsyncResult ar;
		private NetRecWriter nrw;
		private int m_ChannelID;
		private UInt16 m_SegmentID;

		private Button btnCancel = new Button();
		private ListBox lstExportHistory = new ListBox();
		private Button btnClose = new Button();
		private Label lblDesc = new Label();
		private Button btnDetial = new Button();
		private Panel panel1 = new Panel();
		private ProgressBar progressBar1 = new ProgressBar();

		public frmExportJpgProgress(string recordPath, int channelID, UInt16 segmentID, UInt32 startRecordID, UInt32 endRecordID, UInt32 firstSessionStartRecordID, string jpegFilePath, bool markDateTime, bool markTitle, bool markAlarm)
		{
			InitializeComponent();
			this.AutoScaleMode = AutoScaleMode.None;
			m_StartRecordID = startRecordID;
			// The range is inclusive and end must not be below start: records 100 to 149 give a
			// count of 50 and a bar maximum of 49, the offset of the last record.
			m_RecordCount = endRecordID - startRecordID + 1;
			progressBar1.Minimum = 0;
			progressBar1.Maximum = (Int32)(endRecordID - startRecordID);
			progressBar1.Value = 0;
			btnClose.Visible = false;
			lblDesc.Text = ISResource.ExportPrgMsg12;

			objExportJpeg = new ExportJpeg(recordPath, channelID, segmentID, startRecordID, endRecordID, firstSessionStartRecordID);
			objExportJpeg.AddOnExportJpegStarted(new ExportJpegStartedEventHandler(this.objExportJpeg_onExportJpegStarted));
			objExportJpeg.AddOnExportJpegSizeChanged(new ExportJpegSizeChangedEventHandler(this.objExportJpeg_onExportJpegSizeChanged));
			objExportJpeg.AddOnExportJpegCompleted(new ExportJpegCompletedEventHandler(this.objExportJpeg_onExportJpegCompleted));
			objExportJpeg.AddOnExportJpegError(new ExportJpegErrorEventHandler(this.objExportJpeg_onExportJpegError));
			objExportJpeg.AddOnExportJpegOutput(new ExportJpegOutputEventHandler(this.objExportJpeg_onExportJpegOutput));
			// The window handle is created here, on the UI thread, so events from the export can be
			// marshalled back even before the form is shown.
			IntPtr formHandle = this.Handle;
			ar = objExportJpeg.BeginExport(jpegFilePath, markDateTime, markTitle, markAlarm, new AsyncCallback(this.EndExport), null);
			// The window opens collapsed with the log hidden: 304 - 227 - 10 leaves 67 pixels for
			// the bar, label and buttons.
			this.Height = this.Height - lstExportHistory.Height - 10;

			m_ChannelID = channelID;
			m_SegmentID = segmentID;
			// Only a channel with a writer in the recorder's collection is watched; otherwise no
			// deletion can cancel the export.
			if (NetRecWriterCollection.ContainsKey(channelID))
			{
				nrw = NetRecWriterCollection[channelID];
				nrw.AddOnRecFileDeleting(new NetRecWriter.RecFileDeletingCallBack(this.nrw_onRecFileDeleting));
			}
		}

		private void InitializeComponent()
		{
			this.btnCancel.SetBounds(319, 6, 95, 23);
			this.btnCancel.Text = ISResource.commonWord_Cancel;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.btnClose.SetBounds(318, 6, 95, 23);
			this.btnClose.Text = ISResource.commonWord_Close;
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			this.btnDetial.SetBounds(319, 39, 95, 23);
			this.btnDetial.Text = ISResource.commonWord_Detail;
			this.btnDetial.Click += new EventHandler(this.btnDetial_Click);
			this.lblDesc.SetBounds(6, 41, 310, 23);
			this.lstExportHistory.BorderStyle = BorderStyle.FixedSingle;
			this.lstExportHistory.HorizontalScrollbar = true;
			this.lstExportHistory.IntegralHeight = false;
			this.lstExportHistory.SetBounds(6, 66, 408, 227);
			this.progressBar1.SetBounds(6, 4, 310, 29);
			this.panel1.BorderStyle = BorderStyle.Fixed3D;
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Controls.AddRange(new Control[] { progressBar1, lblDesc, btnDetial, lstExportHistory, btnCancel, btnClose });
			this.ClientSize = new Size(424, 304);
			this.Controls.Add(this.panel1);
			this.Font = new Font("Arial", 9F);
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Closing += new CancelEventHandler(this.frmExportJpgProgress_Closing);
		}

		private void frmExportJpgProgress_Closing(object sender, CancelEventArgs e)
		{
			if (nrw != null)
			{
				// Unsubscribing here keeps the writer from calling into a closed form.
				nrw.RemoveOnRecFileDeleting(new NetRecWriter.RecFileDeletingCallBack(this.nrw_onRecFileDeleting));
				nrw = null;
			}
		}

		private void EndExport(IAsyncResult result)
		{
			objExportJpeg.EndExport(result);
			// The callback runs off the UI thread, so the button swap is posted to it; Close
			// appears only once the export has ended, whether finished or cancelled.
			BeginInvoke(new MethodInvoker(delegate { btnClose.Visible = true; btnCancel.Visible = false; }));
		}

		private void Log(string str)
		{
			lstExportHistory.Items.Add(str);
		}

		private void objExportJpeg_onExportJpegStarted(object sender, ExportJpegStartedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new ExportJpegStartedEventHandler(this.objExportJpeg_onExportJpegStarted), new object[] { sender, e });
				return;
			}
			lblDesc.Text = ISResource.ExportPrgMsg01;
			Log(ISResource.ExportPrgMsg03 + " " + e.StartDateTime.ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString));
		}

		private void objExportJpeg_onExportJpegSizeChanged(object sender, ExportJpegSizeChangedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new ExportJpegSizeChangedEventHandler(this.objExportJpeg_onExportJpegSizeChanged), new object[] { sender, e });
				return;
			}
			Log(ISResource.ExportPrgMsg04 + " " + e.NewExportImageSize.Width + "," + e.NewExportImageSize.Height);
		}

		private void objExportJpeg_onExportJpegCompleted(object sender, ExportJpegCompletedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new ExportJpegCompletedEventHandler(this.objExportJpeg_onExportJpegCompleted), new object[] { sender, e });
				return;
			}
			progressBar1.Value = (Int32)(e.OutputRecordID - m_StartRecordID);
			lblDesc.Text = e.ExportResult == ExportResultType.Canceled ? ISResource.ExportPrgMsg11 : ISResource.ExportPrgMsg05;
			Log(ISResource.ExportPrgMsg06 + " " + e.EndDateTime.ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString));
			Log(ISResource.ExportPrgMsg07 + " " + e.ExportResult.ToString());
			Log("");
			// The writer's files are released only while it is still recording.
			if (nrw != null && nrw.IsRecording)
			{
				nrw.ReleaseAllFileOK();
			}
		}

		private void objExportJpeg_onExportJpegError(object sender, ExportJpegErrorEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new ExportJpegErrorEventHandler(this.objExportJpeg_onExportJpegError), new object[] { sender, e });
				return;
			}
			progressBar1.Value = (Int32)(e.OutputRecordID - m_StartRecordID);
			lblDesc.Text = ISResource.ExportPrgMsg08 + e.Message;
			Log(lblDesc.Text);
			Log(ISResource.ExportPrgMsg09 + " " + e.ErrorDateTime.ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString));
			Log("");
		}

		private void objExportJpeg_onExportJpegOutput(object sender, ExportJpegOutputEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new ExportJpegOutputEventHandler(this.objExportJpeg_onExportJpegOutput), new object[] { sender, e });
				return;
			}
			progressBar1.Value = (Int32)(e.OutputRecordID - m_StartRecordID);
			// Invoke waits for this handler, so Cancel is already set when the exporter goes on to
			// the next record.
			e.Cancel = cancel;
			// The shown number is one-based: with a start of 100, record 100 reads as 1 of the
			// count.
			lblDesc.Text = string.Format(ISResource.ExportPrgMsg13, Convert.ToString(e.OutputRecordID - m_StartRecordID + 1), m_RecordCount.ToString());
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			cancel = true;
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void btnDetial_Click(object sender, EventArgs e)
		{
			// The toggle compares the window height with the log's height: collapsed at 67, the
			// window grows to 304; otherwise it shrinks back to 67.
			if (this.Height < lstExportHistory.Height)
			{
				this.Height = this.Height + lstExportHistory.Height + 10;
			}
			else
			{
				this.Height = this.Height - lstExportHistory.Height - 10;
			}
		}

		private void nrw_onRecFileDeleting(Object sender, NetRecWriter.RecFileDeletingEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new NetRecWriter.RecFileDeletingCallBack(this.nrw_onRecFileDeleting), new object[] { sender, e });
				return;
			}
			// Only a deletion on this export's channel and segment, while the export still runs,
			// matters: the flag stops the export, and HaveAnyProcessUncompleted tells the writer a
			// process is still busy with that recording.
			if (m_ChannelID == e.ChannelID && m_SegmentID == e.SegmentID && !ar.IsCompleted)
			{
				cancel = true;
				e.HaveAnyProcessUncompleted = true;
				lblDesc.Text = ISResource.ExportPrgMsg10;
				Log(lblDesc.Text);
			}
		}
	}
}
