namespace SelraNia.Common.Validation
{
    /// <summary>
    /// Errors a validator can report; an item with any of them is not saved. The member names are
    /// the keys of the SelraNia.Shared.Resources.Enums.ValidationError texts.
    /// </summary>
    [System.Serializable]
    public enum ValidationError
    {
        SubjectEmpty,
        SubjectLengthTooLong,
        ReferenceEmpty,
        ReferenceLengthTooLong,
        RequiredCustomFieldsMissing,
        NoRecipients,
        NoParticipants,
        NoPublishPrivileges,
        NoSplitOneRecipient,
        CCCannotRemoveHimself,
        ResponseRequired,
        ParentsArentPublished,
        MissingUsers_Send,
        EndDateAfterStartDate,
        DueDateAfterStartDate
    }

    /// <summary>
    /// Warnings a validator can report; the user may go on. The member names are the keys of the
    /// SelraNia.Shared.Resources.Enums.ValidationWarning texts.
    /// </summary>
    [System.Serializable]
    public enum ValidationWarning
    {
        DueDateBeforeToday,
        ReminderDateBeforeToday,
        ChildDueDateAfterParent,
        RemindMeSmallerThanTimelineRecurrent
    }
}
