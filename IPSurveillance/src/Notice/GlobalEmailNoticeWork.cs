/*
 * Holds one shared EmailNoticeWork, created on the first GetInstance call and returned on every
 * later call.
 */
namespace IPSurveillance.Notice
{
    class GlobalEmailNoticeWork
    {
        static EmailNoticeWork mInstance;

        public static EmailNoticeWork GetInstance()
        {
            if (mInstance == null)
                mInstance = new EmailNoticeWork();
            return mInstance;
        }

    }
}
