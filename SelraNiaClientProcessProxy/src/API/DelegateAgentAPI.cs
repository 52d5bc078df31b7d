/*
 * Exposes the user, delegate, settings and culture queries of IDelegateAgent to callers of
 * IDelegate. Nearly every member fetches the agent again through GetRemoteObject and forwards its
 * arguments unchanged, so each access goes through the local-or-IPC choice made in Base and may
 * cross a process boundary. A few members add logic of their own: UpdateSettings picks a different
 * remote call per execution mode and may pass an override user ID, CreateGroupWithMembers turns
 * remote failures into false, and SendLogToSystem reads and encodes the local log file before
 * sending it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using System.IO;
using SelraNia.Client.Process.Proxy.Helpers;

namespace SelraNia.Client.Process.Proxy.API
{
    public class DelegateAgentAPI : Base, IDelegate
    { 
        #region IDelegate Members

        public CSettingsDataSet this[long userID]
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Each property read is a fresh remote call, so reading the same property twice costs two
        /// calls and can see different values if the agent's state changed between them.
        /// </summary>
        public int ReminderSelfTasksFromMeHours
        {
            get { return GetRemoteObject<IDelegateAgent>().ReminderSelfTasksFromMeHours; }
        }

        public int ReminderRecipientHours
        {
            get { return GetRemoteObject<IDelegateAgent>().ReminderRecipientHours; }
        }

        public long UserAccountId
        {
            get { return GetRemoteObject<IDelegateAgent>().UserAccountId; }
        }

        public SortedList<string, long> DelegateOf
        {
            get { return GetRemoteObject<IDelegateAgent>().DelegateOf; }
        }

        public SortedList<long, string> DelegateOfList
        {
            get { return GetRemoteObject<IDelegateAgent>().DelegateOfList; }
        }

        public string UserName
        {
            get { return GetRemoteObject<IDelegateAgent>().UserName; }
        }

        public bool NotifyLoaded
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public string DateFormat
        {
            get { return GetRemoteObject<IDelegateAgent>().DateFormat; }
        }

        public string ShortDateFormat
        {
            get { return GetRemoteObject<IDelegateAgent>().ShortDateFormat; }
        }

        public bool IsDelegate(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().IsDelegate(userID);
        }

        public string GetUserEmail(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().GetUserEmail(userID);
        }

        public DateTime GetDefaultReminderDate(long userID, DateTime dueDate, SelraNia.Common.Types.DefaultReminderType defaultReminderType)
        {
            return GetRemoteObject<IDelegateAgent>().GetDefaultReminderDate(userID, dueDate, defaultReminderType);
        }

        public string GetUserName(long userID)
        { 
            return GetRemoteObject<IDelegateAgent>().GetUserName(userID);
        }

        public string GetEmailByID(long userID)
        { 
            return GetRemoteObject<IDelegateAgent>().GetEmailByID(userID);
        }

        public bool DefaultTaskOwnerCanReject(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().DefaultTaskOwnerCanReject(userID);
        }

        public EntityIDDataSet GetDelegates(long accountID, long principalID)
        {
            return GetRemoteObject<IDelegateAgent>().GetDelegates(accountID, principalID);
        }

        public bool DefaultTaskCopySubjectFromParent(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().DefaultTaskCopySubjectFromParent(userID);
        }

        public bool DefaultTaskOwnerCanEditCC(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().DefaultTaskOwnerCanEditCC(userID);
        }

        public bool DefaultTaskOwnerCanForward(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().DefaultTaskOwnerCanForward(userID);
        }

        public bool DefaultTaskOwnerCanClose(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().DefaultTaskOwnerCanClose(userID);
        }

        public CSettingsDataSet.FavoriteTemplatesDataTable GetFavoriteTemplatesTableFromSettings(long userID)
        {
            // The single-argument overload fixes the document type to DocTypeEnum.Multi and goes
            // through the two-argument overload, so both end in the same agent call.
            return GetFavoriteTemplatesTableFromSettings(userID, DocTypeEnum.Multi);
        }

        public CSettingsDataSet.FavoriteTemplatesDataTable GetFavoriteTemplatesTableFromSettings(long userID, DocTypeEnum docType)
        {
            return GetRemoteObject<IDelegateAgent>().GetFavoriteTemplatesTableFromSettings(userID, docType);
        }

        public CSettingsDataSet GetSettingsByUser(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().GetSettingsByUser(userID);
        }

        public SelraNia.Common.ClientDataSets.CEntityList GetFavoriteSearches(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().GetFavoriteSearches(userID);
        }

        public SelraNia.Common.ClientDataSets.CEntityList GetFavoriteReports(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().GetFavoriteReports(userID);
        }

        /// <summary>
        /// Takes no user ID; which user's settings come back is decided by the agent, and
        /// UpdateSettings relies on this call for the current user's principal ID.
        /// </summary>
        public CSettingsDataSet GetUserSetting()
        {
            return GetRemoteObject<IDelegateAgent>().GetUserSetting();
        }

        public void GetUserSettings(bool forceDownload)
        {
            GetRemoteObject<IDelegateAgent>().GetUserSettings(forceDownload);
        }

        public void RefreshUserData(long userID)
        {
            GetRemoteObject<IDelegateAgent>().RefreshUserData(userID);
        }

        /// <summary>
        /// Server request for group creation
        /// </summary>
        /// <param name="accountID"></param>
        /// <param name="groupName"></param>
        /// <param name="membersMails"></param>
        /// <returns></returns>
        public bool CreateGroupWithMembers(long accountID, string groupName, string groupMail, List<string> membersMails)
        {
            // The agent is fetched outside the try block, so a failure in GetRemoteObject itself
            // reaches the caller, while any exception raised by the remote call is swallowed and
            // reported as false.
            IDelegateAgent proxy = GetRemoteObject<IDelegateAgent>();
            try
            {
                return proxy.CreateGroupWithMembers(accountID, groupName, groupMail, membersMails);
            }
            catch (Exception)
            {
                // The exception is discarded without logging, so callers cannot tell a rejected
                // request from a failed call.
                return false;
            }
        }

        public CultureInfo GetCurrentCulture
        {
            get
            {
                return GetRemoteObject<IDelegateAgent>().GetCurrentCulture;
            }
        }

        public CultureInfo UserSelectedCulture
        {
            get
            {
                return GetRemoteObject<IDelegateAgent>().UserSelectedCulture;
            }
        }

        public CultureInfo RefreshCulture()
        {
            return GetRemoteObject<IDelegateAgent>().RefreshCulture();
        }

        public long GetUserAccountID(string userEmail)
        {
            return GetRemoteObject<IDelegateAgent>().GetUserAccountID(userEmail);
        }

        public long DefaultTaskTemplate(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().DefaultTaskTemplate(userID);
        }

        public string DefaultLanguage(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().DefaultLanguage(userID);
        }

        public bool UseHTMLEditing(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().UseHTMLEditing(userID);
        }

        public void WriteUserSettingsToFileSystem(bool forceDownload)
        {
            GetRemoteObject<IDelegateAgent>().WriteUserSettingsToFileSystem(forceDownload);
        }

        public void WriteUserSettingsToFileSystem(long userID)
        {
            GetRemoteObject<IDelegateAgent>().WriteUserSettingsToFileSystem(userID);
        }

        public CSettingsDataSet UpdateSettings(long accountID, CSettingsDataSet settings)
        {
            // UpdateSettings chooses by execution mode: when IpcProcess is false it works out an
            // override user ID and calls UpdateSettings, and inside the IPC process it calls
            // UpdateSettingsNoInvokeToMainThread, which takes no override ID.
            IDelegateAgent proxy = GetRemoteObject<IDelegateAgent>();
            CSettingsDataSet ret = null;
            if (!ClientProxy.Instance.IpcProcess)
            {
                // The override defaults to accountID and is kept when the incoming settings are
                // null or have no UserDetails rows.
                long overRiderUserID = accountID;
                // This is a separate remote call that fetches the current user's own settings
                // before the update is sent.
                CSettingsDataSet ownerSettings = GetUserSetting();
                // Example: accountID 7 with incoming settings holding UserDetails rows, and the
                // current user's first UserDetails row having PrincipalID 3, gives
                // proxy.UpdateSettings(7, settings, 3); with no rows the call is UpdateSettings(7,
                // settings, 7). The row read is ownerSettings.UserDetails[0], not one from the
                // incoming settings.
                if (settings != null && settings.UserDetails != null && settings.UserDetails.Count > 0)
                    overRiderUserID = ownerSettings.UserDetails[0].PrincipalID;

                //If the settings we are updating arn't the current users, than the client is giving is back 
                //the UserID to be overidden   
                ret = proxy.UpdateSettings(accountID, settings, overRiderUserID);
            }
            else
                ret = proxy.UpdateSettingsNoInvokeToMainThread(accountID, settings);
                    
            return ret;
        }

        /// <summary>
        /// Unlike the parameterless GetUserSettings, the settings-returning overloads hand back
        /// what the agent loads for the given user.
        /// </summary>
        public CSettingsDataSet GetUserSettingsByDlegateID(long userID)
        {
            return GetRemoteObject<IDelegateAgent>().GetUserSettingsByDlegateID(userID);
        }

        public CSettingsDataSet GetUserSettings(long userID, bool forceDownload)
        {
            return GetRemoteObject<IDelegateAgent>().GetUserSettings(userID,forceDownload);
        }

        /// <summary>
        /// Initiated when the client chooses and updates the full sync with the server when there are issues with the sync.
        /// </summary>
        /// <param name="silent"></param>
        public void TriggerUserResolverDataSync(bool silent)
        {
            // One agent instance serves both the account ID lookup and the sync request, so the
            // sync is triggered for the agent's own account, not for an ID chosen by the caller.
            IDelegateAgent proxy = GetRemoteObject<IDelegateAgent>();
            proxy.TriggerUserResolverDataSync(proxy.UserAccountId, silent);
        }

        /// <summary>
        /// Will block while the Account ID is unknown
        /// </summary>
        /// <returns></returns>
        public bool BlockWhileAccountIDUnknown()
        {
            // The blocking happens inside the agent; the caller's thread waits until the remote
            // call returns its flag.
            return GetRemoteObject<IDelegateAgent>().BlockWhileAccountIDUnknown();
        }

        /// <summary>
        /// Will block while the culture is unknown
        /// </summary>
        /// <returns></returns>
        public bool BlockWhileCultureUnknown()
        {
            return GetRemoteObject<IDelegateAgent>().BlockWhileCultureUnknown();
        }

        public string GetUsersStringByMails(string stringValue)
        {
            return GetRemoteObject<IDelegateAgent>().GetUsersStringByMails(stringValue);
        }

        public void SendLogToSystem()
        {
            // Nothing is sent unless the client settings enable SendLogToServer, and
            // ClientProxy.Instance.ABSettings is read again on each call.
            if (ClientProxy.Instance.ABSettings.Data.SendLogToServer)
            {
                try
                {
                    // The whole log file is read into memory and Base64-encoded, so the string
                    // grows to about four thirds of the file size; a 3 MB log becomes roughly 4 MB
                    // of text.
                    string logString = Convert.ToBase64String(File.ReadAllBytes(Log.ClientLog.GetLogPath()));
                    // UserAccountId here is this class's own property, which makes a separate
                    // remote call before SendLogToSystem is sent.
                    GetRemoteObject<IDelegateAgent>().SendLogToSystem(this.UserAccountId, logString);
                }
                catch (Exception ex)
                {
                    // Read, encoding and send failures inside the try are logged and not rethrown,
                    // so a failed send does not reach the caller.
                    Log.ClientLog.Error("Error sending log to client", ex);
                }
            }
        }

        public string GetProcessManagerOf(long userID)
        {
            // The interface name GetProcessManagerOf maps onto the agent's ProcessManagerOf.
            return GetRemoteObject<IDelegateAgent>().ProcessManagerOf(userID);
        }

        
        #endregion

    }
}
