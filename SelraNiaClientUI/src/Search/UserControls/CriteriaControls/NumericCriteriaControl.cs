/*
 * Edits a numeric search criterion through one numeric edit box, and keeps the criteria value and
 * the field's display value in step with it. The constructor loads the stored value with SetValue
 * before it hooks ValueChanged. After that, each edit writes the box's value as a string to both
 * CriteriaValue and DisplayValue.
 */
using System;
using System.ComponentModel;

using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using SelraNia.Client.Resources;
using SelraNia.Common.Entities;
using SelraNia.Common.Helpers;
using SelraNia.Common.Search;
using SelraNia.Common.Search.CriteriaInformation;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    public class NumericCriteriaControl : BaseCriteriaControl
    {
        private System.ComponentModel.IContainer components;
        private SelraNia.Client.UI.CommonControls.ABJanusNumericEditBox numValueField;

        public NumericCriteriaControl(NumericCriteriaInformation criteriaInformation, FieldInformation fieldInformation)
            : base(criteriaInformation, fieldInformation)
        {
            InitializeComponent();
            // Runs before the ValueChanged handler is attached, so loading the stored value does
            // not write back to CriteriaValue.
            SetValue();

            numValueField.ValueChanged += new EventHandler(numValueField_ValueChanged);
        }

        private void numValueField_ValueChanged(object sender, EventArgs e)
        {
            // CriteriaValue and DisplayValue both come from numValueField.Value.ToString(), so the
            // two match after every edit.
            m_criteriaInformation.CriteriaValue = numValueField.Value.ToString();
            UpdateFieldInformation();
        }

        protected override void SetValue()
        {
            // A null description leaves the box at its designer value and only refreshes
            // DisplayValue. An empty description sets CriteriaValue to "0" before the empty text
            // is given to the box.
            if (m_criteriaInformation.Description.Value != null)
            {
                if (m_criteriaInformation.Description.Value == "")
                {
                    m_criteriaInformation.CriteriaValue = "0";
                }

                // Both Value and Text receive the same stored string.
                numValueField.Value = numValueField.Text = m_criteriaInformation.Description.Value;
            }
            UpdateFieldInformation();
        }

        protected override void UpdateFieldInformation()
        {
            m_fieldInformation.DisplayValue = numValueField.Value.ToString();
        }

        [Browsable(false)]
        public bool IsDecimalFormat
        {
            get
            {
                return numValueField.IsDecimalFormat;
            }
            set
            {
                numValueField.IsDecimalFormat = value;
            }
        }

        [Browsable(false)]
        public long IntValue
        {
            set
            {
                numValueField.Value = value;
                // Switches the box to whole numbers after the value is assigned. FloatValue leaves
                // ValueType as it was.
                numValueField.ValueType = NumericEditValueType.Int64;
            }
        }

        [Browsable(false)]
        public float FloatValue
        {
            set
            {
                numValueField.Value = value;
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelraNia.Client.UI.Search.UserControls.CriteriaControls.NumericCriteriaControl));
            this.numValueField = new SelraNia.Client.UI.CommonControls.ABJanusNumericEditBox(this.components);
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
            // numValueField
            // 
            this.numValueField.AccessibleDescription = null;
            this.numValueField.AccessibleName = null;
            resources.ApplyResources(this.numValueField, "numValueField");
            this.numValueField.BackgroundImage = null;
            this.numValueField.Image = null;
            this.numValueField.IsDecimalFormat = true;
            this.numValueField.Name = "numValueField";
            this.numValueField.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.numValueField.Value = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            // 
            // NumericCriteriaControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.numValueField);
            this.Name = "NumericCriteriaControl";
            this.Controls.SetChildIndex(this.cmbOperators, 0);
            this.Controls.SetChildIndex(this.numValueField, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
