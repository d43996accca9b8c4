/*
 * Base class for received stream chunks. It holds the MIME header text, the raw buffer, a content
 * type and a creation time, and reads Content-Length from the header during construction.
 * Subclasses read further header fields by searching for a keyword and slicing up to msBreak, and
 * override SetNetBuffer to parse the buffer itself.
 */
using System;

namespace RenroRen
{
	/// <summary>
	/// 基础数据类
	/// </summary>
	public class NetData: ICloneable, IDisposable
	{
		/// <summary>
		/// Stored by reference; SetNetBuffer keeps the caller's array, not a copy.
		/// </summary>
		protected	byte[]				btNetBuffer;				//整个NetBuffer
		protected	string				msMIME;                     //MIME数据
		protected	DateTime			dtCreateDateTime;           //创建的时间
		protected	StreamContentType	scType;                     //Stream类型
		protected	int					miContentLength;            //数据内容长度

		/// <summary>
		/// 从LIVE.CGI返回的MIME分析数据类型。
		/// </summary>
		public static	StreamContentType ParseContentType(string strMIME)
		{
			StreamContentType	retType = StreamContentType.Unknow;

			// The checks run in this order and are case-sensitive, so a header containing both
			// "image/mpeg4" and "image/jpeg" is MPEG4. A header with none of the three yields
			// Unknow.
			if(strMIME.IndexOf("image/mpeg4") != -1)
				retType = StreamContentType.MPEG4;
			else if(strMIME.IndexOf("image/jpeg") != -1)
				retType = StreamContentType.MJPEG;
			else if(strMIME.IndexOf("audio/wav") != -1)
				retType = StreamContentType.Audio;

			return retType;
		}
		
		/******************
		 * 单类独有的字段   *
		 * ***************/
		protected string msContentLengthWords="Content-Length:";
		/// <summary>
		/// Every keyword parser in this class and its subclasses ends a value at this CRLF.
		/// </summary>
		protected string msBreak="\r\n";

		/// <summary>
		/// 基础构造
		/// </summary>
		/// <param name="contentType">内容类型</param>
		/// <param name="strMIME">MIME字符串</param>
		public NetData(StreamContentType contentType, string strMIME)
		{
			// Whitespace-only text is rejected as well as null. The fields are assigned before
			// setContentLength, which reads msMIME.
			if(strMIME == null || strMIME.Trim() == "")
				throw new ArgumentNullException(strMIME,"param error!");

			msMIME = strMIME;

			dtCreateDateTime = DateTime.Now;

			scType = contentType;

			//分析数据长度
			setContentLength();
		}
		
		/// <summary>
		/// 解析MIME中ContentLength字段
		/// </summary>
		protected virtual void setContentLength()
		{
			//Content-Length:
			miContentLength = -1;

			// Defaults to -1 when the keyword is absent. "Content-Length: 1024\r\n" gives " 1024",
			// which converts to 1024. MPEG4NetData later replaces this with the buffer length.
			int position = msMIME.IndexOf(msContentLengthWords);
			
			if(position != -1)
			{
				int	begin = position + msContentLengthWords.Length;

				int end = msMIME.IndexOf(msBreak, begin);
			
				miContentLength = Convert.ToInt32(msMIME.Substring(begin, end - begin));
			}
		}
		
		/// <summary>
		/// 将整个数据的字节流(包含MIME部分)写入NetData。
		/// </summary>
		public virtual void SetNetBuffer(byte[] buffer)
		{
			btNetBuffer = buffer;
		}

		/// <summary>
		/// 返回MIME字符串
		/// </summary>
		public string GetMIMEString()
		{
			return msMIME;
		}
		
		/// <summary>
		/// 返回整个NetData的字节流，包含MIME和数据
		/// </summary>
		public byte[] GetNetBuffer()
		{
			return btNetBuffer;
		}
		
		/// <summary>
		/// 获取内容的类型(MPEG4,MJPEG,AUDIO)
		/// </summary>
		public StreamContentType GetContentType()
		{
			return scType;
		}
		
		/// <summary>
		/// 返回实际数据的字节流长度
		/// </summary>
		public int GetContentLength()
		{
			return miContentLength;
		}

		/// <summary>
		/// 返回本数据接收的时间
		/// </summary>
		public DateTime GetCreateDateTime()
		{
			return dtCreateDateTime;
		}
	
		
		/// <summary>
		/// 克隆对象,实现了ICloneable接口
		/// </summary>
		public Object Clone() 
		{
			// MemberwiseClone is shallow, so the clone shares the same buffer array and any
			// reference fields a subclass adds, such as the JpegHeader in MJPEGNetData.
			return this.MemberwiseClone();
		}

		#region IDisposable 成员
		/// <summary>
		/// 释放对象
		/// </summary>
		public void Dispose()
		{
		}
		#endregion
	}//NetData class;
}
