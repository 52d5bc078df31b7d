/*
 * Names built-in date fields, kept in the simple search namespace.
 */
namespace SelraNia.Common.ABQL.SimpleSearch
{
    public enum SystemDateFields
    {
        StartDate,
        CreatedOn,
        DueDate,
        OriginalDueDate,
        StatusDate,
        PublishDate,
        DecidedOn,
        EndDate,
    }
}
