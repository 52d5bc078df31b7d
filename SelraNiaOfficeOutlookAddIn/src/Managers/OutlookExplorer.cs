/*
 * Keeps one Outlook explorer window's add-in commands in step with the folder and the mail items
 * the user selects there. When the folder changes, HandleFolderSwitch works out whether the new
 * folder belongs to the add-in, shows or hides the command bars, and on entry runs ChangeABFolder
 * (current user, first-click setup, view filter). Selection changes turn the stored actions of the
 * selected items into command enablement through resetCommands. Connection-status events set a
 * connection mode shared by all explorers. RefreshConnectionStatus then enables commands by the
 * allowed-action flags, and ToggleCommandsVsUserRole narrows them by the user's role. Closing the
 * explorer detaches its handlers and disposes it, and the last explorer closing shuts the add-in
 * down.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using SelraNia.Client.API;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Office.Common;
using SelraNia.Office.OutlookAddIn;
using SelraNia.Office.OutlookAddIn.ABObjects;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.UI;
using SelraNia.Office.OutlookAddIn.UI.Resx;
using SelraNia.Office.OutlookAddIn.UI.Ribbon;
using SelraNia.Office.OutlookAddIn.UI.Toolbar;
using SelraNia.Office.OutlookAddIn.UICommands;
using Microsoft.Office.Interop.Outlook;

using Exception = System.Exception;

namespace SelraNia.Office.OutlookAddIn.Managers
{
    /// <summary>
    ///   OutlookExplorer is reponsible for managing the AB toolbar 
    ///   according user selected folder and selected mails.
    /// </summary>
    internal sealed partial class OutlookExplorer : BaseManager
    {
        #region Fields
        /// <summary>
        /// Static, so it is shared by every explorer: the one-time setup in HandleFirstClick runs
        /// for the first explorer that enters an add-in folder and is skipped for all later ones.
        /// </summary>
        static bool _isSelraNiaFirstClickOccured;
        /// <summary>
        /// Tracks whether this explorer has subscribed to the proxy's ConnectionStatusChanged
        /// event, so it subscribes only once and unsubscribes on close only if it did subscribe.
        /// </summary>
        bool _isConnectionStatusAttached;

        readonly Explorer _olExplorer;
        ExplorerEvents_10_Event _explorerEvents;
        readonly OutlookExplorerManager _explorerManager;
        /// <summary>
        /// Static and shared by all explorers, so a status change handled by any one explorer
        /// affects selection handling in every window; it starts as AccessDenied, so selection
        /// handling stays off until RefreshConnectionStatus stores a real mode.
        /// </summary>
        static ClientConnectionMode _connectionMode = ClientConnectionMode.AccessDenied;
        /// <summary>
        /// True only while the explorer shows an add-in folder; HandleFolderSwitch changes bar
        /// visibility only when this value flips.
        /// </summary>
        bool _isInsideABFolder;
        /// <summary>
        /// Null until the first add-in folder is entered; the current user ID and name are derived
        /// from it on every read.
        /// </summary>
        MAPIFolder _currentFolder;
        /// <summary>
        /// Last user the commands were set up for; zero means none yet, and UpdateCurrentUser
        /// re-runs the user-specific setup only when the folder's user differs from it.
        /// </summary>
        long _prevUserId;

        /// <summary>
        /// Either the shared ribbon manager or a toolbar manager owned by this explorer, chosen in
        /// createABMenuAndShortcutBar; most methods here assume it is already set.
        /// </summary>
        CommandManager _commandManager;
        #endregion

        #region Properties

        /// <summary>
        /// Set by ToggleCommandsVsUserRole when the user may not create action mail; resetCommands
        /// then keeps several per-item commands off whatever the item's actions allow.
        /// </summary>
        public bool DisableForResponder { get; set; }

        /// <summary>
        /// Write-only switches: each setter just enables or disables one command type in the
        /// command manager, so the selection handlers can read like plain flag assignments.
        /// </summary>
        private bool canDelete
        {
            set { _commandManager.EnableCommand(CmdType.Delete, value); }
        }

        private bool canClose
        {
            set { _commandManager.EnableCommand(CmdType.Complete, value); }
        }

        private bool canArchive
        {
            set { _commandManager.EnableCommand(CmdType.Archive, value); }
        }

        private bool canChangeLabel
        {
            set { _commandManager.EnableCommand(CmdType.Label, value); }
        }

        private bool canReject
        {
            set { _commandManager.EnableCommand(CmdType.Decline, value); }
        }

        private bool canReopen
        {
            set { _commandManager.EnableCommand(CmdType.Reopen, value); }
        }

        private bool canCancel
        {
            set { _commandManager.EnableCommand(CmdType.Cancel, value); }
        }

        private bool canFreeze
        {
            set { _commandManager.EnableCommand(CmdType.Freeze, value); }
        }

        private bool canForward
        {
            set { _commandManager.EnableCommand(CmdType.Forward, value); }
        }

        private bool canPrint
        {
            set { _commandManager.EnableCommand(CmdType.Print, value); }
        }

        private bool canImOnIt
        {
            set { _commandManager.EnableCommand(CmdType.Accept, value); }
        }

        private bool canReponse
        {
            set { _commandManager.EnableCommand(CmdType.Respond, value); }
        }

        private bool canDuplicate
        {
            set { _commandManager.EnableCommand(CmdType.Duplicate, value); }
        }

        /// <summary>
        /// Read from the live Outlook explorer on each call, not cached.
        /// </summary>
        internal Selection Selection
        {
            get { return _olExplorer.Selection; }
        }

        internal bool InsideABFolder
        {
            get { return _isInsideABFolder; }
        }

        internal Explorer OLExplorer
        {
            get { return _olExplorer; }
        }

        /// <summary>
        /// Same value as CurrentSelraNiaUserID.
        /// </summary>
        internal long CurrUserID
        {
            get { return CurrentSelraNiaUserID; }
        }

        /// <summary>
        /// Resolved from the current folder by the folder manager on each read, so it changes as
        /// soon as _currentFolder is replaced.
        /// </summary>
        internal long CurrentSelraNiaUserID
        {
            get { return _am.OutlookFolderManager.GetUserIDByFolder(_currentFolder); }
        }

        internal string CurrentSelraNiaUserName
        {
            get
            {
                // Once IPC startup is complete the name comes from the proxy; before that it is
                // looked up in the startup settings.
                if (AddInManager.Instance.IPCStartupComplete)
                {
                    return AddInManager.Instance.Proxy.DelegateAgentAPI.GetUserName(CurrentSelraNiaUserID);
                }

                // If the startup settings have no row for this user ID, the name of the user who
                // started the add-in is used.
                CSettingsDataSet.UserDetailsRow userRow = AddInManager.Instance.StartupUserSettings.UserDetails.FindByPrincipalID(CurrentSelraNiaUserID);
                return userRow != null ? userRow.Name : AddInManager.Instance.StartupUserDetails.Name;
            }
        }

        internal string SelectedSelraNiaFolderFullPath
        {
            get
            {
                return AddInManager.Instance.OutlookFolderManager.SelectedSelraNiaFolderFullPath;
            }
        }

        /// <summary>
        /// Records the chosen type for a user and document kind, shows it as the caption, and saves
        /// it as that user's default through the proxy.
        /// </summary>
        internal void SetSelectedType(long userID, DocTypeEnum docType, long typeId, string typeName)
        {
            // The memory keeps the full type name; only the caption below is shortened.
            _commandManager.SelectedTypeMemory.Set(userID, docType, typeId, typeName);
            // Names longer than MAX_TEMPLATE_DISPLAY_NAME are cut to their first 18 characters
            // plus the ellipsis constant; null or short names pass through unchanged.
            if (typeName != null && typeName.Length > Consts.MAX_TEMPLATE_DISPLAY_NAME)
            {
                typeName = typeName.Substring(0, 18) + Consts.ELLIPSYS;
            }
            _commandManager.SetSelectedTypeCaption(docType, typeName);

            AddInManager.Instance.Proxy.TypesAPI.SetDefaultType(userID, typeId, docType);
        }

        internal bool IsDisposed
        {
            get { return m_disposed; }
        }

        #endregion

        /// <summary>
        /// Exposes the command manager chosen in createABMenuAndShortcutBar.
        /// </summary>
        public CommandManager CommandManager
        {
            get { return _commandManager; }
        }

        #region Methods

        /// ****************************************************************
        /// On Explorer Close, run Dispose.
        /// =>  This Dispose called only once!
        /// ****************************************************************
        void OnExplorerClose()
        {
            // The count drops before Dispose runs, so when the last explorer closes, Dispose sees
            // zero and shuts the add-in down.
            OutlookExplorerManager.ExplorerCount--;
            Log.ClientLog.Debug("On Explorer Close. ExplorerCount = " + OutlookExplorerManager.ExplorerCount);

            try
            {
                // Only an explorer that subscribed in HandleFirstClick unsubscribes here.
                if (_isConnectionStatusAttached)
                {
                    AddInManager.Instance.Proxy.ConnectionStatusChanged -= Instance_ConnectionStatusChanged;
                    _isConnectionStatusAttached = false;
                }
                DetachExplorerEvents();
                Dispose();
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("Error Occured 'OnExplorerClose'", exc);
            }
            finally
            {
                // Runs even if detaching or disposing throws, so the manager never keeps a closed
                // explorer in its list.
                _explorerManager.Remove(this);
            }
        }

        /// <summary>
        /// Sets up the command manager before the folder-switch handling that uses it, then applies
        /// the view filter for the folder shown at attach time; errors are logged, not rethrown.
        /// </summary>
        void Attach()
        {
            try
            {
                createABMenuAndShortcutBar();
                explorerEvents_FolderSwitch();
                _commandManager.ApplyViewFilter();
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("Error occured while trying Attach to Explorer", exc);
            }
        }

        [Obsolete]
        internal void DetachIfLastExplorer()
        {
        }

        /// <summary>
        /// Chooses how the commands are shown and then makes the standard shortcut bar visible.
        /// </summary>
        void createABMenuAndShortcutBar()
        {
            if (AddInManager.Instance.OutlookCapabilities.RibbonSupport)
            {
                // With ribbon support, all explorers share one command manager, which is pointed
                // at this explorer.
                _commandManager = AddInManager.Instance.CommandManager; ;      // Create Commands
                (_commandManager as RibbonCommandManager).SetExplorer(this);
            }
            else
            {
                // Without ribbon support, each explorer gets its own toolbar command manager.
                _commandManager = new ToolbarCommandManager(this);
            }
            changeStandardShortcutBarVisibility(true);                     // Display Shortcut bar
        }

        internal void AddTemplateEntry(long userID, long templateID, string templateName, DocTypeEnum docType)
        {
            _commandManager.AddTypeEntry(userID, templateID, templateName, docType);
        }

        internal void UpdateTemplateName(long userID, long templateID, string templateName, DocTypeEnum docType)
        {
            _commandManager.UpdateTypeName(userID, templateID, templateName, docType);
        }

        /// <summary>
        /// Rebuilds the item and document type lists from the user's default types and the
        /// AllowNonTypeItems setting, but only when that user owns the current folder.
        /// </summary>
        internal void RepopulateTemplateSelectionListForCurrentMailBox(long userID)
        {
            // Calls for a mailbox this explorer is not showing are ignored.
            if (CurrentSelraNiaUserID != userID)
            {
                return;
            }

            CEntityList actionItemTemplates = null;
            CEntityList actionDocTemplates = null;

            // These proxy calls are outside the try, so their failures go to the caller unchanged.
            var actionItemDefaultId = AddInManager.Instance.Proxy.TypesAPI.GetDefaultType(userID, DocTypeEnum.Task);
            var actionDocDefaultId = AddInManager.Instance.Proxy.TypesAPI.GetDefaultType(userID, DocTypeEnum.Meeting);
            var allowNonTypeItems = AddInManager.Instance.Proxy.DelegateAgentAPI.GetUserSettings(userID, false).AllowNonTypeItems;

            try
            {
                _commandManager.PopulateTypeList(userID, ref actionItemTemplates, ref actionDocTemplates, actionItemDefaultId, actionDocDefaultId, allowNonTypeItems);
            }
            catch (Exception exc)
            {
                // COM failures are logged and counted by the add-in manager; any other exception
                // is rethrown.
                if (AddInManager.IsComRelatedException(exc))
                {
                    Log.ClientLog.Error("Error (COMException) occured on 'RepopulateTemplateSelectionListForCurrentMailBox'", exc);
                    _am.IncreaseComExceptionCounter();
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Runs whether or not the list was rebuilt.
                MailItemManipulator.Instance.AddOpenRpcConnection();
            }
        }

        /// <summary>
        /// Enables the sync.
        /// </summary>
        internal void EnableRefreshButton(bool enable)
        {
            // Enabled only when asked for and when folder loading is complete; for example enable
            // true with loading still running leaves the button off.
            _commandManager.EnableCommand(CmdType.ServerSync, (enable && _am.OutlookFolderManager.LoadingComplete));
        }

        /// <summary>
        /// Enables the refresh schedules button.
        /// </summary>
        internal void EnableRefreshSchedulesButton(bool enable)
        {
            // Same loading rule as the refresh button.
            _commandManager.EnableCommand(CmdType.RefreshSchedules, (enable && _am.OutlookFolderManager.LoadingComplete));
        }

        /// <summary>
        /// Enables User's setting button.
        /// </summary>
        internal void EnableUserSettingsButton(bool enable)
        {
            _commandManager.EnableCommand(CmdType.OpenSettingsWindow, enable);
        }

        /// <summary>
        /// Enables the refresh schedules button.
        /// </summary>
        internal void EnableRefreshSchedulesButtonRegardlessOfLoading(bool enable)
        {
            // Unlike EnableRefreshSchedulesButton, ignores whether folder loading has finished.
            _commandManager.EnableCommand(CmdType.RefreshSchedules, enable);
        }

        /// <summary>
        /// Disable the toolbar commands.
        /// </summary>
        internal void DisableAddIn()
        {
            // Removes the command bar through the command manager.
            _commandManager.RemoveCommandBar();
        }

        internal void ResetCommands(ABActions aBActions)
        {
            resetCommands(aBActions);
        }

        internal void SelectionChange()
        {
            explorerEvents_SelectionChange();
        }

        internal SelectedType GetSelectedType(DocTypeEnum docType)
        {
            return _commandManager.SelectedTypeMemory.Get(CurrentSelraNiaUserID, docType);
        }

        /// <summary>
        /// Maps the explorer's current selection to command states: none, one item, or several
        /// items.
        /// </summary>
        void explorerEvents_SelectionChange()
        {
            MailItem oMail = null;

            try
            {
                // Before the folder manager exists, or outside add-in folders, the selection is
                // ignored and commands keep their state.
                if (_am.OutlookFolderManager == null)
                {
                    return;
                }

                if (!_isInsideABFolder)
                {
                    return;
                }

                // No selection handling while access is denied or offline
                if (_connectionMode == ClientConnectionMode.AccessDenied ||
                    _connectionMode == ClientConnectionMode.Offline)
                {
                    return;
                }

                // The wrapper is disposed when the using block ends, so the Selection COM
                // reference is not held past this handler.
                using (COMObjectWrapper selection = new COMObjectWrapper(_olExplorer.Selection))
                {
                    int count = ((Selection)selection.Object).Count;

                    // Empty selection resets commands with an action value of zero.
                    if (count == 0)
                    {
                        resetCommands(new ABActions(0));
                    }
                    else if (count == 1)
                    {
                        // Outlook collections are indexed from 1, so item 1 is the first selected
                        // item; a non-mail item becomes null and handleWithOneSelectedItem returns
                        // without changing anything.
                        oMail = ((Selection)selection.Object)[1] as MailItem;
                        handleWithOneSelectedItem(oMail);
                    }
                    else
                    {
                        // Every selected item is collected, again indexed 1 through count.
                        List<MailItem> selectedMailItems = new List<MailItem>();
                        for (int i = 1; i <= count; i++)
                        {
                            selectedMailItems.Add(((Selection)selection.Object)[i] as MailItem);
                        }

                        handleWithMultipleSelectedItems(selectedMailItems);
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures are logged at debug level and swallowed, so a bad selection never stops
                // later selection events.
                Log.ClientLog.Debug("Error occured on explorerEvents_SelectionChange.", exc);
            }
            finally
            {
                // The single selected mail is released in finally, so the reference is freed even
                // when handling throws.
                if (oMail != null && Marshal.IsComObject(oMail))
                {
                    Marshal.ReleaseComObject(oMail);
                    oMail = null;
                }
            }
        }


        /// <summary>
        /// Builds one action set for a multi-item selection: at most the complete action, and only
        /// when every selected item's stored actions allow archiving.
        /// </summary>
        void handleWithMultipleSelectedItems(List<MailItem> selectedMailItems)
        {
            int availableActions = 0;

            if (selectedMailItems != null)
            {
                // Only the first item's ID is checked for validity; a negative ID means it is not
                // an add-in item, and all commands reset to zero actions.
                long firstSelectedMail = MailItemManipulator.Instance.GetMAPIPropertyEntityID(selectedMailItems[0]);

                long userId = CurrentSelraNiaUserID;
                if (firstSelectedMail < 0)
                {
                    resetCommands(new ABActions(0));
                    return;
                }

                // Start from the complete flag alone; every other action stays off for
                // multi-selection.
                availableActions = (int)ABActions.Actions.CanComplete; // add close action temporairly because the frist mail 

                // is ok to be closed( we checked on the first mail)
                foreach (MailItem selectedMailItem in selectedMailItems)
                {
                    // The stored item of each selection is read without checking the mailbox; the
                    // first one that may not be archived sets the result to zero, and the loop
                    // stops.
                    if (!(_am.MailItemsManager.GetABMailItemStoredLocallyWithoutPhysicalValidation(userId, MailItemManipulator.Instance.GetMAPIPropertyEntityID(selectedMailItem), ABMailType.MTD).ABActions.CanArchive))
                    {
                        availableActions = 0;
                        break;
                    }
                }
            }

            // For example, three items that all allow archiving give CanComplete; if the second
            // does not, the value becomes zero.
            resetCommands(new ABActions(availableActions));

            // Set after resetCommands so delete stays enabled for any multi-selection.
            canDelete = true; // always true.
        }

        /// <summary>
        /// Applies the stored actions of a single selected add-in item; null items are ignored.
        /// </summary>
        void handleWithOneSelectedItem(MailItem selectedMailItem)
        {
            if (selectedMailItem == null)
            {
                return;
            }

            long mailID = MailItemManipulator.Instance.GetMAPIPropertyEntityID(selectedMailItem);
            long userID = CurrentSelraNiaUserID;
            // A negative entity ID marks a mail the add-in does not track, so commands reset to
            // zero actions.
            if (mailID < 0)
            {
                resetCommands(new ABActions(0));
                return;
            }

            // If no stored item is found, the commands keep their previous state.
            ABMailItem mailItem = _am.MailItemsManager.GetABMailItemStoredLocallyWithoutPhysicalValidation(userID, mailID, ABMailType.MTD);
            if (mailItem != null)
                resetCommands(mailItem.ABActions); 
        }

        /// <summary>
        /// Turns one action set into command states; a null set leaves every command as it is.
        /// </summary>
        void resetCommands(ABActions actions, CDocDataSet doc)
        {
            if (actions == null)
            {
                return;
            }

            // Complete, archive, reopen, accept and respond follow the item's actions only.
            canClose = actions.CanComplete;
            canArchive = actions.CanArchive;
            // Label changes depend on the global folder-support setting, not on the item.
            canChangeLabel = AddInManager.Instance.Proxy.ABSettings.Data.EnableFoldersSupport;
            canDelete = true;// always true.
            // Forward, freeze, print, reject and cancel need both the item's permission and a user
            // who is not restricted as a responder; duplicate depends on the responder restriction
            // alone.
            canForward = actions.CanForward && !DisableForResponder;
            canFreeze = actions.CanFreeze && !DisableForResponder;
            canPrint = actions.CanPrint && !DisableForResponder; ;
            canDuplicate = !DisableForResponder;
            canReject = actions.CanReject && !DisableForResponder;
            canReopen = actions.CanReopen;
            canCancel = actions.CanCancel && !DisableForResponder;
            canImOnIt = actions.CanImOnIt;
            canReponse = actions.CanResponse;
        }

        void resetCommands(ABActions actions)
        {
            resetCommands(actions, null);
        }

        #region Folder Switch

        /// <summary>
        /// An add-in folder is one the folder manager claims, except the delegated-accounts folder
        /// and the folder named "AB Today"; a null folder throws ArgumentNullException.
        /// </summary>
        bool IsSelraNiaFolder(MAPIFolder folder)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }
            // The single | evaluates both name comparisons; either match excludes the folder.
            return _am.OutlookFolderManager.IsSelraNiaFolder(folder) && !(folder.Name.Equals(MiscResx.DelegatedAccounts) | folder.Name.Equals("AB Today"));
        }

        /// <summary>
        /// Wraps HandleFolderSwitch so that nothing escapes: shutdown exceptions are ignored and
        /// all other failures are logged.
        /// </summary>
        void explorerEvents_FolderSwitch()
        {
            try
            {
                HandleFolderSwitch();
            }
            catch (AddInShutdownException)
            {
                //nothing needs to be done
            }
            catch (Exception exc)
            {
                // A failure while logging is swallowed as well.
                try
                {
                    Log.ClientLog.Error(exc.Message, exc);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Handles a folder change: ensures the command manager exists, updates state for add-in
        /// folders, and on entering or leaving such folders switches bar visibility; the timer logs
        /// the total time in finally, including early returns.
        /// </summary>
        void HandleFolderSwitch()
        {
            var swTimer = new LoggingTimer();
            bool isSelraNiaFolder = false;

            try
            {
                Log.ClientLog.Debug("HandleFolderSwitch method started");

                // Before the folder and mail managers exist nothing can be judged, so the switch
                // is ignored.
                if (_am.OutlookFolderManager == null || _am.MailItemsManager == null)
                {
                    return;
                }

                MAPIFolder newFolder = _am.OutlookFolderManager.CurrentFolder;
                if (newFolder == null)
                {
                    return;
                }

                // Creates the command manager if Attach has not done it yet, since every step
                // below uses it.
                if (_commandManager == null)
                {
                    createABMenuAndShortcutBar();
                    Log.ClientLog.Debug("HandleFolderSwitch - AB Menu And Shortcut Bar Created");
                }

                isSelraNiaFolder = IsSelraNiaFolder(newFolder);
                Log.ClientLog.Debug("HandleFolderSwitch - Is SelraNia folder: " + isSelraNiaFolder);

                // Errors from ChangeABFolder are logged here so the visibility update below still
                // runs.
                if (isSelraNiaFolder) // isABFolder
                {
                    try
                    {
                        ChangeABFolder(newFolder);
                        Log.ClientLog.Debug("HandleFolderSwitch - AB folder changed");
                    }
                    catch (Exception exc)
                    {
                        Log.ClientLog.Error(exc.Message, exc);
                    }
                }

                // Bar visibility changes only on a transition; moving between two add-in folders,
                // or between two other folders, leaves the bars alone.
                if (_isInsideABFolder != isSelraNiaFolder)
                {
                    _isInsideABFolder = isSelraNiaFolder;

                    if (_isInsideABFolder)
                    {
                        _commandManager.CommandBarsVisible = true;
                        Log.ClientLog.Debug("HandleFolderSwitch - Command bar visible");

                        _commandManager.ActivateCommandBar(this);
                        Log.ClientLog.Debug("HandleFolderSwitch - Command bar activated");
                    }
                    else
                    {
                        // On leaving, toolbars are always hidden, while the ribbon is hidden only
                        // when the AlwaysShowOutlookRibbon setting is off.
                        if (!_commandManager.IsRibbon || (_commandManager.IsRibbon && !AddInManager.Instance.Proxy.ABSettings.UI.AlwaysShowOutlookRibbon))
                        {
                            _commandManager.CommandBarsVisible = false;
                            Log.ClientLog.Debug("HandleFolderSwitch - Command bar invisible");
                        }
                    }
                    // The standard shortcut bar is shown exactly when the add-in folder is not.
                    changeStandardShortcutBarVisibility(!_isInsideABFolder);
                }
            }
            finally
            {
                // The label uses isSelraNiaFolder, which stays false on an early return.
                Log.ClientLog.Debug(swTimer.End("HandleFolderSwitch method completed " + (isSelraNiaFolder ? "(AB folder)" : "(non-AB folder)")));
            }
        }

        /// <summary>
        /// Sets up an add-in folder: waits for full add-in startup, updates folder and user, runs
        /// first-click setup, then filters the view, with an optional splash screen around the
        /// work.
        /// </summary>
        void ChangeABFolder(MAPIFolder newFolder)
        {
            // Blocks until the add-in has fully started, because the steps below use its proxy and
            // managers.
            AddInManager.Instance.WaitForFullStartup();
            UpdateCurrentFolder(newFolder);
            Log.ClientLog.Debug("ChangeABFolder - Current folder updated");

            // Remembers whether this call showed the splash screen, so only that call closes it.
            bool shouldHideSplash = false;
            if (AddInManager.Instance.ShouldDisplaySplashScreen)
            {
                shouldHideSplash = true;
                AddInManager.Instance.ShowSplashScreen();
            }
            Log.ClientLog.Debug("ChangeABFolder - Show splash screen: " + shouldHideSplash);

            // ensure the active explorer is switched to the one that is currently being operated on
            _explorerManager.EnsureABAPILoaded();
            Log.ClientLog.Debug("ChangeABFolder - AB API is loaded");

            // Activates Outlook's currently active explorer before first-click setup.
            ActivateExplorer();
            Log.ClientLog.Debug("ChangeABFolder - Explorer was activated");

            // Runs after UpdateCurrentFolder, so first-click setup already sees the new folder's
            // user.
            HandleFirstClick();
            Log.ClientLog.Debug("ChangeABFolder - First clock handled");

            // Applied last, after the user's commands and filters are set.
            ApplyViewFilter(newFolder);
            Log.ClientLog.Debug("ChangeABFolder - View filter applied");

            if (shouldHideSplash)
            {
                AddInManager.Instance.CloseSplashScreen();
                Log.ClientLog.Debug("ChangeABFolder - splash closed");
            }
        }

        /// <summary>
        /// Subscribes this explorer to connection-status changes, then performs, once per process,
        /// the setup that needs a loaded add-in folder.
        /// </summary>
        void HandleFirstClick()
        {
            // Each explorer attaches its own status handler once, and removes it when it closes.
            if (!_isConnectionStatusAttached)
            {
                AddInManager.Instance.Proxy.ConnectionStatusChanged += Instance_ConnectionStatusChanged;
                _isConnectionStatusAttached = true;
            }

            // Guarded by the static flag, so this block runs for the first explorer only.
            if (!_isSelraNiaFirstClickOccured)
            {
                var swTimer = new LoggingTimer();

                try
                {
                    // Sets both culture and UI culture of the current thread to the add-in's
                    // culture before any captions or lists are built.
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = _am.CurrentCulture;

                    // The flag is set before the steps, so if one of them throws, later clicks do
                    // not retry the rest; the exception reaches HandleFolderSwitch's catch.
                    _isSelraNiaFirstClickOccured = true;
                    ToggleCommandsVsUserRole();
                    RepopulateTemplateSelectionListForCurrentMailBox(CurrentSelraNiaUserID);

                    RefreshConnectionStatus();

                    _am.MailItemsManager.RegisterFavoriteTypesUpdated();

                    // Gives the client API the folder manager as its host-folders source.
                    AddInManager.Instance.ClientAPI.HostFolders = _am.OutlookFolderManager;
                    Miscellenous.ShowGettingStartedIfNeeded();
                }
                finally
                {
                    Log.ClientLog.Debug(swTimer.End("HandleFirstClick method completed."));
                }
            }
        }

        /// <summary>
        /// Activates the explorer Outlook reports as active, not necessarily this one; the wrapper
        /// is disposed when the statement ends.
        /// </summary>
        void ActivateExplorer()
        {
            using (COMObjectWrapper activeExplorer = new COMObjectWrapper(_am.OutlookApplication.ActiveExplorer()))
                ((_Explorer)activeExplorer.Object).Activate();
        }

        /// <summary>
        /// Replaces the current folder and refreshes user, filter and command manager only when the
        /// folder path differs or no folder is set yet.
        /// </summary>
        void UpdateCurrentFolder(MAPIFolder newFolder)
        {
            // Defaults to true so that a failed path comparison still treats the folder as new.
            bool isDifferent = true;
            try
            {
                // With no current folder yet this read throws; the catch logs it and isDifferent
                // stays true.
                isDifferent = _currentFolder.FullFolderPath != newFolder.FullFolderPath; // API May fail 
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("UpdateCurrentFolder failed retrieving folder path!!!", exc);
            }
            try
            {
                // Errors while switching are logged, not rethrown, so ChangeABFolder carries on.
                if (_currentFolder == null || isDifferent)
                {
                    _currentFolder = newFolder;
                    UpdateCurrentUser();
                    _commandManager.ApplyViewFilter();
                    _commandManager.HandleABFolderSwitch(this);
                }
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("UpdateCurrentFolder failed!!!!!!", exc);
            }
        }

        /// <summary>
        /// Re-runs the user-specific setup only when the folder belongs to a different user than
        /// last time.
        /// </summary>
        void UpdateCurrentUser()
        {
            long userId = CurrentSelraNiaUserID;
            // For example, going from a folder of user 5 to one of user 7 stores 7 and redoes the
            // setup; a second folder of user 7 skips it.
            if (_prevUserId == 0 || _prevUserId != userId)
            {
                _prevUserId = userId;

                // While access is denied or offline, the user-dependent command toggles are skipped,
                // because RefreshConnectionStatus keeps every button off in that mode.
                if ((_connectionMode != ClientConnectionMode.AccessDenied && _connectionMode != ClientConnectionMode.Offline))
                {
                    ToggleSynchronizeButton(CurrentSelraNiaUserID);
                    ToggleCommandsVsUserRole();
                    RepopulateTemplateSelectionListForCurrentMailBox(userId);
                }


                // Runs in every connection mode, unlike the toggles above.
                _commandManager.PopulateRelationFilter(this.CurrentSelraNiaUserName);
            }
        }

        /// <summary>
        /// Filters only Outlook's standard views; a custom view keeps its own filter.
        /// </summary>
        void ApplyViewFilter(MAPIFolder newFolder)
        {
            using (COMObjectWrapper folderView = new COMObjectWrapper(newFolder.CurrentView))
            {
                if (((View)folderView.Object).Standard) // is standard view
                {
                    _commandManager.ApplyViewFilter(); // If default view then filter it
                }
            }
        }
        #endregion

        /// <summary>
        /// Enables creation commands and the responder-limited commands from the current user's
        /// settings and favorite types; errors are logged, and commands already set before the
        /// error keep their new state.
        /// </summary>
        public void ToggleCommandsVsUserRole()
        {
            try
            {
                CSettingsDataSet settings = AddInManager.Instance.Proxy.DelegateAgentAPI.GetSettingsByUser(CurrentSelraNiaUserID);

                bool val = settings.AllowNonTypeItems;
                // When untyped items are allowed, no favorite templates are fetched, because their
                // count does not matter then.
                CEntityList actDocTemplates = val ? null : ABClientAPI.TemplateManager.GetFavoriteTemplatesFromSettings(CurrentSelraNiaUserID, DocTypeEnum.Meeting);

                // New documents need quick-doc or action-doc permission plus either untyped items
                // or at least one favorite meeting template.
                bool docEnabled = (settings.CanCreateQuickDoc || settings.CanCreateActionDoc) && ((val) || (actDocTemplates.List.Count > 0));

                CEntityList actTemplates = val ? null : ABClientAPI.TemplateManager.GetFavoriteTemplatesFromSettings(CurrentSelraNiaUserID, DocTypeEnum.Task);

                // For example, CanCreateActionMail true, AllowNonTypeItems false and zero favorite
                // task templates disables both item commands.
                bool actEnabled = settings.CanCreateActionMail && ((val) || (actTemplates.List.Count > 0));

                _commandManager.EnableCommand(CmdType.CreateNewItem, actEnabled);
                _commandManager.EnableCommand(CmdType.SelectItemType, actEnabled);

                _commandManager.EnableCommand(CmdType.CreateNewDoc, docEnabled);
                _commandManager.EnableCommand(CmdType.SelectDocType, docEnabled);

                // Users who may not create action mail are treated as responders; this flag also
                // limits per-item commands in resetCommands.
                DisableForResponder = settings != null ? !settings.CanCreateActionMail : true;

                _commandManager.EnableCommand(CmdType.Cancel, !DisableForResponder);
                _commandManager.EnableCommand(CmdType.Freeze, !DisableForResponder);
                _commandManager.EnableCommand(CmdType.Respond, !DisableForResponder);
                _commandManager.EnableCommand(CmdType.OpenSearchWindow, !DisableForResponder);
                _commandManager.EnableCommand(CmdType.Print, !DisableForResponder);
                _commandManager.EnableCommand(CmdType.OpenMyViewsWindow, !DisableForResponder);
                _commandManager.EnableCommand(CmdType.OpenReportWindow, !DisableForResponder);
                _commandManager.EnableCommand(CmdType.OpenTypeWindow, !DisableForResponder);
                _commandManager.EnableCommand(CmdType.OpenRecurrentTasksWindow, !DisableForResponder);
                _commandManager.EnableCommand(CmdType.Help, !DisableForResponder);
                _commandManager.EnableCommand(CmdType.About, !DisableForResponder);
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("Failed to set user:" + CurrentSelraNiaUserID + " role settings.", exc);
            }
        }

        /// <summary>
        /// Changes the sync button only while some user is synchronizing; if none is, the button
        /// keeps its state.
        /// </summary>
        void ToggleSynchronizeButton(long userId)
        {
            if (_am.SyncManager != null)
            {
                long? syncingUser = _am.SyncManager.GetSynchronizingUser();
                if (syncingUser != null)
                {
                    // Enabled only for the syncing user once loading is complete: syncing user 12
                    // and userId 12 enables it, userId 9 disables it.
                    _commandManager.EnableCommand(CmdType.ServerSync, ((userId == syncingUser) && _am.OutlookFolderManager.LoadingComplete));
                }
            }
        }

        /// <summary>
        /// Proxy connection-status handler; does nothing once the add-in has been disabled at run
        /// time.
        /// </summary>
        void Instance_ConnectionStatusChanged(object sender, EventArgs<ConnectionStatusAndError> e)
        {
            if (AddInManager.Instance.DisabledAtRunTime)
            {
                return;
            }

            Log.ClientLog.Info(String.Format("---> OL Explorer, ConnectionStatusChanged to '{0}'", e.Argument.Status.ToString()));
            RefreshConnectionStatus(e.Argument);

            // After a change to Connected the role toggles run again, after the flag-based
            // enablement above.
            if (e.Argument.Status == ConnectionStatus.Connected)
                ToggleCommandsVsUserRole();
        }

        /// <summary>
        /// Pulls the proxy's current availability status and applies it in the same way as a
        /// status-change event.
        /// </summary>
        private void RefreshConnectionStatus()
        {
            ConnectionStatusAndError connStatusAndError = AddInManager.Instance.Proxy.ServerAvailabilityStatusAndError;
            RefreshConnectionStatus(connStatusAndError);

            if (connStatusAndError.Status == ConnectionStatus.Connected)
                ToggleCommandsVsUserRole();
        }

        /// <summary>
        /// Stores the new mode for all explorers, then enables commands from the allowed-action
        /// flags and finally applies role limits.
        /// </summary>
        internal void RefreshConnectionStatus(ConnectionStatusAndError connStatusAndError)
        {
            // Written before the check below, so selection handling stops in every explorer as
            // soon as access is denied or offline mode is reported.
            _connectionMode = connStatusAndError.AccountMode;

            if (_connectionMode == ClientConnectionMode.AccessDenied || _connectionMode == ClientConnectionMode.Offline)
            {
                // While access is denied or offline, every button is disabled and the role toggles
                // below are skipped.
                _commandManager.EnableAllButtons(false, true);
                return;
            }

            // Each test below keeps a command on only when all bits of its flag are set in
            // allowedActions.
            AllowedActionsEnum allowedActions = OutlookOfflineManager.GetActionStatus(connStatusAndError);

            // Creation commands for both items and documents share one flag, and the two type
            // drop-downs share another.
            _commandManager.EnableCommands((allowedActions & AllowedActionsEnum.AllowCreateNewAI) == AllowedActionsEnum.AllowCreateNewAI,
                CmdType.CreateNewItem, CmdType.CreateNewDoc);

            _commandManager.EnableCommands((allowedActions & AllowedActionsEnum.AllowTypesDropDown) == AllowedActionsEnum.AllowTypesDropDown,
                CmdType.SelectItemType, CmdType.SelectDocType);

            _commandManager.EnableCommand(CmdType.Refresh, (allowedActions & AllowedActionsEnum.AllowRefreshRefresh) == AllowedActionsEnum.AllowRefreshRefresh);
            _commandManager.EnableCommand(CmdType.OpenSettingsWindow, (allowedActions & AllowedActionsEnum.AllowOpenOptionsManager) == AllowedActionsEnum.AllowOpenOptionsManager);
            _commandManager.EnableCommand(CmdType.OpenReportWindow, (allowedActions & AllowedActionsEnum.AllowOpenReportsManager) == AllowedActionsEnum.AllowOpenReportsManager);
            _commandManager.EnableCommand(CmdType.OpenSearchWindow, (allowedActions & AllowedActionsEnum.AllowOpenSearchesManager) == AllowedActionsEnum.AllowOpenSearchesManager);

            _commandManager.EnableCommand(CmdType.ServerSync, (allowedActions & AllowedActionsEnum.AllowOpenServerSyncManager) == AllowedActionsEnum.AllowOpenServerSyncManager);
            _commandManager.EnableCommand(CmdType.RefreshSchedules, (allowedActions & AllowedActionsEnum.AllowOpenServerSyncManager) == AllowedActionsEnum.AllowOpenServerSyncManager);

            _commandManager.EnableCommand(CmdType.OpenTypeWindow, (allowedActions & AllowedActionsEnum.AllowOpenTypesManager) == AllowedActionsEnum.AllowOpenTypesManager);
            _commandManager.EnableCommand(CmdType.OpenRecurrentTasksWindow, (allowedActions & AllowedActionsEnum.AllowOpenRecurrentTasksWindow) == AllowedActionsEnum.AllowOpenRecurrentTasksWindow);

            // Help, About and the debugger command are enabled in any mode that gets this far.
            _commandManager.EnableCommands(true, CmdType.Help, CmdType.About, CmdType.LaunchDebugger);
            _commandManager.EnableCommand(CmdType.UseFilters, (allowedActions & AllowedActionsEnum.AllowFilters) == AllowedActionsEnum.AllowFilters);

            // toggle command based on user role
            ToggleCommandsVsUserRole();
        }
        #region Shortcut Bar
        /// <summary>
        /// Shows or hides Outlook's standard command bar through the command manager.
        /// </summary>
        void changeStandardShortcutBarVisibility(bool visible)
        {
            _commandManager.SetStandardCommandBarVisibility(visible);
        }

        #endregion

        #endregion
        #region Release Resources

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="BaseManager"/> is reclaimed by garbage collection.
        /// </summary>
        protected override void ReleaseUnmanagedResources()
        {
            // Events are detached before the COM objects they use are released.
            DetachExplorerEvents();

            // Each COM object is fully released only if it is set and is a real COM object.
            if (_explorerEvents != null && Marshal.IsComObject(_explorerEvents)) FinalReleaseComObject(_explorerEvents);
            if (_currentFolder != null && Marshal.IsComObject(_currentFolder)) FinalReleaseComObject(_currentFolder);
            if (_olExplorer != null && Marshal.IsComObject(_olExplorer)) FinalReleaseComObject(_olExplorer);
        }

        /// <summary>
        /// Releases all resources used by the <see cref="BaseManager"/> object.
        /// Do not call dispose in any specific class unless its overridded.
        /// Instead just release com objects and managers and call base.dispose();
        /// <remarks>Call <see cref="Dispose()"/> when you are finished using the <see cref="BaseManager"/>. The
        /// <see cref="Dispose()"/> method leaves the <see cref="BaseManager"/> in an unusable state. After calling
        /// <see cref="Dispose()"/>, you must release all references to the <see cref="BaseManager"/> so the garbage
        /// collector can reclaim the memory that the <see cref="BaseManager"/> was occupying.</remarks>
        /// </summary>
        public override void Dispose()
        {
            // The command manager is disposed first, before base cleanup; in ribbon mode this is
            // the shared manager.
            _commandManager.Dispose();
            // Read before base.Dispose changes it, so the shutdown below runs on the first dispose
            // only.
            var isDisposed = IsDisposed;
            base.Dispose();
            GC.Collect(); // Forcing the CLR to clean up any loose ends on RH ref count
            GC.WaitForPendingFinalizers();
            // Avoids a crash while switching session with diff language after start up
            if (!isDisposed && OutlookExplorerManager.ExplorerCount == 0)
            {
                _am.ShutDownAddIn();
            }
        }

        #endregion
    }
}
