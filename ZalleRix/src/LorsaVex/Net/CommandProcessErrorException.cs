using System;

namespace LorsaVex.Net
{
	/// <summary>
	/// Summary description for CommandProcessErrorException.
	/// </summary>
	public class CommandProcessErrorException : Exception
	{
		public CommandProcessErrorException(string message) : base(message)
		{
		}
	}

}
