/*
 * Declares the resolution agent: it receives a MAPI object through SetOutlookMAPIObejct, shows the
 * address list in single, list and three-label forms, expands distribution lists, checks users and
 * groups, returns cached name lists and resolves users.
 */
using System;
using System.Collections.Generic;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.Resolve
{
    public interface IResolverAgent
    {
        string FormatString { get; set; }
        void SetOutlookMAPIObejct(object outlookMAPIObject);

        void warmUpRDO();

        List<IResolvable> BreakDistributionList(string listName, bool cancelable);

        IResolvable ShowGAL();
        List<IResolvable> ShowGAL(string groupLabel);
        List<IResolvable> ShowGAL(string groupLabel, List<string> existingNames);
        List<IResolvable> ShowGAL(string groupLabel, List<string> existingNames, bool allowGroupSelection);
        /// <summary>
        /// Takes separate labels and existing names for three lists, a WellNumber and a group flag,
        /// and returns lists keyed by string.
        /// </summary>
        Dictionary<string, List<IResolvable>> ShowGAL(string toLabel, string ccLabel, string bccLabel, List<string> toExistingNames, List<string> ccExistingNames, List<string> bccExistingNames, int WellNumber, bool allowGroupSelection);

        bool IsSelraNiaUser(string userName);
        bool IsSelraNiaGroup(string groupName);
        bool IsSelraNiaRightGroup(string userName);
        List<IResolvable> GetCachedBasicNames();
        List<IResolvable> GetCachedNames();
        List<IResolvable> GetCachedEmail();

        /// <summary>
        /// splitGroups defaults to true; the default is fixed into each call site, so changing it
        /// needs callers recompiled.
        /// </summary>
        List<IResolvable> ResolveUsers(string user, bool cancelable, bool splitGroups = true);
        IResolvable ResolveUser(string user, bool cancelable, IntPtr owner);
        IResolvable ResolveUser(string user, bool cancelable);
        IResolvable ResolveUserSilent(string user);

    }
}
