namespace SelraNia.Common.MenuBuilder
{
    /// <summary>
    /// Groups menu entries under a label, and SortIndex orders the groups.
    /// </summary>
    public class EntryGroup
    {
        public int GroupID { get; set; }
        public string GroupLabel { get; set; }
        public int SortIndex { get; set; }
    }
}
