/*
 * Internal Janus group box drawn with a panel background in the Office 2003 docking-panel visual
 * style.
 */
using Janus.Windows.EditControls;

namespace SelraNia.Client.UI.CommonControls
{
	/// <summary>
	/// Summary description for ABGroupBox.
	/// </summary>
	internal class ABGroupBox : UIGroupBox
	{
		public ABGroupBox()
		{
			BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.Panel;
			VisualStyle		= Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
		}
	}
}
