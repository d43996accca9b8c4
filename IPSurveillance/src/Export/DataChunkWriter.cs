/*
 * Writes one data chunk of the movi list (FourCC, size and payload, padded to an even length) and
 * returns the matching idx1 entry.
 */
using System;
using System.IO;

namespace IPSurveillance.Export{
    public class DataChunkWriter : BaseChunkWriter{

        private long dwSizePos;
        private bool isKeyFrame;

        public DataChunkWriter(string strChunkID) :base(){
            this.dwFourCC=AVIWritersTool.ToFourCC(strChunkID);
            this.dwSize=0;
            this.isKeyFrame=false;
        }
        public DataChunkWriter(string strChunkID,bool isKeyFrame) :this(strChunkID){
            this.isKeyFrame=isKeyFrame;
        }
        /// <summary>
        /// The parameterless override always throws; data chunks are written only through the
        /// overload that takes a buffer.
        /// </summary>
        internal override void WriteToStream(Stream stream) {
            throw new Exception("The method or operation is not implemented.");
        }
        public virtual AVIIndexItem WriteToStream(Stream stream,byte[] writerBuffer){
            // Absolute stream position of the chunk's FourCC, stored in the index entry.
            int dwChunkOffset=(int)stream.Position;
            
            // write chunk head
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwFourCC),0,4);
            // Remembered so the size can be patched after the body is written.
            this.dwSizePos=stream.Position;
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwSize),0,4);
            //write chunk body
            stream.Write(writerBuffer,0,writerBuffer.Length);
            // The chunk size excludes the 8-byte head and the pad byte that keeps odd lengths
            // word-aligned.
            this.dwSize+=writerBuffer.Length;
            if((this.dwSize & 1)!=0)
                stream.WriteByte(0);

            //rewrite chunk size
            stream.Seek(dwSizePos,SeekOrigin.Begin);
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwSize),0,4);
            // Returns to the end so the next chunk appends after this one, including any pad byte.
            stream.Seek(0,SeekOrigin.End);
            
            AVIIndexItem item=new AVIIndexItem();
            item.ckid=dwFourCC;
            // Only chunks built with isKeyFrame true get the keyframe flag; the audio chunks from
            // moviListWriter always get 0.
            if(!isKeyFrame)
                item.dwFlags=0;
            else
                item.dwFlags=(int)AVIIndexFlag.AVIIF_KEYFRAME;
            item.dwChunkOffset=dwChunkOffset;
            item.dwChunkSize=dwSize;
            return item;
        }

    }
}
