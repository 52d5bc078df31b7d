/*
 * Declares operations common to users and groups, which IUserLogic and IGroupLogic extend: fetch
 * by ID, properties by section and key, folders, group membership, access rights, delegates,
 * settings and lookup by email.
 */
using System.Collections.Generic;
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Common.API
{
    public interface IPrincipalLogic
    {
        Principal GetPrincipal(long principalID);
        List<Principal> GetPrincipals(long[] principalIDs);
        List<Principal> GetPrincipals(EntityIDDataSet idDS);
		Principal SetProperty(long principalID, string propertiesSection, string propertiesKey, string propertiesValue);
		string GetProperty(long principalID, string propertiesSection, string propertiesKey, string defaultValue);
		SettingsCollection GetProperties(long principalID);
		Principal SetProperties(long principalID, string properties);
		Principal SetProperties(long principalID, SettingsCollection properties);
        EntityIDDataSet GetFolders(long principalID);
        EntityIDDataSet GetDirtyCountByFolder(long principalID);
        /// <summary>
        /// alsoNested asks for groups reached through other groups as well.
        /// </summary>
        long[] GetContainingGroups(long principalID, bool alsoNested, bool forceRequery);
        Principal SetAccessRights(long principalID, long principalIDWithRights, UserAccessRightsEnum accessRights, bool removeFromRelatedObjects);
        /// <summary>
        /// GetDelegates returns an ID data set, while GetDelegatedUsers and GetDelegatesNames
        /// return name data sets.
        /// </summary>
        EntityIDDataSet GetDelegates(long principalID);
        EntityNameDataSet GetDelegatedUsers(long principalID);
        EntityNameDataSet GetDelegatesNames(long principalID);
        CSettingsDataSet UpdateSettings(CSettingsDataSet settings);

        /// <summary>
        /// PrincipalsByEmail is the array form of this lookup and takes the same force switch.
        /// </summary>
        Principal PrincipalByEmail(string email, bool force);
        List<Principal> PrincipalsByEmail(string[] emails, bool force);

        /// <summary>
        /// Maps an array of emails to an array of formatted names.
        /// </summary>
        string[] GetFormattedNames(string[] emails);
        bool HasCrossDataSearch(long principalID);
        bool CanImpersonate(long principalID);
    }
}
