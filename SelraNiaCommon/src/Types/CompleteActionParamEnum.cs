namespace SelraNia.Common.Types
{

    /// <summary>
    /// This enum is additional parameter for CompleteActionEnum
    /// </summary>
    [System.Serializable]
    public enum CompleteActionParamEnum
    {
        /// <summary>
        /// NONE means no extra behaviour; the others change how the complete action applies.
        /// </summary>
        NONE = 0,
        /// <summary>
        /// If current user is creator of the item complete all subitems which are created also by him 
        /// </summary>
        APPLY_TO_SUB_DOC_CREATED_BY_ME = 1,
        /// <summary>
        /// Removes the item from its parent.
        /// </summary>
        REMOVE_PARENT_RELATIONS = 2
    }
}
