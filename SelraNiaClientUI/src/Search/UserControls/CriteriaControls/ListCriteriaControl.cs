/*
 * Edits a single-choice criterion from a lookup table. The drop-down shows the table's Value
 * column and uses LookupID as the item value. The chosen ID, as a string, becomes the
 * CriteriaValue, and its text becomes the display value.
 */
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Properties;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Search.CriteriaInformation;
using SelraNia.Common.Search;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    using System;

    public partial class ListCriteriaControl : BaseCriteriaControl
    {
        #region Construtors

        public ListCriteriaControl(ListCriteriaInformation criteriaInformation,
            FieldInformation fieldInformation,
            CTemplateDataset.LookupValuesDataTable lookupValues)
            : base(criteriaInformation, fieldInformation)
        {
            InitializeComponent();

            // The list must be bound before SetValue, which selects among the bound items.
            this.SetAvailableValues(lookupValues);
            this.SetValue();

            cbFieldValue.SelectedItemChanged += new EventHandler(cbFieldValue_SelectedItemChanged);
        }

        #endregion


        #region Private Mehtods

        private void SetAvailableValues(CTemplateDataset.LookupValuesDataTable lookupValues)
        {
            cbFieldValue.DataSource = lookupValues;
            cbFieldValue.DisplayMember = lookupValues.ValueColumn.ColumnName;
            cbFieldValue.ValueMember = lookupValues.LookupIDColumn.ColumnName;
        }

        #endregion

        #region Events

        void cbFieldValue_SelectedItemChanged(object sender, EventArgs e)
        {
            // Runs only after construction, since the handler is attached after SetValue.
            m_criteriaInformation.CriteriaValue = cbFieldValue.SelectedValue.ToString();
            UpdateFieldInformation();
        }

        #endregion

        #region Base Class methods

        protected override void SetValue()
        {
            // A non-empty description is matched against the item values. Otherwise the first item
            // is chosen and its ID written to CriteriaValue, so a new criterion starts with a
            // value from the list. With an empty table nothing is selected, and
            // UpdateFieldInformation leaves the display value unchanged.
            if (!string.IsNullOrEmpty(m_criteriaInformation.Description.Value))
            {
                cbFieldValue.SelectedValue = m_criteriaInformation.Description.Value;
            }
            else if (cbFieldValue.Items.Count > 0)
            {
                cbFieldValue.SelectedValue = cbFieldValue.Items[0].Value;
                m_criteriaInformation.CriteriaValue = cbFieldValue.SelectedValue.ToString();
            }
            UpdateFieldInformation();
        }

        protected override void UpdateFieldInformation()
        {
            // Display text
            if (cbFieldValue.SelectedItem != null)
            {
                m_fieldInformation.DisplayValue = cbFieldValue.SelectedItem.Text;
            }
        }

        #endregion
    }
}
