/*
 * Builds an in-memory catalogue of recordings under a root directory: each "Rec*" subdirectory
 * becomes a channel, and the 20-byte records of its list file become sessions grouped into
 * segments. The constructor first migrates old ".lst" list files to ".exl" and then reads every
 * ".exl" file. Each read goes through BeginRead with a shared state object. A static callback
 * stores the byte count in a static field and signals the event the caller is waiting on, so every
 * read completes before the loop continues. Exceptions are swallowed per directory, so one bad
 * channel does not stop the others from loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace IPSurveillance.Disk
{
    /// <summary>
    /// 类ListReader：录像回放工具读取和串讲磁盘文件服务数据。
    /// </summary>
    public class ListReader
    {
        /// <summary>
        /// 声明：.lst录像索引文件头长度（字节数）。
        /// </summary>
        private const int LIST_FILE_HEADER_LENGTH = 60;

        /// <summary>
        /// 声明：.lst录像索引文件的“录像信息”项长度（字节数）。
        /// </summary>
        private const int LIST_FILE_RECORD_LENGTH = 20;

        /// <summary>
        /// 声明：.inx录像索引文件记录集长度（字节数）。
        /// </summary>
        private const int IDX_FILE_RECORD_LENGTH = 33;

        /// <summary>
        /// 属性数据：频道集合对象。
        /// </summary>
        private RecChannelList m_ChannelList;
        /// <summary>
        /// RefreshList refills this same object in place, so a reference taken here stays current
        /// after a refresh.
        /// </summary>
        public RecChannelList Channels
        {
            get
            {
                return m_ChannelList;
            }
        }

        /// <summary>
        /// 属性数据：录像根目录。
        /// </summary>
        private string mRecordRootPath;
        public string RecRootPath
        {
            get
            {
                return mRecordRootPath;
            }
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="recRootPath">要读取的磁盘目录。</param>
        public ListReader(string recRootPath)
        {
            mRecordRootPath = recRootPath;
            // The event must be placed in staFs before ReadRecFiles runs, because the callback
            // releases the waiting reader through staFs.ev. Conversion runs first so that newly
            // created .exl files are read in the same pass.
            autoREvent = new AutoResetEvent(false);
            staFs.ev = autoREvent;
            m_ChannelList = new RecChannelList();  // 创建频道集合
            CheckAndConvertOldVersionListFile(); // 检查并转换旧版本录像列表头格式
            ReadRecFiles();                        // 载入所有磁盘文件的信息
        }

        /// <summary>
        /// One state object serves every read of this instance; its fs field is reassigned before
        /// each BeginRead.
        /// </summary>
        private FsStateObject staFs = new FsStateObject();
        private AutoResetEvent autoREvent;
        /// <summary>
        /// Static, so it is shared by all ListReader instances; it holds the byte count of the most
        /// recently completed read.
        /// </summary>
        private static int readLength;
        private static void ReadFileCallback(System.IAsyncResult asyncResult)
        {
            FsStateObject staFsModel=(FsStateObject)asyncResult.AsyncState;
            try
            {
                readLength=staFsModel.fs.EndRead(asyncResult);
            }
            catch (Exception)
            {
                // A failed read counts as zero bytes read, which ends the list.
                readLength=0;
            }
            finally
            {
                // Set runs in finally so the waiter is released even when EndRead throws;
                // otherwise WaitOne would block forever.
                staFsModel.ev.Set();
            }
        }
        /// <summary>
        /// 函数：刷新录像列表。
        /// </summary>
        public void RefreshList()
        {
            // Sessions and segments are emptied before the channel list is cleared, so channel and
            // segment objects still held elsewhere end up empty too.
            for (int i = 0; i <= m_ChannelList.Count - 1; i++)
            {
                RecChannel channel = m_ChannelList[i];

                for (int j = 0; j <= channel.Segments.Count - 1; j++)
                {
                    RecSegment segment = channel.Segments[j];

                    segment.Sessions.Clear();
                }

                channel.Segments.Clear();
            }

            m_ChannelList.Clear();

            // Conversion is not rerun here, so a .lst file that appears later is only migrated by
            // a new ListReader.
            ReadRecFiles();
        }

        /// <summary>
        /// 函数：检查并转换旧版本录像列表头格式。
        /// </summary>
        private void CheckAndConvertOldVersionListFile()
        {
            if (!Directory.Exists(mRecordRootPath))
            {
                return;
            }

            string[] chPath = Directory.GetDirectories(mRecordRootPath, "Rec*");

            FileStream fsOld = null;
            FileStream fsNew = null;

            foreach (string path in chPath)
            {
                fsOld = null;
                fsNew = null;

                // Strips the "Rec" prefix; for example, "Rec12" gives "12", which names "12.lst"
                // and "12.exl".
                string sHead = Path.GetFileName(path).Remove(0, 3);

                string chDir = System.IO.Path.Combine(mRecordRootPath, path);
                string sFileIdxOld = System.IO.Path.Combine(chDir, sHead + ".lst");
                string sFileIdxNew = System.IO.Path.Combine(chDir, sHead + ".exl");

                if (!File.Exists(sFileIdxOld))
                {
                    continue;
                }

                bool deleteOldFile = false;
                try
                {
                    fsOld = new FileStream(sFileIdxOld, FileMode.Open, FileAccess.Read, FileShare.None);
                    // CreateNew throws if the .exl file already exists; the exception is caught
                    // below, and the .lst file is then neither copied nor deleted.
                    fsNew = new FileStream(sFileIdxNew, FileMode.CreateNew, FileAccess.Write, FileShare.None);

                    byte[] headBuf = new byte[LIST_FILE_HEADER_LENGTH];
                    fsOld.Seek(0, SeekOrigin.Begin);
                    // Only the first 52 bytes are read as the old header, so old records start at
                    // offset 52. The last 8 bytes of the new header stay zero except the final
                    // byte, which is set to 1. An old file of 52 + n*20 bytes becomes 60 + n*20
                    // bytes.
                    fsOld.Read(headBuf, 0, LIST_FILE_HEADER_LENGTH - 8);
                    headBuf[headBuf.Length - 1] = 1;

                    fsNew.Write(headBuf, 0, headBuf.Length);

                    byte[] recordBuf = new byte[LIST_FILE_RECORD_LENGTH];
                    // Each pass writes all 20 bytes, whatever Read returned, so the new record
                    // area is always a multiple of 20 bytes.
                    while (fsOld.Read(recordBuf, 0, recordBuf.Length) > 0)
                    {
                        fsNew.Write(recordBuf, 0, recordBuf.Length);
                    }

                    // Reached only after the whole copy succeeds; if any step throws, the .lst
                    // file is kept.
                    deleteOldFile = true;
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (fsOld != null)
                    {
                        fsOld.Close();
                        fsOld = null;
                    }

                    if (fsNew != null)
                    {
                        fsNew.Close();
                        fsNew = null;
                    }

                    if (deleteOldFile)
                    {
                        try
                        {
                            // If deletion fails, the .lst file remains, and the next CreateNew on
                            // the existing .exl file stops it from being copied twice.
                            File.Delete(sFileIdxOld);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 函数：读取频道数据。
        /// </summary>
        private void ReadRecFiles()
        {
            if (!Directory.Exists(mRecordRootPath))
            {
                return;
            }
            string[] directoryPaths = Directory.GetDirectories(mRecordRootPath, "Rec*");  // 读取磁盘根目录下的录像频道目录
            FileStream fs = null;
            foreach (string directoryPath in directoryPaths)
            {
                fs = null;
                try
                {
                    string sHead = Path.GetFileName(directoryPath).Remove(0, 3);
                    // A suffix that is not a number, such as "RecA", throws here and the whole
                    // directory is skipped by the outer catch.
                    UInt16 uiChannel = System.UInt16.Parse(sHead);

                    string chDir = System.IO.Path.Combine(mRecordRootPath, directoryPath);
                    string sFileIdx = System.IO.Path.Combine(chDir, sHead + ".exl");

                    // 如果频道录像列表文件存在
                    if (File.Exists(sFileIdx))
                    {
                        // 读取频道目录中的频道录像列表文件(.exl后缀)
                        fs = new FileStream(sFileIdx,
                                            FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                        // 读取录像列表头
                        byte[] chListBuf = new byte[LIST_FILE_HEADER_LENGTH];
                        fs.Seek(0, SeekOrigin.Begin);
                        staFs.fs = fs;
                        // The callback calls EndRead on staFs.fs and then signals autoREvent, so
                        // WaitOne returns only once chListBuf is filled or the read has failed.
                        fs.BeginRead(chListBuf, 0, LIST_FILE_HEADER_LENGTH, new System.AsyncCallback(ReadFileCallback), staFs);
                        autoREvent.WaitOne();
                        // The length of this header read is not checked; if the file is shorter
                        // than 60 bytes, the unread tail of the buffer stays zero.
                        ListFileHeaderParser chListHeader = new ListFileHeaderParser(chListBuf);
                        string chListIP = chListHeader.GetListIPAddress();
                        Int16 chListPort = chListHeader.GetListPort();
                        string chListTitle = chListHeader.GetListTitle();

                        RecChannel channel = new RecChannel(uiChannel, chListIP, chListPort, chListTitle, chDir);
                        // 添加到录像频道集合中
                        m_ChannelList.Add(sHead, channel);

                        //
                        // 录像列表文件中，前面有HEADER_LENGTH长度的头部字节数据，后面是真正的FLOW数据
                        //
                        int lastSegmentID = -1;
                        // currSegment stays null until a record whose index file exists is found.
                        RecSegment currSegment = null;
                        while (true)
                        {
                            byte[] fieldBuffer = new byte[LIST_FILE_RECORD_LENGTH];
                            staFs.fs = fs;
                            fs.BeginRead(fieldBuffer, 0, LIST_FILE_RECORD_LENGTH, new System.AsyncCallback(ReadFileCallback), staFs);
                            autoREvent.WaitOne();
                            // Zero means end of file or a failed read. A short final read of 1 to
                            // 19 bytes is still parsed, with the rest of the fresh buffer left as
                            // zeros.
                            if (readLength == 0)
                            {
                                break;
                            }

                            ListFileFieldsParser fieldParser = new ListFileFieldsParser(fieldBuffer);

                            UInt16 uiSegmentID = fieldParser.GetListSegmentID();
                            UInt16 uiSessionID = fieldParser.GetListSessionID();
                            SessionFormat sessionFormat = (SessionFormat)fieldParser.GetListSessionFormat();
                            UInt32 uiStartFileRecordID = fieldParser.GetListStartRecordID();
                            DateTime fileDateTime = fieldParser.GetListDateTime();

                            UInt16 imageWidth = fieldParser.GetImageWidth();
                            UInt16 imageHeight = fieldParser.GetImageHeight();

                            // For example, directory "12" with segment 3 gives "12-3.inx".
                            string indexFilePath = Path.Combine(chDir, sHead + "-" + uiSegmentID.ToString() + ".inx");
                            // A record whose segment index file is missing is skipped completely,
                            // session included.
                            if (File.Exists(indexFilePath))
                            {
                                // A segment is created only when the ID differs from the previous
                                // kept record's ID, so sessions are grouped by runs of consecutive
                                // records. The segment's time comes from the first record of its
                                // run.
                                if (lastSegmentID != uiSegmentID)
                                {
                                    // 读取片段文件大小
                                    long recFileSize = RecDiskInfo.GetSegmentTotalSize(chDir, uiChannel, uiSegmentID);

                                    FileInfo fi = new FileInfo(indexFilePath);

                                    // The record count is the index size divided by 33 bytes; for
                                    // example, a 3300-byte .inx file gives 100 records, and any
                                    // remainder bytes are dropped.
                                    currSegment = new RecSegment(uiSegmentID, recFileSize, (UInt32)(fi.Length / IDX_FILE_RECORD_LENGTH), fileDateTime);
                                    // 添加到频道的片段集合中
                                    channel.Segments.Add(uiSegmentID.ToString(), currSegment);

                                    lastSegmentID = uiSegmentID;
                                }

                                if (currSegment != null)
                                {
                                    // Sessions are keyed by their session ID as a string.
                                    RecSession currSession = new RecSession(uiSessionID, sessionFormat, fileDateTime, uiStartFileRecordID, imageWidth, imageHeight);
                                    // 添加到片段的录像会话集合中
                                    currSegment.Sessions.Add(uiSessionID.ToString(), currSession);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                // This runs after the catch as well, so the stream is closed even when parsing
                // fails. A channel that fails partway keeps the segments added before the failure.
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
            }
        }
    }
}
