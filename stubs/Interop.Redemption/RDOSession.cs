// Stand-in for Redemption's RDOSession (RDOSessionClass), RDOStore(s) and their enums. An RDO session works
// over the Outlook stand-in's in-memory session: setting MAPIOBJECT to Outlook's NameSpace.MAPIOBJECT attaches
// to it, and Logon attaches to the running Outlook session (starting one when none runs, as MAPI logs on to
// the profile without Outlook).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace Interop.Redemption
{
    public enum rdoDefaultFolders
    {
        olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6, olFolderCalendar = 9,
        olFolderContacts = 10, olFolderJournal = 11, olFolderNotes = 12, olFolderTasks = 13, olFolderDrafts = 16
    }

    public enum TxStoreKind
    {
        skUnknown = 0, skPstAnsi = 1, skPstUnicode = 2, skPrimaryExchangeMailbox = 3, skDelegateExchangeMailbox = 4, skPublicFolders = 5
    }

    public class RDOSessionClass
    {
        private OutlookSession _session;

        /// <summary>Setting Outlook's NameSpace.MAPIOBJECT (or an Outlook folder's or item's) logs the session on to that Outlook session.</summary>
        public object MAPIOBJECT
        {
            get { return _session; }
            set
            {
                OutlookSession session = value is IMapiProps ? ((IMapiProps)value).Session : value as OutlookSession;
                if (session == null)
                {
                    throw new COMException("MAPIOBJECT must be a MAPI session (IMAPISession).", unchecked((int)0x80070057));
                }
                _session = session;
            }
        }

        public bool LoggedOn { get { return _session != null && !_session.Ended; } }
        public string ProfileName { get { return Session.NameSpace.CurrentProfileName; } }
        public string Version { get { return "5.26.0.0"; } }

        /// <summary>Logs on to the running Outlook session's profile (starting the session if Outlook does not run).</summary>
        public void Logon(object ProfileName = null, object Password = null, object ShowDialog = null, object NewSession = null, object ParentWindowHandle = null, object NoMailbox = null)
        {
            _session = OutlookSession.Running ?? new ApplicationClass().S;
        }

        public void Logoff()
        {
            _session = null;
        }

        internal OutlookSession Session
        {
            get
            {
                if (!LoggedOn)
                {
                    throw new COMException("Not logged on. Please log on first.", unchecked((int)0x80040111));
                }
                return _session;
            }
        }

        public RDOAddressBook AddressBook { get { return RDOAddressBook.Of(Session); } }
        public RDOStores Stores { get { return new RDOStores(Session); } }

        public RDOMail GetMessageFromID(string EntryIDMessage, object EntryIDStore = null, object Flags = null)
        {
            return new RDOMail(Session.FindItem(EntryIDMessage));
        }

        public RDOFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null, object Flags = null)
        {
            return new RDOFolder(Session.FindFolder(EntryIDFolder));
        }

        public RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType)
        {
            return new RDOFolder(Session.DefaultFolders[(OlDefaultFolders)(int)FolderType]);
        }

        public RDOStore GetStoreFromID(string StoreID, object Flags = null)
        {
            if (StoreID != Session.Store.StoreID)
            {
                throw OutlookSession.NotFound();
            }
            return new RDOStore(Session);
        }
    }

    /// <summary>The session's one message store: the Exchange mailbox of the Outlook stand-in.</summary>
    public class RDOStore
    {
        private readonly OutlookSession _session;

        internal RDOStore(OutlookSession session)
        {
            _session = session;
        }

        public string EntryID { get { return _session.Store.StoreID; } }
        public TxStoreKind StoreKind { get { return TxStoreKind.skPrimaryExchangeMailbox; } }
    }

    public class RDOStores : IEnumerable
    {
        private readonly OutlookSession _session;

        internal RDOStores(OutlookSession session)
        {
            _session = session;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<RDOStore> { new RDOStore(_session) }.GetEnumerator();
        }
    }
}
