/*
 * Names a decision and its timestamp for reopening, with plain and rich comments.
 */
namespace SelraNia.Common.Types
{
    public struct DecisionReopen
    {
        public long DecisionID;
        public int Timestamp;
        public string Comment;
        public string RichComment;
    }
}
