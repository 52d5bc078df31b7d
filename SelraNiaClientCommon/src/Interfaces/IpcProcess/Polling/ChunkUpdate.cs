/*
 * Batch of entity updates and deletions, each paired with a user ID through UserData. Constructors
 * that take raw DataSets or IDs wrap each item with the same user ID and ForceRefresh false.
 * Constructors that take lists of UserData keep the caller's list itself, so later changes to it
 * show through. The array properties return copies, while the List properties expose the live
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Polling
{
    [Serializable]
    public class ChunkUpdate
    {
        #region members

        /// <summary>
        /// Both lists start empty, so a constructor that fills one side leaves the other empty
        /// rather than null.
        /// </summary>
        List<UserData<DataSet>> entitiesToUpdate = new List<UserData<DataSet>>();
        List<UserData<Int64>> entitiesToDelete = new List<UserData<Int64>>();

        #endregion

        #region Constructors

        public ChunkUpdate(Int64 userID, List<DataSet> itemsToUpdate)
        {
            foreach (DataSet curDataSet in itemsToUpdate)
            {
                UserData<DataSet> userData = new UserData<DataSet>(userID, curDataSet);
                entitiesToUpdate.Add(userData);
            }
        }
        public ChunkUpdate(Int64 userID, Int64[] itemsToDelete)
        {
            
            // For example, user 5 with IDs [11, 12] yields the deletions (5, 11) and (5, 12).
            foreach (Int64 curId in itemsToDelete)
            {
                UserData<Int64> userData = new UserData<Int64>(userID, curId);
                entitiesToDelete.Add(userData);
            }
        }
        public ChunkUpdate(Int64 userID, DataSet[] itemsToUpdate)
        {
            foreach (DataSet curDataSet in itemsToUpdate)
            {
                UserData<DataSet> userData = new UserData<DataSet>(userID, curDataSet);
                entitiesToUpdate.Add(userData);
            }
        }

        public ChunkUpdate(List<UserData<Int64>> entitiesToDelete)            
        {
            // Replaces the default empty list with the caller's list; a null argument leaves the
            // field null, and reading EntitiesToDelete then throws.
            this.entitiesToDelete = entitiesToDelete;
        }

        public ChunkUpdate(List<UserData<DataSet>> entitiesToUpdate)
        {
            this.entitiesToUpdate = entitiesToUpdate;
        }
        public ChunkUpdate(UserData<DataSet> entityToUpdate)
        {
            entitiesToUpdate.Add(entityToUpdate);
        }

        public ChunkUpdate(UserData<Int64> entityToDelete)
        {
            entitiesToDelete.Add(entityToDelete);
        }

        public ChunkUpdate(List<UserData<DataSet>> entitiesToUpdate, List<UserData<Int64>> entitiesToDelete)
        {
            this.entitiesToUpdate = entitiesToUpdate;
            this.entitiesToDelete = entitiesToDelete;
        }
        #endregion

        #region Properties

        public UserData<DataSet>[] EntitiesToUpdate
        {
            get
            {
                // ToArray copies, so changing the returned array does not affect the batch.
                return entitiesToUpdate.ToArray();
            }
        }

        public UserData<Int64>[] EntitiesToDelete
        {
            get
            {
                return entitiesToDelete.ToArray();
            }
        }

        public List<UserData<DataSet>> ListOfEntitiesToUpdate
        {
            get
            {
                // Returns the stored list itself; additions made through it become part of the
                // batch.
                return entitiesToUpdate;
            }
        }

        public List<UserData<Int64>> ListOfEntitiesToDelete
        {
            get
            {
                return entitiesToDelete;
            }
        }
        #endregion
    }
}
