namespace SelraNia.Common.Types
{

    /// <remarks>Do not change values as they are stored in the db</remarks>
    [System.Serializable]
    public enum PriorityEnum
    {
        /// <summary>
        /// Stored in the db; Low is 1, so 0 is not a priority.
        /// </summary>
        Low = 1,
        Normal = 2,
        High = 3
    }
}
