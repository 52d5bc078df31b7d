/*
 * MultipleDocBoolCommand for one user and one or more document IDs; both constructors forward to
 * the base.
 */
using System;

namespace SelraNia.Client.Common.Interfaces.ClientProxy.Commands
{
    [Serializable]
    public class CanArchiveCommand : MultipleDocBoolCommand
    {
        #region Constructor

        public CanArchiveCommand(Int64 userId, Int64[] docIds)
            : base(userId, docIds)
        {
        }
        public CanArchiveCommand(Int64 userId, Int64 docId)
            : base(userId, docId)
        {
        }
        #endregion
    }
}
