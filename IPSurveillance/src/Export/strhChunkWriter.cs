/*
 * Writes the strh stream header chunk of one stream from the public aviStreamHeader struct: the
 * FourCC, the struct's marshalled size, then each public int or short field in little-endian
 * order. The size computed in the constructor and the bytes written agree only while the fields
 * stay int or short and keep their sequential layout without gaps.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

namespace IPSurveillance.Export{

    public class strhChunkWriter : BaseChunkWriter {
        /// <summary>
        /// Eleven ints and six shorts; with sequential layout the shorts sit in 4-byte-aligned
        /// pairs, so there is no padding and the size is 56 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct AVIStreamHeader{
            // 标识数据流类型, 如vids, auds 
            public int fccType;
            // 标识数据流的解码者
            public int fccHandler;
            // 标志
            public int dwFlags;
            // 数据流的优先级,对于语言而言或许有用
            public short wPriority;
            // 数据流的语言,对于音频而言或许有用
            public short wLanguage;
            public int dwInitalFrames;
            // 视频的 Scale = AVI主体结构LIST_hdrl的dwScale项
            public int dwScale;
            // 视频的帧率 = AVI主体结构LIST_hdrl的 dwRate项/ dwScale项
            public int dwRate;
            // data stream 的开始 = AVI主体结构LIST_hdrl的 dwStart项
            public int dwStart;
            // data stream的长度, 单位是 dwRate * dwScale
            public int dwLength;
            // 读取该AVI文件所需缓冲区推荐大小
            public int dwSuggestedBufferSize;
            // 数据流的质量指标(0 - 10,000) 
            public int dwQuality;
            // Sample的大小
            public int dwSampleSize;
            // 视频数据流需要显示的矩形
            public short wX1;
            public short wY1;
            public short wX2;
            public short wY2;
        }

        public const int WORDSIZE = 2;
        public AVIStreamHeader aviStreamHeader;

        public strhChunkWriter() :base(){
            //init strh chunk head
            this.dwFourCC=AVIWritersTool.ToFourCC("strh");
            // Marshal.SizeOf gives 56 here, matching the 11 x 4 + 6 x 2 bytes written.
            this.dwSize=Marshal.SizeOf(this.aviStreamHeader);
        }

        internal override void WriteToStream(Stream stream) {
            //write strh chunk head
            stream.Write(AVIWritersTool.FourCCToByteArray(dwFourCC),0,4);
            stream.Write(AVIWritersTool.FourCCToByteArray(dwSize),0,4);
            //write strh chunk body
            Type type=typeof(AVIStreamHeader);
            FieldInfo[] fieldInfos=type.GetFields();
            // Fields are written in the order GetFields returns them.
            foreach ( FieldInfo fieldInfo in fieldInfos){
                if(fieldInfo.IsPublic){
                    if(fieldInfo.FieldType==typeof(int)){
                        stream.Write(AVIWritersTool.FourCCToByteArray((int)fieldInfo.GetValue(aviStreamHeader)),0,4);
                    }else if(fieldInfo.FieldType==typeof(short)){
                        stream.Write(AVIWritersTool.TwoCCToByteArray((short)fieldInfo.GetValue(aviStreamHeader)),0,2);
                    }
                }
            }
        }
    }
}
