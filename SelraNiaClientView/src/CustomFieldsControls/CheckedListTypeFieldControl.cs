/*
 * A multi-select lookup field editor whose checked entries are stored in the custom field row as a
 * comma-joined list of keys. DataBind loads the lookup pairs for FieldId from the template dataset
 * into values and binds them as the drop-down source. It then checks the entries named in the
 * row's StringValue and only after that subscribes to CheckedValuesChanged. From then on every
 * change writes the keys back to StringValue and the combo text to FieldDisplayString.
 * UpdateValues lets a pushed value replace the selection, and UndoDataBind removes the change
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;

using SelraNia.Client.Common.View;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.View.Properties;
using SelraNia.Common.ClientDataSets;
using Janus.Windows.GridEX.EditControls;
using System.ComponentModel;

namespace SelraNia.Client.View.CustomFieldsControls
{
    public partial class CheckedListTypeFieldControl : BaseTypeFieldControl, ICDocBindable, Iinfluencable
    {
        /// <summary>
        /// Lookup pairs of key and display text for this field. The same list instance is cleared
        /// and refilled by CreateValuesList, so the combo's DropDownDataSource keeps referring to
        /// the current contents.
        /// </summary>
        private List<KeyValuePair<long, string>> values = new List<KeyValuePair<long, string>>();
        /// <summary>
        /// Written between keys in CreateCheckedValuesString. The readers split on a literal ',',
        /// so changing this alone would break reading stored values back.
        /// </summary>
        private readonly string separator = ",";

        /// <summary>
        /// The label's bold style is decided only when Text is set, so IsMandatory must already be
        /// set by then or the label stays regular.
        /// </summary>
        [EditorAttribute("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [SettingsBindable(true)]
        public override string Text
        {
            get { return label1.Text; }
            set
            {
                label1.Text = value;
                if (m_Mandatory)
                {
                    label1.Font = new System.Drawing.Font(label1.Font,
                                                          System.Drawing.FontStyle.Bold);
                }
            }
        }

        public CheckedListTypeFieldControl()
        {
            InitializeComponent();
        }

        #region ICDocBindable Members

        /// <summary>
        /// The values list must be filled before SetCurrentDataSetValues, because stored keys are
        /// matched against it. The change handler is attached last, so checking the stored items is
        /// not written back to the row as an edit.
        /// </summary>
        public override void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            base.DataBind(userID, data, template);
            CreateValuesList();
            this.checkedComboBox.DropDownDisplayMember = "Value";
            this.checkedComboBox.DropDownDataSource = values;

            janusSuperTip1.SetSuperTip(this.checkedComboBox, settings);
            janusSuperTip1.SetSuperTip(this.label1, settings);
            // With no custom field row the label keeps its current text. Otherwise it shows the
            // field name followed by " :".
            this.label1.Text = this.CustomFieldRow == null ? this.label1.Text : this.CustomFieldRow.FieldName + " :";

            this.SetCurrentDataSetValues();
            // Each DataBind adds one more subscription, so repeated binds without UndoDataBind
            // write the row several times per change.
            this.checkedComboBox.CheckedValuesChanged += new EventHandler(checkedComboBox_CheckedValuesChanged);
            SetDefaultControlSize(this.label1);
        }

        /// <summary>
        /// The add-values menu item, and the recursion into child controls, happen only when the
        /// current user's settings allow CanUpdateType.
        /// </summary>
        protected override void createContextMenu(Control control)
        {
            base.createContextMenu(control);
            if (ClientProxy.Instance.DelegateAgentAPI.GetUserSettingsByDlegateID(UserId).CanUpdateType)
            {
                control.ContextMenu.MenuItems.Add(new MenuItem(Properties.Resources.AddValues, new EventHandler(AddValuesClick_Click)));

                foreach (Control row in control.Controls)
                {
                    this.createContextMenu(row);
                }
            }
        }

        /// <summary>
        /// For example, StringValue "3,7" with lookup keys 3 and 7 checks those two pairs. A stored
        /// key with no matching pair leaves a null slot in the array.
        /// </summary>
        private void SetCurrentDataSetValues()
        {
            if (this.CustomFieldRow != null && !string.IsNullOrEmpty(this.CustomFieldRow.StringValue))
            {
                string[] fieldValues = this.CustomFieldRow.StringValue.Split(',');
                object[] objs = new object[fieldValues.Length];
                for (int i = 0; i < fieldValues.Length; i++)
                {
                    for (int j = 0; j < values.Count; j++)
                    {
                        if (values[j].Key.ToString() == fieldValues[i])
                        {
                            objs[i] = values[j];
                        }
                    }
                }
                this.checkedComboBox.CheckedItems = objs;
            }
        }

        /// <summary>
        /// Assumes CustomFieldRow is set, which holds only after DataBind attached this path.
        /// </summary>
        private void OnCheckedValueschanged()
        {
            string valuesString = CreateCheckedValuesString();
            this.CustomFieldRow.StringValue = valuesString;
            this.CustomFieldRow.FieldDisplayString = this.checkedComboBox.Text;
        }

        /// <summary>
        /// For example, checked values 3 and 7 give "3,7". No checked values gives an empty string.
        /// </summary>
        private string CreateCheckedValuesString()
        {
            string valuesString = string.Empty;
            bool isFirst = true;
            if (this.checkedComboBox.CheckedValues == null)
            {
                return valuesString;
            }

            foreach (var item in (object[])this.checkedComboBox.CheckedValues)
            {
                if (!isFirst)
                {
                    valuesString += this.separator;
                }
                else isFirst = false;
                valuesString = string.Format("{0}{1}", valuesString, item.ToString());
            }
            return valuesString;
        }

        /// <summary>
        /// The template is validated before the lookup values for FieldId are read from it.
        /// </summary>
        private void CreateValuesList()
        {
            this.ValidateTemplate();
            List<KeyValuePair<long, string>> currentValues = TemplateDataSet.GetLookupValuesListByFieldId(
                this.FieldId);

            this.values.Clear();
            this.values.AddRange(currentValues);
        }
        #endregion

        #region Iinfluencable Members

        /// <summary>
        /// Only the first pair's Value for this field is used, split on commas into the checked
        /// values. The display string is set to the same key list, not to the names.
        /// </summary>
        public void UpdateValues(long userID, Dictionary<long, List<KeyValuePair<string, string>>> fieldsValues)
        {
            if (fieldsValues.ContainsKey(this.FieldId) && fieldsValues[this.FieldId] != null && fieldsValues[this.FieldId].Count > 0)
            {
                string[] vals = fieldsValues[this.FieldId][0].Value.Split(',');
                this.checkedComboBox.CheckedValues = vals;
                string valuesString = CreateCheckedValuesString();
                this.CustomFieldRow.StringValue = valuesString;
                this.CustomFieldRow.FieldDisplayString = valuesString;
            }
        }

        private void checkedComboBox_CheckedValuesChanged(object sender, EventArgs e)
        {
            this.OnCheckedValueschanged();
        }

        #endregion

        /// <summary>
        /// Must be called to release the subscription made in DataBind.
        /// </summary>
        public void UndoDataBind()
        {
            this.checkedComboBox.CheckedValuesChanged -= new EventHandler(checkedComboBox_CheckedValuesChanged);
        }

        /// <summary>
        /// The drop-down columns are resized to their content each time the list opens.
        /// </summary>
        private void checkedComboBox_DropDown(object sender, EventArgs e)
        {
            this.checkedComboBox.DropDownList.AutoSizeColumns();
        }
    }
}
