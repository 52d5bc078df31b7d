/*
 * Drives the decision document's details area, which shows either a read-only HTML preview of the
 * document or an editable details panel with template fields. BindData picks the mode: read-only
 * status, or a GAL session in progress, leads to AddDetailsPanel, and otherwise an HTML viewer
 * gets markup generated from DocDataSource. AddDetailsPanel replaces m_userControl with the
 * details panel, so the DecisionDetailsPanel property and SaveChanges act on the editor from then
 * on. The OpenGAL handler saves, opens the GAL, then rebinds in edit mode.
 */
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Common;
using SelraNia.Client.UI.Documents;
using System;
using System.Windows.Forms;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.ClientDataSets;
using CDocDataSet = SelraNia.Common.ClientDataSets.CDocDataSet;
using SelraNia.Common.DocPreview;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.UI.Documents.TemplateFields;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.UI.HtmlEditor;
using Types = SelraNia.Common.Types;

namespace SelraNia.Client.Logic.Controllers.Documents.PanelControllers
{
    /// <summary>
    /// Contains the methods and events responsible for the Details Panel.
    /// </summary>
    internal class DecisionDetailsPanelController : BaseDocumentPanelController
    {
        #region Internal Methods

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="userID">ID of the user.</param>
        /// <param name="panel">UI panel.</param>
        internal DecisionDetailsPanelController(long userID, BaseDocPanel panel)
            : base(userID, panel)
        {
        }

        #endregion

        #region Private Member

        private bool isCreator = false;
        /// <summary>
        /// Set only while the OpenGAL handler runs, so that its BindData call takes the edit path.
        /// </summary>
        private bool isGalOpened = false;
        /// <summary>
        /// Null until AddDetailsPanel first runs; its presence decides whether later calls create
        /// or just bring controls to the front.
        /// </summary>
        private DecisionDetailsPanel m_detailsPanel;
        private HTMLViewerPanel m_htmlView;
        #endregion

        #region Private Proprieties

        /// <summary>
        /// Indicates whether the document is created by the current user.
        /// </summary>
        private bool IsCreator
        {
            get
            {
                return isCreator;
            }
            set
            {
                isCreator = value;
            }
        }

        /// <summary>
        /// Details Panel.
        /// </summary>
        private BaseDocPanel DecisionDetailsPanel
        {
            get
            {
                // Returns the host panel at first, but the details panel once AddDetailsPanel has
                // reassigned m_userControl.
                return m_userControl as BaseDocPanel;
            }
        }
        #endregion

        #region Private Methods
       
        /// <summary>
        /// Binds the data stored in the dataset into the relevant controls.
        /// </summary>
        internal override void BindData()
        {
            // Reads the first document row, so DocDataSource must hold at least one.
            IsCreator = DocDataSource.Docs[0].CreatedBy == UserID;
            bool isReadonly = DocDataSource.Docs[0].Status == (int)Types.StatusEnum.READONLY;
            BaseDocForm form = DecisionDetailsPanel.FindForm() as BaseDocForm;
            if (isGalOpened || isReadonly)
            {
                AddDetailsPanel();
                form.CanCheckSpelling = true;
                return;
            }
            // In preview mode a viewer is created while no details panel exists; otherwise the
            // existing viewer is brought to the front.
            if (m_detailsPanel == null)
            {
                m_htmlView = new Client.UI.CommonControls.HTMLViewerPanel();
                m_htmlView.Dock = DockStyle.Fill;
                DecisionDetailsPanel.Controls.Add(m_htmlView);
            }
            else
            {
                m_htmlView.BringToFront();
            }
            CDocPreview generator = new CDocPreview();
            generator.UserID = this.UserID;
            m_htmlView.SetHTML = generator.GetHtml(DocDataSource);
            // Spell checking is off for the preview and on for the editor.
            form.CanCheckSpelling = false;
        }

        internal void AddDetailsPanel()
        {
            if (m_detailsPanel == null)
            {
                // Clearing removes any HTML viewer added by BindData before the editor is added.
                DecisionDetailsPanel.Controls.Clear();

                EditorType types = EditorType.FreeText;
                // The user's delegate setting chooses the editor: true gives HTML editing, false
                // keeps FreeText.
                bool useHtml = ClientProxy.Instance.DelegateAgentAPI.UseHTMLEditing(this.UserID);
                if (useHtml)
                {
                    types = EditorType.HTML;
                }

                m_detailsPanel = new DecisionDetailsPanel(types);
                m_detailsPanel.Dock = DockStyle.Fill;
                DecisionDetailsPanel.Controls.Add(m_detailsPanel);
                // The tool strip is added to the host separately, next to the docked panel.
                DecisionDetailsPanel.Controls.Add(m_detailsPanel.EditToolStrip);
                m_detailsPanel.OpenGAL += new EventHandler(m_detailsPanel_OpenGAL);
            }
            else
            {
                m_detailsPanel.BringToFront();
            }

            m_detailsPanel.Resolver = UserResolverAgent.Instance;

            // setting these gets the reference data sets from the data base.
            CTemplateDataset templates = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(this.UserID,
                DocDataSource.Docs[0].CustomTemplateID);

            // From here on DecisionDetailsPanel resolves to the editor itself, so the template
            // fields below and later SaveChanges calls target it.
            m_userControl = m_detailsPanel;

            base.BindData();
            m_detailsPanel.ShowTemplateFieldsPanel = true;
            m_detailsPanel.ShowTemplateFieldsPanelTitle = false;
            if (templates != null)
            {
                BaseTemplateField[] baseTemplateFields =
                    TemplateFieldFactory.GenerateDocDetailsTemplateFields(UserID, DocDataSource, templates);

                // The second argument is the inverse of the document's CanComplete flag.
                DecisionDetailsPanel.AddTemplateFields(baseTemplateFields, !DocDataSource.Docs[0].CanComplete);
                // The title shows only when a template was found.
                m_detailsPanel.ShowTemplateFieldsPanelTitle = true;
            }
        }

        void m_detailsPanel_OpenGAL(object sender, EventArgs e)
        {
            this.isGalOpened = true;
            // Edits are copied into the dataset before the GAL opens, so the rebind below does not
            // lose them.
            this.SaveChanges();
            UserResolverAgent.Instance.OpenGAL(DataSource as CDocDataSet);
            this.ClearBinding();
            // With isGalOpened true, this rebind always takes the edit path, even for a document
            // that is not read-only.
            this.BindData();
            this.isGalOpened = false;
        }

        /// <summary>
        /// Gets the data values stored in the controls, and copies them into the dataset.
        /// </summary>
        internal override bool SaveChanges()
        {
            DecisionDetailsPanel detailsPanel = DecisionDetailsPanel as DecisionDetailsPanel;
            // Returns false in preview mode, where m_userControl is not a details panel; otherwise
            // reports the result of copying the editor's values into DocDataSource.
            return (detailsPanel != null && detailsPanel.SetDetailsInDataSource(DocDataSource));
        }
        #endregion
    }
}
