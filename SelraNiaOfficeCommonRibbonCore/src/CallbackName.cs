/*
 * Holds the callback names as string constants, each value spelled exactly like its identifier.
 * The class is static and its members are internal, so they are visible only inside this assembly.
 * Event-style names come first, then Get-prefixed names in alphabetical order, then a separate
 * name for built-in commands.
 */
namespace SelraNia.Office.Common.RibbonCore
{
    static class CallbackName
    {
        /// <summary>
        /// Event names for clicks, actions and changes. Each value must stay distinct, because two
        /// constants sharing one string would be indistinguishable as text.
        /// </summary>
        internal const string ButtonClick = "ButtonClick";
        internal const string CheckBoxClick = "CheckBoxClick";
        internal const string OnAction = "OnAction";
        internal const string OnChange = "OnChange";
        internal const string DialogLauncherClick = "DialogLauncherClick";

        /// <summary>
        /// Get-prefixed names kept in alphabetical order. GetItemWidth, GetItemHeight,
        /// GetSelectedItemIndex and GetSelectedItemID match by name the members of IItemSize and
        /// IListControl.
        /// </summary>
        internal const string GetChecked = "GetChecked";
        internal const string GetContent = "GetContent";
        internal const string GetDescription = "GetDescription";
        internal const string GetEnabled = "GetEnabled";
        internal const string GetImage = "GetImage";
        internal const string GetItemCount = "GetItemCount";
        internal const string GetItemHeight = "GetItemHeight";
        internal const string GetItemId = "GetItemId";
        internal const string GetItemImage = "GetItemImage";
        internal const string GetItemLabel = "GetItemLabel";
        internal const string GetItemScreenTip = "GetItemScreenTip";
        internal const string GetItemSuperTip = "GetItemSuperTip";
        internal const string GetItemWidth = "GetItemWidth";
        internal const string GetKeyTip = "GetKeyTip";
        internal const string GetLabel = "GetLabel";
        internal const string GetScreenTip = "GetScreenTip";
        internal const string GetSelectedItemIndex = "GetSelectedItemIndex";
        internal const string GetSelectedItemID = "GetSelectedItemID";
        internal const string GetShowImage = "GetShowImage";
        internal const string GetShowLabel = "GetShowLabel";
        internal const string GetSize = "GetSize";
        internal const string GetSuperTip = "GetSuperTip";
        internal const string GetText = "GetText";
        internal const string GetTitle = "GetTitle";
        internal const string GetVisible = "GetVisible";
        internal const string ItemClick = "ItemClick";
        internal const string Load = "Load";
        internal const string LoadImage = "LoadImage";
        internal const string TextChanged = "TextChanged";

        // BuiltIn command callbacks
        internal const string GetBuiltInEnabled = "GetBuiltInEnabled";
    }
}
