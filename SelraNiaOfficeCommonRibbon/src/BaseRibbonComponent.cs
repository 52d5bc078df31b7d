/*
 * Root of the ribbon component wrappers. It hands the extension and parent command bar to the base
 * class, exposes them cast to their ribbon types, and forwards Invalidate to the wrapped ribbon
 * object that each subclass supplies.
 */
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;

namespace SelraNia.Office.Common.Ribbon
{
    public abstract class BaseRibbonComponent : BaseCommandBarComponent
    {
        protected BaseRibbonComponent(IUIExtension ext, ICommandBar parent)
        {
            _ext = ext;
            _parent = parent;
        }

        public RibbonUIExtension RibbonUIExtension
        {
            // The explicit cast throws InvalidCastException when the component was built with a
            // different IUIExtension implementation.
            get { return (RibbonUIExtension) UIExtension; }
        }

        protected RibbonTab ParentRibbonTab
        {
            get { return (RibbonTab) ParentCommandBar; }
        }

        public override void LoadProperties(ComponentProperties cp) {}

        public override void Invalidate() { WrappedObject.Invalidate(); }

        public abstract RibbonComponent WrappedObject { get; }
        public virtual bool IsSubItem { get; set; }
    }
}
