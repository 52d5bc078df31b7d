namespace SelraNia.Client.Logic.Resolve
{
    /// <summary>
    /// Specifies the type of a recipient.
    /// </summary>
    public enum OlMailRecipientType
    {
        /// <summary>Recipient is the originator.</summary>
        olOriginator = 0,
        /// <summary>Recipient is in the To box.</summary>
        olTo = 1,
        /// <summary>Recipient is in the CC box. </summary>
        olCC = 2,
        /// <summary>Recipient is in the BCC box.</summary>
        olBCC = 3
    }

    /// <summary>
    /// Specifies the display type.
    /// </summary>
    public enum OlDisplayType
    {
        /// <summary>Specifies an end-user in the GAL.</summary>
        olUser = 0,
        /// <summary>Specifies a distribution list for all type of lists including public, private, GAL, and personal distribution lists.</summary>
        olDistList = 1,
        /// <summary>Specifies a public folder posting address in the Global Address List.</summary>
        olForum = 2,
        /// <summary>Specifies the Microsoft Exchange Server mailbox assistant in the GAL. The GAL contains a single entry for the mailbox assistant.</summary>
        olAgent = 3,
        /// <summary>Specifies an Exchange organization in the GAL. Contacts in the GAL can be labeled with a department name, title, office location, and company.</summary>
        olOrganization = 4,
        /// <summary>Specifies a private MAPI distribution list stored in the personal address book only.</summary>
        olPrivateDistList = 5,
        /// <summary>Specifies a mailbox in a remote, non-Microsoft Exchange messaging system that is available in the GAL.</summary>
        olRemoteUser = 6
    }

    /// <summary>
    /// Specifies the type of Outlook item.
    /// </summary>
    public enum OlItemType
    {
        /// <summary>A mail item.</summary>
        olMailItem = 0,
        /// <summary>An appointment item.</summary>
        olAppointmentItem = 1,
        /// <summary>A contact item.</summary>
        olContactItem = 2,
        /// <summary>A task item.</summary>
        olTaskItem = 3,
        /// <summary>A journal item.</summary>
        olJournalItem = 4,
        /// <summary>A note item.</summary>
        olNoteItem = 5,
        /// <summary>A post item.</summary>
        olPostItem = 6,
        /// <summary>A distribution list.</summary>
        olDistributionListItem = 7
    }
}
