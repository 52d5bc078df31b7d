using System;

namespace SelraNia.Common.Types.UserResolver
{
    /// <summary>
    /// One directory entry as the server sends it to the user resolver; ABUserEntity.FromUserInfo
    /// turns it into a local cache row.
    /// </summary>
    [Serializable]
    public class UserInfo
    {
        public long UserID { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
        public string Email { get; set; }
        public string JobTitle { get; set; }
        public string Department { get; set; }

        /// <summary>
        /// The user type as text, e.g. "NotifyOnly"; stored as the cache entry's role.
        /// </summary>
        public string Type { get; set; }

        public PrincipalTypeEnum PrincipalType { get; set; }
    }
}
