/*
 * Drives a dialog for editing a report definition: its name, table or document layout, document
 * type, favorite flag, and an ordered list of fields, each with an optional item limit. The form
 * builds and saves nothing itself. Button clicks raise events such as AddFields, DefineCriterias,
 * PreviewReport and SaveDefinition, and the subscriber sends results back through SetReportFields,
 * SetCriterias and SetStatus. Enabling follows a fixed chain: EnableButtons depends on the list
 * selection, EnablePreview on a non-empty field list plus the criteria flag, and EnableSave reads
 * the preview button's state, so it must run after EnablePreview. Most control handlers wrap their
 * work in try/catch, pass failures to HandleException, and then raise DataModified.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Properties;
using SelraNia.Common.Types;
using System.Threading;
using System.Resources;

namespace SelraNia
{
    namespace Client.UI
    {
        namespace Report.Forms
        {
            public partial class ReportDefinition : BaseForm
            {
                /// <summary>
                /// Set by SetCriterias and cleared by EmptyReportFields; together with a non-empty
                /// field list it gates the preview button and, through it, the save button.
                /// </summary>
                private bool isCriteriasDefined; 
                /// <summary>
                /// Index of the document type for which DocumentTypeChanged was last raised, or the
                /// starting index 0; PromptDiscardingChanges reverts the combo to it.
                /// </summary>
                private int oldSelectedIndex;
                /// <summary>
                /// Looks up the localized "criteria not defined" status text used by SetCriterias.
                /// </summary>
                private ResourceManager resourceManager;

                #region Events

                /// <summary>
                /// Carries no data; the form's list only gains fields when the subscriber calls
                /// SetReportFields.
                /// </summary>
                public event EventHandler AddFields;

                public event EventHandler FieldRemoved;

                public event EventHandler FieldMoved;

                /// <summary>
                /// The argument carries the new combo index, not the DocTypeEnum value; map it
                /// through the combo items or read DocType.
                /// </summary>
                public event EventHandler<ValueChagedEventArgs> DocumentTypeChanged;

                /// <summary>
                /// Raised only when the selected field's Count is set to a non-zero limit;
                /// resetting a limit to zero goes through the checkbox and does not raise it.
                /// </summary>
                public event EventHandler CountChanged;

                public event EventHandler DefineCriterias;

                public event EventHandler PreviewReport;

                public event EventHandler SaveDefinition;

                /// <summary>
                /// Raised after nearly every user action, including a plain change of list
                /// selection and a save, so it signals activity rather than a confirmed change in
                /// content.
                /// </summary>
                public event EventHandler DataModified;

                #endregion

                #region Public

                #region Properities

                public bool SaveVisible
                {
                    set => btnSave.Visible = value;
                    get => btnSave.Visible;
                }
                private bool canEdit;
                /// <summary>
                /// The setter applies one value to the name box, both group boxes, the type combo,
                /// the criteria button and the save button's visibility; a later CanChangeDocType
                /// call can still override the combo.
                /// </summary>
                public bool CanEdit
                {
                    get => canEdit;
                    set
                    {
                        canEdit = value;
                        txtName.Enabled = gpFields.Enabled = gpLayout.Enabled
                            = cmbDocType.Enabled = btnCriterias.Enabled = SaveVisible = canEdit;
                    }
                }

                public bool CanChangeDocType
                {
                    get => cmbDocType.Enabled;
                    set => cmbDocType.Enabled = value;
                }

                public bool PreviewVisible
                {
                    get => btnPreview.Visible;
                    set => btnPreview.Visible = value;
                }

                public bool PreviewEnabled
                {
                    get => btnPreview.Enabled;
                    set => btnPreview.Enabled = value;
                }

                /// <summary>
                /// Requires a selected item: with no selection the as-cast yields null and the
                /// member access throws.
                /// </summary>
                public SelraNia.Common.Types.DocTypeEnum SelectedType => (cmbDocType.SelectedItem as DocTypeComboItem).DocType;

                public bool IsFavorite
                {
                    get => chkFavorite.Checked;
                    set => chkFavorite.Checked = value;
                }

                public bool FavoriteVisible
                {
                    get => chkFavorite.Visible;
                    set => chkFavorite.Visible = value;
                }

                public DocTypeEnum DocType
                {
                    get => (cmbDocType.SelectedItem as DocTypeComboItem).DocType;
                    // Selects the item whose DocType matches; if several match the last one wins,
                    // and if none matches the selection stays as it was. A real index change
                    // raises DocumentTypeChanged through the combo handler.
                    set
                    {
                        for (int i = 0; i < cmbDocType.Items.Count; i++)
                            if ((cmbDocType.Items[i] as DocTypeComboItem).DocType == value)
                                cmbDocType.SelectedIndex = i;
                    }
                }

                public void ForceEnablePreview()
                {
                    PreviewEnabled = true;
                }

                public bool ResposeColumn { get => cbResposeColumn.Checked; set => cbResposeColumn.Checked = value; }
                public bool StatusColumn { get => cbStatusColumn.Checked; set => cbStatusColumn.Checked = value; }

                #endregion

                #region Methods

                public ReportDefinition()
                {
                    InitializeComponent();

                    // The favorite box, the item-limit controls and the two extra column boxes
                    // start hidden or disabled; callers turn them on through the public properties
                    // or by selecting a field.
                    chkFavorite.Visible = false;

                    chkItemsLimit.Enabled = false;
                    // A limit of 0 means no limit, so zero is both the minimum and the starting
                    // value.
                    nudItemsLimit.Minimum = 0;
                    nudItemsLimit.Maximum = Int32.MaxValue;
                    nudItemsLimit.Value = nudItemsLimit.Minimum;

                    cbResposeColumn.Visible = false;
                    cbStatusColumn.Visible = false;

                    // Adds Task then Meeting and selects index 0; because oldSelectedIndex is also
                    // 0, the combo handler returns early and no DocumentTypeChanged is raised
                    // during construction.
                    InitializeDocTypes(DocTypeEnum.Task, DocTypeEnum.Meeting);

                    resourceManager = new ResourceManager(
                      "SelraNia.Client.UI.Report.Forms.ReportDefinition",
                      GetType().Assembly);
                }

                public void RefreshState()
                {
                    EnableButtons();
                    EnablePreview();
                }

                public void SetReportID(string ID)
                {
                    ReportID.Text = ID;
                }
                public void SetName(string name)
                {
                    txtName.Text = name;
                }

                public string GetName()
                {
                    return txtName.Text.Trim();
                }

                public void SetLayout(LayoutType layout)
                {
                    // Any value other than Document, including None, falls back to the table
                    // layout; checking a radio button raises DataModified through its
                    // CheckedChanged handler.
                    if (layout == LayoutType.Table)
                        radTable.Checked = true;
                    else if (layout == LayoutType.Document)
                        radDocument.Checked = true;
                    else
                        radTable.Checked = true;
                }

                public LayoutType GetLayout()
                {
                    // Returns None only when neither radio button is checked.
                    return radTable.Checked
                               ? LayoutType.Table
                               : radDocument.Checked ? LayoutType.Document : LayoutType.None;
                }

                public bool PromptDiscardingChanges()
                {
                    // On No the combo is put back to oldSelectedIndex; because that equals the
                    // stored index, the handler returns early and the type-change event is not
                    // raised a second time. The method returns true only for Yes.
                    DialogResultEx result = LocalizedMessageBox.Show(Properties.Resources.DiscardingChanges, Text, MessageBoxExButtons.YesNo, MessageBoxIcon.Asterisk);
                    if (result == DialogResultEx.No)
                        cmbDocType.SelectedIndex = oldSelectedIndex;
                    return result == DialogResultEx.Yes;
                }

                public void SetReportFields(List<ReportFieldListItem> fields)
                {
                    // A null list leaves the current fields untouched; an empty list removes them
                    // all.
                    if (null == fields)
                        return;

                    lstFields.BeginUpdate();

                    // Remove those that are not there anymore
                    for (int i = 0; i < lstFields.Items.Count; i++)
                    {
                        // The i-- re-checks the slot that the next item shifts into after a
                        // removal.
                        if (!fields.Contains((ReportFieldListItem)lstFields.Items[i]))
                            lstFields.Items.RemoveAt(i--);
                    }

                    // add the rest
                    for (int i = 0; i < fields.Count; i++)
                    {
                        if (!lstFields.Items.Contains(fields[i]))
                            lstFields.Items.Add(fields[i]);
                    }

                    lstFields.EndUpdate();
                    // EnableSave must follow EnablePreview because it reads the preview button's
                    // state.
                    EnableButtons();
                    EnablePreview();
                    EnableSave();
                }

                public List<ReportFieldListItem> GetReportFields()
                {
                    // Returns a new list in displayed order; changes to the returned list do not
                    // alter the list box.
                    var fields = new ReportFieldListItem[lstFields.Items.Count];
                    lstFields.Items.CopyTo(fields, 0);
                    return new List<ReportFieldListItem>(fields);
                }

                public void EmptyReportFields()
                {
                    lstFields.Items.Clear();
                    // Also clears the criteria flag, so preview and save stay disabled until
                    // fields come back and SetCriterias(true) is called.
                    isCriteriasDefined = false;
                    EnableButtons();
                    EnablePreview();
                    EnableSave();
                }

                public void SetStatus(string status, int completed)
                {
                    object[] objs = new object[] { status, completed };
                    // Can be called from worker threads. Invoke runs the update synchronously on
                    // the UI thread, and the arguments are packed into one object because
                    // ParameterizedThreadStart takes a single parameter; the outer array keeps the
                    // packed array from being spread as several arguments.
                    if (InvokeRequired)
                        Invoke(new ParameterizedThreadStart(SetStatus), new object[] { objs });
                    else
                        SetStatus(objs);
                }

                private void SetStatus(object obj)
                {
                    object[] objs = (object[])obj;
                    string status = (string)objs[0];
                    int completed = (int)objs[1];

                    ssStatus.Text = status;
                    // The bar shows only while completed lies within its range. A progress bar's
                    // Minimum cannot be negative, so the -1 passed by the callers here always
                    // hides it.
                    ssProgress.Visible = completed >= ssProgress.Minimum && completed <= ssProgress.Maximum;
                    if (ssProgress.Visible)
                        ssProgress.Value = completed;


                    // Repaints and pumps pending messages right away so status shows during long
                    // work on the UI thread; other event handlers may run re-entrantly inside
                    // DoEvents.
                    ssMain.Refresh();
                    Application.DoEvents();
                }

                public void InitAfterProduce()
                {
                    // Clears the status and bar, stops the status timer, and enables preview
                    // whatever the field and criteria state.
                    SetStatus(string.Empty, -1);
                    tmrStatus.Enabled = false;
                    ForceEnablePreview();
                }

                public bool IsProgressBarDisposed
                {
                    get
                    {
                        // Lets callers on other threads check whether the form is gone before
                        // calling SetStatus.
                        return ssProgress == null || ssProgress.IsDisposed;
                    }
                }


                public void SetCriterias(bool isDefined)
                {
                    // An empty status when criteria are defined, otherwise the localized warning;
                    // -1 hides the progress bar. Only the preview state is refreshed here.
                    isCriteriasDefined = isDefined;
                    if (resourceManager != null)
                        SetStatus(isDefined ? "" : resourceManager.GetString("ReportCriteriasNotDefined"), -1);
                    EnablePreview();
                }

                #endregion

                #endregion

                #region Protected

                protected override string HelpTopic => @"Understanding/reports.html";

                protected override void Dispose(bool disposing)
                {
                    if (disposing && (components != null))
                    {
                        components.Dispose();
                    }
                    base.Dispose(disposing);
                }
                #endregion

                #region Private

                #region Methods

                private void InitializeDocTypes(params DocTypeEnum[] docTypes)
                {
                    // Selects the first entry whenever at least one type was added.
                    for (int i = 0; i < docTypes.Length; i++)
                        cmbDocType.Items.Add(new DocTypeComboItem(docTypes[i]));
                    if (cmbDocType.Items.Count > 0)
                        cmbDocType.SelectedIndex = 0;
                }

                private void OnModified()
                {
                    if (null != DataModified)
                        DataModified(this, EventArgs.Empty);
                }

                #region EnableControls

                private void EnableButtons()
                {
                    // For three items with index 0 selected, Remove and Down are enabled and Up is
                    // not; with index 2, Up is enabled and Down is not; with no selection, all
                    // three are disabled.
                    btnRemoveField.Enabled = lstFields.SelectedIndex != -1;
                    btnMoveFieldUp.Enabled = lstFields.SelectedIndex > 0;
                    btnMoveFieldDown.Enabled = lstFields.SelectedIndex != -1 && lstFields.SelectedIndex < lstFields.Items.Count - 1;
                }

                private void EnablePreview()
                {
                    this.btnPreview.Enabled = (this.lstFields.Items.Count > 0) & this.isCriteriasDefined;
                }

                private void EnableSave()
                {
                    bool isCanPrev = btnPreview.Enabled;

                    // A name made only of whitespace counts as empty, matching the trimmed value
                    // GetName returns.
                    bool isCanSave = txtName.Text.Trim().Length > 0;

                    btnSave.Enabled = isCanPrev & isCanSave;
                }

                #endregion

                #region Handle Events

                private void txtName_TextChanged(object sender, EventArgs e)
                {
                    try
                    {
                        EnableSave();
                        OnModified();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void btnAddFields_Click(object sender, EventArgs e)
                {
                    try
                    {
                        OnAddFields();
                        OnModified();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void btnRemoveField_Click(object sender, EventArgs e)
                {
                    try
                    {
                        OnRemoveField();
                        OnModified();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void btnMoveFieldUp_Click(object sender, EventArgs e)
                {
                    try
                    {
                        OnMoveFieldUp();
                        OnModified();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void btnMoveFieldDown_Click(object sender, EventArgs e)
                {
                    try
                    {
                        OnMoveFieldDown();
                        OnModified();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void lstFields_SelectedIndexChanged(object sender, EventArgs e)
                {
                    try
                    {
                        LstFieldsChanged();
                        OnModified();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void chkItemsLimit_CheckedChanged(object sender, EventArgs e)
                {
                    try
                    {
                        OnItemsLimitChecked();
                        OnModified();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void nudItemsLimit_ValueChanged(object sender, EventArgs e)
                {
                    try
                    {
                        OnItemsLimitChanged();
                        OnModified();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void btnCriterias_Click(object sender, EventArgs e)
                {
                    try
                    {
                        OnCriterias();
                        OnModified();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void btnPreview_Click(object sender, EventArgs e)
                {
                    try
                    {
                        OnPreview();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void btnSave_Click(object sender, EventArgs e)
                {
                    try
                    {
                        OnSave();
                        OnModified();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void btnClose_Click(object sender, EventArgs e)
                {
                    try
                    {
                        Close();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void tmrStatus_Tick(object sender, EventArgs e)
                {
                    try
                    {
                        OnTimer();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void radTable_CheckedChanged(object sender, EventArgs e)
                {
                    try
                    {
                        OnModified();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void radDocument_CheckedChanged(object sender, EventArgs e)
                {
                    try
                    {
                        OnModified();
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                private void cmbDocType_SelectedIndexChanged(object sender, EventArgs e)
                {
                    try
                    {
                        // Skips the event when the index has not really changed, as happens when
                        // PromptDiscardingChanges reverts the combo.
                        if (cmbDocType.SelectedIndex == oldSelectedIndex)
                            return;
                        OnDocumentTypeChanged();
                        // Updated only after the event returns, so a subscriber that calls
                        // PromptDiscardingChanges during the event reverts to the previous type.
                        oldSelectedIndex = cmbDocType.SelectedIndex;
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex);
                    }
                }

                #region Fields

                private void OnAddFields()
                {
                    if (AddFields != null)
                        AddFields(this, EventArgs.Empty);
                }

                private void OnRemoveField()
                {
                    // After removal the selection stays on the same index, or moves to the new
                    // last item if the removed one was last. For example, removing index 2 of
                    // three items selects index 1. Removing the only item sets the index to -1,
                    // which clears the selection. Setting SelectedIndex also raises the list's
                    // selection handler.
                    int _index = lstFields.SelectedIndex;
                    if (_index == -1)
                        return;

                    lstFields.Items.RemoveAt(_index);
                    int lastIndex = lstFields.Items.Count - 1;
                    if (_index >= 0 && _index <= lastIndex)
                        lstFields.SelectedIndex = _index;
                    else if (_index > lastIndex)
                        lstFields.SelectedIndex = lastIndex;
                    if (FieldRemoved != null)
                        FieldRemoved(this, EventArgs.Empty);
                    EnableButtons();
                    EnablePreview();
                    EnableSave();
                }

                private void OnMoveFieldUp()
                {
                    MoveField(-1);
                }

                private void OnMoveFieldDown()
                {
                    MoveField(1);
                }

                private void LstFieldsChanged()
                {
                    // With no selection the method returns early, leaving the limit controls and
                    // the buttons as they were.
                    ReportFieldListItem item = (ReportFieldListItem)lstFields.SelectedItem;

                    if (item == null)
                        return;

                    if (lstFields.SelectedIndex == -1)
                        chkItemsLimit.Enabled = false;
                    else
                    {
                        ReportFieldListItem i = (ReportFieldListItem)lstFields.SelectedItem;
                        // The limit checkbox is enabled only for fields whose ID is 100 or more.
                        chkItemsLimit.Enabled = i.Field.ID >= 100;
                        // The order matters. Setting Checked runs OnItemsLimitChecked, and setting
                        // the value runs OnItemsLimitChanged. With Count 5 the box is checked, the
                        // spinner is enabled and set to 5, and 5 is written back to the item with
                        // CountChanged raised.
                        chkItemsLimit.Checked = item.Count > 0;
                        nudItemsLimit.Value = item.Count;
                    }

                    EnableButtons();
                }

                private void MoveField(int step)
                {
                    if (lstFields.SelectedIndex == -1)
                        return;
                    int nextIndex = lstFields.SelectedIndex + step;
                    if (nextIndex < 0 || nextIndex > lstFields.Items.Count - 1)
                        return;
                    // The item is taken before RemoveAt, which changes SelectedItem. For [A,B,C]
                    // with B selected and step +1, nextIndex is 2, removal gives [A,C], and the
                    // insert gives [A,C,B] with index 2 selected.
                    object temp = lstFields.SelectedItem;
                    lstFields.BeginUpdate();
                    lstFields.Items.RemoveAt(lstFields.SelectedIndex);
                    lstFields.Items.Insert(nextIndex, temp);
                    // Setting the index raises the list's selection handler, which refreshes the
                    // move and remove buttons.
                    lstFields.SelectedIndex = nextIndex;
                    lstFields.EndUpdate();

                    if (FieldMoved != null)
                        FieldMoved(this, EventArgs.Empty);

                }

                private void OnItemsLimitChecked()
                {
                    // Unchecking clears the selected field's limit and resets the spinner to 0;
                    // the spinner is enabled only while the box is checked.
                    if (!chkItemsLimit.Checked)
                    {
                        ReportFieldListItem item = (ReportFieldListItem)lstFields.SelectedItem;

                        if (item != null)
                            item.Count = 0;
                        nudItemsLimit.Value = 0;
                    }
                    nudItemsLimit.Enabled = chkItemsLimit.Checked;
                }

                private void OnItemsLimitChanged()
                {
                    if (lstFields.SelectedIndex != -1)
                    {

                        // Reaching zero unchecks the box instead of storing 0; the checkbox
                        // handler then clears the count, and CountChanged is not raised for this
                        // reset.
                        if (nudItemsLimit.Value == 0)
                        {
                            chkItemsLimit.Checked = false;
                            return;
                        }

                        ((ReportFieldListItem)lstFields.SelectedItem).Count = (int)nudItemsLimit.Value;
                        if (CountChanged != null)
                            CountChanged(this, EventArgs.Empty);
                    }
                }

                #endregion

                private void OnCriterias()
                {
                    if (DefineCriterias != null)
                    {
                        DefineCriterias(this, EventArgs.Empty);
                        // Runs after the subscribers return, so a SetCriterias call made during
                        // DefineCriterias is reflected in both preview and save.
                        EnablePreview();
                        EnableSave();
                    }
                }

                private void OnPreview()
                {
                    if (PreviewReport != null)
                        PreviewReport(this, EventArgs.Empty);
                }

                private void OnSave()
                {
                    if (SaveDefinition != null)
                        SaveDefinition(this, EventArgs.Empty);
                }

                private void OnDocumentTypeChanged()
                {
                    if (DocumentTypeChanged != null)
                        DocumentTypeChanged(this, new ValueChagedEventArgs(cmbDocType.SelectedIndex));
                }

                private void OnTimer()
                {
                    // Clears the status text and hides the bar, then stops the timer so it fires
                    // once per enabling.
                    SetStatus(string.Empty, -1);
                    tmrStatus.Enabled = false;
                }

                #endregion

                #endregion

                #endregion

                /// <summary>
                /// Carries the new value for DocumentTypeChanged; this form fills it with the
                /// combo's selected index.
                /// </summary>
                public class ValueChagedEventArgs : EventArgs
                {
                    private long m_NewValue;

                    public ValueChagedEventArgs(long newValue)
                    {
                        m_NewValue = newValue;
                    }

                    public long NewValue
                    {
                        get => m_NewValue;
                        set => m_NewValue = value;
                    }
                }
            }
        }
    }
}
