/*
 * Holds the mutable state of one connection, shared by ReadResponse and ReadCallBack. It keeps the
 * request, response and stream, the read buffer and how many carried bytes begin it, the frame
 * being filled, and whether the next read expects a part header.
 */
using System.Net;
using System.IO;
using System.Threading;

namespace RenroRen
{
    /// <summary>
    /// Stream讀取狀態物件
    /// </summary>
    public class RequestState
    {
        public HttpWebRequest request;
        public HttpWebResponse response;
        public Stream ResponseStream;
        public RegisteredWaitHandle RegRequestHandle;
        public RegisteredWaitHandle RegAbortHandle;
        public int BeferBufferSize;
        public bool bReadBoundary;
        private int mBufferSize;
        public byte[] BufferRead;
        public byte[] DataFrame;
        public int DataFrameInsPos;

        //中斷讀取
        public bool IsBreakRead;

        public RequestState()
        {
            BeferBufferSize = 0;
            bReadBoundary = true;
        }

        public int BufferSize
        {
            get { return mBufferSize; }

            // Every set allocates a new, zeroed BufferRead of the given size, and the old contents
            // are lost.
            set
            {
                mBufferSize = value;
                BufferRead = new byte[mBufferSize];
            }
        }

    }
}
