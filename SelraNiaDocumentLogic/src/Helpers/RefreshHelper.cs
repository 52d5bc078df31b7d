/*
 * Runs a document refresh. On the calling thread it fetches server updates and items that need
 * re-rendering, decides whether a refresh is needed (asking the user when the document was just
 * opened), then shows a modal progress dialog while a background thread applies the updates and
 * saves them. A one-millisecond Windows Forms timer starts that worker from the message loop, and
 * the worker closes the dialog in its finally block after waiting on two handles that show the
 * dialog exists and has loaded. A static counter marks a refresh in progress across instances, and
 * _threadException carries a worker failure back to Start so the done message is skipped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelraNia.Client.View.Document;
using System.Threading;
using SelraNia.Common;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Common;
using System.Windows.Forms;
using SelraNia.Client.Common.Document;
using SelraNia.Client.API;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Document.Common.Exceptions;
using SelraNia.Document.Logic.Properties;
using SelraNia.Shared.Resources;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Document.Logic.Helpers
{
    /// <summary>
    /// Each instance drives one refresh: refreshRequired fills _updatedDocs on the calling thread,
    /// and the worker thread reads it afterwards.
    /// </summary>
    public sealed class RefreshHelper
    {
        private UpdateFetcher _fetcher;
        private DocumentRefreshHelper _docRefresHelper;

        private RefreshProgressDialog _progressDialog;
        private ManualResetEvent _dialogInstanceWaitHandle;

        private DocumentLogic _docLogic;
        private RefreshType _refreshType;
        /// <summary>
        /// Holds the fetched updates. refreshRequired may replace it with the status list or append
        /// status items to it, and the worker checks it for null before recovering relations.
        /// </summary>
        private List<CDocDataSet> _updatedDocs;

        /// <summary>
        /// Written by the worker in HandleThreadException and read by Start to decide whether to
        /// show the done message; it stays null when the refresh succeeds.
        /// </summary>
        Exception _threadException = null;

        /// <summary>
        /// Shared by all instances: 1 while a worker runs, 0 otherwise, and written only through
        /// Interlocked.Exchange.
        /// </summary>
        private static int _refreshInProgress = 0;

        private delegate DialogResultEx ShowMessageDelegate(string message);

        public static bool IsRefreshInProgress { get { return _refreshInProgress > 0; } }

        public RefreshHelper(DocumentLogic docLogic, RefreshType type)
        {
            if (docLogic == null)
            {
                throw new ArgumentNullException("docLogic");
            }

            _fetcher = new UpdateFetcher();
            _docRefresHelper = new DocumentRefreshHelper();

            _docLogic = docLogic;
            _refreshType = type;
        }

        public void Start()
        {
            try
            {
                if (IsRefreshInProgress)
                {
                    ShowRefreshInProgressMessage();
                    return;
                }

                if (refreshRequired())
                {
                    var timer = new System.Windows.Forms.Timer();
                    // A Windows Forms timer raises Tick through the creating thread's message
                    // loop, so the worker is started from the loop that shows the progress dialog
                    // rather than before it; the handler stops the timer first so Tick fires only
                    // once.
                    timer.Interval = 1;  

                    timer.Tick += (sender, e) =>
                    {
                        timer.Stop();
                        try
                        {
                            StartWorkerThread();
                        }
                        catch (Exception ex)
                        {
                            Log.ClientLog.Error("Failed to start refresh worker thread.", ex);
                        }
                    };

                    timer.Start();

                    // _threadException is set by the worker before it reports an error, and a
                    // non-null value suppresses the done message below.
                    ShowProgressDialog_Safe();

                    if (_threadException == null)
                    {
                        NotifyRefreshDone();
                    }
                }
                else
                {
                    // When nothing needs refreshing, only on-load and metadata-only refreshes
                    // still report completion; the other refresh types end silently.
                    if (_refreshType == RefreshType.OnLoad || _refreshType == RefreshType.MetaDataOnly)
                    {
                        NotifyRefreshDone();
                    }
                }
                
                // Render the opening page if configured to
                if (ClientProxy.Instance.ABSettings.Document.RenderOnStart)
                {
                    // The header is rendered whether or not a refresh ran, but not if an earlier
                    // step threw, because the catch below skips it.
                    _docLogic.HeaderEditArea.Render(false, false, true, -1, false);
                }
            }
            catch (Exception ex)
            {

                // Any failure in Start is only logged; nothing is rethrown to the caller.
                Log.ClientLog.Error("RefreshHelper Failed refreshing document!!! ", ex);
            }

        }

        /// <summary>
        /// Called by the worker thread, so IsRefreshInProgress becomes true only once the worker
        /// has begun running.
        /// </summary>
        public static void RefreshOperationStarted()
        {
            Interlocked.Exchange(ref _refreshInProgress, 1);
            Log.ClientLog.Debug("Refresh Started");
        }

        public static void RefreshOperationEnded()
        {
            Interlocked.Exchange(ref _refreshInProgress, 0);
            Log.ClientLog.Debug("Refresh Ended");
        }

        private void StartWorkerThread()
        {            
            // As a background thread it does not keep the process alive, and copying the UI
            // culture makes resource strings loaded on the worker match the user's language.
            var result = new Thread(ExecuteWorkerThreadTasks)
            {
                IsBackground = true,
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture
            };

            result.Start();
        }

        /// <summary>
        /// Runs on the worker thread: it applies and saves the updates, repairs cached relations,
        /// clears the render marks for the updated docs, then refreshes the toolbar.
        /// </summary>
        private void ExecuteWorkerThreadTasks()
        {
            RefreshOperationStarted();
            try
            {
                RefreshDocument();

                var underlyingDataSets = _docLogic.DocExtender.DocVariableFacade.DocData.getUnderlyingDataSets();

                // Relation recovery runs only when the document holds at least one data set and
                // the update list is not null.
                if (underlyingDataSets != null && underlyingDataSets.Length != 0 && _updatedDocs != null)
                {
                    // We are sending a reference to the entire list of currently opened items, we need to send a reference to all updates
                    // as the doc items are by their nature non-dependent  l(no need for recursuive call in thec code)
                    RelationBuilder.RecoverBrokenRelationshipsInCache(_docLogic.UserID, underlyingDataSets, _updatedDocs.ToArray(), ClientProxy.Instance.CacheAPI);

                    // Again, we need to cache items that were not previously loaded, and are needed for another item firest
                    _docLogic.DocExtender.DocVariableFacade.SerializeChangedItems();
                }

                _docLogic.UnmarkRenderedItems(_updatedDocs);

                RefreshToolbar();
            }
            catch (ExpectedException ex)
            {
                HandleThreadException(ex, ex.Message);
            }
            catch (Exception ex)
            {
                HandleThreadException(ex, "An error has occurred during the refresh operation.");
            }
            finally
            {
                // The finally resets the shared flag and closes the dialog even after an error;
                // otherwise the dialog would stay open and IsRefreshInProgress would keep refusing
                // later refreshes.
                RefreshOperationEnded();
                CloseProgressDialog();
            }
        }

        private void RefreshToolbar()
        {
            Globals.ToolbarLogic.RefreshLoadedDocumentToolbar();
        }

        private void NotifyRefreshDone()
        {
            // The message box is shown through the main-thread invoker, because the dialog belongs
            // on the UI thread.
            Globals.AddinLogic.MainThreadInvoker.Invoke((Delegate)new ShowMessageDelegate(ShowRefreshDoneMessage), new object[] { Resources.RefreshIsDone });
        }

        private void ShowRefreshInProgressMessage()
        {
            LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Resources.AnotherUpdateIsTakingPlace, Captions.SelraNia);
        }

        private void ShowProgressDialog_Safe()
        {
            // Created unsignalled before the dialog is requested; ShowProgressDialog_Unsafe
            // signals it once _progressDialog has been assigned.
            _dialogInstanceWaitHandle = new ManualResetEvent(false);

            // Since opening the document needs to take place BEFORE this progress dialog is closed, this should be async?
            Globals.AddinLogic.MainThreadInvoker.Invoke((Delegate)new MethodInvoker(ShowProgressDialog_Unsafe), null);
        }

        /// <summary>
        /// Called on the worker thread. The first wait guarantees _progressDialog is not null, and
        /// the second waits until the dialog has loaded before SafeClose is called.
        /// </summary>
        private void CloseProgressDialog()
        {
            // Give enough time for the dialog to open and for us to assign a handle!
            _dialogInstanceWaitHandle.WaitOne();

            // Wait for the dialog to finish loading
            _progressDialog.LoadWaitHandle.WaitOne();

            // Close the dialog gracefully
            _progressDialog.SafeClose();
        }

        private void ShowProgressDialog_Unsafe()
        {
            _progressDialog = new RefreshProgressDialog();
            _progressDialog.SetText(Information.ActionDocRefresh);

            // Let the other thread know we got our handle!
            _dialogInstanceWaitHandle.Set();

            // The handle is signalled before ShowDialog, because ShowDialog does not return until
            // the dialog is closed, and CloseProgressDialog needs the instance before then.
            _progressDialog.ShowDialog();
        }

        private List<CDocDataSet> GetUpdates()
        {
            try
            {
                // Only OnLoad refreshes tell the fetcher that the document was just opened.
                bool documentJustOpened = (_refreshType == RefreshType.OnLoad);
                return _fetcher.GetUpdates(_docLogic, documentJustOpened);
            }
            catch (Exception ex)
            {
                // Wraps any fetch failure, so Start's catch logs it with this message and the
                // original exception as the inner exception.
                throw new Exception("Error while checking for updates.", ex);
            }
        }

        /// <summary>
        /// Collects the data sources of items flagged for rendering that have a positive DocID;
        /// items with a DocID of 0 or below are left out.
        /// </summary>
        private List<CDocDataSet> GetStatusUpdates()
        {
            var results = new List<CDocDataSet>();
            foreach (var item in _docLogic.DocData.DocumentItems)
            {
                if (item.RenderingRequired && item.Datasource.PrimaryDoc.DocID > 0)
                {
                    results.Add(item.Datasource);
                }
            }

            return results;
        }

        private bool refreshRequired()
        {
            // Always get the updates first to make sure we didn't mess anything up by refreshing!
            _updatedDocs = GetUpdates();
            var stateRefresh = GetStatusUpdates();

            bool refreshRequiered = false;

            // RefreshDraftOnOpen forces a refresh with the fetched list as it is, which skips the
            // status merge and the prompt.
            if (_docLogic.RefreshDraftOnOpen)
            {
                refreshRequiered = true;
                return true;
            }
            else if (_updatedDocs.Count == 0)
            {
                // With no server updates, pending renders alone trigger a refresh, and the status
                // list becomes the update list.
                if (stateRefresh.Count > 0)
                {
                    _updatedDocs = stateRefresh;
                    refreshRequiered = true;
                }
                else
                {
                    refreshRequiered = false;                    
                }
            }
            // Merge both lists
            else
            {
                // A status item is appended only when no doc already in _updatedDocs has its
                // DocID. For example, fetched DocIDs 4 and 7 plus status DocIDs 7 and 9 give 4, 7
                // and 9.
                foreach (var item in stateRefresh)
                {
                    var alreadyAdded = true;
                    foreach (var existingItem in _updatedDocs)
                    {
                        if (item.PrimaryDoc.DocID == existingItem.PrimaryDoc.DocID)
                        {
                            alreadyAdded = false;
                            break;
                        }
                    }
                    if (alreadyAdded)
                    {
                        _updatedDocs.Add(item);
                    }
                }
                //no doc changes since last refresh - don't notify
                refreshRequiered = ShouldRunRefresh();
            }

            return refreshRequiered;
        }

        private bool ShouldRunRefresh()
        {
            // Only OnLoad refreshes ask the user; every other refresh type goes ahead without a
            // prompt.
            return (_refreshType != RefreshType.OnLoad) || PromptForRunningRefresh();
        }

        private bool PromptForRunningRefresh()
        {
            string message;
            int itemCount;

            GetUpdateInfo(out message, out itemCount);

            var dialogResult = DialogResultEx.OK;
            
            // If no update qualifies for the message, itemCount stays 0, no box is shown and the
            // result stays OK, so the refresh runs; only Cancel stops it.
            if (itemCount >= 1)
            {
                dialogResult = (DialogResultEx)Globals.AddinLogic.MainThreadInvoker.Invoke(new ShowMessageDelegate(ShowUpdateMessage), new object[] { message });
            }

            return (dialogResult != DialogResultEx.Cancel);
        }

        /// <summary>
        /// Content is refreshed as well as metadata unless the type is MetaDataOnly, and the
        /// changed items are written out right after.
        /// </summary>
        private void RefreshDocument()
        {
            // Syncronous operation
            _docRefresHelper.RefreshDocument(_docLogic, _updatedDocs, (_refreshType != RefreshType.MetaDataOnly));
            
            // Write new data to file system
            _docLogic.DocExtender.DocVariableFacade.SerializeChangedItems();
        }

        /// <summary>
        /// Counts an update when the document has no item with its reference, or when that item's
        /// DocID is positive. For example, with two updates where one matching local item has DocID
        /// 0, the count is 1 and the message lists one subject; if none qualify, the message stays
        /// null.
        /// </summary>
        private void GetUpdateInfo(out string updateMessage, out int itemCount)
        {
            updateMessage = null;
            itemCount = 0;
            string endLine = Environment.NewLine;
            System.Text.StringBuilder messageString = new System.Text.StringBuilder();

            // Notify User that updateds exist!
            foreach (var update in _updatedDocs)
            {
                var item = CDocHelper.FindDocInList(_docLogic.DocData.DocumentItems, update.PrimaryDoc.Reference);

                // We should NOT include items that are in the refresh list but in UGLY state - we can't do anything about!
                if (item == null || item.PrimaryDoc.DocID > 0)
                {
                    itemCount++;
                    messageString.Append(update.PrimaryDoc.Subject + endLine);
                }
            }

            if (messageString.Length > 0)
            {
                updateMessage = string.Format(Resources.UpdatesAvailable, endLine + messageString.ToString());
            }
        }

        /// <summary>
        /// Runs on the worker thread. It stores the exception before the blocking message box so
        /// that Start can see the failure.
        /// </summary>
        private void HandleThreadException(Exception ex, string message)
        {
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException("message");
            }

            // Store this BEFORE showing the messagebox, since that stops the caller thread!
            _threadException = ex;

            Log.ClientLog.Error("Error in worker thread.", ex);

            try
            {
                Globals.AddinLogic.MainThreadInvoker.Invoke((Delegate)new ShowMessageDelegate(ShowThreadError), new object[] { message });
            }
            catch (Exception)
            {
                // Logs the original worker exception, not the one raised while showing the
                // message.
                Log.ClientLog.Error("Failed presenting error to user!!!", ex);
            }
        }

        private DialogResultEx ShowThreadError(string message)
        {
            return LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), message, Captions.Error, MessageBoxExButtons.OK, MessageBoxIcon.Error);
        }

        private DialogResultEx ShowUpdateMessage(string message)
        {
            return LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), message, Resources.UpdateAvailableMessageBox, MessageBoxExButtons.OKCancel, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Returns OK when the message is hidden, so callers get the same result as when the user
        /// acknowledges the box.
        /// </summary>
        private DialogResultEx ShowRefreshDoneMessage(string message)
        {
            // Don't show anything if we are configured not to!
            if (ClientProxy.Instance.ABSettings.Document.HideRefreshDoneMessage)
            {
                return DialogResultEx.OK;
            }

            return LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), message, Resources.RefreshIsDoneMessageBox, MessageBoxExButtons.OK, MessageBoxIcon.Information);
        }
    }
}
