namespace SelraNia.Client.View.Forms
{
    using SelraNia.Client.Common;
    using SelraNia.Client.Common.View;
    using SelraNia.Client.Presenters.Forms;
    using SelraNia.Client.Process.Proxy;
    using SelraNia.Client.View.Controls;
    using SelraNia.Common;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.SoapExtension;
    using SelraNia.Common.Types;
    using SelraNia.Common.Validation;
    using SelraNia.Shared.Resources;
    using Enums = SelraNia.Shared.Resources.Enums;
    using Janus.Windows.Ribbon;
    using Janus.Windows.UI.Dock;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Windows.Forms;
    using Janus.Windows.EditControls;
    using SelraNia.Client.Presenters;

    /// <summary>
    /// Represents the details view of Entity object
    /// </summary>
    public partial class EntityForm : BaseForm, IEntityFormView
    {
        /// <summary>
        /// Together with the two fields below and LoaderImage, this panel provides a progress
        /// overlay with a progress bar.
        /// </summary>
        private Janus.Windows.UI.Dock.UIPanel transparentPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer transparentPanelContainer;
        private Janus.Windows.EditControls.UIProgressBar transparentPanelProgressBar;
        private Label LoaderImage;
        /// <summary>
        /// Keeps the attachments panel caption text separately from the caption currently shown.
        /// </summary>
        private String baseAttachmentsTitle;
        /// <summary>
        /// Keeps the sub-items panel caption text separately from the caption currently shown.
        /// </summary>
        private String baseSubItemsTitle;

        #region Events
        /// <summary>
        /// Occures when the publish command is fired.
        /// </summary>
        public event CDocHandler Publish;

        /// <summary>
        /// Occures when the save command is fired.
        /// </summary>
        public event CDocHandler Save;

        /// <summary>
        /// Occures when the complete command is fired.
        /// </summary>
        public event CDocCompleteHandler Complete;

        /// <summary>
        /// Raised by the complete-and-archive command and uses the same handler type as Complete.
        /// </summary>
        public event CDocCompleteHandler CompleteAndArchive;

        /// <summary>
        /// Occures when the freeze command is fired.
        /// </summary>
        public event CDocCompleteHandler Freeze;

        /// <summary>
        /// Occures when the cancel command is fired.
        /// </summary>
        public event CDocCompleteHandler Cancel;

        /// <summary>
        /// Occures when the delete command is fired.
        /// </summary>
        public event EventHandler Delete;

        /// <summary>
        /// Occures when the archive command is fired.
        /// </summary>
        public event EventHandler Archive;

        /// <summary>
        /// Occures when the forward command is fired
        /// </summary>
        public event EventHandler<SendMailEventArgs> SendMail;

        /// <summary>
        /// Occures when the reopen command is fired
        /// </summary>
        public event CDocReopenEventHandler Reopen;

        /// <summary>
        /// Occures when refresing data is required
        /// </summary>
        public event CDocEventHandler RefreshData;

        /// <summary>
        /// Occures when reresing description is required
        /// </summary>
        public event CDocEventHandler RefreshDescription;

        /// <summary>
        /// Occures when the duplicate is fired
        /// </summary>
        public event DuplicateEventHandler Duplicate;

        /// <summary>
        /// Occures when the decline is fired
        /// </summary>
        public event CDocCompleteHandler Decline;

        /// <summary>
        /// Occures when the forward is fired
        /// </summary>
        public event EventHandler<ForwardEventArgs> Forward;

        /// <summary>
        /// Occures when the im on it is fired
        /// </summary>
        public event CDocHandler ImOnIt;

        /// <summary>
        /// Occures when the open containing folder is fired
        /// </summary>
        public event EventHandler OpenConaintingFolder;

        /// <summary>
        /// Occures when the print is fired.
        /// </summary>
        public event EventHandler Print;

        /// <summary>
        /// Occures when the carry forward event is fired.
        /// </summary>
        public event System.EventHandler CarryForward;

        /// <summary>
        /// Occures when the discuard changes event is fired.
        /// </summary>
        public event System.EventHandler DiscardChanges;

        /// <summary>
        /// Occures when the schedule event is fired.
        /// </summary>
        public event System.EventHandler Schedule;

        /// <summary>
        /// Raised when the form is time to close, even in Disable phase
        /// </summary>
        public event EventHandler<EventArgs<EntityViewDetails>> ViewClosed;

        /// <summary>
        /// Occures when the save and close is over and ended successfully.
        /// Means that the view has response status and has been saved.
        /// </summary>
        public event CDocSaveAndCloseHandler SaveAndCloseEndedSuccessfully;

        /// <summary>
        /// An event that is fired when the async request comes back
        /// and the event has been modified. Then the shown data will
        /// be out of date
        /// </summary>
        public event AsyncRequestCompletedEventHandler AsyncRequestCompleted;
        #endregion

        #region Shortcuts
        /// <summary>
        /// Gets or sets true if the entity can be completed
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanComplete
        {
            // Like the other permission flags below, this plain field is filled from outside. The
            // Browsable(false) and Hidden attributes keep it out of the designer's property grid
            // and out of generated designer code, so it never takes a design-time value.
            get { return canComplete; }
            set { canComplete = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity can be deleted
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanDelete
        {
            get { return canDelete; }
            set { canDelete = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity can be reopened
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanReopen
        {
            get { return canReopen; }
            set { canReopen = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity can be edited
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanEdit
        {
            get { return canEdit; }
            set { canEdit = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity can be refreshed
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanRefresh
        {
            get { return canRefresh; }
            set { canRefresh = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity can be archived
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanArchive
        {
            get { return canArchive; }
            set { canArchive = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity can be declined
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanDecline
        {
            get { return canDecline; }
            set { canDecline = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity can be forwarded
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanForward
        {
            get { return canForward; }
            set { canForward = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity can be freezed
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanFreeze
        {
            get { return canFreeze; }
            set { canFreeze = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity can be started
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanStart
        {
            get { return canStart; }
            set { canStart = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity responses view can be viewed
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanResponsesView
        {
            get { return canResponsesView; }
            set { canResponsesView = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity can be cancelled
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanCancel
        {
            get { return canCancel; }
            set { canCancel = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity priority can be changed
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanChangePriority
        {
            get { return canChangePriority; }
            set { canChangePriority = value; }
        }

        /// <summary>
        /// Gets or sets true if this entity uses BestPractice
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseBestPractice
        {
            get { return useBestPractice; }
            set { useBestPractice = value; }
        }

        /// <summary>
        /// Gets or sets True if the current users has permissions to view the entity attachments
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanViewAttachments
        {
            get { return canViewAttachments; }
            set { canViewAttachments = value; }
        }

        /// <summary>
        /// Gets or sets True if the current users has permissions to view the process explorer
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanViewProcessExplorer
        {
            get { return canViewProcessExplorer; }
            set { canViewProcessExplorer = value; }
        }

        /// <summary>
        /// Gets or sets True if the current users has permissions to view the graphic process explorer
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanViewGraphicProcessExplorer
        {
            get { return canViewGraphicProcessExplorer; }
            set { canViewGraphicProcessExplorer = value; }
        }

        /// <summary>
        /// Gets or sets true if the entity is the first item in it's parent item
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsFirstItem
        {
            // The setter is intentionally a no-op, so the value passed by the view interface is
            // discarded. There is no getter, so nothing can read it back.
            set
            {

            }
        }

        /// <summary>
        /// Gets or sets true if the entity is the last item in it's parent item
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsLastItem
        {
            // Like IsFirstItem, the assigned value is discarded and no getter exists.
            set
            {

            }
        }

        /// <summary>
        /// Read-only. It reflects the current state of the split checkbox and is not stored
        /// separately.
        /// </summary>
        public SplitItem ToSplitItem
        {
            get {
                // Maps the ribbon checkbox to the split mode. Checked gives Recipients, and anything
                // else gives None.
                if (this.cbSplitItems.Checked)
                    return SplitItem.Recipients;
                return SplitItem.None;
            }
        }

        #endregion

        /// <summary>
        /// Gets the result of the form after the closing operation
        /// </summary>
        public EntityFormDialogResult FormResult
        {
            get
            {
                // Holds the value set for formResult and is meant to be read after the form
                // closes.
                return this.formResult;
            }
        }

        /// <summary>
        /// Sets to false to hide the duplicate command.
        /// </summary>
        public bool AllowDuplicate
        {
            set
            {
                // The ribbon button and the application-menu entry are kept in step, so Duplicate
                // is either shown in both places or hidden in both.
                btnDuplicate.Visible = menuBtnDuplicate.Visible = value;
                // Once Duplicate is hidden, the process group may have no visible commands left,
                // so the whole group is hidden instead of showing an empty ribbon group. Passing
                // true again does not make the group visible.
                if (!ControlsVisible(grpProcess))
                    grpProcess.Visible = false;
            }
        }

        public bool RtlOnStartUp
        {
            set
            {
                // Applies the right-to-left choice to both the description editor and the subject
                // field. The property has no getter, so the value is not kept on the form.
                descriptionPanel1.RtlOnStartUp = value;
                cDocBasicDetailsView1.SubjectRightToLeft = value;
            }
        }

        public ValidationDelegate ValidationDelegate
        {
            // Always returns null, and the setter below ignores any value. Callers of the
            // interface must handle a null delegate from this view.
            get
            {
                return null;
            }
            set
            {
            }
        }

        public bool AllowMinimize
        {
            // Always reports true, and the setter ignores assignments, so minimizing cannot be
            // turned off through this property.
            get
            {
                 return true;
            }

            set
            {
            }
        }

        /// <summary>
        /// A panel counts as expanded when the respond editor exists and is expanded, or when the
        /// Responses view button is checked. The null check lets this run before the respond editor
        /// is created.
        /// </summary>
        protected override bool HasExpandedPanels {
            get {
                if ((this.respondEditorPanel1 != null && this.respondEditorPanel1.Expanded) || this.btnResponsesView.Checked)
                    return true;
                return false;
            }
        }

        public bool IsRecurrentTask {
            get {
                // A task is treated as recurrent only by the presence of the presenter's
                // RECURRENCE_KEY in the dataset's ExtendedProperties. The value stored under the
                // key is not examined.
                return data.ExtendedProperties.Contains(EntityFormPresenter.RECURRENCE_KEY);
            }
        }

        public bool IsParentStatus
        {
            get
            {
                SelraNia.Common.ClientDataSets.CDocDataSet.DocsRow[] childTasks = this.data.GetChildDocRows();
                // A null or empty child array returns false before anything else is read. The
                // template checks below are never reached when there are no children.
                if (childTasks != null && childTasks.Length != 0)
                {
                    // An item counts as a parent only when it has child rows and one of two
                    // conditions holds. Either the item is split to recipients, or it uses a
                    // custom template (CustomTemplateID above zero) whose template is loaded, has
                    // FullLifeCycle set, and has a non-null IsParentItem that is true. Child rows
                    // alone are never enough, so an unsplit item with children and no such
                    // template returns false.
                    if ((this.data.SplitToRecipients == SplitItem.Recipients) || (this.data.PrimaryDoc.CustomTemplateID > 0 && this.m_template != null && this.m_template.FullLifeCycle && !m_template.Template[0].IsIsParentItemNull() && this.m_template.Template[0].IsParentItem))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Details is the starting value, before any other view has been selected.
        /// </summary>
        private EntityLogicalMode lastDetailsViewType = EntityLogicalMode.View;

        public EntityForm()
        {
            // The designer controls must exist before redraw is suspended and before handlers are
            // attached to descriptionPanel1 below.
            InitializeComponent();
            // Redrawing stays suspended from here, so the form does not repaint while its controls
            // are being populated.
            this.SuspendRedraw();

            // Options is hidden from the start, whatever the designer sets.
            btnOptions.Visible = false;
            CreateDummyFocusObject();
            // This subscribes to an event on the shared ClientProxy instance. The proxy therefore
            // holds a reference to this form and keeps calling EntityAPI_EntityChanged for as long
            // as the handler stays attached.
            ClientProxy.Instance.EntityAPI.EntityChanged += new EventHandler<SelraNia.Client.Common.Interfaces.ClientProxy.EntityChangedEventArgs>(EntityAPI_EntityChanged);
            // Changes are ignored from construction on, so edits made while the form is being
            // filled are not treated as user changes.
            ignoreChanges = true;
            descriptionPanel1.EditorLoosingFocus += new SelraNia.Client.UI.CommonControls.TinyMCEEditor.EditorLooseFocusEventHandler(panel_EditorLoosingFocus);
            // Caches the translated display text for every ProgressStatus value once per form, so
            // each status lookup does not go back to the resource manager.
            m_progressStatusValues = SelraNia.Shared.Resources.ResourceHelper.GetEnumTranslations<SelraNia.Common.SoapExtension.ProgressStatus>(Enums.ProgressStatus.ResourceManager);

        }

        #region Properties

        /// <summary>
        /// The presenter that supplies this view's logic.
        /// </summary>
        private EntityFormPresenter presenter;
        private bool canComplete;
        private bool canDelete;
        private bool canReopen;
        private bool canEdit;
        private bool canRefresh;
        private bool canArchive;
        private bool canDecline;
        private bool canForward;
        private bool canFreeze;
        private bool canStart;
        private bool canResponsesView;
        private bool canCancel;
        private bool canChangePriority;
        private bool useBestPractice;
        private bool canViewAttachments;
        private bool canViewProcessExplorer;
        private bool canViewGraphicProcessExplorer;
        private EntityFormDialogResult formResult;
        #endregion
        /// <summary>
        /// Holds the identifier of the current asynchronous request as a string.
        /// </summary>
        private String m_requestGuid;
        /// <summary>
        /// False until an asynchronous request is issued from this form.
        /// </summary>
        private bool m_asyncCall = false;
        private long m_draftNeggativeDocID;
        /// <summary>
        /// Static, so a single value is shared by every EntityForm instance in the process rather
        /// than held per form.
        /// </summary>
        private static ProgressStatus s_waitingStatus;
        private Dictionary<ProgressStatus, String> m_progressStatusValues;

        private bool _showOnlyStatus;

        #region Designer fields
        private Janus.Windows.UI.Dock.UIPanelManager uiPanelManager1;
        private Janus.Windows.UI.Dock.UIPanel attachmentsPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanel1Container;
        private Janus.Windows.UI.Dock.UIPanel basicDetailsPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer basicDetailsPanelContainer;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer respondPanelContainer;
        private SelraNia.Client.View.Controls.RespondEditorPanel respondEditorPanel1;
        private Janus.Windows.UI.Dock.UIPanel uiPanelCreatorFields;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelCreatorFieldsContainer;
        private SelraNia.Client.View.Controls.CreatorFieldsPanel creatorFieldsPanel1;
        private Janus.Windows.UI.Dock.UIPanel subItemsPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer subItemsPanelContainer;
        private SelraNia.Client.View.Controls.SubItemsView subItemsView1;
        private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroup1;
        private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroupSubItemsAttachments;
        private Janus.Windows.UI.Dock.UIPanel descriptionPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer descriptionPanelContainer;
        private SelraNia.Client.View.Controls.DescriptionPanel descriptionPanel1;
        private Janus.Windows.UI.Dock.UIPanel uiPanelReminders;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelRemindersContainer;
        private SelraNia.Client.View.Controls.RemindersView remindersView1;
        private SelraNia.Client.View.Controls.RemindersRecurrenceView remindersNumericView1;
        private Janus.Windows.Ribbon.RibbonGroup ribbonGroup1;
        private Janus.Windows.Ribbon.ButtonCommand btnPublish;
        private Janus.Windows.Ribbon.DropDownCommand dropDownComplete;
        private Janus.Windows.Ribbon.DropDownCommand cmdFreeze;
        private Janus.Windows.Ribbon.DropDownCommand cmdCancel;
        private Janus.Windows.Ribbon.ButtonCommand btnReopen;
        private Janus.Windows.Ribbon.DropDownCommand dropDownDelete;
        private Janus.Windows.Ribbon.DropDownCommand cmdArchive;
        private Janus.Windows.Ribbon.ButtonCommand btnSave;
        private Janus.Windows.Ribbon.RibbonGroup grpRespond;
        private Janus.Windows.Ribbon.DropDownCommand dropDownEmail;
        private Janus.Windows.Ribbon.DropDownCommand cmdEmailEveryone;
        private Janus.Windows.Ribbon.DropDownCommand cmdEmailInitiatorOnly;
        private Janus.Windows.Ribbon.ButtonCommand btnImOnIt;
        private Janus.Windows.Ribbon.ButtonCommand btnForward;
        private Janus.Windows.Ribbon.ButtonCommand btnDecline;
        /// <summary>
        /// Hidden by AllowDuplicate when none of its controls remain visible.
        /// </summary>
        private Janus.Windows.Ribbon.RibbonGroup grpProcess;
        /// <summary>
        /// Shown and hidden together with menuBtnDuplicate through AllowDuplicate.
        /// </summary>
        private Janus.Windows.Ribbon.ButtonCommand btnDuplicate;
        private Janus.Windows.Ribbon.RibbonGroup grpReview;
        private Janus.Windows.Ribbon.ButtonCommand btnCheckSpelling;
        private Janus.Windows.Ribbon.ButtonCommand menuBtnSend;
        private Janus.Windows.Ribbon.ButtonCommand menuBtnSave;
        private Janus.Windows.Ribbon.ButtonCommand menuBtnDuplicate;
        private Janus.Windows.Ribbon.SeparatorCommand separatorCommand1;
        private Janus.Windows.Ribbon.ButtonCommand menuBtnExit;
        private Janus.Windows.Ribbon.DropDownCommand menuDropDownComplete;
        private Janus.Windows.Ribbon.ButtonCommand menuBtnFreeze;
        private Janus.Windows.Ribbon.ButtonCommand menuBtnCancel;
        private Janus.Windows.Ribbon.DropDownCommand menuDropDownDelete;
        private Janus.Windows.Ribbon.ButtonCommand menuBtnDeleteAndArchive;
        private Janus.Windows.UI.Dock.UIPanel delegatePanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer delegatePanelContainer;
        private SelraNia.Client.View.CommonControls.DelegateControl delegateControl1;
        private Janus.Windows.Ribbon.ButtonCommand btnAddUsers;
        private SelraNia.Client.View.Controls.CDocBasicDetailsView cDocBasicDetailsView1;
        private SelraNia.Client.View.Controls.RibbonAttachmentsView ribbonAttachmentsView1;
        private SelraNia.Client.View.Controls.RecurrencePanel recurrencePanel;
        /// <summary>
        /// This panel field is public, unlike the other designer fields, so code outside the form
        /// can reach the respond panel directly.
        /// </summary>
        public Janus.Windows.UI.Dock.UIPanel respondPanel;
        private Janus.Windows.Ribbon.ButtonCommand btnDiscardChanges;
        private Janus.Windows.UI.Dock.UIPanelCaptionContainer attachmentsPanelCaptionContainer;
        private Janus.Windows.UI.Dock.UIPanelCaptionContainer subItemsPanelCaptionContainer;
        private System.Windows.Forms.LinkLabel attachmentsLink;
        private System.Windows.Forms.LinkLabel subActionsLink;
        private Janus.Windows.Ribbon.RibbonTab ribbonTab2;
        private Janus.Windows.Ribbon.RibbonGroup grpShow;
        private Janus.Windows.Ribbon.ButtonCommand btnNormalView;
        private Janus.Windows.Ribbon.ButtonCommand btnAttachmentsView;
        private Janus.Windows.Ribbon.ButtonCommand btnProcessExplorerView;
        private Janus.Windows.Ribbon.ButtonCommand btnGraphicProcessExplorerView;
        /// <summary>
        /// Checking this makes HasExpandedPanels true even when the respond editor is collapsed.
        /// </summary>
        private Janus.Windows.Ribbon.ButtonCommand btnResponsesView;
        private Janus.Windows.Ribbon.ButtonCommand btnBestPracticeView;
        private Janus.Windows.Ribbon.ButtonCommand btnRespond;
        private Janus.Windows.Ribbon.DropDownCommand dropDownMore;
        private Janus.Windows.Ribbon.DropDownCommand cmdOptions;
        private Janus.Windows.Ribbon.DropDownCommand cmdEditResponses;
        private Janus.Windows.Ribbon.ButtonCommand btnEdit;
        private Janus.Windows.Ribbon.ButtonCommand btnRefresh;
        private Janus.Windows.Ribbon.DropDownCommand menuDropDownPrint;
        private Janus.Windows.Ribbon.ButtonCommand menuButtonPrintDetails;
        private Janus.Windows.Ribbon.ButtonCommand menuButtonPrintPreview;
        private Janus.Windows.Ribbon.ButtonCommand menuButtonPrintOptions;
        private Janus.Windows.Ribbon.ButtonCommand menuButtonPrintUtemUpdates;
        private Janus.Windows.Ribbon.ButtonCommand buttonCommand2;
        private Janus.Windows.Ribbon.ButtonCommand btnCarryForward;
        private Janus.Windows.Ribbon.DropDownCommand cmdCompleteAndArchive;
        private Janus.Windows.Ribbon.DropDownCommand menuBtnCompleteAndArchive;
        /// <summary>
        /// Its checked state is the only input to ToSplitItem.
        /// </summary>
        private Janus.Windows.Ribbon.CheckBoxCommand cbSplitItems;
        private Janus.Windows.Ribbon.ButtonCommand btnScheduleTask;
        private Janus.Windows.Ribbon.ButtonCommand btnLabel;
        #endregion
    }

}
