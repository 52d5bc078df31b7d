/*
 * Selects one of three default reminder hour settings, numbered 0 to 2.
 */
namespace SelraNia.Common.Types
{
    public enum DefaultReminderType
    {
        ReminderSelfTasksToMeHours,
        ReminderSelfTasksFromMeHours,
        ReminderRecipientHours
    }
}
