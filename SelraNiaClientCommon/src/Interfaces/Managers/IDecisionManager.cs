/*
 * Adds reopening and freezing a decision to the document-manager contract; both return the
 * resulting CDocDataSet.
 */
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.Interfaces.Managers
{
    public interface IDecisionManager : IDocumentManager
    {
        CDocDataSet ReopenDecision(long userID, long decisionID);
        CDocDataSet FreezeDecision(long userID, long decisionID);
    }
}
