/*
 * Opens the default help page.
 */
using System;
using SelraNia.Client.UI.Help;
using SelraNia.Client.UI.Utils;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class HelpCommand : Command
    {
        public HelpCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            try
            {
                // Errors while opening help go to the UI exception handler rather than out of
                // Execute, so the caller never sees them.
                ABHelpProvider.ShowDefaultHelpPage();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }
    }
}
