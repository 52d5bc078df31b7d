/*
 * Describes a date filter window and turns it into concrete StartDate and EndDate bounds. Both
 * constructors set Period, Days and DateField and then call RecalcDates. RecalcDates replaces the
 * bounds according to Period, using DateUtilities for calendar periods and today's date for
 * relative ones. End bounds are made inclusive by moving to one second before the following
 * midnight. The properties recompute nothing themselves, so after changing Period, Days or
 * DateField, RecalcDates must be called again.
 */
using System;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Types
{
    /// <summary>
    /// Used for Filtering on Creation Date
    /// </summary>
    public class DateRange
    {
        public PeriodEnum Period { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int Days { get; set; }
        public string DateField { get; set; }
        /// <summary>
        /// Defaults to the last 90 days on CreatedOn: from midnight 90 days before today through
        /// 23:59:59 today.
        /// </summary>
        public DateRange()
        {
            this.Period = PeriodEnum.LastXDays;
            this.Days = 90;
            this.DateField = "CreatedOn";
            this.RecalcDates();
        }
        public DateRange(PeriodEnum period, DateTime? dateStart, DateTime? dateEnd, int days, string dateField)
        {
            this.Period = period;
            this.Days = days;
            if (dateStart != null) this.StartDate = (DateTime)dateStart;
            if (dateEnd != null)
            {
                this.EndDate = (DateTime)dateEnd;
                // Moves the end to 23:59:59 of the given day. For BetweenDates, RecalcDates
                // repeats this from the date part with the same result; every other period
                // overwrites it.
                this.EndDate = this.EndDate.Value.AddDays(1).AddSeconds(-1);
            }
            this.DateField = dateField;
            this.RecalcDates();
        }
        public void RecalcDates()
        {
            switch (this.Period)
            {
                case PeriodEnum.ThisYear:
                    this.StartDate = DateUtilities.GetStartOfCurrentYear();
                    this.EndDate = DateUtilities.GetEndOfCurrentYear();
                    break;
                case PeriodEnum.ThisQuarter:
                    this.StartDate = DateUtilities.GetStartOfCurrentQuarter();
                    this.EndDate = DateUtilities.GetEndOfCurrentQuarter();
                    break;
                case PeriodEnum.ThisMonth:
                    this.StartDate = DateUtilities.GetStartOfCurrentMonth();
                    this.EndDate = DateUtilities.GetEndOfCurrentMonth();
                    break;
                case PeriodEnum.ThisWeek:
                    this.StartDate = DateUtilities.GetStartOfCurrentWeek();
                    this.EndDate = DateUtilities.GetEndOfCurrentWeek();
                    break;
                case PeriodEnum.BetweenDates:
                    // Both dates must already be set; a null StartDate or EndDate makes Value
                    // throw InvalidOperationException.
                    this.StartDate = this.StartDate.Value.Date;
                    this.EndDate = this.EndDate.Value.Date.AddDays(1).AddSeconds(-1);
                    break;
                case PeriodEnum.LastXDays:

                    try
                    {
                        // With Days 90 this is midnight 90 days ago; a negative Days moves the
                        // start into the future.
                        this.StartDate = DateTime.Now.Date.AddDays(this.Days * -1);
                    }
                    catch (ArgumentOutOfRangeException ex)
                    {
                        //If the Days Value brings the min date outside the scope of DateTime, set the start date to the min value.
                        this.StartDate = DateTime.MinValue;
                        Logging.Log.GetLog().Error("LastXDays Value (" + Days + ") too big, settings start date to: " + this.StartDate.ToString(), ex);
                    }
                    this.EndDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
                    break;
                case PeriodEnum.NextXDays:
                    this.StartDate = DateTime.Now.Date;
                    // With Days 7 the window runs from midnight today to 23:59:59 seven days
                    // later, eight calendar days in all.
                    this.EndDate = DateTime.Now.Date.AddDays(this.Days + 1).AddSeconds(-1);
                    break;
                // Unknown periods keep whatever bounds were already set.
                default:
                    break;
            }
            // Runs after every period, so a DateField of None removes both bounds whatever Period
            // chose.
            if (this.DateField == "None")
            {
                this.StartDate = null;
                this.EndDate = null;
            }
        }
    }
}
