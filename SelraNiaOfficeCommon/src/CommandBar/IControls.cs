using System;
using System.Collections.Generic;
using System.Drawing;

namespace SelraNia.Office.Common.CommandBar
{
    /// <summary>
    /// A component that holds other components.
    /// </summary>
    public interface IContainerComponent
    {
        List<ICommandBarComponent> Items { get; }

        /// <summary>
        /// Creates a component of type T (an interface such as IButton), sets its properties from cp and adds it.
        /// </summary>
        T Add<T>(ComponentProperties cp = null) where T : ICommandBarComponent;
    }

    /// <summary>
    /// A group of controls on a command bar.
    /// </summary>
    public interface IGroup : ICommandBarComponent, IContainerComponent
    {
        Image Image { get; set; }
    }

    /// <summary>
    /// A row of buttons shown together.
    /// </summary>
    public interface IButtonGroup : ICommandBarComponent, IContainerComponent
    {
    }

    /// <summary>
    /// A separator line.
    /// </summary>
    public interface ISeparator : ICommandBarComponent
    {
    }

    /// <summary>
    /// A button.
    /// </summary>
    public interface IButton : ICommandBarComponent
    {
        event EventHandler<ClickEventArgs> Click;

        Image Image { get; set; }

        Image MaskImage { get; set; }

        string Description { get; set; }

        string ScreenTip { get; set; }

        string SuperTip { get; set; }

        /// <summary>
        /// Gets/sets whether a split button remembers this button as its selected one when it is clicked.
        /// </summary>
        bool SaveSelection { get; set; }
    }

    /// <summary>
    /// A button that stays pressed until it is clicked again.
    /// </summary>
    public interface IToggleButton : IButton
    {
        bool Checked { get; set; }
    }

    /// <summary>
    /// A button with a drop-down list of further buttons.
    /// </summary>
    public interface ISplitButton : IButton
    {
        event EventHandler<ClickEventArgs> MainButtonClick;

        event EventHandler<ClickEventArgs> DropDownButtonClick;

        List<ICommandBarComponent> Items { get; }

        string DropDownLabel { get; set; }

        IButton SelectedButton { get; set; }

        IButton AddButton(ComponentProperties cp);

        ISeparator AddSeparator(string label = null);

        /// <summary>
        /// Raises DropDownButtonClick as if sender, a button of the drop-down list, had been clicked.
        /// </summary>
        void RaiseDropDownButtonClick(object sender, ClickEventArgs e);
    }

    /// <summary>
    /// A drop-down menu of controls.
    /// </summary>
    public interface IDropDownMenu : ICommandBarComponent, IContainerComponent
    {
        Image Image { get; set; }

        Image MaskImage { get; set; }

        string Description { get; set; }

        string ScreenTip { get; set; }

        string SuperTip { get; set; }
    }

    /// <summary>
    /// A control that shows a list of items to choose from, followed by buttons.
    /// </summary>
    public interface IListControl : ICommandBarComponent
    {
        event EventHandler<ListControlEventArgs> SelectionChanged;

        List<ListItem> Items { get; }

        string SelectedItemID { get; set; }

        ListItem FindItemByTag<T>(T tag);

        IButton AddButton(ComponentProperties cp);
    }

    /// <summary>
    /// A drop-down list.
    /// </summary>
    public interface IDropDown : IListControl
    {
        string SizeString { get; set; }
    }

    /// <summary>
    /// A gallery: items laid out in rows and columns.
    /// </summary>
    public interface IGallery : IListControl
    {
        int Rows { get; set; }

        int Columns { get; set; }
    }
}
