/*
 * Asks the entity API to respond to the selected document for the current user, and when a
 * non-zero window handle comes back, brings that window to the top and to the foreground.
 */
using System;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    class RespondCommand : Command
    {
        public RespondCommand(CommandManager cm, Managers.OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            long docId = GetSelectedDocID();
            IntPtr hDocSelraNiaWnd = AddInManager.Instance.Proxy.EntityAPI.Respond(UserID, docId);
            if (hDocSelraNiaWnd != IntPtr.Zero)
            {
                Win32ApiHelper.BringWindowToTop(hDocSelraNiaWnd);
                Win32ApiHelper.SetForegroundWindow(hDocSelraNiaWnd);
            }
        }
    }
}
