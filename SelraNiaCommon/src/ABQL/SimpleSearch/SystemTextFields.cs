/*
 * Names built-in text fields, including parent subject and description, in the simple search
 * namespace.
 */
namespace SelraNia.Common.ABQL.SimpleSearch
{
    public enum SystemTextFields
    {
        Subject,
        ParentSubject,
        Description,
        ParentDescription,
        Reference,
        Activities,
        DecidedBy,
        Agenda,
        MinutedBy,
        ScratchPad,
    }
}
