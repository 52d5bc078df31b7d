/*
 * Button group container that creates its wrapped ribbon group up front and nests child controls
 * under it.
 */
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;

namespace SelraNia.Office.Common.Ribbon
{
    public class RibbonButtonGroup : RibbonContainerControl, IButtonGroup
    {
        private RibbonCore.RibbonButtonGroup _btnGroup;

        public RibbonButtonGroup(IUIExtension ext, ICommandBar parent) : base(ext, parent)
        {
            _btnGroup = new RibbonCore.RibbonButtonGroup(RibbonUIExtension.RibbonExtension);
        }

        public override string Label
        {
            get { return _btnGroup.Label; }
            set { _btnGroup.Label = value; }
        }

        public override RibbonComponent WrappedObject
        {
            get { return _btnGroup; }
        }

        public override T Add<T>(ComponentProperties cp)
        {
            // The child gets the tab as its parent command bar, not this group. Only the wrapped
            // objects record the nesting.
            var item = RibbonComponentFactory.CreateComponent<T>(UIExtension, ParentCommandBar);

            item.LoadProperties(cp);

            // T is generic, so the cast goes through object. It throws if the created item is not
            // a BaseRibbonComponent.
            var wrap = (BaseRibbonComponent) (object) item;

            // The child is linked both ways, as parent and as item, and the wrapper is also kept
            // in _items.
            wrap.WrappedObject.Parent = _btnGroup;
            _btnGroup.Items.Add(wrap.WrappedObject);
            _items.Add(item);

            return item;
        }
    }
}
