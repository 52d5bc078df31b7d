/*
 * Static entry point that routes client document actions by dataset type and document type.
 * InitAPI is called first, so that API is set and message box localization follows the client
 * settings. Create, open, delete, publish and duplicate requests look up the document in the cache
 * API, switch on DocType (Task, Decision, Meeting) and pass it to the matching manager singleton
 * or to the entity API. When that API returns a window handle, the window is brought to the top
 * and foreground. Item changes are broadcast through a static event, and ReleaseAll disposes the
 * managers and the invoker form.
 */
using System;
using System.Data;
using System.IO;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Logic;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;
using SelraNia.Client.UI;
using SelraNia.Client.Logic.Document;
using SelraNia.Common.DocPreview;
using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Client.UI.Print;
using SelraNia.Client.UI.Templates;
using SelraNia.Client.UI.MessageBoxExLib;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic
{
    public static class ABClient
    {
        
        #region Events

        /// <summary>
        /// An event that is fired whenever an item changes in the client.
        /// </summary>
        public static event EventHandler<DataSetEventArgs> ItemChanged; 

        /// <summary>
        /// Notifies of an item modified event.
        /// </summary>
        /// <param name="args">Arguments.</param>
        public static void OnItemChanged(DataSetEventArgs args)
        {
            // The null check keeps raising the event with no subscribers from throwing; the sender
            // is null because the class is static.
            if (ItemChanged != null)
            {
                ItemChanged(null, args);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the API of the application.
        /// </summary>
        public static IABClientAPI API { get; private set; }
        /// <summary>
        /// Backing field for Invoker; ReleaseAll disposes it when it is not null.
        /// </summary>
        static Form invoker = null;
        /// <summary>
        /// Gets the invoker form.
        /// </summary>
        public static Form Invoker
        {
            get { return invoker; }
        }

        #endregion


        #region Public Methods
        /// <summary>
        /// Initializes the application from 'ABClient.dll'.
        /// 
        /// </summary>
        /// <param name="api">The API.</param>
        public static void InitAPI(IABClientAPI api)
        {
            API = api;

            // After we have the connection object (AB apis)
            // We can load configurations and init the message box class
            LocalizedMessageBox.LocalizeMessages = IpcProxyHelper.ClientSettings.UI.LocalizeMessageBoxes;
        }

        /// <summary>
        /// Creates the draft.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="docType">Type of the doc.</param>
        /// <param name="templateId">The template id.</param>
        /// <param name="folderName"></param>
        public static void CreateDraft(long userID, DocTypeEnum docType, long templateId, string folderName)
        {
            // Stays null for any document type other than the three below, so nothing is opened
            // for them.
            CDocDataSet ds = null;

            switch (docType)
            {
                case DocTypeEnum.Task:
                    ds = TaskManager.Instance.Create(userID, templateId);
                    break;
                case DocTypeEnum.Decision:
                    ds = DecisionManager.Instance.Create(userID, templateId);
                    break;
                case DocTypeEnum.Meeting:
                    ds = MeetingManager.Instance.Create(userID, templateId);
                    break;
            }

            if (ds != null)
            {
                // Docs[0] is the newly created draft row; the folder name is set before Open so
                // the opened window already carries it.
                ds.Docs[0].FolderName = folderName;
                // Goes through the DataSet overload with editMode false, which switches again on
                // PrimaryDoc.DocType.
                Open(userID, ds);
            }
        }

        public static void OpenRecurrentTasksWindow(long userId)
        {
            // A zero handle means no window came back, so focusing is skipped.
            IntPtr handle = ClientProxy.Instance.EntityAPI.OpenRecurrentTasksWindow(userId);
            if (handle != IntPtr.Zero)
            {
                Win32ApiHelper.BringWindowToTop(handle);
                Win32ApiHelper.SetForegroundWindow(handle);
            }
        }
        public static void OpenTypeWindow(long userID, Func<long, bool> func)
        {
            // The list view controller is built around the form before it is shown; it is not kept
            // in a local.
            EditTemplates frm = new EditTemplates(userID);
            new Controllers.Templates.TemplateListViewController(userID, frm);
            // Stays null when the user is not a delegate, and SetDelegateBar receives that null.
            string delegateUser = null;
            if (ClientProxy.Instance.DelegateAgentAPI.IsDelegate(userID))
            {
                delegateUser = ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID);
            }

            frm.SetDelegateBar(delegateUser);
            // Assigned before ShowDialog so the callback is in place while the modal dialog runs.
            frm.DoneDelegate = func;
            frm.ShowDialog();
            // Runs only after the modal dialog closes, reloading the form's data from the server.
            frm.RefreshDataSourceFromServer();
        }

        private static void OpenCDocDataset(long userID, CDocDataSet ds, bool editMode)
        {
            IntPtr handle;

            // Edit mode goes through EntityAPI.Edit, otherwise through EntityAPI.Open; both return
            // a window handle that may be zero.
            if (editMode)
            {
                handle = ClientProxy.Instance.EntityAPI.Edit(userID, ds);
            }
            else
            {
                handle = ClientProxy.Instance.EntityAPI.Open(userID, ds);
            }

            if (handle != IntPtr.Zero)
            {
                Win32ApiHelper.BringWindowToTop(handle);
                Win32ApiHelper.SetForegroundWindow(handle);
            }
        }

        /// <summary>
        /// Opens the DataSet.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="ds">The DataSet.</param>
        public static void Open(long userID, DataSet ds)
        {
            Open(userID, ds, false);
        }

        /// <summary>
        /// Opens the DataSet.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="ds">The DataSet.</param>
        /// <param name="editMode">if set to <c>true</c> entity will opened in edit mode, even if client is on offline mode.</param>
        public static void Open(long userID, DataSet ds, bool editMode)
        {
            // Dispatch is by runtime type: a DataSet of any other type, or a CDocDataSet whose
            // DocType is not Task, Meeting or Decision, is ignored without an error.
            if (ds is CDocDataSet)
            {
                switch ((ds as CDocDataSet).PrimaryDoc.DocType)
                {
                    // All three document types take the same path; only the switch decides whether
                    // anything happens.
                    case (int)DocTypeEnum.Task:
                        OpenCDocDataset(userID, (CDocDataSet) ds, editMode);
                        break;
                    case (int) DocTypeEnum.Meeting:
                        OpenCDocDataset(userID, (CDocDataSet) ds, editMode);
                        break;
                    case (int) DocTypeEnum.Decision:
                        OpenCDocDataset(userID, (CDocDataSet) ds, editMode);
                        break;
                }
            }
            else if (ds is CTemplateDataset)
            {
                // Templates and searches bypass the entity API and are opened by their own manager
                // singletons.
                TemplateManager.Instance.Open(userID, ds);
            }
            else if (ds is CSearchDataSet)
            {
                SearchManager.Instance.Open(userID, ds);
            }
        }

        /// <summary>
        /// Opens the specific ABCon document.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="entityID">The DocId.</param>
        public static void Open(long userID, long entityID)
        {
            // A userID of zero or less falls back to the current account id from the delegate
            // agent API.
            if (userID <= 0)
            {
                userID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
            }

            var ds = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, entityID);
            // A cache miss is logged and the method returns without opening anything.
            if (ds == null)
            {
                Log.ClientLog.Error("Error occured on 'Open(long,long)'. CDoc is null.");
                return;
            }

            Open(userID, ds);
        }

        /// <summary>
        /// Deletes the document.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="docID">The doc ID.</param>
        public static void DeleteDocument(long userID, long docID)
        {
            // The connection is checked before the cache lookup and the manager call.
            ConnectionHelper.EnsureClientConnected();

            CDocDataSet dsDoc = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, docID);
            // A missing document or one with no Docs rows is skipped silently; otherwise the first
            // row's DocType picks the manager.
            if (dsDoc != null && dsDoc.Docs.Rows.Count > 0)
            {
                switch (dsDoc.Docs[0].DocType)
                {
                    case (int)DocTypeEnum.Task:
                        TaskManager.Instance.DeleteDocument(userID, dsDoc);
                        break;
                    case (int)DocTypeEnum.Decision:
                        DecisionManager.Instance.DeleteDocument(userID, dsDoc);
                        break;
                    case (int)DocTypeEnum.Meeting:
                        MeetingManager.Instance.DeleteDocument(userID, dsDoc);
                        break;
                }
            }
        }


        /// <summary>
        /// Publish a document
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="docID">The doc ID.</param>
        public static void PublishDocument(long userID, long docID)
        {
            // Same connection check, lookup and type dispatch as DeleteDocument, but calling
            // PublishDocument on the manager.
            ConnectionHelper.EnsureClientConnected();

            CDocDataSet dsDoc = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, docID);
            if (dsDoc != null && dsDoc.Docs.Rows.Count > 0)
            {
                switch (dsDoc.Docs[0].DocType)
                {
                    case (int)DocTypeEnum.Task:
                        TaskManager.Instance.PublishDocument(userID, dsDoc);
                        break;
                    case (int)DocTypeEnum.Decision:
                        DecisionManager.Instance.PublishDocument(userID, dsDoc);
                        break;
                    case (int)DocTypeEnum.Meeting:
                        MeetingManager.Instance.PublishDocument(userID, dsDoc);
                        break;
                }
            }
        }
        /// <summary>
        /// Duplicate the doc
        /// </summary>
        /// <param name="userID">The user id.</param>
        /// <param name="dsDoc">The ds doc.</param>
        /// <param name="openNewCopy">if set to <c>true</c> [open new copy].</param>
        public static void Duplicate(long userID, CDocDataSet dsDoc, bool openNewCopy)
        {
            ConnectionHelper.EnsureClientConnected();
            // Reads Docs[0], so dsDoc must hold at least one Docs row.
            int type = dsDoc.Docs[0].DocType;

            // Meetings are duplicated only when they are quick docs, through
            // EntityAPI.DuplicateQD; every other meeting shows an error message box and returns.
            if (type == (int)DocTypeEnum.Meeting)
            {
                if (dsDoc.IsQuickDoc())
                {
                    IntPtr handle = ClientProxy.Instance.EntityAPI.DuplicateQD(userID, dsDoc);
                    if (handle != IntPtr.Zero)
                    {
                        Win32ApiHelper.BringWindowToTop(handle);
                        Win32ApiHelper.SetForegroundWindow(handle);
                    }
                    return;
                }

                // Cannot duplicate ActionDoc
                LocalizedMessageBox.Show(Messages.Information.DuplicateActionDocOutlook, Captions.SelraNia,  MessageBoxExButtons.OK,MessageBoxIcon.Error );
                return;
            }

            // Tasks and decisions are copied through EntityFormActionsHelper; a null result means
            // no copy was made and nothing is opened.
            CDocDataSet dsNew = EntityFormActionsHelper.Instance.Duplicate(userID, dsDoc);

            if (dsNew == null)
                return;

            Open(userID, dsNew);
        }

        public static void CarryForward(long userID, CDocDataSet dsDoc, bool openNewCopy)
        {
            int type = dsDoc.Docs[0].DocType;

            // Any document that is not a meeting is rejected with NotImplementedException.
            if (type != (int)DocTypeEnum.Meeting)
                throw new NotImplementedException("Can only carry forward a meeting.");
        }

        /// <summary>
        /// Shows the about dialog.
        /// </summary>
        public static void ShowAbout()
        {
            AboutDialog dlg = new AboutDialog();
            dlg.ShowDialog();
        }

        /// <summary>
        /// Print document
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="id">The doc ID.</param>
        public static void PrintDocument(long userID, long id)
        {
            // The cache lookup may return null; the result is passed to the overload unchecked.
            CDocDataSet ds = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, id);

            PrintDocument(userID, ds);
        }

        /// <summary>
        /// Prints document
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="data">The C doc data set.</param>
        public static void PrintDocument(long userID, CDocDataSet data)
        {
            string html = Printer.GetPrintHtml(data);

            // Only when the primary document has a custom template id above zero are fields
            // hidden; for example, CustomTemplateID 7 loads template 7 from the cache, collects
            // its hidden fields for the "View" rules and strips them from the HTML.
            if (data != null && data.PrimaryDoc.CustomTemplateID > 0)
            {
                var tempalteDataset = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, data.PrimaryDoc.CustomTemplateID);
                var hiddenFields = DocumentRuleHelper.Instance.GetHiddenFields(userID, "View", data, tempalteDataset);
                html = PreviewRulesHelper.HideFields(html, hiddenFields, false);
            }

            // Receives either the full HTML or the filtered HTML, depending on the template check
            // above.
            Printer.EndPrint(html);
        }

       /// <summary>
        /// Releases all handles.
        /// </summary>
        public static void ReleaseAll()
        {
            // Clean up managers
            BaseManager.DisposeAll();

            // Release invoker
            if (invoker != null)
                invoker.Dispose();
        }

        /// <summary>
        /// Returns -1 for null, otherwise the id from the first row of the table that matches the
        /// dataset type; for example, a CSearchDataSet yields Search[0].SearchID. Any other dataset
        /// type throws.
        /// </summary>
        public static long GetItemID(DataSet dataSet)
        {
            if (dataSet == null)
            {
                return -1;
            }
            if (dataSet is CDocDataSet)
            {
                return ((CDocDataSet)dataSet).Docs[0].DocID;
            }
            if (dataSet is CTemplateDataset)
            {
                return ((CTemplateDataset)dataSet).Template[0].TemplateID;
            }
            if (dataSet is CSearchDataSet)
            {
                return ((CSearchDataSet)dataSet).Search[0].SearchID;
            }
            if (dataSet is ReportDataSet)
            {
                return ((ReportDataSet)dataSet).ABReports[0].ReportID;
            }
            throw new Exception("NO IMPLEMENTATION FOR GetItemID for DS of type " + dataSet.DataSetName);
        }

        /// <summary>
        /// Same type dispatch as GetItemID, but returns the first row's TStamp; null gives -1 and
        /// unknown dataset types throw.
        /// </summary>
        public static int GetItemTS(DataSet dataSet)
        {
            if (dataSet == null)
            {
                return -1;
            }
            if (dataSet is CDocDataSet)
            {
                return ((CDocDataSet)dataSet).Docs[0].TStamp;
            }
            if (dataSet is CTemplateDataset)
            {
                return ((CTemplateDataset)dataSet).Template[0].TStamp;
            }
            if (dataSet is CSearchDataSet)
            {
                return ((CSearchDataSet)dataSet).Search[0].TStamp;
            }
            if (dataSet is ReportDataSet)
            {
                return ((ReportDataSet)dataSet).ABReports[0].TStamp;
            }
            throw new Exception("NO IMPLEMENTATION FOR GetItemTS for DS of type " + dataSet.DataSetName);
        }

        /// <summary>
        /// Synchronize selrania calendar with outlook calendar.
        /// </summary>
        /// <param name="userID"></param>
        public static void SynchronizeScheduling(long userID)
        {
            // Delegates straight to CalendarLogic with the given user id.
            CalendarLogic.SynchronizeScheduling(userID);
        }
        
        #endregion Public Methods
        
    }
}
