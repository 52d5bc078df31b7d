/*
 * Connects the GAL picker and user resolution of ResolverAgent to the rights and users tables of a
 * document dataset. The OpenGAL overloads show the picker and hand back the chosen entries. When
 * groups are not allowed, each distribution list is expanded into its members. For a document, the
 * chosen users per right are written back through AddUsersToDataSource. That method first removes
 * rights rows for that right whose user was not chosen, then adds users rows and rights rows for
 * new choices. Users not yet in the dataset get a random negative PrincipalID. The IResolver
 * members pass straight through to ResolverAgent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SelraNia.Client.Logic.Resolve;
using SelraNia.Client.Common.Resolve;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Validation;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources.Enums;
using SelraNia.Client.Common;
using DocRightsEnum = SelraNia.Common.Types.DocRightsEnum;
using DocRightNames = SelraNia.Shared.Resources.Enums.DocRightsEnum;

namespace SelraNia.Client.Logic.ServiceAgents
{
    public class UserResolverAgent : IResolver
    {

        private static UserResolverAgent m_Instance;
        /// <summary>
        /// Shared generator for the temporary negative principal IDs made in addAllUsersToDataSet.
        /// </summary>
        private static Random random;
        #region constructor

        static UserResolverAgent()
        {
            random = new Random(Convert.ToInt32(DateTime.Now.Ticks / 2147483647)); // scale the time stamp to anywhere in the range Int32.Max
            // Built in the static constructor, so the single instance exists before Instance is
            // first read.
            m_Instance = new UserResolverAgent();
        }

        private UserResolverAgent()
        {
        }
        #endregion

        #region properties

        /// <summary>
        /// Instance property.
        /// </summary>
        public static UserResolverAgent Instance
        {
            get
            {
                return m_Instance;
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Wrapper around Open GAL.
        /// </summary>
        /// <returns></returns>
        public IResolvable OpenGAL()
        {
            return ResolverAgent.Instance.ShowGAL();
        }

        /// <summary>
        /// Passes null as the current entries, so nothing is preselected in the picker.
        /// </summary>
        public List<IResolvable> OpenGAL(string usersLabel, bool cancelable)
        {
            return OpenGAL(usersLabel, null, cancelable);
        }

        public List<IResolvable> OpenGAL(string usersLabel, List<IResolvable> existingUserEntries, bool cancelable)
        {
            // Groups are allowed in this overload, so distribution lists come back unexpanded.
            return OpenGAL(usersLabel, existingUserEntries, true, cancelable);
        }

        /// <summary>
        /// Wrapper around the Resolve SRV, fills away
        /// g/c lists.
        /// Note that when groups are not allowed, this method guarentees that no distribution lists are ever added to the existing list.
        /// </summary>
        /// <param name="usersLabel"></param>
        /// <param name="existingUserEntries"></param>
        /// <returns></returns>
        public List<IResolvable> OpenGAL(string usersLabel, List<IResolvable> existingUserEntries, bool AllowGroups, bool cancelable)
        {
            List<IResolvable> usersList = new List<IResolvable>();
            // Only the names of the current entries go to the picker.
            List<string> names = new List<string>();
            if (existingUserEntries != null)
            {
                foreach (IResolvable user in existingUserEntries)
                {
                    names.Add(user.Name);
                }
            }
            List<IResolvable> users = ResolverAgent.Instance.ShowGAL(usersLabel, names, AllowGroups);
            if (users == null)
            {
                // When the picker returns null, the caller gets its own list object back, which
                // may itself be null.
                usersList = existingUserEntries;
            }
            else
            {
                foreach (IResolvable user in users)
                {
                    // With groups disallowed, each distribution list is replaced by its members as
                    // returned by BreakDistributionList, so the result holds no group entries from
                    // the picker.
                    if (!AllowGroups && user.IsDistributionList)
                    {
                        usersList.AddRange(BreakDistributionList(user.Name, cancelable));
                    }
                    else
                    {
                        usersList.Add(user);
                    }
                }

            }
            return usersList;
        }
        /// <summary>
        /// Add the following userlist to the data source o fthe document.
        /// </summary>
        /// <param name="userNames"></param>
        /// <param name="docDS"></param>
        /// <param name="right"></param>
        public void AddUsersToDataSource(List<IResolvable> userNames, CDocDataSet docDS, DocRightsEnum right)
        {
            // With no dataset there is nothing to update, and nothing is removed.
            if (docDS == null)
            {
                return;
            }
            // Removal runs before the empty check, so a null or empty list clears every row with
            // this right, apart from the rows skipped for RECIPIENT.
            removeAllRightsRowsWithRight(userNames, docDS, right);
            if (userNames == null || userNames.Count == 0)
                return;
            addAllUsersToDataSet(userNames, docDS, right);
        }

        /// <summary>
        /// The current user is prompted to choose recipients from GAL fpr a certain SanNotify. 
        /// Recipients with sufficient Rights who are already on the SanNotify and are found in the GAL are removed from the GAL by this method.
        /// In this way we prevent unexpected operations the includes sending (including resend) SanNotify to someone that has sufficient rights to
        /// view the SanNotify itself, but not enough rights to alter it (e.g., confirm it), and should only receive a copy of SanNotify after
        /// performing changes on it, like confirming SanNotify.
        /// </summary>
        /// <param name="dsDoc">The datset of the current SanNotify</param>
        public void OpenGAL(CDocDataSet dsDoc)
        {
            // The meeting and non-meeting branches below each fill the right names, the minimum
            // right and the current users per right for the picker.
            int minimumRight;
            string DefaultRight, viewerRight, emptyRight;
            emptyRight = String.Empty;
            System.Collections.Generic.List<string> defaultRightGroup = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> viewerRightGroup = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> absentRightGroup = new System.Collections.Generic.List<string>();

            // Reads the type from the first Docs row, so the dataset must hold at least one
            // document row.
            if (dsDoc.Docs[0].DocType == (int)SelraNia.Common.Types.DocTypeEnum.Meeting)
            {
                DefaultRight = DocRightNames.MEETING_PARTICIPANT;
                viewerRight = DocRightNames.VIEWER;
                emptyRight = DocRightNames.MEETING_ABSENT;
                minimumRight = ((int)DocRightsEnum.VIEWER);
                defaultRightGroup = GetDocUsers(dsDoc, DocRightsEnum.MEETING_PARTICIPANT);
                viewerRightGroup = GetDocUsers(dsDoc, DocRightsEnum.VIEWER);
                absentRightGroup = GetDocUsers(dsDoc, DocRightsEnum.MEETING_ABSENT);
            }
            else
            {
                DefaultRight = DocRightNames.RECIPIENT;
                viewerRight = DocRightNames.VIEWER;
                minimumRight = (int)DocRightsEnum.MEETING_PARTICIPANT;
                defaultRightGroup = GetDocUsers(dsDoc, DocRightsEnum.MEETING_PARTICIPANT);
                viewerRightGroup = GetDocUsers(dsDoc, DocRightsEnum.VIEWER);
            }

            // Shows the picker with the current users grouped by right; the result maps each right
            // name to the users picked for it, and null means nothing is written back.
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<IResolvable>> UsersDictionary = ResolverAgent.Instance.ShowGAL(DefaultRight, viewerRight, emptyRight, defaultRightGroup, viewerRightGroup, absentRightGroup, minimumRight, false);
            if (UsersDictionary == null) return;
            List<IResolvable> defaultRightUsers = UsersDictionary[DefaultRight];
            List<IResolvable> viewerRightUsers = UsersDictionary[viewerRight];
            List<IResolvable> absentRightUsers = UsersDictionary[emptyRight];

            // Each call removes the rows of its right that were not picked and then adds the new
            // picks, so every right ends up matching the picker.
            if (dsDoc.Docs[0].DocType == (int)SelraNia.Common.Types.DocTypeEnum.Meeting)
            {
                this.AddUsersToDataSource(defaultRightUsers, dsDoc, DocRightsEnum.MEETING_PARTICIPANT);
                this.AddUsersToDataSource(viewerRightUsers, dsDoc, DocRightsEnum.VIEWER);
                this.AddUsersToDataSource(absentRightUsers, dsDoc, DocRightsEnum.MEETING_ABSENT);
                return;
            }

            this.AddUsersToDataSource(defaultRightUsers, dsDoc, DocRightsEnum.MEETING_PARTICIPANT);
            this.AddUsersToDataSource(viewerRightUsers, dsDoc, DocRightsEnum.VIEWER);
        }

        private static void addAllUsersToDataSet(List<IResolvable> userNames, CDocDataSet docDS, DocRightsEnum right)
        {
            CDocDataSet.UsersRow usersRow;
            // A single view is refiltered per entry, first by e-mail and then, if needed, by
            // candidate PrincipalID.
            DataView usersView = new DataView(docDS.Users);
            int NewRowID; // row ID
            var test = new DataView(docDS.Rights);
            test.RowFilter = "Right = " + (int)right;
            // Numbering continues after the existing rows with this right: with two such rows, the
            // first new row gets 3.
            NewRowID = test.Count + 1;     // rows beginning with 1 - the Primary Doc is having 0

            long fakePrincipalID;
            // The foreach casts each entry to ResolvedGALEntry, so every item in the list must be
            // of that type.
            foreach (ResolvedGALEntry rge in userNames)
            {
                string usersFilter;
                string filterString;
                // The address goes through FixApostrophes before it is quoted into the RowFilter
                // expression.
                usersFilter = EmailValidator.FixApostrophes(rge.SMTPAddress);
                filterString = "Email = '" + usersFilter + "'";
                usersView.RowFilter = filterString;

                if (usersView.Count == 0)
                {// need to create a new unique id
                    // Random.Next excludes its upper bound, so IDs fall in Int32.MinValue to -4;
                    // the loop draws again until no users row has that ID.
                    fakePrincipalID = random.Next(Int32.MinValue, -3);
                    usersView.RowFilter = "PrincipalID = " + fakePrincipalID;
                    while (usersView.Count != 0)
                    {
                        fakePrincipalID = random.Next(Int32.MinValue, -3);
                        usersView.RowFilter = "PrincipalID = " + fakePrincipalID;
                    }
                    // A distribution list is stored as a GROUP principal and anything else as a
                    // USER.
                    usersRow = docDS.Users.AddUsersRow(fakePrincipalID, 0, rge.Name, (rge.IsDistributionList) ? (int)PrincipalTypeEnum.GROUP : (int)PrincipalTypeEnum.USER, rge.JobTitle, string.Empty, rge.SMTPAddress);
                }
                else
                {
                    usersRow = (CDocDataSet.UsersRow)usersView[0].Row;
                }
                // A user who already holds this right is not added twice, and NewRowID moves on
                // only when a row is added.
                if (docDS.Rights.FindByPrincipalIDRight(usersRow.PrincipalID, (int)right) == null)
                {
                    docDS.Rights.AddRightsRow(usersRow, (int)right, NewRowID++, (int)SelraNia.Common.Types.StatusEnum.None, DateTime.Now, Entity.NULL_DATE);
                }
            }
        }

        private static void removeAllRightsRowsWithRight(List<IResolvable> userNames, CDocDataSet docDS, DocRightsEnum right)
        {
            // Addresses are lowercased so they can be matched against lowercased users-row
            // e-mails.
            List<string> usersSmtpAddresses = extractResolvedIDs(userNames);
            CDocDataSet.RightsRow[] deleteThese;
            deleteThese = (CDocDataSet.RightsRow[])docDS.Rights.Select("Right = " + (int)right);
            for (int i = 0; i < deleteThese.Length; i++)
            {
                // For RECIPIENT, only the row of the document's FromUser can be removed; every
                // other recipient row is left alone.
                if ((right == DocRightsEnum.RECIPIENT) && (deleteThese[i].PrincipalID != docDS.PrimaryDoc.FromUser))
                {
                    continue;
                }
                CDocDataSet.UsersRow newUsersRow = docDS.Users.FindByPrincipalID(deleteThese[i].PrincipalID);
                // A row whose user e-mail is in the new list is kept, so it is not deleted and
                // then added back.
                if (newUsersRow != null && !newUsersRow.IsEmailNull() &&
                  usersSmtpAddresses.Contains(newUsersRow.Email.ToLower()))
                    continue;

                // new deleted
                if (deleteThese[i].PrincipalID < 0)
                {
                    if (deleteThese[i].RowState == DataRowState.Added)
                    {
                        // RejectChanges on a row still in the Added state takes it out of the
                        // table, so no delete is recorded for a row that was never saved.
                        deleteThese[i].RejectChanges();
                    }
                    else
                    {
                        deleteThese[i].Delete();
                    }
                }
                else
                {
                    deleteThese[i].Delete();
                }
                // Runs after each removed row.
                docDS.ApplyDirtyProperty();
            }
        }

        private static List<string> extractResolvedIDs(List<IResolvable> userNames)
        {
            List<string> smtpAddresses = new List<string>();
            if (userNames == null)
                return smtpAddresses;
            foreach (IResolvable rge in userNames)
            {
                // A null address stays null in the list instead of throwing.
                smtpAddresses.Add(rge.SMTPAddress == null ? null : rge.SMTPAddress.ToLower());
            }

            return smtpAddresses;
        }

        public List<string> GetDocUsers(CDocDataSet dsDoc, params DocRightsEnum[] rights)
        {
            List<string> addresses = new List<string>();

            // Builds a filter such as "Right in(3,5)" from rights with those values; with no
            // rights, criteria stays empty and Select returns every rights row.
            string criteria = "";
            foreach (DocRightsEnum right in rights)
                criteria += Convert.ToInt32(right).ToString() + ",";
            criteria = criteria.Trim(new char[] { ',' });
            if (!String.IsNullOrEmpty(criteria))
                criteria = "Right in(" + criteria + ")";
            CDocDataSet.RightsRow[] rightRows = (CDocDataSet.RightsRow[])dsDoc.Rights.Select(criteria);
            foreach (CDocDataSet.RightsRow rightRow in rightRows)
            {
                // Rights rows whose user has no e-mail are skipped, and the returned addresses are
                // trimmed.
                if (!rightRow.UsersRow.IsEmailNull())
                    addresses.Add(rightRow.UsersRow.Email.Trim());
            }

            return addresses;
        }
        #endregion

        #region IResolver Members

        public IResolvable ResolveUserName(string userName)
        {
            // Resolves without a cancel option.
            return ResolveUserName(userName, false);
        }

        public IResolvable ResolveUserName(string userName, bool cancelable)
        {
            // IntPtr.Zero is passed as the owner window handle.
            return ResolveUserName(userName, cancelable, IntPtr.Zero);
        }

        public IResolvable ResolveUserName(string userName, bool cancelable, IntPtr owner)
        {
            return ResolverAgent.Instance.ResolveUser(userName, cancelable, owner);
        }

        public IResolvable ResolveUserNameSilent(string userName)
        {
            return ResolverAgent.Instance.ResolveUserSilent(userName);
        }

        public List<IResolvable> BreakDistributionList(IResolvable DL, bool cancelable)
        {
            // Expands by the list's Name.
            return BreakDistributionList(DL.Name, cancelable);
        }

        public List<IResolvable> BreakDistributionList(string distributionListName, bool cancelable)
        {
            return ResolverAgent.Instance.BreakDistributionList(distributionListName, cancelable);
        }

        public bool IsEmail(string userName)
        {
            return ResolvedGALEntry.IsEmail(userName);
        }

        /// <summary>
        /// Always throws, whatever entry is passed.
        /// </summary>
        public void OpenUser(IResolvable RGE)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsValidUser(string userName)
        {
            // Passes straight to ResolverAgent.
            return ResolverAgent.Instance.IsSelraNiaUser(userName);
        }

        public bool IsValidGroup(string groupName)
        {
            return ResolverAgent.Instance.IsSelraNiaGroup(groupName);
        }
        #endregion

        public bool IsValidRightsGroup(string groupName)
        {
            // Checks against the rights groups, unlike IsValidGroup, which calls IsSelraNiaGroup.
            return ResolverAgent.Instance.IsSelraNiaRightGroup(groupName);
        }


    }
}
