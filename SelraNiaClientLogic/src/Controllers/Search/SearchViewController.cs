/*
 * Drives the search screen. It loads the user's saved searches from the server and binds them to
 * the list panel, and it rebuilds the favourite-search entries in the user settings as part of
 * each load. It turns the view's button and selection events into actions on searches and on
 * result documents. A chosen search runs on a thread-pool thread through the shared SearchLogic,
 * which hands results back through the ShowSearchResults callback. Results are fetched in batches
 * on request from the results panel. Work that touches the form from another thread is marshalled
 * back to the UI thread with Invoke.
 */
#region

using System.Linq;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Logic.Controllers.Documents;
using SelraNia.Client.Logic.Controllers.Search.DialogControllers;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Logic;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Search.Forms;
using SelraNia.Client.UI.Search.UserControls;
using SelraNia.Client.UI.Utils;
using SelraNia.Common;
using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Threading;
using Messages = SelraNia.Shared.Resources.Messages;

#endregion

namespace SelraNia.Client.Logic.Controllers.Search
{
    /// <summary>
    /// Defines the application controller for the Search View
    /// </summary>
    public class SearchViewController : BaseListViewController
    {
        /// <summary>
        /// The same instance serves both the list loading in DownloadDataFromServer and
        /// PerformSearch, which runs on a thread-pool thread, so it is used from more than one
        /// thread.
        /// </summary>
        private readonly SearchLogic m_SearchLogic = new SearchLogic();
        /// <summary>
        /// Backing field for the read-only ResultsDataSet property.
        /// </summary>
        private CDocDataSet resultsDataSet;
        /// <summary>
        /// Backing field for the read-only SearchesDataSet property.
        /// </summary>
        private CEntityList searchesDataSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchViewController"/> class.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        public SearchViewController(long userID) : base(userID, new SearchView(), SearchManager.Instance)
        {
        }

        private void m_dataRefreshWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SetDataSource(DownloadDataFromServer());
        }

        /// <summary>
        /// Create search view
        /// </summary>
        /// <returns></returns>
        protected override BaseListViewer CreateListView()
        {
            return new SearchView();
        }

        /// <summary>
        /// Uses 'as', so it yields null when Form is not a SearchView. Callers dereference it
        /// directly and rely on Form being the SearchView created for the base constructor.
        /// </summary>
        private SearchView SearchViewForm
        {
            [DebuggerNonUserCode]
            get { return Form as SearchView; }
        }

        /// <summary>
        /// The getter returns a detached copy, while the setter binds the given table itself.
        /// </summary>
        internal override CEntityList EntityListDS
        {
            get
            {
                // A new list is built on each read, so editing the returned copy does not touch
                // the rows shown in the panel.
                var list = new CEntityList();
                // With no data source bound, the empty new list is returned rather than null.
                if (SearchViewForm.GetSearchListPanel.DataSource != null)
                {
                    list.List.Merge(SearchViewForm.GetSearchListPanel.DataSource);
                    // Accepting changes marks the merged rows Unchanged, so the copy carries no
                    // pending edits.
                    list.AcceptChanges();
                }
                return list;
            }
            set
            {
                // The caller's table is bound directly rather than copied.
                SearchViewForm.GetSearchListPanel.DataSource = value.List;
                SearchViewForm.GetSearchListPanel.DataSource.AcceptChanges();
                // The current row filter is reapplied so the new rows obey it at once.
                FilterView();
            }
        }

        /// <summary>
        /// Get results dataset 
        /// </summary>
        public CDocDataSet ResultsDataSet
        {
            [DebuggerNonUserCode]
            get { return resultsDataSet; }
        }

        /// <summary>
        /// Get searches dataset
        /// </summary>
        public CEntityList SearchesDataSet
        {
            [DebuggerNonUserCode]
            get { return searchesDataSet; }
        }

        /// <summary>
        /// Register all events
        /// </summary>
        protected override void RegisterEvents()
        {
            // Base subscriptions are made first, so on any shared event the base handlers run
            // before these. Each call adds every handler again, so calling this twice would make
            // each event fire its handler twice.
            base.RegisterEvents();
            ((SearchView) Form).SearchEvents.ResultsDecisionDelete += SearchEvents_ResultsDecisionDelete;
            ((SearchView) Form).SearchEvents.ResultsDecisionPublish += SearchEvents_ResultsDecisionPublish;
            ((SearchView) Form).SearchEvents.ResultsDecisionFreeze += SearchEvents_ResultsDecisionFreeze;
            ((SearchView) Form).SearchEvents.ResultsDecisionReopen += SearchEvents_ResultsDecisionReopen;

            ((SearchView) Form).SearchEvents.ResultsTaskClose += SearchEvents_ResultsTaskClose;
            ((SearchView) Form).SearchEvents.ResultsTaskDelete += SearchEvents_ResultsTaskDelete;
            ((SearchView) Form).SearchEvents.ResultsTaskForward += SearchEvents_ResultsTaskForward;
            ((SearchView) Form).SearchEvents.ResultsTaskFreeze += SearchEvents_ResultsTaskFreeze;
            ((SearchView) Form).SearchEvents.ResultsTaskReject += SearchEvents_ResultsTaskReject;
            ((SearchView) Form).SearchEvents.ResultsTaskReopen += SearchEvents_ResultsTaskReopen;


            ((SearchView) Form).SearchEvents.SearchDelete += SearchEvents_SearchDelete;
            ((SearchView) Form).SearchEvents.SearchNew += SearchEvents_SearchNew;
            ((SearchView) Form).SearchEvents.SearchOpen += SearchEvents_SearchOpen;
            ((SearchView) Form).SearchEvents.SearchPermissions += SearchEvents_SearchPermissions;
            ((SearchView) Form).SearchEvents.SearchRun += SearchEvents_SearchRun;
            ((SearchView) Form).SearchEvents.SearchToggleEnabled += SearchEvents_SearchToggleEnabled;
            ((SearchView) Form).SearchEvents.SearchToggleFavorite += SearchEvents_SearchToggleFavorite;
            ((SearchView) Form).SearchEvents.FilterSearches += SearchEvents_FilterSearches;
            ((SearchView) Form).SearchEvents.ResultsDocumentOpen += SearchEvents_ResultsDocumentOpen;
            ((SearchView) Form).SearchEvents.SearchSelectionChanged += SearchEvents_SelectionChanged;
            ((SearchView) Form).SearchEvents.ResultsSelectionChanged += SearchEvents_ResultsSelectionChanged;
            ((SearchView) Form).SearchEvents.RefreshView += BaseListViewController_RefreshView;
            ((SearchView) Form).GetSearchResultsPanel.DocumentRequest += searchResultsPanel_DocumentRequest;
            ((SearchView) Form).SearchEvents.ResultsDocumentRestore += SearchEvents_ResultsDocumentRestore;
            ((SearchView) Form).SearchEvents.ResultsDocumentOpenContainingFolder +=
                SearchEvents_ResultsDocumentOpenContainingFolder;
        }

        /// <summary>
        /// Acts only when the row is a document row. If HostFolders is null, the failure is logged
        /// and nothing is opened.
        /// </summary>
        private void SearchEvents_ResultsDocumentOpenContainingFolder(object sender, DataRowEventArgs e)
        {
            var doc = e.Row as CDocDataSet.DocsRow;
            if (doc != null)
            {
                if (ABClient.API.HostFolders != null)
                    ABClient.API.HostFolders.OpenContainingFolder(UserID, doc.DocID, false);
                else
                    Log.ClientLog.Error("Failed on OpenContainingFolder, method 'SearchEvents_ResultsDocumentOpenContainingFolder'");
            }
        }

        /// <summary>
        /// The &amp;&amp; chain short-circuits, so DocRestore runs only for a non-null document
        /// row. FolderID is changed locally only when the restore reports success.
        /// </summary>
        private void SearchEvents_ResultsDocumentRestore(object sender, DataRowEventArgs e)
        {
            if ((e.Row != null) && (e.Row is CDocDataSet.DocsRow) &&
                (BaseDocController.DocRestore(UserID, ((CDocDataSet.DocsRow) e.Row).DocID)))
            {
                ((CDocDataSet.DocsRow) e.Row).FolderID = 100;
            }
        }

        /// <summary>
        /// Maps the selected result's capability flags onto the results panel buttons. Delete is
        /// enabled if any one of CanDelete, CanCancel or CanMoveToRecycle is set. For example, only
        /// CanMoveToRecycle true still enables Delete. Open containing folder needs a non-null
        /// FolderID equal to ROOT_FOLDER.
        /// </summary>
        private void SearchEvents_ResultsSelectionChanged(object sender, DataRowEventArgs e)
        {
            var selectedRow = e.Row as CDocDataSet.DocsRow;

            ((SearchView) Form).GetSearchResultsPanel.EnableClose = selectedRow.CanComplete;
            ((SearchView) Form).GetSearchResultsPanel.EnableDelete = (selectedRow.CanDelete ||
                                                                      selectedRow.CanCancel ||
                                                                      selectedRow.CanMoveToRecycle);
            ((SearchView) Form).GetSearchResultsPanel.EnableForward = selectedRow.CanForward;
            ((SearchView) Form).GetSearchResultsPanel.EnableFreeze = selectedRow.CanFreeze;
            ((SearchView) Form).GetSearchResultsPanel.EnablePublish = selectedRow.CanPublish;
            ((SearchView) Form).GetSearchResultsPanel.EnableReject = selectedRow.CanReject;
            ((SearchView) Form).GetSearchResultsPanel.EnableReopen = selectedRow.CanReopen;
            ((SearchView) Form).GetSearchResultsPanel.EnableOpenContainingFolder = !selectedRow.IsFolderIDNull() &&
                                                                                    selectedRow.FolderID == SelraNia.Common.Types.FolderConstants.ROOT_FOLDER;
        }

        /// <summary>
        /// Maps the selected search's flags onto the list panel buttons. Delete and Permissions
        /// need both the row flag and the user's create-search right. Execute and the favourite
        /// toggle need the search to be active. Open is always enabled. For example, CanDelete true
        /// with CanCreateSearch false leaves Delete disabled.
        /// </summary>
        private void SearchEvents_SelectionChanged(object sender, DataRowEventArgs e)
        {
            var dataRow = e.Row as CEntityList.ListRow;

            // Defaults to true so that a failed settings lookup does not take buttons away. The
            // row flags alone then decide.
            bool canCreateSearch = true;

            try
            {
                canCreateSearch = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID).CanCreateSearch;
            }
            catch (Exception ex)
            {
                // The failure is only logged, and the default of true is kept for the rest of the
                // method.
                Log.ClientLog.Error("Failed to  set user role's permission for create/ edit search on search selection change", ex);
            }
            // EnableAddNew 
            ((SearchView) Form).GetSearchListPanel.EnableAddNew = canCreateSearch;
            ((SearchView) Form).GetSearchListPanel.EnableDelete = dataRow.CanDelete && canCreateSearch;
            ((SearchView) Form).GetSearchListPanel.EnableExecute = dataRow.IsActive;
            ((SearchView) Form).GetSearchListPanel.EnableOpen = true;
            ((SearchView) Form).GetSearchListPanel.EnableToggleFavorite = dataRow.IsActive;
            ((SearchView) Form).GetSearchListPanel.IsFavorite = dataRow.IsFavorite;
            ((SearchView) Form).GetSearchListPanel.EnablePermissions = dataRow.CanEdit && canCreateSearch;
        }

        private void SearchEvents_FilterSearches(object sender, EventArgs e)
        {
            // Reapplies the current row filter to the search list.
            FilterView();
        }

        private void SearchEvents_ResultsDocumentOpen(object sender, DataRowEventArgs e)
        {
            var dataRow = e.Row as CDocDataSet.DocsRow;
            if (dataRow != null)
            {
                // Called before opening, so any refresh of the cached copy against the row's
                // timestamp happens before the document is shown.
                TryRefreshCachedItem(dataRow.DocID, dataRow.TStamp);
                ABClient.Open(UserID, dataRow.DocID);
            }
            
        }

        /// <summary>
        /// Rebinds the data.
        /// </summary>
        /// <param name="ds">The ds.</param>
        protected override void RebindData(CEntityList ds)
        {
            // Can be called from a worker thread, so ShowSearches is sent to the UI thread with
            // Invoke when needed.
            if (SearchViewForm.InvokeRequired)
            {
                SearchViewForm.Invoke(new Action<CEntityList>(SearchViewForm.ShowSearches), ds);
            }
            else
            {
                SearchViewForm.ShowSearches(ds);
            }
        }

        /// <summary>
        /// Refresh data source
        /// </summary>
        public override void RefreshDataSource()
        {
            // ShowSearches is called here without Invoke, so per WinForms rules this method must
            // run on the UI thread. A null download leaves the view as it is.
            CEntityList dataSetList = DownloadDataFromServer();
            if (dataSetList == null)
                return;
            SearchViewForm.ShowSearches(dataSetList);
            FilterView();
        }

        private void SetDataSource(CEntityList dataSource)
        {
            // When called off the UI thread, the method invokes itself through
            // SetDataSourceHandler. The second call runs on the UI thread, where InvokeRequired is
            // false, so it takes the else branch. Invoke is synchronous, so the caller waits until
            // the list is shown.
            if (Form.InvokeRequired)
            {
                var d = new SetDataSourceHandler(SetDataSource);
                Form.Invoke(d, new object[] {dataSource});
            }
            else
            {
                ((SearchView) Form).ShowSearches(dataSource);
            }
        }

        /// <summary>
        /// Downloads the data from server.
        /// </summary>
        /// <returns></returns>
        protected override CEntityList DownloadDataFromServer(bool refreshResult = false)
        {
            // Connection is ensured before either server call below.
            ConnectionHelper.EnsureClientConnected();
            CEntityList searches = m_SearchLogic.GetAllAvailableSearches(UserID);
            // The settings are fetched alongside the searches so the favourite list can be rebuilt
            // from the fresh search list.
            CSettingsDataSet userSettingsByDlegateID = ClientProxy.Instance.DelegateAgentAPI.GetUserSettingsByDlegateID(UserID);

            // all the active Favorite Searches are added to the User Settings
            if (userSettingsByDlegateID != null)
            {
                // Clearing first means the table ends up holding exactly the current favourites.
                // Any stale or deactivated entries are dropped.
                userSettingsByDlegateID.FavoriteSearches.Clear();
                foreach (var searchRow in searches.List)
                {
                    // Only searches that are both favourite and active are kept. For example,
                    // favourite-active A, favourite-inactive B and plain C leave only A in
                    // FavoriteSearches.
                    if (searchRow.IsFavorite && searchRow.IsActive)
                    {
                        userSettingsByDlegateID.FavoriteSearches.AddFavoriteSearchesRow(searchRow.EntityID,
                            searchRow.TStamp, searchRow.Name);
                    }
                }
            }

            // The searches are returned even when no user settings came back.
            return searches;
        }

        /// <summary>
        /// Collects one IDS row per requested document ID, each with 0 as its second value, and
        /// asks the server for their aggregated results. It never returns null. An empty ID array
        /// skips the server call and returns an empty set. A thrown error is published with the
        /// download-failed message and also yields an empty set, as does a null reply.
        /// </summary>
        private CDocDataSet GetSingleCDoc(long userID, long[] docs)
        {
            var results = new CDocDataSet();
            var entityList = new EntityIDDataSet();

            foreach (long docID in docs)
            {
                entityList.IDS.AddIDSRow(docID, 0);
            }

            if (entityList.IDS.Count > 0)
            {
                try
                {
                    results = ClientProxy.Instance.SearchesAPI.AggregateSearchResults(userID, entityList);
                }
                catch (Exception ex)
                {
                    // Nulling here lets the single null check below supply the empty dataset.
                    results = null;

                    ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocDownloadFailed);
                }
            }
            if (results == null)
                results = new CDocDataSet();

            return results;
        }

        /// <summary>
        /// Opens the permissions dialog.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="searchDataSet">The search data set.</param>
        public static void OpenPermissionsDialog(long userID, CSearchDataSet searchDataSet)
        {
            // Requires at least one Search row and a Principals row whose PrincipalID equals that
            // search's CreatedBy. Otherwise the [0] indexing throws.
            var dialog = new PermissionsDialog();
            var dialogController =
                new SearchPermissionDialogController(userID,
                    dialog,
                    searchDataSet);

            // The dialog is editable only when the user may edit the search.
            dialog.EnabledControls = searchDataSet.Search[0].CanEdit;
            dialog.CreatedBy =
                searchDataSet.Principals.Select("PrincipalID=" + searchDataSet.Search[0].CreatedBy)[0][
                    "PrincipalName"].ToString();

            var result = dialogController.ShowPermissions();
            // Changes are applied only when the dialog returned OK and the search is editable. A
            // Cancel, or a read-only search, leaves the dataset untouched.
            if ((result == DialogResult.OK) && (searchDataSet.Search[0].CanEdit))
            {
                //needed to save in the value properly
                searchDataSet.Rights.AcceptChanges();
                // Because AcceptChanges ran first, Delete only marks each existing row as Deleted
                // instead of removing it, so this foreach over Rows is not disturbed. Rights whose
                // principal no longer appears in the dialog's table are dropped.
                foreach (DataRow row in searchDataSet.Rights.Rows)
                {
                    if (dialogController.RightTableValues.Select(
                        "PrincipalID=" + (
                                             ((CSearchDataSet.RightsRow) row).PrincipalID)).Length == 0)
                    {
                        row.Delete();
                    }
                }
                
                // The merge adds or updates the dialog's rows. For example, existing principals 1
                // and 2 with dialog rows 2 and 3 end with 1 deleted, 2 kept and 3 added.
                searchDataSet.Rights.Merge(dialogController.RightTableValues);
                // Commits the deletions and merged rows before the whole dataset is sent to the
                // server.
                searchDataSet.AcceptChanges();

                var searchLogic = new SearchLogic();
                searchLogic.UpdateSearches(userID, new[] {searchDataSet});
            }
        }

        /// <summary>
        /// After a search editor closes, the list is reloaded. If e.Data is not a CSearchDataSet or
        /// has no Search row, the exception is routed to UIExceptionHandler.
        /// </summary>
        protected override void Manager_Closed(object sender, DataSetEventArgs e)
        {
            try
            {
                UpdateSelectedRowName((e.Data as CSearchDataSet).Search[0].Name, (e.Data as CSearchDataSet).Search[0].SearchID);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Reads and writes the list panel's filter, so the base FilterView acts on the search
        /// list.
        /// </summary>
        protected override string RowFilter
        {
            get { return SearchViewForm.GetSearchListPanel.RowFilter; }
            set { SearchViewForm.GetSearchListPanel.RowFilter = value; }
        }

        /// <summary>
        /// Downloads the whole search list again and rebinds it instead of patching one row. The
        /// renamed row therefore shows whatever the server now holds.
        /// </summary>
        public override void UpdateSelectedRowName(string updatedValue, long entityID)
        {
            ((Form as SearchView).GetSearchListPanel.DataSource) = DownloadDataFromServer().List;
            FilterView();
        }

        /// <summary>
        /// Only created or modified searches, while connected, cause a reload. Other operations and
        /// data types are ignored.
        /// </summary>
        protected override void ABClientAPI_ItemChange(object sender, DataSetEventArgs e)
        {
            try
            {
                if (e.Operation == DataSetEventArgs.DataSetOperation.Modified || e.Operation == DataSetEventArgs.DataSetOperation.Created)
                {
                    if (e.Data is CSearchDataSet && ConnectionHelper.IsClientConnected())
                    {
                        UpdateSelectedRowName((e.Data as CSearchDataSet).Search[0].Name, (e.Data as CSearchDataSet).Search[0].SearchID);
                    }
                }
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The event args are passed by ref and the results are written back into them. A null
        /// request leaves RequestResults unchanged.
        /// </summary>
        private void searchResultsPanel_DocumentRequest(object sender, ref SearchResultsPanel.DocumentRequestEventArgs e)
        {
            if (e.RequestedDocuments != null)
            {
                e.RequestResults = GetSingleCDoc(UserID, e.RequestedDocuments);
            }
        }

        private void SearchEvents_SearchToggleFavorite(object sender, DataRowEventArgs e)
        {
            // Connection is ensured before the base toggle runs. The 'as' cast hands the base
            // method null for any row that is not a search list row.
            ConnectionHelper.EnsureClientConnected();
            ToggleFavorite(e.Row as CEntityList.ListRow);
        }

        private void SearchEvents_SearchToggleEnabled(object sender, DataRowEventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();
            // Same order as the favourite toggle: connect first, then toggle the active flag on
            // the cast row.
            ToggleActive(e.Row as CEntityList.ListRow);
        }
        #region Perform Search thread work

        /// <summary>
        /// Returns at once, and the results arrive later through ShowSearchResults. A null row or a
        /// non-list row queues nothing, although the results panel is hidden only when a row is
        /// given.
        /// </summary>
        private void SearchEvents_SearchRun(object sender, DataRowEventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();
            if (e.Row != null)
            {
                ((SearchView) Form).HideSearchResultsPanel();

                var row = e.Row as CEntityList.ListRow;
                if (row != null)
                {
                    // Thread-pool threads do not take on the UI thread's cultures. Both are
                    // captured here and applied in PerformSearch, so server messages and
                    // formatting match the UI.
                    var args =
                        new PerformSearchArgs
                            {
                                UserID = UserID,
                                EntityID = row.EntityID,
                                Callback = ShowSearchResults,
                                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                                CurrentUICulture = Thread.CurrentThread.CurrentUICulture
                            };
                    ThreadPool.QueueUserWorkItem(PerformSearch, args);

                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread.
        /// </summary>
        private void PerformSearch(object obj)
        {
            try
            {
                // Pool threads are reused and Thread.Name can be set only once, so it is named
                // only when still unnamed.
                if (Thread.CurrentThread.Name == null)
                    Thread.CurrentThread.Name = "PerformSearch";
                var args = obj as PerformSearchArgs;

                // Anything other than PerformSearchArgs ends the work silently.
                if (args == null)
                {
                    return;
                }

                Thread.CurrentThread.CurrentCulture = args.CurrentCulture;
                Thread.CurrentThread.CurrentUICulture = args.CurrentUICulture;

                m_SearchLogic.PerformSearch(args.UserID, args.EntityID, args.Callback);
            }
            catch (LogicException ex)
            {
                // A non-empty HelpLink is shown in place of the message. For example, an empty
                // HelpLink falls back to ex.Message.
                string message = !string.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : ex.Message;
                Log.ClientLog.Error("Error in Perform Search", ex);
                ((SearchView) Form).HideSearchResults();
                if (Form.InvokeRequired)
                {
                    // The error is published on the UI thread so the message box is owned by the
                    // form.
                    Form.Invoke((MethodInvoker) delegate
                                                    {
                                                        ExceptionHandler.Instance.Publish(Form,
                                                                                          message);
                                                    }
                        );
                }
            }
            catch (Exception ex)
            {
                ((SearchView) Form).HideSearchResults();
                if (Form.InvokeRequired)
                {
                    Form.Invoke((MethodInvoker) delegate
                                                    {
                                                        ExceptionHandler.Instance.Publish(Form, ex);
                                                    }
                        );
                }
                // Logged after the user has been told.
                Log.ClientLog.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Results are always displayed first. The no-documents notice appears only when the search
        /// succeeded and the results or ID list is null or empty. A failed search shows no notice
        /// even with empty results.
        /// </summary>
        private void ShowSearchResults(CDocDataSet results, EntityIDDataSet dsEntityList, bool searchSucceeded)
        {
            ((SearchView) Form).ShowSearchResults(results, dsEntityList);
            if (searchSucceeded)
            {
                if ((results == null) || (dsEntityList == null) || (results.Docs.Count == 0) ||
                    (dsEntityList.IDS.Count == 0))
                {
                    MessagesHandler.Instance.ShowMessage(Form, Messages.Information.SearchNoDocumentsFound);
                }
            }
        }

        #endregion

        private void SearchEvents_SearchPermissions(object sender, DataRowEventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();
            // Connection is ensured before the base permissions action receives the cast row.
            Permissions(e.Row as CEntityList.ListRow);
        }

        private void SearchEvents_SearchOpen(object sender, DataRowEventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();
            // Connection is ensured before the base open action receives the cast row.
            Open(e.Row as CEntityList.ListRow);
        }

        private void SearchEvents_SearchNew(object sender, EventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();
            // Connection is ensured before a new search is created.
            NewEntity();
        }

        private void SearchEvents_SearchDelete(object sender, DataRowEventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();
            // Nothing is deleted unless the user answers Yes.
            if (MessagesHandler.Instance.AskYesNo(Messages.Confirmations.DeleteEntry) == DialogResultEx.Yes)
            {
                Delete(e.Row as CEntityList.ListRow);
            }
        }

        #region Document enhanced commands

        /// <summary>
        /// Each task command below ignores rows that are not document rows and passes the document
        /// ID to TaskManager.
        /// </summary>
        private void SearchEvents_ResultsTaskReopen(object sender, DataRowEventArgs e)
        {
            var row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                TaskManager.Instance.ReopenTask(UserID, row.DocID);
            }
        }

        private void SearchEvents_ResultsTaskReject(object sender, DataRowEventArgs e)
        {
            var row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                TaskManager.Instance.RejectTask(UserID, row.DocID);
            }
        }

        private void SearchEvents_ResultsTaskFreeze(object sender, DataRowEventArgs e)
        {
            var row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                // The third argument is passed as true here, as it is for CompleteTask below.
                TaskManager.Instance.FreezeTask(UserID, row.DocID, true);
            }
        }

        private void SearchEvents_ResultsTaskForward(object sender, DataRowEventArgs e)
        {
            var row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                TaskManager.Instance.ForwardTask(UserID, row.DocID);
            }
        }

        private void SearchEvents_ResultsTaskDelete(object sender, DataRowEventArgs e)
        {
            var row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                // Task deletion goes through ABClient, the same path used for decision and meeting
                // deletion.
                ABClient.DeleteDocument(UserID, row.DocID);
            }
        }

        private void SearchEvents_ResultsTaskClose(object sender, DataRowEventArgs e)
        {
            var row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                TaskManager.Instance.CompleteTask(UserID, row.DocID, true);
            }
        }

        private void SearchEvents_ResultsMeetingPublish(object sender, DataRowEventArgs e)
        {
            var row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                ABClient.PublishDocument(UserID, row.DocID);
            }
        }

        private void SearchEvents_ResultsMeetingDelete(object sender, DataRowEventArgs e)
        {
            var row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                ABClient.DeleteDocument(UserID, row.DocID);
            }
        }

        /// <summary>
        /// Decision publish uses the same ABClient call as meeting publish.
        /// </summary>
        private void SearchEvents_ResultsDecisionPublish(object sender, DataRowEventArgs e)
        {
            var row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                ABClient.PublishDocument(UserID, row.DocID);
            }
        }

        /// <summary>
        /// Freeze and reopen for decisions go through DecisionManager rather than TaskManager.
        /// </summary>
        private void SearchEvents_ResultsDecisionFreeze(object sender, DataRowEventArgs e)
        {
            var row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                DecisionManager.Instance.FreezeDecision(UserID, row.DocID);
            }
        }

        private void SearchEvents_ResultsDecisionReopen(object sender, DataRowEventArgs e)
        {
            var row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                DecisionManager.Instance.ReopenDecision(UserID, row.DocID);
            }
        }

        private void SearchEvents_ResultsDecisionDelete(object sender, DataRowEventArgs e)
        {
            var row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                ABClient.DeleteDocument(UserID, row.DocID);
            }
        }

        #endregion Document enhanced commands

        #region BaseViewController implementation

        /// <summary>
        /// Always returns true and does no work.
        /// </summary>
        internal override bool Save()
        {
            return true;
        }

        /// <summary>
        /// Clean up any remaining items.
        /// </summary>
        public override void Dispose()
        {
            // The IsDisposed guard makes the cleanup run only while not disposed. The form is
            // disposed before the data source, and both references are then nulled.
            if (!IsDisposed)
            {
                Form.Dispose();
                DataSource.Dispose();

                Form = null;
                DataSource = null;
            }
        }
        #endregion

        #region Nested type: SetDataSourceHandler

        /// <summary>
        /// Matches SetDataSource's signature so that it can be passed to Form.Invoke.
        /// </summary>
        private delegate void SetDataSourceHandler(CEntityList dataSource);

        #endregion
        /// <summary>
        /// Carries the user, search ID and result callback to the pool thread. CurrentCulture and
        /// CurrentUICulture come from the ThreadArgs base class.
        /// </summary>
        private class PerformSearchArgs : ThreadArgs
        {
            private long userID;

            public long UserID
            {
                get
                {
                    return userID;
                }
                set
                {
                    userID = value;
                }
            }

            private long entityID;

            public long EntityID
            {
                get { return entityID; }
                set { entityID = value; }
            }


            private ShowSearchResultsCallback callback;

            public ShowSearchResultsCallback Callback
            {
                get { return callback; }
                set { callback = value; }
            }

        }
    }

}
