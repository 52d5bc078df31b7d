/*
 * Client kinds as bit flags, so Outlook and Browser together give 3.
 */
namespace SelraNia.Common.Types
{
    [System.Flags]
    public enum ClientType
    {
        Outlook = 1,
        Browser = 2
    }
}
