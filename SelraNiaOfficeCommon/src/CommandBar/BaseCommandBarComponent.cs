using SelraNia.Client.Common.Utils;

namespace SelraNia.Office.Common.CommandBar
{
    /// <summary>
    /// The ribbon and toolbar components stem from this class.
    /// </summary>
    public abstract class BaseCommandBarComponent : ICommandBarComponent
    {
        protected IUIExtension _ext;
        protected ICommandBar _parent;
        private object _tag;

        #region Properties

        /// <summary>
        /// Gets the UI extension the component belongs to.
        /// </summary>
        public IUIExtension UIExtension
        {
            get { return _ext; }
        }

        /// <summary>
        /// Gets the command bar the component is on.
        /// </summary>
        public ICommandBar ParentCommandBar
        {
            get { return _parent; }
        }

        public abstract string Label { get; set; }

        public abstract bool Visible { get; set; }

        public abstract bool Enabled { get; set; }

        public virtual object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public string ObjectID { get; set; }

        public string CommandCode { get; set; }

        /// <summary>
        /// Gets whether a shortcut key assigned to the component is hooked.
        /// </summary>
        public virtual bool SupportsShortcutKeys
        {
            get { return true; }
        }

        public virtual KeyStroke ShortcutKey { get; set; }

        #endregion

        #region Methods

        public abstract void LoadProperties(ComponentProperties cp);

        /// <summary>
        /// Command bar controls show changes at once, so there is nothing to do here; the ribbon overrides it.
        /// </summary>
        public virtual void Invalidate()
        {
        }

        /// <summary>
        /// The keyboard hook calls every registered handler for each caught key stroke, so the component acts
        /// only when the stroke is its own ShortcutKey.
        /// </summary>
        public void KeyboardEventHandler(object sender, KeyboardHookCancelledEventArgs e)
        {
            if (ShortcutKey != null && ShortcutKey.Equals(e.KeyStroke))
            {
                HandleShortcutKeyPress(sender, e);
            }
        }

        /// <summary>
        /// Called when the component's shortcut key is pressed.
        /// </summary>
        protected virtual void HandleShortcutKeyPress(object sender, KeyboardHookCancelledEventArgs e)
        {
        }

        #endregion
    }
}
