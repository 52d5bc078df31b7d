namespace SelraNia.Common.Types
{
    /// <summary>
    /// How a template measures an item's default duration (Template.Duration): in days, in hours,
    /// or with a date and time chosen by the user.
    /// </summary>
    public enum DurationType
    {
        DaysDuration = 1,
        HoursDuration = 2,
        DateTime = 3
    }
}
