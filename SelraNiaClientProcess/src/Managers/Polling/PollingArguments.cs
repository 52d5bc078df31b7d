/*
 * Holds the inputs for one polling run: a user ID, a polling type and an optional set of items to
 * update. All three are fixed at construction and exposed read-only, so one instance can be handed
 * to another thread unchanged.
 */
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Updates;

namespace SelraNia.Client.Process.Managers.Polling
{
    public class PollingArguments
    {
        private readonly long userID;
        private readonly PollingTypeEnum pollingType;
        private readonly UpdateDetails itemsToUpdate;

        public long UserID { get { return userID; } }
        public PollingTypeEnum PollingType { get { return pollingType; } }
        public UpdateDetails ItemsToUpdate { get { return itemsToUpdate; } }

        /// <summary>
        /// Used by BasePollingManager.Polling, so scheduled polls carry a null ItemsToUpdate.
        /// </summary>
        public PollingArguments(long userID, PollingTypeEnum pollingType) : this(userID, pollingType, null)
        {
        }

        public PollingArguments(long userID, PollingTypeEnum pollingType, UpdateDetails itemsToUpdate)
        {
            this.userID = userID;
            this.pollingType = pollingType;
            this.itemsToUpdate = itemsToUpdate;
        }
    }
}
