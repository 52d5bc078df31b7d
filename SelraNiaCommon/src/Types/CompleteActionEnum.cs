namespace SelraNia.Common.Types
{

    /// <summary>
    /// Serializable; values start at 1, so a default 0 matches no action.
    /// </summary>
    [System.Serializable]
    public enum CompleteActionEnum
    {
        /// <summary>
        /// [value:1] - complete task/decision
        /// </summary>
        COMPLETE = 1,

        /// <summary>
        /// [value:2] - cancel task/decision
        /// </summary>
        CANCEL = 2,

        /// <summary>
        /// [value:3] - delete task/decision
        /// </summary>
        DELETE = 3,
        /// <summary>
        /// FREEZE has no summary tag; its value is 4.
        /// </summary>
        FREEZE = 4
    }
}
