/*
 * Turns a Word range into an HTML string by loading the range's XML into an Aspose document,
 * accepting its tracked revisions and saving it as HTML with images embedded as Base64 text. The
 * result is logged at debug level and returned.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using SelraNia.Common.Logging;
using Aspose.Words;
using Aspose.Words.Saving;
using MSOffice = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2007.Helpers.RangeContentFetcher
{
    public class AsposeRangeContentFetcher : BaseRangeContentFetcher
    {
        public override string GetRangeHtml(MSOffice.Range range)
        {
            string xml = range.get_XML(false);
            MemoryStream xmlStream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
            using (MemoryStream htmlStream = new MemoryStream())
            {
                Aspose.Words.Document document = new Aspose.Words.Document(xmlStream);
                // Accepting revisions makes the HTML show the text as it reads after the tracked
                // changes, without insertion and deletion markup.
                document.AcceptAllRevisions();
                HtmlSaveOptions saveOptions = new HtmlSaveOptions(SaveFormat.Html)
                {
                    ImagesFolder = Path.GetTempPath(),
                    ExportImagesAsBase64 = true
                };
                document.Save(htmlStream, saveOptions);
                string html = Encoding.UTF8.GetString(htmlStream.ToArray());
                // Drops anything the decoded bytes carry ahead of the first tag, so the returned
                // string begins with markup.
                html = html.Substring(html.IndexOf("<"));

                try
                {
                    Log.ClientLog.Debug("AsposeRangeContentFetcher - Get HTML returned: " + html);
                    Log.ClientLog.Debug("AsposeRangeContentFetcher - Stack trace: " + Log.GetStackTrace());
                }
                catch
                {
                    // make sure no errors from logging interferes with normal processing
                }
                return html;
            }
        }
    }
}
