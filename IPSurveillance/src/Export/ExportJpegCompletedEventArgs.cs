/*
 * Reports the outcome of a JPEG export as three read-only values fixed by the constructor: the
 * result type, the end date and time, and the ID of the output record.
 */
using System;

namespace IPSurveillance.Export
{
    public class ExportJpegCompletedEventArgs
    {
        private ExportResultType result;
        private DateTime endDateTime;
        private UInt32 outputRecordID;

        /// <summary>
        /// No argument is validated; each one is stored as given.
        /// </summary>
        public ExportJpegCompletedEventArgs(ExportResultType result, DateTime endDateTime, UInt32 outputRecordID)
        {
            this.result = result;
            this.endDateTime = endDateTime;
            this.outputRecordID = outputRecordID;
        }



        public ExportResultType ExportResult
        {
            get
            {
                return result;
            }
        }

        public DateTime EndDateTime
        {
            get
            {
                return endDateTime;
            }
        }

        public UInt32 OutputRecordID
        {
            get
            {
                return outputRecordID;
            }
        }
    }
}
