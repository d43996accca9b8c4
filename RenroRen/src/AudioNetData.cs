/*
 * Reads audio header values from the MIME text held by NetData. Each getter finds its keyword and
 * takes the text that runs up to the next msBreak (CRLF).
 */
using System;

namespace RenroRen
{
	/// <summary>
	/// 音频片段
	/// </summary>
	public class AudioNetData: NetData
	{
		protected string msBitrateWords = "X-Bitrate:";
		protected string msCodecWords = "X-Codec:";

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="strMIME"></param>
		public AudioNetData(string strMIME)
			:base(StreamContentType.Audio, strMIME)
		{
			
		}

		/// <summary>
		/// 比特率
		/// </summary>
		public int GetBitrate()
		{
			int	retValue = -1;

			// Returns -1 when "X-Bitrate:" is absent. For "X-Bitrate: 64\r\n" the slice " 64"
			// still converts to 64, because Convert.ToInt32 accepts surrounding white space.
			int begin = msMIME.IndexOf(msBitrateWords);

			if(begin != -1)
			{
				begin = begin + msBitrateWords.Length;
				
				int end = msMIME.IndexOf(msBreak, begin);
			
				retValue = Convert.ToInt32(msMIME.Substring(begin, end - begin));
			}

			return retValue;
		}

		/// <summary>
		/// 编码格式
		/// </summary>
		public string GetCodec()
		{
			string retValue = null;

			// Returns null when "X-Codec:" is absent. The slice is not trimmed, so any space after
			// the colon stays in the result.
			int begin = msMIME.IndexOf(msCodecWords);

			if(begin != -1)
			{
				begin = begin + msCodecWords.Length;
				
				int end = msMIME.IndexOf(msBreak, begin);
			
				retValue = msMIME.Substring(begin, end - begin);
			}

			return retValue;
		}
	}
}
