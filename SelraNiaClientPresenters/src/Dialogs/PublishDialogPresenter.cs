/*
 * Publishes a meeting's document and its attachments from background threads and reports each
 * item's progress to a publish dialog view. StartPublish hooks the presenter's own events to view
 * updates and starts a coordinator thread. That thread queues the items with attachments first and
 * the document last, shows them all as not sent, and starts a pool of worker threads that share
 * one PublishThreadInfo. Workers take items from the queue under a lock and publish them. A worker
 * that takes the document waits for every other worker to end. While an error dialog is open, the
 * other workers pause before taking another item.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SelraNia.Client.Common.Commands;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.Document;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Presenters.Dialogs
{
    /// <summary>
    /// Every progress event is raised on a publishing thread, so the handlers registered here call
    /// the view from those threads rather than from the thread that called StartPublish.
    /// </summary>
    public class PublishDialogPresenter : IPublishDialogPresenter
    {
        #region Private Types

        /// <summary>
        /// State shared by all worker threads of one publish run; each lock object guards the
        /// member named beside it.
        /// </summary>
        private class PublishThreadInfo
        {
            public PublishMeetingData PublishData;
            public Queue<CDocDataSet> ItemQueue;
            public object QueueLock;
            public List<Thread> Threads;
            /// <summary>
            /// Next publish-order position to hand out; it is read and incremented only under
            /// QueueLock.
            /// </summary>
            public int ItemIndex;
            /// <summary>
            /// Starts unsignalled and is set by the coordinator once every worker has been started,
            /// because joining a thread that was never started throws.
            /// </summary>
            public ManualResetEvent AllThreadsStartedWaitHandle;
            /// <summary>
            /// Starts signalled; while a thread shows an error dialog it is reset, so the other
            /// workers block before taking their next item.
            /// </summary>
            public ManualResetEvent ErrorDialogWaitHandle;
            public object ErrorDialogLock;
            /// <summary>
            /// Set when the user chooses to abort in an error dialog; workers see it once the
            /// dialog handle is set again, and later errors then skip the dialog.
            /// </summary>
            public bool StoppedByUser;
            /// <summary>
            /// References of items that failed, collected under FailedItemLock and passed on when
            /// the document itself is published.
            /// </summary>
            public List<string> FailedItemGuids;
            public object FailedItemLock;
            /// <summary>
            /// Number of threads inside HandleItemError; the dialog handle is set again only when
            /// this drops back to zero.
            /// </summary>
            public int ErrorThreadCount;
        }

        #endregion

        #region Private members
        
        private IPublishDialog _view;
        private long _userID;
        private PublishMeetingData _publishData;
        /// <summary>
        /// Set from the view's stop request and read by every worker before it takes an item, so an
        /// item already being published still completes.
        /// </summary>
        private bool _abortRequested;
        /// <summary>
        /// When true, failed items are recorded and reported as errors but no error dialog is
        /// shown.
        /// </summary>
        private bool _skipProblematicItems;
        private readonly DocSendActionEnum _docSendAction;
        /// <summary>
        /// Status reported for an item that published without an exception.
        /// </summary>
        private readonly PublishedItemStatus _successStatus;

        #endregion

        #region Public properties
        
        public bool SkipProblematicItems
        {
            get { return _skipProblematicItems; }
            set { _skipProblematicItems = value; }
        }
        
        public PublishMeetingData PublishData
        {
            get { return _publishData; }
        }

        #endregion

        #region Public event handlers

        // Raised whenever a document item is started publishing to the archive.
        public event ItemPublishStartedEventHandler ItemPublishStarted;
        
        // Raised whenever a document item is completed publishing to the archive.
        public event ItemPublishCompletedEventHandler ItemPublishComplete;
        
        // Raised when all items are completed publishing (successfully or not) to the archive.
        public event PublishCompleteEventHandler PublishComplete;

        // Raised if exception occured in publish thread (handled case)
        public event PublishCompletedWithExceptionEventHandler PublishCompletedWithException;

        #endregion

        #region Constructor
        
        public PublishDialogPresenter(IPublishDialog view, long userID, PublishMeetingData publishData)
        {
            _view = view;
            _userID = userID;

            _docSendAction = publishData.DocSendAction;
            // A Save action maps to Saved and every other action maps to Sent.
            _successStatus = _docSendAction == DocSendActionEnum.Save
                                 ? PublishedItemStatus.Saved
                                 : PublishedItemStatus.Sent;

            _publishData = publishData;
        }

        #endregion

        #region Implementation of IPublishDialogPresenter interface

        /// <summary>
        /// Call once per presenter: the events are wired here and the work then runs on a
        /// background thread, so this returns at once.
        /// </summary>
        public void StartPublish()
        {
            RegisterEvents();

            // The coordinator thread copies the caller's culture and UI culture so that messages
            // built during publishing use the same language.
            var thread = new Thread(ParallelPublish) { Name = "DOC_PUBLISH", IsBackground = true, CurrentUICulture = Thread.CurrentThread.CurrentUICulture, CurrentCulture = Thread.CurrentThread.CurrentCulture };
            thread.Start(_publishData);
        }

        #endregion

        #region Private Methods (lifecycle operations)

        private void RegisterEvents()
        {
            // The presenter subscribes to its own events so that each Raise call also updates the
            // view, in addition to any outside subscribers.
            ItemPublishStarted += PublishDialogPresenter_startPublishItem;
            PublishComplete += PublishDialogPresenter_finishPublish;
            ItemPublishComplete += PublishDialogPresenter_finishPublishItem;
            _view.PublishStopRequested += View_PublishStopRequest;
            PublishCompletedWithException += PublishDialogPresenter_PublishCompletedWithException;
        }

        /// <summary>
        /// Shows every item as NotSent, using the same publish order as the queue so that the index
        /// i here matches the index the workers later report.
        /// </summary>
        private void ShowItemInitialState(PublishMeetingData publishData)
        {
            // Create items to update self.
            List<CDocDataSet> itemsToUpdate = GetItemsInPublishOrder(publishData);
            List<ItemDataForPublish> itemsToUpdateList = new List<ItemDataForPublish>();

            for (int i = 0; i < itemsToUpdate.Count; i++)
            {
                var item = itemsToUpdate[i];
                
                itemsToUpdateList.Add(new ItemDataForPublish(
                    item.PrimaryDoc.Subject,
                    PublishedItemStatus.NotSent,
                    null,
                    item.PrimaryDoc.DocID,
                    i,
                    item.PrimaryDoc.Reference));
            }

            // Call void in presenter.
            _view.UpdateItems(itemsToUpdateList);
        }

        /// <summary>
        /// Coordinator: validates the data, builds the shared state, starts the workers and waits
        /// for all of them. It reports an exception through PublishCompletedWithException and not
        /// through PublishComplete.
        /// </summary>
        private void ParallelPublish(object state)
        {
            PublishMeetingData publishData = null;

            try
            {
                publishData = (PublishMeetingData)state;

                ValidatePublishMeetingData(publishData);

                // The queue and the thread list are built before any worker starts, and the thread
                // count is capped at the item count.
                PublishThreadInfo threadInfo = new PublishThreadInfo
                {
                    PublishData = _publishData,
                    ItemQueue = CreateItemQueue(publishData),
                    Threads = CreatePublishThreads(publishData),
                    QueueLock = new object(),
                    AllThreadsStartedWaitHandle = new ManualResetEvent(false),
                    ErrorDialogWaitHandle = new ManualResetEvent(true),
                    ErrorDialogLock = new object(),
                    FailedItemGuids = new List<string>(),
                    FailedItemLock = new object()
                };

                // The initial list is shown before any worker starts, so start and finish updates
                // always refer to rows that already exist.
                ShowItemInitialState(_publishData);
        
                foreach (Thread thread in threadInfo.Threads)
                {
                    thread.Start(threadInfo);
                }
                
                // Signalled only after every Start call has returned, which lets the document's
                // worker join the others safely.
                threadInfo.AllThreadsStartedWaitHandle.Set();
                
                // Waits for every worker, including those that stopped early because of an abort
                // or an empty queue.
                foreach (Thread thread in threadInfo.Threads)
                {
                    thread.Join();
                }

                // A user stop is reported to the view with no exception, and PublishComplete is
                // still raised after it.
                if (_abortRequested)
                {
                    _view.AbortPublish(null); // No particular exception, aborted by user.
                }

                OnPublishComplete(new BasePublishEventArgs(publishData.OperationGuid));
            }
            catch (Exception e)
            {

                // Any exception from validation or setup ends the run here; the view learns of it
                // through the handler registered in RegisterEvents.
                if (PublishCompletedWithException != null)
                    PublishCompletedWithException(this, e);
            }
        }

        #endregion

        #region Private Methods (thread handling)

        /// <summary>
        /// Worker loop: it checks for an abort, takes the next item, publishes it and always
        /// reports completion. It ends when the queue is empty or an abort is seen.
        /// </summary>
        private void ParallelPublish_SingleThread(object state)
        {
            try
            {
                PublishThreadInfo info = (PublishThreadInfo)state;

                while (true)
                {
                    // Checked before each item, so an abort never interrupts an item already in
                    // progress.
                    if (ThreadShouldAbort(info))
                    {
                        return;
                    }

                    int itemIndex;
                    CDocDataSet currentItem = GetItemFromQueue(info, out itemIndex);

                    // A null item means the queue is empty and this worker is done.
                    if (currentItem == null)
                    {
                        return;
                    }
                    
                    // The document comes last in the queue, so when a worker reaches it, every
                    // other worker is publishing or has finished an attachment. Joining them makes
                    // the document publish only after all attachments are done, and the abort
                    // button is then disabled.
                    if (currentItem.IsDocument)
                    {
                        info.AllThreadsStartedWaitHandle.WaitOne();
                        JoinAllOtherThreads(info.Threads);
                        _view.DisableAbort();
                    }

                    OnItemPublishStarted(new PublishProgressEventArgs(info.PublishData.OperationGuid, new ItemDataForPublish(currentItem.PrimaryDoc.Subject, PublishedItemStatus.NotSent, null, currentItem.PrimaryDoc.DocID, itemIndex, currentItem.PrimaryDoc.Reference)));

                    string errorMessage = null;
                    PublishedItemStatus result = _successStatus;
                    
                    try
                    {
                        // By ref, because the publish logic can hand back a different item; the
                        // completion report below then shows its new DocID.
                        PublishItem(info, ref currentItem, itemIndex);
                    }
                    catch (Exception ex)
                    {
                        result = PublishedItemStatus.Error;
                        HandleItemError(info, currentItem, ex, itemIndex, out errorMessage);
                    }

                    finally
                    {
                        // Runs on success and on failure alike. If HandleItemError rethrows, this
                        // report is still sent before the outer catch logs the error and ends this
                        // worker.
                        ItemDataForPublish itemInfo = new ItemDataForPublish(currentItem.PrimaryDoc.Subject, result, errorMessage, currentItem.PrimaryDoc.DocID, itemIndex, currentItem.PrimaryDoc.Reference);
                        OnItemPublishComplete(new PublishProgressEventArgs(info.PublishData.OperationGuid, itemInfo));
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions that escape the per-item handling only end this worker; the other
                // workers and the coordinator's Join carry on.
                Log.ClientLog.Error("Unexpected error in publish thread.", ex);
            }
        }

        /// <summary>
        /// Dequeues under the lock and hands out consecutive indexes; for example, with three items
        /// the callers get 0, 1 and 2, and then a null item with index 0.
        /// </summary>
        private CDocDataSet GetItemFromQueue(PublishThreadInfo info, out int itemIndex)
        {
            itemIndex = 0;
            CDocDataSet item = null;
            
            lock (info.QueueLock)
            {
                if (info.ItemQueue.Count > 0)
                {
                    item = info.ItemQueue.Dequeue();
                    itemIndex = info.ItemIndex;
                    info.ItemIndex++;
                }
            }

            return item;
        }

        /// <summary>
        /// Returns true at once on a stop request; otherwise it blocks while an error dialog is
        /// open and then honours an abort chosen in that dialog.
        /// </summary>
        private bool ThreadShouldAbort(PublishThreadInfo info)
        {
            if (_abortRequested)
            {
                return true;
            }
            
            info.ErrorDialogWaitHandle.WaitOne();
            
            if (info.StoppedByUser)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Skips the current thread, because a thread that joins itself would wait forever.
        /// </summary>
        private void JoinAllOtherThreads(List<Thread> threads)
        {
            foreach (Thread thread in threads)
            {
                if (Thread.CurrentThread != thread)
                {
                    thread.Join();
                }
            }
        }

        /// <summary>
        /// Clamps the configured count into the range 1 to 20; for example, 0 becomes 1 and 35
        /// becomes 20.
        /// </summary>
        private int GetThreadCountFromSettings()
        {
            var threadCount = ClientProxy.Instance.ABSettings.Document.DocumentPublishThreadCount;

            if (threadCount < 1)
                threadCount = 1;
            else if (threadCount > 20)
                threadCount = 20;

            return threadCount;
        }

        private List<Thread> CreatePublishThreads(PublishMeetingData data)
        {
            // Because we can have document or attachments or both,
            // we look for drafts to determine, what we have received.
            // Draft can be new (docid <= 0) or no (docid > 0).
            bool publishingOnlyAttachments = false;

            // Only the first Draft item found decides the outcome: a new draft (DocID at or below
            // 0) keeps parallel publishing, while an existing draft forces a single thread.
            foreach (CDocDataSet item in data.ItemsToUpdate)
            {
                if (item.PrimaryDoc.DocType == (int)DocTypeEnum.Draft)
                {
                    if (item.PrimaryDoc.DocID <= 0)
                    {
                        break; // New drafts are always saved with documet.
                    }
                    else
                    {
                        publishingOnlyAttachments = true;
                        break;
                    }
                }
            }

            // With only one thread, items are published strictly one after another in queue order.
            int threadCount = 1;
            if (!publishingOnlyAttachments)
            {
                threadCount = GetThreadCountFromSettings();
            }
            
            // The count is the smaller of the two values; for example, 3 items with a setting of 8
            // give 3 threads, and 10 items with a setting of 4 give 4 threads.
            int platformThreadCount = data.ItemsToUpdate.Count < threadCount ? data.ItemsToUpdate.Count : threadCount;
            
            List<Thread> threads = new List<Thread>(platformThreadCount);

            for (int i = 0; i <= platformThreadCount - 1; i++)
            {
                Thread thread = new Thread(ParallelPublish_SingleThread);
                thread.Name = "DOC_PUBLISH_" + (i + 1);
                thread.IsBackground = true;
                thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                threads.Add(thread);
            }

            return threads;
        }

        /// <summary>
        /// Capacity equals the item count, since the queue holds exactly the reordered items.
        /// </summary>
        private Queue<CDocDataSet> CreateItemQueue(PublishMeetingData data)
        {
            Queue<CDocDataSet> queue = new Queue<CDocDataSet>(data.ItemsToUpdate.Count);

            foreach (CDocDataSet item in GetItemsInPublishOrder(data))
            {
                queue.Enqueue(item);
            }

            return queue;
        }

        /// <summary>
        /// Moves the item at index 0 to the end: for items [D, A1, A2] the order is [A1, A2, D].
        /// With one item the loop does not run and the list holds only that item.
        /// </summary>
        private List<CDocDataSet> GetItemsInPublishOrder(PublishMeetingData data)
        {
            List<CDocDataSet> orderList = new List<CDocDataSet>(data.ItemsToUpdate.Count);
                        
            // Attachments first, document last.
            for (int i = 1; i <= data.ItemsToUpdate.Count - 1; i++)
            {
                orderList.Add(data.ItemsToUpdate[i]);
            }
            
            // Indexing at 0 assumes at least one item, which ValidatePublishMeetingData is meant
            // to ensure before this runs.
            orderList.Add(data.ItemsToUpdate[0]);

            return orderList;
        }

        /// <summary>
        /// Throws a plain Exception, which the coordinator passes to the view as an aborted
        /// publish.
        /// </summary>
        private void ValidatePublishMeetingData(PublishMeetingData data)
        {
            if (data == null)
            {
                throw new Exception("Meeting data must not be null.");
            }

            if (data.ItemsToUpdate == null || _publishData.ItemsToUpdate.Count == 0)
            {
                throw new Exception("Meeting data must contain items.");
            }
        }

        #endregion

        /// <summary>
        /// Main item publish, a.k.a "The Main Event".
        /// </summary>
        private void PublishItem(PublishThreadInfo info, ref CDocDataSet currentItem, int itemIndex)
        {
            List<ItemDataForPublish> itemInfo = new List<ItemDataForPublish>();

            // The document and an attachment take different publish paths; only the document path
            // receives the list of failed items.
            if (currentItem.IsDocument)
            {
                // Remove Bookmarks
                if (currentItem.Attachments.Count > 0)
                {

                    // Matching rows are collected first and removed afterwards, so the table is
                    // not changed while it is being enumerated; rows already marked Deleted are
                    // skipped both times.
                    List<CDocDataSet.AttachmentsRow> removeThese = new List<CDocDataSet.AttachmentsRow>();

                    foreach (CDocDataSet.AttachmentsRow item in currentItem.Attachments)
                    {
                        if (item.RowState != System.Data.DataRowState.Deleted)
                        {
                            if (item.AttachType == (int)AttachmentTypeEnum.Bookmark || item.AttachType == (int)AttachmentTypeEnum.BookmarkInternal)
                            {
                                removeThese.Add(item);
                                continue;
                            }
                        }
                    }

                    foreach (CDocDataSet.AttachmentsRow item in removeThese)
                    {
                        if (item.RowState != System.Data.DataRowState.Deleted)
                            currentItem.Attachments.RemoveAttachmentsRow(item);
                    }

                }


                // Receives the references of attachments that have already failed, because all
                // attachments are published before the document.
                DocumentPublishLogic.HandleDocumentPublish(info.PublishData, ref currentItem, info.FailedItemGuids);
            }
            else // attachment
            {
                DocumentPublishLogic.PublishSingleItem(info.PublishData, ref currentItem, itemIndex);
            }

            long newDocId = currentItem.PrimaryDoc.DocID;
            itemInfo.Add(new ItemDataForPublish(currentItem.PrimaryDoc.Subject, _successStatus, string.Empty, newDocId, itemIndex, currentItem.PrimaryDoc.Reference));
        }

        /// <summary>
        /// Records the failure, builds a user-facing message and, unless skipping is on or the user
        /// has already aborted, shows one error dialog at a time. It keeps ErrorThreadCount
        /// balanced on every exit path.
        /// </summary>
        private void HandleItemError(PublishThreadInfo info, CDocDataSet item, Exception ex, int itemIndex, out string errorMessage)
        {
            // Counted before any dialog can open, so a dialog that closes while another thread is
            // still failing does not let the workers resume too early.
            Interlocked.Increment(ref info.ErrorThreadCount);
            bool counterReleased = false;

            try
            {
                errorMessage = null;
                Log.ClientLog.Error("Failed to publish item " + item.PrimaryDoc.DocID, ex);

                // The failed list is shared with other workers and with the document publish, so
                // it is changed only under its lock.
                lock (info.FailedItemLock)
                {
                    info.FailedItemGuids.Add(item.PrimaryDoc.Reference);
                }

                string defaultMessage = GetDefaultErrorMessage(ex);
                string parsedErrorMessage = null;
                ExceptionHandler.Instance.CreateErrorMessage(ex, defaultMessage, ref parsedErrorMessage);
                errorMessage = parsedErrorMessage;

                // Serialises the dialogs: a second failing thread waits here until the first
                // dialog is closed.
                lock (info.ErrorDialogLock)
                {
                    try
                    {
                        // The return inside still passes through the finally below, so the counter
                        // is released and the workers can resume.
                        if (!_skipProblematicItems)
                        {
                            if (info.StoppedByUser)
                            {
                                //All publishing aborted now. Don't show error popup anymore.
                                return;
                            }

                            // Pauses the other workers before the dialog opens; they remain
                            // blocked in ThreadShouldAbort until the last error thread leaves.
                            info.ErrorDialogWaitHandle.Reset();
                            PublishErrorReaction errorResult = _view.ShowPublishError(item.PrimaryDoc.Subject, parsedErrorMessage, false, false);
                            if (errorResult.Abort)
                            {
                                info.StoppedByUser = true;
                            }
                        }
                    }
                    finally
                    {
                        // Marks the counter as released so that the outer catch does not decrement
                        // it a second time if the dialog call throws.
                        counterReleased = true;
                        Interlocked.Decrement(ref info.ErrorThreadCount);
                        if (info.ErrorThreadCount == 0)
                        {
                            info.ErrorDialogWaitHandle.Set();
                        }
                    }
                }
            }
            catch
            {
                // An exception thrown before the inner finally ran would leave the counter raised,
                // so it is released here before the exception is rethrown.
                if (!counterReleased)
                {
                    Interlocked.Decrement(ref info.ErrorThreadCount);
                }
                throw;
            }
        }

        /// <summary>
        /// A LogicException supplies its own message, or DocDraftPublishFailed if that message is
        /// empty. An IpcUnavailableException maps its reason to a network or timeout text, and
        /// anything else gets UnexpectedError.
        /// </summary>
        private string GetDefaultErrorMessage(Exception ex)
        {
            LogicException le = ExceptionHandler.ExtractLogicException(ex);
            string defaultMessage = Errors.UnexpectedError;

            if (le != null)
            {
                if (String.IsNullOrEmpty(le.Message))
                    defaultMessage = Errors.DocDraftPublishFailed;
                else
                    defaultMessage = le.Message;
            }
            else
            {
                IpcUnavailableException ipcException = ex as IpcUnavailableException;
                if (ipcException != null)
                {
                    // Reasons not listed here fall back to the generic message.
                    switch (ipcException.Reason)
                    {
                        case IpcUnavailableReason.NetworkError:
                            defaultMessage = Errors.ErrorIpcUnavailableNetworkError;
                            break;
                        case IpcUnavailableReason.NetworkTimeout:
                            defaultMessage = Errors.ErrorIpcUnavailableServerTimeOut;
                            break;
                        case IpcUnavailableReason.ServerTimeoutWithAttachments:
                            defaultMessage = Errors.ErrorIpcUnavailableServerTimeOutWithAttachments;
                            break;
                        default:
                            defaultMessage = Errors.UnexpectedError;
                            break;
                    }
                }
                else
                {
                    defaultMessage = Errors.UnexpectedError;
                }
            }
            return defaultMessage;
        }

        #region Event publishers
        
        /// <summary>
        /// Logs the event and then raises it on the calling worker thread.
        /// </summary>
        private void OnItemPublishStarted(PublishProgressEventArgs args)
        {
            LogPublishEvent(args, "started");

            if (ItemPublishStarted != null)
                ItemPublishStarted(this, args);
        }
        
        private void OnItemPublishComplete(PublishProgressEventArgs args)
        {
            LogPublishEvent(args, "finished");

            if (ItemPublishComplete != null)
                ItemPublishComplete(this, args);
        }
        
        private void OnPublishComplete(BasePublishEventArgs args)
        {
            if (PublishComplete != null)
                PublishComplete(this, args);
        }

        /// <summary>
        /// Does nothing when the arguments or their item list are missing.
        /// </summary>
        private void LogPublishEvent(PublishProgressEventArgs args, string action)
        {
            if (args == null || args.ItemList == null)
                return;

            // A single-item event logs the item's publish-order index.
            if (args.ItemList.Count == 1)
            {
                Log.ClientLog.DebugFormat("Parallel publish of item #{0} {1}.", args.ItemList[0].Index, action);
            }
            else
            {
                Log.ClientLog.DebugFormat("Parallel publish of {0} item{s} {1}.", args.ItemList.Count, action);
            }
        }

        #endregion

        #region Private (View) event handlers
        
        /// <summary>
        /// Only sets the flag, so the workers stop as each one finishes its current item.
        /// </summary>
        private void View_PublishStopRequest(object sender, EventArgs e)
        {
            _abortRequested = true;
        }

        /// <summary>
        /// Replaces the item's row with the final status and error message computed by the worker.
        /// </summary>
        private void PublishDialogPresenter_finishPublishItem(object sender, PublishProgressEventArgs e)
        {
            _view.UpdateItems(e.ItemList);
        }
        
        private void PublishDialogPresenter_finishPublish(object sender, EventArgs e)
        {
            _view.FinishPublish(this, EventArgs.Empty);
        }

        /// <summary>
        /// Marks the item as in progress in the view.
        /// </summary>
        private void PublishDialogPresenter_startPublishItem(object sender, PublishProgressEventArgs e)
        {
            _view.StartItemPublish(e.ItemList);
        }

        /// <summary>
        /// Exception occurred in thread.
        /// Show exception.
        /// </summary>
        private void PublishDialogPresenter_PublishCompletedWithException(object sender, Exception ex)
        {
            // Receives exceptions from the coordinator thread only; single-item failures go
            // through HandleItemError instead.
            _view.AbortPublish(ex);
        }

        #endregion

    }
}
