/*
 * Mailing scope, implicitly numbered: nobody 0, requested 1, everyone 2.
 */
namespace SelraNia.Common.Types
{
    public enum SendMailEnum
    {
        NOBODY,
        REQUESTED,
        EVERYONE
    }
}
