namespace SelraNia.Client.Utilities.Library
{
    /// <summary>
    /// The Windows versions the system check knows, from Environment.OSVersion.
    /// </summary>
    public enum SystemType
    {
        NotSupported,
        Win2000,
        XP,
        Server2003,
        Vista
    }
}
