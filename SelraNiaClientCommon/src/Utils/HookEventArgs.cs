/*
 * Carries a hook callback's code, wParam and lParam to event handlers in read-only fields set once
 * by the constructor.
 */
using System.Windows.Forms;


namespace SelraNia.Client.Common.Utils
{
    /// <summary>
    /// The ref cancel flag lets a handler pass a decision back to the code that raised the event.
    /// </summary>
    public delegate void HookEventHandler(object sender, HookEventArgs e, ref bool cancel);

    /// <summary>
    /// The arguments a Windows hook procedure was called with.
    /// </summary>
    public class HookEventArgs : System.EventArgs
    {
        public readonly int HookCode;
        public readonly System.IntPtr wParam;
        public readonly System.IntPtr lParam;

        public HookEventArgs(int hookCode, System.IntPtr wParam, System.IntPtr lParam)
        {
            this.HookCode = hookCode;
            this.wParam = wParam;
            this.lParam = lParam;
        }
    }
}
