namespace SelraNia.Office.Common.Toolbar
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using SelraNia.Client.Common.Utils;
    using SelraNia.Common.Logging;
    using SelraNia.Office.Common.CommandBar;

    /// <summary>
    /// Provides methods for managing the Word toolbar and its components.  The toolbar
    /// functionality within the add-in was designed to reduce the
    /// interoperability code within Microsoft Word and to simplify the
    /// Microsoft.Office.Interop.Word.CommandBar object model.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The controls can be created on the command bar.
    /// </para>
    /// <para>
    /// The container of the command bar is a group.
    /// </para>
    /// </remarks>
    public class Toolbar : ICommandBar
    {
        #region Private members
        /// <summary>
        /// The toolbar is found again by this name, so it must stay constant across sessions and
        /// match what FindCommandBar compares.
        /// </summary>
        private const string SELRANIA_TOOLBAR_ID = "SelraNiaWord2003Toolbar";
        /// <summary>
        /// The menu popup is found by this tag; changing it leaves earlier menus with the old tag
        /// undetected and undeleted.
        /// </summary>
        private const string SELRANIA_MENU_TAG = "SelraNiaWord2003Menu";
        /// <summary>
        /// Seeded from the clock so ids from GetUniqueId differ from those of earlier sessions
        /// whose controls may still exist.
        /// </summary>
        private static long _globalId = DateTime.Now.Ticks;
        private readonly Dictionary<string, IGroup> _groups = new Dictionary<string, IGroup>();
        private ToolbarBuiltInControlManager _builtInControlsManager;
        private Microsoft.Office.Core.CommandBar _commandBar;
        private ToolbarMenu _menu;
        private Microsoft.Office.Core.CommandBars _applicationCommandBars;
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the dictionary containing all groups inside the toolbar, where the key is the group Id.
        /// </summary>
        public Dictionary<string, IGroup> Groups
        {
            get
            {
                return _groups;
            }
        }

        /// <summary>
        /// Gets/sets the label for the toolbar.
        /// </summary>
        public string Label
        {
            get
            {
                // Validation may re-find the Office command bar if the held COM reference has gone
                // stale.
                ValidateCommandBar();
                return _commandBar.Name;
            }
            set
            {
                // Unlike the getter, the setter does not validate and throws
                // NullReferenceException if the bar was never created.
                _commandBar.Name = value;
            }
        }

        private bool CommandBarExists
        {
            get
            {
                // Need to search for the command bar since the first
                // referencing can modify it and thus raise the end session
                // events when it returns
                if (_commandBar == null)
                {
                    // Looked up by name first so a bar left from an earlier session is found
                    // before a new one is added.
                    FindCommandBar();
                }
                return (_commandBar != null);
            }
        }

        private bool MenuExists
        {
            get
            {
                if (_menu == null)
                {
                    // Wraps an existing tagged menu popup, if any, so CreateMenu can remove
                    // leftovers.
                    FindMenu();
                }
                return (_menu != null);
            }
        }

        #endregion

        #region Internal properties

        internal Microsoft.Office.Core.CommandBar NativeCommandBar
        {
            get
            {
                // Verifies the COM reference and re-finds the bar by name if it has been released.
                ValidateCommandBar();
                return _commandBar;
            }
        }

        internal ToolbarDropDownMenu SelraNiaMenu
        {
            get
            {
                // Only checks for null; unlike the command bar, the menu reference is not
                // re-verified here.
                ValidateMenu();
                return _menu;
            }
        }

        #endregion

        #region Public properties - additional

        /// <summary>
        /// Gets the Application CommandBars.
        /// </summary>
        public Microsoft.Office.Core.CommandBars ApplicationCommandBars
        {
            get
            {
                return _applicationCommandBars;
            }
        }

        ///<summary>
        /// Gets the built-in Office controls manager object.
        /// </summary>
        public IBuiltInControlManager BuiltInControlsManager
        {
            get
            {
                return _builtInControlsManager;
            }
        }
        ///<summary>
        /// Gets the Backstage object.
        /// </summary>
        public SelraNia.Office.Common.Backstage.IBackstage Backstage
        {
            get
            {
                // No support in toolbar backstage
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="label">The label of the menu.</param>
        /// <param name="applicationCommandBars">The command bars of the application.</param>
        public Toolbar(string label, Microsoft.Office.Core.CommandBars applicationCommandBars)        
        {
            // Set ApplicationCommandBars
            _applicationCommandBars = applicationCommandBars;
                        
            // Init built-in controls manager
            _builtInControlsManager = new ToolbarBuiltInControlManager(applicationCommandBars);

            // Create initial command bar and menu
            CreateCommandbar();
            // The command bar is created before the menu, and both remove any copies left from an
            // earlier load.
            CreateMenu(label);
        }

        #region Public methods

        /// <summary>
        /// Deletes the toolbar (too late clean-up, so not really needed).
        /// </summary>
        public void Remove()
        {

        }

        /// <summary>
        /// Makes the toolbar unavailable to the user.  Deactivates menu commands so accelerator keys
        /// or keyboard shortcuts are not active.
        /// </summary>
        public void Hide()
        {
            ValidateCommandBar();

            try
            {
                // Disabling the menu items turns off their accelerators too, which hiding the
                // toolbar alone would not do.
                _menu.DisableAllItems();
                _commandBar.Visible = false;
            }
            catch {} // Ignore, can't figure out how to check for this error.
        }

        /// <summary>
        /// Makes the toolbar accessible to users and enables menu commands.
        /// </summary>
        public void Show()
        {
            // The bar is looked up by name again first, since the held reference can be stale
            // after a window switch.
            FindCommandBar();
            ValidateCommandBar();

            try
            {
                // Visible is set only when it differs, avoiding needless writes to the Office
                // object.
                if (!_commandBar.Visible)
                {
                    _commandBar.Visible = true;
                }

                // Menu items disabled by Hide are enabled again so their accelerators work.
                foreach (Microsoft.Office.Core.CommandBarControl control in _menu.Popup.Controls)
                {
                    control.Enabled = true;
                }
            }
            catch {} // Ignore, can't figure out how to check for this error.
        }

        /// <summary>
        /// Enables all components in the toolbar.
        /// </summary>
        public void Enable()
        {
            EnableDisableToolbar(true);
        }

        /// <summary>
        /// Disables all components in the toolbar.
        /// </summary>
        public void Disable()
        {
            EnableDisableToolbar(false);
        }
        #endregion

        #region IGroup Container
        /// <summary>
        /// Creates a new group that is added to the end of the toolbar.
        /// </summary>
        /// <param name="id">Must be a unique identifier for this toolbar.</param>
        /// <param name="label">The display name for the group (not used by the toolbar).</param>
        public IGroup AddGroup(string id, string label)
        {
            ValidateGroupId(id);

            ToolbarGroup group = new ToolbarGroup(this);
            // Dictionary.Add would throw on a duplicate id; ValidateGroupId reports it first with
            // a clearer message.
            _groups.Add(id, group);

            // Every group after the first starts with a separator, so groups are visually split
            // while the first sits flush at the left.
            if (_groups.Count > 1)
            {
                group.BeginGroup = true;
            }

            return group;
        }

        public List<ShortcutKeyInfo> GetShortcutKeys()
        {
            List<ShortcutKeyInfo> shortcutKeyList = new List<ShortcutKeyInfo>();
            foreach (KeyValuePair<string, IGroup> kvp in _groups)
            {
                foreach (ICommandBarComponent component in kvp.Value.Items)
                {
                    // Components that cannot take shortcuts, or have none assigned, are skipped so
                    // only real key strokes are hooked.
                    if (!component.SupportsShortcutKeys || component.ShortcutKey == null)
                    {
                        continue;
                    }

                    ShortcutKeyInfo shortcutKeyInfo = new ShortcutKeyInfo();
                    shortcutKeyInfo.KeyStroke = component.ShortcutKey;
                    shortcutKeyInfo.KeyboardEventHandler = new EventHandler<KeyboardHookCancelledEventArgs>(component.KeyboardEventHandler);
                    shortcutKeyList.Add(shortcutKeyInfo);
                }
            }
            return shortcutKeyList;
        }
        #endregion

        /// <summary>
        /// Gets a long (64 bit) globally unique id.
        /// </summary>
        public static long GetUniqueId()
        {
            // Atomic increment, so concurrent callers never receive the same id.
            return Interlocked.Increment(ref _globalId);
        }

        #region Private methods

        private void EnableDisableToolbar(bool enable)
        {
            foreach (IGroup group in _groups.Values)
            {
                // Assumes every group is a ToolbarGroup and every item an IUIComponent; other
                // types throw InvalidCastException.
                foreach (ICommandBarComponent component in ((ToolbarGroup)group).Items)
                {
                    ((IUIComponent)component).Enabled = enable;
                }
            }
        }

        private void CreateCommandbar()
        {
            // A bar with the same name from an earlier session is deleted so Add does not fail or
            // create a duplicate.
            if (CommandBarExists)
            {
                // Remove the existing, may occurr when the toolbar becomes an extra bar.
                _commandBar.Delete();
            }

            // The final argument makes the bar temporary, so Office discards it when the
            // application closes.
            _commandBar = _applicationCommandBars.Add(SELRANIA_TOOLBAR_ID,
                Microsoft.Office.Core.MsoBarPosition.msoBarTop,
                Type.Missing,
                true);
        }

        private void CreateMenu(string label)
        {
            // All tagged menus are removed before adding a new one, so only one add-in menu is
            // ever on the active menu bar.
            if (MenuExists)
            {
                RemoveAllSelraNiaMenus();
            }

            // The new menu is created with the tag GetMenuFromBar searches for, so later sessions
            // can find and remove it.
            _menu = new ToolbarMenu(this,
                this._applicationCommandBars.ActiveMenuBar,
                SELRANIA_MENU_TAG);

            ComponentProperties cp = new ComponentProperties();
            cp.Label = label;
            cp.Size = ControlSize.Small;
            _menu.LoadProperties(cp);
        }

        private void FindCommandBar()
        {
            // Every bar is scanned without stopping, so if several share the name the last one is
            // kept; if none match the old reference stays.
            foreach (Microsoft.Office.Core.CommandBar commandBar in _applicationCommandBars)
            {
                if (commandBar.Name == SELRANIA_TOOLBAR_ID)
                {
                    _commandBar = commandBar;
                }
            }
        }

        private void FindMenu()
        {
            Microsoft.Office.Core.CommandBarControl menu = GetMenuFromBar();

            // A missing menu leaves _menu unchanged rather than clearing it.
            if (menu != null)
            {
                _menu = new ToolbarMenu(this, (Microsoft.Office.Core.CommandBarPopup)menu, true);
            }
        }

        private void RemoveAllSelraNiaMenus()
        {
            Microsoft.Office.Core.CommandBarControl oldMenu = GetMenuFromBar();
            // FindControl returns one match at a time, so the loop repeats until no tagged popup
            // remains on the active menu bar.
            while (oldMenu != null)
            {
                oldMenu.Delete(false);
                oldMenu = GetMenuFromBar();
            }
        }

        private Microsoft.Office.Core.CommandBarControl GetMenuFromBar()
        {
            string tag = SELRANIA_MENU_TAG;
            object tagObj = tag;

            // The final true restricts the search to visible controls, so a hidden tagged menu is
            // not found.
            return _applicationCommandBars.ActiveMenuBar.FindControl(Microsoft.Office.Core.MsoControlType.msoControlPopup,
                Type.Missing, tagObj, Type.Missing, true);
        }

        public void RemoveToolbar()
        {
            // Very important to set the variables to null after removing as this signals to
            // the add-in that the XML tag should be removed

            if (_commandBar != null)
            {
                // Errors from Delete are swallowed; the field stays set when deletion fails.
                try
                {
                    _commandBar.Delete();
                    _commandBar = null;
                }
                catch {}
            }

            if (_menu != null)
            {
                try
                {
                    // Deleting the popup with true makes the removal temporary in Office's
                    // customization.
                    _menu.Popup.Delete(true);
                    _menu = null;
                }
                catch {}
            }
        }

        /// <summary>
        /// Restablishes the internal object references to the components of the CommandBar structure.
        /// </summary>
        /// <remarks>
        /// This is called whenever the user switch between documents in the Toolbar 
        /// AddIn (normal Word sessions usually uses one Word window, which means this method is never called).
        /// </remarks>
        public void RereferenceCommandBar()
        {
            // Both native references are found again before the groups re-find their own controls,
            // since items look up by tag through the application command bars.
            FindCommandBar();
            FindMenu();

            foreach (IGroup group in _groups.Values)
            {
                ((ToolbarGroup) group).RereferenceComponent();
            }

        }

        /// <summary>
        /// GetXml is used on old type templates so method not implemented.
        /// </summary>
        /// <returns></returns>
        public string GetXml()
        {
            return String.Empty;
        }

        private void ValidateGroupId(string id)
        {
            // Empty and null ids are both rejected, because an id is the dictionary key.
            if (String.IsNullOrEmpty(id))
            {
                throw new ArgumentOutOfRangeException("id", id, "Group id must have a value.");
            }
            if (_groups.ContainsKey(id))
            {
                throw new ArgumentOutOfRangeException("id", id, "Group id already exists.");
            }
        }

        private void ValidateCommandBar()
        {
            if (_commandBar == null)
            {
                // Thrown only when the bar was never created; a stale but non-null reference is
                // repaired instead.
                throw new NullReferenceException("Commandbar properties cannot be accessed before the commandbar has been initialized");
            }

            VerifyCommandBar();
        }

        private void VerifyCommandBar()
        {
            try
            {
                // Reading Id forces a call on the COM object, which throws if the native bar no
                // longer exists.
                int temp = _commandBar.Id;
            }
            catch
            {
                // On failure the bar is looked up by name; if none is found the old reference is
                // kept.
                FindCommandBar();
            }
        }

        private void ValidateMenu()
        {
            if (_menu == null)
            {
                throw new NullReferenceException("Menu properties cannot be accessed before the menu has been initialized");
            }
        }

        #endregion
    }
}
