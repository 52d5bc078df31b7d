/*
 * Lets the user pick one of their favourite searches as a criterion value. The list is loaded from
 * the searches service at construction and the operator drop-down is disabled. The chosen search's
 * name and entity ID are copied into the field information's DisplayValue and CustomFieldID.
 */
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Properties;
using SelraNia.Common.Search.CriteriaInformation;
using SelraNia.Common.Search;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    using System;

    public partial class SearchCriteriaControl : BaseCriteriaControl
    {
        #region Member Variables

        private long m_userID = 0;
        private string m_displayValue;
        private long m_displayValueID;

        #endregion


        #region Construtors

        public SearchCriteriaControl(SearchCriteriaInformation criteriaInformation, FieldInformation fieldInformation, long userID)
            : base(criteriaInformation, fieldInformation)
        {
            InitializeComponent();
            cmbOperators.Enabled = false;

            // The user ID must be set before SetValue, which loads that user's favourites.
            this.m_userID = userID;

            this.SetValue();
        }

        #endregion


        #region Private Methods

        protected override void SetValue()
        {
            bool valueFound = false;
            // Select with an empty filter and "Name" as the sort returns every row ordered by
            // name, so the items appear alphabetically.
            foreach (
                System.Data.DataRow row in
                    ClientProxy.Instance.SearchesAPI.GetFavoriteSearches(m_userID).List.Select("", "Name"))
            {
                var entityRow = (SelraNia.Common.DataSets.EntityNameDataSet.ListRow) row;
                // A row matches only if the field already has a display value and its
                // CustomFieldID equals the row's EntityID. For example, with Alpha (7) and Beta
                // (3) and CustomFieldID 3, Beta is kept; with CustomFieldID 9 nothing matches and
                // Alpha, the first item, is used.
                if (m_fieldInformation.DisplayValue != null
                    && m_fieldInformation.CustomFieldID == entityRow.EntityID)
                {
                    valueFound = true;
                    cmbValues.Text = m_criteriaInformation.Description.Value;
                    m_displayValue = entityRow.Name;
                    m_displayValueID = entityRow.EntityID;
                }
                cmbValues.Items.Add(entityRow.Name, entityRow.EntityID);
            }

            if (cmbValues.Items.Count > 0)
            {
                if (!valueFound)
                {
                    cmbValues.Text = cmbValues.Items[0].Text;
                    m_displayValue = cmbValues.Items[0].Text;
                    m_displayValueID = (long) cmbValues.Items[0].Value;
                }
            }
            else
            {
                this.cmbValues.Text = m_displayValue = string.Empty;
                // With no favourites, an empty name and the ID -1 are written to the field
                // information.
                m_displayValueID = -1L;
            }

            UpdateFieldInformation();
        }

        protected override void UpdateFieldInformation()
        {
            // Display text
            m_fieldInformation.DisplayValue = m_displayValue;
            m_fieldInformation.CustomFieldID = m_displayValueID;
        }

        #endregion

        #region Events

        private void cmbValues_SelectedValueChanged(object sender, EventArgs e)
        {
            if (cmbValues.SelectedItem != null)
            {
                m_displayValue = cmbValues.SelectedItem.Text;
                m_displayValueID = (long) cmbValues.SelectedItem.Value;
                UpdateFieldInformation();
            }
        }

        #endregion
    }
}
