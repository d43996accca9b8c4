namespace RenroRen
{
    /// <summary>
    /// MPEG4張類型列舉
    /// </summary>
	public enum MPEG4FrameType
	{
        /// <summary>
        /// VOL儲存張
        /// </summary>
		VOL,
        /// <summary>
        /// I張
        /// </summary>
        IFrame,
        /// <summary>
        /// P|B幀
        /// </summary>
        PBFrame,
        /// <summary>
        /// 未知幀
        /// </summary>
        Unknow
    }
}
