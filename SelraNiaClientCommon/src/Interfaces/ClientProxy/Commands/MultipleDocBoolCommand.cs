/*
 * Serializable command base holding a user ID, document IDs and a Boolean result array. The
 * single-ID constructor wraps the ID in a one-element array.
 */
using System;


namespace SelraNia.Client.Common.Interfaces.ClientProxy.Commands
{
    [Serializable]
    public abstract class MultipleDocBoolCommand : IRemotingCommand
    {
        public Int64 UserID
        { get; private set; }

        public Int64[] DocIDs
        { get; private set; }

        /// <summary>
        /// Starts null; nothing here sizes it to DocIDs, so whoever fills it sets its length.
        /// </summary>
        public Boolean[] Result { get; set; }

        #region Constructor

        protected MultipleDocBoolCommand(Int64 userId, Int64[] docIds)
        {
            this.UserID = userId;
            this.DocIDs = docIds;
        }

        protected MultipleDocBoolCommand(Int64 userId, Int64 docId) : this(userId, new Int64[] { docId })
        {}

        #endregion
    }
}
