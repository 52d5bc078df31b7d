namespace SelraNia.Common.Types
{

    /// <summary>
    /// Enum for the actions avaliable on the ab.Docs business entity
    /// </summary>
    [System.Serializable]
    public enum DocActionsEnum
    {
        /// <summary>
        /// Serializable with implicit values 0 to 8; reordering changes the serialized numbers.
        /// </summary>
        CREATE,
        DELETE,
        OPEN,
        REOPEN,
        FREEZE,
        FORWARD,
        CLOSE,
        PUBLISH,
        REJECT
    }
}
