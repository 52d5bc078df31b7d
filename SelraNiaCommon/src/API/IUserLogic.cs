/*
 * Extends principal logic with user details, password check, paged resolver listing, external user
 * import and notification options.
 */
using System.Collections.Generic;
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Entities.Objects;

namespace SelraNia.Common.API
{
    public interface IUserLogic : IPrincipalLogic
    {
        Principal SetUserDetails(long userID, UserDetails userDetails);

        bool AuthenticateUser(long userID, string password);

        /// <summary>
        /// Returns users from startIndex to endIndex, with totalCount as an out value for paging.
        /// </summary>
        Types.UserResolver.UserInfo[] GetResolverUsers(int startIndex, int endIndex, out int totalCount);
    
        void AddExternalUsers(List<ExternalUser> PrincipalIDs, bool overwrite);

        /// <summary>
        /// principalIDs is one string, not an array.
        /// </summary>
        void SetUserNotificationOptions(string principalIDs, NotificationOptions notificationOptions);
    }
}
