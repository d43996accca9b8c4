/*
 * Immutable event data holding one Size, passed in at construction and read back through
 * NewExportImageSize.
 */
namespace IPSurveillance.Export
{
    using IPSurveillance;
    using System.Drawing;

    public class ExportJpegSizeChangedEventArgs
    {
        private Size exportImageSize;

        public ExportJpegSizeChangedEventArgs(Size exportImageSize)
        {
            this.exportImageSize = exportImageSize;
        }

        public Size NewExportImageSize
        {
            get
            {
                return this.exportImageSize;
            }
        }
    }
}
