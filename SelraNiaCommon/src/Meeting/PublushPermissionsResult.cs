/*
 * Outcome of a publish permission check, from BasedOnType as 0 to Allowed as 3.
 */
namespace SelraNia.Common.Meeting
{
    public enum PublushPermissionsResult
    {
        BasedOnType,
        OriginalPublisher,
        Offline,
        Allowed
    }
}
