using SelraNia.Common.ClientDataSets;
using SelraNia.Common.API;
using SelraNia.Common.Types;

namespace SelraNia.Common.DocFactory
{
    /// <summary>
    /// Helper class for document factory
    /// </summary>
    internal static class DocFactoryHelper
    {
        /// <summary>
        /// adds a User row, if missing, based on given user id. The user is resolved to an email and user name;
        /// if no name is found, the stored user name is used, or a placeholder name for the dummy user.
        /// throws if user id is smaller than 1
        /// </summary>
        /// <param name="userID">ID of user to add</param>
        /// <param name="dsDoc">CDoc</param>
        /// <param name="docFactoryActions">Document factory methods holder</param>
        /// <returns>the created/updated user row</returns>
        public static CDocDataSet.UsersRow AddUsersRow(long userID, CDocDataSet dsDoc, IDocFactoryActions docFactoryActions)
        {
            // dummy user should not be checked for valid. only users below 1 are invalid
            if (userID < 1)
            {
                // Only IDs below 1 are rejected here; long.MaxValue passes and is handled as the
                // dummy user below.
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER, "user with user ID "
                    + userID + " is invalid.");
            }

            // An existing row is returned unchanged, and the user lookups are skipped.
            CDocDataSet.UsersRow newUserRow = dsDoc.Users.FindByPrincipalID(userID);
            if (newUserRow == null)
            {
                string email = docFactoryActions.GetUserEmail(userID);
                // The silent resolve goes through the email, so an email lookup that fails also
                // leaves the name unresolved.
                string name = docFactoryActions.ResolveUserSilent(email);

                if (string.IsNullOrEmpty(name))
                {
                    if (userID != long.MaxValue)
                    {
                        // The stored name is used only when the silent resolve returns nothing.
                        name = docFactoryActions.GetUserName(userID);
                    }
                    else // dummy user
                    {
                        name = "dummy";
                    }
                }
                // This overload throws when the resolved name or the email is still empty.
                newUserRow = AddUsersRow(userID, name, email, dsDoc);
            }
            return newUserRow;
        }

        /// <summary>
        /// adds a User row, if missing, based on given user ID.
        /// throws if NULL CDoc is sent or if user details are invalid (user id it, username, email).
        /// </summary>
        /// <param name="userID">the relevant userID</param>
        /// <param name="userName">the user name for the user</param>
        /// <param name="userEmail">the email for the user</param>
        /// <param name="dsDoc">the doc to which the user will be added</param>
        /// <returns>the created/updated user row</returns>
        public static CDocDataSet.UsersRow AddUsersRow(long userID, string userName, string userEmail, CDocDataSet dsDoc)
        {
            if (dsDoc == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            if (userID < 1)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER, "user with user ID " + userID + " is invalid.");
            }
            // All values are checked before the lookup, so invalid details throw even when the
            // user row already exists.
            if (string.IsNullOrEmpty(userName))
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER_RESOLVE, "The user " + userID + " with name " + userName + " is invalid.");
            }
            if (string.IsNullOrEmpty(userEmail))
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER_EMAIL, "the user " + userID + " has an invalid email : " + userEmail);
            }
            // An existing row keeps its stored name and email; the given values are not written to
            // it.
            CDocDataSet.UsersRow newUserRow = dsDoc.Users.FindByPrincipalID(userID);
            if (newUserRow == null)
            {
                newUserRow = dsDoc.Users.NewUsersRow();
                newUserRow.PrincipalID = userID;
                newUserRow.Email = userEmail;
                newUserRow.PrincipalName = userName;
                dsDoc.Users.AddUsersRow(newUserRow);
            }

            return newUserRow;
        }

        /// <summary>
        /// AddUserRightRow based on row in users, we need to add rights rows
        /// </summary>
        /// <param name="userID">userID - the userID to add right for</param>
        /// <param name="dsDoc">CDocDataSet</param>
        /// <param name="rightToSet">DocRightsEnum - right for this user on doc</param>
        /// <returns>the new row</returns>
        public static CDocDataSet.RightsRow AddUserRightRow(long userID, CDocDataSet dsDoc, DocRightsEnum rightToSet)
        {
            if (dsDoc == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }
            if (userID < 1)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER, "user with user ID " + userID + " is an invalid user.");
            }

            // Rights are keyed on the user and the right together, so one user can hold several
            // rights, each in its own row.
            CDocDataSet.RightsRow newRightRow = dsDoc.Rights.FindByPrincipalIDRight(userID, (int)rightToSet);
            if (newRightRow == null)
            {
                newRightRow = dsDoc.Rights.NewRightsRow();
                newRightRow.PrincipalID = userID;
                newRightRow.Right = (int)rightToSet;
                // A repeated call with the same user and right returns the existing row and adds
                // nothing.
                dsDoc.Rights.AddRightsRow(newRightRow);
            }

            return newRightRow;
        }
    }
}
