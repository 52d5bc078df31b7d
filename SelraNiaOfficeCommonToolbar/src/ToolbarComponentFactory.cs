namespace SelraNia.Office.Common.Toolbar
{
    using System;
    using System.Collections.Generic;

    using SelraNia.Office.Common.CommandBar;

    /// <summary>
    /// Factory class for creating command bar components.
    /// </summary>
    internal class ToolbarComponentFactory
    {
        /// <summary>
        /// Filled once by the static constructor and only read afterwards, so lookups need no
        /// locking.
        /// </summary>
        private static readonly List<Type> _typeList = new List<Type>();

        static ToolbarComponentFactory()
        {
            // Add supported types to the list
            List<Type> typeList = _typeList;
            typeList.Add(typeof(IButton));
            typeList.Add(typeof(IToggleButton));
            typeList.Add(typeof(ISplitButton));
            typeList.Add(typeof(IDropDownMenu));
            typeList.Add(typeof(ISeparator));
        }

        /// <summary>
        /// Creates a command bar component (button, separator, menu, submenu, etc) and
        /// adds the component to the Microsoft.Office.Interop.Word.CommandBar structure.
        /// </summary>
        /// <typeparam name="T">Type of command bar component to create.</typeparam>
        /// <param name="parent">
        /// The parent object in the  Microsoft.Office.Interop.Word.CommandBar structure to
        /// which the created component will be added (this can be the menu, toolbar, status bar, etc).
        /// </param>
        /// <returns>A component that fits into the Microsoft.Office.Interop.Word.CommandBar structure.
        /// </returns>
        public static T CreateComponent<T>(ICommandBar parent, Microsoft.Office.Core.CommandBarPopup commandBarPopup) where T : ICommandBarComponent
        {
            return CreateComponent<T>(parent, null, commandBarPopup);
        }

        /// <summary>
        /// Creates a command bar component (button, separator, menu, submenu, etc) and
        /// adds the component to the Microsoft.Office.Interop.Word.CommandBar structure.
        /// </summary>
        /// <typeparam name="T">Type of command bar component to create.</typeparam>
        /// <param name="parent">
        /// The parent object in the  Microsoft.Office.Interop.Word.CommandBar structure to
        /// which the created component will be added (this can be the menu, toolbar, status bar, etc).
        /// </param>
        /// <returns>A component that fits into the Microsoft.Office.Interop.Word.CommandBar structure.
        /// </returns>
        public static T CreateComponent<T>(ICommandBar parent, Microsoft.Office.Core.CommandBar commandBar) where T : ICommandBarComponent
        {
            return CreateComponent<T>(parent, commandBar, null);
        }

        /// <summary>
        /// Creates a command bar component (button, separator, menu, submenu, etc) and
        /// adds the component to the Microsoft.Office.Interop.Word.CommandBar structure.
        /// </summary>
        /// <typeparam name="T">Type of command bar component to create.</typeparam>
        /// <param name="parent">
        /// The parent object in the  Microsoft.Office.Interop.Word.CommandBar structure to
        /// which the created component will be added (this can be the menu, toolbar, status bar, etc).
        /// </param>
        /// <param name="commandBar">A reference to the Microsoft.Office.Interop.Word.CommandBar object
        /// to build the component on top of or null if a commandBarPopup is used.</param>
        /// <param name="commandBarPopup">A reference to the Microsoft.Office.Interop.Word.CommandBarPopup object
        /// to build the component on top of or null if a commandbar is used.</param>
        /// <returns>A component that fits into the Microsoft.Office.Interop.Word.CommandBar structure.
        /// </returns>
        private static T CreateComponent<T>(ICommandBar parent, Microsoft.Office.Core.CommandBar commandBar, Microsoft.Office.Core.CommandBarPopup commandBarPopup) where T : ICommandBarComponent
        {
            Type type = typeof(T);
            // Only the exact interface types registered above are accepted; a concrete class such
            // as ToolbarButton fails here even though it implements IButton.
            if (!_typeList.Contains(type))
            {
                throw new Exception(string.Format("Type '{0}' is not supported.", type.FullName));
            }

            ICommandBarComponent component;
            // Each branch picks its constructor by which host was supplied: a non-null command bar
            // wins, otherwise the popup is used.
            if (type.Equals(typeof(IButton)))
            {
                // The popup overload passes a null command bar, so a null commandBar here means
                // the component goes inside a popup menu.
                if (commandBar == null)
                {
                    component = new ToolbarButton(parent, commandBarPopup);
                }
                else
                {
                    component = new ToolbarButton(parent, commandBar);
                }
            }
            else if (type.Equals(typeof(IToggleButton)))
            {
                if (commandBar == null)
                {
                    component = new ToolbarToggleButton(parent, commandBarPopup);
                }
                else
                {
                    component = new ToolbarToggleButton(parent, commandBar);
                }
            }
            else if (type.Equals(typeof(ISplitButton)))
            {
                if (commandBar == null)
                {
                    component = new ToolbarSplitButton(parent, commandBarPopup);
                }
                else
                {
                    component = new ToolbarSplitButton(parent, commandBar);
                }
            }
            else if (type.Equals(typeof(IDropDownMenu)))
            {
                if (commandBar == null)
                {
                    component = new ToolbarDropDownMenu(parent, commandBarPopup);
                }
                else
                {
                    component = new ToolbarDropDownMenu(parent, commandBar);
                }
            }
            else
            {
                // Separator. Separator can only be added to a command bar.
                component = new ToolbarSeparator(parent);
            }

            // The cast holds because each branch builds the concrete class that implements the
            // requested interface T.
            return (T) component;
        }
    }
}
