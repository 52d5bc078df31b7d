/*
 * Mail format choice; NONE is 0, so a default value means no format.
 */
namespace SelraNia.Common.Types
{
    public enum MailFormatEnum
    {
        NONE = 0,
        HTML = 1,
        ATTACHMENT = 2
    }
}
