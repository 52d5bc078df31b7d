/*
 * Edits a document's subject and its TO and CC recipient lists. Both recipient boxes bind to one
 * data set and share one resolver. Bind also adds the panel to its BaseDocForm's spell-check list,
 * through which only the subject box is checked. The two address-book buttons both raise the
 * single OpenGAL event. ResolveAll must run before the boxes' edits are committed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.Resources.Binaries.Resx;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Documents.UserControls
{
    internal class BaseDocUserDetailsPanel : BaseDocPanel, ISpellCheckable, IComparable
    {
        public BaseDocUserDetailsPanel()
        {
            InitializeComponent();
            // Painting goes to an off-screen buffer first, which cuts flicker as the gradient
            // panels and boxes redraw.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // Both buttons share one handler, so a click on either raises OpenGAL the same way.
            btnTO.Click += btnOpenGAL_Click;
            btnCC.Click += btnOpenGAL_Click;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseDocUserDetailsPanel));
            this.txtSubject = new SelraNia.Client.UI.CommonControls.BorderColoredTextBox();
            this.rcpCC = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
            this.rcpTO = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
            this.btnCC = new SelraNia.Client.UI.CommonControls.ABGalButton();
            this.lblSubject = new System.Windows.Forms.Label();
            this.btnTO = new SelraNia.Client.UI.CommonControls.ABGalButton();
            this.gradientPanel1 = new SelraNia.Client.UI.CommonControls.GradientPanel();
            this.gradientPanel2 = new SelraNia.Client.UI.CommonControls.GradientPanel();
            this.gradientPanel1.SuspendLayout();
            this.gradientPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtSubject
            // 
            resources.ApplyResources(this.txtSubject, "txtSubject");
            this.txtSubject.BackColor = System.Drawing.SystemColors.Window;
            this.txtSubject.BorderColor1 = System.Drawing.SystemColors.ControlDark;
            this.txtSubject.BorderColor2 = System.Drawing.SystemColors.InactiveCaption;
            this.txtSubject.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtSubject.Name = "txtSubject";
            // 
            // rcpCC
            // 
            resources.ApplyResources(this.rcpCC, "rcpCC");
            this.rcpCC.BackColor = System.Drawing.Color.Transparent;
            this.rcpCC.BorderColor1 = System.Drawing.SystemColors.ControlDark;
            this.rcpCC.BorderColor2 = System.Drawing.SystemColors.InactiveCaption;
            this.rcpCC.CDocDataSetSource = null;
            this.rcpCC.Delimiter = ";";
            this.rcpCC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rcpCC.MinimumSize = new System.Drawing.Size(200, 17);
            this.rcpCC.Name = "rcpCC";
            this.rcpCC.Resolver = null;
            this.rcpCC.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
            // 
            // rcpTO
            // 
            resources.ApplyResources(this.rcpTO, "rcpTO");
            this.rcpTO.BackColor = System.Drawing.Color.Transparent;
            this.rcpTO.BorderColor1 = System.Drawing.SystemColors.ControlDark;
            this.rcpTO.BorderColor2 = System.Drawing.SystemColors.InactiveCaption;
            this.rcpTO.CDocDataSetSource = null;
            this.rcpTO.Delimiter = ";";
            this.rcpTO.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rcpTO.MinimumSize = new System.Drawing.Size(200, 17);
            this.rcpTO.Name = "rcpTO";
            this.rcpTO.Resolver = null;
            this.rcpTO.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
            // 
            // btnCC
            // 
            resources.ApplyResources(this.btnCC, "btnCC");
            this.btnCC.HighlightActiveButton = false;
            this.btnCC.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.AddressBook;
            this.btnCC.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.btnCC.Name = "btnCC";
            this.btnCC.TextHorizontalAlignment = Janus.Windows.EditControls.TextAlignment.Near;
            this.btnCC.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // lblSubject
            // 
            resources.ApplyResources(this.lblSubject, "lblSubject");
            this.lblSubject.BackColor = System.Drawing.Color.Transparent;
            this.lblSubject.Name = "lblSubject";
            // 
            // btnTO
            // 
            resources.ApplyResources(this.btnTO, "btnTO");
            this.btnTO.HighlightActiveButton = false;
            this.btnTO.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.AddressBook;
            this.btnTO.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.btnTO.Name = "btnTO";
            this.btnTO.TextHorizontalAlignment = Janus.Windows.EditControls.TextAlignment.Near;
            this.btnTO.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // gradientPanel1
            // 
            this.gradientPanel1.BackColor = System.Drawing.Color.Transparent;
            this.gradientPanel1.Controls.Add(this.txtSubject);
            this.gradientPanel1.Controls.Add(this.rcpTO);
            this.gradientPanel1.Controls.Add(this.rcpCC);
            resources.ApplyResources(this.gradientPanel1, "gradientPanel1");
            this.gradientPanel1.EndColor = System.Drawing.SystemColors.Menu;
            this.gradientPanel1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.gradientPanel1.Name = "gradientPanel1";
            this.gradientPanel1.PanelBorderColor = System.Drawing.Color.Empty;
            this.gradientPanel1.ShowPanelBorder = false;
            this.gradientPanel1.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            // 
            // gradientPanel2
            // 
            this.gradientPanel2.BackColor = System.Drawing.Color.Transparent;
            this.gradientPanel2.Controls.Add(this.lblSubject);
            this.gradientPanel2.Controls.Add(this.btnCC);
            this.gradientPanel2.Controls.Add(this.btnTO);
            resources.ApplyResources(this.gradientPanel2, "gradientPanel2");
            this.gradientPanel2.EndColor = System.Drawing.Color.Empty;
            this.gradientPanel2.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.gradientPanel2.Name = "gradientPanel2";
            this.gradientPanel2.PanelBorderColor = System.Drawing.Color.Empty;
            this.gradientPanel2.ShowPanelBorder = false;
            this.gradientPanel2.StartColor = System.Drawing.Color.Empty;
            // 
            // BaseDocUserDetailsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.Controls.Add(this.gradientPanel1);
            this.Controls.Add(this.gradientPanel2);
            this.Name = "BaseDocUserDetailsPanel";
            this.gradientPanel1.ResumeLayout(false);
            this.gradientPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Resolve both boxes before committing either, so each commit picks up the names the
        /// resolve step changed.
        /// </summary>
        public void ResolveAll()
        {
            //resolve all recipient groups
            rcpCC.ResolveAll();
            rcpTO.ResolveAll();

            //commit found tables if modfied
            rcpCC.EndCurrentEdit();
            rcpTO.EndCurrentEdit();
        }

        public override void Bind(CDocDataSet dataSource)
        {
            // The TO and CC boxes bind to the same data set and are told apart only by the rights
            // value.
            rcpTO.Bind(dataSource, DocRightsEnum.RECIPIENT);
            rcpCC.Bind(dataSource, DocRightsEnum.VIEWER);

            // FindForm is null until the panel sits on a form, so binding earlier leaves the
            // subject out of the form's spell check.
            var bdf = FindForm() as BaseDocForm;
            // On any other form type, or when the panel has no form yet, nothing is registered and
            // Bind still succeeds.
            if(bdf != null)
            {
                bdf.SpellCheckables.Add(this);
            }
        }

        private void form_SpellCheck(object sender, EventArgs e)
        {
            txtSubject.CheckSpelling(true);
        }

        [Browsable(false)]
        public string Subject
        {
            // Reads and writes the text box directly, so the value always reflects what the user
            // has typed.
            get { return txtSubject.Text; }
            set { txtSubject.Text = value; }
        }

        [Browsable(false)]
        public IResolver Resolver
        {
            // Both boxes share one resolver, and there is no getter.
            set { rcpTO.Resolver = rcpCC.Resolver = value; }
        }

        #region ISpellCheckable Members

        /// <summary>
        /// The panel never opts out, so the form may include it in every spell check.
        /// </summary>
        public bool AllowSpellCheck
        {
            get { return true; }
        }

        #endregion ISpellCheckable Members

        #region Events

        /// <summary>
        /// Handler method for btnTO & BtnCC control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpenGAL_Click(object sender, EventArgs e)
        {
            // The sender is this panel, not the clicked button, so OpenGAL handlers cannot tell a
            // TO click from a CC click.
            OnOpenGAL(EventArgs.Empty);
        }

        /// <summary>
        /// Holds the OpenGAL subscribers behind the explicit add and remove accessors, and stays
        /// null while no handler is attached.
        /// </summary>
        private EventHandler m_openGAL;

        private void OnOpenGAL(EventArgs e)
        {
            // Invoking a null delegate would throw, so with no subscribers a click does nothing.
            if (m_openGAL != null)
            {
                m_openGAL(this, e);
            }
        }

        public event EventHandler OpenGAL
        {
            add { m_openGAL += value; }
            remove { m_openGAL -= value; }
        }

        #endregion Events

        #region ISpellCheckableExt Members

        /// <summary>
        /// This builds a new list on each call, so changes to it do not reach the panel.
        /// </summary>
        public List<ISpellCheck> SpellCheckables
        {
            get
            {
                // Only the subject is listed, so recipient names are never spell checked.
                return new List<ISpellCheck>
                           {
                               txtSubject
                           };
            }
        }

        #endregion ISpellCheckableExt Members

        #region IComparable Members

        /// <summary>
        /// Place in the collection is always first because there's only one instance for this class
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Returns -1 for any argument, null included, so this panel never compares as equal to
            // anything.
            return -1;
        }
        #endregion IComparable Members

        private ABGalButton btnCC;

        private ABGalButton btnTO;

        private GradientPanel gradientPanel1;

        private GradientPanel gradientPanel2;

        private Label lblSubject;

        private RecipientsBoxV2 rcpCC;

        private RecipientsBoxV2 rcpTO;

        private BorderColoredTextBox txtSubject;
    }
}
