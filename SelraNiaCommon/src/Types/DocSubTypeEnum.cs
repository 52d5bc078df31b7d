/*
 * Serializable document subtypes; values start at 1, so a default zero matches no member.
 */
namespace SelraNia.Common.Types
{

    [System.Serializable]
    public enum DocSubTypeEnum
    {
        Meeting = 1,
        QuickMeeting = 2
    }
}
