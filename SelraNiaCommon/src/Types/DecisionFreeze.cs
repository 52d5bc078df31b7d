/*
 * Freeze data: comments, freeze time, recycle flag, and the completion action with its extra
 * parameter.
 */
namespace SelraNia.Common.Types
{
    public struct DecisionFreeze
    {
        public string Comment;
        public string RichComment;
        public System.DateTime DateFreeze;
        public bool MoveToRecycle;
        public CompleteActionParamEnum CompleteParam;
        public CompleteActionEnum CompleteAction;
    }
}
