// Stands in for Janus.Windows.UI.CommandBars (UICommandManager, UICommand, UIContextMenu, UIRebar):
// commands are shown as items of a framework ContextMenuStrip, nested as their Commands are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
    public class UICommandManager : Component, ISupportInitialize
    {
        public UICommandManager()
        {
            ContextMenus = new UIContextMenuCollection(this);
            EditContextMenu = new UIContextMenu();
        }

        public UICommandManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public ContainerControl ContainerControl { get; set; }
        public UIRebar TopRebar { get; set; }
        public UIRebar BottomRebar { get; set; }
        public UIRebar LeftRebar { get; set; }
        public UIRebar RightRebar { get; set; }
        public UIContextMenuCollection ContextMenus { get; private set; }
        public UIContextMenu EditContextMenu { get; private set; }
        public Guid Id { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UIContextMenuCollection : IEnumerable
    {
        private readonly List<UIContextMenu> m_menus = new List<UIContextMenu>();
        private readonly UICommandManager m_manager;

        internal UIContextMenuCollection(UICommandManager manager) { m_manager = manager; }

        public int Count { get { return m_menus.Count; } }
        public UIContextMenu this[int index] { get { return m_menus[index]; } }
        public void Add(UIContextMenu menu) { menu.CommandManager = m_manager; m_menus.Add(menu); }
        public void AddRange(UIContextMenu[] menus) { foreach (UIContextMenu m in menus) Add(m); }
        public IEnumerator GetEnumerator() { return m_menus.GetEnumerator(); }
    }

    /// <summary>The strip along one side of the container that holds command bars; empty here.</summary>
    public class UIRebar : Panel, ISupportInitialize
    {
        public UICommandManager CommandManager { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UICommand : Component
    {
        public UICommand() : this(string.Empty) { }
        public UICommand(string key) : this(key, string.Empty) { }
        public UICommand(string key, string text) : this(key, text, CommandType.Command) { }

        public UICommand(string key, string text, CommandType commandType)
        {
            Key = key;
            Text = text;
            CommandType = commandType;
            Commands = new UICommandCollection();
            Enabled = InheritableBoolean.True;
            Visible = InheritableBoolean.True;
        }

        public event CommandEventHandler Click;

        public string Key { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public Image Image { get; set; }
        public CommandType CommandType { get; set; }
        public UICommandCollection Commands { get; private set; }
        public InheritableBoolean DefaultItem { get; set; }
        public InheritableBoolean Enabled { get; set; }
        public InheritableBoolean Visible { get; set; }
        public bool Checked { get; set; }

        internal void OnClick()
        {
            if (Click != null) Click(this, new CommandEventArgs(this));
        }
    }

    public class UICommandCollection : IEnumerable
    {
        private readonly List<UICommand> m_commands = new List<UICommand>();

        public int Count { get { return m_commands.Count; } }
        public UICommand this[int index] { get { return m_commands[index]; } }
        public UICommand this[string key] { get { return m_commands.FirstOrDefault(c => c.Key == key); } }
        public bool Contains(string key) { return this[key] != null; }
        public UICommand Add(UICommand command) { m_commands.Add(command); return command; }
        public void AddRange(UICommand[] commands) { m_commands.AddRange(commands); }
        public void Clear() { m_commands.Clear(); }
        public IEnumerator GetEnumerator() { return m_commands.ToList().GetEnumerator(); }
    }

    /// <summary>A menu of commands shown as a ContextMenuStrip; a click raises the command's Click and CommandClick.</summary>
    public class UIContextMenu : Component, ISupportInitialize
    {
        public UIContextMenu()
        {
            Commands = new UICommandCollection();
        }

        public event CommandEventHandler CommandClick;

        public UICommandCollection Commands { get; private set; }
        public UICommandManager CommandManager { get; set; }
        public string Key { get; set; }
        public InheritableBoolean UseThemes { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public ImageList ImageList { get; set; }
        public ImageList LargeImageList { get; set; }

        public void Show(Control control, Point location)
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            Fill(strip.Items, Commands);
            strip.Closed += delegate { control.BeginInvoke(new MethodInvoker(strip.Dispose)); };
            strip.Show(control, location);
        }

        private void Fill(ToolStripItemCollection items, UICommandCollection commands)
        {
            foreach (UICommand c in commands)
            {
                if (c.Visible == InheritableBoolean.False) continue;
                ToolStripMenuItem item = new ToolStripMenuItem(c.Text, c.Image) { Enabled = c.Enabled != InheritableBoolean.False, Checked = c.Checked };
                if (c.DefaultItem == InheritableBoolean.True) item.Font = new Font(item.Font, FontStyle.Bold);
                if (c.Commands.Count > 0) Fill(item.DropDownItems, c.Commands);
                else
                {
                    UICommand command = c;
                    item.Click += delegate
                    {
                        command.OnClick();
                        if (CommandClick != null) CommandClick(this, new CommandEventArgs(command));
                    };
                }
                items.Add(item);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(UICommand command) { Command = command; }
        public UICommand Command { get; private set; }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public enum CommandType { Command }
}
