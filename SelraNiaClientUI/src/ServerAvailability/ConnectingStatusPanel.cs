/*
 * Base status panel whose designer sets a connecting image and the Cancel action.
 */
using System.Windows.Forms;

namespace SelraNia.Client.UI.ServerAvailability
{
	public partial class ConnectingStatusPanel : BaseConnectionStatusPanel
	{
		public ConnectingStatusPanel()
		{
			InitializeComponent();
		}
	}
}
