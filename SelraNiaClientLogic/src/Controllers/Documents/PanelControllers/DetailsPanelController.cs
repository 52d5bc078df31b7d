/*
 * Fills a document's details panel in one of two modes: a read-only HTML preview built by
 * CDocPreview when the document is not in Opened status, or an editable TaskDetailsPanel
 * otherwise. BindData picks the mode. AddDetailsPanel creates the editable panel once, wires its
 * events and then adds template fields from the cached custom template. The OpenGAL handler saves
 * edits, opens the address list through UserResolverAgent and rebinds, with isGalOpened keeping
 * the editable mode during that rebind. Duration changes from the panel are re-raised to outside
 * listeners through TaskDetailDurationChanged.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Documents;
using SelraNia.Client.UI.Documents.TemplateFields;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Client.UI.HtmlEditor;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DocPreview;
using SelraNia.Shared.Resources;
using SelraNia.Shared.Resources.Messages;


namespace SelraNia.Client.Logic.Controllers.Documents.PanelControllers
{
    internal class DetailsPanelController : BaseDocumentPanelController
    {
        #region private members
        private HTMLViewerPanel m_htmlView;
        private Boolean isCreator = false;
        /// <summary>
        /// Set only while the OpenGAL handler runs, so the rebind it starts keeps the editable
        /// panel even for a document that is not Opened.
        /// </summary>
        private Boolean isGalOpened = false;
        /// <summary>
        /// Created lazily by AddDetailsPanel and reused on later binds, so its event handlers are
        /// attached only once.
        /// </summary>
        private TaskDetailsPanel m_taskDetailsPanel;

        private TaskDetailPanelDurationChangedEventArgsHandler m_taskDetailDurationChanged;

        #endregion

        #region Constructor/Destructor/Init

        internal DetailsPanelController(Int64 userID, BaseDocPanel panel)
            : base(userID, panel)
        { }

        #endregion

        private BaseDocPanel TaskDetailsPanel
        {
            get { return m_userControl as BaseDocPanel; }
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
        }

        private void m_taskDetailsPanel_OpenGAL(Object sender, EventArgs e)
        {
            isGalOpened = true;
            // Edits are written into the data source first, so the address list sees current
            // values and the rebind below does not drop them.
            SaveChanges();
            UserResolverAgent.Instance.OpenGAL(DataSource as CDocDataSet);
            // Clearing and rebinding refreshes the controls from the data set that was handed to
            // the address list.
            ClearBinding();
            BindData();
            isGalOpened = false;
        }

        #region Public methods

        internal override void BindData()
        {
            IsCreator = DocDataSource.Docs[0].CreatedBy == UserID;

            bool docIsOpened = DocDataSource.Docs[0].Status == (short)SelraNia.Common.Types.StatusEnum.Opened;

            BaseDocForm ParentDoc = TaskDetailsPanel.FindForm() as BaseDocForm;

            // Example: a document whose status is not Opened, bound outside the address-list flow,
            // takes the preview branch; an Opened document, or any bind made from OpenGAL, gets
            // the editable panel.
            if (!isGalOpened && !docIsOpened)
            {
                TaskDetailsPanel.Controls.Clear();
                TaskDetailsPanel.BackColor = System.Drawing.Color.DarkGray;

                m_htmlView = new HTMLViewerPanel();
                m_htmlView.Dock = DockStyle.Fill;

                TaskDetailsPanel.Controls.Add(m_htmlView);

                CDocPreview docPreview = new CDocPreview();
                docPreview.UserID = UserID;
                m_htmlView.SetHTML = docPreview.GetHtml(DocDataSource);
                
                // Spell checking on the owning form is switched off while the preview is shown and
                // switched back on for the editor.
                ParentDoc.CanCheckSpelling = false;

                return;
            }
            else
            {
                AddDetailsPanel();
                ParentDoc.CanCheckSpelling = true;
            }
        }

        internal void AddDetailsPanel()
        {
            if (m_taskDetailsPanel == null)
            {
                TaskDetailsPanel.Controls.Clear();
                // The editor kind is chosen per user each time the panel is created: HTML when the
                // delegate agent reports HTML editing, RTF otherwise.
                EditorType editType = ClientProxy.Instance.DelegateAgentAPI.UseHTMLEditing(UserID) ? EditorType.HTMLEditor : EditorType.RTFEditor;
                m_taskDetailsPanel = new TaskDetailsPanel(editType);

                m_taskDetailsPanel.Dock = DockStyle.Fill;
                TaskDetailsPanel.Padding = new System.Windows.Forms.Padding(0);

                TaskDetailsPanel.Controls.Add(m_taskDetailsPanel);
                // The panel's edit tool strip goes into the same container as a separate control.
                TaskDetailsPanel.Controls.Add(m_taskDetailsPanel.EditToolStrip);
                
                m_taskDetailsPanel.OpenGAL += new EventHandler(m_taskDetailsPanel_OpenGAL);
                m_taskDetailsPanel.SpellingCheckComplete += new EventHandler(m_taskDetailsPanel_SpellingCheckComplete);
                m_taskDetailsPanel.TaskDurationChanged += new TaskDetailInfoPaneChangedEventHandler(m_taskDetailsPanel_TaskDurationChanged);
            }

            m_taskDetailsPanel.BringToFront();

            m_taskDetailsPanel.Resolver = Client.Logic.ServiceAgents.UserResolverAgent.Instance;
            // From here the base class treats the task panel as its user control, which is what
            // SaveChanges casts to; before this swap SaveChanges returns false and writes nothing.
            m_userControl = m_taskDetailsPanel;

            this.m_taskDetailsPanel.BindingContext = this.TaskDetailsPanel.BindingContext;

            base.BindData();

            m_taskDetailsPanel.ShowTemplateFieldsPanel = true;
            m_taskDetailsPanel.ShowTemplateFieldsPanelTitle = false;

            // Template fields appear only when the document has a nonzero custom template, that
            // template is found in the cache and it yields at least one field; only then is the
            // section title shown.
            if (DocDataSource.Docs[0].CustomTemplateID != 0)
            {
                var templateDataset = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(UserID, DocDataSource.Docs[0].CustomTemplateID);

                BaseTemplateField[] templateFields = null;

                if (templateDataset != null)
                {
                    templateFields = TemplateFieldFactory.GenerateDocDetailsTemplateFields(UserID, DocDataSource, templateDataset);

                    if (templateFields.Length > 0)
                    {
                        // Fields are passed as read-only when the document status is Completed.
                        m_taskDetailsPanel.AddTemplateFields(templateFields, DocDataSource.Docs[0].Status == (int)SelraNia.Common.Types.StatusEnum.Completed);
                        m_taskDetailsPanel.ShowTemplateFieldsPanelTitle = true;
                    }
                }
            }
        }

        private void m_taskDetailsPanel_TaskDurationChanged(object sender, TaskDetailInfoPaneChangedEventArgs e)
        {
            if (m_taskDetailDurationChanged != null)
            {
                // Forwards the new day count together with the user ID; nothing is raised when no
                // one has subscribed.
                m_taskDetailDurationChanged.Invoke(this, new TaskDetailPanelDueDateChangedEventArgs(UserID, e.DaysDuration));
            }
        }

        private void m_taskDetailsPanel_SpellingCheckComplete(object sender, EventArgs e)
        {
            MessagesHandler.Instance.ShowInformation(Information.SpellingCheckComplete);
        }

        public event TaskDetailPanelDurationChangedEventArgsHandler TaskDetailDurationChanged
        {
            add { m_taskDetailDurationChanged += value; }
            remove { m_taskDetailDurationChanged -= value; }
        }

        internal override bool SaveChanges()
        {
            TaskDetailsPanel taskDetailsPanel = TaskDetailsPanel as TaskDetailsPanel;

            if (taskDetailsPanel != null)
            {
                return taskDetailsPanel.SetDetailsInDataSource(DocDataSource);
            }

            return false;
        }

        #endregion
        #region public propertys

        private Boolean IsCreator
        {
            get { return isCreator; }
            set { isCreator = value; }
        }

        #endregion
    }
}
