namespace SelraNia.Viewer.Logic
{
    /// <summary>
    /// What to do with opened attachments that were modified on disk: leave them, replace the
    /// item's attachments with them, or add them as new attachments.
    /// </summary>
    public enum AttachmentActionEnum
    {
        Ignore,
        Replace,
        Add
    }
}
