/*
 * Groups toolbar components without creating an Office control of its own: Add builds each child
 * through ToolbarComponentFactory directly on the toolbar's native command bar and records it in
 * Items. The first child is given BeginGroup, so the group opens with a dividing line. Label,
 * Visible and Enabled are fixed values, and re-referencing is passed on to the children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Office.Common.Toolbar
{
    public class ToolbarGroup : BaseToolbarComponent, IGroup, IContainerComponent
    {
        private List<ICommandBarComponent> _items = new List<ICommandBarComponent>();

        public ToolbarGroup(ICommandBar parent)
            : base(parent)
        {
        }

        #region Properties
        public List<ICommandBarComponent> Items
        {
            get { return _items; }
        }

        public Image Image
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override bool Visible
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// BeginGroup is only stored in this field; with no control behind the group, setting it
        /// changes nothing on the command bar.
        /// </summary>
        private bool _beginGroup;
        public override bool BeginGroup
        {
            get { return _beginGroup; }
            set { _beginGroup = value; }
        }

        public override string Label
        {
            get { return string.Empty; }
            set { }
        }

        public override bool Enabled
        {
            get { return true; }
            set { }
        }
        #endregion

        #region User Methods
        public T Add<T>(ComponentProperties cp)
            where T : ICommandBarComponent
        {
            // Children are placed on ParentToolbar.NativeCommandBar rather than in a popup, so
            // they sit inline on the toolbar. LoadProperties runs before AddItem, so for the first
            // child AddItem's BeginGroup overrides whatever cp set.
            T item = ToolbarComponentFactory.CreateComponent<T>(ParentCommandBar, ParentToolbar.NativeCommandBar);
            item.LoadProperties(cp);

            AddItem(item);
            return item;
        }
        #endregion

        #region Private methods
        private void AddItem<T>(T item)
            where T : ICommandBarComponent
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (_items.Count == 0)
            {
                (item as BaseToolbarComponent).BeginGroup = true;
            }

            _items.Add(item);
        }
        #endregion

        #region IComponent implementations
        /// <summary>
        /// The group holds no Office reference that could go stale, so only its children need
        /// re-referencing.
        /// </summary>
        public override void RereferenceComponent()
        {
            foreach (ICommandBarComponent item in Items)
            {
                (item as BaseToolbarComponent).RereferenceComponent();
            }
        }
        #endregion
    }
}
