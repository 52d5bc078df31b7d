using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// An invisible window created at start-up so that the forms machinery is loaded before the user opens
    /// the first SelraNia window; it stays off screen until the add-in unloads.
    /// </summary>
    public class WarmUpForm : Form
    {
        public WarmUpForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(-32000, -32000);
            this.Size = new Size(1, 1);
            this.Opacity = 0;
        }
    }
}
