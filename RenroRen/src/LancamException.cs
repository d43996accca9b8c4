/*
 * Three exceptions with fixed messages and no extra data. LancamStream throws StreamReadTimeout
 * and StreamReadError in ReadResponse and Mpeg4DeviceResetExecption in ReadCallBack, each to end
 * its read loop.
 */
using System;

namespace RenroRen
{
	/// <summary>
	/// Camera/MPEG4盒 device reset.
	/// </summary>
	public class Mpeg4DeviceResetExecption : System.Exception
	{
		public Mpeg4DeviceResetExecption() : base ("Mpeg4 Device Reset and need to reconnect!")
		{

		}
	}

	/// <summary>
	/// stream read timeout.
	/// </summary>
	public class StreamReadTimeout : System.Exception
	{
		public StreamReadTimeout() : base("Read stream timed out !")
		{
		}
	}

	/// <summary>
	/// stream read error.
	/// </summary>
	public class StreamReadError : System.Exception
	{
		public StreamReadError() : base("Read stream error !")
		{
		}
	}
}
