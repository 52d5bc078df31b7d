/*
 * Leaf menu entry with the Item type and the given identifier and label.
 */
namespace SelraNia.Common.MenuBuilder.Basic
{
    public class MenuItem : MenuEntry
    {
        public MenuItem(string id, string label) : base(id, label, MenuEntryType.Item)
        {}
    }
}
