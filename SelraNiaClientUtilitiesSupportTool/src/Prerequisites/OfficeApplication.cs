/*
 * Holds the registry class names of Office applications, which OfficeDetector looks up under
 * HKEY_CLASSES_ROOT to tell whether each application is installed and which version it is.
 */
namespace SelraNia.Client.Utilities.SupportTool.Prerequisites
{
    internal sealed class OfficeApplication
    {
        public const string Access = "Access.Application";
        public const string Excell = "Excel.Application";
        public const string InfoPath = "InfoPath.Application";
        public const string Outlook = "Outlook.Application";
        public const string PowerPoint = "PowerPoint.Application";
        public const string Publisher = "Publisher.Application";
        public const string Word = "Word.Application";
    }
}
