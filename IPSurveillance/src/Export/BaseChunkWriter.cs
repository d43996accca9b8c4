/*
 * Base for chunk writers that hold a code and a size and write themselves to a stream.
 */
using System.IO;

namespace IPSurveillance.Export
{
    public abstract class BaseChunkWriter
    {
        public const int DWORDSIZE = 4;
        internal int dwFourCC;
        internal int dwSize;

        internal abstract void WriteToStream(Stream stream);
    }
}
