/*
 * Remote shell object that lets other processes open, edit or fetch documents and templates and
 * start new tasks with attachments. Public calls turn a user ID of -1 or 0 into the current
 * account, pack the arguments into a string and queue a worker on the thread pool. The worker
 * parses the string back and loads the document from the cache. When the load throws or comes back
 * empty, it falls back to other accounts through handleOpenFailure, then marshals the window call
 * onto the thread behind the static invoker. The invoker must be set through Invoker before any
 * call, as every path dereferences it without a check. Failures end in a localized no-permission
 * message shown on the invoker's thread.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Threading;
using SelraNia.Client.Common.Cache;
using SelraNia.Client.Common.Interfaces.IpcProcess.Shell;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Client.Logic.Utils;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using System.Windows.Forms;

#endregion

namespace SelraNia.Client.Process.RemoteObjects.Special
{
    /// <summary>
    /// Controls EDMS window open/new operations from Menu or shortcuts
    /// </summary>
    internal class ABShellInterface : BaseHandler, IABShell
    {

        #region Invokable delegates

        /// <summary>
        /// Delegate types that let ISynchronizeInvoke.Invoke run methods on the invoker's thread.
        /// Each signature must match the method wrapped in it, because Invoke passes its object
        /// array as that method's arguments.
        /// </summary>
        private delegate IntPtr CreateDocDelegate(long userID, CDocDataSet doc);
        private delegate IntPtr OpenByCDocDelegate(long userID ,CDocDataSet cDoc);
        private delegate IntPtr OpenByDocIDDelegate(long userID, long docID);
        private delegate void newDocWithAttachmentsDelegate(List<string> attachmentFiles);
        private delegate void openManager(long userID);
        private delegate void openUserSettings(CSettingsDataSet settings);
        private delegate void reportRunner(long reportID);
        private delegate void showLocalizedPermissionErrorDelegate();
        #endregion

        /// <summary>
        /// Shared by all instances; ISynchronizeInvoke.Invoke runs a delegate on the invoker's
        /// thread and blocks the calling worker until it returns.
        /// </summary>
        private static ISynchronizeInvoke invoker;
        public ABShellInterface():base()
        {
           
        }

        /// <summary>
        /// Write-only; a new value replaces the earlier one for every instance at once.
        /// </summary>
        public static ISynchronizeInvoke Invoker
        {
            set { invoker = value; }
        }

        #region Private Methods

      
        /// <summary>
        /// Worker for NewTaskWithAttachments. The state is the list of paths, each followed by '|'.
        /// RemoveEmptyEntries drops the empty piece after the last separator, so "a.txt|b.pdf|"
        /// gives two paths.
        /// </summary>
        private void newDocWithAttachments(object attachmentFilesFullPath)
        {
            string[] attachments = attachmentFilesFullPath.ToString().Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

            
            // If ANY attachment remained after attachment preprocessing - create new task with them
            if (attachments.Length > 0)
            {
                var listAttachments = new List<string>();
                listAttachments.AddRange(attachments);

                // Task creation runs on the invoker's thread and this worker waits for it. The
                // array is copied into a List because the delegate takes List<string>.
                invoker.Invoke(new newDocWithAttachmentsDelegate(TaskManager.Instance.CreateTaskwithAttachments),
                               new object[] { listAttachments });
            }
        }

        /// <summary>
        /// Worker for OpenDocument. The state is "userID,docID"; anything that does not split into
        /// exactly two parsable longs is dropped without a message. A user ID of -1 or 0 means the
        /// current account. A user ID of -2 also means the current account, but it turns on
        /// ScanDelegateMode, so a failed load is retried as each account in DelegateOfList. For
        /// example, a shell link with "DocID=812" and no UserID arrives here as "5,812" when
        /// account 5 is signed in.
        /// </summary>
        private void openDocument(object param)
        {
            try
            {
                string[] UserIDandDocId = param.ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                Log.ClientLog.Debug("Opening document was called with params: " + param);

                if (UserIDandDocId.Length == 2)
                {
                    long userID = -1, docID=-1;
                    CDocDataSet cDoc = null;

                    if (long.TryParse(UserIDandDocId[0], out userID) && long.TryParse(UserIDandDocId[1], out docID))
                    {
                        if (userID == -1 || userID == 0)
                        {
                            userID = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().UserAccountId;
                        }

                        bool ScanDelegateMode = false;

                        // -2 passes through the mapping in OpenDocument unchanged, so it reaches
                        // this point and is the only value that enables delegate scanning.
                        if (userID == -2)
                        {
                            userID = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().UserAccountId;
                            ScanDelegateMode = true;
                        }

                        // A pool thread may carry any culture from earlier work, so the culture
                        // reported by the delegate agent is copied to both culture properties
                        // before anything that may show localized text runs here.
                        System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture =RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().GetCurrentCulture;
                       


                        try
                        {
                            Log.ClientLog.Debug("Opening document trying to open doc: " + docID + " for user: " + userID);
                            // A document the user has no rights on is turned into null only when
                            // the user setting CanCreateAdminSearch is on; otherwise it is kept
                            // and opened.
                            cDoc = CacheAccessor.GetEntity<CDocDataSet>(userID, docID, false);
                            
                            if (!(cDoc.HasAnyRights(userID)))
                                if (RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().GetUserSetting().CanCreateAdminSearch)
                                 cDoc = null;
                        }
                        catch
                        {
                            // Only a load that throws takes this branch. handleOpenFailure retries
                            // under another account; if that also gives nothing usable, the user
                            // sees the permission message and the worker ends.
                            Log.ClientLog.Debug("Opening document has failed for doc: " + docID + " and user: " + userID + ", scanDelegateMode is " + (ScanDelegateMode ? "ON" : "OFF"));
                            userID = handleOpenFailure(userID, ref cDoc, docID, ScanDelegateMode);

                            if (cDoc == null)
                            {
                                Log.ClientLog.Debug("Opening document " + docID + " for user: " + userID + "CDOC is null!!!");
                                showPermissionError();
                                return;
                            }

                            if (cDoc.Docs.Count == 0)
                            {
                                Log.ClientLog.Debug("Opening document " + docID + " for user: " + userID + "CDOC is corrupted!!!");
                                showPermissionError();
                                return;
                            }
                        }

                        // These checks cover the cases where the load did not throw: a null from
                        // the rights check, or a document with no rows in Docs. Each gets one more
                        // try through handleOpenFailure. When the catch branch has already
                        // succeeded, both checks are passed over.
                        if (cDoc == null)
                        {
                            Log.ClientLog.Debug("Opening document1 " + docID + " for user: " + userID + "CDOC is null!!!");
                            userID = handleOpenFailure(userID, ref cDoc, docID, ScanDelegateMode);
                        }

                        if (cDoc.Docs.Count == 0)
                        {
                            Log.ClientLog.Debug("Opening document1 " + docID + " for user: " + userID + "CDOC is corrupted!!!");
                            userID = handleOpenFailure(userID, ref cDoc, docID, ScanDelegateMode);
                        }

                        // Final gate: whatever the retries produced must be a document with at
                        // least one Docs row before it is opened.
                        if (cDoc == null)
                        {
                            Log.ClientLog.Debug("Opening document2 " + docID + " for user: " + userID + "CDOC is null!!!");
                            showPermissionError();
                            return;
                        }

                        if (cDoc.Docs.Count == 0)
                        {
                            Log.ClientLog.Debug("Opening document2 " + docID + " for user: " + userID + "CDOC is corrupted!!!");
                            showPermissionError();
                            return;
                        }
                        
                        Log.ClientLog.Debug("Opening document invoking doc " + docID + " for user: " + userID);
                        // userID may now differ from the one requested, because handleOpenFailure
                        // returns the account the document was found under. The window opens as
                        // that account on the invoker's thread.
                        invoker.Invoke(new OpenByCDocDelegate(OpenByCDoc), new object[] {userID, cDoc});
                    }
                }
            }
            catch (Exception ex)
            {
                showPermissionError();
                Log.ClientLog.Error("Error occured while trying to Open doc from worker thread. (openDocument)", ex);
            }
        }

        /// <summary>
        /// Worker for EditDocument. It uses the same parsing, account mapping, rights check and
        /// fallbacks as openDocument, but ends in EditByCDoc instead of OpenByCDoc, and its failure
        /// paths log at error level rather than debug.
        /// </summary>
        private void editDocument(object param)
        {
            try
            {
                string[] UserIDandDocId = param.ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (UserIDandDocId.Length == 2)
                {
                    long userID = -1, docID;
                    CDocDataSet cDoc = null;

                    if (long.TryParse(UserIDandDocId[0], out userID) && long.TryParse(UserIDandDocId[1], out docID))
                    {
                        if (userID == -1 || userID == 0)
                        {
                            userID = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().UserAccountId;
                        }

                        bool ScanDelegateMode = false;

                        if (userID == -2)
                        {
                            userID = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().UserAccountId;
                            ScanDelegateMode = true;
                        }

                        System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture =RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().GetCurrentCulture;

                        try
                        {
                            cDoc = CacheAccessor.GetEntity<CDocDataSet>(userID, docID, false);
                            if (!(cDoc.HasAnyRights(userID)))
                                if (RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().GetUserSetting().CanCreateAdminSearch)
                                    cDoc = null;
                        }
                        catch
                        {

                            userID = handleOpenFailure(userID, ref cDoc, docID, ScanDelegateMode );

                            if (cDoc == null)
                            {
                                Log.ClientLog.Error("editDocument Failed1!!! recieved null on userID: " + userID +", docid: " + docID + ", scanDelegateMode: " + ScanDelegateMode);
                                showPermissionError();
                                return;
                            }

                            if (cDoc.Docs.Count == 0)
                            {
                                Log.ClientLog.Error("editDocument Failed2!!! recieved null on userID: " + userID + ", docid: " + docID + ", scanDelegateMode: " + ScanDelegateMode);
                                showPermissionError();
                                return;
                            }
                        }

                        if (cDoc == null)
                        {
                            userID = handleOpenFailure(userID, ref cDoc, docID, ScanDelegateMode );
                        }

                        if (cDoc.Docs.Count == 0)
                        {
                            userID = handleOpenFailure(userID, ref cDoc, docID, ScanDelegateMode );
                        }

                        if (cDoc == null)
                        {
                            Log.ClientLog.Error("editDocument Failed3!!! recieved null on userID: " + userID + ", docid: " + docID + ", scanDelegateMode: " + ScanDelegateMode);
                            showPermissionError();
                            return;
                        }

                        if (cDoc.Docs.Count == 0)
                        {
                            Log.ClientLog.Error("editDocument Failed4!!! recieved null on userID: " + userID + ", docid: " + docID + ", scanDelegateMode: " + ScanDelegateMode);
                            showPermissionError();
                            return;
                        }

                        invoker.Invoke(new OpenByCDocDelegate(EditByCDoc), new object[] {userID, cDoc});
                    }
                }
            }
            catch (Exception ex)
            {
                showPermissionError();
                Log.ClientLog.Error("Error occured while trying to Open doc from worker thread. (openDocument)", ex);
            }
        }

        /// <summary>
        /// Runs on the invoker's thread through showPermissionError and shows the localized
        /// no-permission error with a single OK button.
        /// </summary>
        private void showLocalizedPermissionError()
        {
            LocalizedMessageBox.Show(Messages.Errors.ErrorNoPermission, Captions.Error, MessageBoxExButtons.OK,
                                     MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Called from pool threads. The box is shown on the invoker's thread and this call waits
        /// until it is closed. If the invoker is unset or the call fails, the error is logged and
        /// the worker goes on to its return.
        /// </summary>
        private void showPermissionError()
        {
            try
            {
               invoker.Invoke(new showLocalizedPermissionErrorDelegate(showLocalizedPermissionError), new object[] { });
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("showPermissionError Failed!!!", ex);
            }
        }

        /// <summary>
        /// Retries a failed load under another account and returns the account ID the caller should
        /// use from then on. On success cDoc holds a document with at least one Docs row; on
        /// failure cDoc is null and the requested userID comes back unchanged. In ScanDelegateMode
        /// the accounts in DelegateOfList are tried. Otherwise the current account is tried once,
        /// and only when it differs from userID. Example: user 7 is requested, the current account
        /// is 5, and the load as 5 succeeds, so 5 is returned.
        /// </summary>
        private long  handleOpenFailure(long userID, ref CDocDataSet cDoc, long docID, bool ScanDelegateMode)
        {
            Log.ClientLog.Debug("handleOpenFailure doc: : " + docID + " and user: " + userID + ", scanDelegateMode is " + (ScanDelegateMode ? "ON" : "OFF"));

            if (ScanDelegateMode)
            {
                var delegateID = tryToOpenAsAnyOfMyDelegates(ref cDoc, docID);

                if (cDoc != null && cDoc.Docs.Count > 0)
                {
                    userID = delegateID;
                    return userID;
                }
            }
            else
                {
                    var origUserID = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().UserAccountId;
                    if (origUserID != userID)
                    {
                        try
                        {
                            cDoc = CacheAccessor.GetEntity<CDocDataSet>(origUserID, docID, false);  
                            if (!(cDoc.HasAnyRights(origUserID)))
                                if (RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().GetUserSetting().CanCreateAdminSearch)
                                    cDoc = null;
                        }
                        catch
                        {
                            cDoc = null;
                            return userID;
                        }

                        // A null at this point comes from the rights check, not from a throw; cDoc
                        // is already null, so userID is simply returned.
                        if (cDoc == null)
                        {
                            return userID;
                        }

                        if (cDoc.Docs.Count == 0)
                        {
                            cDoc = null;
                            return userID;
                        }

                        userID = origUserID;
                        return userID;
                    }
                }
                    
                    // Reached when delegate scanning found nothing (cDoc is already null then), or
                    // when userID already is the current account, so there was no account left to
                    // retry as.
                    cDoc = null;
                    return userID;
           
        }

        /// <summary>
        /// Loads the document as each account in DelegateOfList in turn, using each entry's Key as
        /// the user ID. It returns the first key whose load gives a non-empty document and leaves
        /// that document in cDoc. An exception for one account is swallowed so the next one is
        /// tried. If none succeeds, or enumerating the list fails, cDoc is set to null and 0 is
        /// returned.
        /// </summary>
        private long tryToOpenAsAnyOfMyDelegates(ref CDocDataSet cDoc, long docID)
        {
            var delegateOfList = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().DelegateOfList;

            try
            {
                foreach (var d in delegateOfList)
                {
                    try
                    {
                        cDoc = CacheAccessor.GetEntity<CDocDataSet>(d.Key, docID, false);
                        if (!(cDoc.HasAnyRights(d.Key)))
                            if (RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().GetUserSetting().CanCreateAdminSearch)
                                cDoc = null;
                    }
                    catch {}

                    if (cDoc != null && cDoc.Docs.Count > 0)
                    {
                        return d.Key;
                    }
                }
            }
            catch { }

            cDoc = null;
            return 0;
        }

        /// <summary>
        /// Maps -1 or 0 to the current account and sets the process culture on the current thread.
        /// It then returns the handle that CDocManager.Open gives for the document ID.
        /// </summary>
        private IntPtr OpenByDocID( long userID ,long docID)
        {
            if (userID == -1 || userID == 0)
            {
                userID = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().UserAccountId;
            }

            SelraNiaIpcProcess.SetCultureInfo();
            return CDocManager.Instance.Open(userID, docID);
        }

        /// <summary>
        /// Delegate target run on the invoker's thread; the culture is set again here because this
        /// is not the pool thread whose culture openDocument set. When cDoc is null, -1 is logged
        /// as its ID.
        /// </summary>
        private IntPtr OpenByCDoc(long userID ,CDocDataSet cDoc)
        {
            Log.ClientLog.Debug("Opening cdoc with ID: " + ((cDoc != null) ? cDoc.PrimaryDoc.DocID : -1 ) + ", for user: " + userID);
            if (userID == -1 || userID == 0)
            {
                userID = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().UserAccountId;
            }

            SelraNiaIpcProcess.SetCultureInfo();
            return CDocManager.Instance.Open(userID, cDoc);
        }

        /// <summary>
        /// Edit counterpart of OpenByCDoc, run on the invoker's thread after editDocument has
        /// loaded and checked the document.
        /// </summary>
        private IntPtr EditByCDoc(long userID, CDocDataSet cDoc)
        {
            if (userID == -1 || userID == 0)
            {
                userID = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().UserAccountId;
            }

            SelraNiaIpcProcess.SetCultureInfo();
            return CDocManager.Instance.Edit(userID, cDoc);
        }

        #endregion

        #region Overriden Methods
        /// <summary>
        /// Returning null from InitializeLifetimeService gives this remoting object an infinite
        /// lease, so it is not released after a period without calls while clients still hold a
        /// proxy.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        #endregion

        #region IABShell Members

        /// <summary>
        /// Asynchronously open a document window.
        /// </summary>
        /// <param name="docID">Primary document ID to open</param>
        public void OpenDocument(long userID ,long docID)
        {
            // The mapping happens on the calling thread, so the queued string carries a concrete
            // account, except -2, which is left for delegate scanning. The call returns at once,
            // and every failure is handled on the pool thread.
            if (userID == -1 || userID == 0)
            {
                userID = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().UserAccountId;
            }

                string param = userID.ToString() + "," + docID.ToString();
                ThreadPool.QueueUserWorkItem(openDocument, param);
        }

        public void EditDocument(long userID, long docID)
        {
            if (userID == -1 || userID == 0)
            {
                userID = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().UserAccountId;
            }

            string param = userID.ToString() + "," + docID.ToString();
            ThreadPool.QueueUserWorkItem(editDocument, param);
        }

        /// <summary>
        /// Unlike GetDocument, the template gets no rights check; exceptions from the cache reach
        /// the caller.
        /// </summary>
        public CTemplateDataset GetTemplate(long userId, long templateID)
        {
            if (userId == -1 || userId == 0)
            {
                userId = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().UserAccountId;
            }

           return CacheAccessor.GetEntity<CTemplateDataset>(userId, templateID, false);
        }
        public CDocDataSet GetDocument(long userID, long docID)
        {
            if (userID == -1 || userID == 0)
            {
                userID = RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().UserAccountId;
            }

            CDocDataSet cDoc= CacheAccessor.GetEntity<CDocDataSet>(userID, docID, false);
         
            // Returns null when the user has no rights and CanCreateAdminSearch is on; otherwise
            // the document is returned whatever its rights. Load exceptions are not caught here.
            if (!(cDoc.HasAnyRights(userID)))
                if (RemoteObjectsList.Instance.GetRemoteObject<Common.Interfaces.IDelegateAgent>().GetUserSetting().CanCreateAdminSearch)
                    cDoc = null;

            return cDoc;
        }
        /// <summary>
        /// Asynchronously open new doc window with given attachments.
        /// </summary>
        /// <param name="attachmentFiles">Files to attach to new document, on file open.</param>
        public void NewTaskWithAttachments(string[] attachmentFiles)
        {
            // The paths are joined into one string because the pool worker takes a single state
            // object; ["a.txt","b.pdf"] becomes "a.txt|b.pdf|". An empty array queues nothing, and
            // a null array throws at the Length check.
            string attachmentFilesForString = String.Empty;

            // If ANY attachment remained after attachment preprocessing - create new task with them
            if (attachmentFiles.Length > 0)
            {
                foreach (var attachment in attachmentFiles)
                {
                    attachmentFilesForString = attachmentFilesForString + attachment + "|";
                }
                ThreadPool.QueueUserWorkItem(newDocWithAttachments, attachmentFilesForString);
            }
        }


        public void DisplayProcessMessage(string msg)
        {
            // Runs synchronously on the invoker's thread; the remote caller waits until
            // LoadingHelper.ShowLoadDialog returns.
            invoker.Invoke(new LoadingHelper.LoadingMessageDelegate(LoadingHelper.ShowLoadDialog), new object[]{msg});
        }

        public void HideProgressDialog()
        {
            // A null argument array is passed because the wrapped method takes no parameters.
            invoker.Invoke(new LoadingHelper.HideProgressDialogDelegate(LoadingHelper.CloseProgressDialog), null);
        }

        /// <summary>
        /// Asynchronously opens the item a link names, as the item links carry it in their query
        /// string: "DocID=812&amp;UserID=5" opens item 812 for user 5; without UserID the item
        /// opens for the current account.
        /// </summary>
        /// <param name="queryString">The query string, with or without its leading '?'.</param>
        public void ProcessShellRequest(string queryString)
        {
            // A null query is treated as empty and a leading '?' is removed, so
            // "?DocID=812&UserID=5" and "DocID=812&UserID=5" parse alike.
            var query = System.Web.HttpUtility.ParseQueryString((queryString ?? string.Empty).TrimStart('?'));
            long docID, userID;
            if (!long.TryParse(query["DocID"], out docID))
            {
                Log.ClientLog.Warn("Shell request without an item: " + queryString);
                return;
            }
            // A missing or non-numeric UserID becomes -1, which OpenDocument maps to the current
            // account; an explicit -2 turns on delegate scanning in the worker.
            if (!long.TryParse(query["UserID"], out userID))
            {
                userID = -1;
            }

            OpenDocument(userID, docID);
        }

        #endregion
    }
}
