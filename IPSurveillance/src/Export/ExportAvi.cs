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
    /// Reads one segment of a channel's recording and writes it to one or more AVI files. A new
    /// file is started whenever the session's picture format or size changes. Progress and results
    /// are reported through the four events, which are raised on whichever thread runs Export.
    /// </summary>
    public class ExportAvi
    {
        private string m_RecordRootPath;
        private string m_RecordSubPath;
        private int m_ChannelID;
        private ushort m_SegmentID;
        private uint m_StartRecordID;
        private uint m_EndRecordID;
        private uint m_FirstSessionStartRecordID;
        private AsynExport asynExportAvi;
        private byte[] m_Mpeg4VOLBuffer;
        private bool m_Cancel;
        private ManualResetEvent stopEvent;
        private const int VOL_LENGTH = 20;
        private const int IDX_FILE_RECORD_LENGTH = 33;
        private const int LIST_FILE_HEADER_LENGTH = 60;
        private const int LIST_FILE_RECORD_LENGTH = 20;
        private ExportAviStartedEventHandler m_ExportAviStartedHandler;
        private ExportAviCompletedEventHandler m_ExportAviCompletedHandler;
        private ExportAviErrorEventHandler m_ExportAviErrorHandler;
        private ExportAviOutputEventHandler m_ExportAviOutputHandler;

        public event ExportAviStartedEventHandler onExportAviStarted
        {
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

        private void OnExportAviStarted(string exportFileName, DateTime startDateTime, Size exportImageSize)
        {
            if (this.m_ExportAviStartedHandler != null)
            {
                ExportAviStartedEventArgs e = new ExportAviStartedEventArgs(exportFileName, startDateTime, exportImageSize);
                this.m_ExportAviStartedHandler(this, e);
            }
        }

        /// <summary>
        /// Unlike the event accessors, these Add and Remove methods are not synchronized.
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
        /// A handler can set Cancel on the event args, and that value is copied back into the
        /// caller's flag. Export passes m_Cancel here, so a handler stops the loop before the next
        /// index record is read.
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
        /// Opens the segment's index and record files at once to read the MPEG-4 header of the
        /// first session, so those files must already exist when the object is built.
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
        /// Runs Export on a thread-pool thread through the delegate's BeginInvoke. The events are
        /// raised on that thread, so UI handlers must marshal back to the form themselves.
        /// </summary>
        public IAsyncResult BeginExport(string aviFilePath, int frameRate, bool includeAudio, AsyncCallback callback, object asyncState)
        {
            this.asynExportAvi = new AsynExport(this.Export);
            return this.asynExportAvi.BeginInvoke(aviFilePath, frameRate, includeAudio, callback, asyncState);
        }

        public void EndExport(IAsyncResult asyncResult)
        {
        }

        public void Export(string aviFilePath, int frameRate, bool includeAudio)
        {
            BITMAPINFOHEADER bitmapInfoHeader = new BITMAPINFOHEADER();
            WAVEFORMATEX waveFormat = new WAVEFORMATEX();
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
            // Moves the start back to the nearest key frame at or before the requested record, so
            // decoding can begin cleanly. A negative result means no usable start was found, and
            // nothing is exported or reported.
            long index = this.SearchGOPStartRecID(this.m_StartRecordID);
            if (index >= 0L)
            {
                string path = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + ".exl");
                string jpegIndxFileName = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".inx");
                string jpegRecFileName = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".rec");
                string avwRecFileName = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".awv");
                FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                FileStream stream2 = new FileStream(jpegIndxFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                FileStream stream3 = new FileStream(jpegRecFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                FileStream stream4 = new FileStream(avwRecFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // Index records are fixed at 33 bytes each, so a record ID times 33 gives its byte
                // offset. For example, record 100 starts at byte 3300.
                long offset = index * 33L;
                stream2.Seek(offset, SeekOrigin.Begin);
                int num3 = 0;
                ushort num5 = 0;
                Size size = new Size(0, 0);
                byte num6 = 2;
                int num7 = 1;
                string str3 = aviFilePath;
                ExportResultType completedResult = ExportResultType.OK;
                byte[] buffer = new byte[33];
                // Until the first record is read, this holds the key-frame index. Both the error
                // report and the completion report clamp it into the range from start ID to end
                // ID.
                uint outputRecordID = (uint)index;
                ushort inxRecSessionID = 0;
                Mpeg4FrameType inxRecMpeg4FrameType = Mpeg4FrameType.None;
                DateTime inxRecDateTime = DateTime.MinValue;
                uint inxRecFrameStartPos = 0;
                int inxRecFrameLength = 0;
                bool inxRecSyncAudio = false;
                uint inxRecAudioStartPos = 0;
                int inxRecAudioLength = 0;
                RiffAviListWriter aviWriter = new RiffAviListWriter(str3);
                while (true)
                {
                    if (this.m_Cancel)
                    {
                        completedResult = ExportResultType.Canceled;
                        break;
                    }
                    else
                    {
                        try
                        {
                            if (stream2.Read(buffer, 0, 33) == 0)
                            {
                                break;
                            }
                            num3++;
                            IndexFileFieldsParser parser = new IndexFileFieldsParser(buffer);
                            outputRecordID = parser.GetInxRecRecordID();
                            inxRecSessionID = parser.GetInxRecSessionID();
                            inxRecMpeg4FrameType = (Mpeg4FrameType)parser.GetInxRecMpeg4FrameType();
                            inxRecDateTime = parser.GetInxRecDateTime();
                            inxRecFrameStartPos = parser.GetInxRecFrameStartPos();
                            inxRecFrameLength = parser.GetInxRecFrameLength();
                            inxRecSyncAudio = parser.GetInxRecSyncAudio();
                            inxRecAudioStartPos = parser.GetInxRecAudioStartPos();
                            inxRecAudioLength = parser.GetInxRecAudioLength();
                            // Runs for the first record of each output file. It takes the picture
                            // format and size from the list entry for the record's session.
                            if (!aviWriter.isStart() && !aviWriter.isEnd())
                            {
                                ListFileFieldsParser parser2 = this.FindListRec(stream, this.m_SegmentID, inxRecSessionID);
                                if (parser2 == null)
                                {
                                    throw new Exception("Export Error: list file position error(1)!");
                                }
                                short num9 = 0x18;
                                int imageWidth = parser2.GetImageWidth();
                                int imageHeight = parser2.GetImageHeight();
                                string handler = "MJPG";
                                bitmapInfoHeader.biSize = 40;
                                bitmapInfoHeader.biWidth = imageWidth;
                                bitmapInfoHeader.biHeight = imageHeight;
                                bitmapInfoHeader.biPlanes = 1;
                                bitmapInfoHeader.biBitCount = num9;
                                num6 = parser2.GetListSessionFormat();
                                if (num6 == 1)
                                {
                                    bitmapInfoHeader.biCompression = 0x30355844;
                                    handler = "DIVX";
                                }
                                else
                                {
                                    bitmapInfoHeader.biCompression = 0x47504A4D;
                                    handler = "MJPG";
                                }
                                // With 24 bits per pixel, a 640×480 frame gives (640*480/8)*24 =
                                // 921600 bytes.
                                bitmapInfoHeader.biSizeImage = ((bitmapInfoHeader.biWidth * bitmapInfoHeader.biHeight) / 8) * num9;
                                bitmapInfoHeader.biXPelsPerMeter = 0;
                                bitmapInfoHeader.biYPelsPerMeter = 0;
                                bitmapInfoHeader.biClrUsed = 0;
                                bitmapInfoHeader.biClrImportant = 0;
                                size = new Size(imageWidth, imageHeight);
                                num5 = inxRecSessionID;
                                aviWriter.SetVideoStream(bitmapInfoHeader, handler, frameRate, false);
                                if (includeAudio)
                                {
                                    // Audio is written as mono 8-bit at 8000 samples per second,
                                    // so the average byte rate works out to 8000*8/8 = 8000 bytes
                                    // per second, with a block align of 1.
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
                                aviWriter.StartWrite();
                                this.OnExportAviStarted(str3, DateTime.Now, size);
                            }
                            else if (inxRecSessionID != num5)
                            {
                                bool flag = false;
                                ListFileFieldsParser parser3 = this.FindListRec(stream, this.m_SegmentID, inxRecSessionID);
                                if (parser3 == null)
                                {
                                    throw new Exception("Export Error: list file position error(2)!");
                                }
                                if (parser3.GetListSessionFormat() != num6)
                                {
                                    flag = true;
                                    num6 = parser3.GetListSessionFormat();
                                }
                                else
                                {
                                    Size size2 = new Size(parser3.GetImageWidth(), parser3.GetImageHeight());
                                    if (size2 != size)
                                    {
                                        flag = true;
                                        size = size2;
                                    }
                                }
                                if (flag)
                                {
                                    aviWriter.EndWrite();
                                    this.OnExportAviCompleted(ExportResultType.OK, str3, DateTime.Now, outputRecordID);
                                    num7++;
                                    // Each later file is named after the base path with "-2", "-3"
                                    // and so on inserted before the four-character extension.
                                    str3 = str3.Substring(0, aviFilePath.Length - 4) + "-" + num7.ToString() + ".avi";
                                    aviWriter = new RiffAviListWriter(str3);
                                    // Steps back one index record so that the record which caused
                                    // the change is read again. It then opens the new file through
                                    // the first-record branch above.
                                    stream2.Seek(-33L, SeekOrigin.Current);
                                    continue;
                                }
                            }
                            // The record file is sought only for the first record. After that,
                            // frames must follow one another in the file, and any gap is treated
                            // as an error.
                            if (num3 == 1)
                            {
                                stream3.Seek((long)inxRecFrameStartPos, SeekOrigin.Begin);
                            }
                            else if (stream3.Position != inxRecFrameStartPos)
                            {
                                throw new Exception("Export Error: record file position error!");
                            }
                            // The frame is always read to keep the record-file position in step
                            // with the index, even for records that fall outside the range and are
                            // not written.
                            byte[] buffer2 = new byte[inxRecFrameLength];
                            stream3.Read(buffer2, 0, inxRecFrameLength);
                            // Records before the key-frame index are skipped, and the first record
                            // past the end ID ends the export.
                            if ((outputRecordID < index) || (outputRecordID > this.m_EndRecordID))
                            {
                                if (outputRecordID > this.m_EndRecordID)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                Thread.Sleep(15);
                                bool isKey = false;
                                if (num6 == 1)
                                {
                                    if ((inxRecMpeg4FrameType == Mpeg4FrameType.Mpeg4GovIFrame) || (inxRecMpeg4FrameType == Mpeg4FrameType.Mpeg4IFrame))
                                    {
                                        isKey = true;
                                    }
                                }
                                // The MPEG-4 header saved from the session start is placed in
                                // front of the first exported frame, unless that frame already has
                                // its own header, so that a decoder can begin from it.
                                if (((num6 == 1) && (outputRecordID == index)) && (inxRecMpeg4FrameType != Mpeg4FrameType.Mpeg4GovIFrame))
                                {
                                    byte[] buffer3 = new byte[inxRecFrameLength + this.m_Mpeg4VOLBuffer.Length];
                                    Array.Copy(this.m_Mpeg4VOLBuffer, buffer3, this.m_Mpeg4VOLBuffer.Length);
                                    Array.Copy(buffer2, 0, buffer3, this.m_Mpeg4VOLBuffer.Length, buffer2.Length);
                                    aviWriter.WriteVideoFrame(buffer3, isKey, inxRecDateTime.Second);
                                }
                                else
                                {
                                    aviWriter.WriteVideoFrame(buffer2, isKey, inxRecDateTime.Second);
                                }
                                if (includeAudio && inxRecSyncAudio)
                                {
                                    byte[] buffer4 = new byte[inxRecAudioLength];
                                    stream4.Seek((long)inxRecAudioStartPos, SeekOrigin.Begin);
                                    stream4.Read(buffer4, 0, inxRecAudioLength);
                                    aviWriter.WriteAudioFrame(buffer4, inxRecDateTime.Second);
                                }
                                // Progress is reported only from the requested start onward. The
                                // lead-in frames written from the earlier key frame are not
                                // reported.
                                if (outputRecordID >= this.m_StartRecordID)
                                {
                                    this.OnExportAviOutput(outputRecordID, ref this.m_Cancel);
                                }
                            }
                        }
                        catch (Exception exception2)
                        {
                            completedResult = ExportResultType.Error;
                            if (outputRecordID < this.m_StartRecordID)
                            {
                                outputRecordID = this.m_StartRecordID;
                            }
                            else if (outputRecordID > this.m_EndRecordID)
                            {
                                outputRecordID = this.m_EndRecordID;
                            }
                            this.OnExportAviError(exception2.Message, DateTime.Now, outputRecordID);
                            break;
                        }
                        Thread.Sleep(0);
                    }
                }
                // Closes a file that is still open after a break, cancel or error. Its completion
                // is reported once, below, with the final result.
                if (aviWriter.isStart() && !aviWriter.isEnd())
                {
                    aviWriter.EndWrite();
                }
                stream.Close();
                stream2.Close();
                stream3.Close();
                stream4.Close();
                stream = null;
                stream2 = null;
                stream3 = null;
                stream4 = null;
                if (outputRecordID < this.m_StartRecordID)
                {
                    outputRecordID = this.m_StartRecordID;
                }
                else if (outputRecordID > this.m_EndRecordID)
                {
                    outputRecordID = this.m_EndRecordID;
                }
                this.OnExportAviCompleted(completedResult, str3, DateTime.Now, outputRecordID);
            }
        }

        /// <summary>
        /// Scans the list file linearly after its 60-byte header, in 20-byte entries, to find the
        /// entry matching the segment and session. It returns null if no entry matches or the last
        /// entry is only partly present.
        /// </summary>
        private ListFileFieldsParser FindListRec(FileStream stream, ushort segmentID, ushort sessionID)
        {
            ListFileFieldsParser parser = null;
            byte[] buffer = new byte[0x14];
            stream.Seek(60L, SeekOrigin.Begin);
            while (stream.Read(buffer, 0, 20) == 20)
            {
                ListFileFieldsParser parser2 = new ListFileFieldsParser(buffer);
                if ((parser2.GetListSegmentID() == segmentID) && (parser2.GetListSessionID() == sessionID))
                {
                    return parser2;
                }
            }
            return parser;
        }

        /// <summary>
        /// Reads the first 20 bytes of the first session's first frame when its frame type is 0.
        /// For any other frame type it returns null.
        /// </summary>
        private byte[] GetFirstVolBuffer()
        {
            byte[] buffer = null;
            string jpegIndxFileName = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".inx");
            string jpegRecFileName = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".rec");
            FileStream stream = new FileStream(jpegIndxFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            FileStream stream2 = new FileStream(jpegRecFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            stream.Seek((long)(this.m_FirstSessionStartRecordID * 33), SeekOrigin.Begin);
            byte[] buffer2 = new byte[0x21];
            stream.Read(buffer2, 0, 33);
            IndexFileFieldsParser parser = new IndexFileFieldsParser(buffer2);
            uint inxRecFrameStartPos = parser.GetInxRecFrameStartPos();
            if (parser.GetInxRecMpeg4FrameType() == 0)
            {
                buffer = new byte[20];
                stream2.Seek((long)inxRecFrameStartPos, SeekOrigin.Begin);
                stream2.Read(buffer, 0, 20);
            }
            stream.Close();
            stream = null;
            stream2.Close();
            stream2 = null;
            return buffer;
        }

        /// <summary>
        /// Walks backward through the index, 33 bytes at a time, from the given record until it
        /// finds a frame of type 0 or 1, or until the session changes. Type-3 records that share
        /// the first one's timestamp also count as candidates, and the earliest of them is kept. It
        /// returns -1 if nothing qualifies.
        /// </summary>
        private long SearchGOPStartRecID(uint chkRecordID)
        {
            long num = -1L;
            string jpegIndxFileName = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".inx");
            FileStream stream = new FileStream(jpegIndxFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            long offset = chkRecordID * 33L;
            try
            {
                stream.Seek(offset, SeekOrigin.Begin);
            }
            catch
            {
                return num;
            }
            DateTime maxValue = DateTime.MaxValue;
            int num3 = -1;
            while (true)
            {
                byte[] buffer = new byte[33];
                uint num4 = 0;
                ushort num5 = 0;
                if (stream.Read(buffer, 0, 33) != 0)
                {
                    IndexFileFieldsParser parser = new IndexFileFieldsParser(buffer);
                    num4 = parser.GetInxRecRecordID();
                    num5 = parser.GetInxRecSessionID();
                    if (num3 == -1)
                    {
                        num3 = num5;
                    }
                    if (num5 != num3)
                    {
                        break;
                    }
                    byte num6 = parser.GetInxRecMpeg4FrameType();
                    if (num6 == 3)
                    {
                        if (maxValue == DateTime.MaxValue)
                        {
                            maxValue = parser.GetInxRecDateTime();
                        }
                        DateTime inxRecDateTime = parser.GetInxRecDateTime();
                        if (maxValue != inxRecDateTime)
                        {
                            break;
                        }
                        num = num4;
                    }
                    else if ((num6 == 0) || (num6 == 1))
                    {
                        num = num4;
                        break;
                    }
                }
                try
                {
                    // Each Read moves forward one record, so seeking back 66 bytes lands on the
                    // record before the one just read. Seeking before the start of the file
                    // throws, which ends the search.
                    stream.Seek(-66L, SeekOrigin.Current);
                }
                catch
                {
                    break;
                }
            }
            stream.Close();
            stream = null;
            return num;
        }

        private Bitmap ModifyBitmap(Bitmap orgBitmap, string strRecordTime, string strChTitle)
        {
            Graphics graphics = Graphics.FromImage(orgBitmap);
            StringFormat format = new StringFormat();
            Font font = new Font("Arial Black", 15f);
            SizeF ef2 = new SizeF(0f, 0f);
            ef2 = graphics.MeasureString(strChTitle, font);
            SolidBrush brush = new SolidBrush(Color.FromArgb(0x7d, 0xff, 0, 0));
            Pen pen = new Pen(Color.FromArgb(0xff, 0xff, 0xff));
            if ((strChTitle != null) && (strChTitle != ""))
            {
                PointF point = new PointF(5f, 2f);
                GraphicsPath path = new GraphicsPath();
                path.AddString(strChTitle, font.FontFamily, (int) font.Style, font.Size, point, format);
                graphics.FillPath(brush, path);
                graphics.DrawPath(pen, path);
            }
            if ((strRecordTime != null) && (strRecordTime != ""))
            {
                // The time is drawn one title-height above the bottom edge and then lowered by a
                // quarter of that height. Both use the title's measured size, so the layout
                // assumes the title and the time are about the same height.
                PointF ef4 = new PointF(5f, orgBitmap.Height - ef2.Height);
                ef4.Y += ef2.Height / 4f;
                GraphicsPath path2 = new GraphicsPath();
                path2.AddString(strRecordTime, font.FontFamily, (int) font.Style, font.Size, ef4, format);
                graphics.FillPath(brush, path2);
                graphics.DrawPath(pen, path2);
            }
            return orgBitmap;
        }

        private delegate void AsynExport(string aviFilePath, int frameRate, bool includeAudio);
    }
}
