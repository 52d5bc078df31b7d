/*
 * The panel edits one meeting's subject and its participant, absentee and distribution recipient
 * boxes. Bind attaches all four editors to one CDocDataSet. ControlsAuthorization then turns
 * editing on or off from the first Docs row. ResolveAll finishes pending edits in the boxes, and
 * clicks on the TO and CC address-book buttons are forwarded as the single OpenGAL event.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Documents.UserControls
{
    /// <summary>
    /// Edits the subject and the participant, absentee and distribution lists of one meeting
    /// document.
    /// </summary>
    internal class MeetingUserDetailsPanel : BaseDocPanel
    {
        private SelraNia.Client.UI.CommonControls.ABGalButton abGalButton1;
        private SelraNia.Client.UI.CommonControls.ABGalButton btnCC;
        private SelraNia.Client.UI.CommonControls.ABGalButton btnTO;
        private SelraNia.Client.UI.CommonControls.GradientPanel gradientPanel1;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.Panel panel1;
        private SelraNia.Client.UI.CommonControls.RecipientsBoxV2 rcpAbsentees;
        private SelraNia.Client.UI.CommonControls.RecipientsBoxV2 rcpDistribution;
        private SelraNia.Client.UI.CommonControls.RecipientsBoxV2 rcpParticipants;
        private SelraNia.Client.UI.CommonControls.BorderColoredTextBox txtSubject;
        /// <summary>
        /// This is the backing delegate for OpenGAL. It is null until the first handler is added,
        /// and null again once the last one is removed.
        /// </summary>
        private EventHandler m_openGAL;

        public MeetingUserDetailsPanel()
            : base()
        {
            this.InitializeComponent();

            // Painting goes through an off-screen buffer, which cuts flicker when the recipient
            // boxes redraw.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // The TO and CC buttons both raise the same OpenGAL event, so a subscriber cannot tell
            // which was clicked.
            this.btnTO.Click += new EventHandler(btnOpenGAL_Click);
            this.btnCC.Click += new EventHandler(btnOpenGAL_Click);
        }

        /// <summary>
        /// Sizes, positions and texts come from the resource file through ApplyResources, keyed by
        /// each control's name. SuspendLayout and ResumeLayout(false) stop a layout pass after
        /// every property, and they leave the pending layout to the next normal pass.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeetingUserDetailsPanel));
            this.panel1 = new System.Windows.Forms.Panel();
            this.abGalButton1 = new SelraNia.Client.UI.CommonControls.ABGalButton();
            this.btnTO = new SelraNia.Client.UI.CommonControls.ABGalButton();
            this.btnCC = new SelraNia.Client.UI.CommonControls.ABGalButton();
            this.lblSubject = new System.Windows.Forms.Label();
            this.gradientPanel1 = new SelraNia.Client.UI.CommonControls.GradientPanel();
            this.rcpAbsentees = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
            this.txtSubject = new SelraNia.Client.UI.CommonControls.BorderColoredTextBox();
            this.rcpDistribution = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
            this.rcpParticipants = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
            this.panel1.SuspendLayout();
            this.gradientPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.abGalButton1);
            this.panel1.Controls.Add(this.btnTO);
            this.panel1.Controls.Add(this.btnCC);
            this.panel1.Controls.Add(this.lblSubject);
            this.panel1.Name = "panel1";
            // 
            // abGalButton1
            // 
            this.abGalButton1.AccessibleDescription = null;
            this.abGalButton1.AccessibleName = null;
            resources.ApplyResources(this.abGalButton1, "abGalButton1");
            this.abGalButton1.BackgroundImage = null;
            this.abGalButton1.HighlightActiveButton = false;
            this.abGalButton1.Image = SelraNia.Client.Resources.Binaries.Resx.Images.AddressBook;
            this.abGalButton1.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.abGalButton1.Name = "abGalButton1";
            this.abGalButton1.TextHorizontalAlignment = Janus.Windows.EditControls.TextAlignment.Near;
            this.abGalButton1.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            // 
            // btnTO
            // 
            this.btnTO.AccessibleDescription = null;
            this.btnTO.AccessibleName = null;
            resources.ApplyResources(this.btnTO, "btnTO");
            this.btnTO.BackgroundImage = null;
            this.btnTO.HighlightActiveButton = false;
            this.btnTO.Image = SelraNia.Client.Resources.Binaries.Resx.Images.AddressBook;
            this.btnTO.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.btnTO.Name = "btnTO";
            this.btnTO.TextHorizontalAlignment = Janus.Windows.EditControls.TextAlignment.Near;
            this.btnTO.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            // 
            // btnCC
            // 
            this.btnCC.AccessibleDescription = null;
            this.btnCC.AccessibleName = null;
            resources.ApplyResources(this.btnCC, "btnCC");
            this.btnCC.BackgroundImage = null;
            this.btnCC.HighlightActiveButton = false;
            this.btnCC.Image = SelraNia.Client.Resources.Binaries.Resx.Images.AddressBook;
            this.btnCC.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.btnCC.Name = "btnCC";
            this.btnCC.TextHorizontalAlignment = Janus.Windows.EditControls.TextAlignment.Near;
            this.btnCC.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            // 
            // lblSubject
            // 
            this.lblSubject.AccessibleDescription = null;
            this.lblSubject.AccessibleName = null;
            resources.ApplyResources(this.lblSubject, "lblSubject");
            this.lblSubject.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblSubject.Name = "lblSubject";
            // 
            // gradientPanel1
            // 
            this.gradientPanel1.AccessibleDescription = null;
            this.gradientPanel1.AccessibleName = null;
            resources.ApplyResources(this.gradientPanel1, "gradientPanel1");
            this.gradientPanel1.BackColor = System.Drawing.Color.Transparent;
            this.gradientPanel1.BackgroundImage = null;
            this.gradientPanel1.Controls.Add(this.rcpAbsentees);
            this.gradientPanel1.Controls.Add(this.txtSubject);
            this.gradientPanel1.Controls.Add(this.rcpDistribution);
            this.gradientPanel1.Controls.Add(this.rcpParticipants);
            this.gradientPanel1.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.gradientPanel1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.gradientPanel1.Name = "gradientPanel1";
            this.gradientPanel1.PanelBorderColor = System.Drawing.Color.Empty;
            this.gradientPanel1.ShowPanelBorder = false;
            this.gradientPanel1.StartColor = System.Drawing.SystemColors.InactiveCaptionText;
            // 
            // rcpAbsentees
            // 
            this.rcpAbsentees.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
            this.rcpAbsentees.AccessibleDescription = null;
            this.rcpAbsentees.AccessibleName = null;
            resources.ApplyResources(this.rcpAbsentees, "rcpAbsentees");
            this.rcpAbsentees.BackColor = System.Drawing.Color.Transparent;
            this.rcpAbsentees.BackgroundImage = null;
            this.rcpAbsentees.BorderColor1 = System.Drawing.SystemColors.InactiveCaption;
            this.rcpAbsentees.BorderColor2 = System.Drawing.SystemColors.ControlDark;
            this.rcpAbsentees.CDocDataSetSource = null;
            this.rcpAbsentees.Delimiter = ";";
            this.rcpAbsentees.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rcpAbsentees.MinimumSize = new System.Drawing.Size(200, 17);
            this.rcpAbsentees.Name = "rcpAbsentees";
            this.rcpAbsentees.Resolver = null;
            // 
            // txtSubject
            // 
            resources.ApplyResources(this.txtSubject, "txtSubject");
            this.txtSubject.AccessibleDescription = null;
            this.txtSubject.AccessibleName = null;
            this.txtSubject.BackColor = System.Drawing.SystemColors.Window;
            this.txtSubject.BackgroundImage = null;
            this.txtSubject.BorderColor1 = System.Drawing.SystemColors.InactiveCaption;
            this.txtSubject.BorderColor2 = System.Drawing.SystemColors.ControlDark;
            this.txtSubject.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtSubject.Name = "txtSubject";
            // 
            // rcpDistribution
            // 
            this.rcpDistribution.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
            this.rcpDistribution.AccessibleDescription = null;
            this.rcpDistribution.AccessibleName = null;
            resources.ApplyResources(this.rcpDistribution, "rcpDistribution");
            this.rcpDistribution.BackColor = System.Drawing.Color.Transparent;
            this.rcpDistribution.BackgroundImage = null;
            this.rcpDistribution.BorderColor1 = System.Drawing.SystemColors.InactiveCaption;
            this.rcpDistribution.BorderColor2 = System.Drawing.SystemColors.ControlDark;
            this.rcpDistribution.CDocDataSetSource = null;
            this.rcpDistribution.Delimiter = ";";
            this.rcpDistribution.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rcpDistribution.MinimumSize = new System.Drawing.Size(200, 17);
            this.rcpDistribution.Name = "rcpDistribution";
            this.rcpDistribution.Resolver = null;
            // 
            // rcpParticipants
            // 
            this.rcpParticipants.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
            this.rcpParticipants.AccessibleDescription = null;
            this.rcpParticipants.AccessibleName = null;
            resources.ApplyResources(this.rcpParticipants, "rcpParticipants");
            this.rcpParticipants.BackColor = System.Drawing.Color.Transparent;
            this.rcpParticipants.BackgroundImage = null;
            this.rcpParticipants.BorderColor1 = System.Drawing.SystemColors.InactiveCaption;
            this.rcpParticipants.BorderColor2 = System.Drawing.SystemColors.ControlDark;
            this.rcpParticipants.CDocDataSetSource = null;
            this.rcpParticipants.Delimiter = ";";
            this.rcpParticipants.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rcpParticipants.MinimumSize = new System.Drawing.Size(200, 17);
            this.rcpParticipants.Name = "rcpParticipants";
            this.rcpParticipants.Resolver = null;
            // 
            // MeetingUserDetailsPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.gradientPanel1);
            this.Controls.Add(this.panel1);
            this.Name = "MeetingUserDetailsPanel";
            this.panel1.ResumeLayout(false);
            this.gradientPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// All three boxes are resolved before any of their pending edits are committed.
        /// </summary>
        public void ResolveAll ()
        {
            this.rcpDistribution.ResolveAll();        
            this.rcpParticipants.ResolveAll();        
            this.rcpAbsentees.ResolveAll();        
            
            // End Current Edit
            this.rcpDistribution.EndCurrentEdit();        
            this.rcpParticipants.EndCurrentEdit();        
            this.rcpAbsentees.EndCurrentEdit(); 
        }


        /// <summary>
        /// A null data set is ignored, so the panel stays unbound without an error. All three boxes
        /// share the same data set but get a different rights value: VIEWER for distribution,
        /// MEETING_PARTICIPANT for participants and MEETING_ABSENT for absentees.
        /// </summary>
        public override void Bind(CDocDataSet dataSource)
        {
            if (dataSource != null)
            {
                this.rcpDistribution.Bind(dataSource, DocRightsEnum.VIEWER);
                this.rcpParticipants.Bind(dataSource, DocRightsEnum.MEETING_PARTICIPANT);
                this.rcpAbsentees.Bind(dataSource, DocRightsEnum.MEETING_ABSENT);
                
                // Call Bind only once per instance. A second binding to the same Text property
                // throws.
                this.txtSubject.DataBindings.Add("Text", dataSource, "Docs.Subject");
            }
        }
                       
        public void ControlsAuthorization(CDocDataSet.DocsDataTable docs)
        {
            // Only the first Docs row decides edit rights. An empty table throws.
            bool enabled = docs[0].CanEdit;

            // The three recipient boxes always share one enabled state, taken from the same
            // CanEdit value.
            this.rcpParticipants.Enabled = enabled;
            this.rcpDistribution.Enabled = enabled;
            this.rcpAbsentees.Enabled = enabled;
            // The subject becomes read-only rather than disabled, so its text can still be
            // selected and copied.
            this.txtSubject.ReadOnly = (enabled == false);
        }

        /// <summary>
        /// The subject is read and written straight through the text box, so a value set here
        /// reaches the data set only through the binding that Bind added.
        /// </summary>
        public string Subject
        {
            get
            { 
                return this.txtSubject.Text; 
            }
            set 
            { 
                this.txtSubject.Text = value; 
            }
        }
        
        public IResolver Resolver
        {
            set
            {
                // Write-only. One resolver is shared by all three recipient boxes.
                this.rcpParticipants.Resolver = this.rcpAbsentees.Resolver = this.rcpDistribution.Resolver = value;
            }
        }

        private void btnOpenGAL_Click(object sender, EventArgs e)
        {
            // The sender is this panel, not the button, and the arguments are always Empty.
            OnOpenGAL (System.EventArgs.Empty);
        }

        private void OnOpenGAL(EventArgs e)
        {
            // Without this check, raising the event with no subscribers would throw a
            // NullReferenceException on the null delegate.
            if (this.m_openGAL != null)
            {
                this.m_openGAL(this, e);
            }
        }

        /// <summary>
        /// Explicit accessors over a private field let OnOpenGAL test for subscribers and invoke
        /// them directly.
        /// </summary>
        public event EventHandler OpenGAL
        {
            add
            {
                m_openGAL += value;
            }

            remove
            {
                m_openGAL -= value;
            }
        }
    }

}
