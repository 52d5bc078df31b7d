namespace SelraNia.Client.Utilities.SupportTool.Prerequisites
{
    /// <summary>
    /// ProgIDs used as HKEY_CLASSES_ROOT key names to detect the installed Office applications.
    /// </summary>
    internal sealed class OfficeApplication
    {
        public const string Access = "Access.Application";
        /// <summary>
        /// The spelling is used as it stands; renaming the string changes which registry key is
        /// looked up.
        /// </summary>
        public const string Excell = "Excell.Application";
        public const string InfoPath = "InfoPath.Application";
        public const string Outlook = "Outlook.Application";
        public const string PowerPoint = "PowerPoint.Application";
        public const string Publisher = "Publisher.Application";
        public const string Word = "Word.Application";
    }
}
