// Stands in for Janus.Windows.Common (JanusSuperTip and SuperTipSettings) on the framework's ToolTip.
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    /// <summary>Shows a tip of header, text and footer over a control.</summary>
    public class JanusSuperTip : Component
    {
        private readonly ToolTip m_toolTip = new ToolTip();

        public JanusSuperTip() { }

        public JanusSuperTip(IContainer container) : this()
        {
            container.Add(this);
        }

        public int AutoPopDelay { get { return m_toolTip.AutoPopDelay; } set { m_toolTip.AutoPopDelay = value; } }
        public int InitialDelay { get { return m_toolTip.InitialDelay; } set { m_toolTip.InitialDelay = value; } }
        public bool ShowAlways { get { return m_toolTip.ShowAlways; } set { m_toolTip.ShowAlways = value; } }
        /// <summary>
        /// Font, colors, image list and color scheme are only stored in this stub and never reach
        /// the plain ToolTip, unlike Janus, which draws its super tip with them.
        /// </summary>
        public Font Font { get; set; }
        public Font HeaderFont { get; set; }
        public Color ForeColor { get; set; }
        public Color FooterForeColor { get; set; }
        public ImageList ImageList { get; set; }
        public Office2007ColorScheme Office2007ColorScheme { get; set; }
        public Color Office2007CustomColor { get; set; }

        public void SetSuperTip(Control control, SuperTipSettings settings)
        {
            m_toolTip.SetToolTip(control, settings != null ? settings.ToString() : null);
        }

        /// <summary>Shows the tip over the control now.</summary>
        public void Show(SuperTipSettings settings, Control control)
        {
            m_toolTip.Show(settings != null ? settings.ToString() : string.Empty, control, 0, control.Height, m_toolTip.AutoPopDelay);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) m_toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    public class SuperTipSettings
    {
        public string HeaderText { get; set; }
        public string Text { get; set; }
        public string FooterText { get; set; }
        /// <summary>
        /// Image and ImageListProvider are ignored here, so no image shows beside the text.
        /// </summary>
        public Image Image { get; set; }
        public object ImageListProvider { get; set; }

        /// <summary>The header, text and footer on separate lines.</summary>
        public override string ToString()
        {
            return string.Join("\n", new[] { HeaderText, Text, FooterText }.Where(s => !string.IsNullOrEmpty(s)).ToArray());
        }
    }

    public enum Office2007ColorScheme { Default, Custom }
}
