/*
 * Holds one user or group record for the local users cache and splits its display name into up to
 * five word slots. FromUserInfo copies a UserInfo into a new entity and then runs FillNames, so
 * Name1 to Name5 come from UserName followed by UserName2. Those slots are among the columns the
 * users cache writes and matches search text against.
 */
using System;
using System.Linq;
using SelraNia.Common.Helpers;
using SelraNia.Common.Types.UserResolver;

namespace SelraNia.Common.LocalDatabase
{
    [Serializable]
	public class ABUserEntity
	{
		public long UserID { get; set; }
        public string UserName { get; set; }
        public string UserName2 { get; set; }
		public string Email { get; set; }
		public string Role { get; set; }
		public string Job { get; set; }
		public string Department { get; set; }
		public bool IsGroup { get; set; }

        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string Name4 { get; set; }
        public string Name5 { get; set; }

		public ABUserEntity() { }
        /// <summary>
        /// Role starts as "notify only" and IsGroup as false; every other field stays null until
        /// set.
        /// </summary>
        public ABUserEntity(long userId, string userName, string email)
		{
			this.UserID = userId;
            this.UserName = userName;
			this.Email = email;
			this.Role = "notify only"; // default type
            this.IsGroup = false;
		}

        /// <summary>
        /// Maps UserInfo field by field, and a principal counts as a group only when PrincipalType
        /// is GROUP. The name slots are derived last, so UserName and UserName2 are already in
        /// place when FillNames reads them.
        /// </summary>
        public static ABUserEntity FromUserInfo(UserInfo userInfo)
        {
            ABUserEntity user = new ABUserEntity();
            user.Department = userInfo.Department;
            user.Email = userInfo.Email;
            user.IsGroup = userInfo.PrincipalType == SelraNia.Common.Types.PrincipalTypeEnum.GROUP;
            user.Job = userInfo.JobTitle;
            user.UserName = userInfo.Name;
            user.UserName2 = userInfo.Name2;
            user.Role = userInfo.Type;
            user.UserID = userInfo.UserID;

            FillNames(user);

            return user;
        }

        public void FillNames()
        {
            FillNames(this);
        }

        /// <summary>
        /// Splits on runs of spaces into at most five parts, and the fifth part takes the whole
        /// rest. Example: UserName "Anna  Maria" and UserName2 "Lopez" join to "Anna  Maria Lopez",
        /// giving Name1 "Anna", Name2 "Maria" and Name3 "Lopez" before the loop stops. Slots past
        /// the last word are not cleared and keep any earlier values.
        /// </summary>
        public static void FillNames(ABUserEntity entity)
        {
            // A null or empty UserName leaves every slot untouched, even when UserName2 is set.
            if (string.IsNullOrEmpty(entity.UserName))
            {
                return;
            }
            // Both parts are trimmed, so the joined name never ends in a space, which keeps
            // name[endIndex + 1] below inside the string.
            string name = entity.UserName.Trim();
            if (entity.UserName2 != null)
            {
                string name2 = entity.UserName2.Trim();
                if (name2.Length > 0)
                {
                    name += (" " + name2);
                }
            }

            int startIndex = 0;
            for (int i = 0; i <= 4; i++)
            {
                // endIndex is then moved to the last space of a run, so the next startIndex skips
                // the whole run.
                int endIndex = name.IndexOf(' ', startIndex);
                while (endIndex != -1 && name[endIndex + 1] == ' ') endIndex++; // handles whitespaces

                int cutIndex = endIndex;
                // Example: "A B C D E F" gives Name5 "E F", because the fifth pass ignores
                // endIndex and cuts at the end.
                if (i == 4 || endIndex == -1) 
                {
                    cutIndex = name.Length; // take the whole name
                }

                string s = name.Substring(startIndex, cutIndex - startIndex);
                s = s.Trim(); // trim the names from "middle name" spaces

                switch (i)
                {
                    case 0: entity.Name1 = s;
                        break;
                    case 1: entity.Name2 = s;
                        break;
                    case 2: entity.Name3 = s;
                        break;
                    case 3: entity.Name4 = s;
                        break;
                    case 4: entity.Name5 = s;
                        break;
                }

                if (endIndex == -1)
                {
                    // if there is no more spaces in the string then take the remainder 
                    break;
                }

                startIndex = endIndex + 1;
            }
        }
	}
}
