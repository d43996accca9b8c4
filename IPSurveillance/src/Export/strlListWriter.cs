/*
 * Writes one strl list for a stream: the LIST head, "strl", the strh chunk and the strf chunk
 * matching the stream type, then patches the list size. A video stream gets a video strf, and any
 * other type gets an audio strf.
 */
using System;
using System.IO;

namespace IPSurveillance.Export{
    public class strlListWriter : BaseListWriter{

        internal strhChunkWriter strh;
        /// <summary>
        /// Typed as Object, so WriteToStream dispatches on the exact runtime type.
        /// </summary>
        internal Object strf;  //strfVideoChunkWriter or strfAudioChunkWriter

        public strlListWriter(StreamType type) :base(){
            //init LIST head
            this.dwList=AVIWritersTool.ToFourCC("LIST");
            this.dwSize=0;
            //init LIST body
            this.dwFourCC=AVIWritersTool.ToFourCC("strl");

            this.strh=new strhChunkWriter();
            if(type==StreamType.Video)
                this.strf=new strfVideoChunkWriter();
            else
                this.strf=new strfAudioChunkWriter();
        }

        internal override void WriteToStream(Stream stream) {
            //write LIST head
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwList),0,4);
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwSize),0,4);
            long dwSizePos=stream.Position-4;
            //write LIST body
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwFourCC),0,4);
            // The size counts "strl" plus each child with its 8-byte head: a video list is 4 + 64
            // + 48 = 116 bytes, and an audio list is 4 + 64 + 26 = 94.
            this.dwSize+=4;
            
            strh.WriteToStream(stream);
            this.dwSize+=strh.dwSize+8;

            if (strf.GetType() == typeof(strfVideoChunkWriter)) {
                strfVideoChunkWriter writer = (strfVideoChunkWriter)strf;
                writer.WriteToStream(stream);
                this.dwSize += writer.dwSize + 8;
            }else if(strf.GetType()==typeof(strfAudioChunkWriter)){
                strfAudioChunkWriter writer=(strfAudioChunkWriter)strf;
                writer.WriteToStream(stream);
                this.dwSize+=writer.dwSize+8;
            }
            stream.Seek(dwSizePos,SeekOrigin.Begin);
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwSize),0,4);
            stream.Seek(0,SeekOrigin.End);
        }
    }
}
