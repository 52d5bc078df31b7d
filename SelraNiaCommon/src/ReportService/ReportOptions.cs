namespace SelraNia.Common.ReportService
{
    public enum ReportOptions
    {
        None = 0,
        /// <summary>
        /// Lists parent items with their ids wrapped.
        /// </summary>
        ListParentsWithIds = 1 //Lists parent items, wrapping up their identifiers, as in the old version.
    }
}
