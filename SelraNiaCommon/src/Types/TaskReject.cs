using System;

namespace SelraNia.Common.Types {

    /// <summary>
    /// This struct represents the rejection details of a certain task.
    /// </summary>
    [Serializable()]
    public struct TaskReject {
        public string Comment;
        public string RichComment;
        public SendMailEnum MailOptionsKeys;
    }
}
