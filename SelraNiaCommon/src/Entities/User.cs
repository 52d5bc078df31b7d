#pragma warning disable 1591

namespace SelraNia.Common.Entities {
    using System;
    using System.Data;
    using SelraNia.Common.Types;
    using SelraNia.Common.DataSets;
    using SelraNia.Common;

    /// <summary>
    /// A principal with extra user data held in a separate child row of the users table.
    /// </summary>
    public class User : Principal {
        /// <summary>
        /// All user-specific columns are read from this child row, not from the principal row
        /// passed to the base.
        /// </summary>
        private DataRow userRow;

        private DataColumn colUserType;
        private DataColumn colJobTitle;
        private DataColumn colDepartment;
        private DataColumn colIsPrivate;
        private DataColumn colClientType;
        private DataColumn colIsVirtual;

        protected internal User(DataRow row) : base(row) {
            // we know its a SecurityDataSet, so use the ChildRelations["ABPrincipalsABUsers"]
            DataRow[] children = row.GetChildRows(row.Table.ChildRelations["ABPrincipalsABUsers"]);
            // Exactly one user row per principal is required; zero or several is a data integrity
            // error.
            if (children.Length != 1)
                throw new SelraNia.Common.Logging.LogicException("Expected exactly 1 row in ABUsers for user ID " + EntityID, SelraNia.Common.Logging.ServerErrorCodes.DATA_INTEGRITY);

            this.userRow = children[0];
            DataColumnCollection col = this.userRow.Table.Columns;
            this.colUserType = col["UserType"];
            this.colJobTitle = col["JobTitle"];
            this.colDepartment = col["Department"];
            this.colIsPrivate = col["IsPrivate"];
            this.colClientType = col["ClientType"];
            this.colIsVirtual = col["IsVirtual"];

        }

        /// <summary>
        /// Gets the UserType of this user
        /// </summary>
        public UserTypesEnum UserType {
            // A null user type reads as NONE, which grants no web access.
            get {
                if (userRow[this.colUserType] != DBNull.Value)
                    return (UserTypesEnum) this.userRow[this.colUserType];
                else
                    return UserTypesEnum.NONE;
            }
        }

        /// <summary>
        /// Gets whether this user should have web access
        /// </summary>
        public bool HasWebAccess {
            // Only NOTIFYONLY and INTERNAL users have web access; every other type, NONE included,
            // has none.
            get { return UserType == UserTypesEnum.NOTIFYONLY || UserType == UserTypesEnum.INTERNAL; }
        }

        /// <summary>
        /// Gets the job title of this user
        /// </summary>
        public string JobTitle { 
            get {
                if (this.userRow[colJobTitle] != DBNull.Value)
                    return (string)this.userRow[colJobTitle];
                return null; 
            }
        }

        /// <summary>
        /// Gets the department of this user
        /// </summary>
        public string Department {
            get {
                if (this.userRow[colDepartment] != DBNull.Value)
                    return (string)this.userRow[colDepartment];
                return null;
            }
        }

        /// <summary>
        /// Gets whether this user is Private
        /// </summary>
        public bool IsPrivate { 
            get {
                if (this.userRow[colIsPrivate] == DBNull.Value)
                    return false;
                return (bool)this.userRow[colIsPrivate];
            }
        }

        public bool IsVirtual {
            get {
                // A null flag reads as false, as for IsPrivate.
                if (userRow[colIsVirtual] == DBNull.Value)
                    return false;
                return (bool)userRow[colIsVirtual];
            }
        }

        /// <summary>
        /// Gets the client type user is currently using to log-on
        /// </summary>
        public SelraNia.Common.Types.ClientType UserClient {
            get { 
                // A null client type falls back to Outlook, which never counts as a web client.
                if (userRow[colClientType] != DBNull.Value)
                    return (ClientType)userRow[colClientType];
                // this is the default client
                return SelraNia.Common.Types.ClientType.Outlook;
            }
        }

        /// <summary>
        /// Returns whether this user was last logged in using a Browser client
        /// </summary>
        /// <returns></returns>
        public bool IsWebClient() {
            // Based on the client type stored for this user, not on the current request.
            return User.IsWebClient(this.UserClient);
        }

        /// <summary>
        /// Returns whether the given user client is a web client
        /// </summary>
        public static bool IsWebClient(SelraNia.Common.Types.ClientType client) {
            // The client type is treated as bit flags: it is a web client only when the Browser
            // bit is set and the Outlook bit is clear, so a value carrying both bits is not a web
            // client.
            return ((client & ClientType.Outlook) == 0 && (client & ClientType.Browser) != 0);
        }
    }
}
