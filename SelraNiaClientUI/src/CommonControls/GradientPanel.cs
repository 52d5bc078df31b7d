using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// Gradient Panel that allows you to specify a custom gradient as the background,
    /// instead of a solid color.
    /// </summary>
    public class GradientPanel : Panel
    {
        #region Public Methods
        #region Protected Methods

        /// <summary>
        /// Paints the background of the control.
        /// </summary>
        /// <param name="e"></param>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //Make sure the base PaintBackground event is handled.
            base.OnPaintBackground(e);

            //Make sure we should paint a gradient.
            if (!VisualStyles.IsActive(this.DesignMode))
            {
                // When VisualStyles.IsActive reports false, only the base background is painted.
                // The gradient and the border are both skipped.
                return;
            }

            //Get start and end colors.
            Color tmpStartColor = this.startColor;
            // Locals keep the right-to-left swap from touching the StartColor and EndColor
            // properties.
            Color tmpEndColor = this.endColor;

            // Check layout direction
            if (this.RightToLeft == RightToLeft.Yes && linearGradientMode != LinearGradientMode.Vertical)
            {
                //NOTE: Flip start and end colors on right-to-left.
                //If linearGradientMode != LinearGradientMode.Vertical: Vertical supports mirroring...
                tmpStartColor = this.endColor;
                // A vertical gradient runs top to bottom, so mirroring the layout does not change
                // it. Swapping its colours would only turn it upside down. The diagonal modes are
                // still swapped.
                tmpEndColor = this.startColor;
            }

            //Nothing to paint on an empty client area.
            if (this.ClientRectangle.Width <= 0 || this.ClientRectangle.Height <= 0)
            {
                return;
            }

            //Create the gradient brush.
            LinearGradientBrush linear = new LinearGradientBrush(this.ClientRectangle,
                tmpStartColor,
                tmpEndColor,
                this.linearGradientMode);

            //Fill the surface with the gradient.
            e.Graphics.FillRectangle(linear, this.ClientRectangle);

            // The border is drawn after the fill so it sits on top of the gradient.
            if (ShowPanelBorder)
            {
                // DrawRectangle with a one-pixel pen covers Width + 1 by Height + 1 pixels. For a
                // 100x50 client area the 99x49 rectangle draws x 0..99 and y 0..49, which keeps
                // the right and bottom edges visible.
                Rectangle rect = new Rectangle(this.ClientRectangle.Location,
                    new Size(this.ClientRectangle.Size.Width - 1, this.ClientRectangle.Size.Height - 1));
                using (Pen pen = new Pen(PanelBorderColor))
                {
                    e.Graphics.DrawRectangle(pen, rect);
                }
            }
        }
        #endregion

        #region Public Props
        /// <summary>
        /// Gets or sets the direction of the gradient. Vertical, Horizontal, etc..
        /// </summary>
        public LinearGradientMode LinearGradientMode
        {
            get
            {
                return linearGradientMode;
            }
            set
            {
                linearGradientMode = value;

                //Have the gradient painted (or regenerated).
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the start color of the gradient.
        /// </summary>
        public Color StartColor
        {
            get
            {
                return startColor;
            }
            set
            {
                startColor = value;

                //Have the gradient painted (or Regenerated).
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the end color of the gradient.
        /// </summary>
        public Color EndColor
        {
            get
            {
                return endColor;
            }
            set
            {
                endColor = value;

                //Have the gradient painted (or Regenerated).
                this.Invalidate();
            }
        }

        /// <summary>
        /// This setter and the PanelBorderColor setter do not call Invalidate, so a change shows
        /// only at the next repaint.
        /// </summary>
        public bool ShowPanelBorder
        {
            get { return m_ShowPanelBorder; }
            set { m_ShowPanelBorder = value; }
        }
        bool m_ShowPanelBorder;

        public Color PanelBorderColor
        {
            get { return m_PanelBorderColor; }
            set { m_PanelBorderColor = value; }
        }
        Color m_PanelBorderColor;
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public GradientPanel()
        {
            InitializeComponent();
            //Control Styles need to be set for gradient painting to work.
            SetStyle(ControlStyles.ContainerControl |
                ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true);
        }

        #endregion

        #region Fields
        Color endColor;
        /// <summary>
        /// This defaults to LinearGradientMode.Horizontal (enum value zero) until the property is
        /// set.
        /// </summary>
        LinearGradientMode linearGradientMode;
        Color startColor;
        #endregion Fields
       
        #region Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        IContainer components;
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.BackColor = System.Drawing.Color.Transparent;
        }
        #endregion

        #endregion
    }
}
