using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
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
