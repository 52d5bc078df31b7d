// Stands in for Janus.Windows.UI.Tab (UITab, UITabPage) on the framework's TabControl and TabPage.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    public class UITab : TabControl, ISupportInitialize
    {
        private bool m_showTabs = true;
        private Size m_itemSize;

        public event TabEventHandler SelectedTabChanged;

        public new UITabPage SelectedTab
        {
            get { return base.SelectedTab as UITabPage; }
            set { base.SelectedTab = value; }
        }

        /// <summary>False hides the tab strip, leaving only the selected page.</summary>
        public bool ShowTabs
        {
            get { return m_showTabs; }
            set
            {
                if (m_showTabs == value) return;
                m_showTabs = value;
                if (!value)
                {
                    m_itemSize = ItemSize;
                    Appearance = TabAppearance.FlatButtons;
                    ItemSize = new Size(0, 1);
                    SizeMode = TabSizeMode.Fixed;
                }
                else
                {
                    Appearance = TabAppearance.Normal;
                    SizeMode = TabSizeMode.Normal;
                    ItemSize = m_itemSize;
                }
            }
        }

        public UITabPage InputFocusTab { get; set; }
        public Stream LayoutStream { get; set; }
        public PageBorder PageBorder { get; set; }
        public TabDisplay TabDisplay { get; set; }
        public TabVisualStyle VisualStyle { get; set; }
        public bool ShowFocusRectangle { get; set; }
        public bool UseThemes { get; set; }
        public Color Office2007CustomColor { get; set; }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectedTabChanged != null) SelectedTabChanged(this, new TabEventArgs(SelectedTab));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UITabPage : TabPage
    {
        public Image Image { get; set; }
        public Icon Icon { get; set; }
    }

    public class TabEventArgs : EventArgs
    {
        public TabEventArgs(UITabPage page) { Page = page; }
        public UITabPage Page { get; private set; }
    }

    public delegate void TabEventHandler(object sender, TabEventArgs e);

    public enum PageBorder { Default, None }
    public enum TabDisplay { ImageAndText, Image, Text }
    public enum TabVisualStyle { Standard, Office2003, Office2007, Office2010, OutlookCustom2 }
}
