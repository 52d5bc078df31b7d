using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Runtime.InteropServices;

using Microsoft.Office.Interop.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;

using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Common.Logging;
using SelraNia.Client.Common.View;

using Interop.Redemption;
using System.Threading;
using Exception = System.Exception;
namespace SelraNia.Client.Logic.Resolve {
	public class OutlookResolverAgent : IResolverAgent {
		private const int CATASTROPHIC_ERROR_CODE = -2147418113;
		private const int logonDelay = 10; // Duration to sleep after the RDO logon
		private const int maxRetries = 100;
		private static string formatString = NAME;

		private readonly Dictionary<int, RDOSessionClass> m_rdoSessionByThreadID  = new Dictionary<int, RDOSessionClass>();

		private const string BASIC_NAME = "[BASIC_NAME]";
		private const string EMAIL_ADDRESS = "[EMAIL]";
		private const string JOB_TITLE = "[JOB]";
		private const string NAME = "[NAME]";


		//RDO constants
		private const string RDO_ENTRY_TYPE_EX = "EX";
		private const string RDO_ENTRY_TYPE_DL = "MAPIPDL";
		private const string RDO_ENTRY_TYPE_SMTP = "SMTP";
		private const int PR_SENDER_EMAIL_ADDRESS = 0x39FE001E;
		private const int PR_TITLE_W = 0x3A17001F;

		public event EventHandler GalOpen {
			add { GAL_BeforeOpen += value; }
			remove { GAL_BeforeOpen -= value; }
		}

		public event EventHandler GalClosed {
			add { GAL_Closed += value; }
			remove { GAL_Closed -= value; }
		}
		
		#region Events
		/// <summary>
		/// Occurs when the user opens the GAL
		/// </summary>
		private event EventHandler GAL_BeforeOpen;

		/// <summary>
		/// Occurs when the user closes the GAL.
		/// </summary>
		private event EventHandler GAL_Closed;
		#endregion

		public string FormatString {
			get {
				return OutlookResolverAgent.formatString;
			}
			set {
				// Null, empty or whitespace-only values reset the format to NAME, so formatting
				// always has at least the name token. The field is static, so every instance
				// shares it.
				OutlookResolverAgent.formatString = string.IsNullOrEmpty(value) || string.IsNullOrEmpty(value.Trim()) ?
					 NAME : 
					 value;
			}
		}

		public OutlookResolverAgent() {

		}
		
		private void Logon() {
			RdoSession.Logon(null, null, false, true, null, null);
		}

		private static object outlookSessionMAPIObject = null;
		
		public void SetOutlookMAPIObejct(object outlookMAPIObject) {
			OutlookResolverAgent.outlookSessionMAPIObject = outlookMAPIObject;
		}

		internal RDOSessionClass GetValidRdoSession() {
			// This makes 20 validation attempts and sleeps maxRetries (100) milliseconds between
			// them, so a session that keeps failing can add about 2 seconds.
			return GetValidRdoSession(20, OutlookResolverAgent.maxRetries);
		}

		/// <summary>
		/// Reading the Drafts folder is used as a cheap probe of whether this thread's session
		/// still works. On failure the cached session is dropped and released so the next
		/// GetCurrentRdoSession builds and logs on a fresh one. If every attempt fails, the last
		/// session obtained is returned without being checked.
		/// </summary>
		internal RDOSessionClass GetValidRdoSession(int retryCount, int sleepInterval) {
			RDOSessionClass retVal = GetCurrentRdoSession();
			for(int i = 1; i<= retryCount; i++) {
				try {
					retVal.GetDefaultFolder(rdoDefaultFolders.olFolderDrafts);
					if(i > 1) {
						Log.ClientLog.Info("Got a valid RDOSessionClass instance");
					}
					break;
				}
				catch(Exception ex) {
					Log.ClientLog.Warn(string.Format("RDOSessionClass instance is not valid. Sleeping for {0} ms before retrying.",
						sleepInterval), ex);
					Thread.Sleep(sleepInterval);
					RemoveThreadRdoSessionObject(Thread.CurrentThread.ManagedThreadId);
					Log.ClientLog.Warn(string.Format("Getting a new RDOSessionClass instance - retry {0} of {1}.",
						i, retryCount));
					retVal = GetCurrentRdoSession();
				}
			}
			return retVal;
		}


		/// <summary>
		/// Gets the valid redemption session.
		/// </summary>
		/// <value>The redemption session.</value>
		internal RDOSessionClass RdoSession {
			//non-sta threads causes the "Object does not match target type" exception
			//re-using a RDOSession instance in another thread
			//causes various thread exceptions.
			//fixed the bug by creating a different RDOSession instance for every thread
			//each thread pushes its ThreadId to a list to mark itself as a thread
			get {
				return GetValidRdoSession();
			}
		}

		/// <summary>
		/// Each managed thread gets its own session, stored by thread id under the dictionary lock.
		/// A new session reuses the host MAPI object when one was set, and it is logged on before
		/// it is cached, so callers always receive a logged-on instance.
		/// </summary>
		private RDOSessionClass GetCurrentRdoSession() {
			lock(m_rdoSessionByThreadID) {
				int currentThread = Thread.CurrentThread.ManagedThreadId;
				if(!m_rdoSessionByThreadID.ContainsKey(currentThread)) {
					RDOSessionClass currentSession = new RDOSessionClass();
					if(outlookSessionMAPIObject != null) {
						currentSession.MAPIOBJECT = outlookSessionMAPIObject;
					}
					if(!(currentSession.LoggedOn)) {
						currentSession.Logon(null, null, false, true, null, null);
					}
					m_rdoSessionByThreadID.Add(currentThread, currentSession);
				}
				return m_rdoSessionByThreadID[currentThread];
			}
		}

		/// <summary>
		/// The entry is removed from the dictionary before the COM object is released, so no other
		/// caller can get a released session from the cache.
		/// </summary>
		private void RemoveThreadRdoSessionObject(int threadID) {
			lock(m_rdoSessionByThreadID) {
				if(m_rdoSessionByThreadID.ContainsKey(threadID)) {
					try {
						Log.ClientLog.Warn("Removing RDOSessionClass instance. thread id: " + threadID);
						RDOSessionClass currentSession = m_rdoSessionByThreadID[threadID];
						m_rdoSessionByThreadID.Remove(threadID);
						Marshal.ReleaseComObject(currentSession);
					}
					catch(Exception ex) { Log.ClientLog.Error("Error occured on 'RemoveThreadRdoSessionObject'", ex); }
				}
			}
		}

		/// <summary>
		/// Gets the resolved GAL user from RDO address entry.
		/// </summary>
		/// <param name="GALEntry">The GAL entry.</param>
		/// <param name="PABEntry">The PAB entry.</param>
		private static ResolvedGALEntry getResolvedGALUserFromRDOAddressEntry(RDOAddressEntry GALEntry, RDOAddressEntry PABEntry) {
			Log.ClientLog.Debug("Entering getResolvedGALUserFromRDOAddressEntry");

			try {
				if(GALEntry == null && PABEntry == null)
					throw new ArgumentException("Both GAL and PAB RDO entries are null!");

				ResolvedGALEntry retVal = new ResolvedGALEntry();

				RDOAddressEntry RDOEntry = GALEntry != null ? GALEntry : PABEntry;
				retVal.ID = RDOEntry.EntryID;
				retVal.Address = RDOEntry.Address;
				retVal.BasicName = RDOEntry.Name;
				if(!string.IsNullOrEmpty(RDOEntry.SMTPAddress))
					retVal.SMTPAddress = RDOEntry.SMTPAddress.ToLower();
				retVal.IsDistributionList = IsGroup(RDOEntry.DisplayType);
				retVal.ResolvedSuccessfully = true;
				//If user is requested to search personal addresses first, 
				// take job title from GAL entry and take rest from PAB entry.
				if(PABEntry != null && !ClientProxy.Instance.ABSettings.Data.PreferGALToPAB) {
					retVal.Name = PABEntry.Name;
					retVal.JobTitle = (string)PABEntry.Fields[PR_TITLE_W];
				}
				else {
					retVal.JobTitle = (string)RDOEntry.Fields[PR_TITLE_W];
				}

				retVal.DisplayName = formatGALEntryString(retVal);

				Log.ClientLog.Debug("result: ID: " + retVal.ID +
					" , Address: " + retVal.Address +
					" , BasicName: " + retVal.BasicName +
					", SMTPAddress : " + String.IsNullOrEmpty(retVal.SMTPAddress) +
					", IsDistributionList: " + retVal.IsDistributionList.ToString() +
					", DisplayName: " + retVal.DisplayName);

				// Each resolved entry is cached under the current format string, so changing
				// FormatString later does not return entries formatted the old way.
				ResolvedNamesCahceAgent.Instance.Cache(OutlookResolverAgent.formatString, retVal);

				Log.ClientLog.Debug("Existing getResolvedGALUserFromRDOAddressEntry");
				return retVal;
			}
			catch(Exception caught) {
				Log.ClientLog.Error("Error creating the ResolvedGALEntry object", caught);
				// The exception is logged and rethrown, so a failure during resolveUser reaches
				// its general catch and falls back to a plain entry only if the input looks like
				// an email address.
				throw;
			}
		}

		/// <summary>
		/// Resolves a single user using the outlook client-side AB.
		/// </summary>
		public IResolvable ResolveUser(string user, bool cancelable)
		{
			return ResolveUser(user, cancelable, IntPtr.Zero);
		}

		public IResolvable ResolveUser(string user, bool cancelable, IntPtr owner) {
				return resolveUser(user, false, cancelable, owner);
		}

		public IResolvable ResolveUserSilent(string user) {
				return resolveUser(user, true, false, IntPtr.Zero);
		}

		public List<IResolvable> ResolveUsers(string user, bool cancelable, bool splitGroups = true) {
				return resolveUsers(user, false, cancelable, splitGroups);
		}

		/// <summary>
		/// Resolves a single user using the outlook client-side AB.
		/// </summary>
		private IResolvable resolveUser(string user, bool silent, bool cancelable, IntPtr owner) {
			// A cedilla typed in place of a comma is mapped back to a comma before the cache
			// lookup and the resolving.
			user = user.Replace("¸", ",");
			Log.ClientLog.Debug("Entering resolveUser, user: " + user);
			if(string.IsNullOrEmpty(user)) return null;

			// On a cache hit no address book lookup runs and no group is registered again.
			IResolvable retVal = ResolvedNamesCahceAgent.Instance.GetEntry(OutlookResolverAgent.formatString, user);
			if(retVal == null) {
				Log.ClientLog.Debug("retVal is null");
				try {
					RDOAddressEntry GALEntry, PABEntry;
					getRDOAddressEntry(user, silent, out GALEntry, out PABEntry, cancelable, owner);

					if(GALEntry == null && PABEntry == null) {
						Log.ClientLog.Debug("GALEntry and PABEntry are null - creating new entry");
						retVal = new ResolvedGALEntry(user);
					}
					else {
						Log.ClientLog.Debug("GALEntry or PABEntry are not null - resolving user");

						//resolve the user
						retVal = getResolvedGALUserFromRDOAddressEntry(GALEntry, PABEntry);

						// A resolved group is sent to the server with its expanded members. If
						// that fails, createGroupWithMembers throws UserCanceledException, which
						// is rethrown below, and the resolve is aborted.
						if(retVal != null && retVal.IsDistributionList) {
							Log.ClientLog.Debug("retVal IsDistributionList = true, breaking to group members");
							createGroupWithMembers(retVal, GALEntry != null ? GALEntry : PABEntry);
						}

						// The COM entries are released here only on the success path. If an
						// exception is thrown before this, they are not released here.
						if(GALEntry != null && Marshal.IsComObject(GALEntry)) Marshal.ReleaseComObject(GALEntry);
						if(PABEntry != null && Marshal.IsComObject(PABEntry)) Marshal.ReleaseComObject(PABEntry);
					}
				}
				catch(UserCanceledException) {
					//15-01-2013 This exception should be passed forward.
					Log.ClientLog.Debug("User has canceled the resolving operation.");
					throw;
				}
				catch(Exception ex) {
					Log.ClientLog.Debug("Error occured while trying to get RDOAddressEntry", ex);
					// Other failures turn into a plain unresolved entry only when the input looks
					// like an email address. Otherwise null is returned.
					if(ResolvedGALEntry.IsEmail(user) && retVal == null) {
						retVal = new ResolvedGALEntry(user);
					}

				}
			}
			return retVal;
		}

		private List<IResolvable> resolveUsers(string user, bool silent, bool cancelable, bool splitGroups = true) {
			Log.ClientLog.Debug("Entering resolveUsers, user: " + user + ", splitGroups: " + splitGroups.ToString());
			
			if(string.IsNullOrEmpty(user)) {
				return null;
			}

			List<IResolvable> retVal = null;

			try {
				RDOAddressEntry GALEntry, PABEntry;
				getRDOAddressEntry(user, silent, out GALEntry, out PABEntry, cancelable, IntPtr.Zero);

				if(GALEntry == null && PABEntry == null) {
					Log.ClientLog.Debug("GALEntry and PABEntry are null - creating new entry list");
					retVal = new List<IResolvable>() { new ResolvedGALEntry(user) };
				}
				else {
					Log.ClientLog.Debug("GALEntry or PABEntry are not null - resolving users");

					RDOAddressEntry RDOEntry = GALEntry != null ? GALEntry : PABEntry;

					//resolve the user
					if(IsGroup(RDOEntry.DisplayType) & splitGroups) {
						Log.ClientLog.Debug("entry is a group - breaking distribution list");
						// When splitGroups is true, a group is returned as its members and the
						// group itself is not included.
						retVal = breakupDistribution(RDOEntry, true);
					}
					else {
						retVal = new List<IResolvable>() { getResolvedGALUserFromRDOAddressEntry(GALEntry, PABEntry) };
					}

					if(GALEntry != null && Marshal.IsComObject(GALEntry)) Marshal.ReleaseComObject(GALEntry);
					if(PABEntry != null && Marshal.IsComObject(PABEntry)) Marshal.ReleaseComObject(PABEntry);
				}
			}
			catch(UserCanceledException) {
				//15-01-2013 This exception should be passed forward.
				Log.ClientLog.Debug("User has canceled the resolving operation.");
				throw;
			}
			catch(Exception ex) {
				Log.ClientLog.Debug("Error occured while trying to get RDOAddressEntry", ex);
				if(ResolvedGALEntry.IsEmail(user) && retVal == null) {
					retVal = new List<IResolvable>() { new ResolvedGALEntry(user) };
				}

			}
			return retVal;
		}

		private void getRDOAddressEntry(string user, bool silent, out RDOAddressEntry GALEntry, out RDOAddressEntry PABEntry, bool cancelable, IntPtr owner) {
			Log.ClientLog.Debug("Entering getRDOAddressEntry, user: " + user);

			GALEntry = null;
			PABEntry = null;

			for(int retry = 0; retry < OutlookResolverAgent.maxRetries; retry++) {
				// A UserCanceledException is passed straight up and is never retried.
				try {
					tryGetRDOAddressEntry(user, silent, out GALEntry, out PABEntry, cancelable, owner);
				}
				catch(UserCanceledException) {
					//15-01-2013 This exception should be passed forward.
					throw;
				}
				catch(COMException caught) {
					Log.ClientLog.Debug("Exception Raised!");

					// Only the catastrophic HRESULT or MAPI_E_NO_SUPPORT leads to a logoff, logon
					// and retry, up to maxRetries (100) times. Any other COM error is rethrown at
					// once. If every retry fails, the loop ends and the out parameters keep
					// whatever the last attempt left in them.
					if(caught.ErrorCode == OutlookResolverAgent.CATASTROPHIC_ERROR_CODE || caught.Message.Contains("MAPI_E_NO_SUPPORT")) {
						Log.ClientLog.DebugFormat("Catastrophic error. Retry #{0}. ", retry + 1);

						// Each use of RdoSession runs the validation probe again, so this step can
						// itself replace the thread's session before the logoff.
						if(RdoSession != null && RdoSession.LoggedOn) {
							RdoSession.Logoff();
							Log.ClientLog.Debug("Logged Off.");

							Logon();
							Log.ClientLog.Debug("Logged On.");
							Thread.Sleep(OutlookResolverAgent.logonDelay);
						}
					}
					else { // Throw other COM exceptions that were not about catastrophic failure.
						throw caught;
					}
					continue;
				} 
				break;//It means that this "try" block has passed successfully.
			}
		}

		/// <summary>
		/// Tries the get RDO address entry.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="GALEntry">The GAL entry.</param>
		/// <param name="PABEntry">The PAB entry.</param>
		private void tryGetRDOAddressEntry(string user, bool silent, out RDOAddressEntry GALEntry, out RDOAddressEntry PABEntry, bool cancelable, IntPtr owner) {
			Log.ClientLog.Debug("Entering tryGetRDOAddressEntry, user: " + user);

			GALEntry = null;
			PABEntry = null;

			if(!string.IsNullOrEmpty(user)) {
				try {
					Log.ClientLog.Debug("Trying to resolve name: " + user);
						IntPtr own;
						own = owner;

						GALEntry = RdoSession.AddressBook.ResolveName(
							user,
							!silent, //Display : Show dialog when no match found. ("Unknown name") dialog
							own); //Parent window handle
						Log.ClientLog.Debug("Resolved name for user: " + user + " EntryID: " + GALEntry.EntryID);
					//The user is resolved, now let's check it.
					if(GALEntry.Type == RDO_ENTRY_TYPE_EX) {
						//check if this is a user or a group

						if(string.IsNullOrEmpty(GALEntry.SMTPAddress)) {
							//This is a user
							Log.ClientLog.Debug("GALEntry has no SMTPAddress, resolving by address: " + GALEntry.Address);

							//notice what we are doing here, we did not resolve the SMTPAddress
							//instead we tried to select the GALEntry as the PABEntry and resolve for the PABEntry
							//the address of the GALEntry (addresses are usually unique)
							//and use the GAL to get the specific data not present on the PAB.
							PABEntry = GALEntry;

								// The parent window handle 0 is passed here instead of the
								// caller's owner handle.
								GALEntry = RdoSession.AddressBook.ResolveName(
									PABEntry.Address,// we are resolving the address here
									!silent, //Display : Show dialog when no match found. ("Unknown name") dialog
									0); //Parent window handle
							Log.ClientLog.Debug("Resolved name for address: " + GALEntry.Address + " EntryID: " + GALEntry.EntryID);
						}
						else {
							try {
								Log.ClientLog.Debug("Searching address: " + GALEntry.Address + " in PAB");
								PABEntry = recursiveGetRDOAddressEntry(RdoSession.AddressBook.PAB, GALEntry.Address);
								Log.ClientLog.Debug("Resolved name for address: " + GALEntry.Address + " in PAB" + ", EntryID: " + PABEntry.EntryID);
							}
							catch(Exception caught) {
								Log.ClientLog.Debug("Could not find distinct entry in Personal Address book for " + user + ". More information: " + caught.Message);
								PABEntry = null;
							}
						}
					}
					else if(GALEntry.Type == RDO_ENTRY_TYPE_DL) {
						//This is a group.
						//we do not actually handle groups here (no need)
						//the actual breakup of group entry is handled later on by breakupDistribution.
						//so we don't resolve the PABEntry for DL objects.
					}
					else {
						try {
							Log.ClientLog.Debug("Searching address: " + GALEntry.Address + " in PAB");
							PABEntry = recursiveGetRDOAddressEntry(RdoSession.AddressBook.PAB, GALEntry.Address);
							Log.ClientLog.Debug("Resolved name for address: " + GALEntry.Address + " in PAB" + ", EntryID: " + PABEntry.EntryID);
						}
						catch(Exception caught) {
							Log.ClientLog.Debug("Could not find distinct entry in Personal Address book for " + user + ". More information: " + caught.Message);
							PABEntry = null;
						}
					}
				}
				catch(InvalidComObjectException) {

					RemoveThreadRdoSessionObject(Thread.CurrentThread.ManagedThreadId);
				}
				catch(COMException comexcp) {
					if(comexcp.Message.Contains("Error in AddrBook.ResolveName: MAPI_E_USER_CANCEL")) {
						if(cancelable) {
							throw new UserCanceledException(comexcp);
						}
					}
					else {
						throw;
					}
				}
				catch(Exception caught) {
					Log.ClientLog.Error("Could not create the redemption object.", caught);
					throw caught;
				}
			}
		}

		/// <summary>
		/// Recursives the get RDO address entry.
		/// </summary>
		/// <param name="addressBook">The address book.</param>
		/// <param name="address">The address.</param>
		private RDOAddressEntry recursiveGetRDOAddressEntry(RDOAddressList addressBook, string address) {
			Log.ClientLog.Debug("Entering recursiveGetRDOAddressEntry, address: " + address);

			RDOAddressEntry GALEntry = null;

			if(addressBook != null && addressBook.AddressEntries.Count > 0 && !string.IsNullOrEmpty(address)) {
				try {
					Log.ClientLog.Debug("Trying to resolve adress: " + address);
					// A failed lookup in the given list falls back to the whole address book
					// without a dialog. Only when the lookup returns null are the child lists
					// searched depth-first. The first match wins, and null is returned if nothing
					// matches.
					GALEntry = addressBook.ResolveName(address);
				}
				catch(Exception) {
					GALEntry = RdoSession.AddressBook.ResolveName(address, false, null);
				}

				if(GALEntry != null) {
					Log.ClientLog.Debug("Address found");
					return GALEntry;
				}
				else {
					RDOAddressLists addressBooks;
					try {
						addressBooks = addressBook.AddressLists;
					}
					catch {
						Log.ClientLog.Debug("Addresses lists are nul");
						addressBooks = null;
					}

					if(addressBooks != null) {
						foreach(RDOAddressList book in addressBooks) {
							Log.ClientLog.Debug("searching address: " + address + " in " + book.Name);

							GALEntry = recursiveGetRDOAddressEntry(book, address);
							if(GALEntry != null) {
								Log.ClientLog.Debug(address + " found");
								return GALEntry;
							}
						}
					}
				}
			}

			return GALEntry;
		}

		/// <summary>
		/// Format the resolved GAL entry according to the 'horrible hack' format approach
		/// </summary>
		/// <param name="entry">The ResolvedGALEntry object</param>
		/// <returns>Returns the formatted string.</returns>
		private static string formatGALEntryString(ResolvedGALEntry entry) {
			Log.ClientLog.Debug("Entering formatGALEntryString");
			string retVal = String.Empty;
			if(!string.IsNullOrEmpty(OutlookResolverAgent.formatString)) {
				try {
					// replacing variable values with actual values
					//still a complete hack, but the right way is to user regular expressions.
					retVal = OutlookResolverAgent.formatString.Replace(OutlookResolverAgent.JOB_TITLE, entry.JobTitle);
					retVal = retVal.Replace(OutlookResolverAgent.BASIC_NAME, entry.BasicName);
					retVal = retVal.Replace(OutlookResolverAgent.NAME, entry.Name);
					retVal = retVal.Replace(OutlookResolverAgent.EMAIL_ADDRESS, entry.SMTPAddress);
					retVal = retVal.Replace("¸", ",");

				}
				catch(Exception) {
					// An exception while replacing falls back to the plain name.
					return entry.Name;//Fall back to name if anything fails.
				}
			}
			retVal = retVal.Trim();
			Log.ClientLog.Debug("Exiting formatGALEntryString, result: " + retVal);
			// If the template yields only whitespace, for example "[JOB]" for an entry with no
			// title, the name is used instead.
			return String.IsNullOrEmpty(retVal) ? entry.Name : retVal;
		}

		public void warmUpRDO() {
			try {
				// Reading the version forces this thread's session to be created and logged on.
				// Failures are only logged.
				string rdoVersion = RdoSession.Version;
				Log.ClientLog.Info("Starting RDO version: " + rdoVersion);
			}
			catch(Exception caught) {
				Log.ClientLog.Error("Cannot initialize RDO on warmup routine", caught);
			}

		}

		public List<IResolvable> BreakDistributionList(string listName, bool cancelable) {
			return breakDistributionList(listName, true, cancelable);
		}

		private List<IResolvable> breakDistributionList(string listName, bool breakListRecursively, bool cancelable) {
			Log.ClientLog.Debug("Entering breakDistributionList, listName: " + listName + ", breakListRecursively: " + breakListRecursively.ToString());
			List<IResolvable> retVal = null;

			RDOAddressEntry GALEntry = null, PABEntry = null;
			try {
				Log.ClientLog.Debug("Trying to resolve group's name: " + listName);
				getRDOAddressEntry(listName, false, out GALEntry, out PABEntry, cancelable, IntPtr.Zero);

				if(GALEntry != null || PABEntry != null) {
					Log.ClientLog.Debug("Successfully resolved group");

					RDOAddressEntry RDOEntry = GALEntry != null ? GALEntry : PABEntry;

					if(IsGroup(RDOEntry.DisplayType)) {
						Log.ClientLog.Debug("Attempting to break distribution list");
						retVal = breakupDistribution(RDOEntry, breakListRecursively);

						Log.ClientLog.Debug("Distribution list broken");
					}
					else {
						Log.ClientLog.Debug("Not a group");
					}
				}
			}
			finally {
				if(GALEntry != null && Marshal.IsComObject(GALEntry)) Marshal.ReleaseComObject(GALEntry);
				if(PABEntry != null && Marshal.IsComObject(PABEntry)) Marshal.ReleaseComObject(PABEntry);
			}

			return retVal;
		}

		#region Helper method for speed optimization
		/// <summary>
		/// This is a main entry method for distribution list breakup.
		/// Medthod breaks distribution recursively calling breakupDistribution 
		/// with same distribution entry and a new result list
		/// </summary>
		/// <param name="distribution"></param>
		/// <param name="breakListRecursively"></param>
		private List<IResolvable> breakupDistribution(RDOAddressEntry distribution, bool breakListRecursively) {
			List<IResolvable> retVal = new List<IResolvable>();
			//call recursive distribution breakup routine
			breakupDistribution(distribution, retVal, breakListRecursively);
			return retVal;
		}

		/// <summary>
		/// Simple group breakup after optimaization. Performing distribution breakup using recursion
		/// </summary>
		/// <param name="distribution"></param>
		/// <param name="addresses"></param>
		/// <param name="breakListRecursively"></param>
		/// <param name="groupsDic"></param>
		private void breakupDistribution(RDOAddressEntry distribution, List<IResolvable> addresses, bool breakListRecursively, Dictionary<string, RDOAddressEntry> groupsDic = null) {
			Log.ClientLog.Debug("Entring breakupDistribution, addresses: " + string.Join(",", addresses.ConvertAll(a => a.Address).ToArray()));

			//set recursion safe guard, creates new instance of dictionary if this is the first iteration
			if(groupsDic == null) groupsDic = new Dictionary<string, RDOAddressEntry>();

			//initialise addresses collection
			if(addresses == null) addresses = new List<IResolvable>();

			//init members entries collection
			Log.ClientLog.Debug("Getting members of address entry " + distribution.Name);
			RDOAddressEntries groupMembers = distribution.Members;
			Log.ClientLog.Debug(groupMembers.Count.ToString() + " members found");
			//iterate through entries
			foreach(RDOAddressEntry member in groupMembers) {
				// A member counts as a group when its Members collection is non-null. With
				// breakListRecursively false, every member, nested groups included, is added as a
				// single resolved entry.
				if(breakListRecursively && member.Members != null) {
					//member is a group. Resolve group recursively and call self.
					Log.ClientLog.Debug("Entry " + member.Address + " has members");
					// The visited set is keyed by the nested group's SMTP address, or its entry ID
					// when it has none, so a group
					// already expanded earlier in this walk is skipped. This stops cycles from
					// recursing forever and keeps a shared subgroup's members from being added
					// twice.
					string groupKey = string.IsNullOrEmpty(member.SMTPAddress) ? member.EntryID : member.SMTPAddress;
					if(!groupsDic.ContainsKey(groupKey)) {
						groupsDic.Add(groupKey, member);
						breakupDistribution(member, addresses, true, groupsDic); //breaking the list
					}
				}
				else {
					//member is a simple user.
					Log.ClientLog.Debug("Creating the ResolvedGalEntry object for " + member.Name);
					addresses.Add(getResolvedGALUserFromRDOAddressEntry(member, null));
					Log.ClientLog.Debug("ResolvedGalEntry object added");
				}
			}
		}
		#endregion

		private void createGroupWithMembers(IResolvable addressEntry, RDOAddressEntry entry) {
			Log.ClientLog.Debug("Entering createGroupWithMembers, address: " + addressEntry.Address);

			bool create = false;

			string groupMail = addressEntry.SMTPAddress;
			Log.ClientLog.Debug("Group mail is: " + groupMail);

			string groupName = addressEntry.Name;
			Log.ClientLog.Debug("Group name is: " + groupName);
			List<string> groupMembers = new List<string>();

			List<IResolvable> resolvedMembers = breakupDistribution(entry, true);

			if(resolvedMembers != null) {
				Log.ClientLog.Debug("Resolved members: " + string.Join(",", resolvedMembers.ConvertAll(m => m.Address).ToArray()));

				foreach(IResolvable newMember in resolvedMembers) {
					groupMembers.Add(newMember.SMTPAddress);
				}
			}

			// Registration is attempted only for a group with an SMTP address and at least one
			// member. An empty group, or one without an address, always counts as a failure.
			if(!string.IsNullOrEmpty(groupMail) && (groupMembers.Count > 0)) {
				try {
					// The value -1 is passed unchanged as the first argument of the server call.
					create = ClientProxy.Instance.DelegateAgentAPI.CreateGroupWithMembers(-1, groupName, groupMail, groupMembers);
				}
				catch(Exception exception) {
					create = false;
					Log.ClientLog.Debug("CreateGroupWithMembers failed due to server error ", exception);
				}
			}

			// On failure the group is removed from the cache so a later resolve tries again. The
			// error is shown to the user, then raised as a cancel so callers stop the current
			// operation.
			if(!create) {
				ResolvedNamesCahceAgent.Instance.Remove(OutlookResolverAgent.formatString, addressEntry);
				MessagesHandler.Instance.ShowException(String.Format(Shared.Resources.Captions.ErrorValidatingGroup, addressEntry.Name));
				throw new UserCanceledException(new LogicException(String.Format(Shared.Resources.Captions.ErrorValidatingGroup, addressEntry.Name),
										ServerErrorCodes.RESOLVE_USER_NOT_FOUND));
			}
		}

		public IResolvable ShowGAL() {
			Dictionary<string, List<IResolvable>> retVal = ShowGAL("retVal", "", "", null, null, null, 0, false);
			// This overload asks for a single To pick and returns only the first selection, or
			// null when nothing was picked.
			if(retVal == null || !retVal.ContainsKey("retVal") || retVal["retVal"].Count == 0) return null;
			return retVal["retVal"][0];
		}

		public List<IResolvable> ShowGAL(string groupLabel) {
			return ShowGAL(groupLabel, null);
		}

		public List<IResolvable> ShowGAL(string groupLabel, List<string> existingNames) {
			return ShowGAL(groupLabel, existingNames, false);
		}

		public List<IResolvable> ShowGAL(string groupLabel, List<string> existingNames, bool allowGroupSelection) {
			Dictionary<string, List<IResolvable>> retVal = ShowGAL(groupLabel, "", "", existingNames, null, null, 1, allowGroupSelection);
			// Null means the dialog was cancelled. An empty dictionary from an internal error also
			// gives null here, because the label key is missing.
			if((retVal == null) || (!retVal.ContainsKey(groupLabel))) return null;

			return retVal[groupLabel];
		}

		public Dictionary<string, List<IResolvable>> ShowGAL(string toLabel,
											string ccLabel,
											string bccLabel,
											List<string> toExistingNames,
											List<string> ccExistingNames,
											List<string> bccExistingNames,
											int WellNumber,
											bool allowGroupSelection) {
			try {
				Log.ClientLog.Debug("Creating an RDOMail object");
				RDOMail item = null; // We will initialize this item later.

				// We are initializing the recipients from the calling method because it may be a new item or a forward/reply item
				// already containing user names.
				//
				// ATTENTION: Passing those names in the recipient collection may cause an exception regarding unresolved recipients when this item is closed/saved.
				// HOW TO FIX IT: Find the invalid name, remove it and the exception will disappear.
				item = RdoSession.GetDefaultFolder(rdoDefaultFolders.olFolderDrafts).Items.Add(0 /*0= Message  1=Contact  2=Appointment  3=Task*/);

				Log.ClientLog.Debug("Adding 'To' recipients to Outlook.MailItem");
				addRecipientsToMailItem(item, toExistingNames, OlMailRecipientType.olTo);
				Log.ClientLog.Debug("Adding 'CC' recipients to Outlook.MailItem");
				addRecipientsToMailItem(item, ccExistingNames, OlMailRecipientType.olCC);
				Log.ClientLog.Debug("Adding 'BCC' recipients to Outlook.MailItem");
				addRecipientsToMailItem(item, bccExistingNames, OlMailRecipientType.olBCC);
				Log.ClientLog.Debug("All users added");

				RDORecipients resultOutlookRecipients = null;

				Dictionary<string, List<IResolvable>> result;

				try {
					Log.ClientLog.Debug("Attempting to open the GAL with the recipients from existing mailitem");
					OnGalOpen();

					//We are opening the addresss book now.
					//Notice that the user might cancel its operation.
					resultOutlookRecipients = RdoSession.AddressBook.ShowAddressBook(item.Recipients, "Select Users",
						WellNumber == 0,//false so that we will be only able to add users to the "To" recipient.
						true,//addToLocalAddressBook. This doesn't matter because I am doing the actual AB shutdown part manually.
						WellNumber, toLabel, ccLabel, bccLabel,
						null
						);
					Log.ClientLog.Debug("GAL opened and closed");
					OnGalClose();
				}
				catch(Exception exception) {
					// Any failure of the dialog, a user cancel included, leaves the recipients
					// null, and the method returns null below. GalClosed is raised on both paths.
					if(!exception.Message.Contains("MAPI_E_USER_CANCEL")) {
						Log.ClientLog.Debug("Address book operation was cancelled", exception);
					}

					OnGalClose();

					//assume that it was a cancel of the address book operation.
				}

				// A cancel returns null, while an internal error returns an empty dictionary.
				// Callers can tell the two apart.
				if(resultOutlookRecipients == null) {
					Log.ClientLog.Debug("GAL opened and cancelled");
					//user must have cancelled.
					//now,no user was added
					return null;
				}

				// Read the recipient names and check each user/group
				result = new Dictionary<string, List<IResolvable>>();
				// If two labels are equal, for example "" for both Cc and Bcc, they share one
				// list, and the later assignment replaces the earlier one.
				result[toLabel] = new List<IResolvable>();
				result[ccLabel] = new List<IResolvable>();
				result[bccLabel] = new List<IResolvable>();

				Log.ClientLog.Debug("Reading recipients names into lists");

				RDOAddressEntry GALEntry;

				foreach(RDORecipient recipient in resultOutlookRecipients) {
					ResolvedGALEntry entry = new ResolvedGALEntry();
					GALEntry = recipient.AddressEntry;

					entry = getResolvedGALUserFromRDOAddressEntry(GALEntry, null);
					List<IResolvable> resultList;
					// Recipient type 2 is Cc and 3 is Bcc. Every other value goes to the To list.
					switch (recipient.Type) {
						case (int)OlMailRecipientType.olCC:
							resultList = result[ccLabel];
							break;
						case (int)OlMailRecipientType.olBCC:
							resultList = result[bccLabel];
							break;
						default:
							resultList = result[toLabel];
							break;
					}

					// A group that is not an Exchange entry, such as a personal list, is always
					// expanded into its members. Exchange groups are kept whole only when
					// allowGroupSelection is true, and they are then registered with the server
					// first.
					if(entry.IsDistributionList && recipient.AddressEntry.Type.ToUpper() != RDO_ENTRY_TYPE_EX) {
						//Distribution List, break it up.
						breakupDistribution(GALEntry, resultList, true, null);
					}
					else if(!allowGroupSelection && entry.IsDistributionList) {
						//User may not select groups manually.
						breakupDistribution(GALEntry, resultList, true, null);
					}
					else if(allowGroupSelection && entry.IsDistributionList) {
						createGroupWithMembers(entry, recipient.AddressEntry);
						resultList.Add(entry);
					}
					else {
						resultList.Add(entry);
					}
				}
				return result;
			}
			catch(InvalidComObjectException) {
				RemoveThreadRdoSessionObject(Thread.CurrentThread.ManagedThreadId);
			}
			catch(Exception e) {
				Log.ClientLog.Error("Error occured on 'ShowGAL'", e);
			}
			return new Dictionary<string, List<IResolvable>>();
		}

		protected virtual void OnGalOpen() {
			if(GAL_BeforeOpen != null)
				GAL_BeforeOpen(this, EventArgs.Empty);
		}

		protected virtual void OnGalClose() {
			if(GAL_Closed != null)
				GAL_Closed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Adds the names of recipients to an existing Outlook MailItem object.
		/// </summary>
		/// <param name="item">A valid Outlook.MailItem object</param>
		/// <param name="names">The names of recipients to add to the mailItem object.</param>
		/// <param name="recipientType">The recipient type of the names that are added. Can be To, CC, BCC.</param>
		private void addRecipientsToMailItem(RDOMail item, List<string> names, OlMailRecipientType recipientType) {
			// A null name list adds nothing and skips resolving.
			if(names == null)
				return;

			foreach(string name in names) {
				item.Recipients.AddEx(name, null, null, recipientType);
			}

			//add retries in case of server failure
			for (int i = 0; i < maxRetries; i++) // ATTENTION: Maybe this logic should only make sense for replying or forwarding items adding/changing recipients.
			{
				try {
					Log.ClientLog.Debug("Attempting to ResolveAll on mail item Recipients collection.  Attempt Number: " + i.ToString());
					// Every COM error here, not only catastrophic ones, leads to a logoff, logon
					// and retry, up to maxRetries (100) times. If all attempts fail, the names
					// stay unresolved and no error is raised.
					item.Recipients.ResolveAll(false, null);
				}
				catch(COMException comException) {
					Log.ClientLog.DebugFormat(comException.Message + "\nCatastrophic error. Retry #{0}. ", i + 1);

					if(RdoSession != null && RdoSession.LoggedOn) {
						RdoSession.Logoff();

						Logon();
						System.Threading.Thread.Sleep(OutlookResolverAgent.logonDelay);
					}
					continue;
				} 
				break;//It means that this "try" block has passed successfully.
			}
		}

		public bool IsSelraNiaUser(string userName) {
			return true;
		}

		public bool IsSelraNiaGroup(string groupName) {
			return false;
		}

		public bool IsSelraNiaRightGroup(string userName) {
			return false;
		}

		/// <summary>
		/// The int overloads cast the raw DisplayType from RDO to the Outlook enum before
		/// comparing.
		/// </summary>
		internal static bool IsUser(int displayType) { return IsUser((OlDisplayType)displayType); }
		internal static bool IsUser(OlDisplayType displayType) {
			return displayType == OlDisplayType.olUser || displayType == OlDisplayType.olRemoteUser;
		}

		internal static bool IsGroup(int displayType) {
			return IsGroup((OlDisplayType)displayType);
		}

		internal static bool IsGroup(OlDisplayType displayType) {
			Log.ClientLog.Debug("Entering IsGroup - displayType: " + displayType.ToString());
			// Only private and server distribution lists count as groups. Other display types are
			// treated as single recipients.
			return displayType == OlDisplayType.olPrivateDistList ||
					 displayType == OlDisplayType.olDistList;
		}

		#region Right agent group resolve / email

		public List<IResolvable> GetCachedBasicNames() {
			return ResolvedNamesCahceAgent.Instance.ResolvedBasicNames(OutlookResolverAgent.formatString);
		}

		public List<IResolvable> GetCachedNames() {
			return ResolvedNamesCahceAgent.Instance.ResolvedNames(OutlookResolverAgent.formatString);
		}

		public List<IResolvable> GetCachedEmail() {
			return ResolvedNamesCahceAgent.Instance.ResolvedEmails(OutlookResolverAgent.formatString);
		}
		#endregion
	}
}
