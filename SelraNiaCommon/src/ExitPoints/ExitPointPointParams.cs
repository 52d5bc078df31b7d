/*
 * Events passed to exit points: item lifecycle steps, entity create/update/delete, and folder
 * create/update/move/delete; each enum numbers from 0 in declaration order.
 */
namespace SelraNia.Common.ExitPoints
{
    public enum ItemEvent
    {
        Create,
        Update,
        Accept,
        Complete,
        Cancel,
        Freeze,
        Reopen,
        New
    }

    public enum EntityEvent
    {
        Create,
        Update,
        Delete
    }

    public enum FolderEvent
    {
        Create,
        Update,
        Move,
        Delete
    }
}
