namespace DalneTec.SST.Common
{
    /// <summary>
    /// Receives the name of the user who logged in.
    /// </summary>
    public delegate void SSTLoginUserNameChangedEventHandler(string userName);
}
