/*
 * Prints CDocDataSet documents by giving the base printer three fetchers (item activities, cached
 * copy, forced server copy), a logo URL derived from the general API address, and an HTML pass
 * that removes absolute widths. FitHtmlToPage loads the HTML into a hidden WebBrowser, finds
 * elements by each configured name, and clears absolute widths on those descendants whose tag is
 * in the fit-to-page list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using SelraNia.Common.DocPreview;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Common.Utils;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Print
{
    public class CDocPrinter : BaseCDocPrinter
    {
        private const string PRINT_LOGO_PATH = "Images/Print.png";

        public CDocPrinter(long userID, PrintOptions options)
            : base(userID, options)
        { }

        /// <summary>
        /// Reads the tag list from client settings on every call.
        /// </summary>
        protected override string GetCustomFitToPageHtmlTags()
        {
            return IpcProxyHelper.ClientSettings.UI.FitToPageHtmlTags;
        }

        /// <summary>
        /// Hands the three static fetchers to the base overload, which decides how they are used.
        /// </summary>
        protected override CDocDataSet EnsurePrintData(long userId, CDocDataSet data, PrintOptions options)
        {
            return EnsurePrintData(userId, data, options, GetItemActivities, GetItemFromCache, GetItemFromServer);
        }

        private static CDocDataSet GetItemActivities(ItemRef itemRef)
        {
            return ClientProxy.Instance.EntityAPI.GetItemActivities(itemRef.UserID, itemRef.DocID);
        }

        private static CDocDataSet GetItemFromCache(ItemRef itemRef)
        {
            return ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(itemRef.UserID, itemRef.DocID);
        }

        private static CDocDataSet GetItemFromServer(ItemRef itemRef)
        {
            return ClientProxy.Instance.CacheAPI.GetObjectForcefully<CDocDataSet>(itemRef.UserID, itemRef.DocID);
        }

        /// <summary>
        /// Replaces the last '/'-separated segment of the general API URL with the logo path:
        /// 'x/y/General' becomes 'x/y/Images/Print.png'. A trailing slash leaves an empty last
        /// segment, so 'x/y/' gives the same result.
        /// </summary>
        protected override string CreatePrintLogoLink()
        {
            string[] generalApiParts = IpcProxyHelper.ClientSettings.Urls.GeneralAPI.Split('/');
            generalApiParts[generalApiParts.Length - 1] = PRINT_LOGO_PATH;
            return String.Join("/", generalApiParts);
        }

        /// <summary>
        /// The browser must reach Complete on about:blank, pumping messages meanwhile, before its
        /// Document can be written. The result is documentElement.innerHTML, the markup inside the
        /// root element without the root tag itself.
        /// </summary>
        protected override string FitHtmlToPage(string html)
        {
            using (WebBrowser browser = new WebBrowser())
            {
                browser.Navigate("about:blank");
                while (browser.ReadyState != WebBrowserReadyState.Complete)
                {
                    Application.DoEvents();
                }

                browser.Document.Write(html);
                mshtml.IHTMLDocument3 doc = (mshtml.IHTMLDocument3)browser.Document.DomDocument;

                foreach (var tagId in _fitToPageHtmlTagIds)
                {
                    // getElementsByName matches the name attribute; element.all then yields every
                    // descendant, not just direct children.
                    var elements = doc.getElementsByName(tagId);
                    if (elements != null)
                    {
                        foreach (mshtml.IHTMLElement element in elements)
                        {
                            if (element.all != null)
                            {
                                FitHtmlToPage(element.all as mshtml.IHTMLElementCollection);
                            }
                        }

                        // COM collections and the document are released explicitly rather than
                        // left to finalization.
                        Marshal.ReleaseComObject(elements);
                    }
                }

                string result = doc.documentElement.innerHTML;

                Marshal.ReleaseComObject(doc);
                return result;
            }
        }

        /// <summary>
        /// Only tags in _fitToPageHtmlTags are changed. A width is cleared only if IsSizeAbsolute
        /// accepts it, and both the CSS style width and the WIDTH attribute are cleared so neither
        /// keeps the element wide.
        /// </summary>
        private void FitHtmlToPage(mshtml.IHTMLElementCollection elements)
        {
            if (elements == null)
            {
                return;
            }

            foreach (mshtml.IHTMLElement element in elements)
            {
                if (_fitToPageHtmlTags.Contains(element.tagName))
                {
                    if (IsSizeAbsolute(element.style.width as string))
                    {
                        element.style.width = String.Empty;
                    }

                    if (IsSizeAbsolute(element.getAttribute("WIDTH") as string))
                    {
                        element.setAttribute("WIDTH", String.Empty);
                    }
                }
            }
        }
    }
}
