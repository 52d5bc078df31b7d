/*
 * Declares checking text in place through a ref string, given an owner handle and text format,
 * plus a retry variant.
 */
using System;


namespace SelraNia.Client.Common.Spelling
{
    public interface ISpellingChecker
    {
        SpellingResult CheckSpelling(IntPtr owner, ref string text, TextFormat format);

        SpellingResult CheckSpellingWithRetry(IntPtr owner, ref string text, TextFormat format);
    }
}
