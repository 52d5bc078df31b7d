/*
 * Edits a text search criterion in one text box, copying the box's text into both the criteria
 * value and the field's display value on every change. The stored description is loaded before
 * TextChanged is hooked, so that first load does not overwrite CriteriaValue.
 */
using System;
using System.ComponentModel;

using SelraNia.Common.Entities;
using SelraNia.Common.Helpers;
using SelraNia.Common.Search;
using SelraNia.Common.Search.CriteriaInformation;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    public class StringCriteriaControl : BaseCriteriaControl
    {
        private System.ComponentModel.IContainer components;
        private SelraNia.Client.UI.CommonControls.ABTextBox txtCriteriaValue;

        public StringCriteriaControl(StringCriteriaInformation criteriaInformation, FieldInformation fieldInformation)
            : base(criteriaInformation, fieldInformation)
        {
            InitializeComponent();
            SetValue();

            txtCriteriaValue.TextChanged += new EventHandler(txtCriteriaValue_TextChanged);
        }

        protected override void SetValue()
        {
            // A null description keeps the box's designer text. DisplayValue is still refreshed
            // from the box.
            if (m_criteriaInformation.Description.Value != null)
            {
                txtCriteriaValue.Text = m_criteriaInformation.Description.Value;
            }
            UpdateFieldInformation();
        }

        protected override void UpdateFieldInformation()
        {
            m_fieldInformation.DisplayValue = txtCriteriaValue.Text;
        }

        private void txtCriteriaValue_TextChanged(object sender, EventArgs e)
        {
            // Every text change updates both values, so each one holds the box's current text,
            // including an empty one.
            m_criteriaInformation.CriteriaValue = txtCriteriaValue.Text;
            UpdateFieldInformation();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelraNia.Client.UI.Search.UserControls.CriteriaControls.StringCriteriaControl));
            this.txtCriteriaValue = new SelraNia.Client.UI.CommonControls.ABTextBox(this.components);
            this.SuspendLayout();
            // 
            // cmbOperators
            // 
            resources.ApplyResources(this.cmbOperators, "cmbOperators");
            // 
            // txtCriteriaValue
            // 
            resources.ApplyResources(this.txtCriteriaValue, "txtCriteriaValue");
            this.txtCriteriaValue.Name = "txtCriteriaValue";
            // 
            // StringCriteriaControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.txtCriteriaValue);
            this.Name = "StringCriteriaControl";
            this.Controls.SetChildIndex(this.cmbOperators, 0);
            this.Controls.SetChildIndex(this.txtCriteriaValue, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
