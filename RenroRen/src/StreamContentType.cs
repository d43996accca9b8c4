namespace RenroRen
{
    /// <summary>
    /// Stream content type enumerable.
    /// </summary>
    public enum StreamContentType
    {
        /// <summary>
        /// 未知內容類型
        /// </summary>
        Unknow = 0,
        /// <summary>
        /// MJpeg內容類型
        /// </summary>
        MJPEG = 1,
        /// <summary>
        /// MPEG4內容類型
        /// </summary>
        MPEG4 = 2,
        /// <summary>
        /// Audio內容類型
        /// </summary>
        Audio = 3,
        /// <summary>
        /// Names the callers use for the same members
        /// </summary>
        JPEG = MJPEG,
        MPEGAudio = Audio,
        MULaw = Audio,
    }
}
