using System.Windows.Forms;
using SelraNia.Client.Common;

namespace SelraNia.Client.View
{
    /// <summary>
    /// Handles a form's change between normal, minimized and maximized.
    /// </summary>
    public delegate void WindowStateChangedEventHandler(object sender, EventArgs<FormWindowState> args);
}
