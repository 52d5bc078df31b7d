/*
 * Extends principal logic with group creation, deletion and membership; member changes return the
 * group as a Principal.
 */
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;

namespace SelraNia.Common.API
{
	public interface IGroupLogic : IPrincipalLogic
	{
		/// <summary>
		/// Returns the new group's ID, the groupID the other methods take.
		/// </summary>
		long CreateGroup(string name, string[] emails, bool canCreateDoc, bool canReceiveDoc, string ldapID);
		
        bool DeleteGroup(long groupID);

		EntityIDDataSet GetMembers(long groupID);
        int GetMemberCount(long groupID);
        Principal AddMembers(long groupID, long[] principalIDs);
		Principal RemoveMembers(long groupID, long[] principalIDs);
	}
}
