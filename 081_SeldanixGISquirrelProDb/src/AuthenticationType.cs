namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Values run from 0 upward for the user interface; Other sits at -1 outside that range.
    /// </summary>
    public enum AuthenticationType
    {
        Other = -1,
        // Do not set enum values to anything else as we rely on them being continuous in the user interface
        WindowsAuthentication = 0,
        DatabaseAuthentication = 1,
    }
}
