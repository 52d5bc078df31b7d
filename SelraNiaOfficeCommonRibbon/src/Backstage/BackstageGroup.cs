/*
 * Wraps a core backstage group made of a primary button plus top and bottom item lists. There is
 * one event dictionary per list. Each forwards the WrappedObject of every added or removed control
 * into the matching core collection. MainButton places a button's CoreButton into the core group's
 * primary item. Label, Enabled and Description map onto the core group's label, enabled flag and
 * helper text. A column adds the group to its core list through CoreGroup.
 */
using System;
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.RibbonCore;
using Core = SelraNia.Office.Common.RibbonCore.Backstage;

namespace SelraNia.Office.Common.Ribbon.Backstage
{
    public class BackstageGroup : BaseRibbonComponent, IBackstageGroup
    {
        #region Internal Vars

        private readonly Core.RibbonBackstageGroup _group;
        /// <summary>
        /// Kept so the getter returns the same wrapper that was set. The core group holds only the
        /// underlying core button.
        /// </summary>
        private IBackstageButton _mainButton;
        private readonly EventDictionary<string, IBackstageControl> _topItems;
        private readonly EventDictionary<string, IBackstageControl> _bottomItems;

        #endregion Internal Vars

        #region Constructor

        public BackstageGroup(RibbonUIExtension ext)
            : base(ext, null)
        {
            // The dictionaries and handlers are created before _group. This order is harmless,
            // because no item can be added until the constructor has returned.
            _topItems = new EventDictionary<string, IBackstageControl>();
            _topItems.ItemAdded += TopItems_ItemAdded;
            _topItems.ItemRemoved += TopItems_ItemRemoved;
            _bottomItems = new EventDictionary<string, IBackstageControl>();
            _bottomItems.ItemAdded += BottomItems_ItemAdded;
            _bottomItems.ItemRemoved += BottomItems_ItemRemoved;

            _group = new Core.RibbonBackstageGroup(ext.RibbonExtension);
        }

        #endregion Constructor

        #region Event Handling

        private void TopItems_ItemAdded(object sender, EventDictionary<string, IBackstageControl>.ItemEventArgs args)
        {
            // The value must derive from BackstageControl. The core item list holds the core
            // component behind each control, not the wrapper itself.
            this._group.TopItems.Items.Add(((BackstageControl)args.Item.Value).WrappedObject);
        }

        private void TopItems_ItemRemoved(object sender, EventDictionary<string, IBackstageControl>.ItemEventArgs args)
        {
            this._group.TopItems.Items.Remove(((BackstageControl)args.Item.Value).WrappedObject);
        }

        private void BottomItems_ItemAdded(object sender, EventDictionary<string, IBackstageControl>.ItemEventArgs args)
        {
            // Same mapping as the top list, but into the core group's bottom section.
            this._group.BottomItems.Items.Add(((BackstageControl)args.Item.Value).WrappedObject);
        }

        private void BottomItems_ItemRemoved(object sender, EventDictionary<string, IBackstageControl>.ItemEventArgs args)
        {
            this._group.BottomItems.Items.Remove(((BackstageControl)args.Item.Value).WrappedObject);
        }

        #endregion Event Handling

        public IBackstageButton MainButton
        {
            get
            {
                return _mainButton;
            }
            set
            {
                // The field is replaced before the cast. Setting null, or a value that is not a
                // BackstageButton, throws on the next line after _mainButton has already changed.
                _mainButton = value;
                Core.RibbonBackstageButton b = ((BackstageButton)value).CoreButton;
                // Overwrites any earlier primary button in the core group, which holds only one.
                this._group.PrimaryItem.PrimaryButton = b;
            }
        }

        public System.Collections.Generic.IDictionary<string, IBackstageControl> TopItems
        {
            get
            {
                return _topItems;
            }
        }

        public System.Collections.Generic.IDictionary<string, IBackstageControl> BottomItems
        {
            get
            {
                return _bottomItems;
            }
        }

        public override bool Visible
        {
            get { return true; }
            set { throw new NotImplementedException(); }
        }

        public override string Label
        {
            get { return this._group.Label; }
            set { this._group.Label = value; }
        }

        public override bool Enabled
        {
            get { return this._group.Enabled; }
            set { this._group.Enabled = value; }
        }

        public override RibbonComponent WrappedObject
        {
            get { return _group; }
        }

        public Core.RibbonBackstageGroup CoreGroup
        {
            get
            {
                return (Core.RibbonBackstageGroup) WrappedObject;
            }
        }

        public string Description
        {
            // Description is stored as the core group's HelperText.
            get { return this._group.HelperText; }
            set { this._group.HelperText = value; }
        }
    }
}
