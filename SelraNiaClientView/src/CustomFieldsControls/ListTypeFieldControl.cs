/*
 * Shows one list custom field as a label and a combo whose items are (lookup id, text) pairs, and
 * keeps the selection in the row's IntValue and FieldDisplayString. DataBind detaches the
 * selection handlers, rebuilds the items when the links allow it, selects the item matching the
 * row, and then attaches the handlers again. A selection change writes the pair's key and text
 * into the row. A positive key also asks the top-level form to rebind the fields this one
 * influences. UpdateValues selects an item by key from values supplied from outside.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.DataSets;
using SelraNia.Common.Helpers;
using SelraNia.Client.View.Properties;
using System.Collections.Generic;
using SelraNia.Client.View.Document;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.View.Controls;
using SelraNia.Client.Logic.Helpers;
using Janus.Windows.EditControls;

namespace SelraNia.Client.View.CustomFieldsControls
{
    /// <summary>
    /// Summary description for ListTypeFieldControl.
    /// </summary>
    public class ListTypeFieldControl : BaseTypeFieldControl, ICDocBindable, Iinfluencable
    {
        #region Protected Members
        /// <summary>
        /// After CreateValues, index 0 holds the blank entry with key 0. SetSelectedItem relies on
        /// that when the row has no display string.
        /// </summary>
        protected List<KeyValuePair<long, string>> values = new List<KeyValuePair<long, string>>();
        #endregion Protected Members

        #region Private Members
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected Label label1;
        protected Janus.Windows.EditControls.UIComboBox uiComboBox1;

        #endregion

        #region public events
        /// <summary>
        /// This class never raises this event itself. RegisterEvents attaches its current
        /// subscribers straight to the combo's SelectedValueChanged, so subscribers added later
        /// take effect only at the next DataBind.
        /// </summary>
        public event EventHandler SelectedValeChanged;
        #endregion

        #region Public Properties
        public override string Text
        {
            get
            {
                return this.label1.Text;
            }
            set
            {
                this.label1.Text = value;
                // The label turns bold only when Text is set while m_Mandatory is true, and
                // nothing here turns it back to regular.
                if (m_Mandatory)
                    this.label1.Font = new Font(this.label1.Font, FontStyle.Bold);
            }
        }
        public KeyValuePair<long, string> SelectedValue
        {
            get
            {
                // The unboxing cast expects the combo to hold a KeyValuePair<long, string> as its
                // selection.
                return (KeyValuePair<long, string>)this.uiComboBox1.SelectedValue;
            }
            set
            {
                this.uiComboBox1.SelectedValue = value;
            }
        }
        public List<KeyValuePair<long, string>> DataSource
        {
            set
            {
                this.values = value;
                this.uiComboBox1.DisplayMember = "Value";
                this.uiComboBox1.DataSource = value;
                // A fresh BindingContext gives the combo its own currency manager, so its position
                // is not shared with other controls bound to the same list.
                this.uiComboBox1.BindingContext = new BindingContext();
            }
        }
        #endregion Public Properties



        public ListTypeFieldControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            ComboBoxTypeaheadExtension.Extend(uiComboBox1);
        }

        #region public methods
        protected override void createContextMenu(Control control)
        {
            base.createContextMenu(control);

            // The extra menu item, and the recursion into child controls, happen only when the
            // user settings for this user id allow CanUpdateType. Each child then gets the base
            // menu plus the item.
            if (ClientProxy.Instance.DelegateAgentAPI.GetUserSettingsByDlegateID(this.UserId).CanUpdateType)
            {
                control.ContextMenu.MenuItems.Add(new MenuItem(Properties.Resources.AddValues, new EventHandler(this.AddValuesClick_Click)));

                foreach (Control ctrl in control.Controls)
                {
                    this.createContextMenu(ctrl);
                }
            }
        }
        public override void DataBind(long userID, SelraNia.Common.ClientDataSets.CDocDataSet data, SelraNia.Common.ClientDataSets.CTemplateDataset template)
        {
            // Detaching first means that replacing the data source and selecting the row's item
            // below do not write to the row or trigger influencing updates. This also removes the
            // handler that InitializeComponent attached, so after RegisterEvents it is attached
            // once.
            UnRegisterEvents();
            base.DataBind(userID, data, template);
            bool CanCreateValues = true;
            // A single link with RequiresDataBind false skips the rebuild, leaving values and the
            // combo's source as they were. With no links at all, the list is rebuilt.
            foreach (ICustomFieldLink link in LinkList)
            {
                if (!link.RequiresDataBind)
                {
                    CanCreateValues = false;
                    break;
                }
            }
            if (CanCreateValues)
            {
                // CreateValues rebuilds values from scratch: a blank entry first, then the lookup list.
                CreateValues();
                this.uiComboBox1.DisplayMember = "Value";
                this.uiComboBox1.DataSource = values;
            }
            // For a self task, the current user id is passed to CDocHelper.SetAsToUser for this
            // data set.
            if (TemplateDataSet.Template[0].SelfTask)
            {
                CDocHelper.SetAsToUser(DataSet, userID);
            }
            this.janusSuperTip1.SetSuperTip(uiComboBox1, settings);
            this.janusSuperTip1.SetSuperTip(label1, settings);
            label1.Text = CustomFieldRow == null ? label1.Text : CustomFieldRow.FieldName + " :";
            SetDefaultControlSize(label1);

            SetSelectedItem();
            RegisterEvents();
        }
        private void SetControlSize()
        {

            Graphics gp = uiComboBox1.CreateGraphics();
            for (int i = 0; i < this.uiComboBox1.Items.Count; i++)
            {
                SizeF sizef = gp.MeasureString(this.uiComboBox1.Items[i].Text + " ", uiComboBox1.Font);
                sizef.Width += SystemInformation.VerticalScrollBarWidth + 10;
                if (i == 0)
                    this.MaximumSize = new Size(Math.Max((int)sizef.Width, this.label1.Size.Width), this.Height);

                else if (this.Width < sizef.Width)
                    this.MaximumSize = new Size(Math.Max((int)sizef.Width, this.label1.Size.Width), this.Height);
            }
        }
        public void UndoDataBind()
        {
            // Only the internal handler is detached; SelectedValeChanged subscribers and the data
            // source stay in place.
            this.uiComboBox1.SelectedValueChanged -= new EventHandler(this.uiComboBox1_SelectedValueChanged);
        }
        #endregion public methods

        #region protected methods
        protected virtual void CreateValues()
        {
            List<KeyValuePair<long, string>> read = new List<KeyValuePair<long, string>>();
            this.ValidateTemplate();
            this.values = new List<KeyValuePair<long, string>>();
            this.values.Add(new KeyValuePair<long, string>(0, string.Empty));
            // The department field's id comes from global settings. For that field the items come
            // from the lookup API with parent -1; for any other field they come from the
            // template's lookup list.
            if (GlobalSettings.Logic.SettingsLogic.Read<long>(SettingsKey.DepartmentsFieldID) == FieldId)
            {
                foreach (LookupValueDataSet.ABLookupValuesRow row in ClientProxy.Instance.LookupValueAPI.GetLookupValuesByParent(this.UserId, this.FieldId, -1).ABLookupValues)
                {
                    read.Add(new KeyValuePair<long, string>(row.LookupID, row.LookupValue));
                }
            }
            else
            {
                read = this.TemplateDataSet.GetLookupValuesListByFieldId(this.FieldId);
            }
            this.values.AddRange(read);
        }

        protected virtual void SetSelectedItem()
        {
            // With no display string, the blank first entry is selected. If values is empty, one
            // blank entry is added and rebound first, so values[0] exists.
            if (CustomFieldRow.IsFieldDisplayStringNull() || CustomFieldRow.FieldDisplayString == string.Empty)
            {
                if (values.Count == 0)
                {
                    values.Add(new KeyValuePair<long, string>(0, string.Empty));
                    this.DataSource = values;

                }
                this.uiComboBox1.SelectedValue = values[0];

                return;
            }
            // Linear search for the item whose key equals the row's IntValue; when no key matches,
            // the current selection is left unchanged.
            for (int i = 0; i < values.Count; i++)
            {
                try
                {
                    if (values[i].Key.Equals(CustomFieldRow.IntValue))
                    {
                        this.uiComboBox1.SelectedValue = values[i];
                        break;
                    }
                }
                catch (Exception)
                {
                    SelraNia.Common.Logging.Log.ClientLog.Error("Could not select value for list custom field. FieldID : " + this.CustomFieldRow.FieldID + " .The value is DBNull");
                }
            }
        }

        protected void UnRegisterEvents()
        {
            this.uiComboBox1.SelectedValueChanged -= new EventHandler(this.uiComboBox1_SelectedValueChanged);
            // Removal works because delegates built from the same target and method compare equal,
            // so the pair of methods keeps each handler attached at most once.
            if (SelectedValeChanged != null)
            {
                this.uiComboBox1.SelectedValueChanged -= SelectedValeChanged;
            }
        }
        protected void RegisterEvents()
        {
            this.uiComboBox1.SelectedValueChanged += new EventHandler(this.uiComboBox1_SelectedValueChanged);
            if (SelectedValeChanged != null)
            {
                this.uiComboBox1.SelectedValueChanged += SelectedValeChanged;
            }
        }

        protected virtual void OnUiComboBoxSelectedValueChanged()
        {
            // Choosing the blank entry writes key 0 and an empty string to the row and does not
            // rebind dependent fields; only keys above 0 do.
            KeyValuePair<long, string> value = (KeyValuePair<long, string>)this.uiComboBox1.SelectedValue;
            CustomFieldRow.IntValue = value.Key;
            CustomFieldRow.FieldDisplayString = value.Value;
            if (value.Key > 0)
            {
                this.UpdateInfluencingFieldValues();
            }
        }
        private void UpdateInfluencingFieldValues()
        {
            this.ValidateTemplate();
            // Walks up to the outermost parent. A BaseForm is checked first, then a
            // DocumentPropertiesDialog; under any other top-level control nothing is rebound.
            Control parent = this;
            while (parent.Parent != null)
            {
                parent = parent.Parent;
            }
            BaseForm baseForm = parent as BaseForm;
            if (baseForm != null)
            {
                baseForm.InfluencingFieldsDataBind(this.TemplateDataSet, this.FieldId, this.CustomFieldRow.IntValue);
            }
            else if (parent is DocumentPropertiesDialog)
            {
                (parent as DocumentPropertiesDialog).InfluencingFieldsDataBind(this.TemplateDataSet, this.FieldId, this.CustomFieldRow.IntValue, null);
            }
        }
        #endregion protected
        #region Interfaces
        public void UpdateValues(long userID, Dictionary<long, List<KeyValuePair<string, string>>> fieldsValues)
        {
            if (fieldsValues.ContainsKey(FieldId) && fieldsValues[FieldId] != null && fieldsValues[FieldId].Count > 0)
            {
                long val;
                // For BOOL fields, "true" or "1" in any case gives 1 and anything else gives 0, so
                // "True" becomes 1 and "yes" becomes 0. For other types a failed parse leaves val
                // at 0, which matches the blank entry.
                if (CustomFieldRow.FieldDataType == (int)SelraNia.Common.Types.FieldDataTypeEnum.BOOL)
                    val = (fieldsValues[FieldId][0].Value.ToLower() == "true" || fieldsValues[FieldId][0].Value.ToLower() == "1") ? 1 : 0;
                else
                    long.TryParse(fieldsValues[FieldId][0].Value, out val);
                   
                // Searches whatever list the combo is bound to right now. When no key matches,
                // neither the combo nor the row changes.
                List<KeyValuePair<long, string>> vals = this.uiComboBox1.DataSource as List<KeyValuePair<long, string>>;
                if (vals != null)
                {
                    foreach (KeyValuePair<long, string> kvp in vals)
                    {
                        if (kvp.Key == val)
                        {
                            this.SelectedValue = kvp;
                            // The row is written here as well, so it is updated even while the
                            // selection handler is detached.
                            this.CustomFieldRow.IntValue = kvp.Key;
                            this.CustomFieldRow.FieldDisplayString = kvp.Value;
                            return;
                        }
                    }
                }
            }
        }
        #endregion Interfaces
        #region private eventHandlers
        private void uiComboBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            OnUiComboBoxSelectedValueChanged();
        }
        #endregion eventHandlers

        #region private methods
        /// <summary>
        /// The supertip appears both when the mouse hovers the control and when it enters the
        /// combo.
        /// </summary>
        private void ListTypeFieldControl_MouseHover(object sender, EventArgs e)
        {
            janusSuperTip1.Show(settings, this);
        }

        private void uiComboBox1_MouseEnter(object sender, EventArgs e)
        {
            janusSuperTip1.Show(settings, this);
        }
        protected override void DefaultClick_Click(object sender, System.EventArgs e)
        {
            long templateId = 0;
            if (this.CustomFieldRow != null)
            {
                if ((DataSet != null) && (DataSet.PrimaryDoc != null))
                {
                    templateId = DataSet.PrimaryDoc.CustomTemplateID;
                }

                // Unlike the date field, the stored default is the selected key, IntValue, not the
                // display text.
                ClientProxy.Instance.LocalStorageAPI.Write(CustomCommandsHelper.GetPersonalDefaultValueKey(CustomFieldRow.FieldID, templateId, this.UserId), CustomFieldRow.IntValue);
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListTypeFieldControl));
            this.label1 = new System.Windows.Forms.Label();
            this.uiComboBox1 = new Janus.Windows.EditControls.UIComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // uiComboBox1
            // 
            this.uiComboBox1.AccessibleDescription = null;
            this.uiComboBox1.AccessibleName = null;
            resources.ApplyResources(this.uiComboBox1, "uiComboBox1");
            this.uiComboBox1.BackgroundImage = null;
            this.uiComboBox1.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.uiComboBox1.Font = null;
            this.uiComboBox1.ImageList = null;
            this.uiComboBox1.Name = "uiComboBox1";
            this.uiComboBox1.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.uiComboBox1.MouseEnter += new EventHandler(this.uiComboBox1_MouseEnter);
            uiComboBox1.SelectedValueChanged += new EventHandler(uiComboBox1_SelectedValueChanged);
            // 
            // $this
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.uiComboBox1);
            this.Font = null;
            this.MaximumSize = new System.Drawing.Size(1000, 43);
            this.Name = "ListTypeFieldControl";
            this.MouseHover += new EventHandler(ListTypeFieldControl_MouseHover);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
    }
}
