/*
 * Publishes meetings as the outbox handler reports them added, retrying failed attempts, and
 * queues the documents the server returns into Outlook. Setting the outbox handler subscribes to
 * its item-added event, so Initialize, or the constructor when the base manager is present, must
 * run first. Each publish makes up to five attempts: fetch the meeting, wait for the server
 * connection, publish, then enqueue creates or updates. Failures are classified by
 * GetPublishErrorType, and only the network and file-lock handlers ask for a retry, after
 * sleeping. The document is removed from the outbox after the loop whether or not it succeeded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using System.Diagnostics;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.IO;
using System.Net;

using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.API;
using SelraNia.Client.API.Factories;
using SelraNia.Client.Common.Outbox;
using SelraNia.Client.Process.Proxy;

using SelraNia.Common.Types;
using SelraNia.Common.Meeting;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;

namespace SelraNia.Office.OutlookAddIn.Managers
{
    class OutboxManager : BaseManager
    {
        #region Members
        IMeetingManager m_meetingManager;
        IOutboxHandler m_outboxHandler;
        IErrorPublisher m_errorPublisher;
        /// <summary>
        /// Maximum attempts per meeting. Because the loop post-increments, the body sees retryCount
        /// 1 to 5, and HandlePublishError refuses a retry once it reaches 5.
        /// </summary>
        const int m_retriesCount = 5;
        /// <summary>
        /// Thrown when the server is not connected and matched by message text in
        /// GetPublishErrorType, which classifies it as a network error and so causes a sleep and
        /// retry.
        /// </summary>
        const string SAExceptionMessage = "Server is disconnected.";
        /// <summary>
        /// Set as the Source of optimistic-locking exceptions so GetPublishErrorType can classify
        /// them as MeetingUnupdatedDocs.
        /// </summary>
        const string UnupdatedDocsExceptionString = "UnupdatedDocs";
        #endregion

        #region Properties & Setters
        public IMeetingManager MeetingManagerInstance { set { m_meetingManager = value; } }
        public IErrorPublisher ErrorPublisherInstance { set { m_errorPublisher = value; } }
        public IOutboxHandler OutboxHandlerInstance 
        { 
            set 
            {
                // Each assignment subscribes HandleOutboxItemAdded to the new handler's event.
                m_outboxHandler = value;
                RegisterEvents();
            }
        }
        public bool Initialized
        {
            // Only the meeting manager is checked; the outbox handler and error publisher are not.
            get { return m_meetingManager != null; }
        }

        /// <summary>
        /// Seconds RunPolling sleeps before it enqueues a poll.
        /// </summary>
        int m_timeToWaitForPolling = 5;
        #endregion

        #region Constructor
        internal OutboxManager():base()
        {
            // Without the add-in manager nothing is wired until Initialize is called explicitly.
            if (_am != null)
                Initialize();
        }
        #endregion

        #region Internal Methods
        internal void Initialize()
        {
            // The thread's cultures are the fallback; the add-in manager's cultures override them
            // when it exists.
            CultureInfo cultureToSet = Thread.CurrentThread.CurrentCulture;
            CultureInfo uiCultureToSet = Thread.CurrentThread.CurrentUICulture;
            if (_am != null)
            {
                cultureToSet = _am.CurrentCulture;
                uiCultureToSet = _am.CurrentUICulture;
            }
            
            MeetingManagerInstance = ABClientAPI.MeetingManager;
            // Assigned through the property rather than the field so that RegisterEvents runs.
            OutboxHandlerInstance = OutboxHandlerFactory.CreateOutboxHandler(cultureToSet, uiCultureToSet);
            ErrorPublisherInstance = SelraNia.Client.API.Factories.ErrorPublisherFactory.CreateErrorPublisher();
        }
        #endregion
        #region Private Methods
        void RegisterEvents()
        {
            m_outboxHandler.OutboxItemAdded += new EventHandler<OutboxEventArgs>(HandleOutboxItemAdded);
        }

        void PublishMeeting(long docID)
        {
            Log.ClientLog.Info(string.Format("Publishing meeting (DocID = {0}).", docID));
            bool shouldRetry = true;
            int retryCount = 0;
            // The check uses the value before the increment: 0 to 4 pass, the sixth check (5 < 5)
            // fails.
            while (shouldRetry && retryCount++ < m_retriesCount)   //Till server connected
            {
                PublishMeetingData publishMeetingData = null;
                try
                {
                     // Fetched inside the try, so if GetMeeting throws, HandlePublishError
                     // receives null meeting data.
                     publishMeetingData = m_outboxHandler.GetMeeting(docID);

                     //Wait for SA connection
                     WaitForSAToConnect();
                     // The wait only ends the Connecting state; any other non-Connected status
                     // throws here.
                     if (AddInManager.Instance.Proxy.ServerAvailabilityStatusAndError.Status != ConnectionStatus.Connected)
                         throw new Exception(SAExceptionMessage);

                    string targetFolderEntryID = m_meetingManager.GetMeetingFolder(publishMeetingData);
                    PublishMeetingReturnData publishMeetingReturnData = m_meetingManager.PublishMeeting(publishMeetingData);

                    if (publishMeetingReturnData.HasOptimisticLockingMessage)
                    {
                        // Tagging Source makes this exception classify as MeetingUnupdatedDocs,
                        // whose handler returns false, so execution falls through below and the
                        // returned docs are still added to Outlook.
                        Exception optimisticLockingException = new Exception(publishMeetingReturnData.OptimisticLockingMessage);
                        optimisticLockingException.Source = UnupdatedDocsExceptionString;
                        if (HandlePublishError(docID, optimisticLockingException, publishMeetingData, retryCount))
                        {
                            shouldRetry = true;
                            // Continue re-tests the loop condition, which consumes one attempt.
                            continue;
                        }
                    }
                    shouldRetry = false;
                    Log.ClientLog.Info(string.Format("Meeting published successfuly (DocID = {0}).", docID));
                    // This call is inside the try, so an exception from it is classified too and
                    // can repeat the whole publish.
                    AddItemsToOutlook(publishMeetingData.UserID, publishMeetingReturnData.UpdatedDocs, targetFolderEntryID);
                }
                catch (Exception e)
                {
                    shouldRetry = HandlePublishError(docID, e, publishMeetingData, retryCount);
                }
            }
            // Runs after success, after a refused retry and after all five attempts are used up.
            m_outboxHandler.Remove(docID,DocTypeEnum.Meeting);
        }

        protected virtual void WaitForSAToConnect()
        {
            // Checks once per second with no time limit and returns on any status other than
            // Connecting.
            while (AddInManager.Instance.Proxy.ServerAvailabilityStatusAndError.Status == ConnectionStatus.Connecting)
                Thread.Sleep(1000);
        }

        /// <summary>
        /// Only the first doc of each data set is examined. Docs in the recycle folder and docs
        /// reported as locally trashed are skipped. A doc that is not stored locally gets a create
        /// queued in the target folder; a stored one gets an update queued with its timestamp.
        /// </summary>
        protected virtual void AddItemsToOutlook(long userID, List<CDocDataSet> list, string targetFolder)
        {
            if (list == null)
                return;

            foreach (CDocDataSet docDataSet in list)
            {
                if (docDataSet.Docs[0].FolderID != FolderConstants.RECYCLE_FOLDER)
                {
                    bool docIsTrash = false;
                    bool isStoredLocally = _am.MailItemsManager.IsDocumentStoredLocally(userID, docDataSet.Docs[0].DocID, ref docIsTrash);

                    if (!docIsTrash)
                    {
                        if (!isStoredLocally)
                        {
                            //Create Mail Item
                            _am.MailItemsManager.EnqueueCreateMailItemFromDS(userID, docDataSet, docDataSet.Docs[0].DocID, true, targetFolder, false);
                        }
                        else
                        {
                            //Sync Mail Item (that was stored locally in trash and came out of the trash)
                            _am.MailItemsManager.EnqueueUpdateMailItem(userID, docDataSet, docDataSet.Docs[0].DocID, docDataSet.Docs[0].TStamp, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On the last attempt any retry is overridden to false, although the network and file-lock
        /// handlers have already slept. For example, a network error on attempt 5 still sleeps,
        /// then returns false.
        /// </summary>
        protected virtual bool HandlePublishError(long docID, Exception e, PublishMeetingData publishMeetingData, int retryIndex)
        {
            ErrorType errorType = GetPublishErrorType(e);
            bool shouldRetry = false;
            switch (errorType)
            {
                case ErrorType.Other:
                    shouldRetry = HandleGeneralException(docID, publishMeetingData, e);
                    break;
                case ErrorType.MeetingUnupdatedDocs:
                    shouldRetry = HandleMeetingUnupdatedDocsException(docID, publishMeetingData, e);
                    break;
                case ErrorType.Network:
                    shouldRetry = HandleNetworkException(docID, publishMeetingData, e);
                    break;
                case ErrorType.FileLock:
                    shouldRetry = HandleFileLockException(e);
                    break;
                default:
                    break;
            }
            if (shouldRetry && retryIndex == m_retriesCount)
                shouldRetry = false;

            return shouldRetry;
        }

        protected virtual void RunPolling()
        {
            // Without the add-in manager there is no polling manager to enqueue on.
            if (_am == null)
            {
                Log.ClientLog.Debug("Validation error on 'RunPolling'. AddInManager IS NULL");
                return;
            }
            try
            {
                // Sleeps on the calling thread; any exception from the sleep or the enqueue is
                // swallowed.
                Thread.Sleep(m_timeToWaitForPolling * 1000);
                _am.PollingManager.EnqueuePolling(false);
            }
            catch { }            
        }
        #region HandlePublishException Methods

        bool HandleGeneralException(long docID, PublishMeetingData meetingData, Exception e)
        {
            Log.ClientLog.Error(string.Format("Error when publishing meeting (DocID = {0})", docID), e);
            return false;
        }

        bool HandleMeetingUnupdatedDocsException(long docID, PublishMeetingData meetingData, Exception e)
        {
            Log.ClientLog.Info(string.Format("Meeting unupdated docs when publishing meeting (DocID = {0}).", docID), e);
            return false;
        }

        bool HandleNetworkException(long docID, PublishMeetingData meetingData, Exception e)
        {
            Log.ClientLog.Error(string.Format("Network error when publishing meeting ({0}).", e.Message));
            // Clears the meeting manager's WS list, then sleeps for the configured number of
            // seconds (converted to milliseconds) before the retry.
            m_meetingManager.ClearWSList();
            m_meetingManager.Sleep(Convert.ToInt32(((IClientAPI)AddInManager.Instance.Proxy).ABSettings.Data.TimeToWaitOnNetworkError) * 1000);
            return true;
        }

        bool HandleFileLockException(Exception e)
        {
            Log.ClientLog.Error(string.Format("File lock error when publishing meeting ({0}). Sleeping and retrying", e.Message));
            // Sleeps for the configured file-lock wait in seconds, converted to milliseconds.
            m_meetingManager.Sleep(Convert.ToInt32(((IClientAPI)AddInManager.Instance.Proxy).ABSettings.Data.TimeToWaitOnFileLock) * 1000);
            return true;
        }
        public enum ErrorType { Network, FileLock, MeetingUnupdatedDocs, Other }
        #endregion
        ErrorType GetPublishErrorType(Exception e)
        {
            // Checked first: an InvalidOperationException from System.Xml that wraps an
            // IOException counts as a file lock.
            if (e is InvalidOperationException && e.Source == "System.Xml" && e.InnerException is IOException)
                return ErrorType.FileLock;

            if ((e.Source == "SelraNia.Client.Web" && e.Message == "Web Proxy Failed to discover SelraNia server") || e.Message == SAExceptionMessage)
                return ErrorType.Network;


            // Only name-resolution and timeout failures count as network errors; other
            // WebException statuses fall through to Other and are not retried.
            if ((e is WebException) && (e.Source == "System"))
                if ((e as WebException).Status == WebExceptionStatus.NameResolutionFailure || (e as WebException).Status == WebExceptionStatus.Timeout)
                    return ErrorType.Network;

            if (e.Source == UnupdatedDocsExceptionString)
                return ErrorType.MeetingUnupdatedDocs;
            
            return ErrorType.Other;
        }
        #endregion

        #region EventHandlers
        private void HandleOutboxItemAdded(object sender, SelraNia.Client.Common.Outbox.OutboxEventArgs e)
        {
            // Only meetings are handled. Publishing runs synchronously inside the event, so its
            // sleeps and retries block the thread that raised it.
            DocTypeEnum type = e.DocType;
            switch (type)
            {
                case DocTypeEnum.Meeting:
                    PublishMeeting(e.DocID);
                    break;
                default:
                    break;
            }
        }
        #endregion
        protected override void ReleaseUnmanagedResources()
        {
        }

    }
}
