/*
 * Writes the strf chunk for the video stream: the FourCC, a fixed size of 40, then the public int
 * and short fields of bmpFormat in little-endian order.
 */
using System;
using System.IO;
using System.Reflection;

namespace IPSurveillance.Export{

    public class strfVideoChunkWriter : BaseChunkWriter{
        public const int WORDSIZE=2;
        public BITMAPINFOHEADER bmpFormat;

        public strfVideoChunkWriter() :base(){
            //init strf chunk head
            this.dwFourCC=AVIWritersTool.ToFourCC("strf");
            // strlListWriter counts this declared size, not the bytes written, so the serialized
            // fields need to total 40.
            this.dwSize=40;
        }
        internal override void WriteToStream(Stream stream) {
            //write strf chunk head
            stream.Write(AVIWritersTool.FourCCToByteArray(dwFourCC),0,4);
            stream.Write(AVIWritersTool.FourCCToByteArray(dwSize),0,4);
            //write strf chunk body
            Type type=typeof(BITMAPINFOHEADER);
            FieldInfo[] fieldInfos=type.GetFields();
            foreach ( FieldInfo fieldInfo in fieldInfos){
                // Int fields take 4 bytes and short fields 2; any other type is skipped.
                if(fieldInfo.IsPublic){
                    if(fieldInfo.FieldType==typeof(int)){
                        stream.Write(AVIWritersTool.FourCCToByteArray((int)fieldInfo.GetValue(bmpFormat)),0,4);
                    }else if(fieldInfo.FieldType==typeof(short)){
                        stream.Write(AVIWritersTool.TwoCCToByteArray((short)fieldInfo.GetValue(bmpFormat)),0,WORDSIZE);
                    }
                }
            }
        }
    }
}
