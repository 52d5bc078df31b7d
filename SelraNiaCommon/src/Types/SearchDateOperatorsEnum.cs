namespace SelraNia.Common.Types
{
    /// <summary>
    /// Enum for Date Operators in Operator combo box of drop-down Search.
    /// </summary>
    public enum SearchDateOperatorsEnum
    {
        /// <summary>
        /// Starts at 1 and counts up; Following and Previous are the last two.
        /// </summary>
        Today = 1,
        BeforeToday,
        AfterToday,
        EqualsTo,
        Before,
        After,
        Between,
        Yesterday,
        Tomorrow,
        ThisWeek,
        LastWeek,
        NextWeek,
        ThisMonth,
        LastMonth,
        NextMonth,
        ThisQuarter,
        LastQuarter,
        NextQuarter,
        ThisYear,
        LastYear,
        NextYear,
        Following,
        Previous
    }
}
