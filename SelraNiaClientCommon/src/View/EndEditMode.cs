/*
 * Chooses whether ending an edit keeps or discards pending changes.
 */
namespace SelraNia.Client.Common.View
{
    public enum EndEditMode
    { 
        RejectChanges,
        SaveChanges
    }
}
