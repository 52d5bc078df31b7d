/*
 * Wraps a core ribbon backstage object and exposes its tabs as a keyed dictionary of IBackstageTab
 * values. Adding or removing a tab through Tabs raises the dictionary's events. The handlers wired
 * in the constructor copy that change into the wrapped backstage's own tab list, using each tab's
 * CoreTab. The caller supplies the wrapped backstage; this class does not create it.
 */
using System;
using System.Collections.Generic;
using Core = SelraNia.Office.Common.RibbonCore.Backstage;
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.RibbonCore;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Office.Common.Ribbon.Backstage
{
    public class Backstage : BaseRibbonComponent, IBackstage
    {
        #region Internal Vars

        /// <summary>
        /// Core backstage supplied by the caller. Every tab change made through Tabs is copied into
        /// its Tabs collection.
        /// </summary>
        private readonly Core.RibbonBackstage _backstage;
        private readonly EventDictionary<string, IBackstageTab> _tabs;

        #endregion Internal Vars

        #region Constructor

        public Backstage(IUIExtension ext, Core.RibbonBackstage wrappedObject)
            : base(ext, null)
        {
            // A null wrapped object is rejected up front, because both tab handlers dereference
            // it.
            if (wrappedObject == null)
            {
                throw new ArgumentNullException("wrappedObject");
            }
            _backstage = wrappedObject;
            _tabs = new EventDictionary<string, IBackstageTab>();
            // Subscribing here means tabs added to Tabs later reach the core object. Only the tab
            // values are passed on, never the keys.
            _tabs.ItemAdded += Tabs_ItemAdded;
            _tabs.ItemRemoved += Tabs_ItemRemoved;
        }

        #endregion Constructor

        #region Event Handling

        private void Tabs_ItemAdded(object sender, EventDictionary<string, IBackstageTab>.ItemEventArgs args)
        {
            // The value must be a BackstageTab. Any other IBackstageTab implementation throws
            // InvalidCastException here.
            var tab = (BackstageTab)args.Item.Value;
            this._backstage.Tabs.Add(tab.CoreTab);
        }

        private void Tabs_ItemRemoved(object sender, EventDictionary<string, IBackstageTab>.ItemEventArgs args)
        {
            var tab = (BackstageTab)args.Item.Value;
            this._backstage.Tabs.Remove(tab.CoreTab);
        }

        #endregion Event Handling

        /// <summary>
        /// Returns the live event dictionary, so callers edit tabs through it and the core list
        /// follows.
        /// </summary>
        public IDictionary<string, IBackstageTab> Tabs
        {
            get
            {
                return this._tabs;
            }
        }

        public override bool Visible
        {
            get { return true; }
            set { throw new NotImplementedException(); }
        }

        public override string Label
        {
            get { return null; }
            set { throw new NotImplementedException(); }
        }

        public override bool Enabled
        {
            get { return true; }
            set { throw new NotImplementedException(); }
        }

        public override RibbonComponent WrappedObject
        {
            get { throw new NotImplementedException(); }
        }
    }
}
