/*
 * Opens the settings dialog for the current user and logs any change to date format or language.
 * OpenSettings returns the settings as they are after editing and hands back the earlier settings
 * through the out parameter. The first UI row of each is compared.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class OpenSettingsWindowCommand : Command
    {
        public OpenSettingsWindowCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            CSettingsDataSet initSettings;
            // When the two values are equal, nothing is logged for that setting.
            CSettingsDataSet changedSettings = AddInManager.Instance.ClientAPI.OpenSettings(out initSettings, UserID);
            if (changedSettings.UI[0].DateFormat != initSettings.UI[0].DateFormat)
            {
                // If writing the info entry fails, a warning is logged instead, and the language
                // check that follows still runs.
                try
                {
                    Log.ClientLog.Info(string.Format("Date format changed from {0} to {1}", initSettings.UI[0].DateFormat, changedSettings.UI[0].DateFormat));
                }
                catch (System.Exception ex)
                {
                    Log.ClientLog.Warn("Error while trying to log date format change.", ex);
                }
            }

            if (changedSettings.UI[0].Language != initSettings.UI[0].Language)
            {
                try
                {
                    Log.ClientLog.Info(string.Format("Language changed from {0} to {1}", initSettings.UI[0].Language, changedSettings.UI[0].Language));
                }
                catch (System.Exception ex)
                {
                    Log.ClientLog.Warn("Error while trying to log language change.", ex);
                }
            }
        }
    }
}
