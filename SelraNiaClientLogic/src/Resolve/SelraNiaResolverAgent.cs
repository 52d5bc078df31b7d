/*
 * Resolves typed names into address-book entries using three sources: an in-process cache of
 * resolved names, a local user database and a picker dialog. A name is looked up first in the
 * cache, then as a pattern in the local database, then checked as a plain email address, and
 * finally offered in the dialog unless the call is silent. Successful results are written back to
 * the cache under the "Name" key. Distribution lists are expanded by reading member IDs out of the
 * group entry's Department field. The constructor triggers a user data sync when the local
 * database holds no users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.LocalDatabase;

using SelraNia.Client.Common.Resolve;

using SelraNia.Client.UI.UserResolver;
using System.Windows.Forms;
using SelraNia.Common.Validation;

namespace SelraNia.Client.Logic.Resolve
{
    public class SelraNiaResolverAgent : IResolverAgent
    {
        /// <summary>
        /// The getter always returns "Name" and the setter discards its value. Every cache read and
        /// write in this class uses this as its format key, so all entries stored here share that
        /// single key.
        /// </summary>
        public string FormatString
        {
            get
            {
                return "Name";
            }
            set
            {

            }
        }
        public SelraNiaResolverAgent() 
        {
            // Checking here means the sync request is made once for each agent instance, before
            // any lookup runs.
            EnsureUserDatabase();
            


        }

        public void SetOutlookMAPIObejct(object outlookMAPIObject)
        {
            
        }

        public void warmUpRDO()
        {
            
        }

        /// <summary>
        /// The group is looked up by its name. Only the first match is used, and its Department is
        /// split on "_". The last segment is passed to ResolveUserByIDs as the member ID string.
        /// For example, "Sales_Team_abc" yields "abc". If the Department has no "_", the whole
        /// string is used.
        /// </summary>
        public List<IResolvable> BreakDistributionList(string listName,bool cancelable)
        {

            List<IResolvable> tos = new List<IResolvable>();

           
            List<ABUserEntity> GroupUser = UsersDataBase.UsersCache.ResolveUser<ABUserEntity>(listName, false);

            // An unknown list name gives an empty list, not null.
            if (GroupUser.Count == 0)
            {
                return new List<IResolvable>();
            }

            string[] s = GroupUser[0].Department.Split(new string[] {"_"}, StringSplitOptions.None);
            // String.Split always returns at least one element, so this branch is always taken.
            if (s.Length > 0)
            {
                string ids = s[s.Length-1];
                List<ABUserEntity>users=UsersDataBase.UsersCache.ResolveUserByIDs<ABUserEntity>(ids);

               
               if(users.Count>0)
               {
                   foreach (ABUserEntity user in users)
                   {
                       ResolvedGALEntry resolvedEntry = new ResolvedGALEntry()
                       {
                           Name = user.UserName,
                           DisplayName = user.UserName,
                           BasicName = user.UserName,
                           SMTPAddress = user.Email,
                           Address = user.Email,
                           ID = user.Email,
                           JobTitle = user.Job,
                           ResolvedSuccessfully = true,
                           IsDistributionList=user.IsGroup

                      };

                       // Caching each member lets later resolveUser calls for these names return
                       // from the cache without querying the database.
                       ResolvedNamesCahceAgent.Instance.Cache(FormatString, resolvedEntry);
                       tos.Add(resolvedEntry);
                     
                   }

               }

            }

            return tos;
        }
        public IResolvable ShowGAL()
        {

           
            ABUsersResolver abResolver = new ABUsersResolver();
            abResolver.ShowDialog();
           // Returns only the first selected entry. It returns null when the dialog is cancelled
           // or nothing was picked.
           if( abResolver.DialogResult == DialogResult.OK && abResolver.ResolvedNames.Count>0)

            {
                return abResolver.ResolvedNames[0];
            }
            

           return null;
        }

        public List<IResolvable> ShowGAL(string groupLabel)
        {
            ABUsersResolver abResolver = new ABUsersResolver();
            // The label only changes the dialog's select button. The method returns the full
            // selection, or null.
            abResolver.SelectButtonText = groupLabel;
            abResolver.ShowDialog();
            if (abResolver.DialogResult == DialogResult.OK && abResolver.ResolvedNames.Count > 0)
            {
                return abResolver.ResolvedNames;
            }


            return null;
        }

        public List<IResolvable> ShowGAL(string groupLabel, List<string> existingNames)
        {
            ABUsersResolver abResolver = new ABUsersResolver();
            abResolver.SelectButtonText = groupLabel;
            abResolver.ShowDialog();
            if (abResolver.DialogResult == DialogResult.OK && abResolver.ResolvedNames.Count > 0)
            {
                // This is the dialog's own list, so the entries added below also change
                // abResolver.ResolvedNames.
                List<IResolvable> result = abResolver.ResolvedNames;


                foreach (string existingNmae in existingNames)
                {

                    // The lookup is silent so no second dialog opens. resolveUser never returns
                    // null, so every existing name is appended, including ones that could not be
                    // resolved (with ResolvedSuccessfully false).
                    IResolvable r = resolveUser(existingNmae, true);
                    if (r != null)
                    {
                        result.Add(r);
                    }
                }

                return result;
            }


            return null;
        }

        /// <summary>
        /// Runs the same steps as the overload above: dialog selection first, then the existing
        /// names resolved silently.
        /// </summary>
        public List<IResolvable> ShowGAL(string groupLabel, List<string> existingNames, bool allowGroupSelection)
        {
            ABUsersResolver abResolver = new ABUsersResolver();
            abResolver.SelectButtonText = groupLabel;
            abResolver.ShowDialog();
            if (abResolver.DialogResult == DialogResult.OK && abResolver.ResolvedNames.Count > 0)
            {
                List<IResolvable> result = abResolver.ResolvedNames;


                foreach (string existingNmae in existingNames)
                {

                    IResolvable r = resolveUser(existingNmae, true);
                    if (r != null)
                    {
                        result.Add(r);
                    }
                }

                return result;
            }


            return null;   

        }

        public Dictionary<string, List<IResolvable>> ShowGAL(string toLabel, string ccLabel, string bccLabel, List<string> toExistingNames, List<string> ccExistingNames, List<string> bccExistingNames, int WellNumber, bool allowGroupSelection)
        {
             // Shows a message box and returns null, so callers get no to, cc or bcc lists from
             // this overload.
             MessageBox.Show("GAL");

             return null;
        }

        public bool IsSelraNiaUser(string userName)
        {
            // Constant answers: every user name counts as a user, and no name counts as a group or
            // a right group.
            return true;
        }

        public bool IsSelraNiaGroup(string groupName)
        {
            return false;
        }

        public bool IsSelraNiaRightGroup(string userName)
        {
            return false;
        }

        public List<IResolvable> GetCachedBasicNames()
        {
            // Returns the same list as GetCachedNames, both taken from the cache's basic names for
            // the "Name" key.
            return ResolvedNamesCahceAgent.Instance.ResolvedBasicNames(this.FormatString ); ;  
        }

        public List<SelraNia.Client.Common.Resolve.IResolvable> GetCachedNames()
        {
            return ResolvedNamesCahceAgent.Instance.ResolvedBasicNames(this.FormatString);
        }

        public List<SelraNia.Client.Common.Resolve.IResolvable> GetCachedEmail()
        {
            return ResolvedNamesCahceAgent.Instance.ResolvedEmails(this.FormatString);
        }

        public List<SelraNia.Client.Common.Resolve.IResolvable> ResolveUsers(string user, bool cancelable, bool splitGroups = true)
        {
            // The result always holds exactly one entry. The lookup is not silent, so it may open
            // the picker dialog.
            return new List<IResolvable> { resolveUser(user, false) };
        }

        public SelraNia.Client.Common.Resolve.IResolvable ResolveUser(string user, bool cancelable, IntPtr owner)
        {
            return resolveUser(user, false);
        }

        public SelraNia.Client.Common.Resolve.IResolvable ResolveUser(string user, bool cancelable)
        {
            return resolveUser(user, false);
        }

        public SelraNia.Client.Common.Resolve.IResolvable ResolveUserSilent(string user)
        {
            // The only public entry point that never opens a dialog. Names that are ambiguous or
            // unknown come back as unresolved entries.
            return resolveUser(user, true);
        }






        private IResolvable resolveUser(string user, bool silent)
        {
            // A cache hit returns immediately, so an entry cached earlier wins over any later
            // change in the database.
            IResolvable ir = ResolvedNamesCahceAgent.Instance.GetEntry(FormatString,user);

            if(ir!=null)
            {
                return ir;
            }
            if(ir==null)
            {
                // The query string is the input with "%" appended, so "ann" becomes "ann%".
                string userMatch=user+"%";
                
               //查询本地数据库
                 List<ABUserEntity> users = UsersDataBase.UsersCache.ResolveUser<ABUserEntity>(userMatch, false);
           

                // A single database match is accepted without asking and cached under the "Name"
                // key.
                if (users.Count == 1)
                {

                    
                    ResolvedGALEntry resolvedEntry = new ResolvedGALEntry()
                    {
                        Name = users[0].UserName,
                        DisplayName = users[0].UserName,
                        BasicName = users[0].UserName,
                        SMTPAddress = users[0].Email,
                        Address = users[0].Email,
                        ID = users[0].Email,
                        JobTitle = users[0].Job,
                        ResolvedSuccessfully = true,
                        IsDistributionList=users[0].IsGroup

                    };

                    ResolvedNamesCahceAgent.Instance.Cache(FormatString, resolvedEntry);
                    return resolvedEntry;
                }
                // An input with no database match that passes email validation resolves to itself
                // and counts as successful. JobTitle is left unset, and IsDistributionList keeps
                // its default.
                if (users.Count == 0 && EmailValidator.IsEmailValid(user))
                {
                    ResolvedGALEntry resolvedEntry = new ResolvedGALEntry()
                    {
                        Name = user,
                        DisplayName = user,
                        BasicName = user,
                        SMTPAddress = user,
                        Address = user,
                        ID = user,
                        ResolvedSuccessfully = true

                    };

                    ResolvedNamesCahceAgent.Instance.Cache(FormatString, resolvedEntry);
                    return resolvedEntry;
                }
               
                // Once the returns above are passed, this is always true: there were several
                // matches, or none and the input is not a valid email.
                if (users.Count > 1 || users.Count == 0)
                {
                    if (!silent)
                    {
                        ABUsersResolver abResolver = new ABUsersResolver();
                        // The dialog opens already searching for the typed text, and a
                        // one-character search is allowed.
                        abResolver.MinSearchStringLength = 1;
                        abResolver.SearchString = user;
                        abResolver.ShowDialog();
                        if (abResolver.DialogResult == DialogResult.OK && abResolver.ResolvedNames.Count > 0)
                        {
                            IResolvable resolvedEntry = abResolver.ResolvedNames[0];


                            ResolvedNamesCahceAgent.Instance.Cache(FormatString, resolvedEntry);
                            return resolvedEntry;
                        }

                        // Cancelling the dialog yields an unresolved entry that is not cached, so
                        // the next call searches again.
                        ir = createUnreslovedEntry(user);
                        return ir;
                        
                    }
                   
                }
            }

            // Only silent calls with ambiguous or unmatched input reach this line.
            ir = createUnreslovedEntry(user);
            return ir;
        }
     

        

        /// <summary>
        /// Copies the raw input into every name and address field and sets ResolvedSuccessfully to
        /// false. This entry is never cached, so the name is looked up again on every call.
        /// </summary>
        private IResolvable createUnreslovedEntry(string user)
        {
            ResolvedGALEntry resolvedEntry = new ResolvedGALEntry()
            {
                Name = user,
                DisplayName = user,
                BasicName = user,
                SMTPAddress = user,
                Address = user,
                ID = user,
              
                ResolvedSuccessfully = false,
            };

            return resolvedEntry;  
        }
       

        private void EnsureUserDatabase()
        {
            // The sync is requested only when the local user store is completely empty.
            if (UsersDataBase.UsersCache.Count() == 0L)
            {
                SelraNia.Client.Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.TriggerUserResolverDataSync(true);
            }
        }

    }
}
