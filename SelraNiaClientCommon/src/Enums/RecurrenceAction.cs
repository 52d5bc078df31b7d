/*
 * Distinguishes creating a new recurrence from updating an existing one.
 */
namespace SelraNia.Client.Common.Enums
{
    public enum RecurrenceAction
    {
        New,
        Update
    }
}
