using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Document.Logic.DebugInfo
{
    /// <summary>
    /// Shows the debug information of the active SelraNia document (DocumentLogic.GetDebugInformation, RTF).
    /// </summary>
    public class DebugInfoDialog : Form
    {
        public DebugInfoDialog()
        {
            RichTextBox text = new RichTextBox();
            text.Dock = DockStyle.Fill;
            text.ReadOnly = true;
            DocumentLogic document = Globals.AddinLogic == null ? null : Globals.AddinLogic.ActiveDocument;
            text.Rtf = @"{\rtf1\ansi " + (document == null ? "No SelraNia document is active." : document.GetDebugInformation()) + "}";

            this.Controls.Add(text);
            this.ClientSize = new Size(520, 400);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Debug information";
        }
    }
}
