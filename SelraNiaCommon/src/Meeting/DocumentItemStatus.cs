/*
 * Change state of a document item: unchanged, dirty or deleted.
 */
namespace SelraNia.Common.Meeting
{
    public enum DocumentItemStatus
    {
        Unchanged,
        Dirty,
        Deleted
    }
}
