/*
 * Declares administrative operations: user search by text, by filters or by an ID string, system
 * alert mail, and a system reset chosen by flag options.
 */
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;
using System;
using System.Collections.Generic;

namespace SelraNia.Common.API
{
	public interface IAdminLogic
	{
		EntityNameDataSet SearchUsers(string searchString, bool showGroupMembers = false);
		EntityNameDataSet SearchUsers(string searchString, string department, List<UserTypesEnum> userTypeFilter, AuthenticationType authentication, List<string> roleFilter);
		/// <summary>
		/// membersString carries the IDs in one string rather than an array.
		/// </summary>
		EntityNameDataSet SearchUsersByIDs(string membersString, bool showGroupMembers = false);
		bool SendSystemAlert(string from, string to, string subject, string body);
		bool SendSystemAlert(AlertDetails alert);
        void ResetSystem(ResetOptions options);
    }

    [Flags]
    public enum ResetOptions
    {
        /// <summary>
        /// ResetOptions flags combine by OR; All is 0x0F, which includes License | Settings | Cache
        /// (0x07) plus the 0x08 bit, which no named member uses.
        /// </summary>
        License = 0x01,
        Settings = 0x02,
        Cache = 0x04,

        All = 0x0F
    }
}
