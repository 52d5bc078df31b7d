/*
 * Shared base for drop-down and gallery controls. It turns selection events from the wrapped
 * ribbon list into ListControlEventArgs. It also looks up items by tag and adds buttons under the
 * list, registering each one both here and in the wrapped list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;

namespace SelraNia.Office.Common.Ribbon
{
    public abstract class RibbonListControl : BaseRibbonButton, IListControl
    {
        public abstract List<ListItem> Items { get; }
        public abstract string SelectedItemID { get; set; }
        public abstract string Title { get; set; }

        private readonly List<IButton> _buttons = new List<IButton>();

        protected RibbonListControl(IUIExtension ext, ICommandBar parent) : base(ext, parent)
        {
        }

        public override Image MaskImage
        {
            get { return null; }
            set { }
        }

        public List<IButton> Buttons
        {
            get { return _buttons; }
        }

        public event EventHandler<ListControlEventArgs> SelectionChanged;

        protected void OnSelectionChanged(ListControlEventArgs args)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, args);
        }

        /// <summary>
        /// The sender is expected to be the wrapped core list control. The selected index and item
        /// are read from it when the event fires.
        /// </summary>
        protected void SelectionChangedHandler(object sender, RibbonControlEventArgs e)
        {
            var lc = (RibbonCore.RibbonListControl) sender;
            var ci = new RibbonControlInfo(e.Control);
            OnSelectionChanged(new ListControlEventArgs(ci, lc.SelectedItemIndex, lc.GetSelectedItem()));
        }

        /// <summary>
        /// An item matches only if its Tag's runtime type is exactly T and equals tag. For example,
        /// tag 5 as int matches a Tag of int 5 but not long 5, and with T as object a tagged item
        /// matches only if its Tag is a plain object. A null tag returns the first item whose Tag
        /// is null. Otherwise the result is null.
        /// </summary>
        public ListItem FindItemByTag<T>(T tag)
        {
            foreach (var item in Items)
            {
                if (item.Tag != null)
                {
                    if (!item.Tag.GetType().Equals(typeof (T)))
                        continue;

                    var t = (T) item.Tag;
                    if (tag == null || !tag.Equals(t))
                        continue;

                    return item;
                }
                else if (tag == null)
                    return item;
            }

            return null;
        }

        public IButton AddButton(ComponentProperties cp)
        {
            IButton item = RibbonComponentFactory.CreateComponent<IButton>(UIExtension, ParentCommandBar);
            item.LoadProperties(cp);

            // The factory builds a RibbonButton for IButton, so this cast holds.
            var wrap = (RibbonButton) item;

            _buttons.Add(item);

            // The button is attached to the wrapped list both as its parent and in its Buttons
            // collection, mirroring the wrapper's _buttons.
            wrap.WrappedObject.Parent = WrappedObject;

            ((RibbonCore.RibbonListControl) WrappedObject).Buttons.Add((RibbonCore.RibbonButton) wrap.WrappedObject);

            return item;
        }
    }
}
