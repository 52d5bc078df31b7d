/*
 * A Janus radio button that switches itself to the Office 2007 visual style when constructed.
 */
using Janus.Windows.EditControls;

namespace SelraNia.Client.UI.CommonControls
{
    public class ABRadioButton:UIRadioButton
    {
    public ABRadioButton():base()
    {
            VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
    }

}
}
