namespace SelraNia.Common.Types
{
    /// <summary>
    /// Enumerating specifies what is separated in bulletable lists in the application.
    /// </summary>
    [System.Serializable]
    public enum SplitItem
    {
        /// <summary>
        /// None is 0 and the default.
        /// </summary>
        None,
        Recipients
    }
}
