// Stands in for the SelraNia server's TaskAPI.asmx (SOAP namespace http://selrania.com/webservices/):
// the shared document operations and the task actions (complete, cancel, freeze, reject, forward,
// reopen), each a status change by the task template's state machine.
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.StateMachines;
using SelraNia.Common.Types;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The task service.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "TaskAPISoap", Namespace = Namespace)]
    public class TaskAPI : DocServiceBase
    {
        /// <summary>
        /// Takes over each task's changes, then completes, cancels or freezes it for the account as
        /// its parameters say (see <see cref="Items.Complete"/>).
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] CompleteTasks(long accountID, [XmlArrayItem("CDocDataSet")] CDocDataSet[] tasks, [XmlArrayItem(IsNullable = false)] TaskComplete[] completeParams)
        {
            long account = Account(accountID);
            return Change(() => Each(tasks, account, (item, i) =>
            {
                TaskComplete details = Param(completeParams, i);
                Items.Complete(item, account, CallerID, details.CompleteAction, details.Comment, details.RichComment, details.MoveToRecycle);
                return DistributionEventTypeEnum.COMPLETE;
            }));
        }

        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] RejectTasks(long accountID, [XmlArrayItem("CDocDataSet")] CDocDataSet[] tasks, [XmlArrayItem(IsNullable = false)] TaskReject[] rejectParams)
        {
            long account = Account(accountID);
            return Change(() => Each(tasks, account, (item, i) =>
            {
                Items.Act(item, account, CallerID, ActionName.Reject, ActivityTypeEnum.SystemReject, Param(rejectParams, i).Comment, null);
                return DistributionEventTypeEnum.UPDATE;
            }));
        }

        /// <summary>
        /// The account hands the task on: the new recipients join it (and the owner its CC list when
        /// asked), the account's part is forwarded.
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] ForwardTasks(long accountID, [XmlArrayItem("CDocDataSet")] CDocDataSet[] tasks, [XmlArrayItem(IsNullable = false)] TaskForward[] forwardParams)
        {
            long account = Account(accountID);
            return Change(() => Each(tasks, account, (item, i) =>
            {
                TaskForward details = Param(forwardParams, i);
                if (details.NewRecipients == null || details.NewRecipients.Length == 0)
                {
                    throw Fail(ServerErrorCodes.MISSING_REQUIRED_FIELDS, "Forwarding needs new recipients.");
                }
                Items.Act(item, account, CallerID, ActionName.Forward, ActivityTypeEnum.SystemForward, details.Comment, null);
                foreach (long recipient in details.NewRecipients)
                {
                    Items.Join(item, recipient, SelraNia.Common.Types.DocRightsEnum.RECIPIENT);
                }
                if (details.AddCurrentOwnerToCC)
                {
                    Items.Join(item, account, SelraNia.Common.Types.DocRightsEnum.VIEWER);
                }
                return DistributionEventTypeEnum.UPDATE;
            }));
        }

        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] ReopenTasks(long accountID, [XmlArrayItem(IsNullable = false)] TaskReopen[] reopenParams)
        {
            long account = Account(accountID);
            return Change(() => (reopenParams ?? new TaskReopen[0]).Select(p => Items.View(Reopen(Items.Get(p.TaskID, account), account, p), account)).ToArray());
        }

        /// <summary>
        /// As ReopenTasks, after taking over the tasks' changes.
        /// </summary>
        [WebMethod(MessageName = "ReopenTasks1")]
        [SoapDocumentMethod(Namespace + "ReopenAndUpdateTasks", RequestElementName = "ReopenAndUpdateTasks", ResponseElementName = "ReopenAndUpdateTasksResponse")]
        [return: XmlArrayItem("CDocDataSet")]
        [return: XmlArray("ReopenAndUpdateTasksResult")]
        public CDocDataSet[] ReopenAndUpdateTasks(long accountID, [XmlArrayItem("CDocDataSet")] CDocDataSet[] tasks, [XmlArrayItem(IsNullable = false)] TaskReopen[] reopenParams)
        {
            long account = Account(accountID);
            return Change(() => Each(tasks, account, (item, i) =>
            {
                Reopen(item, account, Param(reopenParams, i));
                return DistributionEventTypeEnum.NONE;
            }));
        }

        private CDocDataSet Reopen(CDocDataSet item, long account, TaskReopen details)
        {
            Items.Reopen(item, account, CallerID, details.Comment, details.ReopenForUsers);
            Items.Changed(item, DistributionEventTypeEnum.UPDATE);
            return item;
        }

        /// <summary>
        /// Takes over each task's changes, runs the action on it and answers the tasks as the
        /// account sees them.
        /// </summary>
        private CDocDataSet[] Each(CDocDataSet[] tasks, long account, System.Func<CDocDataSet, int, DistributionEventTypeEnum> action)
        {
            List<CDocDataSet> result = new List<CDocDataSet>();
            for (int i = 0; i < (tasks ?? new CDocDataSet[0]).Length; i++)
            {
                CDocDataSet item = Items.Update(tasks[i], account, CallerID, false);
                DistributionEventTypeEnum eventType = action(item, i);
                if (eventType != DistributionEventTypeEnum.NONE)
                {
                    Items.Changed(item, eventType);
                }
                result.Add(Items.View(item, account));
            }
            return result.ToArray();
        }

        private static T Param<T>(T[] values, int index)
        {
            if (values == null || values.Length == 0)
            {
                throw Fail(ServerErrorCodes.MISSING_REQUIRED_FIELDS, "The action's parameters are missing.");
            }
            return values[index < values.Length ? index : 0];
        }
    }
}
