namespace SelraNia.Office.OutlookAddIn.UICommands
{
    /// <summary>
    /// The commands of the SelraNia ribbon, command bars and menus. A control keeps its command's
    /// integer value as text (ribbon CommandCode, command bar Tag), so values stay fixed.
    /// </summary>
    public enum CmdType
    {
        Refresh = 0,
        Delete,
        Complete,
        Archive,
        Decline,
        Reopen,
        Cancel,
        Freeze,
        Forward,
        Print,
        Duplicate,
        Label,
        Accept,
        Respond,
        OpenReportWindow,
        OpenSearchWindow,
        OpenMyViewsWindow,
        OpenTypeWindow,
        OpenSettingsWindow,
        OpenRecurrentTasksWindow,
        CreateNewItem,
        CreateNewDoc,
        CreateNewDecision,
        ServerSync,
        RefreshSchedules,
        Help,
        About,
        DebugMailItem,
        LaunchDebugger,
        SelectItemType,
        SelectDocType,
        UseFilters
    }
}
