// Stands in for the SelraNia server's user directory: users, groups, e-mails, logins and delegates
// as kept in the store.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Server
{
    /// <summary>
    /// Reads users and groups from the store; callers hold the store's lock except for the login
    /// methods, which take it.
    /// </summary>
    internal static class Users
    {
        private static Store S
        {
            get { return Store.Instance; }
        }

        #region Logins

        /// <summary>
        /// The principal of a login name ("alice", "DOMAIN\alice" or an e-mail), 0 when unknown.
        /// </summary>
        public static long FindLogin(string name)
        {
            lock (Store.Sync)
            {
                DataRow login = LoginRow(name);
                return login == null ? 0 : (long)login["PrincipalID"];
            }
        }

        /// <summary>
        /// The principal of a login name whose password has the given SHA-1 hash, else 0.
        /// </summary>
        public static long Login(string name, string passwordHash)
        {
            lock (Store.Sync)
            {
                DataRow login = LoginRow(name);
                if (login == null || passwordHash == null || !string.Equals((string)login["PasswordHash"], passwordHash))
                {
                    return 0;
                }
                return (long)login["PrincipalID"];
            }
        }

        private static DataRow LoginRow(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string loginName = name.Substring(name.LastIndexOf('\\') + 1);
            foreach (DataRow row in S.Logins.Rows)
            {
                if (string.Equals((string)row["LoginName"], loginName, StringComparison.OrdinalIgnoreCase))
                {
                    return row;
                }
            }
            long id = ByEmail(name);
            return id == 0 ? null : S.Logins.Select("PrincipalID = " + id).FirstOrDefault();
        }

        #endregion

        #region Principals

        public static DataRow Principal(long id)
        {
            return S.Principals.ABPrincipals.FindByPrincipalID(id);
        }

        public static bool Exists(long id)
        {
            return Principal(id) != null;
        }

        public static string Name(long id)
        {
            DataRow row = Principal(id);
            return row == null ? string.Empty : Text(row, "PrincipalName");
        }

        public static bool IsGroup(long id)
        {
            DataRow row = Principal(id);
            return row != null && !row.IsNull("PrincipalType") && (int)row["PrincipalType"] == (int)PrincipalTypeEnum.GROUP;
        }

        public static string Email(long id)
        {
            DataRow[] rows = S.Principals.ABEmails.Select("PrincipalID = " + id, "IsPrimary DESC");
            return rows.Length == 0 ? string.Empty : Text(rows[0], "Email");
        }

        public static long ByEmail(string email)
        {
            foreach (DataRow row in S.Principals.ABEmails.Rows)
            {
                if (string.Equals(Text(row, "Email"), email, StringComparison.OrdinalIgnoreCase))
                {
                    return (long)row["PrincipalID"];
                }
            }
            return 0;
        }

        public static string JobTitle(long id)
        {
            DataRow row = S.Principals.ABUsers.FindByPrincipalID(id);
            return row == null ? string.Empty : Text(row, "JobTitle");
        }

        public static string Department(long id)
        {
            DataRow row = S.Principals.ABUsers.FindByPrincipalID(id);
            return row == null ? string.Empty : Text(row, "Department");
        }

        /// <summary>
        /// The users of all principals (a user stands for itself, a group for its members).
        /// </summary>
        public static IEnumerable<long> Expand(IEnumerable<long> principals)
        {
            HashSet<long> users = new HashSet<long>();
            foreach (long id in principals)
            {
                if (IsGroup(id))
                {
                    foreach (DataRow row in S.GroupMembers.Select("GroupID = " + id))
                    {
                        users.Add((long)row["MemberID"]);
                    }
                }
                else
                {
                    users.Add(id);
                }
            }
            return users;
        }

        /// <summary>
        /// The groups the user belongs to.
        /// </summary>
        public static long[] GroupsOf(long userID)
        {
            return S.GroupMembers.Select("MemberID = " + userID).Select(r => (long)r["GroupID"]).ToArray();
        }

        public static long AddPrincipal(string name, PrincipalTypeEnum type, string email)
        {
            long id = S.NextID("Principal");
            DataRow principal = S.Principals.ABPrincipals.NewRow();
            principal["PrincipalID"] = id;
            principal["TStamp"] = 1;
            principal["PrincipalType"] = (int)type;
            principal["PrincipalName"] = name;
            principal["CreatedOn"] = DateTime.Now;
            S.Principals.ABPrincipals.Rows.Add(principal);
            if (!string.IsNullOrEmpty(email))
            {
                S.Principals.ABEmails.Rows.Add(id, email, true);
            }
            return id;
        }

        /// <summary>
        /// Adds a row of the principal to an item's Users table, once.
        /// </summary>
        public static void AddTo(CDocDataSet ds, long id)
        {
            if (id <= 0 || ds.Users.FindByPrincipalID(id) != null || !Exists(id))
            {
                return;
            }
            DataRow principal = Principal(id);
            ds.Users.AddUsersRow(id, Int(principal, "TStamp"), Name(id), Int(principal, "PrincipalType"), JobTitle(id), Department(id), Email(id));
        }

        #endregion

        #region Delegates

        /// <summary>
        /// True when the caller may act for the account: the account itself or one of its delegates.
        /// </summary>
        public static bool MayActFor(long callerID, long accountID)
        {
            return callerID == accountID || DelegatesOf(accountID).Contains(callerID);
        }

        /// <summary>
        /// Who may act for the principal.
        /// </summary>
        public static long[] DelegatesOf(long principalID)
        {
            return S.Delegates.Select("PrincipalID = " + principalID).Select(r => (long)r["DelegateID"]).ToArray();
        }

        /// <summary>
        /// For whom the principal may act.
        /// </summary>
        public static long[] DelegatorsOf(long delegateID)
        {
            return S.Delegates.Select("DelegateID = " + delegateID).Select(r => (long)r["PrincipalID"]).ToArray();
        }

        #endregion

        public static string Text(DataRow row, string column)
        {
            return row.IsNull(column) ? string.Empty : Convert.ToString(row[column]);
        }

        public static int Int(DataRow row, string column)
        {
            return row.IsNull(column) ? 0 : Convert.ToInt32(row[column]);
        }
    }
}
