/*
 * Serializable list of EntityIDDataSet items tied to one principal ID, built on ListWrapper.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.Logging;
using SelraNia.Common.DataSets;

namespace SelraNia.Client.Common.IPC
{
    [Serializable]
    public class PollingDetails : ListWrapper<EntityIDDataSet>
    {
        private long principalID;

        public PollingDetails()
        {
        }

        /// <summary>
        /// Starts from the base's parameterless construction, then adds the single data set, which
        /// becomes item 0.
        /// </summary>
        public PollingDetails(long principalID, EntityIDDataSet entityIDDataset)
        {
            this.principalID = principalID;
            AddItem(entityIDDataset);
        }

        /// <summary>
        /// Starts with an empty list.
        /// </summary>
        public PollingDetails(long principalID)
            : this(principalID, new List<EntityIDDataSet>())
        {
        }

        public PollingDetails(long principalID, IEnumerable<EntityIDDataSet> collection)
            : base(collection)
        {
            this.principalID = principalID;
        }

        public long PrincipalID
        {
            get { return principalID; }
            private set { principalID = value; }
        }

        /// <summary>
        /// Returns the first item: the data set given to the single-item constructor, or the first
        /// element of the collection.
        /// </summary>
        public EntityIDDataSet EntityIDSet
        {
            get { return list[0]; }
        }
    }
}
