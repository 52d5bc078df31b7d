/*
 * Lets the user choose which basic and custom report fields to include and which template to use.
 * Callers fill the controls with SetTemplates, SetBasicFields and SetCustomFields, then read the
 * choices back with GetCheckedBasicFields and GetCheckedCustomFields. Basic choices are read
 * straight from lstFields' checked items. Custom choices are held in the customFields list, which
 * is updated on each ItemCheck of lstCustomFields and rebuilt on every SetFieldList call. Choosing
 * a template, or reloading basic fields while one is selected, raises TemplateChanged with the
 * template's text. The keypad *, + and - keys invert, check or uncheck all items of the list that
 * received them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Report.Dialogs
{
    public partial class ReportFieldsDialog : BaseOkCancelDialog
    {
        public ReportFieldsDialog()
        {
            this.InitializeComponent();
            // Sorting is switched on after InitializeComponent, so every field later added by
            // SetFieldList is placed by its displayed text rather than in allFields order.
            this.lstFields.Sorted = true;
        }

        #region Inner Objects

        public delegate void TemplateChangedDelegate(string name);

        #endregion

        #region Member Attributes
        /// <summary>
        /// Backing delegate for TemplateChanged; it is null while nobody is subscribed, which is
        /// why every raise checks it first.
        /// </summary>
        private TemplateChangedDelegate templateChanged;
        /// <summary>
        /// Current custom-field selection returned by GetCheckedCustomFields; entries are unique,
        /// are added or removed as lstCustomFields items change state, and are rebuilt from
        /// checkedFields by SetFieldList.
        /// </summary>
        private List<ReportFieldListItem> customFields = new List<ReportFieldListItem>();
        #endregion

        #region Events
        public event TemplateChangedDelegate TemplateChanged
        {
            add { this.templateChanged += value; }
            remove { this.templateChanged -= value; }
        }
        #endregion

        #region Controls events
        /// <summary>
        /// Both lists share OnBasicFieldsAction; the flag tells it which list to act on.
        /// </summary>
        private void clbFields_KeyUp(object sender, KeyEventArgs e)
        {
            this.OnBasicFieldsAction(e.KeyValue, false);
        }

        private void lstCustomFields_KeyUp(object sender, KeyEventArgs e)
        {
            this.OnBasicFieldsAction(e.KeyValue, true);
        }

        private void cmbTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnTemplateChanged();
        }

        private void lstCustomFields_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void lstCustomFields_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                // ItemCheck fires before the item's state changes, so NewValue, not
                // GetItemChecked, gives the state being applied.
                bool isChecked = e.NewValue == CheckState.Checked ? true : false;
                OnCustomFieldsChange(isChecked, e.Index);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        } 
        #endregion

        /// <summary>
        /// Returns a snapshot of lstFields' checked items in the list's sorted order; later check
        /// changes do not alter the returned list.
        /// </summary>
        public List<ReportFieldListItem> GetCheckedBasicFields()
        {
            ReportFieldListItem[] fields = new ReportFieldListItem[this.lstFields.CheckedItems.Count];
            this.lstFields.CheckedItems.CopyTo(fields, 0);
            return new List<ReportFieldListItem>(fields);
        }

        /// <summary>
        /// Lists only the fields valid for docType. Because SetFieldList also resets customFields,
        /// calling this after SetCustomFields rebuilds the custom selection from this call's
        /// checkedFields.
        /// </summary>
        public void SetBasicFields(List<ReportFieldListItem> allFields, List<ReportFieldListItem> checkedFields, DocTypeEnum docType)
        {
            this.SetFieldList(lstFields, allFields, checkedFields, docType);

            // Any selected template, including the first in the sorted combo, is reloaded
            // here.
            if (cmbTemplates.Items.Count != 0 && cmbTemplates.SelectedIndex >= 0)
            {
                string templateToLoad = cmbTemplates.Items[cmbTemplates.SelectedIndex].Text.ToString();
                // An empty template name ends the call without raising anything.
                if (templateToLoad.Equals("")) return;
                // Raised only when there is a TemplateChanged subscriber.
                if (this.templateChanged != null) this.templateChanged(templateToLoad);
            }
        }

        /// <summary>
        /// Returns the live customFields list itself, so a caller's changes alter the dialog's
        /// selection, and later check changes show up in the returned list.
        /// </summary>
        public List<ReportFieldListItem> GetCheckedCustomFields()
        {
            return this.customFields;
        }

        /// <summary>
        /// DocTypeEnum.Any bypasses the doc-type filter, so every custom field is listed.
        /// </summary>
        public void SetCustomFields(List<ReportFieldListItem> allFields, List<ReportFieldListItem> checkedFields)
        {
            this.SetFieldList(lstCustomFields, allFields, checkedFields, DocTypeEnum.Any);
        }

        /// <summary>
        /// Replaces the template names and empties lstCustomFields; the combo's Sorted setting
        /// orders the names, and customFields keeps its entries until the next SetFieldList call.
        /// </summary>
        public void SetTemplates(ICollection<string> templates)
        {
            this.cmbTemplates.Items.Clear();
            this.cmbTemplates.SelectedValue = null;
            this.lstCustomFields.Items.Clear();
            foreach (string templateName in templates)
            {
                this.cmbTemplates.Items.Add(templateName);
            }
        }

        #region Private
        /// <summary>
        /// Clears listBox, adds each field whose Field.DocTypes contains docType (or every field
        /// when docType is Any), and checks those found in checkedFields. It then rebuilds
        /// customFields from the IsCustom entries of checkedFields. For example, with docType X, a
        /// field typed {X, Y} is listed and one typed {Y} is not. When allFields is non-null,
        /// checkedFields must be non-null too.
        /// </summary>
        private void SetFieldList(SelraNia.Client.UI.CommonControls.ABCheckedListBox listBox, List<ReportFieldListItem> allFields, List<ReportFieldListItem> checkedFields, DocTypeEnum docType)
        {
            listBox.Items.Clear();
            this.customFields.Clear();

            // A null allFields leaves both the list and customFields empty; returning before
            // BeginUpdate keeps the update calls paired.
            if (allFields == null) return;
            
            listBox.BeginUpdate();
            for (int i = 0; i < allFields.Count; i++)
            {
                ReportFieldListItem currentField = allFields[i];
                if (docType == DocTypeEnum.Any || currentField.Field.DocTypes.Contains(docType))
                {
                    // The checked state comes from checkedFields.Contains, so matching relies on
                    // ReportFieldListItem's equality.
                    listBox.Items.Add
                     (allFields[i], checkedFields.Contains(allFields[i]));
                }
            }

            // Custom fields are taken from checkedFields even when docType filtered them out of
            // the list; duplicates are skipped.
            foreach (ReportFieldListItem field in checkedFields)
            {
                if (field.IsCustom && !this.customFields.Contains(field))
                {
                    this.customFields.Add(field);
                }
            }

            listBox.EndUpdate();
        }

        private enum CheckAction : int
        {
            None,
            Check,
            Uncheck,
            Invert
        }

        /// <summary>
        /// Keypad *, + and - invert, check or uncheck every item; any other key does nothing.
        /// </summary>
        private void OnBasicFieldsAction(int keyValue, bool customFields)
        {
            switch (keyValue)
            {
                case (int)Keys.Multiply:
                    this.ProcessItems(CheckAction.Invert, customFields);
                    break;
                case (int)Keys.Add:
                    this.ProcessItems(CheckAction.Check, customFields);
                    break;
                case (int)Keys.Subtract:
                    this.ProcessItems(CheckAction.Uncheck, customFields);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Applies the action to every item of the chosen list, then restores TopIndex so the view
        /// does not scroll away. On lstCustomFields, each SetItemChecked that changes a state
        /// raises ItemCheck, which keeps customFields in step.
        /// </summary>
        private void ProcessItems(CheckAction action, bool customFields)
        {
            int topIndex, itemsCount;
            if (customFields)
            {
                topIndex = this.lstCustomFields.TopIndex;
                this.lstCustomFields.SuspendLayout();
                itemsCount = this.lstCustomFields.Items.Count;
            }
            else
            {
                topIndex = this.lstFields.TopIndex;
                this.lstFields.SuspendLayout();
                itemsCount = this.lstFields.Items.Count;
            }

            for (int i = 0; i < itemsCount; i++)
            {

                bool check;
                switch (action)
                {
                    case CheckAction.Check:
                        check = true;
                        break;
                    case CheckAction.Uncheck:
                        check = false;
                        break;
                    // Invert reads each item's current state, so checked A and unchecked B end as
                    // unchecked A and checked B.
                    case CheckAction.Invert:
                        check = customFields ?
                            !this.lstCustomFields.GetItemChecked(i) : !this.lstFields.GetItemChecked(i);
                        break;
                    // CheckAction.None leaves every item unchanged.
                    default:
                        continue;
                }

                if (customFields)
                {
                    this.lstCustomFields.SetItemChecked(i, check);
                }
                else
                {
                    this.lstFields.SetItemChecked(i, check);
                }
            }

            if (customFields)
            {
                this.lstCustomFields.TopIndex = topIndex;
                this.lstCustomFields.ResumeLayout();
            }
            else
            {
                this.lstFields.TopIndex = topIndex;
                this.lstFields.ResumeLayout();

            }
        }

        /// <summary>
        /// Raises TemplateChanged with the selected template's text; nothing happens when there is
        /// no subscriber or no selection.
        /// </summary>
        private void OnTemplateChanged()
        {
            if (templateChanged == null) return;
            if (cmbTemplates.SelectedIndex < 0) return;
            this.templateChanged(this.cmbTemplates.Items[this.cmbTemplates.SelectedIndex].Text.ToString());
        }

        /// <summary>
        /// Brings customFields in line with one item's new state: the item is added when checked
        /// and absent, and removed when unchecked and present, so repeated events never duplicate
        /// an entry.
        /// </summary>
        private void OnCustomFieldsChange(bool isChecked, int index)
        {

            ReportFieldListItem field = null;
            try
            {
                field = (ReportFieldListItem)lstCustomFields.Items[index];
            }
            catch (IndexOutOfRangeException)
            { }

            // When the lookup threw IndexOutOfRangeException, field stays null and customFields is
            // left untouched.
            if (field != null)
            {
                bool contains = this.customFields.Contains(field);
                if (isChecked && !contains)
                {
                    this.customFields.Add(field);
                }
                else if (!isChecked & contains)
                {
                    this.customFields.Remove(field);
                }
            }
        } 
        #endregion

        protected override string HelpTopic
        {
            get { return "Understanding/reports.html";}
        }



    }
}
