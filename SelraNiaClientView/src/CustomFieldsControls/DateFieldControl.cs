/*
 * A date-only editor bound to a property of the document's primary row, chosen by the DataMember
 * string: "StartDate" or "BindableDueDateValue". DataBind copies the current value into the
 * calendar and then subscribes to its changes. Edits are written back as the date part only. For
 * any other DataMember the calendar is not loaded and edits are not stored.
 */
using System;
using System.ComponentModel;
using System.Data;
using Janus.Windows.GridEX;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.View.CustomFieldsControls
{
    public class DateFieldControl :BaseDateTypeFieldControl
    {
        private System.ComponentModel.IContainer components;

        #region Properties

        [Localizable(false), Browsable(true), System.Diagnostics.DebuggerNonUserCode()]
        public string DataMember { get; set; }

        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        /// <summary>
        /// The time part is dropped so that a minimum set from a date with a late hour does not
        /// exclude that day itself.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Takes date only because hour of the day might affect the date")]
        public virtual System.DateTime MinDate
        {
            get { return this.calendarCombo1.MinDate; }
            set { this.calendarCombo1.MinDate = value.Date; }
        }

        /// <summary>
        /// Returns Entity.NULL_DATE when the document has no due date.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual System.DateTime BindableValue
        {
            get
            {
                if (this.DataSet.PrimaryDoc.BindableDueDateValue.HasValue)
                {
                    return this.DataSet.PrimaryDoc.BindableDueDateValue.Value;
                }
                return Entity.NULL_DATE;
            }
            set
            {
                this.DataSet.PrimaryDoc.BindableDueDateValue = value;
            }
        }

        #endregion Properties
        #region Constructor
        public DateFieldControl()
        {
            InitializeComponent();
            SetDateFormat();
        }
        #endregion Constructor

        /// <summary>
        /// For the due date, the calendar shows the stored due date or today when none is set. Its
        /// minimum is then tied to the start date.
        /// </summary>
        public override void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            this.DataBindPartial(userID, data, template);
            if (this.DataMember == "StartDate")
            {
                this.calendarCombo1.Value = this.DataSet.PrimaryDoc.StartDate.Date;
            }
            else if (this.DataMember == "BindableDueDateValue")
            {
                if (this.DataSet.PrimaryDoc.BindableDueDateValue.HasValue)
                {
                    this.calendarCombo1.Value = this.DataSet.PrimaryDoc.DueDate.Date;
                }
                else
                {
                    this.calendarCombo1.Value = System.DateTime.Today;
                }
                this.MinDate = this.DataSet.PrimaryDoc.StartDate;
            }

            // Attached after the initial value is set, so loading is not written back. Each
            // DataBind adds another subscription until UndoDataBind removes it.
            this.calendarCombo1.ValueChanged += new EventHandler(calendarCombo1_ValueChanged);
        }

        /// <summary>
        /// Only the date part is stored, so any time of day chosen is discarded.
        /// </summary>
        private void calendarCombo1_ValueChanged(object sender, EventArgs e)
        {
            if (this.DataMember == "StartDate")
            {
                this.DataSet.PrimaryDoc.StartDate = this.calendarCombo1.Value.Date;
                return;
            }
            else if (this.DataMember == "BindableDueDateValue")
            {
                this.DataSet.PrimaryDoc.BindableDueDateValue = this.calendarCombo1.Value.Date;
                return;
            }
            
        }

        /// <summary>
        /// Releases the subscription made in DataBind.
        /// </summary>
        public void UndoDataBind()
        {
            this.calendarCombo1.ValueChanged -= new EventHandler(calendarCombo1_ValueChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateFieldControl));
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            // 
            // calendarCombo1
            // 
            this.calendarCombo1.DropDownCalendar.FirstDayOfWeek = ((Janus.Windows.CalendarCombo.CalendarDayOfWeek)(resources.GetObject("calendarCombo1.DropDownCalendar.FirstDayOfWeek")));
            this.calendarCombo1.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2010;
            this.calendarCombo1.MinDate = new System.DateTime(1953, 1, 1, 0, 0, 0, 0);
            this.calendarCombo1.MinimumSize = new System.Drawing.Size(90, 0);
            resources.ApplyResources(this.calendarCombo1, "calendarCombo1");
            this.calendarCombo1.Value = new System.DateTime(1953, 1, 1, 0, 0, 0, 0);
            // 
            // DateFieldControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DateFieldControl";
            this.Value = new System.DateTime(1953, 1, 1, 0, 0, 0, 0);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
