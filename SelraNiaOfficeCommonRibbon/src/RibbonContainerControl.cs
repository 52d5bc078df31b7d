/*
 * Base for ribbon controls that hold children. It keeps the child wrappers in a list that
 * subclasses fill, and reports itself as always visible and enabled. Attempts to change either are
 * ignored.
 */
using System.Collections.Generic;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Office.Common.Ribbon
{
    public abstract class RibbonContainerControl : BaseRibbonComponent
    {
        protected readonly List<ICommandBarComponent> _items = new List<ICommandBarComponent>();

        protected RibbonContainerControl(IUIExtension ext, ICommandBar parent) : base(ext, parent)
        {
        }

        public List<ICommandBarComponent> Items
        {
            get { return _items; }
        }

        public override bool Visible
        {
            get { return true; }
            set { }
        }

        public override bool Enabled
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Implementations create a child of type T, load cp into it and attach it. T must be one
        /// of the factory's supported interfaces.
        /// </summary>
        public abstract T Add<T>(ComponentProperties cp) where T : ICommandBarComponent;
    }
}
