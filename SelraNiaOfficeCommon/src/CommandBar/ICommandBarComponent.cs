using SelraNia.Client.Common.Utils;

namespace SelraNia.Office.Common.CommandBar
{
    /// <summary>
    /// What every visible part of the add-in's UI has.
    /// </summary>
    public interface IUIComponent
    {
        string Label { get; set; }

        bool Visible { get; set; }

        bool Enabled { get; set; }

        /// <summary>
        /// Makes the host show the component's current properties.
        /// </summary>
        void Invalidate();
    }

    /// <summary>
    /// A control on a command bar.
    /// </summary>
    public interface ICommandBarComponent : IUIComponent
    {
        object Tag { get; set; }

        /// <summary>
        /// Gets/sets the id of the command the control stands for.
        /// </summary>
        string ObjectID { get; set; }

        /// <summary>
        /// Gets/sets the code of the command the control stands for.
        /// </summary>
        string CommandCode { get; set; }

        bool SupportsShortcutKeys { get; }

        KeyStroke ShortcutKey { get; set; }

        /// <summary>
        /// Sets the control's properties from cp.
        /// </summary>
        void LoadProperties(ComponentProperties cp);

        /// <summary>
        /// Handles a key press caught by the keyboard hook; the control acts only on its own ShortcutKey.
        /// </summary>
        void KeyboardEventHandler(object sender, KeyboardHookCancelledEventArgs e);
    }
}
