namespace SelraNia.Common.Types
{
    /// <summary>
    /// Status of an item and of each user on it, stored as an int in Docs.Status and
    /// DocPrincipals.UserStatus. The member names are also the keys of the
    /// SelraNia.Shared.Resources.Enums.StatusEnum captions.
    /// </summary>
    /// <remarks><para>Do not change the values as they are stored in the db</para></remarks>
    [System.Serializable]
    public enum StatusEnum
    {
        None = 0,
        NoStatus = 123,
        Draft = 1,
        InProgress = 2,
        Completed = 3,
        Frozen = 4,
        Pending = 5,
        Rejected = 6,
        Canceled = 7,
        Declined = 8,
        Closed = 9,
        Forwarded = 10,
        Saved = 11,
        WaitingToPublish = 12,
        New = 13,
        Read = 14,
        NotRead = 15,
        Published = 16,
        PendingApproval = 17,
        OnHold = 18,
        Deferred = 19,
        Discarded = 20,
        Expired = 21,
        Skipped = 22,
        Recovered = 23,
        Partial = 24,
        Open = 25,
        Opened = 26,
        Assigned = 27,
        Approved = 28,
        Accepted = 29,
        Active = 30,
        Waiting = 31,
        WaitingForSubtasks = 32,
        ReturnedForEdit = 33,
        NotStarted = 34,
        NotReceived = 35,
        Received = 36,
        Sent = 37,
        ItemSent = 38,
        Created = 39,
        Modified = 40,
        Finished = 41,
        Decided = 42,
        Forwarding = 43,
        ForwardingInProcess = 44,
        Invitation = 45,
        Response = 46,
        DraftAgendaItem = 47,
        READONLY = 48,
        Undefined = 49,

        // Task statuses
        TaskNew = 50,
        TaskDraft = 51,
        TaskInProgress = 52,
        TaskStarted = 53,
        TaskCompleted = 54,
        TaskFrozen = 55,
        TaskRejected = 56,
        TaskCancelled = 57,
        TaskPendingApproval = 58,
        TaskNotReceived = 59,

        // Meeting statuses
        MeetingDraft = 60,
        MeetingSaved = 61,
        MeetingPublished = 62,
        MeetingCompleted = 63,
        MeetingFrozen = 64,
        MeetingRejected = 65,
        MeetingCancelled = 66,
        MeetingEnded = 67,
        MeetingClosed = 68,
        MeetingTaskStarted = 69,

        // Decision statuses
        DecisionDraft = 70,
        DecisionSaved = 71,
        DecisionPublished = 72,
        DecisionFrozen = 73,
        DecisionCancelled = 74,

        // User statuses
        ActiveUser = 80,
        PendingUser = 81,
        CompletedUser = 82,
        OverdueUser = 83,
        OverdueCompletedUser = 84,
        StoppedUser = 85,
        DeferredUser = 86,
        IrrelevantUser = 87,
        CommittedUser = 88,
        CommittedOutdatedUser = 89,

        // Report statuses
        DraftStatus = 90,
        CompletedStatus = 91,
        OverdueStatus = 92,
        OverdueCompletedStatus = 93,
        StoppedStatus = 94,
        HeldStatus = 95,
        IncompleteStatus = 96,

        // Sub action statuses
        SubActionsInDraft = 100,
        SubActionsInActive = 101,
        SubActionsInOnHold = 102,
        SubActionsInFrozen = 103,
        SubActionsInClosed = 104,
        SubActionsInDiscarded = 105,
        SubActionsInCompletedDraft = 106,

        // Workflow statuses
        WAITING_FOR_APPROVAL = 110,
        WAITING_FOR_REVIEW = 111,
        WAITING_FOR_CHECK = 112,
        WAITING_FOR_ADDITIONS = 113,
        WAITING_FOR_ANSWERS = 114,
        WAITING_FOR_REPLIES = 115,

        // Search dialog states
        PreSave = 120,
        Save = 121,
        N = 122,

        // Second-version statuses
        Draft2 = 130,
        InProgress2 = 131,
        Completed2 = 132,
        Frozen2 = 133,
        Cancelled = 134,
        Cancelled2 = 135,
        New2 = 136,
        Started2 = 137,
        UserCancelled = 138,
        UserDraft = 139,
        UserFrozen = 140,
        InternalDraft = 141,
        InternalPublished = 142,
        ExternalInProgress = 143,
        ExternalCancelled = 144,
        ExternalCompleted = 145,
        ExternalFrozen = 146,
        ExternalRejected = 147,
        Started = 148
    }
}
