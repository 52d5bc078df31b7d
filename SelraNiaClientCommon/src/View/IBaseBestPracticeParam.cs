/*
 * Shared save, reject and dirty-state contract for best practice parameter editors.
 */
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.View
{
    public interface IBaseBestPracticeParam
    {
        void SaveChanges();
        void RejectChanges();
        bool IsDirty { get; }
    }
}
