/*
 * Requests a refresh of user settings polling for the explorer's current user. It then blocks the
 * calling thread for 2.2 seconds before returning.
 */
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using System.Threading;
using System;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class RefreshCommand : Command
    {
        public RefreshCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {

        }

        public override void Execute()
        {
            // The user ID comes from CurrentSelraNiaUserID, not from the base UserID property.
            AddInManager.Instance.OutlookFolderManager.RefreshUserSettingsPolling(Explorer.CurrentSelraNiaUserID, true);
            Thread.Sleep(TimeSpan.FromSeconds(2.2));
        }
    }
}
