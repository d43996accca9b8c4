/*
 * Writes the idx1 index chunk in three steps: WriteToStream puts the FourCC and a placeholder
 * size, WriteIndexData appends one 16-byte entry at a time, and RewriteSize patches the total once
 * all entries are written. Example: 50 entries give a size of 800.
 */
using System.IO;

namespace IPSurveillance.Export{
    public class idx1ChunkWriter : BaseChunkWriter{
        private long dwSizePos;

        public idx1ChunkWriter() :base(){
            this.dwFourCC=AVIWritersTool.ToFourCC("idx1");
            this.dwSize=0;
        }

        internal override void WriteToStream(Stream stream) {
            //write chunk head
            stream.Write(AVIWritersTool.FourCCToByteArray(dwFourCC),0,4);
            // Position of the size field, which RewriteSize overwrites.
            this.dwSizePos=stream.Position;
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwSize),0,4);
        }

        internal void WriteIndexData(Stream stream,AVIIndexItem item){
            stream.Write(AVIWritersTool.FourCCToByteArray(item.ckid),0,4);
            stream.Write(AVIWritersTool.FourCCToByteArray(item.dwFlags),0,4);
            stream.Write(AVIWritersTool.FourCCToByteArray(item.dwChunkOffset),0,4);
            stream.Write(AVIWritersTool.FourCCToByteArray(item.dwChunkSize),0,4);
            this.dwSize+=16;
        }

        internal void RewriteSize(Stream stream){
            stream.Seek(dwSizePos,SeekOrigin.Begin);
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwSize),0,4);
            // Returns to the end so later data follows the index.
            stream.Seek(0,SeekOrigin.End);
        }

    }
}
