/*
 * Three batch actions on activities, numbered implicitly from zero: New 0, Update 1, Delete 2.
 */
namespace SelraNia.Common.Types
{
    public enum ActivityBatchAction
    {
        New,
        Update,
        Delete
    }
}
