/*
 * Wraps a core backstage tab that always has exactly two columns. The constructor first builds the
 * first and second BackstageColumn wrappers. It then creates the core tab from their CoreColumn
 * objects, so the columns exist before the tab that holds them. Visible, Label and Enabled map
 * onto the core tab. Backstage adds CoreTab to its core tab list.
 */
using System;
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.RibbonCore;
using Core = SelraNia.Office.Common.RibbonCore.Backstage;

namespace SelraNia.Office.Common.Ribbon.Backstage
{
    public class BackstageTab : BaseRibbonComponent, IBackstageTab
    {
        #region Internal Vars

        private readonly Core.RibbonBackstageTab _tab;

        #endregion Internal Vars

        public BackstageTab(RibbonUIExtension ext)
            : base(ext, null)
        {
            FirstColumn = new BackstageColumn(ext, Core.BackstageColumnNumber.First);
            SecondColumn = new BackstageColumn(ext, Core.BackstageColumnNumber.Second);
            // The columns are fixed at construction, and FirstColumn and SecondColumn have private
            // setters. This means the wrappers and the core tab's columns cannot drift apart.
            _tab = new Core.RibbonBackstageTab(ext.RibbonExtension, ((BackstageColumn) FirstColumn).CoreColumn, ((BackstageColumn) SecondColumn).CoreColumn);
        }

        #region Visual Properties

        public override bool Visible
        {
            get { return this._tab.Visible; }
            set { this._tab.Visible = value; }
        }

        public override string Label
        {
            get { return this._tab.Label; }
            set { this._tab.Label = value; }
        }

        public override bool Enabled
        {
            get { return this._tab.Enabled; }
            set { this._tab.Enabled = value; }
        }

        #endregion Visual Properties

        #region Wrapped Object

        public IBackstageColumn FirstColumn { get; private set; }

        public IBackstageColumn SecondColumn { get; private set; }

        public override RibbonComponent WrappedObject
        {
            get { return _tab; }
        }

        public Core.RibbonBackstageTab CoreTab
        {
            // WrappedObject always returns _tab, so this cast cannot fail.
            get { return (Core.RibbonBackstageTab) WrappedObject; }
        }

        #endregion Wrapped Object
    }
}
