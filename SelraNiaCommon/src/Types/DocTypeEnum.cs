/*
 * Names each kind of document with an explicit integer from 0 to 18, so every kind maps to a fixed
 * number.
 */
namespace SelraNia.Common.Types
{

    /// <summary>
    /// Because each value is written out, adding members elsewhere does not shift existing numbers.
    /// </summary>
    [System.Serializable]
    public enum DocTypeEnum
    {
        /// <summary>
        /// None is 0 and the default; Multi is 4.
        /// </summary>
        None = 0,
        Task = 1,
        Meeting  = 2,
        Decision = 3,
        Multi = 4,
        Action = 5,
        ActionMail = 6,
        Any = 7,
        Correspondence = 8,
        Document = 9,
        Email = 10,
        Keyword = 11,
        MeetingHistory = 12,
        MeetingScheduleMaster = 13,
        Nomenclature = 14,
        OfficeDoc = 15,
        Draft = 16,
        FormDocType = 17,
        CustomAction = 18
    }
}
