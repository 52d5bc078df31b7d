/*
 * Edits one best-practice action of a template: the action type is chosen from a combo, the link
 * text and tooltip are typed in, and the type-specific parameters are edited on a tab whose Tag
 * holds a parameter control. DataBind must be called before the dialog is shown; it loads the
 * values with change events detached and then attaches them. Each change of the combo adds a new
 * action and its parameter rows to the shared CTemplateDataset, then binds the matching tab's
 * control to that action's parameters. On close, OK saves the visible control, Cancel rejects its
 * changes, and any other close asks the user whether to save pending edits. ActionLink builds the
 * result from the fields the dialog keeps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.View.BestPracticeControls;
using SelraNia.Client.View.Properties;
using SelraNia.Common.BestPractice;
using SelraNia.Common.BestPractice.Regex;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using Janus.Windows.UI.Tab;

namespace SelraNia.Client.View.Dialogs
{
    public partial class BestPracticeActionEditorDialog : Form, IBestPracticeActionEditor
    {
        #region class members

        /// <summary>
        /// Fields filled by DataBind; m_actionGuid is replaced each time the combo adds a new
        /// action to the template.
        /// </summary>
        long m_practiceID;
        BestPracticeActionType m_actionType;
        CTemplateDataset m_template;
        long m_userID;
        string m_actionGuid;
        /// <summary>
        /// Action type and display name pairs used as the combo's data source; built once and
        /// reused by later DataBind calls.
        /// </summary>
        List<KeyValuePair<BestPracticeActionType, string>> actionValues;

        /// <summary>
        /// Tracks edits to the dialog's own fields (type, text, tooltip); edits inside the tab
        /// controls are tracked by their own IsDirty.
        /// </summary>
        bool m_isDirty;
        /// <summary>
        /// Link text put into ActionLink; kept as given when it holds markup, otherwise replaced by
        /// whatever is typed.
        /// </summary>
        string m_origText;

        /// <summary>
        /// Set by the OK and Cancel clicks so FormClosing skips the unsaved-changes prompt.
        /// </summary>
        bool ignoreChanges;

        #endregion class members

        #region properties
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ActionLink
        {
            get
            {
                // The type goes in as its integer value, and the tooltip is read live from the
                // edit box, not from a field.
                return PracticeRegexHelper.GenerateActionLink(m_practiceID.ToString(), m_actionGuid, ((int)m_actionType).ToString(), m_origText, editBoxActionTooltip.Text);
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BestPracticeActionType ActionType
        {
            get
            {
                return m_actionType;
            }
        }
        #endregion properties

        public BestPracticeActionEditorDialog()
        {
            InitializeComponent();

            InitControls();
        }

        /// <summary>
        /// Each parameter tab carries its control in Tag; SelectTabByPracticeActionType,
        /// SaveChanges and the close handlers find the control through it. The empty tab has no
        /// Tag, so it is never matched by type.
        /// </summary>
        public void InitControls()
        {
            respondActionTab.Tag = respondActionControl1;
            subItemActionTab.Tag = subActionMailActionControl1;
            subDocumentActionTab.Tag = subActionDocActionControl1;
        }

        public void DataBind(long userID, CTemplateDataset template, long practiceID, string actionText, string actionGuid, BestPracticeActionType actionType, string actionTooltip)
        {
            // Detached first so that filling the text boxes and the combo below neither marks the
            // dialog dirty nor makes the combo handler add a new action to the template.
            UnRegisterEvents();

            m_userID = userID;
            m_template = template;
            m_practiceID = practiceID;
            m_actionGuid = actionGuid;
            editBoxActionTooltip.Text = actionTooltip ?? string.Empty;

            CreateActionTypesList();

            m_origText = actionText;

            // Text holding '<' is markup from the document: the box shows a fixed resource label
            // and is locked, while m_origText keeps the markup for ActionLink.
            if (!string.IsNullOrEmpty(actionText))
            {
                if (actionText.Contains("<"))
                {
                    textToDisplayEditBox.Text = Properties.Resources.SelectionInDocument;
                    textToDisplayEditBox.Enabled = false;
                }
                else
                {
                    textToDisplayEditBox.Text = actionText;
                    textToDisplayEditBox.Enabled = true;
                }
            }
            else
            {
                textToDisplayEditBox.Text = string.Empty;
                textToDisplayEditBox.Enabled = true;
            }

            actionsCombo.DataSource = actionValues;
            actionsCombo.DisplayMember = "Value";


            // A non-empty guid means an existing action: its type is selected in the combo and its
            // parameters are bound on the matching tab. Otherwise the first entry is selected, the
            // type is None and the empty tab shows.
            if (!string.IsNullOrEmpty(m_actionGuid))
            {
                m_actionType = actionType;
                for (int i = 0; i < actionValues.Count; i++)
                {
                    try
                    {
                        if (actionValues[i].Key.Equals(actionType))
                        {
                            actionsCombo.SelectedIndex = i;
                            break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                SelectTabByPracticeActionType(actionType);
            }
            else
            {
                actionsCombo.SelectedIndex = 0;
                m_actionType = BestPracticeActionType.None;
                uiTab1.SelectedIndex = 0;
            }

            // Reset so that closes after this bind are checked for unsaved changes again.
            ignoreChanges = false;

            m_isDirty = false;

            // Runs before events are attached, so the OK state reflects the loaded values without
            // marking anything dirty.
            HandleOkButton();

            RegisterEvents();
        }
        private void UnRegisterEvents()
        {
            actionsCombo.SelectedIndexChanged -= new EventHandler(actionsCombo_SelectedIndexChanged);
            textToDisplayEditBox.TextChanged -= new EventHandler(textToDisplayEditBox_TextChanged);
            editBoxActionTooltip.TextChanged -= new EventHandler(editBoxActionTooltip_TextChanged);
        }
        private void RegisterEvents()
        {
            actionsCombo.SelectedIndexChanged += new EventHandler(actionsCombo_SelectedIndexChanged);
            textToDisplayEditBox.TextChanged += new EventHandler(textToDisplayEditBox_TextChanged);
            editBoxActionTooltip.TextChanged += new System.EventHandler(editBoxActionTooltip_TextChanged);
        }

        /// <summary>
        /// Returns early when the list already has items, so repeated DataBind calls keep the same
        /// list instance bound to the combo. A failure is logged and leaves the list as it was.
        /// </summary>
        private void CreateActionTypesList()
        {
            try
            {
                if (actionValues != null && actionValues.Count > 0)
                {
                    return;
                }
                
                var list = ResourceHelper.GetEnumTranslations<BestPracticeActionType>(SelraNia.Shared.Resources.Enums.BestPracticeActionType.ResourceManager);
                
                if (actionValues == null)
                {
                    actionValues = new List<KeyValuePair<BestPracticeActionType, string>>();
                }

                actionValues.Clear();

                foreach (var item in list)
                {
                    actionValues.Add(new KeyValuePair<BestPracticeActionType, string>(item.Key, item.Value));
                }
            }
            catch (Exception err)
            {
                Log.ClientLog.Error(@"Failed to create best practice actions list", err);
            }
        }

        private void CreateParamsList(string newActionGuid, BestPracticeActionType bestPracticeActionType)
        {
            // Respond gets a Text parameter and SubActionMail and SubActionDocument get a
            // TypeID parameter; other types get no parameters.
            switch (bestPracticeActionType)
            {
                case BestPracticeActionType.Respond:
                    m_template.AddBestPracticeActionParam(m_practiceID, newActionGuid, BestPracticeActionParamType.Text);
                    break;
                case BestPracticeActionType.SubActionMail:
                case BestPracticeActionType.SubActionDocument:
                    m_template.AddBestPracticeActionParam(m_practiceID, newActionGuid, BestPracticeActionParamType.TypeID);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// SelectedValue is cast straight to the list's pair type. Every change adds a fresh action
        /// to the template and stores its guid, so parameters are bound to the new action, not the
        /// one loaded by DataBind. m_actionGuid must be set before SelectTabByPracticeActionType,
        /// which reads it.
        /// </summary>
        private void OnSelectedIndexChanged()
        {
            var actionType = (KeyValuePair<BestPracticeActionType, string>)actionsCombo.SelectedValue;

            m_actionType = actionType.Key;

            // Called before the template is touched, so the OK state follows the new type even if
            // adding the action then throws.
            HandleOkButton();

            m_actionGuid = m_template.AddBestPracticeAction(m_practiceID, actionType.Key);

            CreateParamsList(m_actionGuid, actionType.Key);

            SelectTabByPracticeActionType(actionType.Key);
        }

        /// <summary>
        /// Picks the first tab whose Tag control reports the given type; with no match, such as
        /// None, the empty tab is shown and no parameters are bound.
        /// </summary>
        private void SelectTabByPracticeActionType(BestPracticeActionType actionType)
        {
            bool foundTab = false;
            foreach (UITabPage tabPage in uiTab1.TabPages)
            {
                if (tabPage.Tag is IBestPracticeParams && (tabPage.Tag as IBestPracticeParams).Type == actionType)
                {
                    uiTab1.SelectedTab = tabPage;
                    foundTab = true;
                    break;
                }
            }
            if (!foundTab)
            {
                uiTab1.SelectedIndex = 0;
                return;
            }

            // Parameters are looked up by practice ID and the current m_actionGuid, so the guid
            // must already point to the action being shown.
            var bpParams = m_template.GetActionParams(m_practiceID, m_actionGuid);
            (uiTab1.SelectedTab.Tag as IBestPracticeParams).DataBind(m_userID, bpParams);
        }

        /// <summary>
        /// Only the control on the visible tab is saved, and only when it reports changes; the
        /// dialog's own fields are read later through ActionLink and ActionType.
        /// </summary>
        private void SaveChanges()
        {
            if (uiTab1.SelectedTab.Tag is IBestPracticeParams)
            {
                if ((uiTab1.SelectedTab.Tag as IBestPracticeParams).IsDirty)
                {
                    (uiTab1.SelectedTab.Tag as IBestPracticeParams).SaveChanges();
                }
            }
        }

        /// <summary>
        /// Runs for closes not started by OK or Cancel, such as Escape or the title-bar button.
        /// </summary>
        private void HandleClosing(FormClosingEventArgs e)
        {
            if (ignoreChanges)
            {
                return;
            }

            ignoreChanges = false;

            bool isDirty = false;

            // Changes count only while OK is enabled, so an incomplete action (type None or empty
            // text) closes without a prompt.
            if (btnOk.Enabled)
            {
                isDirty = m_isDirty;

                if (uiTab1.SelectedTab.Tag is IBestPracticeParams)
                {
                    IBestPracticeParams tagItem = uiTab1.SelectedTab.Tag as IBestPracticeParams;
                    if (tagItem.IsDirty)
                    {
                        isDirty = true;
                    }
                }
            }
            // Yes saves the control and turns the close into OK; No closes without saving; any
            // other answer cancels the close and the dialog stays open.
            if (isDirty)
            {
                var promptResult = PromptSaveChanges(e);
                if (e.Cancel)
                {
                    return;
                }
                if (promptResult)
                {
                    SaveChanges();
                    this.DialogResult = DialogResult.OK;
                }
            }
        }
        /// <summary>
        /// Returns true only for Yes; any answer other than Yes or No sets e.Cancel.
        /// </summary>
        protected virtual bool PromptSaveChanges(CancelEventArgs e)
        {
            var result = MessagesHandler.Instance.PromptSaving(Messages.Information.UnsavedChanges);
            switch (result)
            {
                case UI.MessageBoxExLib.DialogResultEx.Yes:
                    return true;
                case UI.MessageBoxExLib.DialogResultEx.No:
                    return false;

                default:
                    e.Cancel = true;
                    return false;
            }
        }

        /// <summary>
        /// For example, the type Respond with text "Reply" enables OK, while the type None or an
        /// empty text disables it.
        /// </summary>
        private void HandleOkButton()
        {
            btnOk.Enabled = m_actionType != BestPracticeActionType.None && !string.IsNullOrEmpty(textToDisplayEditBox.Text);
        }


        private void actionsCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Marked before the handler runs, so an action type change counts as an edit even
                // when adding it to the template fails.
                m_isDirty = true;

                OnSelectedIndexChanged();
            }
            catch (Exception err)
            {
                Log.ClientLog.Error(@"Falied to change best practice action type for template: " + m_template.Template[0].TemplateID, err);
            }
        }

        private void textToDisplayEditBox_TextChanged(object sender, EventArgs e)
        {
            m_isDirty = true;
            // Keeps ActionLink in step with what the user types; this handler is attached only
            // after DataBind, so the markup label set there never overwrites m_origText.
            m_origText = textToDisplayEditBox.Text;
            HandleOkButton();
        }

        private void editBoxActionTooltip_TextChanged(object sender, System.EventArgs e)
        {
            m_isDirty = true;
        }

        /// <summary>
        /// The button's DialogResult is OK, so the form closes after this handler. If SaveChanges
        /// throws, ignoreChanges stays false and FormClosing still checks for changes.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                SaveChanges();
                ignoreChanges = true;
            }
            catch (Exception err)
            {
                Log.ClientLog.Error(err.Message);
            }
        }

        /// <summary>
        /// Only the visible tab's control is rolled back; parameter rows and actions added by combo
        /// changes stay in the template.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (uiTab1.SelectedTab.Tag is IBestPracticeParams)
                {
                    if ((uiTab1.SelectedTab.Tag as IBestPracticeParams).IsDirty)
                    {
                        (uiTab1.SelectedTab.Tag as IBestPracticeParams).RejectChanges();
                    }
                }
                ignoreChanges = true;
            }
            catch (Exception err)
            {
                Log.ClientLog.Error(@"Failed to ignore changes in best practice action editor", err);
            }
        }

        private void BestPracticeActionEditorDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                HandleClosing(e);
            }
            catch (Exception err)
            {
                Log.ClientLog.Error(@"Failed to close Best Practice Action Editor", err);
            }
        }

        /// <summary>
        /// A new action (type None) starts with focus on the text box, an existing one on the
        /// action combo.
        /// </summary>
        private void BestPracticeActionEditorDialog_Activated(object sender, EventArgs e)
        {
            if (m_actionType == BestPracticeActionType.None)
            {
                textToDisplayEditBox.Focus();
                return;
            }

            actionsCombo.Focus();
        }

        /// <summary>
        /// KeyPreview lets the form see keys before its child controls. Escape closes the form
        /// through FormClosing, so the save prompt can still appear, and the key is consumed. Any
        /// other key clears the flag and passes on unchanged.
        /// </summary>
        private void BestPracticeActionEditorDialog_KeyDown(object sender, KeyEventArgs e)
        {
            bool showSearchWindow = true;
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    this.Close();
                }
                else
                {
                    showSearchWindow = false;
                }
                if (showSearchWindow)
                {
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                }
            }
            catch (Exception err)
            {
                Log.ClientLog.Error("Failed to handle Esc", err);
            }
        }

        #region IBestPracticeActionEditor Members
        /// <summary>
        /// Explicit interface members forward to the Form methods of the same name.
        /// </summary>
        DialogResult IBestPracticeActionEditor.ShowDialog()
        {
            return ShowDialog();
        }

        void IBestPracticeActionEditor.Show()
        {
            Show();
        }
        #endregion

    }
}
