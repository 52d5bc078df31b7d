/*
 * Keeps one process-wide registry of ClientOperation objects keyed by their GUID string, so code
 * holding only the GUID can find the operation. Add, Get and Remove each log the call and then use
 * the dictionary under a ReaderWriterLock: lookups share a reader lock with a 300 ms timeout,
 * while changes take an exclusive writer lock with a 500 ms timeout. ClientOperation.EndOperation
 * calls Remove, so an operation is added here after it is created and leaves when it ends.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using SelraNia.Common.Logging;

namespace SelraNia.Client.Common
{
    public class ClientOperations
    {
        
        private Dictionary<String, ClientOperation> m_dict = new Dictionary<String, ClientOperation>();
        private ReaderWriterLock rwLock = new ReaderWriterLock();
        private const Int32 WRITER_LOCK_TIMEOUT = 500; //milliseconds
        private const Int32 READER_LOCK_TIMEOUT = 300; //milliseconds

        private static readonly ClientOperations m_instance = new ClientOperations();

        public static ClientOperations Instance
        {
            get
            {
                return m_instance;
            }
        }

        public void Add(ClientOperation operation)
        {
            ExceptionHelper.ThrowIfArgumentNull(operation, "operation");
            
            Log.ClientLog.Debug(String.Format("Adding client operation of type {0} with guid {1}.", operation.GetType().Name, operation.Guid));

            // AcquireWriterLock throws ApplicationException if the lock isn't granted within the
            // timeout; that happens before the try, so the finally release only runs once the lock
            // is held.
            rwLock.AcquireWriterLock(WRITER_LOCK_TIMEOUT);
            try
            {
                // A duplicate GUID throws instead of overwriting; NewGuid makes collisions
                // practically impossible, so this mostly catches the same object being added
                // twice.
                if (m_dict.ContainsKey(operation.Guid))
                {
                    throw new Exception(String.Format("An operation identified by guid {0} already exists.", operation.Guid));
                }

                m_dict.Add(operation.Guid, operation);                                
            }
            catch (ApplicationException ex)
            {
                throw new Exception("Could not acquire writer lock.", ex);
            }
            finally
            {
                rwLock.ReleaseWriterLock();
            }
        }

        public ClientOperation Get(String guid)
        {
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(guid, "guid");

            Log.ClientLog.Debug(String.Format("Getting client operation with guid {0}.", guid));

            rwLock.AcquireReaderLock(READER_LOCK_TIMEOUT);
            try
            {
                if (m_dict.ContainsKey(guid))
                {
                    return m_dict[guid];
                }

                // A missing GUID throws rather than returning null, so callers must know the
                // operation is still registered.
                throw new Exception(String.Format("An operation identified by guid {0} was not found.", guid));
            }
            catch (ApplicationException e)
            {
                throw new Exception("Could not acquire reader lock.", e);
            }
            finally
            {
                rwLock.ReleaseReaderLock();
            }
        }

        public Boolean Remove(String guid)
        {
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(guid, "guid");
            
            Log.ClientLog.Debug(String.Format("Removing client operation with guid {0}.", guid));

            rwLock.AcquireWriterLock(WRITER_LOCK_TIMEOUT);
            try
            {
                if (m_dict.ContainsKey(guid))
                {
                    m_dict.Remove(guid);
                    return true;
                }

                // Not found returns false, so a second EndOperation on the same object does
                // nothing here.
                return false;
            }
            catch (ApplicationException e)
            {
                throw new Exception("Could not acquire writer lock.", e);
            }
            finally
            {
                rwLock.ReleaseWriterLock();
            }
        }
    }
}
