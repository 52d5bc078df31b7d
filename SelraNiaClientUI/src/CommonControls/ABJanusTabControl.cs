/*
 * Tab control themed by context: Office 2007 tabs in the designer, inside Visual Studio, or with
 * enhanced visual styles on; otherwise Office 2003.
 */
using Janus.Windows.UI.Tab;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// Contains all tabs shown in the Outlook plug-in
    /// </summary>
    public class ABJanusTabControl : UITab
    {
        public ABJanusTabControl()
        {
            ShowFocusRectangle = false;
            // Because || short-circuits, the client proxy settings are read only outside the
            // designer and Visual Studio.
            UseThemes = DesignMode || SelraNia.Client.Common.Utils.IpcProxyHelper.IsVSProcess() || Process.Proxy.ClientProxy.Instance.ABSettings.UI.EnhancedVisualStyles;
            VisualStyle = UseThemes ? TabVisualStyle.Office2007 : TabVisualStyle.Office2003;
        }
    }
}
