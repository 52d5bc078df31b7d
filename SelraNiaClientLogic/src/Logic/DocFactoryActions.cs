/*
 * Answers document-factory queries about a user by forwarding them to the server through
 * ClientProxy's delegate agent and cache APIs, or through ResolverAgent. long.MaxValue is treated
 * as a special user ID. For it, the task defaults return false, the reminder returns
 * DateTime.MinValue, and the template and name return null, all without a server call.
 * GetUserEmail returns the system address for it instead.
 */
using System;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.API;
using SelraNia.Client.Logic.Resolve;
using SelraNia.Shared.Resources;

namespace SelraNia.Client.Logic.Logic
{
    class DocFactoryActions : IDocFactoryActions
    {
        /// <summary>
        /// The five task-permission defaults share one pattern: the server's answer for a real
        /// user, false for long.MaxValue.
        /// </summary>
        public bool DefaultTaskCopySubjectFromParent(long userID)
        {
            bool res = false;
            if (userID != long.MaxValue)
            {
                res = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskCopySubjectFromParent(userID);
            }
            return res;
        }

        public bool DefaultTaskOwnerCanClose(long userID)
        {
            bool res = false;
            if (userID != long.MaxValue)
            {
                res = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanClose(userID);
            }
            return res;
        }

        public bool DefaultTaskOwnerCanEditCC(long userID)
        {
            bool res = false;
            if (userID != long.MaxValue)
            {
                res = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanEditCC(userID);
            }
            return res;
        }

        public bool DefaultTaskOwnerCanForward(long userID)
        {
            bool res = false;
            if (userID != long.MaxValue)
            {
                res = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanForward(userID);
            }
            return res;
        }

        public bool DefaultTaskOwnerCanReject(long userID)
        {
            bool res = false;
            if (userID != long.MaxValue)
            {
                res = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanReject(userID);
            }
            return res;
        }

        /// <summary>
        /// For long.MaxValue the result is DateTime.MinValue rather than a date the server derives
        /// from dueDate and reminderType.
        /// </summary>
        public DateTime GetDefaultReminderDate(long userID, DateTime dueDate, DefaultReminderType reminderType)
        {
            DateTime defaultReminder = DateTime.MinValue;
            if (userID != long.MaxValue)
            {
                defaultReminder = ClientProxy.Instance.DelegateAgentAPI.GetDefaultReminderDate(userID, dueDate, reminderType);
            }
            return defaultReminder;
        }

        public CTemplateDataset GetTemplate(long userID, long templateID)
        {
            CTemplateDataset templateDS = null;
            if (userID != long.MaxValue)
            {
                // The template is read through the client cache API, keyed by user and template
                // ID; long.MaxValue gets null.
                templateDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateID);
            }
            return templateDS;
        }

        public string GetUserEmail(long userID)
        {
            if(userID == long.MaxValue)
                return CommonStrings.SystemEMail;

            return ClientProxy.Instance.DelegateAgentAPI.GetUserEmail(userID);
        }

        public string GetUserName(long userID)
        {
            string userName = null;
            // A name is returned only for users the server reports as delegates. Any other user,
            // and long.MaxValue, gets null.
            if (userID != long.MaxValue && ClientProxy.Instance.DelegateAgentAPI.IsDelegate(userID))
            {
                userName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID);
            }
            return userName;
        }

        public string ResolveUserSilent(string email)
        {
            string userName = null;
            // The display name is returned only when resolution succeeded; a null result or a
            // failed resolution gives null.
            var res = ResolverAgent.Instance.ResolveUserSilent(email);
            if (res != null && res.ResolvedSuccessfully)
            {
                userName = res.Name;
            }
            return userName;
        }

        public string SelectedSelraNiaFolderFullPath()
        {
            // Falls back to the literal "ActionBox" when no host folders are available.
            string selectedFolderPath = "ActionBox";
            if (ABClient.API.HostFolders != null)
            {
                selectedFolderPath = ABClient.API.HostFolders.SelectedSelraNiaFolderFullPath;
            }

            return selectedFolderPath;
        }

    }
}
