/*
 * A named document variable whose value can be set and which can be deleted.
 */
namespace SelraNia.Common.Meeting
{
    public interface IDocumentVariable
    {
        string Name { get; }

        string Value { get; set; }

        void Delete();
    }
}
