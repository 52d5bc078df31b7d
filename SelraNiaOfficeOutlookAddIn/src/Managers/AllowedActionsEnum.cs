using System;

namespace SelraNia.Office.OutlookAddIn.Managers
{
    /// <summary>
    /// The explorer actions a connection mode allows (see OutlookOfflineManager); a command is
    /// enabled when all bits of its flag are set.
    /// </summary>
    [Flags]
    internal enum AllowedActionsEnum
    {
        None = 0,
        AllowCreateNewAI = 1,
        AllowTypesDropDown = 2,
        AllowRefreshRefresh = 4,
        AllowOpenOptionsManager = 8,
        AllowOpenReportsManager = 16,
        AllowOpenSearchesManager = 32,
        AllowOpenServerSyncManager = 64,
        AllowOpenTypesManager = 128,
        AllowOpenRecurrentTasksWindow = 256,
        AllowFilters = 512,
        All = AllowCreateNewAI | AllowTypesDropDown | AllowRefreshRefresh | AllowOpenOptionsManager | AllowOpenReportsManager |
              AllowOpenSearchesManager | AllowOpenServerSyncManager | AllowOpenTypesManager | AllowOpenRecurrentTasksWindow | AllowFilters
    }
}
