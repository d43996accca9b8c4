/*
 * Exports one channel's recorded segment, between two record IDs, to one or more AVI files. It
 * reads fixed-size records from an index file, session format and image size from a list file, and
 * frame and audio bytes from separate data files. The constructor builds the file paths and reads
 * a header buffer. Export runs either directly or on a pool thread through BeginExport: it backs
 * up to an earlier record chosen by SearchGOPStartRecID, then streams each index record's frame
 * into RiffAviListWriter, and a session whose format or image size differs closes the current file
 * and starts a numbered one. Progress, completion, errors and cancellation travel through four
 * events whose handlers run on the exporting thread.
 */
namespace IPSurveillance.Export
{
    using IPSurveillance;
    using IPSurveillance.Disk;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Instances serve one export range: m_Cancel is set only from the output event and never
    /// reset, so after a handler cancels, any later Export call ends at once as Canceled.
    /// </summary>
    public class ExportAvi
    {
        /// <summary>
        /// Root folder given to the constructor; m_RecordSubPath is its "Rec" plus channel child,
        /// where every file read here lives.
        /// </summary>
        private string m_RecordRootPath;
        private string m_RecordSubPath;
        private int m_ChannelID;
        private ushort m_SegmentID;
        /// <summary>
        /// Inclusive range of record IDs to export; the first record past m_EndRecordID ends the
        /// loop, and every reported record ID is clamped into this range.
        /// </summary>
        private uint m_StartRecordID;
        private uint m_EndRecordID;
        /// <summary>
        /// Index record whose frame GetFirstVolBuffer reads for the header bytes put in front of
        /// the first written frame of a format-1 session.
        /// </summary>
        private uint m_FirstSessionStartRecordID;
        private AsynExport asynExportAvi;
        /// <summary>
        /// VOL_LENGTH bytes from that record's frame, or null when its frame type is not 0.
        /// </summary>
        private byte[] m_Mpeg4VOLBuffer;
        /// <summary>
        /// Written only through the output event's Cancel flag and checked at the top of each pass
        /// of Export's loop.
        /// </summary>
        private bool m_Cancel;
        private ManualResetEvent stopEvent;
        private const int VOL_LENGTH = 20;
        /// <summary>
        /// Fixed record sizes: record N of the .inx file starts at N * 33, and .exl list records
        /// follow a 60-byte header in 20-byte steps.
        /// </summary>
        private const int IDX_FILE_RECORD_LENGTH = 33;
        private const int LIST_FILE_HEADER_LENGTH = 60;
        private const int LIST_FILE_RECORD_LENGTH = 20;
        /// <summary>
        /// Backing delegates for the four events; each is changed both by the locked event
        /// accessors and by the unlocked AddOn and RemoveOn methods.
        /// </summary>
        private ExportAviStartedEventHandler m_ExportAviStartedHandler;
        private ExportAviCompletedEventHandler m_ExportAviCompletedHandler;
        private ExportAviErrorEventHandler m_ExportAviErrorHandler;
        private ExportAviOutputEventHandler m_ExportAviOutputHandler;

        public event ExportAviStartedEventHandler onExportAviStarted
        {
            // Synchronized locks on this instance, so concurrent subscriptions through the event
            // cannot lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_ExportAviStartedHandler = (ExportAviStartedEventHandler) Delegate.Combine(this.m_ExportAviStartedHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_ExportAviStartedHandler = (ExportAviStartedEventHandler) Delegate.Remove(this.m_ExportAviStartedHandler, value);
            }
        }

        /// <summary>
        /// Runs handlers synchronously on the exporting thread; it is called inside Export's try
        /// block, so a throwing handler ends the export as an error.
        /// </summary>
        private void OnExportAviStarted(string exportFileName, DateTime startDateTime, Size exportImageSize)
        {
            if (this.m_ExportAviStartedHandler != null)
            {
                ExportAviStartedEventArgs e = new ExportAviStartedEventArgs(exportFileName, startDateTime, exportImageSize);
                this.m_ExportAviStartedHandler(this, e);
            }
        }

        /// <summary>
        /// Same effect as subscribing to onExportAviStarted but without the lock; the null branch
        /// gives the same result Delegate.Combine would.
        /// </summary>
        public void AddOnExportAviStarted(ExportAviStartedEventHandler handler)
        {
            if (this.m_ExportAviStartedHandler == null)
            {
                this.m_ExportAviStartedHandler = handler;
            }
            else
            {
                this.m_ExportAviStartedHandler = (ExportAviStartedEventHandler) Delegate.Combine(this.m_ExportAviStartedHandler, handler);
            }
        }

        /// <summary>
        /// Delegate.Remove leaves the field unchanged when the handler was never added, and sets it
        /// to null when the last handler goes.
        /// </summary>
        public void RemoveOnExportAviStarted(ExportAviStartedEventHandler handler)
        {
            this.m_ExportAviStartedHandler = (ExportAviStartedEventHandler) Delegate.Remove(this.m_ExportAviStartedHandler, handler);
        }

        public event ExportAviCompletedEventHandler onExportAviCompleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_ExportAviCompletedHandler = (ExportAviCompletedEventHandler) Delegate.Combine(this.m_ExportAviCompletedHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_ExportAviCompletedHandler = (ExportAviCompletedEventHandler) Delegate.Remove(this.m_ExportAviCompletedHandler, value);
            }
        }

        /// <summary>
        /// Raised once per AVI file: inside the loop with OK when a session change forces a new
        /// file, and after the loop with the final result for the last file.
        /// </summary>
        private void OnExportAviCompleted(ExportResultType result, string completedFileName, DateTime endDateTime, uint outputRecordID)
        {
            if (this.m_ExportAviCompletedHandler != null)
            {
                ExportAviCompletedEventArgs e = new ExportAviCompletedEventArgs(result, completedFileName, endDateTime, outputRecordID);
                this.m_ExportAviCompletedHandler(this, e);
            }
        }

        public void AddOnExportAviCompleted(ExportAviCompletedEventHandler handler)
        {
            if (this.m_ExportAviCompletedHandler == null)
            {
                this.m_ExportAviCompletedHandler = handler;
            }
            else
            {
                this.m_ExportAviCompletedHandler = (ExportAviCompletedEventHandler) Delegate.Combine(this.m_ExportAviCompletedHandler, handler);
            }
        }

        public void RemoveOnExportAviCompleted(ExportAviCompletedEventHandler handler)
        {
            this.m_ExportAviCompletedHandler = (ExportAviCompletedEventHandler) Delegate.Remove(this.m_ExportAviCompletedHandler, handler);
        }

        public event ExportAviErrorEventHandler onExportAviError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_ExportAviErrorHandler = (ExportAviErrorEventHandler)Delegate.Combine(this.m_ExportAviErrorHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_ExportAviErrorHandler = (ExportAviErrorEventHandler)Delegate.Remove(this.m_ExportAviErrorHandler, value);
            }
        }

        /// <summary>
        /// Raised from Export's catch block just before the loop ends; a completed event with the
        /// Error result follows it.
        /// </summary>
        private void OnExportAviError(string message, DateTime errorDateTime, uint outputRecordID)
        {
            if (this.m_ExportAviErrorHandler != null)
            {
                ExportAviErrorEventArgs e = new ExportAviErrorEventArgs(message, errorDateTime, outputRecordID);
                this.m_ExportAviErrorHandler(this, e);
            }
        }

        public void AddOnExportAviError(ExportAviErrorEventHandler handler)
        {
            if (this.m_ExportAviErrorHandler == null)
            {
                this.m_ExportAviErrorHandler = handler;
            }
            else
            {
                this.m_ExportAviErrorHandler = (ExportAviErrorEventHandler)Delegate.Combine(this.m_ExportAviErrorHandler, handler);
            }
        }

        public void RemoveOnExportAviError(ExportAviErrorEventHandler handler)
        {
            this.m_ExportAviErrorHandler = (ExportAviErrorEventHandler)Delegate.Remove(this.m_ExportAviErrorHandler, handler);
        }

        public event ExportAviOutputEventHandler onExportAviOutput
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_ExportAviOutputHandler = (ExportAviOutputEventHandler) Delegate.Combine(this.m_ExportAviOutputHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_ExportAviOutputHandler = (ExportAviOutputEventHandler) Delegate.Remove(this.m_ExportAviOutputHandler, value);
            }
        }

        /// <summary>
        /// Hands the current cancel value to the handlers and copies back whatever they left in
        /// e.Cancel; with no handlers the flag stays as it was.
        /// </summary>
        private void OnExportAviOutput(uint outputRecordID, ref bool cancel)
        {
            if (this.m_ExportAviOutputHandler != null)
            {
                ExportAviOutputEventArgs e = new ExportAviOutputEventArgs(outputRecordID, cancel);
                this.m_ExportAviOutputHandler(this, e);
                cancel = e.Cancel;
            }
        }

        public void AddOnExportAviOutput(ExportAviOutputEventHandler handler)
        {
            if (this.m_ExportAviOutputHandler == null)
            {
                this.m_ExportAviOutputHandler = handler;
            }
            else
            {
                this.m_ExportAviOutputHandler = (ExportAviOutputEventHandler) Delegate.Combine(this.m_ExportAviOutputHandler, handler);
            }
        }

        public void RemoveOnExportAviOutput(ExportAviOutputEventHandler handler)
        {
            this.m_ExportAviOutputHandler = (ExportAviOutputEventHandler) Delegate.Remove(this.m_ExportAviOutputHandler, handler);
        }

        /// <summary>
        /// Opens the .inx and .rec files at once through GetFirstVolBuffer, so construction throws
        /// if the segment's files are absent. Example: path D:\Data, channel 3, segment 5 gives
        /// D:\Data\Rec3\3-5.inx.
        /// </summary>
        public ExportAvi(string recordPath, int channelID, ushort segmentID, uint startRecordID, uint endRecordID, uint firstSessionStartRecordID)
        {
            this.m_RecordRootPath = recordPath;
            this.m_RecordSubPath = Path.Combine(this.m_RecordRootPath, "Rec" + channelID.ToString());
            this.m_ChannelID = channelID;
            this.m_SegmentID = segmentID;
            this.m_StartRecordID = startRecordID;
            this.m_EndRecordID = endRecordID;
            this.m_FirstSessionStartRecordID = firstSessionStartRecordID;
            this.m_Mpeg4VOLBuffer = this.GetFirstVolBuffer();
            this.stopEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Runs Export on a thread-pool thread through the delegate's BeginInvoke; every event is
        /// then raised on that thread, so UI handlers have to marshal back themselves.
        /// </summary>
        public IAsyncResult BeginExport(string aviFilePath, int frameRate, bool includeAudio, AsyncCallback callback, object asyncState)
        {
            this.asynExportAvi = new AsynExport(this.Export);
            return this.asynExportAvi.BeginInvoke(aviFilePath, frameRate, includeAudio, callback, asyncState);
        }

        public void EndExport(IAsyncResult asyncResult)
        {
        }

        /// <summary>
        /// Returns without any event when the output folder cannot be created or when
        /// SearchGOPStartRecID finds no start record. Exceptions inside the read loop become an
        /// error event followed by a completed event with Error.
        /// </summary>
        public void Export(string aviFilePath, int frameRate, bool includeAudio)
        {
            BITMAPINFOHEADER bitmapInfoHeader = new BITMAPINFOHEADER();
            WAVEFORMATEX waveFormat = new WAVEFORMATEX();
            // A failure to create the folder is shown in a message box, and the method returns
            // without raising any event.
            if (!Directory.Exists(Path.GetDirectoryName(aviFilePath)))
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(aviFilePath));
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            // Reading starts at this earlier record; frames between it and m_StartRecordID are
            // written to the file but not reported as progress.
            long gopStartRecordID = this.SearchGOPStartRecID(this.m_StartRecordID);
            if (gopStartRecordID >= 0L)
            {
                // Per channel and segment files: .exl holds the session records FindListRec scans,
                // .inx the fixed index records, .rec frame bytes and .awv audio bytes. With
                // channel 3 and segment 5 these are 3.exl, 3-5.inx, 3-5.rec and 3-5.awv.
                string listFilePath = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + ".exl");
                string indexFileName = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".inx");
                string recFileName = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".rec");
                string avwRecFileName = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".awv");
                // FileShare.ReadWrite allows these files to be open elsewhere for writing; these
                // opens sit outside the try, so a missing file throws out of Export with no event.
                FileStream listStream = new FileStream(listFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                FileStream indexStream = new FileStream(indexFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                FileStream recStream = new FileStream(recFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                FileStream audioStream = new FileStream(avwRecFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // Example: a start record of 100 gives an offset of 3300.
                long offset = gopStartRecordID * IDX_FILE_RECORD_LENGTH;
                indexStream.Seek(offset, SeekOrigin.Begin);
                // Counts index records read, re-reads included; only the first read seeks the .rec
                // stream, and later reads must find it already at the frame's position.
                int recordsRead = 0;
                ushort currentSessionID = 0;
                Size size = new Size(0, 0);
                // Overwritten from the list file before any frame is written.
                byte sessionFormat = 2;
                // Suffix number for split files; the first file keeps aviFilePath unchanged.
                int fileNumber = 1;
                string currentAviPath = aviFilePath;
                ExportResultType completedResult = ExportResultType.OK;
                byte[] indexBuffer = new byte[IDX_FILE_RECORD_LENGTH];
                // Last record ID read, used in events; it starts at the search result, so an error
                // before the first read still has a value to report.
                uint outputRecordID = (uint)gopStartRecordID;
                ushort inxRecSessionID = 0;
                Mpeg4FrameType inxRecMpeg4FrameType = Mpeg4FrameType.None;
                DateTime inxRecDateTime = DateTime.MinValue;
                uint inxRecFrameStartPos = 0;
                int inxRecFrameLength = 0;
                bool inxRecSyncAudio = false;
                uint inxRecAudioStartPos = 0;
                int inxRecAudioLength = 0;
                RiffAviListWriter aviWriter = new RiffAviListWriter(currentAviPath);
                while (true)
                {
                    // Cancel is checked before the next record is read, so the frame whose output
                    // event set it has already been written.
                    if (this.m_Cancel)
                    {
                        completedResult = ExportResultType.Canceled;
                        break;
                    }
                    else
                    {
                        try
                        {
                            // A zero-byte read means the end of the index has been reached.
                            if (indexStream.Read(indexBuffer, 0, IDX_FILE_RECORD_LENGTH) == 0)
                            {
                                break;
                            }
                            recordsRead++;
                            IndexFileFieldsParser indexParser = new IndexFileFieldsParser(indexBuffer);
                            outputRecordID = indexParser.GetInxRecRecordID();
                            inxRecSessionID = indexParser.GetInxRecSessionID();
                            inxRecMpeg4FrameType = (Mpeg4FrameType)indexParser.GetInxRecMpeg4FrameType();
                            inxRecDateTime = indexParser.GetInxRecDateTime();
                            inxRecFrameStartPos = indexParser.GetInxRecFrameStartPos();
                            inxRecFrameLength = indexParser.GetInxRecFrameLength();
                            inxRecSyncAudio = indexParser.GetInxRecSyncAudio();
                            inxRecAudioStartPos = indexParser.GetInxRecAudioStartPos();
                            inxRecAudioLength = indexParser.GetInxRecAudioLength();
                            // A writer that has neither started nor ended is configured from this
                            // record's session. This happens for the first record and again for
                            // the re-read record after each file split.
                            if (!aviWriter.isStart() && !aviWriter.isEnd())
                            {
                                ListFileFieldsParser listParser = this.FindListRec(listStream, this.m_SegmentID, inxRecSessionID);
                                if (listParser == null)
                                {
                                    throw new Exception("Export Error: list file position error(1)!");
                                }
                                // 24 bits per pixel.
                                short bitCount = 0x18;
                                int imageWidth = listParser.GetImageWidth();
                                int imageHeight = listParser.GetImageHeight();
                                string handler = "MJPG";
                                bitmapInfoHeader.biSize = 40;
                                bitmapInfoHeader.biWidth = imageWidth;
                                bitmapInfoHeader.biHeight = imageHeight;
                                bitmapInfoHeader.biPlanes = 1;
                                bitmapInfoHeader.biBitCount = bitCount;
                                // Format 1 selects the DIVX handler and its compression code; any
                                // other value selects MJPG.
                                sessionFormat = listParser.GetListSessionFormat();
                                if (sessionFormat == 1)
                                {
                                    bitmapInfoHeader.biCompression = 0x30355844;
                                    handler = "DIVX";
                                }
                                else
                                {
                                    bitmapInfoHeader.biCompression = 0x47504A4D;
                                    handler = "MJPG";
                                }
                                // Example: 640x480 gives 640*480/8 = 38400, and 38400 * 24 =
                                // 921600 bytes, which is three bytes per pixel.
                                bitmapInfoHeader.biSizeImage = ((bitmapInfoHeader.biWidth * bitmapInfoHeader.biHeight) / 8) * bitCount;
                                bitmapInfoHeader.biXPelsPerMeter = 0;
                                bitmapInfoHeader.biYPelsPerMeter = 0;
                                bitmapInfoHeader.biClrUsed = 0;
                                bitmapInfoHeader.biClrImportant = 0;
                                size = new Size(imageWidth, imageHeight);
                                currentSessionID = inxRecSessionID;
                                aviWriter.SetVideoStream(bitmapInfoHeader, handler, frameRate, false);
                                // Fixed audio layout: one channel, 8000 samples per second, 8
                                // bits, so nAvgBytesPerSec = 8000*8/8 = 8000 and nBlockAlign =
                                // 1*8/8 = 1.
                                if (includeAudio)
                                {
                                    waveFormat.wFormatTag = 7;
                                    waveFormat.nChannels = 1;
                                    waveFormat.nSamplesPerSec = 0x1f40;
                                    waveFormat.wBitsPerSample = 8;
                                    waveFormat.cbSize = 0;
                                    waveFormat.nAvgBytesPerSec = waveFormat.nSamplesPerSec * waveFormat.wBitsPerSample;
                                    waveFormat.nAvgBytesPerSec = waveFormat.nAvgBytesPerSec / 8;
                                    waveFormat.nBlockAlign = (short)((waveFormat.nChannels * waveFormat.wBitsPerSample) / 8);
                                    aviWriter.SetAudioStream(waveFormat);
                                }
                                // The started event follows StartWrite and reports the path of the
                                // file now being written.
                                aviWriter.StartWrite();
                                this.OnExportAviStarted(currentAviPath, DateTime.Now, size);
                            }
                            else if (inxRecSessionID != currentSessionID)
                            {
                                bool bNewFile = false;
                                ListFileFieldsParser listParser = this.FindListRec(listStream, this.m_SegmentID, inxRecSessionID);
                                if (listParser == null)
                                {
                                    throw new Exception("Export Error: list file position error(2)!");
                                }
                                // Format is compared first, and size only when the format matches;
                                // whichever value changed becomes the new reference for later
                                // sessions.
                                if (listParser.GetListSessionFormat() != sessionFormat)
                                {
                                    bNewFile = true;
                                    sessionFormat = listParser.GetListSessionFormat();
                                }
                                else
                                {
                                    Size sessionSize = new Size(listParser.GetImageWidth(), listParser.GetImageHeight());
                                    if (sessionSize != size)
                                    {
                                        bNewFile = true;
                                        size = sessionSize;
                                    }
                                }
                                // Closes the current file with an OK completion, then opens the
                                // next numbered file. Example: aviFilePath C:\out\a.avi gives
                                // C:\out\a-2.avi, then C:\out\a-3.avi, because the cut always uses
                                // the original path's length minus 4.
                                if (bNewFile)
                                {
                                    aviWriter.EndWrite();
                                    this.OnExportAviCompleted(ExportResultType.OK, currentAviPath, DateTime.Now, outputRecordID);
                                    fileNumber++;
                                    currentAviPath = currentAviPath.Substring(0, aviFilePath.Length - 4) + "-" + fileNumber.ToString() + ".avi";
                                    aviWriter = new RiffAviListWriter(currentAviPath);
                                    // Steps back one index record, so the next pass re-reads it
                                    // with the fresh, unstarted writer, which configures itself
                                    // from this session. The frame has not been read yet, so the
                                    // .rec position still matches.
                                    indexStream.Seek(-IDX_FILE_RECORD_LENGTH, SeekOrigin.Current);
                                    continue;
                                }
                            }
                            // The .rec file is read strictly in order: after the first seek, each
                            // record's start position must equal where the previous read stopped,
                            // or the export ends as an error.
                            if (recordsRead == 1)
                            {
                                recStream.Seek((long)inxRecFrameStartPos, SeekOrigin.Begin);
                            }
                            else if (recStream.Position != inxRecFrameStartPos)
                            {
                                throw new Exception("Export Error: record file position error!");
                            }
                            // The frame is read even when its record is outside the range, which
                            // keeps the .rec stream in step with the index.
                            byte[] frameBuffer = new byte[inxRecFrameLength];
                            recStream.Read(frameBuffer, 0, inxRecFrameLength);
                            // Records before gopStartRecordID are skipped, and the first record
                            // past m_EndRecordID ends the loop.
                            if ((outputRecordID < gopStartRecordID) || (outputRecordID > this.m_EndRecordID))
                            {
                                if (outputRecordID > this.m_EndRecordID)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // Pauses 15 ms per written frame, so exporting N frames takes at
                                // least N * 15 ms.
                                Thread.Sleep(15);
                                // Only format-1 frames of the two I-frame types are marked as key
                                // frames; frames of any other format are passed with isKey false.
                                bool isKey = false;
                                if (sessionFormat == 1)
                                {
                                    if ((inxRecMpeg4FrameType == Mpeg4FrameType.Mpeg4GovIFrame) || (inxRecMpeg4FrameType == Mpeg4FrameType.Mpeg4IFrame))
                                    {
                                        isKey = true;
                                    }
                                }
                                // When the first written frame of a format-1 export is not
                                // Mpeg4GovIFrame, the bytes from GetFirstVolBuffer go in front of
                                // it, in one buffer of frame length plus header length.
                                if (((sessionFormat == 1) && (outputRecordID == gopStartRecordID)) && (inxRecMpeg4FrameType != Mpeg4FrameType.Mpeg4GovIFrame))
                                {
                                    byte[] volFrameBuffer = new byte[inxRecFrameLength + this.m_Mpeg4VOLBuffer.Length];
                                    Array.Copy(this.m_Mpeg4VOLBuffer, volFrameBuffer, this.m_Mpeg4VOLBuffer.Length);
                                    Array.Copy(frameBuffer, 0, volFrameBuffer, this.m_Mpeg4VOLBuffer.Length, frameBuffer.Length);
                                    // inxRecDateTime.Second is passed as the time value, so only
                                    // the seconds field (0 to 59) of the record time reaches the
                                    // writer.
                                    aviWriter.WriteVideoFrame(volFrameBuffer, isKey, inxRecDateTime.Second);
                                }
                                else
                                {
                                    aviWriter.WriteVideoFrame(frameBuffer, isKey, inxRecDateTime.Second);
                                }
                                // Audio is read by an absolute seek for each record, unlike the
                                // sequential video stream.
                                if (includeAudio && inxRecSyncAudio)
                                {
                                    byte[] audioBuffer = new byte[inxRecAudioLength];
                                    audioStream.Seek((long)inxRecAudioStartPos, SeekOrigin.Begin);
                                    audioStream.Read(audioBuffer, 0, inxRecAudioLength);
                                    aviWriter.WriteAudioFrame(audioBuffer, inxRecDateTime.Second);
                                }
                                // Progress is reported only from m_StartRecordID on, not for
                                // lead-in frames; a handler that sets Cancel stops the loop on the
                                // next pass.
                                if (outputRecordID >= this.m_StartRecordID)
                                {
                                    this.OnExportAviOutput(outputRecordID, ref this.m_Cancel);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Clamps the reported ID into the requested range before raising the
                            // error; the loop then ends, and a completed event with Error follows.
                            completedResult = ExportResultType.Error;
                            if (outputRecordID < this.m_StartRecordID)
                            {
                                outputRecordID = this.m_StartRecordID;
                            }
                            else if (outputRecordID > this.m_EndRecordID)
                            {
                                outputRecordID = this.m_EndRecordID;
                            }
                            this.OnExportAviError(ex.Message, DateTime.Now, outputRecordID);
                            break;
                        }
                        // Yields the rest of the time slice between records.
                        Thread.Sleep(0);
                    }
                }
                // Closes the writer only if it was started and not yet closed; a cancel or failure
                // before the first file was configured leaves nothing to close.
                if (aviWriter.isStart() && !aviWriter.isEnd())
                {
                    aviWriter.EndWrite();
                }
                listStream.Close();
                indexStream.Close();
                recStream.Close();
                audioStream.Close();
                listStream = null;
                indexStream = null;
                recStream = null;
                audioStream = null;
                // Example: with the range 100 to 200, a stop at record 205 reports 200, and a stop
                // at lead-in record 97 reports 100.
                if (outputRecordID < this.m_StartRecordID)
                {
                    outputRecordID = this.m_StartRecordID;
                }
                else if (outputRecordID > this.m_EndRecordID)
                {
                    outputRecordID = this.m_EndRecordID;
                }
                // Completion for the last file, carrying the path of the file being written when
                // the loop ended.
                this.OnExportAviCompleted(completedResult, currentAviPath, DateTime.Now, outputRecordID);
            }
        }

        /// <summary>
        /// Scans the list file linearly from just after its header and starts over on every call,
        /// so the shared stream's position never matters. It returns the first record matching both
        /// IDs, or null when the file ends or a record is partial.
        /// </summary>
        private ListFileFieldsParser FindListRec(FileStream stream, ushort segmentID, ushort sessionID)
        {
            byte[] buffer = new byte[LIST_FILE_RECORD_LENGTH];
            stream.Seek(LIST_FILE_HEADER_LENGTH, SeekOrigin.Begin);
            while (stream.Read(buffer, 0, LIST_FILE_RECORD_LENGTH) == LIST_FILE_RECORD_LENGTH)
            {
                ListFileFieldsParser listParser = new ListFileFieldsParser(buffer);
                if ((listParser.GetListSegmentID() == segmentID) && (listParser.GetListSessionID() == sessionID))
                {
                    return listParser;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the index record at m_FirstSessionStartRecordID and, when its frame type is 0,
        /// returns the first VOL_LENGTH bytes of that record's frame; otherwise it returns null. It
        /// opens its own streams and closes them before returning.
        /// </summary>
        private byte[] GetFirstVolBuffer()
        {
            byte[] volBuffer = null;
            string indexFileName = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".inx");
            string recFileName = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".rec");
            FileStream indexStream = new FileStream(indexFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            FileStream recStream = new FileStream(recFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            indexStream.Seek((long)(this.m_FirstSessionStartRecordID * IDX_FILE_RECORD_LENGTH), SeekOrigin.Begin);
            byte[] indexBuffer = new byte[IDX_FILE_RECORD_LENGTH];
            indexStream.Read(indexBuffer, 0, IDX_FILE_RECORD_LENGTH);
            IndexFileFieldsParser parser = new IndexFileFieldsParser(indexBuffer);
            uint inxRecFrameStartPos = parser.GetInxRecFrameStartPos();
            if (parser.GetInxRecMpeg4FrameType() == 0)
            {
                volBuffer = new byte[VOL_LENGTH];
                recStream.Seek((long)inxRecFrameStartPos, SeekOrigin.Begin);
                recStream.Read(volBuffer, 0, VOL_LENGTH);
            }
            indexStream.Close();
            indexStream = null;
            recStream.Close();
            recStream = null;
            return volBuffer;
        }

        /// <summary>
        /// Walks the index backward from chkRecordID, staying inside the session it meets first, to
        /// pick a start record. It returns -1 when the first seek fails or no record qualifies.
        /// </summary>
        private long SearchGOPStartRecID(uint chkRecordID)
        {
            long gopStartRecordID = -1L;
            string indexFileName = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".inx");
            FileStream stream = new FileStream(indexFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // Widened to long before the multiplication, so large record IDs do not overflow.
            long offset = chkRecordID * (long)IDX_FILE_RECORD_LENGTH;
            try
            {
                stream.Seek(offset, SeekOrigin.Begin);
            }
            catch
            {
                return gopStartRecordID;
            }
            DateTime firstFrameTime = DateTime.MaxValue;
            int firstSessionID = -1;
            while (true)
            {
                byte[] buffer = new byte[IDX_FILE_RECORD_LENGTH];
                uint recordID = 0;
                ushort sessionID = 0;
                // A zero-byte read past the end parses nothing and falls through to the backward
                // seek.
                if (stream.Read(buffer, 0, IDX_FILE_RECORD_LENGTH) != 0)
                {
                    IndexFileFieldsParser parser = new IndexFileFieldsParser(buffer);
                    recordID = parser.GetInxRecRecordID();
                    sessionID = parser.GetInxRecSessionID();
                    if (firstSessionID == -1)
                    {
                        firstSessionID = sessionID;
                    }
                    // Leaving the starting session ends the search with whatever has been found so
                    // far.
                    if (sessionID != firstSessionID)
                    {
                        break;
                    }
                    byte frameType = parser.GetInxRecMpeg4FrameType();
                    // Type 3 records are accepted while they share the time of the first type-3
                    // record met, and each moves the result back; a different time stops the
                    // search. Types 0 and 1 are taken at once and end the search, while other
                    // types are passed over.
                    if (frameType == 3)
                    {
                        if (firstFrameTime == DateTime.MaxValue)
                        {
                            firstFrameTime = parser.GetInxRecDateTime();
                        }
                        DateTime inxRecDateTime = parser.GetInxRecDateTime();
                        if (firstFrameTime != inxRecDateTime)
                        {
                            break;
                        }
                        gopStartRecordID = recordID;
                    }
                    else if ((frameType == 0) || (frameType == 1))
                    {
                        gopStartRecordID = recordID;
                        break;
                    }
                }
                try
                {
                    // -66 is two 33-byte records: back over the record just read and onto the one
                    // before it. Example: after reading record 100 the position is 3333, and 3333
                    // - 66 = 3267 is record 99. A seek before the start throws and ends the
                    // search.
                    stream.Seek(-66L, SeekOrigin.Current);
                }
                catch
                {
                    break;
                }
            }
            stream.Close();
            stream = null;
            return gopStartRecordID;
        }

        private Bitmap ModifyBitmap(Bitmap orgBitmap, string strRecordTime, string strChTitle)
        {
            Graphics graphics = Graphics.FromImage(orgBitmap);
            StringFormat format = new StringFormat();
            Font font = new Font("Arial Black", 15f);
            SizeF titleSize = graphics.MeasureString(strChTitle, font);
            SolidBrush brush = new SolidBrush(Color.FromArgb(0x7d, 0xff, 0, 0));
            Pen pen = new Pen(Color.FromArgb(0xff, 0xff, 0xff));
            if ((strChTitle != null) && (strChTitle != ""))
            {
                PointF titlePoint = new PointF(5f, 2f);
                GraphicsPath titlePath = new GraphicsPath();
                titlePath.AddString(strChTitle, font.FontFamily, (int) font.Style, font.Size, titlePoint, format);
                graphics.FillPath(brush, titlePath);
                graphics.DrawPath(pen, titlePath);
            }
            if ((strRecordTime != null) && (strRecordTime != ""))
            {
                PointF timePoint = new PointF(5f, orgBitmap.Height - titleSize.Height);
                timePoint.Y += titleSize.Height / 4f;
                GraphicsPath timePath = new GraphicsPath();
                timePath.AddString(strRecordTime, font.FontFamily, (int) font.Style, font.Size, timePoint, format);
                graphics.FillPath(brush, timePath);
                graphics.DrawPath(pen, timePath);
            }
            return orgBitmap;
        }

        private delegate void AsynExport(string aviFilePath, int frameRate, bool includeAudio);
    }
}
