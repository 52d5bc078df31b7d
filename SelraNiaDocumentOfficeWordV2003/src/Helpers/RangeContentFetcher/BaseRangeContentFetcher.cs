/*
 * Abstract base that lets callers fetch a Word range's HTML without choosing how.
 */
using Microsoft.Office.Interop.Word;
using System;

namespace SelraNia.Document.Office.Word.V2003.Helpers.RangeContentFetcher
{
    public abstract class BaseRangeContentFetcher
    {
        public abstract string GetRangeHtml(Range range);
    }
}
