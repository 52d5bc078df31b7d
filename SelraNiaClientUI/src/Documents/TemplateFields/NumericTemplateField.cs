using System;
using System.Windows.Forms;
using Janus.Windows.GridEX;

namespace SelraNia.Client.UI.Documents.TemplateFields
{
    /// <summary>
    /// Represents a textbox for numeric entry on a document template.
    /// </summary>
    public class NumericTemplateField : BaseTemplateField
    {
        #region Variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Janus.Windows.GridEX.EditControls.NumericEditBox txtNumericValue;
        #endregion // Variables

        #region ctor
        /// <summary>
        /// Creates an instance of a numeric template field.
        /// </summary>
        /// <param name="dsTemplate">The template represented by this field.</param>
        /// <param name="fieldId">The unique ID of this field (on its containing template).</param>
        public NumericTemplateField(SelraNia.Common.ClientDataSets.CTemplateDataset dsTemplate, long fieldId)
            : base(dsTemplate, fieldId)
        {
            InitializeComponent();
            
            this.DataMember = "FloatValue";
            this.FieldControl = this.txtNumericValue;
            this.txtNumericValue.ValueChanged += new System.EventHandler(this.txtNumericValue_ValueChanged);
            // Lets the control hold DBNull, so an empty box means no value rather than zero.
            this.txtNumericValue.NullBehavior = NumericEditNullBehavior.AllowDBNull;
            this.txtNumericValue.Value = DBNull.Value;
        }
        #endregion // ctor

        #region Methods
        protected override void ParseDataObject(object sender, ConvertEventArgs e)
        {
            if (e.Value == null || e.Value is DBNull)
                e.Value = float.MinValue;
        }

        protected override void FormatDataObject(object sender, ConvertEventArgs e)
        {
            // Only a boxed float equal to float.MinValue counts as empty; the same number held as
            // a double is shown as is.
            if (e.Value is float && Convert.ToDouble(e.Value) == float.MinValue)
                e.Value = null;

            if (e.Value == null || e.Value is System.DBNull)
                e.Value = DBNull.Value;
        }

        /// <summary>
        /// Notifies the field that a value has been changed so it can 
        /// trigger the keyup event for onchange validation.
        /// </summary>
        private void txtNumericValue_ValueChanged(object sender, EventArgs e)
        {
            // Writes on every change rather than on validation, so the row always holds the
            // current number.
            this.WriteValue();
        }

        private void WriteValue()
        {
            // Calls WriteValue on binding 0 once for each binding, so only the first binding is
            // written.
            for (int i = 0; i < this.txtNumericValue.DataBindings.Count; i++)
            {
                this.txtNumericValue.DataBindings[0].WriteValue();
            }
        }

        #region IDisposable Members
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
        #endregion // IDisposable Members

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumericTemplateField));
            this.txtNumericValue = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.SuspendLayout();
            // 
            // txtNumericValue
            // 
            this.txtNumericValue.AccessibleDescription = null;
            this.txtNumericValue.AccessibleName = null;
            resources.ApplyResources(this.txtNumericValue, "txtNumericValue");
            this.txtNumericValue.BackgroundImage = null;
            this.txtNumericValue.Image = null;
            this.txtNumericValue.Name = "txtNumericValue";
            this.txtNumericValue.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtNumericValue.Value = 0;
            this.txtNumericValue.ValueType = Janus.Windows.GridEX.NumericEditValueType.Double;
            // 
            // DummyControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.txtNumericValue);
            this.Name = "NumericTemplateField";
            this.ResumeLayout(false);
        }
        #endregion // Component Designer generated code
        #endregion // Methods

        #region Properties

        /// <summary>
        /// Gets the display member for the data bindings for this field.
        /// </summary>
        /// <value></value>
        [System.ComponentModel.Browsable(false)]
        protected override string DisplayMember
        {
            get { return "Value"; }
        }

        /// <summary>
        /// Gets the value of this field as an HTML-safe string.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string ValueDisplayString
        {
            // DBNull.ToString gives an empty string, so an empty box shows as "".
            get { return this.txtNumericValue.Value.ToString(); }
        }

        /// <summary>
        /// Gets the raw value of this field, suitable for subsequent YORM entity setting.
        /// </summary>
        /// <remarks>The concrete implementation is expected to know how to return
        /// the value from the bound control as a raw string.</remarks>
        [System.ComponentModel.Browsable(false)]
        public override string ValueAsString
        {
            get { return this.ValueDisplayString; }
        }

        #endregion
    }
}
