namespace SelraNia.Common.Types
{
    /// <summary>
    /// Used to create a task list (UpcomingTask, PreviousTask)
    /// </summary>
    [System.Flags]
    [System.Serializable]
    public enum RoleFlags
    {
        /// <summary>
        /// ALL_FOR_TASK_DECISION is 7, which is 1|2|4; MEETING_ALL is 24, which is 8|16; ALL is 31.
        /// </summary>
        FROM_ME = 1,
        TO_ME = 2,
        CC = 4,
        ALL_FOR_TASK_DECISION = 7,
        MEETING_FROM_ME = 8,
        MEETING_CC = 16,
        MEETING_ALL = 24,
        ALL = 31
    }
}
