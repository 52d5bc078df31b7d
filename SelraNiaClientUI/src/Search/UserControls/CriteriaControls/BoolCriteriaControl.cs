/*
 * Edits a true/false criterion with a two-item drop-down. The choice is written to the criteria's
 * BooleanValue, and the chosen item's text becomes the field's display value.
 */
using SelraNia.Client.UI.Properties;
using SelraNia.Common.Search.CriteriaInformation;
using SelraNia.Common.Search;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    using System;

    public partial class BoolCriteriaControl : BaseCriteriaControl
    {
        #region Construtors

        public BoolCriteriaControl(BooleanCriteriaInformation criteriaInformation, FieldInformation fieldInformation)
            : base(criteriaInformation, fieldInformation)
        {
            InitializeComponent();
            // SetValue runs before the value handler is attached, so the initial selection is not
            // written back through it; SetValue updates the display text itself.
            this.SetValue();
            cbFieldValue.SelectedItemChanged += new EventHandler(cbFieldValue_SelectedItemChanged);
        }

        #endregion

        #region Events

        void cbFieldValue_SelectedItemChanged(object sender, EventArgs e)
        {
            (m_criteriaInformation as BooleanCriteriaInformation).BooleanValue = Convert.ToBoolean(cbFieldValue.SelectedItem.Value);
            this.UpdateFieldInformation();
        }

        #endregion

        #region Private Methods

        protected override void SetValue()
        {
            // The True and False items are added only when the list is empty, so a repeated call
            // does not duplicate them.
            if (cbFieldValue.Items.Count == 0)
            {
                this.cbFieldValue.Items.Add(Properties.Resources.True, true);
                this.cbFieldValue.Items.Add(Properties.Resources.False, false);
            }

            // A null description selects the first item, True. An empty description forces
            // BooleanValue to false before it is selected, and any other description shows the
            // stored BooleanValue.
            if (m_criteriaInformation.Description.Value != null)
            {
                if (m_criteriaInformation.Description.Value == string.Empty)
                {
                    (m_criteriaInformation as BooleanCriteriaInformation).BooleanValue = false;
                }
                this.cbFieldValue.SelectedValue = (m_criteriaInformation as BooleanCriteriaInformation).BooleanValue;
            }
            else
            {
                this.cbFieldValue.SelectedIndex = 0;
            }
            this.UpdateFieldInformation();
        }

        protected override void UpdateFieldInformation()
        {
            // Display text
            m_fieldInformation.DisplayValue = cbFieldValue.SelectedItem.Text;
        }

        #endregion
    }
}
