namespace SelraNia.Common.Types
{

    [System.Serializable]
    public enum DocTypeEnum
    {
        /// <summary>
        /// None is 0 and the default; Multi is 4.
        /// </summary>
        None = 0,
        Task = 1,
        Meeting  = 2,
        Decision = 3,
        Multi = 4
    }
}
