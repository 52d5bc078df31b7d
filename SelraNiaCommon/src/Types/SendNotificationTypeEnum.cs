/*
 * Notification channel: on-screen is 0 and email is 1, so the default is screen.
 */
namespace SelraNia.Common.Types
{
    public enum SendNotificationTypeEnum
    {
        ScreenNotification = 0,
        EmailNotification = 1
    }
}
