/*
 * Carries the start time of a JPEG export to event handlers; the value is fixed in the constructor
 * and exposed read-only.
 */
namespace IPSurveillance.Export
{
    public class ExportJpegStartedEventArgs : System.EventArgs
    {
        private readonly System.DateTime startDateTime;
        public ExportJpegStartedEventArgs(System.DateTime startDateTime)
        {
            this.startDateTime = startDateTime;
        }
        public System.DateTime StartDateTime
        {
            get { return startDateTime; }
        }
    }
}
