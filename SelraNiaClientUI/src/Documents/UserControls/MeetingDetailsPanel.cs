/*
 * Builds a meeting document view from two child controls: an info pane at the top of a split
 * container, and a user details panel inside a bordered panel. Binding, authorization and name
 * resolution are passed on to these children.
 */
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Documents.UserControls
{
    public class MeetingDetailsPanel : BaseDocPanel
    {
        private System.ComponentModel.IContainer components;
        private MeetingDetailsInfoPane meetingDetailsInfoPane1;
        private MeetingUserDetailsPanel meetingUserDetailsPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;

        public MeetingDetailsPanel()
            : base()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeetingDetailsPanel));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.meetingDetailsInfoPane1 = new SelraNia.Client.UI.Documents.UserControls.MeetingDetailsInfoPane();
            this.panel1 = new System.Windows.Forms.Panel();
            this.meetingUserDetailsPanel1 = new SelraNia.Client.UI.Documents.UserControls.MeetingUserDetailsPanel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.AccessibleDescription = null;
            this.splitContainer1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackgroundImage = null;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AccessibleDescription = null;
            this.splitContainer1.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.splitContainer1.Panel1.BackgroundImage = null;
            this.splitContainer1.Panel1.Controls.Add(this.meetingDetailsInfoPane1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AccessibleDescription = null;
            this.splitContainer1.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.BackgroundImage = null;
            // 
            // meetingDetailsInfoPane1
            // 
            this.meetingDetailsInfoPane1.AccessibleDescription = null;
            this.meetingDetailsInfoPane1.AccessibleName = null;
            resources.ApplyResources(this.meetingDetailsInfoPane1, "meetingDetailsInfoPane1");
            this.meetingDetailsInfoPane1.BackColor = System.Drawing.Color.White;
            this.meetingDetailsInfoPane1.BackgroundImage = null;
            this.meetingDetailsInfoPane1.Name = "meetingDetailsInfoPane1";
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.panel1.BackgroundImage = null;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.meetingUserDetailsPanel1);
            this.panel1.Name = "panel1";
            // 
            // meetingUserDetailsPanel1
            // 
            this.meetingUserDetailsPanel1.AccessibleDescription = null;
            this.meetingUserDetailsPanel1.AccessibleName = null;
            resources.ApplyResources(this.meetingUserDetailsPanel1, "meetingUserDetailsPanel1");
            this.meetingUserDetailsPanel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.meetingUserDetailsPanel1.BackgroundImage = null;
            this.meetingUserDetailsPanel1.Name = "meetingUserDetailsPanel1";
            this.meetingUserDetailsPanel1.Subject = "";
            // 
            // MeetingDetailsPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(520, 340);
            this.Name = "MeetingDetailsPanel";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Write-only. The resolver goes to the user details panel only, not to the info pane.
        /// </summary>
        public IResolver Resolver
        {
            set
            {
                this.meetingUserDetailsPanel1.Resolver = value;
            }
        }

        /// <summary>
        /// The base binding runs even for a null data set. The children are authorized and then
        /// bound only when a data set is given.
        /// </summary>
        public override void Bind(CDocDataSet dataSet)
        {
            base.Bind(dataSet);

            if (dataSet != null)
            {
                ControlsAuthorization(dataSet.Docs);

                this.meetingUserDetailsPanel1.Bind(dataSet);
                this.meetingDetailsInfoPane1.Bind(dataSet);
            }
        }

        /// <summary>
        /// The parameter is not read. Resolving happens inside the user details panel, and the
        /// result is always true.
        /// </summary>
        public bool SetUsersInDataSource(CDocDataSet dataSet)
        {
            this.meetingUserDetailsPanel1.ResolveAll();

            return true;
        }

        private void ControlsAuthorization(CDocDataSet.DocsDataTable docs)
        {
            this.meetingUserDetailsPanel1.ControlsAuthorization(docs);
            this.meetingDetailsInfoPane1.ControlsAuthorization(docs);
        }
    }

}
