using System;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Types {

    /// <summary>
    /// This struct represents the completion details of a certain task.
    /// </summary>
    [Serializable()]
    public struct TaskComplete {
        public string Comment;
        public string RichComment;
        public DateTime DateComplete;
        public SendMailEnum MailOptionsKeys;
        public bool MoveToRecycle;
        public int CompleteParam;
        public CompleteActionEnum CompleteAction;

        /// <summary>
        /// Checks if comment is empty
        /// </summary>
        public bool IsCommentEmpty() {
            return StringHelper.IsNullOrEmpty(Comment) &&
                StringHelper.IsNullOrEmpty(HtmlTool.ConvertToText(RichComment, SelraNia.Common.Utilities.HtmlTool.Method.Regex));
        }


    }
}
