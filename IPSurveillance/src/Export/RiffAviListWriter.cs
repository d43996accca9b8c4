/*
 * Writes an AVI file in three stages. SetVideoStream and SetAudioStream configure the streams
 * first. StartWrite creates the output file and a side .idx1 file, then writes the headers with
 * placeholder sizes. The frame methods append data to the movi list, while index entries gather in
 * an AVIIndexItemGroupMaker; they are flushed to the side file when the second stamp changes or,
 * for video, when a second's worth of frames has built up. EndWrite patches the sizes and frame
 * counts at remembered offsets, appends the side file after the movi data and deletes it.
 */
using System;
using System.IO;
using System.Collections.Generic;

using DorlaVo;


namespace IPSurveillance.Export
{
    public class RiffAviListWriter : BaseListWriter
    {
        /// <summary>
        /// Lifecycle state: NotStart until StartWrite, Started until EndWrite, then Ended; the
        /// public methods check it to decide what is allowed.
        /// </summary>
        private enum AviStep
        {
            NotStart,
            Started,
            Ended
        }
        
        /// <summary>
        /// Size of a WORD in bytes; WORDSIZE * 2 is one 4-byte DWORD field, and WORDSIZE * 4 is the
        /// 8-byte code-plus-size header that each list or chunk adds to its parent's size.
        /// </summary>
        public const int WORDSIZE = 2;

        #region - Private Members -

        //塊結構
        //===========================================================
        //Avi file
        //RIFF-AVI List
        //hdrl List(header)
        //avih ChunkHeader
        //MainAVIHeader Struct
        //strl List_1(VIDEOSTREAM)
        //  strh ChunkHeader
        //  AVIStreamHeader Struct
        //  strf ChunkHeader
        //  VIDEOINFOHEADER Struct
        //strl List_2(AUDIOSTREAM)
        //  strh ChunkHeader
        //  AVIStreamHeader Struct
        //  srtf ChunkHeader
        //  WAVEFORMATEX Struct
        //movi list
        //  db chunk       <-  VIDEOFRAMEDATA
        //  wb chunk       <-  AUDIOFRAMEDATA
        //===========================================================

        private hdrlListWriter hdrl;
        private moviListWriter movi;
        private idx1ChunkWriter idx1;
        /// <summary>
        /// Created in SetVideoStream from the frame rate and shared by both the video and audio
        /// write paths.
        /// </summary>
        private AVIIndexItemGroupMaker idxMaker;
        /// <summary>
        /// Second stamp of the last index flush; it starts at -1 so that a first non-negative stamp
        /// counts as a new second.
        /// </summary>
        private int secondsData;
        /// <summary>
        /// Passed unchanged to every WriteToIdxStream call.
        /// </summary>
        private bool needResetIndexsForFps;


        //Riff Data Size Pos
        private long dwSizePos;

        /// <summary>
        /// Written to the main header's dwStreams; each Set call made before StartWrite adds one.
        /// </summary>
        private int streamCount;
        //Video Stream
        private bool useVideoStream;
        private BITMAPINFOHEADER videoFormat;
        private string videoCodec;
        private int videoFps;

        //Audio Stream
        private bool useAudioStream;
        private WAVEFORMATEX audioFormat;

        private AviStep stepFlag;
        private FileInfo fInfo;
        private FileStream streamAviMain;//真正的影音檔
        private FileStream streamAviInx; //緩衝檔

        /// <summary>
        /// Counts written video frames; EndWrite stores it at avihTotalFramePos and
        /// videoStrhLengthPos.
        /// </summary>
        private int videoTotalFrame;
        private int avihTotalFramePos;
        private int videoStrhLengthPos;

        #endregion

        /// <summary>
        /// Only validates the name and sets the RIFF and AVI codes; no file is opened until
        /// StartWrite.
        /// </summary>
        public RiffAviListWriter(string fileName)
        {
            this.needResetIndexsForFps = false;
            this.secondsData = -1;

            this.fInfo = new FileInfo(fileName);
            // The comparison is exact and case-sensitive, so a name ending in .AVI is rejected.
            if (this.fInfo.Extension != ".avi")
            {
                throw new Exception("This Avi File Name is incorrect!");
            }

            this.stepFlag = AviStep.NotStart;
            dwList = AVIWritersTool.ToFourCC("RIFF");
            // Size starts at 0 and grows as parts are written; EndWrite writes the final value
            // back over the placeholder.
            dwSize = 0;
            dwFourCC = AVIWritersTool.ToFourCC("AVI ");
        }

        public void SetVideoStream(BITMAPINFOHEADER videoFormat, string videoCodec, int videoFps, bool needResetIndexsForFps)
        {
            // Calls made after StartWrite are silently ignored, because the headers have already
            // been written by then.
            if (this.stepFlag == AviStep.NotStart)
            {
                this.videoFormat = videoFormat;
                this.videoCodec = videoCodec;
                this.videoFps = videoFps;

                this.useVideoStream = true;
                ++this.streamCount;

                idxMaker = new AVIIndexItemGroupMaker(videoFps);
                this.needResetIndexsForFps = needResetIndexsForFps;
            }
        }

        public void SetAudioStream(WAVEFORMATEX audioFormat)
        {
            if (this.stepFlag == AviStep.NotStart)
            {
                this.audioFormat = audioFormat;
                this.useAudioStream = true;
                ++this.streamCount;
            }
        }

        /// <summary>
        /// True only between StartWrite and EndWrite.
        /// </summary>
        public bool isStart()
        {
            if (stepFlag != AviStep.Started)
                return false;
            else
                return true;
        }

        /// <summary>
        /// True only after EndWrite has finished.
        /// </summary>
        public bool isEnd()
        {
            if (stepFlag != AviStep.Ended)
                return false;
            else
                return true;
        }

        internal override void WriteToStream(Stream stream)
        {
            if (!(this.useVideoStream | this.useAudioStream))
            {
                throw new Exception("No any stream setting be added.");
            }

            // StartWrite opens the main file before calling this, so a direct call made without it
            // throws here.
            if (this.streamAviMain == null)
            {
                throw new Exception("Not open Avi");
            }

            // hdrl and movi are kept in fields because EndWrite later uses movi to patch the list
            // size.
            this.hdrl = new hdrlListWriter(this.useVideoStream, this.useAudioStream);
            this.movi = new moviListWriter();

            avihChunkWriter.MainAVIHeader aviHeader = new avihChunkWriter.MainAVIHeader();
            // For 25 fps this gives 40000 microseconds per frame; integer division truncates, so
            // 30 fps gives 33333.
            aviHeader.dwMicroSecPerFrame = 1000000 / this.videoFps;
            aviHeader.dwMaxBytesPerSec = 0;
            aviHeader.dwPaddingGranularity = 0;
            // 1. AVIF_HASINDEX      0x00000010      Index at end of file
            // 2. AVIF_TRUSTCKTYPE   0x00000800      Use chunk types to find key frames
            aviHeader.dwFlages = 0;
            aviHeader.dwFlages += 0x00000010;
            aviHeader.dwFlages += 0x00000800;

            // Left at 0 here; EndWrite overwrites the frame count at avihTotalFramePos once it is
            // known.
            aviHeader.dwTotalFrame = 0;
            aviHeader.dwInitialFrames = 0;
            aviHeader.dwStreams = this.streamCount;
            aviHeader.dwSuggestedBufferSize = 0;
            aviHeader.dwWidth = this.videoFormat.biWidth;
            aviHeader.dwHeight = this.videoFormat.biHeight;

            this.hdrl.avih.aviHeader = aviHeader;

            // Offset from file start of the main header's total-frame field: 12 bytes of RIFF
            // header, 12 of hdrl list header, 8 of avih chunk header, then four DWORD fields
            // before it.
            this.avihTotalFramePos = 48;

            if (this.useVideoStream)
            {
                strhChunkWriter.AVIStreamHeader videoStreamHeader = new strhChunkWriter.AVIStreamHeader();
                videoStreamHeader.fccType = AVIWritersTool.ToFourCC("vids");
                videoStreamHeader.fccHandler = AVIWritersTool.ToFourCC(this.videoCodec);
                // Rate over scale gives the frame rate: at 25 fps the scale is 40000, and 1000000
                // / 40000 = 25.
                videoStreamHeader.dwRate = 1000000;
                videoStreamHeader.dwScale = videoStreamHeader.dwRate / this.videoFps;
                videoStreamHeader.dwLength = 0;

                this.hdrl.strlVideo.strh.aviStreamHeader = videoStreamHeader;
                // Offset of the video stream header's length field; this holds only while the
                // video strl list is the first one written after avih.
                this.videoStrhLengthPos = 140;

                ((strfVideoChunkWriter)this.hdrl.strlVideo.strf).bmpFormat = this.videoFormat;

            }

            if (this.useAudioStream)
            {
                strhChunkWriter.AVIStreamHeader audioStreamHeader = new strhChunkWriter.AVIStreamHeader();
                audioStreamHeader.fccType = AVIWritersTool.ToFourCC("auds");
                audioStreamHeader.fccHandler = 0;
                audioStreamHeader.dwRate = this.audioFormat.nSamplesPerSec;
                audioStreamHeader.dwScale = 1;
                // Each sample covers nBlockAlign bytes, and the rate equals the sample rate
                // because the scale is 1.
                audioStreamHeader.dwSampleSize = this.audioFormat.nBlockAlign;

                this.hdrl.strlAudio.strh.aviStreamHeader = audioStreamHeader;

                ((strfAudioChunkWriter)this.hdrl.strlAudio.strf).waveFormat = this.audioFormat;
            }


            // RIFF header: the code, a placeholder size of 0, then the AVI form code, each taking
            // 4 bytes.
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwList), 0, WORDSIZE * 2);

            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwSize), 0, WORDSIZE * 2);
            // Remembers where the size field sits, so EndWrite can seek back and overwrite the
            // placeholder.
            dwSizePos = stream.Position - WORDSIZE * 2;

            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwFourCC), 0, WORDSIZE * 2);

            // The RIFF size counts everything after its own field, starting with this 4-byte form
            // code.
            this.dwSize += WORDSIZE * 2;


            this.hdrl.WriteToStream(stream);
            this.dwSize += this.hdrl.dwSize + WORDSIZE * 4;

            this.movi.WriteToStream(stream); // Flush
        }

        /// <summary>
        /// Must follow the Set calls, since WriteToStream reads the stream settings;
        /// FileMode.Create overwrites any existing file of either name.
        /// </summary>
        public void StartWrite()
        {
            this.streamAviMain = new FileStream(this.fInfo.FullName, FileMode.Create, FileAccess.Write);
            // The side file takes the AVI path with .avi replaced by .idx1, so it sits in the same
            // folder.
            string stIdx1FileName = this.fInfo.FullName.Replace(".avi", ".idx1");
            this.streamAviInx = new FileStream(stIdx1FileName, FileMode.Create, FileAccess.ReadWrite);


            this.WriteToStream(this.streamAviMain);

            this.idx1 = new idx1ChunkWriter();
            // The idx1 header goes at the start of the side file, and index entries follow it
            // until EndWrite copies the whole file after the movi data.
            this.idx1.WriteToStream(this.streamAviInx);

            this.stepFlag = AviStep.Started;
        }

        /// <summary>
        /// Throws unless a video stream was set and StartWrite has run; the frame goes straight to
        /// the main file and its index entry to the buffer.
        /// </summary>
        public void WriteVideoFrame(byte[] writerBuffer, bool isKeyFrame, int secondsData)
        {
            if (!this.useVideoStream)
            {
                throw new Exception("AddFrame Error : No video stream setting be added.");
            }

            if (this.stepFlag != AviStep.Started)
            {
                throw new Exception("AddFrame Error : Can't use this method in this step.");
            }

            AVIIndexItem idx = this.movi.WriteVideoFrame(this.streamAviMain, writerBuffer, isKeyFrame);

            //每完成一秒寫入一次
            if ((this.secondsData != secondsData && this.idxMaker.CountOfVideoItem() > 0)
                 || this.idxMaker.CountOfVideoItem() == this.videoFps)
            {
                // The group is flushed before this frame's entry is added, so this frame opens the
                // next group; at 25 fps a flush comes when the second changes, or within one
                // second before the 26th entry.
                idxMaker.WriteToIdxStream(this.idx1, this.streamAviInx, this.needResetIndexsForFps);
                this.secondsData = secondsData;
            }

            idxMaker.AddVideoFrameIdx(idx);
            this.videoTotalFrame++;
        }

        public void WriteAudioFrame(byte[] writerBuffer, int secondsData)
        {
            if (!this.useAudioStream)
            {
                throw new Exception("AddFrame Error : No audio stream setting be added.");
            }

            if (this.stepFlag != AviStep.Started)
            {
                throw new Exception("AddFrame Error : Can't use this method in this step.");
            }


            AVIIndexItem idx = this.movi.WriteAudioFrame(this.streamAviMain, writerBuffer);

            // Audio flushes only on a change of second, with no count limit, into the same buffer
            // that video uses.
            if (this.secondsData != secondsData)
            {
                idxMaker.WriteToIdxStream(this.idx1, this.streamAviInx, this.needResetIndexsForFps);
                this.secondsData = secondsData;
            }

            idxMaker.AddAudioFrameIdx(idx);
        }

        /// <summary>
        /// Requires StartWrite to have run, because it uses both file streams and the buffered
        /// index.
        /// </summary>
        public void EndWrite()
        {
            //將緩衝中剩餘的資料寫入
            if (idxMaker.CountOfVideoItem() > 0 || idxMaker.CountOfAudioItem() > 0)
            {
                this.idxMaker.WriteToIdxStream(this.idx1, this.streamAviInx, this.needResetIndexsForFps);
            }

            //進行影片修正
            if (this.movi != null)
            {
                // The movi size is fixed in place first, then added with its 8-byte header to the
                // RIFF total.
                this.movi.RewriteSize(this.streamAviMain);
                this.dwSize += this.movi.dwSize + WORDSIZE * 4;
            }

            //將索引修正
            if (this.idx1 != null)
            {
                this.idx1.RewriteSize(this.streamAviInx);
                this.dwSize += this.idx1.dwSize + WORDSIZE * 4;
            }


            //進行影片修正
            this.streamAviMain.Seek(this.dwSizePos, SeekOrigin.Begin);
            // Overwrites the placeholder with the total; with hdrl, movi and idx1 dwSize values of
            // 200, 10000 and 160 it is 4 + 208 + 10008 + 168 = 10388.
            this.streamAviMain.Write(AVIWritersTool.FourCCToByteArray(this.dwSize), 0, WORDSIZE * 2);

            if (this.useVideoStream)
            {
                // The same count goes to both the main header and the video stream header's
                // length.
                this.streamAviMain.Seek(this.avihTotalFramePos, SeekOrigin.Begin);
                this.streamAviMain.Write(AVIWritersTool.FourCCToByteArray(this.videoTotalFrame), 0, WORDSIZE * 2);

                this.streamAviMain.Seek(this.videoStrhLengthPos, SeekOrigin.Begin);
                this.streamAviMain.Write(AVIWritersTool.FourCCToByteArray(this.videoTotalFrame), 0, WORDSIZE * 2);
            }

            // Returns to the end so the index is appended after the movi data and not over the
            // patched header.
            this.streamAviMain.Seek(0, SeekOrigin.End);

            this.streamAviInx.Seek(0, SeekOrigin.Begin);
            int bufferSize = 1024;
            byte[] theBuffer = new byte[bufferSize];
            int theByteOfRead;
            // Copies in 1024-byte blocks until a read returns less than a full block: 2500 bytes
            // take reads of 1024, 1024 and 452.
            do
            {
                theByteOfRead = streamAviInx.Read(theBuffer, 0, bufferSize);
                this.streamAviMain.Write(theBuffer, 0, theByteOfRead);
            }
            while (theByteOfRead == bufferSize);


            // Both streams are closed before the delete, which uses the side file's name.
            this.streamAviMain.Close();
            this.streamAviInx.Close();
            File.Delete(this.streamAviInx.Name); //刪除索引檔

            this.stepFlag = AviStep.Ended;
        }

    }
}
