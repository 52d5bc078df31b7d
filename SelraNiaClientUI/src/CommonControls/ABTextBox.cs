/*
 * Spell-checking text box whose Enabled property never disables the control: disabling makes it
 * read-only and gives it the parent's background, and enabling restores the background and border
 * style captured in the constructor. With HideBorderUponDisable set, disabling also removes the
 * border and moves the box down 3 pixels, and enabling puts the border back and moves it up again.
 */
namespace SelraNia.Client.UI.CommonControls
{
    using SelraNia.Client.UI.Documents.CommonControls;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ABTextBox : SpellCheckTextBox
    {
        /// <summary>
        /// Read from the base after InitializeComponent and restored on every enable, so a
        /// BackColor set while enabled is replaced by this value after a disable/enable cycle.
        /// </summary>
        private Color backColor;
        private BorderStyle m_BorderStyle;
        private bool m_Enabled = true;
        private bool m_HideBorderUponDisable;
        private IContainer components;

        public ABTextBox()
        {
            this.InitializeComponent();
            this.backColor = base.BackColor;
            this.m_BorderStyle = base.BorderStyle;
        }

        public ABTextBox(IContainer container)
        {
            // Added to the container first so that the container disposes this control along with
            // its other components.
            container.Add(this);
            this.InitializeComponent();
            this.backColor = base.BackColor;
            this.m_BorderStyle = base.BorderStyle;
        }

        /// <summary>
        /// Hides the inherited Enabled without calling it, so the control stays focusable and
        /// selectable and only ReadOnly, colour and border change.
        /// </summary>
        public bool Enabled
        {
            get => 
                this.m_Enabled;
            set
            {
                if (value)
                {
                    base.ReadOnly = false;
                    base.BackColor = this.backColor;
                    if (this.m_HideBorderUponDisable)
                    {
                        base.BorderStyle = this.m_BorderStyle;
                        // Moves up only on a real change from disabled to enabled, checked against
                        // the old state: at Y 13 while disabled it goes to 10, and setting true
                        // again leaves it at 10.
                        if (!this.m_Enabled)
                        {
                            base.Location = new Point(base.Location.X, base.Location.Y - 3);
                        }
                    }
                }
                else
                {
                    base.ReadOnly = true;
                    // The disabled background is copied from the parent; without one yet, as in
                    // designer code, the usual form background is used.
                    this.BackColor = this.Parent != null ? this.Parent.BackColor : SystemColors.Control;
                    if (this.m_HideBorderUponDisable)
                    {
                        this.BorderStyle = BorderStyle.None;
                        // The 3-pixel drop happens only when the box was enabled, so repeated
                        // disables do not make it drift downwards.
                        if (this.m_Enabled)
                        {
                            base.Location = new Point(base.Location.X, base.Location.Y + 3);
                        }
                    }
                }
                // Updated last because both branches compare against the previous state.
                this.m_Enabled = value;
            }
        }

        /// <summary>
        /// Read only when Enabled is set, so changing it leaves the current border and position as
        /// they are.
        /// </summary>
        [DefaultValue(false), Description("States whether the border needs to be displayed when the component is disabled"), Browsable(true)]
        public bool HideBorderUponDisable
        {
            get => 
                this.m_HideBorderUponDisable;
            set
            {
                this.m_HideBorderUponDisable = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
