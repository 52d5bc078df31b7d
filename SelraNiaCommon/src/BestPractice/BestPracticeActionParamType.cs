/*
 * Kinds of parameter a best-practice action takes: text, a type ID or a user ID.
 */
namespace SelraNia.Common.BestPractice
{
    public enum BestPracticeActionParamType
    {
        Text = 1,
        TypeID = 2,
        UserID = 3
    }
}
