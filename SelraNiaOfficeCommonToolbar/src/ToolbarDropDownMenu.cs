using System;
using System.Collections.Generic;
using SelraNia.Common.Logging;
using SelraNia.Office.Common.CommandBar;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.Toolbar
{
    /// <summary>
    /// Drop-down menu on a command bar, optionally mirrored by a second drop-down in the main menu
    /// (_menuPopup); setters forward each change to that mirror so both stay in step.
    /// </summary>
    public class ToolbarDropDownMenu : BaseToolbarButton, IDropDownMenu
    {
        private readonly List<ICommandBarComponent> _items = new List<ICommandBarComponent>();
        /// <summary>
        /// Also used by RereferenceComponent to find the popup again by tag, so the type passed to
        /// Add and to FindControl must stay the same.
        /// </summary>
        private readonly object ControlType = MsoControlType.msoControlPopup;
        private CommandBarPopup _popup;
        private IDropDownMenu _menuPopup;
        /// <summary>
        /// True only for menus nested in another drop-down; those never create their own main-menu
        /// mirror in LoadProperties.
        /// </summary>
        private readonly bool _isSubItem;

        public ToolbarDropDownMenu(ICommandBar parent, Microsoft.Office.Core.CommandBar commandBar)
            : this(parent, commandBar, Toolbar.GetUniqueId().ToString())
        {
            // Top-level menu on a command bar, tagged with a fresh unique id so it can be found
            // again later.
            _isSubItem = false;
        }

        /// <summary>
        /// Creates a drop down menu that is a sub-item of another drop down menu.
        /// </summary>
        /// <param name="parentCommandBar">The containing command bar.</param>
        /// <param name="parentControl">The drop down menu that holds this drop down menu.</param>
        public ToolbarDropDownMenu(ICommandBar parentCommandBar, CommandBarPopup parentControl)
            : this(parentCommandBar, parentControl, true)
        {
            // Set after the chained constructor runs, so it does not exist yet while that
            // constructor is building the popup.
            _isSubItem = true;
        }

        /// <summary>
        /// Creates a drop down menu object using a command bar as a parent.
        /// </summary>
        /// <param name="parent">Parent command bar object.</param>
        /// <param name="commandBar">Command bar control to place the drop down menu in.</param>
        /// <param name="tag">Tag for the drop down menu.</param>
        public ToolbarDropDownMenu(ICommandBar parent, Microsoft.Office.Core.CommandBar commandBar, string tag)
            : base(parent)
        {
            // The last argument adds the control as temporary, so it is not meant to persist in
            // the host's saved command bars.
            _popup = (CommandBarPopup) commandBar.Controls.Add(ControlType, Type.Missing, Type.Missing, Type.Missing, true);

            InitDropDownMenu(tag);
        }

        /// <summary>
        /// When controlIsParent is true, a new popup is created inside control; otherwise control
        /// itself is wrapped and no tag is assigned here.
        /// </summary>
        protected ToolbarDropDownMenu(ICommandBar parentCommandBar, CommandBarPopup control, bool controlIsParent)
            : base(parentCommandBar)
        {
            if (controlIsParent)
            {
                _popup =
                    (CommandBarPopup) control.Controls.Add(ControlType, Type.Missing, Type.Missing, Type.Missing, true);
                InitDropDownMenu(Toolbar.GetUniqueId().ToString());
            }
            else
            {
                // No tag is set on this path, so RereferenceComponent can only find this popup if
                // UniqueControlTag is set some other way.
                _popup = control;
            }
        }

        #region Properties
        public override object Tag
        {
            get { return base.Tag; }
            set
            {
                base.Tag = value;
                if (_menuPopup != null)
                {
                    _menuPopup.Tag = value;
                }
            }
        }

        /// <summary>
        /// Used to get elements of the toolbar drop down menu
        /// </summary>
        public List<ICommandBarComponent> Items
        {
            get { return _items; }
        }

        public CommandBarPopup Popup
        {
            get { return _popup; }
            set
            {
                _popup = value;
            }
        }

        public IDropDownMenu MenuPopup
        {
            get { return _menuPopup; }
            set { _menuPopup = value; }
        }

        /// <summary>
        /// Reads only check the popup; the title is never stored, and the setter discards its
        /// value.
        /// </summary>
        public string Title
        {
            get
            {
                ValidatePopup();
                return string.Empty;
            }
            set
            {
            }
        }

        public override bool Visible
        {
            get
            {
                ValidatePopup();

                return _popup.Visible;
            }
            set
            {
                ValidatePopup();

                _popup.Visible = value;

                if (_menuPopup != null)
                {
                    _menuPopup.Visible = value;
                }
            }
        }

        public override string Label
        {
            get
            {
                ValidatePopup();

                return _popup.Caption;
            }
            set
            {

                ValidatePopup();
                // A null label throws before anything changes, so the popup and the mirror keep
                // their old caption.
                ExceptionHelper.ThrowIfArgumentNull(value, "Label");
                _popup.Caption = value;

                if (_menuPopup != null)
                {
                    _menuPopup.Label = value;
                }
            }
        }

        public override bool Enabled
        {
            get
            {
                ValidatePopup();

                return _popup.Enabled;
            }
            set
            {
                ValidatePopup();

                _popup.Enabled = value;
                if (_menuPopup != null)
                {
                    _menuPopup.Enabled = value;
                }
            }
        }

        public override string Description
        {
            get
            {
                ValidatePopup();

                return _popup.DescriptionText;
            }
            set
            {
                ValidatePopup();
                ExceptionHelper.ThrowIfArgumentNull(value, "Description");
                _popup.DescriptionText = value;

                if (_menuPopup != null)
                {
                    _menuPopup.Description = value;
                }
            }
        }

        /// <summary>
        /// Images are not applied to the popup; reads still check the popup and then return null.
        /// </summary>
        public override System.Drawing.Image Image
        {
            get { ValidatePopup();
                return null;
            }
            set { }
        }

        public override System.Drawing.Image MaskImage
        {
            get { ValidatePopup();
                return null;
            }
            set { }
        }

        public override string ScreenTip
        {
            get
            {
                ValidatePopup();

                return _popup.TooltipText;
            }
            set
            {
                ValidatePopup();
                ExceptionHelper.ThrowIfArgumentNull(value, "ScreenTip");
                _popup.TooltipText = value;

                if (_menuPopup != null)
                {
                    _menuPopup.ScreenTip = value;
                }
            }
        }

        public override string SuperTip
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public override bool BeginGroup
        {
            get
            {
                ValidatePopup();

                return _popup.BeginGroup;
            }
            set
            {
                ValidatePopup();

                _popup.BeginGroup = value;
                if (_menuPopup != null)
                {
                    (_menuPopup as ToolbarDropDownMenu).BeginGroup = value;
                }
            }
        }

        #endregion
        
        #region User methods
        /// <summary>
        /// Add a child object to the drop down menu (another drop down menu).
        /// </summary>
        /// <typeparam name="T">Type of object to add to the drop down menu. This type can be an IDropDownMenu, IButton, or ISeparator.</typeparam>
        /// <param name="cp">Component properties.</param>
        /// <returns>Object added to this drop down menu.</returns>
        public T Add<T>(ComponentProperties cp)
            where T : ICommandBarComponent
        {
            ValidatePopup();

            // The child is created inside this popup; the begin-group check runs before the child
            // joins Items, so it looks at the item before it.
            T childObject = ToolbarComponentFactory.CreateComponent<T>(ParentCommandBar, _popup);
            childObject.LoadProperties(cp);
            BaseToolbarComponent baseMenuItem = (BaseToolbarComponent)(object)childObject;
            SetBeginGroup(baseMenuItem);
            AddItem(childObject);

            if (_menuPopup != null)
            {
                // Exact type checks, so a subclass such as ToolbarMenu or ToolbarSplitButton gets
                // no mirror in the main menu.
                if (baseMenuItem.GetType().Equals(typeof(ToolbarButton)))
                {
                    (baseMenuItem as ToolbarButton).MenuButton = _menuPopup.Add<IButton>(cp);
                }
                else if (baseMenuItem.GetType().Equals(typeof(ToolbarToggleButton)))
                {
                    (baseMenuItem as ToolbarToggleButton).MenuButton = _menuPopup.Add<IToggleButton>(cp);
                }
                else if (baseMenuItem.GetType().Equals(typeof(ToolbarDropDownMenu)))
                {
                    (baseMenuItem as ToolbarDropDownMenu).MenuPopup = _menuPopup.Add<IDropDownMenu>(cp);
                }
                else if (baseMenuItem.GetType().Equals(typeof(ToolbarSeparator)))
                {
                    // The mirrored separator is not kept; separators have no state that later
                    // needs syncing.
                    _menuPopup.Add<ISeparator>(cp);
                }
            }

            return childObject;
        }
        #endregion

        #region Private Methods
        private void AddItem(ICommandBarComponent item)
        {
            _items.Add(item);
        }

        /// <summary>
        /// This is called inside of Add<T>.
        /// If the last item in the Items list is a separator, then the item will be given a begin group.
        /// If this is used anywhere else, you may get unexpected BeginGroup values.
        /// </summary>
        /// <param name="item">Component to check if last item in toolbar drop down is a separator.</param>
        private void SetBeginGroup(BaseToolbarComponent item)
        {
            // Example: after adding [button, separator], the next item added starts a group.
            if ((Items.Count > 0) && (Items[Items.Count - 1] is ISeparator))
            {
                item.BeginGroup = true;
            }
        }

        /// <summary>
        /// Validate the drop down menu. If the menu has not been initialized, it will throw an exception telling the user so.
        /// If the toolbar drop down's reference is lost, it will re-reference it.
        /// </summary>
        public void ValidatePopup()
        {
            if (_popup == null)
            {
                // The message string goes into the parameter-name slot of ArgumentNullException.
                throw new ArgumentNullException("Popup hasn't been initialized yet.");
            }
            VerifyPopup();
        }

        private void VerifyPopup()
        {
            try
            {
                // Any COM property read fails once Office has dropped the control, which triggers
                // the lookup by tag below.
                var id = _popup.Id;
            }
            catch
            {
                RereferenceComponent();
            }
        }

        public override void RereferenceComponent()
        {
            object controlTag = UniqueControlTag;
            // FindControl returns null when no control has the tag, which leaves _popup null and
            // makes the next ValidatePopup throw.
            _popup =
                ((CommandBarPopup)
                 ParentToolbar.ApplicationCommandBars.FindControl(ControlType, Type.Missing, controlTag, Type.Missing));
            // Children are re-found too, since their references go stale together with the
            // parent's.
            foreach (ICommandBarComponent item in Items)
            {
                (item as BaseToolbarComponent).RereferenceComponent();
            }
        }

        /// <summary>
        /// Initializes the drop down menu.
        /// The UniqueControlTag is the ID to reference the component at a later time.
        /// </summary>
        private void InitDropDownMenu(string tag)
        {
            // The same tag goes on the Office control and into UniqueControlTag, so FindControl
            // can match it later.
            _popup.Tag = UniqueControlTag = tag;
        }
        #endregion


        public override void LoadProperties(ComponentProperties cp)
        {
            // The mirror must exist before base.LoadProperties runs, so the property setters there
            // reach it as well.
            if (!_isSubItem)
            {
                GeneratePopupForMenu(cp);
            }
            base.LoadProperties(cp);

            if (cp.Title != null)
            {
                Title = cp.Title;
            }
        }

        protected virtual void GeneratePopupForMenu(ComponentProperties cp)
        {
            // Mirrors this menu into the shared main menu using the same properties.
            _menuPopup = ParentToolbar.SelraNiaMenu.Add<IDropDownMenu>(cp);
        }

        /// <summary>
        /// Lets the command bar copy and the main-menu copy be shown or hidden independently.
        /// </summary>
        protected override void SetButtonVisibility(bool showInCommandBar, bool showInMenu)
        {
            if (_popup != null)
            {
                _popup.Visible = showInCommandBar;
            }

            if (_menuPopup != null)
            {
                _menuPopup.Visible = showInMenu;
            }
        }

    }
}
