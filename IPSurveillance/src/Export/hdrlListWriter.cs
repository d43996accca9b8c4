/*
 * Builds the hdrl header list of the AVI file: the avih main header, followed by one strl list for
 * the video stream and one for the audio stream when each is requested. Each writer writes its
 * head with the current size, writes its children, then seeks back to patch in the final size.
 * Child sizes are read only after each child has written itself, because list children compute
 * their own size while writing.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

namespace IPSurveillance.Export{
    public class hdrlListWriter : BaseListWriter{
        internal avihChunkWriter avih;
        /// <summary>
        /// Null when the stream was not requested; WriteToStream then skips it.
        /// </summary>
        internal strlListWriter strlVideo;
        internal strlListWriter strlAudio;

        private long dwSizePos;

        public hdrlListWriter(bool useVideoStream, bool useAudioStream) :base(){
            //init LIST head
            this.dwList=AVIWritersTool.ToFourCC("LIST");
            this.dwSize=0;
            //init LIST body
            this.dwFourCC=AVIWritersTool.ToFourCC("hdrl");
            
            avih=new avihChunkWriter();
            if(useVideoStream)
                strlVideo=new strlListWriter(StreamType.Video);
            if(useAudioStream)
                strlAudio=new strlListWriter(StreamType.Audio);
        }

        /// <summary>
        /// dwSize starts at 0 and only grows here, so each instance is meant to be written once.
        /// </summary>
        internal override void WriteToStream(Stream stream) {
            //write LIST head
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwList),0,4);
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwSize),0,4);
            // Points back at the size field just written, for the patch at the end.
            this.dwSizePos=stream.Position-4;
            //write LIST body
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwFourCC),0,4);
            this.dwSize+=4;
            
            avih.WriteToStream(stream);
            // Each child adds its body size plus 8 bytes for its own FourCC and size. Example:
            // avih 56 plus a video strl of 116 gives 4 + 64 + 124 = 192.
            this.dwSize+=avih.dwSize+8;
            if(this.strlVideo!=null){
                this.strlVideo.WriteToStream(stream);
                this.dwSize+=strlVideo.dwSize+8;
            }
            if(this.strlAudio!=null){
                this.strlAudio.WriteToStream(stream);
                this.dwSize+=strlAudio.dwSize+8;
            }
            
            stream.Seek(this.dwSizePos,SeekOrigin.Begin);
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwSize),0,4);
            // Back to the end so later writes append.
            stream.Seek(0,SeekOrigin.End);
        }
    }

    /// <summary>
    /// Writes the avih chunk from the public aviHeader struct.
    /// </summary>
    public class avihChunkWriter : BaseChunkWriter{
        [StructLayout(LayoutKind.Sequential)]
        public struct MainAVIHeader{
            // 每帧的微秒数 = AVI主体结构LIST_hdrl的dwMicroSecPerFrame项。视频的帧率 = 1000000/该值
            public int dwMicroSecPerFrame; 
            // 最大传输率 = AVI主体结构LIST_hdrl的dwMaxBytesPerSec项。 可用来计算文件中媒体数据的近似传输率
            public int dwMaxBytesPerSec;
            // 以字节为单位的数据对齐粒度 = AVI主体结构LIST_hdrl的dwPaddingGranularity项
            public int dwPaddingGranularity;
            // AVI文件的全局属性(1aw/v?) = AVI主体结构LIST_hdrl的dwFlags项
            public int dwFlages;
            // 文件中的总帧数 = AVI主体结构LIST_hdrl的dwTotalFrame项
            public int dwTotalFrame;
            // 交互格式(Field)时指定了开始播放前所需要的帧数 = AVI主体结构LIST_hdrl的dwInitialFrames 项 
            public int dwInitialFrames;
            // 该AVI文件中包含的数据流的个数(如音频,视频) = AVI主体结构LIST_hdrl的dwStreams项
            public int dwStreams;
            // 读取该AVI文件所需缓冲区推荐大小 = AVI主体结构LIST_hdrl的dwSuggestedBufferSize项
            public int dwSuggestedBufferSize;
            // 图像宽度，以象素为单位 = AVI主体结构LIST_hdrl的dwWidth项
            public int dwWidth;
            // 图像高度，以象素为单位 = AVI主体结构LIST_hdrl的dwHeight项
            public int dwHeight;
            // 视频的 Scale = AVI主体结构LIST_hdrl的dwScale项
            public int iScale;
            // 视频的帧率 = AVI主体结构LIST_hdrl的 dwRate项/ dwScale项
            public int iRate;
            // data stream 的开始 = AVI主体结构LIST_hdrl的 dwStart项            
            public int iStart;
            // data stream的长度, 单位是 dwRate * dwScale
            public int iLength;
        }

        public MainAVIHeader aviHeader;

        public avihChunkWriter() :base(){
            //init avih chunk head
            this.dwFourCC=AVIWritersTool.ToFourCC("avih");
            // Marshal.SizeOf of fourteen sequential ints gives 56 bytes.
            this.dwSize=Marshal.SizeOf(this.aviHeader);
        }

        internal override void WriteToStream(Stream stream) {
            //write avih chunk head
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwFourCC),0,4);
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwSize),0,4);
            //write avih chunk body
            Type type=typeof(MainAVIHeader);
            // Writes every public int field as 4 little-endian bytes in the order GetFields
            // returns them; since all fourteen fields are int, the body length matches dwSize.
            FieldInfo[] fieldInfos=type.GetFields();
            foreach ( FieldInfo fieldInfo in fieldInfos){
                if(fieldInfo.IsPublic && fieldInfo.FieldType==typeof(int)){
                    stream.Write(AVIWritersTool.FourCCToByteArray((int)fieldInfo.GetValue(aviHeader)),0,4);
                }
            }
        }
    }
}
