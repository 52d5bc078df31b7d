namespace SelraNia.Office.Common.Toolbar
{
    using System.Drawing;

    using SelraNia.Office.Common.CommandBar;

    /// <summary>
    /// The Ribbon and Toolbar implementations of <see cref="IButton" />
    /// stem from this class.
    /// </summary>
    public abstract class BaseToolbarButton : BaseToolbarComponent
    {
        /// <summary>
        /// Gets/sets the <see cref="Image" />.
        /// </summary>
        public abstract Image Image { get; set; }

        /// <summary>
        /// Gets/sets the <see cref="Mask" />.
        /// </summary>
        public abstract Image MaskImage { get; set; }

        /// <summary>
        /// Gets/sets the <see cref="DescriptionText" />.
        /// </summary>
        public abstract string Description { get; set; }

        /// <summary>
        /// Gets/sets the <see cref="TooltipText" />.
        /// </summary>
        public abstract string ScreenTip { get; set; }

        /// <summary>
        /// Gets/sets the SuperTip.
        /// </summary>
        /// <remarks>
        /// SuperTip is not supported in Word toolbars.
        /// </remarks>
        public abstract string SuperTip { get; set; }

        /// <summary>
        /// Sets the visible state of the button.
        /// </summary>
        protected abstract void SetButtonVisibility(bool showInCommandBar, bool showInMenu);

        #region Constructors
        /// <summary>
        /// Derived constructors create the underlying Office control, so the parent passed here is
        /// what ParentToolbar later casts.
        /// </summary>
        public BaseToolbarButton(ICommandBar parent)
            : base(parent)
        {
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets/sets the Size of the component.
        /// </summary>
        /// <remarks>
        /// Support for Large controls has been removed since that technique seems
        /// to not work with MSO2003 anymore.
        /// </remarks>
        public new ControlSize Size
        {
            // The getter always reports Small, whatever was last assigned.
            get
            {
                // Always small
                return ControlSize.Small;
            }
            // Assignments are silently discarded so LoadProperties can copy cp.Size without any
            // effect.
            set
            {
                // Always small, no use to make the client code think it is
                // changing something.
            }
        }
        #endregion

        #region ComponentProperties
        /// <summary>
        /// Sets properties for the component.
        /// </summary>
        /// <param name="cp">Contains properties that should be set.</param>
        /// <remarks>
        /// This function is mainly shared between toolbar and ribbon buttons,
        /// since both can handle these properties. Extended classes
        /// have additional operations so they cannot be called from here.
        /// </remarks>
        public override void LoadProperties(ComponentProperties cp)
        {
            // Let base class set it's common properties.
            base.LoadProperties(cp);

            // Size is always small
            Size = cp.Size;

            // Image properties
            if (cp.Image != null)
            {
                // The mask is applied only when an image is also given, so a mask without an image
                // in the properties is ignored.
                Image = cp.Image;

                // Mask
                if (cp.MaskImage != null)
                {
                    MaskImage = cp.MaskImage;
                }
            }

            // Each text property is copied only when non-null, because the concrete setters throw
            // on null and an absent value should leave the current text unchanged.
            if (cp.Description != null)
            {
                Description = cp.Description;
            }

            if (cp.ScreenTip != null)
            {
                ScreenTip = cp.ScreenTip;
            }

            if (cp.SuperTip != null)
            {
                SuperTip = cp.SuperTip;
            }

            if (cp.ShortcutKey != null)
            {
                ShortcutKey = cp.ShortcutKey;
            }

            // Every location other than Menu makes the button visible in both places; only Menu
            // hides the toolbar button and keeps the menu item.
            if (cp.DisplayLocation != DisplayLocation.Menu)
            {
                // Component should appear on command bar, so both menu and toolbar
                // buttons are visible
                SetButtonVisibility(true, true);
            }
            else
            {
                // Command is only available through the menu, so only the menu button
                // is visible
                SetButtonVisibility(false, true);
            }
        }
        #endregion
    }
}
