/*
 * MultipleDocBoolCommand taking a user ID and one or many document IDs, forwarded unchanged to the
 * base constructors.
 */
using System;

namespace SelraNia.Client.Common.Interfaces.ClientProxy.Commands
{
    [Serializable]
    public class CanCancelCommand : MultipleDocBoolCommand
    {
        #region Constructor

        public CanCancelCommand(Int64 userId, Int64[] docIds)
            : base(userId, docIds)
        {
        }
        public CanCancelCommand(Int64 userId, Int64 docId)
            : base(userId, docId)
        {
        }
        #endregion
    }
}
