using System;
using System.Windows.Forms;

namespace SelraNia.Client.UI.Documents.TemplateFields
{
    /// <summary>
    /// Represents a yes/no checkbox on a document template.
    /// </summary>
    public class BooleanTemplateField : BaseTemplateField
    {
        #region Variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private UI.CommonControls.ABCheckBox ckFieldValue;

        #endregion

        /// <summary>
        /// Constructor needed by Designer
        /// </summary>
        public BooleanTemplateField()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates an instance of a Boolean template field.
        /// </summary>
        /// <param name="dsTemplate">The template represented by this field.</param>
        /// <param name="fieldId">The unique ID of this field (on its containing template).</param>
        public BooleanTemplateField(SelraNia.Common.ClientDataSets.CTemplateDataset dsTemplate, long fieldId)
            : base(dsTemplate, fieldId)
        {
            InitializeComponent();

            this.DataMember = "IntValue";
            this.FieldControl = this.ckFieldValue;
            // Validation is off for the checkbox, so the CheckedChanged handler has to write the
            // value itself.
            this.ckFieldValue.CausesValidation = false;
        }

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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ckFieldValue = new UI.CommonControls.ABCheckBox();
            this.SuspendLayout();
            // 
            // ckFieldValue
            // 
            this.ckFieldValue.AutoSize = true;
            this.ckFieldValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ckFieldValue.Location = new System.Drawing.Point(0, 0);
            this.ckFieldValue.Name = "ckFieldValue";
            this.ckFieldValue.Size = new System.Drawing.Size(22, 22);
            this.ckFieldValue.TabIndex = 1;
            this.ckFieldValue.CheckedChanged += new System.EventHandler(this.ckFieldValue_CheckedChanged);
            // 
            // DummyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.Controls.Add(this.ckFieldValue);
            this.Name = "BooleanTemplateField";
            this.Size = new System.Drawing.Size(22, 22);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        protected override void FormatDataObject(object sender, ConvertEventArgs e)
        {
            // The stored integer maps to the checkbox state: DBNull or 0 shows unchecked, any
            // other number shows checked.
            if (e.Value is DBNull || Convert.ToInt32(e.Value) == 0)
                e.Value = false;
            else
                e.Value = true;
        }

        /// <summary>
        /// Writes back only 1 or 0, so a stored value such as 5 becomes 1 once the box is saved.
        /// </summary>
        protected override void ParseDataObject(object sender, ConvertEventArgs e)
        {
            if ((bool)e.Value)
                e.Value = 1;
            else
                e.Value = 0;
        }

        /// <summary>
        /// Notifies the field that a value has been changed so it can 
        /// trigger the keyup event for onchange validation.
        /// </summary>
        private void ckFieldValue_CheckedChanged(object sender, EventArgs e)
        {
            // Pushes the new state into the bound row at once instead of waiting for validation,
            // which is turned off for this control in the constructor.
            if (ckFieldValue.DataBindings["Checked"] != null)
            {
                this.ckFieldValue.DataBindings["Checked"].WriteValue();
            }
        }

        #region Properties

        /// <summary>
        /// Gets the display member for the data bindings for this field.
        /// </summary>
        /// <value></value>
        [System.ComponentModel.Browsable(false)]
        protected override string DisplayMember
        {
            get { return "Checked"; }
        }

        /// <summary>
        /// Gets the value of this field as an HTML-safe string.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string ValueDisplayString
        {
            get { return this.ckFieldValue.Checked.ToString(); }
        }

        /// <summary>
        /// Gets the raw value of this field, suitable for subsequent YORM entity setting.
        /// </summary>
        /// <remarks>The concrete implementation is expected to know how to return
        /// the value from the bound control as a raw string.</remarks>
        [System.ComponentModel.Browsable(false)]
        public override string ValueAsString
        {
            get
            {
                // Must stay in step with ParseDataObject, which stores the same 1 and 0.
                if (this.ckFieldValue.Checked)
                    return "1";
                return "0";
            }
        }

        #endregion
    }
}
