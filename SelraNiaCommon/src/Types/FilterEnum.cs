namespace SelraNia.Common.Types
{
    
    // This enum is global for all items (task,decision,meeting)
    // it will be cast accordings depending on which item it is

    public enum FilterEnum
    {
        /// <summary>
        /// Generic filter kinds that are cast per item type.
        /// </summary>
        DocType = 0,
        RelatedToMe = 1,
        Status = 2,
    }
}
