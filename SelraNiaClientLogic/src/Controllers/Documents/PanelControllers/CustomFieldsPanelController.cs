/*
 * Binds the custom-fields panel. It loads the document's custom template from the client cache,
 * builds a field control for each template field and adds them to the panel. The fields are passed
 * a flag based on whether the document can be completed. While the document is in any waiting
 * status the whole panel is disabled.
 */
using SelraNia.Client.UI;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Client.UI.Documents.TemplateFields;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.DocPreview;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Logic.Factories;
using SelraNia.Common;
using CDocDataSet = SelraNia.Common.ClientDataSets.CDocDataSet;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Logic.ServiceAgents;
using Types = SelraNia.Common.Types;

namespace SelraNia.Client.Logic.Controllers.Documents.PanelControllers
{
    /// <summary>
    /// Contains the methods and events responsible for the Custom Fields Panel.
    /// </summary>
    internal class CustomFieldsPanelController : BaseDocumentPanelController
    {
        #region Internal Methods

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="userID">ID of the user.</param>
        /// <param name="panel">UI panel.</param>
        internal CustomFieldsPanelController(long userID, CustomFieldsPanel panel)
            : base(userID, panel)
        {
        }

        #endregion

        #region Private Proprieties

        /// <summary>
        /// Details Panel.
        /// </summary>
        private CustomFieldsPanel Panel
        {
            get
            {
                return m_userControl as CustomFieldsPanel;
            }
        }

        /// <summary>
        /// Field controls built from the template, replaced on every bind that finds a template.
        /// </summary>
        private BaseTemplateField[] m_templateFields;

        #region DataSetUpToDate
        /// <summary>
        /// Returns the m_datasetUpToDate flag.
        /// </summary>
        public bool DataSetUpToDate
        {
            get { return m_datasetUpToDate; }
        }
        /// <summary>
        /// Stays true until a bind finds the template and the document's custom field rows out of
        /// step.
        /// </summary>
        private bool m_datasetUpToDate = true;
        #endregion
        #endregion

        #region Private Methods

        internal override void BindData()
        {
            base.BindData();

            CTemplateDataset templates = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(this.UserID,
                DocDataSource.Docs[0].CustomTemplateID);

            // Without a cached template, nothing beyond the base binding happens and the previous
            // fields and flag are kept.
            if (templates != null)
            {
                m_templateFields = TemplateFieldFactory.GenerateCustomFieldsTemplateFields(UserID, DocDataSource, templates);
                // False when the template's field count differs from the document's CustomFields
                // rows, for example 5 template fields against 4 stored values.
                m_datasetUpToDate = templates.Fields.Count == DocDataSource.CustomFields.Count;
                bool isEditable = DocDataSource.Docs[0].CanComplete;
                    
                // The flag passed is the inverse of CanComplete.
                Panel.AddTemplateFields(m_templateFields, !isEditable);

                Types.StatusEnum status = (Types.StatusEnum)DocDataSource.Docs[0].Status;
                // In any of these waiting statuses the panel is disabled whatever CanComplete
                // says.
                if ( status == Types.StatusEnum.WAITING_FOR_ANSWERS
                    || status == Types.StatusEnum.WAITING_FOR_REPLIES
                    || status == Types.StatusEnum.WAITING_FOR_CHECK
                    || status == Types.StatusEnum.WAITING_FOR_APPROVAL
                    || status == Types.StatusEnum.WAITING_FOR_ADDITIONS
                    || status == Types.StatusEnum.WAITING_FOR_REVIEW )
                    Panel.Enabled = false;
            }
        }
        #endregion
    }
}
