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
        private int m_ChannelID;
        private ushort m_SegmentID;
        private uint m_StartRecordID;
        private uint m_EndRecordID;
        private uint m_FirstSessionStartRecordID;
        private const int VOL_LENGTH = 20;
        private AsynExport asynExportJpeg;
        private bool m_Cancel = false;
        private ExportJpegStartedEventHandler m_OnExportJpegStarted;
        private ExportJpegCompletedEventHandler m_OnExportJpegCompleted;
        private ExportJpegErrorEventHandler m_OnExportJpegError;
        private ExportJpegOutputEventHandler m_OnExportJpegOutput;
        private ExportJpegSizeChangedEventHandler m_OnExportJpegSizeChanged;
        private const int IDX_FILE_RECORD_LENGTH = 0x21;
        private const int LIST_FILE_HEADER_LENGTH = 60;
        private byte[] m_Mpeg4VOLBuffer;
        private string m_RecordRootPath;
        private string m_RecordSubPath;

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
            this.asynExportJpeg = new AsynExport(this.Export);
            return this.asynExportJpeg.BeginInvoke(jpegFilePath, markDateTime, markTitle, markStatus, callback, asyncState);
        }

        public void EndExport(IAsyncResult asyncResult)
        {
        }

        public void Export(string jpegFilePath, bool markDateTime, bool markTitle, bool markStatus)
        {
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
                    MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            // Decoding has to start from a frame the decoder can stand on, so reading begins at
            // the record found by searching back from the start record rather than at the start
            // record itself; -1 means none was found and nothing is exported or reported.
            long num = this.SearchGOPStartRecID(this.m_StartRecordID);
            if (num != -1L)
            {
                string path = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + ".exl");
                string str2 = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".inx");
                string str3 = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".rec");
                FileStream inputStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                FileStream stream2 = new FileStream(str2, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                FileStream stream3 = new FileStream(str3, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                string owner = null;
                if (markTitle)
                {
                    byte[] buffer = new byte[60];
                    inputStream.Seek(0L, SeekOrigin.Begin);
                    inputStream.Read(buffer, 0, 60);
                    ListFileHeaderParser parser = new ListFileHeaderParser(buffer);
                    owner = parser.GetListTitle() + " - " + parser.GetListIPAddress().ToString();
                }
                // The list file is only needed for the title, so it is closed before the frame
                // loop.
                inputStream.Close();
                inputStream = null;
                // Index records are fixed at 0x21 (33) bytes, so record N starts at N * 33; e.g.
                // record 100 starts at byte 3300.
                long offset = num * 0x21L;
                stream2.Seek(offset, SeekOrigin.Begin);
                int num3 = 0;
                XvidDecoder decoder = null;
                JpegDrawer drawer = null;
                Size size = new Size(0, 0);
                string str5 = "";
                ExportResultType result = ExportResultType.OK;
                int num4 = 0;
                byte[] buffer2 = new byte[0x21];
                uint outputRecordID = (uint) num;
                Mpeg4FrameType type = Mpeg4FrameType.None;
                DateTime time2 = DateTime.MinValue;
                uint num5 = 0;
                int length = 0;
                bool sensorAlarm = false;
                bool motionAlarm = false;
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
                        if (stream2.Read(buffer2, 0, 0x21) == 0)
                        {
                            break;
                        }
                        num3++;
                        IndexFileFieldsParser parser2 = new IndexFileFieldsParser(buffer2);
                        outputRecordID = parser2.GetInxRecRecordID();
                        parser2.GetInxRecSessionID();
                        type = (Mpeg4FrameType) parser2.GetInxRecMpeg4FrameType();
                        time2 = parser2.GetInxRecDateTime();
                        num5 = parser2.GetInxRecFrameStartPos();
                        length = parser2.GetInxRecFrameLength();
                        sensorAlarm = parser2.GetInxRecIsSensorAlarm();
                        motionAlarm = parser2.GetInxRecIsMotionAlarm();
                        parser2.GetInxRecSyncAudio();
                        parser2.GetInxRecAudioStartPos();
                        parser2.GetInxRecAudioLength();
                        // Only the first frame is sought in the .rec file; after that frames must
                        // lie back to back, and any gap is treated as an export error.
                        if (num3 == 1)
                        {
                            stream3.Seek((long) num5, SeekOrigin.Begin);
                        }
                        else if (stream3.Position != num5)
                        {
                            throw new Exception("Export Error: record file position error!");
                        }
                        byte[] buffer3 = new byte[length];
                        // The frame is read even when it is outside the range, so the .rec
                        // position stays aligned with the next index record.
                        stream3.Read(buffer3, 0, length);
                        if ((outputRecordID >= this.m_StartRecordID) && (outputRecordID <= this.m_EndRecordID))
                        {
                            Bitmap img = null;
                            if (type != Mpeg4FrameType.None)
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
                                img = decoder.DecodeToImage(buffer3, mode);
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
                                img = drawer.DecodeToImage(buffer3, mode);
                            }
                            if (markDateTime || markTitle)
                            {
                                string strRecordTime = null;
                                string strChTitle = null;
                                if (markDateTime)
                                {
                                    strRecordTime = time2.ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString);
                                }
                                if (markTitle)
                                {
                                    strChTitle = owner;
                                }
                                img = this.ModifyBitmap(img, strRecordTime, strChTitle);
                            }
                            if (size.IsEmpty || (img.Size != size))
                            {
                                size = img.Size;
                                this.OnExportJpegSizeChanged(img.Size);
                            }
                            Thread.Sleep(0);
                            num4++;
                            string jpegPath = Path.Combine(jpegFilePath, num4.ToString() + ".jpg");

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
                                imageData[14] = ConvertFunction.ConvertNumToLEHex(time2.Day, 1)[0];
                                imageData[15] = ConvertFunction.ConvertNumToLEHex(time2.Month, 1)[0];
                                imageData[16] = ConvertFunction.ConvertNumToLEHex(time2.Minute, 1)[0];
                                imageData[17] = ConvertFunction.ConvertNumToLEHex(time2.Hour, 1)[0];
                                imageData[19] = ConvertFunction.ConvertNumToLEHex(time2.Second, 1)[0];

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
                                FileStream stream4 = File.OpenWrite(jpegPath);
                                stream4.Write(imageData, 0, imageData.Length);
                                stream4.Close();
                            }

                            this.OnExportJpegOutput(outputRecordID, ref this.m_Cancel);
                        }
                        else if ((outputRecordID < this.m_StartRecordID) && (type != Mpeg4FrameType.None))
                        {
                            if (decoder == null)
                            {
                                decoder = new XvidDecoder();
                                decoder.DecodeOnly(this.m_Mpeg4VOLBuffer);
                            }
                            decoder.DecodeOnly(buffer3);
                        }
                        else if (outputRecordID > this.m_EndRecordID)
                        {
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        result = ExportResultType.Error;
                        if (outputRecordID < this.m_StartRecordID)
                        {
                            outputRecordID = this.m_StartRecordID;
                        }
                        else if (outputRecordID > this.m_EndRecordID)
                        {
                            outputRecordID = this.m_EndRecordID;
                        }
                        this.OnExportJpegError(str5, DateTime.Now, outputRecordID);
                        break;
                    }
                    // Each loop pass yields the thread for a while, which paces the export.
                    Thread.Sleep(15);
                }
                stream2.Close();
                stream3.Close();
                stream2 = null;
                stream3 = null;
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

        private byte[] GetFirstVolBuffer()
        {
            byte[] buffer = null;
            string path = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".inx");
            string str2 = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".rec");
            FileStream inputStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            FileStream stream2 = new FileStream(str2, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // Reads the index record of the session's first record; only if its frame type is 0
            // are the first VOL_LENGTH (20) bytes of its frame taken as the VOL header, otherwise
            // null is returned.
            inputStream.Seek((long) (this.m_FirstSessionStartRecordID * 0x21), SeekOrigin.Begin);
            byte[] buffer2 = new byte[0x21];
            inputStream.Read(buffer2, 0, 0x21);
            IndexFileFieldsParser parser = new IndexFileFieldsParser(buffer2);
            uint offset = parser.GetInxRecFrameStartPos();
            if (parser.GetInxRecMpeg4FrameType() == 0)
            {
                buffer = new byte[20];
                stream2.Seek((long) offset, SeekOrigin.Begin);
                stream2.Read(buffer, 0, 20);
            }
            inputStream.Close();
            inputStream = null;
            stream2.Close();
            stream2 = null;
            return buffer;
        }

        private Bitmap ModifyBitmap(Bitmap orgBitmap, string strRecordTime, string strChTitle)
        {
            Graphics graphics = Graphics.FromImage(orgBitmap);
            StringFormat format = new StringFormat();
            Font font = new Font("Arial Black", 15f);
            SizeF ef2 = new SizeF(0f, 0f);
            SizeF ef3 = graphics.MeasureString(strRecordTime, font);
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
                // The time line sits near the bottom, placed by the measured height of the time
                // string.
                PointF ef5 = new PointF(5f, (orgBitmap.Height - ef3.Height) + (ef3.Height / 4f));
                GraphicsPath path2 = new GraphicsPath();
                path2.AddString(strRecordTime, font.FontFamily, (int) font.Style, font.Size, ef5, format);
                graphics.FillPath(brush, path2);
                graphics.DrawPath(pen, path2);
            }
            return orgBitmap;
        }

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
            long num = -1L;
            string path = Path.Combine(this.m_RecordSubPath, this.m_ChannelID.ToString() + "-" + this.m_SegmentID.ToString() + ".inx");
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            long offset = chkRecordID * 0x21L;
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
                byte[] buffer = new byte[0x21];
                uint num4 = 0;
                ushort num5 = 0;
                if (stream.Read(buffer, 0, 0x21) != 0)
                {
                    IndexFileFieldsParser parser = new IndexFileFieldsParser(buffer);
                    num4 = parser.GetInxRecRecordID();
                    num5 = parser.GetInxRecSessionID();
                    if (num3 == -1)
                    {
                        // The session of the first record read sets the boundary; crossing into
                        // another session ends the search.
                        num3 = num5;
                    }
                    if (num5 != num3)
                    {
                        break;
                    }
                    byte frameType = parser.GetInxRecMpeg4FrameType();
                    if ((frameType == 0) || (frameType == 1))
                    {
                        num = num4;
                        break;
                    }
                    if (frameType == 3)
                    {
                        if (maxValue == DateTime.MaxValue)
                        {
                            maxValue = parser.GetInxRecDateTime();
                        }
                        if (maxValue != parser.GetInxRecDateTime())
                        {
                            break;
                        }
                        num = num4;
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
            stream.Close();
            stream = null;
            return num;
        }

        private delegate void AsynExport(string jpegFilePath, bool markDateTime, bool markTitle, bool markStatus);
    }
}
