/*
 * Serves as the abstract base for list-window controllers: a subclass supplies the form through
 * CreateListView and the rows through DownloadDataFromServer, and this class binds those rows to
 * the form and routes the form's buttons to Manager calls. The constructor and SetFormProperties
 * download synchronously. The refresh button instead starts a background path:
 * RefreshDataSourceFromServer queues RebindDataFromServer on the thread pool, which queues
 * ShowProgress alongside it. Both threads share m_stopProgress and the rebind flags. Results are
 * sent back to the UI thread by ThreadSafeRefreshDataSource, which replaces the list on the first
 * load and merges into it afterwards. OpenDialog builds a fresh form, uses it as a modal picker,
 * then disposes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.UI;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Shared.Resources.Messages;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.Progress;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using SelraNia.Client.Common.Utils;

namespace SelraNia.Client.Logic.Controllers
{
    public abstract class BaseListViewController : BaseController
    {
        private enum TemplateListViewFilter
        {
            FAVORITE = 0,
            ACTIVE_ONLY,
            INACTIVE_ONLY,
            ALL_AVAILABLE,
            ALL,
        }

           

        /// <summary>
        /// Has the same signature as ThreadSafeRefreshDataSource, so that method can pass itself to
        /// Form.Invoke and run again on the UI thread.
        /// </summary>
        private delegate void ThreadSafeRefreshDataSourceDelegate(CEntityList dataSource);

        /// <summary>
        /// Set the first time an empty filter expression triggers a full server download in
        /// FilterView, so later empty-filter selections skip that download until
        /// ClearDataDownloadedFlag resets it.
        /// </summary>
        protected bool m_DataDownloaded;
        /// <summary>
        /// Shared between two thread-pool threads: ShowProgress polls it every 100 ms and ends its
        /// loop once it is true. StopProgress sets it, and RebindDataFromServer clears it before
        /// starting the animation.
        /// </summary>
        private bool m_stopProgress;

        private  BaseEntityManager m_Manager;
        /// <summary>
        /// Row filter expression in DataView syntax; the ShowOnlyFavorites getter tests the
        /// selected filter for this text.
        /// </summary>
        private const string IsFavoriteQuery = "IsFavorite = True";
        /// <summary>
        /// Set by the progress handler's Stop or Cancel events and cleared in
        /// RefreshDataSourceFromServer; RebindDataFromServer drops the downloaded list when either
        /// flag is true.
        /// </summary>
        private bool rebindStopped;
        private bool rebindCancelled;

        /// <summary>
        /// Holds the dialog manager of the most recent best-practice window; each new request
        /// replaces the reference.
        /// </summary>
        private ModalDialogManager bpDialogManager;

        /// <summary>
        /// Specific child classes must implement this method to create their list view
        /// </summary>
        protected abstract BaseListViewer CreateListView();

        /// <summary>
        /// Specific child class must download thier data from server
        /// </summary>
        protected abstract CEntityList DownloadDataFromServer(bool refreshResult);

        /// <summary>
        /// Typed view of DataSource; it yields null when DataSource is not a CEntityList. The
        /// setter calls AcceptChanges after storing, so every row of a newly assigned list starts
        /// in the Unchanged state.
        /// </summary>
        internal virtual CEntityList EntityListDS
        {
            [DebuggerNonUserCode()]
            get { return this.DataSource as CEntityList; }
            set 
            { 
                this.DataSource = value;
                EntityListDS.AcceptChanges();
            }
        }

        internal  BaseEntityManager Manager
        {
            [DebuggerNonUserCode()]
            get { return m_Manager; }
            [DebuggerNonUserCode()]
            set { m_Manager = value; }
        }


        /// <summary>
        /// The form cast to BaseListViewer; it is null if Form is null or of another type.
        /// </summary>
        private BaseListViewer MyForm
        {
            [DebuggerNonUserCode()]
            get { return Form as BaseListViewer; }
        }

        /// <summary>
        /// True only when the selected filter contains the favourites query and the filter selector
        /// is locked. Assigning false has no effect. Assigning true selects the FAVORITE key that
        /// InitFilterList registered, then disables the selector so the user cannot leave it.
        /// </summary>
        public bool ShowOnlyFavorites
        {
            get { return MyForm.SelectedViewFilter.Contains(IsFavoriteQuery) && !MyForm.EnableViewFilter; }
            set
            {
                if (value)
                {
                    MyForm.SelectedViewFilter = SelraNia.Shared.Resources.Enums.TemplateListViewFilter.FAVORITE;
                    MyForm.EnableViewFilter = false;
                }
            }
        }

        /// <summary>
        /// The order matters here. InitFilterList writes to MyForm, so the base constructor must
        /// already have set Form. RefreshDataSource then calls the subclass's
        /// DownloadDataFromServer override before the subclass constructor body has run.
        /// </summary>
        public BaseListViewController(long userID, BaseListViewer Form, BaseEntityManager manager)
            : base(userID,Form)
        {
            Manager = manager;
            
            this.InitFilterList();
            RefreshDataSource();

            // The handler is empty here; subclasses override ABClientAPI_ItemChange to react to
            // item changes.
            ABClient.ItemChanged += new EventHandler<DataSetEventArgs>(ABClientAPI_ItemChange);
        }

        protected  virtual void ABClientAPI_ItemChange(object sender, DataSetEventArgs e)
        {
        }

        /// <summary>
        /// Registers two view filters: FAVORITE maps to the IsFavorite expression, and ALL maps to
        /// an empty expression. FilterView treats the empty expression as "show everything" and
        /// uses it to trigger a one-time full download.
        /// </summary>
        private void InitFilterList()
        {
           Dictionary<string,string> viewFilters = new Dictionary<string,string>();            
            viewFilters.Add(SelraNia.Shared.Resources.Enums.TemplateListViewFilter.FAVORITE, IsFavoriteQuery);
            viewFilters.Add(SelraNia.Shared.Resources.Enums.TemplateListViewFilter.ALL,  "");    
           
            MyForm.ViewFilters = viewFilters;
        }

        internal void ClearDataDownloadedFlag()
        {
            m_DataDownloaded = false;
        }

        /// <summary>
        /// Download new data from the server
        /// </summary>
        public virtual void RefreshDataSource()
        {
         // Downloads with refreshResult false and binds through the thread-safe path, so it may be
         // called from any thread.
         CEntityList updatedDataSource = DownloadDataFromServer(false);
            ThreadSafeRefreshDataSource(updatedDataSource);
        }

        /// <summary>
        /// Download new data from the server
        /// </summary>
        public virtual void RefreshDataSource(bool showProgress, DocTypeEnum docType)
        {
            CEntityList updatedDataSource = DownloadDataFromServer(false);
            ThreadSafeRefreshDataSource(updatedDataSource);
        }

        protected void ThreadSafeRefreshDataSource(CEntityList dataSource)
        {
            // Off the UI thread, the call is marshalled synchronously through Invoke, and the
            // re-entered call takes the path below.
            if (Form.InvokeRequired)
            {
                ThreadSafeRefreshDataSourceDelegate d = new ThreadSafeRefreshDataSourceDelegate(ThreadSafeRefreshDataSource);
                Form.Invoke(d, new object[] { dataSource });
                return;
            }

            // On the first load the list is assigned directly. Later loads are merged into the
            // existing list, so the form keeps the same object and MergeDataSource can restore the
            // selection.
            bool isNewDs = EntityListDS == null;
            try
            {
                if (isNewDs)
                    EntityListDS = dataSource;
                else
                    MergeDataSource(dataSource);
            }
            catch(Exception ex)
            {
                Log.ClientLog.Error("Error rebinding data", ex);
                // Logs the failure, then passes the exception on to the caller.
                throw ex;
            }
        }
 

        public void RefreshDataSourceAsynch()
        {
        }

        #region Form & Dispose

        /// <summary>
        /// Creates a new Form in populates it with data and binds them
        /// </summary>
        /// <returns>entity ID of the entity being selected by the user (is he pressed Ok button)</returns>
        public long OpenDialog()
        {
            // Opens the picker with favourites off and progress on.
            return OpenDialog(false, true);
        }

        public long OpenDialog(bool showProgress)
        {
            // Passes the same fixed values as the parameterless overload, whatever showProgress
            // is.
            return OpenDialog(false, true);
        }

        /// <summary>
        /// Returns -1 when there is no form or the dialog does not end with OK. SetFormProperties
        /// builds a new form and RegisterEvents subscribes the normal Open handler to it. That
        /// handler is swapped for ReturnSelection so that opening a row picks it instead of opening
        /// the entity.
        /// </summary>
        public long OpenDialog(bool showOnlyFavorites, bool showProgress)
        {
            long entityID = -1;
            if (Form != null)
            {
                SetFormProperties(showOnlyFavorites, showProgress,DocTypeEnum.Multi);
                MyForm.Open -= BaseListViewController_Open;

                MyForm.Open += new EventHandler<DataRowEventArgs>(BaseListViewController_ReturnSelection);

                MyForm.OpenDialogForSingleSelection();
            
                // BaseListViewController_ReturnSelection sets OK when the user opens a row; any
                // other way of closing leaves entityID at -1.
                if (Form.DialogResult == DialogResult.OK)
                {
                    entityID = MyForm.SelectedItemID;
                }

                MyForm.Open -= BaseListViewController_ReturnSelection;
                MyForm.Open += BaseListViewController_Open;
                // After the form is disposed, a later call to Open sees IsDisposed and rebuilds
                // the form through SetFormProperties.
                Form.Dispose();
            }

            return entityID;
        }

        /// <summary>
        /// Sets properties of the form so it can be opened
        /// </summary>
        private void SetFormProperties()
        {
            this.SetFormProperties(false);
        }

        /// <summary>
        /// Sets properties of the form so it can be opened
        /// </summary>
        protected virtual void SetFormProperties(bool showOnlyFavorites)
        {
            SetFormProperties(showOnlyFavorites, true);
        }


        /// <summary>
        /// Sets properties of the form so it can be opened
        /// </summary>
        protected virtual void SetFormProperties(bool showOnlyFavorites,bool showProgress)
        {
            SetFormProperties(showOnlyFavorites, showProgress, DocTypeEnum.None);
        }

        /// <summary>
        /// Sets properties of the form so it can be opened
        /// </summary>
        protected virtual void SetFormProperties(bool showOnlyFavorites, bool showProgress, DocTypeEnum docType)
        {
            // Builds a new form on every call and disables every row action;
            // BaseListViewController_GridSelectionChanged turns them back on for the row that gets
            // selected. InitFilterList must come after CreateListView because it fills the new
            // form's filter list. ShowOnlyFavorites comes last because it selects the FAVORITE key
            // that InitFilterList registers.
            Form = CreateListView();

            MyForm.EnableOpen = false;
            MyForm.EnableDelete = false;
            MyForm.EnableToggleFavorite = false;
            MyForm.EnableToggleActive = false;
            MyForm.EnablePermissions = false;
            MyForm.AllowEditLookupValues = false;    
            RegisterEvents();

            InitFilterList();
            RefreshDataSource(showProgress,docType);
            BaseController.SetDelegateBar(Form, UserID);
            ShowOnlyFavorites = showOnlyFavorites;
        }

        /// <summary>
        /// Recreates the form when the previous one was disposed, for example by OpenDialog.
        /// </summary>
        internal override void Open()
        {
            if (this.Form.IsDisposed)
            {
                this.SetFormProperties();
            }

            base.Open();
        }

        /// <summary>
        /// Captures the selected rows before unbinding, then empties the list and merges the
        /// update. Because the list is emptied first, rows missing from the update disappear
        /// instead of lingering. The selection is restored only if something was selected.
        /// </summary>
        internal void MergeDataSource(CEntityList updatedDataSource)
        {
            BaseListViewer vf = this.Form as BaseListViewer;
            List<object> rows = vf.SelectedDataRows;
            ClearBinding();            
            EntityListDS.Clear();
            EntityListDS.Merge(updatedDataSource);
            EntityListDS.AcceptChanges();
            BindData();
            if (rows.Count > 0)
                vf.SelectedDataRows = rows;
        }

        /// <summary>
        /// Acts only on rows whose CanDelete is true. The local row is removed only after the
        /// server delete succeeds, so a failed call leaves the row visible. The error is published
        /// rather than rethrown.
        /// </summary>
        protected void Delete(CEntityList.ListRow listRow)
        {
            if (listRow != null && listRow.CanDelete == true)
            {
                try
                {
                    Manager.DeleteEntry(UserID, new long[] { listRow.EntityID });
                    listRow.Table.Rows.Remove(listRow);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.Publish(ex, Errors.UnexpectedError);
                }
            }
        }

        protected void Duplicate(CEntityList.ListRow listRow)
        {            
            Manager.DuplicateEntity(UserID, listRow.EntityID);
        }

        protected void Open(CEntityList.ListRow listRow)
        {
            Manager.Open(this.UserID,listRow.EntityID);         
        }

        /// <summary>
        /// Checks the connection before asking the manager to create the entity.
        /// </summary>
        protected void NewEntity()
        {
            ConnectionHelper.EnsureClientConnected();
            Manager.CreateEntity(this.UserID);    
            RefreshDataSourceAsynch();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Runs only while the base class reports the controller as not yet disposed; it disposes
        /// the form and the data before dropping both references.
        /// </summary>
        public override void Dispose()
        {
            if (IsDisposed == false)
            {                
                Form.Dispose();
                DataSource.Dispose();
                Form = null;
                DataSource = null;
            }
        }

        #endregion

        #region FUNC

        internal override bool Save()
        {
            // true means that we didn't do anything or we are ok to close after Save
            return true;
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs once for each form that SetFormProperties creates. Every handler except NewEntity
        /// checks the connection before acting, and NewEntity does so inside NewEntity().
        /// </summary>
        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            MyForm.NewEntity += new EventHandler(BaseListViewController_NewEntity);            
            MyForm.Open += new EventHandler<DataRowEventArgs>(BaseListViewController_Open);
            MyForm.Duplicate += new EventHandler<DataRowEventArgs>(BaseListViewController_Duplicate);
            MyForm.Delete += new EventHandler<DataRowEventArgs>(BaseListViewController_Delete);
            MyForm.Permissions += new EventHandler<DataRowEventArgs>(BaseListViewController_Permissions);
            MyForm.BestPractice += new EventHandler<DataRowEventArgs>(BaseListViewController_BestPractice);
            MyForm.ToggleFavorite += new EventHandler<DataRowEventArgs>(BaseListViewController_ToggleFavorite);
            MyForm.ToggleEnabled += new EventHandler<DataRowEventArgs>(BaseListViewController_ToggleEnabled);
            MyForm.GridSelectionChanged += new EventHandler<DataRowEventArgs>(BaseListViewController_GridSelectionChanged);
            MyForm.FilterViewChange += new EventHandler(BaseListViewController_FilterViewChange);
            MyForm.RefreshView += new EventHandler(BaseListViewController_RefreshView);
        }

        /// <summary>
        /// Inactive or unusable rows are refused with a message. During the server call, the toggle
        /// button is disabled and a wait cursor is shown; the finally block restores both even if
        /// the call throws. The local flag flips only after the server call returns, and exceptions
        /// are not caught here.
        /// </summary>
        protected void ToggleFavorite(CEntityList.ListRow listRow)
        {                   
            if (listRow.CanUse == false || listRow.IsActive == false)
            {
                MessagesHandler.Instance.ShowInformation(Validations.CantFavoriteInactiveItem);
                return;
            }

            Cursor tcursor = Form.Cursor;
            bool enableToggleFavorite = (Form as BaseListViewer).EnableToggleFavorite;

            Form.Cursor = Cursors.WaitCursor;
            (Form as BaseListViewer).EnableToggleFavorite = false;

            try
            {
                Manager.ToggleFavorite(UserID, listRow.EntityID, !listRow.IsFavorite);
                listRow.IsFavorite = !listRow.IsFavorite;
            }
            finally
            {
                (Form as BaseListViewer).EnableToggleFavorite = enableToggleFavorite;
                Form.Cursor = tcursor;
            }                        
        }

        /// <summary>
        /// Rows the user cannot edit are refused with the same message that ToggleFavorite uses. A
        /// favourite row is first unfavourited on the server, then its enabled state is flipped.
        /// Errors are logged and not rethrown, while the finally block restores the button and the
        /// cursor.
        /// </summary>
        protected void ToggleActive(CEntityList.ListRow listRow)
        {
            if (listRow.CanEdit == false)
            {
                MessagesHandler.Instance.ShowInformation(Validations.CantFavoriteInactiveItem);
                return;
            }

            Cursor tcursor = this.Form.Cursor;
            bool enableToggle = (this.Form as BaseListViewer).EnableToggleActive;

            Form.Cursor = Cursors.WaitCursor;
            (Form as BaseListViewer).EnableToggleActive = false;

            try
            {
                bool active = listRow.IsActive;
                if(listRow.IsFavorite == true)
                    Manager.ToggleFavorite(UserID, listRow.EntityID, false);
                Manager.ToggleEnabled(UserID, listRow.EntityID, !active);
                listRow.IsActive = !active;

                // The local favourite flag is cleared in both directions, which matches
                // ToggleFavorite refusing inactive rows.
                listRow.IsFavorite = false;                

            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
            }
            finally
            {
                (Form as BaseListViewer).EnableToggleActive = enableToggle;
                Form.Cursor = tcursor;
            }
        }

        protected void Permissions(CEntityList.ListRow listRow)
        {
           Manager.OpenPermissions(UserID, listRow.EntityID);
        }

        /// <summary>
        /// Returns the window handle that BaseListViewController_BestPractice gives to
        /// ModalDialogManager.
        /// </summary>
        private IntPtr  BestPractice(CEntityList.ListRow listRow)
        {
            return Manager.OpenBestPractice(UserID,listRow.EntityID);
        }

        protected void FilterView()
        {
            string filterExpression = MyForm.SelectedViewFilter;
            FilterView(filterExpression);
        }

        /// <summary>
        /// Reads and writes the row filter of the List table's default view, using DataColumn
        /// expression syntax.
        /// </summary>
        protected virtual string RowFilter
        {
            get
            {
                return EntityListDS.List.DefaultView.RowFilter;
            }
            set
            {
				EntityListDS.List.DefaultView.RowFilter = value;
            }
        }

        /// <summary>
        /// Example: the first time ALL is chosen, the expression is empty and the flag is false, so
        /// the flag is set and a background download is queued. The empty filter is applied to the
        /// current rows at once, and the new data arrives later through a merge. Choosing ALL again
        /// skips the download. Choosing FAVORITE sets the row filter to "IsFavorite = True".
        /// </summary>
        protected void FilterView(string filterExpression)
        {
            if (filterExpression == String.Empty && !m_DataDownloaded)
            {
                m_DataDownloaded = true;
                RefreshDataSourceFromServer();
            }

            if (EntityListDS == null)
            {
                return;
            }

            RowFilter = filterExpression;            
        }

        #region Events Implimentation

        /// <summary>
        /// Attached only while OpenDialog runs; setting OK is what makes OpenDialog read
        /// SelectedItemID.
        /// </summary>
        private void BaseListViewController_ReturnSelection(object sender, DataRowEventArgs e)
        {
            Form.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        protected virtual void Manager_Closed(object sender, DataSetEventArgs e)
        {
        }

        /// <summary>
        /// When the entity is already in the grid, the name is changed in place. LoadDataRow with
        /// OverwriteChanges then writes the row's values back as both current and original, leaving
        /// the row Unchanged. When the entity is missing, the whole list is downloaded again on the
        /// calling thread.
        /// </summary>
        public virtual void UpdateSelectedRowName(string name,long entityID)
        {
            if ((this.Form as BaseListViewer).GridDataSource != null)
            {
                CEntityList.ListRow r = (this.Form as BaseListViewer).GridDataSource.FindByEntityID(entityID);
                if (r != null)
                {
                    r.Name = name;
                    (this.Form as BaseListViewer).GridDataSource.LoadDataRow(r.ItemArray, LoadOption.OverwriteChanges);
                }
                else
                {
                    //when adding an element via linked control, we cannot refresh the data just with the new item, since from other list lookup values may be added
                    //we have to download it all
                    this.ClearBinding();
                    EntityListDS = DownloadDataFromServer(false);
                    BindData();
                }
            }
        }

        private void BaseListViewController_FilterViewChange(object sender, EventArgs e)
        {
            FilterView();
        }

        /// <summary>
        /// A null row leaves every button as it was. EnableDelete is updated only when CanDelete
        /// has a value, so a null keeps the previous state. Favouriting needs both CanEdit and an
        /// active row. Template and report lists then apply role settings, which are fetched from
        /// the server on every selection change.
        /// </summary>
        protected virtual void BaseListViewController_GridSelectionChanged(object sender, DataRowEventArgs e)
        {
            CEntityList.ListRow r = (CEntityList.ListRow)e.Row;
            if (r == null)
                return;


            MyForm.EnableOpen = true;            
            if(!r.IsCanDeleteNull())
                MyForm.EnableDelete = r.CanDelete;            
            MyForm.EnableToggleActive = r.CanEdit;
            MyForm.EnableToggleFavorite = r.CanEdit && r.IsActive;
            
            MyForm.IsActive = r.IsActive;
            MyForm.IsFavorite = r.IsFavorite;
            MyForm.EnablePermissions = r.CanSetRight;

            if (MyForm is SelraNia.Client.UI.Templates.TemplateListView)
            {
                // Stays true if the settings call fails, so a failed fetch falls back to the
                // row-based rights set above.
                bool CanCreateType = true;
                try
                {
                    CSettingsDataSet dt =  ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID);
                     CanCreateType = dt.CanCreateType;
                    // Lookup values can be edited only when the role and the row both allow it; on
                    // a failed fetch the previous value stays.
                    MyForm.AllowEditLookupValues = dt.CanUpdateType && r.CanEdit;                
                }
                catch(Exception ex)
                {
                    Log.ClientLog.Error("Failed to  set user role's permission for create/ edit type", ex);
                }
                
                // Example: CanCreateType false locks add, duplicate, activation, permissions and
                // best practice for every row. For an active row with CanCreateType true, add and
                // duplicate are on, activation follows CanEdit and permissions follow CanSetRight.
                // Best practice is off in every case.
                if (CanCreateType == false)
                {
                    //Don't allow the user to plan any operation over the Request type(s)-> for now create/update/delete.
                    MyForm.EnableAddNew = MyForm.EnableToggleActive = false;
                    MyForm.EnableDuplicate = false;
                    MyForm.EnablePermissions = MyForm.EnableBestPractice = false;
                }
                else
                {                    
                    if (MyForm.IsActive)
                    {
                        MyForm.EnableAddNew = true;     
                        MyForm.EnableDuplicate = true;
                        MyForm.EnableToggleActive = r.CanEdit;

                        MyForm.EnablePermissions = r.CanSetRight;                            
                        MyForm.EnableBestPractice = false;
                    }
                    else
                        MyForm.EnablePermissions = MyForm.EnableBestPractice = false;
                }

            }

            // The four flags all follow CanCreateReport, which replaces the row-based activation
            // and permission values set above; they stay true if the fetch fails.
            if (MyForm is SelraNia.Client.UI.Report.Forms.ReportListView)
            {
                bool CanCreateReport = true;
                try
                {
                    CSettingsDataSet dt = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID);
                    CanCreateReport = dt.CanCreateReport;
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Failed to  set user role's permission for create/ edit report", ex);
                }

                MyForm.EnableToggleActive = MyForm.EnablePermissions = MyForm.EnableAddNew = MyForm.EnableDuplicate = CanCreateReport;
            }

        }

        protected void BaseListViewController_RefreshView(object sender, EventArgs e)
        {
            this.RefreshDataSourceFromServer();
        }     

        /// <summary>
        /// Lets overrides of RebindDataFromServer check whether the user stopped the refresh.
        /// </summary>
        protected bool RebindStopped
        {
            get { return rebindStopped; }
        }

        protected bool RebindCancelled
        {
            get { return rebindCancelled; }
        }

        /// <summary>
        /// Called by the progress handler's Stop event. The download itself keeps running; its
        /// result is dropped once it returns. RebindCancel differs only in which flag it sets.
        /// </summary>
        public void RebindStop()
        {
            StopProgress();
            rebindStopped = true;            
            MyForm.ButtonRefreshListEnable = true;
        }

        public void RebindCancel()
        {
            StopProgress();
            rebindCancelled = true;            
            MyForm.ButtonRefreshListEnable = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread. It takes the cultures the UI thread stored in the handler,
        /// so localized text matches the UI. It starts the animation on a second pool thread,
        /// downloads with refreshResult true, then hands the list to RebindData unless Stop or
        /// Cancel was pressed meanwhile.
        /// </summary>
        protected virtual void RebindDataFromServer(object handler)
        {
            IProgressHandler h = null;

            try
            {
                h = (IProgressHandler)handler;

                // Set thread name and culture info
                if (Thread.CurrentThread.Name == null)
                    Thread.CurrentThread.Name = "RebindDataFromServer";
                Thread.CurrentThread.CurrentCulture = h.CurrentCulture;
                Thread.CurrentThread.CurrentUICulture = h.CurrentUICulture;

                // Reset interrupt flag
                m_stopProgress = false;

                // Show progress while downloading data
                System.Threading.ThreadPool.QueueUserWorkItem(ShowProgress, h);
                CEntityList dataSource = DownloadDataFromServer(true);

                // Check if download was interrupted
                if (rebindStopped || rebindCancelled)
                    return;

                // Update the list with the new data
                RebindData(dataSource);
            }
            catch (Exception ex)
            {
                // Logged and not rethrown: an unhandled exception on a thread-pool thread would
                // end the process.
                Log.ClientLog.Error("Error rebinding list with values from server", ex);
                return;
            }
            finally
            {
                // Ends the animation and re-enables refresh on every exit path, whether after
                // success, a stop or an error.
                this.StopProgress();
                MyForm.ButtonRefreshListEnable = true;
            }
        }

        private void StopProgress()
        {
            m_stopProgress = true;
        }

        /// <summary>
        /// Owns the handler's lifetime and disposes it when the loop ends. The bar advances one
        /// step every 100 ms and drops back to 0 after about 20 steps, so it cycles roughly every
        /// two seconds until m_stopProgress is set.
        /// </summary>
        private void ShowProgress(object obj)
        {
            IProgressHandler h = (IProgressHandler)obj;
            if (h == null)
                return;

            try
            {
                int maximum = 20;
                h.SetMaximum(maximum, false);
                h.SetProgress(0);

                int step = 0;

                while (m_stopProgress == false)
                {                    
                    if (step++ == maximum)
                    {
                        h.SetProgress(0);
                        step = 0;
                    }

                    h.Increment();

                    Thread.Sleep(100);
                }
            }
            catch
            {
                // An error from the handler ends the animation quietly; the finally block still
                // disposes the handler.
                return;
            }
            finally
            {
                if (h != null)
                {
                    h.Dispose();
                    h = null;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread and returns at once. It disables refresh so only one download runs
        /// at a time, stores the current cultures for the worker, and wires Stop and Cancel to the
        /// rebind flags. The flags are reset before queueing so that an earlier stop cannot drop
        /// this result.
        /// </summary>
        protected virtual void RefreshDataSourceFromServer()
        {
            ConnectionHelper.EnsureClientConnected();
                
            MyForm.ButtonRefreshListEnable = false;
            IProgressHandler h = new ProgressHandler(Captions.DownloadDataProgressTitle, Captions.DownloadDataProgressLabel);
            h.Show();
            h.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            h.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            rebindCancelled = rebindStopped = false;
            h.Cancel += RebindCancel;
            h.Stop += RebindStop;
            System.Threading.ThreadPool.QueueUserWorkItem(RebindDataFromServer, h);
        }

        /// <summary>
        /// Hook for subclasses; the default marshals the list to the UI thread and merges it.
        /// </summary>
        protected virtual void RebindData(CEntityList ds)
        {
            ThreadSafeRefreshDataSource(ds);
        }

        private void BaseListViewController_ToggleFavorite(object sender, DataRowEventArgs e)
        {
            // If EnsureClientConnected throws, e.Cancel is left true; it is reset only when the
            // check passes.
            e.Cancel = true;
            ConnectionHelper.EnsureClientConnected();
            e.Cancel = false;
            ToggleFavorite(e.Row as CEntityList.ListRow);
        }

        private void BaseListViewController_ToggleEnabled(object sender, DataRowEventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();
            ToggleActive(e.Row as CEntityList.ListRow);
        }

        private void BaseListViewController_Permissions(object sender, DataRowEventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();
            this.Permissions(e.Row as CEntityList.ListRow);
        }

        /// <summary>
        /// Shows the best-practice window as a modal child of the list form, using the handle
        /// returned by the manager.
        /// </summary>
        private void BaseListViewController_BestPractice(object sender, DataRowEventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();
            IntPtr entityHandle = this.BestPractice(e.Row as CEntityList.ListRow);
            bpDialogManager = new ModalDialogManager((System.Windows.Forms.Form)MyForm, entityHandle);
            bpDialogManager.ChildWindowClosed += new EventHandler(bpDialogManager_ChildWindowClosed);
            bpDialogManager.Execute();
        }

        private void bpDialogManager_ChildWindowClosed(object sender, EventArgs e)
        {
                        
        }

        private void BaseListViewController_Delete(object sender, DataRowEventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();
            // Checks the connection before asking for confirmation, and deletes only on Yes.
            if (MessagesHandler.Instance.AskYesNo(Confirmations.DeleteEntry) == DialogResultEx.Yes)
            {
                this.Delete(e.Row as CEntityList.ListRow);
            }
        }

        private void BaseListViewController_Open(object sender, DataRowEventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();
            this.Open(e.Row as CEntityList.ListRow);
        }

        private void BaseListViewController_Duplicate(object sender, DataRowEventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();
            this.Duplicate(e.Row as CEntityList.ListRow);
        }

        private void BaseListViewController_NewEntity(object sender, EventArgs e)
        {
            NewEntity();
        }

        #endregion


        #endregion
    }
}
