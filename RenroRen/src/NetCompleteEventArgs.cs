/*
 * Carries the outcome of one request to RequestComplete handlers. It holds a success flag, whether
 * the payload is text or a MemoryStream, the payload itself, a caller context, and
 * proxy-authentication and timeout markers.
 */
using System;
using System.IO;

namespace RenroRen
{
	/// <summary>
	/// 请求完成事件的参数。
	/// </summary>
	public class NetCompleteEventArgs : EventArgs
	{
		private	DataType			mdtType;

		public enum DataType
		{
			String,
			Memory
		}

		private	ReceviceData		mrData;

		/// <summary>
		/// NetRequest fills only one member: the string for String results, the stream for Memory
		/// results; the other is null.
		/// </summary>
		public struct ReceviceData
		{
			public ReceviceData(string receviceString, MemoryStream receviceMemory)
			{
				mReceviceMemory = receviceMemory;
				mReceviceString = receviceString;
			}

			private	MemoryStream		mReceviceMemory;

			private	string				mReceviceString;

			public MemoryStream ReceviceMemory
			{
				get{ return mReceviceMemory; }
			}

			public string ReceviceString
			{
				get{ return mReceviceString; }
			}
		}

		private	bool				mbSuccess;

		private	object				m_context;

		/// <summary>
		/// Not set by the constructor; the sender assigns it after construction.
		/// </summary>
		private	bool				bProxyAuthenticationRequired = false;

		private	bool				bTimedOut = false;

		public NetCompleteEventArgs(bool bSuccess, DataType dtType, ReceviceData rData)
		{
			mbSuccess = bSuccess;

			mdtType = dtType;

			mrData = rData;

			// The exact payload "TIMED OUT" marks these args as timed out.
			// NetRequest.RspTimeoutCallback builds args with that string.
			if(rData.ReceviceString == "TIMED OUT")
				bTimedOut = true;
		}

		public DataType ReceviceDataType
		{
			get{ return mdtType; }
		}
		
		/// <summary>
		/// 返回接收到的数据，根据具体的Type,接收的格式为String 或者 MemoryStream
		/// </summary>
		public ReceviceData Data
		{
			get{ return mrData; }
		}

		/// <summary>
		/// 接收数据的结果，表示成功,或者失败
		/// </summary>
		public bool IsSuccess
		{
			get{ return mbSuccess; }
		}

		/// <summary>
		/// 请求用户定义的 context
		/// </summary>
		public object Context
		{
			set{ m_context = value; }

			get{ return m_context; }
		}

		/// <summary>
		/// Indicates sure or not proxy authentication is required .
		/// 
		/// </summary>
		public bool ProxyAuthenticationRequired
		{
			set{ bProxyAuthenticationRequired = value; }

			get{ return bProxyAuthenticationRequired; }
		}

		/// <summary>
		/// Indicates request is timed out
		/// </summary>
		public bool IsTimedOut
		{
			get{ return bTimedOut; }
		}
	}
}
