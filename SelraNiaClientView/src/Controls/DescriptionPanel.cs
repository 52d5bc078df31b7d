/*
 * Hosts a description area that creates, on first need, one of three child controls (an HTML edit
 * panel, a read-only view panel or a responses view) and shows only the one matching the requested
 * EntityLogicalMode. DataBind stores the user, document and template, and each child receives
 * those values when ChangeView first creates it, so binding has to happen before any mode is
 * shown. Edit and View choose between editing and read-only display from the document's draft
 * state and item ownership. Events from the children are re-raised through this control's own
 * events, and UpdateValues pushes an incoming description change into the dataset and the editor.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using SelraNia.Client.View.CommonControls.TinyMCEEditor;
using SelraNia.Client.UI.CommonControls.TinyMCEEditor;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.View;
using Captions = SelraNia.Shared.Resources.Captions;
using System.Windows.Forms;
using System.Drawing;
using SelraNia.Client.Common.Cache;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Logging;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.BestPractice;
using Messages = SelraNia.Shared.Resources.Messages;
namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// Signature shared by the view panel's ActionClick and the forwarded ActionClick event of this
    /// control.
    /// </summary>
    public delegate void ActionClickEventHandler(BestPracticeActionDetails details);

    /// <summary>
    /// Represents description panel containing Tiny MCE HTML editor  
    /// </summary>
    public partial class DescriptionPanel : BaseControl, ICDocBindable, IEditable, IActionDocAddUsersView, IOfflineView, IViewable, Iinfluencable
    {
        /// <summary>
        /// Binding state set by DataBind; each child panel is handed these values once, when it is
        /// created, and is reused afterwards.
        /// </summary>
        private CDocDataSet m_data;
        private long m_userID;
        private CTemplateDataset m_template;
        /// <summary>
        /// Backing delegate for the public ActionClick event; it is raised only from
        /// descriptionViewPanel1_ActionClick.
        /// </summary>
        private event ActionClickEventHandler viewActionClick;
        /// <summary>
        /// Set by ToOfflineMode and never cleared in this class.
        /// </summary>
        private bool m_isOfflineMode;
        /// <summary>
        /// Copied into the edit panel when that panel is created; a later change does not reach an
        /// edit panel that already exists.
        /// </summary>
        private bool m_isRtlOnStartUp;

        public DescriptionPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// EditorLoosingFocus and EditorExternalShortcut are passed to a child by adding this
        /// event's current delegate to the child's event when the child is created, so only
        /// handlers attached before that moment are forwarded.
        /// </summary>
        public event EditorLooseFocusEventHandler EditorLoosingFocus;
        public event KeyEventHandler EditorExternalShortcut;
        public event EventHandler HtmlEditoryLoadComplete;

        public event ActionClickEventHandler ActionClick
        {
            add { viewActionClick += value; }
            remove { viewActionClick -= value; }
        }

        #region Properties

        public ITinyMCE HtmlEditor
        {
            // Null until Edit mode has been shown once, because the edit panel is only created
            // then.
            get { return descriptionEditPanel1 != null ? descriptionEditPanel1.HtmlEditor : null; }
        }

        public bool RtlOnStartUp
        {
            set { m_isRtlOnStartUp = value; }
        }

        protected string webSitePath = string.Empty;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected string WebSitePath
        {
            get
            {
                // The path is built once and cached; an empty value means it has not been computed
                // yet.
                if (string.IsNullOrEmpty(webSitePath))
                {
                    Uri url = new Uri(ClientProxy.Instance.ABSettings.Urls.GeneralAPI);
                    // Keeps scheme, host, port and only the first path segment of the GeneralAPI
                    // address. Segments[0] is always "/", so Segments[1] is the first real segment
                    // with its trailing slash: a path "/app/api/" gives "app/", and the result
                    // ends in "/app/". An address with no path segment makes the index throw.
                    webSitePath = String.Concat(url.Scheme, "://", url.Host, ":", url.Port, "/", url.Segments[1]);
                }

                return webSitePath;
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool BackToNormalView
        {
            [DebuggerNonUserCode()]
            get { return descriptionViewPanel1.BackToNormalView; }
            [DebuggerNonUserCode()]
            set { descriptionViewPanel1.BackToNormalView = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Only stores the values. Children created later bind to them, while children already
        /// created keep what they were given.
        /// </summary>
        public void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            m_data = data;
            m_userID = userID;
            m_template = template;
        }

        public void RefreshData(string description)
        {
            // Writes the new HTML into the bound dataset, then has the edit panel reload it; the
            // edit panel is used directly, so Edit mode must have been shown at least once.
            m_data.PrimaryDoc.DescriptionHTML = description;
            descriptionEditPanel1.RefreshData();
        }

        public void UndoDataBind()
        {
        }

        public void Edit(bool isOpenedAsDocumentSubItem)
        {
            // Falls back to read-only only when the document is not a draft, the user does not own
            // its items and it was not opened as a sub-item; if any one of those is false, editing
            // is allowed.
            if (!m_data.IsDraft && !m_data.IsItemsOwner(m_userID) && !isOpenedAsDocumentSubItem)
            {
                ChangeView(EntityLogicalMode.View);
                return;
            }

            ChangeView(EntityLogicalMode.Edit);
        }

        public void View()
        {
            // Traced through Edit(false): a draft ends in Edit mode; a non-draft the user does not
            // own enters Edit, fails its check and ends in View mode; an owned non-draft goes
            // straight to View. So only drafts end up in Edit from here.
            if (m_data.IsDraft || !m_data.IsItemsOwner(m_userID))
            {
                Edit(false);
            }
            else
            {
                ChangeView(EntityLogicalMode.View);
            }
        }

        public void ChangeView(EntityLogicalMode viewType)
        {
            // Tells the step after the switch whether the edit panel is the one on screen.
            bool isEditorLoaded = false;
            switch (viewType)
            {
                case EntityLogicalMode.Edit:
                    CreateDescriptionEditPanel();
                    HideUnusedControls(viewType);
                    isEditorLoaded = true;
                    break;
                case EntityLogicalMode.Responses:
                    CreateResponsesView();
                    HideUnusedControls(viewType);
                    isEditorLoaded = false;
                    break;
                case EntityLogicalMode.View:
                case EntityLogicalMode.Attachments:
                case EntityLogicalMode.ProcessExplorer:
                case EntityLogicalMode.BestPractice:
                case EntityLogicalMode.GraphicProcessExplorer:
                    CreateDescriptionViewPanel();
                    // One view panel serves every read-only mode; SetView tells it which of them
                    // to present.
                    descriptionViewPanel1.SetView(viewType);
                    HideUnusedControls(viewType);
                    isEditorLoaded = false;
                    break;
                default:
                    // Any mode not listed above is rejected with an exception.
                    throw new ArgumentOutOfRangeException("viewType");
            }

            // Once created, the edit panel stays alive across mode changes, so ribbon merging and
            // spell checking are switched off whenever another mode is shown and back on for Edit.
            if (descriptionEditPanel1 != null)
            {
                descriptionEditPanel1.AllowMergeRibbon = isEditorLoaded;
                descriptionEditPanel1.AllowSpellCheck = isEditorLoaded;
            }
        }
        
        private void HideUnusedControls(EntityLogicalMode viewType)
        {
            // Hides the two children that do not belong to the mode; either may still be null if
            // it was never created. All read-only modes share the default branch, which leaves the
            // view panel visible.
            switch (viewType)
            {
                case EntityLogicalMode.Edit:
                    if (this.responsesView1 != null)
                        this.responsesView1.Visible = false;
                    if (descriptionViewPanel1 != null)
                        descriptionViewPanel1.Visible = false;
                    break;
                case EntityLogicalMode.Responses:
                    if (descriptionViewPanel1 != null)
                        descriptionViewPanel1.Visible = false;
                    if (descriptionEditPanel1 != null)
                        descriptionEditPanel1.Visible = false;
                    break;
                default:
                    if (descriptionEditPanel1 != null)
                        descriptionEditPanel1.Visible = false;
                    if (responsesView1 != null)
                        responsesView1.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// These wrappers each select one mode through ChangeView; BestPractice, ProcessExplorer,
        /// Attachments and GraphicProcessExplorer all land on the shared view panel.
        /// </summary>
        public void BestPracticeView()
        {
            ChangeView(EntityLogicalMode.BestPractice);
        }

        public void ProcessExplorerView()
        {
            ChangeView(EntityLogicalMode.ProcessExplorer);
        }

        public void AttachmentsView()
        {
            ChangeView(EntityLogicalMode.Attachments);
        }

        public void ResponsesView()
        {
            ChangeView(EntityLogicalMode.Responses);
        }

        public void GraphicProcessExplorerView()
        {
            ChangeView(EntityLogicalMode.GraphicProcessExplorer);
        }
        #endregion

        public void ActionDocAddUsersView()
        {
            // Goes through View, so the same draft and ownership rule picks Edit or View mode.
            this.View();
        }

        public void ToOfflineMode()
        {
            // Marks the control offline, then reapplies the draft and ownership choice through
            // View.
            m_isOfflineMode = true;
            this.View();
        }

        public bool IsOfflineMode
        {
            get { return m_isOfflineMode; }
        }

        public void UpdateValues(long userID, Dictionary<long, List<KeyValuePair<string, string>>> fieldsValues)
        {
            // Only the list stored under key -1 is read; a missing key or a null or empty list
            // leaves everything unchanged.
            if (fieldsValues.ContainsKey(-1L) && fieldsValues[-1L] != null && fieldsValues[-1L].Count > 0)
            {
                foreach (KeyValuePair<string, string> entry in fieldsValues[-1L])
                {
                    // The field name is compared after lowering its case, so "Description" and
                    // "DESCRIPTION" both match.
                    if (entry.Key.ToLower() == "description")
                    {
                        m_data.PrimaryDoc.DescriptionHTML = entry.Value;

                        CDocDataSet parent = null;
                        // Only the first parent row is considered. With no parents, or a parent ID
                        // of zero or below (which is logged), parent stays null and
                        // RefreshDescription is called without it.
                        if (null != m_data.DocParents && m_data.DocParents.Count > 0)
                        {
                            if (m_data.DocParents[0].ParentID <= 0)
                            {
                                Log.ClientLog.Error("Can't refresh description from parent item with negetive id");
                            }
                            else
                            {
                                parent = CacheAccessor.GetEntity<CDocDataSet>(userID, m_data.DocParents[0].ParentID, false);
                            }
                        }

                        // Passes the HTML already written into the dataset; the edit panel is
                        // refreshed only if it has been created.
                        EntityFormActionsHelper.Instance.RefreshDescription(m_data.PrimaryDoc.DescriptionHTML, m_data, null, parent);
                        if (descriptionEditPanel1 != null)
                            descriptionEditPanel1.RefreshData();

                        // Stops at the first matching entry, so later entries with the same key
                        // are ignored.
                        break;
                    }
                }
            }
        }

        private void CreateDescriptionEditPanel()
        {
            // Creates, hooks up and binds the edit panel on first use only; later calls just make
            // it visible again, so binding and event wiring happen once per panel.
            if (descriptionEditPanel1 == null)
            {
                this.descriptionEditPanel1 = new DescriptionEditPanel();
                Controls.Add(this.descriptionEditPanel1);
                this.descriptionEditPanel1.AllowMergeRibbon = true;
                this.descriptionEditPanel1.Dock = DockStyle.Fill;
                this.descriptionEditPanel1.Location = new Point(0, 0);
                this.descriptionEditPanel1.Name = "descriptionEditPanel1";
                this.descriptionEditPanel1.Size = new Size(401, 290);
                this.descriptionEditPanel1.TabIndex = 0;
                this.descriptionEditPanel1.EditorLoosingFocus += EditorLoosingFocus;
                this.descriptionEditPanel1.EditorExternalShortcut += EditorExternalShortcut;
                this.descriptionEditPanel1.RtlOnStartUp = m_isRtlOnStartUp;
                this.descriptionEditPanel1.DataBind(m_userID, m_data, m_template);
                // Load completion goes through a handler of this control, so
                // HtmlEditoryLoadComplete subscribers are looked up when the editor finishes
                // loading, not when the panel is created.
                this.descriptionEditPanel1.HtmlEditorLoadComplete += descriptionEditPanel1_HtmlEditorLoadComplete;
            }
            else
            {
                this.descriptionEditPanel1.Visible = true;
            }
            
        }

        private void CreateDescriptionViewPanel()
        {
            if (descriptionViewPanel1 == null)
            {
                this.descriptionViewPanel1 = new DescriptionViewPanel();
                this.Controls.Add(descriptionViewPanel1);
                this.descriptionViewPanel1.Dock = DockStyle.Fill;
                this.descriptionViewPanel1.Location = new Point(0, 0);
                this.descriptionViewPanel1.Name = "descriptionViewPanel1";
                this.descriptionViewPanel1.Size = new Size(401, 290);
                this.descriptionViewPanel1.TabIndex = 0;
                this.descriptionViewPanel1.EditorExternalShortcut += EditorExternalShortcut;
                // Action clicks go through descriptionViewPanel1_ActionClick, so ActionClick
                // subscribers are looked up at click time.
                this.descriptionViewPanel1.ActionClick += new ActionClickEventHandler(descriptionViewPanel1_ActionClick);
                this.descriptionViewPanel1.DataBind(m_userID, m_data, m_template);
            }
            else
            {
                this.descriptionViewPanel1.Visible = true;
            }
        }

        private void CreateResponsesView()
        {
            // Follows the same create-once pattern as the other panels, without any event wiring.
            if (this.responsesView1 == null)
            {
                this.responsesView1 = new ResponsesView();
                this.Controls.Add(this.responsesView1);
                this.responsesView1.BackColor = Color.Transparent;
                this.responsesView1.Dock = DockStyle.Fill;
                this.responsesView1.Location = new Point(0, 0);
                this.responsesView1.Name = "responsesView1";
                this.responsesView1.Size = new Size(401, 290);
                this.responsesView1.TabIndex = 0;
                this.responsesView1.DataBind(m_userID, m_data, m_template);
            }
            else
            {
                this.responsesView1.Visible = true;
            }
        }

        public void PrintView(EntityLogicalMode viewMode)
        {
            // Attachments and ProcessExplorer only show a message; BestPractice and
            // GraphicProcessExplorer print through the view panel, logging an error if it was
            // never created; Edit, Responses, View and any other mode do nothing.
            switch (viewMode)
            {
                case EntityLogicalMode.Attachments:
                case EntityLogicalMode.ProcessExplorer:
                    LocalizedMessageBox.Show(Messages.Information.PrintFromView, Captions.SelraNia);
                    break;
                case EntityLogicalMode.BestPractice:
                case EntityLogicalMode.GraphicProcessExplorer:
                    if (descriptionViewPanel1 != null)
                    {
                        descriptionViewPanel1.Print();
                    }
                    else
                    {
                        Log.ClientLog.Error("Print option is unavailable when description view panel is null");
                    }
                    break;
                case EntityLogicalMode.Edit:
                case EntityLogicalMode.Responses:
                    break;
            }
        }

        private void descriptionEditPanel1_HtmlEditorLoadComplete(object sender, EventArgs e)
        {
            // Exceptions thrown by subscribers are handed to UIExceptionHandler instead of going
            // back into the edit panel that raised the event; the original sender is passed on
            // unchanged.
            try
            {
                if (HtmlEditoryLoadComplete != null)
                {
                    HtmlEditoryLoadComplete(sender, e);
                }
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void descriptionViewPanel1_ActionClick(BestPracticeActionDetails details)
        {
            // Forwards the details unchanged; if nobody has subscribed, the click is dropped.
            if (viewActionClick != null)
            {
                viewActionClick(details);
            }
        }
    }
}
