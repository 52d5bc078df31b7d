/*
 * Exposes a Janus ribbon and whether it may be merged.
 */
using Janus.Windows.Ribbon;

namespace SelraNia.Client.Common.View
{
    public interface IRibbonContainer
    {
        Ribbon Ribbon { get; }
        bool AllowMergeRibbon { get; }
    }
}
