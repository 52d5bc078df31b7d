/*
 * Gets a Word range's content as HTML by trying fetchers in a fixed order and taking the first
 * that does not throw.
 */
using System;
using WordFetcher = SelraNia.Document.Office.Word.V2007.Helpers.RangeContentFetcher;
using SelraNia.Common.Logging;

namespace SelraNia.Document.Office.Word.V2007.Helpers
{
    using Word = Microsoft.Office.Interop.Word;

    public static class RangeContentFetcherHelper
    {
        /// <summary>
        /// Aspose is tried first, and the clipboard only when it fails; a fetcher's result is
        /// returned as is, even if empty.
        /// </summary>
        private static readonly WordFetcher.RangeContentFetcherType[] FallbackOrder = 
        {
            WordFetcher.RangeContentFetcherType.Aspose,
            WordFetcher.RangeContentFetcherType.Clipboard,
        };

        public static string GetRangeContentAsHtml( Word.Range range )
        {
            for ( int i = 0; i < FallbackOrder.Length; i++ )
            {
                WordFetcher.RangeContentFetcherType fetcher = FallbackOrder[i];

                try
                {
                    string result = WordFetcher.RangeContentFetcherFactory
                        .CreateRangeContentFetcher( fetcher ).GetRangeHtml( range );
                    return result;
                }
                catch( Exception exc )
                {
                    Log.ClientLog.Info( "Couldn't get range content using " + fetcher.ToString() + " method" );
                    Log.ClientLog.Debug( "The error was: ", exc );
                }
            }

            // Reached only when every fetcher failed, each failure having been logged; callers get
            // an empty string, not an exception.
            return string.Empty;
        }
    }
}
