/*
 * Wraps one principal-right row. The principal ID is read from the "PrincipalIDWithRights" column,
 * not "PrincipalID". The notify flags come back as strings: the stored value's ToString() text, or
 * null when the column is DBNull. NotifyTypes falls back to NotificationTypeEnum.SMTP when null,
 * HideFromDelegates falls back to false, and GetNotifyValue maps an option to one of the five flag
 * properties.
 */
using SelraNia.Common.Types;
using System;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class PrincipalRight
    {
        private DataRow row;
        private DataColumn colPrincipalID;
        private DataColumn colAccessRight;
        private DataColumn colNotifyNew;
        private DataColumn colNotifyModified;
        private DataColumn colNotifyClosed;
        private DataColumn colNotifyClosedByOtherRecipient;
        private DataColumn colNotifyAsCC;
        private DataColumn colNotifyTypes;
        private DataColumn colHideFromDelegates;

        public PrincipalRight(DataRow row)
        {
            this.row = row;

            DataColumnCollection cols = row.Table.Columns;
            this.colPrincipalID = cols["PrincipalIDWithRights"];
            this.colAccessRight = cols["AccessRight"];
            this.colNotifyNew = cols["NotifyNew"];
            this.colNotifyModified = cols["NotifyModified"];
            this.colNotifyClosed = cols["NotifyClosed"];
            this.colNotifyClosedByOtherRecipient = cols["NotifyClosedByOtherRecipient"];
            this.colNotifyAsCC = cols["NotifyAsCC"];
            this.colNotifyTypes = cols["NotifyTypes"];

            this.colHideFromDelegates = cols["HideFromDelegates"];
        }

        public long PrincipalID
        {
            get { return (long)row[colPrincipalID]; }
        }

        public UserAccessRightsEnum AccessRight
        {
            get { return (UserAccessRightsEnum)row[colAccessRight]; }
        }

        /// <summary>
        /// Notify for new documents that fall on specifed principal folder 
        /// </summary>
        public string NotifyNew
        {
            get { return getBoolValue(this.colNotifyNew); }
        }

        /// <summary>
        /// Notify for document when moving to the folder 
        /// </summary>
        public string NotifyModified
        {
            get { return getBoolValue(this.colNotifyModified); }
        }

        /// <summary>
        /// Notify for document close when the closer is not the current principal 
        /// </summary>
        public string NotifyClosed
        {
            get { return getBoolValue(this.colNotifyClosed); }
        }

        /// <summary>
        /// Notify for document close when the closer is not other document's non recipient principals 
        /// </summary>
        public string NotifyClosedByOtherRecipient
        {
            get { return getBoolValue(this.colNotifyClosedByOtherRecipient); }
        }

        public string NotifyAsCC
        {
            get { return getBoolValue(this.colNotifyAsCC); }
        }

        public string NotifyTypes
        {
            get 
            {
                // A null column gives the SMTP enum member's name, while a stored value gives that
                // value's own ToString() text.
                return getValue(this.colNotifyTypes, NotificationTypeEnum.SMTP).ToString();
            }
        }
                
        internal bool HideFromDelegates
        {
            // A null reads as false.
            get { return this.row.IsNull(this.colHideFromDelegates) ? false : (bool)row[colHideFromDelegates]; }
        }

        public string GetNotifyValue(NotificationOptionsEnum option)
        {
            if (option == NotificationOptionsEnum.NEW)
                return this.NotifyNew;
            if (option == NotificationOptionsEnum.MODIFY)
                return this.NotifyModified;
            if (option == NotificationOptionsEnum.CLOSED)
                return this.NotifyClosed;
            if (option == NotificationOptionsEnum.CLOSED_OTHER_RECIPIENT)
                return this.NotifyClosedByOtherRecipient;
            if (option == NotificationOptionsEnum.AS_CC)
                return this.NotifyAsCC;
            // An option with no matching flag returns null, the same result as a flag that is not
            // set.
            return null;
        }

        private object getValue(DataColumn col, object defaultValue)
        {
            // The DataRow indexer returns DBNull.Value for a null column, not a C# null, which is
            // why the comparison is against DBNull.Value.
            object result = row[col];
            if (result == DBNull.Value)
                result = defaultValue;
            return result;
        }


        private object getValue(DataColumn col)
        {
            return getValue(col, null);
        }

        /// <summary>
        /// Keeps three outcomes for the caller: null when the column is unset, or the stored
        /// value's text, for example "True" for a stored boolean true.
        /// </summary>
        private string getBoolValue(DataColumn col)
        {
            object result = row[col];
            if (result != DBNull.Value)
                return result.ToString();
            else
                return null;
        }
    }
}
