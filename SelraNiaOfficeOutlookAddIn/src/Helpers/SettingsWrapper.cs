/*
 * Exposes the hide-recurrent-tasks flag from the client proxy's UI settings. If reading the
 * setting throws, a warning is logged and the flag falls back to true.
 */
using System;
using System.Windows.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using Log = SelraNia.Common.Logging.Log;
using SelraNia.Client.Resources;
using SelraNia.Common;
using SelraNia.Client.Logic;
using SelraNia.Common.Types;
using SelraNia.Client.View;
using SelraNia.Client.Common;
using SelraNia.Client.UI;
using Microsoft.Office.Interop.Outlook;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Process.Proxy;


namespace SelraNia.Office.OutlookAddIn.Helpers
{
    class SettingsWrapper
    {
        public static bool UI_HideRecurrentTasks
        {
            get
            {
                try
                {
                    return ClientProxy.Instance.ABSettings.UI.HideRecurrentTasks;
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Warn("Failed to read 'HideRecurrentTasks' flag.", ex);
                }
                // Reached only when the settings read threw. The fallback reports recurrent tasks
                // as hidden rather than shown.
                return true;
            }
        }
    }
}
