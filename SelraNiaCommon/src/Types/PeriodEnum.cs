namespace SelraNia.Common.Types
{

    /// <summary>
    /// Enum for Simple Adavance search Period combo box values
    /// </summary>
    public enum PeriodEnum
    {
        /// <summary>
        /// Values 0 to 6; LastXDays, NextXDays and BetweenDates need extra inputs.
        /// </summary>
        ThisYear = 0,
        ThisQuarter = 1,
        ThisMonth = 2,
        ThisWeek = 3,
        LastXDays = 4,
        NextXDays = 5,
        BetweenDates = 6
    }
}
