using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.View.Document
{
    /// <summary>
    /// A bordered panel of one group of settings, with an icon and a title across its top.
    /// </summary>
    public class PrefrencesPanelControl : Panel
    {
        private readonly PictureBox m_icon;
        private readonly Label m_header;

        public PrefrencesPanelControl()
        {
            m_icon = new PictureBox { Location = new Point(4, 4), Size = new Size(16, 16), SizeMode = PictureBoxSizeMode.StretchImage };
            m_header = new Label { Location = new Point(24, 4), AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            Controls.Add(m_icon);
            Controls.Add(m_header);
        }

        [Browsable(true)]
        public Image HeaderIcon
        {
            get { return m_icon.Image; }
            set { m_icon.Image = value; }
        }

        [Browsable(true), Localizable(true)]
        public override string Text
        {
            get { return m_header.Text; }
            set { m_header.Text = value; }
        }
    }
}
