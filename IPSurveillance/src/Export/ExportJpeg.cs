/*
 * Exports a span of recorded frames from one channel segment as numbered JPEG files. It reads the
 * segment's .inx index, whose fixed 33-byte records give each frame's record ID, session, type,
 * time, alarm flags, start position and length, and the .rec file that holds the frame bytes. The
 * constructor fixes the channel, segment and inclusive record range and reads the session's VOL
 * header. Export then searches back for a point decoding can start from, feeds frames before the
 * range to the decoder without output, turns each in-range frame into a bitmap, can stamp title
 * and time on it, and writes it behind a 64-byte header. Progress goes out through five events,
 * and the output event's handler can cancel the run.
 */
namespace IPSurveillance.Export
{
    using DorlaVo;
    using IPSurveillance.Disk;
    using IPSurveillance.Utils;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;

    public class ExportJpeg
    {
        /// <summary>
        /// Channel and segment pick the Rec folder and the .inx and .rec file names used by every
        /// read.
        /// </summary>
        private int m_ChannelID;
        private ushort m_SegmentID;
        /// <summary>
        /// Start and end bound the exported record IDs inclusively; both ends are written when in
        /// the index.
        /// </summary>
        private uint m_StartRecordID;
        private uint m_EndRecordID;
        /// <summary>
        /// Index position of the record whose frame gives the VOL header that primes the decoder.
        /// </summary>
        private uint m_FirstSessionStartRecordID;
        private const int VOL_LENGTH = 20;
        private AsynExport asynExportJpeg;
        /// <summary>
        /// Read at the top of each loop pass; it is set only through the Cancel value a handler of
        /// the output event returns.
        /// </summary>
        private bool m_Cancel = false;
        private ExportJpegStartedEventHandler m_OnExportJpegStarted;
        private ExportJpegCompletedEventHandler m_OnExportJpegCompleted;
        private ExportJpegErrorEventHandler m_OnExportJpegError;
        private ExportJpegOutputEventHandler m_OnExportJpegOutput;
        private ExportJpegSizeChangedEventHandler m_OnExportJpegSizeChanged;
        private const int IDX_FILE_RECORD_LENGTH = 0x21;
        private const int LIST_FILE_HEADER_LENGTH = 60;
        /// <summary>
        /// Filled once in the constructor and handed to each new decoder before its first frame.
        /// </summary>
        private byte[] m_Mpeg4VOLBuffer;
        private string m_RecordRootPath;
        private string m_RecordSubPath;

        /// <summary>
        /// Each event's accessors are marked Synchronized, so they lock the instance and handlers
        /// added or removed from different threads are not lost.
        /// </summary>
        public event ExportJpegStartedEventHandler onExportJpegStarted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_OnExportJpegStarted = (ExportJpegStartedEventHandler) Delegate.Combine(this.m_OnExportJpegStarted, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_OnExportJpegStarted = (ExportJpegStartedEventHandler) Delegate.Remove(this.m_OnExportJpegStarted, value);
            }
        }

        public event ExportJpegCompletedEventHandler onExportJpegCompleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_OnExportJpegCompleted = (ExportJpegCompletedEventHandler) Delegate.Combine(this.m_OnExportJpegCompleted, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_OnExportJpegCompleted = (ExportJpegCompletedEventHandler) Delegate.Remove(this.m_OnExportJpegCompleted, value);
            }
        }

        public event ExportJpegErrorEventHandler onExportJpegError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_OnExportJpegError = (ExportJpegErrorEventHandler) Delegate.Combine(this.m_OnExportJpegError, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_OnExportJpegError = (ExportJpegErrorEventHandler) Delegate.Remove(this.m_OnExportJpegError, value);
            }
        }

        public event ExportJpegOutputEventHandler onExportJpegOutput
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_OnExportJpegOutput = (ExportJpegOutputEventHandler) Delegate.Combine(this.m_OnExportJpegOutput, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_OnExportJpegOutput = (ExportJpegOutputEventHandler) Delegate.Remove(this.m_OnExportJpegOutput, value);
            }
        }

        public event ExportJpegSizeChangedEventHandler onExportJpegSizeChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_OnExportJpegSizeChanged = (ExportJpegSizeChangedEventHandler) Delegate.Combine(this.m_OnExportJpegSizeChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_OnExportJpegSizeChanged = (ExportJpegSizeChangedEventHandler) Delegate.Remove(this.m_OnExportJpegSizeChanged, value);
            }
        }

        /// <summary>
        /// Has the same effect as the event's add accessor but takes no lock; Delegate.Combine on a
        /// null list returns the handler, which matches the null branch.
        /// </summary>
        public void AddOnExportJpegStarted(ExportJpegStartedEventHandler handler)
        {
            if (this.m_OnExportJpegStarted == null)
            {
                this.m_OnExportJpegStarted = handler;
                return;
            }
            this.m_OnExportJpegStarted = (ExportJpegStartedEventHandler) Delegate.Combine(this.m_OnExportJpegStarted, handler);
        }

        public void RemoveOnExportJpegStarted(ExportJpegStartedEventHandler handler)
        {
            this.m_OnExportJpegStarted = (ExportJpegStartedEventHandler) Delegate.Remove(this.m_OnExportJpegStarted, handler);
        }

        public void AddOnExportJpegSizeChanged(ExportJpegSizeChangedEventHandler handler)
        {
            if (this.m_OnExportJpegSizeChanged == null)
            {
                this.m_OnExportJpegSizeChanged = handler;
                return;
            }
            this.m_OnExportJpegSizeChanged = (ExportJpegSizeChangedEventHandler) Delegate.Combine(this.m_OnExportJpegSizeChanged, handler);
        }

        public void RemoveOnExportJpegSizeChanged(ExportJpegSizeChangedEventHandler handler)
        {
            this.m_OnExportJpegSizeChanged = (ExportJpegSizeChangedEventHandler) Delegate.Remove(this.m_OnExportJpegSizeChanged, handler);
        }

        public void AddOnExportJpegCompleted(ExportJpegCompletedEventHandler handler)
        {
            if (this.m_OnExportJpegCompleted == null)
            {
                this.m_OnExportJpegCompleted = handler;
                return;
            }
            this.m_OnExportJpegCompleted = (ExportJpegCompletedEventHandler) Delegate.Combine(this.m_OnExportJpegCompleted, handler);
        }

        public void RemoveOnExportJpegCompleted(ExportJpegCompletedEventHandler handler)
        {
            this.m_OnExportJpegCompleted = (ExportJpegCompletedEventHandler) Delegate.Remove(this.m_OnExportJpegCompleted, handler);
        }

        public void AddOnExportJpegError(ExportJpegErrorEventHandler handler)
        {
            if (this.m_OnExportJpegError == null)
            {
                this.m_OnExportJpegError = handler;
                return;
            }
            this.m_OnExportJpegError = (ExportJpegErrorEventHandler) Delegate.Combine(this.m_OnExportJpegError, handler);
        }

        public void RemoveOnExportJpegError(ExportJpegErrorEventHandler handler)
        {
            this.m_OnExportJpegError = (ExportJpegErrorEventHandler) Delegate.Remove(this.m_OnExportJpegError, handler);
        }

        public void AddOnExportJpegOutput(ExportJpegOutputEventHandler handler)
        {
            if (this.m_OnExportJpegOutput == null)
            {
                this.m_OnExportJpegOutput = handler;
                return;
            }
            this.m_OnExportJpegOutput = (ExportJpegOutputEventHandler) Delegate.Combine(this.m_OnExportJpegOutput, handler);
        }

        public void RemoveOnExportJpegOutput(ExportJpegOutputEventHandler handler)
        {
            this.m_OnExportJpegOutput = (ExportJpegOutputEventHandler) Delegate.Remove(this.m_OnExportJpegOutput, handler);
        }

        /// <summary>
        /// Reads the .inx and .rec files at once through GetFirstVolBuffer, so for channel 5 and
        /// segment 2 the files Rec5\5-2.inx and Rec5\5-2.rec under the root must already exist or
        /// the FileStream opens throw here.
        /// </summary>
        public ExportJpeg(string recordPath, int channelID, ushort segmentID, uint startRecordID, uint endRecordID, uint firstSessionStartRecordID)
        {
            this.m_RecordRootPath = recordPath;
            this.m_RecordSubPath = Path.Combine(this.m_RecordRootPath, "Rec" + channelID.ToString());
            this.m_ChannelID = channelID;
            this.m_SegmentID = segmentID;
            this.m_StartRecordID = startRecordID;
            this.m_EndRecordID = endRecordID;
            this.m_FirstSessionStartRecordID = firstSessionStartRecordID;
            this.m_Mpeg4VOLBuffer = this.GetFirstVolBuffer();
        }

        /// <summary>
        /// Runs Export on a thread-pool thread through the delegate; events are raised on that
        /// thread, not on the caller's.
        /// </summary>
        public IAsyncResult BeginExport(string jpegFilePath, bool markDateTime, bool markTitle, bool markStatus, AsyncCallback callback, object asyncState)
        {
            // The delegate is kept in a field, so only the delegate of the latest BeginExport call
            // is held.
            this.asynExportJpeg = new AsynExport(this.Export);
            return this.asynExportJpeg.BeginInvoke(jpegFilePath, markDateTime, markTitle, markStatus, callback, asyncState);
        }

        public void EndExport(IAsyncResult asyncResult)
        {
        }

        /// <summary>
        /// Writes 1.jpg, 2.jpg and so on into the folder jpegFilePath, one per in-range record,
        /// raising Started once, SizeChanged when the image size changes, Output after each file
        /// and Completed at the end, with Error just before Completed if a record fails.
        /// </summary>
        public void Export(string jpegFilePath, bool markDateTime, bool markTitle, bool markStatus)
        {
            // The mark mode is handed to the decoder or drawer with every frame, so alarm marking
            // only happens when markStatus is set.
            StateMark mode = StateMark.None;
            if (markStatus)
            {
                mode = StateMark.Mark;
            }
            if (!Directory.Exists(jpegFilePath))
            {
                try
                {
                    Directory.CreateDirectory(jpegFilePath);
                }
                catch (Exception exception)
                {
                    // A folder that cannot be created is shown in a message box and the call ends
                    // without raising any event.
                    MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            // Decoding has to start from a frame the decoder can stand on, so reading begins at
            // the record found by searching back from the start record rather than at the start
            // record itself; -1 means none was found and nothing is exported or reported.
            long gopStartRecordID = this.SearchGOPStartRecID(this.m_StartRecordID);
            if (gopStartRecordID != -1L)
            {
                string listFilePath = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + ".exl");
                string indexFilePath = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".inx");
                string recFilePath = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".rec");
                // FileShare.ReadWrite lets the files be read while another stream still holds them
                // open for writing.
                FileStream listStream = new FileStream(listFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                FileStream indexStream = new FileStream(indexFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                FileStream recStream = new FileStream(recFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                string channelTitle = null;
                if (markTitle)
                {
                    // The first 60 bytes of the .exl file are the list header, parsed for a title
                    // and an IP address that are joined as "title - address".
                    byte[] buffer = new byte[LIST_FILE_HEADER_LENGTH];
                    listStream.Seek(0L, SeekOrigin.Begin);
                    listStream.Read(buffer, 0, LIST_FILE_HEADER_LENGTH);
                    ListFileHeaderParser headerParser = new ListFileHeaderParser(buffer);
                    channelTitle = headerParser.GetListTitle() + " - " + headerParser.GetListIPAddress().ToString();
                }
                // The list file is only needed for the title, so it is closed before the frame
                // loop.
                listStream.Close();
                listStream = null;
                // Index records are fixed at 0x21 (33) bytes, so record N starts at N * 33; e.g.
                // record 100 starts at byte 3300.
                long offset = gopStartRecordID * IDX_FILE_RECORD_LENGTH;
                indexStream.Seek(offset, SeekOrigin.Begin);
                int recordsRead = 0;
                XvidDecoder decoder = null;
                JpegDrawer drawer = null;
                Size size = new Size(0, 0);
                string errorMessage = "";
                ExportResultType result = ExportResultType.OK;
                // Counts written files so names start at 1 on each run; the third image written is
                // 3.jpg.
                int jpegFileNumber = 0;
                byte[] indexBuffer = new byte[IDX_FILE_RECORD_LENGTH];
                uint outputRecordID = (uint) gopStartRecordID;
                Mpeg4FrameType frameType = Mpeg4FrameType.None;
                DateTime recordTime = DateTime.MinValue;
                uint frameStartPos = 0;
                int length = 0;
                bool sensorAlarm = false;
                bool motionAlarm = false;
                // Started is raised only after the start point was found and all three files
                // opened.
                this.OnExportJpegStarted(DateTime.Now);
                while (true)
                {
                    if (this.m_Cancel)
                    {
                        result = ExportResultType.Canceled;
                        break;
                    }
                    try
                    {
                        // A read of zero bytes means the index is used up, which ends the loop
                        // with the result still OK.
                        if (indexStream.Read(indexBuffer, 0, IDX_FILE_RECORD_LENGTH) == 0)
                        {
                            break;
                        }
                        recordsRead++;
                        IndexFileFieldsParser indexParser = new IndexFileFieldsParser(indexBuffer);
                        outputRecordID = indexParser.GetInxRecRecordID();
                        // Frame type None marks a frame for JpegDrawer; every other type goes to
                        // the decoder.
                        frameType = (Mpeg4FrameType) indexParser.GetInxRecMpeg4FrameType();
                        recordTime = indexParser.GetInxRecDateTime();
                        frameStartPos = indexParser.GetInxRecFrameStartPos();
                        length = indexParser.GetInxRecFrameLength();
                        sensorAlarm = indexParser.GetInxRecIsSensorAlarm();
                        motionAlarm = indexParser.GetInxRecIsMotionAlarm();
                        // Only the first frame is sought in the .rec file; after that frames must
                        // lie back to back, and any gap is treated as an export error.
                        if (recordsRead == 1)
                        {
                            recStream.Seek((long) frameStartPos, SeekOrigin.Begin);
                        }
                        else if (recStream.Position != frameStartPos)
                        {
                            throw new Exception("Export Error: record file position error!");
                        }
                        byte[] frameBuffer = new byte[length];
                        // The frame is read even when it is outside the range, so the .rec
                        // position stays aligned with the next index record.
                        recStream.Read(frameBuffer, 0, length);
                        // Only records inside the inclusive range give files; for start 100 and
                        // end 120, records 100 to 120 are written.
                        if ((outputRecordID >= this.m_StartRecordID) && (outputRecordID <= this.m_EndRecordID))
                        {
                            Bitmap img = null;
                            if (frameType != Mpeg4FrameType.None)
                            {
                                // The decoder is primed with the VOL header of the session's first
                                // record before any frame is given to it.
                                if (decoder == null)
                                {
                                    decoder = new XvidDecoder();
                                    decoder.DecodeOnly(this.m_Mpeg4VOLBuffer);
                                }
                                if (markStatus)
                                {
                                    decoder.SetMotionAlarmState(motionAlarm);
                                    decoder.SetSensorAlarmState(sensorAlarm);
                                }
                                img = decoder.DecodeToImage(frameBuffer, mode);
                            }
                            else
                            {
                                if (drawer == null)
                                {
                                    drawer = new JpegDrawer();
                                }
                                if (markStatus)
                                {
                                    drawer.SetMotionAlarmState(motionAlarm);
                                    drawer.SetSensorAlarmState(sensorAlarm);
                                }
                                img = drawer.DecodeToImage(frameBuffer, mode);
                            }
                            if (markDateTime || markTitle)
                            {
                                string strRecordTime = null;
                                string strChTitle = null;
                                if (markDateTime)
                                {
                                    strRecordTime = recordTime.ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString);
                                }
                                if (markTitle)
                                {
                                    strChTitle = channelTitle;
                                }
                                img = this.ModifyBitmap(img, strRecordTime, strChTitle);
                            }
                            // SizeChanged fires for the first image and again whenever a later
                            // image differs in size.
                            if (size.IsEmpty || (img.Size != size))
                            {
                                size = img.Size;
                                this.OnExportJpegSizeChanged(img.Size);
                            }
                            // Sleep(0) gives up the rest of the time slice to other ready threads
                            // before the file is written.
                            Thread.Sleep(0);
                            jpegFileNumber++;
                            string jpegPath = Path.Combine(jpegFilePath, jpegFileNumber.ToString() + ".jpg");

                            using (MemoryStream imageStream = new MemoryStream())
                            {
                                // Save the image to the memory stream
                                img.Save(imageStream, ImageFormat.Jpeg);

                                // Allocate a buffer for additional metadata and image data
                                byte[] imageData = new byte[imageStream.Length + 64];

                                // Reset the memory stream position
                                imageStream.Seek(0, SeekOrigin.Begin);

                                // Read the image data from the memory stream into the image data buffer
                                imageStream.Read(imageData, 64, (int)imageStream.Length);

                                // Define a magic header tag for the file type detection
                                imageData[0] = 0xff;
                                // The 64-byte block opens like a JPEG file: SOI marker then an
                                // APP0 marker whose length field (0x003e = 62) covers the rest of
                                // the 64-byte block, so decoders skip the metadata and reach the
                                // real JPEG at offset 64.
                                imageData[1] = 0xd8;
                                imageData[2] = 0xff;
                                imageData[3] = 0xe0;
                                imageData[4] = 0;
                                imageData[5] = 0x3e;

                                // Here we start generating additional metadata
                                // Insert the data length at position 8 in the buffer
                                Array.Copy(ConvertFunction.ConvertNumToLEHex(imageData.Length, 4), 0, imageData, 8, 4);

                                // Insert the metadata tag
                                Array.Copy(ConvertFunction.ConvertNumToLEHex(2002, 2), 0, imageData, 12, 2);

                                // Insert "our variant" of the image capture timestamp
                                imageData[14] = ConvertFunction.ConvertNumToLEHex(recordTime.Day, 1)[0];
                                imageData[15] = ConvertFunction.ConvertNumToLEHex(recordTime.Month, 1)[0];
                                imageData[16] = ConvertFunction.ConvertNumToLEHex(recordTime.Minute, 1)[0];
                                imageData[17] = ConvertFunction.ConvertNumToLEHex(recordTime.Hour, 1)[0];
                                imageData[19] = ConvertFunction.ConvertNumToLEHex(recordTime.Second, 1)[0];

                                // Insert the image dimensions
                                Array.Copy(ConvertFunction.ConvertNumToLEHex(img.Width, 2), 0, imageData, 36, 2);
                                Array.Copy(ConvertFunction.ConvertNumToLEHex(img.Height, 2), 0, imageData, 38, 2);

                                // Calculate and insert the XOR checksum of the metadata section
                                byte dataCrc8 = imageData[12];
                                for (int i = 13; i <= 19; ++i)
                                {
                                    dataCrc8 ^= imageData[i];
                                }
                                imageData[6] = dataCrc8;

                                // Calculate and insert the XOR checksum of the image data section
                                dataCrc8 = imageData[64];
                                for (int i = 65; i < imageData.Length; ++i)
                                {
                                    dataCrc8 ^= imageData[i];
                                }
                                imageData[7] = dataCrc8;

                                // Save the file to disk
                                FileStream jpegFileStream = File.OpenWrite(jpegPath);
                                jpegFileStream.Write(imageData, 0, imageData.Length);
                                jpegFileStream.Close();
                            }

                            // Raised after the file is on disk; a handler's Cancel is copied into
                            // m_Cancel and stops the loop at the next pass.
                            this.OnExportJpegOutput(outputRecordID, ref this.m_Cancel);
                        }
                        else if ((outputRecordID < this.m_StartRecordID) && (frameType != Mpeg4FrameType.None))
                        {
                            if (decoder == null)
                            {
                                decoder = new XvidDecoder();
                                decoder.DecodeOnly(this.m_Mpeg4VOLBuffer);
                            }
                            decoder.DecodeOnly(frameBuffer);
                        }
                        else if (outputRecordID > this.m_EndRecordID)
                        {
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        // The reported ID is clamped into the range before Error is raised;
                        // Completed still follows after the loop, carrying the Error result.
                        result = ExportResultType.Error;
                        if (outputRecordID < this.m_StartRecordID)
                        {
                            outputRecordID = this.m_StartRecordID;
                        }
                        else if (outputRecordID > this.m_EndRecordID)
                        {
                            outputRecordID = this.m_EndRecordID;
                        }
                        this.OnExportJpegError(errorMessage, DateTime.Now, outputRecordID);
                        break;
                    }
                    // Each loop pass yields the thread for a while, which paces the export.
                    Thread.Sleep(15);
                }
                // The .inx and .rec streams are closed here once the loop has ended.
                indexStream.Close();
                recStream.Close();
                indexStream = null;
                recStream = null;
                if (decoder != null)
                {
                    decoder.Dispose();
                    decoder = null;
                }
                if (drawer != null)
                {
                    drawer.Dispose();
                    drawer = null;
                }
                // The ID reported on completion is clamped into the requested start to end range,
                // even when reading stopped early or never reached it.
                if (outputRecordID < this.m_StartRecordID)
                {
                    outputRecordID = this.m_StartRecordID;
                }
                else if (outputRecordID > this.m_EndRecordID)
                {
                    outputRecordID = this.m_EndRecordID;
                }
                this.OnExportJpegCompleted(result, DateTime.Now, outputRecordID);
            }
        }

        /// <summary>
        /// Called once from the constructor; its result is the only VOL header any decoder in this
        /// instance receives.
        /// </summary>
        private byte[] GetFirstVolBuffer()
        {
            byte[] volBuffer = null;
            string indexFilePath = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".inx");
            string recFilePath = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".rec");
            FileStream indexStream = new FileStream(indexFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            FileStream recStream = new FileStream(recFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // Reads the index record of the session's first record; only if its frame type is 0
            // are the first VOL_LENGTH (20) bytes of its frame taken as the VOL header, otherwise
            // null is returned.
            indexStream.Seek((long) (this.m_FirstSessionStartRecordID * IDX_FILE_RECORD_LENGTH), SeekOrigin.Begin);
            byte[] indexBuffer = new byte[IDX_FILE_RECORD_LENGTH];
            indexStream.Read(indexBuffer, 0, IDX_FILE_RECORD_LENGTH);
            IndexFileFieldsParser parser = new IndexFileFieldsParser(indexBuffer);
            uint offset = parser.GetInxRecFrameStartPos();
            if (parser.GetInxRecMpeg4FrameType() == 0)
            {
                volBuffer = new byte[VOL_LENGTH];
                recStream.Seek((long) offset, SeekOrigin.Begin);
                recStream.Read(volBuffer, 0, VOL_LENGTH);
            }
            indexStream.Close();
            indexStream = null;
            recStream.Close();
            recStream = null;
            return volBuffer;
        }

        /// <summary>
        /// Draws on the passed bitmap itself and returns that same instance; the text is filled in
        /// half-transparent red and outlined in white, in a 15-point font.
        /// </summary>
        private Bitmap ModifyBitmap(Bitmap orgBitmap, string strRecordTime, string strChTitle)
        {
            Graphics graphics = Graphics.FromImage(orgBitmap);
            StringFormat format = new StringFormat();
            Font font = new Font("Arial Black", 15f);
            SizeF timeSize = graphics.MeasureString(strRecordTime, font);
            SolidBrush brush = new SolidBrush(Color.FromArgb(0x7d, 0xff, 0, 0));
            Pen pen = new Pen(Color.FromArgb(0xff, 0xff, 0xff));
            if ((strChTitle != null) && (strChTitle != ""))
            {
                // The title is placed at the top left, 5 pixels in and 2 down.
                PointF titlePoint = new PointF(5f, 2f);
                GraphicsPath titlePath = new GraphicsPath();
                titlePath.AddString(strChTitle, font.FontFamily, (int) font.Style, font.Size, titlePoint, format);
                graphics.FillPath(brush, titlePath);
                graphics.DrawPath(pen, titlePath);
            }
            if ((strRecordTime != null) && (strRecordTime != ""))
            {
                // The time line sits near the bottom, placed by the measured height of the time
                // string.
                PointF timePoint = new PointF(5f, (orgBitmap.Height - timeSize.Height) + (timeSize.Height / 4f));
                GraphicsPath timePath = new GraphicsPath();
                timePath.AddString(strRecordTime, font.FontFamily, (int) font.Style, font.Size, timePoint, format);
                graphics.FillPath(brush, timePath);
                graphics.DrawPath(pen, timePath);
            }
            return orgBitmap;
        }

        /// <summary>
        /// Each raise method calls the handlers on the thread running Export and does nothing when
        /// none are attached.
        /// </summary>
        private void OnExportJpegStarted(DateTime startDateTime)
        {
            if (this.m_OnExportJpegStarted != null)
            {
                ExportJpegStartedEventArgs e = new ExportJpegStartedEventArgs(startDateTime);
                this.m_OnExportJpegStarted(this, e);
            }
        }

        private void OnExportJpegCompleted(ExportResultType result, DateTime endDateTime, uint outputRecordID)
        {
            if (this.m_OnExportJpegCompleted != null)
            {
                ExportJpegCompletedEventArgs e = new ExportJpegCompletedEventArgs(result, endDateTime, outputRecordID);
                this.m_OnExportJpegCompleted(this, e);
            }
        }

        private void OnExportJpegError(string message, DateTime errorDateTime, uint outputRecordID)
        {
            if (this.m_OnExportJpegError != null)
            {
                ExportJpegErrorEventArgs e = new ExportJpegErrorEventArgs(message, errorDateTime, outputRecordID);
                this.m_OnExportJpegError(this, e);
            }
        }

        /// <summary>
        /// A handler may set Cancel, which is copied back into the flag the export loop checks
        /// before each record.
        /// </summary>
        private void OnExportJpegOutput(uint outputRecordID, ref bool cancel)
        {
            if (this.m_OnExportJpegOutput != null)
            {
                // The handler sees the current flag and may change the Cancel on the event args.
                ExportJpegOutputEventArgs e = new ExportJpegOutputEventArgs(outputRecordID, cancel);
                this.m_OnExportJpegOutput(this, e);
                cancel = e.Cancel;
            }
        }

        private void OnExportJpegSizeChanged(Size nowImageSize)
        {
            if (this.m_OnExportJpegSizeChanged != null)
            {
                ExportJpegSizeChangedEventArgs e = new ExportJpegSizeChangedEventArgs(nowImageSize);
                this.m_OnExportJpegSizeChanged(this, e);
            }
        }

        /// <summary>
        /// Walks backwards from chkRecordID within the same session to find where decoding can
        /// start. Type 0 or 1 stops at once; type 3 records are accepted while they share one
        /// timestamp. Returns -1 if the seek fails or nothing fits.
        /// </summary>
        private long SearchGOPStartRecID(uint chkRecordID)
        {
            long gopStartRecordID = -1L;
            string path = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".inx");
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // The record ID is widened to long before multiplying, so large IDs do not overflow
            // 32-bit arithmetic.
            long offset = chkRecordID * (long) IDX_FILE_RECORD_LENGTH;
            try
            {
                stream.Seek(offset, SeekOrigin.Begin);
            }
            catch
            {
                return gopStartRecordID;
            }
            // MaxValue marks that no type 3 record has been seen yet.
            DateTime firstFrameTime = DateTime.MaxValue;
            int firstSessionID = -1;
            while (true)
            {
                byte[] buffer = new byte[IDX_FILE_RECORD_LENGTH];
                uint recordID = 0;
                ushort sessionID = 0;
                if (stream.Read(buffer, 0, IDX_FILE_RECORD_LENGTH) != 0)
                {
                    IndexFileFieldsParser parser = new IndexFileFieldsParser(buffer);
                    recordID = parser.GetInxRecRecordID();
                    sessionID = parser.GetInxRecSessionID();
                    if (firstSessionID == -1)
                    {
                        // The session of the first record read sets the boundary; crossing into
                        // another session ends the search.
                        firstSessionID = sessionID;
                    }
                    if (sessionID != firstSessionID)
                    {
                        break;
                    }
                    byte frameType = parser.GetInxRecMpeg4FrameType();
                    // Type 0 or 1 ends the search at this very record.
                    if ((frameType == 0) || (frameType == 1))
                    {
                        gopStartRecordID = recordID;
                        break;
                    }
                    // A run of type 3 records keeps moving the start back while their time matches
                    // the first one seen; with record 10 of type 1 and records 11 and 12 of type 3
                    // at one time, a search from 12 sets 12, then 11, then stops on 10.
                    if (frameType == 3)
                    {
                        if (firstFrameTime == DateTime.MaxValue)
                        {
                            firstFrameTime = parser.GetInxRecDateTime();
                        }
                        if (firstFrameTime != parser.GetInxRecDateTime())
                        {
                            break;
                        }
                        // Types other than 0, 1 and 3 neither set a start nor stop the walk, which
                        // goes on to the previous record.
                        gopStartRecordID = recordID;
                    }
                }
                try
                {
                    // Each pass reads one 33-byte record forward, so stepping back 66 bytes lands
                    // on the previous record; a seek before byte 0 throws and ends the search.
                    stream.Seek(-66L, SeekOrigin.Current);
                    continue;
                }
                catch
                {
                }
                break;
            }
            // The index stream is closed here for every result, found or not.
            stream.Close();
            stream = null;
            return gopStartRecordID;
        }

        /// <summary>
        /// Has the same signature as Export, so BeginExport can run Export through the delegate's
        /// BeginInvoke.
        /// </summary>
        private delegate void AsynExport(string jpegFilePath, bool markDateTime, bool markTitle, bool markStatus);
    }
}
