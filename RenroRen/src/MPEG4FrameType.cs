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
        Unknow,
        /// <summary>
        /// Names the callers use: a header (VOL) packet with its I-frame, a bare I-frame, a P|B frame
        /// </summary>
        GOP_Header = VOL,
        MPEG4_I = VOL,
        I_Frame = IFrame,
        MPEG4_I_NoHeader = IFrame,
        MPEG4_P = PBFrame
    }
}
