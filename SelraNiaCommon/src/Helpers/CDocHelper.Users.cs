using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;

namespace SelraNia.Common.Helpers
{
    public static partial class CDocHelper
    {
        /// <summary>
        /// Makes the user a TO recipient of the item. A user row is added when the user is not in
        /// Users yet; a user who already holds the right is left as it is.
        /// </summary>
        public static void SetAsToUser(CDocDataSet data, long userID)
        {
            SetUserRight(data, userID, CDocDataSet.TORight);
        }

        /// <summary>
        /// Makes the user of another item's row a TO recipient of this item, with its name and
        /// e-mail.
        /// </summary>
        public static void SetAsToUser(CDocDataSet data, CDocDataSet.UsersRow user)
        {
            if (data.Users.FindByPrincipalID(user.PrincipalID) == null)
            {
                data.Users.ImportRow(user);
            }
            SetUserRight(data, user.PrincipalID, CDocDataSet.TORight);
        }

        /// <summary>
        /// Makes the user a CC recipient of the item.
        /// </summary>
        public static void SetAsCcUser(CDocDataSet data, long userID)
        {
            SetUserRight(data, userID, CDocDataSet.CCRight);
        }

        /// <summary>
        /// Makes the user of another item's row a CC recipient of this item, with its name and
        /// e-mail.
        /// </summary>
        public static void SetAsCcUser(CDocDataSet data, CDocDataSet.UsersRow user)
        {
            if (data.Users.FindByPrincipalID(user.PrincipalID) == null)
            {
                data.Users.ImportRow(user);
            }
            SetUserRight(data, user.PrincipalID, CDocDataSet.CCRight);
        }

        /// <summary>
        /// Makes the user an administrator (initiator) of the item.
        /// </summary>
        public static void SetAsAdmin(CDocDataSet data, long userID)
        {
            SetUserRight(data, userID, CDocDataSet.AdministratorRight);
        }

        /// <summary>
        /// Makes the user the sender (from user) of the item.
        /// </summary>
        public static void SetFromUser(CDocDataSet data, long userID)
        {
            data.PrimaryDoc.FromUser = userID;
        }

        /// <summary>
        /// Returns the senders of the document's new items (not yet stored, not deleted) by ID,
        /// each with its name from the item's users (its ID where the item lacks the user).
        /// </summary>
        public static Dictionary<long, string> GetUserNamesFromDocItems(List<DocumentItem> items)
        {
            Dictionary<long, string> names = new Dictionary<long, string>();
            foreach (DocumentItem item in items)
            {
                if (item.Status == DocumentItemStatus.Deleted || item.ItemID >= 0)
                {
                    continue;
                }
                long fromUser = item.Datasource.PrimaryDoc.FromUser;
                CDocDataSet.UsersRow user = item.Datasource.Users.FindByPrincipalID(fromUser);
                names[fromUser] = user != null ? user.PrincipalName : fromUser.ToString();
            }
            return names;
        }

        private static void SetUserRight(CDocDataSet data, long userID, DocRightsEnum right)
        {
            CDocDataSet.UsersRow userRow = data.Users.FindByPrincipalID(userID);
            if (userRow == null)
            {
                userRow = data.Users.NewUsersRow();
                userRow.PrincipalID = userID;
                data.Users.AddUsersRow(userRow);
            }
            if (data.Rights.FindByPrincipalIDRight(userID, (int)right) == null)
            {
                data.Rights.AddRightsRow(userRow, (int)right, data.Rights.Count, 0, DateTime.Now, Entity.NULL_DATE);
            }
        }
    }
}
