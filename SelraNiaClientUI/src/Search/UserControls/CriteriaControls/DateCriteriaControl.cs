/*
 * Edits a date criterion with a nullable calendar combo. The picked date is stored in DateValue
 * and the picker's text becomes the field's display value, while an operator whose value is
 * constant disables the picker.
 */
using SelraNia.Client.UI.Properties;
using SelraNia.Common.Search.CriteriaInformation;
using SelraNia.Common.Search;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    using System;
    public partial class DateCriteriaControl : BaseCriteriaControl
    {
        #region Construtors

        public DateCriteriaControl(DateCriteriaInformation criteriaInformation, FieldInformation fieldInformation)
            : base(criteriaInformation, fieldInformation)
        {
            InitializeComponent();
            this.SetValue();
            ccFieldValue.ValueChanged += new EventHandler(ccFieldValue_ValueChanged);        
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Custom format of the picker. Setting it ignores null and keeps only the part before the
        /// first space, so "dd/MM/yyyy HH:mm" becomes "dd/MM/yyyy", then switches the picker to
        /// custom formatting.
        /// </summary>
        public string DateFormat
        {
            get { return ccFieldValue.CustomFormat; }
            set 
            {
                if (value == null)
                {
                    return;
                }
                string formatedDateString = value;
                if (formatedDateString.Contains(" "))
                {
                    formatedDateString = formatedDateString.Split(' ')[0];
                }
                ccFieldValue.CustomFormat = formatedDateString;
                ccFieldValue.DateFormat = Janus.Windows.CalendarCombo.DateFormat.Custom;
            }
        }
        #endregion


        #region Events

        /// <summary>
        /// Stores the picker's value in DateValue, then refreshes the display text from the picker.
        /// </summary>
        void ccFieldValue_ValueChanged(object sender, EventArgs e)
        {
            (m_criteriaInformation as DateCriteriaInformation).DateValue = ccFieldValue.Value;
            UpdateFieldInformation();
        }

        #endregion

        #region Response to Base class

        protected override void HandleAfterOperatorChanged()
        {
            ccFieldValue.Enabled = !m_criteriaInformation.OperatorInformation.IsValueConstant;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs only for operators that need a value. An empty description seeds DateValue with the
        /// current date and time, which is then shown and the picker enabled. With a constant
        /// operator, the picker's value and enabled state are left as they are.
        /// </summary>
        protected override void SetValue()
        {
            if (!m_criteriaInformation.OperatorInformation.IsValueConstant)
            {
                if (m_criteriaInformation.Description.Value == string.Empty)
                {
                    (m_criteriaInformation as DateCriteriaInformation).DateValue = System.DateTime.Now;
                }
                ccFieldValue.Value = (m_criteriaInformation as DateCriteriaInformation).DateValue;
                ccFieldValue.Enabled = true;
            }
            this.UpdateFieldInformation();
        }

        protected override void UpdateFieldInformation()
        {
            // Display text
            m_fieldInformation.DisplayValue = ccFieldValue.Text;
        }

        #endregion
    }
}
