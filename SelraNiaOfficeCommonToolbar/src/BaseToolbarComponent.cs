namespace SelraNia.Office.Common.Toolbar
{
    using SelraNia.Office.Common.CommandBar;

    /// <summary>
    /// Provides the foundation for all components that are common to
    /// command bars (menu, toolbar, status bar, etc).
    /// </summary>
    public abstract class BaseToolbarComponent : BaseCommandBarComponent
    {

        /// <summary>
        /// Gets/sets a value indicating if a separator bar is displayed on the
        /// left side of the toolbar item.
        /// </summary>
        public abstract bool BeginGroup { get; set; }

        /// <summary>
        /// Reestablishes the internal object references to the components of
        /// the CommandBar structure, such as the Microsoft CommandBar
        /// object model.
        /// </summary>
        /// <remarks>
        /// This is called whenever the user switch between documents in the CommandBar
        /// AddIn (normal Word sessions usually uses one Word window, which means this
        /// method is never called).
        /// </remarks>
        public abstract void RereferenceComponent();

        /// <summary>
        /// Set on the menu copy of a toolbar button, so code can tell the two representations
        /// apart.
        /// </summary>
        private bool _isMenuItem;
        /// <summary>
        /// Gets/sets a value indicating if this component is defined
        /// as a menu item.
        /// </summary>
        public bool IsMenuItem
        {
            get
            {
                return _isMenuItem;
            }
            set
            {
                _isMenuItem = value;
            }
        }


        /// <summary>
        /// Office controls can be found again by tag after a window switch, so this value must be
        /// set and unique before RereferenceComponent is relied on.
        /// </summary>
        private string _uniqueControlTag;
        /// <summary>
        /// Gets/sets the unique control tag (used for re-referencing the component if necessary).
        /// </summary>
        public string UniqueControlTag
        {
            get
            {
                return _uniqueControlTag;
            }
            set
            {
                _uniqueControlTag = value;
            }
        }

        /// <summary>
        /// Gets the parent toolbar.
        /// </summary>
        public Toolbar ParentToolbar
        {
            get
            {
                // The cast throws InvalidCastException if the parent is any ICommandBar other than
                // Toolbar.
                return (Toolbar)ParentCommandBar;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"></param>
        public BaseToolbarComponent(ICommandBar parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Loads a set of predefined properties for the component.
        /// </summary>
        /// <param name="cp">Predefined properties.</param>
        public override void LoadProperties(ComponentProperties cp)
        {
            // Only the label is common to all components; a null label leaves the existing one
            // untouched.
            if (cp.Label != null)
            {
                Label = cp.Label;
            }
        }
    }
}
