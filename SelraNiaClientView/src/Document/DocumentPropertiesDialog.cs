/*
 * Edits a document's properties in a dialog: subject, To and Cc recipients, document type with its
 * creator fields, header format, publish method, privacy bits, notifications and flow type.
 * DataBind(userID, dataset) should run after HeaderTypes, SelectedHeaderFormat and PublishMethod
 * are set; it keeps the caller's dataset, works on a copy whose rows are all put in edit mode, and
 * binds the controls. Changing the type carries shared field values into the new template,
 * unbinds, replaces the template and binds again. Saving writes the choices into the copy, commits
 * or cancels each row's edit and merges the copy back into the caller's dataset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.Document;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.Logic.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.View.CommonControls;
using SelraNia.Client.View.CommonControls.Users;
using SelraNia.Client.View.Controls;
using SelraNia.Client.View.CustomFieldsControls;
using SelraNia.Client.View.Properties;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.View.Document
{
    /// <summary>
    /// All properties controls holder
    /// </summary>
    public partial class DocumentPropertiesDialog : BaseDocumentForm
    {
        #region Event Handlers

        /// <summary>
        /// Signature of the callback raised by the approval process button, given the document ID
        /// and the current template (null when the document has no type).
        /// </summary>
        public delegate void ApprovalProcessClick(long docID, CTemplateDataset template);

        /// <summary>
        /// Set by the caller; when left null, clicking the approval process button does nothing,
        /// because the handler invokes it with the null-conditional operator.
        /// </summary>
        public ApprovalProcessClick OnApprovalProcessClick { get; set; }

        #endregion

        #region Members

        /// <summary>
        /// Suffix of the per-user local storage key for the publish method; for user 42 the key is
        /// "42_DocumentPublishType".
        /// </summary>
        private const string DOCUMENT_PUBLISH_TYPE = "DocumentPublishType";
        /// <summary>
        /// Datasource delegated to this object
        /// </summary>
        private CDocDataSet m_datasource;

        /// <summary>
        /// DataSource representing cloned document
        /// </summary>
        private CDocDataSet m_origDataSource;

        /// <summary>
        /// Document template info
        /// </summary>
        private CTemplateDataset m_template;

        /// <summary>
        /// User logged in ID
        /// </summary>
        private long m_userID;

        /// <summary>
        /// Is document saved
        /// </summary>
        private bool m_isSaved;


        /// <summary>
        /// Gate for InfluencingFieldsDataBind: false while DataBind is wiring up controls, true
        /// once binding is done, so default values are only pushed after the form is populated.
        /// </summary>
        protected bool allowInfluencingFieldChanges;

        /// <summary>
        /// Header Types List
        /// </summary>
        private List<KeyValuePair<IPathProperty, string>> headerTypes;

        /// <summary>
        /// Document Global Fields Value
        /// </summary>
        private Dictionary<long, FieldValue> globalFields;

        /// <summary>
        /// Selected Header type
        /// </summary>
        private KeyValuePair<IPathProperty, string> selectedHeaderType;

        /// <summary>
        /// User has right to the selected doc type
        /// </summary>
        private bool hasRightToSelectedType;

        /// <summary>
        /// User has have additional changes to update
        /// </summary>
        private bool hasAdditionalChanges;

        /// <summary>
        /// Document publish Type (attachement or link)
        /// </summary>
        private DocumentPublishType _publishMehod;


        #endregion

        #region Properties

        /// <summary>
        /// Document datasource
        /// </summary>
        public CDocDataSet Datasource
        {
            get { return m_datasource; }
            set
            {
                // The caller's dataset is kept as is, and every edit goes to a copy; the original
                // only receives the edits when SaveChanges clears it and merges the copy back in,
                // so cancelling leaves it untouched.
                m_origDataSource = value;
                m_datasource = (CDocDataSet)m_origDataSource.Copy();
                // Puts every non-deleted row of the copy into edit mode, so later CancelEdit can
                // drop pending values and EndEdit can commit them.
                BeginEdit();
            }
        }

        /// <summary>
        /// User logged-in ID
        /// </summary>
        public long UserID
        {
            get { return m_userID; }
            set { m_userID = value; }
        }

        /// <summary>
        /// Mirrors the header check box; the setter also enables the header type combo only while
        /// the box is checked, the same rule chkBoxHeader_CheckedChanged applies.
        /// </summary>
        public bool IsHeaderOnDocument
        {
            get
            {
                return chkBoxHeader.Checked;
            }
            set
            {
                chkBoxHeader.Checked = value;
                if (chkBoxHeader.Checked)
                {
                    cmbHeaderType.Enabled = true;
                }
                else
                {
                    cmbHeaderType.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Write-only; must be assigned before DataBind, because PopulateHeaderTypesList skips the
        /// whole header combo setup when this list is null.
        /// </summary>
        public List<KeyValuePair<IPathProperty, string>> HeaderTypes
        {
            set
            {
                headerTypes = value;
            }
        }

        /// <summary>
        /// The caller may preset this before DataBind to choose the initial header; after that it
        /// tracks the combo's current selection.
        /// </summary>
        public KeyValuePair<IPathProperty, string> SelectedHeaderFormat
        {
            get { return selectedHeaderType; }
            set { selectedHeaderType = value; }
        }

        /// <summary>
        /// The caller supplies the stored publish method; DataBind uses it to check a radio button,
        /// and SaveChanges overwrites it from the radio buttons when the user changes it.
        /// </summary>
        public DocumentPublishType PublishMethod
        {
            get
            {
                return _publishMehod;
            }
            set
            {
                _publishMehod = value;
            }
        }
        #endregion

        /// <summary>
        /// Lets the Activated handler run its template access check just once per dialog instance.
        /// </summary>
        protected bool firstActivation = true;
        public DocumentPropertiesDialog()
        {
            InitializeComponent();
            uiTab1.ShowTabs = false;
            // Overrides the designer value of false for the attachments view.
            docAttachments.ForceNewWordProcess = true;
        }

        #region Private methods

        /// <summary>
        /// lblID.Text holds a format string from the resources; it is filled with the document ID,
        /// or Captions.Undefined for a document not yet saved (ID zero or less).
        /// </summary>
        private void SetIDLabel()
        {
            string docID = Captions.Undefined;
            if (Datasource.PrimaryDoc.DocID > 0)
            {
                docID = Datasource.PrimaryDoc.DocID.ToString();
            }
            lblID.Text = string.Format(lblID.Text, docID);
        }

        /// <summary>
        /// Same pattern as SetIDLabel, filling the owner label with the principal name from the
        /// document's related user row, or Captions.Undefined for an unsaved document.
        /// </summary>
        private void SetOwnerLabel()
        {
            string docOwner = Captions.Undefined;
            if (Datasource.PrimaryDoc.DocID > 0)
            {
                docOwner = Datasource.PrimaryDoc.UsersRowByUsersDocs1.PrincipalName;
            }
            lblOwner.Text = string.Format(lblOwner.Text, docOwner);
        }

        /// <summary>
        /// The order matters: Datasource must be set before the type list is built, since
        /// GetDocTypesList reads and may change its template ID, and UserID must be set before the
        /// settings lookups.
        /// </summary>
        public void DataBind(long userID, CDocDataSet datasource)
        {
            // Created once per binding and kept across type changes, so values collected from one
            // template can still be carried into later ones.
            globalFields = new Dictionary<long, FieldValue>();
            Datasource = datasource;
            UserID = userID;
            // Blocks influencing default updates until DataBind(false) has bound all controls and
            // sets this back to true.
            allowInfluencingFieldChanges = false;
            PopulateHeaderTypesList();
            DataBindDocTypesList();
            SetFlowType();
            SetIDLabel();
            SetOwnerLabel();

            if (AddinHelper.IsInstalledForOutlook())
            {
                // The open-in-mail-client button is only usable for a saved document that relates
                // to this user and is no longer a draft; it is hidden entirely when the add-in
                // helper reports no install.
                btnOpenFromOutlook.Enabled = datasource.PrimaryDoc.DocID > 0 && datasource.RelatedToItem(userID) && !datasource.PrimaryDoc.IsDraftStatus;
            }
            else
            {
                btnOpenFromOutlook.Visible = false;
            }

            DataBind(false);
            // Registered after the first bind, so the radio buttons and privacy boxes set
            // programmatically above do not mark the dialog as changed.
            RegisterToEvents();
        }

        /// <summary>
        /// Binds the controls to the working copy; called with false on first load and with true
        /// from OnTypeChanged, where the controls were unbound and the template was just replaced.
        /// </summary>
        private void DataBind(bool TypeChanged)
        {
            if (m_datasource.PrimaryDoc.CustomTemplateID != 0)
            {
                // Loads the template for the current type and binds the creator fields panel; a
                // document with type 0 has no template.
                UpdateAttributesFromType();
            }
            else
            {
                m_template = null;
            }

            // Writes the subject into the row on every change; UndoDataBind clears this binding
            // before a rebind, since adding a second binding for the same property throws.
            tbSubject.DataBindings.Add("Text", m_datasource.PrimaryDoc, "Subject", true, DataSourceUpdateMode.OnPropertyChanged);
            usersTo.DataBind(m_userID, m_datasource, m_template);
            usersCc.DataBind(m_userID, m_datasource, m_template);
            docAttachments.DataBind(m_userID, m_datasource, m_template);

            // Template defaults for subject and recipients are applied only after a type change
            // and only when both recipient boxes are empty, so names the user already entered are
            // not overwritten.
            if (m_datasource.PrimaryDoc.CustomTemplateID != 0 && usersTo.GetNames().Trim() == string.Empty && usersCc.GetNames().Trim() == string.Empty && TypeChanged)
            {
                updateSystemFieldsFromTemplate();
            }

            usersTo.AddAutoComplete();
            usersCc.AddAutoComplete();
            usersTo.AllowCopyUsers = usersCc.AllowCopyUsers = true;
            // Button captions such as "To..." become "To" once the trailing dots are trimmed.
            usersTo.Label = btnTo.Text.TrimEnd(new char[] { '.' });
            usersCc.Label = btnCc.Text.TrimEnd(new char[] { '.' });

            // DelegatePrivacy is a bit set: bit 1 maps to hiding from delegates and bit 2 to
            // hiding from recipients' delegates; a value of 3 checks both boxes.
            chkHideFromDelegates.Checked = (m_datasource.PrimaryDoc.DelegatePrivacy & 1) != 0;
            chkHideFromRecipientsDelegates.Checked = (m_datasource.PrimaryDoc.DelegatePrivacy & 2) != 0;

            // Only the document's creator, compared with the account ID from the delegate agent,
            // may change privacy; the recipients' delegates option additionally requires draft
            // status.
            bool canHideFromDelegates = m_datasource.PrimaryDoc.CreatedBy == ClientProxy.Instance.DelegateAgentAPI.UserAccountId;

            chkHideFromDelegates.Enabled = canHideFromDelegates;
            chkHideFromRecipientsDelegates.Enabled = canHideFromDelegates && m_datasource.PrimaryDoc.IsDraftStatus;


            CheckBoxSendNotifications.Checked = m_datasource.PrimaryDoc.MailOptionKey == (int)SendMailEnum.REQUESTED;
            // Notifications can be toggled by the creator, or by anyone while the document is a
            // draft.
            CheckBoxSendNotifications.Enabled = canHideFromDelegates || m_datasource.PrimaryDoc.IsDraftStatus;



            // Any publish method other than Attachment selects the link option.
            if(_publishMehod == DocumentPublishType.Attachment)
            {
                rBtnAttchment.Checked = true;
            }
            else
            {
                rBtnLink.Checked = true;
            }
            UsersCopyHelper.AddCopyUsersContextMenu(this.Controls, this.RightToLeft);

            allowInfluencingFieldChanges = true;
            // Influencing defaults are applied only after a type change, once the gate above is
            // open.
            if (TypeChanged)
            {
                VerifyInfluencingField();
            }

            SetApprovalProcessButton();

            ApplyRules();
        }

        /// <summary>
        /// Asks the rule helper which fields to hide, passing "Edit" for a saved document and
        /// "Create" for a new one, and hides the matching label or button together with its input;
        /// a null or empty list hides nothing.
        /// </summary>
        private void ApplyRules()
        {
            List<string> hiddenFieldsNames = DocumentRuleHelper.Instance.GetHiddenFields(m_userID, m_datasource.PrimaryDoc.DocID > 0 ? "Edit" : "Create", m_datasource, m_template);
            if (hiddenFieldsNames != null && hiddenFieldsNames.Count > 0)
            {
                if (hiddenFieldsNames.Contains("Subject"))
                {
                    lblSubject.Visible = false;
                    tbSubject.Visible = false;
                }
                if (hiddenFieldsNames.Contains("TO"))
                {
                    btnTo.Visible = false;
                    usersTo.Visible = false;
                }
                if (hiddenFieldsNames.Contains("CC"))
                {
                    btnCc.Visible = false;
                    usersCc.Visible = false;
                }
            }
        }

        /// <summary>
        /// The approval button is enabled only when the template's approval JSON allows it and the
        /// document is saved, related to the user and still a draft; with no template or no
        /// template row it stays disabled.
        /// </summary>
        private void SetApprovalProcessButton()
        {
            var isApprovalMode = false;
            if (m_template != null && m_template.Template != null && m_template.Template.Count > 0 &&
                new ApprovalProcess(m_template.Template[0].ApprovalProcessJSON).ApprovalProcessAllowed)
            {
                isApprovalMode = Datasource.PrimaryDoc.DocID > 0 &&
                                 Datasource.RelatedToItem(UserID) &&
                                 Datasource.PrimaryDoc.IsDraftStatus;
            }

            btnApprovalProcess.Enabled = isApprovalMode;
        }

        /// <summary>
        /// Releases every binding that DataBind sets up, so OnTypeChanged can replace the
        /// document's template and then bind again without duplicate bindings or context menus.
        /// </summary>
        private void UndoDataBind()
        {
            userFieldsPanel1.UndoDataBind();
            docAttachments.UndoDataBind();
            usersTo.UndoDataBind();
            usersCc.UndoDataBind();
            tbSubject.DataBindings.Clear();
            UsersCopyHelper.delContextMenus(this.Controls);
        }

        /// <summary>
        /// Maps the linear progress box onto the flow type: checked gives LinearProgress, anything
        /// else NoFlow.
        /// </summary>
        public FlowType ReadFlowType()
        {
            if (chkLinearProgress.Checked)
                return FlowType.LinearProgress;
            else
                return FlowType.NoFlow;
        }

        private void SetFlowType()
        {
            // The flow type can only be changed while the document is a draft.
            chkLinearProgress.Checked = m_datasource.FlowType == FlowType.LinearProgress;
            chkLinearProgress.Enabled = m_datasource.PrimaryDoc.IsDraftStatus;
        }

        /// <summary>
        /// Fills the type combo, disables it for saved documents or for a type the user has no
        /// right to, and selects the current type.
        /// </summary>
        private void DataBindDocTypesList()
        {
            List<KeyValuePair<long, string>> typesDataSource = GetDocTypesList();

            cmbType.DisplayMember = "Value";
            cmbType.DataSource = typesDataSource;

            if (m_datasource.PrimaryDoc.DocID > 0 || !hasRightToSelectedType)
            {
                cmbType.Enabled = false;
            }

            SetSelectedItem(typesDataSource);
            // Attached after the initial selection, so setting SelectedValue above does not run
            // OnTypeChanged.
            cmbType.SelectedValueChanged += new System.EventHandler(this.cmbType_SelectedValueChanged);
        }

        /// <summary>
        /// Selects the first entry as a fallback, then the entry whose key matches the document's
        /// template ID; the whole key/value pair is used as the selected value.
        /// </summary>
        private void SetSelectedItem(List<KeyValuePair<long, string>> typesDataSource)
        {
            if (typesDataSource.Count > 0)
            {
                cmbType.SelectedValue = typesDataSource[0];
            }

            foreach (var item in typesDataSource)
            {
                if (item.Key == m_datasource.PrimaryDoc.CustomTemplateID)
                {
                    cmbType.SelectedValue = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the type list: an entry with key 0 for "no type" when the user's settings allow
        /// it, then each favourite template. A document without a type gets the first listed
        /// template when "no type" is not allowed. When the document's type is not in the list, it
        /// is appended with the document's own template name and hasRightToSelectedType is cleared;
        /// for favourites 5 and 7 and a document of type 9 the list is 5, 7, 9.
        /// </summary>
        private List<KeyValuePair<long, string>> GetDocTypesList()
        {
            List<KeyValuePair<long, string>> typesList = new List<KeyValuePair<long, string>>();
            var settings = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID);
            bool isNoTypeAllowed = settings.AllowNonTypeItems;
            if (isNoTypeAllowed)
            {
                typesList.Add(new KeyValuePair<long, string>(0, Properties.Resources.TypeNoType));
            }

            // Fetching the document Favorite Templates
            var templates = ClientProxy.Instance.DelegateAgentAPI.GetFavoriteTemplatesTableFromSettings(UserID, DocTypeEnum.FormDocType).Rows;
            if (templates != null)
            {
                foreach (CSettingsDataSet.FavoriteTemplatesRow template in templates)
                {
                    typesList.Add(new KeyValuePair<long, string>(template.TemplateID, template.Name));
                }
            }

            if (!isNoTypeAllowed && Datasource.PrimaryDoc.CustomTemplateID == 0 && typesList.Count > 0)
            {
                Datasource.PrimaryDoc.CustomTemplateID = typesList[0].Key;
            }

            if (Datasource.PrimaryDoc.CustomTemplateID != 0)
            {
                hasRightToSelectedType = false;
                foreach (var type in typesList)
                {
                    if (type.Key == Datasource.PrimaryDoc.CustomTemplateID)
                    {
                        hasRightToSelectedType = true;
                    }
                }

                if (!hasRightToSelectedType)
                {
                    typesList.Add(new KeyValuePair<long, string>(Datasource.PrimaryDoc.CustomTemplateID, Datasource.PrimaryDoc.CustomTemplateName));
                }
            }
            else
            {
                hasRightToSelectedType = true;
            }

            return typesList;
        }

        private void OnTypeChanged()
        {
            // The selected value is the pair itself, so the key is the new template ID and 0 means
            // no type.
            KeyValuePair<long, string> selectedDocType = (KeyValuePair<long, string>)cmbType.SelectedValue;

            // Must run before the CancelEdit loop below, so the values still being edited in the
            // custom fields are captured.
            CollectGlobalFieldsValues();

            // Reset the Custom Fields
            foreach (var row in m_datasource.CustomFields)
            {
                // Drops pending edits on the custom field rows before the template is replaced.
                row.CancelEdit();
            }

            try
            {
                // Resolves typed To names before unbinding; if the user cancels the resolve
                // prompt, the type change still goes on.
                usersTo.Resolve();
            }
            catch (UserCanceledException)
            {
                // simply user cancled a resolve requested. 
            }

            // Unbind the document sources
            UndoDataBind();
            
            // Replace the document with new template
            CDocTemplateSync.ReplaceCDocTemplate(m_userID, m_datasource, selectedDocType.Key, globalFields);

            // Start tracking changes
            foreach (var row in m_datasource.CustomFields)
            {
                // Skip the Deleted rows
                if (row.RowState != DataRowState.Deleted)
                {
                    // Rows are put back into edit mode so that later CancelEdit and EndEdit calls
                    // keep working; deleted rows are skipped because BeginEdit on them throws.
                    row.BeginEdit();
                }
            }
            foreach (var row in m_datasource.Attachments)
            {
                // Skip the Deleted rows
                if (row.RowState != DataRowState.Deleted)
                {
                    row.BeginEdit();
                }

            }


            // Rebind the newly created document
            DataBind(true);

        }


        /// <summary>
        /// Stores into globalFields the value of each custom field that is a non-private field of
        /// the old template. Number and lookup values, dates and floats are stored as strings;
        /// text, hyperlink and phone values are stored as they are. Rows with a null value or
        /// display string, and other data types, are skipped. A number field 12 holding 3 shown as
        /// "Three" gives globalFields[12] = {"Three", "3"}, which replaces any earlier entry for
        /// that field.
        /// </summary>
        private void CollectGlobalFieldsValues()
        {
            // Retrieving the old template
            CTemplateDataset oldTemplate = CDocTemplateSync.GetDocTemplate(m_userID, m_datasource);

            Dictionary<long, DataRow> relatedDocTemplateFields = new Dictionary<long, DataRow>();
            if (oldTemplate != null && oldTemplate.Fields != null)
            {
                foreach (CTemplateDataset.FieldsRow row in oldTemplate.Fields)
                {
                    // The first row seen for a field ID wins; private fields never take part in
                    // the carry-over.
                    if (!row.IsPrivate && !relatedDocTemplateFields.ContainsKey(row.FieldID))
                    {
                        relatedDocTemplateFields[row.FieldID] = row;
                    }
                }

                // This code v2.0 assume that the globalFields includes only non-private fields
                if (relatedDocTemplateFields != null)
                {
                    foreach (var oldDataRow in m_datasource.CustomFields)
                    {
                        if (relatedDocTemplateFields.ContainsKey(oldDataRow.FieldID))
                        {
                            switch (oldDataRow.FieldDataType)
                            {
                                case (int)FieldDataTypeEnum.NUMBER:
                                case (int)FieldDataTypeEnum.LOOKUP:
                                    if (!oldDataRow.IsIntValueNull() && !oldDataRow.IsFieldDisplayStringNull())
                                    {
                                        globalFields[oldDataRow.FieldID] = new FieldValue { FieldDisplayString = oldDataRow.FieldDisplayString, Value = oldDataRow.IntValue.ToString() };
                                    }
                                    break;

                                case (int)FieldDataTypeEnum.DATE:
                                    if (!oldDataRow.IsDateValueNull() && !oldDataRow.IsFieldDisplayStringNull())
                                    {
                                        globalFields[oldDataRow.FieldID] = new FieldValue { FieldDisplayString = oldDataRow.FieldDisplayString, Value = oldDataRow.DateValue.ToString() };
                                    }
                                    break;

                                case (int)FieldDataTypeEnum.FLOAT:
                                    if (!oldDataRow.IsFloatValueNull() && !oldDataRow.IsFieldDisplayStringNull())
                                    {
                                        globalFields[oldDataRow.FieldID] = new FieldValue { FieldDisplayString = oldDataRow.FieldDisplayString, Value = oldDataRow.FloatValue.ToString() };
                                    }
                                    break;

                                case (int)FieldDataTypeEnum.TEXT:
                                case (int)FieldDataTypeEnum.HYPERLINK:

                                case (int)FieldDataTypeEnum.PHONE:
                                    if (!oldDataRow.IsStringValueNull() && !oldDataRow.IsFieldDisplayStringNull())
                                    {
                                        globalFields[oldDataRow.FieldID] = new FieldValue { FieldDisplayString = oldDataRow.FieldDisplayString, Value = oldDataRow.StringValue };
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Called from the Datasource setter on the fresh copy; rows in edit mode keep their
        /// pending values apart until EndEdit or CancelEdit.
        /// </summary>
        private void BeginEdit()
        {
            // Start tracking changes
            foreach (DataTable table in m_datasource.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Skip the Deleted rows
                    if (row.RowState != DataRowState.Deleted)
                    {
                        row.BeginEdit();
                    }
                }
            }
        }

        /// <summary>
        /// Any failure while loading the template or binding the creator fields is logged and
        /// swallowed; m_template then keeps whatever value it already had.
        /// </summary>
        private void UpdateAttributesFromType()
        {
            try
            {
                // Retrieving the new template
                m_template = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(m_userID, m_datasource.PrimaryDoc.CustomTemplateID);
                userFieldsPanel1.DataBind(m_userID, m_datasource, m_template);
                userFieldsPanel1.BindControls();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to bind creator fields on document properties dialog", ex);
            }
        }

        /// <summary>
        /// Applies template defaults that are marked by -1 in each ID column: the "Subject" default
        /// sets the subject, and "TO" and "CC" fill the recipient boxes.
        /// </summary>
        private void updateSystemFieldsFromTemplate()
        {
            if (m_template != null && m_template.FieldsDefaults != null && m_template.FieldsDefaults.Count > 0)
            {
                foreach (var row in m_template.FieldsDefaults)
                {
                    if (row.FieldID == -1 && row.FieldID == -1 && row.LookupID == -1 && row.CustomFieldID == -1 )
                    {
                        switch (row.Name)
                        {
                            case "Subject":
                                m_datasource.PrimaryDoc.Subject = row.Value;
                                break;

                            case "TO":
                                AddUsersToUserControl(usersTo, row.Value, row.TemplateID);
                                break;

                            case "CC":
                                AddUsersToUserControl(usersCc, row.Value, row.TemplateID);
                                break;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// values is a comma-separated list of user IDs; each ID is mapped to a name through the
        /// template's field defaults and resolved to a user. An entry that does not parse becomes
        /// 0, and IDs with no name or no resolved user are skipped. The collected list is then
        /// assigned to the control; any error is only logged at debug level.
        /// </summary>
        private void AddUsersToUserControl(UsersSelectBox control, string values, long templateID)
        {
            try
            {
                List<IResolvable> list = new List<IResolvable>();

                var nameIDMapper = SelraNia.Client.Logic.Helpers.TypeHelper.GetNameIDMapperFromFieldDefaults(m_userID, templateID);
                foreach (var nameID in values.Split(','))
                {
                    long userID;
                    long.TryParse(nameID, out userID);

                    string name = nameIDMapper.ContainsKey(userID) ? nameIDMapper[userID] : null;

                    if (!string.IsNullOrEmpty(name))
                    {
                        IResolvable user = UserResolverAgent.Instance.ResolveUserName(name.Trim(), false);
                        if (user != null)
                        {
                            list.Add(user);
                        }
                    }

                }

                control.ResolvedNames = list;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Debug("AddUsersToUserControl has failed for control " + control.Name + " and values " + values, ex);
            }

        }


        /// <summary>
        /// Binds the header combo, selects the first entry, then selects the entry whose file name,
        /// without extension and ignoring case, matches the preset header. A preset "Letter.dotx"
        /// matches a path ending in "letter.docx". With no preset, the first entry stays selected.
        /// </summary>
        private void PopulateHeaderTypesList()
        {
            if (headerTypes != null)
            {
                cmbHeaderType.DisplayMember = "Value";
                cmbHeaderType.DataSource = headerTypes;

                if (headerTypes.Count > 0)
                {
                    cmbHeaderType.SelectedValue = headerTypes[0];
                    if (selectedHeaderType.Value != null)
                    {
                        var tempSelectedHeaderTypePath = selectedHeaderType.Value.ToLower();
                        // ignore file type. Compare path without FileType
                        tempSelectedHeaderTypePath = Path.GetFileNameWithoutExtension(tempSelectedHeaderTypePath);
                        foreach (var headerType in headerTypes)
                        {
                            string headerTypeAddFileExt = Path.GetFileNameWithoutExtension(headerType.Key.Path);
                            if (tempSelectedHeaderTypePath == headerTypeAddFileExt.ToLower())
                            {
                                cmbHeaderType.SelectedValue = headerType;
                                break;
                            }
                        }
                    }

                    // Records the chosen header before the change handler is attached, so the
                    // initial selection is not counted as a user change.
                    SetSelectedHeaderType();
                    cmbHeaderType.SelectedValueChanged += new System.EventHandler(this.cmbHeaderType_SelectedValueChanged);
                }
            }
        }

        private void OnHeaderTypeChanged()
        {
            SetSelectedHeaderType();
        }

        private void SetSelectedHeaderType()
        {
            selectedHeaderType = (KeyValuePair<IPathProperty, string>)cmbHeaderType.SelectedValue;
        }

        /// <summary>
        /// If the data was already saved, the form closes with OK. Otherwise recipients are
        /// resolved, and cancelling that prompt keeps the form open. With no changes it closes with
        /// Cancel; if there are changes, the user is asked whether to save them. Declining clears
        /// the dirty flag and closes with Cancel, while accepting saves, and the save may set
        /// e.Cancel.
        /// </summary>
        private void OnFormClosing(CancelEventArgs e)
        {
            if (m_isSaved)
            {
                // Data was saved
                DialogResult = DialogResult.OK;
                return;
            }


            // Resolve fields
            try
            {
                usersTo.Resolve();
                usersCc.Resolve();
            }
            catch (UserCanceledException)
            {
                e.Cancel = true;
                return;
            }

            if (!CheckRecentChanges() && !hasAdditionalChanges)
            {
                // No changes for document or doc properties 
                DialogResult = DialogResult.Cancel;
                return;
            }

            if (LocalizedMessageBox.Show(Messages.Confirmations.SaveChanges, Captions.SelraNia, MessageBoxExButtons.YesNo, MessageBoxIcon.Warning) == DialogResultEx.Yes)
            {
                SaveChanges(e);
            }
            else
            {
                m_datasource.ClearDirtyProperty();
                DialogResult = DialogResult.Cancel;
                return;
            }


        }

        /// <summary>
        /// Reports whether anything changed: edit-mode modifications first, then a comparison that
        /// loads the original as an unchanged baseline and merges the working copy over it, so
        /// added or deleted rows appear through GetChanges; the dirty flag and the inherited
        /// CheckChanges are checked as well.
        /// </summary>
        private bool CheckRecentChanges()
        {
            if (m_datasource.HasChangesEditModeModifiedOnly())
            {
                return true;
            }
            else
            {
                DataSet ds = new CDocDataSet();
                ds.Merge(m_origDataSource);
                ds.AcceptChanges();
                ds.Merge(Datasource);
                DataSet changes = ds.GetChanges(DataRowState.Added);  // check if added subentities was added
                if (ds.GetChanges(DataRowState.Deleted) != null || changes != null || m_datasource.HasDirtyProperty())
                {
                    return true;
                }

                if (CheckChanges())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Resolves all controls first; a cancelled resolve sets e.Cancel and leaves the data
        /// untouched.
        /// </summary>
        private void SaveChanges(CancelEventArgs e)
        {
            // Resolve all controls
            try
            {
                Resolve(Controls);
            }
            catch (UserCanceledException)
            {
                e.Cancel = true;
                return;
            }

            // The publish method is written to local storage only when it differs from the current
            // value, using the per-user key.
            if (rBtnAttchment.Checked)
            {
                if(_publishMehod != DocumentPublishType.Attachment)
                {
                    _publishMehod = DocumentPublishType.Attachment;
                    var key = string.Format("{0}_{1}", UserID.ToString(), DOCUMENT_PUBLISH_TYPE);
                    ClientProxy.Instance.LocalStorageAPI.Write(key, (int)_publishMehod);
                }
            }
            else
            {
                if(_publishMehod != DocumentPublishType.Link)
                {
                    _publishMehod = DocumentPublishType.Link;
                    var key = string.Format("{0}_{1}", UserID.ToString(), DOCUMENT_PUBLISH_TYPE);
                    ClientProxy.Instance.LocalStorageAPI.Write(key, (int)_publishMehod);
                }
            }


            // Save privacy settings
            if (chkHideFromDelegates.Checked)
            {
                // Sets or clears each privacy bit separately; with the stored value 3, the first
                // box unchecked and the second checked, the value becomes 3 & ~1 = 2 and then 2 |
                // 2 = 2.
                m_datasource.PrimaryDoc.DelegatePrivacy |= 1;
            }
            else
            {
                m_datasource.PrimaryDoc.DelegatePrivacy &= ~1;
            }

            if (chkHideFromRecipientsDelegates.Checked)
            {
                m_datasource.PrimaryDoc.DelegatePrivacy |= 2;
            }
            else
            {
                m_datasource.PrimaryDoc.DelegatePrivacy &= ~2;
            }

            // An unchecked box stores NOBODY and a checked box stores REQUESTED.
            m_datasource.PrimaryDoc.MailOptionKey = CheckBoxSendNotifications.Checked == false ? (int)SendMailEnum.NOBODY : (int)SendMailEnum.REQUESTED;
            //update FLowType
            FlowType flowType = ReadFlowType();

            if (m_datasource.FlowType != flowType)
            {
                m_datasource.FlowType = flowType;
            }
            EndEdit(EndEditMode.SaveChanges, false);
            DialogResult = DialogResult.OK;
            // Update the datasource
            foreach (DataTable table in m_datasource.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Unchanged rows may still hold edits in progress: they are committed when
                    // their fields differ, and their edit is cancelled otherwise. Modified and
                    // added rows are always committed.
                    if (row.RowState == DataRowState.Unchanged)
                    {
                        // Custom fields can be Unchange but with changing in statte and company row 
                        if (DataSetExtentions.FieldsHasChangedInRow(row))
                        {
                            row.EndEdit();
                        }
                        else
                        {
                            row.CancelEdit();
                        }

                    }
                    if (row.RowState == DataRowState.Modified)
                    {
                        row.EndEdit();
                    }

                    if (row.RowState == DataRowState.Added)
                    {
                        row.EndEdit();
                    }
                }
            }

            // Copies the committed edits back into the caller's dataset, which is the same object
            // the caller passed to DataBind.
            m_origDataSource.Clear();
            m_origDataSource.Merge(m_datasource);
            m_datasource.ClearDirtyProperty();
            // Makes the FormClosing handler close the form with OK without asking again, for
            // example right after btnOK_Click calls Close.
            m_isSaved = true;
        }

        /// <summary>
        /// Any change of publish method or privacy box marks the dialog as having additional
        /// changes for the close check.
        /// </summary>
        private void RegisterToEvents()
        {
            rBtnAttchment.CheckedChanged += new System.EventHandler(btn_CheckedChanged);
            rBtnLink.CheckedChanged += new System.EventHandler(btn_CheckedChanged);
            chkHideFromDelegates.CheckedChanged += new System.EventHandler(btn_CheckedChanged);
            chkHideFromRecipientsDelegates.CheckedChanged += new EventHandler(btn_CheckedChanged);
        }

        /// <summary>
        /// For a new document with a template, pushes the defaults of each influencing field. A
        /// float field uses the document's current value as the range key, and any read or apply
        /// error is swallowed. Any other influencing field applies each of its default lookup
        /// values.
        /// </summary>
        protected void VerifyInfluencingField()
        {
            //influencing fields should be treated only for new documents
            if (Datasource.PrimaryDoc.DocID > 0)
            {
                return;
            }

            if (m_template != null)
            {
                foreach (CTemplateDataset.FieldsRow fieldsRow in m_template.Fields)
                {
                    if (fieldsRow.IsInfluencing)
                    {
                        if(fieldsRow.DataType == (int)FieldDataTypeEnum.FLOAT)
                        {
                            DataRow[] rows = m_datasource.CustomFields.Select("FieldID = " + fieldsRow.FieldID);
                            long orderedResourceID = -1;
                            float? value = null;
                            try
                            {
                                if (rows != null && rows.Length != 0)
                                {
                                    value = Convert.ToSingle((double)rows[0]["FloatValue"]);
                                    InfluencingFieldsDataBind(m_template, fieldsRow.FieldID, orderedResourceID, value);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            foreach (CTemplateDataset.LookupValuesRow lookupRow in m_template.LookupValues)
                            {
                                if (lookupRow.FieldID == fieldsRow.FieldID && lookupRow.IsDefault)
                                {
                                    InfluencingFieldsDataBind(m_template, lookupRow.FieldID, lookupRow.LookupID);
                                }
                            }
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Selects the template's field defaults for the field and lookup, or for the field alone
        /// when a range value is given with a negative lookup ID. For template 30, field 4 and
        /// lookup 8 the filter is "TemplateID = 30 AND FieldID = 4 AND LookupID = 8". The matching
        /// defaults are grouped by custom field ID and passed to ControlValueUpdate. Nothing
        /// happens until binding has opened the gate.
        /// </summary>
        public void InfluencingFieldsDataBind(CTemplateDataset template, long fieldID, long lookupID, float? range = null)
        {
            if (!allowInfluencingFieldChanges)
            {
                return;
            }

            string selectQuery = string.Format("TemplateID = {0} AND FieldID = {1} AND LookupID = {2}", template.Template.Rows[0]["TemplateID"], fieldID, lookupID);

            if (lookupID < 0 && range.HasValue)
            {
                selectQuery = string.Format("TemplateID = {0} AND FieldID = {1}", template.Template.Rows[0]["TemplateID"], fieldID);
            }

            DataRow[] rows = template.FieldsDefaults.Select(selectQuery);
            if (rows.Length != 0)
            {
                long customFieldID;
                KeyValuePair<string, string> keyValuePair;
                Dictionary<long, List<KeyValuePair<string, string>>> fieldValues = new Dictionary<long, List<KeyValuePair<string, string>>>();
                foreach (CTemplateDataset.FieldsDefaultsRow fieldsDefaultsRow in rows)
                {
                    customFieldID = fieldsDefaultsRow.CustomFieldID;
                    if (lookupID < 0 && range.HasValue && !string.IsNullOrEmpty(fieldsDefaultsRow.Range))
                    {
                        try
                        {
                            // The range text is searched for "Upper": up to the closing brace and
                            // for "Lower": up to the next comma and quote. For
                            // {"Lower":1.5,"Upper":10} this reads 10 and 1.5, so a value of 12
                            // skips the row.
                            var lowerIndex = fieldsDefaultsRow.Range.Substring(fieldsDefaultsRow.Range.IndexOf("\"Upper\":") + "\"Upper\":".Length);
                            var upperValue = float.Parse(lowerIndex.Substring(0, lowerIndex.IndexOf("}")));
                            lowerIndex = fieldsDefaultsRow.Range.Substring(fieldsDefaultsRow.Range.IndexOf("\"Lower\":") + "\"Lower\":".Length);
                            var lowerValue = float.Parse(lowerIndex.Substring(0, lowerIndex.IndexOf(",\"")));
                            if(!(range >= lowerValue && range <= upperValue))
                            {
                                continue;
                            }                            
                        }
                        catch(Exception exc)
                        {
                            // A range that cannot be parsed is logged and its row skipped, so
                            // other rows still apply.
                            SelraNia.Common.Logging.Log.ClientLog.Error("Can't parse json range: " + fieldsDefaultsRow.Range + " from fieldID : " + fieldID + " with customFieldID: " + customFieldID, exc);
                            continue;
                        }
                    }
                    keyValuePair = new KeyValuePair<string, string>(fieldsDefaultsRow.Name, fieldsDefaultsRow.Value);
                    if (fieldValues.ContainsKey(customFieldID))
                    {
                        fieldValues[customFieldID].Add(keyValuePair);
                    }
                    else
                    {
                        fieldValues.Add(customFieldID, new List<KeyValuePair<string, string>> { keyValuePair });
                    }
                }

                ControlValueUpdate(m_userID, fieldValues, Controls, (long)template.Template.Rows[0]["TemplateID"]);
            }
        }


        /// <summary>
        /// The key -1 carries system fields: "subject" sets both the row and the text box, while
        /// "to" and "cc" fill the recipient boxes, all matched case-insensitively. Every key, -1
        /// included, is then offered to each influencable control in the tree.
        /// </summary>
        public void ControlValueUpdate(long userID, Dictionary<long, List<KeyValuePair<string, string>>> fieldValues, Control.ControlCollection controls, long templateID)
        {
            // first check system fields
            if (fieldValues.ContainsKey(-1) && fieldValues[-1] != null && fieldValues[-1].Count > 0)
            {
                foreach (KeyValuePair<string, string> row in fieldValues[-1])
                {
                    if (row.Key.ToLower() == "subject")
                    {
                        if (m_datasource != null)
                        {
                            m_datasource.PrimaryDoc.Subject = tbSubject.Text = row.Value;
                        }
                    }
                    else if (row.Key.ToLower() == "to" || row.Key.ToLower() == "cc")
                    {
                        var control = row.Key.ToLower() == "to" ? usersTo : usersCc;
                        AddUsersToUserControl(control, row.Value, templateID);
                    }
                }
            }

            bindChildControls(userID, fieldValues, controls);
        }

        private void bindChildControls(long userID, Dictionary<long, List<KeyValuePair<string, string>>> fieldValues, Control.ControlCollection controls)
        {
            try
            {
                // Iterates over a copy of the collection, so controls that change their children
                // while updating do not break the loop.
                Control[] ctrls = new Control[controls.Count];
                controls.CopyTo(ctrls, 0);
                foreach (Control ctrl in ctrls)
                {
                    // Each influencable control gets the values and its errors are logged without
                    // stopping the walk; the walk then descends into that control's children,
                    // depth first.
                    if (ctrl is Iinfluencable)
                    {
                        try
                        {
                            ((Iinfluencable)ctrl).UpdateValues(userID, fieldValues);
                        }
                        catch (Exception ex)
                        {
                            Log.ClientLog.Error(string.Format("Failed to update influencing value in control '{0}'.", ctrl.Name), ex);
                        }
                    }

                    bindChildControls(userID, fieldValues, ctrl.Controls);
                }
            }
            catch (Exception ex)
            {
                // If the walk itself fails, the names of the controls at this level are joined
                // with ", " for the log.
                string controlsName = string.Empty;
                foreach (Control control in controls)
                {
                    controlsName += controlsName.Length > 0 ? ", " : "";
                    controlsName += control.Name;
                }
                Log.ClientLog.Error("bindChildControls had failed for controls " + controlsName , ex);
            }
        }


        #endregion

        #region Event Handlers
        private void cmbType_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                OnTypeChanged();
            }
            catch (Exception exc)
            {
                ExceptionHandler.Instance.Publish(exc, Messages.Errors.DocOpenFailed);
            }
        }

        private void cmbHeaderType_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Any header choice the user makes counts as a change that needs saving.
                hasAdditionalChanges = true;
                OnHeaderTypeChanged();
            }
            catch (Exception exc)
            {
                ExceptionHandler.Instance.Publish(exc, Messages.Errors.DocOpenFailed);
            }
        }

        #endregion

        /// <summary>
        /// Funnels every close path through OnFormClosing, including the cancel button, the Escape
        /// key and the OK button after it saves.
        /// </summary>
        private void DocumentPropertiesDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                OnFormClosing(e);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocOpenFailed);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocOpenFailed);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // A local event args object lets a cancelled resolve in SaveChanges keep the
                // dialog open; after a save, Close finds m_isSaved set and does not ask again.
                CancelEventArgs ev = new CancelEventArgs();
                SaveChanges(ev);
                if (!ev.Cancel)
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocOpenFailed);
            }
        }

        private void btnOpenFromOutlook_Click(object sender, EventArgs e)
        {
            try
            {
                // A missing permission is published without the generic open-failure message.
                EntityFormActionsHelper.Instance.OpenInOutlook(m_userID, m_datasource.PrimaryDoc.DocID);
            }
            catch (UserNoPermissionException ex)
            {
                ExceptionHandler.Instance.Publish(ex);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocOpenFailed);
            }
        }

        private void btnApprovalProcess_Click(object sender, EventArgs e)
        {
            try
            {
                OnApprovalProcessClick?.Invoke(Datasource.PrimaryDoc.DocID, m_template);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.ErrorOpeningApprovalProcessDoc);
            }
        }

        private void btnTo_Click(object sender, EventArgs e)
        {
            try
            {
                usersTo.OpenGal(btnTo.Text);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocOpenFailed);
            }
        }

        private void btnCc_Click(object sender, EventArgs e)
        {
            try
            {
                usersCc.OpenGal(btnCc.Text);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocOpenFailed);
            }
        }

        private void DocumentPropertiesDialog_Activated(object sender, System.EventArgs e)
        {
            try
            {
                // On first activation, loads the template for the document's type; a template that
                // comes back with no rows is treated as no access to that type, and a message is
                // shown.
                if (firstActivation)
                {
                    firstActivation = false;
                    var template = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(UserID, Datasource.PrimaryDoc.CustomTemplateID);
                    if (template != null && template.Template != null && template.Template.Count == 0)
                    {
                        LocalizedMessageBox.Show(Properties.Resources.NoAccessToType, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Asterisk, true, "SelraNia.Client.View.BaseForm.Activate.NoAccessToType");
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocOpenFailed);
            }
        }

        private void chkBoxHeader_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Only counts as a change once a document is bound, so presetting
                // IsHeaderOnDocument before DataBind is not treated as an edit.
                if (m_datasource != null)
                {
                    hasAdditionalChanges = true;
                }
                // Set header type to non active, if header is not checked
                if (chkBoxHeader.Checked)
                {
                    cmbHeaderType.Enabled = true;
                }
                else
                {
                    cmbHeaderType.Enabled = false;
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocOpenFailed);
            }
        }

        private void btn_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Shared by the publish and privacy controls; like the header box, it only counts
                // a change once a document is bound.
                if (m_datasource != null)
                {
                    hasAdditionalChanges = true;
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocOpenFailed);
            }
        }
    }
}
