/*
 * Provides a shared Windows Forms base window for viewing and editing an item held in a
 * CDocDataSet. It has a tools toolbar, an actions toolbar, a Janus tab control with general,
 * custom-field, activity, attachment and related-item pages, and a reminders panel. Derived forms
 * can supply extra toolbar items through InitializeToolBarItems, then call Bind to set the title,
 * DocID, TemplateID, the tab set and the tab counts, and set the Can* properties to enable or show
 * buttons and panel permissions. Most toolbar clicks only raise a matching public event for the
 * owner to handle. Selecting the related-items tab takes a snapshot of the enabled toolbar items
 * and disables most of them; selecting another tab restores them. Extension buttons can be
 * appended at run time and are enabled or shown according to DocID and TemplateID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;
using static SelraNia.Client.Resources.Graphics.ImagesByContext;
using SelraNia.Client.Common;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Client.Common.ABSettings.ABSections;
using SelraNia.Client.Common.Spelling;
using Janus.Windows.UI.Tab;

namespace SelraNia.Client.UI.Documents
{
    /// <summary>
    /// The typed Bind overload forwards to BaseForm.Bind, so the base binding runs in the middle of
    /// this form's own binding steps.
    /// </summary>
    public class BaseDocForm : BaseForm
    {
        /// <summary>
        /// Carries the extension whose toolbar button was clicked.
        /// </summary>
        public class MTDButtonExtensionEventArgs : EventArgs
        {
            /// <summary>
            /// The argument may be null, because MTDButtonExtension_Click passes the button's Tag
            /// through an as-cast.
            /// </summary>
            public MTDButtonExtensionEventArgs(MTDButtonExtension buttonExtension)
            {
                m_ButtonExtension = buttonExtension;
            }

            private MTDButtonExtension m_ButtonExtension = null;
            /// <summary>
            /// Read-only, so a handler cannot swap the extension that the click reported.
            /// </summary>
            public MTDButtonExtension ButtonExtension
            {
                [DebuggerNonUserCode()]
                get { return m_ButtonExtension; }
            }
        }

        #region Data Members

        protected const string IMG_ACTIVITIES_TAB = "IMG_ACTIVITIES_TAB";
        protected const string IMG_ATTACHMENTS_TAB = "IMG_ATTACHMENTS_TAB";
        protected const string IMG_CUSTOM_FIELDS_TAB = "IMG_CUSTOM_FIELDS_TAB";
        protected const string IMG_GENERAL_TAB = "IMG_GENERAL_TAB";
        protected const string IMG_PARENTDOCS_TAB = "IMG_PARENTDOCS_TAB";
        protected const string IMG_SUBDOCS_TAB = "IMG_SUBDOCS_TAB";
        protected const string IMG_USERS_TAB = "IMG_USERS_TAB";

        /// <summary>
        /// These hold the captions as they were just after InitializeComponent. Bind writes them
        /// back before it adds a count, so a caption never carries two suffixes.
        /// </summary>
        private string initialAttachmentsTabCaption = "";
        private string initialSubDocsTabCaption = "";

        /// <summary>
        /// Set by Bind from the first Docs row. EnableDisableExtensionButtons treats a value
        /// greater than zero as an existing document and zero or less as a new one.
        /// </summary>
        private long m_docID;
        private IContainer components;
        private SelraNia.Client.UI.Documents.UserControls.ActivitiesPanel activitiesPanel;
        private SelraNia.Client.UI.Documents.UserControls.AttachmentsPanel attachmentsPanel;
        private ToolStripButton btnContainingFolder;

        private ToolStripMenuItem btnDefinePrint;
        protected ToolStripButton btnDelete;
        protected ToolStripButton btnEditCC;
        protected ToolStripButton btnExportToWord;
        private ToolStripButton btnHelp;
        private ToolStripButton btnMoveDown;
        private ToolStripButton btnMoveUp;
        protected ToolStripButton btnOptions;
        private ToolStripButton btnPrint;
        protected ToolStripButton btnPublish;
        protected ToolStripButton btnReport;
        private ToolStripButton btnRestore;
        protected ToolStripButton btnSave;
        protected ToolStripButton btnSend;
        private ToolStripButton btnSendMail;
        protected ToolStripButton btnWordReport;
        private CustomFieldsPanel customFieldsPanel;
        protected ToolStripDropDownButton ddbAttachment;
        private ToolStripMenuItem embeddedToolStripMenuItem;
        private ToolStripMenuItem linkToolStripMenuItem;
        /// <summary>
        /// Kept apart from btnDelete.Enabled. disableAllButSave and restoreButtonsEnableState
        /// change the button directly, and CanDelete still returns the value last assigned to it.
        /// </summary>
        private Boolean m_canDelete;
        /// <summary>
        /// Set by Bind from CustomTemplateID of the first Docs row. It is compared with each
        /// extension's Templates list to decide whether that button is enabled or visible.
        /// </summary>
        private long m_templateID;
        private RemindersPanel remindersPanel1;
        /// <summary>
        /// InitializeComponent uses its own local resource manager, so this field is the only one
        /// still available later. initTabs uses it to reapply the tab control's resources once
        /// pages have been added.
        /// </summary>
        private ComponentResourceManager resources;
        private SplitContainer splitContainer1;
        private SubDocsPanel subDocsPanel;
        protected ABJanusTabControl tabControl1;
        protected UITabPage tabPageActivities;
        protected UITabPage tabPageAttachments;
        protected UITabPage tabPageCustomFields;
        protected UITabPage tabPageGeneralInfo;
        protected UITabPage tabPageSubDocs;
        protected internal ToolStrip toolStripDocActions;
        protected internal ToolStrip toolStripDocTools;
        protected ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        protected ToolStripSeparator toolStripSeparator4;
        protected ToolStripSeparator toolStripSeparator5;
        protected ToolStripButton tsbActivity;
        private ToolStripButton tsbDuplicate;
        private ToolStripButton tsbCarryForward;
        protected ToolStripButton tsbEditDetails;
        protected ToolStripButton tsbHighPriority;
        protected ToolStripButton tsbLowPriority;
        private ToolStripButton tsbRefresh;
        private ToolStripMenuItem urlToolStripMenuItem;
        private UserStatusPanel userStatusPanel1;
        protected ToolStripButton tsbCheckSpelling;

        /// <summary>
        /// Stays null until the related-items tab is first selected. restoreButtonsEnableState
        /// checks for null and skips the restore until a snapshot exists.
        /// </summary>
        private List<ToolStripItem> enabledToolbarButtons;
        /// <summary>
        /// Each backing delegate below is raised only through its On method, which does nothing
        /// when no handler is attached. The public event accessors add handlers to and remove them
        /// from these fields.
        /// </summary>
        private EventHandler m_Send;
        private EventHandler m_Save;
        private EventHandler m_Restore;
        private EventHandler m_Delete;
        private EventHandler m_Options;
        private EventHandler m_Refresh;
        private EventHandler m_DefinePrint;
        private EventHandler m_Print;
        private EventHandler m_PriorityUp;
        private EventHandler m_PriorityDown;
        private EventHandler m_ExportToWord;
        private EventHandler m_WordReport;
        private EventHandler m_Duplicate;
        private EventHandler m_CarryForward;
        private EventHandler m_EditDetailse;
        private EventHandler m_editCC;
        /// <summary>
        /// Uses GenericDelegate rather than EventHandler so handlers receive the FileListEventArgs
        /// built in BaseDocForm_DragDrop.
        /// </summary>
        private GenericDelegate<FileListEventArgs> m_DragAndDropFiles;
        private EventHandler m_SendMail;
        private EventHandler m_Report;
        private EventHandler m_containingFolder;

        /// <summary>
        /// Holds the extension buttons in the order they were inserted. A count of zero tells
        /// InsertMTDButtonExtension to add the separator first, and EnableDisableExtensionButtons
        /// walks this list.
        /// </summary>
        protected List<ToolStripButton> extensionButtonsList = new List<ToolStripButton>();

        /// <summary>
        /// Exposed through SpellCheckables so derived forms can register their editors.
        /// CheckSpelling sorts this same list in place before each run.
        /// </summary>
        private List<ISpellCheckable> spellCheckables = new List<ISpellCheckable>();

        #endregion Data Members

        /// <summary>
        /// The order matters. Controls must exist before captions are saved and extension items
        /// inserted, and the size must be set before the form is centred.
        /// </summary>
        public BaseDocForm()
        {
            // The resource manager is created here and kept for initTabs, which runs during the
            // first Bind after construction.
            this.resources = new ComponentResourceManager(typeof(BaseDocForm));
            // InitializeComponent creates the tab pages but does not add them to tabControl1.
            // TabPages.Count therefore stays zero until Bind calls initTabs.
            InitializeComponent();

            // The designer captions are saved here because Bind appends counts to these captions
            // and resets them on every call.
            this.initialAttachmentsTabCaption = tabPageAttachments.Text;
            // If a derived form changes these captions after this point, the changed text is lost,
            // because Bind resets the captions to these saved values.
            this.initialSubDocsTabCaption = tabPageSubDocs.Text;

            // This runs after InitializeComponent, so items returned by the virtual
            // InitializeToolBarItems are inserted ahead of the designer buttons. The override is
            // called before any derived constructor body has run.
            EmmbedToolBarItems(InitializeToolBarItems());
            
            // Set Tab icons...
            this.tabPageActivities.Image = Resources.Graphics.ImagesByContext.TabIcons16x16.Updates;
            // Each tab icon is assigned in code, whether or not that page ends up in the tab
            // control. Bind may leave the custom fields page out.
            this.tabPageAttachments.Image = Resources.Graphics.ImagesByContext.TabIcons16x16.Attachments;
            this.tabPageSubDocs.Image = Resources.Graphics.ImagesByContext.TabIcons16x16.RelatedItems;
            this.tabPageGeneralInfo.Image = Resources.Graphics.ImagesByContext.TabIcons16x16.General;
            this.tabPageCustomFields.Image = Resources.Graphics.ImagesByContext.TabIcons16x16.ResponseFields;
            
            // Size and centering are set after InitializeComponent so they take effect over the
            // resource-applied form size.
            this.Size = new Size(760, 540);
            // Centering uses the 760x540 size set just above, not the size read from resources.
            this.CenterToScreen();
            // Drop handling is set up on the form itself; subDocsPanel also has AllowDrop set by
            // the designer.
            ActivateDragAndDrop();

            // InitializeComponent sets KeyPreview to true, so the form receives KeyUp before the
            // focused child control does and F7 works from any editor.
            KeyUp += BaseDocForm_KeyUp;
        }

        /// <summary>
        /// Handles the KeyUp event of the BaseDocForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data.</param>
        void BaseDocForm_KeyUp(object sender, KeyEventArgs e)
        {
            // F7 is the only key marked as handled. Every other key is set back to unhandled in
            // the default branch, so it is processed as usual.
            e.Handled = true;
            switch (e.KeyCode)
            {
                case Keys.F7:
                    CheckSpelling();
                    break;
                default:
                    e.Handled = false;
                    break;
            }
        }

        protected void DisableDoubleClick()
        {
            foreach (var bar in new[]{toolStripDocTools, toolStripDocActions})
            {
                foreach (var item in bar.Items)
                {
                    if (item is ToolStripButton)
                    {
                        ((ToolStripButton)item).DoubleClickEnabled = true;
                    }                    
                }
                
            }
        }


        /// <summary>
        /// Registers the form-level drop handlers. If registration throws
        /// InvalidOperationException, the form still opens but without drag-and-drop.
        /// </summary>
        private void ActivateDragAndDrop()
        {
            try
            {
                // Without AllowDrop the form raises neither DragEnter nor DragDrop, so the
                // handlers below would never run.
                this.AllowDrop = true;
                this.DragDrop += new DragEventHandler(BaseDocForm_DragDrop);
                this.DragEnter += new DragEventHandler(BaseDocForm_DragEnter);
            }
            // Drag & drop registration did not succeed.
            catch (InvalidOperationException)
            {}
        }

        /// <summary>
        /// Text data is tried before the file list, so a drag that carries both is treated as text.
        /// When neither is present the Effect is not changed.
        /// </summary>
        private void BaseDocForm_DragEnter(object sender, DragEventArgs e)
        {
            // Check if the Dataformat of the data can be accepted
            // (we only accept file drops from Explorer, etc.)
            if (!string.IsNullOrEmpty((string)e.Data.GetData(DataFormats.StringFormat)))
            {
                // Okay
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                // The as-cast gives null when the data holds no file list. Null or an empty array
                // leaves Effect unchanged, so the drop is refused.
                string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (files != null && files.Length > 0)
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

        /// <summary>
        /// Uses the same precedence as DragEnter. A non-empty string is passed on whole as one
        /// FileListEventArgs and the file list is ignored.
        /// </summary>
        private void BaseDocForm_DragDrop(object sender, DragEventArgs e)
        {
            // GetData returns null when there is no text format, and that falls through to the
            // file-list branch.
            string s = (string)e.Data.GetData(DataFormats.StringFormat);
            if (!string.IsNullOrEmpty(s))
            {
                OnDragAndDropFiles(new FileListEventArgs(s));
                return;
            }

            // Null means the drop carried neither text nor files, and no event is raised. An empty
            // array still raises the event with an empty list.
            string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (filenames != null)
            {
                // The array is copied into a new List, so handlers get a list that is separate
                // from the drag data.
                List<string> files = new List<string>(filenames);
                OnDragAndDropFiles(new FileListEventArgs(files));
            }
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the designer-created non-visual components. It is disposed only on
            // an explicit Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseDocForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.customFieldsPanel = new SelraNia.Client.UI.Documents.UserControls.CustomFieldsPanel();
            this.userStatusPanel1 = new SelraNia.Client.UI.Documents.UserControls.UserStatusPanel();
            this.toolStripDocTools = new System.Windows.Forms.ToolStrip();
            this.btnSend = new System.Windows.Forms.ToolStripButton();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.tsbEditDetails = new System.Windows.Forms.ToolStripButton();
            this.btnExportToWord = new System.Windows.Forms.ToolStripButton();
            this.tsbActivity = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnPublish = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRestore = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.ddbAttachment = new System.Windows.Forms.ToolStripDropDownButton();
            this.embeddedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.urlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbHighPriority = new System.Windows.Forms.ToolStripButton();
            this.tsbLowPriority = new System.Windows.Forms.ToolStripButton();
            this.btnOptions = new System.Windows.Forms.ToolStripButton();
            this.tsbRefresh = new System.Windows.Forms.ToolStripButton();
            this.tsbCheckSpelling = new System.Windows.Forms.ToolStripButton();
            this.tsbDuplicate = new System.Windows.Forms.ToolStripButton();
            this.tsbCarryForward = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMoveDown = new System.Windows.Forms.ToolStripButton();
            this.btnMoveUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnWordReport = new System.Windows.Forms.ToolStripButton();
            this.btnSendMail = new System.Windows.Forms.ToolStripButton();
            this.btnContainingFolder = new System.Windows.Forms.ToolStripButton();
            this.btnReport = new System.Windows.Forms.ToolStripButton();
            this.btnPrint = new System.Windows.Forms.ToolStripButton();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.btnDefinePrint = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new SelraNia.Client.UI.CommonControls.ABJanusTabControl();
            this.toolStripDocActions = new System.Windows.Forms.ToolStrip();
            this.tabPageGeneralInfo = new Janus.Windows.UI.Tab.UITabPage();
            this.tabPageCustomFields = new Janus.Windows.UI.Tab.UITabPage();
            this.tabPageActivities = new Janus.Windows.UI.Tab.UITabPage();
            this.activitiesPanel = new SelraNia.Client.UI.Documents.UserControls.ActivitiesPanel();
            this.tabPageAttachments = new Janus.Windows.UI.Tab.UITabPage();
            this.attachmentsPanel = new SelraNia.Client.UI.Documents.UserControls.AttachmentsPanel();
            this.tabPageSubDocs = new Janus.Windows.UI.Tab.UITabPage();
            this.subDocsPanel = new SelraNia.Client.UI.Documents.UserControls.SubDocsPanel();
            this.btnEditCC = new System.Windows.Forms.ToolStripButton();
            this.remindersPanel1 = new SelraNia.Client.UI.Documents.UserControls.RemindersPanel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStripDocTools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabPageCustomFields.SuspendLayout();
            this.tabPageActivities.SuspendLayout();
            this.tabPageAttachments.SuspendLayout();
            this.tabPageSubDocs.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.customFieldsPanel);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.userStatusPanel1);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // customFieldsPanel
            // 
            this.customFieldsPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.customFieldsPanel, "customFieldsPanel");
            this.customFieldsPanel.Name = "customFieldsPanel";
            // 
            // userStatusPanel1
            // 
            this.userStatusPanel1.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.userStatusPanel1, "userStatusPanel1");
            this.userStatusPanel1.Name = "userStatusPanel1";
            // 
            // toolStripDocTools
            // 
            this.toolStripDocTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSend,
            this.btnSave,
            this.tsbEditDetails,
            this.btnExportToWord,
            this.tsbActivity,
            this.toolStripSeparator3,
            this.btnPublish,
            this.btnRestore,
            this.btnDelete,
            this.ddbAttachment,
            this.tsbHighPriority,
            this.tsbLowPriority,
            this.btnOptions,
            this.tsbRefresh,
            this.tsbDuplicate,
            this.tsbCarryForward,
            this.toolStripSeparator4,
            this.btnMoveDown,
            this.btnMoveUp,
            this.toolStripSeparator5,
            this.btnWordReport,
            this.btnSendMail,
            this.btnContainingFolder,
            this.btnReport,
            this.btnPrint,
            this.tsbCheckSpelling,
            this.btnHelp});
            resources.ApplyResources(this.toolStripDocTools, "toolStripDocTools");
            this.toolStripDocTools.Name = "toolStripDocTools";
            // 
            // btnSend
            // 
            this.btnSend.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Send;
            this.btnSend.Name = "btnSend";
            resources.ApplyResources(this.btnSend, "btnSend");
            this.btnSend.Click += new System.EventHandler(this.Send_Click);
            // 
            // btnSave
            // 
            this.btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSave.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Save;
            this.btnSave.Name = "btnSave";
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Click += new System.EventHandler(this.Save_Click);
            // 
            // tsbEditDetails
            // 
            this.tsbEditDetails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbEditDetails.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Edit;
            this.tsbEditDetails.Name = "tsbEditDetails";
            resources.ApplyResources(this.tsbEditDetails, "tsbEditDetails");
            this.tsbEditDetails.Click += new System.EventHandler(this.tsbEditDetails_Click);
            // 
            // btnExportToWord
            // 
            this.btnExportToWord.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.WordExport;
            this.btnExportToWord.Name = "btnExportToWord";
            resources.ApplyResources(this.btnExportToWord, "btnExportToWord");
            this.btnExportToWord.Click += new System.EventHandler(this.btnExportToWord_Click);
            // 
            // tsbActivity
            // 
            this.tsbActivity.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbActivity.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Respond;
            this.tsbActivity.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.tsbActivity.Name = "tsbActivity";
            resources.ApplyResources(this.tsbActivity, "tsbActivity");
            this.tsbActivity.Click += new System.EventHandler(this.tsbReply_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btnPublish
            // 
            this.btnPublish.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.DocumentNew;
            this.btnPublish.Name = "btnPublish";
            resources.ApplyResources(this.btnPublish, "btnPublish");
            this.btnPublish.Click += new System.EventHandler(this.Send_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnRestore
            // 
            this.btnRestore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRestore.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.recycle;
            resources.ApplyResources(this.btnRestore, "btnRestore");
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Click += new System.EventHandler(this.Restore_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDelete.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.Outlook16x16Icons.Delete;
            this.btnDelete.Name = "btnDelete";
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Click += new System.EventHandler(this.Delete_Click);
            // 
            // ddbAttachment
            // 
            this.ddbAttachment.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ddbAttachment.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.embeddedToolStripMenuItem,
            this.linkToolStripMenuItem,
            this.urlToolStripMenuItem});
            this.ddbAttachment.Image = Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.AttachAdded;
            this.ddbAttachment.Name = "ddbAttachment";
            resources.ApplyResources(this.ddbAttachment, "ddbAttachment");
            //
            // embeddedToolStripMenuItem
            // 
            this.embeddedToolStripMenuItem.Image = Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.AttachAdded;
            this.embeddedToolStripMenuItem.Name = "embeddedToolStripMenuItem";
            resources.ApplyResources(this.embeddedToolStripMenuItem, "embeddedToolStripMenuItem");
            this.embeddedToolStripMenuItem.Click += new System.EventHandler(this.embeddedToolStripMenuItem_Click);
            // 
            // linkToolStripMenuItem
            // 
            this.linkToolStripMenuItem.Image = Resources.Graphics.ImagesByContext.ToolbarIcons16x16.Link;
            this.linkToolStripMenuItem.Name = "linkToolStripMenuItem";
            resources.ApplyResources(this.linkToolStripMenuItem, "linkToolStripMenuItem");
            this.linkToolStripMenuItem.Click += new System.EventHandler(this.linkToolStripMenuItem_Click);
            // 
            // urlToolStripMenuItem
            // 
            this.urlToolStripMenuItem.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Link16;
            this.urlToolStripMenuItem.Name = "urlToolStripMenuItem";
            resources.ApplyResources(this.urlToolStripMenuItem, "urlToolStripMenuItem");
            this.urlToolStripMenuItem.Click += new System.EventHandler(this.urlToolStripMenuItem_Click);
            // 
            // tsbHighPriority
            // 
            this.tsbHighPriority.CheckOnClick = true;
            this.tsbHighPriority.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbHighPriority.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.PriorityHigh;
            this.tsbHighPriority.Name = "tsbHighPriority";
            resources.ApplyResources(this.tsbHighPriority, "tsbHighPriority");
            this.tsbHighPriority.Click += new System.EventHandler(this.tsbHighPriority_Click);
            // 
            // tsbLowPriority
            // 
            this.tsbLowPriority.CheckOnClick = true;
            this.tsbLowPriority.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLowPriority.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.PriorityLow;
            this.tsbLowPriority.Name = "tsbLowPriority";
            resources.ApplyResources(this.tsbLowPriority, "tsbLowPriority");
            this.tsbLowPriority.Click += new System.EventHandler(this.tsbLowPriority_Click);
            // 
            // btnOptions
            // 
            this.btnOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOptions.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Options;
            this.btnOptions.Name = "btnOptions";
            resources.ApplyResources(this.btnOptions, "btnOptions");
            this.btnOptions.Click += new System.EventHandler(this.Options_Click);
            // 
            // tsbRefresh
            // 
            this.tsbRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRefresh.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Refresh;
            this.tsbRefresh.Name = "tsbRefresh";
            resources.ApplyResources(this.tsbRefresh, "tsbRefresh");
            this.tsbRefresh.Click += new System.EventHandler(this.tsbRefresh_Click);
            // 
            // tsbCheckSpelling
            // 
            this.tsbCheckSpelling.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCheckSpelling.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.SpellCheck;
            this.tsbCheckSpelling.Name = "tsbCheckSpelling";
            this.tsbCheckSpelling.Click += new System.EventHandler(this.tsbCheckSpelling_Click);
            resources.ApplyResources(this.tsbCheckSpelling, "tsbCheckSpelling");
            // 
            // tsbDuplicate
            // 
            this.tsbDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDuplicate.Image = SelraNia.Client.Resources.Binaries.Resx.Images.Copy;
            this.tsbDuplicate.Name = "tsbDuplicate";
            resources.ApplyResources(this.tsbDuplicate, "tsbDuplicate");
            this.tsbDuplicate.Click += new System.EventHandler(this.tsbDuplicate_Click);
            // 
            // tsbCarryForward
            // 
            this.tsbCarryForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCarryForward.Image = SelraNia.Client.Resources.Binaries.Resx.Images.carryForward;
            this.tsbCarryForward.Name = "tsbCarryForward";
            this.tsbCarryForward.Visible = false;
            resources.ApplyResources(this.tsbCarryForward, "tsbCarryForward");
            this.tsbCarryForward.Click += new System.EventHandler(this.tsbCarryForward_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMoveDown.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.ArrowDown;
            this.btnMoveDown.Name = "btnMoveDown";
            resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMoveUp.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.ArrowUp;
            this.btnMoveUp.Name = "btnMoveUp";
            resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // btnWordReport
            // 
            this.btnWordReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnWordReport.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.WordReport;
            this.btnWordReport.Name = "btnWordReport";
            resources.ApplyResources(this.btnWordReport, "btnWordReport");
            this.btnWordReport.Click += new System.EventHandler(this.btnWordReport_Click);
            // 
            // btnSendMail
            // 
            this.btnSendMail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSendMail.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Mail;
            this.btnSendMail.Name = "btnSendMail";
            resources.ApplyResources(this.btnSendMail, "btnSendMail");
            this.btnSendMail.Click += new System.EventHandler(this.SendMail_Click);
            // 
            // btnContainingFolder
            // 
            this.btnContainingFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnContainingFolder.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Open;
            resources.ApplyResources(this.btnContainingFolder, "btnContainingFolder");
            this.btnContainingFolder.Name = "btnContainingFolder";
            this.btnContainingFolder.Click += new System.EventHandler(this.btnContainingFolder_Click);
            // 
            // btnReport
            // 
            this.btnReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnReport.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Report;
            this.btnReport.Name = "btnReport";
            resources.ApplyResources(this.btnReport, "btnReport");
            this.btnReport.Click += new System.EventHandler(this.Report_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPrint.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Print;
            this.btnPrint.Name = "btnPrint";
            resources.ApplyResources(this.btnPrint, "btnPrint");
            this.btnPrint.Click += new System.EventHandler(this.Print_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHelp.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Help;
            this.btnHelp.Name = "btnHelp";
            resources.ApplyResources(this.btnHelp, "btnHelp");
            // 
            // btnDefinePrint
            // 
            this.btnDefinePrint.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Print;
            this.btnDefinePrint.Name = "btnDefinePrint";
            resources.ApplyResources(this.btnDefinePrint, "btnDefinePrint");
            this.btnDefinePrint.Click += new System.EventHandler(this.btnDefinePrint_Click);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.ShowFocusRectangle = false;
            this.tabControl1.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.OutlookCustom2;
            this.tabControl1.SelectedTabChanged += new Janus.Windows.UI.Tab.TabEventHandler(this.tabControl1_SelectedTabChanged);
            // 
            // toolStripDocActions
            // 
            resources.ApplyResources(this.toolStripDocActions, "toolStripDocActions");
            this.toolStripDocActions.Name = "toolStripDocActions";
            // 
            // tabPageGeneralInfo
            // 
            resources.ApplyResources(this.tabPageGeneralInfo, "tabPageGeneralInfo");
            this.tabPageGeneralInfo.Name = "tabPageGeneralInfo";
            // 
            // tabPageCustomFields
            // 
            this.tabPageCustomFields.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.tabPageCustomFields, "tabPageCustomFields");
            this.tabPageCustomFields.Name = "tabPageCustomFields";
            // 
            // tabPageActivities
            // 
            this.tabPageActivities.Controls.Add(this.activitiesPanel);
            resources.ApplyResources(this.tabPageActivities, "tabPageActivities");
            this.tabPageActivities.Name = "tabPageActivities";
            // 
            // activitiesPanel
            // 
            this.activitiesPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.activitiesPanel.CanAdd = true;
            this.activitiesPanel.CanDelete = false;
            this.activitiesPanel.CanEdit = false;
            resources.ApplyResources(this.activitiesPanel, "activitiesPanel");
            this.activitiesPanel.Name = "activitiesPanel";
            // 
            // tabPageAttachments
            // 
            this.tabPageAttachments.Controls.Add(this.attachmentsPanel);
            resources.ApplyResources(this.tabPageAttachments, "tabPageAttachments");
            this.tabPageAttachments.Name = "tabPageAttachments";
            // 
            // attachmentsPanel
            // 
            this.attachmentsPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.attachmentsPanel.CanAdd = false;
            this.attachmentsPanel.CanDelete = false;
            this.attachmentsPanel.CanEdit = false;
            this.attachmentsPanel.CanOpen = false;
            this.attachmentsPanel.CanSaveToDisk = false;
            resources.ApplyResources(this.attachmentsPanel, "attachmentsPanel");
            this.attachmentsPanel.Name = "attachmentsPanel";
            // 
            // tabPageSubDocs
            // 
            this.tabPageSubDocs.Controls.Add(this.subDocsPanel);
            resources.ApplyResources(this.tabPageSubDocs, "tabPageSubDocs");
            this.tabPageSubDocs.Name = "tabPageSubDocs";
            // 
            // subDocsPanel
            // 
            this.subDocsPanel.AllowDrop = true;
            this.subDocsPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.subDocsPanel.CanAddNewItems = true;
            this.subDocsPanel.CanAddNewMeeting = false;
            this.subDocsPanel.CanDelete = true;
            this.subDocsPanel.CanDuplicate = true;
            this.subDocsPanel.CanOpen = true;
            resources.ApplyResources(this.subDocsPanel, "subDocsPanel");
            this.subDocsPanel.Name = "subDocsPanel";
            // 
            // btnEditCC
            // 
            this.btnEditCC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnEditCC.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Edit;
            this.btnEditCC.Name = "btnEditCC";
            resources.ApplyResources(this.btnEditCC, "btnEditCC");
            this.btnEditCC.Click += new System.EventHandler(this.EditCC_Click);
            // 
            // remindersPanel1
            // 
            this.remindersPanel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.remindersPanel1.CreatorReminderTime = null;
            resources.ApplyResources(this.remindersPanel1, "remindersPanel1");
            this.remindersPanel1.Name = "remindersPanel1";
            this.remindersPanel1.RecipientsReminderTime = null;
            // 
            // BaseDocForm
            // 
            resources.ApplyResources(this, "$this");
            this.KeyPreview = true;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.toolStripDocActions);
            this.Controls.Add(this.toolStripDocTools);
            this.Controls.Add(this.remindersPanel1);
            this.Name = "BaseDocForm";
            this.ShowDelegateBar = true;
            this.Controls.SetChildIndex(this.remindersPanel1, 0);
            this.Controls.SetChildIndex(this.toolStripDocTools, 0);
            this.Controls.SetChildIndex(this.toolStripDocActions, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStripDocTools.ResumeLayout(false);
            this.toolStripDocTools.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabPageCustomFields.ResumeLayout(false);
            this.tabPageActivities.ResumeLayout(false);
            this.tabPageAttachments.ResumeLayout(false);
            this.tabPageSubDocs.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Override this function to initialize ToolBar items.
        /// return null if initializing is not wanted.
        /// </summary>
        protected virtual ToolStripItem[] InitializeToolBarItems()
        {
            // With null, EmmbedToolBarItems inserts nothing and the toolbar keeps only its
            // designer items.
            return null;
        }

        /// <summary>
        /// insert toolbar items to window toolbar.
        /// </summary>
        private void EmmbedToolBarItems(ToolStripItem[] items)
        {
            // The index increases once per item, so the inserted items keep their array order and
            // come before the designer buttons. For example, with items [A, B], A goes to index 0,
            // B to index 1, and btnSend moves to index 2.
            int i = 0;
            if (items != null)
            {
                foreach (ToolStripItem item in items)
                {
                    toolStripDocTools.Items.Insert(i++, item);
                }
            }
        }

		/// <summary>
        /// This function binds the UserControls and this form itself to, and with
        /// the entire DocDataSet.  This function controls a bit abstractly where
        /// the binding takes place.  <b>Do not override this function, but
        /// override the bind of the root item type</b>.  These elements are
        /// bound independantly, but this function allows a useful centalization
        /// of the binding action.
        /// </summary>
        /// <param name="dataSource">a DocDataSet containing the data to be bound.</param>
        public override void Bind(object dataSource)
        {
            // Any object that is not a CDocDataSet arrives as null, and the typed overload reads
            // docDataSet.Docs[0]. Callers must therefore pass a CDocDataSet.
            Bind(dataSource as CDocDataSet);
        }

        /// <summary>
        /// This function binds the UserControls and this form itself to, and with
        /// the entire DocDataSet.  This function controls a bit abstractly where
        /// the binding takes place.  <b>Do not override this function, but
        /// override the bind of the root item type</b>.  These elements are
        /// bound independantly, but this function allows a useful centalization
        /// of the binding action.
        /// </summary>
        /// <param name="docDataSet">a DocDataSet containing the data to be bound.</param>
        public virtual void Bind(CDocDataSet docDataSet)
        {
            // Disabled tabs
            if (tabControl1.TabPages.Count == 0)
            {
                // evaluate if the custom field tab should exist
                string filterExpression = string.Format("DocID = {0} AND PrincipalID <> 0", docDataSet.Docs[0].DocID);
                // This block runs only on the first Bind, while no tab pages exist yet, so later
                // binds keep the same tab set. The custom fields tab is included only when the
                // root item is neither MeetingHistory nor MeetingScheduleMaster and at least one
                // CustomFields row matches the filter. For example, DocID 42 produces the filter
                // "DocID = 42 AND PrincipalID <> 0".
                initTabs(docDataSet.Docs[0].DocType != (int)DocTypeEnum.MeetingHistory &&
                         docDataSet.Docs[0].DocType != (int)DocTypeEnum.MeetingScheduleMaster &&
                        docDataSet.CustomFields.Select(filterExpression).Length > 0);
            }

            //set the title
            this.Text = CDocDataSetFormatter.GetTitle(docDataSet);

  			// Docs[0] is taken as the root item throughout Bind, so the data set must hold at
  			// least one Docs row.
  			this.DocID = docDataSet.Docs[0].DocID;
            // TemplateID later decides which extension buttons match a template in
            // EnableDisableExtensionButtons.
            TemplateID = docDataSet.Docs[0].CustomTemplateID;

            // DocID and TemplateID are set before base.Bind so they already hold the new item's
            // values while the base binding runs.
            base.Bind(docDataSet);

            // The attachment drop-down follows the panel's CanAdd flag as it stands after
            // base.Bind.
            ddbAttachment.Enabled = this.attachmentsPanel.CanAdd;


            // Resets the captions to their designer text first, so repeated binds replace the
            // count suffix instead of appending another one.
            tabPageAttachments.Text = this.initialAttachmentsTabCaption;
            tabPageSubDocs.Text = this.initialSubDocsTabCaption;

            //update attachment count
            docDataSet.Attachments.DefaultView.RowFilter = "NOT AttachType = " + ((int)AttachmentTypeEnum.Link).ToString();

            // The RowFilter stays on the shared DefaultView after Bind returns. The count excludes
            // link attachments: three attachments, one of them a link, give a caption of the saved
            // text plus " - 2". With no non-link attachments, no suffix is added.
            if (docDataSet.Attachments.DefaultView.Count > 0)
            {
                tabPageAttachments.Text += " - " + docDataSet.Attachments.DefaultView.Count.ToString();
            }

            //update subdoc count
            if (docDataSet.Docs.Count > 1)
            {
                // The first Docs row is the root item, so the remaining rows are counted. Four
                // rows give a suffix of " - 3", and a single row adds no suffix.
                tabPageSubDocs.Text += " - " + (docDataSet.Docs.Count - 1).ToString();
            }


        }

        //initializing tab pages
        private void initTabs(bool hasResponseFields)
        {
            // Pages are added in a fixed order: general, optional custom fields, activities,
            // attachments, related items. Tab indexes therefore shift by one depending on
            // hasResponseFields.
            addTabPage(this.tabPageGeneralInfo);
            if (hasResponseFields)
            {
                addTabPage(this.tabPageCustomFields);
            }
            addTabPage(this.tabPageActivities);
            addTabPage(this.tabPageAttachments);
            addTabPage(this.tabPageSubDocs);

            // Reapplies the localized tab control properties now that the pages exist.
            this.resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            // Selecting index 0 shows the general page. The resulting SelectedTabChanged calls
            // restoreButtonsEnableState, which does nothing here because no snapshot exists yet.
            this.tabControl1.SelectedIndex = 0;

        }

        /// <summary>
        /// Add tab page.
        /// </summary>
        /// <param name="page">tab page to add</param>
        private void addTabPage(UITabPage page)
        {
             // Each page goes into both the Controls and TabPages collections.
             // tsbHighPriority_Click and tsbLowPriority_Click walk tabControl1.Controls, so they
             // reach these pages.
             tabControl1.Controls.Add(page);
             tabControl1.TabPages.Add(page);
        }

        #region public Events handling

       

        //call add reply
        private void tsbReply_Click(object sender, EventArgs e)
        {
            // The panel is told to add an activity, and then the activities tab is brought forward
            // so the user sees where it went.
            this.activitiesPanel.AddActivity();
            this.tabControl1.SelectedTab = tabPageActivities;
        }

        //call to new embedded
        private void embeddedToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Each attachment menu item follows the same pattern: it asks the panel to create the
            // item, then switches to the attachments tab.
            attachmentsPanel.NewEmbedded();
            tabControl1.SelectedTab = tabPageAttachments;
        }

        //call to new link
        private void linkToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.attachmentsPanel.NewLink();
            tabControl1.SelectedTab = tabPageAttachments;
        }

        //call to new url
        private void urlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.attachmentsPanel.NewUrl();
            tabControl1.SelectedTab = tabPageAttachments;
        }

        /// <summary>
        /// Each page in the tab control is focused in turn, which moves focus away from any editor
        /// that is being edited. The low button is then unchecked so that at most one priority
        /// stays checked; CheckOnClick has already toggled this button.
        /// </summary>
        private void tsbHighPriority_Click(object sender, EventArgs e)
        {
            foreach (var item in tabControl1.Controls)
            {
                ((Control)item).Focus();
            }

            // Programmatic Checked changes do not raise Click, so unchecking the other button here
            // does not start its handler.
            this.tsbLowPriority.Checked = false;
            OnPriorityUp(e);
        }

        /// <summary>
        /// Mirrors tsbHighPriority_Click with the two buttons swapped.
        /// </summary>
        private void tsbLowPriority_Click(object sender, EventArgs e)
        {
            foreach (var item in tabControl1.Controls)
            {
                ((Control)item).Focus();
            }

            this.tsbHighPriority.Checked = false;
            OnPriorityDown(e);
        }

        /// <summary>
        /// Focuses the GeneralInfo tab.
        /// </summary>
        public void FocusGeneralInfoTab()
        {
            // Changing the selected tab raises SelectedTabChanged. If the related-items tab was
            // selected before, this restores the toolbar snapshot.
            this.tabControl1.SelectedTab = this.tabPageGeneralInfo;
        }

        /// <summary>
        /// Disables the edit sub docs.
        /// </summary>
        protected void disableEditSubDocs()
        {
            // Only the add, delete and duplicate permissions are turned off. The panel's CanOpen
            // is left unchanged, so related items can still be opened.
            subDocsPanel.CanAddNewItems = false;
            subDocsPanel.CanDelete = false;
            subDocsPanel.CanDuplicate = false;
        }

        private void btnContainingFolder_Click(object sender, EventArgs e)
        {
            // The event carries EventArgs.Empty. The sender is this form, not the button.
            OnContainingFolderClick(EventArgs.Empty);
        }

        private void OnContainingFolderClick(EventArgs eventArgs)
        {
            // With no subscriber the click has no effect.
            if (this.m_containingFolder != null)
            {
                this.m_containingFolder(this, eventArgs);
            }
        }


        /// <summary>
        /// Throws for a null extension or one that has no text settings. If the icon file is
        /// missing, the error is logged and no button is added. Any other exception from loading
        /// the image propagates to the caller.
        /// </summary>
        public virtual void InsertMTDButtonExtension(MTDButtonExtension buttonExtension)
        {
            if (buttonExtension == null)
            {
                throw new ArgumentNullException("buttonExtension");
            }

            if (buttonExtension.GetButtonTextSetting() == null)
            {
                throw new ArgumentException("buttonExtension has no TextSettings", "buttonExtension");
            }

            try
            {
                // Image.FromFile throws FileNotFoundException for a missing path, which the catch
                // below handles. In that case no button is added and the separator is still
                // pending.
                Image icon = Image.FromFile(buttonExtension.IconFile);

                // The text setting has already been checked for null above, so tSetting can be
                // used directly.
                MTDButtonExtension.ButtonTextSetting tSetting = buttonExtension.GetButtonTextSetting();

                // The button gets both text and icon and keeps the default display style.
                ToolStripButton button = new ToolStripButton(tSetting.ButtonText, icon);
                button.ToolTipText = tSetting.ToolTipText;
                // The extension object is stored in Tag so the shared click handler and
                // EnableDisableExtensionButtons can get it back from the button.
                button.Tag = buttonExtension;
                button.Click += new EventHandler(MTDButtonExtension_Click);

                // The separator goes in only once, before the first extension button, because the
                // list is empty only at that point.
                if (extensionButtonsList.Count == 0)
                {
                    // Insert a separator before the first extension button
                    this.toolStripDocTools.Items.Add(new ToolStripSeparator());
                }

                // Extension buttons are appended after the designer items, unlike the items from
                // InitializeToolBarItems, which are inserted at the front.
                this.toolStripDocTools.Items.Add(button);
                // Registered here so that EnableDisableExtensionButtons covers this button and
                // later inserts skip the separator.
                this.extensionButtonsList.Add(button);

            }
            catch (System.IO.FileNotFoundException)
            {
                Log.ClientLog.ErrorFormat("Could not load icon for MTDButtonExtension - File '{0}' not found.", buttonExtension.IconFile);
            }
        }

        /// <summary>
        /// Enables or disables an extension button depending on the current document data
        /// </summary>
        public virtual void EnableDisableExtensionButtons()
        {
            // Buttons whose Tag is not an extension, or whose extension has no
            // ButtonEnabledVisibleSettings, keep their current Enabled and Visible state.
            if (this.extensionButtonsList != null)
            {
                foreach (ToolStripButton extensionButton in this.extensionButtonsList)
                {
                    MTDButtonExtension mTDButtonExtension = extensionButton.Tag as MTDButtonExtension;
                    
                    // DocID comes from Bind, so this should be called after Bind to see the
                    // current item.
                    if (mTDButtonExtension != null && mTDButtonExtension.ButtonEnabledVisibleSettings != null)
			        {
                        // Each flag starts from the existing-document rule. With
                        // EnabledOnlyForExistingDocument set and DocID 0, enabled becomes false.
                        bool enabled = mTDButtonExtension.ButtonEnabledVisibleSettings.EnabledOnlyForExistingDocument ? DocID > 0 : true;
                        bool visible = mTDButtonExtension.ButtonEnabledVisibleSettings.VisibleOnlyForExistingDocument ? DocID > 0 : true;


                        // The template check runs only when both flags are still true, so a button
                        // already hidden or disabled by the document rule is not changed by it.
                        if (visible && enabled)
                        {
                            if (mTDButtonExtension.ButtonEnabledVisibleSettings.EnabledOnlyForSpecifiedTemplates ||
                                mTDButtonExtension.ButtonEnabledVisibleSettings.VisibleOnlyForSpecifiedTemplates)
                            {
                                // A null Templates list leaves templateFound false, so a button
                                // limited to specified templates is disabled or hidden.
                                bool templateFound = false;
                                if (mTDButtonExtension.ButtonEnabledVisibleSettings.Templates != null)
                                {
                                    foreach (long templateId in mTDButtonExtension.ButtonEnabledVisibleSettings.Templates)
                                    {
                                        if (templateId == TemplateID)
                                        {
                                            templateFound = true;
                                            break;
                                        }
                                    }
                                }

                                // For example, with Templates {5, 7} and TemplateID 7,
                                // templateFound is true and the button is enabled. With TemplateID
                                // 9 it is disabled when EnabledOnlyForSpecifiedTemplates is set,
                                // and stays visible if VisibleOnlyForSpecifiedTemplates is not
                                // set.
                                enabled = mTDButtonExtension.ButtonEnabledVisibleSettings.EnabledOnlyForSpecifiedTemplates ? templateFound : true;
                                visible = mTDButtonExtension.ButtonEnabledVisibleSettings.VisibleOnlyForSpecifiedTemplates ? templateFound : true;
                            }
                        }

				        // Both flags are written on every pass, so this method overrides any
				        // earlier manual change to the extension buttons.
				        extensionButton.Enabled = enabled;
				        extensionButton.Visible = visible;
                    }
                }
            }
        }

        #endregion

        #region private events handling
        /// <summary>
        /// Leaving the related-items tab restores the toolbar from the snapshot taken on entry.
        /// </summary>
        private void tabControl1_SelectedTabChanged(object sender, TabEventArgs e)
        {
            // Comparing with tabPageSubDocs decides the branch. Every other page, including
            // general, restores from the snapshot.
            if (e.Page == tabPageSubDocs)
            {
                this.disableAllButSave();
            }
            else
            {
                restoreButtonsEnableState();
            }
        }

        /// <summary>
        /// Runs when the related-items tab is selected. It first records which items are enabled,
        /// then disables every tools item except save, send and publish, and every actions item.
        /// The recording must come first so that restoreButtonsEnableState can re-enable only what
        /// was enabled before.
        /// </summary>
        private void disableAllButSave()
        {
            getEnabledToolbarButtons();
            foreach (ToolStripItem item in toolStripDocTools.Items)
            {
                // Save, send and publish stay usable while related items are shown, so the item
                // can still be stored from that tab.
                if (item != btnSave && item != btnSend && item != btnPublish)
                {
                    item.Enabled = false;
                }
            }

            // The actions toolbar has no exceptions and is disabled completely.
            foreach (var item in toolStripDocActions.Items)
            {
                ((ToolStripItem)item).Enabled = false;
            }
        }

        /// <summary>
        /// Re-enables every item recorded by getEnabledToolbarButtons when any tab other than the
        /// related-items tab is selected. Returns without change if no snapshot has been taken yet,
        /// which is the case until the related-items tab has been selected at least once.
        /// </summary>
        private void restoreButtonsEnableState()
        {
            if (enabledToolbarButtons == null)
            {
                return;
            }

            foreach (ToolStripItem item in enabledToolbarButtons)
            {
                // The restore button is left in whatever state it now has rather than forced back
                // to enabled.
                if (item != btnRestore) //may restore even if was disabled.
                {
                    // Only items that were enabled at snapshot time are re-enabled. Items disabled
                    // at that time stay as they are now.
                    item.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Replaces the snapshot on every call. If the related-items tab is selected twice with no
        /// other tab in between, the second snapshot holds only save, send and publish plus
        /// anything enabled since, and the earlier enabled set is lost.
        /// </summary>
        private void getEnabledToolbarButtons()
        {
            enabledToolbarButtons = new List<ToolStripItem>();

            foreach (ToolStripItem item in toolStripDocTools.Items)
            {
                if (item.Enabled)
                {
                    enabledToolbarButtons.Add(item);
                }
            }

            foreach (ToolStripItem item in toolStripDocActions.Items)
            {
                if (item.Enabled)
                {
                    enabledToolbarButtons.Add(item);
                }
            }
        }
        #endregion

        #region public properties

        /// <summary>
        /// Visibility stands for availability here; the designer starts this button hidden.
        /// </summary>
        public Boolean CanCarryForward
        {
            // The designer sets this button to hidden, so carry-forward is off until a derived
            // form or owner sets this property to true.
            get { return tsbCarryForward.Visible; }
            set { tsbCarryForward.Visible = value; }
        }

        /// <summary>
        /// Sorts the shared list in place, so each ISpellCheckable must be comparable. Cancelling
        /// any check still lets the remaining ones run, but the completion message is then not
        /// shown.
        /// </summary>
        protected virtual void CheckSpelling()
        {
            spellCheckables.Sort();
            bool allChecked = true;
            foreach (var checkable in spellCheckables)
            {
                // Each registered ISpellCheckable exposes its own set of ISpellCheck editors, and
                // each of them is checked in turn.
                foreach (ISpellCheck check in checkable.SpellCheckables)
                {
                    if(check.CheckSpelling()==SpellingResult.cancelChecking)
                    {
                        allChecked = false;
                    }
                }
            }

            if(allChecked)
            {
                SpellCheckHelper.DisplaySpellCheckComplete();
            }
            
        }

        private void tsbCheckSpelling_Click(object sender, EventArgs e)
        {
            // The toolbar button and F7 run the same CheckSpelling, so a derived override applies
            // to both.
            CheckSpelling();
        }

        /// <summary>
        /// Gets or sets the doc ID. (INTERNAL)
        /// </summary>
        /// <value>The doc ID.</value>
        internal long DocID
        {
            // Internal, so only code in the same assembly can read it. Bind assigns it from the
            // first Docs row.
            get
            {
                return m_docID;
            }
            set
            {
                m_docID = value;
            }
        }

        public long TemplateID
        {
            [DebuggerNonUserCode()]
            get { return m_templateID; }
            [DebuggerNonUserCode()]
            set { m_templateID = value; }
        }

        public String Heading
        {
            // Heading and the form's Text are the same value. The next Bind overwrites it with the
            // formatted title.
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item can
        /// be published (saved with status open).
        /// </summary>
        /// <value><c>true</c> if allow publish; otherwise, <c>false</c>.</value>
        public Boolean CanPublish
        {
            get { return btnSend.Enabled; }
            // The setter changes send and publish together. The getter reads only the send button.
            set { btnPublish.Enabled = btnSend.Enabled = value; }
        }

        public Boolean CanSave
        {
            get { return btnSave.Enabled; }
            set { btnSave.Enabled = value; }
        }
        
        public bool ShowOpenContainingFolder
        {
            get { return this.btnContainingFolder.Visible; }
            set { this.btnContainingFolder.Visible = value; }
        }

        public Boolean CanOpenContainingFolder
        {
            get { return this.btnContainingFolder.Enabled; }
            set { this.btnContainingFolder.Enabled = value; }
        }

        public Boolean CanSendMail
        {
            get { return this.btnSendMail.Enabled; }
            set { this.btnSendMail.Enabled = value; }
        }

        public Boolean CanOpenQuickReport
        {
            get { return this.btnReport.Enabled; }
            set { this.btnReport.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can delete.
        /// </summary>
        /// <value><c>true</c> if this instance can delete; otherwise, <c>false</c>.</value>
        [Bindable(true)]
        public Boolean CanDelete
		{
			get { return m_canDelete; }
			// The setter stores the flag and also sets the button, so the getter returns the
			// stored value even after the tab snapshot logic has disabled the button.
			set 
			{ 
				m_canDelete = value;
                btnDelete.Enabled = value; 
			}
		}

        public Boolean CanOptions
        {
            get { return btnOptions.Enabled; }
            set { btnOptions.Enabled = value; }
        }

        public Boolean CanMoveUp
        {
            get { return this.btnMoveUp.Enabled; }
            set { this.btnMoveUp.Enabled = value; }
        }

        public Boolean CanMoveDown
        {
            get { return this.btnMoveDown.Enabled; }
            set { this.btnMoveDown.Enabled = value; }
        }

        public bool CanDuplicate
        {
            get { return this.tsbDuplicate.Enabled; }
            set { this.tsbDuplicate.Enabled = value; }
        }
        
        /// <summary>
        /// This property controls visibility, not Enabled, so setting false hides the edit-details
        /// button.
        /// </summary>
        public bool CanEditDetails
        {
            get { return this.tsbEditDetails.Visible; }
            set { this.tsbEditDetails.Visible = value; }
        }

        public bool CanPriority
        {
            get { return this.tsbLowPriority.Enabled; }
            set
            {
                this.tsbLowPriority.Visible = this.tsbHighPriority.Visible = value;
            }
        }

        public bool CanEditCC
        {
            get { return this.btnEditCC.Visible; }
            set { this.btnEditCC.Visible = value; }
        }

        public bool CanExportToWord
        {
            get { return this.btnExportToWord.Enabled; }
            set { this.btnExportToWord.Enabled = value; }
        }

        public bool CanExportToWordReport
        {
            get { return btnWordReport.Enabled; }
            set { this.btnWordReport.Enabled = value; }
        }
        
        public bool HighPriority
        {
            // Setting Checked directly does not raise Click, so neither PriorityUp nor the
            // unchecking of the low button happens.
            get { return this.tsbHighPriority.Checked; }
            set { this.tsbHighPriority.Checked = value; }
        }

        public bool LowPriority
        {
            get { return this.tsbLowPriority.Checked; }
            set { this.tsbLowPriority.Checked = value; }
        }
                
        public Boolean CanRefresh
        {
            get { return this.tsbRefresh.Enabled; }
            set { this.tsbRefresh.Enabled = value; }
        }

        public Boolean CanPrint
        {
            get { return this.btnPrint.Enabled; }
            set { this.btnPrint.Enabled = value; }
        }

        public bool CanRestore
        {
            get { return this.btnRestore.Enabled; }
            set { this.btnRestore.Enabled = value; }
        }

        public DateTime? CreatorReminderTime
        {
            get
            {
                return this.remindersPanel1.CreatorReminderTime;
            }
            // Change notification is switched off while the value is set, so a programmatic load
            // does not raise the reminder-changed event. If the setter throws, notification stays
            // off.
            set
            {
                this.remindersPanel1.FireCreatorReminderChanged = false;
                this.remindersPanel1.CreatorReminderTime = value;
                this.remindersPanel1.FireCreatorReminderChanged = true;
            }
        }

        public DateTime? RecipientsReminderTime
        {
            get
            {
                return this.remindersPanel1.RecipientsReminderTime;
            }
            // Follows the same notification-suppression pattern as CreatorReminderTime.
            set
            {
                this.remindersPanel1.FireRecipientReminderChanged = false;
                // If the panel setter throws, the recipient notification flag stays false.
                this.remindersPanel1.RecipientsReminderTime = value;
                this.remindersPanel1.FireRecipientReminderChanged = true;
            }
        }

        /// <summary>
        /// Write-only. The value goes straight to the reminders panel, which handles availability
        /// itself.
        /// </summary>
        public bool SetRemindersAvailable
        {
            set
            {
                this.remindersPanel1.SetRemindersAvailable = value;
            }
        }

        public bool RecipientsReminderVisible
        {
            set
            {
                this.remindersPanel1.RecipientsReminderVisible = value;
            }
        }

        public bool CreatorReminderVisible
        {
            set
            {
                this.remindersPanel1.CreatorReminderVisible = value;
            }
        }

        public bool RecipientsReminderEnable
        {
            set
            {
                this.remindersPanel1.RecipientsReminderEnable = value;
            }
        }

        public bool CreatorReminderEnable
        {
            set
            {
                this.remindersPanel1.CreatorReminderEnable = value;
            }
        }

        public bool CanCheckSpelling
        {
            // Disabling this button does not block F7, because BaseDocForm_KeyUp calls
            // CheckSpelling without checking it.
            get { return tsbCheckSpelling.Enabled; }
            set { tsbCheckSpelling.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can add activity.
        /// </summary>
        /// <value><c>true</c> if this instance can add; otherwise, <c>false</c>.</value>
        public Boolean CanAddActivity
        {
            get { return this.tsbActivity.Enabled; }
            // Keeps the toolbar button and the activities panel's add permission in step.
            set 
            { 
                this.tsbActivity.Enabled = value;
                // Goes through the Activities property, so a panel assigned by a derived form also
                // receives the add permission.
                this.Activities.CanAdd = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can delete activities.
        /// </summary>
        /// <value><c>true</c> if this instance can delete; otherwise, <c>false</c>.</value>
        public Boolean CanEditDeleteActivities
        {
            get { return Activities.CanDelete; }
            set 
            {
                // The setter sets edit and delete together. The getter reports only the delete
                // flag.
                Activities.CanEdit = Activities.CanDelete = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can add attachments.
        /// </summary>
        /// <value><c>true</c> if this instance can add; otherwise, <c>false</c>.</value>
        public Boolean CanAddAttachments
        {
            get { return this.ddbAttachment.Enabled; }
            // Keeps the attachment drop-down and the panel's add permission in step; Bind also
            // copies the panel flag back onto the drop-down.
            set {
                // A later Bind copies attachmentsPanel.CanAdd back onto the drop-down, so the
                // panel flag decides the drop-down state after each bind.
                this.ddbAttachment.Enabled = value;
                this.attachmentsPanel.CanAdd = value;
            }
        }

		/// <summary>
        /// Gets or sets a value indicating whether this instance can delete/edit attachments.
        /// </summary>
        /// <value><c>true</c> if this instance can delete; otherwise, <c>false</c>.</value>
        public Boolean CanEditDeleteAttachments
		{
			get {return Attachments.CanDelete;}
			set 
			{
				// Edit and delete are granted or removed together. The getter reads only
				// CanDelete.
				Attachments.CanEdit = Attachments.CanDelete = value;
				
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether this instance can add subdocuments.
        /// </summary>
        /// <value><c>true</c> if this instance can add; otherwise, <c>false</c>.</value>
        public Boolean CanAddSubDocuments
        {
            get { return this.subDocsPanel.CanAddNewItems; }
            set 
            { 
                // Only the add permission changes here. Delete and duplicate are controlled
                // through disableEditSubDocs.
                this.subDocsPanel.CanAddNewItems = value;
            }
        }
	    
        /// <summary>
        /// Gets or sets the activities panel.
        /// </summary>
        /// <value>The activities.</value>
		public SelraNia.Client.UI.Documents.UserControls.ActivitiesPanel Activities
		{
			get { return activitiesPanel; }
			set { activitiesPanel = value; }
		}

		/// <summary>
        /// Gets or sets the attachments panel.
        /// </summary>
        /// <value>The attachments.</value>
		public SelraNia.Client.UI.Documents.UserControls.AttachmentsPanel Attachments
		{
			get { return attachmentsPanel; }
			set { attachmentsPanel = value; }
		}

		/// <summary>
        /// Gets or sets the sub docs panel.
        /// </summary>
        /// <value>The sub docs.</value>
		public SelraNia.Client.UI.Documents.UserControls.SubDocsPanel SubDocs
		{
			get { return subDocsPanel; }
			set { subDocsPanel = value; }
		}

        /// <summary>
        /// Gets or sets the custom fields panel.
        /// </summary>
        /// <value>The custom fields.</value>
		public SelraNia.Client.UI.Documents.UserControls.CustomFieldsPanel CustomFields
		{
			get { return customFieldsPanel; }
			set { customFieldsPanel = value; }
		}

        public SelraNia.Client.UI.Documents.UserControls.RemindersPanel RemindersPanel
        {
            get { return remindersPanel1; }
            set { remindersPanel1 = value; }
        }

        public SelraNia.Client.UI.Documents.UserControls.UserStatusPanel UserList
        {
            get { return userStatusPanel1; }
            set { userStatusPanel1 = value; }
        }

        public bool ActionsToolBar
        {
            // Write-only. Hiding the actions toolbar does not change the enabled state of its
            // items, and the tab snapshot still records and disables them.
            set { toolStripDocActions.Visible = value; }
        }

        /// <summary>
        /// A list of all <see cref="ISpellCheck"/> controls stored sorted by
        /// their element order number. This list will be checked when F7
        /// (Check spelling) is pressed or the tsbCheckSpelling toobar button
        /// is pressed.
        /// </summary>
        public List<ISpellCheckable> SpellCheckables
        {
            // Returns the live list rather than a copy, so items added by callers take part in the
            // next CheckSpelling and its in-place sort.
            [DebuggerNonUserCode()]
            get { return spellCheckables; }
        }
        #endregion

        #region public Events
        // public Events
        private void Send_Click(object sender, EventArgs e)
        {
            (sender as ToolStripItem).Owner.Enabled = false;
            // The whole owning toolbar stays disabled while Send handlers run, which blocks a
            // second send or save from the same strip. An exception from a handler leaves it
            // disabled.
            OnSend(EventArgs.Empty);
            // A handler may close and dispose the form. The IsDisposed check keeps the toolbar
            // from being re-enabled on a disposed item.
            if (!(sender as ToolStripItem).IsDisposed)
                (sender as ToolStripItem).Owner.Enabled = true;

        }
        /// <summary>
        /// Protected, so derived forms can raise Send themselves. The send and publish buttons are
        /// both wired to Send_Click and both reach this method.
        /// </summary>
        protected void OnSend(EventArgs args) { if (m_Send != null) m_Send(this, args); }
        public event EventHandler Send
        {
            add { m_Send += value; }
            remove { m_Send -= value; }
        }

        /// <summary>
        /// Uses the same reentry guard as Send_Click.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            (sender as ToolStripItem).Owner.Enabled = false; 
            OnSave(EventArgs.Empty);
            if(!(sender as ToolStripItem).IsDisposed)
                (sender as ToolStripItem).Owner.Enabled = true;
        }
        /// <summary>
        /// Private, unlike OnSend, so derived forms cannot raise Save directly.
        /// </summary>
        private void OnSave(EventArgs e) { if (m_Save != null) m_Save(this, e); }
        public event EventHandler Save
        {
            add { m_Save += value; }
            remove { m_Save -= value; }
        }

        private void Restore_Click(object sender, EventArgs e)
        {
            // No guard is used here, unlike save and send, so repeated clicks raise Restore
            // repeatedly.
            OnRestore(EventArgs.Empty);
        }
        private void OnRestore(EventArgs e) { if (m_Restore != null) m_Restore(this, e); }
        public event EventHandler Restore
        {
            add { m_Restore += value; }
            remove { m_Restore -= value; }
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            OnDelete(EventArgs.Empty);
        }
        private void OnDelete(EventArgs e) { if (m_Delete != null) m_Delete(this, e); }
        public event EventHandler Delete
        {
            add { m_Delete += value; }
            remove { m_Delete -= value; }
        }

        private void Options_Click(object sender, EventArgs e)
        {
            OnOptions(EventArgs.Empty);
        }
        private void OnOptions(EventArgs e) { if (m_Options != null) m_Options(this, e); }
        public event EventHandler Options
        {
            add { m_Options += value; }
            remove { m_Options -= value; }
        }

        /// <summary>
        /// Disabled during the handlers to block a nested refresh. It is re-enabled whatever
        /// CanRefresh was set to before.
        /// </summary>
        private void tsbRefresh_Click(object sender, EventArgs e)
        {
            tsbRefresh.Enabled = false;
            OnRefresh(EventArgs.Empty);
            // Re-enabling happens only after every Refresh handler has returned. An exception
            // leaves the button disabled.
            tsbRefresh.Enabled = true;
        }
        private void OnRefresh(EventArgs e) { if (m_Refresh != null) m_Refresh(this, e); }
        public event EventHandler Refresh
        {
            add { m_Refresh += value; }
            remove { m_Refresh -= value; }
        }

        private void btnDefinePrint_Click(object sender, EventArgs e)
        {
            // This menu item is created in InitializeComponent and raises DefinePrint when
            // clicked.
            OnDefinePrint(EventArgs.Empty);
        }
        private void OnDefinePrint(EventArgs e) { if (m_DefinePrint != null) m_DefinePrint(this, e); }
        public event EventHandler DefinePrint
        {
            add { m_DefinePrint += value; }
            remove { m_DefinePrint -= value; }
        }

        private void Print_Click(object sender, EventArgs e)
        {
            OnPrint(EventArgs.Empty);
        }
        private void OnPrint(EventArgs e) { if (m_Print != null) m_Print(this, e); }
        public event EventHandler Print
        {
            add { m_Print += value; }
            remove { m_Print -= value; }
        }

        private void PriorityUp_Click(object sender, EventArgs e)
        {
            OnPriorityUp(EventArgs.Empty);
        }
        /// <summary>
        /// tsbHighPriority_Click raises this with the click's own EventArgs rather than
        /// EventArgs.Empty.
        /// </summary>
        private void OnPriorityUp(EventArgs e) { if (m_PriorityUp != null) m_PriorityUp(this, e); }
        public event EventHandler PriorityUp
        {
            add { m_PriorityUp += value; }
            remove { m_PriorityUp -= value; }
        }

        private void PriorityDown_Click(object sender, EventArgs e)
        {
            OnPriorityDown(EventArgs.Empty);

        }
        /// <summary>
        /// tsbLowPriority_Click raises this after it has unchecked the high-priority button.
        /// </summary>
        private void OnPriorityDown(EventArgs e) { if (m_PriorityDown != null) m_PriorityDown(this, e); }
        public event EventHandler PriorityDown
        {
            add { m_PriorityDown += value; }
            remove { m_PriorityDown -= value; }
        }

        /// <summary>
        /// Uses the same guard as Refresh. An exception from a handler leaves the button disabled.
        /// </summary>
        private void btnExportToWord_Click(object sender, EventArgs e)
        {
            this.btnExportToWord.Enabled = false;
            OnExportToWord(EventArgs.Empty);
            // Like refresh, the button is enabled again after the handlers return, whatever
            // CanExportToWord held before.
            this.btnExportToWord.Enabled = true;
        }
        private void OnExportToWord(EventArgs e) { if (m_ExportToWord != null) m_ExportToWord(this, e); }
        public event EventHandler ExportToWord
        {
            add { m_ExportToWord += value; }
            remove { m_ExportToWord -= value; }
        }

        private void btnWordReport_Click(object sender, EventArgs e)
        {
            OnWordReport(EventArgs.Empty);
        }
        private void OnWordReport(EventArgs e) { if (m_WordReport != null) m_WordReport(this, e); }
        public event EventHandler WordReport
        {
            add { m_WordReport += value; }
            remove { m_WordReport -= value; }
        }

        private void tsbDuplicate_Click(object sender, EventArgs e)
        {
            // Duplicate is raised regardless of CanDuplicate, because a disabled button does not
            // raise Click in the first place.
            OnDuplicate(EventArgs.Empty);
        }
        private void OnDuplicate(EventArgs e) { if (m_Duplicate != null) m_Duplicate(this, e); }
        public event EventHandler Duplicate
        {
            add { m_Duplicate += value; }
            remove { m_Duplicate -= value; }
        }

        private void tsbCarryForward_Click(object sender, EventArgs e)
        {
            // This can only be raised once CanCarryForward has made the button visible.
            OnCarryForward(EventArgs.Empty);
        }
        private void OnCarryForward(EventArgs e) { if (m_CarryForward != null) m_CarryForward(this, e); }
        public event EventHandler CarryForward
        {
            add { m_CarryForward += value; }
            remove { m_CarryForward -= value; }
        }

        private void tsbEditDetails_Click(object sender, EventArgs e)
        {
            OnEditDetails(EventArgs.Empty);
        }
        /// <summary>
        /// The backing field m_EditDetailse carries the EditDetails event.
        /// </summary>
        private void OnEditDetails(EventArgs e) { if (m_EditDetailse != null) m_EditDetailse(this, e); }
        public event EventHandler EditDetails
        {
            add { m_EditDetailse += value; }
            remove { m_EditDetailse -= value; }
        }

        private void EditCC_Click(object sender, EventArgs e)
        {
            OnEditCC(EventArgs.Empty);
        }
        private void OnEditCC(EventArgs e) { if (m_editCC != null) m_editCC(this, e); }
        public event EventHandler EditCC
        {
            add { m_editCC += value; }
            remove { m_editCC -= value; }
        }

        private void OnDragAndDropFiles(FileListEventArgs e)
        {
            // Text drops and file drops both arrive here as FileListEventArgs, and nothing is
            // raised when no handler is attached.
            if (m_DragAndDropFiles != null)
            {
                m_DragAndDropFiles(this, e);
            }
        }

        public event GenericDelegate<FileListEventArgs> DragAndDropFiles
        {
            add { m_DragAndDropFiles += value; }
            remove { m_DragAndDropFiles -= value; }
        }

        private void SendMail_Click(object sender, EventArgs e)
        {
            OnSendMail(EventArgs.Empty);
        }
        /// <summary>
        /// The event carries no mail data. Handlers work from the form's state.
        /// </summary>
        private void OnSendMail(EventArgs e) { if (m_SendMail != null) m_SendMail(this, e); }
        public event EventHandler SendMail
        {
            add { m_SendMail += value; }
            remove { m_SendMail -= value; }
        }

        private void Report_Click(object sender, EventArgs e)
        {
            OnReport(EventArgs.Empty);
        }
        /// <summary>
        /// Report is tied to btnReport, whose state comes from CanOpenQuickReport.
        /// </summary>
        private void OnReport(EventArgs e) { if (m_Report != null) m_Report(this, e); }
        public event EventHandler Report
        {
            add { m_Report += value; }
            remove { m_Report -= value; }
        }

        public event EventHandler ContainingFolder
        {
            // Raised by OnContainingFolderClick, above, when the containing-folder button is
            // clicked.
            add { this.m_containingFolder += value; }
            remove { this.m_containingFolder -= value; }
        }

        /// <summary>
        /// Occurs when a MTDButtonExtension button is clicked.
        /// </summary>
        public event EventHandler<MTDButtonExtensionEventArgs> MTDButtonExtension;

        /// <summary>
        /// Unlike the other events, this one uses a field-like event rather than a separate backing
        /// delegate, so the null check reads the event directly.
        /// </summary>
        private void OnMTDButtonExtension(MTDButtonExtensionEventArgs buttonExtension)
        {
            if (MTDButtonExtension != null)
            {
                MTDButtonExtension(this, buttonExtension);
            }
        }

        /// <summary>
        /// Buttons added by InsertMTDButtonExtension carry their extension in Tag. If the Tag holds
        /// something else, the event argument's ButtonExtension is null.
        /// </summary>
        private void MTDButtonExtension_Click(object sender, EventArgs e)
        {
            ToolStripButton tButton = sender as ToolStripButton;
            if (tButton != null)
            {
                // The as-cast gives a null ButtonExtension in the event argument when the Tag is
                // not an MTDButtonExtension, and the event is still raised.
                OnMTDButtonExtension(new MTDButtonExtensionEventArgs(tButton.Tag as MTDButtonExtension));
            }
        }
                 
        #endregion

	}
}
