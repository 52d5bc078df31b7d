namespace SelraNia.Common.SoapExtension
{
    /// <summary>
    /// Enum describing SubItems
    /// </summary>
    public enum SubItemsEnum
    {
        /// <summary>
        /// Implicit values 0 to 3; reordering members changes their numbers.
        /// </summary>
        None,
        All,
        Open,
        CarryForward,
    }

}
