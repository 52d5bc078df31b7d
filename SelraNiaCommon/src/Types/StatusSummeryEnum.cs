namespace SelraNia.Common.Types
{
    /// <summary>
    /// Summary status choices of the status filters (all items, unread, the open statuses, the
    /// completed statuses). The member names are the keys of the
    /// SelraNia.Shared.Resources.Enums.StatusSummeryEnum captions.
    /// </summary>
    public enum StatusSummeryEnum
    {
        All = 0,
        Unread = 1,
        OPEN_STATUSES = 2,
        COMPLETED_STATUSES = 3
    }
}
