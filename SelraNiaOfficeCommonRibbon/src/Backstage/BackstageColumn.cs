/*
 * Wraps a core backstage column built for a given column number and exposes its groups as a keyed
 * dictionary. The dictionary's add and remove events feed the core column's Groups collection,
 * using each group's CoreGroup. This keeps the wrapper and the core column in step as groups
 * change. CoreColumn hands the core object to the tab that owns the column.
 */
using System;
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.RibbonCore;
using Core = SelraNia.Office.Common.RibbonCore.Backstage;

namespace SelraNia.Office.Common.Ribbon.Backstage
{
    public class BackstageColumn : BaseRibbonComponent, IBackstageColumn
    {
        #region Internal Vars

        private readonly Core.RibbonBackstageColumn _column;
        private readonly EventDictionary<string, IBackstageGroup> _groups;

        #endregion Internal Vars

        #region Constructor

        public BackstageColumn(RibbonUIExtension ext, Core.BackstageColumnNumber num)
            : base(ext, null)
        {
            // The column number decides which core column is built. A tab creates one column with
            // First and one with Second.
            this._column = new Core.RibbonBackstageColumn(ext.RibbonExtension, num);
            this._groups = new EventDictionary<string, IBackstageGroup>();
            // Handlers are attached before the dictionary is reachable through Groups, so no group
            // can be added without reaching the core column.
            this._groups.ItemAdded += Groups_ItemAdded;
            this._groups.ItemRemoved += Groups_ItemRemoved;
        }

        #endregion Constructor

        #region Event Handling

        private void Groups_ItemRemoved(object sender, EventDictionary<string, IBackstageGroup>.ItemEventArgs args)
        {
            // Only BackstageGroup values are accepted. Another IBackstageGroup implementation
            // fails this cast, and the same holds on add.
            var g = (BackstageGroup) args.Item.Value;
            this._column.Groups.Remove(g.CoreGroup);
        }

        private void Groups_ItemAdded(object sender, EventDictionary<string, IBackstageGroup>.ItemEventArgs args)
        {
            var g = (BackstageGroup)args.Item.Value;
            this._column.Groups.Add(g.CoreGroup);
        }

        #endregion Event Handling

        #region Visual Properties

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

        #endregion Visual Properties

        #region Wrapped Object

        public override RibbonComponent WrappedObject
        {
            get { return _column; }
        }

        public Core.RibbonBackstageColumn CoreColumn
        {
            get { return _column; }
        }

        #endregion Wrapped Object

        public System.Collections.Generic.IDictionary<string, IBackstageGroup> Groups
        {
            get { return _groups; }
        }
    }
}
