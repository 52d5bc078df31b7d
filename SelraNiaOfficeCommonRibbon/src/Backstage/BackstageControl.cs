/*
 * Common base for backstage group controls; it passes the extension on with a null parent.
 */
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Office.Common.Ribbon.Backstage
{
    public abstract class BackstageControl : BaseRibbonComponent, IBackstageControl
    {
        protected BackstageControl(IUIExtension ext)
            : base(ext, null)
        {

        }
    }
}
