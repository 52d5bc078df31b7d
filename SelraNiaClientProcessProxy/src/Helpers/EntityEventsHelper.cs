/*
 * Publishes entity change notifications through one static EntityChanged event, raised with a null
 * sender. A change is carried either as a DataSet per entity or as an array of entity IDs in a
 * single event. The DataSet[] helpers raise one event per element. A null array throws at the
 * foreach, and an empty array raises nothing.
 */
using System;
using System.Data;
using SelraNia.Client.Common.Interfaces.ClientProxy;

namespace SelraNia.Client.Process.Proxy.Helpers
{
    public class EntityEventsHelper
    {
        #region Entity changed event
        /// <summary>
        /// Static, so subscribers stay attached for the life of the application domain until they
        /// remove themselves.
        /// </summary>
        internal static event EventHandler<EntityChangedEventArgs> EntityChanged;

        private static void OnEntityChanged(long userID, DataSet data, Operation action)
        {
            if (EntityChanged != null)
            {
                EntityChanged(null, new EntityChangedEventArgs(userID, data, action));
            }
        }

        private static void OnEntitiesChanged(long userID, long[] entityIDs, Operation action)
        {
            if (EntityChanged != null)
            {
                // The whole ID array travels in a single event rather than one event per entity.
                EntityChanged(null, new EntityChangedEventArgs(userID, entityIDs, action));
            }
        }

        private static void OnEntitiesChanged(long accountID, DataSet[] updatedDocs, Operation action)
        {
            foreach (DataSet updatedDoc in updatedDocs)
            {
                OnEntityChanged(accountID, updatedDoc, action);
            }
        }

        internal static void OnEntityAdded(long userID, DataSet data)
        {
            OnEntityChanged(userID, data, Operation.Added);
        }

        internal static void OnEntityDeleted(long userID, long entityID)
        {
            // A single deletion is wrapped in a one-element array, so listeners see the same
            // ID-based payload as for bulk deletions.
            OnEntitiesDeleted(userID, new[] { entityID });
        }

        internal static void OnEntitiesDeleted(long userID, long[] entityIDs)
        {
            OnEntitiesChanged(userID, entityIDs, Operation.Deleted);
        }

        public static void OnEntityUpdated(long userID, DataSet data)
        {
            OnEntityChanged(userID, data, Operation.Updated);
        }

        public static void OnEntitiesUpdated(long userID, DataSet[] data)
        {
            OnEntitiesChanged(userID, data, Operation.Updated);
        }

        internal static void OnEntitiesDeleted(long userID, DataSet[] data)
        {
            OnEntitiesChanged(userID, data, Operation.Deleted);
        }
        #endregion
    }
}
