namespace SelraNia.Common.Types
{
    /// <remarks>do not change values here as they are stored in DB</remarks>
    [System.Serializable]
    public enum FlowType
    {
        /// <summary>
        /// Stored in the DB; keep the values fixed.
        /// </summary>
        NoFlow = 0,
        LinearProgress = 1,
        Task = 2,
        Push = 3
    }
}
