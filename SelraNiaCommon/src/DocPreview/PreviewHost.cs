/*
 * Where a preview is shown: browser, Outlook, print, or Unknown as 0.
 */
namespace SelraNia.Common.DocPreview
{
    public enum PreviewHost
    {
        Unknown,
        Browser,
        Outlook,
        Print
    }
}
