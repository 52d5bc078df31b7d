namespace SelraNia.Common.Types
{

    // Action which is controlled by panel
    public enum ItemAction
    {
        // GPR Added
        Freeze,
        // FIN Added
        Complete,
        /// <summary>
        /// Implicit values in order from Freeze as 0; inserting a member shifts the rest.
        /// </summary>
        Archive,
        CompleteAndArchive,
        Publish,
        Delete,
        // CLS Added
        Forward,
        Reopen,
        Edit,
        Decline,
        Print,
        Accept,
        Response,
        Cancel
    }
}
