namespace SelraNia.Client.Utilities.Library.Testers
{
    /// <summary>
    /// The Office applications the testers check. The launcher takes the lowercased names as its
    /// command line argument ("outlook", "winword").
    /// </summary>
    public enum ApplicationEnum
    {
        Outlook,
        WinWord,
        Excel,
        ServerClient
    }
}
