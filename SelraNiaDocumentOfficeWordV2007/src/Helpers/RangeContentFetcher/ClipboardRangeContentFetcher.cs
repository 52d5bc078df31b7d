/*
 * Gets a Word range's HTML by copying the range to the clipboard and reading the HTML format back.
 * It then cuts away the header ahead of "<html" and removes each link tag before logging and
 * returning the result.
 */
using System;
using SelraNia.Common.Logging;
using MSOffice = Microsoft.Office.Interop.Word;
using WindowsForms = System.Windows.Forms;

namespace SelraNia.Document.Office.Word.V2007.Helpers.RangeContentFetcher
{
    public class ClipboardRangeContentFetcher : BaseRangeContentFetcher
    {
        public override string GetRangeHtml(MSOffice.Range range)
        {
            range.Copy();
            object clipboardHtml = WindowsForms.Clipboard.GetData(WindowsForms.DataFormats.Html);
            // Clearing comes only after the read, since the HTML would be gone otherwise.
            DocumentOperationsHelper.ClearClipboard();
            // When the copy left no HTML on the clipboard, the caller gets an empty string rather
            // than null.
            if (clipboardHtml == null)
            {
                return string.Empty;
            }

            string html = clipboardHtml.ToString();
            html = this.FixHtml(html);

            try
            {
                Log.ClientLog.Debug("ClipboardRangeContentFetcher - Get HTML returned: " + html);
                Log.ClientLog.Debug("ClipboardRangeContentFetcher - Stack trace: " + Log.GetStackTrace());
            }
            catch
            {
                // make sure no errors from logging interferes with normal processing
            }
            return html;
        }

        private string FixHtml(string html)
        {
            int startIndex = html.IndexOf("<html", StringComparison.CurrentCultureIgnoreCase);
            html = html.Substring(startIndex);
            // Each pass searches from the start again because the removal shifts later positions.
            // For example, "<html><link rel=x><body>" finds the tag at 6 and its '>' at 17,
            // removes 12 characters and leaves "<html><body>".
            for (int linkLocation = html.IndexOf("<link", StringComparison.InvariantCultureIgnoreCase);
                    linkLocation > 0;
                    linkLocation = html.IndexOf("<link", StringComparison.InvariantCultureIgnoreCase))
            {
                int linkEndLocation = html.IndexOf(">", linkLocation, StringComparison.InvariantCultureIgnoreCase);
                html = html.Remove(linkLocation, linkEndLocation - linkLocation + 1);
            }
            return html;
        }
    }
}
