/*
 * Handler signature for a notice-completed event: the sender plus NoticeCompletedEventArgs.
 */
namespace IPSurveillance.Notice
{
	public delegate void NoticeCompletedEventHandler(object sender, NoticeCompletedEventArgs e);
}
