namespace RenroRen
{
    /// <summary>
    /// Event Net Complete.
    /// </summary>
    public delegate void NetCompleteCallBack(object sender, NetCompleteEventArgs e);
}
