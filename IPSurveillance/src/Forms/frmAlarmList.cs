/*
 * Lists the alarm events recorded for one channel by scanning the fixed-length index records of
 * each recorded segment. The user picks a channel and one segment or all of them. btnOptList_Click
 * stores the channel ID, recording folder and segment IDs in fields and starts a BackgroundWorker,
 * whose FillDataTable groups consecutive alarm records into rows of dtList. RunWorkerCompleted
 * then runs FillList on the UI thread to copy dtList into the printable list view. Choosing a row
 * and pressing GoTo stores its segment, session and record IDs, which the caller reads through the
 * Goto* properties after the dialog closes.
 */
namespace IPSurveillance.Forms
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using IPSurveillance.Devices;
    using IPSurveillance.Disk;
    using IPSurveillance.Utils;
    using PrintableListView;

    /// <summary>
    /// A modal dialog. The fields from searchChannelID to searchSegments carry the search setup
    /// from the UI thread to the worker, and the goto fields carry the chosen event back to the
    /// caller.
    /// </summary>
    public class frmAlarmList : Form
    {
        /// <summary>
        /// Byte length of one index record; every Read takes exactly this many bytes, so records
        /// are parsed at fixed offsets.
        /// </summary>
        private const int IDX_FILE_RECORD_LENGTH = 33;
        private IContainer components;
        /// <summary>
        /// Supplies the channels, their segments and RecRootPath. Channels are indexed both by
        /// position and by the channel ID as a string.
        /// </summary>
        private ListReader _reader;
        /// <summary>
        /// The search result. Its column order is relied on by FillList, which hides the first
        /// three columns, and by btnGoTo_Click, which reads them back by position.
        /// </summary>
        private DataTable dtList;
        /// <summary>
        /// Stays -1 until a search starts; GotoChannelID returns it.
        /// </summary>
        private int searchChannelID;
        /// <summary>
        /// True from RunWorkerAsync until RunWorkerCompleted. It decides whether btnOptList starts
        /// a search or cancels one.
        /// </summary>
        private bool bSearching;
        /// <summary>
        /// Recording writer of the selected channel, or null when NetRecWriterCollection has none
        /// for it. FillDataTable locks it around each index file scan.
        /// </summary>
        private DevicesRecorder.NetRecWriter nrw;
        /// <summary>
        /// These three stay 0 until btnGoTo_Click parses them from the selected row.
        /// </summary>
        private ushort gotoSegmentID;
        private ushort gotoSessionID;
        private uint gotoRecordID;
        /// <summary>
        /// Folder of the searched channel's recordings, e.g. channel 3 gives RecRootPath combined
        /// with "Rec3".
        /// </summary>
        private string recSubPath;
        /// <summary>
        /// Holds boxed ushort segment IDs; FillDataTable unboxes each as ushort.
        /// </summary>
        private ArrayList searchSegments;

        /// <summary>
        /// refSelChannelID preselects a channel. A negative refSelSegmentID selects "All Segments",
        /// and any other value selects the segment with that ID.
        /// </summary>
        public frmAlarmList(ListReader reader, int refSelChannelID, int refSelSegmentID)
        {
            // Must run first, since InitializeRes and the rest of the constructor use the controls
            // it creates.
            this.InitializeComponent();
            InitializeRes();
            this._reader = reader;
            this.searchChannelID = -1;
            this.gotoSegmentID = 0;
            this.gotoSessionID = 0;
            this.gotoRecordID = 0;
            // Go-to and print buttons stay disabled until FillList has rows to show.
            this.btnGoTo.Enabled = false;
            this.btnPageSetup.Enabled = false;
            this.btnPrintPreview.Enabled = false;
            this.btnPrint.Enabled = false;
            this.btnOptList.Enabled = true;
            this.lblListCaption.Text = "";
            this.LoadChannelList(refSelChannelID);
            // SelectedValue is null when no channel row is selected. In that case segment choice
            // and search are disabled.
            if (cboChList.SelectedValue != null)
            {
                // Channels are looked up by the channel ID in string form.
                RecChannel selCh = _reader.Channels[refSelChannelID.ToString()];
                this.LoadSegmentList(selCh, refSelSegmentID);
            }
            else
            {
                this.cboSgList.Enabled = false;
                this.btnOptList.Enabled = false;
            }

            // Picks the writer for the preselected channel. Later channel changes swap it in
            // cboChList_SelectedIndexChanged.
            if (DevicesRecorder.NetRecWriterCollection.ContainsKey(refSelChannelID))
            {
                this.nrw = DevicesRecorder.NetRecWriterCollection[refSelChannelID];
            }
            // Attached only after the initial selection is set. Otherwise LoadChannelList would
            // fire this handler and reload segments with -1, losing refSelSegmentID.
            this.cboChList.SelectedIndexChanged += new EventHandler(this.cboChList_SelectedIndexChanged);
            // The three ID columns come first and the displayed columns follow. FillList sets
            // column widths by these positions.
            this.dtList = new DataTable("AlarmList");
            this.dtList.Columns.Add("SegmentID", typeof(ushort));
            this.dtList.Columns.Add("SessionID", typeof(ushort));
            this.dtList.Columns.Add("StartRecordID", typeof(uint));
            this.dtList.Columns.Add("NO", typeof(int));
            this.dtList.Columns.Add("AlarmType", typeof(string));
            this.dtList.Columns.Add("BeginTime", typeof(DateTime));
            this.dtList.Columns.Add("EndTime", typeof(DateTime));
            this.dtList.Columns.Add("Duration", typeof(string));
            this.dtList.Columns.Add("Frames", typeof(uint));
            // Captions become the list view headers in FillList. SegmentID and SessionID keep
            // their column names, which DataColumn uses as the default caption.
            this.dtList.Columns["StartRecordID"].Caption = "RecordID";
            this.dtList.Columns["NO"].Caption = "NO";
            this.dtList.Columns["AlarmType"].Caption = "Alarm";
            this.dtList.Columns["BeginTime"].Caption = "Begin";
            this.dtList.Columns["EndTime"].Caption = "End";
            this.dtList.Columns["Duration"].Caption = "Duration";
            this.dtList.Columns["Frames"].Caption = "Total Frames";
        }

        /// <summary>
        /// Replaces the designer texts with resource strings. It needs the controls from
        /// InitializeComponent.
        /// </summary>
        private void InitializeRes()
        {
            label1.Text = ISResource.frmAlarmListI01;
            label2.Text = ISResource.frmAlarmListI02;
            groupBox1.Text = ISResource.frmAlarmListI03;
            btnOptList.Text = ISResource.frmAlarmListI04;
            groupBox2.Text = ISResource.frmAlarmListI05;
            btnGoTo.Text = ISResource.frmAlarmListI06;
            btnPrintPreview.Text = ISResource.frmAlarmListI07;
            btnPageSetup.Text = ISResource.frmAlarmListI08;
            this.Text = ISResource.frmAlarmListI09;
            btnClose.Text = ISResource.commonWord_Close;
            btnPrint.Text = ISResource.commonWord_Print;
        }

        /// <summary>
        /// Wired to Load in InitializeComponent but empty; all setup happens in the constructor.
        /// </summary>
        private void frmAlarmList_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds one row per channel in reader order, with the int channel ID as the value and
        /// "title - IP" as the text.
        /// </summary>
        private void LoadChannelList(int refChannelID)
        {
            DataTable dt = new DataTable("ChannelList");
            dt.Columns.Add("Channel_ID", typeof(int));
            dt.Columns.Add("Display", typeof(string));
            
            for (int i = 0; i <= _reader.Channels.Count - 1; i++)
            {
                RecChannel recCh = _reader.Channels[i];
                string dispText = recCh.DeviceTitle + " - " + recCh.IpAddress;
                // Channels with no live device are marked with "(x)".
                if (DevicesProxy.LiveDevices[recCh.ChannelID] == null) dispText += "  (x)";
                DataRow dr = dt.NewRow();
                dr["Channel_ID"] = recCh.ChannelID;
                dr["Display"] = dispText;
                dt.Rows.Add(dr);
            }

            this.cboChList.DataSource = dt;
            this.cboChList.DisplayMember = "Display";
            this.cboChList.ValueMember = "Channel_ID";
            // The boxed int matches the int Channel_ID column. The change handler is not attached
            // yet, so this selection does not reload segments.
            this.cboChList.SelectedValue = refChannelID;
        }

        /// <summary>
        /// Rebuilds the segment combo for recCh. A null channel leaves it empty with no DataSource.
        /// </summary>
        private void LoadSegmentList(RecChannel recCh, int refSegmentID)
        {
            // DataSource must be cleared first, because Items cannot be modified while a
            // DataSource is bound.
            this.cboSgList.DataSource = null;
            this.cboSgList.Items.Clear();
            if (recCh == null) return;

            DataTable dt = new DataTable("SegmentList");
            dt.Columns.Add("Segment_ID", typeof(ushort));
            dt.Columns.Add("Display", typeof(string));

            DataRow drAll = dt.NewRow();
            // ushort.MaxValue is the "All Segments" row. It always sits at index 0, which the
            // search and caption code test with SelectedIndex == 0.
            drAll["Segment_ID"] = ushort.MaxValue;
            drAll["Display"] = "All Segments";
            dt.Rows.Add(drAll);

            // Real segments follow the "All Segments" row in recCh.Segments order, shown as
            // "Segment " plus the ID.
            for (int idx = 0; idx <= recCh.Segments.Count - 1; idx++)
            {
                RecSegment seg = recCh.Segments[idx];
                DataRow dr = dt.NewRow();
                dr["Segment_ID"] = seg.SegmentID;
                dr["Display"] = "Segment " + seg.SegmentID.ToString();
                dt.Rows.Add(dr);
            }

            this.cboSgList.DataSource = dt;
            this.cboSgList.DisplayMember = "Display";
            this.cboSgList.ValueMember = "Segment_ID";
            // A negative ID selects the "All Segments" row.
            if (refSegmentID < 0)
                this.cboSgList.SelectedIndex = 0;
            else
                this.cboSgList.SelectedValue = (ushort)refSegmentID;
        }

        /// <summary>
        /// Runs on user channel changes after construction. It switches the writer and reloads
        /// segments with "All Segments" selected.
        /// </summary>
        private void cboChList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cboChList.SelectedValue != null)
            {
                // Channel_ID is an int column, so the boxed value unboxes as int.
                int selChannelID = (int)this.cboChList.SelectedValue;
                if (DevicesRecorder.NetRecWriterCollection.ContainsKey(selChannelID))
                {
                    this.nrw = DevicesRecorder.NetRecWriterCollection[selChannelID];
                }
                else
                {
                    this.nrw = null;
                }
                // Channels are keyed by the ID string, e.g. channel 3 is looked up as "3".
                RecChannel selCh = _reader.Channels[selChannelID.ToString()];
                this.LoadSegmentList(selCh, -1);

                this.cboSgList.Enabled = true;
                this.btnOptList.Enabled = true;
            }
            else
            {
                this.nrw = null;
                this.cboSgList.Enabled = false;
                this.btnOptList.Enabled = false;
            }
        }

        /// <summary>
        /// One button serves both actions. With bSearching false it sets up and starts a search,
        /// otherwise it requests cancellation.
        /// </summary>
        private void btnOptList_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.bSearching)
                {
                    this.Cursor = Cursors.WaitCursor;
                    btnOptList.Text = ISResource.commonWord_Cancel;
                    progressBar1.Visible = true;
                    lblResult.Visible = false;

                    // Returns before the worker starts and before bSearching is set; the finally
                    // block still resets the cursor and the button.
                    if (cboChList.SelectedValue == null) return;

                    // Set here so GotoChannelID reports the channel that was searched, even if the
                    // combo is changed afterwards.
                    this.searchChannelID = (int)cboChList.SelectedValue;
                    RecChannel recCh = _reader.Channels[searchChannelID.ToString()];
                    string recRoot = _reader.RecRootPath;
                    recSubPath = Path.Combine(recRoot, "Rec" + searchChannelID.ToString());
                    searchSegments = new ArrayList();
                    // Index 0 is always the "All Segments" row added by LoadSegmentList.
                    if (cboSgList.SelectedIndex == 0)
                    {
                        // Reads the bound segment table directly. Column 0 is Segment_ID.
                        DataTable dtSg = (DataTable)cboSgList.DataSource;
                        for (int i = 0; i <= dtSg.Rows.Count - 1; i++)
                        {
                            // Leaves out the "All Segments" row so only real segment IDs are
                            // searched.
                            if ((ushort)dtSg.Rows[i][0] != ushort.MaxValue)
                                searchSegments.Add((ushort)dtSg.Rows[i][0]);
                        }
                    }
                    else
                    {
                        // SelectedValue is a boxed ushort from the Segment_ID column;
                        // FillDataTable unboxes each entry as ushort, so any other type would
                        // throw there.
                        searchSegments.Add(cboSgList.SelectedValue);
                    }
                    // Cleared on the UI thread before the worker starts; from then until
                    // RunWorkerCompleted only the worker adds rows.
                    dtList.Clear();
                    this.Cursor = Cursors.WaitCursor;
                    backgroundWorker1.RunWorkerAsync();
                    // Set after RunWorkerAsync. RunWorkerCompleted runs on the UI thread, so it
                    // cannot clear the flag before this line.
                    this.bSearching = true;
                }
                else
                {
                    // Reached when a search is running; the worker stops at its next per-record
                    // check.
                    funCancelSearch();
                }
            }
            catch (Exception ex)
            {
                // Covers failures on the UI thread while setting up. Exceptions inside the worker
                // arrive as e.Error in RunWorkerCompleted instead.
                MessageBox.Show(ISResource.frmAlarmListU01 + ex.Message, ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Runs on every path, including the early return and after an exception.
                btnOptList.Enabled = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. An exception thrown here ends the search and is delivered
        /// to RunWorkerCompleted as e.Error.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            FillDataTable(worker, e);
        }

        /// <summary>
        /// Raised on the UI thread. FillDataTable reports 1 to 100, within the progress bar's
        /// default range of 0 to 100.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs on the UI thread, so the list and controls are touched only here after the worker
        /// finishes. On error or cancel the old list stays as it was.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The worker has ended by this point, so reading dtList here does not race with it.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                this.lblResult.Text = "Error";
            }
            else if (e.Cancelled)
            {
                this.lblResult.Text = "Canceled";
            }
            else
            {
                this.FillList();
                // The count is the number of finished events in dtList. An event still open at
                // cancel is never counted.
                this.lblResult.Text = "Count: " + dtList.Rows.Count.ToString();
            }

            // The controls are reset the same way after success, error or cancel.
            progressBar1.Visible = false;
            progressBar1.Value = 0;
            lblResult.Visible = true;
            btnOptList.Enabled = true;
            btnOptList.Text = ISResource.frmAlarmListI04;
            bSearching = false;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Only requests cancellation. The button stays disabled until RunWorkerCompleted
        /// re-enables it and clears bSearching.
        /// </summary>
        private void funCancelSearch()
        {
            if (bSearching)
            {
                // CancelAsync only sets CancellationPending. FillDataTable checks that flag after
                // each record it reads.
                this.backgroundWorker1.CancelAsync();
                this.btnOptList.Enabled = false;
            }
        }

        /// <summary>
        /// Scans the index file of each searched segment on the worker thread and turns runs of
        /// alarm records into rows of dtList. A run ends when the alarm type changes, when the
        /// session changes under the same type, or at end of file. Rows are added only once
        /// EndTime, Duration and Frames are set, so FillList never sees a half-filled row.
        /// </summary>
        private void FillDataTable(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Kept across all segments, so NO numbers continue, e.g. after 3 events in the first
            // segment the next segment's first event is NO 4.
            int alarmCount = 0;
            for (int segIdx = 0; segIdx <= searchSegments.Count - 1; segIdx++)
            {
                // Unboxes as ushort, so searchSegments must hold ushort values only.
                ushort segID = (ushort)searchSegments[segIdx];
                // Segments without a recording are skipped without opening any file.
                if (RecDiskInfo.CheckRecExist(recSubPath, searchChannelID, segID))
                {
                    // Copied to a local so the lock and the unlock in finally go to the same
                    // writer, even if nrw is replaced from the UI thread meanwhile.
                    DevicesRecorder.NetRecWriter lockedNrw = nrw;
                    if (lockedNrw != null)
                    {
                        // Paired with UnlockOverWrite after the file is closed; nrw is null when
                        // the searched channel has no writer in NetRecWriterCollection.
                        lockedNrw.LockOverWrite();
                    }

                    FileStream fs = null;
                    try
                    {
                        // Index file name is "<channel>-<segment>.inx", e.g. channel 3 segment 7
                        // gives "3-7.inx" in recSubPath.
                        string indexFilePath = Path.Combine(recSubPath, searchChannelID.ToString() + "-" + segID.ToString() + ".inx");
                        // FileShare.ReadWrite lets another handle keep writing this index while it is
                        // being scanned.
                        fs = new FileStream(indexFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        fs.Seek(0, SeekOrigin.Begin);
                        // The per-segment state starts fresh for each file. lastAlarmType 0 means
                        // no event is open, dr is the open row, and dt holds the previous record's
                        // time.
                        int lastAlarmType = 0;
                        DataRow dr = null;
                        DateTime dt = DateTime.MinValue;
                        ushort lastSessionID = 0;
                        uint curTotalFrames = 0;
                        // True while an event is open. Only then does each following record add a
                        // frame.
                        bool bOpenFirst = false;

                        while (true)
                        {
                            // A fresh zeroed buffer per record. A tail shorter than 33 bytes is
                            // still parsed, with its unread bytes left at zero.
                            byte[] buffer = new byte[IDX_FILE_RECORD_LENGTH];
                            bool bSensorAlarm = false;
                            bool bMotionAlarm = false;
                            // A return of 0 means end of file and takes the else branch, which ends
                            // this segment.
                            if (fs.Read(buffer, 0, IDX_FILE_RECORD_LENGTH) != 0)
                            {
                                IndexFileFieldsParser indexParser = new IndexFileFieldsParser(buffer);
                                bSensorAlarm = indexParser.GetInxRecIsSensorAlarm();
                                bMotionAlarm = indexParser.GetInxRecIsMotionAlarm();
                                ushort curSessionID = indexParser.GetInxRecSessionID();
                                // 0 means no alarm, 1 sensor only, 2 motion only, 3 both. A switch
                                // between 1, 2 and 3 counts as a type change, so it closes one event
                                // and opens another.
                                int curAlarmType = getAlarmTypeValue(bSensorAlarm, bMotionAlarm);

                                // frame count; this record is counted before the checks below, so a
                                // run closed by it leaves it out (curTotalFrames - 1)
                                if (bOpenFirst)
                                {
                                    try { curTotalFrames++; }
                                    catch { };
                                }

                                // check alarm mode
                                if (curAlarmType != lastAlarmType)
                                {
                                    // Opening from idle: the record that starts the event is its
                                    // first frame and its IDs and time become the row's start.
                                    if (lastAlarmType == 0)
                                    {
                                        curTotalFrames = 1;
                                        bOpenFirst = true;

                                        alarmCount++;
                                        dr = dtList.NewRow();
                                        dr["SegmentID"] = segID;
                                        dr["SessionID"] = indexParser.GetInxRecSessionID();
                                        dr["StartRecordID"] = indexParser.GetInxRecRecordID();
                                        dr["NO"] = alarmCount;
                                        dr["AlarmType"] = getAlarmTypeName(curAlarmType);
                                        dr["BeginTime"] = indexParser.GetInxRecDateTime();
                                    }
                                    else
                                    {
                                        // Closes the open event at the previous record. Its frame
                                        // count drops the current record, which was already
                                        // counted above.
                                        if (dr != null)
                                        {
                                            dr["EndTime"] = dt;
                                            TimeSpan diff = dt.Subtract((DateTime)dr["BeginTime"]);
                                            dr["Duration"] = getConvertTime(diff);
                                            dr["Frames"] = curTotalFrames - 1;
                                            dtList.Rows.Add(dr);
                                            dr = null;
                                            bOpenFirst = false;
                                            curTotalFrames = 0;
                                        }

                                        // A switch such as 1 to 3 opens the new event on this same
                                        // record. A switch to 0 only closes.
                                        if (curAlarmType > 0)
                                        {
                                            curTotalFrames = 1;
                                            bOpenFirst = true;

                                            alarmCount++;
                                            dr = dtList.NewRow();
                                            dr["SegmentID"] = segID;
                                            dr["SessionID"] = indexParser.GetInxRecSessionID();
                                            dr["StartRecordID"] = indexParser.GetInxRecRecordID();
                                            dr["NO"] = alarmCount;
                                            dr["AlarmType"] = getAlarmTypeName(curAlarmType);
                                            dr["BeginTime"] = indexParser.GetInxRecDateTime();
                                        }
                                    }

                                    // Both are updated so the session check below compares against
                                    // the record that last changed the state.
                                    lastAlarmType = curAlarmType;
                                    lastSessionID = curSessionID;
                                }
                                else if (curSessionID != lastSessionID)
                                {
                                    if (dr != null)
                                    {
                                        dr["EndTime"] = dt;
                                        TimeSpan diff = dt.Subtract((DateTime)dr["BeginTime"]);
                                        dr["Duration"] = getConvertTime(diff);
                                        dr["Frames"] = curTotalFrames - 1;
                                        dtList.Rows.Add(dr);
                                        dr = null;
                                        bOpenFirst = false;
                                        curTotalFrames = 0;
                                    }

                                    if (curAlarmType > 0)
                                    {
                                        curTotalFrames = 1;
                                        bOpenFirst = true;

                                        alarmCount++;
                                        dr = dtList.NewRow();
                                        dr["SegmentID"] = segID;
                                        dr["SessionID"] = indexParser.GetInxRecSessionID();
                                        dr["StartRecordID"] = indexParser.GetInxRecRecordID();
                                        dr["NO"] = alarmCount;
                                        dr["AlarmType"] = getAlarmTypeName(curAlarmType);
                                        dr["BeginTime"] = indexParser.GetInxRecDateTime();
                                    }

                                    lastSessionID = curSessionID;
                                }

                                // Updated only after the change checks, so when a record closes an
                                // event, dt still holds the previous record's time. That time becomes
                                // EndTime.
                                dt = indexParser.GetInxRecDateTime();

                                // Outside an event the counter is held at 0, so the next event starts
                                // from the 1 set when it opens.
                                if (curAlarmType == 0)
                                {
                                    curTotalFrames = 0;
                                }
                            }
                            else
                            {
                                // End of file: an event still open is closed with the time of the last
                                // record read.
                                if (lastAlarmType > 0 && dr != null)
                                {
                                    dr["EndTime"] = dt;
                                    TimeSpan diff = dt.Subtract((DateTime)dr["BeginTime"]);
                                    dr["Duration"] = getConvertTime(diff);
                                    // No closing record was counted, so every counted frame
                                    // belongs to the event. Records 0,1,1 then end of file give
                                    // Frames 2.
                                    dr["Frames"] = curTotalFrames;
                                    dtList.Rows.Add(dr);
                                    dr = null;
                                    bOpenFirst = false;
                                    curTotalFrames = 0;
                                }
                                break;
                            }

                            // Checked once per record. On cancel, an event still open is dropped
                            // without being added to dtList.
                            if (worker.CancellationPending)
                            {
                                e.Cancel = true;
                                break;
                            }
                        }
                    }
                    finally
                    {
                        // Runs even when opening or parsing throws. The exception then leaves
                        // DoWork and appears as e.Error.
                        if (fs != null)
                        {
                            fs.Close();
                            fs.Dispose();
                            fs = null;
                        }

                        if (lockedNrw != null)
                        {
                            lockedNrw.UnlockOverWrite();
                        }
                    }

                    // The break comes after the file is closed and UnlockOverWrite is called, so a
                    // cancel never leaves the writer locked.
                    if (e.Cancel) break;

                    // Share of listed segments done, e.g. segment index 1 of 4 gives (2/4)*100 =
                    // 50. Segments with no recording are skipped without a report.
                    int percent = (int)((((float)(segIdx + 1)) / ((float)searchSegments.Count)) * 100);
                    worker.ReportProgress(percent);

                    // Waits 30 ms after each segment that had a recording.
                    Thread.Sleep(30);
                }
            }
        }

        /// <summary>
        /// Rebuilds the list view from dtList. Items and columns are cleared first, so the old
        /// results are replaced and not appended.
        /// </summary>
        private void FillList()
        {
            this.printableListView1.SuspendLayout();
            this.printableListView1.Items.Clear();
            this.printableListView1.Columns.Clear();

            int i = 0;
            // One header per dtList column, in table order and labelled with its caption.
            foreach (DataColumn dc in dtList.Columns)
            {
                ColumnHeader colh = new ColumnHeader();
                colh.Text = dc.Caption;
                colh.TextAlign = HorizontalAlignment.Right;
                // Columns 0 to 2 (segment, session, start record) get width 0. They are hidden but
                // carry the IDs that btnGoTo_Click reads back, so their order must match the
                // dtList columns.
                switch (i)
                {
                    case 0:
                    case 1:
                    case 2:
                        colh.Width = 0;
                        break;
                    case 3:
                        colh.Width = 50;
                        break;
                    case 4:
                        colh.Width = 140;
                        break;
                    case 5:
                    case 6:
                        colh.Width = 140;
                        break;
                    case 7:
                        colh.Width = 145;
                        break;
                    case 8:
                        colh.Width = 100;
                        break;
                }
                this.printableListView1.Columns.Add(colh);
                i++;
            }

            // One item per row, in the order rows were added, which is also NO order.
            foreach (DataRow dr in dtList.Rows)
            {
                System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
                // The item text is SubItems[0], so SegmentID, SessionID and StartRecordID land in
                // SubItems[0], [1] and [2].
                lvi.Text = dr[0].ToString();

                // Starts at 1 because column 0 is already the item text.
                for (int j = 1; j < dtList.Columns.Count; j++)
                {
                    string strValue = "";
                    // DateTime columns use the application's date and time formats. The ushort and
                    // uint ID columns become plain digits that btnGoTo_Click parses back.
                    if (dtList.Columns[j].DataType == typeof(DateTime))
                    {
                        strValue = ((DateTime)dr[j]).ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString);
                    }
                    else
                    {
                        strValue = dr[j].ToString();
                    }
                    lvi.SubItems.Add(strValue);
                }
                this.printableListView1.Items.Add(lvi);
            }
            this.printableListView1.ResumeLayout();
            // Clearing the items also removes the selection, so GoTo waits for a new one.
            this.btnGoTo.Enabled = false;

            if (printableListView1.Items.Count > 0)
            {
                this.btnPageSetup.Enabled = true;
                this.btnPrintPreview.Enabled = true;
                this.btnPrint.Enabled = true;
            }
            else
            {
                this.btnPageSetup.Enabled = false;
                this.btnPrintPreview.Enabled = false;
                this.btnPrint.Enabled = false;
            }

            // The caption names only the channel when "All Segments" was searched, and adds the
            // segment text otherwise.
            if (cboSgList.SelectedIndex == 0)
            {
                this.lblListCaption.Text = this.cboChList.Text + "   ";
            }
            else
            {
                this.lblListCaption.Text = this.cboChList.Text + " (" + this.cboSgList.Text + ")   ";
            }
            // These hidden boxes keep the channel and segment text of the list on screen, so print
            // subtitles follow the last search and not later combo changes.
            this.txtSelChannelText.Text = cboChList.Text;
            this.txtSelSegmentText.Text = cboSgList.Text;
        }

        /// <summary>
        /// Combines the two flags into one code, e.g. sensor true and motion false gives 1, and
        /// both false gives 0.
        /// </summary>
        private int getAlarmTypeValue(bool sensorAlarm, bool motionAlarm)
        {
            int value = 0;
            if (sensorAlarm && !motionAlarm)
            {
                value = 1;
            }
            else if (!sensorAlarm && motionAlarm)
            {
                value = 2;
            }
            else if (sensorAlarm && motionAlarm)
            {
                value = 3;
            }
            return value;
        }

        /// <summary>
        /// Codes outside 1 to 3 give an empty string. FillDataTable calls this only for codes above
        /// 0.
        /// </summary>
        private string getAlarmTypeName(int typeValue)
        {
            string result = "";
            switch (typeValue)
            {
                case 1:
                    result = ISResource.frmAlarmListU02;
                    break;
                case 2:
                    result = ISResource.frmAlarmListU03;
                    break;
                case 3:
                    result = ISResource.frmAlarmListU04;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Formats a span as minutes and seconds with localized unit words.
        /// </summary>
        private string getConvertTime(TimeSpan diff)
        {
            string result = "";
            // Fractions of a second are dropped and hours are not split out, e.g. 3725.8 s gives
            // 62 minutes and 5 seconds. Under one minute only the seconds part is shown.
            int totalSecs = (int)diff.TotalSeconds;
            int minutes = totalSecs / 60;
            int seconds = totalSecs % 60;
            if (minutes > 0)
            {
                result = minutes.ToString() + " " + ISResource.commonWord_mins + " ";
            }
            result += seconds.ToString() + " " + ISResource.commonWord_secs;
            return result;
        }

        /// <summary>
        /// GoTo is enabled only while a row is selected. MultiSelect is off, so at most one row can
        /// be.
        /// </summary>
        private void printableListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (printableListView1.Items.Count > 0 && printableListView1.SelectedIndices.Count > 0)
            {
                this.btnGoTo.Enabled = true;
            }
            else
            {
                this.btnGoTo.Enabled = false;
            }
        }

        private void btnGoTo_Click(object sender, EventArgs e)
        {
            if (printableListView1.Items.Count > 0 && printableListView1.SelectedIndices.Count > 0)
            {
                ListViewItem lvi = printableListView1.SelectedItems[0];
                // btnGoTo has DialogResult OK. The caller reads the Goto* properties after the
                // dialog closes.
                this.gotoSegmentID = ushort.Parse(lvi.SubItems[0].Text);
                this.gotoSessionID = ushort.Parse(lvi.SubItems[1].Text);
                this.gotoRecordID = uint.Parse(lvi.SubItems[2].Text);
                this.Close();
            }
        }

        /// <summary>
        /// The channel of the last search, not the current combo selection. It is -1 until a search
        /// has started.
        /// </summary>
        public int GotoChannelID
        {
            get { return this.searchChannelID; }
        }

        /// <summary>
        /// This and the next two properties stay 0 unless GoTo was pressed.
        /// </summary>
        public ushort GotoSegmentID
        {
            get { return this.gotoSegmentID; }
        }

        public ushort GotoSessionID
        {
            get { return this.gotoSessionID; }
        }

        public uint GotoRecordID
        {
            get { return this.gotoRecordID; }
        }

        /// <summary>
        /// Page settings are kept by the list view and used by later previews and prints.
        /// </summary>
        private void btnPageSetup_Click(object sender, EventArgs e)
        {
            printableListView1.PageSetup();
        }

        /// <summary>
        /// Title, subtitles and fit-to-page are set again before each preview, the same as for
        /// printing.
        /// </summary>
        private void btnPrintPreview_Click(object sender, EventArgs e)
        {
            printableListView1.Title = ISResource.frmAlarmListI09;
            printableListView1.SubTitles = GetPrintSubTitles();
            printableListView1.FitToPage = true;
            printableListView1.PrintPreview();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            printableListView1.Title = ISResource.frmAlarmListI09;
            printableListView1.SubTitles = GetPrintSubTitles();
            printableListView1.FitToPage = true;
            printableListView1.Print();
        }

        /// <summary>
        /// Uses the hidden text boxes so the subtitles describe the list being printed. The last
        /// line adds the print time.
        /// </summary>
        private string[] GetPrintSubTitles()
        {
            // Three lines: searched channel, searched segment, and the time of printing.
            string[] titles = new string[3];
            titles[0] = ISResource.frmAlarmListI01 + " : " + this.txtSelChannelText.Text;
            titles[1] = ISResource.frmAlarmListI02 + " : " + txtSelSegmentText.Text;
            titles[2] = ISResource.frmCaptureViewerU07 + DateTime.Now.ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString);

            return titles;
        }

        /// <summary>
        /// Only requests cancellation and does not wait for the worker to end.
        /// </summary>
        private void frmAlarmList_FormClosing(object sender, FormClosingEventArgs e)
        {
            funCancelSearch();
        }

        /// <summary>
        /// Releases designer components, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Every event handler is wired here except
        /// cboChList.SelectedIndexChanged, which the constructor attaches after the first
        /// selection. GoTo and Close carry DialogResult OK and Cancel, the two selection text boxes
        /// are hidden, and the caption text set here is replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAlarmList));
            this.cboChList = new System.Windows.Forms.ComboBox();
            this.cboSgList = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnOptList = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtSelSegmentText = new System.Windows.Forms.TextBox();
            this.txtSelChannelText = new System.Windows.Forms.TextBox();
            this.lblListCaption = new System.Windows.Forms.Label();
            this.printableListView1 = new global::PrintableListView.PrintableListView();
            this.btnGoTo = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnPrintPreview = new System.Windows.Forms.Button();
            this.btnPageSetup = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.lblResult = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cboChList
            // 
            this.cboChList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboChList.FormattingEnabled = true;
            this.cboChList.Location = new System.Drawing.Point(100, 22);
            this.cboChList.Margin = new System.Windows.Forms.Padding(4);
            this.cboChList.Name = "cboChList";
            this.cboChList.Size = new System.Drawing.Size(270, 24);
            this.cboChList.TabIndex = 0;
            // 
            // cboSgList
            // 
            this.cboSgList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSgList.FormattingEnabled = true;
            this.cboSgList.Location = new System.Drawing.Point(472, 22);
            this.cboSgList.Margin = new System.Windows.Forms.Padding(4);
            this.cboSgList.Name = "cboSgList";
            this.cboSgList.Size = new System.Drawing.Size(133, 24);
            this.cboSgList.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 20);
            this.label1.TabIndex = 2;
            this.label1.Text = "Channel";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(370, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "Segment";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnOptList);
            this.groupBox1.Controls.Add(this.cboSgList);
            this.groupBox1.Controls.Add(this.cboChList);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(10, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(762, 60);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Search Condition";
            // 
            // btnOptList
            // 
            this.btnOptList.Image = ((System.Drawing.Image)(resources.GetObject("btnOptList.Image")));
            this.btnOptList.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOptList.Location = new System.Drawing.Point(631, 22);
            this.btnOptList.Name = "btnOptList";
            this.btnOptList.Size = new System.Drawing.Size(125, 24);
            this.btnOptList.TabIndex = 4;
            this.btnOptList.Text = "Search";
            this.btnOptList.UseVisualStyleBackColor = true;
            this.btnOptList.Click += new System.EventHandler(this.btnOptList_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtSelSegmentText);
            this.groupBox2.Controls.Add(this.txtSelChannelText);
            this.groupBox2.Controls.Add(this.lblListCaption);
            this.groupBox2.Controls.Add(this.printableListView1);
            this.groupBox2.Controls.Add(this.btnGoTo);
            this.groupBox2.Controls.Add(this.btnClose);
            this.groupBox2.Controls.Add(this.btnPrint);
            this.groupBox2.Controls.Add(this.btnPrintPreview);
            this.groupBox2.Controls.Add(this.btnPageSetup);
            this.groupBox2.Location = new System.Drawing.Point(10, 77);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(762, 352);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Alarm List    ";
            // 
            // txtSelSegmentText
            // 
            this.txtSelSegmentText.Location = new System.Drawing.Point(484, 3);
            this.txtSelSegmentText.Name = "txtSelSegmentText";
            this.txtSelSegmentText.Size = new System.Drawing.Size(10, 22);
            this.txtSelSegmentText.TabIndex = 14;
            this.txtSelSegmentText.Visible = false;
            // 
            // txtSelChannelText
            // 
            this.txtSelChannelText.Location = new System.Drawing.Point(472, 3);
            this.txtSelChannelText.Name = "txtSelChannelText";
            this.txtSelChannelText.Size = new System.Drawing.Size(10, 22);
            this.txtSelChannelText.TabIndex = 13;
            this.txtSelChannelText.Visible = false;
            // 
            // lblListCaption
            // 
            this.lblListCaption.ForeColor = System.Drawing.Color.DarkGray;
            this.lblListCaption.Location = new System.Drawing.Point(472, 0);
            this.lblListCaption.Name = "lblListCaption";
            this.lblListCaption.Size = new System.Drawing.Size(284, 25);
            this.lblListCaption.TabIndex = 12;
            this.lblListCaption.Text = "(192.168.0.1 - Segment 1)";
            this.lblListCaption.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // printableListView1
            // 
            this.printableListView1.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.printableListView1.FitToPage = false;
            this.printableListView1.FullRowSelect = true;
            this.printableListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.printableListView1.Location = new System.Drawing.Point(6, 61);
            this.printableListView1.MultiSelect = false;
            this.printableListView1.Name = "printableListView1";
            this.printableListView1.Size = new System.Drawing.Size(750, 281);
            this.printableListView1.SubTitles = null;
            this.printableListView1.TabIndex = 11;
            this.printableListView1.Title = "";
            this.printableListView1.UseCompatibleStateImageBehavior = false;
            this.printableListView1.View = System.Windows.Forms.View.Details;
            this.printableListView1.SelectedIndexChanged += new System.EventHandler(this.printableListView1_SelectedIndexChanged);
            // 
            // btnGoTo
            // 
            this.btnGoTo.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnGoTo.Image = global::IPSurveillance.Properties.Resources.DoubleRightArrowHS;
            this.btnGoTo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnGoTo.Location = new System.Drawing.Point(500, 28);
            this.btnGoTo.Name = "btnGoTo";
            this.btnGoTo.Size = new System.Drawing.Size(125, 24);
            this.btnGoTo.TabIndex = 10;
            this.btnGoTo.Text = "GoTo";
            this.btnGoTo.UseVisualStyleBackColor = true;
            this.btnGoTo.Click += new System.EventHandler(this.btnGoTo_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(631, 28);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(125, 24);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnPrint
            // 
            this.btnPrint.Image = global::IPSurveillance.Properties.Resources.PrintHS;
            this.btnPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrint.Location = new System.Drawing.Point(338, 28);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(158, 24);
            this.btnPrint.TabIndex = 8;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnPrintPreview
            // 
            this.btnPrintPreview.Image = global::IPSurveillance.Properties.Resources.PrintPreviewHS;
            this.btnPrintPreview.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrintPreview.Location = new System.Drawing.Point(172, 28);
            this.btnPrintPreview.Name = "btnPrintPreview";
            this.btnPrintPreview.Size = new System.Drawing.Size(160, 24);
            this.btnPrintPreview.TabIndex = 7;
            this.btnPrintPreview.Text = "Print Preview";
            this.btnPrintPreview.UseVisualStyleBackColor = true;
            this.btnPrintPreview.Click += new System.EventHandler(this.btnPrintPreview_Click);
            // 
            // btnPageSetup
            // 
            this.btnPageSetup.Image = global::IPSurveillance.Properties.Resources.PrintSetupHS;
            this.btnPageSetup.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPageSetup.Location = new System.Drawing.Point(5, 28);
            this.btnPageSetup.Name = "btnPageSetup";
            this.btnPageSetup.Size = new System.Drawing.Size(161, 24);
            this.btnPageSetup.TabIndex = 6;
            this.btnPageSetup.Text = "Page Setup";
            this.btnPageSetup.UseVisualStyleBackColor = true;
            this.btnPageSetup.Click += new System.EventHandler(this.btnPageSetup_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(434, 432);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(338, 11);
            this.progressBar1.TabIndex = 7;
            this.progressBar1.Visible = false;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResult.Location = new System.Drawing.Point(611, 429);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(38, 14);
            this.lblResult.TabIndex = 8;
            this.lblResult.Text = "Count:";
            this.lblResult.Visible = false;
            // 
            // frmAlarmList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.LavenderBlush;
            this.ClientSize = new System.Drawing.Size(784, 444);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAlarmList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Alarm List";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAlarmList_FormClosing);
            this.Load += new System.EventHandler(this.frmAlarmList_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private ComboBox cboChList;
        private ComboBox cboSgList;
        private Label label1;
        private Label label2;
        private GroupBox groupBox1;
        private Button btnOptList;
        private GroupBox groupBox2;
        private Button btnPrint;
        private Button btnPrintPreview;
        private Button btnPageSetup;
        private Button btnClose;
        private Button btnGoTo;
        /// <summary>
        /// List view that also provides PageSetup, PrintPreview, Print, Title, SubTitles and
        /// FitToPage for printing.
        /// </summary>
        private PrintableListView printableListView1;
        private Label lblListCaption;
        /// <summary>
        /// Hidden; written by FillList and read by GetPrintSubTitles.
        /// </summary>
        private TextBox txtSelChannelText;
        private TextBox txtSelSegmentText;
        private ProgressBar progressBar1;
        /// <summary>
        /// Configured in InitializeComponent to report progress and support cancellation, which
        /// FillDataTable and funCancelSearch rely on.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private Label lblResult;

    }
}
