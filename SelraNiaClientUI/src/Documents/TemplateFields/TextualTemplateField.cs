using System;
using System.Windows.Forms;
using SelraNia.Client.UI.CommonControls;
using System.ComponentModel;

namespace SelraNia.Client.UI.Documents.TemplateFields
{
    /// <summary>
    /// Represents a textbox for raw text entry on a document template.
    /// </summary>
    public class TextualTemplateField : BaseTemplateField
    {
        #region Variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Protected so that derived fields can reach the text box.
        /// </summary>
        protected ABTextBox txtFieldValue;
        #endregion // Variables

        /// <summary>
        /// Constructor needed by Designer
        /// </summary>
        public TextualTemplateField()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Creates an instance of a textual template field.
        /// </summary>
        /// <param name="dsTemplate">The template represented by this field.</param>
        /// <param name="fieldId">The unique ID of this field (on its containing template).</param>
        public TextualTemplateField(SelraNia.Common.ClientDataSets.CTemplateDataset dsTemplate, long fieldId)
            : base(dsTemplate, fieldId)
        {
            InitializeComponent();

            // Text is stored as is in StringValue, with no conversion either way.
            this.DataMember = "StringValue";
            this.FieldControl = this.txtFieldValue;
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextualTemplateField));
            this.txtFieldValue = new SelraNia.Client.UI.CommonControls.ABTextBox(this.components);
            this.SuspendLayout();
            // 
            // txtFieldValue
            // 
            this.txtFieldValue.AccessibleDescription = null;
            this.txtFieldValue.AccessibleName = null;
            resources.ApplyResources(this.txtFieldValue, "txtFieldValue");
            this.txtFieldValue.BackgroundImage = null;
            this.txtFieldValue.Name = "txtFieldValue";
            // 
            // DummyControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.txtFieldValue);
            this.Name = "TextualTemplateField";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion // Component Designer generated code

        #region Properties

        /// <summary>
        /// Gets the display member for the data bindings for this field.
        /// </summary>
        /// <value></value>
        [System.ComponentModel.Browsable(false)]
        protected override string DisplayMember
        {
            get { return "Text"; }
        }

        /// <summary>
        /// Gets the value of this field as an HTML-safe string.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string ValueDisplayString
        {
            // Returns the text with HTML special characters escaped.
            get { return System.Net.WebUtility.HtmlEncode(this.txtFieldValue.Text); }
        }

        /// <summary>
        /// Gets the raw value of this field, suitable for subsequent YORM entity setting.
        /// </summary>
        /// <remarks>The concrete implementation is expected to know how to return
        /// the value from the bound control as a raw string.</remarks>
        [System.ComponentModel.Browsable(false)]
        public override string ValueAsString
        {
            // The stored form is the raw text, without display escaping.
            get { return this.txtFieldValue.Text; }
        }

        #endregion
    }
}
