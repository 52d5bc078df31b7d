/*
 * Notification field kind: user field is 0 and link field is 1, so the default is user.
 */
namespace SelraNia.Common.Types
{
    public enum SendNotificationFieldTypeEnum
    {
        UserField = 0,
        LinkField = 1
    }
}
