using System;

namespace LorsaVex.Net
{
	/// <summary>
	/// Summary description for NetErrorException.
	/// </summary>
	public class NetErrorException : Exception
	{
		/// <summary>
		/// Carries no message or inner exception, so only its type tells a network failure apart.
		/// </summary>
		public NetErrorException()
		{
		}
	}

}
