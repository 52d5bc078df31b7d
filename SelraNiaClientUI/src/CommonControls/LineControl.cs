using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// A horizontal separator line drawn across the middle of the control.
    /// </summary>
    public class LineControl : Control
    {
        public LineControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            this.Size = new Size(100, 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = this.Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, this.Width, y);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, y + 1, this.Width, y + 1);
        }
    }
}
