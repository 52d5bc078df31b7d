/*
 * Drives the report definition dialog and keeps its form state in step with a ReportDataSet. The
 * constructor decides edit rights, Open copies the stored report into the form and shows it
 * modally, and the form's events mark the definition as modified. Save, the save button and the
 * closing prompt each write the form state back into the dataset and send it to the server.
 * Preview does the same copy but does not save, and hands the dataset to OpenReportView.
 * OpenReportView builds the report on a thread-pool thread and reaches the most recently created
 * form through the static myForm.
 */
namespace SelraNia.Client.Logic.Controllers.Report
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using SelraNia.Client.Common;
    using SelraNia.Client.Common.Utils;
    using SelraNia.Client.Logic.Controllers.Search;
    using SelraNia.Client.Logic.ExceptionManagement;
    using SelraNia.Client.Logic.Factories;
    using SelraNia.Client.Logic.Helpers;
    using SelraNia.Client.Logic.Managers;
    using SelraNia.Client.Process.Proxy;
    using SelraNia.Client.UI;
    using SelraNia.Client.UI.MessageBoxExLib;
    using SelraNia.Client.UI.Progress;
    using SelraNia.Client.UI.Report;
    using SelraNia.Client.UI.Report.Forms;
    using SelraNia.Client.UI.Utils;
    using SelraNia.Common;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.Logging;
    using SelraNia.Common.ReportService;
    using SelraNia.Common.Types;
    using SelraNia.Common.Utilities;
    using SelraNia.Shared.Resources;
    using Control = System.Windows.Forms.Control;
    using DialogResult = System.Windows.Forms.DialogResult;
    using Form = System.Windows.Forms.Form;
    using MethodInvoker = System.Windows.Forms.MethodInvoker;
    using Messages = SelraNia.Shared.Resources.Messages;

    public class ReportDefinitionController : BaseController
    {
        #region Members

        /// <summary>
        /// Static, so it holds the form of the most recently constructed controller; the static
        /// preview and report-generation code uses it to disable and re-enable that form.
        /// </summary>
        private static ReportDefinition myForm;
        /// <summary>
        /// Search criteria kept as the XML of a CSearchDataSet, for example as returned by GetXml;
        /// IsCriteriasEmpty decides whether it holds any criteria.
        /// </summary>
        private string criterias;
        private SearchCriteriasDialogController criteriasController;
        private ReportFieldsController fieldsController;
        /// <summary>
        /// Set by form edits and cleared only by a successful SaveDataSet; when the form closes, a
        /// true value triggers the save prompt.
        /// </summary>
        private bool isModified;
        /// <summary>
        /// Set by Open(true) so that a duplicated report counts as unsaved from the start.
        /// </summary>
        private bool isFromDuplicate;
        #endregion Members

        #region Propreties

        /// <summary>
        /// Null when Form is not a ReportDefinition, as after Dispose sets Form to null.
        /// </summary>
        private ReportDefinition MyForm
        {
            get { return Form as ReportDefinition; }
        }
        #endregion Propreties

        #region Constructors

        public ReportDefinitionController(long userID)
            : this(userID, null)
        { }

        /// <summary>
        /// The dataSet may be null or have no ABReports row, as the one-argument constructor passes
        /// null. The report is then treated as new.
        /// </summary>
        public ReportDefinitionController(long userID, ReportDataSet dataSet)
            : base(userID, new ReportDefinition())
        {
            // The field controller below is created with the form's current selected type.
            DataSource = dataSet;
            myForm = MyForm;

            this.fieldsController = new ReportFieldsController(UserID, MyForm.SelectedType);

            // If the settings lookup throws, the error is logged and creation stays allowed.
            var canCreate = true;
            try
            {
                canCreate = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID).CanCreateReport;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to  set user role's permission for create/ edit report", ex);
            }

            // A new report is editable whenever the user may create reports. An existing one also
            // needs its row's CanEdit: with CanEdit true but canCreate false, CanEdit ends up
            // false.
            bool hasReport = dataSet != null && dataSet.ABReports.Count > 0;
            MyForm.CanEdit = (!hasReport || dataSet.ABReports[0].CanEdit) && canCreate;
            // A report counts as new when there is no row or when its ReportID is zero or
            // negative; only then may the document type change.
            bool isNew = !hasReport || dataSet.ABReports[0].ReportID <= 0;
            MyForm.CanChangeDocType = isNew;
            this.isModified = false;
        }


        #endregion Constructors

        #region Event Handlers

        private void myForm_AddFields(object sender, EventArgs e)
        {
            AddFields();
        }

        private void myForm_FieldDeleted(object sender, EventArgs e)
        {
            this.isModified = true;
        }

        private void myForm_FieldMoved(object sender, EventArgs e)
        {
            this.isModified = true;
        }

        private void myForm_CountChanged(object sender, EventArgs e)
        {
            this.isModified = true;
        }

        private void myForm_DefineCriterias(object sender, EventArgs e)
        {
            DefineCriterias();
        }

        private void myForm_PreviewReport(object sender, EventArgs e)
        {
            PreviewReport();
        }

        /// <summary>
        /// The form closes only after a successful save; on failure it stays open with its edits.
        /// </summary>
        private void myForm_SaveDefinition(object sender, EventArgs e)
        {
            if (Save())
            {
                this.Close();
            }
        }

        /// <summary>
        /// Runs on every close, including the one started by myForm_SaveDefinition. There it finds
        /// isModified already false and lets the close through.
        /// </summary>
        protected override void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                var dataSet = this.DataSource as ReportDataSet;
                // Without a dataset, a report row or edit rights, the form closes with no prompt.
                if (dataSet == null)
                    return;

                if (dataSet.ABReports.Count == 0)
                    return;

                if (!dataSet.ABReports[0].CanEdit)
                    return;

                // Commits pending edits in bound controls before isModified is checked.
                EndCurrentEdit();

                #region check for changes before closing
                if (this.isModified) // we have unsaved changes
                {
                    var saveDialog = MessagesHandler.Instance.PromptSaving(
                        this.MyForm, Messages.Information.UnsavedChanges);

                    switch (saveDialog)
                    {
                        case DialogResultEx.Cancel:
                            e.Cancel = true;
                            return;
                        case DialogResultEx.No:
                            // Discards any uncommitted dataset changes; the form's own fields are
                            // not written back.
                            this.DataSource.RejectChanges();
                            break;
                        case DialogResultEx.Yes:
                            #region saves to database

                            // to save to DB we need to verify if definition fields are filled properly

                            if (String.IsNullOrEmpty(MyForm.GetName()))
                            {
                                // The three checks below cancel the close and keep isModified set,
                                // so the next close attempt prompts again.
                                MessagesHandler.Instance.ShowMessage(
                                    MyForm, Messages.Validations.ReportMissingName);
                                e.Cancel = true;
                                this.isModified = true;
                                return;
                            }

                            if (MyForm.GetReportFields().Count == 0)
                            {
                                MessagesHandler.Instance.ShowMessage(
                                    MyForm, Messages.Validations.ReportMissingFields);
                                e.Cancel = true;
                                this.isModified = true;
                                return;
                            }

                            if (this.IsCriteriasEmpty())
                            {
                                MessagesHandler.Instance.ShowMessage(
                                    MyForm, Messages.Validations.ReportNoCriteria);
                                e.Cancel = true;
                                this.isModified = true;
                                return;
                            }

                            // we have the definition - let's save it
                            if (!Save())
                            {
                                // Save failures are already reported inside SaveDataSet, so only
                                // the close is cancelled here.
                                e.Cancel = true;
                            }

                            #endregion saves to database
                            break;
                        default:
                            break;
                    }
                } // we have unsaved changes
                #endregion check for changes before closing
            }
            catch (Exception ex)
            {
                // Any unexpected error keeps the form open rather than losing edits.
                e.Cancel = true;
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void criteriasController_Closed(
            object sender, DataSetEventArgs e)
        {
            if (e.Operation == DataSetEventArgs.DataSetOperation.Created ||
                e.Operation == DataSetEventArgs.DataSetOperation.Modified)
            {
                var criteriasDS = (CSearchDataSet)e.Data;
                if (criteriasDS != null)
                {
                    this.criterias = criteriasDS.GetXml();
                }
            }
            MyForm.SetCriterias(!IsCriteriasEmpty());
        }

        private void report_OnProgress(object sender, ReportEventArgs args)
        {
            SetStatus(args.Status, args.Completed);
        }

        private void ReportForm_DocumentTypeChanged(object sender, ReportDefinition.ValueChagedEventArgs e)
        {
            // With unsaved edits the user must agree to discard them. If they decline, the method
            // returns before the field controller or criteria take the new type.
            if (this.isModified)
            {
                if (!MyForm.PromptDiscardingChanges())
                    return;

                this.fieldsController.SelectedTemplateType = myForm.SelectedType;
                ReportFactory.CreateReport(UserID);
                // Clears the field list, since fields chosen for the previous document type are
                // discarded.
                MyForm.EmptyReportFields();
            }
            else
            {
                this.fieldsController.SelectedTemplateType = myForm.SelectedType;
            }

            if (String.IsNullOrEmpty(this.criterias))
                return;

            // Rewrites the SearchType stored in the criteria XML so it matches the newly selected
            // document type.
            var ds = new CSearchDataSet();
            ds.ReadXml(new System.IO.StringReader(this.criterias));
            if (ds != null && ds.Search.Rows.Count > 0)
            {
                ds.Search[0].SearchType = (int)myForm.SelectedType;
                this.criterias = ds.GetXml();
            }
        }

        #endregion Event Handlers

        #region Methods

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            // DataModified is subscribed separately in Open, after the form has been filled.
            MyForm.DocumentTypeChanged += new EventHandler<ReportDefinition.ValueChagedEventArgs>(ReportForm_DocumentTypeChanged);
            MyForm.AddFields += new EventHandler(myForm_AddFields);
            MyForm.FieldRemoved += new EventHandler(myForm_FieldDeleted);
            MyForm.FieldMoved += new EventHandler(myForm_FieldMoved);
            MyForm.CountChanged += new EventHandler(myForm_CountChanged);
            MyForm.DefineCriterias += new EventHandler(myForm_DefineCriterias);
            MyForm.PreviewReport += new EventHandler(myForm_PreviewReport);
            MyForm.SaveDefinition += new EventHandler(myForm_SaveDefinition);
        }

        /// <summary>
        /// Used when opening a copy of a report; the copy starts as modified so closing it prompts
        /// for a save.
        /// </summary>
        internal void Open(bool fromDuplicate)
        {
            if (fromDuplicate)
            {
                this.isFromDuplicate = true;
            }
            Open();
        }

        internal override void Open()
        {
            // Fills the form before DataModified is subscribed, so values loaded here do not mark
            // the definition modified.
            SetDefinition();
            if (this.isFromDuplicate)
            {
                this.isModified = true;
            }
            MyForm.DataModified += (sender, e) => { this.isModified = true; };
            ((System.Windows.Forms.Form)this.Form).ShowDialog();
        }

        /// <summary>
        /// Disposes the child controllers first, then the form and dataset once, and clears both
        /// references.
        /// </summary>
        public override void Dispose()
        {
            if (this.fieldsController != null)
            {
                this.fieldsController.Dispose();
            }
            if (this.criteriasController != null)
            {
                this.criteriasController.Dispose();
            }
            if (!IsDisposed)
            {
                this.Form.Dispose();
                this.DataSource.Dispose();
                this.Form = null;
                this.DataSource = null;
            }
        }

        /// <summary>
        /// Copies the form state into DataSource, creating a report dataset if needed, then sends
        /// it to the server.
        /// </summary>
        internal override bool Save()
        {
            ConnectionHelper.EnsureClientConnected();
            LoadDataSet();
            return SaveDataSet();
        }

        /// <summary>
        /// Copies the stored report into the form; a null DataSource leaves the form at its
        /// defaults.
        /// </summary>
        private void SetDefinition()
        {
            var reportDS = (ReportDataSet)this.DataSource;
            if (reportDS == null)
                return;

            #region Sets report definition

            if (reportDS.ABReports.Rows.Count > 0)
            {
                var report = reportDS.ABReports[0];
                MyForm.SetName(report.IsNameNull() ? String.Empty : report.Name);
                // A new report whose ID is zero or negative shows a blank ID.
                MyForm.SetReportID(report.ReportID > 0 ? report.ReportID.ToString() : String.Empty);
                MyForm.SetLayout((LayoutType)reportDS.ABReports[0].LayoutType);
                if (!report.IsCriteriasNull())
                {
                    this.criterias = report.Criterias;
                }

                MyForm.SetCriterias(!IsCriteriasEmpty());

                // The document type is read back from the SearchType stored in the criteria XML
                // rather than from the report row.
                if (!IsCriteriasEmpty())
                {
                    var ds = new CSearchDataSet();
                    ds.ReadXml(new System.IO.StringReader(this.criterias));
                    if (ds.Search.Rows.Count > 0)
                        MyForm.DocType = (DocTypeEnum)ds.Search[0].SearchType;
                }

                MyForm.ResposeColumn = report.ResponseColumn;
                MyForm.StatusColumn = report.StatusColumn;
            }

            #endregion Sets report definition

            #region Sets docFields

            if (reportDS.ReportFields.Rows.Count > 0)
            {
                // create a ReportFieldListItem List
                List<ReportFieldListItem> fields =
                    new List<ReportFieldListItem>(reportDS.ReportFields.Rows.Count);

                // Rows are ordered by SortIndex, the list position that FillDataSet writes, so the
                // saved field order is restored.
                var rows = reportDS.ReportFields.Select("", "SortIndex ASC");
                ReportFieldCollection basicFields = ReportHelper.GetBasicFields();

                for (int i = 0; i < rows.Length; i++)
                {
                    var field = (ReportDataSet.ReportFieldsRow)rows[i];
                    ReportField reportField;

                    // Custom fields are rebuilt from the row's own ID and name; other fields are
                    // looked up by ID among the basic fields.
                    if (field.IsCustom)
                    {
                        // custom field
                        reportField = new ReportField(field.FieldID,
                            field.IsFieldNameNull() ? String.Empty : field.FieldName,
                            String.Empty);
                    }
                    else
                    {
                        // docField
                        reportField = basicFields.GetField(field.FieldID);
                    }

                    // Non-custom fields whose ID is not among the basic fields come back null and
                    // are left out.
                    if (reportField != null)
                    {
                        fields.Add(new ReportFieldListItem(reportField, field.IsCustom,
                            field.IsResponse, field.Count));
                    }
                }

                MyForm.SetReportFields(fields);
            }

            #endregion Sets docFields
        }

        private void AddFields()
        {
            try
            {
                // Passes the current list and document type to the field dialog. A true result
                // from Open means the list was accepted, and the form's fields are replaced.
                this.fieldsController.SetReportFields(MyForm.GetReportFields(), MyForm.DocType);
                if (this.fieldsController.Open())
                {
                    var items = this.fieldsController.GetReportFields();
                    MyForm.SetReportFields(items);
                    this.isModified = true;
                }
                ((Control)this.Form).Refresh();
            }
            catch (Exception ex)
            {
                // Errors are published and not rethrown, so the definition form stays open.
                ExceptionHandler.Instance.Publish(ex);
            }
        }

        private void DefineCriterias()
        {
            // obtain the existing definition first
            var reportDS = this.DataSource as ReportDataSet;

            var options = SearchCriteriasDialogController.CriteriaCreationOptions.HideSearchName;

            CSearchDataSet criteriasDS;
            // With no criteria yet, a fresh search is created. Its name "-" is never shown,
            // because HideSearchName is set.
            if (this.IsCriteriasEmpty())
            {
                criteriasDS = SearchFactory.CreateSearch(UserID);
                criteriasDS.Search[0].Name = "-";
            }
            else
            {
                criteriasDS = new CSearchDataSet();
                criteriasDS.ReadXml(new System.IO.StringReader(this.criterias));
            }

            // SearchName must contain the type
            criteriasDS.Search[0].SearchType = (int)MyForm.DocType;

            // Saving from the criteria dialog is offered only for an existing, editable report
            // row; a report without a row gets no AllowSave.
            if (reportDS != null && reportDS.ABReports.Count > 0 && reportDS.ABReports[0].CanEdit)
            {
                options |= SearchCriteriasDialogController.CriteriaCreationOptions.AllowSave;
            }

            this.criteriasController = new SearchCriteriasDialogController(UserID, options, criteriasDS);
            this.criteriasController.DialogTitle = Captions.ReportCriteriaDialogTitle;
            // Locked so the criteria stay on the report's document type, which was just written
            // into SearchType.
            this.criteriasController.EnableDocTypeChange = false;

            if (this.criteriasController != null &&
                this.criteriasController.OpenDialog() == DialogResult.OK)
            {
                // The criteria are kept only when the dialog returns OK; any other result leaves
                // the previous XML in place.
                criteriasDS = (CSearchDataSet)this.criteriasController.DataSource;
                if (criteriasDS != null)
                {
                    this.criterias = criteriasDS.GetXml();
                }
                MyForm.SetCriterias(!IsCriteriasEmpty());
            }
        }

        /// <summary>
        /// Writes the current form state into DataSource without saving, so the preview reflects
        /// unsaved edits.
        /// </summary>
        private void PreviewReport()
        {
            LoadDataSet();
            var reportDS = (ReportDataSet)this.DataSource;
            OpenReportView(UserID, reportDS, MyForm.GetLayout(), report_OnProgress);
        }

        private bool SaveDataSet()
        {
            ReportDataSet[] resultDS = null;
            try
            {
                #region save to database
                // Traces the dataset before and after the server update.
                TraceHelper.SaveDataSetToXML(this.DataSource, TracingDirection.BeforeSave);
                resultDS = ReportManager.Instance.UpdateReports(UserID, new ReportDataSet[] { this.DataSource as ReportDataSet });
                TraceHelper.SaveDataSetToXML(resultDS[0], TracingDirection.AfterSave);
                #endregion save to database
            }
            catch (Exception ex)
            {
                // Server failures are shown to the user and reported as a false return, which
                // keeps the form open in the callers above.
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocUpdateFailed);
                return false;
            }

            if (resultDS == null || resultDS.Length == 0)
            {
                throw new Exception("Report create request failed on the application server - no data returned.");
            }

            // Uses the ReportID returned by the server, so a newly created report gets its
            // favorite flag under its real ID.
            ReportManager.Instance.ToggleFavorite(UserID, resultDS[0].ABReports[0].ReportID, MyForm.IsFavorite);
            // Replaces local contents with the server copy, so later saves carry the assigned ID.
            this.DataSource.Clear();
            this.DataSource.Merge(resultDS[0]);

            this.isModified = false;
            return true;
        }

        private void LoadDataSet()
        {
            InitDataSet();
            FillDataSet();
        }

        /// <summary>
        /// Creates a report dataset only when there is none or it has no report row; otherwise the
        /// existing row is reused.
        /// </summary>
        private void InitDataSet()
        {
            ReportDataSet dataSet = null;
            if (DataSource == null || (this.DataSource as ReportDataSet).ABReports.Count == 0)
            {
                dataSet = ReportFactory.CreateReport(UserID);
                this.DataSource = dataSet;
            }
        }

        private void FillDataSet()
        {
            ReportDataSet dataSet = this.DataSource as ReportDataSet;
            var reportFields = MyForm.GetReportFields();
            var basicFields = ReportHelper.GetBasicFields();

            // Criterias is written as-is, so a report with no criteria is saved with whatever
            // value the field holds, possibly null.
            dataSet.ABReports[0].Name = MyForm.GetName();
            dataSet.ABReports[0].LayoutType = (int)MyForm.GetLayout();
            dataSet.ABReports[0].Criterias = this.criterias;
            dataSet.ABReports[0].ResponseColumn = MyForm.ResposeColumn;
            dataSet.ABReports[0].StatusColumn = MyForm.StatusColumn;

            // clear the fields first
            dataSet.ReportFields.Clear();
            // add the fields
            for (int i = 0; i < reportFields.Count; i++)
            {
                // AddReportFieldsRow(fieldID, fieldName, isCustom, isResponse, isLink, count, sortIndex)
                dataSet.ReportFields.AddReportFieldsRow(
                    reportFields[i].Field.ID,
                    reportFields[i].Field.Name,
                    reportFields[i].IsCustom,
                    reportFields[i].IsResponse,
                    reportFields[i].Field.IsLink,
                    reportFields[i].Count,
                    i);
            }
        }

        private void SetStatus(string status, int completed)
        {
            MyForm.SetStatus(status, completed);
        }

        private static void previewController_Closed(
            object sender, DataSetEventArgs e)
        {
            if (myForm != null)
            {
                myForm.PreviewEnabled = true;
            }
        }

        /// <summary>
        /// Default no-documents callback. It runs on the pool thread, so the message box is shown
        /// through Invoke on the form's thread.
        /// </summary>
        private static void ShowNoDocumentsFound()
        {
            if (myForm.InvokeRequired)
            {
                myForm.Invoke(new MethodInvoker(ShowNoDocumentsFoundMessageBox));
            }
            else
            {
                ShowNoDocumentsFoundMessageBox();
            }
        }

        private static void ShowNoDocumentsFoundMessageBox()
        {
            MessagesHandler.Instance.ShowInformation(Messages.Information.ReportNoDocumentsFound);
        }

        /// <summary>
        /// Empty when the XML is null or empty, or when it ends in "/&gt;", as a root element with
        /// no children does, for example "&lt;CSearchDataSet /&gt;".
        /// </summary>
        private bool IsCriteriasEmpty()
        {
            if (String.IsNullOrEmpty(this.criterias))
                return true;
            if (this.criterias.Trim().EndsWith("/>"))
                return true;
            return false;
        }

        #endregion Methods

        #region Public Methods

        #region OpenReportView

        /// <summary>
        /// Uses the layout stored in the report row, with no progress handler.
        /// </summary>
        public static bool OpenReportView(long userID, ReportDataSet reportDS, MethodInvoker callback)
        {
            return OpenReportView(userID, reportDS, (LayoutType)reportDS.ABReports[0].LayoutType, null, callback);
        }

        public static bool OpenReportView(long userID, ReportDataSet reportDS, LayoutType layout,
            ReportEventHandler progressHandler)
        {
            return OpenReportView(userID, reportDS, layout, progressHandler, ShowNoDocumentsFound);
        }

        /// <summary>
        /// Returns true as soon as generation is queued, not when a report is produced; false only
        /// if setup throws.
        /// </summary>
        public static bool OpenReportView(long userID, ReportDataSet reportDS, LayoutType layout,
            ReportEventHandler progressHandler, MethodInvoker callback)
        {
            var initialCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            var initialUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            try
            {
                // temporarily set the UICulture to that of the owner user.
                global::SelraNia.Common.Utilities.CultureHelper.SetCurrentCulture(
                    ClientProxy.Instance.DelegateAgentAPI.DefaultLanguage(userID),
                    ClientProxy.Instance.DelegateAgentAPI.DateFormat);

                var report = ReportBuilder.GetInstance(
                    layout, userID, ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID));

                if (progressHandler != null)
                {
                    report.OnProgress += new ReportEventHandler(progressHandler);
                }

                // disable preview until we get the result
                if (myForm != null)
                {
                    myForm.PreviewEnabled = false;
                }

                // show progress indicator before work begins
                string reportName = reportDS.ABReports[0].Name;
                string message = String.Format(Captions.ReportGenerationProgressLabel, reportName);
                IProgressHandler handler = new ProgressHandler(
                    Captions.ReportGenerationProgressTitle, message);
                handler.Show();
                var args = new GenerateReportArgs();
                args.Report = report;
                args.ReportDS = reportDS;
                args.Handler = handler;
                args.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                args.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                args.Callback = callback;
                // Generation continues on a thread-pool thread while the caller returns.
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(GenerateReport), args);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (System.Threading.Thread.CurrentThread.CurrentCulture != initialCulture)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = initialCulture;
                }
                if (System.Threading.Thread.CurrentThread.CurrentUICulture != initialUICulture)
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = initialUICulture;
                }
            }
        }

        private static void handler_Cancel()
        {
            // enable preview
            ForceEnablePreviewThreadSafe();
        }

        private static void handler_Stop()
        {
            // enable preview
            ForceEnablePreviewThreadSafe();
        }

        /// <summary>
        /// Marshals the call to the form's thread when it is called from a worker thread.
        /// </summary>
        private static void ForceEnablePreviewThreadSafe()
        {
            if (myForm.InvokeRequired)
            {
                myForm.Invoke(new MethodInvoker(myForm.ForceEnablePreview));
            }
            else
            {
                myForm.ForceEnablePreview();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and receives its arguments as GenerateReportArgs; any other
        /// object ends the call.
        /// </summary>
        private static void GenerateReport(object obj)
        {
            GenerateReportArgs args = null;
            try
            {
                if (System.Threading.Thread.CurrentThread.Name == null)
                {
                    System.Threading.Thread.CurrentThread.Name = "GenerateReport";
                }
                args = obj as GenerateReportArgs;
                if (args == null)
                    return;

                // apply the culture of the owner user to this thread.
                System.Threading.Thread.CurrentThread.CurrentCulture = args.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = args.CurrentUICulture;

                var isStillRunning = false;
                // Generate sets isStillRunning when the work has not finished yet. The progress
                // handler is disposed either way.
                var isGenerated = args.Report.Generate(args.ReportDS, args.Handler, ref isStillRunning);
                if (args.Handler != null)
                {
                    ((IDisposable)args.Handler).Dispose();
                    args.Handler = null;
                }

                // if the operation is still running, stop here
                if (isStillRunning)
                {
                    // This return still runs the finally block, which re-enables the form and
                    // disposes the report.
                    return;
                }

                // A report that was not generated triggers the callback, ShowNoDocumentsFound by
                // default.
                if (!isGenerated)
                {
                    if (args.Callback != null)
                    {
                        args.Callback();
                    }
                    return;
                }

                try
                {
                    // The report is saved to a temporary .htm file and opened through the shell,
                    // so the system's default program for that file type displays it.
                    string path = TempFile.GetPath("htm");
                    args.Report.Save(path, true);
                    System.Diagnostics.Process.Start(path);
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error(Messages.Errors.ReportOpenFailed, ex);
                }
            }
            catch (Exception ex)
            {
                // Errors on this thread are only logged, since no caller is waiting to receive
                // them.
                Log.ClientLog.Error(ex.Message, ex);
            }
            finally
            {
                // The most recent definition form may have closed since (its handle gone): it is left alone.
                if (myForm != null && !myForm.IsProgressBarDisposed && myForm.IsHandleCreated)
                {
                    if (myForm.InvokeRequired)
                    {
                        myForm.Invoke(new MethodInvoker(myForm.InitAfterProduce));
                    }
                    else
                    {
                        myForm.InitAfterProduce();
                    }
                }

                if (args != null)
                {
                    if (args.Report != null)
                    {
                        ((IDisposable)args.Report).Dispose();
                        args.Report = null;
                    }
                    args = null;
                }

                // Two full collection and finalizer passes run after the report is disposed.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Marked obsolete as an error, so any call to it fails to compile.
        /// </summary>
        [Obsolete("CheckReportExist is deprecated.", true)]
        public static bool CheckReportExist(long userID, ReportDataSet reportDS)
        {
            return ReportBuilder.GetInstance((LayoutType)reportDS.ABReports[0].LayoutType, userID, string.Empty).Generate(reportDS);
        }
        #endregion OpenReportView

        /// <summary>
        /// Carries the report, dataset, progress handler and callback to the pool thread. The
        /// culture values set in OpenReportView come from ThreadArgs.
        /// </summary>
        private class GenerateReportArgs : ThreadArgs
        {
            #region Fields
            private IReport report;
            private ReportDataSet reportDS;
            private IProgressHandler handler;
            private MethodInvoker callback;
            #endregion Fields

            #region Properties
            public IReport Report { get { return this.report; } set { this.report = value; } }
            public ReportDataSet ReportDS { get { return this.reportDS; } set { this.reportDS = value; } }
            public IProgressHandler Handler { get { return this.handler; } set { this.handler = value; } }
            public MethodInvoker Callback { get { return this.callback; } set { this.callback = value; } }
            #endregion Properties

            #region Constructors
            public GenerateReportArgs() { }
            #endregion Constructors
        }

        #endregion Public Methods
    }
}
