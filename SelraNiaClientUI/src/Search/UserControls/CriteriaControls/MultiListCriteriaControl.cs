/*
 * Edits a multi-choice criterion with a MultiListDisplay bound to the lookup table. The keys of
 * the picked rows, from SelectedKeysCSV, become the CriteriaValue, and their shown values, from
 * SelectedValuesCSV, become the display value.
 */
using System.Linq;
using SelraNia.Client.UI.Properties;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Search.CriteriaInformation;
using SelraNia.Common.Search;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    using System;

    public partial class MultiListCriteriaControl : BaseCriteriaControl
    {
        #region Construtors

        public MultiListCriteriaControl(ListCriteriaInformation criteriaInformation, FieldInformation fieldInformation, CTemplateDataset.LookupValuesDataTable lookupValues)
            : base(criteriaInformation, fieldInformation)
        {
            InitializeComponent();

            this.SetAvailableValues(lookupValues);
            this.SetValue();

            mlFieldValue.SelectedValuesChanged += new EventHandler(mlFieldValue_SelectedValuesChanged);
        }

        #endregion


        #region Private Mehtods

        private void SetAvailableValues(CTemplateDataset.LookupValuesDataTable lookupValues)
        {
            // Binds with LookupID as key and Value as text, passing an empty key array so nothing
            // is selected until SetValue applies the stored list.
            mlFieldValue.Bind(lookupValues, lookupValues.LookupIDColumn, lookupValues.ValueColumn, new long[0], false);
        }

        #endregion

        #region Events

        void mlFieldValue_SelectedValuesChanged(object sender, EventArgs e)
        {
            m_criteriaInformation.CriteriaValue = mlFieldValue.SelectedKeysCSV;
            UpdateFieldInformation();
        }

        #endregion


        #region Private Methods

        protected override void SetValue()
        {
            // A null description leaves the selection empty; otherwise the criteria's ListValues
            // are selected. The change handler is attached later in the constructor, so it does
            // not run for this selection.
            if (m_criteriaInformation.Description.Value != null)
            {
                mlFieldValue.SetSelectedKeys((m_criteriaInformation as ListCriteriaInformation).ListValues.ToArray());
            }

            UpdateFieldInformation();
        }

        protected override void UpdateFieldInformation()
        {
            // Display text
            m_fieldInformation.DisplayValue = mlFieldValue.SelectedValuesCSV;
        }

        #endregion
    }
}
