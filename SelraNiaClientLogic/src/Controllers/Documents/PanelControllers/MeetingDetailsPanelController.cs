/*
 * Binds a meeting document's details panel. After the base binding it gives the panel the shared
 * user resolver and adds fields built from the cached custom template. On save it writes the
 * panel's user selections back into the document data set.
 */
using System;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.UI.Documents.TemplateFields;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using ABClient = SelraNia.Client.Process.Proxy;
namespace SelraNia.Client.Logic.Controllers.Documents.PanelControllers
{
    internal class MeetingDetailsPanelController : BaseDocumentPanelController
    {
        #region Constructor/Destructor/Init

        internal MeetingDetailsPanelController(Int64 userID, BaseDocPanel panel)
            : base(userID, panel)
        { }

        #endregion

        private MeetingDetailsPanel MeetingDetailsPanel
        {
            get { return m_userControl as MeetingDetailsPanel; }
        }

        #region Public methods

        internal override void BindData()
        {
            base.BindData();

            this.MeetingDetailsPanel.Resolver = UserResolverAgent.Instance;

            // The template is looked up whatever the CustomTemplateID is; when the cache returns
            // null, no template fields are added.
            CTemplateDataset templateData = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(UserID, DocDataSource.Docs[0].CustomTemplateID);

            if (templateData != null)
            {
                var templateFields = TemplateFieldFactory.GenerateDocDetailsTemplateFields(UserID, DocDataSource, templateData);

                // Here the completion flag comes from CanComplete, not from the document status: user
                // fields are read-only when the user may not complete the meeting.
                MeetingDetailsPanel.AddTemplateFields(templateFields, !DocDataSource.Docs[0].CanComplete);
            }
        }

        internal override bool SaveChanges()
        {
            // The save result is whatever the panel reports from writing its users into the data
            // source.
            return MeetingDetailsPanel.SetUsersInDataSource(DocDataSource);
        }

        #endregion
    }
}
