// Stands in for the SelraNia server's PollingAPI.asmx (SOAP namespace http://selrania.com/webservices/).
using System.Data;
using System.Linq;
using System.Web.Services;
using SelraNia.Common.DataSets;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The polling service: what changed for a user since its client last asked.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "PollingAPISoap", Namespace = Namespace)]
    public class PollingAPI : ServiceBase
    {
        /// <summary>
        /// Hands over (and clears) the account's queue: one row per change of an item of the account
        /// or of one it is a delegate of.
        /// </summary>
        [WebMethod]
        public PollingDataSet GetUpdates(long accountID)
        {
            long account = Account(accountID);
            return Change(() =>
            {
                PollingDataSet result = new PollingDataSet();
                foreach (PollingDataSet.ABPollingQueueRow row in S.Polling.ABPollingQueue.Where(r => r.PrincipalID == account).ToArray())
                {
                    result.ABPollingQueue.ImportRow(row);
                    S.Polling.ABPollingQueue.Rows.Remove(row);
                }
                S.Polling.AcceptChanges();
                result.AcceptChanges();
                return result;
            });
        }
    }
}
