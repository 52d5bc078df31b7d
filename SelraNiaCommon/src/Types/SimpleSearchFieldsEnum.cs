/*
 * Text fields for simple search. Explicit resets leave gaps, so 5, 7, 13 and 17 match no member;
 * for example, Meeting_Protocol is 12.
 */
namespace SelraNia.Common.Types
{
    public enum SimpleSearchFieldsEnum
    {
        Decision_Activities = 1,
        Decision_Decided_By,
        Decision_Description,
        Decision_Entity_ID,
        Decision_Subject = 6,
        Meeting_Activities = 8,
        Meeting_Entity_ID,
        Meeting_Minuted_By,
        Meeting_Subject,
        Meeting_Protocol,
        Task_Activities = 14,
        Task_Description,
        Task_Entity_ID,
        Task_Subject = 18
    }
}
