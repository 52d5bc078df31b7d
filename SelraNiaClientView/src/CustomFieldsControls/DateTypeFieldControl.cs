/*
 * Shows one date custom field in a calendar combo and keeps it in step with the field's row.
 * DataBind binds the combo's BindableValue to the row's BindableDateValue. It adds Parse and
 * Format handlers that store Entity.NULL_DATE for an empty value and blank the combo's text, and
 * UndoDataBind clears that binding. After binding, each change in the combo is copied into the
 * row's DateValue and FieldDisplayString. UpdateValues pushes an outside value into both the row
 * and the combo.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Common.Entities;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Process.Proxy;
using System.ComponentModel;

namespace SelraNia.Client.View.CustomFieldsControls
{
    public class DateTypeFieldControl : BaseDateTypeFieldControl, ICDocBindable, Iinfluencable
    {
        #region Members
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Only a false value changes the combo: it gets a None button, its handler and a null
        /// date. A true value just stores the flag, so a None button shown earlier stays visible.
        /// </summary>
        [Description("Need to enable 'None' button")]
        [Browsable(false)]
        public override bool IsMandatory
        {
            get { return m_Mandatory; }
            set
            {
                m_Mandatory = value;
                if (!value)
                {
                    calendarCombo1.ShowNullButton = true;
                    calendarCombo1.NoneButtonClick += new EventHandler(calendarCombo1_NoneButtonClick);
                    calendarCombo1.IsNullDate = true;
                }
            }
        }

        public DateTypeFieldControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            SetDateFormat();
        }

        public override void DataBind(long userID, SelraNia.Common.ClientDataSets.CDocDataSet data, SelraNia.Common.ClientDataSets.CTemplateDataset template)
        {
            base.DataBind(userID, data, template);
            // Formatting is enabled so the Parse and Format events below are raised.
            // DataBindings[0] is this binding only while the collection was empty before the Add,
            // which UndoDataBind keeps true by clearing it.
            this.calendarCombo1.DataBindings.Add("BindableValue", CustomFieldRow, "BindableDateValue", true);
            this.calendarCombo1.DataBindings[0].Parse += new ConvertEventHandler(DateTemplateFieldControl_Parse);
            this.calendarCombo1.DataBindings[0].Format += new ConvertEventHandler(DateTemplateFieldControl_Format);
            this.janusSuperTip1.SetSuperTip(this.calendarCombo1, settings);
            this.janusSuperTip1.SetSuperTip(this.label1, settings);
            label1.Text = CustomFieldRow == null ? label1.Text : CustomFieldRow.FieldName + " :";
            // UndoDataBind removes this handler, so pairing each DataBind with an UndoDataBind
            // keeps a single subscription.
            calendarCombo1.ValueChanged += new EventHandler(calendarComboBox_ValuesChanged);
            SetDefaultControlSize(label1);
        }

        public void UndoDataBind()
        {
            this.calendarCombo1.DataBindings.Clear();
            calendarCombo1.ValueChanged -= new EventHandler(calendarComboBox_ValuesChanged);
        }

        protected void ParseDataObject(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            // Only the empty case is handled here: the row gets Entity.NULL_DATE directly, while a
            // real date stays in e.Value for the binding to store.
            if ((e.Value == null) || (e.Value is DBNull) || Entity.IsNullDate((DateTime)e.Value))
            {
                this.CustomFieldRow.DateValue = Entity.NULL_DATE;
            }
        }

        /// <summary>
        /// e is CustomField.DateValue - might be null if the column is empty, calendar text empty for not displayi
        /// </summary>
        [Description("  e is CustomField.DateValue - might be null if the column is empty, calendar text empty for not displayi")]
        protected void FormatDataObject(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            if ((e.Value == null) || (e.Value is DBNull) || Entity.IsNullDate((DateTime)e.Value))
            {
                // Only the displayed text is blanked; the row value is left as it is.
                this.calendarCombo1.Text = "";
            }
        }
        protected override void DefaultClick_Click(object sender, System.EventArgs e)
        {
            // Stays 0 when there is no data set or primary document, so the default is then stored
            // under template 0. The combo's current value is written to local storage under a key
            // built from field, template and user.
            long templateId = 0;
            if (this.CustomFieldRow != null)
            {
                if ((DataSet != null) && (DataSet.PrimaryDoc != null))
                {
                    templateId = DataSet.PrimaryDoc.CustomTemplateID;
                }

                ClientProxy.Instance.LocalStorageAPI.Write(CustomCommandsHelper.GetPersonalDefaultValueKey(CustomFieldRow.FieldID, templateId, this.UserId), calendarCombo1.Value);
            }
        }
        public void UpdateValues(long userID, System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>> fieldsValues)
        {
            if (fieldsValues.ContainsKey(FieldId) && fieldsValues[FieldId] != null && fieldsValues[FieldId].Count > 0)
            {
                DateTime res;
                // When parsing fails, nothing is written to the row or the combo.
                if (!DateTime.TryParse(fieldsValues[FieldId][0].Value, out res))
                    return;
                // Only the first value listed for this field is used. The row, its display string
                // and both Value and BindableValue of the combo are set, so the display and the
                // binding agree.
                this.CustomFieldRow.DateValue = res;
                CustomFieldRow.FieldDisplayString = res.ToString();
                this.calendarCombo1.Value = res;

                this.calendarCombo1.BindableValue = res;

            }
        }
        #endregion Methods

        private void DateTemplateFieldControl_Format(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            FormatDataObject(sender, e);
        }

        private void DateTemplateFieldControl_Parse(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            ParseDataObject(sender, e);

        }

        private void calendarCombo1_NoneButtonClick(object sender, EventArgs e)
        {
            this.CustomFieldRow.DateValue = Entity.NULL_DATE;
        }
        private void calendarComboBox_ValuesChanged(object sender, EventArgs e)
        {
            //bug_7753 - a fix to keep time when changing the date
            if (calendarCombo1.Value.Hour == 0 && calendarCombo1.Value.Minute == 0)
            {
                calendarCombo1.Value = calendarCombo1.Value.AddHours(12);
            }
            
            this.CustomFieldRow.DateValue = calendarCombo1.Value;
            CustomFieldRow.FieldDisplayString = calendarCombo1.Value.ToString();
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            // 
            // DateTypeFieldControl
            //
            this.SuspendLayout();
            this.calendarCombo1.DropDownCalendar.FirstDayOfWeek = Janus.Windows.CalendarCombo.CalendarDayOfWeek.Sunday;
            this.calendarCombo1.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2007;
            this.calendarCombo1.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.calendarCombo1.Size = new System.Drawing.Size(101, 20);
            this.calendarCombo1.Value = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DateTypeFieldControl";
            this.Size = new System.Drawing.Size(161, 42);
            this.Value = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ResumeLayout(false);

        }
        #endregion InitializeComponent

        #endregion Component Designer generated code

    }
}
