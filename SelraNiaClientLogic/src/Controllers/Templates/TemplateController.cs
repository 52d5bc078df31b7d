/*
 * Drives the template editing window: it keeps one CTemplateDataset whose first Template row is
 * the template being edited, listens to the form's events, and turns each user action into edits
 * of that dataset. Those actions are adding, duplicating, opening, deleting or reordering a field,
 * editing options or permissions, and changing the document type. New fields, lookup values and
 * principals get negative placeholder ids until the server assigns real ones. Save copies the
 * header from the form, drops principals nothing refers to, validates, then runs the server call
 * on the thread pool behind a modal progress window and replaces the local rows with the server's
 * result. Most reads and writes of the dataset go through one read-write lock. The options,
 * permissions, lookup, favorite and enable helpers are static and take their dataset or ids as
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using SelraNia.Client.Common;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic.Controllers.Templates.DialogControllers;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.Logic.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Progress;
using SelraNia.Client.UI.Templates.Attachments;
using SelraNia.Client.UI.Templates.Dialogs;
using SelraNia.Client.UI.Templates.Forms;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Common.Utilities.Threading;
using SelraNia.Common.Validation;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Controllers.Templates
{
    /// <summary>
    /// Controller class of the template management module.
    /// This class allows the user to create templates and fields allowing to easily design<br/>
    /// the desired behavior for the future users.
    /// </summary>
    public class TemplateController : BaseController
    {
        /// <summary>
        /// Ids of public fields brought in through Add Existing during this session. Before saving,
        /// their lookup value rows are stripped. Lookup fields in this list cannot be opened until
        /// the template is saved. Although their ids are positive, DeleteTemplateField still lets
        /// them be deleted.
        /// </summary>
        public List<long> AddedGlobalFields = new List<long>();

        /// <summary>
        /// Field property key holding "True" or "False" for alphabetical sorting of a lookup
        /// field's values. openLookup reads it and SaveSortOrderProperty writes it, the writer
        /// using the same text as a literal.
        /// </summary>
        private const String SORT_ALPHA_PROP_NAME = "lookup_field.sort_field_alphabetically";

        /// <summary>
        /// Backing field for Handler. Save disposes it in its finally block, so each save gets a
        /// new progress window.
        /// </summary>
        private IProgressHandler handler;
        /// <summary>
        /// Written by SaveTemplate on a thread-pool thread and read by Save only after the modal
        /// progress window has closed.
        /// </summary>
        private bool saveResult;
        /// <summary>
        /// Set once in the constructor: Created when the template arrived with a negative id,
        /// Modified otherwise. It is reported when the form closes.
        /// </summary>
        private DataSetEventArgs.DataSetOperation dataSetOperation;
        /// <summary>
        /// Guards dsTemplate across the UI thread and the save worker. Methods take the read lock
        /// for lookups and the write lock when rows change.
        /// </summary>
        private ReadWriteLock _templateLock;

        #region Constructors

        /// <summary>
        /// Instantiates a template controller in order to manage the given template data source.
        /// </summary>
        /// <param name="userID">User Id of the session user.</param>
        /// <param name="templateDataSet">The template DataSet.</param>
        public TemplateController(long userID, CTemplateDataset templateDataSet)
            : base(userID, new SelraNia.Client.UI.Templates.Forms.TemplateForm())
        {
            // Assigning through the dsTemplate setter rewrites date default values with the
            // localized Today caption before the dataset becomes the DataSource.
            dsTemplate = templateDataSet;
            // A negative TemplateID marks a template that the server has not stored yet.
            if (templateDataSet.Template[0].TemplateID < 0)
            {
                dataSetOperation = DataSetEventArgs.DataSetOperation.Created;
            }
            else
            {
                dataSetOperation = DataSetEventArgs.DataSetOperation.Modified;
            }
            // Starts as true, so a failed settings call leaves the form able to add and modify.
            bool canCreateType = true;
            try
            {
                // Lookup values can be edited only when the user's settings allow updating types
                // and the template itself is editable. The result is pushed straight onto the
                // form.
                var settingsDataSet = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID);
                ((SelraNia.Client.UI.Templates.Forms.TemplateForm)Form).canEditLookupValues = settingsDataSet.CanUpdateType && templateDataSet.Template[0].CanEdit;
                canCreateType = settingsDataSet.CanCreateType;
            }
            catch (Exception ex)
            {
                // A failure is only logged; the form keeps its default permissions and
                // construction continues.
                Log.ClientLog.Error("Failed to  set user role's permission for create/ edit type", ex);
            }
            // The form is changed only when creating types is denied; otherwise CanAddOrModify
            // keeps whatever the form set.
            if (!canCreateType)
            {
                ((SelraNia.Client.UI.Templates.Forms.TemplateForm)Form).CanAddOrModify = canCreateType;

            }

            // Created after the dataset and the form flags are set. Every later method that reads
            // or writes dsTemplate shares this single lock.
            _templateLock = new ReadWriteLock(1500, 3000);
        }

        #endregion

        #region Public methods

        ///<summary>
        /// Release any resources allocated by this instance
        ///</summary>
        public override void Dispose()
        {
            // Disposes the form and the dataset and then clears both references. After this,
            // TemplateForm and dsTemplate yield null.
            if (!IsDisposed)
            {
                Form.Dispose();
                DataSource.Dispose();
                Form = null;
                DataSource = null;
            }
        }

        /// <summary>
        /// Occurs when the id changes as a result of a create.
        /// </summary>
        public static event ConrollerIdChangeEventHandler IDChange
        {
            // The event is static and backed by the static m_idChangeEvent, so a subscriber hears
            // id changes from every TemplateController and stays attached until it unsubscribes.
            add { m_idChangeEvent += value; }
            remove { m_idChangeEvent -= value; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Casts Form on each access, so it follows any later reassignment of Form.
        /// </summary>
        private TemplateForm TemplateForm
        {
            get { return (TemplateForm)Form; }
        }

        /// <summary>
        /// Typed view of DataSource. The setter routes every new dataset through
        /// FixDateDefaultValues with Captions.Today, while SaveTemplate rewrites the same values
        /// with the TODAY constant just before sending.
        /// </summary>
        private CTemplateDataset dsTemplate
        {
            get { return (CTemplateDataset)DataSource; }
            set
            {
                FixDateDefaultValues(value, Captions.Today);
                DataSource = value;
            }
        }

        /// <summary>
        /// Creates the progress window lazily when there is none or the last one was disposed. It
        /// copies the calling thread's culture and UI culture onto the window.
        /// </summary>
        private IProgressHandler Handler
        {
            get
            {
                if (handler == null || handler.IsDisposed)
                {
                    handler = new ProgressHandler(Captions.SavingTemplateProgressTitle, Captions.SavingTemplateProgressLabel);
                    handler.SetCompactMode();
                    handler.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    handler.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                }
                return handler;
            }
        }
        #endregion

        #region Protected methods

        // This function register the events that this form will catch from the Template Form
        protected override void RegisterEvents()
        {
            // The base registrations run first; each form event is then wired to the handler that
            // edits dsTemplate.
            base.RegisterEvents();
            TemplateForm instance = (TemplateForm)Form;
            instance.TemplateOptions += form_Options;
            instance.TemplateSave += form_Save;
            instance.TemplatePermissions += form_Permissions;
            instance.TemplateFieldAddExisting += templateForm_TemplateFieldAddExisting;
            instance.TemplateFieldAddNew += templateForm_TemplateFieldAddNew;
            instance.TemplateFieldDelete += templateForm_TemplateFieldDelete;
            instance.TemplateFieldDuplicate += templateForm_TemplateFieldDuplicate;
            instance.TemplateFieldOpen += templateForm_TemplateFieldOpen;
            instance.TemplateFieldReorder += templateForm_TemplateFieldReorder;
            instance.TemplateFieldRowLoad += templateForm_TemplateFieldRowLoad;
            instance.DocTypeChanged += templateForm_DocTypeChanged;
        }

        /// <summary>
        /// The flags are read under the read lock. Editing is turned off for a disabled template or
        /// one the user may not edit, before base.Open shows the form.
        /// </summary>
        internal override void Open()
        {
            bool isDisabled, canEdit;
            using (_templateLock.ReadLock())
            {
                isDisabled = dsTemplate.Template[0].Disabled;
                canEdit = dsTemplate.Template[0].CanEdit;
            }
            if (isDisabled || !canEdit)
            {
                TemplateForm.CanEdit = false;
            }

            base.Open();
        }

        protected override void EndCurrentEdit()
        {
            // Only copies the header values when they differ, so an unchanged or read-only
            // template keeps its row state and is not marked dirty. The form offers only Task or
            // Meeting, and only while the template is unsaved (TemplateID 0 or less), so a saved
            // template keeps its own type.
            if (IsCurrentChanged())
            {
                using (_templateLock.WriteLock())
                {
                    dsTemplate.Template[0].Name = TemplateForm.TemplateName;
                    dsTemplate.Template[0].Description = TemplateForm.TemplateDescription;
                    if (dsTemplate.Template[0].TemplateID <= 0)
                        dsTemplate.Template[0].DocType = (int)TemplateForm.SelectedDocType;
                }
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Sorts the current rows ascending by FieldID and looks at the smallest id. If the table
        /// is empty or the smallest id is not negative, it returns -2; otherwise it returns that id
        /// minus 1. Example: ids 5, -2 and -3 give -4. Deleted rows are not in the view, so their
        /// ids can be handed out again.
        /// </summary>
        private static long getNextNegativeFieldID(CTemplateDataset.FieldsDataTable fieldsDataTable)
        {
            var dv = new DataView(fieldsDataTable, "", fieldsDataTable.FieldIDColumn.ColumnName, DataViewRowState.CurrentRows);
            return dv.Count == 0 || ((CTemplateDataset.FieldsRow)dv[0].Row).FieldID >= 0 ? -2 : ((CTemplateDataset.FieldsRow)dv[0].Row).FieldID - 1;
        }

        /// <summary>
        /// Sorts the current rows by SortIndex, highest first, and returns that value plus 1, or 1
        /// for an empty table. Example: indices 1, 2 and 5 give 6.
        /// </summary>
        private static int getNextPositiveSortIndex(CTemplateDataset.FieldsDataTable fieldsDataTable)
        {
            var dv = new DataView(fieldsDataTable, "", fieldsDataTable.SortIndexColumn.ColumnName + " desc", DataViewRowState.CurrentRows);
            return dv.Count == 0 ? 1 : ((CTemplateDataset.FieldsRow)dv[0].Row).SortIndex + 1;
        }

        /// <summary>
        /// Same scheme as getNextNegativeFieldID, but it starts at -1. Example: lookup ids 10 and
        /// -1 give -2; only positive ids give -1.
        /// </summary>
        private static long getNextLowestLookupID(CTemplateDataset.LookupValuesDataTable table)
        {
            var dv = new DataView(table, "", table.LookupIDColumn.ColumnName, DataViewRowState.CurrentRows);
            return dv.Count == 0 || ((CTemplateDataset.LookupValuesRow)dv[0].Row).LookupID >= 0 ? -1 : ((CTemplateDataset.LookupValuesRow)dv[0].Row).LookupID - 1;
        }

        /// <summary>
        /// Reports a header change only for editable templates, so a read-only template is never
        /// written back. Name and description use String.Compare, which is case-sensitive and
        /// treats null as different from an empty string.
        /// </summary>
        private bool IsCurrentChanged()
        {
            bool isChanged = false;
            using (_templateLock.ReadLock())
            {
                if (dsTemplate.Template[0].CanEdit)
                {
                    if (String.Compare(dsTemplate.Template[0].Name, TemplateForm.TemplateName) != 0 ||
                        String.Compare(dsTemplate.Template[0].Description, TemplateForm.TemplateDescription) != 0)
                    {
                        isChanged = true;
                    }
                    // The type check fires only when the stored type is Task or Meeting and the
                    // form shows something else. A template stored with any other type is never
                    // flagged by this check.
                    if (dsTemplate.Template[0].DocType == (int)DocTypeEnum.Task && TemplateForm.SelectedDocType != DocTypeEnum.Task)
                    {
                        isChanged = true;
                    }
                    else if (dsTemplate.Template[0].DocType == (int)DocTypeEnum.Meeting && TemplateForm.SelectedDocType != DocTypeEnum.Meeting)
                    {
                        isChanged = true;
                    }
                }

            }
            return isChanged;
        }

        /// <summary>
        /// Raises the closed event with the operation chosen in the constructor and the current
        /// DataSource.
        /// </summary>
        protected override void Form_Closed(object sender, EventArgs e)
        {
            OnClosed(new DataSetEventArgs(UserID, DataSource, dataSetOperation));
        }

        /// <summary>
        /// The sender is null because the event is static and has no instance to report.
        /// </summary>
        protected new static void OnIDChange(ConrollerIdChangeEventArgs args)
        {
            if (m_idChangeEvent != null)
            {
                m_idChangeEvent(null, args);
            }
        }

        protected new static void OnIDChange(long userId, long oldId, long newId)
        {
            // Nothing is raised when the id is unchanged. Saving existing template 42 raises
            // nothing, while a new template going from -1 to 57 raises (userId, -1, 57).
            if (oldId != newId)
            {
                OnIDChange(new ConrollerIdChangeEventArgs(userId, oldId, newId));
            }
        }

        /// <summary>
        /// Hides the base member with new, so handlers added through IDChange live in this static
        /// field and are raised only by this class's OnIDChange.
        /// </summary>
        private new static ConrollerIdChangeEventHandler m_idChangeEvent;

        /// <summary>
        /// Compares a snapshot taken when the field dialog opened with the field row as it is now.
        /// The item loop skips string columns whose old value was DBNull and whose new value is
        /// null or empty. It stops at the first differing column, and only that column decides: it
        /// counts only if its index is in FieldItemscheckList. For the first property row, any
        /// differing value counts as a change.
        /// </summary>
        private bool IsFieldChanged(object[] oldFieldItems, object[] oldFieldProp, CTemplateDataset.FieldsRow currentField)
        {
            bool isFieldChanged = false;
            object[] currentFieldItemsArray = currentField.ItemArray;
            // Only the first property row of the field is compared. When the old property snapshot
            // is not null, the field is expected to still have such a row.
            object[] currentFieldPropArray = (currentField.GetFieldPropertiesRows().Length == 0) ? null : currentField.GetFieldPropertiesRows()[0].ItemArray;
            if (oldFieldItems != null)
            {
                for (int i = 0; i <= oldFieldItems.Length - 1; i++)
                {
                    if (currentFieldItemsArray[i] is String && ((oldFieldItems[i] == DBNull.Value && String.IsNullOrEmpty((String)currentFieldItemsArray[i])) ||
                                                                (oldFieldItems[i] == DBNull.Value && String.IsNullOrEmpty((String)currentFieldItemsArray[i])))) { continue; }
                    if (!oldFieldItems[i].Equals(currentFieldItemsArray[i]))
                    {
                        if (FieldItemscheckList.Contains(i))
                        {
                            isFieldChanged = true;
                        }
                        break;
                    }
                }
            }

            if (oldFieldProp != null)
            {
                for (int j = 0; j <= oldFieldProp.Length - 1; j++)
                {
                    if (!oldFieldProp[j].Equals(currentFieldPropArray[j]))
                    {
                        isFieldChanged = true;
                        break;
                    }
                }
            }
            return isFieldChanged;
        }

        /// <summary>
        /// Replaces every DBNull in the array with null, in place.
        /// </summary>
        private void InitFieldItemDBNULL(object[] FieldItems)
        {
            for (int i = 0; i < FieldItems.Length; i++)
            {
                if (FieldItems[i] == DBNull.Value)
                    FieldItems[i] = null;
            }
        }

        // True if the user is exist in the list (user list are comma delimited)
        private bool IsPrincipalExistInList(string userList, long principalID)
        {
            // userList is a comma-separated list of principal ids. Each entry is trimmed and
            // compared with the id's decimal text. Example: "12, 7,30" contains 7 but not 3. Null
            // or empty input gives false.
            if (string.IsNullOrEmpty(userList)) return false;

            bool retVal = false;
            string[] userArray = userList.Split(new char[] { ',' });
            if (userArray != null)
            {
                foreach (string user in userArray)
                {
                    if (user.Trim().Equals(principalID.ToString()))
                    {
                        retVal = true;
                    }
                }
            }
            return retVal;
        }

        internal override bool Save()
        {
            try
            {
                // The connection is checked before any local change, so a failure here leaves the
                // dataset untouched.
                ConnectionHelper.EnsureClientConnected();
                // The id before saving is kept so the id change event can report old and new after
                // the server assigns a real id.
                long OldTemplateId;
                using (_templateLock.ReadLock())
                {
                    OldTemplateId = dsTemplate.Template[0].TemplateID;
                }
                // Pushes the name, description and type from the form into the Template row before
                // the dataset is pruned and validated.
                EndCurrentEdit();

                using (_templateLock.WriteLock())
                {
                    // Select returns a snapshot array, so rows can be removed while looping. A
                    // principal is removed only when nothing refers to it: not the template owner,
                    // a field's creator or owner, a field or template right, or an id in TaskTo or
                    // TaskCC. Rows.Remove drops the row outright, so no delete is sent for it.
                    foreach (CTemplateDataset.PrincipalsRow prRow in dsTemplate.Principals.Select())
                    {
                        if ((dsTemplate.Template.Select(String.Format("{0}={1}", dsTemplate.Template.OwnerIDColumn.ColumnName, prRow.PrincipalID)).Length == 0) &&
                            (dsTemplate.Fields.Select(String.Format("{0}={1}", dsTemplate.Fields.CreatedByColumn.ColumnName, prRow.PrincipalID)).Length == 0) &&
                            (dsTemplate.Fields.Select(String.Format("{0}={1}", dsTemplate.Fields.OwnerIDColumn.ColumnName, prRow.PrincipalID)).Length == 0) &&
                            (dsTemplate.FieldRights.Select(String.Format("{0}={1}", dsTemplate.FieldRights.PrincipalIDColumn.ColumnName, prRow.PrincipalID)).Length == 0) &&
                            (dsTemplate.TemplateRights.Select(String.Format("{0}={1}", dsTemplate.TemplateRights.PrincipalIDColumn.ColumnName, prRow.PrincipalID)).Length == 0) &&
                            (!IsPrincipalExistInList(dsTemplate.Template[0].TaskTo, prRow.PrincipalID)) &&
                            (!IsPrincipalExistInList(dsTemplate.Template[0].TaskCC, prRow.PrincipalID)))
                        {
                            dsTemplate.Principals.Rows.Remove(prRow);
                        }
                    }

                    // A lookup value with a negative id that is not already Added must reach the
                    // server as a new row. SetAdded works only on an Unchanged row, hence
                    // AcceptChanges first. Deleted rows are skipped, because reading LookupID on
                    // them would throw.
                    foreach (CTemplateDataset.LookupValuesRow lvRow in dsTemplate.LookupValues)
                    {
                        if (lvRow.RowState != DataRowState.Deleted && lvRow.LookupID < 0 && lvRow.RowState != DataRowState.Added)
                        {
                            lvRow.AcceptChanges();
                            lvRow.SetAdded();
                        }
                    }
                }

                // Every failing check shows its own message, and Save returns false without
                // contacting the server.
                using (_templateLock.ReadLock())
                {
                    if (!ValidateTemplate(dsTemplate))
                        return false;
                }

                // The pool thread gets the UI thread's cultures, so formatting and the messages it
                // shows match the UI.
                ThreadArgs param = new ThreadArgs();
                param.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                param.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

                // The server call runs on the thread pool while ShowModal blocks this thread with
                // the progress window. It is queued only once the window is shown, so that
                // SaveTemplate, which releases the handler when it finishes, always closes this
                // modal. saveResult is read only after that.
                Handler.Ready += delegate { ThreadPool.QueueUserWorkItem(new WaitCallback(SaveTemplate), param); };
                Handler.ShowModal();
                // Reached only after SaveTemplate has released the handler and ShowModal has
                // returned.
                if (saveResult)
                {
                    // The rows were cleared and merged from the server result, so the form's
                    // bindings are rebuilt.
                    ClearBinding();
                    BindData();

                    using (_templateLock.ReadLock())
                    {
                        // Uses the saved dataset, so a new template is stored in the favorites
                        // with its real id.
                        TemplateManager.Instance.AddFavoriteTemplateToSettings(UserID, dsTemplate);

                        // For a template just created, this reports the negative placeholder and
                        // the new positive id.
                        OnIDChange(UserID, OldTemplateId, dsTemplate.Template[0].TemplateID);
                    }

                    TemplateForm.CanPermissions = true;
                }
                else
                {
                    return false;
                }
                return true;
            }
            finally
            {
                // Runs on every path, including a failed validation, so no progress window
                // outlives this call.
                if (handler != null && !handler.IsDisposed) handler.Dispose();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread queued by Save. A null or non-ThreadArgs argument leaves
        /// the thread's cultures unchanged.
        /// </summary>
        public void SaveTemplate(object obj)
        {
            ThreadArgs param = obj as ThreadArgs;
            if (param != null)
            {
                Thread.CurrentThread.CurrentUICulture = param.CurrentUICulture;
                Thread.CurrentThread.CurrentCulture = param.CurrentCulture;
            }

            try
            {
                CTemplateDataset dsTemplateResult;

                using (_templateLock.WriteLock())
                {
                    // Date default values are rewritten with the TODAY constant, keeping any
                    // offset, before the dataset is sent.
                    FixDateDefaultValues(dsTemplate, TODAY);

                    // Lookup values of public fields added in this session are removed before
                    // sending.
                    RemoveAddedGlobalFieldLookupValues();
                    dsTemplate.LookupValues.RemoveRedundantLookupValues();
                }

                using (_templateLock.ReadLock())
                {
                    // Writes the dataset as XML before the call; the result is written after it,
                    // so both sides of a save can be compared.
                    TraceHelper.SaveDataSetToXML(dsTemplate, TracingDirection.BeforeSave);

                    // The read lock is held for the whole server call, so writers on the UI thread
                    // wait until it returns.
                    dsTemplateResult = UpdateTemplate(UserID, dsTemplate);
                }

                // UpdateTemplate has already published an empty result; the user's rows are kept
                // and the save counts as failed.
                if (dsTemplateResult == null)
                {
                    saveResult = false;
                    return;
                }

                TraceHelper.SaveDataSetToXML(dsTemplateResult, TracingDirection.AfterSave);
                // The local rows are replaced with the server result so that new positive ids and
                // timestamps replace the negative placeholders. AcceptChanges then marks
                // everything as saved. The form is bound to these rows, so they are replaced on its
                // thread and under the write lock.
                MethodInvoker replaceRows = delegate
                {
                    using (_templateLock.WriteLock())
                    {
                        dsTemplate.Clear();
                        dsTemplate.Merge(dsTemplateResult);

                        dsTemplate.AcceptChanges();
                    }
                };
                // Invoke is synchronous, so saveResult is set only after the rows have been
                // replaced. The UI thread is inside ShowModal, whose message loop can run the
                // delegate.
                if (TemplateForm.InvokeRequired)
                {
                    TemplateForm.Invoke(replaceRows);
                }
                else
                {
                    replaceRows();
                }
                saveResult = true;
            }
            catch (LogicException le)
            {
                // When the exception carries a HelpLink, that text is shown instead of Message.
                String message = (String.IsNullOrEmpty(le.HelpLink)) ? le.Message : le.HelpLink;
                Log.ClientLog.Error("Error in creating label", le);
                LocalizedMessageBox.Show(message, Shared.Resources.Messages.Errors.ErrorsEncounteredTitle, MessageBoxExButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // The progress window is released before the error is published, then released
                // again in finally, where a second call does nothing.
                saveResult = false;
                ReleaseProgressHandler();
                // An unavailable connection is reported with its own message; any other failure
                // uses the generic template update message.
                IpcUnavailableException ipcException = ex as IpcUnavailableException;
                if (ipcException != null)
                {
                    ExceptionHandler.Instance.Publish(ex, ipcException.Message);
                }
                else
                {
                    ExceptionHandler.Instance.Publish(ex, Shared.Resources.Messages.Errors.TemplateUpdateFailed);
                }
            }
            finally
            {
                // Disposing the handler is also what closes the modal window that Save is blocked
                // on.
                ReleaseProgressHandler();
            }
        }

        /// <summary>
        /// Deleted rows are skipped, because reading FieldID on a deleted row throws.
        /// </summary>
        private void RemoveAddedGlobalFieldLookupValues()
        {
            foreach (CTemplateDataset.FieldsRow fieldsRow in dsTemplate.Fields)
            {
                if (fieldsRow.RowState != DataRowState.Deleted && AddedGlobalFields.Contains(fieldsRow.FieldID))
                {
                    fieldsRow.RemoveAllLookupValues();
                }
            }
        }

        /// <summary>
        /// Disposes only a live handler, so a second call does nothing.
        /// </summary>
        private void ReleaseProgressHandler()
        {
            if (handler != null && !handler.IsDisposed) handler.Dispose();
        }

        /// <summary>
        /// Rewrites every date default property so the word before the offset becomes todayString
        /// and the offset is kept. With todayString "Today", the value "X+2" becomes "Today+2",
        /// "X-1" becomes "Today-1", "X" becomes "Today" and "" stays "". Values that are DBNull are
        /// left alone.
        /// </summary>
        private static void FixDateDefaultValues(CTemplateDataset templateDataset, string todayString)
        {
            foreach (var fp in (CTemplateDataset.FieldPropertiesRow[])templateDataset.FieldProperties.Select("Key = 'AB_Date.AB_Date_DefaultValue'"))
            {
                if (!fp.IsValueNull())
                {
                    string fixDateString = string.Empty;
                    // The cut starts at the first '+' found, so everything from there on is kept
                    // as the offset.
                    if (fp.Value.Contains("+"))
                    {
                        fixDateString = todayString + fp.Value.Remove(0, fp.Value.IndexOf("+"));
                    }
                    else if (fp.Value.Contains("-"))
                    {
                        fixDateString += todayString + fp.Value.Remove(0, fp.Value.IndexOf("-"));
                    }
                    else if (!String.IsNullOrEmpty(fp.Value))
                    {
                        fixDateString = todayString;
                    }

                    fp.Value = fixDateString;
                }
            }
        }

        /// <summary>
        /// A positive TemplateID means the template exists, so it is updated; otherwise it is
        /// created. Only the first returned dataset is used.
        /// </summary>
        public static CTemplateDataset UpdateTemplate(long userID, CTemplateDataset dsTemplate)
        {
            CTemplateDataset dsResult = null;
            CTemplateDataset[] updatingResults;

            if (dsTemplate.Template[0].TemplateID > 0)
            {
                updatingResults = ClientProxy.Instance.TypesAPI.UpdateTemplatesAndFields(userID, dsTemplate);
            }
            else
            {
                updatingResults = ClientProxy.Instance.TypesAPI.CreateTemplateAndFields(userID, dsTemplate);
            }

            // An empty result is published as a failure and null is returned. SaveTemplate then
            // keeps the local rows and reports the save as failed.
            if (updatingResults.Length == 0)
            {
                ExceptionHandler.Instance.Publish(Messages.Errors.TemplateUpdateFailed);
                return dsResult;
            }

            dsResult = updatingResults[0];

            return dsResult;
        }

        private static bool ValidateTemplate(CTemplateDataset templateDataSet)
        {
            // Every check runs and shows its own message, so the user sees all problems at once
            // rather than only the first.
            bool retVal = true;

            // validate template name
            if (templateDataSet.Template[0].IsNameNull() || templateDataSet.Template[0].Name == String.Empty ||
                templateDataSet.Template[0].IsCreatedOnNull() ||
                templateDataSet.Template[0].IsCreatedByNull())
            {
                // A null CreatedOn or CreatedBy also shows the missing name message.
                MessagesHandler.Instance.ShowMessage(Messages.Validations.TemplateMissingName);
                retVal = false;
            }

            // Names longer than 60 characters are refused. A 61-character name fails here, and a
            // 60-character name passes.
            if (!templateDataSet.Template[0].IsNameNull() && templateDataSet.Template[0].Name.Length > 60)
            {
                MessagesHandler.Instance.ShowMessage(Shared.Resources.Messages.Validations.TemplateSizeLimit);
                retVal = false;
            }

            string errorMessage;
            if (!ValidateEnabledState(templateDataSet, out errorMessage))
            {
                MessagesHandler.Instance.ShowMessage(errorMessage);
                retVal = false;
            }

            if (!ValidateNewGlobalFields(templateDataSet, out errorMessage))
            {
                MessagesHandler.Instance.ShowMessage(errorMessage);
                retVal = false;
            }


            if (!ValidateRecurrenceFields(templateDataSet, out errorMessage))
            {
                MessagesHandler.Instance.ShowMessage(errorMessage);
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// An enabled field, where a null Enabled counts as enabled, may not depend on a parent
        /// lookup field that is explicitly disabled. The first offending pair is reported with the
        /// parent's and the child's names.
        /// </summary>
        private static bool ValidateEnabledState(CTemplateDataset ds, out string errorMessage)
        {
            errorMessage = null;
            foreach (CTemplateDataset.FieldsRow field in ds.Fields)
            {
                if (field.RowState != DataRowState.Deleted)
                {
                    if (field.IsEnabledNull() || field.Enabled)
                    {
                        var parentField = field.GetParentLookupRow();
                        if (parentField != null && !parentField.IsEnabledNull() && !parentField.Enabled)
                        {
                            errorMessage = string.Format(Shared.Resources.Messages.Validations.TemplateParentFieldMustBeEnabled, parentField.Name, field.Name);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A public field may not depend on a private parent lookup field. Only the first violation
        /// is reported.
        /// </summary>
        private static bool ValidateNewGlobalFields(CTemplateDataset ds, out string errorMessage)
        {
            errorMessage = null;
            foreach (CTemplateDataset.FieldsRow field in ds.Fields)
            {
                if (field.RowState != DataRowState.Deleted)
                {
                    if (!field.IsPrivate)
                    {
                        var parentField = field.GetParentLookupRow();
                        if (parentField != null && parentField.IsPrivate)
                        {
                            errorMessage = string.Format(Shared.Resources.Messages.Validations.TemplateParentFieldMustBePublic, parentField.Name, field.Name);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs only for recurrent templates. The start, interval and end field ids come from
        /// global settings, and each must be a non-deleted, public, required field of the template.
        /// Example: start and interval present but no end field gives the error.
        /// </summary>
        private static bool ValidateRecurrenceFields(CTemplateDataset ds, out string errorMessage)
        {
            errorMessage = null;
            if (!ds.Template[0].IsIsRecurrentNull() && ds.Template[0].IsRecurrent)
            {
                long startDateField = GlobalSettings.Logic.SettingsLogic.Read<long>(SettingsKey.RecurrenceFieldID);
                long everyField = GlobalSettings.Logic.SettingsLogic.Read<long>(SettingsKey.RecurrenceIntervalFieldID);
                long untilField = GlobalSettings.Logic.SettingsLogic.Read<long>(SettingsKey.RecurrenceDateFieldID);

                bool startFound = false;
                bool everyFound = false;
                bool untilFound = false;
                foreach (var field in ds.Fields)
                {
                    // Null IsPrivate or Required values disqualify a field, as do deleted rows.
                    if (field.RowState != DataRowState.Deleted
                        && !field.IsIsPrivateNull() && !field.IsPrivate
                        && !field.IsRequiredNull() && field.Required)
                    {
                        if (field.FieldID == startDateField)
                        {
                            startFound = true;
                        }
                        else if (field.FieldID == everyField)
                        {
                            everyFound = true;
                        }
                        else if (field.FieldID == untilField)
                        {
                            untilFound = true;
                        }
                    }
                }
                bool found = startFound && everyFound && untilFound;
                if (!found)
                {
                    errorMessage = string.Format(Messages.Validations.TemplateRecurrenceFieldsMissing);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The selected type is read from the form first. The write lock is then held for the whole
        /// modal options dialog.
        /// </summary>
        private void openOptionsDialog()
        {
            DocTypeEnum selectedDocType = TemplateForm.SelectedDocType;
            using (_templateLock.WriteLock())
            {
                OpenDefaultUsersDialog(dsTemplate, selectedDocType, UserID);
            }
        }

        /// <summary>
        /// Fills the options dialog: users first, then values either from the template or from the
        /// user's defaults, then control states for the document type. Values are written back only
        /// on OK and only for an editable template.
        /// </summary>
        public static void OpenDefaultUsersDialog(CTemplateDataset templateDataSet, DocTypeEnum docType, long userID)
        {
            TemplateOptions optionsDialog = new TemplateOptions(templateDataSet);
            InitializeUsersDialog(optionsDialog, templateDataSet, userID, docType);

            // A template that has been changed locally or already exists on the server shows its
            // stored values.
            if (((CTemplateDataset.TemplateRow)templateDataSet.Template.Rows[0]).RowState != DataRowState.Unchanged ||
                templateDataSet.Template[0].TemplateID > 0)
            {
                // Existing template - in both states - NEW (template created not by the user) or UNCHANGED (template created by the user)
                setDefaultTypeValues(optionsDialog, templateDataSet, docType);
            }

            // An untouched new template shows the user's server defaults. The two conditions never
            // both hold; with TemplateID 0 and an Unchanged row, neither holds, and the dialog
            // keeps its own values.
            if (templateDataSet.Template[0].TemplateID < 0 && ((CTemplateDataset.TemplateRow)templateDataSet.Template.Rows[0]).RowState == DataRowState.Unchanged)
            {
                // new template (TemplateID == -1) created by the user - empty values in comboboxes and checkboxes
                setDefaultTypeValues(optionsDialog, userID);
            }


            // Set after the values are loaded, because for other types the attachment control
            // depends on IsCorrespondence, which is known only now.
            if (docType == DocTypeEnum.Meeting)
            {
                optionsDialog.EnableOptionGroup = false;
                optionsDialog.EnableDuration = false;
                optionsDialog.DotAttachments.Enabled = true;
            }
            else if (docType == DocTypeEnum.Task)
            {
                optionsDialog.DotAttachments.Enabled = true;
                optionsDialog.EnableOptionGroup = true;
            }
            else
            {
                optionsDialog.DotAttachments.Enabled = optionsDialog.IsCorrespondence;
                optionsDialog.EnableOptionGroup = true;
            }

            // Users are written before the other values. Cancel, or a template the user may not
            // edit, leaves the dataset as it was.
            if (optionsDialog.ShowDialog() == DialogResult.OK && templateDataSet.Template[0].CanEdit)
            {
                setResolvedUsersFromDialogInDataSet(optionsDialog, templateDataSet, docType);
                saveDefaultTypeValues(optionsDialog, templateDataSet, docType);
            }
        }

        /// <summary>
        /// Prepares the dialog from the template row: To and CC addresses, editability, default and
        /// template attachments, and type-specific attachment settings.
        /// </summary>
        private static void InitializeUsersDialog(TemplateOptions optionsDialog, CTemplateDataset templateDataSet, long userID, DocTypeEnum docType)
        {
            optionsDialog.Resolver = UserResolverAgent.Instance;
            CTemplateDataset.TemplateRow defTaskTemplate = templateDataSet.Template[0];
            CTemplateDataset.PrincipalsDataTable usersTable = templateDataSet.Principals;
            // TaskTo and TaskCC hold comma-separated principal ids that are turned into addresses
            // or names for display.
            optionsDialog.SetToUsers(extractUsersFromIDString(defTaskTemplate.TaskTo, usersTable));
            optionsDialog.SetCCUsers(extractUsersFromIDString(defTaskTemplate.TaskCC, usersTable));
            optionsDialog.EnabledControls = templateDataSet.Template[0].CanEdit;

            optionsDialog.DefaultAttachments.DataBind(userID, templateDataSet);

            // Full life cycle can be switched only while the template is unsaved (negative id).
            optionsDialog.FullLifeCycle = templateDataSet.FullLifeCycle;
            optionsDialog.FullLifeCycleEnabled = templateDataSet.Template[0].TemplateID < 0;

            // Correspondence and recurrence are offered only when full life cycle is off.
            optionsDialog.IsCorrespondenceEnabled = optionsDialog.IsRecurrentEnabled = !optionsDialog.FullLifeCycle;

            optionsDialog.DotAttachments.DataBind(userID, templateDataSet);
            // Only meetings get the template-path validator for their attachment.
            if (docType == DocTypeEnum.Meeting)
            {
                optionsDialog.DotTemplateValidator = AttachmentHelper.ValidateDotTemplatePath;
                optionsDialog.DotAttachments.Enabled = true;
                optionsDialog.DocType = (int)DocTypeEnum.Meeting;
            }
            else if (docType == DocTypeEnum.Task)
            {
                optionsDialog.DotAttachments.Enabled = true;
                optionsDialog.DocType = (int)DocTypeEnum.Task;
            }
            else
            {
                optionsDialog.DotAttachments.Enabled = false;
                optionsDialog.DocType = (int)DocTypeEnum.None;
            }
        }

        /// <summary>
        /// Splits on commas and drops empty entries. Each id is parsed, with surrounding spaces
        /// allowed, and looked up in Principals. The email is preferred, then the name. Example:
        /// "12, 7" with 12 having an email and 7 only a name gives [email, name]. Ids that are not
        /// numbers are skipped silently; ids that are numbers but unknown are logged and skipped.
        /// </summary>
        private static List<string> extractUsersFromIDString(string ids, CTemplateDataset.PrincipalsDataTable users)
        {
            List<string> resultList = new List<string>();
            if (ids == null || ids.Length == 0)
            {
                return resultList;
            }
            foreach (string idAsString in ids.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
            {
                long userID;
                if (long.TryParse(idAsString, out userID))
                {
                    CTemplateDataset.PrincipalsRow user = users.FindByPrincipalID(userID);
                    if (user != null)
                    {
                        resultList.Add(String.IsNullOrEmpty(user.Email) ? user.PrincipalName : user.Email);
                    }
                    else
                    {
                        Log.ClientLog.Error("Failed to set user in default type To\\CC");
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Rebuilds TaskTo and TaskCC from the dialog's resolved users, possibly adding principal
        /// rows.
        /// </summary>
        private static void setResolvedUsersFromDialogInDataSet(TemplateOptions optionsDialog, CTemplateDataset templateDataSet, DocTypeEnum docType)
        {
            templateDataSet.Template[0].TaskTo = String.Empty;
            templateDataSet.Template[0].TaskCC = String.Empty;
            templateDataSet.Template[0].TaskTo = saveResolvedUsersInDataSet(optionsDialog.GetToUsers(), templateDataSet);
            templateDataSet.Template[0].TaskCC = saveResolvedUsersInDataSet(optionsDialog.GetCCUsers(), templateDataSet);
        }

        /// <summary>
        /// Maps each resolved user to a principal id and joins them with ", ". A user whose name is
        /// not in Principals gets a new row with the next negative id. Null or empty lists give "".
        /// Example: an existing id 5 and a new user give "5, -1".
        /// </summary>
        private static string saveResolvedUsersInDataSet(List<IResolvable> list, CTemplateDataset templateDataSet)
        {
            string resultString = "";
            if (list == null)
            {
                return resultString;
            }
            foreach (IResolvable user in list)
            {
                // Apostrophes are passed through FixApostrophes because the name goes into a
                // quoted RowFilter literal.
                string name = EmailValidator.FixApostrophes(user.Name);
                DataView userView = new DataView(templateDataSet.Principals, "PrincipalName = '" + name + "'", "", DataViewRowState.CurrentRows);
                if (userView.Count == 0)
                {
                    CTemplateDataset.PrincipalsRow newPrincipal = templateDataSet.Principals.NewPrincipalsRow();
                    newPrincipal.PrincipalName = user.Name;
                    newPrincipal.PrincipalID = nextNewPrincipalID(templateDataSet.Principals);
                    newPrincipal.Email = user.SMTPAddress;
                    templateDataSet.Principals.AddPrincipalsRow(newPrincipal);
                }

                // The DataView stays live, so a row just added with a matching name shows up here
                // as userView[0].
                resultString += ((CTemplateDataset.PrincipalsRow)userView[0].Row).PrincipalID.ToString() + ", ";
            }
            // Removes the trailing ", " left by the loop.
            resultString = resultString.EndsWith(", ") ? resultString.Substring(0, resultString.Length - 2) : resultString;
            return resultString;
        }

        /// <summary>
        /// Sorts ascending by PrincipalID. Example: lowest -2 gives -3; lowest 3 or an empty table
        /// gives -1.
        /// </summary>
        private static long nextNewPrincipalID(CTemplateDataset.PrincipalsDataTable principalsDataTable)
        {
            DataView dv = new DataView(principalsDataTable, "", "PrincipalID", DataViewRowState.CurrentRows);
            if (dv.Count == 0)
            {
                return -1;
            }
            long lastID = ((CTemplateDataset.PrincipalsRow)dv[0].Row).PrincipalID;
            return lastID < 0 ? lastID - 1 : -1;
        }

        /// <summary>
        /// Copies the stored type settings into the dialog. Nullable columns default to false, an
        /// empty string or 0, so older rows without them still load.
        /// </summary>
        private static void setDefaultTypeValues(TemplateOptions optionsDialog, CTemplateDataset templateDataSet, DocTypeEnum docType)
        {
            optionsDialog.DefSubject = templateDataSet.Template[0].DefaultSubject;
            optionsDialog.DefDescription = templateDataSet.Template[0].DefaultDescription;
            optionsDialog.DefDuration = templateDataSet.Template[0].DefaultDuration;
            optionsDialog.HasDueDate = templateDataSet.Template[0].HasDueDate;
            optionsDialog.AllowReject = templateDataSet.Template[0].AllowReject;
            optionsDialog.AllowSkipPendingApprovals = templateDataSet.Template[0].AllowSkipPendingApproval;
            optionsDialog.AllowForward = templateDataSet.Template[0].AllowForward;
            optionsDialog.AllowModifyCCList = templateDataSet.Template[0].AllowModifyCCList;
            optionsDialog.RequireResponseOnCompleteChecked = ((templateDataSet.Template[0].IsRequireResponseOnCompleteNull()) ? false : templateDataSet.Template[0].RequireResponseOnComplete);
            optionsDialog.IsParentItem = ((templateDataSet.Template[0].IsIsParentItemNull()) ? false : templateDataSet.Template[0].IsParentItem);
            optionsDialog.IsCorrespondence = ((templateDataSet.Template[0].IsIsCorrespondenceNull()) ? false : templateDataSet.Template[0].IsCorrespondence);
            optionsDialog.IsRecurrent = (templateDataSet.Template[0].IsIsRecurrentNull()) ? false : templateDataSet.Template[0].IsRecurrent;
            optionsDialog.RecurrenceRunTime = (templateDataSet.Template[0].IsRecurrenceRunTimeNull()) ? string.Empty : templateDataSet.Template[0].RecurrenceRunTime;
            optionsDialog.RecurrenceDuration = (templateDataSet.Template[0].IsRecurrenceDurationNull()) ? 0 : templateDataSet.Template[0].RecurrenceDuration;
            optionsDialog.RecurrenceSubTypeID = (templateDataSet.Template[0].IsRecurrenceSubTypeIDNull()) ? 0 : templateDataSet.Template[0].RecurrenceSubTypeID;
            
            // An empty AllowModifyDates is used when no JSON is stored.
            AllowModifyDates dates = new AllowModifyDates();
            if (!templateDataSet.Template[0].IsAllowModifyDateJSONNull())
            {
                dates = new AllowModifyDates(templateDataSet.Template[0].AllowModifyDateJSON);
            }
            optionsDialog.AllowModifyDates = dates;
        }

        /// <summary>
        /// Used for an untouched new template: four permissions come from the user's server
        /// defaults, one proxy call each, and the other flags are cleared.
        /// </summary>
        private static void setDefaultTypeValues(TemplateOptions optionsDialog, long userID)
        {
            optionsDialog.AllowReject = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanReject(userID);
            optionsDialog.AllowSkipPendingApprovals = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanClose(userID);
            optionsDialog.AllowForward = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanForward(userID);
            optionsDialog.AllowModifyCCList = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanEditCC(userID);
            optionsDialog.RequireResponseOnCompleteChecked = false;
            optionsDialog.IsParentItem = optionsDialog.IsCorrespondence = false;
        }

        /// <summary>
        /// Writes the dialog back into the Template row, plus the dataset-level full life cycle
        /// flag.
        /// </summary>
        private static void saveDefaultTypeValues(TemplateOptions optionsDialog, CTemplateDataset templateDataSet, DocTypeEnum docType)
        {
            templateDataSet.Template[0].DefaultSubject = optionsDialog.DefSubject;
            // An empty description is stored as null rather than as an empty string.
            templateDataSet.Template[0].DefaultDescription = (optionsDialog.DefDescriptionIsEmpty) ? null : optionsDialog.DefDescription;
            templateDataSet.Template[0].DefaultDuration = optionsDialog.DefDuration;
            templateDataSet.Template[0].HasDueDate = optionsDialog.HasDueDate;
            templateDataSet.Template[0].AllowReject = optionsDialog.AllowReject;
            templateDataSet.Template[0].AllowSkipPendingApproval = optionsDialog.AllowSkipPendingApprovals;
            templateDataSet.Template[0].AllowForward = optionsDialog.AllowForward;
            templateDataSet.Template[0].AllowModifyCCList = optionsDialog.AllowModifyCCList;
            templateDataSet.Template[0].RequireResponseOnComplete = optionsDialog.RequireResponseOnCompleteChecked;
            templateDataSet.Template[0].IsParentItem = optionsDialog.IsParentItem;
            templateDataSet.Template[0].IsCorrespondence = optionsDialog.IsCorrespondence;
            templateDataSet.Template[0].IsRecurrent = optionsDialog.IsRecurrent;
            templateDataSet.Template[0].RecurrenceRunTime = optionsDialog.RecurrenceRunTime;
            templateDataSet.Template[0].RecurrenceDuration = optionsDialog.RecurrenceDuration;
            templateDataSet.Template[0].RecurrenceSubTypeID = optionsDialog.RecurrenceSubTypeID;
            templateDataSet.Template[0].AllowModifyDateJSON = optionsDialog.AllowModifyDates.ToJSON();
            templateDataSet.FullLifeCycle = optionsDialog.FullLifeCycle;
        }

        /// <summary>
        /// The write lock is held for the whole modal dialog. The out flag saying whether to save
        /// is not used here.
        /// </summary>
        private void openPermissionsDialog()
        {
            using (_templateLock.WriteLock())
            {
                bool saveTemplate;
                OpenPermissionsDialog(UserID, dsTemplate, out saveTemplate);
            }
        }

        /// <summary>
        /// Shows template permissions, then on OK replaces TemplateRights with the dialog's table.
        /// The creator's principal row must be present, because its name is read from the first
        /// match.
        /// </summary>
        public static void OpenPermissionsDialog(long userID, CTemplateDataset templateDataSet, out bool saveTemplate)
        {
            var permissionsDialog = new PermissionsDialog();
            TemplatePermissionDialogController dialogController = new TemplatePermissionDialogController(userID, permissionsDialog, templateDataSet);
            permissionsDialog.EnabledControls = templateDataSet.Template[0].CanEdit;

            permissionsDialog.CreatedBy = templateDataSet.Principals.Select("PrincipalID=" + templateDataSet.Template[0].CreatedBy)[0]["PrincipalName"].ToString();
            bool publicForEveryone = false;
            // "Public for everyone" means the All group is a known principal and holds the Use
            // (CanRunEntry) right on the template.
            if (templateDataSet.Principals.Select("PrincipalID=" + Group.AllGroupID).Length > 0 &&
                templateDataSet.TemplateRights.Select("PrincipalID=" + Group.AllGroupID + " AND Right=" + (int)TemplateAccessRightsEnum.CanRunEntry).Length > 0)
            {
                publicForEveryone = true;
            }

            permissionsDialog.PublicForEveryone = publicForEveryone;
            DialogResult dialogResult = dialogController.ShowPermissions();
            // Starts true and becomes false when the dialog is cancelled or the template cannot be
            // edited.
            saveTemplate = true;
            if (dialogResult == DialogResult.OK && templateDataSet.Template[0].CanEdit)
            {
                // The All group always ends up with a rights row. It is added, together with its
                // principal row if needed, before its right is set.
                if ((dialogController.RightTableValues.Select("PrincipalID=" + Group.AllGroupID.ToString())).Length == 0)
                {
                    if (templateDataSet.Principals.Select("PrincipalID=" + Group.AllGroupID.ToString()).Length == 0)
                    {
                        templateDataSet.Principals.AddPrincipalsRow(Group.AllGroupID, 0, String.Empty, (int)PrincipalTypeEnum.GROUP, String.Empty, String.Empty, String.Empty);
                    }
                    dialogController.RightTableValues.Rows.Add(new Object[] { Group.AllGroupID, (int)TemplateAccessRightsEnum.CanEditEntry });
                }

                // The first All-group row gets the Use right (CanRunEntry) when public, otherwise
                // CanEditEntry.
                if (permissionsDialog.PublicForEveryone)
                {
                    dialogController.RightTableValues.Select("PrincipalID=" + Group.AllGroupID.ToString())[0]["Right"] = (int)TemplateAccessRightsEnum.CanRunEntry;
                }
                else
                {
                    dialogController.RightTableValues.Select("PrincipalID=" + Group.AllGroupID.ToString())[0]["Right"] = (int)TemplateAccessRightsEnum.CanEditEntry;
                }

                // Clear followed by Merge makes the dialog's rights the whole rights table.
                templateDataSet.TemplateRights.Clear();
                templateDataSet.TemplateRights.Merge(dialogController.RightTableValues);
            }
            else
            {
                // A cancelled dialog discards its working rights and leaves the template
                // untouched.
                dialogController.RightTableValues.Clear();
                saveTemplate = false;
            }
        }

        /// <summary>
        /// Matches AddToFavorites and RemoveFromFavorites, so either can be passed as a method
        /// group.
        /// </summary>
        private delegate void ToggleFavoriteDelegate(long userID, long templateID);

        /// <summary>
        /// Adds the template to the user's favorites on the server, or removes it. A template
        /// already in the list, or already out of it, is only logged.
        /// </summary>
        internal static void ToggleFavorite(long userID, long templateID, bool isFavorite)
        {
            if (isFavorite)
            {
                ToggleFavoriteTemplate(ClientProxy.Instance.TypesAPI.AddToFavorites, userID, templateID,
                    ServerErrorCodes.ALREADY_IN_LIST, "Template {0} is already a favorite of user {1}.");
            }
            else
            {
                ToggleFavoriteTemplate(ClientProxy.Instance.TypesAPI.RemoveFromFavorites, userID, templateID,
                    ServerErrorCodes.ITEM_NOT_IN_LIST, "Template {0} is not a favorite of user {1}.");
            }
        }

        /// <summary>
        /// Calls the server method. When the failure maps to the expected server error (already in,
        /// or already out of, the list), it is logged as info with the template id first and the
        /// user id second; any other failure is rethrown with its stack intact.
        /// </summary>
        private static void ToggleFavoriteTemplate(ToggleFavoriteDelegate method, long userId, long templateId,
            ServerErrorCodes expectedError, string errorMessageFormat)
        {
            try
            {
                method.Invoke(userId, templateId);
            }
            catch (Exception ex)
            {
                if (MatchServerError(ex, expectedError))
                {
                    Log.GetLog().Info(String.Format(errorMessageFormat, templateId, userId));
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// True only when a LogicException can be extracted and its error code equals the one
        /// given.
        /// </summary>
        private static bool MatchServerError(Exception ex, ServerErrorCodes serverError)
        {
            ServerErrorCodes code;
            return IsServerError(ex, out code) && code == serverError;
        }

        /// <summary>
        /// The out code is UNEXPECTED when no LogicException is found.
        /// </summary>
        private static bool IsServerError(Exception ex, out ServerErrorCodes serverError)
        {
            serverError = ServerErrorCodes.UNEXPECTED;
            LogicException logicException = ExceptionHandler.ExtractLogicException(ex);
            if (logicException != null)
            {
                serverError = logicException.ErrorCode;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends a one-element id array. Any failure is published as an unexpected error and not
        /// rethrown.
        /// </summary>
        internal static void ToggleEnabled(long userID, long templateID, bool enable)
        {
            try
            {
                ClientProxy.Instance.TypesAPI.EnableTemplates(userID, new long[] { templateID }, enable);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.Publish(e, Messages.Errors.UnexpectedError);
            }
        }

        /// <summary>
        /// Both ids must exist in Fields. The rows are found under the read lock and swapped after
        /// it is released. Example: sort indices 3 and 4 become 4 and 3.
        /// </summary>
        private void swapTwoSortIndices(long selectedFieldID, long nonSelectedFieldID)
        {
            CTemplateDataset.FieldsRow upperField;
            CTemplateDataset.FieldsRow lowerField;

            using (_templateLock.ReadLock())
            {
                upperField = dsTemplate.Fields.FindByFieldID(selectedFieldID);
                lowerField = dsTemplate.Fields.FindByFieldID(nonSelectedFieldID);
            }

            int tempSortIndex = upperField.SortIndex;
            upperField.SortIndex = lowerField.SortIndex;
            lowerField.SortIndex = tempSortIndex;
        }

        private DialogResult OpenEditTemplateField(CTemplateDataset.FieldsRow field)
        {
            return OpenEditTemplateField(field, false);
        }

        /// <summary>
        /// Refuses list fields, and lookup fields added from the public list before the template is
        /// saved, returning None. When the form is read-only but lookup values may still be edited,
        /// only editable lookup fields open, in a restricted mode; the others return Cancel. The
        /// field's dialog then opens, and a No answer restores the field.
        /// </summary>
        private DialogResult OpenEditTemplateField(CTemplateDataset.FieldsRow field, bool addExisting)
        {
            bool isLookUp = field.DataType == (int)FieldDataTypeEnum.LOOKUP || field.DataType == (int)FieldDataTypeEnum.MULTILOOKUP;
            if (field.ListID > 0)
            {
                LocalizedMessageBox.Show(Captions.OpenListField, Captions.OpenListFieldTitle);
                return DialogResult.None;
            }
            if (isLookUp && AddedGlobalFields.Contains(field.FieldID))
            {
                LocalizedMessageBox.Show(Captions.OpenExistingLookupFieldBeforeTemplateSaved, Captions.OpenExistingLookupFieldBeforeTemplateSavedTitle);
                return DialogResult.None;
            }
            // The field's own dataset, which is a copy when AddNewTemplateField or
            // DuplicateAndAddTemplateField opens the field, so edits land in that copy.
            CTemplateDataset dsTemplate = (CTemplateDataset)field.Table.DataSet;

            TemplateForm myForm = (TemplateForm)Form;
            bool disableLookup = false;
            // A read-only form combined with the right to edit lookup values is the only way to
            // reach a lookup dialog with lookup editing disabled.
            if (!myForm.CanEdit && myForm.canEditLookupValues)
            {
                if (!isLookUp)
                {
                    LocalizedMessageBox.Show(Captions.OpenNoneLookupFieldWithNoLicense);
                    return DialogResult.Cancel;
                }
                else if (!field.CanEdit)
                {
                    LocalizedMessageBox.Show(Captions.OpenNoneLookupFieldWithNoPermission);
                    return DialogResult.Cancel;
                }
                else
                {
                    disableLookup = true;
                }
            }

            // The template itself must be editable for any dialog to open.
            if (!dsTemplate.Template[0].CanEdit || field == null) return DialogResult.Cancel;

            FieldDialog dlg = null;
            DialogResult hdlgResult;

            // Each data type gets its own dialog, filled from the field row and its properties.
            switch ((FieldDataTypeEnum)field.DataType)
            {
                case FieldDataTypeEnum.TEXT:
                    dlg = new TextualFieldDialog();
                    dlg.SetFieldsRow(field);
                    (dlg as TextualFieldDialog).DefaultValue = (String)getDefaultValueForField(field);
                    (dlg as TextualFieldDialog).IsNumerator = field.IsNumerator;

                    // The numerator settings come from the first Numerators row for this field,
                    // when there is one.
                    if (field.IsNumerator)
                    {
                        var numeratorRows = field.Template.Numerators.Where(numerator => numerator.FieldID == field.FieldID).ToList();
                        if (numeratorRows.Count > 0)
                        {
                            ((TextualFieldDialog)dlg).NumeratorOptions = new NumeratorOptions
                            {
                                FieldID = field.FieldID,
                                CharNum = numeratorRows[0].CharNum,
                                StartIndex = numeratorRows[0].StartIndex,
                                ResetCondition = numeratorRows[0].ResetCondition,
                                LookupID = numeratorRows[0].LookupID
                            };
                        }
                    }
                    break;
                case FieldDataTypeEnum.BOOL:
                    dlg = new BooleanFieldDialog();
                    dlg.SetFieldsRow(field);
                    (dlg as BooleanFieldDialog).DefaultValue = (Boolean)getDefaultValueForField(field);
                    break;
                case FieldDataTypeEnum.DATE:
                    dlg = new DateFieldDialog();
                    dlg.SetFieldsRow(field);
                    (dlg as DateFieldDialog).initLookupValues(field);
                    (dlg as DateFieldDialog).DefaultValue = (Int32)getDefaultValueForField(field);
                    // The date lock lookup id is -1 when absent; a positive id turns on the locked
                    // option.
                    long selectedLookup = getExtraForField(field);
                    (dlg as DateFieldDialog).ShowLocked = (selectedLookup > 0);
                    (dlg as DateFieldDialog).selectedLookup = selectedLookup;
                    break;
                case FieldDataTypeEnum.FLOAT:
                    dlg = new NumericFieldDialog();
                    dlg.SetFieldsRow(field);
                    (dlg as NumericFieldDialog).DefaultValue = (Double)getDefaultValueForField(field);
                    break;
                case FieldDataTypeEnum.LOOKUP:
                    openLookup(UserID, out dlg, field, disableLookup);
                    break;
                case FieldDataTypeEnum.MULTILOOKUP:
                    openLookup(UserID, out dlg, field, disableLookup);
                    break;
                case FieldDataTypeEnum.USER:
                    dlg = new UserFieldDialog();
                    dlg.SetFieldsRow(field);
                    (dlg as UserFieldDialog).IsMultiSelect = field.IsMultiUserField();
                    break;
                default:
                    ExceptionHandler.Instance.Publish(Messages.Errors.UnexpectedError);
                    break;
            }

            // Handlers on this controller validate the dialog on closing and open the permission,
            // influencing and key-value dialogs.
            SetDelegateBar(dlg, UserID);
            dlg.OpenPermissionDialog += dialog_OpenPermissionDialog;
            dlg.OpenInfluencingFieldDialog += dialog_OpenInfluencingField;
            dlg.OpenKeyValueFieldDialog += dialog_OpenKeyValueFieldDialog;
            dlg.FormClosing += dialog_FormClosing;

            // keep array of array of field mapping cells.
            if (dlg.OrgItemArray == null)
                dlg.OrgItemArray = new object[field.ItemArray.Length];
            // Snapshots the field row for IsFieldChanged and for restoring it when the user
            // answers No.
            field.ItemArray.CopyTo(dlg.OrgItemArray, 0);

            // The property snapshot is taken only when the field has a property row; otherwise
            // OrgPropArray keeps its earlier value.
            if (field.GetFieldPropertiesRows().Length != 0)
            {
                if (dlg.OrgPropArray == null)
                    dlg.OrgPropArray = new object[field.GetFieldPropertiesRows()[0].ItemArray.Length];
                field.GetFieldPropertiesRows()[0].ItemArray.CopyTo(dlg.OrgPropArray, 0);
            }

            // Unsaved fields show "---" instead of their negative id.
            dlg.FieldOwnerName = (field.FieldID < 0) ? "---" : field.FieldID.ToString();

            hdlgResult = dlg.ShowDialog();

            // OK and Yes mean the values were written into the row in dialog_FormClosing; No
            // restores the snapshot, and Cancel changes nothing further.
            if (hdlgResult == DialogResult.OK || hdlgResult == DialogResult.Yes)
            {
                Form.Refresh();
            }
            else if (hdlgResult == DialogResult.No)
            {
                // Answering No restores the snapshot; the property row only when the field has one.
                field.ItemArray = dlg.OrgItemArray;
                if (field.GetFieldPropertiesRows().Length != 0)
                {
                    field.GetFieldPropertiesRows()[0].ItemArray = (dlg.OrgPropArray == null) ? field.GetFieldPropertiesRows()[0].ItemArray : dlg.OrgPropArray;
                }
            }
            return hdlgResult;
        }

        private bool IsFieldRecentlyAdded(long fieldID)
        {
            return AddedGlobalFields.Contains(fieldID);
        }

        // closing is done on OK, No(dont save) and Cancel, so we need to treat the settings according to each button
        void dialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The sender must be a FieldDialog.
            try
            {
                FieldDialog myDialog = (FieldDialog)sender;

                // For OK or Yes, the name is required, no similar field may exist, and lookup
                // values must validate. Any failure cancels the close and keeps the dialog open;
                // otherwise the values are written into the dialog's field row.
                if (myDialog.DialogResult == System.Windows.Forms.DialogResult.OK || myDialog.DialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    if (string.IsNullOrEmpty(myDialog.FieldName))
                    {
                        MessagesHandler.Instance.ShowMessage(Messages.Validations.TemplateFieldMissingName);
                        e.Cancel = true;
                        return;
                    }

                    if (HasRepeatedFields(myDialog.FieldRow, myDialog.FieldName, myDialog.FieldUsage))
                    {
                        MessagesHandler.Instance.ShowMessage(String.Format(Messages.Validations.TemplateFieldRepeatedField, myDialog.FieldName));
                        e.Cancel = true;
                        return;
                    }

                    string errorMessage;
                    if (sender is ComboFieldDialog && !ValidateComboFieldDialog((ComboFieldDialog)sender, out errorMessage))
                    {
                        MessagesHandler.Instance.ShowMessage(errorMessage);
                        e.Cancel = true;
                        return;
                    }

                    getValuesFromTheDialog(UserID, myDialog, myDialog.FieldRow);
                }

                // Every result other than OK is compared with the snapshot. When something
                // changed, the user chooses Cancel to keep editing, No to have the caller restore,
                // or Yes to keep the changes.
                if (myDialog.DialogResult != System.Windows.Forms.DialogResult.OK)
                {
                    if (IsFieldChanged(myDialog.OrgItemArray, myDialog.OrgPropArray, myDialog.FieldRow))
                    {
                        switch (LocalizedMessageBox.Show(Messages.Confirmations.SaveChanges, Captions.SelraNia, MessageBoxExButtons.YesNoCancel, MessageBoxIcon.Exclamation))
                        {
                            case DialogResultEx.Cancel:
                                myDialog.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                                e.Cancel = true;
                                return;
                            case DialogResultEx.No:
                                myDialog.DialogResult = System.Windows.Forms.DialogResult.No;
                                break;
                            case DialogResultEx.Yes:
                                Form.Refresh();
                                myDialog.DialogResult = System.Windows.Forms.DialogResult.Yes;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception keeps the dialog open and is handled as an unexpected error.
                e.Cancel = true;
                UIExceptionHandler.HandleException(ex, Messages.Errors.UnexpectedError);
            }
        }

        /// <summary>
        /// Checks the dialog's current lookup rows for the selected parent: at least one row must
        /// exist, none may have empty text, no text may repeat under the same parent, and at least
        /// one must be enabled.
        /// </summary>
        private static bool ValidateComboFieldDialog(ComboFieldDialog dlg, out string errorMessage)
        {
            errorMessage = null;

            // A separate view over the dialog's table with the dialog's own filter, sorted by
            // SortOrder.
            var dv = new DataView(dlg.DataSource.Table, dlg.DataSource.RowFilter, "SortOrder", DataViewRowState.CurrentRows);
            if (dv.Count == 0)
            {
                errorMessage = Messages.Validations.ListFieldMustContainValues;
                return false;
            }

            var enabledValuesCount = 0;
            var uniqueValues = new List<UniqueLookupValue>();
            for (int j = 0; j < dv.Count; j++)
            {
                var lvRow = (CTemplateDataset.LookupValuesRow)dv[j].Row;
                if (MatchParentID(lvRow, dlg.ParentLookupID))
                {
                    var lvRowValue = lvRow.OriginalValue;
                    if (lvRowValue == String.Empty)
                    {
                        errorMessage = Messages.Validations.TemplateLookupValueEmpty;
                        return false;
                    }

                    // The struct compares both members, so "Red" under parent 3 and "Red" under
                    // parent 4 are allowed, while "Red" twice under parent 3 is a duplicate.
                    UniqueLookupValue uhlv = new UniqueLookupValue();
                    uhlv.Value = lvRowValue;
                    if (!lvRow.IsParentLookupIDNull())
                    {
                        uhlv.ParentId = lvRow.ParentLookupID;
                    }
                    if (uniqueValues.Contains(uhlv))
                    {
                        errorMessage = Messages.Validations.DuplicatedLookupValues;
                        return false;
                    }
                    uniqueValues.Add(uhlv);

                    if (lvRow.Enabled)
                    {
                        enabledValuesCount++;
                    }
                }
            }

            // Disabled values still count for the duplicate check but not here; all-disabled
            // values fail.
            if (enabledValuesCount == 0)
            {
                errorMessage = Messages.Validations.NoActiveLookupValues;
                return false;
            }

            return true;
        }

        /// <summary>
        /// A row without a parent matches only when no parent is selected. Otherwise its parent
        /// lookup row's FieldID must equal parentId, and a parent id with no parent row throws.
        /// </summary>
        private static bool MatchParentID(CTemplateDataset.LookupValuesRow lvRow, long? parentId)
        {
            if (lvRow.IsParentLookupIDNull())
            {
                return parentId == null;
            }
            var parentRow = lvRow.GetParentRow();
            if (parentRow == null)
            {
                throw new Exception("Could not find parent lookup value row.");
            }
            return parentId != null && parentId == parentRow.FieldID;
        }

        /// <summary>
        /// Looks for another current field of the same type, name and Enabled value whose usage is
        /// the given one or its paired usage. CREATOR_ONLY pairs with CREATOR_AND_RECIPIENTS, and
        /// every other usage pairs with RECIPIENTS_PRIVATE. The field itself is excluded by
        /// FieldID. It searches the row's own table, which may be a copy.
        /// </summary>
        private bool HasRepeatedFields(CTemplateDataset.FieldsRow fieldsRow, string fieldName, FieldUsageEnum fieldUsage)
        {
            CTemplateDataset.FieldsDataTable fieldsDataTable = (CTemplateDataset.FieldsDataTable)fieldsRow.Table;
            // Apostrophes in the name are doubled so it fits inside the quoted filter literal.
            string filter = String.Format("{0}={1} AND {2}='{3}' AND {4}={5} AND ({6}={7} OR {8}={9})",
                fieldsDataTable.DataTypeColumn.ColumnName, fieldsRow.DataType,
                fieldsDataTable.NameColumn.ColumnName, fieldName.Replace("'", "''"),
                fieldsDataTable.EnabledColumn.ColumnName, fieldsRow.Enabled,
                fieldsDataTable.UsageColumn.ColumnName, (int)fieldUsage,
                fieldsDataTable.UsageColumn.ColumnName, fieldUsage == FieldUsageEnum.CREATOR_ONLY ? (int)FieldUsageEnum.CREATOR_AND_RECIPIENTS : (int)FieldUsageEnum.RECIPIENTS_PRIVATE);

            // Select without a row state argument returns current rows, so deleted fields are not
            // matched.
            CTemplateDataset.FieldsRow[] fieldSimilars = (CTemplateDataset.FieldsRow[])fieldsDataTable.Select(filter);
            if (fieldSimilars.Length > 0)
            {
                foreach (CTemplateDataset.FieldsRow row in fieldSimilars)
                {
                    if (row.FieldID != fieldsRow.FieldID && (row.RowState != DataRowState.Deleted || row.RowState != DataRowState.Detached))
                    {
                        return true;
                    }
                }
            }
            return false;
        }



        /// <summary>
        /// Opens a lookup field's values outside the field editor, with lookup editing disabled. A
        /// fresh settings call checks the update right, and the field must be editable.
        /// </summary>
        public static DialogResult openLookupDialog(CTemplateDataset templateDataSet, CTemplateDataset.FieldsRow field, long userID)
        {
            if (!(ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(userID).CanUpdateType && field.CanEdit))
            {
                LocalizedMessageBox.Show(Captions.OpenNoneLookupFieldWithNoPermission);
                return DialogResult.Cancel;
            }

            FieldDialog dlg = null;
            // The dialog is always created with lookup editing disabled.
            openLookup(userID, out dlg, field, true);
            SetDelegateBar(dlg, userID);

            // keep array of array of field mapping cells.
            if (dlg.OrgItemArray == null)
                dlg.OrgItemArray = new object[field.ItemArray.Length];
            field.ItemArray.CopyTo(dlg.OrgItemArray, 0);

            if (field.GetFieldPropertiesRows().Length != 0)
            {
                if (dlg.OrgPropArray == null)
                    dlg.OrgPropArray = new object[field.GetFieldPropertiesRows()[0].ItemArray.Length];
                field.GetFieldPropertiesRows()[0].ItemArray.CopyTo(dlg.OrgPropArray, 0);
            }

            dlg.FieldOwnerName = (field.FieldID < 0) ? "---" : field.FieldID.ToString();

            // The field must have a property row when the answer is No, because the first one is
            // read.
            DialogResult hresult = dlg.ShowDialog();
            // No restores the snapshot. Any other result copies the dialog's lookup values into
            // the dataset and then drops redundant ones.
            if (hresult == DialogResult.No)
            {
                field.ItemArray = dlg.OrgItemArray;
                if (field.GetFieldPropertiesRows()[0].ItemArray != null)
                {
                    field.GetFieldPropertiesRows()[0].ItemArray = (dlg.OrgPropArray == null) ?
                                                                            field.GetFieldPropertiesRows()[0].ItemArray : dlg.OrgPropArray;
                    return hresult;
                }
            }
            else
            {
                copyLookupValuesToDataSet(dlg as ComboFieldDialog, field);
                field.Template.LookupValues.RemoveRedundantLookupValues();
            }

            return hresult;
        }

        private static void openLookup(long userId, out FieldDialog dialog, CTemplateDataset.FieldsRow field,
            bool disableLookup)
        {
            CTemplateDataset dsTemplate = (CTemplateDataset)field.Table.DataSet;
            // The dialog works on a copied view of the lookup values. LoadLookupValues is passed
            // as the dialog's loader delegate.
            dialog = new ComboFieldDialog(field.DataType == (int)FieldDataTypeEnum.MULTILOOKUP, disableLookup);
            (dialog as ComboFieldDialog).LoadLookupValuesMethod = LoadLookupValues;
            (dialog as ComboFieldDialog).UserID = userId;
            dialog.SetFieldsRow(field);
            dialog.Bind(rebindLookupValues(dsTemplate, field.FieldID));
            // After deleting a lookup field - the Is Influencing values were 'remembered' because they reside in new table 'FieldsDefaults' that was created
            // whithout checking if the deleted field is delete - in the broker service.
            if (dsTemplate.Tables["FieldsDefaults"] != null)
            {
                (dialog as ComboFieldDialog).IsInfluencing = field.IsInfluencing;
            }
            (dialog as ComboFieldDialog).IsKeyValue = !field.IsFormatNull() && !string.IsNullOrEmpty(field.Format);

            // When the sort property holds text that is not a boolean, alphabetical sorting is
            // assumed. With no property at all, the dialog keeps its own setting.
            foreach (CTemplateDataset.FieldPropertiesRow fp in field.GetFieldPropertiesRows())
            {
                if (fp.Key.Equals(SORT_ALPHA_PROP_NAME))
                {
                    bool SortAlphabetically;
                    if (!Boolean.TryParse(fp.Value, out SortAlphabetically))
                    {
                        SortAlphabetically = true;
                    }
                    (dialog as ComboFieldDialog).SortAllValuesAlphaBetically = SortAlphabetically;
                }
            }
        }

        /// <summary>
        /// Returns the lookup values assotiated to the field id given. Lookup values
        /// are ordered by their sort order.
        /// </summary>
        /// <param name="dsTemplate"></param>
        /// <param name="fieldID"></param>
        /// <returns></returns>
        public static DataView rebindLookupValues(CTemplateDataset dsTemplate, long fieldID)
        {
            // The values are copied and their changes accepted, so dialog edits stay apart from
            // the template. Rows deleted in the template vanish, and Added rows become Unchanged.
            // copyLookupValuesToDataSet relies on this: edited rows become Modified and rows
            // created in the dialog are Added.
            DataTable t = (DataTable)((CTemplateDataset.LookupValuesDataTable)dsTemplate.LookupValues.Copy());
            t.AcceptChanges();

            string filter = dsTemplate.LookupValues.FieldIDColumn.ColumnName + " = " + fieldID;
            string sort = dsTemplate.LookupValues.SortOrderColumn.ColumnName;

            return new DataView(t, filter, sort, DataViewRowState.CurrentRows);
        }

        ///<summary>
        /// Load lookup values according to the specified parameters
        ///</summary>
        protected static SelraNia.Common.DataSets.LookupValueDataSet LoadLookupValues(long userId,
            CTemplateDataset.FieldsRow field)
        {
            try
            {
                //"-1" required in order to get all fixed lookup values.
                return ClientProxy.Instance.LookupValueAPI.GetLookupValuesByParent(userId, field.FieldID, -1);
            }
            catch (Exception ex)
            {
                var msg = String.Format("Error while trying to get lookup values for field {0} {1}", field.FieldID,
                    field.Name);
                Log.GetLog().Error(msg, ex);
            }
            // Reached only after a failure has been logged; the caller gets null.
            return null;
        }

        /// <summary>
        /// On OK, the FieldRights of the row's own dataset, possibly a copy, are replaced by the
        /// dialog's rights.
        /// </summary>
        private void dialog_OpenPermissionDialog(object sender, DataRowEventArgs e)
        {
            PermissionsDialog permissionDialog = new PermissionsDialog();
            FieldPermissionDialogController specFieldDialogController = new FieldPermissionDialogController(UserID, permissionDialog, (CTemplateDataset.FieldsRow)e.Row);
            if (specFieldDialogController.ShowPermissions() == DialogResult.OK)
            {
                ((CTemplateDataset)e.Row.Table.DataSet).FieldRights.Clear();
                ((CTemplateDataset)e.Row.Table.DataSet).FieldRights.Merge(specFieldDialogController.RightTableValues);
            }
        }

        /// <summary>
        /// Validates the dialog's current values much like ValidateComboFieldDialog, collecting
        /// enabled values as (LookupID, OriginalValue) pairs. It opens the influencing dialog only
        /// when there is no error and at least one value is enabled; each problem is reported in a
        /// message box instead of blocking a close.
        /// </summary>
        private void dialog_OpenInfluencingField(object sender, DataRowEventArgs e)
        {
            ComboFieldDialog dialog = (ComboFieldDialog)sender;
            bool hasErrors = false;
            var dv = new DataView(dialog.DataSource.Table, dialog.DataSource.RowFilter, "SortOrder", DataViewRowState.CurrentRows);

            if (dv.Count == 0)
            {
                LocalizedMessageBox.Show(Messages.Validations.ListFieldMustContainValues);
                return;
            }

            var allValues = new List<KeyValuePair<long, string>>();
            for (var j = 0; j < dv.Count; j++)
            {
                var lvRow = (CTemplateDataset.LookupValuesRow)dv[j].Row;
                if (MatchParentID(lvRow, dialog.ParentLookupID))
                {
                    if (lvRow.OriginalValue == String.Empty)
                    {
                        LocalizedMessageBox.Show(Messages.Validations.TemplateLookupValueEmpty);
                        hasErrors = true;
                        break;
                    }

                    // Pairs include the id, so only a repeated id with the same text counts as a
                    // duplicate, and only enabled values are checked against.
                    var uhlv = new KeyValuePair<long, string>(lvRow.LookupID, lvRow.OriginalValue);
                    if (allValues.Contains(uhlv))
                    {
                        LocalizedMessageBox.Show(Messages.Validations.DuplicatedLookupValues);
                        hasErrors = true;
                        break;
                    }
                    if (lvRow.Enabled)
                    {
                        allValues.Add(uhlv);
                    }
                }
            }

            if (allValues.Count == 0)
            {
                LocalizedMessageBox.Show(Messages.Validations.NoActiveLookupValues);
                hasErrors = true;
            }

            if (!hasErrors)
            {
                InfluencingFieldDialogController controller = new InfluencingFieldDialogController(UserID,
                    new InfluencingFieldDialog(), (CTemplateDataset.FieldsRow)e.Row, allValues);
                controller.ShowDialog();
            }
        }

        /// <summary>
        /// Unlike the influencing handler, it first writes the dialog's values into the field row,
        /// so the key-value dialog sees the current lookup values. Pairs use Value rather than
        /// OriginalValue.
        /// </summary>
        private void dialog_OpenKeyValueFieldDialog(object sender, DataRowEventArgs e)
        {
            ComboFieldDialog dialog = (ComboFieldDialog)sender;
            bool hasErrors = false;
            getValuesFromTheDialog(UserID, dialog, dialog.FieldRow);
            var dv = new DataView(dialog.DataSource.Table, dialog.DataSource.RowFilter, "SortOrder", DataViewRowState.CurrentRows);

            if (dv.Count == 0)
            {
                LocalizedMessageBox.Show(Messages.Validations.ListFieldMustContainValues);
                return;
            }

            var allValues = new List<KeyValuePair<long, string>>();
            for (var j = 0; j < dv.Count; j++)
            {
                var lvRow = (CTemplateDataset.LookupValuesRow)dv[j].Row;
                if (MatchParentID(lvRow, dialog.ParentLookupID))
                {
                    if (lvRow.OriginalValue == String.Empty)
                    {
                        LocalizedMessageBox.Show(Messages.Validations.TemplateLookupValueEmpty);
                        hasErrors = true;
                        break;
                    }

                    var uhlv = new KeyValuePair<long, string>(lvRow.LookupID, lvRow.Value);
                    if (allValues.Contains(uhlv))
                    {
                        LocalizedMessageBox.Show(Messages.Validations.DuplicatedLookupValues);
                        hasErrors = true;
                        break;
                    }

                    if (lvRow.Enabled)
                    {
                        allValues.Add(uhlv);
                    }
                }
            }

            if (allValues.Count == 0)
            {
                LocalizedMessageBox.Show(Messages.Validations.NoActiveLookupValues);
                hasErrors = true;
            }

            if (!hasErrors)
            {
                KeyValueFieldDialogController controller = new KeyValueFieldDialogController(UserID,
                    new KeyValueFieldDialog(), (CTemplateDataset.FieldsRow)e.Row, allValues);
                // The key-value dialog is owned by the lookup dialog that opened it.
                controller.ShowDialog(dialog);
            }
        }

        /// <summary>
        /// Basic attributes are written first, then the type-specific values and properties.
        /// </summary>
        private static void getValuesFromTheDialog(long userID, FieldDialog dialog, CTemplateDataset.FieldsRow field)
        {
            // put values in the field
            setFieldRowBasicData(userID, dialog, field);
            setLookupValues(dialog, field);
        }

        /// <summary>
        /// Copies name, description, visibility, parent lookup and usage from the dialog. The owner
        /// becomes this user only when the field was private before this call; for example, a
        /// private field made global gets the current user as owner.
        /// </summary>
        private static void setFieldRowBasicData(long userID, FieldDialog dialog, CTemplateDataset.FieldsRow field)
        {
            field.Name = dialog.FieldName;
            field.Description = dialog.FieldDescription;
            if (field.IsPrivate)
                field.OwnerID = userID;
            field.IsPrivate = !dialog.IsGlobal;
            long? parentlookupID = dialog.ParentLookupID;
            if (parentlookupID != null)
            {
                field.LookupParentID = (long)parentlookupID;
            }
            else
            {
                field.SetLookupParentIDNull();
            }
            // Creator fields get CREATOR_AND_RECIPIENTS or CREATOR_ONLY depending on whether
            // recipients may edit; every other field becomes RECIPIENTS_PUBLIC.
            if (dialog.IsCreatorField)
            {
                field.Usage = dialog.CanRecipientToEdit ? (int)FieldUsageEnum.CREATOR_AND_RECIPIENTS : (int)FieldUsageEnum.CREATOR_ONLY;
                // Receiver fields never change IsKey.
                field.IsKey = dialog.IsKeyField;
            }
            else
            {
                field.Usage = (int)FieldUsageEnum.RECIPIENTS_PUBLIC;
            }
        }

        /// <summary>
        /// Simple types store their default as a field property, and dates also store their lock
        /// lookup. Lookup types copy their values into the template and drop redundant ones. Any
        /// other type is published as an unexpected error.
        /// </summary>
        private static void setLookupValues(FieldDialog dialog, CTemplateDataset.FieldsRow field)
        {
            if ((field.DataType == (int)FieldDataTypeEnum.TEXT) ||
                (field.DataType == (int)FieldDataTypeEnum.BOOL) ||
                (field.DataType == (int)FieldDataTypeEnum.DATE) ||
                (field.DataType == (int)FieldDataTypeEnum.FLOAT) ||
                (field.DataType == (int)FieldDataTypeEnum.USER))
            {
                setDefaultValueInField(dialog, field);
                if (field.DataType == (int)FieldDataTypeEnum.DATE)
                    setExtraInField(dialog, field);
            }
            else if (field.DataType == (int)FieldDataTypeEnum.LOOKUP ||
                     field.DataType == (int)FieldDataTypeEnum.MULTILOOKUP)
            {
                copyLookupValuesToDataSet(dialog as ComboFieldDialog, field);
                field.Template.LookupValues.RemoveRedundantLookupValues();
            }
            else
            {
                ExceptionHandler.Instance.Publish(Messages.Errors.UnexpectedError);
            }
        }

        /// <summary>
        /// Walks the dialog's current rows in SortOrder, or by OriginalValue when sorted
        /// alphabetically. Each row is added to or updated in the template's LookupValues, and kept
        /// rows are renumbered 1, 2, 3 and so on. Rows deleted in the dialog are not in the view,
        /// so this method never deletes local rows.
        /// </summary>
        private static void copyLookupValuesToDataSet(ComboFieldDialog dialog, CTemplateDataset.FieldsRow field)
        {
            CTemplateDataset.LookupValuesDataTable dsLookups = field.Template.LookupValues;

            DataView dv = new DataView(dialog.DataSource.Table, dialog.DataSource.RowFilter, "SortOrder",
                DataViewRowState.CurrentRows);

            // Enables the selection of parent lookup values of a given field.
            var getParentValues = dialog.IsParentFieldSet;
            long? parentFieldID;
            CTemplateDataset.LookupValuesRow[] parentValues = null;
            // With a parent field selected, only rows whose parent lookup id is among that parent
            // field's values are kept; rows without a parent are skipped.
            if (getParentValues)
            {
                parentFieldID = dialog.GetSelectedParentID();
                if (parentFieldID != null)
                {
                    parentValues = field.Template.GetLookupValuesByFieldId((long)parentFieldID);
                }
            }

            // The sort property is saved before the loop, so it is stored even when no value
            // changes.
            SaveSortOrderProperty(dialog.SortAllValuesAlphaBetically, field, dsLookups.FieldIDColumn.ColumnName);
            if (dialog.SortAllValuesAlphaBetically)
            {
                dv.Sort = "OriginalValue";
            }
            var sortOrder = 1;
            foreach (DataRowView drv in dv)
            {
                CTemplateDataset.LookupValuesRow lookupResultRow
                    = drv.Row as CTemplateDataset.LookupValuesRow;

                if (getParentValues)
                {
                    bool lookupValueFound = false;
                    foreach (CTemplateDataset.LookupValuesRow row in parentValues)
                    {
                        if (!lookupResultRow.IsParentLookupIDNull() && row.LookupID == lookupResultRow.ParentLookupID)
                        {
                            lookupValueFound = true;
                        }
                    }

                    if (!lookupValueFound)
                    {
                        continue;
                    }
                }

                // Rows are matched by LookupID, so placeholder negative ids from the dialog are
                // kept as they are.
                CTemplateDataset.LookupValuesRow localValueRow = dsLookups.FindByLookupID(lookupResultRow.LookupID);

                if (localValueRow == null)
                {
                    localValueRow = dsLookups.NewLookupValuesRow();
                    localValueRow.LookupID = lookupResultRow.LookupID;
                    localValueRow.FieldID = lookupResultRow.FieldID;
                    localValueRow.Enabled = lookupResultRow.Enabled;
                    localValueRow.Lock = (lookupResultRow.IsLockNull()) ? false : lookupResultRow.Lock;
                    localValueRow.IsDefault = lookupResultRow.IsDefault;
                    localValueRow.Value = lookupResultRow.IsValueNull()
                        ? lookupResultRow.OriginalValue.Trim()
                        : lookupResultRow.Value.Trim();
                    localValueRow.OriginalValue = lookupResultRow.OriginalValue.Trim();
                    localValueRow.SortOrder = sortOrder;
                    sortOrder++;
                    localValueRow.ExternalKey = lookupResultRow.ExternalKey;

                    if (!lookupResultRow.IsParentLookupIDNull())
                    {
                        localValueRow.ParentLookupID = lookupResultRow.ParentLookupID;
                    }

                    dsLookups.AddLookupValuesRow(localValueRow);
                    // Marks the dialog's row as saved, so a second copy from the same dialog finds
                    // the local row and updates it instead of adding it again.
                    lookupResultRow.AcceptChanges();
                }
                else if (lookupResultRow.RowState == DataRowState.Modified || lookupResultRow.RowState == DataRowState.Unchanged)
                {
                    // SortOrder is assigned only to kept rows, so skipped rows leave no gaps.
                    localValueRow.SortOrder = sortOrder;
                    sortOrder++;
                    localValueRow.Enabled = lookupResultRow.Enabled;
                    localValueRow.Lock = (lookupResultRow.IsLockNull()) ? false : lookupResultRow.Lock;
                    localValueRow.IsDefault = lookupResultRow.IsDefault;
                    localValueRow.Value = lookupResultRow.IsValueNull() ? lookupResultRow.OriginalValue.Trim() : lookupResultRow.Value.Trim();
                    localValueRow.OriginalValue = lookupResultRow.OriginalValue.Trim();
                }
                else
                {
                    // A dialog row in any other state whose id already exists locally is treated
                    // as an error.
                    throw new Exception("A BIG WHOOPSIE!!!");
                }
            }
        }

        /// <summary>
        /// Stores "True" or "False" under the sort key for this field. The first matching property
        /// row is updated, or a new row is added.
        /// </summary>
        private static void SaveSortOrderProperty(bool sortAlpha, CTemplateDataset.FieldsRow field, string fieldIdColumnName)
        {
            string propFilter = fieldIdColumnName + " = "
                + field.FieldID.ToString()
                + " and " + field.Template.FieldProperties.KeyColumn.ColumnName + " = 'lookup_field.sort_field_alphabetically'";

            CTemplateDataset.FieldPropertiesRow[] propertyRow = (CTemplateDataset.FieldPropertiesRow[])field.Template.FieldProperties.Select(propFilter);
            if (propertyRow.Length != 0)
            {
                propertyRow[0].Value = sortAlpha.ToString();
            }
            else
            {
                field.Template.FieldProperties.AddFieldPropertiesRow(field, SORT_ALPHA_PROP_NAME, sortAlpha.ToString());
            }
        }

        /// <summary>
        /// Writes one property per simple type: a text default and numerator settings, a date
        /// offset from today, a numeric default, a boolean as "1" or "0", or the user field's
        /// multi-select flag as "1" or "0". An existing row is written only when the value differs,
        /// so an unchanged value does not mark it Modified.
        /// </summary>
        private static void setDefaultValueInField(FieldDialog dialog, CTemplateDataset.FieldsRow field)
        {
            String key = "";
            String value = "";

            switch (field.DataType)
            {
                case (int)FieldDataTypeEnum.TEXT:
                    key = "AB_Text.AB_Text_DefaultValue";
                    value = (dialog as TextualFieldDialog).DefaultValue;
                    field.IsNumerator = (dialog as TextualFieldDialog).IsNumerator;
                    // A numerator field is always read-only. Its settings update the first
                    // Numerators row for the field, or add one.
                    if (field.IsNumerator)
                    {
                        field.IsReadOnly = true;
                        if ((dialog as TextualFieldDialog).NumeratorOptions != null)
                        {
                            NumeratorOptions numeratorOptions = (dialog as TextualFieldDialog).NumeratorOptions;

                            var numeratorRows = field.Template.Numerators.Where(numerator => numerator.FieldID == field.FieldID).ToList();
                            if (numeratorRows.Count > 0)
                            {
                                numeratorRows[0].CharNum = numeratorOptions.CharNum;
                                numeratorRows[0].FieldID = numeratorOptions.FieldID;
                                numeratorRows[0].StartIndex = numeratorOptions.StartIndex;
                                numeratorRows[0].ResetCondition = numeratorOptions.ResetCondition;
                                numeratorRows[0].LookupID = numeratorOptions.LookupID;
                            }
                            else
                            {
                                field.Template.Numerators.AddNumeratorsRow(numeratorOptions.FieldID,
                                                                                numeratorOptions.CharNum,
                                                                                numeratorOptions.StartIndex,
                                                                                numeratorOptions.ResetCondition,
                                                                                numeratorOptions.LookupID);
                            }
                        }
                    }
                    else
                    {
                        // Turning the numerator off makes the field editable again and removes the
                        // field's first numerator row.
                        field.IsReadOnly = false;
                        var numeratorRows = field.Template.Numerators.Where(numerator => numerator.FieldID == field.FieldID).ToList();
                        if(numeratorRows.Count > 0)
                        {
                            field.Template.Numerators.RemoveNumeratorsRow(numeratorRows[0]);
                        }
                    }
                    break;
                case (int)FieldDataTypeEnum.DATE:
                    key = "AB_Date.AB_Date_DefaultValue";
                    // int.MinValue means no date default and is stored as "". Otherwise, with the
                    // caption "Today", offset 3 gives "Today+3", -2 gives "Today-2" and 0 gives
                    // "Today".
                    if ((dialog as DateFieldDialog).DefaultValue == int.MinValue)
                    {
                        value = "";
                    }
                    else
                    {
                        value = Captions.Today;
                        int daysOffset = (dialog as DateFieldDialog).DefaultValue;
                        if (daysOffset != 0)
                        {
                            value += (daysOffset > 0) ? "+" : "";
                            value += daysOffset.ToString();
                        }
                    }
                    break;
                case (int)FieldDataTypeEnum.FLOAT:
                    key = "AB_Numeric.AB_Numeric_DefaultValue";
                    if (!(dialog as NumericFieldDialog).IsNull)
                        value = (dialog as NumericFieldDialog).DefaultValue.ToString();
                    else
                        value = "";
                    break;
                case (int)FieldDataTypeEnum.BOOL:
                    key = "AB_Bool.AB_Bool_DefaultValue";
                    value = (dialog as BooleanFieldDialog).DefaultValue ? "1" : "0";
                    break;
                case (int)FieldDataTypeEnum.USER:
                    key = "AB_User.IsMultiSelect";
                    value = (dialog as UserFieldDialog).IsMultiSelect ? "1" : "0";
                    break;
            }

            CTemplateDataset.FieldPropertiesRow fp = ((CTemplateDataset)field.Table.DataSet).FieldProperties.FindByFieldIDKey(field.FieldID, key);

            if (fp != null)
            {
                if (fp.Value != value)
                {
                    fp.Value = value;
                }
            }
            else
            {
                // When the field has no such property yet, a new row is added.
                fp = ((CTemplateDataset)field.Table.DataSet).FieldProperties.NewFieldPropertiesRow();
                fp.FieldID = field.FieldID;
                fp.Key = key;
                fp.Value = value;

                ((CTemplateDataset)field.Table.DataSet).FieldProperties.AddFieldPropertiesRow(fp);
            }
        }

        /// <summary>
        /// Stores a date field's selected lock lookup id as text; getExtraForField reads it back.
        /// </summary>
        private static void setExtraInField(FieldDialog dialog, CTemplateDataset.FieldsRow field)
        {
            String key = "";
            String value = "";

            switch (field.DataType)
            {
                case (int)FieldDataTypeEnum.DATE:
                    key = "AB_Date.AB_Date_Locked";
                    value = (dialog as DateFieldDialog).selectedLookup.ToString();
                    break;
            }

            CTemplateDataset.FieldPropertiesRow fp = ((CTemplateDataset)field.Table.DataSet).FieldProperties.FindByFieldIDKey(field.FieldID, key);

            if (fp != null)
            {
                if (fp.Value != value)
                {
                    fp.Value = value;
                }
            }
            else
            {
                fp = ((CTemplateDataset)field.Table.DataSet).FieldProperties.NewFieldPropertiesRow();
                fp.FieldID = field.FieldID;
                fp.Key = key;
                fp.Value = value;

                ((CTemplateDataset)field.Table.DataSet).FieldProperties.AddFieldPropertiesRow(fp);
            }
        }

        private void DeleteTemplateField(CTemplateDataset.FieldsRow fieldsRow)
        {
            // Only unsaved fields (id 0 or less) and public fields added this session are deleted;
            // any other field is left alone without a message.
            if (fieldsRow.FieldID <= 0 || AddedGlobalFields.Contains(fieldsRow.FieldID))
            {
                TemplateForm.SetGlobalFieldClean(fieldsRow.FieldID);
                // Deleting a row still in the Added state removes it from the table, so nothing is
                // sent for it.
                fieldsRow.Delete();
            }
        }

        /// <summary>
        /// Works on a copy of the template, so a cancelled dialog leaves dsTemplate untouched.
        /// </summary>
        private void AddNewTemplateField(FieldDataTypeEnum fieldDataTypeEnum, FieldUsageEnum fieldUsageEnum)
        {
            ((TemplateForm)Form).UpdateGridData();

            // The grid's pending edits are pushed into the dataset first, so the copy includes
            // them.
            CTemplateDataset copyDS;
            CTemplateDataset.FieldsRow field;
            DialogResult result;

            using (_templateLock.ReadLock())
            {
                copyDS = dsTemplate.Copy() as CTemplateDataset;
            }
            // After AcceptChanges every copied row is Unchanged. The only Added rows are then
            // those created for the new field and its properties, values and numerators.
            copyDS.AcceptChanges();

            field = createNewTemplateField(copyDS, fieldDataTypeEnum, fieldUsageEnum);

            result = OpenEditTemplateField(field);
            if (result == DialogResult.OK || result == DialogResult.Yes)
            {
                // Only the new rows are merged back into dsTemplate.
                copyDS = copyDS.GetChanges(DataRowState.Added) as CTemplateDataset;
                using (_templateLock.WriteLock())
                {
                    dsTemplate.Merge(copyDS);
                }
                Form.Refresh();
            }
        }

        /// <summary>
        /// The id and sort index are computed from the live dsTemplate rather than the copy. The
        /// new field is private, enabled, optional, and created and owned by the current user.
        /// </summary>
        private CTemplateDataset.FieldsRow createNewTemplateField(CTemplateDataset copyDS, FieldDataTypeEnum fieldDataTypeEnum, FieldUsageEnum fieldUsageEnum)
        {
            CTemplateDataset.FieldsRow field = copyDS.Fields.NewFieldsRow();
            field.DataType = (int)fieldDataTypeEnum;
            field.Usage = (int)fieldUsageEnum;
            using (_templateLock.ReadLock())
            {
                field.SortIndex = getNextPositiveSortIndex(dsTemplate.Fields);
                field.FieldID = getNextNegativeFieldID(dsTemplate.Fields);
            }
            field.Enabled = true;
            field.IsPrivate = true;
            field.Required = false;
            field.CreatedOn = DateTime.Now;
            field.CreatedBy = UserID;
            field.CanUpdateList = true;
            field.CanEdit = true;
            field.CanUse = true;
            field.OwnerID = UserID;
            field.IsKey = false;
            field.IsInfluencing = false;
            field.IsReadOnly = false;
            field.IsNumerator = false;
            copyDS.Fields.AddFieldsRow(field);

            return field;
        }

        /// <summary>
        /// Duplicates a field in a copy of the template and merges the new rows only when the
        /// dialog accepts them.
        /// </summary>
        private void DuplicateAndAddTemplateField(CTemplateDataset.FieldsRow fieldsRow)
        {
            CTemplateDataset copyDS;
            CTemplateDataset.FieldsRow field;

            using (_templateLock.ReadLock())
            {
                copyDS = dsTemplate.Copy() as CTemplateDataset;
            }

            copyDS.AcceptChanges();

            field = duplicateTemplateField(UserID, copyDS, copyDS.Fields.FindByFieldID(fieldsRow.FieldID));

            // OK, or Yes to the save prompt, merges the duplicate, as in AddNewTemplateField.
            DialogResult result = OpenEditTemplateField(field);
            if (result == DialogResult.OK || result == DialogResult.Yes)
            {
                copyDS = copyDS.GetChanges(DataRowState.Added) as CTemplateDataset;
                using (_templateLock.WriteLock())
                {
                    dsTemplate.Merge(copyDS);
                }
                Form.Refresh();
            }
        }

        /// <summary>
        /// Copies the field's attributes to a new row with a fresh negative id and the next sort
        /// index, both computed from the copy, and copies its properties. For lookup fields it also
        /// copies the parent link and every value. The creator and owner become the current user.
        /// </summary>
        private static CTemplateDataset.FieldsRow duplicateTemplateField(long userID, CTemplateDataset copyDS, CTemplateDataset.FieldsRow oldFieldRow)
        {
            CTemplateDataset.FieldsRow field = copyDS.Fields.NewFieldsRow();
            field.Name = oldFieldRow.Name;
            field.Description = oldFieldRow.Description;
            field.DataType = oldFieldRow.DataType;
            field.Usage = oldFieldRow.Usage;
            field.SortIndex = getNextPositiveSortIndex(copyDS.Fields);
            field.FieldID = getNextNegativeFieldID(copyDS.Fields);
            field.Enabled = oldFieldRow.Enabled;
            field.IsPrivate = oldFieldRow.IsPrivate;
            field.Required = oldFieldRow.Required;
            field.CreatedOn = DateTime.Now;
            field.CreatedBy = userID;
            field.CanUpdateList = oldFieldRow.CanUpdateList;
            field.CanEdit = oldFieldRow.CanEdit;
            field.CanUse = oldFieldRow.CanUse;
            field.IsKey = oldFieldRow.IsKey;
            field.IsReadOnly = oldFieldRow.IsReadOnly;
            field.IsNumerator = oldFieldRow.IsNumerator;
            field.OwnerID = userID;
            copyDS.Fields.AddFieldsRow(field);

            // The new rows carry the new FieldID, so they never enter the view being enumerated.
            foreach (DataRowView drv in new DataView(copyDS.FieldProperties, "FieldID = " + oldFieldRow.FieldID, "", DataViewRowState.CurrentRows))
            {
                CTemplateDataset.FieldPropertiesRow newRow = copyDS.FieldProperties.NewFieldPropertiesRow();
                newRow.FieldID = field.FieldID;
                newRow.Key = ((CTemplateDataset.FieldPropertiesRow)drv.Row).Key;
                newRow.Value = ((CTemplateDataset.FieldPropertiesRow)drv.Row).Value;
                copyDS.FieldProperties.AddFieldPropertiesRow(newRow);
            }

            if (oldFieldRow.DataType == (int)FieldDataTypeEnum.LOOKUP ||
                oldFieldRow.DataType == (int)FieldDataTypeEnum.MULTILOOKUP)
            {
                // Copy parent relationship
                if (!oldFieldRow.IsLookupParentIDNull())
                {
                    field.LookupParentID = oldFieldRow.LookupParentID;
                }

                foreach (DataRowView drv in new DataView(copyDS.LookupValues, "FieldID = " + oldFieldRow.FieldID, "", DataViewRowState.CurrentRows))
                {
                    CTemplateDataset.LookupValuesRow newRow = copyDS.LookupValues.NewLookupValuesRow();
                    CTemplateDataset.LookupValuesRow oldRow = drv.Row as CTemplateDataset.LookupValuesRow;
                    newRow.FieldID = field.FieldID;
                    // Each new value gets the next lower id after the previous one was added.
                    // Example: existing ids 5 and 6 give -1, then -2.
                    newRow.LookupID = getNextLowestLookupID(copyDS.LookupValues);
                    if (!oldRow.IsParentLookupIDNull())
                    {
                        newRow.ParentLookupID = oldRow.ParentLookupID;
                    }
                    if (!oldRow.IsExternalKeyNull())
                    {
                        newRow.ExternalKey = oldRow.ExternalKey;
                    }
                    if (!oldRow.IsSortOrderNull())
                    {
                        newRow.SortOrder = oldRow.SortOrder;
                    }
                    if (!oldRow.IsValueNull())
                    {
                        newRow.Value = oldRow.Value;
                    }
                    if (!oldRow.IsIsDefaultNull())
                    {
                        newRow.IsDefault = oldRow.IsDefault;
                    }
                    if (!oldRow.IsEnabledNull())
                    {
                        newRow.Enabled = oldRow.Enabled;
                    }
                    if (!oldRow.IsLockNull())
                    {
                        newRow.Lock = oldRow.Lock;
                    }
                    copyDS.LookupValues.AddLookupValuesRow(newRow);
                }
            }

            return field;
        }

        // Add Existing behaviour
        private void AddExistingPublicTemplateField(long userID)
        {
            // The CanEdit flag is read under the read lock; users who may not edit the template
            // get an insufficient privileges message.
            bool dsTemplateCanEdit;
            using (_templateLock.ReadLock())
            {
                dsTemplateCanEdit = dsTemplate.Template[0].CanEdit;
            }
            if (dsTemplateCanEdit)
            {
                // Public fields come from the server together with their rights and the owner's
                // details.
                SelraNia.Common.DataSets.FieldDataSet myFieldDataset = ClientProxy.Instance.TypesAPI.GetPublicFields(UserID);

                PublicTemplateFields addExisting = new PublicTemplateFields();
                // Fields already in the template are offered as unavailable.
                addExisting.UnavailableFields = getAllCurrentTemplatesFieldIDs(dsTemplate);
                addExisting.Bind(myFieldDataset);
                addExisting.ShowDialog();

                if (addExisting.DialogResult == DialogResult.OK)
                {
                    List<long> selectedFields = addExisting.GetSelectedFields();

                    // Update templateRights to dirty - the fields rights came from the logic's "ClientProxy.Instance.TypesAPI.GetPublicFields" that is
                    // out of a pending transaction - and if another transaction is pending, then  ClientProxy.Instance.TypesAPI.GetPublicFields return null.
                    foreach (long id in selectedFields)
                    {
                        TemplateForm.SetGlobalFieldDirty(id);
                    }

                    // All selected fields get one usage: CREATOR_ONLY for creator fields,
                    // otherwise RECIPIENTS_PUBLIC.
                    FieldUsageEnum usage = addExisting.IsCreatorField ? FieldUsageEnum.CREATOR_ONLY : FieldUsageEnum.RECIPIENTS_PUBLIC;

                    // add fields
                    addSelectedFields(userID, selectedFields, myFieldDataset, dsTemplate, usage);
                    // Recorded after adding, so these fields are later treated as added in this
                    // session.
                    AddedGlobalFields.AddRange(selectedFields);
                }
            }
            else
            {
                ExceptionHandler.Instance.Publish(Messages.Errors.InsufficientPrivileges);
            }
        }

        /// <summary>
        /// Deleted rows are skipped, because their FieldID cannot be read.
        /// </summary>
        private static List<long> getAllCurrentTemplatesFieldIDs(CTemplateDataset dsTemplate)
        {
            List<long> usedFields = new List<long>();
            foreach (CTemplateDataset.FieldsRow fr in dsTemplate.Fields.Rows)
            {
                if (fr.RowState != DataRowState.Deleted)
                    usedFields.Add(fr.FieldID);
            }
            return usedFields;
        }

        /// <summary>
        /// Deletes public fields that are not selected.
        /// </summary>
        private static void removeUnselectedFields(PublicTemplateFields dialog, CTemplateDataset dsTemplate)
        {
            List<CTemplateDataset.FieldsRow> removeFields = new List<CTemplateDataset.FieldsRow>();

            List<long> selectedFields = dialog.GetSelectedFields();
            foreach (CTemplateDataset.FieldsRow field in dsTemplate.Fields.Rows)
            {
                if (!field.IsPrivate && !selectedFields.Contains(field.FieldID))
                {
                    removeFields.Add(field);
                }
            }
            // The rows are collected before deleting, because deleting an Added row removes it
            // from Rows, which would change the collection being enumerated.
            foreach (CTemplateDataset.FieldsRow field in removeFields)
            {
                field.Delete();
            }
        }

        /// <summary>
        /// Adds each selected public field that the template does not have yet, using the server's
        /// field row. That row must exist for every selected id.
        /// </summary>
        private static void addSelectedFields(long userID, List<long> selectedFields, SelraNia.Common.DataSets.FieldDataSet myFieldDataset, CTemplateDataset dsTemplate, FieldUsageEnum usage)
        {
            foreach (long fieldID in selectedFields)
            {
                if (dsTemplate.Fields.FindByFieldID(fieldID) == null)
                {
                    CTemplateDataset.FieldsRow fieldsRow = dsTemplate.Fields.NewFieldsRow();

                    SelraNia.Common.DataSets.FieldDataSet.ABFieldsRow timestamps = myFieldDataset.ABFields.FindByFieldID(fieldID);

                    // A child is skipped when its parent lookup field is already in the template,
                    // including one added earlier in this loop, with a different usage. Example: a
                    // parent added as creator-only and a child added as recipients-public.
                    if (!timestamps.IsLookupParentIDNull())
                    {
                        CTemplateDataset.FieldsRow parentField = dsTemplate.Fields.FindByFieldID(timestamps.LookupParentID);
                        if (parentField != null && parentField.Usage != (int)usage)
                        {
                            continue;
                        }
                    }
                    fieldsRow.FieldID = fieldID;
                    fieldsRow.IsPrivate = false;
                    fieldsRow.Enabled = true;
                    fieldsRow.Usage = (int)usage;
                    fieldsRow.Required = false;

                    fieldsRow.DataType = timestamps.DataType;
                    fieldsRow.Name = timestamps.Name;
                    fieldsRow.TStamp = timestamps.TStamp;
                    fieldsRow.CreatedOn = timestamps.CreatedOn;
                    fieldsRow.IsReadOnly = timestamps.IsReadOnly;
                    fieldsRow.IsNumerator = timestamps.IsNumerator;

                    // A parent id of 0 is treated as no parent.
                    if (!timestamps.IsLookupParentIDNull() && timestamps.LookupParentID != 0)
                    {
                        fieldsRow.LookupParentID = timestamps.LookupParentID;
                    }

                    // Placeholder principal rows keep the creator and owner ids resolvable in
                    // Principals.
                    if (!timestamps.IsCreatedByNull() && dsTemplate.Principals.FindByPrincipalID(timestamps.CreatedBy) == null)
                    {
                        dsTemplate.Principals.AddPrincipalsRow(timestamps.CreatedBy, 0, "", 0, "", "", "");
                    }
                    fieldsRow.CreatedBy = timestamps.CreatedBy;

                    if (dsTemplate.Principals.FindByPrincipalID(timestamps.OwnerID) == null)
                    {
                        dsTemplate.Principals.AddPrincipalsRow(timestamps.OwnerID, 0, timestamps.OwnerName, 0, "", "", "");
                    }

                    SelraNia.Common.DataSets.FieldDataSet.ABFieldRightsRow[] fieldRightPubRow = (SelraNia.Common.DataSets.FieldDataSet.ABFieldRightsRow[])myFieldDataset.ABFieldRights.Select("FieldID = " + fieldID + " AND PrincipalID = " + userID);

                    bool isUse = false;
                    bool isModify = false;

                    if (fieldRightPubRow.Length != 0)
                    {
                        // Use means any right other than SUPERVISOR or NONE; Modify on the field here
                        // means the ADMINISTRATOR right.
                        isUse = (fieldRightPubRow[0].AccessRight != (int)FieldAccessRightsEnum.SUPERVISOR && fieldRightPubRow[0].AccessRight != (int)FieldAccessRightsEnum.NONE);
                        isModify = fieldRightPubRow[0].AccessRight == (int)FieldAccessRightsEnum.ADMINISTRATOR;
                    }

                    fieldsRow.OwnerID = timestamps.OwnerID;
                    fieldsRow.CanUpdateList = true; //allways set to TRUE
                    fieldsRow.CanUse = isUse;
                    fieldsRow.CanEdit = isModify;

                    fieldsRow.SortIndex = getNextPositiveSortIndex(dsTemplate.Fields);
                    dsTemplate.Fields.AddFieldsRow(fieldsRow);

                    // For simple types, the field's default value is read from its settings and
                    // stored under the matching property key when it is not empty.
                    if (timestamps.DataType == (int)FieldDataTypeEnum.TEXT ||
                        timestamps.DataType == (int)FieldDataTypeEnum.DATE ||
                        timestamps.DataType == (int)FieldDataTypeEnum.BOOL ||
                        timestamps.DataType == (int)FieldDataTypeEnum.FLOAT ||
                        timestamps.DataType == (int)FieldDataTypeEnum.USER)
                    {
                        if (!timestamps.IsPropertiesNull())
                        {
                            string defaultValue = GetDefaultFieldValueFromSettingsCollection(new SettingsCollection(timestamps.Properties), timestamps.DataType);

                            if (!string.IsNullOrEmpty(defaultValue))
                            {
                                CTemplateDataset.FieldPropertiesRow row = dsTemplate.FieldProperties.NewFieldPropertiesRow();
                                row.FieldID = fieldID;
                                row.FieldsRow = fieldsRow;
                                row.Key = GetFieldDefaultValueKey(fieldsRow);
                                row.Value = defaultValue;

                                dsTemplate.FieldProperties.AddFieldPropertiesRow(row);
                            }
                        }
                    }

                    // copy the field rights to the new field.
                    foreach (SelraNia.Common.DataSets.FieldDataSet.ABFieldRightsRow row in myFieldDataset.ABFieldRights.Where(fr => fr.FieldID == fieldID).ToList())
                    {
                        // Rights already present for that field and principal are not added again.
                        if (dsTemplate.FieldRights.FindByFieldIDPrincipalID(row.FieldID, row.PrincipalID) == null)
                        {
                            CTemplateDataset.FieldRightsRow fieldRightsRow = dsTemplate.FieldRights.NewFieldRightsRow();
                            fieldRightsRow.FieldID = row.FieldID;
                            fieldRightsRow.PrincipalID = row.PrincipalID;
                            fieldRightsRow.Right = row.AccessRight;
                            dsTemplate.FieldRights.AddFieldRightsRow(fieldRightsRow);

                            // If the FieldRights includes a principal that is not recorded in the Principals list -
                            // we get the user from the directory and inserting to Principals.
                            if (dsTemplate.Principals.FindByPrincipalID(row.PrincipalID) == null)
                            {
                                // Each unknown principal costs one server call for its name.
                                string princName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(row.PrincipalID);
                                dsTemplate.Principals.AddPrincipalsRow(row.PrincipalID, 0, princName, 0, "", "", "");
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Form events

        /// <summary>
        /// Options and permissions each open their dialog under the write lock.
        /// </summary>
        private void form_Options(object sender, EventArgs e)
        {
            openOptionsDialog();
        }

        private void form_Permissions(object sender, EventArgs e)
        {
            openPermissionsDialog();
        }

        /// <summary>
        /// A successful save enables permissions and closes the form; a failed one leaves it open.
        /// </summary>
        private void form_Save(object sender, EventArgs e)
        {
            if (Save())
            {
                TemplateForm.CanPermissions = true;
                Close();
            }
        }

        /// <summary>
        /// Shows a field's default value in its grid row: booleans as the Yes or No caption, or ""
        /// when no default is set; other types as stored, and lookups as their joined default
        /// values.
        /// </summary>
        private void templateForm_TemplateFieldRowLoad(object sender, DataRowEventArgs e)
        {
            string stringValue = this.getDefaultValueForFieldAsString(e.Row as CTemplateDataset.FieldsRow);
            if ((e.Row as CTemplateDataset.FieldsRow).DataType == (int)FieldDataTypeEnum.BOOL)
            {
                stringValue = stringValue == "1" ? Captions.Yes : (stringValue == "0" ? Captions.No : "");
            }
            ((TemplateForm)Form).SetDefaultValueTextForLoadedDataRow(sender, stringValue);
        }

        /// <summary>
        /// The form reports the two fields to swap by id.
        /// </summary>
        private void templateForm_TemplateFieldReorder(object sender, SortChangeEventArgs e)
        {
            this.swapTwoSortIndices(e.SelectedFieldID, e.NonSelectedFieldID);
        }

        private void templateForm_TemplateFieldOpen(object sender, DataRowEventArgs e)
        {
            OpenEditTemplateField(e.Row as CTemplateDataset.FieldsRow, false);
        }

        private void templateForm_TemplateFieldDuplicate(object sender, DataRowEventArgs e)
        {
            DuplicateAndAddTemplateField(e.Row as CTemplateDataset.FieldsRow);
        }

        private void templateForm_TemplateFieldDelete(object sender, DataRowEventArgs e)
        {
            DeleteTemplateField(e.Row as CTemplateDataset.FieldsRow);
        }

        private void templateForm_TemplateFieldAddNew(object sender, CreateFieldEventArgs e)
        {
            AddNewTemplateField(e.FieldType, e.FieldUsage);
        }

        private void templateForm_TemplateFieldAddExisting(object sender, EventArgs e)
        {
            AddExistingPublicTemplateField(UserID);
        }

        /// <summary>
        /// A Task-only option is cleared when leaving Task, and template attachments are removed
        /// when leaving Meeting; the None type clears both.
        /// </summary>
        private void templateForm_DocTypeChanged(object sender, DocTypeEnum docType)
        {
            if (docType != DocTypeEnum.Task)
            {
                ClearTaskFeatures();
            }
            if (docType != DocTypeEnum.Meeting)
            {
                ClearMeetingFeatures();
            }
        }

        private void ClearTaskFeatures()
        {
            dsTemplate.Template[0].RequireResponseOnComplete = false;
        }

        private void ClearMeetingFeatures()
        {
            RemoveDotTemplateFromDataset();
        }

        /// <summary>
        /// Goes backwards because removing an Added row shrinks the table. Added attachments are
        /// removed outright, so nothing is sent. Stored ones are marked deleted so the server
        /// removes them.
        /// </summary>
        private void RemoveDotTemplateFromDataset()
        {
            using (_templateLock.WriteLock())
            {
                for (int i = dsTemplate.TemplateAttachments.Count - 1; i >= 0; i--)
                {
                    CTemplateDataset.TemplateAttachmentsRow templateAttachment = dsTemplate.TemplateAttachments[i];
                    if (templateAttachment.Context == AttachmentContextEnum.DotTemplate && templateAttachment.RowState != DataRowState.Deleted)
                    {
                        if (templateAttachment.RowState == DataRowState.Added)
                        {
                            dsTemplate.TemplateAttachments.RemoveTemplateAttachmentsRow(templateAttachment);
                        }
                        else
                        {
                            templateAttachment.Delete();
                        }
                    }
                }
            }
        }

        #endregion

        #region For Bind pupus only

        /// <summary>
        /// Converts a field's stored default to the dialog's type. Only text, date, numeric and
        /// boolean fields are accepted; any other type throws.
        /// </summary>
        private object getDefaultValueForField(CTemplateDataset.FieldsRow field)
        {
            if (field.DataType != (int)FieldDataTypeEnum.TEXT &&
                field.DataType != (int)FieldDataTypeEnum.DATE &&
                field.DataType != (int)FieldDataTypeEnum.FLOAT &&
                field.DataType != (int)FieldDataTypeEnum.BOOL)
            {
                throw new NotImplementedException("Can't get the Default Values from the string");
            }

            String strValue = "";

            strValue = getDefaultValueForFieldAsString(field);

            switch (field.DataType)
            {
                case (int)FieldDataTypeEnum.TEXT:
                    return strValue;
                case (int)FieldDataTypeEnum.DATE:
                    Int32 intRet;
                    // A value without the Today caption means no default (int.MinValue). The
                    // caption alone means offset 0. Otherwise the text after it is parsed:
                    // "Today+3" gives 3 and "Today-2" gives -2, and text that does not parse gives
                    // 0.
                    if (strValue.Contains(Captions.Today))
                    {
                        if (strValue.Length == Captions.Today.Length)
                            intRet = 0;
                        else
                            Int32.TryParse(strValue.Substring(Captions.Today.Length), out intRet);
                    }
                    else
                        intRet = Int32.MinValue;

                    return intRet;
                case (int)FieldDataTypeEnum.FLOAT:
                    Double doubleRet;
                    // Text that does not parse gives 0. Parsing uses the current culture, as the
                    // value was written with ToString in setDefaultValueInField.
                    Double.TryParse(strValue, out doubleRet);
                    return doubleRet;
                case (int)FieldDataTypeEnum.BOOL:
                    // Only "1" is true; anything else, including "", is false.
                    return strValue == "1";
                default:
                    throw new Exception("I think some other thread changed this field...");
            }
        }

        /// <summary>
        /// Returns the lock lookup id of a date field, or -1 when the property is absent or is not
        /// a number. Example: "17" gives 17.
        /// </summary>
        private long getExtraForField(CTemplateDataset.FieldsRow field)
        {
            if (field.DataType != (int)FieldDataTypeEnum.DATE)
            {
                throw new NotImplementedException("Can't get the Default Values from the string");
            }

            CTemplateDataset dsTemplate = (CTemplateDataset)field.Table.DataSet;

            String key = "AB_Date.AB_Date_Locked";
            String value = String.Empty;
            long intRet;

            using (_templateLock.ReadLock())
            {
                CTemplateDataset.FieldPropertiesRow fp = dsTemplate.FieldProperties.FindByFieldIDKey(field.FieldID, key);
                if (fp == null) return -1;

                value = fp.Value;
            }

            // The property row is read under the lock, but the parsing runs after it is released.
            intRet = Int64.TryParse(value, out intRet) ? intRet : (Int64)(-1);

            return intRet;
        }

        /// <summary>
        /// Reads defaults from the field's own dataset, which may be a copy. Simple types return
        /// their property text, or "" when absent. Lookup types join their default values in
        /// SortOrder with ", ", so "A" and "B" give "A, B". User fields and any other type give "".
        /// </summary>
        private string getDefaultValueForFieldAsString(CTemplateDataset.FieldsRow field)
        {
            CTemplateDataset dsTemplate = (CTemplateDataset)field.Table.DataSet;

            String key = "";
            String value = "";

            if ((field.DataType == (int)FieldDataTypeEnum.TEXT) ||
            (field.DataType == (int)FieldDataTypeEnum.DATE) ||
            (field.DataType == (int)FieldDataTypeEnum.BOOL) ||
            (field.DataType == (int)FieldDataTypeEnum.FLOAT))
            {
                key = GetFieldDefaultValueKey(field);

                using (_templateLock.ReadLock())
                {
                    CTemplateDataset.FieldPropertiesRow fp = dsTemplate.FieldProperties.FindByFieldIDKey(field.FieldID, key);

                    if (fp == null) return value;

                    value = fp.Value;
                }
            }
            else if ((field.DataType == (int)FieldDataTypeEnum.LOOKUP) || (field.DataType == (int)FieldDataTypeEnum.MULTILOOKUP))
            {
                using (_templateLock.ReadLock())
                {
                    foreach (DataRowView drv in new DataView(dsTemplate.LookupValues, "FieldID = " + field.FieldID + " and IsDefault = true", "SortOrder", DataViewRowState.CurrentRows))
                        value = value + ((CTemplateDataset.LookupValuesRow)drv.Row).Value + ", ";

                    // Removes the trailing ", " after the last value.
                    value = (value.Length > 0) ? value.Substring(0, value.Length - 2) : value;
                }
            }
            return value;
        }
        #endregion

        #region Propery Keys
        /// <summary>
        /// The property key under which each type keeps its default. For user fields it is the
        /// multi-select flag, and any other type gives "".
        /// </summary>
        private static string GetFieldDefaultValueKey(CTemplateDataset.FieldsRow field)
        {
            string key = string.Empty;
            switch (field.DataType)
            {
                case (int)FieldDataTypeEnum.TEXT:
                    key = "AB_Text.AB_Text_DefaultValue";
                    break;
                case (int)FieldDataTypeEnum.DATE:
                    key = "AB_Date.AB_Date_DefaultValue";
                    break;
                case (int)FieldDataTypeEnum.FLOAT:
                    key = "AB_Numeric.AB_Numeric_DefaultValue";
                    break;
                case (int)FieldDataTypeEnum.BOOL:
                    key = "AB_Bool.AB_Bool_DefaultValue";
                    break;
                case (int)FieldDataTypeEnum.USER:
                    key = "AB_User.IsMultiSelect";
                    break;
                default:
                    break;
            }
            return key;

        }

        /// <summary>
        /// Reads the default from a field's settings text by section and key. The keys here are
        /// lower case, unlike the property keys written into the template.
        /// </summary>
        private static string GetDefaultFieldValueFromSettingsCollection(SettingsCollection settings, int fieldType)
        {
            string value = string.Empty;
            switch (fieldType)
            {
                case (int)FieldDataTypeEnum.TEXT:
                    value = settings["AB_Text"]["ab_text_defaultvalue"];
                    break;
                case (int)FieldDataTypeEnum.DATE:
                    value = settings["AB_Date"]["ab_date_defaultvalue"];
                    break;
                case (int)FieldDataTypeEnum.FLOAT:
                    value = settings["AB_Numeric"]["ab_numeric_defaultvalue"];
                    break;
                case (int)FieldDataTypeEnum.BOOL:
                    value = settings["AB_Bool"]["ab_bool_defaultvalue"];
                    break;
                case (int)FieldDataTypeEnum.USER:
                    value = settings["AB_User"]["IsMultiSelect"];
                    break;
                default:
                    break;
            }
            return value;
        }
        #endregion

        /// <summary>
        /// The word written into date defaults before a save, in place of the localized caption.
        /// </summary>
        public static string TODAY = "Today";
        /// <summary>
        /// Column positions in FieldsRow.ItemArray that count as a change in IsFieldChanged. They
        /// depend on the column order of the Fields table.
        /// </summary>
        private static List<int> FieldItemscheckList = new List<int>() { 1, 2, 7, 9, 10, 13, 15, 16, 17 };

        #region UniqueLookupValue struct
        /// <summary>
        /// A struct, so List.Contains compares Value and ParentId by value; ParentId is null for
        /// values without a parent.
        /// </summary>
        private struct UniqueLookupValue
        {
            public String Value;
            public long? ParentId;
        }
        #endregion

    }
}
