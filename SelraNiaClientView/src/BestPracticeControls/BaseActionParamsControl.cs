using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Common.BestPractice;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.View.BestPracticeControls
{
    /// <summary>
    /// Edits the one parameter of a best practice action: the value is kept in the control until
    /// SaveChanges writes it to the parameter row.
    /// </summary>
    public abstract class BaseActionParamsControl : BaseControl, IBestPracticeParams
    {
        private CTemplateDataset.BestPracticeParamsRow m_param;
        private string m_boundValue = string.Empty;

        public abstract BestPracticeActionType Type { get; }

        /// <summary>
        /// The value the user entered.
        /// </summary>
        protected abstract string Value { get; set; }

        /// <summary>
        /// Fills the editor for the user before the parameter's value is shown.
        /// </summary>
        protected virtual void Prepare(long userID)
        {
        }

        public void DataBind(long userID, CTemplateDataset.BestPracticeParamsRow[] localParams)
        {
            Prepare(userID);
            m_param = localParams != null && localParams.Length > 0 ? localParams[0] : null;
            m_boundValue = m_param == null || m_param.IsNull("ParamValue") ? string.Empty : m_param.ParamValue;
            Value = m_boundValue;
            Enabled = m_param != null;
        }

        public bool IsDirty
        {
            get { return m_param != null && Value != m_boundValue; }
        }

        public void SaveChanges()
        {
            if (m_param != null)
            {
                m_param.ParamValue = Value;
                m_boundValue = Value;
            }
        }

        public void RejectChanges()
        {
            Value = m_boundValue;
        }
    }
}
