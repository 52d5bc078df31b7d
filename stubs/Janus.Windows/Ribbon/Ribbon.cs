// Stands in for Janus.Windows.Ribbon (Ribbon, RibbonTab, RibbonGroup and the commands) on a
// framework TabControl whose pages hold a ToolStrip per tab: groups are runs of items, buttons are
// ToolStripButtons, drop-downs ToolStripDropDownButtons or split buttons. A ribbon merged into
// another shows its tabs and groups there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.EditControls;

namespace Janus.Windows.Ribbon
{
    public class Ribbon : Control, ISupportInitialize
    {
        private readonly TabControl m_tabControl = new TabControl();
        private readonly List<Ribbon> m_merged = new List<Ribbon>();
        private bool m_initializing;
        private bool m_building;
        private bool m_visibleBeforeMerge;

        public Ribbon()
        {
            Tabs = new RibbonTabCollection(this);
            ControlBoxMenu = new ControlBoxMenu(this);
            SuperTipComponent = new JanusSuperTip();
            Dock = DockStyle.Top;
            Height = 96;
            m_tabControl.Dock = DockStyle.Fill;
            m_tabControl.SelectedIndexChanged += delegate
            {
                if (!m_building && SelectedTabChanged != null) SelectedTabChanged(this, new TabEventArgs(SelectedTab));
            };
            Controls.Add(m_tabControl);
        }

        public event TabEventHandler SelectedTabChanged;

        public RibbonTabCollection Tabs { get; private set; }
        public ControlBoxMenu ControlBoxMenu { get; private set; }
        public JanusSuperTip SuperTipComponent { get; private set; }
        public string DocumentName { get; set; }
        public bool EnableGlassEffect { get; set; }
        public ImageList ImageList { get; set; }
        public ImageList LargeImageList { get; set; }
        public Stream LayoutStream { get; set; }
        public Icon ControlBoxIcon { get; set; }
        public bool ShowCaptionBar { get; set; }
        public bool ShowControlBoxButton { get; set; }
        public bool ShowCustomizeButton { get; set; }
        public bool ShowQuickCustomizeMenu { get; set; }
        public Color Office2007CustomColor { get; set; }
        public Font TitleBarFont { get; set; }
        public ControlBoxDoubleClickAction ControlBoxDoubleClickAction { get; set; }

        /// <summary>The ribbon this one is merged into, if any.</summary>
        internal Ribbon MergedInto { get; private set; }

        public RibbonTab SelectedTab
        {
            get { return m_tabControl.SelectedTab != null ? m_tabControl.SelectedTab.Tag as RibbonTab : null; }
            set
            {
                TabPage page = m_tabControl.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == value
                    || value != null && p.Tag is RibbonTab && ((RibbonTab)p.Tag).Key == value.Key && !string.IsNullOrEmpty(value.Key));
                if (page != null) m_tabControl.SelectedTab = page;
            }
        }

        /// <summary>Shows the tabs and groups of another ribbon (and of those merged into it) in this one.</summary>
        public void MergeRibbon(Ribbon ribbon)
        {
            if (ribbon == null || ribbon == this || m_merged.Contains(ribbon)) return;
            m_merged.Add(ribbon);
            ribbon.MergedInto = this;
            ribbon.m_visibleBeforeMerge = ribbon.Visible;
            ribbon.Visible = false;
            Rebuild();
        }

        /// <summary>Gives back the ribbons merged into this one.</summary>
        public void UnmergeRibbon()
        {
            foreach (Ribbon r in m_merged)
            {
                r.MergedInto = null;
                r.Visible = r.m_visibleBeforeMerge;
                r.Rebuild();
            }
            m_merged.Clear();
            Rebuild();
        }

        internal void RequestRebuild()
        {
            if (m_initializing) return;
            Rebuild();
            if (MergedInto != null) MergedInto.RequestRebuild();
        }

        /// <summary>The tabs shown: this ribbon's own, then the merged ones, joined by key.</summary>
        private List<KeyValuePair<RibbonTab, List<RibbonGroup>>> DisplayTabs()
        {
            List<KeyValuePair<RibbonTab, List<RibbonGroup>>> tabs = Tabs.Cast<RibbonTab>()
                .Select(t => new KeyValuePair<RibbonTab, List<RibbonGroup>>(t, t.Groups.Cast<RibbonGroup>().ToList())).ToList();
            foreach (Ribbon r in m_merged)
            {
                foreach (KeyValuePair<RibbonTab, List<RibbonGroup>> t in r.DisplayTabs())
                {
                    int i = tabs.FindIndex(x => !string.IsNullOrEmpty(x.Key.Key) && x.Key.Key == t.Key.Key);
                    if (i < 0) tabs.Add(t);
                    else tabs[i].Value.AddRange(t.Value);
                }
            }
            return tabs;
        }

        /// <summary>Recreates the tab pages and their items from the tabs, groups and commands.</summary>
        internal void Rebuild()
        {
            m_building = true;
            try
            {
                RibbonTab selected = SelectedTab;
                m_tabControl.TabPages.Clear();
                if (MergedInto != null) return;
                foreach (KeyValuePair<RibbonTab, List<RibbonGroup>> t in DisplayTabs())
                {
                    // A hidden tab loses its caption; a ribbon's first tab, selected from the start, still shows its groups.
                    if (!t.Key.Visible && t.Key.Owner.Tabs[0] != t.Key) continue;
                    TabPage page = new TabPage(t.Key.Visible ? t.Key.Text : " ") { Tag = t.Key };
                    ToolStrip strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, Enabled = t.Key.Enabled, ImageScalingSize = new Size(16, 16) };
                    foreach (RibbonGroup g in t.Value.Where(g => g.Visible))
                    {
                        if (strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                        foreach (CommandBase c in g.Commands) strip.Items.Add(c.CreateItem(false, g.Enabled));
                    }
                    page.Controls.Add(strip);
                    m_tabControl.TabPages.Add(page);
                }
                if (selected != null) SelectedTab = selected;
            }
            finally { m_building = false; }
        }

        public void BeginInit() { m_initializing = true; }

        public void EndInit()
        {
            m_initializing = false;
            Rebuild();
        }
    }

    public class RibbonTab : Component
    {
        private string m_text = string.Empty;
        private bool m_visible = true;
        private bool m_enabled = true;

        public RibbonTab()
        {
            Groups = new RibbonGroupCollection(this);
        }

        internal Ribbon Owner { get; set; }
        public Ribbon Ribbon { get { return Owner; } }
        public RibbonGroupCollection Groups { get; private set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public Image Image { get; set; }
        public Icon Icon { get; set; }
        public string ImageKey { get; set; }

        public string Text { get { return m_text; } set { m_text = value ?? string.Empty; Changed(); } }
        public bool Visible { get { return m_visible; } set { m_visible = value; Changed(); } }
        public bool Enabled { get { return m_enabled; } set { m_enabled = value; Changed(); } }

        public bool Selected
        {
            get { return Owner != null && Owner.SelectedTab == this; }
            set { if (value && Owner != null) Owner.SelectedTab = this; }
        }

        internal void Changed()
        {
            if (Owner != null) Owner.RequestRebuild();
        }
    }

    public class RibbonGroup : Component
    {
        private string m_text = string.Empty;
        private bool m_visible = true;
        private bool m_enabled = true;

        public RibbonGroup()
        {
            Commands = new CommandCollection(this);
            SuperTipSettings = new SuperTipSettings();
            DialogButtonSuperTipSettings = new SuperTipSettings();
        }

        internal RibbonTab Tab { get; set; }
        public CommandCollection Commands { get; private set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public Image Image { get; set; }
        public Icon Icon { get; set; }
        public string ImageKey { get; set; }
        public bool AllowAutoSizeItems { get; set; }
        public int MergeOrder { get; set; }
        public CommandMergeType MergeType { get; set; }
        public SuperTipSettings SuperTipSettings { get; private set; }
        public SuperTipSettings DialogButtonSuperTipSettings { get; private set; }

        public string Text { get { return m_text; } set { m_text = value ?? string.Empty; } }
        public bool Visible { get { return m_visible; } set { m_visible = value; Changed(); } }
        public bool Enabled { get { return m_enabled; } set { m_enabled = value; Changed(); } }

        internal Ribbon Ribbon { get { return Tab != null ? Tab.Owner : null; } }

        internal void Changed()
        {
            if (Ribbon != null) Ribbon.RequestRebuild();
        }
    }

    /// <summary>A command of a ribbon group or of a drop-down, shown by the ToolStripItems made for it.</summary>
    public class CommandBase : Component
    {
        private readonly List<ToolStripItem> m_items = new List<ToolStripItem>();
        private string m_text = string.Empty;
        private bool m_visible = true;
        private bool m_enabled = true;
        private Image m_image;
        private Image m_largeImage;

        public CommandBase()
        {
            SuperTipSettings = new SuperTipSettings();
            Commands = new CommandCollection(this);
        }

        internal object Owner { get; set; }

        /// <summary>The ribbon whose tabs hold the command.</summary>
        public Ribbon Ribbon
        {
            get
            {
                object o = Owner;
                while (o is CommandBase) o = ((CommandBase)o).Owner;
                RibbonGroup g = o as RibbonGroup;
                if (g != null) return g.Ribbon;
                ControlBoxMenu m = o as ControlBoxMenu;
                return m != null ? m.Ribbon : null;
            }
        }

        public CommandCollection Commands { get; private set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public Icon Icon { get; set; }
        public Icon LargeIcon { get; set; }
        public string ImageKey { get; set; }
        public string LargeImageKey { get; set; }
        public CommandSizeStyle SizeStyle { get; set; }
        public CommandStyle Style { get; set; }
        public CommandMergeType MergeType { get; set; }
        public int MergeOrder { get; set; }
        public SuperTipSettings SuperTipSettings { get; private set; }

        public string Text { get { return m_text; } set { m_text = value ?? string.Empty; Update(); } }
        public bool Visible { get { return m_visible; } set { m_visible = value; Update(); } }
        public bool Enabled { get { return m_enabled; } set { m_enabled = value; Update(); } }
        public Image Image { get { return m_image; } set { m_image = value; Update(); } }
        public Image LargeImage { get { return m_largeImage; } set { m_largeImage = value; Update(); } }

        internal IEnumerable<ToolStripItem> Items { get { return m_items; } }

        /// <summary>Makes the item showing the command; menu items inside drop-downs.</summary>
        internal ToolStripItem CreateItem(bool inMenu, bool groupEnabled)
        {
            ToolStripItem item = NewItem(inMenu);
            item.Tag = groupEnabled;
            m_items.RemoveAll(i => i.Owner == null && i.OwnerItem == null);
            m_items.Add(item);
            ToolStripDropDownItem dd = item as ToolStripDropDownItem;
            if (dd != null)
                foreach (CommandBase c in Commands) dd.DropDownItems.Add(c.CreateItem(true, true));
            UpdateItem(item);
            return item;
        }

        internal virtual ToolStripItem NewItem(bool inMenu)
        {
            if (Commands.Count > 0)
                return inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            ToolStripItem item = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            item.Click += delegate { OnClick(); };
            return item;
        }

        internal virtual void OnClick() { }

        protected void Update()
        {
            foreach (ToolStripItem i in m_items) UpdateItem(i);
        }

        internal virtual void UpdateItem(ToolStripItem item)
        {
            item.Text = m_text;
            item.Image = SizeStyle == CommandSizeStyle.Large && m_largeImage != null ? m_largeImage : m_image ?? m_largeImage;
            if (SizeStyle == CommandSizeStyle.Large && !(item is ToolStripMenuItem)) item.TextImageRelation = TextImageRelation.ImageAboveText;
            item.Enabled = m_enabled && !Equals(item.Tag, false);
            item.Available = m_visible;
            item.ToolTipText = SuperTipSettings.ToString();
        }
    }

    public class ButtonCommand : CommandBase
    {
        private bool m_checked;

        public event CommandEventHandler Click;

        public bool CheckOnClick { get; set; }
        public bool ActAsOptionButton { get; set; }

        public bool Checked
        {
            get { return m_checked; }
            set { m_checked = value; Update(); }
        }

        /// <summary>Checks the command as CheckOnClick or ActAsOptionButton ask, then raises Click.</summary>
        internal override void OnClick()
        {
            if (ActAsOptionButton)
            {
                CommandCollection siblings = Owner is RibbonGroup ? ((RibbonGroup)Owner).Commands : Owner is CommandBase ? ((CommandBase)Owner).Commands : null;
                if (siblings != null)
                    foreach (ButtonCommand b in siblings.OfType<ButtonCommand>().Where(b => b != this && b.ActAsOptionButton)) b.Checked = false;
                Checked = true;
            }
            else if (CheckOnClick) Checked = !Checked;
            if (Click != null) Click(this, new CommandEventArgs(this));
        }

        internal override void UpdateItem(ToolStripItem item)
        {
            base.UpdateItem(item);
            ToolStripButton b = item as ToolStripButton;
            if (b != null) b.Checked = m_checked;
            ToolStripMenuItem m = item as ToolStripMenuItem;
            if (m != null) m.Checked = m_checked;
        }
    }

    public class DropDownCommand : ButtonCommand
    {
        public event CommandEventHandler DropDownOpened;

        public DropDownButtonStyle DropDownStyle { get; set; }

        internal override ToolStripItem NewItem(bool inMenu)
        {
            ToolStripDropDownItem item;
            if (inMenu) item = new ToolStripMenuItem();
            else if (DropDownStyle == DropDownButtonStyle.WithButtonClick)
            {
                ToolStripSplitButton split = new ToolStripSplitButton();
                split.ButtonClick += delegate { OnClick(); };
                item = split;
            }
            else item = new ToolStripDropDownButton();
            if (inMenu && Commands.Count == 0) item.Click += delegate { OnClick(); };
            item.DropDownOpening += delegate { if (DropDownOpened != null) DropDownOpened(this, new CommandEventArgs(this)); };
            return item;
        }

        /// <summary>Opens the drop-down of the command's item.</summary>
        public void DropDown()
        {
            ToolStripDropDownItem item = Items.OfType<ToolStripDropDownItem>().FirstOrDefault(i => i.Owner != null);
            if (item != null) item.ShowDropDown();
        }
    }

    public class CheckBoxCommand : CommandBase
    {
        private readonly UICheckBox m_checkBox = new UICheckBox { AutoSize = true, BackColor = Color.Transparent };

        public event CommandEventHandler Click;

        public CheckBoxCommand()
        {
            m_checkBox.Click += delegate { if (Click != null) Click(this, new CommandEventArgs(this)); };
        }

        /// <summary>The check box shown for the command.</summary>
        public UICheckBox CheckBox { get { return m_checkBox; } }
        public bool Checked { get { return m_checkBox.Checked; } set { m_checkBox.Checked = value; } }
        public bool CheckOnClick { get { return m_checkBox.AutoCheck; } set { m_checkBox.AutoCheck = value; } }
        public int ControlWidth { get; set; }

        internal override ToolStripItem NewItem(bool inMenu)
        {
            return new ToolStripControlHost(m_checkBox);
        }

        internal override void UpdateItem(ToolStripItem item)
        {
            base.UpdateItem(item);
            m_checkBox.Text = Text;
        }
    }

    public class SeparatorCommand : CommandBase
    {
        internal override ToolStripItem NewItem(bool inMenu)
        {
            return new ToolStripSeparator();
        }

        internal override void UpdateItem(ToolStripItem item)
        {
            item.Available = Visible;
        }
    }

    public class CommandCollection : IEnumerable
    {
        private readonly List<CommandBase> m_commands = new List<CommandBase>();
        private readonly object m_owner;

        internal CommandCollection(object owner) { m_owner = owner; }

        public int Count { get { return m_commands.Count; } }
        public CommandBase this[int index] { get { return m_commands[index]; } }

        public CommandBase Add(CommandBase command)
        {
            command.Owner = m_owner;
            m_commands.Add(command);
            Changed();
            return command;
        }

        public void AddRange(CommandBase[] commands)
        {
            foreach (CommandBase c in commands) { c.Owner = m_owner; m_commands.Add(c); }
            Changed();
        }

        public void Clear()
        {
            m_commands.Clear();
            Changed();
        }

        private void Changed()
        {
            object o = m_owner;
            while (o is CommandBase) o = ((CommandBase)o).Owner;
            RibbonGroup g = o as RibbonGroup;
            if (g != null) g.Changed();
        }

        public IEnumerator GetEnumerator() { return m_commands.ToList().GetEnumerator(); }
    }

    public class RibbonTabCollection : IEnumerable
    {
        private readonly List<RibbonTab> m_tabs = new List<RibbonTab>();
        private readonly Ribbon m_ribbon;

        internal RibbonTabCollection(Ribbon ribbon) { m_ribbon = ribbon; }

        public int Count { get { return m_tabs.Count; } }
        public RibbonTab this[int index] { get { return m_tabs[index]; } }
        public void Add(RibbonTab tab) { tab.Owner = m_ribbon; m_tabs.Add(tab); m_ribbon.RequestRebuild(); }
        public void AddRange(RibbonTab[] tabs) { foreach (RibbonTab t in tabs) { t.Owner = m_ribbon; m_tabs.Add(t); } m_ribbon.RequestRebuild(); }
        public IEnumerator GetEnumerator() { return m_tabs.ToList().GetEnumerator(); }
    }

    public class RibbonGroupCollection : IEnumerable
    {
        private readonly List<RibbonGroup> m_groups = new List<RibbonGroup>();
        private readonly RibbonTab m_tab;

        internal RibbonGroupCollection(RibbonTab tab) { m_tab = tab; }

        public int Count { get { return m_groups.Count; } }
        public RibbonGroup this[int index] { get { return m_groups[index]; } }
        public void Add(RibbonGroup group) { group.Tab = m_tab; m_groups.Add(group); m_tab.Changed(); }
        public void AddRange(RibbonGroup[] groups) { foreach (RibbonGroup g in groups) { g.Tab = m_tab; m_groups.Add(g); } m_tab.Changed(); }
        public IEnumerator GetEnumerator() { return m_groups.ToList().GetEnumerator(); }
    }

    /// <summary>The application menu of the ribbon; its commands are kept, not shown.</summary>
    public class ControlBoxMenu
    {
        internal ControlBoxMenu(Ribbon ribbon)
        {
            Ribbon = ribbon;
            LeftCommands = new CommandCollection(this);
            SuperTipSettings = new SuperTipSettings();
        }

        internal Ribbon Ribbon { get; private set; }
        public CommandCollection LeftCommands { get; private set; }
        public SuperTipSettings SuperTipSettings { get; private set; }
    }

    /// <summary>A context menu of ribbon commands, shown as a ContextMenuStrip.</summary>
    public class RibbonContextMenu : Component
    {
        private readonly ContextMenuStrip m_strip = new ContextMenuStrip();

        public RibbonContextMenu()
        {
            Commands = new CommandCollection(this);
            m_strip.Opening += delegate
            {
                m_strip.Items.Clear();
                foreach (CommandBase c in Commands) m_strip.Items.Add(c.CreateItem(true, true));
            };
        }

        public RibbonContextMenu(IContainer container) : this()
        {
            container.Add(this);
        }

        public CommandCollection Commands { get; private set; }
        public ImageList ImageList { get; set; }
        public ImageList LargeImageList { get; set; }
        public string Name { get; set; }

        public void SetContextMenu(Control control, bool value)
        {
            control.ContextMenuStrip = value ? m_strip : null;
        }

        public void Show()
        {
            m_strip.Show(Control.MousePosition);
        }

    }

    /// <summary>Draws the ribbon into a form's caption in Janus; kept as set.</summary>
    public class OfficeFormAdorner : Component, ISupportInitialize
    {
        public OfficeFormAdorner() { }

        public OfficeFormAdorner(IContainer container) : this()
        {
            container.Add(this);
        }

        public Form Form { get; set; }
        public bool EnableGlassEffect { get; set; }
        public Color Office2007CustomColor { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(CommandBase command) { Command = command; }
        public CommandBase Command { get; private set; }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class TabEventArgs : EventArgs
    {
        public TabEventArgs(RibbonTab tab) { Tab = tab; }
        public RibbonTab Tab { get; private set; }
    }

    public delegate void TabEventHandler(object sender, TabEventArgs e);

    public enum CommandMergeType { Add, MergeItems, Replace, Remove }
    public enum CommandSizeStyle { Default, Small, Large, Mini }
    public enum CommandStyle { Default, Image, Text, ImageAndText }
    public enum ControlBoxDoubleClickAction { DeferToOS }
    public enum DropDownButtonStyle { DropDown, WithButtonClick }
}
