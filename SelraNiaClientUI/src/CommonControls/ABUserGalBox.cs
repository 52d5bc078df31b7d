/*
 * User control that pairs a multi-user recipients box with a button whose click calls the box's
 * OpenGAL, and passes the box's names, IDs and delimiter through to callers. A caller binds a
 * resolver, which clears the names and disables both parts, then sets Enable to true before the
 * user can edit. Names can be added as unresolved text and resolved later with ResolveUsers.
 */
namespace SelraNia.Client.UI.CommonControls
{
    using SelraNia.Client.Common.Resolve;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ABUserGalBox : UserControl
    {
        private IContainer components = null;
        private Button btnGal;
        private GradientTableLayoutPanel gradientTableLayoutPanel1;
        private RecipientsBoxV2 recipientsBoxV21;

        public ABUserGalBox()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The argument must implement IResolver, or the cast throws InvalidCastException; a null
        /// argument passes the cast.
        /// </summary>
        public void Bind(object userResolverAgent)
        {
            this.recipientsBoxV21.Resolver = (IResolver) userResolverAgent;
            this.recipientsBoxV21.ResolvedNames = new List<IResolvable>();
            // Both parts stay disabled after binding until Enable is set to true.
            this.recipientsBoxV21.Enabled = this.btnGal.Enabled = false;
        }

        private void btnGal_Click(object sender, EventArgs e)
        {
            this.recipientsBoxV21.OpenGAL("Selected Users");
        }

        private void recipientsBoxV21_Enter(object sender, EventArgs e)
        {
            // Set on focus even when nothing is edited, and nothing here resets it to false.
            this.IsDirty = true;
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ABUserGalBox));
            this.gradientTableLayoutPanel1 = new GradientTableLayoutPanel();
            this.btnGal = new Button();
            this.recipientsBoxV21 = new RecipientsBoxV2();
            this.gradientTableLayoutPanel1.SuspendLayout();
            base.SuspendLayout();
            this.gradientTableLayoutPanel1.AccessibleDescription = null;
            this.gradientTableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.gradientTableLayoutPanel1, "gradientTableLayoutPanel1");
            this.gradientTableLayoutPanel1.BackColor = Color.Transparent;
            this.gradientTableLayoutPanel1.BackgroundImage = null;
            this.gradientTableLayoutPanel1.Controls.Add(this.btnGal, 1, 0);
            this.gradientTableLayoutPanel1.Controls.Add(this.recipientsBoxV21, 0, 0);
            this.gradientTableLayoutPanel1.EndColor = Color.Empty;
            this.gradientTableLayoutPanel1.Font = null;
            this.gradientTableLayoutPanel1.Name = "gradientTableLayoutPanel1";
            this.gradientTableLayoutPanel1.StartColor = Color.Empty;
            this.btnGal.AccessibleDescription = null;
            this.btnGal.AccessibleName = null;
            resources.ApplyResources(this.btnGal, "btnGal");
            this.btnGal.BackgroundImage = null;
            this.btnGal.Font = null;
            this.btnGal.Name = "btnGal";
            this.btnGal.UseVisualStyleBackColor = true;
            this.btnGal.Click += new EventHandler(this.btnGal_Click);
            this.recipientsBoxV21.AccessibleDescription = null;
            this.recipientsBoxV21.AccessibleName = null;
            resources.ApplyResources(this.recipientsBoxV21, "recipientsBoxV21");
            this.recipientsBoxV21.BackColor = Color.Transparent;
            this.recipientsBoxV21.BackgroundImage = null;
            this.recipientsBoxV21.BorderColor1 = SystemColors.GradientInactiveCaption;
            this.recipientsBoxV21.BorderColor2 = SystemColors.GradientInactiveCaption;
            this.recipientsBoxV21.CDocDataSetSource = null;
            this.recipientsBoxV21.Delimiter = ";";
            this.recipientsBoxV21.ForeColor = SystemColors.ControlText;
            this.recipientsBoxV21.MinimumSize = new Size(0x4b, 0x15);
            this.recipientsBoxV21.Name = "recipientsBoxV21";
            this.recipientsBoxV21.Resolver = null;
            this.recipientsBoxV21.SelectionMode = RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
            this.recipientsBoxV21.Enter += new EventHandler(this.recipientsBoxV21_Enter);
            base.AccessibleDescription = null;
            base.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            base.Controls.Add(this.gradientTableLayoutPanel1);
            this.Font = null;
            base.Name = "ABUserGalBox";
            this.gradientTableLayoutPanel1.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        public void ResolveUsers()
        {
            this.recipientsBoxV21.ResolveAll();
        }

        /// <summary>
        /// Adds the names unresolved; ResolveUsers must be called afterwards to resolve them.
        /// </summary>
        public void SetSelectedUsers(string usersList, string delimiter)
        {
            this.recipientsBoxV21.AddUnresolvedNames(usersList, delimiter, true);
        }

        public string BoxDelimiter =>
            this.recipientsBoxV21.Delimiter;

        /// <summary>
        /// The getter reports only the box's state, while the setter switches the box and the
        /// button together.
        /// </summary>
        public bool Enable
        {
            get => 
                this.recipientsBoxV21.Enabled;
            set
            {
                this.recipientsBoxV21.Enabled = this.btnGal.Enabled = value;
            }
        }

        public bool IsDirty { get; set; }

        public RecipientsBoxV2 recipientsBoxV2 =>
            this.recipientsBoxV21;

        public List<IResolvable> ResolvedNames =>
            this.recipientsBoxV21.ResolvedNames;

        public string ResolvedNamesIDs =>
            this.recipientsBoxV21.ResolvedNamesIDs;

        /// <summary>
        /// Write-only; it uses the AddUnresolvedNames overload without a delimiter argument, unlike
        /// SetSelectedUsers.
        /// </summary>
        public string SpecificEmployeeUsers
        {
            set
            {
                this.recipientsBoxV21.AddUnresolvedNames(value, true);
            }
        }
    }
}
