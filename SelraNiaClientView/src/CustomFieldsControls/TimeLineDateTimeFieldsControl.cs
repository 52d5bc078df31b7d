/*
 * Keeps a start date, a due date and a duration consistent, counting the duration in hours when
 * useDateTime is set and in days otherwise. DataBind picks the unit, binds the three child
 * controls, derives the duration and records the due-date baseline. It then wires the change
 * handlers and hides any fields named by the document rules; the handlers are wired last so the
 * initial binding does not trigger them. A change to any one control recomputes the others under
 * the suspendEvents guard, and due-date moves are reported through DueDateChanged as a signed
 * change relative to oldDueDate.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.Utils;
using Janus.Windows.UI.Dock;
using SelraNia.Client.Common.View;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;





#endregion

namespace SelraNia.Client.View.CustomFieldsControls
{
    public class TimeLineDateTimeFieldsControl : BaseControl, ICDocBindable, Iinfluencable
    {

        #region events
        /// <summary>
        /// Raised at the end of SetConfiguration, after the control may have disabled itself.
        /// </summary>
        public event EventHandler PanelEnable;

        public event EventHandler<DueDateChangedEventArgs> DueDateChanged;
        #endregion events


        #region Datastructures
        /// <summary>
        /// Set by DataBind. UpdateValues and ApplyRules read it, so DataBind must run before
        /// either.
        /// </summary>
        CDocDataSet data;
        #endregion Datastructures


        #region private fiels
        private int prevDuration;
        /// <summary>
        /// Guards against re-entry. Setting a child value inside a handler raises that child's
        /// change event, which would otherwise start another handler and another recompute.
        /// </summary>
        private bool suspendEvents;
        private bool useDateTime;
        /// <summary>
        /// The due date last reported. The next report carries the difference from it, and each
        /// reporting path updates it.
        /// </summary>
        DateTime oldDueDate;
        #endregion

        #region Iinfluencable Members

        /// <summary>
        /// Reads only entries under key -1, acts only on a "startdate" key in any case, and only
        /// for a draft or when the user owns the items. The duration is read before the start
        /// moves, so the span is kept: with duration 3 in day mode, the due date lands three days
        /// after the new start.
        /// </summary>
        public void UpdateValues(long userID, Dictionary<long, List<KeyValuePair<string, string>>> fieldsValues)
        {
            if (fieldsValues.ContainsKey(-1))
            {
                if (fieldsValues[-1] != null && fieldsValues[-1].Count > 0)
                {
                    foreach (KeyValuePair<string, string> keyValue in fieldsValues[-1])
                    {
                        if (keyValue.Key.ToLower() == "startdate")
                        {
                            if (data.IsDraft || data.IsItemsOwner(userID))
                            {
                                DateTime newStartDate;
                                if (DateTime.TryParse(keyValue.Value, out newStartDate))
                                {
                                    if (durationField != null)
                                    {
                                        int duration = durationField.Value;
                                        this.startDateField.Value = newStartDate;
                                        this.dueDateField.Value = useDateTime ? newStartDate.AddHours(duration) : newStartDate.AddDays(duration);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Class region

            public TimeLineDateTimeFieldsControl(bool showDates)
        {
            this.InitializeComponent();
            durationField.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;

            // Without dates, the duration control takes the start date's slot and the control
            // shrinks by the two hidden heights.
            if (!showDates)
            {
                startDateField.Visible = dueDateField.Visible = false;
                durationField.Location = startDateField.Location;
                this.Height -= (startDateField.Height + dueDateField.Height);
                pnl.Height = this.Height;
            }
        }

        #endregion Class region


        #region functions

        void RegisterControlsEvents()
        {
            startDateField.ValueChange += new EventHandler(startDateFieldControl_ValueChange);
            dueDateField.ValueChange += new EventHandler(dueDateFieldControl_ValueChange);
            durationField.ValueChanged += new EventHandler(this.integerUpDownFieldControl1_ValueChanged);
        }

        /// <summary>
        /// If the start passes the due date, the due date is pushed to start plus the current
        /// duration and the change is reported; otherwise the duration absorbs the move. MinDate
        /// then keeps the due date from being picked before the new start.
        /// </summary>
        void OnStartDateValueChange()
        {
            int duration, changeInDuration;
            bool isAdjusted = false;
            DateTime startDate = startDateField.Value;
            DateTime dueDate = dueDateField.Value;

            if (startDate > dueDate)
            {
                dueDate = useDateTime ? startDate.AddHours(durationField.Value) : startDate.AddDays(durationField.Value);
                dueDateField.Value = dueDate;
                isAdjusted = true;
            }

            // Runs before oldDueDate is updated, so the change is measured from the previously
            // reported due date.
            this.CalculateAndUpdateDuration(out duration, out changeInDuration);
            if (isAdjusted)
            {
                oldDueDate = dueDateField.Value;
                this.RaiseDueDateChangedEvent(changeInDuration);
            }

            dueDateField.MinDate = startDate;
        }

        void OnDueDateValueChange()
        {
            int duration, changeInDuration;
            this.CalculateAndUpdateDuration(out duration, out changeInDuration);
            // Updated only after the calculation, which needs the previous value.
            oldDueDate = dueDateField.Value;
            this.RaiseDueDateChangedEvent(changeInDuration);
        }

        /// <summary>
        /// Raised only when there are subscribers and the UIPanel resolved from the parent of this
        /// control's UIPanel is not Closed.
        /// </summary>
        void RaiseDueDateChangedEvent(int changeInDuration)
        {
            if (DueDateChanged != null)
            {
                UIPanel parentUIPanel = this.GetParentUIPanel();

                if (!this.GetParentUIPanel(parentUIPanel.Parent).Closed)
                {
                    DueDateChanged(this, new DueDateChangedEventArgs(changeInDuration));
                }
            }
        }

        /// <summary>
        /// In hour mode, a remainder of exactly 59 minutes rounds up one hour: a difference of 1
        /// day 4 h 59 min gives 24 + 4 + 1 = 29. In day mode the duration is whole days, but the
        /// change is still given in hours, so moving the due date two days later reports 48. A
        /// negative duration is not written to the duration control.
        /// </summary>
        void CalculateAndUpdateDuration(out int o_duration, out int o_changeInDuration)
        {
            DateTime startDate = startDateField.Value;
            DateTime dueDate = dueDateField.Value;
            TimeSpan dateDiff = dueDate.Subtract(startDate);
            TimeSpan changeInDateDiff = dueDate.Subtract(oldDueDate);

            if (useDateTime)
            {
                // Holds the whole hours of the difference, plus one for a 59-minute remainder.
                int minutes = dateDiff.Hours + (dateDiff.Minutes == 59 ? 1 : 0);
                int changeMinutes = changeInDateDiff.Hours + (changeInDateDiff.Minutes == 59 ? 1 : 0);
                o_duration = dateDiff.Days * 24 + minutes;
                o_changeInDuration = changeInDateDiff.Days * 24 + changeMinutes;
            }
            else
            {
                o_duration = dateDiff.Days;
                o_changeInDuration = changeInDateDiff.Days * 24;
            }

            // Just an extra validation for protection
            if (o_duration >= 0)
            {
                durationField.Value = o_duration;
            }
        }

        void OnIntegerUpDownControlValueChange()
        {
            DateTime dueDate = dueDateField.Value;
            DateTime startDate = startDateField.Value;
            DateTime dateTimeToset = Entity.NULL_DATE;
            // The largest duration that still fits before DateTime.MaxValue. A larger value, or an
            // add that overflows, sets the due date to DateTime.MaxValue instead of failing.
            TimeSpan maxDateDiff = DateTime.MaxValue.Subtract(startDate);
            int maxDateTimeDuration = useDateTime ? maxDateDiff.Days * 24 + maxDateDiff.Hours : maxDateDiff.Days;

            if (durationField.Value <= maxDateTimeDuration)
            {
                try
                {
                    dateTimeToset = useDateTime ? startDate.AddHours(durationField.Value) : startDate.AddDays(durationField.Value);
                }
                catch (Exception)
                {
                    dateTimeToset = DateTime.MaxValue;
                }
            }
            else
            {
                dateTimeToset = DateTime.MaxValue;
            }

            dueDateField.Value = dateTimeToset;

            TimeSpan changeInDateDiff = dueDateField.Value.Subtract(oldDueDate);
            oldDueDate = dueDateField.Value;
            // Hour mode reports days*24 + hours and day mode reports days*24, the same hour units
            // CalculateAndUpdateDuration uses.
            int changeInDuration = useDateTime ? changeInDateDiff.Days * 24 + changeInDateDiff.Hours : changeInDateDiff.Days * 24;

            this.RaiseDueDateChangedEvent(changeInDuration);
        }

        /// <summary>
        /// Skipped when either date is DateTime.MinValue. Hour mode truncates TotalHours, while day
        /// mode compares calendar dates only: from 23:00 to 01:00 the next day gives 2 hours or 1
        /// day. No 59-minute rounding is done here.
        /// </summary>
        void CalculateAndSetDuration(DateTime startDate, DateTime dueDate)
        {
            if (dueDate != DateTime.MinValue && startDate != DateTime.MinValue)
            {
                int duration = useDateTime ? (int)(dueDate - startDate).TotalHours : (int)(dueDate.Date - startDate.Date).TotalDays;
                durationField.Value = duration;
            }
        }

        public void StartDateEnable(bool enable)
        {
            startDateField.Enabled = enable;
        }

        #endregion

        #region ICDocBindable Members


        public void DataBind(long userID, CDocDataSet dataSet, CTemplateDataset template)
        {
            this.data = dataSet;

            // With no template, or a template ID of 0 or less, the unit comes from the user's
            // settings; otherwise only a template Duration of 2 selects hours.
            if (template == null || template.Template[0].TemplateID <= 0)
            {
                this.useDateTime = SelraNia.Client.Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(SelraNia.Client.Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.UserAccountId, false).UseDateTime;
            }
            else
            {
                if (template.Template[0].Duration != 2)
                    this.useDateTime = false;
                else
                    this.useDateTime = true;
            }

            startDateField.DataBind(userID, dataSet, template);
            dueDateField.DataBind(userID, dataSet, template);
            durationField.DataBind(userID, dataSet, template);

            // Derived here from the document's stored dates, then again in SetConfiguration from
            // the values the bound controls show.
            this.CalculateAndSetDuration(dataSet.PrimaryDoc.StartDate, dataSet.PrimaryDoc.DueDate);
            this.SetConfiguration();
            RegisterControlsEvents();
            ApplyRules(userID,template);
        }

        void ApplyRules(long userID, CTemplateDataset template)
        {
            // The rule action is "Edit" for a document with DocID above 0 and "Create" otherwise.
            // Field names must match exactly.
            List<string> hiddenFields = SelraNia.Client.Logic.Document.DocumentRuleHelper.Instance.GetHiddenFields(userID, this.data.PrimaryDoc.DocID > 0 ? "Edit" : "Create", this.data, template);
            if (hiddenFields != null && hiddenFields.Count > 0)
            {
                if (hiddenFields.Contains("StartDate"))
                {
                    startDateField.Visible = false;
                }
                if (hiddenFields.Contains("DueDate"))
                {
                     dueDateField.Visible = false;
                }
                if (hiddenFields.Contains("Duration"))
                {
                    durationField.Visible = false;
                }
            }
        }

        public void UndoDataBind()
        {
            // Unbinds the two date controls; durationField keeps its binding.
            startDateField.UndoDataBind();
            dueDateField.UndoDataBind();
        }

        #endregion

        #region private functions

        /// <summary>
        /// Sets the oldDueDate baseline when prevDuration is 0. It disables the whole control when
        /// the bound due date is the null date; through OnEnabledChanged, that also disables the
        /// panel.
        /// </summary>
        void SetConfiguration()
        {
            this.CalculateAndSetDuration(startDateField.Value, dueDateField.Value);
            if (prevDuration == 0)
            {
                oldDueDate = dueDateField.Value;
            }

            if (Entity.IsNullDate(dueDateField.BindableValue))
            {
                this.Enabled = false;
            }

            if (PanelEnable != null)
            {
                PanelEnable(this, EventArgs.Empty);
            }
        }

        #endregion

        #region overridden functions

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Enabling copies the displayed due date back into the bound value and recomputes the
            // duration. Disabling stores the null date. A hidden due date control is left
            // untouched in both cases.
            if (this.Enabled)
            {
                pnl.Enabled = true;
                if (dueDateField.Visible)
                {
                    dueDateField.BindableValue = dueDateField.Value;
                    this.CalculateAndSetDuration(startDateField.Value, dueDateField.Value);
                    return;
                }
            }
            else
            {
                pnl.Enabled = false;
                if (dueDateField.Visible)
                {
                    dueDateField.BindableValue = Entity.NULL_DATE;
                }
            }
        }

        #endregion

        #region Users Functions
        /// <summary>
        /// Changes only the inner panel, so unlike setting Enabled it leaves the bound due date
        /// alone.
        /// </summary>
        public void EnableDisable(bool enable)
        {
            pnl.Enabled = enable;
        }
        #endregion

        #region User Events

        private void startDateFieldControl_ValueChange(object sender, EventArgs e)
        {
            // All three handlers use the same guard: while one recompute runs, the change events
            // it causes are ignored.
            if (suspendEvents)
            {
                return; 
            }

            suspendEvents = true;
            OnStartDateValueChange();
            suspendEvents = false;

        }

        private void dueDateFieldControl_ValueChange(object sender, EventArgs e)
        {
            if (suspendEvents)
            {
                return;
            }

            suspendEvents = true;
            OnDueDateValueChange();
            suspendEvents = false;

        }

        private void integerUpDownFieldControl1_ValueChanged(object sender, EventArgs e)
        {
            if (suspendEvents)
            {
                return;
            }

            suspendEvents = true;
            OnIntegerUpDownControlValueChange();
            suspendEvents = false;
        }

        #endregion

        #region Designer Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The due date control's DataMember is BindableDueDateValue, the start's is StartDate, and
        /// the duration maximum is int.MaxValue.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeLineDateTimeFieldsControl));
            this.durationField = new SelraNia.Client.View.CustomFieldsControls.IntegerUpDownFieldControl();
            this.pnl = new System.Windows.Forms.Panel();
            this.startDateField = new SelraNia.Client.View.CustomFieldsControls.DateTimeFieldControl();
            this.dueDateField = new SelraNia.Client.View.CustomFieldsControls.DateTimeFieldControl();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // durationField
            // 
            resources.ApplyResources(this.durationField, "durationField");
            this.durationField.BackColor = System.Drawing.Color.Transparent;
            this.durationField.Maximum = 2147483647;
            this.durationField.Name = "durationField";
            // 
            // pnl
            // 
            this.pnl.Controls.Add(this.dueDateField);
            this.pnl.Controls.Add(this.startDateField);
            this.pnl.Controls.Add(this.durationField);
            resources.ApplyResources(this.pnl, "pnl");
            this.pnl.Name = "pnl";
            // 
            // startDateField
            // 
            resources.ApplyResources(this.startDateField, "startDateField");
            this.startDateField.CustomFieldRow = null;
            this.startDateField.DataMember = "StartDate";
            this.startDateField.FieldId = ((long)(0));
            this.startDateField.IsMandatory = false;
            this.startDateField.LinkList = ((System.Collections.Generic.List<SelraNia.Client.Common.View.ICustomFieldLink>)(resources.GetObject("startDateField.LinkList")));
            this.startDateField.Name = "startDateField";
            this.startDateField.TemplateDataSet = null;
            this.startDateField.ToolTipText = null;
            this.startDateField.Value = new System.DateTime(1953, 1, 1, 12, 0, 0, 0);
            // 
            // dueDateField
            // 
            resources.ApplyResources(this.dueDateField, "dueDateField");
            this.dueDateField.CustomFieldRow = null;
            this.dueDateField.DataMember = "BindableDueDateValue";
            this.dueDateField.FieldId = ((long)(0));
            this.dueDateField.IsMandatory = false;
            this.dueDateField.LinkList = ((System.Collections.Generic.List<SelraNia.Client.Common.View.ICustomFieldLink>)(resources.GetObject("dueDateField.LinkList")));
            this.dueDateField.Name = "dueDateField";
            this.dueDateField.TemplateDataSet = null;
            this.dueDateField.ToolTipText = null;
            this.dueDateField.Value = new System.DateTime(2015, 2, 25, 12, 0, 0, 0);
            // 
            // TimeLineDateTimeFieldsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(237)))), ((int)(((byte)(253)))));
            this.Controls.Add(this.pnl);
            this.Name = "TimeLineDateTimeFieldsControl";
            this.pnl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private IntegerUpDownFieldControl durationField;
        private System.Windows.Forms.Panel pnl;
        private DateTimeFieldControl startDateField;
        private DateTimeFieldControl dueDateField;


        #endregion


       

    }
}
