/*
 * Represents one client-side operation that gets a fresh GUID string and a local creation time
 * when constructed, and can run a caller-supplied callback when it ends. Ending removes its GUID
 * from the shared ClientOperations registry even if the callback throws.
 */
using System;
using System.Collections.Generic;

using SelraNia.Common.Logging;

namespace SelraNia.Client.Common
{
    public class ClientOperation
    {

        private String m_guid;
        private DateTime m_creationTime;
        private EndOperationHandler m_endOperationHandler;

        public ClientOperation(EndOperationHandler endHandler)
        {
            // Guid.NewGuid().ToString() yields the 36-character hyphenated form, so the key is
            // never null or empty and passes the registry's argument checks.
            m_guid = System.Guid.NewGuid().ToString();
            m_creationTime = DateTime.Now;
            m_endOperationHandler = endHandler;
        }

        /// <summary>
        /// With no handler, EndOperation only unregisters the operation.
        /// </summary>
        public ClientOperation() : this(null)
        {
        }

        public String Guid
        {
            get
            {
                return m_guid;
            }
        }

        public DateTime CreationTime
        {
            get
            {
                return m_creationTime;
            }
        }

        public void EndOperation()
        {            
            try
            {
                if (m_endOperationHandler != null)
                {
                    m_endOperationHandler(this);
                }
            }
            finally
            {
                // Runs in finally so the registry entry is dropped even when the handler throws;
                // Remove returns false without error if the operation was never added.
                ClientOperations.Instance.Remove(this.Guid);
            }
        }
    }
}
