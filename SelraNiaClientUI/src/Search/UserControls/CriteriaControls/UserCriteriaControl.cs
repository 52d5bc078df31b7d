/*
 * Edits a user-valued search criterion with a recipients box and a button whose click calls the
 * box's OpenGAL. Stored values separate users with commas, while the box uses its Delimiter, which
 * the designer sets to a semicolon. SetValue and the NamesChanged handler convert between the two
 * forms. The box and the button are enabled only when the chosen operator takes a value.
 */
using System;
using System.ComponentModel;

using SelraNia.Client.Resources;
using SelraNia.Common.Entities;
using SelraNia.Common.Helpers;
using SelraNia.Client.Common.Resolve;
using SelraNia.Common;
using SelraNia.Common.Search;
using SelraNia.Common.Search.CriteriaInformation;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    public class UserCriteriaControl : BaseCriteriaControl
    {
        private System.ComponentModel.IContainer components;
        private SelraNia.Client.UI.CommonControls.RecipientsBoxV2 rbFieldValue;
        private SelraNia.Client.UI.CommonControls.ABGalButton btnGal;

        public UserCriteriaControl(UserCriteriaInformation criteriaInformation, FieldInformation fieldInformation, object resolver)
            : base(criteriaInformation, fieldInformation)
        {
            InitializeComponent();
            // If resolver is not null and is not an IResolver, this cast throws
            // InvalidCastException. A null resolver passes through as null.
            rbFieldValue.Resolver = (IResolver)resolver;
            btnGal.Text = "";
            // Runs before the handlers are attached, so adding the stored names does not fire the
            // NamesChanged handler here.
            SetValue();

            rbFieldValue.NamesChanged += new EventHandler(rbFieldValue_NamesChanged);
            rbFieldValue.Leave += new EventHandler(rbFieldValue_Leave);
        }

        protected override void HandleAfterOperatorChanged()
        {
            // Example: an operator whose IsValueConstant is true disables both the box and the
            // button.
            btnGal.Enabled = rbFieldValue.Enabled = !m_criteriaInformation.OperatorInformation.IsValueConstant;
        }

        private void rbFieldValue_Leave(object sender, EventArgs e)
        {
            // Resolves any names that are still unresolved when focus leaves the box.
            rbFieldValue.ResolveAll();
        }

        /// <summary>
        /// Converts the box's resolved IDs to comma form and then refreshes the display text.
        /// Example: "12;34" with the ";" delimiter becomes "12,34".
        /// </summary>
        private void rbFieldValue_NamesChanged(object sender, EventArgs e)
        {
            (m_criteriaInformation as UserCriteriaInformation).CriteriaValue = rbFieldValue.ResolvedNamesIDs.Replace(rbFieldValue.Delimiter, ",");
            UpdateFieldInformation();
        }

        private void btnGal_Click(object sender, EventArgs e)
        {
            rbFieldValue.OpenGAL("Select user(s)");
        }

        protected override void SetValue()
        {
            // Stored names are loaded only when the operator takes a value. Commas become
            // semicolons first, so "a,b" goes in as "a;b" unresolved names.
            if (m_criteriaInformation.Description.Value != null && !m_criteriaInformation.OperatorInformation.IsValueConstant)
            {
                rbFieldValue.AddUnresolvedNames(m_criteriaInformation.Description.Value.Replace(",", ";"), true);
                HandleAfterOperatorChanged();
            }
            UpdateFieldInformation();
        }

        protected override void UpdateFieldInformation()
        {
            // Shows the resolved names' text, not the ID list that is kept in CriteriaValue.
            m_fieldInformation.DisplayValue = rbFieldValue.ResolvedNamesText;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelraNia.Client.UI.Search.UserControls.CriteriaControls.UserCriteriaControl));
            this.rbFieldValue = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
            this.btnGal = new SelraNia.Client.UI.CommonControls.ABGalButton();
            this.SuspendLayout();
            // 
            // cmbOperators
            // 
            this.cmbOperators.AccessibleDescription = null;
            this.cmbOperators.AccessibleName = null;
            resources.ApplyResources(this.cmbOperators, "cmbOperators");
            this.cmbOperators.BackgroundImage = null;
            this.cmbOperators.ImageList = null;
            this.cmbOperators.TextAlignment = Janus.Windows.EditControls.TextAlignment.Near;
            // 
            // rbFieldValue
            // 
            this.rbFieldValue.AccessibleDescription = null;
            this.rbFieldValue.AccessibleName = null;
            resources.ApplyResources(this.rbFieldValue, "rbFieldValue");
            this.rbFieldValue.BackColor = System.Drawing.Color.Transparent;
            this.rbFieldValue.BackgroundImage = null;
            this.rbFieldValue.BorderColor1 = System.Drawing.Color.Empty;
            this.rbFieldValue.BorderColor2 = System.Drawing.Color.Empty;
            this.rbFieldValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rbFieldValue.CDocDataSetSource = null;
            this.rbFieldValue.Delimiter = ";";
            this.rbFieldValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbFieldValue.MinimumSize = new System.Drawing.Size(75, 21);
            this.rbFieldValue.Name = "rbFieldValue";
            this.rbFieldValue.Resolver = null;
            this.rbFieldValue.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
            // 
            // btnGal
            // 
            this.btnGal.AccessibleDescription = null;
            this.btnGal.AccessibleName = null;
            resources.ApplyResources(this.btnGal, "btnGal");
            this.btnGal.BackgroundImage = null;
            this.btnGal.HighlightActiveButton = false;
            this.btnGal.Image = ((System.Drawing.Image)(resources.GetObject("btnGal.Image")));
            this.btnGal.Name = "btnGal";
            this.btnGal.TextHorizontalAlignment = Janus.Windows.EditControls.TextAlignment.Near;
            this.btnGal.TextVerticalAlignment = Janus.Windows.EditControls.TextAlignment.Near;
            this.btnGal.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.btnGal.Click += new System.EventHandler(this.btnGal_Click);
            // 
            // UserCriteriaControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.rbFieldValue);
            this.Controls.Add(this.btnGal);
            this.Name = "UserCriteriaControl";
            this.Controls.SetChildIndex(this.cmbOperators, 0);
            this.Controls.SetChildIndex(this.btnGal, 0);
            this.Controls.SetChildIndex(this.rbFieldValue, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
