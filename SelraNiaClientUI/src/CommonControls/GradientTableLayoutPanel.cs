using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// Gradient Table-Layout Panel  that allows you to specify a custom gradient as the background,
    /// instead of a solid color.
    /// </summary>
    public class GradientTableLayoutPanel : TableLayoutPanel
    {
        #region Protected Methods

        /// <summary>
        /// Paints the background of the control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //Make sure the base PaintBackground event is handled.
            base.OnPaintBackground(e);

            //Make sure we should paint a gradient.
            if (!VisualStyles.IsActive(this.DesignMode))
            {
                // When VisualStyles.IsActive reports false, only the base background is painted
                // and the start and end colours have no effect.
                return;
            }

            //Get start and end colors.
            Color tmpStartColor = this.startColor;
            // The colours are copied to locals so the right-to-left swap below changes only this
            // paint, not the StartColor and EndColor properties.
            Color tmpEndColor = this.endColor;

            // Check layout direction
            if (this.RightToLeft == RightToLeft.Yes)
            {
                //NOTE: Flip start and end colors on right-to-left.
                tmpStartColor = this.endColor;
                // In right-to-left layout the gradient starts at the reading edge. Here the swap
                // applies to every mode, including a vertical one. The brush below is built from
                // ClientRectangle, and a client area of zero width or height makes the
                // LinearGradientBrush constructor throw.
                tmpEndColor = this.startColor;
            }

            //Create the gradient brush.
            using (LinearGradientBrush linear = new LinearGradientBrush(this.ClientRectangle,
                tmpStartColor,
                tmpEndColor,
                this.mode))
            {
                //Fill the surface with the gradient.
                e.Graphics.FillRectangle(linear, this.ClientRectangle);
            }
        }
        #endregion

        #region Public Props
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

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public GradientTableLayoutPanel()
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
        /// Nothing in this class assigns mode, so it keeps the enum default of zero,
        /// LinearGradientMode.Horizontal.
        /// </summary>
        LinearGradientMode mode;
        Color startColor;
        #endregion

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
