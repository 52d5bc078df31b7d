using System.Windows.Forms;


namespace SelraNia.Client.Common.Utils
{
    /// <summary>
    /// Handlers set cancel to true to stop the event from going further.
    /// </summary>
    public delegate void HookEventHandler(object sender, HookEventArgs e, ref bool cancel);
}
