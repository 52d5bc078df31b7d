// Stands in for EO.WinForm.WebControl (Essential Objects): the WinForms control that hosts a
// WebView. It turns the view's shortcut keys into Command events and a right click into the
// view's context menu.
using System.Linq;
using System.Windows.Forms;
using EO.WebBrowser;

namespace EO.WinForm
{
    public class WebControl : Control
    {
        public WebView WebView { get; set; }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (WebView != null && WebView.Shortcuts != null)
            {
                var shortcut = WebView.Shortcuts.FirstOrDefault(s => s.Keys == keyData);
                if (shortcut != null)
                {
                    WebView.RaiseCommand(shortcut.CommandId);
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right || WebView == null)
                return;
            var menu = WebView.RaiseBeforeContextMenu();
            var strip = new ContextMenuStrip();
            foreach (var item in menu.Items)
            {
                if (item.IsSeparator)
                    strip.Items.Add(new ToolStripSeparator());
                else
                {
                    int commandId = item.CommandId;
                    strip.Items.Add(item.Text, null, (s, a) => WebView.RaiseCommand(commandId));
                }
            }
            strip.Show(this, e.Location);
        }
    }
}
