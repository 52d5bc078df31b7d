namespace SelraNia.Common.Types
{

    /// <summary>
    /// Remove ParentRelations Enum
    /// </summary>
    [System.Serializable]
    public enum RemoveParentRelationsEnum
    {
        /// <summary>
        /// Serializable; values start at 1.
        /// </summary>
        FROM_NONE = 1,
        FROM_CURENT = 2,
        FROM_ALL = 3
    }
}
