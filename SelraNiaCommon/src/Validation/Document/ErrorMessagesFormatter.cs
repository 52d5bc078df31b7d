/*
 * Builds one user-facing text from a non-empty list of validation messages. The text is a
 * localized header naming the attempted action and the document type, then a blank line, then each
 * message on its own line. The action and type names come from resource strings chosen by switch,
 * and the type name is title-cased for the current thread's culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Validation.Document
{
    public class ErrorMessagesFormatter
    {
        public static string GetErrorMessage(List<string> errMsgs, DocActionsEnum action, DocTypeEnum type)
        {
            // An empty list is rejected with ArgumentException, so callers should format only
            // after validation has produced messages.
            if (errMsgs.Count == 0)
            {
                throw new ArgumentException("Errors list cannot be empty.");
            }

            // Actions not listed in the switch keep an empty name, and the header is still
            // produced with it.
            string actionName = "";
            switch (action)
            {
                case DocActionsEnum.CREATE:
                    actionName = Messages.Errors.ErrorMessageFormatterDocActionCreate;
                    break;
                case DocActionsEnum.DELETE:
                    actionName = Messages.Errors.ErrorMessageFormatterDocActionDelete;
                    break;
                case DocActionsEnum.OPEN:
                    actionName = Messages.Errors.ErrorMessageFormatterDocActionOpen;
                    break;
                case DocActionsEnum.REOPEN:
                    actionName = Messages.Errors.ErrorMessageFormatterDocActionReopen;
                    break;
                case DocActionsEnum.FREEZE:
                    actionName = Messages.Errors.ErrorMessageFormatterDocActionFreeze;
                    break;
                case DocActionsEnum.FORWARD:
                    actionName = Messages.Errors.ErrorMessageFormatterDocActionForward;
                    break;
                case DocActionsEnum.CLOSE:
                    actionName = Messages.Errors.ErrorMessageFormatterDocActionClose;
                    break;
                case DocActionsEnum.PUBLISH:
                    actionName = Messages.Errors.ErrorMessageFormatterDocActionPublish;
                    break;
                case DocActionsEnum.REJECT:
                    actionName = Messages.Errors.ErrorMessageFormatterDocActionReject;
                    break;
            }

            string docTypeName = "";
            switch (type)
            {
                case DocTypeEnum.Task:
                    docTypeName = Messages.Errors.ErrorMessageFormatterDocTypeTask;
                    break;
                case DocTypeEnum.Meeting:
                    docTypeName = Messages.Errors.ErrorMessageFormatterDocTypeMeeting;
                    break;
                case DocTypeEnum.Decision:
                    docTypeName = Messages.Errors.ErrorMessageFormatterDocTypeDecision;
                    break;
            }
            // Title-casing follows the current thread's culture, so capitalization depends on the
            // thread that calls this.
            docTypeName = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(docTypeName);

            StringBuilder errMsg = new StringBuilder();
            // The first AppendLine ends the header line and the second adds an empty one; for two
            // messages the result is header, blank line, first message, second message, each line
            // ending with a newline.
            errMsg.Append(String.Format(Messages.Errors.ErrorMessageFormatter, actionName, docTypeName)).AppendLine().AppendLine();
            foreach (string msg in errMsgs)
                errMsg.AppendLine(msg);

            return errMsg.ToString();
        }
    }
}
