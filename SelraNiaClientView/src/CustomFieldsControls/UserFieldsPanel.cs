using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.CustomFieldsControls
{
    /// <summary>
    /// Lists the item's custom fields of one kind, one control a field in the type's order. The
    /// controls are made in DataBind; a form that binds its child controls itself binds them, other
    /// hosts call BindControls.
    /// </summary>
    public class UserFieldsPanel : BaseControl, ICDocBindable
    {
        /// <summary>
        /// Which fields the panel lists.
        /// </summary>
        public enum FieldsType
        {
            /// <summary>
            /// Fields the item's creator fills in.
            /// </summary>
            Creator
        }

        private FlowLayoutPanel fieldsLayout;
        private long m_userID;
        private CDocDataSet m_data;
        private CTemplateDataset m_template;

        public UserFieldsPanel()
        {
            InitializeComponent();
        }

        [DefaultValue(FieldsType.Creator)]
        public FieldsType Type { get; set; }

        /// <summary>
        /// When false, the creator's fields are listed only to the item's owner and on drafts.
        /// </summary>
        [DefaultValue(false)]
        public bool AlwaysShowCreatorFields { get; set; }

        /// <summary>
        /// The field controls now on the panel.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<BaseTypeFieldControl> FieldControls
        {
            get
            {
                var controls = new List<BaseTypeFieldControl>();
                foreach (Control control in fieldsLayout.Controls)
                {
                    controls.Add((BaseTypeFieldControl)control);
                }
                return controls;
            }
        }

        public void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            m_userID = userID;
            m_data = data;
            m_template = template;

            RemoveFieldControls();
            if (template == null || template.Template.Count == 0 || !ShowFields(userID, data))
            {
                return;
            }

            var rows = new List<CDocDataSet.CustomFieldsRow>();
            foreach (CDocDataSet.CustomFieldsRow fieldRow in data.CustomFields)
            {
                if (fieldRow.RowState != System.Data.DataRowState.Deleted && fieldRow.DocID == data.PrimaryDoc.DocID
                    && IsListed(fieldRow) && template.Fields.FindByFieldID(fieldRow.FieldID) != null)
                {
                    rows.Add(fieldRow);
                }
            }
            rows.Sort((a, b) => template.Fields.FindByFieldID(a.FieldID).SortIndex.CompareTo(template.Fields.FindByFieldID(b.FieldID).SortIndex));

            fieldsLayout.SuspendLayout();
            foreach (CDocDataSet.CustomFieldsRow fieldRow in rows)
            {
                try
                {
                    BaseTypeFieldControl control = CustomTypeFieldsFactory.Instance.CreateCustomTemplateFieldControl(userID, template.Template[0].TemplateID,
                        data.PrimaryDoc.DocID, fieldRow, template, template.Fields.FindByFieldID(fieldRow.FieldID));
                    if (control != null)
                    {
                        control.Width = fieldsLayout.ClientSize.Width - control.Margin.Horizontal;
                        fieldsLayout.Controls.Add(control);
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Could not create the control of custom field " + fieldRow.FieldID, ex);
                }
            }
            fieldsLayout.ResumeLayout();
        }

        /// <summary>
        /// Binds the field controls made by DataBind.
        /// </summary>
        public void BindControls()
        {
            foreach (BaseTypeFieldControl control in FieldControls)
            {
                control.DataBind(m_userID, m_data, m_template);
            }
        }

        public void UndoDataBind()
        {
            RemoveFieldControls();
        }

        /// <summary>
        /// Makes every field read-only while someone else holds the item.
        /// </summary>
        public void LockCustomFields(long lockingUserID)
        {
            foreach (BaseTypeFieldControl control in FieldControls)
            {
                control.IsReadOnly = true;
            }
        }

        public void SetAllowSpellCheckCustomFields(bool allow)
        {
            foreach (BaseTypeFieldControl control in FieldControls)
            {
                var textField = control as LongTextTypeFieldControl;
                if (textField != null)
                {
                    textField.AllowSpellCheck = allow;
                }
            }
        }

        private bool ShowFields(long userID, CDocDataSet data)
        {
            return AlwaysShowCreatorFields || data.IsDraft || data.IsItemsOwner(userID);
        }

        private bool IsListed(CDocDataSet.CustomFieldsRow fieldRow)
        {
            return fieldRow.FieldUsage == (int)FieldUsageEnum.CREATOR_ONLY || fieldRow.FieldUsage == (int)FieldUsageEnum.CREATOR_AND_RECIPIENTS;
        }

        private void RemoveFieldControls()
        {
            foreach (BaseTypeFieldControl control in FieldControls)
            {
                var bindable = control as ICDocBindable;
                if (bindable != null)
                {
                    bindable.UndoDataBind();
                }
                fieldsLayout.Controls.Remove(control);
                control.Dispose();
            }
        }

        private void InitializeComponent()
        {
            this.fieldsLayout = new FlowLayoutPanel();
            this.SuspendLayout();
            this.fieldsLayout.AutoScroll = true;
            this.fieldsLayout.Dock = DockStyle.Fill;
            this.fieldsLayout.FlowDirection = FlowDirection.TopDown;
            this.fieldsLayout.WrapContents = false;
            this.fieldsLayout.Name = "fieldsLayout";
            this.Controls.Add(this.fieldsLayout);
            this.Name = "UserFieldsPanel";
            this.Size = new System.Drawing.Size(200, 150);
            this.ResumeLayout(false);
        }
    }
}
