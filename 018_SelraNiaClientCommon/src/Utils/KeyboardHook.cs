using System.Windows.Forms;

namespace SelraNia.Client.Common.Utils
{
    /// <summary>
    /// Setting cancel to true lets a handler stop the key from going on to further processing.
    /// </summary>
    public delegate void KeyboardHookEventHandler(object sender, SelraNia.Client.Common.Utils.KeyboardHookEventArgs e, ref bool cancel);
}
