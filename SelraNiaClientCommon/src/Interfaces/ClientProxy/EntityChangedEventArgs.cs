/*
 * Event arguments that carry a user ID, an Operation, and either a DataSet or entity IDs. Each
 * public constructor supplies one of the two and leaves the other null, and both chain to the
 * private constructor that assigns all fields. UserID and Operation are fixed after construction;
 * Data and EntityIDs can be replaced.
 */
using System;
using System.Data;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    [Serializable]
    public class EntityChangedEventArgs : EventArgs
    {
        private Int64 userID;
        private Operation operation;
        private DataSet data;
        private Int64[] entityIDs;

        public Int64 UserID
        {
            get { return userID; }
        }

        public Operation Operation
        {
            get { return operation; }
        }
        public DataSet Data
        {
            get { return data; }
            set { data = value; }
        }
        public Int64[] EntityIDs
        {
            get { return entityIDs; }
            set { entityIDs = value; }
        }
        public Int64 EntityID
        {
            get
            {
                // EntityID gives the first ID, or 0 when the array is null or empty. For example,
                // [7, 9] yields 7.
                Int64 retVal = 0;
                if ( null !=entityIDs && 0 != entityIDs.Length)
                {
                    retVal = entityIDs[0];
                }
                return retVal;
            }
        }
        
        public EntityChangedEventArgs(Int64 userID, DataSet data, Operation operation) : this(userID, null, data, operation)
        {
        }

        public EntityChangedEventArgs(Int64 userID, Int64[] entityIDs, Operation operation) : this(userID, entityIDs, null, operation)
        {
        }

        private EntityChangedEventArgs(Int64 userID, Int64[] entityIDs, DataSet data, Operation operation)
        {
            this.userID = userID;
            this.entityIDs = entityIDs;
            this.data = data;
            this.operation = operation;
        }
    }
}
