using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// Base of the client's bindable user controls (document panels, template fields, search
    /// criteria ...). A controller hands its data source to Bind and removes the bindings again with
    /// ClearBinding.
    /// </summary>
    public class BaseUserControl : UserControl
    {
        /// <summary>
        /// Binds the control to the given data source; derived controls bind what they show.
        /// </summary>
        public virtual void Bind(object dataSource)
        {
        }

        /// <summary>
        /// Removes the data bindings of this control and of every nested control.
        /// </summary>
        public virtual void ClearBinding()
        {
            ClearBinding(this);
        }

        private static void ClearBinding(Control control)
        {
            control.DataBindings.Clear();
            foreach (Control item in control.Controls)
            {
                ClearBinding(item);
            }
        }
    }
}
