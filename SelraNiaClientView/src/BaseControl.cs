using System;
using System.Windows.Forms;
using Janus.Windows.UI.Tab;
using Janus.Windows.UI.Dock;
using SelraNia.Client.UI;

namespace SelraNia.Client.View
{
    /// <summary>
    /// Represents the base control
    /// </summary>
    public partial class BaseControl : UserControl
    {
        /// <summary>
        /// Represents the modifier keys
        /// </summary>
        [Flags]
        public enum KeyStates
        {
            /// <summary>
            /// Bit values may be OR-ed together; for example, Shift with the left button is 0x04 |
            /// 0x01 = 0x05.
            /// </summary>
            LeftMouseButton = 0x01,
            RightMouseButton = 0x02,
            ShiftKey = 0x04,
            ControlKey = 0x08,
            MiddleMouseButton = 0x10,
            AltKey = 0x20
        }

       /// <summary>
        /// Initializes a new instance of the <see cref="BaseControl"/> 
        /// </summary>
        public BaseControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the parent UIPanel
        /// </summary>
        /// <returns></returns>
        protected UIPanel GetParentUIPanel()
        {
            return GetParentUIPanel(this);
        }

        /// <summary>
        /// Returns the parent UIPanel
        /// </summary>
        /// <returns></returns>
        protected UIPanel GetParentUIPanel(Control control)
        {
            if (control == null)
            {
                return null;
            }

            if (control is UIPanel)
            {
                return control as UIPanel;
            }

            Control parent = control.Parent;

            return GetParentUIPanel(parent);
        }
    }
}
