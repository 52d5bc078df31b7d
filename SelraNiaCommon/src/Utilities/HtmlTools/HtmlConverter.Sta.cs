using mshtml;

namespace SelraNia.Common.Utilities.HtmlTools
{
    public partial class HtmlConverter
    {
        /// <summary>
        /// Converts HTML to plain text through an MSHTML document; the caller must be on an STA
        /// thread. HTML without a body gives an empty string.
        /// </summary>
        /// <param name="html">HTML text.</param>
        /// <returns>Plain text.</returns>
        protected string HtmlToTextSta(string html)
        {
            IHTMLDocument2 document = (IHTMLDocument2)new HTMLDocument();
            document.write(html);
            document.close();

            IHTMLElement body = document.body;
            return (body == null ? null : body.innerText) ?? string.Empty;
        }
    }
}
