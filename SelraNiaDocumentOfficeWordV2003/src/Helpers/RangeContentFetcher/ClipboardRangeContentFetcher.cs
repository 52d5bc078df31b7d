/*
 * Gets a Word range as HTML by copying it to the clipboard and reading the HTML format back. It
 * then clears the clipboard and trims the markup. A helper is tried first, with a direct clipboard
 * read as the fallback.
 */
using SelraNia.Common.Logging;
using SelraNia.Client.Common.Utils;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using SelraNia.Document.Common.Common;

namespace SelraNia.Document.Office.Word.V2003.Helpers.RangeContentFetcher
{
    public class ClipboardRangeContentFetcher : BaseRangeContentFetcher
    {
        public override string GetRangeHtml(Range range)
        {
            Log.ClientLog.Info("Entering GetRangeHtml ()");

            // The copy replaces whatever the clipboard held, and the finally block clears it
            // afterwards.
            range.Copy();

            string result = string.Empty;
            try
            {
                result = ClipboardHelper.GetHtmlFromClipboard();
            }
            catch
            {
                // get html data from clipboard
                object obj = Clipboard.GetData(DataFormats.Html);

                if (obj != null)
                {
                    // convert object to string
                    result = obj.ToString();
                }
            }
            finally
            {
                // Runs even when reading fails, so the clipboard is emptied and whatever text was
                // gathered, even an empty string, is trimmed.
                DocumentOperationsHelper.ClearClipboard();
                result = FixHtml(result);
            }

            return result;
        }

        private string FixHtml(string html)
        {
            // Drops everything before the first "<html", e.g. "abc<html>x" becomes "<html>x".
            int pos = html.IndexOf("<html", StringComparison.CurrentCultureIgnoreCase);
            if (pos >= 0)
            {
                html = html.Substring(pos);
            }

            // Each pass removes the first "<link" through its next ">", e.g. "<html><link rel=a>b"
            // becomes "<html>b". The loop ends when no tag is found after index 0 or one lacks a
            // closing ">".
            for (int i = html.IndexOf("<link", StringComparison.InvariantCultureIgnoreCase); i > 0; i = html.IndexOf("<link", StringComparison.InvariantCultureIgnoreCase))
            {
                int endindex = html.IndexOf(">", i, StringComparison.InvariantCultureIgnoreCase);
                if (endindex < 0)
                {
                    break;
                }
                html = html.Remove(i, endindex - i + 1);
            }

            return html;
        }
    }
}
