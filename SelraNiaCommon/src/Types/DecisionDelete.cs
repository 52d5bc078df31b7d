/*
 * Options carried with a decision deletion: plain and rich comments, recipient mailing, moving to
 * the recycle bin and cancel status.
 */
namespace SelraNia.Common.Types
{
    public struct DecisionDelete
    {
        public string Comment;
        public string RichComment;
        public bool MailToToRecipients;
        public bool MailToCcRecipients;
        public bool MoveToRecycle;
        public bool ChangeStatusToCancel;
    }

}
