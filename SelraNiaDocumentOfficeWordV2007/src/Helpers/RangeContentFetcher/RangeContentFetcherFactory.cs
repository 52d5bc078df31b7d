/*
 * Maps a fetcher kind to a fetcher instance, building a new object on each call.
 */
using System;

namespace SelraNia.Document.Office.Word.V2007.Helpers.RangeContentFetcher
{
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
            }
            // Reached by any value outside the two named members, such as an integer cast to the
            // enum.
            throw new NotSupportedException("fetcherType " + fetcherType + " not supported.");
        }
    }
}
