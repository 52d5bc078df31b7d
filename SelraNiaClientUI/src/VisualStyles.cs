/*
 * Visual styles are on in design mode or when IsVSProcess holds; otherwise the client UI setting
 * decides.
 */
using System.Windows.Forms;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;


namespace SelraNia.Client.UI
{
	public static class VisualStyles
	{
		public static bool IsActive(bool designMode)
		{
			if (designMode || IpcProxyHelper.IsVSProcess())
				return true;

			return ClientProxy.Instance.ABSettings.UI.UseVisualStyles;
		}
	}
}
