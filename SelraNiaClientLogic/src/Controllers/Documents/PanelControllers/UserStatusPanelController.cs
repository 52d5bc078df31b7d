/*
 * Shows a per-user status table for documents that use a custom template. Every assignment to
 * DocDataSource refreshes the panel display. BindData loads the table from DocFactory and binds it
 * to the panel.
 */
using System;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Controllers.Documents.PanelControllers
{
    internal class UserStatusPanelController : BaseDocumentPanelController
    {
        #region Constructor/Destructor/Init

        internal UserStatusPanelController(Int64 userID, UserStatusPanel panel)
            : base(userID, panel)
        { }

        #endregion

        private UserStatusPanel UserStatusPanel
        {
            get { return m_userControl as UserStatusPanel; }
        }

        protected override CDocDataSet DocDataSource
        {
            // Only the setter is overridden, so each new data set triggers UpdateDisplay right
            // after the base class stores it.
            set
            {
                base.DocDataSource = value;
                UpdateDisplay();
            }
        }

        #region Public methods

        internal override void BindData()
        {      
            CDocDataSet cDoc = DocDataSource;

            // Documents with no data set or a zero custom template ID leave the panel unbound.
            if (cDoc == null || cDoc.Docs[0].CustomTemplateID == 0)
            {
                return;
            }

            if (DataSource != null)
            {
                object dataSource = DocFactory.Instance.GetUserStatusTable(UserID, cDoc);
                UserStatusPanel.Bind(dataSource);
            }
        }

        #endregion
    }
}
