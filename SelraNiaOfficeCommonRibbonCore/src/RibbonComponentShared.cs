/*
 * Shared declarations for ribbon components: a callback delegate, two interfaces and two enums.
 */
using System.Collections.Generic;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Office.Common.RibbonCore
{
    /// <summary>
    /// Takes the component plus any number of arguments and returns object, so each caller must
    /// cast the result to the type it expects.
    /// </summary>
    internal delegate object RibbonComponentCallback(BaseRibbonComponent component, params object[] args);

    public interface IItemSize
    {
        int ItemWidth { get; set; }
        int ItemHeight { get; set; }
    }

    internal interface IListControl
    {
        List<ListItem> Items { get; }
        int SelectedItemIndex { get; set; }
        string SelectedItemID { get; set; }
    }

    public enum RibbonButtonType
    {
        Button,
        ToggleButton
    }

    public enum RibbonPositionType
    {
        Default,
        BeforeOfficeId,
        AfterOfficeId
    }
}
