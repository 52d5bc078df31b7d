/*
 * Runs a staged synchronization between the server and the items tracked for one user in an
 * Outlook folder, shown in a multi-progress dialog. Synchronize resets the per-run state and
 * builds five progress workers, then links them as descendants. Local item loading is the root.
 * Reading existing docs and syncing templates hang off it. Downloading new or changed docs follows
 * the existing-docs step, and removing server-deleted docs follows the download. The steps share
 * fields: _exisitingDocs from the existing-docs step goes to the server in the download step, and
 * the list it returns in _deletedDocs drives the removal step. The asynchronous steps start work
 * through a callback API and poll a flag every 500 ms until a callback clears it. Each step ends
 * through the report helpers, which end the run once the dialog is idle or the download step has
 * failed.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using System.ComponentModel;
using OfficeCommon = SelraNia.Office.Common;
using System.Windows.Forms;
using stdole;
using Timer = System.Timers.Timer;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Resources.Binaries.Resx;
using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Client.API;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Office.OutlookAddIn.ABObjects;
using SelraNia.Office.OutlookAddIn.UI.Resx;




#endregion

namespace SelraNia.Office.OutlookAddIn.Managers
{
    /// <summary>
    /// Holds state for one synchronization run at a time, guarded by _isRunning. It relies on _am
    /// for the other add-in managers and on m_disposing, which every background path checks so that
    /// it stops quietly during disposal.
    /// </summary>
    internal class OutlookSynchronizeManager : BaseManager
    {
        #region Types

        /// <summary>
        /// Matches the dialog's SetCacnellingAllTitle method, so the call can be marshalled onto
        /// the dialog's UI thread through Invoke when the cancel-all event arrives on a background
        /// thread.
        /// </summary>
        private delegate void SetCacnellingAllTitle(string text);

        #endregion
        
        
        #region Constants

        /// <summary>
        /// Maximum count of the semaphore created in the download callback. Because the callback
        /// waits after each enqueue, at most one downloaded doc is queued and unfinished at any
        /// time.
        /// </summary>
        private const int MAX_NEW_DOCS_IN_QUEUE = 1;

        #endregion


        #region Top Open Variables

        /// <summary>
        /// The user being synchronized. It selects that user's entry in UserMTDs and is the user
        /// named in the "in progress" exception text.
        /// </summary>
        private long _userID;
        /// <summary>
        /// The COM folder for the current run. It is stored in Synchronize and finally released in
        /// ReleaseUnmanagedResources.
        /// </summary>
        private MAPIFolder _mapiFolder;
        /// <summary>
        /// Entity IDs and timestamps of the items already known locally. The existing-docs worker
        /// builds it, and the download worker sends it to the server.
        /// </summary>
        private EntityIDDataSet _exisitingDocs;
        /// <summary>
        /// Doc IDs returned by the server call in the download step. It stays null if that call
        /// never returned, and the removal step treats null as an error.
        /// </summary>
        private List<long> _deletedDocs;
        /// <summary>
        /// The last total reported by the download callback. Zero selects the "no new docs"
        /// completion text.
        /// </summary>
        private int _newDocsCount;

        #endregion


        #region Ui Elements

        /// <summary>
        /// The dialog that owns the workers, their progress bars and the balloon tips. It is
        /// replaced on every Synchronize call and is used by every report helper.
        /// </summary>
        private MultiProgressDialog _dialog;
        private ProgressBackgroundWorker w_loadingOutlookItems;
        private ProgressBackgroundWorker w_getExistingDocs;
        private ProgressBackgroundWorker w_syncTemplates;
        private ProgressBackgroundWorker w_getNewDocs;
        private ProgressBackgroundWorker w_clearExpiredDocs;

        /// <summary>
        /// Ensure each worker's progress maximum is set only on the first callback of a run, once
        /// the real total is known. Synchronize resets both flags.
        /// </summary>
        private bool _synchTemplatesMaximumSet = false;
        private bool _getNewDocsMaximumSet = false;

        #endregion
       

        
        #region Local Variables

        /// <summary>
        /// Hands off between the download callback and the queue's completion handler. The callback
        /// blocks on it after each enqueue, and GetNewDocs_ReportIncrease releases it.
        /// </summary>
        private Semaphore _docsInQueueSemaphore;
        /// <summary>
        /// Running number of the doc deltas handed out in this run, counted across callback calls.
        /// It is reset to 0 in Synchronize and compared with the server total to detect the last
        /// doc.
        /// </summary>
        private int _docNum = 0;
        private bool _clearExpiredDocs = false;
        /// <summary>
        /// Polling flags. Each DoWork sets its flag before starting asynchronous work and spins
        /// until a callback clears it on completion or cancellation.
        /// </summary>
        private bool _synchronizingTemplates = false;
        private bool _gettingNewDocs = false;
        private bool _loadingLocalItems = false;
        
        
        #endregion



        #region Notification Area
        
        /// <summary>
        /// Built once in the constructor and handed to every dialog this manager creates. They hold
        /// the working, error and completion balloon texts and icons.
        /// </summary>
        private readonly BalloonTipInfo _workingBalloonTipInfo;
        private readonly BalloonTipInfo _errorBalloonTipInfo;
        private readonly BalloonTipInfo _completeBalloonTipInfo;
        
        #endregion



         #region Variables

        /// <summary>
        /// Set by any reportError. While it is set, CheckIfAllComplete leaves the dialog open so
        /// the error stays visible.
        /// </summary>
        private bool _hasError = false;
        /// <summary>
        /// Updated with Interlocked because the report helpers run on several worker threads. Its
        /// value is only written to the log.
        /// </summary>
        private int _completedCount = 0;
        private bool _isRunning = false;
        /// <summary>
        /// Cached at the start so that background threads can build display paths and the delegate
        /// folder path without touching the COM folder object.
        /// </summary>
        private string _mapiFolderName;

        /// <summary>
        /// Set when the download DoWork throws. It makes CheckIfAllComplete end the run even though
        /// the dialog may still report busy, and it is cleared there.
        /// </summary>
        private bool _newDocsWorkerError = false;

        #endregion


        #region Constructor
        
        /// <summary>
        /// Formats each balloon text with the mail item name and gives each balloon a matching sync
        /// icon and a 5000 value.
        /// </summary>
        public OutlookSynchronizeManager()
        {
            _workingBalloonTipInfo = new BalloonTipInfo(
                string.Format(ServerSyncResx.workingIconText, Consts.ACTIONBOX_MAILITEM_NAME),
                string.Format(ServerSyncResx.workingTipTitle, Consts.ACTIONBOX_MAILITEM_NAME),
                string.Format(ServerSyncResx.workingTipText, Consts.ACTIONBOX_MAILITEM_NAME),
                ToolTipIcon.Info,
                OutlookResx.Sync_Icon_16x16,
                5000);
            _errorBalloonTipInfo = new BalloonTipInfo(
                string.Format(ServerSyncResx.errorIconText, Consts.ACTIONBOX_MAILITEM_NAME),
                string.Format(ServerSyncResx.errorTipTitle, Consts.ACTIONBOX_MAILITEM_NAME),
                string.Format(ServerSyncResx.errorTipText, Consts.ACTIONBOX_MAILITEM_NAME),
                ToolTipIcon.Error,
                OutlookResx.Sync_Icon_Error_16x16,
                5000);
            _completeBalloonTipInfo = new BalloonTipInfo(
                string.Format(ServerSyncResx.finishedIconText, Consts.ACTIONBOX_MAILITEM_NAME),
                string.Format(ServerSyncResx.finishedTipTitle, Consts.ACTIONBOX_MAILITEM_NAME),
                string.Format(ServerSyncResx.finishedTipText, Consts.ACTIONBOX_MAILITEM_NAME),
                ToolTipIcon.Info,
                OutlookResx.Sync_Icon_Complete_16x16,
                5000);
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// Starts an asynchronous synchronization of one user's folder and returns once the root
        /// worker has started. Work continues on the dialog's background workers.
        /// </summary>
        internal void Synchronize(long userID, MAPIFolder folder)
        {
            // Returns silently if the add-in has not finished starting up.
            if (!AddInManager.Instance.WaitForFullStartup())
                return;

            // An idle previous dialog is disposed. A still-busy one is restored to view instead,
            // and no new run starts.
            if (this._dialog != null)
            {
                if (!_dialog.IsBusy)
                    this._dialog.Dispose();
                if (_dialog.IsBusy)
                {
                    this._dialog.RestoreForm();
                    return;
                }
            }
            // Throws if a run is still marked as running even though no busy dialog was found.
            if (this._isRunning)
                throw new ApplicationException(string.Format("Cannot start a new synchronization. A synchronization for user id {0} is in progress.", this._userID));

            // Re-enabled by CheckIfAllComplete when the run ends.
            this._am.ExplorerManager.EnableRefreshButton(false);

            // Reset all per-run state before any worker can read it.
            this._userID = userID;
            this._mapiFolder = folder;
            this._mapiFolderName = _mapiFolder.Name;
            this._isRunning = true;
            this._hasError = false;
            this._completedCount = 0;
            this._synchTemplatesMaximumSet = false;
            this._getNewDocsMaximumSet = false;

            this._docNum = 0;

            this._dialog = new MultiProgressDialog(ServerSyncResx.dialogTitle + folder.Name, this._workingBalloonTipInfo, this._errorBalloonTipInfo, this._completeBalloonTipInfo);
            this._dialog.ProgressCancelAll += new EventHandler(dialog_ProgressCancelAll);
            // Once the dialog closes, a one-shot timer lowers the "Synchronize" counter after 20
            // seconds. The timer stops itself inside its first Elapsed handler.
            this._dialog.FormClosed += delegate(object sender, FormClosedEventArgs e)
                {
                    Timer tmr = new Timer();
                    tmr.Interval = 20000;
                    tmr.Elapsed += delegate(object sender1, System.Timers.ElapsedEventArgs e1)
                    {
                        Log.ClientLog.Debug("Resetting IsSelraNiaEvent flag (Synchronize)");
                        lock (OutlookFolderManager.ActivatedSelraNiaEvent)
                        if (OutlookFolderManager.ActivatedSelraNiaEvent.ContainsKey("Synchronize"))
                        {
                            OutlookFolderManager.ActivatedSelraNiaEvent["Synchronize"]--;
                            if (OutlookFolderManager.ActivatedSelraNiaEvent["Synchronize"] <= 0)
                            { OutlookFolderManager.ActivatedSelraNiaEvent.Remove("Synchronize"); }
                        }
                        tmr.Stop();
                    };
                    tmr.Start();
                };

            Log.ClientLog.Debug("Setting IsSelraNiaEvent = true (Synchronize)");
            // Raises the shared "Synchronize" counter under a lock. Each start is paired with one
            // delayed decrement, which removes the entry when it reaches zero or below.
            lock (OutlookFolderManager.ActivatedSelraNiaEvent)
            if (!OutlookFolderManager.ActivatedSelraNiaEvent.ContainsKey("Synchronize"))
            {
                OutlookFolderManager.ActivatedSelraNiaEvent.Add("Synchronize", 1);
            }
            else
            {
                OutlookFolderManager.ActivatedSelraNiaEvent["Synchronize"]++;
            }

            //w_loadingOutlookItems
            w_loadingOutlookItems = _dialog.AddWorker(
                    new ProgressWorkerInfo(ServerSyncResx.loadingLocalItems, false, 1,
                                        ServerSyncResx.loadingLocalItems,
                                        OutlookResx.Sync_LoadingItems_16x16,
                                        OutlookResx.Sync_LoadingItems_Error_16x16,
                                        OutlookResx.Sync_LoadingItems_Cancel_16x16,
                                        OutlookResx.Sync_LoadingItems_Complete_16x16,
                                        new DoWorkEventHandler(w_loadingOutlookItems_DoWork),
                                        new RunWorkerCompletedEventHandler(w_loadingOutlookItems_RunWorkerCompleted)));

            // Makes sure the user has an entry, so the count below and the existing-docs worker
            // can index it without a missing-key failure.
            if (!this._am.MailItemsManager.UserMTDs.ContainsKey(this._userID))
                this._am.MailItemsManager.UserMTDs.Add(this._userID, new Dictionary<long, ABMailItem>());

            // Counts the items known for this user when the run starts. A count of 0 becomes 1 so
            // the progress bar never has an empty range.
            int maximum = this._am.MailItemsManager.UserMTDs[this._userID].Count;
            if (maximum == 0)
                maximum = 1;
            //w_getExistingDocs

            w_getExistingDocs = _dialog.AddWorker(
                    new ProgressWorkerInfo(ServerSyncResx.gettingExistingItems, true, maximum,
                                        ServerSyncResx.gettingExistingItems,
                                        OutlookResx.Sync_LocalDocs_16x16,
                                        OutlookResx.Sync_LocalDocs_Error_16x16,
                                        OutlookResx.Sync_LocalDocs_Cancel_16x16,
                                        OutlookResx.Sync_LocalDocs_Complete_16x16,
                                        new DoWorkEventHandler(W_GetExistingDocs_DoWork),
                                        new RunWorkerCompletedEventHandler(W_GetExistingDocs_RunWorkerCompleted)));

            //w_syncTemplates
            w_syncTemplates = _dialog.AddWorker(
                    new ProgressWorkerInfo(ServerSyncResx.syncTemplates, true, 1,
                                        ServerSyncResx.syncTemplates,
                                        OutlookResx.Sync_Templates_16x16,
                                        OutlookResx.Sync_Templates_Error_16x16,
                                        OutlookResx.Sync_Templates_Cancel_16x16,
                                        OutlookResx.Sync_Templates_Complete_16x16,
                                        new DoWorkEventHandler(w_syncTemplates_DoWork),
                                        new RunWorkerCompletedEventHandler(w_syncTemplates_RunWorkerCompleted)));

            //w_getNewDocs
            w_getNewDocs = _dialog.AddWorker(
                    new ProgressWorkerInfo(ServerSyncResx.downloadingDocs, true, 1,
                                        ServerSyncResx.downloadingDocs,
                                        OutlookResx.Sync_DBDocs_16x16,
                                        OutlookResx.Sync_DBDocs_Error_16x16,
                                        OutlookResx.Sync_DBDocs_Cancel_16x16,
                                        OutlookResx.Sync_DBDocs_Complete_16x16,
                                        new DoWorkEventHandler(this.W_GetNewDocs_DoWork),
                                        new RunWorkerCompletedEventHandler(W_GetNewDocs_RunWorkerCompleted)));

            //w_clearExpiredDocs
            w_clearExpiredDocs = _dialog.AddWorker(
                    new ProgressWorkerInfo(ServerSyncResx.deletingExpiredItems, false, 1,
                                        ServerSyncResx.deletingExpiredItems,
                                        OutlookResx.Sync_ExpiredDocs_16x16,
                                        OutlookResx.Sync_ExpiredDocs_Error_16x16,
                                        OutlookResx.Sync_ExpiredDocs_Cancel_16x16,
                                        OutlookResx.Sync_ExpiredDocs_Complete_16x16,
                                        new DoWorkEventHandler(W_ClearExpiredDocs_DoWork),
                                        new RunWorkerCompletedEventHandler(W_ClearExpiredDocs_RunWorkerCompleted)));


            // w_loadingOutlookItems = getting local items
            //     |
            //     w_getExistingDocs and w_syncTemplataes = Get existing items and sync templates
            // w_getNewDocs         = Downloading docs
            // w_clearExpiredDocs   = Clear expired Docs

            w_loadingOutlookItems.Descendants.Add(w_getExistingDocs);
            // Existing docs and templates both hang off the local load. The download hangs off
            // existing docs only, because it needs _exisitingDocs.
            w_loadingOutlookItems.Descendants.Add(w_syncTemplates);
            w_getExistingDocs.Descendants.Add(w_getNewDocs);
            w_getNewDocs.Descendants.Add(w_clearExpiredDocs);

            // Shows the dialog non-modally, so this method returns while the workers run.
            _dialog.ShowInTaskbar = true;
            _dialog.Show();



            // Only the root worker is started here. The rest are linked as its descendants.
            _dialog.StartWorker(w_loadingOutlookItems);
        }

        /// <summary>
        /// Runs a schedule synchronization on the caller's thread. Both refresh buttons stay
        /// disabled until the client API call returns, and then settings polling is restarted for
        /// the user.
        /// </summary>
        internal void SynchronizeScheduling(long userID)
        {
            if (!AddInManager.Instance.WaitForFullStartup())
                return;

            if (this._isRunning)
                throw new ApplicationException(string.Format("Cannot start a new schedule synchronization. A synchronization for user id {0} is in progress.", this._userID));

            this._am.ExplorerManager.EnableRefreshButton(false);
            this._am.ExplorerManager.EnableRefreshSchedulesButton(false);

            this._userID = userID;
            this._isRunning = true;
            this._hasError = false;
            this._completedCount = 0;

            // Blocks the calling thread until the server-side schedule synchronization finishes.
            AddInManager.Instance.ClientAPI.SynchronizeScheduling(userID);

            this._isRunning = false;
            this._am.ExplorerManager.EnableRefreshButton(true);
            this._am.ExplorerManager.EnableRefreshSchedulesButton(true);
            AddInManager.Instance.OutlookFolderManager.RefreshUserSettingsPolling(userID, true);

            // Keeps the calling thread blocked for a further 2200 ms after the buttons are
            // re-enabled.
            Thread.Sleep(2200);
        }

        #region Callbacks

        #region Generic ReportCallbacks

        /// <summary>
        /// Advances the worker's bar by one step and updates its texts. The increment amount is
        /// decided inside Increase, not here.
        /// </summary>
        private void reportIncrease(ProgressBackgroundWorker worker, string title, string description)
        {
            worker.Increase(title, description);
        }

        /// <summary>
        /// Marks the worker cancelled, then counts it as a finished action so the run can end.
        /// </summary>
        private void reportCancel(ProgressBackgroundWorker worker)
        {
            worker.Cancel(string.Format(ServerSyncResx.cancelledTitle, worker.Name),
                        string.Format(ServerSyncResx.cancelledDescription, worker.Name));
            this.IncrementCompletedActions();
            this.CheckIfAllComplete(worker.Name+" cancelled");
        }

        /// <summary>
        /// Every completion path goes through here. It counts the action and checks whether the
        /// dialog is now idle.
        /// </summary>
        private void reportComplete(ProgressBackgroundWorker worker, string title, string description)
        {
            worker.Complete(title, description);
            this.IncrementCompletedActions();
            this.CheckIfAllComplete(worker.Name + " completed");
        }

        /// <summary>
        /// Uses the standard completion title and description, formatted with the worker's name.
        /// </summary>
        private void reportComplete(ProgressBackgroundWorker worker)
        {
            this.reportComplete(worker, string.Format(ServerSyncResx.completeTitle, worker.Name),
                        string.Format(ServerSyncResx.completeDescription, worker.Name));
        }

        /// <summary>
        /// Defaults breakAll to true. A whole-step failure passes this value to Error along with
        /// the cancelled texts.
        /// </summary>
        private void reportError(ProgressBackgroundWorker worker, string description)
        {
            this.reportError(worker, description, true);
        }

        /// <summary>
        /// Per-item failures pass breakAll false so the loop can go on with the next item. Either
        /// way the run is marked as having an error.
        /// </summary>
        private void reportError(ProgressBackgroundWorker worker, string description, bool breakAll)
        {
            this._hasError = true;
            worker.Error(string.Format(ServerSyncResx.errorTitle, worker.Name),
                          description,
                          ServerSyncResx.cancelledTitle,
                          ServerSyncResx.cancelledDescription,
                          breakAll);
            this.IncrementCompletedActions();
            this.CheckIfAllComplete(worker.Name + " error");
        }

        #endregion

        /// <summary>
        /// Sets the "cancelling all" title on the dialog, marshalling through Invoke when called
        /// from a background thread.
        /// </summary>
        void dialog_ProgressCancelAll(object sender, EventArgs e)
        {
            try
            {
                if (Thread.CurrentThread.IsBackground)
                    this._dialog.Invoke(new OutlookSynchronizeManager.SetCacnellingAllTitle(this._dialog.SetCacnellingAllTitle), ServerSyncResx.cancellingAllTitle);
                else
                    this._dialog.SetCacnellingAllTitle(ServerSyncResx.cancellingAllTitle);
            }
            catch (InvalidOperationException)
            {
                // When InvalidOperationException is raised, schedules the same one-shot 20-second
                // decrement of the "Synchronize" counter that the FormClosed handler uses.
                Timer tmr = new Timer();
                tmr.Interval = 20000;
                tmr.Elapsed += delegate(object sender1, System.Timers.ElapsedEventArgs e1)
                {
                    Log.ClientLog.Debug("Resetting IsSelraNiaEvent flag (Synchronize)");
                    lock (OutlookFolderManager.ActivatedSelraNiaEvent)
                    if (OutlookFolderManager.ActivatedSelraNiaEvent.ContainsKey("Synchronize"))
                    {
                        OutlookFolderManager.ActivatedSelraNiaEvent["Synchronize"]--;
                        if (OutlookFolderManager.ActivatedSelraNiaEvent["Synchronize"] <= 0)
                        { OutlookFolderManager.ActivatedSelraNiaEvent.Remove("Synchronize"); }
                    }
                    tmr.Stop();
                };
                tmr.Start();
            }
        }

        /// <summary>
        /// Uses an atomic increment because completions from different workers can arrive at the
        /// same time.
        /// </summary>
        private void IncrementCompletedActions()
        {
            Interlocked.Add(ref this._completedCount, 1);
        }

        /// <summary>
        /// Skipped during disposal. Otherwise it ends the run when the download step has failed or
        /// no worker is busy: it clears _isRunning, resets the failure flag and re-enables refresh.
        /// It closes the dialog only if no error was reported.
        /// </summary>
        private void CheckIfAllComplete(string desc)
        {
            if (this.m_disposing)
                return;

            Log.ClientLog.Debug(string.Format("Processes complete: {0} out of {1}. Description: {2}", this._completedCount, _dialog.WorkersCount, desc ?? string.Empty));
            if (this._newDocsWorkerError || !_dialog.IsBusy)
            {
                this._isRunning = false;
                this._newDocsWorkerError = false;

                if (!this._hasError)
                    this._dialog.Close();

                this._am.ExplorerManager.EnableRefreshButton(true);
            }
        }

        /// <summary>
        /// Does nothing unless a run is active and its dialog still has busy workers.
        /// </summary>
        public void CancelAll()
        {
            if (this._isRunning && this._dialog != null)
                if (this._dialog.IsBusy)
                    this._dialog.CancelAll();
        }

        /// <summary>
        /// Returns the user of the active run, or null when none is running. As a side effect, it
        /// clears _isRunning if the dialog has gone idle, which fixes a stale flag.
        /// </summary>
        public long? GetSynchronizingUser()
        {
            if (this._dialog != null)
                if (!_dialog.IsBusy)
                    this._isRunning = false;

            if (!this._isRunning)
                return null;
            return this._userID;
        }

        /// <summary>
        /// Releases the folder's COM reference fully, but only if one was stored and it really is a
        /// COM object.
        /// </summary>
        protected override void ReleaseUnmanagedResources()
        {
            if (this._mapiFolder != null && System.Runtime.InteropServices.Marshal.IsComObject(this._mapiFolder)) base.FinalReleaseComObject(this._mapiFolder);
        }

        /// <summary>
        /// Managed cleanup only asks the active workers to cancel.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            this.CancelAll();
        }

        #region Workers

        /// <summary>
        /// Closes and disposes the dialog and drops the reference. All exceptions are swallowed. If
        /// the dialog is already disposed, the field keeps its reference.
        /// </summary>
        public void CleanUp()
        {
            try
            { 
                if (this._dialog != null)
                {
                    if (!this._dialog.IsDisposed)
                    {
                        this._dialog.Close();
                        this._dialog.Dispose();
                        this._dialog = null;
                    }
                }
            }
            catch { }
        }
        #region w_loadingOutlookItems

        /// <summary>
        /// Runs on a background worker. The UI culture is taken from the worker argument so that
        /// resource texts match the user's language. It registers a progress callback, sizes the
        /// bar from the returned item count, and starts the folder manager. It then polls until
        /// local loading is done.
        /// </summary>
        private void w_loadingOutlookItems_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)e.Argument;
            Thread.CurrentThread.Name = "OL_ITEM_LOAD";
            if (this._dialog.CancellationPending(w_loadingOutlookItems))
            {
                this.reportCancel(w_loadingOutlookItems);
                return;
            }
            try
            {
                // The returned count becomes the bar maximum. A count of 0 becomes 1 so the bar
                // has a usable range.
                int max = this._am.MailItemsManager.SetCallBackForLoadingAllItems(new MailItemsManager.LoadAllItemsCallBack(this.w_loadingOutlookItems_DoWorkCallBack), this._userID, this._mapiFolder);
                if (max == 0)
                    max = 1;
                this._dialog.SetMaximum(w_loadingOutlookItems, max);
                
                Log.ClientLog.Info("Item collection started...");
                
                this._am.OutlookFolderManager.InitializeFolderManager(false, false, this._userID);

                // Waits until both the callback flag and the folder manager report that loading
                // has finished, checking for cancellation twice a second.
                while (_loadingLocalItems || !_am.OutlookFolderManager.LoadingComplete)
                {
                    if (this._dialog.CancellationPending(w_loadingOutlookItems))
                    {
                        this.reportCancel(w_loadingOutlookItems);
                        return;
                    }
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error when initializing managers: ", ex);
                this.reportError(this.w_loadingOutlookItems, ex.Message);
                return;
            }
        }

        /// <summary>
        /// Called by the mail items manager for each loaded item, and each call advances the bar
        /// one step. When current equals the bar maximum, the local loading flag is cleared. For
        /// example, with a maximum of 3, the call with current 3 ends the wait.
        /// </summary>
        private void w_loadingOutlookItems_DoWorkCallBack(string title, string description, int current)
        {
            if (this.m_disposing)
                return;
            try
            {
                if (this.w_loadingOutlookItems.BackgroundWorker.CancellationPending)
                {
                    this._loadingLocalItems = false;
                    this.reportCancel(this.w_loadingOutlookItems);
                    return;
                }
                this.reportIncrease(this.w_loadingOutlookItems, title, description);
                if (this.w_loadingOutlookItems.Info.ProgressMaximum == current)
                    this._loadingLocalItems = false;
            }
            catch (Exception ex)
            {
                this.reportError(this.w_loadingOutlookItems, ex.Message);
            }
        }

        /// <summary>
        /// Reports completion with the default texts and logs the end of item collection.
        /// </summary>
        private void w_loadingOutlookItems_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.reportComplete(this.w_loadingOutlookItems);
            Log.ClientLog.Info("Item collection finished...");
        }

        #endregion

        #region w_getExistingDocs

        /// <summary>
        /// Builds _exisitingDocs with one row of entity ID and timestamp for each non-null local
        /// item of the user. The server uses these rows to decide what is new, changed or deleted.
        /// </summary>
        private void W_GetExistingDocs_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)e.Argument;
            Thread.CurrentThread.Name = "OL_GET_EXISTING_ITEMS";
            if (this._dialog.CancellationPending(this.w_getExistingDocs))
            {
                this.reportCancel(this.w_getExistingDocs);
                return;
            }

            try
            {
                this._exisitingDocs = new EntityIDDataSet();
                // Copies the keys into an array first, so the loop indexes a snapshot instead of
                // enumerating a dictionary that other code may change.
                long[] keys = new long[this._am.MailItemsManager.UserMTDs[this._userID].Values.Count];
                this._am.MailItemsManager.UserMTDs[this._userID].Keys.CopyTo(keys, 0);
                for (int i = 0; i < keys.Length; i++)
                {
                    ABMailItem item = this._am.MailItemsManager.UserMTDs[this._userID][keys[i]];
                    if (item != null)
                    {
                        // The row is added before the progress report, so an item whose report
                        // throws is still sent to the server.
                        this._exisitingDocs.IDS.AddIDSRow(item.EntityID, item.TimeStamp);
                        try
                        {
                            this.reportIncrease(this.w_getExistingDocs, ServerSyncResx.gettingExistingItems, this._mapiFolderName + "\\" + item.Subject);
                        }
                        catch (Exception)
                        {
                            continue; // because sometimes when the user deletes an item , it might not yet be deleted...
                        }
                        if (this.m_disposing)
                            return;
                        if (this._dialog.CancellationPending(this.w_getExistingDocs))
                        {
                            this.reportCancel(this.w_getExistingDocs);
                            return;
                        }
                    }
                }
                // Marks all rows as unchanged before the dataset is sent to the server.
                this._exisitingDocs.AcceptChanges();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error when reading existing docs: ", ex);
                this.reportError(this.w_getExistingDocs, ex.Message);
            }
        }

        private void W_GetExistingDocs_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.reportComplete(this.w_getExistingDocs);
        }

        #endregion

        #region w_getNewDocs

        /// <summary>
        /// Sends the existing docs to the server and keeps the returned list of deleted doc IDs. It
        /// then polls until the callback path clears _gettingNewDocs, which happens on
        /// cancellation, on a null delta batch, or when the last doc finishes processing.
        /// </summary>
        private void W_GetNewDocs_DoWork(object sender, DoWorkEventArgs e)
        {
            Log.ClientLog.Debug("W_GetNewDocs_DoWork Start");
            if (this.m_disposing) { return; }
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)e.Argument;
            Thread.CurrentThread.Name = "OL_GET_NEW_ITEMS";
            if (this._dialog.CancellationPending(this.w_getNewDocs))
            {
                this.reportCancel(this.w_getNewDocs);
                return;
            }

            try
            {
                _gettingNewDocs = true;
                _deletedDocs = ABClientAPI.TaskManager.GetNewestVersionsMTDsThick(this._userID, this._exisitingDocs, W_GetNewDocs_DoWorkCallback);

                while (this._gettingNewDocs)
                {
                    if (this.m_disposing) { return; }
                    if (this._dialog.CancellationPending(this.w_getNewDocs))
                    {
                        this.reportCancel(this.w_getNewDocs);
                        return;
                    }
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error fetching documents from server: ", ex);
                this.reportError(this.w_getNewDocs, ex.Message);
                // Set after reportError, so that a failed download ends the run in the next
                // CheckIfAllComplete call.
                this._newDocsWorkerError = true;
            }
        }

        #region w_getNewDocs.DoWorkCallback

        /// <summary>
        /// Progress callback for the server download. Each delta is queued for an update when the
        /// doc is already stored locally, or queued for creation otherwise. The method then blocks
        /// until that doc finishes processing. It returns false to stop on cancellation, disposal
        /// or a null batch, and true otherwise.
        /// </summary>
        private bool W_GetNewDocs_DoWorkCallback(int total, int current, CDocDataSet[] docDeltas)
        {
            Log.ClientLog.Debug("W_GetNewDocs_DoWorkCallback Start");
            if (this.m_disposing) { return false; }
            if (!this._getNewDocsMaximumSet)
            {
                Log.ClientLog.Debug("SetMaximum for w_getNewDocs. total = " + total);
                // The first callback of the run sets the bar maximum to the server total, with 0
                // becoming 1.
                _dialog.SetMaximum(w_getNewDocs, total == 0 ? 1 : total);
                this._getNewDocsMaximumSet = true;
            }

            // A null batch means nothing more will arrive, so this ends the DoWork polling loop.
            if (docDeltas == null)
            { this._gettingNewDocs = false; return false; }

            this._newDocsCount = total; //because would need to check in the end how much has been added.
            // if it's root folder, then we use the default folder path
            bool isDelegate = false;
            string delegateFolderPath = null;
            // Docs for another user's account go under the delegate folder tree. For example, a
            // folder named Shared gives the path DELEGATE_FOLDER_FULL_PATH\Shared. For the user's
            // own account, rootPath stays null.
            if (this._userID != AddInManager.Instance.UserAccountID)
            {
                delegateFolderPath = string.Join("\\", new string[] { Consts.DELEGATE_FOLDER_FULL_PATH, this._mapiFolderName });
                isDelegate = true;
            }
            // Created with no free slots on every callback call, so each WaitOne below blocks
            // until the queue's completion handler releases it.
            this._docsInQueueSemaphore = new Semaphore(0, MAX_NEW_DOCS_IN_QUEUE);

            foreach (CDocDataSet ds in docDeltas)
            {
                if (this.m_disposing) { return false; }
                //foreach docID in deltas do
                if (this._dialog.CancellationPending(this.w_getNewDocs))
                {
                    this._gettingNewDocs = false;
                    this.reportCancel(this.w_getNewDocs);
                    return false;
                }                
                // Numbers every delta in order across callback calls, including deltas skipped
                // below because they have no tables.
                this._docNum++;
                if (ds.Tables.Count > 0)
                {
                    try
                    {
                        long docID = ds.Docs[0].DocID;
                        MailItemProcessQueueManager.ProcessRequestCompletedHandler h = new MailItemProcessQueueManager.ProcessRequestCompletedHandler(this.GetNewDocs_ReportIncrease);
                        string title = this._mapiFolderName + "\\" + ds.Docs[0].Subject;
                        // These arguments are handed back to GetNewDocs_ReportIncrease in this
                        // order when the queue finishes the doc.
                        object[] args = new object[] { title, docID, this._docNum, total };
                        Log.ClientLog.Debug(string.Format("Adding doc {0} ({1}) to queue", docID, this._docNum));
                        bool isLocal = false;
                        if (this._am.MailItemsManager.IsDocumentStoredLocally(this._userID, docID, ref isLocal))
                        {
                            //if local
                            this._am.ProcessingQueueManager.ProcessQueue.Enqueue(
                                        new MailItemProcessQueueManager.ProcessRequestEntry(this, new object[] { this._userID, ds, docID, ds.Docs[0].TStamp, false }, args,
                                                                                new MailItemProcessQueueManager.ProcessRequestHandler(this._am.MailItemsManager.UpdateMailItem), h));
                        }
                        else
                        {
                            //if new
                            bool isDirty = true;
                            // A new doc counts as dirty by default. Only a non-email doc whose
                            // IsDirty value is set takes its stored value, so emails are always
                            // treated as dirty.
                            if (!ds.PrimaryDoc.IsIsDirtyNull() && ds.PrimaryDoc.DocType != (int)SelraNia.Common.Types.DocTypeEnum.Email)
                                isDirty = ds.PrimaryDoc.IsDirty;
                            string customFolderPath = ds.PrimaryDoc.FolderName;
                            string rootPath = delegateFolderPath;
                            // For a delegate doc whose folder is not the mail item folder itself,
                            // the mail item name is stripped and the rest is appended. For
                            // example, ACTIONBOX_MAILITEM_NAME + "\Projects" becomes
                            // delegateFolderPath + "\Projects".
                            if (isDelegate && !customFolderPath.EndsWith(Consts.ACTIONBOX_MAILITEM_NAME))
                                rootPath = delegateFolderPath + customFolderPath.Replace(Consts.ACTIONBOX_MAILITEM_NAME, string.Empty);
                            
                            // When rootPath is null, which is the user's own account, the doc's
                            // own folder name is the target path.
                            this._am.ProcessingQueueManager.ProcessQueue.Enqueue(
                                
                                        new MailItemProcessQueueManager.ProcessRequestEntry(this, new object[] { this._userID, ds, docID, isDirty, rootPath ?? customFolderPath, false }, args,
                                                                                new MailItemProcessQueueManager.ProcessRequestHandler(this._am.MailItemsManager.CreateNewMailItemFromDS), h));
                        }
                        // Blocks this server callback until the queued doc has been processed, so
                        // the docs are handled one at a time.
                        this._docsInQueueSemaphore.WaitOne();
                    }
                    catch (Exception ex)
                    {
                        // A failure for one doc is reported without breaking the whole run, and
                        // the loop moves on to the next delta.
                        string m = string.Format("There was an error updating the document with subject [{0}]", ds.Docs[0].Subject);
                        Log.ClientLog.Debug(m, ex);
                        this.reportError(this.w_getNewDocs, ex.Message, false);
                    }
                }
            }
            Log.ClientLog.Debug("W_GetNewDocs_DoWorkCallback End");
            return true;
        }

        /// <summary>
        /// Completion handler run by the processing queue for each downloaded doc. It advances the
        /// bar and frees the semaphore so the callback can queue the next doc. When the doc's
        /// number equals the total, the polling loop ends; for example, with a total of 4, the
        /// fourth completion clears the flag.
        /// </summary>
        private void GetNewDocs_ReportIncrease(object[] args)
        {
            string title = (string)args[0];
            long docID = (long)args[1];
            int current = (int)args[2];
            int total = (int)args[3];
            Log.ClientLog.Debug(string.Format("Finished item {0} ({1}) total: {2}", docID, current, total));
            if (this.m_disposing)
                return;
            this.reportIncrease(this.w_getNewDocs, ServerSyncResx.downloadingDocs, title);

            Thread.Sleep(30);
            // Unblocks the WaitOne in the download callback for the next delta.
            this._docsInQueueSemaphore.Release();
            if (current == total) 
                this._gettingNewDocs = false;
        }

        #endregion

        /// <summary>
        /// The completion text says no new docs arrived when the last reported total was zero.
        /// </summary>
        private void W_GetNewDocs_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Log.ClientLog.Debug("W_GetNewDocs_RunWorkerCompleted");
            
            if (this.m_disposing) { return; }
            string completeTitle = string.Format(ServerSyncResx.completeTitle, w_getNewDocs.Name);
            string description = this._newDocsCount == 0 ? ServerSyncResx.newDocsEmpty : completeTitle;
            this.reportComplete(this.w_getNewDocs, completeTitle, description);
        }

        #endregion

        #region w_clearExpiredDocs
        
        /// <summary>
        /// Removes the locally stored item for each doc ID the server listed as deleted. Each
        /// failed removal is reported without stopping the rest, and a missing list is reported as
        /// an error that breaks the run.
        /// </summary>
        private void W_ClearExpiredDocs_DoWork(object sender, DoWorkEventArgs e)
        {
            if (this.m_disposing) { return; }
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)e.Argument;
            Thread.CurrentThread.Name = "OL_CLEAR_EXPIRED_ITEMS";
            if (this._dialog.CancellationPending(this.w_clearExpiredDocs))
            {
                this.reportCancel(this.w_clearExpiredDocs);
                return;
            }

            try
            {
                if (this._deletedDocs == null)
                {
                    Log.ClientLog.Error(@"Error with synchronizion: deletedDoc == null");
                    this.reportError(this.w_clearExpiredDocs, ServerSyncResx.errorDeletedDocsIsNull);
                    return;
                }
                // Sets the bar maximum to the number of deleted docs, with 0 becoming 1.
                if (!this._clearExpiredDocs)
                    this._dialog.SetMaximum(this.w_clearExpiredDocs, this._deletedDocs.Count == 0 ? 1 : this._deletedDocs.Count);
                                
                foreach (long docID in this._deletedDocs)
                {
                    if (this.m_disposing) { return; }
                    try
                    {
                        this._am.MailItemsManager.RemoveMTD(this._userID, docID);
                        this.reportIncrease(this.w_clearExpiredDocs, ServerSyncResx.deletingExpiredItems, docID.ToString());
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Debug(string.Format("Error deleting expired doc. docID = [{0}]", docID), ex);
                        this.reportError(this.w_clearExpiredDocs, ex.Message, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error deleting expired docs: ", ex);
                this.reportError(this.w_clearExpiredDocs, ex.Message);
            }
        }

        /// <summary>
        /// The finally block reports completion even on the early returns, with empty texts in that
        /// case. While disposing, CheckIfAllComplete then returns at once.
        /// </summary>
        private void W_ClearExpiredDocs_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string title = string.Empty;
            string description = string.Empty;
            try
            {
                if (this.m_disposing) { return; }
                if (this._deletedDocs == null)
                    return;
                title = string.Format(ServerSyncResx.completeTitle, this.w_clearExpiredDocs.Name);
                // The completion text says nothing expired when the server listed no deleted docs.
                description = this._deletedDocs.Count == 0 ? ServerSyncResx.expiredDocsEmpty : title;
            }
            finally
            {
                this.reportComplete(this.w_clearExpiredDocs, title, description);
            }
        }

        #endregion

        #region w_syncTemplates

        /// <summary>
        /// Clears the template cache and then starts synchronizing the user's favorite templates
        /// with a progress callback. It polls until that callback clears _synchronizingTemplates or
        /// the user cancels.
        /// </summary>
        private void w_syncTemplates_DoWork(object sender, DoWorkEventArgs e)
        {
            Log.ClientLog.Debug("w_syncTemplates_DoWork has started");
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)e.Argument;
            Thread.CurrentThread.Name = "OL_SYNC_TYPES";
            if (this._dialog.CancellationPending(this.w_syncTemplates))
            {
                Log.ClientLog.Debug("w_syncTemplates_DoWork has been canceled");
                this.reportCancel(this.w_syncTemplates);
                return;
            }

            try
            {
                Log.ClientLog.Debug("w_syncTemplates_DoWork has called SynchronizeFavoriteTemplates for user " + this._userID);
                this._synchronizingTemplates = true;
                ABClientAPI.TemplateManager.ClearCache();
                ABClientAPI.TemplateManager.SynchronizeFavoriteTemplates(this._userID, this.w_syncTemplates_DoWorkCallBack);

                while (this._synchronizingTemplates)
                {
                    if (this.m_disposing) { return; }
                    if (this._dialog.CancellationPending(this.w_syncTemplates))
                    {
                        this.reportCancel(this.w_syncTemplates);
                        return;
                    }
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error when synchronizing templates: ", ex);
                this.reportError(this.w_syncTemplates, ex.Message);
            }
        }

        /// <summary>
        /// Progress callback for the template sync. The first call sets the bar maximum, each call
        /// with a nonzero total advances the bar, and current reaching total ends the polling. For
        /// example, a call with total 0 and current 0 sets the maximum to 1, skips the increase and
        /// clears the flag at once. Returning false asks the caller to stop.
        /// </summary>
        private bool w_syncTemplates_DoWorkCallBack(int total, int current, string description)
        {
            if (this.m_disposing) { return false; }
            Log.ClientLog.Info(string.Format("w_syncTemplates_DoWorkCallBack was called with parameters: total {0}, current {1}, description {2}", total, current, description));
            try
            {
                if (this._dialog.CancellationPending(this.w_syncTemplates))
                {
                    Log.ClientLog.Info("w_syncTemplates_DoWorkCallBack - CancellationPending");
                    this._synchronizingTemplates = false;
                    this.reportCancel(this.w_syncTemplates);
                    return false;
                }
                if (!this._synchTemplatesMaximumSet)
                {
                    Log.ClientLog.Info("w_syncTemplates_DoWorkCallBack - _synchTemplatesMaximumSet");
                    this._dialog.SetMaximum(this.w_syncTemplates, total == 0 ? 1 : total);
                    this._synchTemplatesMaximumSet = true;
                }
                if (total > 0)
                {
                    Log.ClientLog.Info("w_syncTemplates_DoWorkCallBack - total greater then zero");
                    this.reportIncrease(this.w_syncTemplates, ServerSyncResx.syncTemplates, description);
                }
                if (total == current)
                {
                    Log.ClientLog.Info("w_syncTemplates_DoWorkCallBack - total equals current");
                    this._synchronizingTemplates = false;
                }
            }
            catch (Exception ex)
            {
                this.reportError(this.w_syncTemplates, ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reports completion with the default texts for the template step.
        /// </summary>
        private void w_syncTemplates_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.reportComplete(this.w_syncTemplates);
        }

        #endregion
        #endregion

        #endregion


        #endregion
    }
}
