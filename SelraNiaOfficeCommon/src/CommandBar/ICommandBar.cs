using System.Collections.Generic;

namespace SelraNia.Office.Common.CommandBar
{
    /// <summary>
    /// A ribbon tab or a toolbar: a row of groups of controls.
    /// </summary>
    public interface ICommandBar
    {
        /// <summary>
        /// Adds a group; the id must be unique within the command bar.
        /// </summary>
        IGroup AddGroup(string id, string label);

        void Show();

        void Hide();

        void Enable();

        void Remove();

        /// <summary>
        /// Gets the shortcut keys of the controls, each with the handler to call when it is pressed.
        /// </summary>
        List<ShortcutKeyInfo> GetShortcutKeys();
    }
}
