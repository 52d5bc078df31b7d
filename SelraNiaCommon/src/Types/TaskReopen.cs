using System;

namespace SelraNia.Common.Types {

    /// <summary>
    /// This struct represents the reopening details of a certain task. ReopenForUsers lists the
    /// recipients the task is reopened for.
    /// </summary>
    [Serializable()]
    public struct TaskReopen {
        public long TaskID;
        public int Timestamp;
        public string Comment;
        public string RichComment;
        public long[] ReopenForUsers;
        public SendMailEnum MailOptionsKeys;
    }
}
