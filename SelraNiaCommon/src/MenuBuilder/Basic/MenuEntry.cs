/*
 * Abstract base for menu entries. The identifier, label and entry type are set once by derived
 * constructors, while the group and sort index can be changed by any caller.
 */
namespace SelraNia.Common.MenuBuilder.Basic
{
    public abstract class MenuEntry : IMenuEntry
    {
        public virtual string ID { get; protected set; }

        #region IMenuEntry Members

        public string Label { get; protected set; }
        public virtual MenuEntryType EntryType { get; protected set; }
        public EntryGroup EntryGroup { get; set; }
        public int SortIndex { get; set; }

        #endregion

        protected MenuEntry(string id, string label, MenuEntryType entryType)
        {
            ID = id;
            Label = label;
            EntryType = entryType;
        }
    }
}
