/*
 * Declares name resolution: resolving a user name with optional cancel and owner window, opening
 * the address list, expanding distribution lists, validating users and groups, and adding resolved
 * names to a document's data with a rights value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.Resolve
{
    public interface IResolver
    {
        /// <summary>
        /// The next two overloads drop owner, then cancelable; ResolveUserNameSilent is a separate
        /// entry point.
        /// </summary>
        IResolvable ResolveUserName(string name, bool cancelable, IntPtr owner);
        IResolvable ResolveUserName(string name, bool cancelable);
        IResolvable ResolveUserName(string name);
        IResolvable ResolveUserNameSilent(string userName);
        /// <summary>
        /// The parameterless form returns one entry; the others return lists and add, in turn,
        /// current names and allowGroups.
        /// </summary>
        IResolvable OpenGAL();
        List<IResolvable> OpenGAL(string usersLabel, bool cancelable);
        List<IResolvable> OpenGAL(string usersLabel, List<IResolvable> currentNames, bool cancelable);
        List<IResolvable> OpenGAL(string usersLabel, List<IResolvable> currentNames, bool cancelable, bool allowGroups);
        void OpenUser(IResolvable RGE);
        List<IResolvable> BreakDistributionList(IResolvable DL, bool cancelable);
        List<IResolvable> BreakDistributionList(string distributionListName, bool cancelable);
        bool IsValidUser(string userName);
        bool IsValidGroup(string groupName);
        bool IsValidRightsGroup(string groupName);
        void AddUsersToDataSource(List<IResolvable> names, CDocDataSet cDocDataSet, DocRightsEnum docRightsEnum);
    }
}
