/*
 * Serves entity requests for the client process. Each public method either forwards a document
 * operation to EntityExecutorHelper or another service, or opens a window on the UI thread through
 * the static invoker. Most synchronous server calls read
 * ConnectionHelper.ClientConnectionModeStatus, set the culture, call the helper, and route
 * SoapException and WebException to the base handlers; when not online they call
 * ThrowCommandUnavailableWhileOfflineException. The Async variants queue the same work on the
 * thread pool, run EnsureConnectivity first, and report the outcome, error included, through a
 * callback from a finally block. Invoker must be set before Publish or any window method, since
 * they dereference it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Services;
using SelraNia.Client.Common;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Offline;
using SelraNia.Client.Common.Interfaces.IpcProcess.Entity;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.View.Dialogs;
using SelraNia.Client.Process.Services;
using SelraNia.Client.Process.Helpers;
using SelraNia.Client.Process.Helpers.Executor;
using SelraNia.Client.Process.Helpers.Queue;
using SelraNia.Client.Common.Commands;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Client.Web;
using SelraNia.Common.Excel;
using SelraNia.Common.Logging;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;
using SelraNia.Client.Common.Interfaces.ClientProxy.Commands;
using SelraNia.Common.Entities.Objects;
using SelraNia.Common.DataSets;
using SelraNia.Common.BestPractice;
using SelraNia.Client.View.Forms;
using SelraNia.Client.View;
using SelraNia.Shared.Resources;
using SelraNia.Common.Entities.Objects.Appointment;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.Meeting;
using OneWayAttribute = System.Runtime.Remoting.Messaging.OneWayAttribute;
using ConnectionHelper = SelraNia.Client.Process.Helpers.ConnectionHelper;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Process.RemoteObjects
{
    /// <summary>
    /// Shares one static invoker across all instances and keeps a reference to the last
    /// best-practice editor it opened. Apart from a readonly flag, no other state survives between
    /// calls, so the server methods can be called from any thread in any order.
    /// </summary>
    public class EntityHandler : BaseHandler, IEntityHandler
    {
        /// <summary>
        /// Target used to move window creation and Publish onto the thread that owns it. Invoke
        /// waits for the delegate's return value, while BeginInvoke only queues the call and
        /// returns at once. The field is static, so the value set through Invoker is shared by
        /// every EntityHandler instance.
        /// </summary>
        private static ISynchronizeInvoke invoker;
        /// <summary>
        /// Signature shared by OpenByDocID and RespondByDocID, so one delegate type can wrap either
        /// of them when they are passed to invoker with a boxed argument array.
        /// </summary>
        private delegate IntPtr OpenByDocIDDelegate(long userID, long docID);
        /// <summary>
        /// Wraps EntityExecutorHelper.Publish so Publish can hand it to invoker together with an
        /// object array holding the account ID and the meeting data.
        /// </summary>
        private delegate void DocumentPublish(long accountID, PublishMeetingData documentData);

        /// <summary>
        /// Set by ProcessBestPracticeOpen each time it runs, so the field only ever holds the most
        /// recently opened best-practice editor form.
        /// </summary>
        private BestPracticeEditorForm bestPracticeForm;

        /// <summary>
        /// Readonly and initialised to true at its declaration. The constructor and every other
        /// member leave it unchanged, so ThrowCommandUnavailableWhileOfflineException throws on
        /// each call as written.
        /// </summary>
        private readonly bool m_throwOfflineModeExceptions = true;

        /// <summary>
        /// Does no setup of its own. The invoker is configured separately through the static
        /// Invoker setter.
        /// </summary>
        public EntityHandler()
        {
        }

        /// <summary>
        /// Write-only: with no getter, outside code can replace the shared invoker but cannot read
        /// it back. It must be assigned before Publish or any window method runs, because those
        /// call Invoke or BeginInvoke on it without a null check.
        /// </summary>
        public static ISynchronizeInvoke Invoker
        {
            set { invoker = value; }
        }

        /// <summary>
        /// Runs on the invoker's thread. The timer covers only the culture setup and
        /// CDocManager.Instance.Open, and its elapsed text is written at debug level before the
        /// window handle is returned to Open.
        /// </summary>
        private IntPtr OpenByDocID(long userID, long docID)
        {
            LoggingTimer timer = new LoggingTimer();
            SelraNiaIpcProcess.SetCultureInfo();
            IntPtr retVal = CDocManager.Instance.Open(userID, docID);
            Log.ClientLog.Debug(timer.End("====== OpenByDocID finished"));
            return retVal;
        }

        private delegate IntPtr OpenByCDocDelegateWithCaption(long userID, CDocDataSet cDoc, string caption);

        /// <summary>
        /// Runs on the invoker's thread and is reached through DuplicateQD. It asks
        /// EntityFormActionsHelper for a copy of the document, shows that copy in a non-modal
        /// DuplicateDialog, and returns the dialog's window handle.
        /// </summary>
        private IntPtr duplicateQD(long userID, CDocDataSet data)
        {
            SelraNiaIpcProcess.SetCultureInfo();

            CDocDataSet duplicateData = EntityFormActionsHelper.Instance.Duplicate(userID, data);
            // A null copy means nothing was produced. The method then returns IntPtr.Zero and
            // shows no dialog, and DuplicateQD passes that zero back unchanged when it used
            // Invoke.
            if (duplicateData == null)
            {
                return IntPtr.Zero;
            }

            // Linear progress flow items open the dialog in the variant selected by the second flag.
            bool isKD = data.FlowType == FlowType.LinearProgress;

            // The dialog receives both the source data and the duplicate. Because Show() does not
            // block, the handle below is returned while the dialog is still open.
            DuplicateDialog dlg = new DuplicateDialog(false, isKD);
            dlg.DataBind(userID, data, duplicateData);
            dlg.Show();

            return dlg.Handle;
        }

        private delegate IntPtr OpenByCDocDelegate(long userID, CDocDataSet cDoc);

        /// <summary>
        /// OpenByCDoc, EditByCDoc and RespondByCDoc share the OpenByCDocDelegate signature, so the
        /// public Open, Edit and Respond methods can marshal any of them the same way. Each one
        /// sets the culture on the invoker's thread before calling CDocManager.
        /// </summary>
        private IntPtr OpenByCDoc(long userID, CDocDataSet cDoc)
        {
            SelraNiaIpcProcess.SetCultureInfo();
            return CDocManager.Instance.Open(userID, cDoc);
        }

        /// <summary>
        /// Reached through the public Edit method. It returns whatever handle
        /// CDocManager.Instance.Edit gives for the supplied data set.
        /// </summary>
        private IntPtr EditByCDoc(long userID, CDocDataSet cDoc)
        {
            SelraNiaIpcProcess.SetCultureInfo();
            return CDocManager.Instance.Edit(userID, cDoc);
        }

        /// <summary>
        /// Reached through Respond(long, CDocDataSet). It takes the already loaded data set rather
        /// than an ID.
        /// </summary>
        private IntPtr RespondByCDoc(long userID, CDocDataSet cDoc)
        {
            SelraNiaIpcProcess.SetCultureInfo();
            return CDocManager.Instance.Respond(userID, cDoc);
        }

        /// <summary>
        /// Same as RespondByCDoc, except that the item is identified by its ID. Respond(long, long)
        /// wraps it in OpenByDocIDDelegate.
        /// </summary>
        private IntPtr RespondByDocID(long userID, long docId)
        {
            SelraNiaIpcProcess.SetCultureInfo();
            return CDocManager.Instance.Respond(userID, docId);
        }

        /// <summary>
        /// Used in every offline branch. With the flag set, this throws ClientOffline, so the
        /// caller gets an exception instead of a default value.
        /// </summary>
        private void ThrowCommandUnavailableWhileOfflineException()
        {
            // When the flag is false the method returns normally, and callers then fall through to
            // their own default value or offline queueing.
            if (m_throwOfflineModeExceptions)
            {
                throw CommandUnavailableException.Create(CommandUnavailableReason.ClientOffline);
            }
        }

        /// <summary>
        /// On a timeout, a request that carries embedded attachments raises IpcUnavailableException
        /// with ServerTimeoutWithAttachments instead of going through the base handling. This lets the caller
        /// treat the server as still reachable. Every other status, and any timeout without
        /// embedded attachments or without a CDocDataSet array, falls through to the base handler.
        /// </summary>
        protected override void HandleWebException(WebException webEx, object[] docs)
        {
            // if the cloud server did not answered in time and we have embedded attachments, 
            // we throw a different kind of exception so the caller will catch it and set the server as available again
            if (webEx.Status == WebExceptionStatus.Timeout)
            {
                // Array covariance lets a CDocDataSet[] travel as object[] and still match this
                // test. Null, or an array of another element type such as the
                // CalendarReferenceItem[] sent by UpdateDocsScheduling, fails it and goes to the
                // base handler.
                if (docs is CDocDataSet[])
                {
                    if (CDocDataSet.HasEmbeddedAttahment((CDocDataSet[])docs))
                    {
                        // The original WebException is logged here because it is not passed to the
                        // IpcUnavailableException that replaces it; only the reason value is.
                        Log.ClientLog.Debug(string.Format(@"WebException occured, status = {0}", webEx.Status.ToString()), webEx);
                        throw IpcUnavailableException.Create(IpcUnavailableReason.ServerTimeoutWithAttachments);
                    }
                }
            }
            // Reached for every status other than Timeout, and for timeouts that did not match the
            // tests above. Whether the exception is rethrown or translated is decided in
            // BaseHandler.
            base.HandleWebException(webEx, docs);
        }

        #region IEntityHandler: Methods

        #region :: Publishing methods ::
        /// <summary>
        /// Starts a meeting publish and gives the caller an operation GUID for tracking it. The
        /// same GUID is later used with GetDocumentPublishOperationInfo and the two refresh
        /// notifications at the end of the class.
        /// </summary>
        public void Publish(long accountID, PublishMeetingData documentData, out string operationGuid)
        {
            // Assigned first because an out parameter must be set on every path, including the
            // early return where no operation starts.
            operationGuid = null;

            // Every non-Online mode leaves here. If the offline helper does not throw, the caller
            // gets null as operationGuid and nothing is published.
            if (ConnectionHelper.ClientConnectionModeStatus != ClientConnectionMode.Online)
            {
                ThrowCommandUnavailableWhileOfflineException();
                return;
            }

            // The GUID is written into documentData before the publish runs, so the published data
            // and the caller's out value carry the same key.
            operationGuid = System.Guid.NewGuid().ToString();
            documentData.OperationGuid = operationGuid;

            try
            {
                // Invoke runs EntityExecutorHelper.Publish on the invoker's thread and blocks
                // until it returns.
                invoker.Invoke(new DocumentPublish(EntityExecutorHelper.Publish), new object[] { accountID, documentData });
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed invoking Publish document in proxy", ex);
                // If Invoke throws, the error is logged and the same publish is queued with
                // BeginInvoke without waiting for it. An exception from BeginInvoke itself
                // propagates to the caller, and operationGuid is already set at that point.
                invoker.BeginInvoke(new DocumentPublish(EntityExecutorHelper.Publish), new object[] { accountID, documentData });
            }
        }
        #endregion

        public EntityNameDataSet UpdateDetailsTimestamps(long accountID, EntityNameDataSet entities)
        {
            // Starts as the caller's set, so that set is returned when the helper does not run.
            // There is no try block, so SOAP and web errors from the helper propagate without
            // passing through the handlers.
            EntityNameDataSet returnSet = entities;
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                SetCurrentCulture();
                returnSet = EntityExecutorHelper.UpdateDetailsTimestamps(accountID, entities);
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return returnSet;
        }

        public void DetachFromDocument(long accountID, string documentGuid, List<string> guids)
        {
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    EntityExecutorHelper.DetachFromDocument(accountID, documentGuid, guids);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    // Null is passed because this call has no document set to inspect, so a
                    // timeout always goes to the base handler.
                    HandleWebException(webEx, null);
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
        }

        public void AddDocumentAttachment(long accountID, string docGuid, string fullFileName, bool isDocumentEmbeddedAttachment, byte[] bytes)
        {
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    EntityExecutorHelper.AddDocumentAttachment(accountID, docGuid, fullFileName, isDocumentEmbeddedAttachment, bytes);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    // No CDocDataSet array is passed, so the attachment-timeout branch of
                    // HandleWebException does not apply to this upload, even when the
                    // isDocumentEmbeddedAttachment flag is set.
                    HandleWebException(webEx, null);
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
        }

        /// <summary>
        /// When offline, this returns Offline instead of throwing, so callers see "not
        /// allowed" instead of an offline error.
        /// </summary>
        public PublushPermissionsReturnData HasPermissionsToPublish(long accountID, string docGuid, long docType)
        {
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    return EntityExecutorHelper.HasPermissionsToPublish(accountID, docGuid, docType);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, null);
                }
            }
            // Also reached when an online call fails and the Soap or Web handler returns without
            // throwing. Both paths give the same Offline result, with empty strings, false and 0.
            return new PublushPermissionsReturnData(PublushPermissionsResult.Offline, String.Empty, false, 0, String.Empty);

        }

        /// <summary>
        /// Sends a document with its item list and optional file bytes. On a timeout the document
        /// itself is handed to HandleWebException, so embedded attachments in it select the
        /// attachment-timeout exception.
        /// </summary>
        public CDocDataSet PublishDocument(long accountID, CDocDataSet doc, List<string> currentDocumentItems, string fullFileName, bool isDocumentEmbeddedAttachment, byte[] bytes, DocSubTypeEnum docSubType)
        {
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    return EntityExecutorHelper.PublishDocument(accountID, doc, currentDocumentItems, fullFileName, isDocumentEmbeddedAttachment, bytes, docSubType);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, new CDocDataSet[] { doc });
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            // Null means no published document came back. This is reached only when the helper did
            // not return a value and neither the handlers nor the offline helper threw.
            return null;
        }

        /// <summary>
        /// Overload that takes all publish settings in one DocumentPublishData object. Its mode
        /// check, error handling and null default match the overload above.
        /// </summary>
        public CDocDataSet PublishDocument(CDocDataSet doc, DocumentPublishData publishData)
        {
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    return EntityExecutorHelper.PublishDocument(doc, publishData);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, new CDocDataSet[] { doc });
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return null;
        }

        public CDocDataSet[] CreateDoc(long accountID, CDocDataSet dsDoc)
        {
            // The default result is the caller's own document in a one-element array. It is
            // returned unchanged when the server is not reached and no exception is raised.
            CDocDataSet[] cdoc = new CDocDataSet[] { dsDoc };

            // The mode is read once so that the online check and the Offline check below
            // see the same state.
            ClientConnectionMode mode = ConnectionHelper.ClientConnectionModeStatus;
            if (mode == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    // Null sits in the progress position. CreateDocAsync passes its
                    // ProgressNotifierDetails there instead.
                    cdoc = EntityExecutorHelper.CreateDoc(accountID, dsDoc, null);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, new CDocDataSet[] { dsDoc });
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
                // the client is working offline
                if (mode == ClientConnectionMode.Offline)
                {
                    // Offline mode, as distinct from the other non-online modes, queues the
                    // document twice: as an update in the inbox queue and as a create command in
                    // the outbox queue. The returned array still holds the unchanged input.
                    InboxQueueHelper.EnqueueUpdateCommand(accountID, dsDoc);
                    OutboxQueueHelper.EnqueueCreateDocCommand(accountID, dsDoc);
                }
            }
            return cdoc;
        }

        /// <summary>
        /// [OneWay] lets a remoting caller return without waiting. Results and errors therefore
        /// reach it only through progressDetails.RequestCompleted, never through a return value or
        /// a thrown exception.
        /// </summary>
        [OneWay]
        public void CreateDocAsync(long accountID, CDocDataSet dsDoc, ProgressNotifierDetails progressDetails)
        {
            // The work runs on a thread-pool thread. Culture is a per-thread setting, so
            // SetCurrentCulture is called on this thread rather than relying on the caller's.
            ThreadPool.QueueUserWorkItem(delegate
            {
                SetCurrentCulture();
                Exception error = null;
                CDocDataSet cDoc = null;
                try
                {
                    // EnsureConnectivity sits inside the outer try, so any exception it raises
                    // skips the server call and is delivered as the callback's error.
                    EnsureConnectivity();

                    try
                    {
                        // Only the first document of the returned array is reported. An empty
                        // array raises IndexOutOfRangeException, which the outer catch delivers as
                        // the error.
                        cDoc = EntityExecutorHelper.CreateDoc(accountID, dsDoc, progressDetails)[0];
                    }
                    catch (SoapException soapEx)
                    {
                        // Exceptions rethrown by the Soap and Web handlers land in the outer catch
                        // and become the callback's error. If a handler returns instead, the
                        // callback gets a null error together with a null document.
                        HandleSoapException(soapEx);
                    }
                    catch (WebException webEx)
                    {
                        HandleWebException(webEx, new CDocDataSet[] { dsDoc });
                    }
                }
                catch (Exception e)
                {
                    // The document is cleared so the callback is never given a document together
                    // with an error.
                    error = e;
                    cDoc = null;
                }
                finally
                {
                    // Runs on success and failure alike. When no callback is registered, the
                    // outcome is discarded.
                    if (progressDetails.RequestCompleted != null)
                    {
                        progressDetails.RequestCompleted(new AsyncResult(error, cDoc, progressDetails.RebindDataRequired, progressDetails.CloseWhenFinish));
                    }
                }
            });
        }

        public CDocDataSet[] CompleteTasks(long accountID, long taskID, TaskComplete[] completeParams)
        {
            // Loads the task from the client cache and delegates to the array overload, so the
            // lock check, offline handling and result shape are the same as there.
            CDocDataSet cDoc = CacheHelper<CDocDataSet>.GetEntity(accountID, taskID, false);

            return CompleteTasks(accountID, new CDocDataSet[] { cDoc }, completeParams);
        }

        /// <summary>
        /// Completing a task. The tasks contains the details of the response to respond to the task.
        /// The completeParams are optional and respond to workflows with TaskComplete entities.  
        /// </summary>
        /// <param name="accountID"></param>
        /// <param name="tasks"></param>
        /// <param name="completeParams"></param>
        /// <returns></returns>
        public CDocDataSet[] CompleteTasks(long accountID, CDocDataSet[] tasks, TaskComplete[] completeParams)
        {
            // Starts as the input tasks, so when the server is not reached and nothing throws, the
            // caller gets its own tasks back.
            CDocDataSet[] cDocsResult = tasks;
            // Read once and reused in the else branch, which decides whether the Offline queue is
            // used.
            ClientConnectionMode mode = ConnectionHelper.ClientConnectionModeStatus;

            if (mode == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    // Every task is checked before anything is sent. One locked task rejects the
                    // whole batch with UNIQUE_LOCKING, and none of the tasks are
                    // completed.
                    foreach (CDocDataSet task in tasks)
                    {
                        long viewingUserID;
                        if (BaseForm.IsLockedItem(task, null, out viewingUserID))
                        {
                            // LogicException is neither a SoapException nor a WebException, so it
                            // skips both catches below and reaches the caller unchanged.
                            throw new LogicException(Messages.Errors.LockedItem, ServerErrorCodes.UNIQUE_LOCKING);
                        }
                    }
                    // Reached only after every task passed the lock check. Null fills the progress
                    // position that CompleteTasksAsync fills with its details.
                    cDocsResult = EntityExecutorHelper.CompleteTasks(accountID, tasks, completeParams, null);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    // The tasks are passed so HandleWebException can check them for embedded
                    // attachments on a timeout.
                    HandleWebException(webEx, tasks);
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
                // the client is working offline
                if (mode == ClientConnectionMode.Offline)
                {
                    // Offline mode queues one freeze-complete command carrying all the tasks and
                    // their parameters.
                    OutboxQueueHelper.EnqueueFreezeCompleteCommand(accountID, tasks, completeParams);
                }
            }
            return cDocsResult;
        }

        /// <summary>
        /// Thread-pool counterpart of CompleteTasks. EnsureConnectivity replaces the mode check and
        /// there is no offline queue; every task is lock-checked, and the first returned document
        /// is reported.
        /// </summary>
        public void CompleteTasksAsync(long accountID, CDocDataSet[] tasks, TaskComplete[] completeParams, ProgressNotifierDetails progressDetails)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                SetCurrentCulture();
                Exception error = null;
                CDocDataSet cDoc = null;
                try
                {
                    EnsureConnectivity();

                    try
                    {
                        SetCurrentCulture();
                        foreach (CDocDataSet task in tasks)
                        {
                            long viewingUserID;
                            if (BaseForm.IsLockedItem(task, null, out viewingUserID))
                            {
                                throw new LogicException(Messages.Errors.LockedItem, ServerErrorCodes.UNIQUE_LOCKING);
                            }
                        }
                        cDoc = EntityExecutorHelper.CompleteTasks(accountID, tasks, completeParams, progressDetails)[0];
                    }
                    catch (SoapException soapEx)
                    {
                        HandleSoapException(soapEx);
                    }
                    catch (WebException webEx)
                    {
                        HandleWebException(webEx, tasks);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                    cDoc = null;
                }
                finally
                {
                    if (progressDetails.RequestCompleted != null)
                    {
                        AsyncResult ret = new AsyncResult(error, cDoc, progressDetails.RebindDataRequired, progressDetails.CloseWhenFinish);
                        // Among the async methods here, only this one copies progressDetails.State
                        // into the result, so the completion handler receives the caller's state
                        // object back.
                        ret.State = progressDetails.State;
                        progressDetails.RequestCompleted(ret);
                    }
                }
            });
        }

        /// <summary>
        /// Uses the same all-or-nothing lock check as CompleteTasks, but a non-online mode has no
        /// queue fallback. Only the offline helper runs there, and the input tasks are the default
        /// result.
        /// </summary>
        public CDocDataSet[] ForwardTasks(long accountID, CDocDataSet[] tasks, TaskForward[] forwardParams)
        {
            CDocDataSet[] cDocsResult = tasks;
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    foreach (CDocDataSet task in tasks)
                    {
                        long viewingUserID;
                        if (BaseForm.IsLockedItem(task, null, out viewingUserID))
                        {
                            throw new LogicException(Messages.Errors.LockedItem, ServerErrorCodes.UNIQUE_LOCKING);
                        }
                    }
                    cDocsResult = EntityExecutorHelper.ForwardTasks(accountID, tasks, forwardParams, null);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, tasks);
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return cDocsResult;
        }

        /// <summary>
        /// Follows CompleteTasksAsync without the State copy. A locked task, a connectivity failure
        /// or a rethrown server error all reach the callback as its error.
        /// </summary>
        public void ForwardTasksAsync(long accountID, CDocDataSet[] tasks, TaskForward[] forwardParams, ProgressNotifierDetails progressDetails)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                SetCurrentCulture();
                Exception error = null;
                CDocDataSet cDoc = null;
                try
                {
                    EnsureConnectivity();

                    try
                    {
                        SetCurrentCulture();
                        foreach (CDocDataSet task in tasks)
                        {
                            long viewingUserID;
                            if (BaseForm.IsLockedItem(task, null, out viewingUserID))
                            {
                                throw new LogicException(Messages.Errors.LockedItem, ServerErrorCodes.UNIQUE_LOCKING);
                            }
                        }
                        cDoc = EntityExecutorHelper.ForwardTasks(accountID, tasks, forwardParams, progressDetails)[0];
                    }
                    catch (SoapException soapEx)
                    {
                        HandleSoapException(soapEx);
                    }
                    catch (WebException webEx)
                    {
                        HandleWebException(webEx, tasks);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                    cDoc = null;
                }
                finally
                {
                    if (progressDetails.RequestCompleted != null)
                    {
                        progressDetails.RequestCompleted(new AsyncResult(error, cDoc, progressDetails.RebindDataRequired, progressDetails.CloseWhenFinish));
                    }
                }
            });
        }

        /// <summary>
        /// Mirrors ForwardTasks with TaskReject parameters. Every task must be unlocked before the
        /// server is called, and non-online modes only reach the offline helper.
        /// </summary>
        public CDocDataSet[] RejectTasks(long accountID, CDocDataSet[] tasks, TaskReject[] rejectParams)
        {
            CDocDataSet[] cDocsResult = tasks;
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    foreach (CDocDataSet task in tasks)
                    {
                        long viewingUserID;
                        if (BaseForm.IsLockedItem(task, null, out viewingUserID))
                        {
                            throw new LogicException(Messages.Errors.LockedItem, ServerErrorCodes.UNIQUE_LOCKING);
                        }
                    }
                    cDocsResult = EntityExecutorHelper.RejectTasks(accountID, tasks, rejectParams, null);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, tasks);
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return cDocsResult;
        }

        /// <summary>
        /// Thread-pool form of RejectTasks. Only the first returned document goes to
        /// RequestCompleted.
        /// </summary>
        public void RejectTasksAsync(long accountID, CDocDataSet[] tasks, TaskReject[] rejectParams, ProgressNotifierDetails progressDetails)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                SetCurrentCulture();
                Exception error = null;
                CDocDataSet cDoc = null;
                try
                {
                    EnsureConnectivity();

                    try
                    {
                        SetCurrentCulture();
                        foreach (CDocDataSet task in tasks)
                        {
                            long viewingUserID;
                            if (BaseForm.IsLockedItem(task, null, out viewingUserID))
                            {
                                throw new LogicException(Messages.Errors.LockedItem, ServerErrorCodes.UNIQUE_LOCKING);
                            }
                        }
                        cDoc = EntityExecutorHelper.RejectTasks(accountID, tasks, rejectParams, progressDetails)[0];
                    }
                    catch (SoapException soapEx)
                    {
                        HandleSoapException(soapEx);
                    }
                    catch (WebException webEx)
                    {
                        HandleWebException(webEx, tasks);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                    cDoc = null;
                }
                finally
                {
                    if (progressDetails.RequestCompleted != null)
                    {
                        progressDetails.RequestCompleted(new AsyncResult(error, cDoc, progressDetails.RebindDataRequired, progressDetails.CloseWhenFinish));
                    }
                }
            });
        }

        public CDocDataSet[] ReopenTasks(long accountID, CDocDataSet[] docs, TaskReopen[] reopenParams)
        {
            // Unlike the other task methods, the default here is null rather than the input, so a
            // skipped or handled call returns null instead of the caller's documents.
            CDocDataSet[] cDocsResult = null;
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    foreach (CDocDataSet doc in docs)
                    {
                        long viewingUserID;
                        if (BaseForm.IsLockedItem(doc, null, out viewingUserID))
                        {
                            throw new LogicException(Messages.Errors.LockedItem, ServerErrorCodes.UNIQUE_LOCKING);
                        }
                    }
                    cDocsResult = EntityExecutorHelper.ReopenTasks(accountID, docs, reopenParams, null);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, docs);
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return cDocsResult;
        }

        /// <summary>
        /// Thread-pool form of ReopenTasks, with the same per-document lock check before the server
        /// call.
        /// </summary>
        public void ReopenTasksAsync(long accountID, CDocDataSet[] docs, TaskReopen[] reopenParams, ProgressNotifierDetails progressDetails)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                SetCurrentCulture();
                Exception error = null;
                CDocDataSet cDoc = null;
                try
                {
                    EnsureConnectivity();

                    try
                    {
                        SetCurrentCulture();
                        foreach (CDocDataSet doc in docs)
                        {
                            long viewingUserID;
                            if (BaseForm.IsLockedItem(doc, null, out viewingUserID))
                            {
                                throw new LogicException(Messages.Errors.LockedItem, ServerErrorCodes.UNIQUE_LOCKING);
                            }
                        }
                        cDoc = EntityExecutorHelper.ReopenTasks(accountID, docs, reopenParams, progressDetails)[0];
                    }
                    catch (SoapException soapEx)
                    {
                        HandleSoapException(soapEx);
                    }
                    catch (WebException webEx)
                    {
                        HandleWebException(webEx, docs);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                    cDoc = null;
                }
                finally
                {
                    if (progressDetails.RequestCompleted != null)
                    {
                        progressDetails.RequestCompleted(new AsyncResult(error, cDoc, progressDetails.RebindDataRequired, progressDetails.CloseWhenFinish));
                    }
                }
            });
        }
        #endregion

        #region :: Basic CRUD interface methods ::
        /// <summary>
        /// Sends document IDs only, so HandleWebException gets null and never takes the attachment
        /// branch. RestoreFromRecycle below does the same.
        /// </summary>
        public void MoveToRecycle(long accountID, long[] docIDs)
        {
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    EntityExecutorHelper.MoveToRecycle(accountID, docIDs);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, null);
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
        }

        /// <summary>
        /// Same shape as MoveToRecycle. It returns nothing, so success is signalled only by the
        /// absence of an exception.
        /// </summary>
        public void RestoreFromRecycle(long accountID, long[] docIDs)
        {
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    EntityExecutorHelper.RestoreFromRecycle(accountID, docIDs);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, null);
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
        }

        /// <summary>
        /// Get the inline Attachment byte array
        /// </summary>
        /// <param name="accountID">The current User activating the method</param>
        /// <param name="attachID">Requested Attachment ID</param>
        /// <returns>Inline Attachment byte array</returns>
        public byte[] GetAttachmentData(long accountID, long attachID)
        {
            // There is no try block: SOAP and web errors from the helper reach the caller
            // directly, without the base handlers. Null comes back only in a non-online mode where
            // the offline helper did not throw.
            byte[] attachment = null;
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                SetCurrentCulture();
                attachment = EntityExecutorHelper.GetAttachmentData(accountID, attachID, null);

            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return attachment;
        }

        /// <summary>
        /// Reports through AttachmentDownloaded instead of RequestCompleted. That callback receives
        /// the error, the bytes and the same details object.
        /// </summary>
        public void GetAttachmentDataAsync(long accountID, long attachID, AttachmentProgressNotifierDetails progressDetails)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                SetCurrentCulture();
                Exception error = null;
                byte[] attachment = null;
                try
                {
                    EnsureConnectivity();

                    // Helper exceptions are not routed through HandleSoapException or
                    // HandleWebException here. Each of them becomes the error passed to the
                    // callback.
                    attachment = EntityExecutorHelper.GetAttachmentData(accountID, attachID, progressDetails);
                }
                catch (Exception e)
                {
                    // The attachment stays null on failure, because the assignment above never
                    // completed.
                    error = e;
                }
                finally
                {
                    if (progressDetails.AttachmentDownloaded != null)
                    {
                        progressDetails.AttachmentDownloaded(error, attachment, progressDetails);
                    }
                }
            });
        }
        #endregion

        #region :: Get methods ::

        public CDocDataSet[] GetClientDocs(long accountID, long[] docIDs)
        {
            CDocDataSet[] retVal = null;
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                SetCurrentCulture();
                // No exception translation here, unlike GetClientDocsEx below, which routes SOAP
                // and web errors through the handlers.
                retVal = EntityExecutorHelper.GetClientDocs(accountID, docIDs);
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return retVal;
        }

        public CDocDataSet[] GetClientDocsEx(long accountID, string[] references, long[] docIDs)
        {
            // Looks documents up by references and IDs together. Null is returned when the mode is
            // not online or when a handler returns without throwing.
            CDocDataSet[] retVal = null;
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    retVal = EntityExecutorHelper.GetClientDocsEx(accountID, references, docIDs);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, null);
                }

            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return retVal;
        }

        public CDocDataSet[] UpdateDocs(long accountID, CDocDataSet[] cds)
        {
            // Defaults to the caller's documents. The online path returns from inside the try, so
            // this default only reaches the caller after a handled failure or in a non-online
            // mode.
            CDocDataSet[] cdVal = cds;
            ClientConnectionMode mode = ConnectionHelper.ClientConnectionModeStatus;
            if (mode == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    cdVal = EntityExecutorHelper.UpdateDocs(accountID, cds, null);
                    return cdVal;
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, cds);
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
                // the client is working offline
                if (mode == ClientConnectionMode.Offline)
                {
                    // Offline mode queues the whole batch as one outbox update command. The caller
                    // then gets its own documents back unchanged.
                    OutboxQueueHelper.EnqueueUpdateDocsCommand(accountID, cds);
                }
            }
            return cdVal;
        }

        /// <summary>
        /// [OneWay], so a remoting caller does not wait for the update. Only the first updated
        /// document is reported through RequestCompleted.
        /// </summary>
        [OneWay]
        public void UpdateDocsAsync(long accountID, CDocDataSet[] cds, ProgressNotifierDetails progressDetails)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                SetCurrentCulture();
                Exception error = null;
                CDocDataSet ret = null;
                try
                {
                    EnsureConnectivity();

                    try
                    {
                        ret = EntityExecutorHelper.UpdateDocs(accountID, cds, progressDetails)[0];
                    }
                    catch (SoapException soapEx)
                    {
                        HandleSoapException(soapEx);
                    }
                    catch (WebException webEx)
                    {
                        HandleWebException(webEx, cds);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                    ret = null;
                }
                finally
                {
                    if (progressDetails.RequestCompleted != null)
                    {
                        progressDetails.RequestCompleted(new AsyncResult(error, ret, progressDetails.RebindDataRequired, progressDetails.CloseWhenFinish));
                    }
                }
            });
        }

        public CDocDataSet[] UpdateDocsScheduling(long accountID, CalendarReferenceItem[] data)
        {
            // There is no offline branch: in any non-Online mode this returns null without calling
            // ThrowCommandUnavailableWhileOfflineException.
            CDocDataSet[] retVal = null;
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    retVal = EntityExecutorHelper.UpdateDocsSheduling(accountID, data);

                    return retVal;
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    // The data is a CalendarReferenceItem[], which fails the CDocDataSet[] test in
                    // HandleWebException, so a timeout here always goes to the base handler.
                    HandleWebException(webEx, data);
                }
            }
            return retVal;
        }

        public CDocDataSet[] PublishDocs(long accountID, CDocDataSet[] cds)
        {
            // Defaults to the input documents, which are returned unchanged when the mode is not
            // online or when a handler returns without throwing.
            CDocDataSet[] cdVal = cds;
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    cdVal = EntityExecutorHelper.PublishDocs(accountID, cds, null);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, cds);
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return cdVal;
        }

        [OneWay]
        public void PublishDocsAsync(long accountID, CDocDataSet[] cds, ProgressNotifierDetails progressDetails)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                SetCurrentCulture();
                Exception error = null;
                CDocDataSet ret = null;
                try
                {
                    EnsureConnectivity();

                    try
                    {
                        // As in UpdateDocsAsync, the first document of the returned array is the
                        // one handed to the callback.
                        ret = EntityExecutorHelper.PublishDocs(accountID, cds, progressDetails)[0];
                    }
                    catch (SoapException soapEx)
                    {
                        HandleSoapException(soapEx);
                    }
                    catch (WebException webEx)
                    {
                        HandleWebException(webEx, cds);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    if (progressDetails.RequestCompleted != null)
                    {
                        progressDetails.RequestCompleted(new AsyncResult(error, ret, progressDetails.RebindDataRequired, progressDetails.CloseWhenFinish));
                    }
                }
            });
        }

        public InfluencingField GetInfluencingValues(long accountID, InfluencingField values)
        {
            ClientConnectionMode mode = ConnectionHelper.ClientConnectionModeStatus;
            if (mode == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    // Only SoapException is caught here. A WebException propagates to the caller
                    // without passing through HandleWebException.
                    return EntityExecutorHelper.GetInfluencingValues(accountID, values, null);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            // Null covers both a non-online mode whose helper did not throw and a SOAP fault that
            // the handler did not rethrow.
            return null;
        }

        [OneWay]
        public void GetInfluencingValuesAsync(long accountID, InfluencingField values, ProgressNotifierDetails progressDetails)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                SetCurrentCulture();
                Exception error = null;
                try
                {
                    EnsureConnectivity();

                    try
                    {
                        // The helper's return value is discarded. The completion callback below
                        // carries only the error, with a null document.
                        EntityExecutorHelper.GetInfluencingValues(accountID, values, progressDetails);
                    }
                    catch (SoapException soapEx)
                    {
                        HandleSoapException(soapEx);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    if (progressDetails.RequestCompleted != null)
                    {
                        // Null is passed as the document, so the callback can tell success from
                        // failure only through the error.
                        progressDetails.RequestCompleted(new AsyncResult(error, null, progressDetails.RebindDataRequired, progressDetails.CloseWhenFinish));
                    }
                }
            });
        }

        public EntityIDDataSet GetNewestVersionsMTDs(long accountID, EntityIDDataSet exisitingItemsAndTimeStamps)
        {
            // Returns the caller's set unchanged unless the online helper replaces it. Helper
            // exceptions are not translated.
            EntityIDDataSet returnSet = exisitingItemsAndTimeStamps;

            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                SetCurrentCulture();
                returnSet = EntityExecutorHelper.GetNewestVersionsMTDs(accountID, exisitingItemsAndTimeStamps);
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return returnSet;
        }

        public CDocDataSet[] GetNewestMTDs(long accountID, long searchID, EntityIDDataSet results)
        {
            CDocDataSet[] returnSet = null;

            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                SetCurrentCulture();
                // The search ID and result set go straight to the helper. Null is returned when
                // the mode is not online and the offline helper returns.
                returnSet = EntityExecutorHelper.GetNewestMTDs(accountID, searchID, results);
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return returnSet;
        }

        public bool GetIsUserAdmin(long accountID, long docID)
        {
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    // Calls ConsumingService directly rather than EntityExecutorHelper, and no
                    // culture is set before the call.
                    return ConsumingService.GetIsUserAdmin(accountID, docID);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, null);
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            // False is returned both for a non-admin answer and when a handler returns without
            // throwing.
            return false;
        }

        public EntityIDDataSet UpdateTimestamps(long accountID, EntityIDDataSet entities)
        {
            EntityIDDataSet returnSet = entities;
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                SetCurrentCulture();
                // The helper's set replaces the input only in Online mode. Errors are not
                // translated.
                returnSet = EntityExecutorHelper.UpdateTimestamps(accountID, entities);
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return returnSet;
        }

        public EntityNameDataSet UpdateTimestamps(long accountID, EntityNameDataSet entities, bool details)
        {
            EntityNameDataSet returnSet = entities;
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                SetCurrentCulture();
                // The details flag is forwarded to the helper unchanged. Apart from that, this
                // overload behaves like the one above.
                returnSet = EntityExecutorHelper.UpdateTimestamps(accountID, entities, details);
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return returnSet;
        }

        #endregion

        #region Im On It
        public CDocDataSet[] ImOnIt(long accountID, CDocDataSet data)
        {
            // Defaults to the input in a one-element array. A locked item raises LogicException
            // inside the try, which matches neither catch and so reaches the caller directly.
            CDocDataSet[] cDocsResult = new CDocDataSet[] { data };
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                try
                {
                    SetCurrentCulture();
                    long viewingUserID;
                    if (BaseForm.IsLockedItem(data, null, out viewingUserID))
                    {
                        throw new LogicException(Messages.Errors.LockedItem, ServerErrorCodes.UNIQUE_LOCKING);
                    }
                    cDocsResult = EntityExecutorHelper.ImOnIt(accountID, data, null);
                }
                catch (SoapException soapEx)
                {
                    HandleSoapException(soapEx);
                }
                catch (WebException webEx)
                {
                    HandleWebException(webEx, new CDocDataSet[] { data });
                }
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return cDocsResult;
        }

        public void ImOnItAsync(long accountID, CDocDataSet data, ProgressNotifierDetails progressDetails)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                SetCurrentCulture();
                Exception error = null;
                CDocDataSet ret = null;
                try
                {
                    EnsureConnectivity();

                    try
                    {
                        SetCurrentCulture();
                        long viewingUserID;
                        if (BaseForm.IsLockedItem(data, null, out viewingUserID))
                        {
                            throw new LogicException(Messages.Errors.LockedItem, ServerErrorCodes.UNIQUE_LOCKING);
                        }
                        // The item is lock-checked first. Then only the first document of the
                        // helper's array is passed to the callback.
                        ret = EntityExecutorHelper.ImOnIt(accountID, data, progressDetails)[0];
                    }
                    catch (SoapException soapEx)
                    {
                        HandleSoapException(soapEx);
                    }
                    catch (WebException webEx)
                    {
                        HandleWebException(webEx, new CDocDataSet[] { data });
                    }
                }
                catch (Exception e)
                {
                    error = e;
                    ret = null;
                }
                finally
                {
                    if (progressDetails.RequestCompleted != null)
                    {
                        progressDetails.RequestCompleted(new AsyncResult(error, ret, progressDetails.RebindDataRequired, progressDetails.CloseWhenFinish));
                    }
                }
            });
        }

        public CDocDataSet[] ImOnIt(long accountID, long entityID)
        {
            CDocDataSet[] cdoc = null;

            // This checks for Offline, not for Online, so AccessDenied passes here and the cache
            // lookup runs. The inner ImOnIt then handles it as not online.
            if (ConnectionHelper.ClientConnectionModeStatus != ClientConnectionMode.Offline)
            {
                SetCurrentCulture();
                // Loaded from the client cache, then checked for locking and sent by the overload
                // above, which runs its own online check.
                CDocDataSet data = CacheHelper<CDocDataSet>.GetEntity(accountID, entityID);
                cdoc = ImOnIt(accountID, data);
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
            }
            return cdoc;
        }
        #endregion

        #region Offline work
        public DataEntity<CDocDataSet> GetEntity(long accountID, long entityID)
        {
            CDocDataSet cdsDoc = null;
            // None is the status for every mode except Offline.
            OfflineModificationStatus offlineModification = OfflineModificationStatus.None;

            ClientConnectionMode mode = ConnectionHelper.ClientConnectionModeStatus;
            SetCurrentCulture();
            // In Offline mode, a locally changed copy takes precedence over the cache. The
            // status is marked Modified before the lookup, so it stays Modified even when no
            // offline copy exists and the cache is used below.
            if (mode == ClientConnectionMode.Offline)
            {
                offlineModification = OfflineModificationStatus.Modified;
                // Offline mode looks for a locally changed copy first.
                cdsDoc = EntityExecutorHelper.GetOfflineEntity(accountID, entityID);
            }

            if (cdsDoc == null)
            {
                if (mode == ClientConnectionMode.Offline)
                {
                    offlineModification = OfflineModificationStatus.Modified;
                }
                // Other modes always come here and read the client cache. For example, Online
                // gives (cached document, None), and Offline with no local copy gives (cached
                // document, Modified).
                cdsDoc = CacheHelper<CDocDataSet>.GetEntity(accountID, entityID);
            }

            return new DataEntity<CDocDataSet>(cdsDoc, offlineModification);
        }

        public CDocDataSet DiscardChanges(long accountID, long entityID)
        {
            SetCurrentCulture();
            // No mode check: the helper is called in every connection state.
            return EntityExecutorHelper.DiscardChanges(accountID, entityID);
        }

        #endregion

        #region Open a view
        public IntPtr Open(long accountID, long entityID)
        {
            try
            {
                // The window methods from here on share one pattern. With the IsOutlook2010MUI
                // setting on, the helper is queued with BeginInvoke and IntPtr.Zero returns at
                // once; otherwise Invoke waits and the helper's window handle is returned.
                if (SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance.UI.IsOutlook2010MUI)
                {
                    invoker.BeginInvoke(new OpenByDocIDDelegate(OpenByDocID), new object[] { accountID, entityID });
                    return IntPtr.Zero;
                }
                else
                {
                    return (IntPtr)invoker.Invoke(new OpenByDocIDDelegate(OpenByDocID), new object[] { accountID, entityID });
                }
            }
            catch (Exception ex1)
            {
                // Fallback path: the failure is logged and the helper is queued once more with
                // BeginInvoke. If Invoke throws and BeginInvoke succeeds, the caller gets
                // IntPtr.Zero and no exception; if both fail, the BeginInvoke exception is thrown.
                Exception ex = ex1;
                Log.ClientLog.Error("Problem invoking form", ex1);
                try
                {
                    invoker.BeginInvoke(new OpenByDocIDDelegate(OpenByDocID), new object[] { accountID, entityID });
                    return IntPtr.Zero;
                }
                catch (Exception ex2)
                {
                    Log.ClientLog.Error("Problem begin invoking form second time", ex1);
                    ex = ex2;
                }
                // Reached only when the BeginInvoke retry also failed, and ex then holds that
                // second exception.
                throw ex;
            }
        }

        /// <summary>
        /// Marshals duplicateQD. When Invoke is used, IntPtr.Zero can also mean the duplicate could
        /// not be created.
        /// </summary>
        public IntPtr DuplicateQD(long userID, CDocDataSet cDoc)
        {
            try
            {
                if (SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance.UI.IsOutlook2010MUI)
                {
                    invoker.BeginInvoke(new OpenByCDocDelegate(duplicateQD), new object[] { userID, cDoc });
                    return IntPtr.Zero;
                }
                else
                {
                    return (IntPtr)invoker.Invoke(new OpenByCDocDelegate(duplicateQD), new object[] { userID, cDoc });
                }
            }
            catch (Exception ex1)
            {
                Exception ex = ex1;
                Log.ClientLog.Error("Problem invoking form", ex1);
                try
                {
                    invoker.BeginInvoke(new OpenByCDocDelegate(duplicateQD), new object[] { userID, cDoc });
                    return IntPtr.Zero;
                }
                catch (Exception ex2)
                {
                    Log.ClientLog.Error("Problem begin invoking form second time", ex1);
                    ex = ex2;
                }
                throw ex;
            }
        }

        /// <summary>
        /// Same pattern for an already loaded document. CDocManager opens it from the supplied data
        /// set instead of looking it up by ID.
        /// </summary>
        public IntPtr Open(long accountID, CDocDataSet cDoc)
        {
            try
            {
                if (SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance.UI.IsOutlook2010MUI)
                {
                    invoker.BeginInvoke(new OpenByCDocDelegate(OpenByCDoc), new object[] { accountID, cDoc });
                    return IntPtr.Zero;
                }
                else
                {
                    return (IntPtr)invoker.Invoke(new OpenByCDocDelegate(OpenByCDoc), new object[] { accountID, cDoc });
                }
            }
            catch (Exception ex1)
            {
                Exception ex = ex1;
                Log.ClientLog.Error("Problem invoking form", ex1);
                try
                {
                    invoker.BeginInvoke(new OpenByCDocDelegate(OpenByCDoc), new object[] { accountID, cDoc });
                    return IntPtr.Zero;
                }
                catch (Exception ex2)
                {
                    Log.ClientLog.Error("Problem begin invoking form second time", ex1);
                    ex = ex2;
                }
                throw ex;
            }
        }

        /// <summary>
        /// Runs on the calling thread, not through invoker, and has no connection check.
        /// isParentStatus below works the same way.
        /// </summary>
        public bool isViewExist(long userID, long docID)
        {
            return CDocManager.Instance.viewExist(userID, docID);
        }

        public bool isParentStatus(long userID, long docID)
        {
            return EntityExecutorHelper.IsParentStatus(userID, docID);
        }

        /// <summary>
        /// Same invoke pattern, marshalling ProcessBestPracticeOpen with all four arguments,
        /// including the template data set.
        /// </summary>
        public IntPtr ProcessBestPractice(long accountId, long practiceID, BestPracticeType practiceType, CTemplateDataset cTemplete)
        {
            try
            {
                if (SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance.UI.IsOutlook2010MUI)
                {
                    invoker.BeginInvoke(new ProcessBestPracticeDelegate(ProcessBestPracticeOpen), new object[] { accountId, practiceID, practiceType, cTemplete });
                    return IntPtr.Zero;
                }
                else
                {
                    return (IntPtr)invoker.Invoke(new ProcessBestPracticeDelegate(ProcessBestPracticeOpen), new object[] { accountId, practiceID, practiceType, cTemplete });
                }
            }
            catch (Exception ex1)
            {
                Exception ex = ex1;
                Log.ClientLog.Error("Problem invoking form", ex1);
                try
                {
                    invoker.BeginInvoke(new ProcessBestPracticeDelegate(ProcessBestPracticeOpen), new object[] { accountId, practiceID, practiceType, cTemplete });
                    return IntPtr.Zero;
                }
                catch (Exception ex2)
                {
                    Log.ClientLog.Error("Problem begin invoking form second time", ex1);
                    ex = ex2;
                }
                throw ex;
            }
        }

        private delegate IntPtr ProcessBestPracticeDelegate(long userID, long practiceID, BestPracticeType practiceType, CTemplateDataset cTemplete);

        private IntPtr ProcessBestPracticeOpen(long userID, long practiceID, BestPracticeType practiceType, CTemplateDataset cTemplate)
        {
            // Reads the Name of the first Template row for the form constructor, so cTemplate must
            // hold at least one Template row. The new form replaces bestPracticeForm, and its
            // handle is returned to the invoker.
            bestPracticeForm = new BestPracticeEditorForm(cTemplate.Template[0].Name);
            bestPracticeForm.DataBind(userID, practiceID, practiceType, cTemplate);
            bestPracticeForm.Show();

            return bestPracticeForm.Handle;

        }

        /// <summary>
        /// Same pattern around EditByCDoc.
        /// </summary>
        public IntPtr Edit(long accountID, CDocDataSet cDoc)
        {
            try
            {
                if (SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance.UI.IsOutlook2010MUI)
                {
                    invoker.BeginInvoke(new OpenByCDocDelegate(EditByCDoc), new object[] { accountID, cDoc });
                    return IntPtr.Zero;
                }
                else
                {
                    return (IntPtr)invoker.Invoke(new OpenByCDocDelegate(EditByCDoc), new object[] { accountID, cDoc });
                }
            }
            catch (Exception ex1)
            {
                Exception ex = ex1;
                Log.ClientLog.Error("Problem invoking form", ex1);
                try
                {
                    invoker.BeginInvoke(new OpenByCDocDelegate(EditByCDoc), new object[] { accountID, cDoc });
                    return IntPtr.Zero;
                }
                catch (Exception ex2)
                {
                    Log.ClientLog.Error("Problem begin invoking form second time", ex1);
                    ex = ex2;
                }
                throw ex;
            }
        }

        /// <summary>
        /// Same pattern around RespondByCDoc, for a data set that is already loaded.
        /// </summary>
        public IntPtr Respond(long accountID, CDocDataSet cDoc)
        {
            try
            {
                if (SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance.UI.IsOutlook2010MUI)
                {
                    invoker.BeginInvoke(new OpenByCDocDelegate(RespondByCDoc), new object[] { accountID, cDoc });
                    return IntPtr.Zero;
                }
                else
                {
                    return (IntPtr)invoker.Invoke(new OpenByCDocDelegate(RespondByCDoc), new object[] { accountID, cDoc });
                }
            }
            catch (Exception ex1)
            {
                Exception ex = ex1;
                Log.ClientLog.Error("Problem invoking form", ex1);
                try
                {
                    invoker.BeginInvoke(new OpenByCDocDelegate(RespondByCDoc), new object[] { accountID, cDoc });
                    return IntPtr.Zero;
                }
                catch (Exception ex2)
                {
                    Log.ClientLog.Error("Problem begin invoking form second time", ex1);
                    ex = ex2;
                }
                throw ex;
            }
        }

        /// <summary>
        /// Same pattern around RespondByDocID, using OpenByDocIDDelegate because the item is given
        /// by ID.
        /// </summary>
        public IntPtr Respond(long accountID, long docId)
        {
            try
            {
                if (SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance.UI.IsOutlook2010MUI)
                {
                    invoker.BeginInvoke(new OpenByDocIDDelegate(RespondByDocID), new object[] { accountID, docId });
                    return IntPtr.Zero;
                }
                else
                {
                    return (IntPtr)invoker.Invoke(new OpenByDocIDDelegate(RespondByDocID), new object[] { accountID, docId });
                }
            }
            catch (Exception ex1)
            {
                Exception ex = ex1;
                Log.ClientLog.Error("Problem invoking form", ex1);
                try
                {
                    invoker.BeginInvoke(new OpenByDocIDDelegate(RespondByDocID), new object[] { accountID, docId });
                    return IntPtr.Zero;
                }
                catch (Exception ex2)
                {
                    Log.ClientLog.Error("Problem begin invoking form second time", ex1);
                    ex = ex2;
                }
                throw ex;
            }
        }

        #endregion

        #region Publishing methods: operations management
        public DocumentPublishOperationInfo GetDocumentPublishOperationInfo(string guid)
        {
            // The guid is the one Publish returned through operationGuid. The lookup runs in the
            // shared DocumentPublishOperationDataContainer instance.
            return DocumentPublishOperationDataContainer.Instance.GetOperationInfo(guid);
        }

        public void SendRefreshStartedNotificationAfterDocPublish(string guid)
        {
            // The refresh-started and refresh-completed notices are separate calls, each keyed by
            // the same operation guid in the container.
            SetCurrentCulture();
            DocumentPublishOperationDataContainer.Instance.RefreshStarted(guid);
        }

        public void SendRefreshCompletedNotificationAfterDocPublish(string guid)
        {
            SetCurrentCulture();
            DocumentPublishOperationDataContainer.Instance.RefreshCompleted(guid);
        }
        #endregion


        #region ::: Update UserReminders :::

        public void UpdateUserReminders(long accountID, UserReminderDetails[] userReminders)
        {
            // Pass-through with no connection check, culture setup or exception translation.
            EntityExecutorHelper.UpdateUserReminders(accountID, userReminders);
        }

        #endregion

        #region ::: Client Operations Interface Methods :::

        public void EndClientOperation(string guid)
        {
            // Looks the operation up by guid in the ClientOperations singleton and ends it.
            ClientOperations.Instance.Get(guid).EndOperation();
        }

        #endregion

        #region ::: Activity Logic interface methods :::

        /// <summary>
        /// The two activity queries call the helper directly, with no mode check or culture setup.
        /// </summary>
        public CDocDataSet GetItemActivities(long accountID, long docID)
        {
            return EntityExecutorHelper.GetItemActivities(accountID, docID);
        }

        public CDocDataSet GetUserActivities(long accountID, long docID)
        {
            return EntityExecutorHelper.GetUserActivities(accountID, docID);
        }

        #endregion

        #region :: Email ::

        public CDocDataSet[] SendItemByEmail(long accountID, CDocDataSet[] items, SendEmailOptions[] options)
        {
            // Synchronous pass-through. Null fills the progress position that the async variant
            // fills with its callback.
            return EntityExecutorHelper.SendItemByEmail(accountID, items, options, null);
        }

        [OneWay]
        public void SendItemByEmailAsync(long accountID, CDocDataSet[] items, SendEmailOptions[] options, ProgressNotifierDetails callback)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                SetCurrentCulture();
                Exception error = null;
                CDocDataSet[] returnsDocs = null;
                try
                {
                    EnsureConnectivity();

                    try
                    {
                        returnsDocs = EntityExecutorHelper.SendItemByEmail(accountID, items, options, callback);
                    }
                    catch (SoapException soapEx)
                    {
                        HandleSoapException(soapEx);
                    }
                    catch (WebException webEx)
                    {
                        HandleWebException(webEx, returnsDocs);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    if (callback.RequestCompleted != null)
                    {
                        // The completion callback is given items[0], the first input item,
                        // whatever the call returned. The items array needs at least one element
                        // for this line to succeed.
                        callback.RequestCompleted(new AsyncResult(error, items[0], callback.RebindDataRequired, callback.CloseWhenFinish));
                    }
                }
            });
        }
        #endregion

        #region :: UpdateItemsFolder ::

        public CDocDataSet[] UpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths, UpdateFolderOptions options)
        {
            // The folder and lookup methods in this region call the helper directly, with no mode
            // check or exception translation.
            return EntityExecutorHelper.UpdateItemsFolder(accountID, itemIDs, fullPaths, options);
        }

        public CDocDataSet[] MoveFolderItems(long accountID, string sourcePath, string targetPath, UpdateFolderOptions options)
        {
            return EntityExecutorHelper.MoveFolderItems(accountID, sourcePath, targetPath, options);
        }

        public List<LimitedDoc> GetDocsByKeyField(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays)
        {
            return EntityExecutorHelper.GetDocsByKeyField(accountID, docID, typeID, fieldID, value, lastXDays);
        }

        public List<CalendarReferenceItem> GetDocsByCalendarReference(long accountID, string calendarReference)
        {
            return EntityExecutorHelper.GetDocsByCalendarReference(accountID, calendarReference);
        }

        public List<CalendarReferenceItem> GetDocsCalendarReferenceByUserID(long accountID)
        {
            return EntityExecutorHelper.GetDocsCalendarReferenceByUserID(accountID);
        }
        #endregion

        public bool SynchronizeTemplates(long accountID)
        {
            return EntityExecutorHelper.SynchronizeTemplates(accountID);
        }

        public void SynchronizeTemplatesAsync(long accountID, ProgressNotifierDetails callback)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                SetCurrentCulture();
                Exception error = null;
                DocumentTemplateInfo[] returnsTemplates = null;
                try
                {
                    EnsureConnectivity();
                    try
                    {
                        // The helper's bool result is not kept. The callback gets an AsyncResult
                        // that holds only the error.
                        EntityExecutorHelper.SynchronizeTemplates(accountID);
                    }
                    catch (SoapException soapEx)
                    {
                        HandleSoapException(soapEx);
                    }
                    catch (WebException webEx)
                    {
                        HandleWebException(webEx, returnsTemplates);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    if (callback.RequestCompleted != null)
                    {
                        callback.RequestCompleted(new AsyncResult(error));
                    }
                }
            });
        }

        public void ExecuteCommand(ref CanCancelCommand cmd)
        {
            // The command is copied into a MultipleDocBoolCommand variable and passed by ref to
            // the shared evaluator, together with the CanCancel test.
            MultipleDocBoolCommand b = cmd;
            ExecuteMultipleDocBoolCommand(ref b, new EvaluationMethod(Evaluate_CanCancel), "Error while trying to get the 'CanCancel' property from cdoc {0}/{1},");
        }

        private delegate bool EvaluationMethod(CDocDataSet cdoc);

        public void ExecuteCommand(ref CanArchiveCommand cmd)
        {
            // Same as the CanCancel command, except that each document is tested with
            // CanMoveToRecycle, and the log message names that property.
            MultipleDocBoolCommand b = cmd;
            ExecuteMultipleDocBoolCommand(ref b, new EvaluationMethod(Evaluate_CanArchive), "Error while trying to get the 'CanMoveToRecycle' property from cdoc {0}/{1},");
        }


        #region :: Recurrent Tasks ::
        /// <summary>
        /// Open the Recurrent Tasks window showing Recurrent Tasks for given account
        /// </summary>
        /// <param name="accountID"></param>
        /// <returns></returns>
        public IntPtr OpenRecurrentTasksWindow(long accountID)
        {
            // When the HideRecurrentTasks setting is on, no window is opened and IntPtr.Zero
            // returns before invoker is used.
            if (SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance.UI.HideRecurrentTasks)
                return IntPtr.Zero;

            try
            {
                if (SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance.UI.IsOutlook2010MUI)
                {
                    invoker.BeginInvoke(new LongDelegate(InternalOpenRecurrentTasksWindow), new object[] { accountID });
                    return IntPtr.Zero;
                }
                else
                {
                    return (IntPtr)invoker.Invoke(new LongDelegate(InternalOpenRecurrentTasksWindow), new object[] { accountID });
                }
            }
            catch (Exception ex1)
            {
                Exception ex = ex1;
                Log.ClientLog.Error("Problem invoking form", ex1);
                try
                {
                    invoker.BeginInvoke(new LongDelegate(InternalOpenRecurrentTasksWindow), new object[] { accountID });
                    return IntPtr.Zero;
                }
                catch (Exception ex2)
                {
                    Log.ClientLog.Error("Problem begin invoking form second time", ex1);
                    ex = ex2;
                }
                throw ex;
            }
        }

        /// <summary>
        /// Save Recurrent Task asynchronously. if isNew is true then Save is called, otherwise Update avoiding schedule duplicite instances
        /// </summary>
        /// <param name="accountID"></param>
        /// <param name="isNew"></param>
        /// <param name="data"/>
        /// <param name="recurrence"></param>
        /// <param name="progressDetails"></param>
        public void SaveRecurrentTaskAsync(long accountID, bool isNew, CDocDataSet data, CRecurrence recurrence, ProgressNotifierDetails progressDetails)
        {
            ThreadPool.QueueUserWorkItem(delegate(object state)
            {
                SetCurrentCulture();
                Exception error = null;
                try
                {
                    EnsureConnectivity();

                    try
                    {
                        // The isNew flag chooses SchedulerAPI Add or Update. Both calls take the
                        // same data and recurrence.
                        if (isNew)
                        {
                            SchedulerAPI.Instance.Add(accountID, data, recurrence);
                        }
                        else
                        {
                            SchedulerAPI.Instance.Update(accountID, data, recurrence);
                        }
                    }
                    catch (SoapException soapEx)
                    {
                        HandleSoapException(soapEx);
                    }
                    catch (WebException webEx)
                    {
                        HandleWebException(webEx, new CDocDataSet[] { data });
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    if (progressDetails.RequestCompleted != null)
                    {
                        // The callback gets the caller's own data back, because the scheduler
                        // calls' results are not kept.
                        progressDetails.RequestCompleted(new AsyncResult(error, data, progressDetails.RebindDataRequired, progressDetails.CloseWhenFinish));
                    }
                }
            });
        }
        #endregion

        #region :: Biz Logic ::

        private static IntPtr InternalOpenRecurrentTasksWindow(long accountID)
        {
            SelraNiaIpcProcess.SetCultureInfo();
            RecurrentTasksForm form;
            // One window per account: an entry in RecurrentTasksForm.ExistingViews is brought to
            // the front and shown again instead of a new form being built.
            if (RecurrentTasksForm.ExistingViews.ContainsKey(accountID))
            {
                form = RecurrentTasksForm.ExistingViews[accountID];
                if (form != null)
                {
                    form.BringToFront();
                }
            }
            else
            {
                form = new RecurrentTasksForm(accountID);
                try
                {
                    form.DataBind(accountID);
                }
                catch (Exception ex)
                {
                    // A failed DataBind is logged and the form is still shown and its handle
                    // returned.
                    Log.GetLog().Error("Error while trying to data bind the RecurrentTasksForm form.", ex);
                }
            }
            form.Show();
            return form.Handle;
        }

        // Biz Logic: CanCancel
        private bool Evaluate_CanCancel(CDocDataSet cdoc)
        {
            // Reads the flag from the primary doc of the cached data set, which
            // ExecuteMultipleDocBoolCommand supplies.
            return cdoc.PrimaryDoc.CanCancel;
        }

        /// <summary>
        /// Used to marshal InternalOpenRecurrentTasksWindow, which takes the account ID as its only
        /// argument.
        /// </summary>
        private delegate IntPtr LongDelegate(long l);

        // Biz Logic: CanArchive
        private static bool Evaluate_CanArchive(CDocDataSet cdoc)
        {
            // Reads CanMoveToRecycle from the primary doc, for the CanArchive command.
            return cdoc.PrimaryDoc.CanMoveToRecycle;
        }

        private static void ExecuteMultipleDocBoolCommand(ref MultipleDocBoolCommand cmd, EvaluationMethod evaluation, string errorMessage)
        {
            // One result slot per document ID, in the same order. For example, DocIDs {3, 8},
            // where 3 can be cancelled and 8 is not cached, give Result {true, false}.
            cmd.Result = new bool[cmd.DocIDs.Length];
            for (int i = 0; i < cmd.DocIDs.Length; i++)
            {
                // False is set before the lookup, so a cache miss or an exception leaves the slot
                // false.
                cmd.Result[i] = false;
                try
                {
                    CDocDataSet cdoc = CacheHelper<CDocDataSet>.GetEntity(cmd.UserID, cmd.DocIDs[i], false);
                    if (cdoc != null)
                    {
                        cmd.Result[i] = evaluation(cdoc);
                    }
                }
                catch (Exception ex)
                {
                    // The errorMessage is a format string: {0} takes the user ID and {1} the
                    // document ID. The loop then continues with the next ID.
                    Log.ClientLog.Error(string.Format(errorMessage, cmd.UserID, cmd.DocIDs[i]), ex);
                }
            }
        }

        #endregion

        #region :: User Activity ::

        public long AddUserActivity(long accountID, long entityID, string description, string richDescription, object[] parameters)
        {
            if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
            {
                // Returns the helper's value, with no culture setup or exception translation.
                return EntityExecutorHelper.AddUserActivity(accountID, entityID, description, richDescription, parameters);
            }
            else
            {
                ThrowCommandUnavailableWhileOfflineException();
                // Zero reaches the caller only if the offline helper returns without throwing.
                return 0;
            }
        }

        #endregion
    }
}
