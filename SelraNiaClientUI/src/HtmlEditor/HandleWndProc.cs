/*
 * Intercepts messages for an HtmlEditor's window, forwarding key and most mouse messages to the
 * editor's InvokeWndProc before default handling. Left and right button-downs become MouseDown
 * calls with coordinates from LParam, and double-clicks of any button become a DoubleClick call;
 * these are not forwarded. Backspace and arrow key-downs are also withheld from forwarding. Every
 * message then reaches base.WndProc. thecontrol must be set before any key or mouse message
 * arrives.
 */
using System;
using System.Windows.Forms;

namespace SelraNia.Client.UI.HtmlEditor
{
    internal class HandleWndProc : NativeWindow
    {
        private const int WM_KEYFIRST = 0x0100;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYLAST = 0x0108;
        private const int WM_MOUSEFIRST = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONDBLCLK = 0x0206;
        private const int WM_MBUTTONDBLCLK = 0x0209;
        private const int WM_MOUSELAST = 0x020A;

        /// <summary>
        /// The editor that receives forwarded messages and the synthesized mouse events.
        /// </summary>
        internal HtmlEditor thecontrol;
       
        protected override void WndProc(ref Message message)
        {
            // Key and mouse messages are also passed to the parent, except for the button clicks handled here.
            bool fRedirectMessages = false;
            if ((message.Msg >= WM_KEYFIRST) && (message.Msg <= WM_KEYLAST))
            {
                fRedirectMessages = true;
            }
            else if ((message.Msg >= WM_MOUSEFIRST) && (message.Msg <= WM_MOUSELAST)
                && (message.Msg != WM_LBUTTONDOWN) && (message.Msg != WM_RBUTTONDOWN)
                && (message.Msg != WM_LBUTTONDBLCLK) && (message.Msg != WM_MBUTTONDBLCLK)
                && (message.Msg != WM_RBUTTONDBLCLK))
            {
                fRedirectMessages = true;
            }
            else
            {
                // Only the excluded button messages reach here with a case; other messages outside
                // both ranges pass through with no action.
                switch (message.Msg)
                {
                    case WM_LBUTTONDOWN:
                        {
                            // X is the low 16 bits of LParam and Y the high 16, e.g. LParam
                            // 0x00320014 gives X 20 and Y 50.
                            thecontrol.InvokeOnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, message.LParam.ToInt32() & 0xFFFF, Convert.ToInt32((message.LParam.ToInt32() & 0xFFFF0000L) >> 16), 0));
                            break;
                        }
                    case WM_RBUTTONDOWN:
                        {
                            thecontrol.InvokeOnMouseDown(new MouseEventArgs(MouseButtons.Right, 1, message.LParam.ToInt32() & 0xFFFF, Convert.ToInt32((message.LParam.ToInt32() & 0xFFFF0000L) >> 16), 0));
                            break;
                        }
                    case WM_LBUTTONDBLCLK:
                    case WM_RBUTTONDBLCLK:
                    case WM_MBUTTONDBLCLK:
                        {
                            thecontrol.InvokeOnDoubleClick();
                            break;
                        }
                }
            }

            // Runs after classification and overrides it, so Backspace and arrow key-downs reach
            // only the default handling.
            if (message.Msg == WM_KEYDOWN)
            {
                Keys WParamKey = (Keys)(message.WParam.ToInt32());
                if (WParamKey == Keys.Back)
                {
                    fRedirectMessages = false;
                }
                if ((WParamKey == Keys.Right) || (WParamKey == Keys.Left) || (WParamKey == Keys.Up) || (WParamKey == Keys.Down))
                {
                    fRedirectMessages = false;
                }
            }

            if (fRedirectMessages)
            {
                // Potentially pass messages onto the parent
                thecontrol.InvokeWndProc(ref message);
            }

            // Then pass messages on to IE
            base.WndProc(ref message);
        }
    }

}
