using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Office.Core;
using SelraNia.Office.Common;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;
using Xunit;

namespace SelraNia.Tests
{
    public class RibbonTests
    {
        private sealed class HostControl : IRibbonControl
        {
            public HostControl(string id) { Id = id; }
            public string Id { get; private set; }
            public object Context { get { return null; } }
            public string Tag { get { return null; } }
        }

        private sealed class HostRibbonUI : IRibbonUI
        {
            public readonly List<string> Invalidated = new List<string>();
            public void InvalidateControl(string ControlID) { Invalidated.Add(ControlID); }
            public void ActivateTab(string ControlID) { }
        }

        /// <summary>Calls a callback the way Office does: by the name written in the XML, through IReflect.</summary>
        private static object Call(RibbonExtension ext, string callback, params object[] args)
        {
            return ((IReflect)ext).InvokeMember(callback, BindingFlags.InvokeMethod, null, ext, args, null, null, null);
        }

        private static RibbonButton AddButton(RibbonExtension ext, RibbonGroup group, string label)
        {
            var button = new RibbonButton(ext) { Label = label, Parent = group };
            group.Items.Add(button);
            return button;
        }

        [Fact]
        public void RibbonWritesCustomUiAndCallbacksReachTheControlById()
        {
            var ext = new RibbonExtension(new WordCapabilities(new Version(14, 0)));
            var tab = new RibbonTab(ext) { Label = "SelraNia" };
            var group = new RibbonGroup(ext) { Label = "Publishing", Parent = tab };
            tab.Groups.Add(group);
            ext.OfficeRibbon.Tabs.Add(tab);
            RibbonButton publish = AddButton(ext, group, "Publish");
            RibbonButton save = AddButton(ext, group, "Save");
            save.Enabled = false;

            XNamespace ns = "http://schemas.microsoft.com/office/2009/07/customui";
            XElement root = XDocument.Parse(ext.GetCustomUI("Microsoft.Word.Document")).Root;
            Assert.Equal(ns + "customUI", root.Name);
            Assert.Equal("Load", (string)root.Attribute("onLoad"));
            XElement xmlTab = root.Element(ns + "ribbon").Element(ns + "tabs").Element(ns + "tab");
            Assert.Equal(RibbonComponent.ID_PREFIX + tab.ObjectId, (string)xmlTab.Attribute("id"));
            Assert.Equal("1", (string)xmlTab.Element(ns + "group").Attribute("autoScale"));
            List<XElement> buttons = xmlTab.Element(ns + "group").Elements(ns + "button").ToList();
            Assert.Equal(new[] { publish.Id, save.Id }, buttons.Select(b => (string)b.Attribute("id")));
            Assert.All(buttons, b => Assert.Equal("ButtonClick", (string)b.Attribute("onAction")));
            Assert.All(buttons, b => Assert.Equal("GetLabel", (string)b.Attribute("getLabel")));

            var clicked = new List<string>();
            publish.Click += (s, e) => clicked.Add("publish:" + e.Control.Id);
            save.Click += (s, e) => clicked.Add("save:" + e.Control.Id);
            Call(ext, "ButtonClick", new HostControl(publish.Id));
            Assert.Equal(new[] { "publish:" + publish.Id }, clicked);
            Assert.Equal("Save", Call(ext, "GetLabel", new HostControl(save.Id)));
            Assert.Equal(false, Call(ext, "GetEnabled", new HostControl(save.Id)));
            Assert.Equal(true, Call(ext, "GetEnabled", new HostControl(publish.Id)));
            Assert.Throws<ArgumentException>(() => Call(ext, "NoSuchCallback", new HostControl(save.Id)));
        }

        [Fact]
        public void OnLoadKeepsTheRibbonSoChangesInvalidateOnlyTheChangedControl()
        {
            var ext = new RibbonExtension(new WordCapabilities(new Version(14, 0)));
            var group = new RibbonGroup(ext);
            RibbonButton publish = AddButton(ext, group, "Publish");
            RibbonButton save = AddButton(ext, group, "Save");
            int loads = 0;
            ext.OfficeRibbon.Load += (s, e) => loads++;
            var ui = new HostRibbonUI();

            Call(ext, "Load", ui);
            Call(ext, "Load", ui);
            save.Label = "Save now";
            save.Label = "Save now";

            Assert.Equal(1, loads);
            Assert.Same(ui, ext.RibbonUI);
            Assert.Equal(new[] { save.Id }, ui.Invalidated);
        }

        [Fact]
        public void GallerySelectionCallbackStoresTheChoiceBeforeRaisingSelectionChanged()
        {
            var ext = new RibbonExtension(new OutlookCapabilities(new Version(12, 0)));
            var gallery = new RibbonGallery(ext);
            gallery.Items.Add(new ListItem { ID = "task", Label = "Task" });
            gallery.Items.Add(new ListItem { ID = "meeting", Label = "Meeting" });
            ListItem seen = null;
            gallery.SelectionChanged += (s, e) => seen = ((RibbonGallery)s).GetSelectedItem();

            Assert.Equal(2, Call(ext, "GetItemCount", new HostControl(gallery.Id)));
            Assert.Equal("Meeting", Call(ext, "GetItemLabel", new HostControl(gallery.Id), 1));
            Call(ext, "OnAction", new HostControl(gallery.Id), "meeting", 1);

            Assert.Equal("meeting", seen.ID);
            Assert.Equal("meeting", Call(ext, "GetSelectedItemID", new HostControl(gallery.Id)));
            Assert.Equal("http://schemas.microsoft.com/office/2006/01/customui", XDocument.Parse(ext.GetXml()).Root.Name.NamespaceName);
        }
    }
}
