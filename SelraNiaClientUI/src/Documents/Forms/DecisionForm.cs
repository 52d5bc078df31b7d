/*
 * Builds the decision document form on top of BaseDocForm. The constructor reshapes the inherited
 * toolbars, adds Freeze and Reopen buttons to the document actions strip, and shares the form's
 * binding context with the details panel. CanFreeze and CanReopen decide whether each button
 * shows. A click on either button only raises FreezeDecision or ReopenDecision, so whoever holds
 * the form does the actual work.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.UI.Documents.UserControls;
using SharedResources = SelraNia.Shared.Resources;

namespace SelraNia.Client.UI.Documents.Forms
{
    /// <summary>
    /// Decision details form, enables freezing and reopening the decision.
    /// </summary>
    public class DecisionForm : BaseDocForm
    {

        #region Designer
        #region private BaseDocPanel baseDocPanel1
        private BaseDocPanel baseDocPanel1;
        #endregion
        #region private IContainer components
        private IContainer components;
        #endregion
        #region private ToolStripButton btnFreeze;
        private ToolStripButton btnFreeze;
        #endregion
        #region private ToolStripButton btnReopen;
        private ToolStripButton btnReopen;
        #endregion
        #region private ToolStrip toolStripDecision;
        private ToolStrip toolStripDecision;
        #endregion
        #endregion
        #region public DecisionForm()
        public DecisionForm()
        {
            // InitializeComponent must run first, because the lines below use btnFreeze, btnReopen
            // and baseDocPanel1, which it creates.
            InitializeComponent();
            //Set toolbars
            btnSend.Visible = true;
            btnPublish.Visible = false;
            btnReport.Visible = false;
            btnExportToWord.Visible = btnWordReport.Visible = false;
            // btnEditCC is inherited, and inserting it at index 3 puts it fourth on the tools
            // strip; Insert throws if that strip holds fewer than three items at this point.
            toolStripDocTools.Items.Insert(3, btnEditCC);

            //Special toolbar for decision section
            toolStripDocActions.Items.Insert(0, btnFreeze);
            // Both buttons are inserted at index 0, so Reopen, inserted last, ends up first with
            // Freeze right after it.
            toolStripDocActions.Items.Insert(0, btnReopen);
            // With the form's BindingContext, the panel's bindings use the same currency managers
            // as the form and follow the same current row.
            DecisionDetails.BindingContext = this.BindingContext;
            RecipientsReminderVisible = false;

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
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DecisionForm));
            this.toolStripDecision = new System.Windows.Forms.ToolStrip();
            this.baseDocPanel1 = new SelraNia.Client.UI.Documents.UserControls.BaseDocPanel();
            this.btnFreeze = new System.Windows.Forms.ToolStripButton();
            this.btnReopen = new System.Windows.Forms.ToolStripButton();
            this.tabControl1.SuspendLayout();
            this.tabPageGeneralInfo.SuspendLayout();
            this.toolStripDecision.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            // 
            // tabPageGeneralInfo
            // 
            this.tabPageGeneralInfo.Controls.Add(this.baseDocPanel1);
            resources.ApplyResources(this.tabPageGeneralInfo, "tabPageGeneralInfo");
            // 
            // tabPageAttachments
            // 
            resources.ApplyResources(this.tabPageAttachments, "tabPageAttachments");
            // 
            // tabPageActivities
            // 
            resources.ApplyResources(this.tabPageActivities, "tabPageActivities");
            // 
            // tabPageCustomFields
            // 
            resources.ApplyResources(this.tabPageCustomFields, "tabPageCustomFields");
            // 
            // tabPageSubDocs
            // 
            resources.ApplyResources(this.tabPageSubDocs, "tabPageSubDocs");
            // 
            // toolStripDecision
            // 
            resources.ApplyResources(this.toolStripDecision, "toolStripDecision");
            this.toolStripDecision.Name = "toolStripDecision";
            // 
            // baseDocPanel1
            // 
            this.baseDocPanel1.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.baseDocPanel1, "baseDocPanel1");
            this.baseDocPanel1.Name = "baseDocPanel1";
            // 
            // btnFreeze
            // 
            resources.ApplyResources(this.btnFreeze, "btnFreeze");
            this.btnFreeze.BackgroundImage = null;
            this.btnFreeze.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.btnFreeze.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.Freeze;
            this.btnFreeze.Name = "btnFreeze";
            this.btnFreeze.Click += new System.EventHandler(this.btnFreezeDecision_Click);
            // 
            // btnReopen
            // 
            resources.ApplyResources(this.btnReopen, "btnReopen");
            this.btnReopen.BackgroundImage = null;
            this.btnReopen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.btnReopen.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.Reopen;
            this.btnReopen.Name = "btnReopen";
            this.btnReopen.Click += new System.EventHandler(this.btnReopenDecision_Click);
            // 
            // DecisionForm
            // 
            resources.ApplyResources(this, "$this");
            this.CanEditDetails = true;
            this.Controls.Add(this.toolStripDecision);
            this.Heading = "החלטה";
            this.Icon = SelraNia.Client.Resources.Graphics.ImagesByContext.FormIcons.Decision;
            this.Name = "DecisionForm";
            this.Controls.SetChildIndex(this.toolStripDecision, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabPageGeneralInfo.ResumeLayout(false);
            this.toolStripDecision.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        #region Properties

        #region public BaseDocPanel DecisionDetails
        /// <summary>
        /// The setter only replaces the field; it does not put the new panel on the General Info
        /// tab.
        /// </summary>
        public BaseDocPanel DecisionDetails
        {
            get { return baseDocPanel1; }
            set { baseDocPanel1 = value; }
        }
        #endregion

        #region public bool CanFreeze
        /// <summary>
        /// This reads and writes the Freeze button's visibility, which is the only way the form
        /// hides or shows that action.
        /// </summary>
        public bool CanFreeze
        {
            get { return btnFreeze.Visible; }
            set { btnFreeze.Visible = value; }
        }
        #endregion

        #region public bool CanReopen
        public bool CanReopen
        {
            get { return btnReopen.Visible; }
            set { btnReopen.Visible = value; }
        }
        #endregion

        #endregion

        #region private void btnFreezeDecision_Click(object sender, EventArgs e)
        private void btnFreezeDecision_Click(object sender, EventArgs e)
        {
            OnFreezeDecision(EventArgs.Empty);
        }

        #endregion
        #region private void OnFreezeDecision(EventArgs e)
        /// <summary>
        /// Raises FreezeDecision with this form as sender; with no handler attached, the click does
        /// nothing.
        /// </summary>
        private void OnFreezeDecision(EventArgs e)
        {
            if (m_FreezeDecision != null)
            {
                this.m_FreezeDecision(this, e);
            }
        }
        #endregion
        #region public event EventHandler FreezeDecision
        private EventHandler m_FreezeDecision;

        /// <summary>
        /// The explicit accessors keep handlers in m_FreezeDecision, which OnFreezeDecision reads.
        /// </summary>
        public event EventHandler FreezeDecision
        {
            add { this.m_FreezeDecision += value; }
            remove { this.m_FreezeDecision -= value; }
        }
        #endregion

        #region private void btnReopenDecision_Click(object sender, EventArgs e)

        private void btnReopenDecision_Click(object sender, EventArgs e)
        {
            OnReopenDecision(EventArgs.Empty);
        }

        #endregion
        #region private void OnReopenDecision(EventArgs e)
        /// <summary>
        /// Works like OnFreezeDecision and raises ReopenDecision only when a handler is attached.
        /// </summary>
        private void OnReopenDecision(EventArgs e)
        {
            if (m_ReopenDecision != null)
            {
                this.m_ReopenDecision(this, e);
            }
        }
        #endregion
        #region public event EventHandler ReopenDecision
        private EventHandler m_ReopenDecision;

        public event EventHandler ReopenDecision
        {
            add { this.m_ReopenDecision += value; }
            remove { this.m_ReopenDecision -= value; }
        }
        #endregion
        #region override protected string HelpTopic
        override protected string HelpTopic
        {
            get { return @"working_with_selrania_in_outlook/creating_an_action_item.html"; }
        }
        #endregion
    }
}
