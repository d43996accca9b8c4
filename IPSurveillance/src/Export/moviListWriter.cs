/*
 * Writes the movi list that holds the frame data. WriteToStream puts the LIST head and "movi",
 * each frame call appends a chunk and grows the size, and RewriteSize patches the total at the
 * end. Video frames go in "00dc" chunks and audio in "01wb" chunks.
 */
using System.IO;

namespace IPSurveillance.Export{
    public class moviListWriter :BaseListWriter{

        private long dwSizePos;

        public moviListWriter() :base(){
            //init LIST head
            this.dwList=AVIWritersTool.ToFourCC("LIST");
            this.dwSize=0;
            //init LIST body
            this.dwFourCC=AVIWritersTool.ToFourCC("movi");
        }

        internal override void WriteToStream(Stream stream) {
            //write LIST head
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwList),0,4);
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwSize),0,4);
            // Offset of the LIST size field, patched by RewriteSize.
            this.dwSizePos=stream.Position-4;
            //write LIST body
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwFourCC),0,4);
            this.dwSize+=4;
        }

        internal AVIIndexItem WriteVideoFrame(Stream stream,byte[] writerBuffer,bool isKeyFrame){
            DataChunkWriter chunk = new DataChunkWriter("00dc",isKeyFrame);
            AVIIndexItem indexItem=chunk.WriteToStream(stream,writerBuffer);
            // Counts the padded chunk: a 1001-byte frame adds 1001 + 8 + 1 = 1010 bytes.
            this.dwSize+=chunk.dwSize+8+(chunk.dwSize&1);//ChunkSize=dwSize+8(+pad)
            return indexItem;
        }

        /// <summary>
        /// Audio chunks are never flagged as keyframes.
        /// </summary>
        internal AVIIndexItem WriteAudioFrame(Stream stream,byte[] writerBuffer){
            DataChunkWriter chunk=new DataChunkWriter("01wb");
            AVIIndexItem indexItem = chunk.WriteToStream(stream,writerBuffer);
            this.dwSize+=chunk.dwSize+8+(chunk.dwSize&1);
            return indexItem;
        }

        internal void RewriteSize(Stream stream){
            stream.Seek(this.dwSizePos,SeekOrigin.Begin);
            stream.Write(AVIWritersTool.FourCCToByteArray(this.dwSize),0,4);
            stream.Seek(0,SeekOrigin.End);
        }
    }
}
