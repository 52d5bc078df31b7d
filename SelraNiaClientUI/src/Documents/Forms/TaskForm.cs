/*
 * Shows a task document in a window built on BaseDocForm, and turns task actions into events. The
 * constructor runs InitializeComponent first, because the toolbar inserts and the BindingContext
 * assignment that follow use the buttons and details panel it creates. It then places five action
 * buttons on the actions toolbar and hides publishing and export buttons. Each button's Click
 * handler calls a private On method that raises a matching public event, so any change to the task
 * comes from subscribers, not from the form. The Can properties read and write the enabled state
 * of those buttons directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using Janus.Windows.GridEX;
using SharedResources = SelraNia.Shared.Resources;

namespace SelraNia.Client.UI.Documents.Forms
{
    /// <summary>
    /// The five Can flags and the five events are the form's interface for task actions: the flags
    /// decide which buttons can be clicked, and a disabled ToolStripButton fires no Click, so its
    /// event cannot be raised from the toolbar.
    /// </summary>
    public class TaskForm : BaseDocForm
    {
        #region Designer

        #region protected ToolStripButton btnClose;
        /// <summary>
        /// These buttons are protected, so derived forms can reach them.
        /// </summary>
        protected ToolStripButton btnClose;
        #endregion
        #region protected ToolStripButton btnForward;
        protected ToolStripButton btnForward;
        #endregion
        #region protected ToolStripButton btnFreeze;
        protected ToolStripButton btnFreeze;
        #endregion
        #region protected ToolStripButton btnReject;
        protected ToolStripButton btnReject;
        #endregion
        #region protected ToolStripButton btnReopen;
        protected ToolStripButton btnReopen;
        #endregion
        #region private IContainer components
        private IContainer components;
        #endregion
        #region private BaseDocPanel docPanelDetails;
        /// <summary>
        /// Created in InitializeComponent, given a WhiteSmoke background and added to the general
        /// info tab page; this is the panel TaskDetails returns.
        /// </summary>
        private BaseDocPanel docPanelDetails;
        #endregion
        #region private HTMLViewerPanel htmlViewerPanel;
        private HTMLViewerPanel htmlViewerPanel;
        #endregion

        #endregion

        #region public BaseDocPanel TaskDetails
        public BaseDocPanel TaskDetails
        {
            get { return docPanelDetails; }
            // Assigning a new panel only swaps this reference. The panel already added to the
            // general info tab stays on screen, and the BindingContext copy made in the
            // constructor is not applied to the new panel.
            set { docPanelDetails = value; }
        }
        #endregion
        #region public HTMLViewerPanel HtmlViewerPanel
        public HTMLViewerPanel HtmlViewerPanel
        {
            get { return htmlViewerPanel; }
        }
        #endregion
        #region public bool CanForward
        /// <summary>
        /// Unlike DecisionForm, the task flags below enable or disable their buttons; the buttons
        /// stay visible either way.
        /// </summary>
        public bool CanForward
        {
            // There is no separate field behind this flag: the getter reads the button's Enabled
            // state back, so the flag and the button cannot disagree.
            get { return btnForward.Enabled; }
            set { btnForward.Enabled = value; }
        }
        #endregion
        #region public bool CanReject
        public bool CanReject
        {
            get { return btnReject.Enabled; }
            set { btnReject.Enabled = value; }
        }
        #endregion
        #region public bool CanCloseTask
        public bool CanCloseTask
        {
            get { return btnClose.Enabled; }
            set { btnClose.Enabled = value; }
        }
        #endregion
        #region public bool CanReopen
        public bool CanReopen
        {
            get { return btnReopen.Enabled; }
            set { btnReopen.Enabled = value; }
        }
        #endregion
        #region public bool CanFreeze
        public bool CanFreeze
        {
            get { return btnFreeze.Enabled; }
            set { btnFreeze.Enabled = value; }
        }
        #endregion

        #region public TaskForm()
        public TaskForm()
        {
            InitializeComponent();
            // The details panel shares the form's BindingContext so it stays in step with the
            // form's bindings.
            TaskDetails.BindingContext = this.BindingContext;

            // Index 3 puts btnEditCC in the fourth slot of the tools bar. The base toolbar must
            // already hold at least three items, or Insert throws ArgumentOutOfRangeException.
            toolStripDocTools.Items.Insert(3, btnEditCC);
            // toolStripSeparator2 is hidden here and toolStripDocActions is made visible so the
            // task actions appear.
            toolStripSeparator2.Visible = false;
            toolStripDocActions.Visible = true;
            // Each Insert at index 0 pushes earlier items right, so the final order is Close,
            // Forward, Reject, Reopen, Freeze. To move a button, change its place in this
            // sequence.
            toolStripDocActions.Items.Insert(0, btnFreeze);
            toolStripDocActions.Items.Insert(0, btnReopen);
            toolStripDocActions.Items.Insert(0, btnReject);
            toolStripDocActions.Items.Insert(0, btnForward);
            toolStripDocActions.Items.Insert(0, btnClose);

            // Publish and report are hidden rather than disabled, so they take no room on the
            // toolbar and cannot be brought back by a Can flag.
            btnPublish.Visible = false;
            btnReport.Visible = false;
            // These export buttons do not apply to tasks.
            btnExportToWord.Visible = btnWordReport.Visible = false;

            // Called after the toolbars are built, as in the other forms.
            DisableDoubleClick();
        }
        #endregion

        #region protected override void Dispose(bool disposing)
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region private void InitializeComponent()
        /// <summary>
        /// Creates the five action buttons and the details panel, wires each button's Click to its
        /// handler, and applies localized text and layout from the form's resources. The buttons
        /// are not put on any toolbar here; the constructor places them after this method returns.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskForm));
            this.btnReject = new System.Windows.Forms.ToolStripButton();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.btnForward = new System.Windows.Forms.ToolStripButton();
            this.btnReopen = new System.Windows.Forms.ToolStripButton();
            this.btnFreeze = new System.Windows.Forms.ToolStripButton();
            this.docPanelDetails = new SelraNia.Client.UI.Documents.UserControls.BaseDocPanel();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabPageGeneralInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            // 
            // tabPageActivities
            // 
            resources.ApplyResources(this.tabPageActivities, "tabPageActivities");
            // 
            // tabPageAttachments
            // 
            resources.ApplyResources(this.tabPageAttachments, "tabPageAttachments");
            // 
            // tabPageCustomFields
            // 
            resources.ApplyResources(this.tabPageCustomFields, "tabPageCustomFields");
            // 
            // tabPageGeneralInfo
            // 
            this.tabPageGeneralInfo.Controls.Add(this.docPanelDetails);
            resources.ApplyResources(this.tabPageGeneralInfo, "tabPageGeneralInfo");
            // 
            // tabPageSubDocs
            // 
            resources.ApplyResources(this.tabPageSubDocs, "tabPageSubDocs");
            // 
            // btnReject
            // 
            this.btnReject.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.Rejected;
            this.btnReject.Name = "btnReject";
            resources.ApplyResources(this.btnReject, "btnReject");
            this.btnReject.Click += new System.EventHandler(this.Reject_Click);
            // 
            // btnClose
            // 
            this.btnClose.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Complete;
            this.btnClose.Name = "btnClose";
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Click += new System.EventHandler(this.CloseTask_Click);
            // 
            // btnForward
            // 
            this.btnForward.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.Forward;
            this.btnForward.Name = "btnForward";
            resources.ApplyResources(this.btnForward, "btnForward");
            this.btnForward.Click += new System.EventHandler(this.Forward_Click);
            // 
            // btnReopen
            // 
            this.btnReopen.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.Reopen;
            this.btnReopen.Name = "btnReopen";
            resources.ApplyResources(this.btnReopen, "btnReopen");
            this.btnReopen.Click += new System.EventHandler(this.Reopen_Click);
            // 
            // btnFreeze
            // 
            this.btnFreeze.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.Frozen;
            this.btnFreeze.Name = "btnFreeze";
            resources.ApplyResources(this.btnFreeze, "btnFreeze");
            this.btnFreeze.Click += new System.EventHandler(this.Freeze_Click);
            // 
            // docPanelDetails
            // 
            this.docPanelDetails.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.docPanelDetails, "docPanelDetails");
            this.docPanelDetails.Name = "docPanelDetails";
            // 
            // TaskForm
            // 
            this.CanEditDetails = true;
            resources.ApplyResources(this, "$this");
            this.Heading = " ";
            this.Name = "TaskForm";
            this.ShowDelegateBar = true;
            this.ShowOpenContainingFolder = true;
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabPageGeneralInfo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region private void Forward_Click(object sender, EventArgs e)
        /// <summary>
        /// Each toolbar click maps to one event and passes EventArgs.Empty. The form itself never
        /// changes the task; the subscribers do.
        /// </summary>
        private void Forward_Click(object sender, EventArgs e)
        {
            // EventArgs.Empty carries no data, so a subscriber can tell which task is meant only
            // from the sender, which is this form.
            OnForward(EventArgs.Empty);
        }
        #endregion
        #region private void OnForward(EventArgs e)
        /// <summary>
        /// Does nothing when no handler is attached; the same holds for every On method below.
        /// </summary>
        private void OnForward(EventArgs e)
        {
            if (m_Forward != null)
            {
                // With several subscribers, the multicast delegate calls them in the order they
                // subscribed. An exception thrown by one stops the later ones from running and
                // propagates to the Click handler.
                this.m_Forward(this, e);
            }
        }
        #endregion
        #region public event EventHandler Forward
        /// <summary>
        /// Backing delegate for Forward; the explicit add and remove let OnForward invoke it
        /// directly.
        /// </summary>
        private EventHandler m_Forward;

        public event EventHandler Forward
        {
            add { this.m_Forward += value; }
            // Removing a handler that was never added leaves the delegate unchanged. Removing the
            // last one sets it back to null, so the check in OnForward then skips the call.
            remove { this.m_Forward -= value; }
        }
        #endregion

        #region private void Reject_Click(object sender, EventArgs e)
        /// <summary>
        /// Raises RejectTask only; any change to the task is left to the subscriber.
        /// </summary>
        private void Reject_Click(object sender, EventArgs e)
        {
            OnRejectTask(EventArgs.Empty);
        }
        #endregion
        #region private void OnRejectTask(EventArgs e)
        private void OnRejectTask(EventArgs e)
        {
            // Same pattern as OnForward: with no subscriber, a Reject click has no visible effect.
            if (m_RejectTask != null)
            {
                this.m_RejectTask(this, e);
            }
        }
        #endregion
        #region public event EventHandler RejectTask
        private EventHandler m_RejectTask;

        public event EventHandler RejectTask
        {
            add { this.m_RejectTask += value; }
            remove { this.m_RejectTask -= value; }
        }
        #endregion

        #region private void CloseTask_Click(object sender, EventArgs e)
        /// <summary>
        /// Raises CloseTask only; this does not close the form.
        /// </summary>
        private void CloseTask_Click(object sender, EventArgs e)
        {
            OnCloseTask(EventArgs.Empty);
        }
        #endregion
        #region private void OnCloseTask(EventArgs e)
        private void OnCloseTask(EventArgs e)
        {
            // With no CloseTask subscriber, the Close button does nothing, since neither the task
            // nor the form is touched here.
            if (m_CloseTask != null)
            {
                this.m_CloseTask(this, e);
            }
        }
        #endregion
        #region public event EventHandler CloseTask
        private EventHandler m_CloseTask;

        public event EventHandler CloseTask
        {
            add { this.m_CloseTask += value; }
            remove { this.m_CloseTask -= value; }
        }
        #endregion

        #region private void Reopen_Click(object sender, EventArgs e)
        /// <summary>
        /// Raises ReopenTask only; any change to the task is left to the subscriber.
        /// </summary>
        private void Reopen_Click(object sender, EventArgs e)
        {
            OnReopenTask(EventArgs.Empty);
        }
        #endregion
        #region private void OnReopenTask(EventArgs e)
        private void OnReopenTask(EventArgs e)
        {
            // The null check keeps a Reopen click without subscribers from throwing
            // NullReferenceException.
            if (m_ReopenTask != null)
            {
                this.m_ReopenTask(this, e);
            }
        }
        #endregion
        #region public event EventHandler ReopenTask
        private EventHandler m_ReopenTask;

        public event EventHandler ReopenTask
        {
            add { this.m_ReopenTask += value; }
            remove { this.m_ReopenTask -= value; }
        }
        #endregion

        #region private void Freeze_Click(object sender, EventArgs e)
        /// <summary>
        /// Raises FreezeTask only; any change to the task is left to the subscriber.
        /// </summary>
        private void Freeze_Click(object sender, EventArgs e)
        {
            OnFreezeTask(EventArgs.Empty);
        }
        #endregion
        #region private void OnFreezeTask(EventArgs e)
        private void OnFreezeTask(EventArgs e)
        {
            // Subscribers run synchronously on the UI thread before the click returns, so a
            // long-running handler blocks the form.
            if (m_FreezeTask != null)
            {
                this.m_FreezeTask(this, e);
            }
        }
        #endregion
        #region public event EventHandler FreezeTask
        private EventHandler m_FreezeTask;

        public event EventHandler FreezeTask
        {
            add { this.m_FreezeTask += value; }
            remove { this.m_FreezeTask -= value; }
        }

        #endregion

        #region private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        /// <summary>
        /// Moves focus to the control on the newly selected tab. A tab not listed here, such as the
        /// general info tab, leaves focus where it was.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The checks run in order and stop at the first match. Each tab page is compared by
            // reference, so at most one control gets focus for each change of tab.
            if (tabControl1.SelectedTab == tabPageActivities)
            {
                Activities.Focus();
            }
            else
                if (tabControl1.SelectedTab == tabPageAttachments)
                {
                    Attachments.Focus();
                }
                else
                    if (tabControl1.SelectedTab == tabPageCustomFields)
                    {
                        CustomFields.Focus();
                    }
                    else
                        if (tabControl1.SelectedTab == tabPageSubDocs)
                        {
                            SubDocs.Focus();
                        }
        }
        #endregion

        #region override protected string HelpTopic
        protected override string HelpTopic
        {
            // This constant relative path is returned for every TaskForm, and for any derived form
            // that does not override HelpTopic again.
            get { return @"working_with_selrania_in_outlook/creating_an_action_item.html"; }
        }
        #endregion
    }
}
