/*
 * Drives a search-criteria dialog. It builds lookup tables of document types, statuses, search-in
 * fields, date fields and templates, loads a search dataset's simple, advanced and cross-data
 * criteria into the form, and reads them back when the user searches or closes. Each constructor
 * prepares DataSource and SearchInfo, fills the lookup set, applies search-in defaults and then
 * calls InitForm, which binds the form and builds the advanced-fields menu on a pool thread. Find
 * Now copies the form into a fresh SearchInformation and runs the query on a pool thread, handing
 * results back through ShowSearchResults. Closing may save the search through SearchLogic,
 * depending on the CriteriaCreationOptions flags given at construction. Result-row events call
 * task, decision and document managers and then reload the affected row.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using System.Drawing.Printing;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Search.Dialogs;
using SelraNia.Common;
using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.DataSets.ClientBindingDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Search;
using CriteriaInformation = SelraNia.Common.Search.CriteriaInformation;
using SelraNia.Common.Utilities;
using SelraNia.Common.Validation;
using SelraNia.Client.UI.Utils;
using SelraNia.Client.UI.Search;
using SelraNia.Client.UI.Search.UserControls;
using SelraNia.Shared.Resources;
using SelraNia.Common.Types;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Logic.Logic;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Common.Utils;
using Messages = SelraNia.Shared.Resources.Messages;
namespace SelraNia.Client.Logic.Controllers.Search
{
    /// <summary>
    /// SearchInfo wraps DataSource and is the working copy that form values are written into and
    /// read back from. SearchForm is the typed view of the form these methods drive.
    /// </summary>
    public class SearchCriteriasDialogController : BaseController
    {
        /// <summary>
        /// Interval given to the form whenever the date operator changes. Following and Previous
        /// show only this interval.
        /// </summary>
        const int DEFAULT_DATE_INTERVAL = 3;
        /// <summary>
        /// In case no ListRow instance is selected, this value will denote that the Template list must be
        /// empty (e.g. SelectedTemplateId == -1L)
        /// </summary>
        const long NO_TEMPLATE = -1;


        /// <summary>
        /// Statuses left out when the status lookup is built, so they never appear as choices.
        /// </summary>
        readonly List<StatusEnum> blackStatusList = new List<StatusEnum>(
            new StatusEnum[] {
                StatusEnum.Undefined,
                StatusEnum.ForwardingInProcess,
                StatusEnum.Forwarding
            });


        /// <summary>
        /// Static backing delegate for IDChange. Handlers are therefore shared by every instance of
        /// this controller and are raised by the static OnIDChange overloads.
        /// </summary>
        static ConrollerIdChangeEventHandler m_idChangeEvent;

        /// <summary>
        /// True only when the first constructor created a brand-new search. Save then calls
        /// CreateSearch; otherwise it calls UpdateSearches.
        /// </summary>
        bool m_CreateNewSearch = false;
        /// <summary>
        /// Flags given at construction. InitForm, Save, Form_Closing and the result handlers test
        /// single bits with a mask.
        /// </summary>
        CriteriaCreationOptions m_CriteriaCreationOptions;
        SearchInformation m_SearchInfo = default(SearchInformation);
        /// <summary>
        /// Lookup tables bound to the form. They are built once by InitSearchLookupDataSet and
        /// queried by SetSearchInFieldsDefaults, so they must be filled before defaults are
        /// applied.
        /// </summary>
        SearchLookupDataSet m_SearchLookupDS = default(SearchLookupDataSet);

        /// <summary>
        /// Bit values combine. A test such as (options &amp; AllowSave) &gt; 0 is true when that
        /// bit is set, whatever else is set. For example, SearchAndSelect is 0x4 | 0x8 | 0x10 |
        /// 0x20 = 0x3C, which sets quick cancel, hidden toolbar, hidden name and creator-only
        /// together.
        /// </summary>
        [Flags]
        public enum CriteriaCreationOptions
        {
            None = 0x0,
            CreateSearchInDataBase = 0x1,
            AllowSave = 0x2,
            AllowQuickCancel = 0x4,
            HideResultsToolbar = 0x8,
            HideSearchName = 0x10,
            AllowOnlyCreatorDocuments = 0x20,
            HideSearchDeleted = 0x40,
            /// <summary>
            /// This option is required on setting user role permission. Regular search allow only to use existing search and look at the results
            /// but without the ability to delete, to edit or to chage hierarchy
            /// </summary>
            RegularPermission = 0x80,
            /// <summary>
            /// Common combination for search and select needs
            /// </summary>
            SearchAndSelect = AllowQuickCancel | HideResultsToolbar | HideSearchName | AllowOnlyCreatorDocuments,
        }

        /// <summary>
        /// Typed view of the base Form. It is null if Form is not a SearchCriteriasDialog, or after
        /// Dispose has set Form to null.
        /// </summary>
        SearchCriteriasDialog SearchForm { get { return Form as SearchCriteriasDialog; } }

        /// <summary>
        /// Set by the form's SearchChanged event and by a doc type change, and reset at the end of
        /// InitForm. Form_Closing treats it like pending dataset changes when deciding whether to
        /// save or prompt.
        /// </summary>
        bool SearchChanged { get; set; }

        SearchInformation SearchInfo
        {
            get { return m_SearchInfo; }
            set { m_SearchInfo = value; }
        }

        /// <summary>
        /// Simple-search criteria dataset of the current SearchInfo. It follows SearchInfo when
        /// that is replaced.
        /// </summary>
        internal CSearchCriteriasDataSet Criteria
        {
            get
            {
                return SearchInfo.SimpleSearchInfo.DataSource;
            }
        }

        /// <summary>
        /// Doc type last applied, held as a long so it compares directly with
        /// ValueChagedEventArgs.NewValue. It lets SearchForm_DocumentTypeChanged ignore events that
        /// carry the type already shown.
        /// </summary>
        private long? oldValue;

        /// <summary>
        /// Copied from the form in Form_Closing, so callers can read the chosen document after the
        /// dialog closes.
        /// </summary>
        public long? SelectedDocID { get; set; }

        public StatusEnum SelectedDocStatus { get; set; }

        public string DialogTitle
        {
            get { return Form.Text; }
            set { Form.Text = value; }
        }

        public bool EnableDocTypeChange
        {
            get { return SearchForm.EnableDocTypeSelection; }
            set { SearchForm.EnableDocTypeSelection = value; }
        }

        /// <summary>
        /// Static event: a handler added through any instance stays registered until removed, and
        /// it receives null as its sender.
        /// </summary>
        public static event ConrollerIdChangeEventHandler IDChange
        {
            add { m_idChangeEvent += value; }
            remove { m_idChangeEvent -= value; }
        }

        private long dummyPrincipalID;
        /// <summary>
        /// Supplies temporary principal IDs for principals added on the client. The first read
        /// seeds the counter from GeneralFactory.NextKey. The post-decrement returns the current
        /// value, and each later read returns one less: a seed of 100 gives 100, 99, 98. If the
        /// counter reaches zero, the next read seeds it again.
        /// </summary>
        protected long DummyPrincipalID
        {
            get
            {
                if (dummyPrincipalID == 0)
                    dummyPrincipalID = GeneralFactory.NextKey();
                return dummyPrincipalID--;
            }
        }

        /// <summary>
        /// Creates a brand-new search for the user. AcceptChanges marks the factory rows as
        /// original, so only later edits count toward HasChanges in Form_Closing. The lookup set is
        /// filled before SetSearchInFieldsDefaults, which selects search-in rows from it, and
        /// InitForm runs last.
        /// </summary>
        public SearchCriteriasDialogController(long userID, CriteriaCreationOptions options)
            : base(userID, new SearchCriteriasDialog(UserResolverAgent.Instance))
        {
            m_CriteriaCreationOptions = options;
            m_CreateNewSearch = true;
            DataSource = SearchFactory.CreateSearch(userID);
            DataSource.AcceptChanges();
            SearchInfo = new SearchInformation(DataSource as CSearchDataSet);
            InitSearchLookupDataSet();
            SearchInfo = SetSearchInFieldsDefaults(SearchInfo.DocType, SearchInfo);
            InitForm();
        }

        /// <summary>
        /// Opens a search dataset supplied by the caller. AcceptChanges is called on that same
        /// dataset before it becomes DataSource, so changes it already held are committed and only
        /// edits made in this dialog are detected. m_CreateNewSearch stays false, so a database
        /// save updates rather than creates.
        /// </summary>
        public SearchCriteriasDialogController(long userID, CriteriaCreationOptions options, CSearchDataSet searchCDS)
            : base(userID, new SearchCriteriasDialog(UserResolverAgent.Instance))
        {
            m_CriteriaCreationOptions = options;
            searchCDS.AcceptChanges();
            DataSource = searchCDS;
            SearchInfo = new SearchInformation(DataSource as CSearchDataSet);
            InitSearchLookupDataSet();
            SearchInfo = SetSearchInFieldsDefaults(SearchInfo.DocType, SearchInfo);
            InitForm();
        }

        /// <summary>
        /// Builds a search from existing criteria through SearchFactory. As with the dataset
        /// constructor, m_CreateNewSearch stays false, so a database save goes through
        /// UpdateSearches.
        /// </summary>
        public SearchCriteriasDialogController(long userID, CriteriaCreationOptions options, CSearchCriteriasDataSet criteria)
            : base(userID, new SearchCriteriasDialog(UserResolverAgent.Instance))
        {
            m_CriteriaCreationOptions = options;
            DataSource = SearchFactory.CreateSearch(userID, criteria);
            DataSource.AcceptChanges();
            SearchInfo = new SearchInformation(DataSource as CSearchDataSet);
            InitSearchLookupDataSet();
            SearchInfo = SetSearchInFieldsDefaults(SearchInfo.DocType, SearchInfo);
            InitForm();
        }

        /// <summary>
        /// Disposes the form and the dataset and clears both references, guarded by IsDisposed.
        /// </summary>
        public override void Dispose()
        {
            if (!IsDisposed)
            {
                Form.Dispose();
                DataSource.Dispose();
                Form = null;
                DataSource = null;
            }
        }

        /// <summary>
        /// Fills the lookup dataset once; later calls find the field already set and do nothing.
        /// Two doc-type rows are created, Task and Meeting, and every other table links its rows to
        /// one of them by the prefix of the enum name.
        /// </summary>
        private void InitSearchLookupDataSet()
        {
            if (m_SearchLookupDS == null)
            {
                m_SearchLookupDS = new SearchLookupDataSet();

                #region DOC TYPE
                // These two rows are the parents for the status, search-in, where-I'm-in and
                // date-field rows. The Task row uses the ActionMail caption.
                SearchLookupDataSet.DocTypesRow docTypesRow1 = m_SearchLookupDS.DocTypes.AddDocTypesRow((int)DocTypeEnum.Task, Captions.ActionMail);
                SearchLookupDataSet.DocTypesRow docTypesRow2 = m_SearchLookupDS.DocTypes.AddDocTypesRow((int)DocTypeEnum.Meeting, Shared.Resources.Enums.DocTypeEnum.Meeting);
                #endregion



                #region STATUS
                // A status goes under Task or Meeting when its lowercase name starts with that
                // type's lowercase name; for example, a name beginning "Task" goes under Task.
                // Names with neither prefix, and the blacklisted ones, get no row.
                foreach (SelraNia.Common.Types.StatusEnum item in Enum.GetValues(typeof(SelraNia.Common.Types.StatusEnum)))
                {
                    if (blackStatusList.Contains(item))
                        continue;
                    string docType = item.ToString().ToLower();
                    string statusTranslation = SelraNia.Shared.Resources.Enums.StatusEnum.ResourceManager.GetString(item.ToString());
                    if (docType.StartsWith(DocTypeEnum.Task.ToString().ToLower()))
                    {
                        m_SearchLookupDS.StatusesFields.AddStatusesFieldsRow(docTypesRow1, (int)item, statusTranslation);
                    }
                    else if (docType.StartsWith(DocTypeEnum.Meeting.ToString().ToLower()))
                    {
                        m_SearchLookupDS.StatusesFields.AddStatusesFieldsRow(docTypesRow2, (int)item, statusTranslation);
                    }
                }

                // Partial is added under Task explicitly after the loop, with its own resource
                // caption.
                m_SearchLookupDS.StatusesFields.AddStatusesFieldsRow(docTypesRow1,
                    (int)StatusEnum.Partial,
                    Shared.Resources.Enums.StatusEnum.ResourceManager.GetString(StatusEnum.Partial.ToString()));

                #endregion

                #region SEARCH IN
                // Only names containing an underscore are used. The part before the first
                // underscore is parsed as a DocTypeEnum, so "Meeting_Subject" yields "Meeting" and
                // links to the Meeting row. A prefix that does not parse makes Enum.Parse throw,
                // and the exception propagates out of the constructor. Decision and any other type
                // add no row.
                foreach (SelraNia.Common.Types.SimpleSearchFieldsEnum item in Enum.GetValues(typeof(SelraNia.Common.Types.SimpleSearchFieldsEnum)))
                {
                    string itemString = item.ToString();
                    if (itemString.Contains("_"))
                    {
                        string name = SelraNia.Shared.Resources.Enums.SimpleSearchFieldsEnum.ResourceManager.GetString(item.ToString());
                        string docType = itemString.Split('_')[0];
                        try
                        {
                            DocTypeEnum docTypeEnum = (DocTypeEnum)Enum.Parse(typeof(DocTypeEnum), docType);
                            switch (docTypeEnum)
                            {
                                case SelraNia.Common.Types.DocTypeEnum.Meeting:
                                    m_SearchLookupDS.SearchInFields.AddSearchInFieldsRow(docTypesRow2, (int)item, name);
                                    break;
                                case SelraNia.Common.Types.DocTypeEnum.Task:
                                    m_SearchLookupDS.SearchInFields.AddSearchInFieldsRow(docTypesRow1, (int)item, name);
                                    break;
                                case SelraNia.Common.Types.DocTypeEnum.Decision:
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }
                #endregion

                #region WHERE I AM IN
                // Same prefix rule as the search-in fields, applied to SearchWhereUserInEnum and
                // written into WhereImInFields.
                foreach (SelraNia.Common.Types.SearchWhereUserInEnum item in Enum.GetValues(typeof(SelraNia.Common.Types.SearchWhereUserInEnum)))
                {
                    string itemString = item.ToString();
                    if (itemString.Contains("_"))
                    {
                        string name = SelraNia.Shared.Resources.Enums.SearchWhereUserInEnum.ResourceManager.GetString(item.ToString());
                        string docType = itemString.Split('_')[0];
                        try
                        {
                            DocTypeEnum docTypeEnum = (DocTypeEnum)Enum.Parse(typeof(DocTypeEnum), docType);
                            switch (docTypeEnum)
                            {
                                case SelraNia.Common.Types.DocTypeEnum.Meeting:
                                    m_SearchLookupDS.WhereImInFields.AddWhereImInFieldsRow(docTypesRow2, (int)item, name);
                                    break;
                                case SelraNia.Common.Types.DocTypeEnum.Task:
                                    m_SearchLookupDS.WhereImInFields.AddWhereImInFieldsRow(docTypesRow1, (int)item, name);
                                    break;
                                case SelraNia.Common.Types.DocTypeEnum.Decision:
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }
                #endregion

                #region DATE FIELDS
                // Same prefix rule, applied to SearchDateFieldsEnum and written into DateFields.
                foreach (SelraNia.Common.Types.SearchDateFieldsEnum item in Enum.GetValues(typeof(SelraNia.Common.Types.SearchDateFieldsEnum)))
                {
                    string itemString = item.ToString();
                    if (itemString.Contains("_"))
                    {
                        string name = SelraNia.Shared.Resources.Enums.SearchDateFieldsEnum.ResourceManager.GetString(item.ToString());
                        string docType = itemString.Split('_')[0];
                        try
                        {
                            DocTypeEnum docTypeEnum = (DocTypeEnum)Enum.Parse(typeof(DocTypeEnum), docType);
                            switch (docTypeEnum)
                            {
                                case SelraNia.Common.Types.DocTypeEnum.Meeting:
                                    m_SearchLookupDS.DateFields.AddDateFieldsRow(docTypesRow2, (int)item, name);
                                    break;
                                case SelraNia.Common.Types.DocTypeEnum.Task:
                                    m_SearchLookupDS.DateFields.AddDateFieldsRow(docTypesRow1, (int)item, name);
                                    break;
                                case SelraNia.Common.Types.DocTypeEnum.Decision:
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }
                #endregion

                #region DATE COMPARE
                // Following and Previous are skipped where they fall in enumeration order and are
                // inserted directly after Between instead. The operator list therefore reads
                // Between, Following, Previous in sequence, whatever their enum positions.
                foreach (SelraNia.Common.Types.SearchDateOperatorsEnum item in Enum.GetValues(typeof(SelraNia.Common.Types.SearchDateOperatorsEnum)))
                {
                    if (item == SelraNia.Common.Types.SearchDateOperatorsEnum.Following || 
                        item == SelraNia.Common.Types.SearchDateOperatorsEnum.Previous)
                        continue;

                    string name = SelraNia.Shared.Resources.Enums.SearchDateOperatorsEnum.ResourceManager.GetString(item.ToString());
                    m_SearchLookupDS.DateCompareFields.AddDateCompareFieldsRow((int)item, name);
                    if (item == SelraNia.Common.Types.SearchDateOperatorsEnum.Between)
                    {
                        name = Shared.Resources.Enums.SearchDateOperatorsEnum.Following;
                        m_SearchLookupDS.DateCompareFields.AddDateCompareFieldsRow((int)SearchDateOperatorsEnum.Following, name);
                        name = Shared.Resources.Enums.SearchDateOperatorsEnum.Previous;
                        m_SearchLookupDS.DateCompareFields.AddDateCompareFieldsRow((int)SearchDateOperatorsEnum.Previous, name);
                    }
                }
                #endregion

                #region TEMPLATES
                // The NO_TEMPLATE row captioned Any comes first, followed by the user's favorite
                // templates keyed by entity ID.
                m_SearchLookupDS.Templates.AddTemplatesRow(NO_TEMPLATE, Captions.Any);
                foreach (SelraNia.Common.ClientDataSets.CEntityList.ListRow List in SelraNia.Client.Logic.Managers.TemplateManager.Instance.GetFavoriteTemplatesFromSettings(UserID).List)
                {
                    m_SearchLookupDS.Templates.AddTemplatesRow(List.EntityID, List.Name);
                }
                #endregion
            }
        }

        /// <summary>
        /// Binds the lookup set and the search values to the form and applies the option flags. The
        /// fields menu is built on a pool thread while the stored advanced criteria rows are added
        /// here. Cross-data controls and authorization values follow, and the accept button is
        /// relabelled in save mode.
        /// </summary>
        private void InitForm()
        {
            Log.ClientLog.Debug("SearchCriteriasDialogController.InitForm: start.");

            (Form as SearchCriteriasDialog).UserID = UserID;
            Form.Bind(m_SearchLookupDS);

            // Remembered so that a DocumentTypeChanged event carrying the loaded type does
            // nothing.
            oldValue  = (long)SearchInfo.DocType;

            // Attached before the DataSource check, so the results panel can request documents
            // even if the method returns early.
            SearchForm.searchResultsPanel.DocumentRequest += new SearchResultsPanel.DocumentRequestEventHandler(searchResultsPanel_DocumentRequest);

            if (DataSource == null)
            {
                return;
            }

            
            SearchForm.SearchName = SearchInfo.SearchName;
            SearchForm.DocumentType = SearchInfo.DocType;
            SearchForm.UserID = UserID;
            // Bound after SearchName, DocumentType and UserID have been set on the form.
            SearchForm.Bind();

            SearchForm.SearchDeletedDocs = SearchInfo.SearchDeletedDocuments;

            Log.ClientLog.Debug("SearchCriteriasDialogController.InitForm: simple search.");
            SetSimpleSearchInformation();

            // With RegularPermission the criteria can be viewed and run but not edited.
            if ((m_CriteriaCreationOptions & CriteriaCreationOptions.RegularPermission) > 0)
                SearchForm.CanEdit = false;

            // When no where-I'm-in criterion is set, the where-user-in controls are turned on.
            if (!SearchForm.WhereImInCriteriaExists)
            {
                SearchForm.WhereUserInEnabled = true;
            }

            Log.ClientLog.Debug("SearchCriteriasDialogController.InitForm: advanced search.");
            // InitFieldsMenu disables advanced search until the template and static field menus
            // are built. It then enables advanced search again if the form still exists.
            ThreadPool.QueueUserWorkItem(new WaitCallback(InitFieldsMenu));
            SetAdvancedSearchInformation();

            Log.ClientLog.Debug("SearchCriteriasDialogController.InitForm: rest of stuff.");
            // Reset after the form is filled, so the loaded search starts as unchanged.
            SearchChanged = false;
            SearchForm.SearchNameEnabled = (m_CriteriaCreationOptions & CriteriaCreationOptions.CreateSearchInDataBase) > 0;
            SearchForm.DateFormat = ClientProxy.Instance.DelegateAgentAPI.DateFormat;
            // The bottom panel shows when either AllowSave or HideResultsToolbar is set.
            // SearchNameVisible is true only when the HideSearchName bit is clear, since the
            // masked value is never negative.
            SearchForm.ShowBottomPanel = (m_CriteriaCreationOptions & (CriteriaCreationOptions.AllowSave | CriteriaCreationOptions.HideResultsToolbar)) > 0;
            SearchForm.HideResultsToolbars = (m_CriteriaCreationOptions & CriteriaCreationOptions.HideResultsToolbar) > 0;
            SearchForm.SearchNameVisible = (m_CriteriaCreationOptions & CriteriaCreationOptions.HideSearchName) <= 0;

            // Defaults to true. If reading the user's settings throws, the error is logged and the
            // default stays.
            bool canCreateAdminSearch = true;
            try
            {
                canCreateAdminSearch = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID).CanCreateAdminSearch;
            }
            catch (Exception exc3)
            {
                Log.ClientLog.Error("Failed to  set user role's permission for create/ edit search", exc3);
            }
            // A null CanEdit, CanUse or CrossData counts as false. Read permission means CanEdit
            // or CanUse is true; the cross-data option means CrossData equals 1.
            bool existingSearchWithReadPermission = ((SearchInfo.DataSource.Search[0].IsCanEditNull() ? false : SearchInfo.DataSource.Search[0].CanEdit) || (SearchInfo.DataSource.Search[0].IsCanUseNull() ? false : SearchInfo.DataSource.Search[0].CanUse));
            bool existingSearchWithEditPermission = (SearchInfo.DataSource.Search[0].IsCanEditNull() ? false : SearchInfo.DataSource.Search[0].CanEdit);
            bool existingSearchWithCrossDataOption = (SearchInfo.DataSource.Search[0].IsCrossDataNull() ? false : SearchInfo.DataSource.Search[0].CrossData == 1);
            
            // The cross-data control is visible to users allowed admin searches, or for an
            // existing search they can read that already has CrossData 1. It is enabled only if
            // the user may create admin searches and can also edit this search. For example,
            // canCreateAdminSearch false with CanUse true and CrossData 1 gives a visible but
            // disabled control.
            SearchForm.CrossDataSearchVisible = (canCreateAdminSearch || (existingSearchWithReadPermission && existingSearchWithCrossDataOption));
            SearchForm.CrossDataSearchEnabled = (canCreateAdminSearch && existingSearchWithEditPermission);

            SetAuthorizationSearchInformation();

            // In save mode the accept button reads Save instead of its default caption.
            if ((m_CriteriaCreationOptions & CriteriaCreationOptions.AllowSave) > 0)
            {
                ((Button)SearchForm.AcceptButton).Text = Captions.Save;
            }
            Log.ClientLog.Debug("SearchCriteriasDialogController.InitForm: finish.");
        }

        /// <summary>
        /// Fills the results panel's request with documents fetched for the requested IDs. A null
        /// ID array leaves RequestResults untouched.
        /// </summary>
        private void searchResultsPanel_DocumentRequest(object sender, ref SearchResultsPanel.DocumentRequestEventArgs e)
        {
            if (e.RequestedDocuments != null)
                e.RequestResults = GetSingleCDoc(UserID, e.RequestedDocuments);
        }

        /// <summary>
        /// Loads documents for the given IDs with a single AggregateSearchResults call. An empty
        /// array skips the call and returns an empty dataset. A failed call publishes the error and
        /// also yields an empty dataset, so the caller never receives null.
        /// </summary>
        private CDocDataSet GetSingleCDoc(long userID, long[] docs)
        {
            CDocDataSet result = new CDocDataSet();
            EntityIDDataSet dsEntityList = new EntityIDDataSet();
            foreach (long docID in docs)
            {
                // Every ID row is added with 0 as its second value.
                dsEntityList.IDS.AddIDSRow(docID, 0);
            }

            if (dsEntityList.IDS.Count > 0)
            {
                try
                {
                    result = ClientProxy.Instance.SearchesAPI.AggregateSearchResults(userID, dsEntityList);

                }
                catch (Exception ex)
                {
                    result = null;
                    ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocDownloadFailed);
                }
                
            }

            if (result == null)
            {
                result = new CDocDataSet();
            }
            return result;
        }

        private SearchInformation SetSearchInFieldsDefaults(int docType, SearchInformation searchInformation)
        {
            return SetSearchInFieldsDefaults(docType, searchInformation, false);
        }

        /// <summary>
        /// Writes default search-in fields for the doc type when none exist or when forceDefaults
        /// is set; otherwise the information passes through unchanged. The lookup rows for that
        /// type are filtered to the subject, description and protocol keys and joined by commas. If
        /// Task_Subject were 3 and Task_Description 4, a Task search would get "3,4". The search
        /// string becomes empty and the three match options false. The same object that was passed
        /// in is returned.
        /// </summary>
        private SearchInformation SetSearchInFieldsDefaults(int docType, SearchInformation searchInformation, bool forceDefaults)
        {
            bool SearchInFieldsAlreadyExists = true;

            if (searchInformation.SimpleSearchExists == false || searchInformation.SimpleSearchInfo.SearchInExists == false)
            {
                SearchInFieldsAlreadyExists = false;
            }

            if (forceDefaults || SearchInFieldsAlreadyExists == false)
            {
                // Ensures the simple-search part exists before SetSearchInCriteria writes to it.
                searchInformation.VerifySimpleSearchExists();
                string docTypeFilter = "DocTypeKey = " + docType.ToString();
                // This filter excludes keys linked to any other doc type, so Meeting_Protocol
                // never enters a Task search.
                DataRow[] SearchInDataRows = m_SearchLookupDS.SearchInFields.Select(docTypeFilter);
                string searchInFields = string.Empty;
                foreach (DataRow row in SearchInDataRows)
                {
                    int key = (int)row["Key"];

                    switch (key)
                    {
                        case (int)SimpleSearchFieldsEnum.Meeting_Subject:
                        case (int)SimpleSearchFieldsEnum.Task_Subject:
                        case (int)SimpleSearchFieldsEnum.Meeting_Protocol:
                        case (int)SimpleSearchFieldsEnum.Task_Description:
                            {
                                string keyAsString = key.ToString();

                                if (searchInFields != string.Empty)
                                {
                                    searchInFields += ",";
                                }

                                searchInFields += keyAsString;
                                break;
                            }
                    }
                }

                // Empty search string, and starts-with, match-case and whole-word all false,
                // alongside the default field list.
                searchInformation.SimpleSearchInfo.SetSearchInCriteria(string.Empty, searchInFields, false, false, false);
            }

            return searchInformation;
        }

        /// <summary>
        /// Pool-thread body started from InitForm. It builds template field menus first and static
        /// relation menus second. A failure is logged and the menus stay as far as they were built.
        /// Advanced search is enabled again in finally only when the form is still there and not
        /// disposed.
        /// </summary>
        private void InitFieldsMenu(object state)
        {
            SearchForm.AdvancedSearchEnabled = false;
            try
            {
                Log.ClientLog.Info("Starting initialization of template fields.");
                InitTemplateFields();
                Log.ClientLog.Info("Finished initialization of template fields.");
                Log.ClientLog.Info("Starting initialization of relation fields.");
                InitStaticFields();
                Log.ClientLog.Info("Finished initialization of relation fields.");
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("Failed to initialize template and/or relation fields.", exc);
            }
            finally
            {
                if (SearchForm != null && !SearchForm.IsDisposed)
                {
                    SearchForm.AdvancedSearchEnabled = true;
                }
            }
        }

        /// <summary>
        /// Adds one menu branch per top-level field of a new AdvancedFieldsHierarchy. It stops as
        /// soon as the form is disposed.
        /// </summary>
        private void InitStaticFields()
        {
            AdvancedFieldsHierarchy relationsHierarchy = new AdvancedFieldsHierarchy();

            foreach (AdvancedFieldsHierarchy.AdvancedField advancedField in relationsHierarchy.FieldsList)
            {
                if (SearchForm.IsDisposed)
                    return;
                BuildStaticFieldsTreeNode(advancedField, "", 0);
            }
        }

        /// <summary>
        /// Recursive. A field with no children becomes a selectable menu item under parentKey. A
        /// field with children becomes a parent keyed by its RelationsString, and its children are
        /// added beneath it one level deeper. Top-level fields start at level 0, so they are placed
        /// at level -1, their children at 0, and so on.
        /// </summary>
        void BuildStaticFieldsTreeNode(AdvancedFieldsHierarchy.AdvancedField advancedField, string parentKey, int level)
        {
            if (advancedField.Children == null || advancedField.Children.Count == 0)
            {
                FieldInformation fieldInformation = new FieldInformation(advancedField.DataType);

                fieldInformation.IsCustomField = false;
                fieldInformation.FieldName = advancedField.RelationsString;

                SearchForm.AddMenuItem(fieldInformation, parentKey, (level - 1));

                return;
            }

            SearchForm.AddMenuParentItem(advancedField.RelationsString, advancedField.RelationsString, parentKey, (level - 1));

            foreach (AdvancedFieldsHierarchy.AdvancedField child in advancedField.Children)
            {
                if (SearchForm.IsDisposed)
                    return;
                BuildStaticFieldsTreeNode(child, advancedField.RelationsString, level + 1);
            }
        }

        /// <summary>
        /// Builds the AllTemplates branch with one node per favorite template, keyed by the
        /// template name. Creator fields go under a "C" plus name node and recipient fields under
        /// an "R" plus name node, and each heading is added the first time a matching field
        /// appears. The menu and add/remove handlers are wired only at the end, so a disposal part
        /// way through leaves them unattached.
        /// </summary>
        private void InitTemplateFields()
        {
            string templateParentKey = "AllTemplates";
            SearchForm.AddMenuParentItem(templateParentKey, "AllTemplates");

            SelraNia.Common.ClientDataSets.CEntityList.ListDataTable favoriteTemplatesList = SelraNia.Client.Logic.Managers.TemplateManager.Instance.GetFavoriteTemplatesFromSettings(UserID).List;

            foreach (SelraNia.Common.ClientDataSets.CEntityList.ListRow favoriteTemplateRow in favoriteTemplatesList)
            {
                // In case we close the form there is no need to continue building form controls for no reason 
                if (SearchForm.IsDisposed)
                    return;

                bool requestHeadingAdded = false;
                bool responseHeadingAdded = false;
                string templateTreeNodeKey = favoriteTemplateRow.Name;

                (Form as SearchCriteriasDialog).AddMenuParentItem(templateTreeNodeKey, favoriteTemplateRow.Name, templateParentKey, 0);

                // Each favorite template's dataset is read through the cache API.
                CTemplateDataset templateDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(UserID, favoriteTemplateRow.EntityID);

                CTemplateDataset.FieldsRow[] fieldRows =
                    (CTemplateDataset.FieldsRow[])templateDS.Fields.Select("", "Usage ASC");
                foreach (CTemplateDataset.FieldsRow templateFieldRow in fieldRows)
                {
                    // In case we close the form there is no need to continue building form controls for no reason 
                    if (SearchForm.IsDisposed)
                        return;

                    FieldInformation fieldInformation = new FieldInformation((FieldDataTypeEnum)templateFieldRow.DataType);
                    // If any field value cannot be read, the field is logged and skipped, and the
                    // rest of the menu is still built.
                    try
                    {
                        fieldInformation.IsCustomField = true;
                        fieldInformation.TemplateID = favoriteTemplateRow.EntityID;
                        fieldInformation.TemplateName = favoriteTemplateRow.Name;
                        fieldInformation.CustomFieldID = templateFieldRow.FieldID;
                        // A field with a lookup parent ID above zero is shown by the full name
                        // from GetFullName.
                        if (!templateFieldRow.IsLookupParentIDNull() && templateFieldRow.LookupParentID > 0)
                            fieldInformation.FieldName = templateFieldRow.GetFullName();
                        else
                        fieldInformation.FieldName = templateFieldRow.Name;
                    }
                    catch (Exception exc)
                    {
                        Log.ClientLog.Error("InitTemplateFields - Failed to add field " + templateFieldRow.FieldID + "!!!", exc);
                        continue;
                    }
                    // Usage values other than the four tested here add no menu item. Headings go
                    // at level 1 under the template node, and fields at level 2.
                    if (templateFieldRow.Usage == (int)FieldUsageEnum.CREATOR_ONLY || templateFieldRow.Usage == (int)FieldUsageEnum.CREATOR_AND_RECIPIENTS )
                    {
                        if (!requestHeadingAdded)
                        {
                            (Form as SearchCriteriasDialog).AddMenuParentItem(("C" + templateTreeNodeKey), "CreatorFields", templateTreeNodeKey, 1);
                            requestHeadingAdded = true;
                        }
                        SearchForm.AddMenuItem(fieldInformation, ("C" + templateTreeNodeKey), 2);
                    }
                    else if (templateFieldRow.Usage == (int)FieldUsageEnum.RECIPIENTS_PUBLIC || templateFieldRow.Usage == (int)FieldUsageEnum.RECIPIENTS_PRIVATE)
                    {
                        if (!responseHeadingAdded)
                        {
                            (Form as SearchCriteriasDialog).AddMenuParentItem(("R" + templateTreeNodeKey), "ResponseFields", templateTreeNodeKey, 1);
                            responseHeadingAdded = true;
                        }
                        SearchForm.AddMenuItem(fieldInformation, ("R" + templateTreeNodeKey), 2);
                    }
                }
            }

            SearchForm.OnFieldMenuItemClick += new SearchCriteriasDialog.FieldMenuItemClick(HandleFieldsMenuItemClick);
            SearchForm.OnAddButtonClicked += new SearchCriteriasDialog.AddButtonClicked(HandleFieldAddButtonClick);
            SearchForm.OnRemoveButtonClicked += new SearchCriteriasDialog.RemoveButtonClicked(HandleCriteriaRowRemove);
        }

        /// <summary>
        /// Validates the form, writes it into DataSource, then persists it when
        /// CreateSearchInDataBase is set. It returns false with a message when no criteria exist or
        /// the name is empty, and false when the database call throws. When the flag is clear it
        /// returns true without any database call.
        /// </summary>
        internal override bool Save()
        {
            ConnectionHelper.EnsureClientConnected();

            if (!SearchInfo.SearchExists)
            {
                MessagesHandler.Instance.ShowMessage(Messages.Validations.SearchNoCriteria);
                return false;
            }

            if (string.IsNullOrEmpty(SearchForm.SearchName))
            {
                MessagesHandler.Instance.ShowMessage(Messages.Validations.SearchMissingName);
                return false;
            }


            CSearchDataSet dataSource = (CSearchDataSet)DataSource;

            if (SearchInfo.SimpleSearchExists)
            {
                SearchInformation.SimpleSearchInformation simpleSearch = SearchInfo.SimpleSearchInfo;
                // Simple criteria are stored in the search row as the XML of their dataset.
                dataSource.Search[0].Criterias = simpleSearch.DataSource.GetXml();
            }

            dataSource.Search[0].SearchType = SearchForm.DocumentType;
            // Keeps the Recycle folder row present exactly when the deleted-documents box is
            // checked. The row is added when missing, and when the box is unchecked the first
            // matching row is deleted.
            string undeletedFilterExpression = dataSource.FolderFilter.FolderIDColumn.ColumnName + " = " + ((int)SystemFolders.Recycle).ToString();
            DataRow[] undeletedFilterRows = dataSource.FolderFilter.Select(undeletedFilterExpression);

            if (SearchForm.SearchDeletedDocs)
            {
                if (undeletedFilterRows.Length == 0)
                {
                    dataSource.FolderFilter.AddFolderFilterRow((long)SystemFolders.Recycle);
                }
            }
            else
            {
                if (undeletedFilterRows.Length != 0)
                {
                    undeletedFilterRows[0].Delete();
                }
            }


            dataSource.Search[0].Name = SearchForm.SearchName;

            
            
            //Remove all unnecessary information to prevent unrelated data submittion
     

            if (dataSource.SafeCrossData == CrossDataSearch.SpecificEmployees)
            {
                // For specific employees, unchanged hierarchy rows are marked modified so the save
                // submits them along with the new ones.
                foreach (DataRow hf in dataSource.HierarchyFilter.Rows)
                {
                    if (hf.RowState == DataRowState.Unchanged)
                        hf.SetModified();
                }
            }
            else
            {
                // Other cross-data modes drop each hierarchy filter row together with its
                // principal. A principal that is missing or fails to delete is ignored.
                foreach (CSearchDataSet.HierarchyFilterRow filter in dataSource.HierarchyFilter.Select())
                {
                    var principal = dataSource.Principals.FindByPrincipalID(filter.PrincipalID);
                    filter.Delete();
                    try { principal.Delete(); } catch {}
                }

            }

            
            //Save search information for later reference
            if ((m_CriteriaCreationOptions & CriteriaCreationOptions.CreateSearchInDataBase) > 0)
            {
                // New searches go through CreateSearch. Others go through UpdateSearches with a
                // one-element array, and the first result replaces the data source. The dataset is
                // traced before and after either call.
                SearchLogic searchLogic = new SearchLogic();
                if (m_CreateNewSearch)
                {
                    try
                    {
                        TraceHelper.SaveDataSetToXML(DataSource, TracingDirection.BeforeSave);
                        m_dataSource = searchLogic.CreateSearch(UserID, (DataSource as CSearchDataSet), true);
                        TraceHelper.SaveDataSetToXML(m_dataSource, TracingDirection.AfterSave);
                    }
                    catch (Exception exc)
                    {
                        ExceptionHandler.Instance.Publish(Form as IWin32Window, exc);
                        return false;
                    }

                }
                else
                {
                    try
                    {
                        TraceHelper.SaveDataSetToXML(DataSource, TracingDirection.BeforeSave);
                        m_dataSource = searchLogic.UpdateSearches(UserID, new CSearchDataSet[] { (DataSource as CSearchDataSet) })[0];
                        TraceHelper.SaveDataSetToXML(m_dataSource, TracingDirection.AfterSave);

                    }
                    catch (Exception exc)
                    {
                          // Update failures are published with the DocUpdateFailed message; create
                          // failures above are published against the form.
                          ExceptionHandler.Instance.Publish(exc, Messages.Errors.DocUpdateFailed);
                        return false;
                    }

                }
            }

            return true;
        }

        /// <summary>
        /// Captures the selected document first. In save mode it then reads the simple and
        /// authorization values back, and an empty specific-employee list cancels closing. With
        /// changes pending, a Cancel or None result either discards them under AllowQuickCancel or
        /// asks the user: Yes saves, No rejects, Cancel keeps the dialog open. Any exception
        /// cancels closing and goes to the UI handler.
        /// </summary>
        protected override void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (DataSource != null)
                {
                    //Prevent RowChanged event of dataviews (Main Treeview control) being raised
                    this.EndCurrentEdit();
                }
                SelectedDocID = SearchForm.SelectedDocID;
                SelectedDocStatus = SearchForm.SelectedDocStatus;

                //Already saved (we are in local search mode)
                if ((m_CriteriaCreationOptions & CriteriaCreationOptions.AllowSave) == 0)
                    return;

                GetSimpleSearchInformation();
                bool res;
                GetAuthorizationSearchInformation(out res);
                if (!res)
                {
                    e.Cancel = true;
                    Form.DialogResult = DialogResult.None;
                    return;
                }


                if (SearchChanged || (DataSource != null && DataSource.HasChanges()))
                {
                    // Cancel and None both take the discard-or-prompt path.
                    if (Form.DialogResult == DialogResult.Cancel || Form.DialogResult == System.Windows.Forms.DialogResult.None)
                    {
                        if ((m_CriteriaCreationOptions & CriteriaCreationOptions.AllowQuickCancel) > 0)
                        {
                            DataSource.RejectChanges();
                        }
                        else
                        {
                            switch (ExceptionManagement.MessagesHandler.Instance.PromptSaving(Form, Messages.Information.UnsavedChanges))
                            {
                                case DialogResultEx.Yes:
                                    if (Save())
                                    {
                                        // A successful save from the prompt closes the dialog with
                                        // OK; a failed one keeps it open.
                                        Form.DialogResult = DialogResult.OK;
                                    }
                                    else
                                    {
                                        e.Cancel = true;
                                    }
                                    break;
                                case DialogResultEx.Cancel:
                                    e.Cancel = true;
                                    break;
                                case DialogResultEx.No:
                                    DataSource.RejectChanges();
                                    break;
                            }
                        }
                    }
                    else if (Form.DialogResult == DialogResult.OK)
                    {
                        // A failed save on OK resets DialogResult to None so the form stays open.
                        e.Cancel = !Save();
                        if (e.Cancel)
                        {
                            Form.DialogResult = DialogResult.None;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                e.Cancel = true;
                SelraNia.Client.UI.Utils.UIExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Wires form events on top of the base ones. Several result events share one handler:
        /// meeting, decision and document restore all use SearchEvents_ResultsDocRestore.
        /// </summary>
        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            SearchForm.SearchChanged += new EventHandler(SearchForm_SearchChanged);
            SearchForm.DocumentTypeChanged += new EventHandler<SearchCriteriasDialog.ValueChagedEventArgs>(SearchForm_DocumentTypeChanged);
            SearchForm.DateCompareTypeChanged += new EventHandler<SearchCriteriasDialog.ValueChagedEventArgs>(SearchForm_DateCompareTypeChanged);

            SearchForm.FindNowClicked += new EventHandler(SearchForm_FindNowClicked);
            SearchForm.SearchInFieldsChanged += new EventHandler(SearchForm_SearchInFieldsChanged);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsDecisionDelete += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsDecisionDelete);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsDecisionPublish += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsDecisionPublish);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsDecisionFreeze += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsDecisionFreeze);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsDecisionReopen += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsDecisionReopen);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsDecisionRestore += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsDocRestore);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsDocumentOpen += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsDocumentOpen);

            (Form as SearchCriteriasDialog).SearchEvents.ResultsMeetingRestore += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsDocRestore);

            (Form as SearchCriteriasDialog).SearchEvents.ResultsTaskClose += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsTaskClose);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsTaskDelete += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsTaskDelete);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsTaskForward += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsTaskForward);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsTaskFreeze += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsTaskFreeze);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsTaskReject += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsTaskReject);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsTaskReopen += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsTaskReopen);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsSelectionChanged += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsSelectionChanged);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsDocRestore += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsDocRestore);
            (Form as SearchCriteriasDialog).SearchEvents.ResultsDocumentOpenContainingFolder += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsDocumentOpenContainingFolder);
        }

        /// <summary>
        /// Opens the folder containing the selected document through the host folders API, or logs
        /// an error when that API is null. Rows that are not document rows are ignored.
        /// </summary>
        private void SearchEvents_ResultsDocumentOpenContainingFolder(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow row = e.Row as CDocDataSet.DocsRow;
            if (row != null)
            {
                if (ABClient.API.HostFolders != null)
                {
                    ABClient.API.HostFolders.OpenContainingFolder(UserID, row.DocID, false);
                }

                else
                {
                    Log.ClientLog.Error("Failed on OpenContainingFolder, method 'SearchEvents_ResultsDocumentOpenContainingFolder'");
                }

            }
        }

        /// <summary>
        /// Restores a document. On success the local row's FolderID is set to Root, and the row is
        /// reloaded whether or not the restore succeeded.
        /// </summary>
        private void SearchEvents_ResultsDocRestore(object sender, DataRowEventArgs e)
        {
            if (e.Row != null)
            {
                if (e.Row as CDocDataSet.DocsRow != null)
                {
                    CDocDataSet.DocsRow doc = (e.Row as CDocDataSet.DocsRow);
                    if (SelraNia.Client.Logic.Controllers.Documents.BaseDocController.DocRestore(UserID, doc.DocID))
                    {
                        doc.FolderID = (long)SystemFolders.Root;
                    }
                    RefreshRow(doc.DocID);
                }
            }
        }

        /// <summary>
        /// Retrieves all information from controls regarding simple search.
        /// </summary>
        private void GetSimpleSearchInformation()
        {
            GetSimpleSearchInformation(SearchInfo);
        }
        
        /// <summary>
        /// Copies form values into the given SearchInformation: each simple criterion is set when
        /// the form has it and deleted otherwise. For where-user-in, names are resolved first when
        /// that control is enabled. The criterion is stored only if it still exists after
        /// resolving; if it has gone, nothing is set or deleted.
        /// </summary>
        private void GetSimpleSearchInformation(SearchInformation info)
        {
            info.VerifySimpleSearchExists();

            if (SearchForm.SearchInFieldsExists)
            {
                info.SimpleSearchInfo.SetSearchInCriteria(SearchForm.SearchString, SearchForm.SearchInFields, SearchForm.StartsWith, SearchForm.CaseSensitive, SearchForm.MatchWholeWords);
            }
            else
            {
                info.SimpleSearchInfo.DeleteSearchInCriteria();
            }

            if (SearchForm.WhereImInCriteriaExists)
            {
                info.SimpleSearchInfo.SetWhereImInCriteria(SearchForm.WhereImInField);
            }
            else
            {
                info.SimpleSearchInfo.DeleteWhereImInCriteria();
            }

           
            if (SearchForm.WhereUserInCriteriaExists == true)
            {
                if (SearchForm.WhereUserInEnabled)
                {
                    SearchForm.ResolveWhereUserIn();
                }
                if (SearchForm.WhereUserInCriteriaExists == true)
                {
                    info.SimpleSearchInfo.SetWhereUserInCriteria(SearchForm.WhereUserInUsers, SearchForm.WhereUserInRole);
                }
             }
            else
            {
                info.SimpleSearchInfo.DeleteWhereUserInCriteria();
            }

            // Status and date criteria are deleted only when info has a simple search.
            if (SearchForm.StatusCriteriaExists)
            {
                info.SimpleSearchInfo.SetStatusCriteria(SearchForm.SelectedStatusValues);
            }
            else if(info.SimpleSearchExists)
            {
                info.SimpleSearchInfo.DeleteStatusCriteria();
            }

            if (SearchForm.DateCriteriaExists)
            {
                info.SimpleSearchInfo.SetDateCriteria(SearchForm.DateField, SearchForm.DateCompareType, SearchForm.StartDate, SearchForm.EndDate,
                    SearchForm.DateInterval, SearchForm.ShowStartDate, SearchForm.ShowEndDate, SearchForm.ShowDateInterval);
            }
            else if (info.SimpleSearchExists)
            {
                info.SimpleSearchInfo.DeleteDateCriteria();
            }

            // For the template, NO_TEMPLATE with an existing criterion deletes it and any other ID
            // sets it. NO_TEMPLATE with no criterion does nothing.
            if ((SearchForm.SelectedTemplateId == NO_TEMPLATE) && (info.SimpleSearchInfo.TemplateCriteriaExists))
            {
                info.SimpleSearchInfo.DeleteTemplateCriteria();
            }
            else if (SearchForm.SelectedTemplateId != NO_TEMPLATE)
            {
                info.SimpleSearchInfo.SetTemplateCriteria(SearchForm.SelectedTemplateId);
            }
        }

        /// <summary>
        /// Transfers simple search information into controls for usage.
        /// </summary>
        private void SetSimpleSearchInformation()
        {
            // With AllowOnlyCreatorDocuments the where-I'm-in value is forced before the form is
            // filled. Task uses Assigned, Meeting uses Invitation, Decision uses Open, and any
            // other type gets an empty string.
            if ((m_CriteriaCreationOptions & CriteriaCreationOptions.AllowOnlyCreatorDocuments) > 0)
            {
                SearchInfo.VerifySimpleSearchExists();
                string response = string.Empty;
                switch (SearchInfo.DocType)
                {                        
                    case (int)DocTypeEnum.Task:
                    {   
                        response = ((int)StatusEnum.Assigned).ToString();
                        break;
                    }
                    case (int)DocTypeEnum.Meeting:
                    {
                        response = ((int)StatusEnum.Invitation).ToString();
                        break;
                    }
                    case (int)DocTypeEnum.Decision:
                    {
                        response = ((int)StatusEnum.Open).ToString();
                        break;
                    }
                }
                SearchInfo.SimpleSearchInfo.SetWhereImInCriteria(response);
            }

            //nothing to set
            if (!SearchInfo.SimpleSearchExists)
                return;

            //set simple criterias for search:
            SearchInformation.SimpleSearchInformation simpleSearch = SearchInfo.SimpleSearchInfo;
            
          
            // Only parts that exist are copied; the controls for missing parts keep their current
            // values.
            if (simpleSearch.SearchInExists)
            {
                SearchForm.SearchInFields = simpleSearch.SearchInFields;
                SearchForm.SearchString = simpleSearch.SearchString;
                SearchForm.StartsWith = simpleSearch.IsStartsWith;
                SearchForm.CaseSensitive = simpleSearch.IsMatchCase;
                SearchForm.MatchWholeWords = simpleSearch.IsMatchWholeWord;
            }

            if (simpleSearch.WhereImInCriteriaExists)
            {
                SearchForm.WhereImInField = simpleSearch.SelectedWhereImInValues;
                SearchForm.WhereUserInEnabled = true;
            }

            // Where-user-in is enabled in every case, not only when where-I'm-in exists.
            SearchForm.WhereUserInEnabled = true;
            if (simpleSearch.WhereUserInCriteriaExists)
            {
                SearchForm.WhereUserInRole = simpleSearch.SelectedWhereUserInValues;
                SearchForm.WhereUserInUsers = simpleSearch.SelectedWhereUsers;
            }

            if (simpleSearch.StatusCriteriaExists)
            {
                SearchForm.SelectedStatusValues = simpleSearch.SelectedStatusValues;
            }

            // DateCriteriaExists is copied whether true or false. The dates and the interval are
            // each copied only when stored.
            SearchForm.DateCriteriaExists = simpleSearch.DateCriteriaExists;
            if (simpleSearch.DateCriteriaExists)
            {
                SearchForm.DateField = (long)simpleSearch.DateField;
                SearchForm.DateCompareType = (long)simpleSearch.DateComparisonOperator;
                if (simpleSearch.StartDateExists)
                {
                    SearchForm.StartDate = simpleSearch.StartDate;
                }
                if (simpleSearch.EndDateExists)
                {
                    SearchForm.EndDate = simpleSearch.EndDate;
                }
                if (simpleSearch.DateIntevalExists)
                {
                    SearchForm.DateInterval = simpleSearch.DateInterval;
                }
            }

            if (simpleSearch.TemplateCriteriaExists)
            {
                SearchForm.SelectedTemplateId = simpleSearch.TemplateIdValue;
                // If reading SelectedTemplateId back throws, the selection falls back to
                // NO_TEMPLATE.
                try
                {
                    long val = SearchForm.SelectedTemplateId;
                }
                catch (Exception )
                {
                    SearchForm.SelectedTemplateId = NO_TEMPLATE;
                }
            }
        }

        /// <summary>
        /// Calls CloneAdvancedSearchInformation on SearchInfo's advanced part with info's advanced
        /// part. FindNow uses this to carry the current advanced rows into its fresh search.
        /// </summary>
        private void GetAdvancedSearchInformation(SearchInformation info)
        {
            SearchInfo.AdvancedSearchInfo.CloneAdvancedSearchInformation(info.AdvancedSearchInfo);
        }

        /// <summary>
        /// Adds a list row for each stored advanced criterion, turning raw values into display
        /// text. A custom field takes its template from the favorites and its name from the cached
        /// template. If that lookup throws, the name falls back to CriteriaField.
        /// </summary>
        private void SetAdvancedSearchInformation()
        {
            if (!SearchInfo.AdvancedSearchExists)
                return;

            foreach (CriteriaInformation.ICriteriaInformation criteriaInformation in SearchInfo.AdvancedSearchInfo.CriteriaCollection)
            {
                FieldInformation fieldInformation = new FieldInformation(criteriaInformation.FieldDataType);

                fieldInformation.DisplayValue = criteriaInformation.CriteriaValue;
                fieldInformation.CriteriaID = criteriaInformation.CriteriaID;
                fieldInformation.IsCustomField = criteriaInformation.IsCustomField;
                fieldInformation.FieldName = criteriaInformation.CriteriaField;


                if (criteriaInformation.IsCustomField)
                {
                    // FindFieldTemplateID returns ID 0 and an empty name when no favorite template
                    // has the field.
                    KeyValuePair<long, string> templateIdAndName = FindFieldTemplateID(criteriaInformation.CustomFieldID);
                    fieldInformation.TemplateID = templateIdAndName.Key;
                    fieldInformation.TemplateName = templateIdAndName.Value;
                    fieldInformation.CustomFieldID = criteriaInformation.CustomFieldID;

                    try
                    {
                        fieldInformation.FieldName = ((SelraNia.Client.Process.Proxy.ClientProxy.Instance.CacheAPI.GetObject<SelraNia.Common.ClientDataSets.CTemplateDataset>(UserID, templateIdAndName.Key).Fields.Select("FieldID = " + criteriaInformation.CustomFieldID))[0] as CTemplateDataset.FieldsRow).Name;
                    }
                    catch
                    {
                        fieldInformation.FieldName = criteriaInformation.CriteriaField;
                    }
                }

                switch (criteriaInformation.FieldDataType)
                {
                    case FieldDataTypeEnum.BOOL:
                        {
                            string yesOrNo;

                            // Only "0" shows as No; any other value, including empty, shows as
                            // Yes.
                            if (criteriaInformation.CriteriaValue == "0")
                            {
                                yesOrNo = Captions.No;
                            }
                            else
                            {
                                yesOrNo = Captions.Yes;
                            }
                            
                            fieldInformation.DisplayValue = yesOrNo;
                        }
                        break;
                    case FieldDataTypeEnum.DATE:
                        {
                            // A date shows as a short date string only for operators that take a
                            // value. Constant operators show an empty string.
                            if (!(((SelraNia.Common.Search.CriteriaInformation.DateCriteriaInformation)criteriaInformation)).OperatorInformation.IsValueConstant)
                            {
                                fieldInformation.DisplayValue = (((SelraNia.Common.Search.CriteriaInformation.DateCriteriaInformation)criteriaInformation)).DateValue.ToShortDateString();
                            }
                            else
                            {
                                fieldInformation.DisplayValue = "";
                            }

                            break;
                        }
                    case FieldDataTypeEnum.FLOAT:
                        {
                            fieldInformation.DisplayValue = criteriaInformation.CriteriaValue;
                            break;
                        }
                    case FieldDataTypeEnum.TEXT:
                    case FieldDataTypeEnum.SEARCH:
                        {
                            fieldInformation.DisplayValue = criteriaInformation.CriteriaValue;
                            break;
                        }
                    case FieldDataTypeEnum.USER:
                        {
                            // Raw IDs split on ';' or ',' are resolved to names and joined with
                            // ';', so "a,b" shows as the two resolved names separated by ';'. With
                            // the Me operator or an empty value, DisplayValue keeps the raw
                            // criterion value.
                            if (!string.IsNullOrEmpty(criteriaInformation.CriteriaValue)
                                && criteriaInformation.OperatorInformation.CurrentOperatorValue != (int)SelraNia.Common.Search.OperatorInformation.UserOperatorInformation.UserOperatorTypesEnum.Me)
                            {
                                string[] usersArray = criteriaInformation.CriteriaValue.Split(new[]{';', ','});
                                {
                                    StringBuilder sb = new StringBuilder();
                                    bool first = true;
                                    foreach (string userID in usersArray)
                                    {
                                        if (!first)
                                            sb.Append(";");
                                        else
                                            first = false;
                                        IResolvable tmp;
                                        tmp = UserResolverAgent.Instance.ResolveUserName(userID);
                                        sb.Append(tmp.Name);
                                    }
                                    fieldInformation.DisplayValue = sb.ToString();
                                }
                            }

                            break;
                        }
                    case FieldDataTypeEnum.LOOKUP:
                    case FieldDataTypeEnum.MULTILOOKUP:
                        {
                            //get lookup values
                            CTemplateDataset templateDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(UserID, fieldInformation.TemplateID);
                            DataRow[] values = null;
                            if (string.IsNullOrEmpty(criteriaInformation.CriteriaValue) == false)
                            {
                                // CriteriaValue is a comma list of lookup IDs placed inside IN
                                // (...): "3,7" selects lookups 3 and 7 of this field. The matching
                                // values are joined with ','. An empty criterion leaves
                                // DisplayValue as the raw value.
                                values = templateDS.LookupValues.Select("FieldID = " + criteriaInformation.CustomFieldID + " AND LookupID IN (" + criteriaInformation.CriteriaValue + ")");
                            }

                            //build list
                            StringBuilder sb = new StringBuilder();
                            bool first = true;
                            
                            if (values != null)
                            {
                                foreach (CTemplateDataset.LookupValuesRow lookupValueRow in values)
                                {
                                    if (!first)
                                        sb.Append(",");
                                    else
                                        first = false;
                                    sb.Append(lookupValueRow.Value);
                                }
                                fieldInformation.DisplayValue = sb.ToString();
                            }
                            break;
                        }
                }

                // The row shows the stored field and the operator display text next to the value
                // built above.
                SearchForm.AddNewRowToList(criteriaInformation.CriteriaField, criteriaInformation.OperatorInformation.CurrentOperatorDisplay, fieldInformation);
            }
        }

        /// <summary>
        /// Opens an edit panel for a chosen menu field. A new criterion is made for the field's
        /// data type, and its ID is copied to a clone of the field information. A custom field is
        /// addressed as "Doc.F" plus its ID, so field 42 gives "Doc.F42"; a static field uses its
        /// relation name. Depending on the type, the panel receives a user resolver, lookup values,
        /// the date format, or nothing.
        /// </summary>
        private void HandleFieldsMenuItemClick(object sender, SearchCriteriasDialog.FieldsMenuItemClickEventArgs e)
        {
            CriteriaInformation.ICriteriaInformation addedCriteria = SearchInfo.AdvancedSearchInfo.NewCriteria(e.FieldInformation.FieldDataType);
            FieldInformation customFieldInformation = (FieldInformation)e.FieldInformation.Clone();
            customFieldInformation.CriteriaID = addedCriteria.CriteriaID;

            if (customFieldInformation.IsCustomField)
            {
                addedCriteria.CriteriaField = "Doc.F" + customFieldInformation.CustomFieldID.ToString();
            }
            else
            {
                addedCriteria.CriteriaField = customFieldInformation.FieldName;
            }

            

            if (customFieldInformation.IsCustomField)
            {
                addedCriteria.IsCustomField = true;
                addedCriteria.CustomFieldID = customFieldInformation.CustomFieldID;
            }

            if (customFieldInformation.FieldDataType == FieldDataTypeEnum.USER)
            {
                SearchForm.AddNewFieldPanel(customFieldInformation, addedCriteria, (IResolvable)UserResolverAgent.Instance);
            }
            else
            {
                // Lookup values are loaded only for custom lookup fields. A static lookup field
                // opens the default panel.
                if ((customFieldInformation.FieldDataType == FieldDataTypeEnum.MULTILOOKUP || customFieldInformation.FieldDataType == FieldDataTypeEnum.LOOKUP) && addedCriteria.IsCustomField)
                {
                    CTemplateDataset.LookupValuesDataTable lookupValues = GetLookupValues(customFieldInformation.TemplateID, customFieldInformation.CustomFieldID);
                    SearchForm.AddNewFieldPanel(customFieldInformation, addedCriteria, lookupValues);
                }
                else
                {
                    switch (customFieldInformation.FieldDataType)
                    {
                        case FieldDataTypeEnum.DATE:
                            SearchForm.AddNewFieldPanel(customFieldInformation, addedCriteria, null, ClientProxy.Instance.DelegateAgentAPI.DateFormat);
                            break;
                        default:
                            SearchForm.AddNewFieldPanel(customFieldInformation, addedCriteria);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Commits a criterion from the edit panel into SearchInfo and adds its list row. A SEARCH
        /// criterion takes the panel's display value and field ID. It is refused with a warning if
        /// the collection already holds a SEARCH criterion, so this handler adds at most one.
        /// </summary>
        private void HandleFieldAddButtonClick(CriteriaInformation.ICriteriaInformation criteria, FieldInformation fieldInformation)
        {
            if (fieldInformation.FieldDataType == FieldDataTypeEnum.SEARCH)
            {
                criteria.CriteriaValue = fieldInformation.DisplayValue;
                criteria.CustomFieldID = fieldInformation.CustomFieldID;

                //Only one DocInDoc criteria can be created from now (v34)
                foreach (CriteriaInformation.ICriteriaInformation file in SearchInfo.AdvancedSearchInfo.CriteriaCollection)
                {
                    if (file.FieldDataType == FieldDataTypeEnum.SEARCH)
                    {
                        LocalizedMessageBox.Show(
                            Messages.Validations.SearchInSearchLimit, 
                            Captions.SelraNia, 
                            MessageBoxExButtons.OK, 
                            MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            SearchInfo.AdvancedSearchInfo.AddCriteria(criteria);

            // The list row is keyed by the criterion's ID so a later remove can find the criterion
            // again.
            fieldInformation.CriteriaID = criteria.CriteriaID;
            SearchForm.AddNewRowToList(criteria.Description.Field, criteria.Description.Operator, fieldInformation);
        }

        /// <summary>
        /// Removes the criterion from SearchInfo and reopens its edit panel with the same values,
        /// so the user can change it and add it again. CriteriaID is reset to 0 before the panel
        /// opens. Types not listed open no panel.
        /// </summary>
        private void HandleCriteriaRowRemove(FieldInformation fieldInformation)
        {
            CriteriaInformation.ICriteriaInformation criteria = SearchInfo.AdvancedSearchInfo.RemoveCriteria(System.Convert.ToInt32(fieldInformation.CriteriaID));
            fieldInformation.CriteriaID = 0;

            switch (criteria.FieldDataType)
            {
                case FieldDataTypeEnum.USER:
                    SearchForm.AddNewFieldPanel(fieldInformation, criteria, (IResolvable)UserResolverAgent.Instance);
                    break;
                case FieldDataTypeEnum.MULTILOOKUP:
                case FieldDataTypeEnum.LOOKUP:
                    SearchForm.AddNewFieldPanel(fieldInformation, criteria, GetLookupValues(fieldInformation.TemplateID, criteria.CustomFieldID));
                    break;
                case FieldDataTypeEnum.DATE:
                case FieldDataTypeEnum.TEXT:
                case FieldDataTypeEnum.BOOL:
                case FieldDataTypeEnum.FLOAT:
                case FieldDataTypeEnum.SEARCH:
                    SearchForm.AddNewFieldPanel(fieldInformation, criteria);
                    break;
            }
            SearchForm.RemoveRowFromList(fieldInformation.CriteriaID);
        }

        /// <summary>
        /// this function doesnt actually fix the lookup itself, 
        /// it properly completes the full name of the lookup itself according to its parents and their value.
        /// </summary>
        public static void FixValueNameConnectedLookup(DataRow[] values, CTemplateDataset templateDS)
        {
                // Replaces each row's Value with the full value from GetFullValue, writing into
                // the rows passed in.
                foreach (DataRow lookuprow in values)
                {
                    CTemplateDataset.LookupValuesRow currentLookupRow = (CTemplateDataset.LookupValuesRow)lookuprow;
                    currentLookupRow.Value = currentLookupRow.GetFullValue();
                }
        }

        /// <summary>
        /// Returns a new LookupValuesDataTable holding the field's lookup rows with full names.
        /// ImportRow copies each row into it. Returns null when the template is not in the cache.
        /// </summary>
        private CTemplateDataset.LookupValuesDataTable GetLookupValues(long templateID, long fieldID)
        {
            CTemplateDataset templateDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(UserID, templateID);
            if (templateDS != null)
            {
                CTemplateDataset.LookupValuesRow[] values = templateDS.GetLookupValuesByFieldId(fieldID);
                CTemplateDataset.LookupValuesDataTable tmpDT;

                DataRow[] tmpValues = values;

                FixValueNameConnectedLookup(tmpValues, templateDS);

                tmpDT = new CTemplateDataset.LookupValuesDataTable();
                foreach (CTemplateDataset.LookupValuesRow row in values)
                {
                    tmpDT.ImportRow(row);
                }

                return tmpDT;
            }
            else
                return null;
        }


        /// <summary>
        /// Searches the favorite templates in order and returns the ID and name of the first whose
        /// fields contain the ID. Returns (0, "") when none does. Each template is fetched from the
        /// cache.
        /// </summary>
        private KeyValuePair<long, string> FindFieldTemplateID(long customFieldID)
        {
            SelraNia.Common.ClientDataSets.CEntityList.ListDataTable favoriteTemplatesList = SelraNia.Client.Logic.Managers.TemplateManager.Instance.GetFavoriteTemplatesFromSettings(UserID).List;

            foreach (SelraNia.Common.ClientDataSets.CEntityList.ListRow favoriteTemplateRow in favoriteTemplatesList)
            {
                CTemplateDataset templateDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(UserID, favoriteTemplateRow.EntityID);
                foreach (CTemplateDataset.FieldsRow templateFieldRow in templateDS.Fields)
                {
                    if (templateFieldRow.FieldID == customFieldID)
                        return new KeyValuePair<long, string>(favoriteTemplateRow.EntityID, favoriteTemplateRow.Name);
                }
            }
            return new KeyValuePair<long, string>(0, "");
        }


        /// <summary>
        /// Reads organisation-structure values into SearchInfo only when the form marks them dirty.
        /// Otherwise res stays true and nothing changes.
        /// </summary>
        private void GetAuthorizationSearchInformation(out bool res)
        {
            res = true;
            if (SearchForm.OrganizationalStructureIsDirty)
            {
                GetAuthorizationSearchInformation(SearchInfo, out res);
            }
        }

        /// <summary>
        /// Copies the cross-data mode. When specific users are selected, the hierarchy filter is
        /// cleared and rebuilt from the resolved users. An empty list warns and sets res to false
        /// so callers stop. A null list leaves res true with the filter empty.
        /// </summary>
        private void GetAuthorizationSearchInformation(SearchInformation info, out bool res)
        {
            res = true;
            info.CrossData = (CrossDataSearch)SearchForm.SearchCrossData;
           
            if (SearchForm.OrganizationalStructureSpecificUsersSelected)
            {
                info.DataSource.HierarchyFilter.Clear();
                
                SearchForm.ResolveSpecificEmployeesBox();
                List<IResolvable> IDsList = SearchForm.OrganizationalStructureSpecificUsers;
                if (IDsList != null)
                {
                    if (IDsList.Count > 0)
                    {
                        foreach (ResolvedGALEntry entry in IDsList)
                        {
                            addNewPrincipalToDataSource(info, entry.SMTPAddress, entry.Name);
                        }
                    }
                    else
                    {
                        LocalizedMessageBox.Show(
                            Messages.Validations.HierarchySearchSpecificEmpty,
                            Captions.SelraNia,
                            MessageBoxExButtons.OK,
                            MessageBoxIcon.Warning);
                        res = false;

                    }
                }

            }
        }
        /// <summary>
        /// Loads the cross-data mode, with null read as 0, and the specific users into the form,
        /// then clears the dirty flag. Closing without touching the structure therefore skips
        /// reading it back.
        /// </summary>
        private void SetAuthorizationSearchInformation()
        {
            if (SearchInfo.DataSource.Search[0] != null)
            {
                SearchForm.SearchCrossData = SearchInfo.DataSource.Search[0].IsCrossDataNull() ? 0 : SearchInfo.DataSource.Search[0].CrossData;
                SearchForm.OrganizationalStructureSpecificEmployeeUsers = SearchInfo.CrossDataSpecificUsers;
                SearchForm.OrganizationalStructureIsDirty = false;
            }
        }

        /// <summary>
        /// Principals are matched by email through the Principals DefaultView of the given info. A
        /// principal that already has both a principal row and a hierarchy row is skipped. A known
        /// email with no hierarchy row gets only a new hierarchy row, under its existing ID.
        /// </summary>
        protected void addNewPrincipalToDataSource( SearchInformation info, string userIDGAL, string principalName)
        {

            long principalID;
            bool exists = false;

            DataView dv = info.DataSource.Principals.DefaultView;
            string userIDGALCorrected = EmailValidator.FixApostrophes(userIDGAL);
            // The filter stays on the DefaultView after the method returns. Apostrophes are fixed
            // only for the filter literal; the stored Email keeps the text as given.
            dv.RowFilter = "email = '" + userIDGALCorrected + "'";


            if (dv.Count > 0)
            {
                exists = true;
                principalID = (long)(dv[0]["PrincipalID"]);
                CSearchDataSet.PrincipalsRow existingPrincipal = info.DataSource.Principals.FindByPrincipalID(principalID);
                // If both rows exist, nothing is added. A known principal without a hierarchy row
                // continues with exists set to true.
                CSearchDataSet.HierarchyFilterRow hf = info.DataSource.HierarchyFilter.FindByPrincipalID(principalID);
                if(existingPrincipal != null && hf != null)
                    return;
            }
            else
            {
                // New principals get client-side IDs from DummyPrincipalID.
                principalID = DummyPrincipalID;
            }

            if (!exists)
            {
                CSearchDataSet.PrincipalsRow newPrincipal = info.DataSource.Principals.NewPrincipalsRow();
                newPrincipal.PrincipalID = principalID;
                newPrincipal.PrincipalName = principalName;
                newPrincipal.Email = userIDGAL;
                info.DataSource.Principals.AddPrincipalsRow(newPrincipal);
            }

            CSearchDataSet.HierarchyFilterRow newHF = info.DataSource.HierarchyFilter.NewHierarchyFilterRow();
            newHF.PrincipalID = principalID;
            info.DataSource.HierarchyFilter.AddHierarchyFilterRow(newHF);
        }

        /// <summary>
        /// Raises IDChange with a null sender when any handler is attached.
        /// </summary>
        protected static void OnIDChange(ConrollerIdChangeEventArgs args)
        {
            if (m_idChangeEvent != null)
            {
                m_idChangeEvent(null, args);
            }
        }

        /// <summary>
        /// Raises the event only when the IDs differ, so a change from 5 to 5 raises nothing.
        /// </summary>
        protected static void OnIDChange(long userID, long oldId, long newId)
        {
            if (oldId != newId)
            {
                OnIDChange(new ConrollerIdChangeEventArgs(userID, oldId, newId));
            }
        }

        /// <summary>
        /// Shows the form modally and returns its result. Form_Closing has already handled any
        /// saving by the time this returns.
        /// </summary>
        public System.Windows.Forms.DialogResult OpenDialog()
        {
            return Form.ShowDialog();
        }

        private void SearchForm_SearchChanged(object sender, EventArgs e)
        {
            SearchChanged = true;
        }

        /// <summary>
        /// Resets the dialog for a new doc type. Search-in defaults are forced for the new type,
        /// the form is rebound, simple values are reloaded, the typed search string is restored,
        /// and the advanced criteria are cleared. The search is then marked as changed.
        /// </summary>
        private void SearchForm_DocumentTypeChanged(object sender, SearchCriteriasDialog.ValueChagedEventArgs e)
        {
            if (e.NewValue == oldValue)
                return;

            // Because the user decides to change Doc type, and also probably he entered fields and values
            // for different types or actually he just wants a new start


            SearchInformation searchInformation = new SearchInformation(SearchFactory.CreateSearch(UserID));
            GetSimpleSearchInformation(searchInformation);
            SearchForm.CleanAdvancedSearchEditPanel();
            oldValue = e.NewValue;


            SearchInfo = SetSearchInFieldsDefaults(SearchForm.DocumentType, SearchInfo, true);

            SearchForm.UserID = UserID;

            // Saved before Bind and restored after SetSimpleSearchInformation, so the typed text
            // survives the type switch.
            string searchString = SearchForm != null && SearchForm.SearchString != null ? SearchForm.SearchString : string.Empty;
            
            SearchForm.Bind();

            SetSimpleSearchInformation();

            SearchForm.SearchString = searchString;
            // Uses the same doc-type mapping as SetSimpleSearchInformation, but applies it to the
            // form directly.
            if((m_CriteriaCreationOptions & CriteriaCreationOptions.AllowOnlyCreatorDocuments) > 0)
            {
                string response = string.Empty;
                switch (SearchForm.DocumentType)
                {
                    case (int)DocTypeEnum.Task:
                        {
                            response = ((int)StatusEnum.Assigned).ToString();
                            break;
                        }
                    case (int)DocTypeEnum.Meeting:
                        {
                            response = ((int)StatusEnum.Invitation).ToString();
                            break;
                        }
                    case (int)DocTypeEnum.Decision:
                        {
                            response = ((int)StatusEnum.Open).ToString();
                            break;
                        }
                }
                SearchForm.WhereImInField = response;
            }

            // The advanced criteria are dropped from SearchInfo and the form list is cleared,
            // because they were built against fields of the previous type.
            foreach (CriteriaInformation.ICriteriaInformation criteriaInformation in SearchInfo.AdvancedSearchInfo.CriteriaCollection)
            {
                SearchInfo.AdvancedSearchInfo.RemoveCriteria(criteriaInformation.CriteriaID);
            }
            SearchForm.CleanAdvancedSearchCriteriaList();


            SearchChanged = true;
        }

        /// <summary>
        /// Chooses which date inputs show for the operator. Between shows both dates; After, Before
        /// and EqualsTo show the start date; Following and Previous show the interval; any other
        /// operator shows none. The dates reset to today and today plus 7 days, and the interval to
        /// DEFAULT_DATE_INTERVAL.
        /// </summary>
        private void SearchForm_DateCompareTypeChanged(object sender, SearchCriteriasDialog.ValueChagedEventArgs e)
        {
            SearchDateOperatorsEnum comp = (SearchDateOperatorsEnum)((int)e.NewValue);
            bool showStart = false;
            bool showEnd = false;
            bool showInterval = false;
            switch (comp)
            {
                case SearchDateOperatorsEnum.Between:
                    {
                        showStart = true;
                        showEnd = true;
                        break;
                    }
                case SearchDateOperatorsEnum.After:
                case SearchDateOperatorsEnum.Before:
                case SearchDateOperatorsEnum.EqualsTo:
                    {
                        showStart = true;
                        break;
                    }
                case SearchDateOperatorsEnum.Following:
                case SearchDateOperatorsEnum.Previous:
                    {
                        showInterval = true;
                        break;
                    }
            }
            SearchForm.StartDate = DateTime.Today;
            SearchForm.EndDate = DateTime.Today.AddDays(7);
            SearchForm.DateInterval = DEFAULT_DATE_INTERVAL;
            SearchForm.ShowStartDate = showStart;
            SearchForm.ShowEndDate = showEnd;
            SearchForm.ShowDateInterval = showInterval;
        }

        /// <summary>
        /// Runs the search without changing SearchInfo's stored criteria, because values are copied
        /// into a fresh SearchInformation. The close box, Find Now and cursor are locked here. They
        /// are unlocked here if the authorization input is invalid, and otherwise by PerformSearch
        /// when it ends.
        /// </summary>
        private void SearchForm_FindNowClicked(object sender, EventArgs e)
        {
            SelraNia.Client.Logic.Helpers.ConnectionHelper.EnsureClientConnected();

            SearchForm.ControlBox = false;
            SearchForm.ButtonFindNowEnable = false;
            SearchForm.SetFormCursor(Cursors.WaitCursor);

            if (SearchForm.WhereUserInEnabled)
            {
                SearchForm.ResolveWhereUserIn();
            }

            SearchInformation info = new SearchInformation(
                SearchFactory.CreateSearch(UserID));

            GetSimpleSearchInformation(info);

            
            GetAdvancedSearchInformation(info);

            bool res;

            GetAuthorizationSearchInformation(info, out res);
            if (!res)
            {
                SearchForm.SetFormCursor(Cursors.Default);
                SearchForm.ButtonFindNowEnable = true;
                SearchForm.ControlBox = true;
                return;
            }
                
            // The criteria XML is taken from the advanced part of info.
            info.DataSource.Search[0].Criterias = (info.AdvancedSearchInfo.DataSource).GetXml();
            info.DataSource.Search[0].SearchType = SearchForm.DocumentType;

            // The dataset is fresh, so the Recycle row is added without checking for an existing
            // one.
            if (SearchForm.SearchDeletedDocs)
            {
                info.DataSource.FolderFilter.AddFolderFilterRow((long)SystemFolders.Recycle);
            }
            
            PerformSearchArgs args = new PerformSearchArgs();
            args.UserID = UserID;
            args.DataSet = info.DataSource;
            args.Callback = new ShowSearchResultsCallback(ShowSearchResults);
            // The caller's cultures travel with the arguments, and the worker applies them to its
            // own thread.
            args.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            args.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            ThreadPool.QueueUserWorkItem(new WaitCallback(PerformSearch), args);
        }

        /// <summary>
        /// Callback from the worker. It passes the results to the form's ShowSearchResultsThread,
        /// then shows the no-documents message only if the search succeeded and either set is null
        /// or empty. A failed search shows no such message because its error was already published.
        /// </summary>
        public void ShowSearchResults(CDocDataSet results, EntityIDDataSet dsEntityList, bool searchSucceeded)
        {
            (this.Form as SearchCriteriasDialog).ShowSearchResultsThread(results, dsEntityList);

            if (searchSucceeded)
            {
                if ((results == null ||
                    dsEntityList == null ||
                    results.Docs.Count == 0 ||
                    dsEntityList.IDS.Count == 0))
                {
                    ExceptionManagement.MessagesHandler.Instance.ShowMessage(
                        this.Form, Messages.Information.SearchNoDocumentsFound);
                }
            }
        }

        /// <summary>
        /// Carries the user, the search dataset and the result callback to the pool thread; the
        /// cultures come from the ThreadArgs base.
        /// </summary>
        private class PerformSearchArgs : ThreadArgs
        {
            long userID;
            CSearchDataSet ds;
            ShowSearchResultsCallback callback;

            public long UserID
            {
                get { return userID; }
                set { userID = value; }
            }

            public CSearchDataSet DataSet
            {
                get { return ds; }
                set { ds = value; }
            }

            public ShowSearchResultsCallback Callback
            {
                get { return callback; }
                set { callback = value; }
            }
        }
        /// <summary>
        /// Worker for Find Now. It names the thread, applies the captured cultures and calls the
        /// service's PerformSearch. A failed call is published, and the callback still runs with
        /// null data and searchSucceeded false. The finally block restores the cursor, Find Now and
        /// the close box even when the argument is not a PerformSearchArgs.
        /// </summary>
        private void PerformSearch(object obj)
        {
            #region Thread initial assignments
            bool searchSucceeded = true;
            try
            {
                // Set only when unnamed, since a thread's Name can be assigned once.
                if (System.Threading.Thread.CurrentThread.Name == null)
                    System.Threading.Thread.CurrentThread.Name = "PerformSearch";
                PerformSearchArgs args = obj as PerformSearchArgs;
                if (args == null)
                    return;

                System.Threading.Thread.CurrentThread.CurrentCulture = args.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = args.CurrentUICulture;
            #endregion
                CDocDataSet results = null;
                EntityIDDataSet dsEntityList = null;
                try
                {
                    dsEntityList = ClientProxy.Instance.SearchesAPI.PerformSearch(
                        args.UserID, 
                        args.DataSet,
                        out results);
                }
                catch (Exception exc)
                {
                    ExceptionManagement.ExceptionHandler.Instance.Publish(exc, Messages.Errors.UnexpectedError);
                    searchSucceeded = false;
                }

                if (args.Callback != null)
                {
                    args.Callback(results, dsEntityList, searchSucceeded);
                }
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error(exc.Message, exc);
            }
            finally
            {
                #region Finalizing
                this.SearchForm.SetFormCursor(System.Windows.Forms.Cursors.Default);
                this.SearchForm.ButtonFindNowEnable = true;
                this.SearchForm.ControlBox = true;
            }
            #endregion
        }


        /// <summary>
        /// Enables the text-matching options according to the search-in keys. A single key not
        /// defined in SimpleSearchFieldsEnum clears and disables all three options. A single
        /// defined key, or several keys such as "3,5", mark them for enabling. A single non-numeric
        /// value, including an empty string, changes nothing.
        /// </summary>
        private void SearchForm_SearchInFieldsChanged(object sender, EventArgs e)
        {
            bool allFieldsEnabled = false;
            string[] inFiles = SearchForm.SearchInFields.Split(',');
            if (inFiles.Length == 1)
            {
                long tmpFile = 0;
                if (long.TryParse(inFiles[0], out tmpFile))
                {
                    // This version has no attachment or external-file search field of its own:
                    // any key it does not know (the reserved gaps of SimpleSearchFieldsEnum) is one.
                    if(!Enum.IsDefined(typeof(SimpleSearchFieldsEnum), (int)tmpFile))
                    {
                        SearchForm.MatchWholeWords = false;
                        SearchForm.MatchWholeWordsEnabled = false;
                        SearchForm.CaseSensitive = false;
                        SearchForm.CaseSensitiveEnabled = false;
                        SearchForm.StartsWith = false;
                        SearchForm.StartsWithEnabled = false;
                    }
                    else
                    {
                        allFieldsEnabled = true;
                    }
                }
            }
            else
            {
                allFieldsEnabled = true;
            }
            if (allFieldsEnabled)
            {
                // The options are enabled again only when all six are off, the state the disabling
                // branch leaves. Otherwise the user's current settings are kept.
                if (!SearchForm.MatchWholeWords &&
                    !SearchForm.MatchWholeWordsEnabled &&
                    !SearchForm.CaseSensitive &&
                    !SearchForm.CaseSensitiveEnabled &&
                    !SearchForm.StartsWith &&
                    !SearchForm.StartsWithEnabled)
                {
                    SearchForm.MatchWholeWordsEnabled = true;
                    SearchForm.CaseSensitiveEnabled = true;
                    SearchForm.StartsWithEnabled = true;
                }
            }
        }

        #region SEARCH RESULTS

        /// <summary>
        /// Sets the results toolbar from the selected row's permission flags; Publish is also
        /// turned off for rows with Save status. Under HideResultsToolbar, selecting a row enables
        /// OK.
        /// </summary>
        private void SearchEvents_ResultsSelectionChanged(object sender, DataRowEventArgs e)
        {
            if ((m_CriteriaCreationOptions & CriteriaCreationOptions.HideResultsToolbar) > 0 && e.Row != null)
            {
                SearchForm.OKButtonEnabled = true;
            }

            SearchForm.SearchResultsPanel.EnableClose = (e.Row as CDocDataSet.DocsRow).CanComplete;
            SearchForm.SearchResultsPanel.EnableDelete = ((e.Row as CDocDataSet.DocsRow).CanMoveToRecycle);
            SearchForm.SearchResultsPanel.EnableForward = ((e.Row as CDocDataSet.DocsRow).CanForward);
            SearchForm.SearchResultsPanel.EnableFreeze = ((e.Row as CDocDataSet.DocsRow).CanFreeze);
            SearchForm.SearchResultsPanel.EnablePublish = ((e.Row as CDocDataSet.DocsRow).CanPublish) && !((e.Row as CDocDataSet.DocsRow).Status == (int)StatusEnum.Save);
            SearchForm.SearchResultsPanel.EnableReject = ((e.Row as CDocDataSet.DocsRow).CanReject);
            SearchForm.SearchResultsPanel.EnableReopen = ((e.Row as CDocDataSet.DocsRow).CanReopen);
        }

        /// <summary>
        /// Fetches the document with GetObjectForcefully and updates its row in the panel. A null
        /// result leaves the row as it was. The selection handler is attached again after each
        /// update.
        /// </summary>
        private void RefreshRow(long docID)
        {
            CDocDataSet tempItem = null;
            tempItem = ClientProxy.Instance.CacheAPI.GetObjectForcefully<CDocDataSet>(UserID, docID);

            if (tempItem != null)
            {
                SearchForm.searchResultsPanel.UpdateRow(tempItem);
                (Form as SearchCriteriasDialog).SearchEvents.ResultsSelectionChanged += new EventHandler<DataRowEventArgs>(SearchEvents_ResultsSelectionChanged);
            }
        }

        /// <summary>
        /// The task and decision actions share one pattern: ignore rows that are not document rows,
        /// call the manager with the row's DocID, then reload that row through RefreshRow.
        /// </summary>
        private void SearchEvents_ResultsTaskReopen(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow docRow = e.Row as CDocDataSet.DocsRow;
            if (docRow != null)
            {
                TaskManager.Instance.ReopenTask(UserID, docRow.DocID);
                RefreshRow(docRow.DocID);
            }
        }

        private void SearchEvents_ResultsTaskReject(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow docRow = e.Row as CDocDataSet.DocsRow;
            if (docRow != null)
            {
                TaskManager.Instance.RejectTask(UserID, docRow.DocID);
                RefreshRow(docRow.DocID);
            }
        }

        private void SearchEvents_ResultsTaskFreeze(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow docRow = e.Row as CDocDataSet.DocsRow;
            if (docRow != null)
            {
                TaskManager.Instance.FreezeTask(UserID, docRow.DocID, true);
                RefreshRow(docRow.DocID);
            }
        }

        private void SearchEvents_ResultsTaskForward(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow docRow = e.Row as CDocDataSet.DocsRow;
            if (docRow != null)
            {
                TaskManager.Instance.ForwardTask(UserID, docRow.DocID);
                RefreshRow(docRow.DocID);
            }
        }

        /// <summary>
        /// Deletes through ABClient.DeleteDocument, then reloads the row.
        /// </summary>
        private void SearchEvents_ResultsTaskDelete(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow docRow = e.Row as CDocDataSet.DocsRow;
            if (docRow != null)
            {
                ABClient.DeleteDocument(UserID, docRow.DocID);
                RefreshRow(docRow.DocID);
            }
        }

        private void SearchEvents_ResultsTaskClose(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow docRow = e.Row as CDocDataSet.DocsRow;
            if (docRow != null)
            {
                TaskManager.Instance.CompleteTask(UserID, docRow.DocID, true);
                RefreshRow(docRow.DocID);
            }
        }

        /// <summary>
        /// Reloads the row for the selected document.
        /// </summary>
        private void SearchEvents_ResultsDecisionPublish(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow docRow = e.Row as CDocDataSet.DocsRow;
            if (docRow != null)
            {
                RefreshRow(docRow.DocID);
            }
        }

        private void SearchEvents_ResultsDecisionDelete(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow docRow = e.Row as CDocDataSet.DocsRow;
            if (docRow != null)
            {
                ABClient.DeleteDocument(UserID, docRow.DocID);
                RefreshRow(docRow.DocID);
            }
        }

        private void SearchEvents_ResultsDecisionFreeze(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow docRow = e.Row as CDocDataSet.DocsRow;
            if (docRow != null)
            {
                DecisionManager.Instance.FreezeDecision(UserID, docRow.DocID);
                RefreshRow(docRow.DocID);
            }
        }

        private void SearchEvents_ResultsDecisionReopen(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow docRow = e.Row as CDocDataSet.DocsRow;
            if (docRow != null)
            {
                DecisionManager.Instance.ReopenDecision(UserID, docRow.DocID);
                RefreshRow(docRow.DocID);
            }
        }

        /// <summary>
        /// TryRefreshCachedItem receives the row's TStamp before the document is opened.
        /// </summary>
        private void SearchEvents_ResultsDocumentOpen(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow docRow = e.Row as CDocDataSet.DocsRow;
            if (docRow != null)
            {
                TryRefreshCachedItem(docRow.DocID, docRow.TStamp);
                ABClient.Open(UserID,docRow.DocID);
            }
        }
        #endregion
    }
}
