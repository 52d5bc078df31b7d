/*
 * Janus check box that starts in the Office 2007 visual style rather than the library default.
 */
using Janus.Windows.EditControls;
using Janus.Windows.UI;

namespace SelraNia.Client.UI.CommonControls
{
	/// <summary>
	/// Summary description for ABCheckBox.
	/// </summary>
	/// 
    public class ABCheckBox : UICheckBox
    {
        #region Ctor
        public ABCheckBox()
        {
            VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
        }
        #endregion Ctor
    }
}
