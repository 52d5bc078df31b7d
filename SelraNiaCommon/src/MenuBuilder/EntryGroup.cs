/*
 * Serializable group for menu entries, holding a numeric identifier, a label and a sort index.
 */
namespace SelraNia.Common.MenuBuilder
{
    [System.Serializable]
    public class EntryGroup
    {
        public int GroupID { get; set; }
        public string GroupLabel { get; set; }
        public int SortIndex { get; set; }
    }
}
