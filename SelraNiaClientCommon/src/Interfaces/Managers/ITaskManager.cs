/*
 * Adds task actions to the document-manager contract: complete and forward return nothing, while
 * reject, reopen and freeze return a CDocDataSet.
 */
using SelraNia.Common.DataSets;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.Interfaces.Managers
{
    public interface ITaskManager : IDocumentManager
	{
        //methods - no refresh interface required
        void CompleteTask(long userID, long taskID, bool showCompleteDialog);
        void ForwardTask(long userID, long taskID);

        //methods - refresh required
        CDocDataSet RejectTask(long userID, long taskID);
        CDocDataSet ReopenTask(long userID, long taskID);
        CDocDataSet FreezeTask(long userID, long taskID,bool showFreezeDialog);
	}
}
