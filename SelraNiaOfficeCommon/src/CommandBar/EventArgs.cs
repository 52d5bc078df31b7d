using System;
using System.Drawing;
using SelraNia.Client.Common.Utils;

namespace SelraNia.Office.Common.CommandBar
{
    /// <summary>
    /// A click on a control, from the mouse or from its shortcut key (then ControlInfo is null).
    /// </summary>
    public class ClickEventArgs : EventArgs
    {
        public ClickEventArgs()
        {
        }

        public ClickEventArgs(IControlInfo controlInfo)
        {
            ControlInfo = controlInfo;
        }

        /// <summary>
        /// Gets the host's control that was clicked.
        /// </summary>
        public IControlInfo ControlInfo { get; private set; }

        /// <summary>
        /// Gets/sets whether the click is handled and should go no further.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// A choice in a list control.
    /// </summary>
    public class ListControlEventArgs : EventArgs
    {
        public ListControlEventArgs(IControlInfo controlInfo, int selectedIndex, ListItem selectedItem)
        {
            ControlInfo = controlInfo;
            SelectedIndex = selectedIndex;
            SelectedItem = selectedItem;
        }

        public IControlInfo ControlInfo { get; private set; }

        public int SelectedIndex { get; private set; }

        public ListItem SelectedItem { get; private set; }
    }

    /// <summary>
    /// The host control a callback or event came from.
    /// </summary>
    public interface IControlInfo
    {
        /// <summary>
        /// Gets the host window or item the control is in.
        /// </summary>
        object Context { get; }
    }

    /// <summary>
    /// An item of a list control.
    /// </summary>
    public class ListItem
    {
        public string ID { get; set; }

        public string Label { get; set; }

        public Image Image { get; set; }

        public string ScreenTip { get; set; }

        public string SuperTip { get; set; }

        /// <summary>
        /// Gets/sets the caller's value for the item.
        /// </summary>
        public object Tag { get; set; }
    }

    /// <summary>
    /// A shortcut key and the handler of the control it belongs to.
    /// </summary>
    public class ShortcutKeyInfo
    {
        public KeyStroke KeyStroke { get; set; }

        public EventHandler<KeyboardHookCancelledEventArgs> KeyboardEventHandler { get; set; }
    }
}
