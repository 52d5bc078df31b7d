/*
 * Base control for one document template field. It holds the field's identity and flags, read from
 * a template dataset, and binds a child control (FieldControl) to one column of a data row.
 * Setting DataSource clears the child's bindings. It then binds only when DataMember and
 * DisplayMember are both non-empty and the source is non-null, linking DisplayMember of the child
 * to DataMember of the source and hooking the Format and Parse handlers. Derived fields supply the
 * child control, the DisplayMember and the value strings. FieldControl must be assigned before
 * DataSource, ClearBinding or RefreshData are used.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.UI.Documents.TemplateFields
{
    public class BaseTemplateField : BaseUserControl
    {

        #region FIELDS
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected string m_dataMember;
        protected object m_dataSource;
        /// <summary>
        /// Child control that carries the data binding; derived classes assign it through
        /// FieldControl.
        /// </summary>
        private Control m_fieldControl;
        protected long m_fieldID;
        protected string m_fieldName;
        protected string m_fieldDescription;
        protected bool m_isEnabled;
        protected bool m_isMandatory;
        protected long m_templateId;

        #endregion

        #region PROPERTIES

        public long FieldID
        {
            get
            {
                return m_fieldID;
            }
            set
            {
                m_fieldID = value;
            }
        }

        public string FieldName
        {
            [DebuggerStepThrough]
            get { return m_fieldName; }
            set
            {
                m_fieldName = value;
            }
        }

        public string FieldDescription
        {
            [DebuggerStepThrough]
            get { return m_fieldDescription; }
            set
            {
                m_fieldDescription = value;
            }
        }

        public long TemplateId
        {
            get
            {
                return m_templateId;
            }
            set
            {
                m_templateId = value;
            }
        }

        public virtual bool IsMandatory
        {
            get
            {
                return m_isMandatory;
            }
            set
            {
                m_isMandatory = value;
            }
        }

        public virtual bool IsEnabled
        {
            set { m_isEnabled = value; }
            get { return m_isEnabled; }
        }

        /// <summary>
        /// True when the DataMember column of the bound row is not DBNull. DataSource must be a
        /// DataRow: any other type throws on the cast, and null throws as well.
        /// </summary>
        public bool HasValue
        {
            get { return !((DataRow)this.m_dataSource).IsNull(DataMember); }
        }

        public string DataMember
        {
            [DebuggerStepThrough]
            get { return m_dataMember; }
            set { m_dataMember = value; }
        }

        public virtual object DataSource
        {
            [DebuggerStepThrough]
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                // FieldControl is dereferenced here, so it must already be assigned. Clearing
                // first keeps a second assignment from stacking another binding on the same
                // property.
                this.FieldControl.DataBindings.Clear();
                // The base DisplayMember is always empty, so this class never binds on its own; a
                // derived class must override DisplayMember for a binding to be made.
                if (DataMember != string.Empty && value != null && DisplayMember != string.Empty)
                {
                    // formattingEnabled is true, so the Format and Parse events below are raised
                    // on each transfer between row and control.
                    this.FieldControl.DataBindings.Add(DisplayMember, DataSource, DataMember, true);
                    // Index 0 is the binding just added, since the collection was cleared above.
                    this.FieldControl.DataBindings[0].Format += new ConvertEventHandler(FormatDataObject);
                    this.FieldControl.DataBindings[0].Parse += new ConvertEventHandler(ParseDataObject);
                }
            }
        }

        public virtual string ValueDisplayString
        {
            [DebuggerStepThrough]
            get { return string.Empty; }
        }

        public virtual string ValueAsString
        {
            [DebuggerStepThrough]
            get { return string.Empty; }
        }


        private void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
        }

        protected Control FieldControl
        {
            [DebuggerStepThrough]
            get { return m_fieldControl; }
            set { m_fieldControl = value; }
        }

        protected virtual string DisplayMember
        {
            [DebuggerStepThrough]
            get { return string.Empty; }
            set { }
        }

        #endregion

        #region CTOR

        public BaseTemplateField()
        {
            InitializeComponent();
        }
        public BaseTemplateField(CTemplateDataset dsTemplate, long fieldId)
        {
            InitializeComponent();

            // The field row must exist: FindByFieldID yields null for an unknown id, and reading
            // Name from it would then throw. The Template table must also hold at least one row
            // for the next line.
            CTemplateDataset.FieldsRow currFieldRow = dsTemplate.Fields.FindByFieldID(fieldId);
            
            this.TemplateId = dsTemplate.Template[0].TemplateID;
            this.FieldID = fieldId;
            this.FieldName = currFieldRow.Name;
            // The field is set directly, so an overridden IsMandatory setter is not run from the
            // base constructor.
            this.m_isMandatory = currFieldRow.Required;
        }

        #endregion

        #region clean up any resources

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.SuspendLayout();
            // 
            // BaseTemplateField
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.Name = "BaseTemplateField";
            this.Size = new System.Drawing.Size(193, 21);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region OVERRIDDEN

        /// <summary>
        /// Hook for converting the control's value back to the column type; the base leaves e.Value
        /// unchanged.
        /// </summary>
        protected virtual void ParseDataObject(object sender, ConvertEventArgs e)
        {
        }

        protected virtual void FormatDataObject(object sender, ConvertEventArgs e)
        {
            // When the control property is an int, a DBNull column value becomes -1 so the
            // conversion does not fail; values for other target types pass through unchanged.
            if (e.DesiredType == typeof(int) && e.Value == System.DBNull.Value)
                e.Value = -1;
        }

        public override void ClearBinding()
        {
            base.ClearBinding();
            
            // The base bindings are cleared first, then the child control's, so the field stops
            // writing to its row once it is taken off a panel.
            this.FieldControl.DataBindings.Clear();
        }

        public void RefreshData()
        {
            // Re-reads each binding's value from the data source into the child control, for
            // example after the row was changed elsewhere.
            foreach (Binding binding in this.m_fieldControl.DataBindings)
            {
                binding.ReadValue();
            }
        }


        #endregion
    }
}
