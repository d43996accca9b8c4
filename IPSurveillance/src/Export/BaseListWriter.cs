/*
 * Base for list writers that hold a list code, a size and a code, each writing itself to a stream.
 */
using System.IO;

using DorlaVo;

namespace IPSurveillance.Export
{
    public abstract class BaseListWriter
    {
        public const int DWORDSIZE = 4;
        internal int dwList;
        internal int dwSize;
        internal int dwFourCC;

        internal abstract void WriteToStream(Stream stream);
    }
}
