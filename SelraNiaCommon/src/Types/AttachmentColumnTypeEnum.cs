/*
 * Attachment list columns numbered 0 to 6; each value is set explicitly, so it does not depend on
 * where the member sits in the list.
 */
namespace SelraNia.Common.Types
{
    public enum AttachmentColumnTypeEnum
    {
        FileType = 0,
        FileName = 1,
        Path = 2,
        AttachedBy = 3,
        AttachedOn = 4,
        AttachmentType = 5,
        Description = 6
    }
}
