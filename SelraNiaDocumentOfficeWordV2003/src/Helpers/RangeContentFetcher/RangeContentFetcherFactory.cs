/*
 * Maps a fetcher type to a new fetcher instance, creating a fresh object on each call. A value
 * matching neither enum member raises NotSupportedException.
 */
using System;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2003.Helpers.RangeContentFetcher
{
    public enum RangeContentFetcherType
    {
        Aspose,
        Clipboard
    }

    public static class RangeContentFetcherFactory
    {
        public static BaseRangeContentFetcher CreateRangeContentFetcher(RangeContentFetcherType fetcherType)
        {
            switch (fetcherType)
            {
                case RangeContentFetcherType.Aspose:
                    return new AsposeRangeContentFetcher();
                case RangeContentFetcherType.Clipboard:
                    return new ClipboardRangeContentFetcher();
                // Reached for values cast into the enum that match neither member, e.g.
                // (RangeContentFetcherType)5.
                default:
                    string message = "fetcherType " + fetcherType.ToString() + " not supported.";
                    throw new NotSupportedException(message);
            }
        }
    }
}
