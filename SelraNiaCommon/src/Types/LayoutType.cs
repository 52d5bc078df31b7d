namespace SelraNia.Common.Types
{

    // Layout changed by user
    public enum LayoutType
    {
        /// <summary>
        /// None is 0 and the default layout.
        /// </summary>
        None = 0,
        Document =1,
        Table = 2,
        Progress = 3,
        Viewless = 4,
    }
}
