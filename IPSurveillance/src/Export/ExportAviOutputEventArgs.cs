/*
 * Carries the ID of the record being output during an AVI export. It also holds a Cancel flag, the
 * only writable member, so an event handler can change it and the raising code can read it back.
 */
using System;

namespace IPSurveillance.Export
{
    public class ExportAviOutputEventArgs
    {
        private UInt32 outputRecordID;
        private Boolean cancel;

        public ExportAviOutputEventArgs(UInt32 outputRecordID, Boolean cancel)
        {
            this.outputRecordID = outputRecordID;
            this.cancel = cancel;
        }

        public UInt32 OutputRecordID
        {
            get
            {
                return outputRecordID;
            }
        }

        public Boolean Cancel
        {
            get
            {
                return cancel;
            }
            set
            {
                cancel = value;
            }
        }
    }
}
