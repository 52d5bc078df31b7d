using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// Read-only view of an HTML page (a document's preview) in a web browser control.
    /// </summary>
    public class HTMLViewerPanel : UserControl
    {
        private WebBrowser webBrowser;

        public HTMLViewerPanel()
        {
            this.webBrowser = new WebBrowser();
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.Controls.Add(this.webBrowser);
            this.Name = "HTMLViewerPanel";
        }

        /// <summary>
        /// The HTML shown.
        /// </summary>
        public string SetHTML
        {
            set { this.webBrowser.DocumentText = value ?? string.Empty; }
        }
    }
}
