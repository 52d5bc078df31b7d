using Microsoft.Office.Interop.Outlook;

namespace SelraNia.Office.OutlookAddIn.Managers
{
    /// <summary>
    /// The explorer window half of OutlookExplorer: the wrapper is made for one Outlook explorer and
    /// follows its folder switches, selection changes and closing through Outlook's explorer events.
    /// </summary>
    internal sealed partial class OutlookExplorer
    {
        #region Constructor

        /// <summary>
        /// Wraps a new Outlook explorer: its events are attached first, then the command bars are
        /// built and the current folder is handled as a folder switch.
        /// </summary>
        internal OutlookExplorer(Explorer explorer, OutlookExplorerManager explorerManager)
        {
            _olExplorer = explorer;
            _explorerManager = explorerManager;

            AttachExplorerEvents();
            Attach();
        }

        #endregion

        #region Explorer events

        void AttachExplorerEvents()
        {
            _explorerEvents = _olExplorer;
            _explorerEvents.FolderSwitch += explorerEvents_FolderSwitch;
            _explorerEvents.SelectionChange += explorerEvents_SelectionChange;
            _explorerEvents.Close += OnExplorerClose;
        }

        /// <summary>
        /// Safe to call more than once: removing a handler that is not attached does nothing.
        /// </summary>
        void DetachExplorerEvents()
        {
            if (_explorerEvents == null)
            {
                return;
            }

            _explorerEvents.FolderSwitch -= explorerEvents_FolderSwitch;
            _explorerEvents.SelectionChange -= explorerEvents_SelectionChange;
            _explorerEvents.Close -= OnExplorerClose;
        }

        #endregion
    }
}
