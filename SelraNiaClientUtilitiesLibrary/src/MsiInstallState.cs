namespace SelraNia.Client.Utilities
{
    /// <summary>
    /// The INSTALLSTATE values msi.dll!MsiLocateComponent returns, as far as they are asked for.
    /// </summary>
    public enum MsiInstallState
    {
        /// <summary>
        /// The component is installed on the local drive.
        /// </summary>
        Local = 3
    }
}
