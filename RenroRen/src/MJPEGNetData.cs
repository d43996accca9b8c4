namespace RenroRen
{
	/// <summary>
	/// 管理和保存MJPEG的类型。
	/// JPEG头信息由JpegHeaderInfo获取。
	/// </summary>
	public class MJPEGNetData: NetData
	{
		private JpegHeader jh = null;
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="strMIME"></param>
		public MJPEGNetData(string strMIME)
			: base(StreamContentType.MJPEG, strMIME)
		{
		}

		/// <summary>
		/// 重写了基类函数，载入数据并解析JPEG头
		/// </summary>
		/// <param name="buffer"></param>
		public override void SetNetBuffer(byte[] buffer)
		{
			base.SetNetBuffer(buffer);

			// The JPEG header is parsed again from the new buffer each time data is loaded.
			jh = new JpegHeader(btNetBuffer);
		}
		public JpegHeader JpegHeaderInfo
		{
			get{return jh;}
		}
	}
}
