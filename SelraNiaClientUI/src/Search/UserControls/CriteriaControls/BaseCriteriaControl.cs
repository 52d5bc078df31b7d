/*
 * Base for the search criteria editors. It holds the criteria and field information objects, fills
 * the operator drop-down from the criteria's available operators, and keeps the chosen operator in
 * step with both objects. Derived controls add their own value editor and call their own SetValue
 * after InitializeComponent. They override UpdateFieldInformation to copy the shown value into the
 * field information, and HandleAfterOperatorChanged to react to a new operator. The base
 * constructor never calls SetValue.
 */
using System.Collections.Generic;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Properties;
using SelraNia.Common.Search.CriteriaInformation;
using SelraNia.Common.Search;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    using System;

    public partial class BaseCriteriaControl : BaseUserControl
    {
        #region Member Variables

        protected ICriteriaInformation m_criteriaInformation;
        protected FieldInformation m_fieldInformation;

        #endregion

        #region Properties

        public ICriteriaInformation CriteriaInformation
        {
            get { return m_criteriaInformation; }
        }

        public FieldInformation ControlFieldInformation
        {
            get { return m_fieldInformation; }
        }

        #endregion


        #region Construtors

        // Required for winform Designer support
        internal BaseCriteriaControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both objects are stored before the operators are filled, because SetAvailableOperators
        /// reads them. The change handler is attached last, so the initial selection made while
        /// filling is not written back to the criteria.
        /// </summary>
        protected BaseCriteriaControl(ICriteriaInformation criteriaInformation, FieldInformation fieldInformation)
            : this()
        {
            m_criteriaInformation = criteriaInformation;
            m_fieldInformation = fieldInformation;

            this.SetAvailableOperators();

            this.cmbOperators.SelectedItemChanged += new EventHandler(this.cmbOperators_SelectedItemChanged);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Adds one item per available operator, with the pair's value as text and its key as item
        /// value. The item whose key equals the current operator is selected, and its constancy is
        /// copied into the field information. If no key matches, nothing is selected and
        /// IsConstantOperator keeps its earlier value.
        /// </summary>
        private void SetAvailableOperators()
        {
            foreach (KeyValuePair<int, string> operatorInformation in m_criteriaInformation.OperatorInformation.AvailableOperators)
            {
                Janus.Windows.EditControls.UIComboBoxItem item = this.cmbOperators.Items.Add(operatorInformation.Value, operatorInformation.Key);
                if (m_criteriaInformation.OperatorInformation.CurrentOperatorValue == operatorInformation.Key)
                {
                    this.cmbOperators.SelectedItem = item;
                    m_fieldInformation.IsConstantOperator = m_criteriaInformation.OperatorInformation.IsValueConstant;
                }
            }
        }

        protected virtual void HandleAfterOperatorChanged()
        {
        }

        protected virtual void SetValue()
        {
            // Overridden in the derived classes
        }

        protected virtual void UpdateFieldInformation()
        {
            // Overridden in the derived classes
        }

        #endregion

        #region Events

            void cmbOperators_SelectedItemChanged(object sender, EventArgs e)
        {
            if (cmbOperators.SelectedItem != null)
            {
                    // The new operator is stored before IsValueConstant is read, so the flag
                    // copied next is read after the change. The hook then lets a derived control
                    // react; the date editor, for example, enables or disables its picker.
                    m_criteriaInformation.OperatorInformation.CurrentOperatorValue = (int) cmbOperators.SelectedItem.Value;
                    m_fieldInformation.IsConstantOperator = m_criteriaInformation.OperatorInformation.IsValueConstant;
                HandleAfterOperatorChanged();
            }
        }

        #endregion
    }
}
