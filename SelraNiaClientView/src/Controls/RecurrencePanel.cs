/*
 * Edits a weekly or monthly recurrence kept in the dataset's ExtendedProperties under
 * EntityFormPresenter.RECURRENCE_KEY. DataBind fills the two combo boxes, loads defaults into
 * every control and then overlays the stored recurrence, if any. EndEdit in SaveChanges mode
 * builds a new recurrence from the controls and writes it back under the same key, and IsDirty
 * builds one the same way to compare with the bound value. Validate checks only the controls of
 * the active pattern and end mode. The _data and _recurrence fields are set by DataBind, so
 * EndEdit needs DataBind to have run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Client.Presenters.Forms;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.View.Properties;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.JobScheduler.Recurrences;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using Janus.Windows.CalendarCombo;


namespace SelraNia.Client.View.Controls
{
    public partial class RecurrencePanel : UserControl, ICDocBindable, IEndEditable, IChangeable
    {
        private const int DEFAULT_OCCURRENCE = 1;
        /// <summary>
        /// Prefilled count for the "end after" option; it only takes effect once that option is
        /// chosen.
        /// </summary>
        private const int END_AFTER_OCCURRENCE = 10;
        /// <summary>
        /// Also used to turn a day of the month into a week-of-month ordinal in
        /// loadDefaultMonthPattern.
        /// </summary>
        private const int DAYS_PER_WEEK = 7;
        private CDocDataSet _data;
        /// <summary>
        /// The recurrence found at bind time; it stays null when the dataset has no entry, and then
        /// IsDirty always reports true.
        /// </summary>
        private CRecurrence _recurrence;

        public RecurrencePanel()
        {
            InitializeComponent();
            dtStartDate.ShowTodayButton = dtEndDate.ShowTodayButton = false;
        }

        #region ICDocBindable Members
        public void DataBind(long userID, CDocDataSet data, CTemplateDataset templateDataSet)
        {
            _data = data;

            // The combo boxes must be filled before DataBind(recurrence), because
            // loadDefaultMonthPattern indexes into their Items; with empty lists that indexing
            // throws.
            initializeComboBox();

            // Without a stored recurrence the controls keep their designer values, because
            // loadDefaultValues runs only inside the private overload.
            if (data.ExtendedProperties.Contains(EntityFormPresenter.RECURRENCE_KEY))
            { 
                _recurrence = (CRecurrence)data.ExtendedProperties[EntityFormPresenter.RECURRENCE_KEY];
                DataBind(_recurrence);
            }
        }

        public void EndEdit(EndEditMode mode, bool cancelable)
        {
            if (mode == EndEditMode.SaveChanges)
            {
                // Other modes leave the stored recurrence untouched, so a cancel keeps the bound
                // value.
                _data.ExtendedProperties[EntityFormPresenter.RECURRENCE_KEY] = collectDataFromForm();
            }
        }

        /// <summary>
        /// Each failed check throws, so only the first failing rule is shown to the user and the
        /// method returns false. Values are read through Value.ToString() and int.Parse, because
        /// the boxes hold Int16 values.
        /// </summary>
        public bool Validate()
        {
            try
            {
                if (btnWeekly.Checked)
                {
                    if (int.Parse(tbWeekOccurence.Value.ToString()) <= 0)
                        throw new Exception(Messages.Validations.RecurrenceWeekPositive);
                    if (retriveWeekDays().Count == 0)
                        throw new Exception(Messages.Validations.RecurrenceDaySelection);
                }
                else
                {
                    if (radioMonth1.Checked)
                    {
                        int day = int.Parse(tbMonthDay.Value.ToString());
                        // The day-of-month form accepts 1 to 31 and a month interval of 1 to 12;
                        // the ordinal-weekday form below has no upper bound on its interval.
                        if (day < 1 || day > 31)
                            throw new Exception(Messages.Validations.RecurrenceDayPositive);

                        int month = int.Parse(tbMonthOccur.Value.ToString());
                        if (month < 1 || month > 12)
                            throw new Exception(Messages.Validations.RecurrenceMonthPositive);
                    }
                    else
                    {
                        if (cbDay.SelectedItem == null || cbDay1.SelectedItem == null)
                            throw new Exception(Messages.Validations.RecurrenceInvalidArguments);
                        if (int.Parse(tbMonthOccur1.Value.ToString()) < 1)
                            throw new Exception(Messages.Validations.RecurrenceMonthPositive);
                    }
                }

                if (radioEndAfter.Checked)
                {
                    if (int.Parse(tbEndOccur.Value.ToString()) <= 0)
                        throw new Exception(Messages.Validations.RecurrenceOccurencePositive);
                }
                else if (radioEndBy.Checked &&
                    dtEndDate.Value <= dtStartDate.Value)
                {
                    throw new Exception(Messages.Validations.RecurrenceDueDateInvalid);
                }
                

                return true;
            }
            catch (Exception ex)
            {
                LocalizedMessageBox.Show(ex.Message, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        public void UndoDataBind()
        {

        }

        public void Resolve()
        {

        }

        private void DataBind(CRecurrence recurrence)
        {
            // Defaults go in first so that controls the stored recurrence does not cover, such as
            // the inactive pattern's fields, still hold sensible values.
            loadDefaultValues();

            if (recurrence == null) return ;

            // Any recurrence that is not monthly is handled as weekly.
            if (recurrence is CMonthlyRecurrence)
            {
                CMonthlyRecurrence monthlyRecurrence = recurrence as CMonthlyRecurrence;
                btnMonthly.Checked = panelMonthDetails.Enabled = true;
                btnWeekly.Checked = panelWeekDetails.Enabled = false;

                // A null Weekday marks the "day N of every M months" form; a set Weekday marks the
                // "ordinal weekday" form.
                if (monthlyRecurrence.Weekday == null)
                {
                    radioMonth1.Checked = true;
                    tbMonthDay.Value = monthlyRecurrence.DayNumber;
                    tbMonthOccur.Value = monthlyRecurrence.RepeatEvery;
                }
                else
                {
                    radioMonth2.Checked = true;
                    // The keys in cbDay are 1 to 4, with -1 for last, so DayNumber must hold one
                    // of those to select an item.
                    cbDay.SelectedValue = monthlyRecurrence.DayNumber;
                    // The keys in cbDay1 run from 0 to 6 in DayNames order, starting with Sunday,
                    // which matches the numeric values of DayOfWeek.
                    cbDay1.SelectedValue = (int)monthlyRecurrence.Weekday.Value;
                    tbMonthOccur1.Value = monthlyRecurrence.RepeatEvery;
                }
            }
            else
            {
                CWeeklyRecurrence weeklyRecurrence = recurrence as CWeeklyRecurrence;
                btnMonthly.Checked = panelMonthDetails.Enabled = false;
                btnWeekly.Checked = panelWeekDetails.Enabled = true;
                tbWeekOccurence.Value = weeklyRecurrence.RepeatEvery;
                checkCorrectDay(weeklyRecurrence.Weekdays);
            }

            // The date comes from StartDate and the time of day from StartTime, so any time part
            // stored in StartDate is ignored here.
            dtStartDate.Value = new DateTime(recurrence.StartDate.Year, recurrence.StartDate.Month, recurrence.StartDate.Day,
                recurrence.StartTime.Hours, recurrence.StartTime.Minutes, recurrence.StartTime.Seconds);

            // The end mode is read back in the same order collectDataFromForm encodes it: no end
            // first, then EndDate == MinValue meaning a count, else a date.
            if (recurrence.HasNoEndDate())
                radioNoEnd.Checked = true;
            else if (recurrence.EndDate == DateTime.MinValue)
            {
                radioEndAfter.Checked = true;
                tbEndOccur.Value = recurrence.Occurrences;
            }
            else
            {
                radioEndBy.Checked = true;
                dtEndDate.Value = recurrence.EndDate;
            }
        }

        /// <summary>
        /// Builds a new object on every call and does no checking of its own; it expects Validate
        /// to have passed. In the ordinal branch, an empty combo selection makes the cast null and
        /// the Key access throws.
        /// </summary>
        private CRecurrence collectDataFromForm()
        {
            CRecurrence recurrence;
            if (btnMonthly.Checked)
            {
                recurrence = new CMonthlyRecurrence();
                if (radioMonth1.Checked)
                {
                    ((CMonthlyRecurrence)recurrence).DayNumber = int.Parse(tbMonthDay.Value.ToString());
                    ((CMonthlyRecurrence)recurrence).Weekday = null;
                    ((CRecurrence)(CMonthlyRecurrence)recurrence).RepeatEvery = int.Parse(tbMonthOccur.Value.ToString());
                }
                else
                {
                    ((CMonthlyRecurrence)recurrence).DayNumber = ((RecurrenceListItem)cbDay.SelectedItem).Key;
                    ((CMonthlyRecurrence)recurrence).Weekday = (DayOfWeek?)((RecurrenceListItem)cbDay1.SelectedItem).Key;
                    ((CRecurrence)(CMonthlyRecurrence)recurrence).RepeatEvery = int.Parse(tbMonthOccur1.Value.ToString());
                }
            }
            else
            {
                recurrence = new CWeeklyRecurrence();
                ((CRecurrence)(CWeeklyRecurrence)recurrence).RepeatEvery = int.Parse(tbWeekOccurence.Value.ToString());
                ((CWeeklyRecurrence)recurrence).Weekdays = retriveWeekDays();
            }

            recurrence.StartDate = dtStartDate.Value;
            // Seconds are dropped here, while StartDate keeps the full picker value.
            recurrence.StartTime = new TimeSpan(dtStartDate.Value.Hour, dtStartDate.Value.Minute, 0);
            // Occurrences 0 and EndDate MinValue mark the modes that were not chosen; DataBind
            // relies on these markers when it reads the recurrence back.
            recurrence.Occurrences = radioEndAfter.Checked ? int.Parse(tbEndOccur.Value.ToString()) : 0;
            recurrence.EndDate = radioEndBy.Checked ? dtEndDate.Value : DateTime.MinValue;

            // Enabled is not edited on this panel, so it is carried over from the bound
            // recurrence.
            recurrence.Enabled = _recurrence == null ? recurrence.Enabled : _recurrence.Enabled;

            return recurrence;
        }

        private void initializeComboBox()
        {
            List<RecurrenceListItem> weeks = new List<RecurrenceListItem>();
            weeks.Add(new RecurrenceListItem(1, Properties.Resources.RecurrenceWeekFirst));
            weeks.Add(new RecurrenceListItem(2, Properties.Resources.RecurrenceWeekSecond));
            weeks.Add(new RecurrenceListItem(3, Properties.Resources.RecurrenceWeekThird)); 
            weeks.Add(new RecurrenceListItem(4, Properties.Resources.RecurrenceWeekFourth));
            // -1 stands for the last such weekday of the month.
            weeks.Add(new RecurrenceListItem(-1, Properties.Resources.RecurrenceWeekLast));

            cbDay.DataSource = weeks;

            List<RecurrenceListItem> days = new List<RecurrenceListItem>();
            DateTimeFormatInfo dtFormat = Thread.CurrentThread.CurrentUICulture.DateTimeFormat;
            for (int i = 0; i < DAYS_PER_WEEK; i++)
            {
                // Only the last whitespace-separated word of each culture day name is kept, so a
                // two-word name shows just its second word.
                string[] dayName = dtFormat.DayNames[i].Split();
                days.Add(new RecurrenceListItem(i, dayName[dayName.Length-1]));
            }

            cbDay1.DataSource = days;
        }

        private void checkCorrectDay(List<DayOfWeek> days)
        {
            // All boxes are cleared first, so only the listed days end up checked; a duplicate in
            // the list changes nothing.
            chkSunday.Checked = chkMonday.Checked = chkTuesday.Checked = chkWednesday.Checked =
                chkThursday.Checked = chkFriday.Checked = chkSaturday.Checked = false;

            foreach (DayOfWeek item in days)
            {
                switch (item)
                {
                    case DayOfWeek.Sunday: chkSunday.Checked = true;
                        break;
                    case DayOfWeek.Monday: chkMonday.Checked = true;
                        break;
                    case DayOfWeek.Tuesday: chkTuesday.Checked = true;
                        break;
                    case DayOfWeek.Wednesday: chkWednesday.Checked = true;
                        break;
                    case DayOfWeek.Thursday: chkThursday.Checked = true;
                        break;
                    case DayOfWeek.Friday: chkFriday.Checked = true;
                        break;
                    case DayOfWeek.Saturday: chkSaturday.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Days come back in Sunday-to-Saturday order, whatever order the boxes were ticked in.
        /// </summary>
        private List<DayOfWeek> retriveWeekDays()
        {
            List<DayOfWeek> days = new List<DayOfWeek>();
            if (chkSunday.Checked) days.Add(DayOfWeek.Sunday);
            if (chkMonday.Checked) days.Add(DayOfWeek.Monday);
            if (chkTuesday.Checked) days.Add(DayOfWeek.Tuesday);
            if (chkWednesday.Checked) days.Add(DayOfWeek.Wednesday);
            if (chkThursday.Checked) days.Add(DayOfWeek.Thursday);
            if (chkFriday.Checked) days.Add(DayOfWeek.Friday);
            if (chkSaturday.Checked) days.Add(DayOfWeek.Saturday);

            return days;
        }

        private void loadDefaultWeekPattern()
        {
            DayOfWeek day = DateTime.Now.DayOfWeek;
            btnWeekly.Checked = panelWeekDetails.Enabled = true;
            panelMonthDetails.Enabled = false;
            tbWeekOccurence.Text = DEFAULT_OCCURRENCE.ToString();
            checkCorrectDay(new List<DayOfWeek> { day });
        }

        private void loadDefaultMonthPattern()
        {
            radioMonth1.Checked = true;
            tbMonthDay.Text = DateTime.Now.Day.ToString();
            tbMonthOccur.Text = tbMonthOccur1.Text = DEFAULT_OCCURRENCE.ToString();
            // Ceiling of day/7 gives the week ordinal: day 14 gives 2 and day 15 gives 3. Days 29
            // to 31 give 5, and index 4 then selects the "last" item.
            int days = DateTime.Now.Day % DAYS_PER_WEEK == 0 ? DateTime.Now.Day / DAYS_PER_WEEK : DateTime.Now.Day / DAYS_PER_WEEK + 1;
            cbDay.SelectedItem = cbDay.Items[days-1];
            // Today's DayOfWeek value is used directly as the index into the Sunday-first day
            // list.
            cbDay1.Text = cbDay1.Items[(int)DateTime.Today.DayOfWeek].ToString();
        }

        private void loadDefaultValues()
        {
            // The weekly pattern call leaves btnWeekly checked, so weekly is the default pattern.
            loadDefaultWeekPattern();
            loadDefaultMonthPattern();

            // The start defaults to today at midnight, with "no end" selected and the count box
            // prefilled.
            dtStartDate.Value = DateTime.Today;
            tbEndOccur.Text = END_AFTER_OCCURRENCE.ToString();
            radioNoEnd.Checked = true;
        }
        #endregion

        /// <summary>
        /// btnWeekly and btnMonthly sit in separate panels, so WinForms does not group them; this
        /// handler keeps them mutually exclusive. It acts only when one of them has focus, as on a
        /// user click. The focused button keeps its state and enables its details panel, and the
        /// other is unchecked and disabled.
        /// </summary>
        private void pattern_CheckedChanged(object sender, EventArgs e)
        {
            if (btnWeekly.Focused || btnMonthly.Focused)
            {
                btnWeekly.Checked = panelWeekDetails.Enabled = btnWeekly.Focused ? btnWeekly.Checked : false;
                btnMonthly.Checked = panelMonthDetails.Enabled = btnMonthly.Focused ? btnMonthly.Checked : false;
            }
        }

        /// <summary>
        /// Both month radio buttons share panelMonthDetails, so WinForms already groups them; this
        /// only enables the inputs of the selected form.
        /// </summary>
        private void radioMonth_CheckedChanged(object sender, EventArgs e)
        {
            tbMonthDay.Enabled = tbMonthOccur.Enabled = radioMonth1.Checked;
            cbDay.Enabled = cbDay1.Enabled = tbMonthOccur1.Enabled = radioMonth2.Checked;
        }

        #region IChangeable Members


        public void InitializeDirtyFlag()
        {

        }

        public bool IsDirty
        {
            get
            {
                // The result stays true unless both recurrences are of the same type and compare
                // equal; a null _recurrence fails the type checks.
                var result = true;
                CRecurrence newRecurrence = collectDataFromForm();
                if (((_recurrence is CWeeklyRecurrence && newRecurrence is CWeeklyRecurrence) ||
                    (_recurrence is CMonthlyRecurrence && newRecurrence is CMonthlyRecurrence)))
                {
                    // When the start times match, the bound StartDate's time of day is copied onto
                    // the new StartDate. This way a difference only in that time part, such as the
                    // seconds the form drops, does not count as a change.
                    if (_recurrence != null && _recurrence.StartTime.Equals(newRecurrence.StartTime))
                    {
                        newRecurrence.StartDate = new DateTime(
                            newRecurrence.StartDate.Year,
                            newRecurrence.StartDate.Month,
                            newRecurrence.StartDate.Day,
                            _recurrence.StartDate.Hour,
                            _recurrence.StartDate.Minute,
                            _recurrence.StartDate.Second);
                    }
                    
                    result = !(_recurrence != null && _recurrence.Equals(newRecurrence));
                }

                return result;
            }
        }

        #endregion
    }
}
