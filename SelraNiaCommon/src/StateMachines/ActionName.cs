namespace SelraNia.Common.StateMachines
{
    /// <summary>
    /// The action to execute
    /// </summary>
    public enum ActionName
    {
        /// <summary>
        /// Members take implicit values 0 to 10 in order, as the comments note; inserting or
        /// reordering shifts every later action.
        /// </summary>
        None,
        /// <summary>
        /// [value:1] - save the current task/decision/meeting
        /// </summary>
        Save,
        /// <summary>
        /// [value:2] - perform save + send/publish
        /// </summary>
        Send,
        /// <summary>
        /// [value:3] - perform save + start
        /// </summary>
        Start,
        /// <summary>
        /// [value:4] - perform save + freeze
        /// </summary>
        Freeze
        ,
        /// <summary>
        /// [value:5] - perform save + cancel
        /// </summary>
        Cancel,
        /// <summary>
        /// [value:6] - perform save + reject
        /// </summary>
        Reject,
        /// <summary>
        /// [value:7] - perform save + reopen
        /// </summary>
        Reopen,
        /// <summary>
        /// [value:8] - perform save + complete
        /// </summary>
        Complete,
        /// <summary>
        /// [value:9] - perform save + archive
        /// </summary>
        Archive,
        /// <summary>
        /// [value:10] - perform forward
        /// </summary>
        Forward
    }
}
