// Stands in for Janus.Windows.UI.Dock (UIPanelManager, UIPanel, UIPanelGroup and their containers)
// on docked framework Panels: the manager's dock information sets each panel's dock side, size and
// visibility, and a layout file keeps them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Janus.Windows.UI.Dock
{
    public class UIPanelManager : Component, ISupportInitialize
    {
        private readonly List<object[]> m_dockInfo = new List<object[]>();

        public UIPanelManager()
        {
            Panels = new UIPanelCollection(this, null);
            DefaultPanelSettings = new PanelSettings();
            PanelPadding = new PanelPadding();
        }

        public UIPanelManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public event PanelActionEventHandler PanelClosedChanged;

        public ContainerControl ContainerControl { get; set; }
        public UIPanelCollection Panels { get; private set; }
        public PanelSettings DefaultPanelSettings { get; private set; }
        public PanelPadding PanelPadding { get; private set; }
        public PanelVisualStyle VisualStyle { get; set; }
        public int SplitterSize { get; set; }
        public Color Office2007CustomColor { get; set; }

        internal void OnPanelClosedChanged(UIPanelBase panel)
        {
            if (PanelClosedChanged != null) PanelClosedChanged(this, new PanelActionEventArgs(panel));
        }

        /// <summary>Every panel, groups and the panels inside them included.</summary>
        internal IEnumerable<UIPanelBase> AllPanels()
        {
            foreach (UIPanelBase p in Panels)
            {
                yield return p;
                UIPanelGroup g = p as UIPanelGroup;
                if (g != null) foreach (UIPanelBase c in g.Panels) yield return c;
            }
        }

        public void BeginPanelInfo() { m_dockInfo.Clear(); }

        public void AddDockPanelInfo(Guid panelId, PanelDockStyle dockStyle, Size size, bool visible)
        {
            m_dockInfo.Add(new object[] { panelId, dockStyle, size, visible });
        }

        public void AddDockPanelInfo(Guid panelId, PanelGroupStyle groupStyle, PanelDockStyle dockStyle, bool autoHide, Size size, bool visible)
        {
            m_dockInfo.Add(new object[] { panelId, dockStyle, size, visible });
        }

        /// <summary>A panel inside a group, with its height (or width) there.</summary>
        public void AddDockPanelInfo(Guid panelId, Guid groupId, int size, bool visible)
        {
            m_dockInfo.Add(new object[] { panelId, groupId, size, visible });
        }

        public void AddFloatingPanelInfo(Guid panelId, Point location, Size size, bool visible)
        {
            UIPanel p = AllPanels().FirstOrDefault(x => x.Id == panelId) as UIPanel;
            if (p == null) return;
            if (location.X >= 0) p.FloatingLocation = location;
            if (size.Width >= 0) p.FloatingSize = size;
        }

        /// <summary>Applies the dock information to the panels.</summary>
        public void EndPanelInfo()
        {
            foreach (object[] info in m_dockInfo)
            {
                UIPanelBase p = AllPanels().FirstOrDefault(x => x.Id == (Guid)info[0]);
                if (p == null) continue;
                if (info[1] is PanelDockStyle)
                {
                    Size size = (Size)info[2];
                    p.DockStyle = (PanelDockStyle)info[1];
                    if (p.Dock == DockStyle.Left || p.Dock == DockStyle.Right) p.Width = size.Width;
                    else if (p.Dock == DockStyle.Top || p.Dock == DockStyle.Bottom) p.Height = size.Height;
                }
                else
                {
                    p.Dock = DockStyle.Top;
                    p.Height = (int)info[2];
                }
                p.SetClosed(!(bool)info[3], false);
            }
            foreach (UIPanelGroup g in Panels.OfType<UIPanelGroup>()) g.ArrangePanels();
        }

        public void SuspendPanelLayout()
        {
            if (ContainerControl != null) ContainerControl.SuspendLayout();
        }

        public void ResumePanelLayout()
        {
            if (ContainerControl != null) ContainerControl.ResumeLayout(true);
        }

        /// <summary>Writes each panel's dock side, size and closed state.</summary>
        public void SaveLayoutFile(Stream stream)
        {
            XElement root = new XElement("UIPanelLayout", AllPanels().Select(p => new XElement("Panel",
                new XAttribute("Id", p.Id), new XAttribute("DockStyle", p.DockStyle), new XAttribute("Width", p.Width),
                new XAttribute("Height", p.Height), new XAttribute("Closed", p.Closed))));
            root.Save(stream);
        }

        /// <summary>Restores a layout written by SaveLayoutFile.</summary>
        public void LoadLayoutFile(Stream stream)
        {
            XElement root = XElement.Load(stream);
            foreach (XElement e in root.Elements("Panel"))
            {
                UIPanelBase p = AllPanels().FirstOrDefault(x => x.Id == (Guid)e.Attribute("Id"));
                if (p == null) continue;
                if (!(p.Parent is UIPanelGroup))
                    p.DockStyle = (PanelDockStyle)Enum.Parse(typeof(PanelDockStyle), (string)e.Attribute("DockStyle"));
                p.Width = (int)e.Attribute("Width");
                p.Height = (int)e.Attribute("Height");
                p.Closed = (bool)e.Attribute("Closed");
            }
        }

        internal bool Initializing { get; private set; }
        public void BeginInit() { Initializing = true; }
        public void EndInit() { Initializing = false; }
    }

    public class UIPanelCollection : IEnumerable
    {
        private readonly List<UIPanelBase> m_panels = new List<UIPanelBase>();
        private readonly UIPanelManager m_manager;
        private readonly UIPanelGroup m_group;

        internal UIPanelCollection(UIPanelManager manager, UIPanelGroup group)
        {
            m_manager = manager;
            m_group = group;
        }

        public int Count { get { return m_panels.Count; } }
        public UIPanelBase this[int index] { get { return m_panels[index]; } }

        public void Add(UIPanelBase panel)
        {
            m_panels.Add(panel);
            if (m_group != null)
            {
                panel.Manager = m_group.Manager;
                m_group.Controls.Add(panel);
                m_group.ArrangePanels();
            }
            else
            {
                panel.Manager = m_manager;
                UIPanelGroup g = panel as UIPanelGroup;
                if (g != null) foreach (UIPanelBase c in g.Panels) c.Manager = m_manager;
                if (panel.Parent == null && m_manager.ContainerControl != null && !m_manager.Initializing) m_manager.ContainerControl.Controls.Add(panel);
            }
        }

        public void Remove(UIPanelBase panel)
        {
            if (!m_panels.Remove(panel)) return;
            UIPanel p = panel as UIPanel;
            if (p != null && p.DockState == PanelDockState.Floating) p.DockState = PanelDockState.Docked;
            if (panel.Parent != null) panel.Parent.Controls.Remove(panel);
            panel.Manager = null;
            if (m_group != null) m_group.ArrangePanels();
        }

        public IEnumerator GetEnumerator() { return m_panels.ToList().GetEnumerator(); }
    }

    /// <summary>A docked panel with an optional caption bar.</summary>
    public class UIPanelBase : Panel, ISupportInitialize
    {
        private readonly Label m_caption;
        private bool m_closed;
        private InheritableBoolean m_captionVisible = InheritableBoolean.Default;

        public UIPanelBase()
        {
            m_caption = new Label { Dock = System.Windows.Forms.DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ControlLight };
            Controls.Add(m_caption);
            Id = Guid.NewGuid();
            CaptionFormatStyle = new PanelFormatStyle();
            UpdateCaption();
        }

        internal UIPanelManager Manager { get; set; }
        public Guid Id { get; set; }
        public InheritableBoolean AllowPanelDrag { get; set; }
        public InheritableBoolean AllowPanelDrop { get; set; }
        public InheritableBoolean AllowResize { get; set; }
        public InheritableBoolean AutoHideButtonVisible { get; set; }
        public InheritableBoolean CloseButtonVisible { get; set; }
        public InheritableBoolean BorderPanel { get; set; }
        public Color BorderPanelColor { get; set; }
        public PanelFormatStyle CaptionFormatStyle { get; private set; }
        public CaptionDoubleClickAction CaptionDoubleClickAction { get; set; }
        public PanelCaptionDisplayMode CaptionDisplayMode { get; set; }
        public PanelTextAlignment TextAlignment { get; set; }
        public PanelImageAlignment ImageAlignment { get; set; }
        public Image Image { get; set; }
        public Icon Icon { get; set; }

        public InheritableBoolean CaptionVisible
        {
            get { return m_captionVisible; }
            set { m_captionVisible = value; UpdateCaption(); }
        }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; m_caption.Text = value; }
        }

        internal virtual bool ShowsCaption { get { return m_captionVisible != InheritableBoolean.False; } }

        internal void UpdateCaption()
        {
            m_caption.Visible = ShowsCaption;
        }

        /// <summary>True hides the panel; the manager reports each change.</summary>
        public bool Closed
        {
            get { return m_closed; }
            set { SetClosed(value, true); }
        }

        internal void SetClosed(bool closed, bool notify)
        {
            if (m_closed == closed && Visible == !closed) return;
            m_closed = closed;
            Visible = !closed;
            if (notify && Manager != null) Manager.OnPanelClosedChanged(this);
        }

        public PanelDockStyle DockStyle
        {
            get
            {
                switch (Dock)
                {
                    case System.Windows.Forms.DockStyle.Left: return PanelDockStyle.Left;
                    case System.Windows.Forms.DockStyle.Right: return PanelDockStyle.Right;
                    case System.Windows.Forms.DockStyle.Top: return PanelDockStyle.Top;
                    case System.Windows.Forms.DockStyle.Bottom: return PanelDockStyle.Bottom;
                    case System.Windows.Forms.DockStyle.Fill: return PanelDockStyle.Fill;
                    default: return PanelDockStyle.None;
                }
            }
            set
            {
                switch (value)
                {
                    case PanelDockStyle.Left: Dock = System.Windows.Forms.DockStyle.Left; break;
                    case PanelDockStyle.Right: Dock = System.Windows.Forms.DockStyle.Right; break;
                    case PanelDockStyle.Top: Dock = System.Windows.Forms.DockStyle.Top; break;
                    case PanelDockStyle.Bottom: Dock = System.Windows.Forms.DockStyle.Bottom; break;
                    case PanelDockStyle.Fill: Dock = System.Windows.Forms.DockStyle.Fill; break;
                    default: Dock = System.Windows.Forms.DockStyle.None; break;
                }
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UIPanel : UIPanelBase
    {
        private UIPanelInnerContainer m_inner;
        private UIPanelCaptionContainer m_captionControl;
        private bool m_containerCaption;
        private PanelDockState m_dockState = PanelDockState.Docked;
        private Form m_floatingWindow;
        private Control m_dockParent;

        public UIPanel() { }

        public UIPanel(string text) { Text = text; }

        /// <summary>The container filling the panel below its caption.</summary>
        public UIPanelInnerContainer InnerContainer
        {
            get { return m_inner; }
            set
            {
                if (m_inner != null) Controls.Remove(m_inner);
                m_inner = value;
                if (value == null) return;
                value.Dock = System.Windows.Forms.DockStyle.Fill;
                Controls.Add(value);
                value.BringToFront();
            }
        }

        /// <summary>A container of controls shown as the caption bar when ContainerCaption is true.</summary>
        public UIPanelCaptionContainer ContainerCaptionControl
        {
            get { return m_captionControl; }
            set
            {
                if (m_captionControl != null) Controls.Remove(m_captionControl);
                m_captionControl = value;
                if (value == null) return;
                value.Dock = System.Windows.Forms.DockStyle.Top;
                Controls.Add(value);
                if (m_inner != null) m_inner.BringToFront();
                UpdateCaption();
            }
        }

        public bool ContainerCaption
        {
            get { return m_containerCaption; }
            set { m_containerCaption = value; UpdateCaption(); }
        }

        internal override bool ShowsCaption { get { return base.ShowsCaption && !(m_containerCaption && m_captionControl != null); } }

        public PanelInnerAreaStyle InnerAreaStyle { get; set; }
        public Point FloatingLocation { get; set; }
        public Size FloatingSize { get; set; }

        /// <summary>The window a floating panel shows in.</summary>
        public Form FloatingWindow
        {
            get
            {
                if (m_floatingWindow == null)
                {
                    m_floatingWindow = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual };
                }
                return m_floatingWindow;
            }
        }

        /// <summary>Floating moves the panel into its own window at FloatingLocation; Docked puts it back.</summary>
        public PanelDockState DockState
        {
            get { return m_dockState; }
            set
            {
                if (m_dockState == value) return;
                m_dockState = value;
                if (value == PanelDockState.Floating)
                {
                    m_dockParent = Parent;
                    Form owner = FindForm();
                    Form w = FloatingWindow;
                    w.Owner = owner;
                    w.Location = FloatingLocation;
                    w.ClientSize = Size;
                    w.Controls.Add(this);
                    Dock = System.Windows.Forms.DockStyle.Fill;
                    if (Visible && owner != null && owner.Visible) w.Show();
                }
                else if (m_floatingWindow != null)
                {
                    m_floatingWindow.Controls.Remove(this);
                    if (m_dockParent != null) m_dockParent.Controls.Add(this);
                    m_floatingWindow.Dispose();
                    m_floatingWindow = null;
                }
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (m_dockState == PanelDockState.Floating && m_floatingWindow != null && Visible && !m_floatingWindow.Visible)
                m_floatingWindow.Show();
        }
    }

    /// <summary>Panels shown stacked inside one docked group.</summary>
    public class UIPanelGroup : UIPanelBase
    {
        public UIPanelGroup()
        {
            Panels = new UIPanelCollection(null, this);
            CaptionVisible = InheritableBoolean.False;
        }

        public UIPanelCollection Panels { get; private set; }

        /// <summary>Stacks the panels from the top; the last one fills the rest.</summary>
        internal void ArrangePanels()
        {
            UIPanelBase[] panels = Panels.Cast<UIPanelBase>().ToArray();
            for (int i = 0; i < panels.Length; i++)
            {
                panels[i].Dock = i == panels.Length - 1 ? System.Windows.Forms.DockStyle.Fill : System.Windows.Forms.DockStyle.Top;
                panels[i].BringToFront();
            }
        }
    }

    public class UIPanelInnerContainer : Panel
    {
    }

    public class UIPanelCaptionContainer : Panel
    {
        public UIPanelCaptionContainer() { Height = 22; }
        public UIPanelBase Panel { get; set; }
    }

    public class PanelFormatStyle
    {
        public Font Font { get; set; }
    }

    public class PanelSettings
    {
        public PanelSettings() { CaptionFormatStyle = new PanelFormatStyle(); }
        public bool BorderPanel { get; set; }
        public PanelFormatStyle CaptionFormatStyle { get; private set; }
        public Size MinimumSize { get; set; }
        public bool CloseButtonVisible { get; set; }
        public bool AutoHideButtonVisible { get; set; }
    }

    public class PanelPadding
    {
        public int Bottom { get; set; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
    }

    public class PanelActionEventArgs : EventArgs
    {
        public PanelActionEventArgs(UIPanelBase panel) { Panel = panel; }
        public UIPanelBase Panel { get; private set; }
    }

    public delegate void PanelActionEventHandler(object sender, PanelActionEventArgs e);

    public enum CaptionDoubleClickAction { Default, None }
    public enum PanelCaptionDisplayMode { Default, Text, Image, ImageAndText }
    public enum PanelDockState { Docked, Floating }
    public enum PanelDockStyle { None, Left, Right, Top, Bottom, Fill }
    public enum PanelGroupStyle { Normal }
    public enum PanelImageAlignment { Default, MiddleCenter, MiddleLeft }
    public enum PanelInnerAreaStyle { Default, ControlContainer }
    public enum PanelTextAlignment { Near, Center, Far }
    public enum PanelVisualStyle { Standard, Office2003, Office2007, Office2010, VS2005 }
}
