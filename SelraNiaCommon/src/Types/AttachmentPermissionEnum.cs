namespace SelraNia.Common.Types
{

    /// <summary>
    /// Enum to describe the attachment permissions
    /// </summary>
    public enum AttachmentPermissionEnum
    {
        ///<summary>
        /// Permission to own user to Metadata 
        ///</summary>
        From = 1,

        ///<summary>
        /// Permission to Recipient 
        ///</summary>
        To = 2,

        ///<summary>
        /// Permission to Recipient 
        ///</summary>
        CC = 3
    }
}
