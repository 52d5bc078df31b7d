using System;

namespace SelraNia.Common.Types {

    /// <summary>
    /// This struct represents the forwarding details of a certain task.
    /// </summary>
    [Serializable()]
    public struct TaskForward {
        public string Comment;
        public long[] NewRecipients;
        public bool AddCurrentOwnerToCC;
    }
}
