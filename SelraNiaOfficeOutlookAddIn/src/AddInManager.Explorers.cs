namespace SelraNia.Office.OutlookAddIn
{
    /// <summary>
    /// When Outlook starts without an explorer window (for example when it is started to show a
    /// single item), the add-in waits for the first explorer before Start_Main runs.
    /// </summary>
    internal partial class AddInManager
    {
        #region Add-in / Explorer Events

        private void AttachNewExplorerEvent()
        {
            _explorers.NewExplorer += NewExplorerHandler;
        }

        private void DetachNewExplorerEvent()
        {
            _explorers.NewExplorer -= NewExplorerHandler;
        }

        #endregion
    }
}
