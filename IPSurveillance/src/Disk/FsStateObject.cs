using System.IO;
using System.Threading;

namespace IPSurveillance.Disk
{
	/// <summary>
	/// State of one asynchronous file read or write: the stream to end it on and the event to set.
	/// </summary>
	public class FsStateObject
	{
		public FileStream fs;
		public AutoResetEvent ev;
	}
}
