/*
 * Binds a document's date field to a date-only calendar combo, storing the chosen date in the
 * row's DateValue column. A shared null-date sentinel stands for "no value": FormatDataObject
 * turns it into null for display, while ParseDataObject and the none button write it back into the
 * bound CustomFieldsRow. EqualsNullDate decides a match by calendar day alone. The IsMandatory
 * setter decides whether a none button is offered, so the constructor reapplies the base flag
 * after the control exists.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.UI.CommonControls;

namespace SelraNia.Client.UI.Documents.TemplateFields
{
    public class DateTimeTemplateField : BaseTemplateField
    {
        #region Fields

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private ABDateOnlyCalendarCombo dtpFieldValue;
        #endregion // Fields

        #region ctor
        /// <summary>
        /// Constructor needed by Designer
        /// </summary>
        public DateTimeTemplateField()
        {
            // Designer path: starts the control empty, with the sentinel date as its value.
            InitializeComponent();
            dtpFieldValue.Text = "";
            dtpFieldValue.Value = SelraNia.Common.Entities.Entity.NULL_DATE;
        }

        /// <summary>
        /// Creates an instance of a date and time template field.
        /// </summary>
        /// <param name="dsTemplate">The template represented by this field.</param>
        /// <param name="fieldId">The unique ID of this field (on its containing template).</param>
        public DateTimeTemplateField(SelraNia.Common.ClientDataSets.CTemplateDataset dsTemplate, long fieldId)
            : base(dsTemplate, fieldId)
        {
            InitializeComponent();
            
            DataMember = "DateValue";
            this.FieldControl = dtpFieldValue;
            // Reassigns the base flag through the overriding setter. That setter needs
            // dtpFieldValue, created by InitializeComponent above, so an optional field gets its
            // none button.
            this.IsMandatory = this.m_isMandatory;
        }
        #endregion // ctor

        #region Methods
        #region private
        /// <summary>
        /// Clears the field by writing the sentinel straight into the bound row. This assumes
        /// DataSource is a CustomFieldsRow.
        /// </summary>
        private void NoneButtonClicked(object sender, EventArgs e)
        {
            (this.DataSource as SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow).DateValue =
                SelraNia.Common.Entities.Entity.NULL_DATE;
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateTimeTemplateField));
            this.dtpFieldValue = new ABDateOnlyCalendarCombo();
            this.SuspendLayout();
            // 
            // dtpFieldValue
            // 
            this.dtpFieldValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtpFieldValue.Location = new System.Drawing.Point(0, 0);
            this.dtpFieldValue.Name = "dtpFieldValue";
            this.dtpFieldValue.Size = new System.Drawing.Size(193, 20);
            this.dtpFieldValue.TabIndex = 1;
            this.dtpFieldValue.ShowTodayButton = false;
            this.dtpFieldValue.NullValue = default(System.DateTime);
            resources.ApplyResources(this.dtpFieldValue, "dtpFieldValue");
            // 
            // DummyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.Controls.Add(this.dtpFieldValue);
            this.Name = "DateTimeTemplateField";
            this.ResumeLayout(false);
        }
        #endregion // Component Designer generated code
        #endregion // #region private

        #region protected
        protected override void ParseDataObject(object sender, ConvertEventArgs e)
        {
            // The null and DBNull checks run before the cast, so the cast is reached only for a
            // real value. On a match the row gets the sentinel directly, and e.Value is left as it
            // is.
            if (e.Value == null || e.Value is DBNull || EqualsNullDate((DateTime)e.Value))
                (this.DataSource as SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow).DateValue =
                    SelraNia.Common.Entities.Entity.NULL_DATE;
        }

        protected override void FormatDataObject(object sender, ConvertEventArgs e)
        {
            // Null is handed to the control, so a stored sentinel shows as an empty date.
            if (EqualsNullDate((DateTime)e.Value))
                e.Value = null;
        }
        #endregion // #region protected

        #region Helpers
        private bool EqualsNullDate(DateTime original)
        {
            DateTime nullDate = SelraNia.Common.Entities.Entity.NULL_DATE;
            // Time of day is ignored, so the sentinel's date at any hour counts as null.
            return original.Year == nullDate.Year && original.Month == nullDate.Month && original.Day == 
                nullDate.Day;
        }
        #endregion // #region Helpers
        #endregion // Methods
        
        #region Properties
        [System.ComponentModel.Browsable(false)]
        protected override string DisplayMember { get { return "BindableValue"; } }

        [System.ComponentModel.Browsable(false)]
        public override string ValueDisplayString { get { return dtpFieldValue.Text; } }

        /// <summary>
        /// Uses DateTime.ToString, so the text follows the current culture's format.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string ValueAsString { get { return dtpFieldValue.Value.ToString(); } }

        [System.ComponentModel.Browsable(false)]
        public override bool IsMandatory
        {
            // Backed by the base class's field, so reads and writes stay in step with
            // BaseTemplateField.
            get { return base.m_isMandatory; }
            set
            {
                base.m_isMandatory = value;
                if (!value)
                {
                    // Only optional fields get a none button, and its click clears the value
                    // through NoneButtonClicked.
                    dtpFieldValue.ShowNullButton = true;
                    dtpFieldValue.NoneButtonClick += new System.EventHandler(this.NoneButtonClicked);
                }
                // Set on every call, whether the field is mandatory or not.
                dtpFieldValue.IsNullDate = true;
            }
        } // IsMandatory
        #endregion //Properties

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
    }
}
