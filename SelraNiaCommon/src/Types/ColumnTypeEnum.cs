/*
 * Document list columns with explicit values 0 to 12; each member's number is fixed, so reordering
 * the members does not change it.
 */
namespace SelraNia.Common.Types
{
    public enum ColumnTypeEnum
    {
        DocID = 0, 
        Subject = 1,
        Type = 2, 
        Status = 3,
        From = 4, 
        To = 5, 
        DueDate = 6, 
        ModifiedOn = 7, 
        StartDate = 8,
        AttachmentsCount = 9,
        Priority = 10,
        SubActionsCount =11,
        CustomField = 12
    }
}
