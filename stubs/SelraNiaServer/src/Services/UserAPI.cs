// Stands in for the SelraNia server's UserAPI.asmx (SOAP namespace http://selrania.com/webservices/).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Services;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.ServerAvailability;
using SelraNia.Common.Types;
using SelraNia.Common.Types.UserResolver;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The user service: the handshake, user settings, delegates and the user directory.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "UserAPISoap", Namespace = Namespace)]
    public class UserAPI : ServiceBase
    {
        [WebMethod]
        public ServerResponse Handshake()
        {
            return HandshakeOf(CallerID);
        }

        /// <summary>
        /// The handshake's answer for a known user (the request already passed the login check).
        /// </summary>
        internal static ServerResponse HandshakeOf(long callerID)
        {
            ServerResponse response = new ServerResponse(ResponseStatus.Connected, "Connected as " + Read(() => Users.Name(callerID)) + ".");
            response.CustomAuthentication = true;
            return response;
        }

        /// <summary>
        /// The calling user's settings.
        /// </summary>
        [WebMethod]
        public CSettingsDataSet GetDefaultAccountSettings()
        {
            return Read(() => Settings.Get(CallerID));
        }

        [WebMethod]
        public CSettingsDataSet GetAccountSettings(long accountID)
        {
            long account = Account(accountID);
            return Read(() => Settings.Get(account));
        }

        [WebMethod]
        public CSettingsDataSet UpdateSettings(long accountID, CSettingsDataSet settings)
        {
            long account = Account(accountID);
            return Change(() =>
            {
                Settings.Update(account, settings);
                return Settings.Get(account);
            });
        }

        /// <summary>
        /// Who may act for the principal.
        /// </summary>
        [WebMethod]
        public EntityIDDataSet GetDelegates(long accountID, long principalID)
        {
            Account(accountID);
            return Read(() =>
            {
                EntityIDDataSet result = new EntityIDDataSet();
                foreach (long id in Users.DelegatesOf(principalID))
                {
                    result.IDS.AddIDSRow(id, 1);
                }
                result.AcceptChanges();
                return result;
            });
        }

        /// <summary>
        /// For whom the principal may act, with their names.
        /// </summary>
        [WebMethod]
        public EntityNameDataSet GetDelegatedUsers(long accountID, long principalID)
        {
            Account(accountID);
            return Read(() =>
            {
                EntityNameDataSet result = new EntityNameDataSet();
                foreach (long id in Users.DelegatorsOf(principalID))
                {
                    result.List.AddListRow(id, 1, Users.Name(id));
                }
                result.AcceptChanges();
                return result;
            });
        }

        /// <summary>
        /// The users and groups from index <paramref name="start"/> to <paramref name="end"/> (by
        /// name), with their total.
        /// </summary>
        [WebMethod]
        public UserInfo[] GetResolverUsers(long userID, int start, int end, ref int totalUsers)
        {
            Account(userID);
            UserInfo[] all = Read(() => S.Principals.ABPrincipals.Select(p => Info(p.PrincipalID)).OrderBy(u => u.Name).ToArray());
            totalUsers = all.Length;
            int first = Math.Max(0, start);
            int last = end <= 0 ? all.Length - 1 : Math.Min(end, all.Length - 1);
            return last < first ? new UserInfo[0] : all.Skip(first).Take(last - first + 1).ToArray();
        }

        private static UserInfo Info(long id)
        {
            UserInfo info = new UserInfo();
            info.UserID = id;
            info.Name = Users.Name(id);
            info.Email = Users.Email(id);
            info.JobTitle = Users.JobTitle(id);
            info.Department = Users.Department(id);
            info.PrincipalType = Users.IsGroup(id) ? PrincipalTypeEnum.GROUP : PrincipalTypeEnum.USER;
            info.Type = info.PrincipalType.ToString();
            return info;
        }

        /// <summary>
        /// The principals of those e-mails (unknown e-mails are left out).
        /// </summary>
        [WebMethod]
        public PrincipalDataSet UsersByEmails(long accountID, string[] emails)
        {
            Account(accountID);
            return Read(() =>
            {
                PrincipalDataSet result = new PrincipalDataSet();
                result.EnforceConstraints = false;
                foreach (long id in (emails ?? new string[0]).Select(Users.ByEmail).Where(i => i != 0).Distinct())
                {
                    result.ABPrincipals.ImportRow(Users.Principal(id));
                    DataRow user = S.Principals.ABUsers.FindByPrincipalID(id);
                    if (user != null)
                    {
                        result.ABUsers.ImportRow(user);
                    }
                    foreach (DataRow email in S.Principals.ABEmails.Select("PrincipalID = " + id))
                    {
                        result.ABEmails.ImportRow(email);
                    }
                }
                result.AcceptChanges();
                return result;
            });
        }

        /// <summary>
        /// Creates a group of the users with those e-mails; false when a principal already has the
        /// group's e-mail.
        /// </summary>
        [WebMethod]
        public bool CreateGroupWithMembers(long accountID, string groupName, string groupMail, string[] membersMails)
        {
            long account = Account(accountID);
            if (string.IsNullOrEmpty(groupName))
            {
                throw Fail(ServerErrorCodes.MISSING_REQUIRED_FIELDS, "The group needs a name.");
            }
            return Change(() =>
            {
                if (!string.IsNullOrEmpty(groupMail) && Users.ByEmail(groupMail) != 0)
                {
                    return false;
                }
                long group = Users.AddPrincipal(groupName, PrincipalTypeEnum.GROUP, groupMail);
                Users.Principal(group)["OwnerID"] = account;
                foreach (long member in (membersMails ?? new string[0]).Select(Users.ByEmail).Where(i => i != 0).Distinct())
                {
                    S.GroupMembers.Rows.Add(group, member);
                }
                return true;
            });
        }
    }
}
