/*
 * Defines the one operation every fetcher offers: turning a Word range into HTML.
 */
using MSOffice = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2007.Helpers.RangeContentFetcher
{
    public abstract class BaseRangeContentFetcher
    {
        public abstract string GetRangeHtml(MSOffice.Range range);
    }
}
