/*
 * Represents a principal group. Its member IDs come from the group logic and are resolved to
 * principals through PrincipalCache.
 */
using System.Collections.Generic;
using System.Data;

using SelraNia.Common.Config;

namespace SelraNia.Common.Entities
{
    public class Group : Principal
    {
        protected internal Group(DataRow row)
            :base(row)
        { }

        public List<Principal> Members
        {
            get
            {
                // Fetched again on every read, and the setter discards its value. IsMember
                // therefore does a fresh lookup on each call.
                var memberIds = GlobalSettings.Logic.GroupLogic.GetMembers(EntityID);
                return PrincipalCache.GetPrincipals(memberIds);
            }
            set
            {}
        }
        
        /// <summary>
        /// The all-users group's ID is fixed at 1. The system group's ID comes from the configured
        /// general logic.
        /// </summary>
        private  static long SYSTEM_ALL = 1;
        public static long SystemGroupID
        {
            get { return GlobalSettings.Logic.GeneralLogic.SystemGroupID; }
        }

        public static long AllGroupID
        {
            get { return SYSTEM_ALL; }
        }

        /// <summary>
        /// determines if a certain Principal is a member of the Group
        /// </summary>
        public bool IsMember(long principalID)
        {
            return Members.Exists(delegate(Principal m) { return m.EntityID == principalID; });
        }



    }




}
