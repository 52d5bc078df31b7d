namespace SelraNia.Office.Common.Toolbar
{
    using System;
    using System.Drawing;

    using SelraNia.Client.Common.Utils;
    using SelraNia.Common.Logging;
    using SelraNia.Office.Common.CommandBar;

    using Microsoft.Office.Core;

    /// <summary>
    /// Represents a button inside the Commands Collection object in
    /// Microsoft.Office.Interop.Word.CommandBar structure.  Will be rendered inside the Microsoft
    /// Office toolbar.
    /// </summary>
    /// <remarks>
    /// This class derives from the BaseToolbarComponent class.
    /// </remarks>
    public partial class ToolbarButton : BaseToolbarButton, IButton
    {
        #region Private members
        private readonly object ControlType = MsoControlType.msoControlButton;
        /// <summary>
        /// True for items created inside a popup; such items get no menu copy of their own.
        /// </summary>
        private readonly bool _isSubItem;
        protected CommandBarButton _coreButton;
        /// <summary>
        /// The menu copy of this toolbar button; most property setters mirror their value onto it
        /// so both stay in step.
        /// </summary>
        protected IButton _menuButton;
        private IButton _toolbarButton;
        #endregion

        /// <summary>
        /// Reference to the menu representation of the component (just a menu item instead of a button).
        /// </summary>
        public IButton MenuButton
        {
            get
            {
                return _menuButton;
            }
            set
            {
                // The assigned value must be a ToolbarButton, or the casts below throw
                // InvalidCastException.
                _menuButton = value;
                ((ToolbarButton)_menuButton).IsMenuItem = true;
                ((ToolbarButton)_menuButton).Button = this;
                // A click on the menu item is re-raised as a click on this toolbar button, so
                // subscribers only need to attach here.
                _menuButton.Click += new EventHandler<ClickEventArgs>(ButtonMenu_Click);
            }
        }
        
        /// <summary>
        /// Reference to the toolbar button that this menu item belongs to.
        /// </summary>
        public IButton Button 
        {
            get
            {
                return _toolbarButton;
            }
            set
            {
                _toolbarButton = value;
            }
        }
        
        /// <summary>
        /// Gets/sets the Tag.
        /// </summary>
        public override object Tag
        {
            get
            {
                return base.Tag;
            }
            set
            {
                base.Tag = value;

                // The tag is mirrored so a handler sees the same Tag from either representation.
                if (_menuButton != null)
                {
                    _menuButton.Tag = value;
                }
            }
        }

        public override bool Visible
        {
            get
            {
                ValidateButton();
                return _coreButton.Visible; 
            }
            set
            {
                ValidateButton();
                // Returns early when nothing changes, which also leaves the menu item's visibility
                // as it is.
                if (_coreButton.Visible == value)
                {
                    return;
                }
                _coreButton.Visible = value;
                if (_menuButton != null)
                {
                    _menuButton.Visible = value;
                }
            }
        }

        public override bool Enabled
        {
            get
            {
                ValidateButton();
                return _coreButton.Enabled; 
            }
            set
            { 
                ValidateButton();
                // Enabled is always written, unlike Visible, and then copied to the menu item.
                _coreButton.Enabled = value;
                if (_menuButton != null)
                {
                    _menuButton.Enabled = value;
                }
            }
        }

        public override string Label
        {
            get
            {
                ValidateButton();
                return _coreButton.Caption;   
            }
            set
            {
                ValidateButton();
                // Null is rejected because Office captions cannot be null; LoadProperties only
                // passes non-null values.
                ExceptionHelper.ThrowIfArgumentNull(value, "Label");

                _coreButton.Caption = value;
                if (_menuButton != null)
                {
                    _menuButton.Label = value;
                }
            }
        }

        /// <summary>
        /// Indicates if the label text should be shown in the toolbar.
        /// </summary>
        protected bool ShowLabel { get; set; }

        public override string Description
        {
            get
            {
                ValidateButton();
                return _coreButton.DescriptionText;
            }
            set
            {
                ValidateButton();
                ExceptionHelper.ThrowIfArgumentNull(value, "Description");

                _coreButton.DescriptionText = value;
                if (_menuButton != null)
                {
                    _menuButton.Description = value;
                }
            }
        }

        public override Image Image
        {
            get
            {
                ValidateButton();
                // Each read converts the Office picture into a new Image.
                return IPictureDispHelper.ConvertIPictureDispToImage(_coreButton.Picture);
            }
            set
            { 
                ValidateButton();
                ExceptionHelper.ThrowIfArgumentNull(value, "Image");

                _coreButton.Picture = IPictureDispHelper.ConvertImageToIPictureDisp(value);

                // The style is reset on every image change, so ShowLabel must be set before the
                // image is assigned for it to take effect.
                if (ShowLabel)
                {
                    _coreButton.Style = MsoButtonStyle.msoButtonIconAndCaption;
                }
                else
                {
                    _coreButton.Style = MsoButtonStyle.msoButtonIcon;
                }                
                // The same Image object is handed to the menu item, which converts it again for
                // its own control.
                if (_menuButton != null)
                {
                    _menuButton.Image = value;
                }
            }
        }

        public override Image MaskImage
        {
            get
            {
                ValidateButton();
                return IPictureDispHelper.ConvertIPictureDispToImage(_coreButton.Mask);
            }
            set
            {
                ValidateButton();
                // Null is rejected here; a mask can be set only after an image was applied, as
                // LoadProperties orders it.
                ExceptionHelper.ThrowIfArgumentNull(value, "MaskImage");

                _coreButton.Mask = IPictureDispHelper.ConvertImageToIPictureDisp(value);
                if (_menuButton != null)
                {
                    _menuButton.MaskImage = value;
                }
            }
        }

        public override string ScreenTip
        {
            get
            {
                ValidateButton();
                return _coreButton.TooltipText;
            }
            set
            {
                ValidateButton();
                ExceptionHelper.ThrowIfArgumentNull(value, "ScreenTip");

                _coreButton.TooltipText = value;
                if (_menuButton != null)
                {
                    _menuButton.ScreenTip = value;
                }
            }
        }

        public override string SuperTip
        {
            // Word toolbars have no super tip, so reads always return an empty string.
            get
            {
                // Currently not supported
                return String.Empty;
            }
            set
            {
                // Currently not supported
            }
        }

        public override bool BeginGroup
        {
            get
            {
                ValidateButton();
                return _coreButton.BeginGroup; 
            }
            set
            {
                ValidateButton();
                _coreButton.BeginGroup = value;
                if (_menuButton != null)
                {
                    (_menuButton as ToolbarButton).BeginGroup = value;
                }
            }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        private bool _saveSelection = true;
        public bool SaveSelection
        {
            get
            {
                return _saveSelection;
            }
            set
            {
                _saveSelection = value;
            }
        }

        protected Microsoft.Office.Core.CommandBars ApplicationCommandBars
        {
            get
            {
                // Goes through ParentToolbar, so a parent that is not a Toolbar throws on first
                // use.
                return ParentToolbar.ApplicationCommandBars;
            }
        }
        #region Create button/menu components

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <remarks>
        /// Consumers should use the ToolbarComponentFactory class to get a new instance of this class.
        /// </remarks>
        /// <param name="parent">The ICommandBar object containing/associated to this control.</param>
        /// <param name="commandBar">The command bar the new control is added to.</param>
        public ToolbarButton(ICommandBar parent, Microsoft.Office.Core.CommandBar commandBar) : base(parent)
        {
            // The final true makes the control temporary, so Office drops it when the application
            // closes.
            _coreButton = (CommandBarButton)commandBar.Controls.Add(ControlType, Type.Missing, Type.Missing, Type.Missing, true);
            InitButton();
        }

        public ToolbarButton(ICommandBar parentCommandBar, CommandBarPopup parentControl) : base(parentCommandBar)
        {	
            _coreButton = (CommandBarButton)parentControl.Controls.Add(ControlType, Type.Missing, Type.Missing, Type.Missing, true);
            // Marked as a sub-item so LoadProperties does not create a menu copy of a control
            // already inside a menu.
            _isSubItem = true;
            InitButton();
        }

        /// <summary>
        /// Tags the core button with a unique id, so RereferenceComponent can find it again, and
        /// handles its clicks.
        /// </summary>
        private void InitButton()
        {
            _coreButton.Tag = UniqueControlTag = Toolbar.GetUniqueId().ToString();
            _coreButton.Click += new _CommandBarButtonEvents_ClickEventHandler(Button_Click);
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Handles the Click event of the core button.
        /// </summary>
        private void Button_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // Office's CancelDefault is left untouched, so the built-in action is not suppressed.
            RaiseClickEvent();
        }

        protected event EventHandler<ClickEventArgs> _clickEvent;
        public virtual event EventHandler<ClickEventArgs> Click
        {
            add 
            {
                _clickEvent += value;
            }
            remove
            {
                _clickEvent -= value;
            }
        }

        #endregion

        #region Private methods
        private void ButtonMenu_Click(object sender, ClickEventArgs e)
        {
            RaiseClickEvent();
        }

        ///<summary>
        /// Overridden to handle shortcut keys in a special way
        ///</summary>
        protected override void HandleShortcutKeyPress(object sender, KeyboardHookCancelledEventArgs e)
        {
            // Shortcut presses are routed through the same click event as mouse clicks so
            // subscribers handle both alike.
            ClickEventArgs _clickEventArgs = new ClickEventArgs();
            RaiseClickEvent(_clickEventArgs);
            e.Cancel = true;
        }

        protected virtual void RaiseClickEvent()
        {
            RaiseClickEvent(new ClickEventArgs());
        }

        protected virtual void RaiseClickEvent(ClickEventArgs args)
        {
            // No subscribers means the click is dropped without error.
            if (_clickEvent != null)
            {
                _clickEvent(this, args);
            }
        }

        /// <summary>
        /// Verifies that the _Button and associated objects are ready to
        /// handle property exchange.
        /// </summary>
        protected void ValidateButton()
        {
            if (_coreButton == null)
            {
                throw new NullReferenceException("Button hasn't been initialized yet.");
            }

            VerifyButtonReference();
        }

        private void VerifyButtonReference()
        {
            try
            {
                // Reading Id forces a COM call that throws once the native control is gone,
                // triggering a lookup by tag.
                int temp = _coreButton.Id;
            }
            catch
            {
                RereferenceComponent();
            }
        }

        #endregion

        #region IComponent Members

        /// <summary>
        /// Finds the core button again by its unique control tag.
        /// </summary>
        public override void RereferenceComponent()
        {
            // Retrieve it from the tag once again
            object tag = this.UniqueControlTag;
            // Searches all application command bars by the unique tag; if none matches,
            // _coreButton becomes null and later validation throws.
            _coreButton = (CommandBarButton) ApplicationCommandBars.FindControl(ControlType, Type.Missing,
                tag, Type.Missing);
        }

        /// <summary>
        /// Loads a set of predefined properties for the component.
        /// </summary>
        /// <param name="cp">Predefined properties.</param>
        public override void LoadProperties(ComponentProperties cp)
        {
            // Only top-level toolbar buttons get a menu copy, created before the base class sets
            // properties so every setter can mirror onto it.
            if (!_isSubItem)
            {
                GenerateMenuButton(cp);
                this.MenuButton.Click += new EventHandler<ClickEventArgs>(ButtonMenu_Click);
            }   
            // Defaults to showing the label; this must come before base.LoadProperties, whose
            // image setter reads ShowLabel.
            this.ShowLabel = cp.TB_ShowLabel ?? true;

            // Let base class handle it's part.
            base.LoadProperties(cp);
        }

        /// <summary>
        /// Generate MenuButton based on an API call
        /// </summary>
        /// <param name="cp"></param>
        /// <remarks>This method can be overridden for components to load any necessary AddIn specific
        /// data.</remarks>
        protected virtual void GenerateMenuButton(ComponentProperties cp)
        {
            // The menu item is built from the same properties, so it starts with the same label,
            // image and texts.
            this._menuButton = ParentToolbar.SelraNiaMenu.Add<IButton>(cp);
            ((ToolbarButton)this.MenuButton).IsMenuItem = true;
            ((ToolbarButton)this.MenuButton).Button = this;
        }
        #endregion

        protected override void SetButtonVisibility(bool showInCommandBar, bool showInMenu)
        {
            // Each side is updated only when it exists, so a sub-item without a menu copy sets
            // just its own control.
            if (this._coreButton != null)
            {
                this._coreButton.Visible = showInCommandBar;
            }
            if (this._menuButton != null)
            {
                this._menuButton.Visible = showInMenu;
            }
        }
    }
}
