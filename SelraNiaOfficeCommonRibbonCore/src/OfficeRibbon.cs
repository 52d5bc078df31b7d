/*
 * Root of the custom ribbon tree: it owns the tabs and, when the host supports an Office button,
 * an office menu, and writes them under a ribbon element. It also keeps the registry of components
 * by PropertyStorage.Id that RibbonExtension searches first when routing a control callback. Load
 * and Close each fire at most once, and Close can fire only after Load. LoadImage lets the add-in
 * supply images by name.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;
using System.Xml;
using System;

namespace SelraNia.Office.Common.RibbonCore
{
    public class OfficeRibbon : RibbonComponent
    {
        private List<RibbonTab> _tabs;
        private bool _loaded;
        private bool _closed;
        /// <summary>
        /// Keyed by PropertyStorage.Id; it is never null after construction because the constructor
        /// registers the ribbon itself.
        /// </summary>
        private Dictionary<string, RibbonComponent> _components;
        private RibbonOfficeMenu _officeMenu;

        public event EventHandler Close;

        public event EventHandler<RibbonUIEventArgs> Load;

        public event EventHandler<RibbonLoadImageEventArgs> LoadImage;

        public List<RibbonTab> Tabs
        {
            get { return _tabs; }
            set { _tabs = value; }
        }

        public RibbonOfficeMenu OfficeMenu
        {
            get { return _officeMenu; }
            set { _officeMenu = value; }
        }

        public OfficeRibbon(RibbonExtension re)
            : base(re)
        {
            _tabs = new List<RibbonTab>();
            if (_ribbonExtension.AppCapabilities.RibbonOfficeButtonSupport)
            {
                _officeMenu = new RibbonOfficeMenu(re);
            }

            // The base constructor skips automatic registration here because RibbonExtension
            // assigns its OfficeRibbon only after this constructor returns, so the ribbon adds
            // itself.
            RegisterComponent(this);
        }

        internal void RaiseCloseEvent()
        {
            if (_loaded && !_closed)
            {
                _closed = true;
                if (Close != null)
                {
                    Close(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Runs only while the ribbon is not yet loaded and while the RibbonUI reached through the
        /// current extension is non-null; it then adopts re as the extension and marks the ribbon
        /// loaded.
        /// </summary>
        internal void RaiseLoadEvent(RibbonExtension re)
        {
            if (RibbonUI != null && !_loaded)
            {
                //if this method is specified as the default callback by a non-vsto
                //ribbon then the ribbon extension will not be set on the RibbonComponent
                _ribbonExtension = re;
                _loaded = true;
                if (Load != null)
                {
                    Load(this, new RibbonUIEventArgs(this.RibbonUI));
                }
            }
        }

        /// <summary>
        /// With no handler, the NullImage sentinel comes back; with a handler, the result is
        /// whatever the handler left in e.Image, which may be null.
        /// </summary>
        internal object RaiseLoadImageEvent(string imageName)
        {
            if (LoadImage != null)
            {
                RibbonLoadImageEventArgs e = new RibbonLoadImageEventArgs(imageName);
                LoadImage(this, e);
                return e.Image;
            }
            else
            {
                return NullImage;
            }
        }


        internal static void RegisterCallbacks(RibbonExtension manager)
        {

            // These names match the onLoad and loadImage attributes that RibbonExtension.GetXml
            // writes on customUI.
            manager.AddCallback(RibbonMethodInfo.RibbonLoadMethod(manager, "Load", null));
            manager.AddCallback(RibbonMethodInfo.RibbonLoadImageMethod(manager, "LoadImage", null));
        }


        internal void RegisterComponent(RibbonComponent component)
        {
            if (_components == null)
            {
                _components = new Dictionary<string, RibbonComponent>();
            }
            // Dictionary.Add throws ArgumentException if another component already registered the
            // same Id.
            _components.Add(component.PropertyStorage.Id, component);
        }

        internal virtual RibbonComponent FindComponent(IRibbonControl control)
        {
            RibbonComponent component;

            //first check to see if the component was registered with the OfficeRibbon
            if (_components.TryGetValue(control.Id, out component))
            {
                return component;
            }

            //if the component wasn't registered, then return null
            return null;
        }

        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            //Write the office menu if any items have been added
            if (_officeMenu != null && _officeMenu.Items.Count > 0)
            {
                _officeMenu.WriteXml(writer);
            }
            //write the tabs
            if (_tabs != null && _tabs.Count > 0)
            {
                writer.WriteStartElement("tabs");
                foreach (RibbonTab t in _tabs)
                {
                    t.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("ribbon");
        }

        public override void Dispose()
        {
            foreach (KeyValuePair<string, RibbonComponent> component in _components)
            {
                RibbonComponent c = component.Value;
                // The ribbon is in its own registry, so it is skipped here to avoid re-entering
                // this method.
                if (c != this)
                {
                    c.Dispose();
                }
            }

            if (_officeMenu != null)
            {
                _officeMenu.Dispose();
                _officeMenu = null;
            }
        }
    }
}
