using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// A header bar showing an icon followed by a text on a solid or gradient background, with an
    /// optional border or underline (delegate bar, panel titles). The colours can change while the
    /// mouse is over it.
    /// </summary>
    public class IconLabel : Control
    {
        private BackgroundBorderStyleEnum m_backgroundBorderStyle = BackgroundBorderStyleEnum.Underline;
        private BackgroundStyleEnum m_backgroundStyle = BackgroundStyleEnum.Gradient;
        private LinearGradientMode m_linearGradientMode = LinearGradientMode.Vertical;
        private int m_distanceFromImage = 2;
        private bool m_fullHeightBackground = true;
        private bool m_hoverChangeColor;
        private bool m_hovered;
        private Color m_hoverBackColor = Color.DarkGray;
        private Color m_hoverTextColor = Color.White;
        private Color m_lineColor = SystemColors.ControlDarkDark;
        private Color m_textBackColor = Color.Transparent;
        private Color m_textColor = Color.Black;
        private Font m_textFont = new Font("Tahoma", 8.25F);
        private Image m_image;
        private string m_iconText = string.Empty;

        public IconLabel()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            this.Size = new Size(200, 20);
        }

        #region Properties

        public BackgroundBorderStyleEnum BackgroundBorderStyle
        {
            get { return m_backgroundBorderStyle; }
            set { m_backgroundBorderStyle = value; Invalidate(); }
        }

        public BackgroundStyleEnum BackGroundStyle
        {
            get { return m_backgroundStyle; }
            set { m_backgroundStyle = value; Invalidate(); }
        }

        public LinearGradientMode LinearGradientMode
        {
            get { return m_linearGradientMode; }
            set { m_linearGradientMode = value; Invalidate(); }
        }

        /// <summary>
        /// Pixels between the icon and the text.
        /// </summary>
        public int DistanceFromImage
        {
            get { return m_distanceFromImage; }
            set { m_distanceFromImage = value; Invalidate(); }
        }

        /// <summary>
        /// When false only a band one text line high at the bottom gets the background.
        /// </summary>
        public bool FullHeightBackground
        {
            get { return m_fullHeightBackground; }
            set { m_fullHeightBackground = value; Invalidate(); }
        }

        public bool HoverChangeColor
        {
            get { return m_hoverChangeColor; }
            set { m_hoverChangeColor = value; }
        }

        public Color HoverBackColor
        {
            get { return m_hoverBackColor; }
            set { m_hoverBackColor = value; }
        }

        public Color HoverTextColor
        {
            get { return m_hoverTextColor; }
            set { m_hoverTextColor = value; }
        }

        public Color LineColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; Invalidate(); }
        }

        public Color TextBackColor
        {
            get { return m_textBackColor; }
            set { m_textBackColor = value; Invalidate(); }
        }

        public Color TextColor
        {
            get { return m_textColor; }
            set { m_textColor = value; Invalidate(); }
        }

        public Font TextFont
        {
            get { return m_textFont; }
            set { m_textFont = value ?? this.Font; Invalidate(); }
        }

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; Invalidate(); }
        }

        [Localizable(true)]
        public string IconText
        {
            get { return m_iconText; }
            set { m_iconText = value ?? string.Empty; Invalidate(); }
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int lineHeight = Math.Min(this.Height, m_textFont.Height + 2);
            Rectangle band = m_fullHeightBackground ? this.ClientRectangle
                : new Rectangle(0, this.Height - lineHeight, this.Width, lineHeight);

            if (band.Width > 0 && band.Height > 0)
            {
                if (m_hovered && m_hoverChangeColor)
                {
                    using (Brush brush = new SolidBrush(m_hoverBackColor))
                        g.FillRectangle(brush, band);
                }
                else if (m_backgroundStyle == BackgroundStyleEnum.Gradient)
                {
                    using (Brush brush = new LinearGradientBrush(band, this.BackColor, Color.White, m_linearGradientMode))
                        g.FillRectangle(brush, band);
                }
                else if (m_textBackColor != Color.Transparent)
                {
                    using (Brush brush = new SolidBrush(m_textBackColor))
                        g.FillRectangle(brush, band);
                }
            }

            using (Pen pen = new Pen(m_lineColor, m_backgroundBorderStyle == BackgroundBorderStyleEnum.Double ? 2F : 1F))
            {
                switch (m_backgroundBorderStyle)
                {
                    case BackgroundBorderStyleEnum.Underline:
                        g.DrawLine(pen, 0, this.Height - 1, this.Width, this.Height - 1);
                        break;
                    case BackgroundBorderStyleEnum.Single:
                    case BackgroundBorderStyleEnum.Double:
                        g.DrawRectangle(pen, 0, band.Top, this.Width - 1, band.Height - 1);
                        break;
                }
            }

            int imageWidth = 0;
            if (m_image != null)
            {
                imageWidth = Math.Min(m_image.Width, 16);
                int x = this.RightToLeft == RightToLeft.Yes ? this.Width - imageWidth - 3 : 3;
                g.DrawImage(m_image, x, (this.Height - imageWidth) / 2, imageWidth, imageWidth);
            }

            Color textColor = m_hovered && m_hoverChangeColor ? m_hoverTextColor : m_textColor;
            Rectangle textRect = new Rectangle(3 + imageWidth + m_distanceFromImage, 0,
                Math.Max(0, this.Width - imageWidth - m_distanceFromImage - 6), this.Height);
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;
            if (this.RightToLeft == RightToLeft.Yes)
            {
                textRect.X = 3;
                flags |= TextFormatFlags.Right | TextFormatFlags.RightToLeft;
            }
            TextRenderer.DrawText(g, m_iconText, m_textFont, textRect, textColor, flags);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            m_hovered = true;
            if (m_hoverChangeColor)
                Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            m_hovered = false;
            if (m_hoverChangeColor)
                Invalidate();
            base.OnMouseLeave(e);
        }

        #endregion
    }
}
