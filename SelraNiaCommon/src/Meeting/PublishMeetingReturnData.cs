/*
 * Holds a list of updated item datasets and an optional optimistic locking message. Whether a
 * message exists is decided only by comparing it with null.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.Meeting
{
    [Serializable]
    public class PublishMeetingReturnData
    {
        private List<CDocDataSet> m_updatedDocs;
        private string m_optLockMessage;

        public List<CDocDataSet> UpdatedDocs
        {
            get { return m_updatedDocs; }
            set { m_updatedDocs = value; }
        }

        public string OptimisticLockingMessage
        {
            get { return m_optLockMessage; }
            set { m_optLockMessage = value; }
        }

        public bool HasOptimisticLockingMessage
        {
            // Any non-null message counts, including an empty string.
            get { return m_optLockMessage != null; }
        }

        /// <summary>
        /// Leaves both fields null, so HasOptimisticLockingMessage is false.
        /// </summary>
        public PublishMeetingReturnData() { }

        /// <summary>
        /// Chains to the two-argument constructor with a null message, so no message is reported.
        /// </summary>
        public PublishMeetingReturnData( List<CDocDataSet> updatedDocs ) : this( updatedDocs, null ) { }
 
        public PublishMeetingReturnData( List<CDocDataSet> updatedDocs, string optimisticLockingMessage ) 
        {
            this.UpdatedDocs = updatedDocs;
            this.OptimisticLockingMessage = optimisticLockingMessage;
        }
    }
}
