/*
 * Ribbon implementation of the UI extension. It builds the core ribbon extension and its backstage
 * from the application capabilities. Command bars are stored in an event dictionary, and its add
 * and remove events mirror each tab's wrapped tab into the Office ribbon's tab list. GetXml
 * delegates to the core extension.
 */
using System.Collections.Generic;
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.Ribbon.Backstage;
using SelraNia.Office.Common.RibbonCore;

namespace SelraNia.Office.Common.Ribbon
{
    public class RibbonUIExtension : IUIExtension
    {
        public RibbonUIExtension(OfficeAppCapabilities oac)
        {
            AppCapabilities = oac;
            RibbonExtension = new RibbonCore.RibbonExtension(oac);
            // Must follow the core extension's creation, since the backstage wraps that
            // extension's Backstage.
            Backstage = new Backstage.Backstage(this, RibbonExtension.Backstage);

            _commandBars = new EventDictionary<string, ICommandBar>();
            // Subscribed before any command bar can be added, so every added tab reaches the
            // ribbon.
            _commandBars.ItemAdded += CommandBars_ItemAdded;
            _commandBars.ItemRemoved += CommandBars_ItemRemoved;
        }

        private void CommandBars_ItemRemoved(object sender, EventDictionary<string, ICommandBar>.ItemEventArgs args)
        {
            // The cast assumes every command bar is a RibbonTab. Any other ICommandBar type throws
            // InvalidCastException here and in the add handler.
            RibbonExtension.OfficeRibbon.Tabs.Remove(((RibbonTab)args.Item.Value).WrappedObject);
        }

        private void CommandBars_ItemAdded(object sender, EventDictionary<string, ICommandBar>.ItemEventArgs args)
        {
            RibbonExtension.OfficeRibbon.Tabs.Add(((RibbonTab)args.Item.Value).WrappedObject);
        }

        public RibbonExtension RibbonExtension { get; private set; }

        private readonly EventDictionary<string, ICommandBar> _commandBars;

        public void AddCommandBar(string key, ICommandBar commandBar)
        {
            // Going through the event dictionary raises ItemAdded, which puts the tab's wrapped
            // tab on the Office ribbon.
            _commandBars.Add(key, commandBar);
        }

        public IDictionary<string, ICommandBar> CommandBars
        {
            get { return _commandBars; }
        }

        public IBackstage Backstage
        {
            get;
            private set;
        }

        public OfficeAppCapabilities AppCapabilities { get; private set; }


        public string GetXml()
        {
            return RibbonExtension.GetXml();
        }
    }
}
