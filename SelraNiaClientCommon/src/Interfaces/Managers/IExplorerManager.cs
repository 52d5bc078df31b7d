/*
 * Declares moving from the current entity to the item above or below it: open it, get its
 * CDocDataSet, or get its entity id.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common;
using SelraNia.Client.Common.View;

namespace SelraNia.Client.Common.Interfaces.Managers
{
    public interface IExplorerManager
    {
        void OpenItemAbove(long currentEntityID);

        CDocDataSet GetDataSetForItemAbove(long currentEntityID);
        long GetEntityIDForItemAbove(long currentEntityID);

        void OpenItemBelow(long currentEntityID);

        CDocDataSet GetDataSetForItemBelow(long currentEntityID);
        long GetEntityIDForItemBelow(long currentEntityID);
    }
}
