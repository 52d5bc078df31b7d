/*
 * Names the two ways a range's HTML can be fetched.
 */
namespace SelraNia.Document.Office.Word.V2007.Helpers.RangeContentFetcher
{
    public enum RangeContentFetcherType
    {
        Aspose,
        Clipboard
    }
}
