/*
 * Edits and runs a saved document search in a dialog with three tabs: simple criteria, advanced
 * per-field conditions and a permission scope, with a results pane below them. Bind(object) merges
 * a SearchLookupDataSet into the single data set that the combos are bound to, then rebuilds every
 * lookup filtered by the selected document type. Almost every input change funnels into
 * OnSearchChanged, which enables OK only while a search name is present and raises SearchChanged.
 * Field-menu clicks and adding or removing advanced conditions are raised to subscribers, who call
 * back into AddNewFieldPanel, AddNewRowToList or RemoveRowFromList. Results and cursor changes may
 * arrive from worker threads and are marshalled through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Janus.Windows.CalendarCombo;
using Janus.Windows.UI.CommandBars;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Properties;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.DataSets.ClientBindingDataSets;
using SelraNia.Common.Search;
using SelraNia.Common.Search.CriteriaInformation;
using SelraNia.Common.Types;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Search.UserControls;
using SelraNia.Client.UI.Search.UserControls.CriteriaControls;
using SelraNia.Client.UI.Utils;

namespace SelraNia.Client.UI.Search.Dialogs
{
    /// <summary>
    /// Only the search name drives the OK button (see OnSearchChanged). Every other criterion is
    /// exposed as a property that callers read, and the dialog itself builds no query from the
    /// criteria.
    /// </summary>
    public class SearchCriteriasDialog : BaseOkCancelDialog
    {
        #region Private members

        /// <summary>
        /// Carries the new key of a changed lookup combo, widened to long.
        /// </summary>
        public class ValueChagedEventArgs : EventArgs
        {
            /// <summary>
            /// Raised with the combo's int key widened to long, so handlers of all three change
            /// events read the same type whatever the combo holds.
            /// </summary>
            private long m_NewValue;

            public ValueChagedEventArgs(long newValue)
            {
                m_NewValue = newValue;
            }

            /// <summary>
            /// The setter lets a handler overwrite the value, but the dialog never reads the
            /// argument back after raising the event.
            /// </summary>
            public long NewValue
            {
                get { return m_NewValue; }
                set { m_NewValue = value; }
            }
        }

        /// <summary>
        /// Built by FieldsMenuItem_Click from the clicked command. FieldID is the command key (the
        /// field name, plus CustomFieldID for custom fields), FieldText is the localized caption,
        /// and FieldInformation is the Tag that AddMenuItem stored.
        /// </summary>
        public class FieldsMenuItemClickEventArgs : EventArgs
        {
            private string m_fieldID;
            private FieldInformation m_fieldInformation;
            private string m_fieldText;

            public FieldsMenuItemClickEventArgs(string fieldID, string fieldText, FieldInformation fieldInformation)
            {
                m_fieldID = fieldID;
                m_fieldInformation = fieldInformation;
                m_fieldText = fieldText;
            }

            public string FieldID
            {
                get { return m_fieldID; }
            }

            public string FieldText
            {
                get { return m_fieldText; }
            }

            public FieldInformation FieldInformation
            {
                get { return m_fieldInformation; }
            }
        }

        /// <summary>
        /// Forwards subscriptions straight to the results panel's events and holds no handler list
        /// of its own. Handlers therefore live only as long as that panel instance.
        /// </summary>
        public class SearchEventsClass
        {
            /// <summary>
            /// Each accessor below reads the panel through this reference at the moment of the add
            /// or remove. SearchResultsPanel and searchResultsPanel return the same object, so both
            /// spellings reach one panel.
            /// </summary>
            private SearchCriteriasDialog searchCriteriaDialog;

            public SearchEventsClass(SearchCriteriasDialog searchCriteriaDialog)
            {
                this.searchCriteriaDialog = searchCriteriaDialog;
            }

            /// <summary>
            /// Each event pairs an add with a matching remove on the same panel event, so detaching
            /// through this class removes exactly what attaching added.
            /// </summary>
            public event EventHandler<DataRowEventArgs> ResultsTaskReopen
            {
                add { searchCriteriaDialog.SearchResultsPanel.TaskReopen += value; }
                remove { searchCriteriaDialog.SearchResultsPanel.TaskReopen -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsTaskReject
            {
                add { searchCriteriaDialog.searchResultsPanel.TaskReject += value; }
                remove { searchCriteriaDialog.searchResultsPanel.TaskReject -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsTaskFreeze
            {
                add { searchCriteriaDialog.SearchResultsPanel.TaskFreeze += value; }
                remove { searchCriteriaDialog.SearchResultsPanel.TaskFreeze -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsTaskForward
            {
                add { searchCriteriaDialog.searchResultsPanel.TaskForward += value; }
                remove { searchCriteriaDialog.searchResultsPanel.TaskForward -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsTaskDelete
            {
                add { searchCriteriaDialog.searchResultsPanel.TaskDelete += value; }
                remove { searchCriteriaDialog.searchResultsPanel.TaskDelete -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsTaskClose
            {
                add { searchCriteriaDialog.searchResultsPanel.TaskClose += value; }
                remove { searchCriteriaDialog.searchResultsPanel.TaskClose -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsMeetingRestore
            {
                add { searchCriteriaDialog.searchResultsPanel.MeetingRestore += value; }
                remove { searchCriteriaDialog.searchResultsPanel.MeetingRestore -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsDecisionPublish
            {
                add { searchCriteriaDialog.searchResultsPanel.DecisionPublish += value; }
                remove { searchCriteriaDialog.searchResultsPanel.DecisionPublish -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsDecisionDelete
            {
                add { searchCriteriaDialog.searchResultsPanel.DecisionDelete += value; }
                remove { searchCriteriaDialog.searchResultsPanel.DecisionDelete -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsDecisionReopen
            {
                add { searchCriteriaDialog.searchResultsPanel.DecisionReopen += value; }
                remove { searchCriteriaDialog.searchResultsPanel.DecisionReopen -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsDecisionFreeze
            {
                add { searchCriteriaDialog.searchResultsPanel.DecisionFreeze += value; }
                remove { searchCriteriaDialog.searchResultsPanel.DecisionFreeze -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsDecisionRestore
            {
                add { searchCriteriaDialog.searchResultsPanel.DecisionRestore += value; }
                remove { searchCriteriaDialog.searchResultsPanel.DecisionRestore -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsDocumentOpen
            {
                add { searchCriteriaDialog.searchResultsPanel.DocumentOpen += value; }
                remove { searchCriteriaDialog.searchResultsPanel.DocumentOpen -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsSelectionChanged
            {
                add { searchCriteriaDialog.searchResultsPanel.SelectionChanged += value; }
                remove { searchCriteriaDialog.searchResultsPanel.SelectionChanged -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsDocRestore
            {
                add { searchCriteriaDialog.searchResultsPanel.DocRestore += value; }
                remove { searchCriteriaDialog.searchResultsPanel.DocRestore -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsDocumentOpenContainingFolder
            {
                add { searchCriteriaDialog.searchResultsPanel.ContainingFolder += value; }
                remove { searchCriteriaDialog.searchResultsPanel.ContainingFolder -= value; }
            }
        }

        /// <summary>
        /// Lets SetFormCursor hand SetCursor to Control.Invoke so the cursor is changed on the UI
        /// thread.
        /// </summary>
        private delegate void SetCursorDelegate(Cursor cursor);

        /// <summary>
        /// Lets ShowSearchResultsThread pass ShowSearchResults to Invoke. Its signature must stay
        /// identical to that method's.
        /// </summary>
        private delegate void ShowSearchResultsInvoker(CDocDataSet cDocDs, EntityIDDataSet dsIDs);

        #endregion
        #region Public members

        #region Properties

        /// <summary>
        /// Passed to organizationalStructureBox.Bind, to the favourite-template lookup and to
        /// SearchCriteriaControl. Set it before Bind(object) so that the rebuilt lookups use this
        /// user.
        /// </summary>
        public long UserID
        {
            set { m_userID = value; }
            get { return m_userID; }
        }

        /// <summary>
        /// Setting a different text raises txtSearchName's TextChanged, which runs OnSearchChanged
        /// and so re-evaluates the OK button.
        /// </summary>
        public string SearchName
        {
            get { return txtSearchName.Text; }
            set { txtSearchName.Text = value; }
        }

        public bool SearchNameEnabled
        {
            get{ return txtSearchName.Enabled; }
            set{ txtSearchName.Enabled = value; }
        }

        public bool CrossDataSearchEnabled
        {
            get { return organizationalStructureBox.IgnorePermissionEnabled; }
            set { organizationalStructureBox.IgnorePermissionEnabled = value; }
        }

        /// <summary>
        /// Shows or hides the label and the box together. The getter reports only the box.
        /// </summary>
        public bool SearchNameVisible
        {
            set 
            {
                lblSearchName.Visible = value;
                txtSearchName.Visible = value;
            }
            get { return txtSearchName.Visible; }
        }

        public bool CrossDataSearchVisible
        {
            set {organizationalStructureBox.IgnorePermissionVisible = value;}
            get { return organizationalStructureBox.IgnorePermissionVisible; }
        }

        /// <summary>
        /// When the setter changes the index, the combo raises SelectedIndexChanged, and that may
        /// raise DocumentTypeChanged and SearchChanged.
        /// </summary>
        public int DocumentType
        {
            get
            {
                int docType = -1;
                if (cmbDocType.Items.Count > 0)
                {
                    // The selected value is unboxed as int. The combo's key column must hold
                    // Int32, and an empty combo reports -1.
                    docType = (int)cmbDocType.SelectedValue;
                }
                return docType;
            }
            // Does nothing while the combo is empty, so a value set before any data is bound is
            // not kept.
            set
            {
                if (cmbDocType.Items.Count > 0)
                    cmbDocType.SelectedValue = value;
            }
        }

        public bool EnableDocTypeSelection
        {
            get { return cmbDocType.Enabled; }
            set { cmbDocType.Enabled = value; }
        }

        /// <summary>
        /// Changing the check raises CheckedChanged, which re-evaluates OK and raises
        /// SearchChanged.
        /// </summary>
        public bool SearchDeletedDocs
        {
            get { return chkSearchDeletedDocs.Checked; }
            set { chkSearchDeletedDocs.Checked = value; }
        }

        /// <summary>
        /// Permission scope as stored with a search: 0 personal, 1 ignore permissions, 2 direct
        /// employees, 3 specific employees. The getter falls through to 1 when none of the other
        /// three is selected.
        /// </summary>
        public int SearchCrossData
        {
            get 
            {
                int value;   
                if (organizationalStructureBox.PersonalSelected)
                    value = 0;
                else if (organizationalStructureBox.DirectEmployeesSelected)
                    value = 2;
                else if (organizationalStructureBox.SpecificEmployeesSelected)
                    value = 3;
                else
                    value = 1;
                return value; 
            }
            set
            {
                switch (value)
                {
                    case 2:
                        // Only the chosen option is set to true here. Clearing the other options
                        // is left to organizationalStructureBox.
                        organizationalStructureBox.DirectEmployeesSelected = true;
                        break;
                    case 3:
                        organizationalStructureBox.SpecificEmployeesSelected = true;
                        break;
                    case 1:
                        organizationalStructureBox.IgnorePermissionSelected = true; 
                        break;
                    // Any value outside 1 to 3, including 0, selects the personal scope.
                    default:
                        organizationalStructureBox.PersonalSelected = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Null when the results panel has no selected row, so callers can tell "nothing selected"
        /// apart from a real document ID.
        /// </summary>
        public long? SelectedDocID
        {
            get
            {
                return searchResultsPanel.GetSelectedRow == null ? (long?)null : searchResultsPanel.GetSelectedRow.DocID;
            }
        }

        /// <summary>
        /// With no selected row, PreSave is returned as the fallback. Check SelectedDocID first to
        /// tell that case apart from a row whose status really is PreSave.
        /// </summary>
        public StatusEnum SelectedDocStatus
        {
            get
            {
                return searchResultsPanel.GetSelectedRow == null ? StatusEnum.PreSave : (StatusEnum)searchResultsPanel.GetSelectedRow.Status;
            }
        }

        /// <summary>
        /// Write-only and forwarded to the results panel, which decides what it hides.
        /// </summary>
        public bool HideResultsToolbars
        {
            set { searchResultsPanel.HideResultsToolbars = value; }
        }

        /// <summary>
        /// Stored as the inverse of the checkbox's visibility, so true hides the deleted-documents
        /// option.
        /// </summary>
        public bool HideSearchDeleted
        {
            set { chkSearchDeletedDocs.Visible = !value; }
            get { return !chkSearchDeletedDocs.Visible; }
        }

        public SearchResultsPanel SearchResultsPanel
        {
            get { return searchResultsPanel; }
        }

        /// <summary>
        /// AddNewRowToList, RemoveRowFromList and CleanAdvancedSearchCriteriaList use this to grey
        /// the condition list while it has no rows and to restore it when one is added.
        /// </summary>
        public bool AdvancedConditionsViewEnabled
        {
            get { return lvAdvancedCriteria.Enabled; }
            set
            {
                lvAdvancedCriteria.Enabled = value;
                if (lvAdvancedCriteria.Enabled)
                    lvAdvancedCriteria.BackColor = Color.White;
                else
                    lvAdvancedCriteria.BackColor = Color.LightGray;
            }
        }

        /// <summary>
        /// The same trimmed format goes to both pickers, so the getter, which reads the end picker,
        /// returns what the start picker uses too.
        /// </summary>
        public string DateFormat
        {
            get { return dpEndDate.CustomFormat; }
            set
            {
                string format = value;
                // Only the date part of the format is used by the date pickers. For example,
                // "dd/MM/yyyy HH:mm" becomes "dd/MM/yyyy".
                if (format.Contains(" "))
                {
                    format = format.Split(' ')[0];
                }
                dpEndDate.CustomFormat =
                    dpStartDate.CustomFormat = format;
            }
        }

        #region Properties

        /// <summary>
        /// Locks or unlocks all three tabs and the header inputs together. The results pane is not
        /// affected.
        /// </summary>
        public bool CanEdit
        {
            set
            {
                canEdit = value;
                // The results pane and the Find Now button are not touched, so results can still
                // be browsed and searches run while editing is locked.
                tabPageSimpleSearch.Enabled = tabPageAdvancedSearch.Enabled = 
                tabPageAuthorization.Enabled = value;
                txtSearchName.Enabled = value;
                cmbDocType.Enabled = value;
                chkSearchDeletedDocs.Enabled = value;
                txtSearchName.Enabled = value;
            }

            get { return canEdit; }
        }

        /// <summary>
        /// Find Now raises FindNowClicked, and this flag is the only way shown here to block it.
        /// </summary>
        public bool ButtonFindNowEnable
        {
            set { btnFindNow.Enabled = value; }
            get { return btnFindNow.Enabled; }
        }
        #region Simple Search - General Controls

        /// <summary>
        /// Changing the text runs OnSearchChanged through TextChanged. Pressing Enter in this box
        /// raises FindNowClicked, like the Find Now button.
        /// </summary>
        public string SearchString
        {
            get { return txtSearchString.Text; }
            set { txtSearchString.Text = value; }
        }

        #endregion Simple Search - General Controls
        #region Simple Search - Controls

        /// <summary>
        /// value must not be null, because Split is called on it directly.
        /// </summary>
        public string SearchInFields
        {
            set
            {
                // RemoveEmptyEntries makes an empty string clear the selection: "" gives no keys
                // and "4,,9" gives [4, 9]. The where-I-am-in and status setters split without it,
                // so there "" becomes [0] and "4,,9" becomes [4, 0, 9].
                msSearchInFields.SetSelectedKeys(ConvertToLongArray(value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)));
            }

            // Returns the selected keys as the control's CSV, the same shape the setter accepts,
            // so a saved value can be written back unchanged.
            get { return msSearchInFields.SelectedKeysCSV; }
        }

        public bool SearchInFieldsExists
        {
            get
            {
                // An empty CSV means no field was chosen. The other "Exists" checks follow the
                // same rule.
                return (msSearchInFields.SelectedKeysCSV != String.Empty);
            }
        }

        public bool StartsWith
        {
            get { return chkStartsWith.Checked; }
            set { chkStartsWith.Checked = value; }
        }

        public bool StartsWithEnabled
        {
            get { return chkStartsWith.Enabled; }
            set { chkStartsWith.Enabled = value; }
        }

        public bool MatchWholeWords
        {
            get { return chkMatchWholeWords.Checked; }
            set { chkMatchWholeWords.Checked = value; }
        }

        public bool MatchWholeWordsEnabled
        {
            get { return chkMatchWholeWords.Enabled; }
            set { chkMatchWholeWords.Enabled = value; }
        }

        public bool CaseSensitive
        {
            get { return chkCaseSensitive.Checked; }
            set { chkCaseSensitive.Checked = value; }
        }

        public bool CaseSensitiveEnabled
        {
            get { return chkCaseSensitive.Enabled; }
            set { chkCaseSensitive.Enabled = value; }
        }

        public bool WhereImInCriteriaExists
        {
            get
            {
                return (msWhereImIn.SelectedValuesCSV != String.Empty);
            }
        }

        /// <summary>
        /// Splitting without RemoveEmptyEntries means an empty string selects key 0 rather than
        /// nothing. See ConvertToLongArray.
        /// </summary>
        public string WhereImInField
        {
            set
            {
                msWhereImIn.SetSelectedKeys(ConvertToLongArray(value.Split(new char[] { ',' })));
            }
            get { return msWhereImIn.SelectedKeysCSV; }
        }

        public bool WhereImInEnabled
        {
            set { msWhereImIn.Enabled = value; }
            get { return msWhereImIn.Enabled; }
        }

        /// <summary>
        /// Only the chosen e-mail string is tested here, not ChosenRole.
        /// </summary>
        public bool WhereUserInCriteriaExists
        {
            get
            {
                return (rbWhereUserIn.ChosenEmails != String.Empty);
            }
        }

        /// <summary>
        /// Setting users or a role only fills the box. ResolveWhereUserIn asks it to resolve the
        /// entries.
        /// </summary>
        public string WhereUserInUsers
        {
            set { rbWhereUserIn.SetSelectedUsers(value); }
            get { return rbWhereUserIn.ChosenEmails; }
        }

        public string WhereUserInRole
        {
            set { rbWhereUserIn.SetSelectedRole(value); }
            get { return rbWhereUserIn.ChosenRole; }
        }

        public bool WhereUserInEnabled
        {
            set { rbWhereUserIn.Enabled = value; }
            get { return rbWhereUserIn.Enabled; }
        }

        /// <summary>
        /// True if user selected tha permissions group
        /// 
        /// </summary>
        public bool OrganizationalStructureSpecificUsersSelected
        {
            get { return organizationalStructureBox.SpecificEmployeesSelected; }
        }

        /// <summary>
        /// Read-only view of the employees picked on the authorization tab. Filling it from text
        /// goes through OrganizationalStructureSpecificEmployeeUsers and
        /// ResolveSpecificEmployeesBox.
        /// </summary>
        public List<IResolvable> OrganizationalStructureSpecificUsers
        {
            get { return organizationalStructureBox.SpecificEmployeesUsers; }
        }

        public string OrganizationalStructureSpecificEmployeeUsers
        {
            set { organizationalStructureBox.SpecificEmployeeUsers = value; }
        }

        /// <summary>
        /// Could be set to true by user.
        /// When set to true - refresh SpecificEmployeesBox
        /// </summary>
        public bool OrganizationalStructureIsDirty
        {
            get { return organizationalStructureBox.IsDirty; }
            set { organizationalStructureBox.IsDirty = value; }
        }

        public bool StatusCriteriaExists
        {
            get
            {
                return (msStatus.SelectedValuesCSV != String.Empty);
            }
        }

        /// <summary>
        /// Round-trips through SelectedKeysCSV like the other multi-select properties. The same
        /// empty-string rule as WhereImInField applies.
        /// </summary>
        public string SelectedStatusValues
        {
            set
            {
                msStatus.SetSelectedKeys(ConvertToLongArray(value.Split(new char[] { ',' })));
            }
            get { return msStatus.SelectedKeysCSV; }
        }

        /// <summary>
        /// Call this after Bind(object): ClearControls drops the template list and only
        /// InitLookupControls gives the combo a new one.
        /// </summary>
        public long SelectedTemplateId
        {
            set
            {
                // The value is boxed as long, which matches the long keys built by
                // CreateTypesDataTable. If the assignment throws, -1 is assigned instead.
                try
                {
                    cmbTemplate.SelectedValue = value;
                }
                catch (Exception)
                {
                    cmbTemplate.SelectedValue = -1;
                }
            }
            get
            {
                long templateId = -1;
                if (cmbTemplate.Items.Count > 0)
                {
                    // The value is unboxed as long, so the template list keys must stay long, as
                    // CreateTypesDataTable builds them. An empty combo reports -1.
                    templateId = (long)cmbTemplate.SelectedValue;
                }
                return templateId;
            }
        }

        /// <summary>
        /// Setting it to a new value raises CheckedChanged, which enables or disables the date
        /// controls through OnDateCriteriaCheckChanged.
        /// </summary>
        public bool DateCriteriaExists
        {
            set
            {
                if (chkDateCriteria.Checked != value)
                {
                    chkDateCriteria.Checked = value;
                }
            }
            get
            {
                return chkDateCriteria.Checked;
            }
        }

        /// <summary>
        /// The list shown comes from the DocTypes_DateFields relation on the DocTypes table, which
        /// cmbDocType also uses as its data source. Its rows therefore follow the document type
        /// that is current in that binding.
        /// </summary>
        public long DateField
        {
            set
            {
                if (cmbDateField.Items.Count > 0)
                {
                    cmbDateField.SelectedValue = value;
                }
            }
            get
            {
                long dateFieldID = -1;
                if (cmbDateField.Items.Count > 0)
                {
                    // When the list has items but nothing is selected, -1 is kept instead of
                    // unboxing a null.
                    if (cmbDateField.SelectedValue != null)
                        dateFieldID = (int)cmbDateField.SelectedValue;
                }
                return dateFieldID;
            }
        }

        /// <summary>
        /// Bound to the DateCompareFields table of the shared data set. The keys are read back as
        /// int and widened to long.
        /// </summary>
        public long DateCompareType
        {
            set
            {
                if (cmbDateCompareType.Items.Count > 0)
                {
                    cmbDateCompareType.SelectedValue = value;
                }
            }
            get
            {
                long dateCompareType = -1;
                // There is no null check here, unlike DateField, so this relies on a selection
                // existing whenever the list has items.
                if (cmbDateCompareType.Items.Count > 0)
                {
                    dateCompareType = (int)cmbDateCompareType.SelectedValue;
                }
                return dateCompareType;
            }
        }

        /// <summary>
        /// Setting a start later than the current end moves the end up through
        /// dpStartDate_ValueChanged, but only while the end picker is shown.
        /// </summary>
        public DateTime StartDate
        {
            set
            {
                dpStartDate.Value =         
                    value;          
            }
            get
            {
                return dpStartDate.Value;
                 
            }
        }

        /// <summary>
        /// A value earlier than the start is replaced by the start in dpEndDate_ValueChanged. Set
        /// StartDate before EndDate: with a start of 10 Jan, setting the end to 5 Jan first leaves
        /// it at 10 Jan even if the start is then set to 1 Jan.
        /// </summary>
        public DateTime EndDate
        {
            set
            {
                dpEndDate.Value = value;
               
            }
            get
            {
                return dpEndDate.Value;
                
            }
        }

        /// <summary>
        /// The control's range is 1 to 365, as InitializeComponent sets it. NumericUpDown throws
        /// ArgumentOutOfRangeException for a value outside it.
        /// </summary>
        public int DateInterval
        {
            set { m_numDateInterval.Value = value; }
            get { return (int)m_numDateInterval.Value; }
        }

        public bool ShowStartDate
        {
            set 
            {
                m_ShowStartDate = value; 
                lblStartDate.Visible = dpStartDate.Visible = value;
                // With only a start date showing, the start label takes the single-date caption.
                // ShowEndDate switches it to the range caption.
                lblStartDate.Text = lblSingleStartDate.Text;
            }
            get { return m_ShowStartDate; }
        }

        public bool ShowEndDate
        {
            set
            {
                m_ShowEndDate = value;
                lblEndDate.Visible = dpEndDate.Visible = value;
                if (value == true)
                {
                    lblStartDate.Text = lblMultipleStartDate.Text;
                    // The end picker's lower bound is one day before the start date, so the
                    // current start date itself stays selectable.
                    dpEndDate.MinDate = dpStartDate.Value.AddDays(-1);
                }
            }
            get { return m_ShowEndDate; }
        }

        /// <summary>
        /// One chained assignment keeps the label, the box and the stored flag in step.
        /// </summary>
        public bool ShowDateInterval
        {
            set { m_lblDateInterval.Visible = m_numDateInterval.Visible = m_ShowDateInterval = value; }
            get { return m_ShowDateInterval; }
        }

        #endregion Simple Search - Controls
        #endregion Properties

        #endregion Properties
        #region Events

        /// <summary>
        /// The dialog also handles this control event itself in msWhereImIn_SelectedValuesChanged,
        /// so both external subscribers and OnSearchChanged run on each change.
        /// </summary>
        public event EventHandler WhereImInValuesChanged
        {
            add { msWhereImIn.SelectedValuesChanged += value; }
            remove { msWhereImIn.SelectedValuesChanged -= value; }
        }

        #endregion Events
        /// <summary>
        /// tbFieldLabel is read-only in the UI. AddNewFieldPanel fills it and
        /// CleanAdvancedSearchEditPanel resets it.
        /// </summary>
        public string FieldLabel
        {
            set { tbFieldLabel.Text = value; }
            get { return tbFieldLabel.Text; }
        }

        #region Methods
        #region Public Methods

        /// <summary>
        /// Unlike the DocumentType setter, this assigns even when the combo has no items.
        /// </summary>
        public void SetDocType(long docTypeID)
        {
            cmbDocType.SelectedValue = docTypeID;
        }

        /// <summary>
        /// Relative help page path reported to the base dialog.
        /// </summary>
        protected override string HelpTopic
        {
            get { return "working_with_selrania_in_outlook/search.html"; }
        }

        #endregion Public Methods
        /// <summary>
        /// Raised by OnDocumentTypeChanged only when the combo moves to a new non-negative index,
        /// with the new key widened from int.
        /// </summary>
        public event EventHandler<ValueChagedEventArgs> DocumentTypeChanged;

        /// <summary>
        /// Raised on each index change of the date-field combo that leaves a selection.
        /// </summary>
        public event EventHandler<ValueChagedEventArgs> DateFieldChanged;

        public event EventHandler<ValueChagedEventArgs> DateCompareTypeChanged;

        /// <summary>
        /// Raised before SearchChanged when the searched-in fields change.
        /// </summary>
        public event EventHandler SearchInFieldsChanged;

        /// <summary>
        /// Raised after almost every criteria edit, each time after the OK state has been
        /// recomputed.
        /// </summary>
        public event EventHandler SearchChanged;

        /// <summary>
        /// Raised by the Find Now button and by Enter in the search text box. Running the search is
        /// left to subscribers.
        /// </summary>
        public event EventHandler FindNowClicked;

        #endregion Public members
        #region Private members

        #region Members
        /// <summary>
        /// Created with the dialog and docked into splitContainer2.Panel2 by
        /// initSearchResultsPanel. SearchEventsClass attaches its handlers to this instance.
        /// </summary>
        public SearchResultsPanel searchResultsPanel = new SearchResultsPanel();
        #endregion Members

        #region Properties

        public bool AdvancedSearchEnabled
        {
            get { return tabPageAdvancedSearch.Cursor == Cursors.WaitCursor; }
            // The setter shows the form's current cursor over the advanced tab for true and the
            // wait cursor for false.
            set { tabPageAdvancedSearch.Cursor = value ? Cursor : Cursors.WaitCursor; }
        }

        #endregion Properties
        /// <summary>
        /// userResolverAgent is kept untyped and passed on to rbWhereUserIn and
        /// organizationalStructureBox each time the lookups are rebuilt.
        /// </summary>
        public SearchCriteriasDialog(object userResolverAgent)
        {
            InitializeComponent();
            // OK starts disabled, since the name is empty until the user or a caller sets it.
            OKButtonEnabled = false;

            // SearchEvents exists from construction, but it touches the panel only when a handler
            // is added or removed.
            searchEvents = new SearchEventsClass(this);
            m_userResolverAgent = userResolverAgent;
          
            // Must run after InitializeComponent, which creates splitContainer2.
            initSearchResultsPanel();
        }
        
        /// <summary>
        /// Panel2 starts collapsed, so the panel is not visible until ShowSearchResults first opens
        /// it.
        /// </summary>
        private void initSearchResultsPanel()
        {
            splitContainer2.Panel2.Controls.Add(searchResultsPanel);
            searchResultsPanel.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Rebuilds the lookups from the data already merged, without taking in new data.
        /// </summary>
        public void Bind()
        {
            if (m_SimpleSearchDataSource != null)
            {
                BindSimpleSearch(m_SimpleSearchDataSource);
            }
        }

        /// <summary>
        /// Other data sources go only to the base class. Only a SearchLookupDataSet refreshes the
        /// search lookups.
        /// </summary>
        public override void Bind(object dataSource)
        {
            base.Bind(dataSource);
            if (dataSource is SearchLookupDataSet)
            {
                // The incoming data is merged into the existing data set rather than replacing it.
                // The designer-bound combos (doc type, date field, compare type) are bound to this
                // instance and would lose their binding otherwise.
                m_SimpleSearchDataSource.Clear();
                m_SimpleSearchDataSource.Merge((DataSet)(dataSource as SearchLookupDataSet));
                // Matches the combo's index to the currency manager's row, so cmbDocType has a
                // SelectedValue before InitLookupControls reads it. Changing the index may raise
                // DocumentTypeChanged before the lookups below are rebuilt.
                cmbDocType.SelectedIndex = cmbDocType.BindingContext[cmbDocType.DataSource].Position;
                BindSimpleSearch(m_SimpleSearchDataSource);
            }
        }

        /// <summary>
        /// The controls are cleared before the lookups are rebuilt, so no selection from the
        /// previous data survives a rebind.
        /// </summary>
        private void BindSimpleSearch(SearchLookupDataSet searchLookupDataSet)
        {
            ClearControls();
            InitLookupControls();
        }
        /// <summary>
        /// SetSelectedKeys(null) empties each multi-select. The template combo loses its data
        /// source here and receives a fresh list in InitLookupControls.
        /// </summary>
        private void ClearControls()
        {
            msSearchInFields.SetSelectedKeys(null);
            msWhereImIn.SetSelectedKeys(null);
            msStatus.SetSelectedKeys(null);
            cmbTemplate.DataSource = null;
            if (cmbTemplate.Items.Count > 0)
                cmbTemplate.SelectedIndex = 0;
            
        }

        /// <summary>
        /// Every lookup is filtered by the selected document type. cmbDocType must therefore have a
        /// selection before this runs, or SelectedValue.ToString() throws.
        /// </summary>
        private void InitLookupControls()
        {
            // Search in fields
            DataTable searchInFields = CreateKeyValueTable(m_SimpleSearchDataSource.SearchInFields,
                m_SimpleSearchDataSource.SearchInFields.KeyColumn,
                m_SimpleSearchDataSource.SearchInFields.ValueColumn,
                m_SimpleSearchDataSource.SearchInFields.DocTypeKeyColumn,
                cmbDocType.SelectedValue.ToString());
            // The empty Int64 array means no key starts out selected. Restoring a saved selection
            // goes through the properties such as SearchInFields afterwards.
            msSearchInFields.Bind(searchInFields,
                 searchInFields.Columns[m_SimpleSearchDataSource.SearchInFields.KeyColumn.ColumnName],
                 searchInFields.Columns[m_SimpleSearchDataSource.SearchInFields.ValueColumn.ColumnName],
                 new Int64[0],
                false);

            // Where I am in
            DataTable whereImInFields = CreateKeyValueTable(m_SimpleSearchDataSource.WhereImInFields,
                m_SimpleSearchDataSource.WhereImInFields.KeyColumn,
                m_SimpleSearchDataSource.WhereImInFields.ValueColumn,
                m_SimpleSearchDataSource.WhereImInFields.DocTypeKeyColumn,
                cmbDocType.SelectedValue.ToString());
            msWhereImIn.Bind(whereImInFields,
                whereImInFields.Columns[m_SimpleSearchDataSource.WhereImInFields.KeyColumn.ColumnName],
                whereImInFields.Columns[m_SimpleSearchDataSource.WhereImInFields.ValueColumn.ColumnName],
                new Int64[0],
                false);

            // The user/role box gets the same filtered where-I-am-in table as msWhereImIn,
            // together with the resolver agent.
            rbWhereUserIn.Bind(whereImInFields,
                whereImInFields.Columns[m_SimpleSearchDataSource.WhereImInFields.KeyColumn.ColumnName],
                whereImInFields.Columns[m_SimpleSearchDataSource.WhereImInFields.ValueColumn.ColumnName],
                m_userResolverAgent);
            
                        
            // Document Statuses
            DataTable statuses = CreateKeyValueTable(m_SimpleSearchDataSource.StatusesFields,
                m_SimpleSearchDataSource.StatusesFields.KeyColumn,
                m_SimpleSearchDataSource.StatusesFields.ValueColumn,
                m_SimpleSearchDataSource.StatusesFields.DocTypeKeyColumn,
                cmbDocType.SelectedValue.ToString());
            msStatus.Bind(statuses,
                statuses.Columns[m_SimpleSearchDataSource.StatusesFields.KeyColumn.ColumnName],
                statuses.Columns[m_SimpleSearchDataSource.StatusesFields.ValueColumn.ColumnName],
                new Int64[0],
                false);

            // Templates
            List<KeyValuePair<long, string>> types = CreateTypesDataTable();
            // Setting the data source before DisplayMember and ValueMember may raise
            // SelectedIndexChanged, which runs OnSearchChanged.
            cmbTemplate.DataSource = types;
            cmbTemplate.DisplayMember = "Value";
            // "Key" names KeyValuePair.Key, so SelectedValue is a boxed long, which is what
            // SelectedTemplateId unboxes.
            cmbTemplate.ValueMember = "Key";
            

            // Organizational Structure - refresh fields, based on user permissions.
            organizationalStructureBox.Bind(UserID, m_userResolverAgent);
        }

        /// <summary>
        /// Order of entries: Templates row 0, then a key-0 entry for decisions and tasks, then the
        /// user's favourites sorted by Name. For a task with rows 5 Budget, 8 Audit, 3 Minutes and
        /// favourites {3, 8}, the result is [5 Budget, 0 Task, 8 Audit, 3 Minutes].
        /// </summary>
        private List<KeyValuePair<long, string>> CreateTypesDataTable()
        {
            List<KeyValuePair<long, string>> dataTypes = new List<KeyValuePair<long, string>>();

            DataRowCollection favoriteTemplateRows = null;

            // With an empty Templates table no first entry is added, and the list may then hold
            // only the key-0 entry or nothing.
            if (m_SimpleSearchDataSource.Templates.Count > 0)
                dataTypes.Add(new KeyValuePair<long, string>(m_SimpleSearchDataSource.Templates[0].ID,
                m_SimpleSearchDataSource.Templates[0].Name));

            // Decisions and tasks get an extra entry with key 0, which stands for "no template" in
            // each type's own caption.
            if ((int)cmbDocType.SelectedValue == (int)DocTypeEnum.Decision)
            {
                dataTypes.Add(new KeyValuePair<long, string>(0, SelraNia.Shared.Resources.Captions.NoTypeDocument));
            }
            else if ((int)cmbDocType.SelectedValue == (int)DocTypeEnum.Task)
            {
                dataTypes.Add(new KeyValuePair<long, string>(0, SelraNia.Shared.Resources.Enums.DocTypeEnum.Task));
            }

            // Template rows with ID -1 are skipped and the rest are ordered by Name. Row 0 has
            // already been added unconditionally above.
            DataRow[] rows = m_SimpleSearchDataSource.Templates.Select("ID <> -1", "Name");
            // For decisions and tasks, the favourite list is requested from the proxy for UserID
            // on each pass of this loop.
            foreach (SearchLookupDataSet.TemplatesRow rowTemplate in rows)
            {
                // calculate favorite templates
                if ((int)cmbDocType.SelectedValue == (int)DocTypeEnum.Decision)
                {
                    favoriteTemplateRows = ClientProxy.Instance.DelegateAgentAPI.GetFavoriteTemplatesTableFromSettings(UserID, DocTypeEnum.Decision).Rows;
                }
                else if ((int)cmbDocType.SelectedValue == (int)DocTypeEnum.Task)
                {
                    favoriteTemplateRows = ClientProxy.Instance.DelegateAgentAPI.GetFavoriteTemplatesTableFromSettings(UserID, DocTypeEnum.Task).Rows;
                }

                // Only templates found among the user's favourites for the current document type
                // are listed. For other document types favoriteTemplateRows stays null and no
                // template past the fixed entries is added.
                if (favoriteTemplateRows != null)
                {
                    foreach (CSettingsDataSet.FavoriteTemplatesRow row in favoriteTemplateRows)
                    {
                        // Templates are matched to favourites by ID. The break stops one template
                        // being added twice if the favourites list it more than once.
                        if (rowTemplate.ID == row.TemplateID)
                        {
                            // add it into the list
                            dataTypes.Add(new KeyValuePair<long, string>(rowTemplate.ID,
                                rowTemplate.Name));
                            break;
                        }
                    }
                }
            }

            return dataTypes;
        }

        /// <summary>
        /// Builds a detached two-column copy (Int64 key, original value type) of a lookup table,
        /// optionally limited to one document type. The multi-select controls are bound to this
        /// copy rather than to the shared data set.
        /// </summary>
        private DataTable CreateKeyValueTable(DataTable sourceTable, DataColumn keyColumn, DataColumn valueColumn, DataColumn filterColumn, string filterValue)
        {
            // input validation
            if (sourceTable == null || keyColumn == null || valueColumn == null) throw new ArgumentNullException();
            // Both the key and value columns must exist in the source table by name. Otherwise an
            // ArgumentException is thrown before any copy is made.
            if (!sourceTable.Columns.Contains(keyColumn.ColumnName)
                || !sourceTable.Columns.Contains(valueColumn.ColumnName))
                throw new ArgumentException("sourceTable does not contain keyColumn or valueColumn");
            // The copy has no primary key and no link to any DataSet, so the multi-selects can own
            // it without touching m_SimpleSearchDataSource.
            DataTable newTable = new DataTable();
            newTable.Columns.Add(keyColumn.ColumnName, typeof(Int64));
            // Only the key is forced to Int64. The value column keeps the source type, so display
            // text is copied unchanged.
            newTable.Columns.Add(valueColumn.ColumnName, valueColumn.DataType);
            DataView dataView = new DataView(sourceTable);
            // The filter is applied only when the filter column exists in the source and
            // filterValue is non-empty. Otherwise every source row is copied.
            if (filterColumn != null && sourceTable.Columns.Contains(filterColumn.ColumnName) && filterValue != String.Empty)
            {
                // The value is placed into the RowFilter expression as it stands, with no quoting.
                // It must therefore be a numeric literal, such as the document type key taken from
                // the combo: a key of 2 yields "<column> = 2".
                dataView.RowFilter = filterColumn.ColumnName + " = " + filterValue;
            }
            foreach (DataRowView view in dataView)
            {
                DataRow row = view.Row;
                // The key column is unboxed as int and then widened to Int64. The source key
                // column must therefore hold Int32 values, or the cast throws
                // InvalidCastException. The new table always has an Int64 key column, whatever the
                // source type was.
                newTable.Rows.Add((Int64)(int)row[keyColumn], row[valueColumn]);
            }
            // Rows are copied in the view's order. Without a filter that is the source table's
            // order.
            return newTable;
        }

        // fill out the fields menu:
        // -----------------------------------------------
        #region Methods

        public void AddMenuParentItem(string key, string text)
        {
            // A top-level entry always goes to the end of the root context menu. Its caption comes
            // from the resource lookup on text, falling back to text itself.
            UICommand command = new UICommand(key, LocalizeFieldLabel(text), (Janus.Windows.UI.CommandBars.CommandType)2);
            contmFields.Commands.Add(command);
        }

        /// <summary>
        /// A parent whose own parent is not found is appended to the end of the root context menu.
        /// </summary>
        public void AddMenuParentItem(string key, string text, string parentKey, int level)
        {
            // add a parent item, to the contextmenu logic.
            UICommand parentCommand = new UICommand(key, LocalizeFieldLabel(text), (Janus.Windows.UI.CommandBars.CommandType)9);

            // get the relevant context cmd
            UICommand contextCmd = this.GetContextCommand(parentKey, level);
            // Levels count from 0 at the root items, so nesting under a root item "General" uses
            // parentKey "General" with level 0.
            if (contextCmd != null)
            {
                // add the parent command to this context cmd
                contextCmd.Commands.Add(parentCommand);
            }
            else
            {
                // cmd is null, so just add it to the bottom of the
                // root context menu
                contmFields.Commands.Add(parentCommand);
            }
        }

        /// <summary>
        /// The parent must already be in contmFields under the same key and level, since
        /// GetContextCommand searches only what the menu holds now. Add parents before their
        /// fields.
        /// </summary>
        public void AddMenuItem(FieldInformation fieldInformation, string parentKey, int level)
        {
            // The key of a custom field appends its CustomFieldID to the field name. This keeps
            // two custom fields with the same name distinct, for example "Amount" with ID 12
            // becomes "Amount12".
            UICommand command =
                new UICommand(fieldInformation.FieldName +
                (fieldInformation.IsCustomField ? fieldInformation.CustomFieldID.ToString() : ""), LocalizeFieldLabel(fieldInformation, false),
                (Janus.Windows.UI.CommandBars.CommandType)1);
            // The FieldInformation in Tag is read back on click and passed to OnFieldMenuItemClick
            // subscribers.
            command.Tag = fieldInformation;
            // get the relevant context cmd
            UICommand contextCmd = GetContextCommand(parentKey, level);
            // Unlike a parent item, a field item whose parent is not found is not attached to any
            // menu. Its click handler is still wired.
            if (contextCmd != null)
            {
                // add the new command to this context cmd
                contextCmd.Commands.Add(command);
            }

            // Every field command shares this handler, which tells them apart through e.Command's
            // Key, Text and Tag.
            command.Click += FieldsMenuItem_Click;

        }

        /// <summary>
        /// Exceptions from subscribers are caught and passed to UIExceptionHandler, so they do not
        /// propagate into the menu control.
        /// </summary>
        private void FieldsMenuItem_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // With no subscriber the click does nothing.
                if (m_FieldMenuItemClick != null)
                {
                    m_FieldMenuItemClick(this,
                        new FieldsMenuItemClickEventArgs(e.Command.Key, e.Command.Text, (FieldInformation)e.Command.Tag));
                }
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        #endregion Methods

        // Event fired when a field menu item clicked.
        public delegate void FieldMenuItemClick(object sender, FieldsMenuItemClickEventArgs e);
        /// <summary>
        /// A private backing event, exposed through OnFieldMenuItemClick so that only this class
        /// can raise it.
        /// </summary>
        private event FieldMenuItemClick m_FieldMenuItemClick;

        /// <summary>
        /// Subscribers receive a FieldsMenuItemClickEventArgs and typically respond with
        /// AddNewFieldPanel for that field.
        /// </summary>
        public event FieldMenuItemClick OnFieldMenuItemClick
        {
            add { m_FieldMenuItemClick += value; }
            remove { m_FieldMenuItemClick -= value; }
        }


        #region Methods

        /// <summary>
        /// Returns the first root subtree that holds the parent key at the given level, or null
        /// when none does.
        /// </summary>
        public UICommand GetContextCommand(string parentKey, int level)
        {
            // Every root item starts at level 0. For example, GetContextCommand("Dates", 1) skips
            // a root "Dates" and matches a "Dates" child under any root.
            int contextColIndex = 0;

            foreach (UICommand baseCommand in contmFields.Commands)
            {
                // Root items are tried in menu order, and the first subtree that holds a match
                // wins.
                UICommand newContextCommand = FindCommand(baseCommand, contextColIndex, level, parentKey);
                if (newContextCommand != null)
                {
                    return newContextCommand;
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first search of the command tree. Root items of the context menu are level 0. The
        /// search descends only while the current level is still above the requested one, and it
        /// matches on both key and level, so the same key at another depth is ignored.
        /// </summary>
        private UICommand FindCommand(UICommand command, int currentLevel, int parentLevel, string parentKey)
        {
            UICommand result = null;

            // Both key and level must match. The same key found at a shallower level is passed
            // over and searched below.
            if (currentLevel == parentLevel && command.Key == parentKey)
            {
                return command;
            }
            else
            {
                // Once currentLevel reaches parentLevel without a match, the subtree is not
                // entered, so the search never goes deeper than the requested level.
                if (parentLevel > currentLevel)
                {
                    foreach (UICommand newCommand in command.Commands)
                    {
                        result = FindCommand(newCommand, currentLevel + 1, parentLevel, parentKey);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }
            }
            

            return null;
        }
        #endregion Methods

        // This event is fired when the "Add" button is clicked, and it passes the criteria and its FieldInformation object
        // to the subscriber.
        public delegate void AddButtonClicked(ICriteriaInformation criteria, FieldInformation fieldInformation);
        /// <summary>
        /// Private backing field, so only btnAdd_Click can raise it.
        /// </summary>
        private event AddButtonClicked m_OnAddButtonClicked;

        /// <summary>
        /// Subscribers receive the criteria read from the open control and the field stored in
        /// pnlCriteriaControl.Tag. The dialog adds no list row itself, and AddNewRowToList does
        /// that.
        /// </summary>
        public event AddButtonClicked OnAddButtonClicked
        {
            add { m_OnAddButtonClicked += value; }
            remove { m_OnAddButtonClicked -= value; }
        }

        /// <summary>
        /// Replaces any open editor with one chosen by the field's data type, sets the field label,
        /// stores the field in the panel's Tag and enables Add. If the data type is unknown it
        /// throws after the panel has been cleaned.
        /// </summary>
        public void AddNewFieldPanel(FieldInformation fieldInformation, ICriteriaInformation criteriaRow, object resolver,
            SelraNia.Common.ClientDataSets.CTemplateDataset.LookupValuesDataTable lookupValues,
            string dateFormat)
        {
            //cleanup current panel ( if exists)
            CleanAdvancedSearchEditPanel();

            //fill new one
            tbFieldLabel.Text = LocalizeFieldLabel(fieldInformation, true);

            // Stays null only on the default branch, which throws before criteriaControl is used.
            BaseCriteriaControl criteriaControl = null;

            // criteriaRow must be the CriteriaInformation subtype that matches the field's data
            // type. A mismatch throws InvalidCastException on the cast.
            switch (fieldInformation.FieldDataType)
            {
                case FieldDataTypeEnum.BOOL:
                    {
                        criteriaControl =
                            new BoolCriteriaControl((BooleanCriteriaInformation)criteriaRow, fieldInformation);
                    }
                    break;
                case FieldDataTypeEnum.DATE:
                    {
                        // dateFormat is null when an overload without it is used, and it is passed
                        // to the control as it stands.
                        criteriaControl =
                            new DateCriteriaControl((DateCriteriaInformation)criteriaRow, fieldInformation);
                        (criteriaControl as DateCriteriaControl).DateFormat = dateFormat;
                    }
                    break;
                case FieldDataTypeEnum.FLOAT:
                    {
                        criteriaControl =
                            new NumericCriteriaControl((NumericCriteriaInformation)criteriaRow, fieldInformation);
                        // Number fields whose name contains "ID" are shown as integers. The stored
                        // value is converted with Convert.ToInt32, which throws when it exceeds
                        // the Int32 range.
                        if (fieldInformation.FieldName.Contains("ID") == true)
                        {
                            (criteriaControl as NumericCriteriaControl).IsDecimalFormat = false;
                            (criteriaControl as NumericCriteriaControl).IntValue = Convert.ToInt32(criteriaRow.CriteriaValue);
                        }
                    }
                    break;
                case FieldDataTypeEnum.LOOKUP:
                case FieldDataTypeEnum.MULTILOOKUP:
                    {
                        // Single and multiple lookups share one control. lookupValues is null from
                        // the overloads that do not take it.
                        criteriaControl =
                            new MultiListCriteriaControl((ListCriteriaInformation)criteriaRow, fieldInformation, lookupValues);
                    }
                    break;
                case FieldDataTypeEnum.TEXT:
                    {
                        criteriaControl =
                            new StringCriteriaControl((StringCriteriaInformation)criteriaRow, fieldInformation);
                    }
                    break;
                case FieldDataTypeEnum.USER:
                    {
                        // resolver is null from the overloads that do not take it, and it is
                        // passed on as it stands.
                        criteriaControl =
                            new UserCriteriaControl((UserCriteriaInformation)criteriaRow, fieldInformation, resolver);
                    }
                    break;
                case FieldDataTypeEnum.SEARCH:
                    {
                        // Only the text before the first '.' is kept, which drops any field part
                        // that follows the template preface.
                        tbFieldLabel.Text = tbFieldLabel.Text.Split('.')[0];
                        // Gets the dialog's user ID, so set UserID before opening a search-type
                        // field.
                        criteriaControl =
                            new SearchCriteriaControl((SearchCriteriaInformation)criteriaRow, fieldInformation, m_userID);
                    }
                    break;
                default:
                    // Each data type needs its own control. An unknown type throws here, before
                    // anything is added to the panel.
                    throw new Exception("No handler found for data-type " + fieldInformation.FieldDataType);
            }

            // Dock is set after Anchor, and the Fill docking decides the layout.
            criteriaControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            criteriaControl.Dock = DockStyle.Fill;
            
            // The new control fills the panel. Because the panel was cleared first, it is always
            // Controls[0].
            pnlCriteriaControl.Controls.Add(criteriaControl);

            // The panel's Tag carries the field for btnAdd_Click, together with the criteria taken
            // from the control.
            pnlCriteriaControl.Tag = fieldInformation;
            // Add stays enabled until CleanAdvancedSearchEditPanel runs, which AddNewRowToList
            // also triggers.
            btnAdd.Enabled = true;
        }

        /// <summary>
        /// For lookup fields: no resolver and no date format.
        /// </summary>
        public void AddNewFieldPanel(FieldInformation fieldInformation, ICriteriaInformation criteriaRow, SelraNia.Common.ClientDataSets.CTemplateDataset.LookupValuesDataTable lookupValues)
        {
            AddNewFieldPanel(fieldInformation, criteriaRow, null, lookupValues, null);
        }

        /// <summary>
        /// For user fields, which need the resolver.
        /// </summary>
        public void AddNewFieldPanel(FieldInformation fieldInformation, ICriteriaInformation criteriaRow,
            object resolver)
        {
            AddNewFieldPanel(fieldInformation, criteriaRow, resolver, null, null);
        }

        /// <summary>
        /// For date fields, which take the display format.
        /// </summary>
        public void AddNewFieldPanel(FieldInformation fieldInformation, ICriteriaInformation criteriaRow,
            object resolver, string dateFormat)
        {
            AddNewFieldPanel(fieldInformation, criteriaRow, resolver, null, dateFormat);
        }

        public void AddNewFieldPanel(FieldInformation fieldInformation, ICriteriaInformation criteriaRow)
        {
            // The null literal binds to the LookupValuesDataTable overload, the more specific of
            // the two three-argument ones. Either way every optional argument ends up null.
            AddNewFieldPanel(fieldInformation, criteriaRow, null);
        }


        /// <summary>
        /// The row's label is built from fieldInformation, and fieldOperator fills the second
        /// column as given.
        /// </summary>
        public void AddNewRowToList(string fieldName, string fieldOperator, FieldInformation fieldInformation)
        {
            // Adding a row re-enables the list if it had been greyed out by emptying it.
            if (!AdvancedConditionsViewEnabled)
            {
                AdvancedConditionsViewEnabled = true;
            }

            string fieldLabel = LocalizeFieldLabel(fieldInformation, true);
            // SearchCriteria labels are cut to the text before the first '.', the same as the edit
            // panel label.
            if (fieldInformation.FieldDataType == FieldDataTypeEnum.SEARCH)
            {
                fieldLabel = fieldLabel.Split('.')[0];
            }
            ListViewItem item = lvAdvancedCriteria.Items.Add(fieldLabel);

            // The tooltip shows the full label when the first column is too narrow for it.
            item.ToolTipText = item.Text;

            item.SubItems.Add(fieldOperator);

            // Operators that take no value get an empty third column, so every row always has
            // three cells.
            if (!fieldInformation.IsConstantOperator)
            {
                item.SubItems.Add(fieldInformation.DisplayValue);
            }
            else
            {
                item.SubItems.Add("");
            }

            // The Tag is what RemoveRowFromList and the remove handler read back.
            item.Tag = fieldInformation;

            // Clearing the edit panel disables Add until another field is chosen from the menu.
            CleanAdvancedSearchEditPanel();
        }

        /// <summary>
        /// Matches on CriteriaID, not on row position. If no row matches, nothing is removed, and
        /// an empty list is still greyed.
        /// </summary>
        public void RemoveRowFromList(long criteriaID)
        {
            for (int i = 0; i < lvAdvancedCriteria.Items.Count; i++)
            {
                // Only the first row with the matching CriteriaID is removed. Setting i to Count
                // ends the loop. Every row's Tag must be a FieldInformation, as AddNewRowToList
                // sets it.
                if ((lvAdvancedCriteria.Items[i].Tag as FieldInformation).CriteriaID == criteriaID)
                {
                    lvAdvancedCriteria.Items[i].Remove();
                    //break out
                    i = lvAdvancedCriteria.Items.Count;
                }
            }

            // With no conditions left, the list is disabled and greyed.
            if (lvAdvancedCriteria.Items.Count == 0)
            {
                AdvancedConditionsViewEnabled = false;
            }
        }

        public void CleanAdvancedSearchEditPanel()
        {
            tbFieldLabel.ResetText();
            // The panel's Tag keeps the last field, but btnAdd_Click reads it only while a control
            // is present.
            pnlCriteriaControl.Controls.Clear();
            btnAdd.Enabled = false;
        }

        /// <summary>
        /// Empties the list and greys it. The edit panel is left as it is.
        /// </summary>
        public void CleanAdvancedSearchCriteriaList()
        {
            lvAdvancedCriteria.Items.Clear();
            AdvancedConditionsViewEnabled = false;
        }

        private string LocalizeFieldLabel(string fieldName)
        {
            // GetString uses the culture the user selected in the client, not the thread's
            // culture, and it returns null for a missing key.
            string resourceText =
                SelraNia.Shared.Resources.Enums.AdvancedFieldNames.ResourceManager.GetString
                (fieldName, ClientProxy.Instance.DelegateAgentAPI.UserSelectedCulture);
            // When there is no resource for the key in the user's culture, the raw field name is
            // shown instead.
            return String.IsNullOrEmpty(resourceText) ? fieldName : resourceText;
        }

        /// <summary>
        /// Custom fields keep their raw name. With addTemplatePreface, a field "Amount" of template
        /// "Budget" becomes "Budget.Amount", while the menu entry, built without the preface, shows
        /// "Amount".
        /// </summary>
        private string LocalizeFieldLabel(FieldInformation fieldInformation, bool addTemplatePreface)
        {
            string returnString = "";

            // Add template name preface only in search field
            if (fieldInformation.IsCustomField && addTemplatePreface)
                returnString += fieldInformation.TemplateName + ".";
            if (fieldInformation.IsCustomField) // find _local_ fields
            {
                // Custom field names are never looked up in the resources.
                returnString += fieldInformation.FieldName;
            }
            else
            {
                // Dots and '=' are removed from built-in field names to form the resource key. For
                // example, "Doc.Status" is looked up as "DocStatus".
                returnString += LocalizeFieldLabel(fieldInformation.FieldName.Replace(".", string.Empty).Replace("=", String.Empty));
            }
            return returnString;
        }


        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is raised when no field panel is open or no one subscribes.
                // OnSearchChanged still runs, so the OK button state is re-evaluated.
                if (m_OnAddButtonClicked != null && pnlCriteriaControl.Controls.Count > 0)
                {
                    // The control is read at click time, so its CriteriaInformation reflects what
                    // the user has entered.
                    ICriteriaInformation criteriaInformation =
                        ((pnlCriteriaControl.Controls[0]) as BaseCriteriaControl).CriteriaInformation;

                    m_OnAddButtonClicked(criteriaInformation, (FieldInformation)pnlCriteriaControl.Tag);

                }
                OnSearchChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }

        }

        /// <summary>
        /// The dialog removes no row itself. RemoveRowFromList does that by CriteriaID.
        /// </summary>
        public delegate void RemoveButtonClicked(FieldInformation fieldInformation);
        private event RemoveButtonClicked m_OnRemoveButtonClicked;

        public event RemoveButtonClicked OnRemoveButtonClicked
        {
            add { m_OnRemoveButtonClicked += value; }
            remove { m_OnRemoveButtonClicked -= value; }
        }


        /// <summary>
        /// The button and a double-click on the list take the same path through
        /// HandleOnRemoveButtonClicked.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                HandleOnRemoveButtonClicked();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }

            
        }

        /// <summary>
        /// A double-click works as Remove for the selected row, with the same no-selection rule.
        /// </summary>
        private void lvAdvancedCriteria_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                HandleOnRemoveButtonClicked();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void HandleOnRemoveButtonClicked()
        {
            // Nothing is raised without a subscriber or a selection. The list allows a single
            // selection only, so SelectedItems[0] is the only candidate.
            if (m_OnRemoveButtonClicked != null && lvAdvancedCriteria.SelectedItems.Count > 0)
            {
                m_OnRemoveButtonClicked((FieldInformation)lvAdvancedCriteria.SelectedItems[0].Tag);
            }
            OnSearchChanged();
        }


        /// <summary>
        /// Parses each string to a long. Any entry that does not parse becomes 0 rather than being
        /// dropped, so the result always has the same length as the input. For example, "3,x,7"
        /// gives [3, 0, 7]. Splitting an empty string without RemoveEmptyEntries gives [""], which
        /// becomes [0].
        /// </summary>
        private long[] ConvertToLongArray(string[] stringValues)
        {
            long[] longValues = new long[stringValues.Length];
            longValues.Initialize();
            for (int i = 0; i < longValues.Length; i++)
            {
                long result = 0;
                // TryParse uses NumberStyles.Integer, so surrounding spaces and a leading sign are
                // accepted: " 5" gives 5 and "-2" gives -2.
                if (Int64.TryParse(stringValues[i], out result))
                {
                    longValues[i] = result;
                }
            }
            return longValues;
        }
        /// <summary>
        /// Returns true only for Yes. The prompt uses the dialog's own Text as its caption.
        /// </summary>
        public bool PromptDiscardingChanges()
        {
            DialogResultEx dlr = LocalizedMessageBox.Show(
                Properties.Resources.ResourceManager.GetString("DiscardingChanges"),
                Text,
                MessageBoxExButtons.YesNo,
                MessageBoxIcon.Asterisk);

              
            // On "No" the document type combo is reverted to the index it held before the change,
            // so the data for the old type stays in view. oldSelectedIndex is the only record of
            // that previous index.
            if (dlr == DialogResultEx.No)
                cmbDocType.SelectedIndex = oldSelectedIndex;
          

            // A "No" answer has already reverted the combo above, so callers only need the
            // boolean.
            return dlr == DialogResultEx.Yes;
        }

        /// <summary>
        /// Invoke is synchronous, so a worker thread calling this waits until the results are
        /// shown.
        /// </summary>
        public void ShowSearchResultsThread(CDocDataSet cDocDs, EntityIDDataSet dsIDs)
        {
            try
            {
                // Search results may arrive on a worker thread, and controls may only be touched
                // on the UI thread, so the call is marshalled through Invoke when needed.
                if (InvokeRequired)
                    Invoke(new ShowSearchResultsInvoker(ShowSearchResults), cDocDs, dsIDs);
                else
                    ShowSearchResults(cDocDs, dsIDs);
            }
            catch (ObjectDisposedException ex)
            {
                // If the dialog has been disposed before results arrive, Invoke throws
                // ObjectDisposedException. The exception is logged at debug level and the results
                // are dropped.
                SelraNia.Common.Logging.Log.ClientLog.Debug(ex.Message, ex);
            }
        }

        public void ShowSearchResults(CDocDataSet cDocDs, EntityIDDataSet dsIDs)
        {
            // While the results pane is still collapsed, an empty or null result set is ignored,
            // so a search with no matches never opens the pane or resizes the form. Once the pane
            // is open, an empty set is passed through and clears the list.
            if (splitContainer2.Panel2Collapsed)
            {
                if (cDocDs == null || cDocDs.Docs.Count == 0)
                    return;
            }

            // The panel's index is reset before the new data set replaces the old one.
            searchResultsPanel.ResetIndex();
            searchResultsPanel.SetResultsDataSet(cDocDs, dsIDs, false);

            // The layout is suspended around the collapse, resize and move so that they are
            // applied as one layout pass.
            if (splitContainer2.Panel2Collapsed)
            {
                SuspendLayout();
                splitContainer2.Panel2Collapsed = false;
                // Grows the form by 200 pixels to make room for the results pane the first time it
                // opens. If the taller form no longer fits the primary screen's working area, it
                // is moved vertically: centred when it is shorter than the screen, otherwise
                // pinned to the top (newTop stays 0). For example, a form 900 high on a 1040-high
                // working area gets a top of (1040 - 900) / 2 = 70. Only Y is changed, so the
                // horizontal position is kept.
                Height += 200;
                Rectangle screen = Screen.PrimaryScreen.WorkingArea;
                if (screen.Contains(Bounds) == false)
                {
                    int newTop = 0;
                    if (Height < screen.Height)
                    {
                        newTop = (screen.Height - Height) / 2;
                    }
                    SetBounds(-1, newTop, -1, -1, BoundsSpecified.Y);
                }
                ResumeLayout();
            }

            // Focus goes to the document list after each accepted result set, so the keyboard can
            // move straight through the results.
            searchResultsPanel.FocusDocList();
        }

        /// <summary>
        /// Asks the user/role box to resolve what WhereUserInUsers or WhereUserInRole filled in.
        /// </summary>
        public void ResolveWhereUserIn()
        {
            rbWhereUserIn.ResolveUsers();
        }

        /// <summary>
        /// Resolves the specific employees entered on the authorization tab.
        /// </summary>
        public void ResolveSpecificEmployeesBox()
        {
            organizationalStructureBox.ResolveUsers();
        }

        public void SetFormCursor(Cursor cursor)
        {
            // The cursor can be set from a worker thread, so the change is marshalled to the UI
            // thread the same way search results are.
            if (InvokeRequired)
                Invoke(new SetCursorDelegate(SetCursor), cursor);
            else
                Cursor = cursor;
        }

        /// <summary>
        /// Target of SetCursorDelegate. It runs on the UI thread.
        /// </summary>
        private void SetCursor(Cursor cursor)
        {
            Cursor = cursor;
        }

        #endregion Methods
        #region EventHandlers

        // We don't raise events directly in our UI code (see FxCop) - therefore these methods

        private void OnDocumentTypeChanged()
        {
            // The event is skipped when no type is selected, for example while the combo is being
            // rebound. OnSearchChanged still runs.
            if (DocumentTypeChanged != null && cmbDocType.SelectedValue != null)
            {
                // The key is unboxed as int, so the DocTypes key column must hold Int32.
                DocumentTypeChanged(this,
                    new ValueChagedEventArgs((int)cmbDocType.SelectedValue));
            }
            OnSearchChanged();
        }

        /// <summary>
        /// This wrapper and the two after it only re-evaluate OK and raise SearchChanged.
        /// </summary>
        private void OnWhereImInCriteriaCheckChanged()
        {
            OnSearchChanged();
        }

        private void OnStatusCriteriaCheckedChanged()
        {
            OnSearchChanged();
        }

        private void OnToCriteriaChanged()
        {
            OnSearchChanged();
        }
        private void OnDateCriteriaCheckChanged()
        {
            bool boEnableDateTime = chkDateCriteria.Checked;
            // The labels, date-field and compare combos and both pickers follow the checkbox. The
            // interval box is not changed here.
            lblStartDate.Enabled = lblEndDate.Enabled = cmbDateField.Enabled = cmbDateCompareType.Enabled =
                dpStartDate.Enabled = dpEndDate.Enabled = boEnableDateTime;
           
            OnSearchChanged();
        }

        private void OnDateFieldChanged()
        {
            // Skipped when the list has no selection, so handlers never receive a cast of null.
            if (DateFieldChanged != null && cmbDateField.SelectedValue != null)
            {
                DateFieldChanged(this,
                    new ValueChagedEventArgs((int)cmbDateField.SelectedValue));
            }
            OnSearchChanged();
        }

        private void OnDateCompareTypeChanged()
        {
            if (DateCompareTypeChanged != null && cmbDateCompareType.SelectedValue != null)
            {
                DateCompareTypeChanged(this,
                    new ValueChagedEventArgs((int)cmbDateCompareType.SelectedValue));
            }
            OnSearchChanged();
        }

        private void OnSearchChanged()
        {
            // OK is enabled only while the search name has non-whitespace text, because a search
            // cannot be saved without a name.
            OKButtonEnabled = (!(String.IsNullOrEmpty(txtSearchName.Text.Trim())));

            // Raised on every call, even when the OK state did not change.
            if (SearchChanged != null)
                SearchChanged(this, EventArgs.Empty);
        }

        private void OnFindNowClicked()
        {
            if (FindNowClicked != null)
                FindNowClicked(this, EventArgs.Empty);
        }

        private void OnSearchInFieldsChanged()
        {
            // Raised before OnSearchChanged, so subscribers see the field change ahead of the
            // general change.
            if (SearchInFieldsChanged != null)
                SearchInFieldsChanged(this, EventArgs.Empty);
            OnSearchChanged();
        }

        private void OnSelectedTemplateChanged()
        {
            OnSearchChanged();
        }

        #endregion EventHandlers

        /// <summary>
        /// Each control handler below wraps its work in try/catch and passes exceptions to
        /// UIExceptionHandler, so a failure in a subscriber or a control does not escape into the
        /// Windows Forms message loop.
        /// </summary>
        private void txtSearchName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSearchChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void chkSearchDeletedDocs_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnSearchChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void chkCrossDataSearch_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnSearchChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Runs on every index change, including those made by code such as Bind(object) and
        /// PromptDiscardingChanges.
        /// </summary>
        private void cmbDocType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // An index of -1 (no selection, for example after the data source is rebound) is
                // forced back to the first item. Setting it re-enters this handler, and that pass
                // raises the type change.
                if (cmbDocType.SelectedIndex == -1)
                    cmbDocType.SelectedIndex = 0;

                else if (cmbDocType.SelectedIndex != oldSelectedIndex)
                { 
                    OnDocumentTypeChanged();
                }

                // This must run after the change has been handled, so the next comparison and any
                // revert both use the index that is now showing.
                oldSelectedIndex = cmbDocType.SelectedIndex;
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }


        private void cmbTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                OnSelectedTemplateChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void btnFindNow_Click(object sender, EventArgs e)
        {
            try
            {
                OnFindNowClicked();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void lvAdvancedCriteria_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The list allows a single selection, so the count is 0 or 1.
                if (lvAdvancedCriteria.SelectedItems.Count > 0)
                {
                    btnRemove.Enabled = true;
                }
                else
                {
                    btnRemove.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void lvAdvancedCriteria_Resize(object sender, EventArgs e)
        {
            try
            {
                // In a details ListView, a width of -2 makes the last column fill the remaining
                // width, so the value column follows each resize.
                colValue.Width = -2;
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void txtSearchString_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSearchChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void msSearchInFields_SelectedValuesChanged(object sender, EventArgs e)
        {
            try
            {
                OnSearchInFieldsChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Checking starts-with leaves the other two boxes alone. The lock only works in the other
        /// direction.
        /// </summary>
        private void chkStartsWith_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnSearchChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void chkMatchWholeWords_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Starts-with cannot be combined with whole-word or case-sensitive matching. It is
                // unchecked and locked while either of those is on.
                if (chkMatchWholeWords.Checked || chkCaseSensitive.Checked)
                {
                    // If the box was checked, unchecking it raises its own CheckedChanged, so
                    // SearchChanged is raised once for that and again below.
                    chkStartsWith.Checked = false;
                    chkStartsWith.Enabled = false;
                }
                else
                {
                    chkStartsWith.Enabled = true;
                }

                OnSearchChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void chkCaseSensitive_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // This is the same rule as for whole words. Both handlers must agree, or the lock
                // would depend on which box changed last.
                if (chkMatchWholeWords.Checked || chkCaseSensitive.Checked)
                {
                    // Same as for whole words: unchecking raises starts-with's own CheckedChanged
                    // first.
                    chkStartsWith.Checked = false;
                    chkStartsWith.Enabled = false;
                }
                else
                {
                    chkStartsWith.Enabled = true;
                }

                OnSearchChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void chkWhereImIn_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnWhereImInCriteriaCheckChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void chkStatus_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnStatusCriteriaCheckedChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Wired to rbWhereUserIn's Enter event, so focus entering the user/role box re-evaluates
        /// OK and raises SearchChanged.
        /// </summary>
        private void msTo_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                OnToCriteriaChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void msWhereImIn_SelectedValuesChanged(object sender, EventArgs e)
        {
            try
            {
                OnSearchChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void msStatus_SelectedValuesChanged(object sender, EventArgs e)
        {
            try
            {
                OnSearchChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void chkDateCriteria_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnDateCriteriaCheckChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void cmbDateField_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                OnDateFieldChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void cmbDateCompareType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                OnDateCompareTypeChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void dpStartDate_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // make sure end date is not smaller than start date
                if (ShowEndDate)
                {
                    // The end date is clamped up to the start date whenever the start moves past
                    // it, and only when the end picker is shown.
                    if (dpEndDate.Value < dpStartDate.Value)
                        dpEndDate.Value = dpStartDate.Value;

                    // Set after the clamp, so the new lower bound never goes above the end value
                    // being kept. For example, a start of 10 Jan gives an end of at least 10 Jan
                    // and a MinDate of 9 Jan.
                    dpEndDate.MinDate = dpStartDate.Value.AddDays(-1);
                }

                OnSearchChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void dpEndDate_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // make sure end date is not smaller than start date
                if (dpEndDate.Value < dpStartDate.Value)
                    dpEndDate.Value = dpStartDate.Value;

                // When the clamp fired, the re-entered handler has already run OnSearchChanged
                // once, so this is the second call. The re-entry finds end equal to start and
                // stops.
                OnSearchChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The Show* getters return these flags rather than the controls' Visible, which reads
        /// false while the form is not shown.
        /// </summary>
        private bool m_ShowDateInterval;

        private bool m_ShowEndDate;

        private bool m_ShowStartDate;

        /// <summary>
        /// Created in the constructor and exposed through SearchEvents, and it is never replaced.
        /// </summary>
        private SearchEventsClass searchEvents;

        #endregion Private members
        public SearchEventsClass SearchEvents
        {
            get { return searchEvents; }
        }

        /// <summary>
        /// KeyUp fires on release, so the search runs once per Enter press.
        /// </summary>
        private void txtSearchString_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the search text box runs the search just as the Find Now button does.
            if (e.KeyCode == Keys.Enter)
            {
                try
                {
                    OnFindNowClicked();
                }
                catch (Exception ex)
                {
                    UIExceptionHandler.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Reported by the CanEdit getter. The enabled state of the controls is set separately in
        /// its setter.
        /// </summary>
        private bool canEdit;

        /// <summary>
        /// Passed on each lookup rebuild to rbWhereUserIn and organizationalStructureBox.
        /// </summary>
        private object m_userResolverAgent = null;

        /// <summary>
        /// Starts at 0, so the first automatic selection of index 0 raises no DocumentTypeChanged.
        /// PromptDiscardingChanges uses it to revert.
        /// </summary>
        private int oldSelectedIndex;
        private long m_userID;

        /// <summary>
        /// Holds components created with a container, and Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.TabPage tabPageSimpleSearch;
        private System.Windows.Forms.Label lblSearchString;
        private SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox txtSearchString;
        private System.Windows.Forms.CheckBox chkMatchWholeWords;
        private System.Windows.Forms.Label lblDocType;
        /// <summary>
        /// Its SelectedValue filters each lookup in InitLookupControls and chooses the extra entry
        /// in CreateTypesDataTable.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbDocType;
        private SelraNia.Client.UI.CommonControls.MultiListDisplay msStatus;
        private System.Windows.Forms.Label lblSearchIn;
        private System.Windows.Forms.CheckBox chkCaseSensitive;
        private System.Windows.Forms.CheckBox chkStartsWith;
        private System.Windows.Forms.ComboBox cmbDateField;
        private SelraNia.Client.UI.CommonControls.ABDateTimeCalendarCombo dpEndDate;
        private SelraNia.Client.UI.CommonControls.ABDateTimeCalendarCombo dpStartDate;
        private System.Windows.Forms.ComboBox cmbDateCompareType;
        private System.Windows.Forms.Label lblEndDate;
        private System.Windows.Forms.Label lblStartDate;
        /// <summary>
        /// The single data set instance that cmbDocType, cmbDateField and cmbDateCompareType are
        /// bound to.
        /// </summary>
        private SearchLookupDataSet m_SimpleSearchDataSource;
        private System.Windows.Forms.CheckBox chkDateCriteria;
        private SelraNia.Client.UI.CommonControls.MultiListDisplay msWhereImIn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Hidden caption holder. ShowStartDate copies its text into lblStartDate for a single
        /// date.
        /// </summary>
        private System.Windows.Forms.Label lblSingleStartDate;
        /// <summary>
        /// Hidden caption holder. ShowEndDate copies its text into lblStartDate for a range.
        /// </summary>
        private System.Windows.Forms.Label lblMultipleStartDate;
        private SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox txtSearchName;
        private System.Windows.Forms.Label lblSearchName;
        private SelraNia.Client.UI.CommonControls.MultiListDisplay msSearchInFields;
        private System.Windows.Forms.Button btnFindNow;
        private SelraNia.Client.UI.CommonControls.LineControl lineControl1;
        private SelraNia.Client.UI.CommonControls.LineControl lineControl2;
        private System.Windows.Forms.CheckBox chkSearchDeletedDocs;
        private SelraNia.Client.UI.CommonControls.ABUserRoleBox rbWhereUserIn;
        private SelraNia.Client.UI.CommonControls.GradientPanel gradientPanel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TabPage tabPageAdvancedSearch;
        private System.Windows.Forms.Label lblAdvancedCriteria;
        private System.Windows.Forms.ListView lvAdvancedCriteria;
        private System.Windows.Forms.ColumnHeader colLabel;
        private System.Windows.Forms.ColumnHeader colOperator;
        private System.Windows.Forms.ColumnHeader colValue;
        private System.Windows.Forms.GroupBox gbAddAdvancedCriteria;
        private Janus.Windows.EditControls.UIButton btnFields;
        private Janus.Windows.EditControls.UIButton btnRemove;
        private System.Windows.Forms.Panel pnlCriteriaControl;
        private SelraNia.Client.UI.CommonControls.ABTextBox tbFieldLabel;
        private System.Windows.Forms.Label lblOperator;
        private Janus.Windows.EditControls.UIButton btnAdd;
        private System.Windows.Forms.Label label3;
        private Janus.Windows.UI.CommandBars.UICommand Templates;
        private Janus.Windows.UI.CommandBars.UICommand cmTemplates;
        private Janus.Windows.UI.CommandBars.UICommandManager cmFieldsManager;
        private Janus.Windows.UI.CommandBars.UIContextMenu contmFields;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private SelraNia.Client.UI.CommonControls.GradientTableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblTemplate;
        private System.Windows.Forms.ComboBox cmbTemplate;
        /// <summary>
        /// Limited to 1 to 365 with a starting value of 1.
        /// </summary>
        private System.Windows.Forms.NumericUpDown m_numDateInterval;
        private System.Windows.Forms.Label m_lblDateInterval;
        private System.Windows.Forms.CheckBox chkCrossDataSearch;
        private System.Windows.Forms.TabPage tabPageAuthorization;
        /// <summary>
        /// Holds the permission-scope options behind SearchCrossData. It starts with the personal
        /// scope selected and the ignore-permissions option hidden.
        /// </summary>
        private SelraNia.Client.UI.CommonControls.OrganizationalStructureBox organizationalStructureBox;

        /// <summary>
        /// Only the components container is disposed here. The base Form disposes the child
        /// controls, including the results panel docked in Panel2.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the control tree and applies the localized layout from the resource file, with
        /// layout suspended until the end so the tree is laid out once. It binds the document-type,
        /// date-field and compare-type combos to m_SimpleSearchDataSource, sets the interval range,
        /// starts the results pane collapsed and wires every control event to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchCriteriasDialog));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gradientPanel1 = new SelraNia.Client.UI.CommonControls.GradientPanel();
            this.tableLayoutPanel1 = new SelraNia.Client.UI.CommonControls.GradientTableLayoutPanel();
            this.lblSearchName = new System.Windows.Forms.Label();
            this.btnFindNow = new System.Windows.Forms.Button();
            this.chkSearchDeletedDocs = new System.Windows.Forms.CheckBox();
            this.cmbDocType = new System.Windows.Forms.ComboBox();
            this.m_SimpleSearchDataSource = new SearchLookupDataSet();
            this.txtSearchName = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.lblDocType = new System.Windows.Forms.Label();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageSimpleSearch = new System.Windows.Forms.TabPage();
            this.m_numDateInterval = new System.Windows.Forms.NumericUpDown();
            this.m_lblDateInterval = new System.Windows.Forms.Label();
            this.rbWhereUserIn = new SelraNia.Client.UI.CommonControls.ABUserRoleBox();
            this.chkStartsWith = new System.Windows.Forms.CheckBox();
            this.lblMultipleStartDate = new System.Windows.Forms.Label();
            this.chkMatchWholeWords = new System.Windows.Forms.CheckBox();
            this.lineControl2 = new SelraNia.Client.UI.CommonControls.LineControl();
            this.chkCaseSensitive = new System.Windows.Forms.CheckBox();
            this.lblSingleStartDate = new System.Windows.Forms.Label();
            this.lblStartDate = new System.Windows.Forms.Label();
            this.msStatus = new SelraNia.Client.UI.CommonControls.MultiListDisplay();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbTemplate = new System.Windows.Forms.ComboBox();
            this.cmbDateField = new System.Windows.Forms.ComboBox();
            this.dpEndDate = new SelraNia.Client.UI.CommonControls.ABDateTimeCalendarCombo();
            this.lblEndDate = new System.Windows.Forms.Label();
            this.chkDateCriteria = new System.Windows.Forms.CheckBox();
            this.msWhereImIn = new SelraNia.Client.UI.CommonControls.MultiListDisplay();
            this.msSearchInFields = new SelraNia.Client.UI.CommonControls.MultiListDisplay();
            this.dpStartDate = new SelraNia.Client.UI.CommonControls.ABDateTimeCalendarCombo();
            this.cmbDateCompareType = new System.Windows.Forms.ComboBox();
            this.lblTemplate = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblSearchIn = new System.Windows.Forms.Label();
            this.txtSearchString = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.lblSearchString = new System.Windows.Forms.Label();
            this.tabPageAdvancedSearch = new System.Windows.Forms.TabPage();
            this.btnRemove = new Janus.Windows.EditControls.UIButton();
            this.gbAddAdvancedCriteria = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblOperator = new System.Windows.Forms.Label();
            this.btnAdd = new Janus.Windows.EditControls.UIButton();
            this.tbFieldLabel = new SelraNia.Client.UI.CommonControls.ABTextBox(this.components);
            this.btnFields = new Janus.Windows.EditControls.UIButton();
            this.contmFields = new Janus.Windows.UI.CommandBars.UIContextMenu();
            this.cmFieldsManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.pnlCriteriaControl = new System.Windows.Forms.Panel();
            this.lvAdvancedCriteria = new System.Windows.Forms.ListView();
            this.colLabel = new System.Windows.Forms.ColumnHeader();
            this.colOperator = new System.Windows.Forms.ColumnHeader();
            this.colValue = new System.Windows.Forms.ColumnHeader();
            this.lblAdvancedCriteria = new System.Windows.Forms.Label();
            this.tabPageAuthorization = new System.Windows.Forms.TabPage();
            this.organizationalStructureBox = new SelraNia.Client.UI.CommonControls.OrganizationalStructureBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.chkCrossDataSearch = new System.Windows.Forms.CheckBox();
            this.lineControl1 = new SelraNia.Client.UI.CommonControls.LineControl();
            this.Templates = new Janus.Windows.UI.CommandBars.UICommand("Templates");
            this.cmTemplates = new Janus.Windows.UI.CommandBars.UICommand("cmTemplates");
            this.mainPanel.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.gradientPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SimpleSearchDataSource)).BeginInit();
            this.tabControlMain.SuspendLayout();
            this.tabPageSimpleSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numDateInterval)).BeginInit();
            this.tabPageAdvancedSearch.SuspendLayout();
            this.gbAddAdvancedCriteria.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contmFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmFieldsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.tabPageAuthorization.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.splitContainer2);
            // 
            // chkBoxPublic
            // 
            resources.ApplyResources(this.chkBoxPublic, "chkBoxPublic");
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.gradientPanel1);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.Panel2.Controls.Add(this.tabControlMain);
            // 
            // gradientPanel1
            // 
            resources.ApplyResources(this.gradientPanel1, "gradientPanel1");
            this.gradientPanel1.BackColor = System.Drawing.Color.Transparent;
            this.gradientPanel1.Controls.Add(this.tableLayoutPanel1);
            this.gradientPanel1.EndColor = System.Drawing.SystemColors.Menu;
            this.gradientPanel1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.gradientPanel1.Name = "gradientPanel1";
            this.gradientPanel1.PanelBorderColor = System.Drawing.Color.Empty;
            this.gradientPanel1.ShowPanelBorder = false;
            this.gradientPanel1.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.Controls.Add(this.lblSearchName, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnFindNow, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.chkSearchDeletedDocs, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.cmbDocType, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtSearchName, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblDocType, 0, 2);
            this.tableLayoutPanel1.EndColor = System.Drawing.SystemColors.Menu;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            // 
            // lblSearchName
            // 
            resources.ApplyResources(this.lblSearchName, "lblSearchName");
            this.lblSearchName.Name = "lblSearchName";
            // 
            // btnFindNow
            // 
            resources.ApplyResources(this.btnFindNow, "btnFindNow");
            this.btnFindNow.BackColor = System.Drawing.SystemColors.Control;
            this.btnFindNow.Name = "btnFindNow";
            this.btnFindNow.UseVisualStyleBackColor = true;
            this.btnFindNow.Click += new System.EventHandler(this.btnFindNow_Click);
            // 
            // chkSearchDeletedDocs
            // 
            resources.ApplyResources(this.chkSearchDeletedDocs, "chkSearchDeletedDocs");
            this.chkSearchDeletedDocs.Name = "chkSearchDeletedDocs";
            this.chkSearchDeletedDocs.UseVisualStyleBackColor = true;
            this.chkSearchDeletedDocs.CheckedChanged += new System.EventHandler(this.chkSearchDeletedDocs_CheckedChanged);
            // 
            // cmbDocType
            // 
            resources.ApplyResources(this.cmbDocType, "cmbDocType");
            this.cmbDocType.DataSource = this.m_SimpleSearchDataSource.DocTypes;
            this.cmbDocType.DisplayMember = "Value";
            this.cmbDocType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDocType.FormattingEnabled = true;
            this.cmbDocType.Name = "cmbDocType";
            this.cmbDocType.ValueMember = "Key";
            this.cmbDocType.SelectedIndexChanged += new System.EventHandler(this.cmbDocType_SelectedIndexChanged);
            // 
            // m_SimpleSearchDataSource
            // 
            this.m_SimpleSearchDataSource.DataSetName = "SearchLookupDataSet";
            this.m_SimpleSearchDataSource.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // txtSearchName
            // 
            resources.ApplyResources(this.txtSearchName, "txtSearchName");
            this.txtSearchName.Name = "txtSearchName";
            this.txtSearchName.TextChanged += new System.EventHandler(this.txtSearchName_TextChanged);
            // 
            // lblDocType
            // 
            resources.ApplyResources(this.lblDocType, "lblDocType");
            this.lblDocType.Name = "lblDocType";
            // 
            // tabControlMain
            // 
            resources.ApplyResources(this.tabControlMain, "tabControlMain");
            this.tabControlMain.Controls.Add(this.tabPageSimpleSearch);
            this.tabControlMain.Controls.Add(this.tabPageAdvancedSearch);
            this.tabControlMain.Controls.Add(this.tabPageAuthorization);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            // 
            // tabPageSimpleSearch
            // 
            resources.ApplyResources(this.tabPageSimpleSearch, "tabPageSimpleSearch");
            this.tabPageSimpleSearch.Controls.Add(this.m_numDateInterval);
            this.tabPageSimpleSearch.Controls.Add(this.m_lblDateInterval);
            this.tabPageSimpleSearch.Controls.Add(this.rbWhereUserIn);
            this.tabPageSimpleSearch.Controls.Add(this.chkStartsWith);
            this.tabPageSimpleSearch.Controls.Add(this.lblMultipleStartDate);
            this.tabPageSimpleSearch.Controls.Add(this.chkMatchWholeWords);
            this.tabPageSimpleSearch.Controls.Add(this.lineControl2);
            this.tabPageSimpleSearch.Controls.Add(this.chkCaseSensitive);
            this.tabPageSimpleSearch.Controls.Add(this.lblSingleStartDate);
            this.tabPageSimpleSearch.Controls.Add(this.lblStartDate);
            this.tabPageSimpleSearch.Controls.Add(this.msStatus);
            this.tabPageSimpleSearch.Controls.Add(this.label2);
            this.tabPageSimpleSearch.Controls.Add(this.cmbTemplate);
            this.tabPageSimpleSearch.Controls.Add(this.cmbDateField);
            this.tabPageSimpleSearch.Controls.Add(this.dpEndDate);
            this.tabPageSimpleSearch.Controls.Add(this.lblEndDate);
            this.tabPageSimpleSearch.Controls.Add(this.chkDateCriteria);
            this.tabPageSimpleSearch.Controls.Add(this.msWhereImIn);
            this.tabPageSimpleSearch.Controls.Add(this.msSearchInFields);
            this.tabPageSimpleSearch.Controls.Add(this.dpStartDate);
            this.tabPageSimpleSearch.Controls.Add(this.cmbDateCompareType);
            this.tabPageSimpleSearch.Controls.Add(this.lblTemplate);
            this.tabPageSimpleSearch.Controls.Add(this.label1);
            this.tabPageSimpleSearch.Controls.Add(this.lblSearchIn);
            this.tabPageSimpleSearch.Controls.Add(this.txtSearchString);
            this.tabPageSimpleSearch.Controls.Add(this.lblSearchString);
            this.tabPageSimpleSearch.Name = "tabPageSimpleSearch";
            this.tabPageSimpleSearch.UseVisualStyleBackColor = true;
            // 
            // m_numDateInterval
            // 
            resources.ApplyResources(this.m_numDateInterval, "m_numDateInterval");
            this.m_numDateInterval.Maximum = new decimal(new int[] { 365, 0, 0, 0 });
            this.m_numDateInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.m_numDateInterval.Name = "m_numDateInterval";
            this.m_numDateInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // m_lblDateInterval
            // 
            resources.ApplyResources(this.m_lblDateInterval, "m_lblDateInterval");
            this.m_lblDateInterval.Name = "m_lblDateInterval";
            // 
            // rbWhereUserIn
            // 
            resources.ApplyResources(this.rbWhereUserIn, "rbWhereUserIn");
            this.rbWhereUserIn.Name = "rbWhereUserIn";
            this.rbWhereUserIn.RoleButtonWidth = 71;
            this.rbWhereUserIn.TextBoxWidth = 299;
            this.rbWhereUserIn.Enter += new System.EventHandler(this.msTo_SelectionChanged);
            // 
            // chkStartsWith
            // 
            resources.ApplyResources(this.chkStartsWith, "chkStartsWith");
            this.chkStartsWith.Name = "chkStartsWith";
            this.chkStartsWith.CheckedChanged += new System.EventHandler(this.chkStartsWith_CheckedChanged);
            // 
            // lblMultipleStartDate
            // 
            resources.ApplyResources(this.lblMultipleStartDate, "lblMultipleStartDate");
            this.lblMultipleStartDate.Name = "lblMultipleStartDate";
            // 
            // chkMatchWholeWords
            // 
            resources.ApplyResources(this.chkMatchWholeWords, "chkMatchWholeWords");
            this.chkMatchWholeWords.Name = "chkMatchWholeWords";
            this.chkMatchWholeWords.CheckedChanged += new System.EventHandler(this.chkMatchWholeWords_CheckedChanged);
            // 
            // lineControl2
            // 
            resources.ApplyResources(this.lineControl2, "lineControl2");
            this.lineControl2.BackColor = System.Drawing.Color.Transparent;
            this.lineControl2.Name = "lineControl2";
            this.lineControl2.TabStop = false;
            // 
            // chkCaseSensitive
            // 
            resources.ApplyResources(this.chkCaseSensitive, "chkCaseSensitive");
            this.chkCaseSensitive.Name = "chkCaseSensitive";
            this.chkCaseSensitive.CheckedChanged += new System.EventHandler(this.chkCaseSensitive_CheckedChanged);
            // 
            // lblSingleStartDate
            // 
            resources.ApplyResources(this.lblSingleStartDate, "lblSingleStartDate");
            this.lblSingleStartDate.Name = "lblSingleStartDate";
            // 
            // lblStartDate
            // 
            resources.ApplyResources(this.lblStartDate, "lblStartDate");
            this.lblStartDate.Name = "lblStartDate";
            // 
            // msStatus
            // 
            resources.ApplyResources(this.msStatus, "msStatus");
            this.msStatus.BackColor = System.Drawing.Color.Transparent;
            this.msStatus.DisplayText = "";
            this.msStatus.Name = "msStatus";
            this.msStatus.Title = SelraNia.Client.UI.Properties.Resources.SelectStatus;
            this.msStatus.SelectedValuesChanged += new System.EventHandler(this.msStatus_SelectedValuesChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbTemplate
            // 
            resources.ApplyResources(this.cmbTemplate, "cmbTemplate");
            this.cmbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTemplate.FormattingEnabled = true;
            this.cmbTemplate.Name = "cmbTemplate";
            this.cmbTemplate.SelectedIndexChanged += new System.EventHandler(this.cmbTemplate_SelectedIndexChanged);
            // 
            // cmbDateField
            // 
            resources.ApplyResources(this.cmbDateField, "cmbDateField");
            this.cmbDateField.DataSource = this.m_SimpleSearchDataSource.DocTypes;
            this.cmbDateField.DisplayMember = "DocTypes_DateFields.Value";
            this.cmbDateField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDateField.FormattingEnabled = true;
            this.cmbDateField.Name = "cmbDateField";
            this.cmbDateField.ValueMember = "DocTypes_DateFields.Key";
            this.cmbDateField.SelectedIndexChanged += new System.EventHandler(this.cmbDateField_SelectedIndexChanged);
            // 
            // dpEndDate
            // 
            resources.ApplyResources(this.dpEndDate, "dpEndDate");
            this.dpEndDate.DropDownCalendar.AccessibleDescription = resources.GetString("dpEndDate.DropDownCalendar.AccessibleDescription");
            this.dpEndDate.DropDownCalendar.AccessibleName = resources.GetString("dpEndDate.DropDownCalendar.AccessibleName");
            this.dpEndDate.DropDownCalendar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dpEndDate.DropDownCalendar.Anchor")));
            this.dpEndDate.DropDownCalendar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dpEndDate.DropDownCalendar.BackgroundImage")));
            this.dpEndDate.DropDownCalendar.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("dpEndDate.DropDownCalendar.BackgroundImageLayout")));
            this.dpEndDate.DropDownCalendar.DayOfWeekAbbreviation = ((Janus.Windows.CalendarCombo.DayOfWeekAbbreviation)(resources.GetObject("dpEndDate.DropDownCalendar.DayOfWeekAbbreviation")));
            this.dpEndDate.DropDownCalendar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dpEndDate.DropDownCalendar.Dock")));
            this.dpEndDate.DropDownCalendar.FirstDayOfWeek = ((Janus.Windows.CalendarCombo.CalendarDayOfWeek)(resources.GetObject("dpEndDate.DropDownCalendar.FirstDayOfWeek")));
            this.dpEndDate.DropDownCalendar.Font = ((System.Drawing.Font)(resources.GetObject("dpEndDate.DropDownCalendar.Font")));
            this.dpEndDate.DropDownCalendar.HeaderFont = ((System.Drawing.Font)(resources.GetObject("dpEndDate.DropDownCalendar.HeaderFont")));
            this.dpEndDate.DropDownCalendar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dpEndDate.DropDownCalendar.ImeMode")));
            this.dpEndDate.DropDownCalendar.MaximumSize = ((System.Drawing.Size)(resources.GetObject("dpEndDate.DropDownCalendar.MaximumSize")));
            this.dpEndDate.DropDownCalendar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dpEndDate.DropDownCalendar.RightToLeft")));
            this.dpEndDate.DropDownCalendar.Visible = ((bool)(resources.GetObject("dpEndDate.DropDownCalendar.Visible")));
            this.dpEndDate.DropDownCalendar.VisualStyle = (Janus.Windows.CalendarCombo.VisualStyle)2;
            this.dpEndDate.DropDownCalendar.WeekNumbers = ((bool)(resources.GetObject("dpEndDate.DropDownCalendar.WeekNumbers")));
            this.dpEndDate.DropDownCalendar.WeekRule = ((System.Globalization.CalendarWeekRule)(resources.GetObject("dpEndDate.DropDownCalendar.WeekRule")));
            this.dpEndDate.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dpEndDate.Name = "dpEndDate";
            this.dpEndDate.VisualStyle = (Janus.Windows.CalendarCombo.VisualStyle)2;
            this.dpEndDate.ValueChanged += new System.EventHandler(this.dpEndDate_ValueChanged);
            // 
            // lblEndDate
            // 
            resources.ApplyResources(this.lblEndDate, "lblEndDate");
            this.lblEndDate.Name = "lblEndDate";
            // 
            // chkDateCriteria
            // 
            resources.ApplyResources(this.chkDateCriteria, "chkDateCriteria");
            this.chkDateCriteria.Name = "chkDateCriteria";
            this.chkDateCriteria.CheckedChanged += new System.EventHandler(this.chkDateCriteria_CheckedChanged);
            // 
            // msWhereImIn
            // 
            resources.ApplyResources(this.msWhereImIn, "msWhereImIn");
            this.msWhereImIn.BackColor = System.Drawing.Color.Transparent;
            this.msWhereImIn.DisplayText = "";
            this.msWhereImIn.Name = "msWhereImIn";
            this.msWhereImIn.Title = SelraNia.Client.UI.Properties.Resources.SelectWhereImIn;
            this.msWhereImIn.SelectedValuesChanged += new System.EventHandler(this.msWhereImIn_SelectedValuesChanged);
            // 
            // msSearchInFields
            // 
            resources.ApplyResources(this.msSearchInFields, "msSearchInFields");
            this.msSearchInFields.BackColor = System.Drawing.Color.Transparent;
            this.msSearchInFields.DisplayText = "";
            this.msSearchInFields.Name = "msSearchInFields";
            this.msSearchInFields.Title = SelraNia.Client.UI.Properties.Resources.SelectFields;
            this.msSearchInFields.SelectedValuesChanged += new System.EventHandler(this.msSearchInFields_SelectedValuesChanged);
            // 
            // dpStartDate
            // 
            resources.ApplyResources(this.dpStartDate, "dpStartDate");
            this.dpStartDate.DropDownCalendar.AccessibleDescription = resources.GetString("dpStartDate.DropDownCalendar.AccessibleDescription");
            this.dpStartDate.DropDownCalendar.AccessibleName = resources.GetString("dpStartDate.DropDownCalendar.AccessibleName");
            this.dpStartDate.DropDownCalendar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dpStartDate.DropDownCalendar.Anchor")));
            this.dpStartDate.DropDownCalendar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dpStartDate.DropDownCalendar.BackgroundImage")));
            this.dpStartDate.DropDownCalendar.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("dpStartDate.DropDownCalendar.BackgroundImageLayout")));
            this.dpStartDate.DropDownCalendar.DayOfWeekAbbreviation = ((Janus.Windows.CalendarCombo.DayOfWeekAbbreviation)(resources.GetObject("dpStartDate.DropDownCalendar.DayOfWeekAbbreviation")));
            this.dpStartDate.DropDownCalendar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dpStartDate.DropDownCalendar.Dock")));
            this.dpStartDate.DropDownCalendar.FirstDayOfWeek = ((Janus.Windows.CalendarCombo.CalendarDayOfWeek)(resources.GetObject("dpStartDate.DropDownCalendar.FirstDayOfWeek")));
            this.dpStartDate.DropDownCalendar.Font = ((System.Drawing.Font)(resources.GetObject("dpStartDate.DropDownCalendar.Font")));
            this.dpStartDate.DropDownCalendar.HeaderFont = ((System.Drawing.Font)(resources.GetObject("dpStartDate.DropDownCalendar.HeaderFont")));
            this.dpStartDate.DropDownCalendar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dpStartDate.DropDownCalendar.ImeMode")));
            this.dpStartDate.DropDownCalendar.MaximumSize = ((System.Drawing.Size)(resources.GetObject("dpStartDate.DropDownCalendar.MaximumSize")));
            this.dpStartDate.DropDownCalendar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dpStartDate.DropDownCalendar.RightToLeft")));
            this.dpStartDate.DropDownCalendar.Visible = ((bool)(resources.GetObject("dpStartDate.DropDownCalendar.Visible")));
            this.dpStartDate.DropDownCalendar.VisualStyle = (Janus.Windows.CalendarCombo.VisualStyle)2;
            this.dpStartDate.DropDownCalendar.WeekNumbers = ((bool)(resources.GetObject("dpStartDate.DropDownCalendar.WeekNumbers")));
            this.dpStartDate.DropDownCalendar.WeekRule = ((System.Globalization.CalendarWeekRule)(resources.GetObject("dpStartDate.DropDownCalendar.WeekRule")));
            this.dpStartDate.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dpStartDate.Name = "dpStartDate";
            this.dpStartDate.VisualStyle = (Janus.Windows.CalendarCombo.VisualStyle)2;
            this.dpStartDate.ValueChanged += new System.EventHandler(this.dpStartDate_ValueChanged);
            // 
            // cmbDateCompareType
            // 
            resources.ApplyResources(this.cmbDateCompareType, "cmbDateCompareType");
            this.cmbDateCompareType.DataSource = this.m_SimpleSearchDataSource;
            this.cmbDateCompareType.DisplayMember = "DateCompareFields.Value";
            this.cmbDateCompareType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDateCompareType.FormattingEnabled = true;
            this.cmbDateCompareType.Name = "cmbDateCompareType";
            this.cmbDateCompareType.ValueMember = "DateCompareFields.Key";
            this.cmbDateCompareType.SelectedIndexChanged += new System.EventHandler(this.cmbDateCompareType_SelectedIndexChanged);
            // 
            // lblTemplate
            // 
            resources.ApplyResources(this.lblTemplate, "lblTemplate");
            this.lblTemplate.Name = "lblTemplate";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblSearchIn
            // 
            resources.ApplyResources(this.lblSearchIn, "lblSearchIn");
            this.lblSearchIn.Name = "lblSearchIn";
            // 
            // txtSearchString
            // 
            resources.ApplyResources(this.txtSearchString, "txtSearchString");
            this.txtSearchString.Name = "txtSearchString";
            this.txtSearchString.TextChanged += new System.EventHandler(this.txtSearchString_TextChanged);
            this.txtSearchString.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSearchString_KeyUp);
            // 
            // lblSearchString
            // 
            resources.ApplyResources(this.lblSearchString, "lblSearchString");
            this.lblSearchString.Name = "lblSearchString";
            // 
            // tabPageAdvancedSearch
            // 
            resources.ApplyResources(this.tabPageAdvancedSearch, "tabPageAdvancedSearch");
            this.tabPageAdvancedSearch.Controls.Add(this.btnRemove);
            this.tabPageAdvancedSearch.Controls.Add(this.gbAddAdvancedCriteria);
            this.tabPageAdvancedSearch.Controls.Add(this.lvAdvancedCriteria);
            this.tabPageAdvancedSearch.Controls.Add(this.lblAdvancedCriteria);
            this.tabPageAdvancedSearch.Name = "tabPageAdvancedSearch";
            this.tabPageAdvancedSearch.UseVisualStyleBackColor = true;
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // gbAddAdvancedCriteria
            // 
            resources.ApplyResources(this.gbAddAdvancedCriteria, "gbAddAdvancedCriteria");
            this.gbAddAdvancedCriteria.Controls.Add(this.label3);
            this.gbAddAdvancedCriteria.Controls.Add(this.lblOperator);
            this.gbAddAdvancedCriteria.Controls.Add(this.btnAdd);
            this.gbAddAdvancedCriteria.Controls.Add(this.tbFieldLabel);
            this.gbAddAdvancedCriteria.Controls.Add(this.btnFields);
            this.gbAddAdvancedCriteria.Controls.Add(this.pnlCriteriaControl);
            this.gbAddAdvancedCriteria.Name = "gbAddAdvancedCriteria";
            this.gbAddAdvancedCriteria.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblOperator
            // 
            resources.ApplyResources(this.lblOperator, "lblOperator");
            this.lblOperator.Name = "lblOperator";
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // tbFieldLabel
            // 
            resources.ApplyResources(this.tbFieldLabel, "tbFieldLabel");
            this.tbFieldLabel.Name = "tbFieldLabel";
            this.tbFieldLabel.ReadOnly = true;
            // 
            // btnFields
            // 
            resources.ApplyResources(this.btnFields, "btnFields");
            this.btnFields.ButtonStyle = (Janus.Windows.EditControls.ButtonStyle)3;
            this.btnFields.DropDownContextMenu = this.contmFields;
            this.btnFields.Name = "btnFields";
            // 
            // contmFields
            // 
            this.contmFields.CommandManager = this.cmFieldsManager;
            resources.ApplyResources(this.contmFields, "contmFields");
            this.contmFields.UseThemes = Janus.Windows.UI.InheritableBoolean.True;
            this.contmFields.VisualStyle = (Janus.Windows.UI.VisualStyle)2;
            // 
            // cmFieldsManager
            // 
            resources.ApplyResources(this.cmFieldsManager, "cmFieldsManager");
            this.cmFieldsManager.BottomRebar = this.BottomRebar1;
            this.cmFieldsManager.ContainerControl = this;
            this.cmFieldsManager.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] { this.contmFields });
            ((Janus.Windows.UI.CommandBars.UIContextMenu)this.cmFieldsManager.EditContextMenu).ImageList = ((System.Windows.Forms.ImageList)(resources.GetObject("cmFieldsManager.EditContextMenu.ImageList")));
            ((Janus.Windows.UI.CommandBars.UIContextMenu)this.cmFieldsManager.EditContextMenu).Key = resources.GetString("cmFieldsManager.EditContextMenu.Key");
            ((Janus.Windows.UI.CommandBars.UIContextMenu)this.cmFieldsManager.EditContextMenu).LargeImageList = ((System.Windows.Forms.ImageList)(resources.GetObject("cmFieldsManager.EditContextMenu.LargeImageList")));
            this.cmFieldsManager.Id = new System.Guid("99df1081-ebe7-48c6-b6da-8559f93f53a8");
            this.cmFieldsManager.LeftRebar = this.LeftRebar1;
            this.cmFieldsManager.RightRebar = this.RightRebar1;
            this.cmFieldsManager.TopRebar = this.TopRebar1;
            // 
            // BottomRebar1
            // 
            resources.ApplyResources(this.BottomRebar1, "BottomRebar1");
            this.BottomRebar1.CommandManager = this.cmFieldsManager;
            this.BottomRebar1.Name = "BottomRebar1";
            // 
            // LeftRebar1
            // 
            resources.ApplyResources(this.LeftRebar1, "LeftRebar1");
            this.LeftRebar1.CommandManager = this.cmFieldsManager;
            this.LeftRebar1.Name = "LeftRebar1";
            // 
            // RightRebar1
            // 
            resources.ApplyResources(this.RightRebar1, "RightRebar1");
            this.RightRebar1.CommandManager = this.cmFieldsManager;
            this.RightRebar1.Name = "RightRebar1";
            // 
            // TopRebar1
            // 
            resources.ApplyResources(this.TopRebar1, "TopRebar1");
            this.TopRebar1.CommandManager = this.cmFieldsManager;
            this.TopRebar1.Name = "TopRebar1";
            // 
            // pnlCriteriaControl
            // 
            resources.ApplyResources(this.pnlCriteriaControl, "pnlCriteriaControl");
            this.pnlCriteriaControl.Name = "pnlCriteriaControl";
            // 
            // lvAdvancedCriteria
            // 
            resources.ApplyResources(this.lvAdvancedCriteria, "lvAdvancedCriteria");
            this.lvAdvancedCriteria.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lvAdvancedCriteria.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLabel,
            this.colOperator,
            this.colValue});
            this.lvAdvancedCriteria.FullRowSelect = true;
            this.lvAdvancedCriteria.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvAdvancedCriteria.MultiSelect = false;
            this.lvAdvancedCriteria.Name = "lvAdvancedCriteria";
            this.lvAdvancedCriteria.UseCompatibleStateImageBehavior = false;
            this.lvAdvancedCriteria.View = System.Windows.Forms.View.Details;
            this.lvAdvancedCriteria.SelectedIndexChanged += new System.EventHandler(this.lvAdvancedCriteria_SelectedIndexChanged);
            this.lvAdvancedCriteria.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvAdvancedCriteria_MouseDoubleClick);
            this.lvAdvancedCriteria.Resize += new System.EventHandler(this.lvAdvancedCriteria_Resize);
            // 
            // colLabel
            // 
            resources.ApplyResources(this.colLabel, "colLabel");
            // 
            // colOperator
            // 
            resources.ApplyResources(this.colOperator, "colOperator");
            // 
            // colValue
            // 
            resources.ApplyResources(this.colValue, "colValue");
            // 
            // lblAdvancedCriteria
            // 
            resources.ApplyResources(this.lblAdvancedCriteria, "lblAdvancedCriteria");
            this.lblAdvancedCriteria.Name = "lblAdvancedCriteria";
            // 
            // tabPageAuthorization
            // 
            resources.ApplyResources(this.tabPageAuthorization, "tabPageAuthorization");
            this.tabPageAuthorization.Controls.Add(this.organizationalStructureBox);
            this.tabPageAuthorization.Name = "tabPageAuthorization";
            this.tabPageAuthorization.UseVisualStyleBackColor = true;
            // 
            // organizationalStructureBox
            // 
            resources.ApplyResources(this.organizationalStructureBox, "organizationalStructureBox");
            this.organizationalStructureBox.DirectEmployeesEnabled = true;
            this.organizationalStructureBox.DirectEmployeesSelected = false;
            this.organizationalStructureBox.IgnorePermissionEnabled = true;
            this.organizationalStructureBox.IgnorePermissionSelected = false;
            this.organizationalStructureBox.IgnorePermissionVisible = false;
            this.organizationalStructureBox.IsDirty = true;
            this.organizationalStructureBox.Name = "organizationalStructureBox";
            this.organizationalStructureBox.PersonalSelected = true;
            this.organizationalStructureBox.SpecificEmployeesEnabled = true;
            this.organizationalStructureBox.SpecificEmployeesSelected = false;
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer1);
            // 
            // splitContainer2.Panel2
            // 
            resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
            this.splitContainer2.Panel2Collapsed = true;
            // 
            // chkCrossDataSearch
            // 
            resources.ApplyResources(this.chkCrossDataSearch, "chkCrossDataSearch");
            this.chkCrossDataSearch.Name = "chkCrossDataSearch";
            this.chkCrossDataSearch.UseVisualStyleBackColor = true;
            this.chkCrossDataSearch.CheckedChanged += new System.EventHandler(this.chkCrossDataSearch_CheckedChanged);
            // 
            // lineControl1
            // 
            resources.ApplyResources(this.lineControl1, "lineControl1");
            this.lineControl1.BackColor = System.Drawing.Color.Transparent;
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.TabStop = false;
            // 
            // Templates
            // 
            resources.ApplyResources(this.Templates, "Templates");
            this.Templates.Name = "Templates";
            // 
            // cmTemplates
            // 
            this.cmTemplates.CommandType = (Janus.Windows.UI.CommandBars.CommandType)8;
            resources.ApplyResources(this.cmTemplates, "cmTemplates");
            this.cmTemplates.Name = "cmTemplates";
            // 
            // SearchCriteriasDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Controls.Add(this.TopRebar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "SearchCriteriasDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.ShowInTaskbar = true;
            this.Controls.SetChildIndex(this.TopRebar1, 0);
            this.Controls.SetChildIndex(this.mainPanel, 0);
            this.mainPanel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.gradientPanel1.ResumeLayout(false);
            this.gradientPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SimpleSearchDataSource)).EndInit();
            this.tabControlMain.ResumeLayout(false);
            this.tabPageSimpleSearch.ResumeLayout(false);
            this.tabPageSimpleSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numDateInterval)).EndInit();
            this.tabPageAdvancedSearch.ResumeLayout(false);
            this.gbAddAdvancedCriteria.ResumeLayout(false);
            this.gbAddAdvancedCriteria.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contmFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmFieldsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.tabPageAuthorization.ResumeLayout(false);
            this.tabPageAuthorization.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
