// Stand-in for Outlook's Application (ApplicationClass), NameSpace and Store: one in-memory Outlook session
// per process, as Outlook runs once per user. A new Application attaches to the running session and starts
// one (a mailbox with Outlook's default folders) when none runs; Quit ends it.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("Interop.Redemption")]

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The running Outlook: the mailbox store, the named-property map, windows and application events.</summary>
    internal sealed class OutlookSession
    {
        /// <summary>MAPI_E_NOT_FOUND, the error Outlook gives for an unknown entry id.</summary>
        internal const int MAPI_E_NOT_FOUND = unchecked((int)0x8004010F);

        private static readonly object s_sync = new object();
        private static OutlookSession s_running;

        internal readonly object Sync = new object();
        internal readonly string Guid = System.Guid.NewGuid().ToString("N").ToUpperInvariant();
        internal readonly Dictionary<string, FolderImpl> FoldersByID = new Dictionary<string, FolderImpl>();
        internal readonly Dictionary<string, ItemBase> ItemsByID = new Dictionary<string, ItemBase>();
        internal readonly Dictionary<OlDefaultFolders, FolderImpl> DefaultFolders = new Dictionary<OlDefaultFolders, FolderImpl>();
        private readonly Dictionary<string, int> _namedIDs = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private int _nextID;

        internal readonly ApplicationClass Application;
        internal readonly NameSpaceImpl NameSpace;
        internal readonly StoreImpl Store;
        internal readonly ExplorersImpl Explorers;
        internal readonly InspectorsImpl Inspectors;
        internal readonly RecipientImpl CurrentUser;
        internal readonly FoldersImpl TopFolders;
        internal bool Ended;

        internal ApplicationEvents_11_ItemSendEventHandler ItemSend;
        internal ApplicationEvents_11_NewMailExEventHandler NewMailEx;
        internal ApplicationEvents_11_QuitEventHandler Quit;

        private OutlookSession(ApplicationClass application)
        {
            Application = application;
            NameSpace = new NameSpaceImpl(this);
            CurrentUser = new RecipientImpl(this, Environment.UserName, Environment.UserName + "@localhost", 1);
            Store = new StoreImpl(this, "Mailbox - " + CurrentUser.Name);
            TopFolders = new FoldersImpl(this, null, new List<FolderImpl> { Store.Root });
            Explorers = new ExplorersImpl(this);
            Inspectors = new InspectorsImpl(this);
            FolderImpl root = Store.Root;
            AddDefault(root, "Inbox", OlDefaultFolders.olFolderInbox, OlItemType.olMailItem);
            AddDefault(root, "Outbox", OlDefaultFolders.olFolderOutbox, OlItemType.olMailItem);
            AddDefault(root, "Sent Items", OlDefaultFolders.olFolderSentMail, OlItemType.olMailItem);
            AddDefault(root, "Deleted Items", OlDefaultFolders.olFolderDeletedItems, OlItemType.olMailItem);
            AddDefault(root, "Drafts", OlDefaultFolders.olFolderDrafts, OlItemType.olMailItem);
            AddDefault(root, "Junk E-mail", OlDefaultFolders.olFolderJunk, OlItemType.olMailItem);
            AddDefault(root, "Calendar", OlDefaultFolders.olFolderCalendar, OlItemType.olAppointmentItem);
            AddDefault(root, "Contacts", OlDefaultFolders.olFolderContacts, OlItemType.olContactItem);
            AddDefault(root, "Tasks", OlDefaultFolders.olFolderTasks, OlItemType.olTaskItem);
            AddDefault(root, "Journal", OlDefaultFolders.olFolderJournal, OlItemType.olJournalItem);
            AddDefault(root, "Notes", OlDefaultFolders.olFolderNotes, OlItemType.olNoteItem);
            AddDefault(root, "Sync Issues", OlDefaultFolders.olFolderSyncIssues, OlItemType.olMailItem);
        }

        private void AddDefault(FolderImpl root, string name, OlDefaultFolders kind, OlItemType itemType)
        {
            DefaultFolders[kind] = root.CreateChild(name, itemType);
        }

        /// <summary>The running session, started for the given application when none runs.</summary>
        internal static OutlookSession Attach(ApplicationClass application)
        {
            lock (s_sync)
            {
                if (s_running == null || s_running.Ended)
                {
                    s_running = new OutlookSession(application);
                }
                return s_running;
            }
        }

        /// <summary>The running session, or null when Outlook does not run.</summary>
        internal static OutlookSession Running
        {
            get { lock (s_sync) { return s_running != null && !s_running.Ended ? s_running : null; } }
        }

        /// <summary>A new entry id: a hex string as Outlook's are (kind, session guid, counter).</summary>
        internal string NewEntryID(string kind)
        {
            lock (Sync)
            {
                return "00000000" + Guid + kind + (++_nextID).ToString("X8");
            }
        }

        /// <summary>The property id (high word of a tag) of a named property, mapped on first use when create is true; 0 if unmapped.</summary>
        internal int GetNamedID(string name, bool create)
        {
            lock (Sync)
            {
                int id;
                if (!_namedIDs.TryGetValue(name, out id) && create)
                {
                    id = 0x8500 + _namedIDs.Count;
                    _namedIDs.Add(name, id);
                }
                return id;
            }
        }

        internal FolderImpl FindFolder(string entryID)
        {
            FolderImpl folder;
            lock (Sync)
            {
                if (entryID != null && FoldersByID.TryGetValue(entryID, out folder))
                {
                    return folder;
                }
            }
            throw NotFound();
        }

        internal ItemBase FindItem(string entryID)
        {
            ItemBase item;
            lock (Sync)
            {
                if (entryID != null && ItemsByID.TryGetValue(entryID, out item))
                {
                    return item;
                }
            }
            throw NotFound();
        }

        internal static COMException NotFound()
        {
            return new COMException("The attempted operation failed.  An object could not be found.", MAPI_E_NOT_FOUND);
        }

        /// <summary>Makes a new unsaved item of a kind, to be saved into the given folder (its kind's default folder if null).</summary>
        internal ItemBase CreateItem(OlItemType type, FolderImpl target)
        {
            switch (type)
            {
                case OlItemType.olMailItem: return new MailItemImpl(this, target);
                case OlItemType.olAppointmentItem: return new AppointmentItemImpl(this, target);
                case OlItemType.olTaskItem: return new TaskItemImpl(this, target);
                case OlItemType.olContactItem: return new ContactItemImpl(this, target);
                case OlItemType.olJournalItem: return new JournalItemImpl(this, target);
                case OlItemType.olNoteItem: return new NoteItemImpl(this, target);
                case OlItemType.olPostItem: return new PostItemImpl(this, target);
                case OlItemType.olDistributionListItem: return new DistListItemImpl(this, target);
            }
            throw new COMException("The item type is not supported.", unchecked((int)0x80070057));
        }

        /// <summary>The default folder items of a kind are saved to when no folder is given (Drafts for mail).</summary>
        internal FolderImpl DefaultFolderFor(OlItemType type)
        {
            switch (type)
            {
                case OlItemType.olAppointmentItem: return DefaultFolders[OlDefaultFolders.olFolderCalendar];
                case OlItemType.olTaskItem: return DefaultFolders[OlDefaultFolders.olFolderTasks];
                case OlItemType.olContactItem:
                case OlItemType.olDistributionListItem: return DefaultFolders[OlDefaultFolders.olFolderContacts];
                case OlItemType.olJournalItem: return DefaultFolders[OlDefaultFolders.olFolderJournal];
                case OlItemType.olNoteItem: return DefaultFolders[OlDefaultFolders.olFolderNotes];
                default: return DefaultFolders[OlDefaultFolders.olFolderDrafts];
            }
        }

        /// <summary>Whether a folder is Deleted Items or lies under it.</summary>
        internal bool IsInDeletedItems(FolderImpl folder)
        {
            FolderImpl deleted = DefaultFolders[OlDefaultFolders.olFolderDeletedItems];
            for (FolderImpl f = folder; f != null; f = f.ParentFolder)
            {
                if (f == deleted)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Whether a name or address stands for the session's user.</summary>
        internal bool IsCurrentUser(string nameOrAddress)
        {
            return string.Equals(nameOrAddress, CurrentUser.Name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(nameOrAddress, CurrentUser.Address, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>Outlook's Application coclass: attaches to the running session (see OutlookSession).</summary>
    public class ApplicationClass : Application
    {
        internal readonly OutlookSession S;

        public ApplicationClass()
        {
            S = OutlookSession.Attach(this);
        }

        public _Application Application { get { return this; } }
        public NameSpace Session { get { return S.NameSpace; } }
        public string Version { get { return "14.0.0.7015"; } }
        public Explorers Explorers { get { return S.Explorers; } }
        public Inspectors Inspectors { get { return S.Inspectors; } }

        /// <summary>The one namespace Outlook has, "MAPI".</summary>
        public NameSpace GetNamespace(string Type)
        {
            if (!string.Equals(Type, "MAPI", StringComparison.OrdinalIgnoreCase))
            {
                throw new COMException("Could not complete the operation. One or more parameter values are not valid.", unchecked((int)0x80070057));
            }
            return S.NameSpace;
        }

        public Explorer ActiveExplorer() { return S.Explorers.Active; }

        /// <summary>A new unsaved item; saving puts it in its kind's default folder (Drafts for mail).</summary>
        public object CreateItem(OlItemType ItemType) { return S.CreateItem(ItemType, null); }

        /// <summary>Closes the windows, raises Quit and ends the session; the next new Application starts a fresh one.</summary>
        public void Quit()
        {
            foreach (Inspector inspector in new List<InspectorImpl>(S.Inspectors.List))
            {
                inspector.Close(OlInspectorClose.olDiscard);
            }
            foreach (Explorer explorer in new List<ExplorerImpl>(S.Explorers.List))
            {
                explorer.Close();
            }
            ApplicationEvents_11_QuitEventHandler quit = S.Quit;
            S.Ended = true;
            if (quit != null)
            {
                quit();
            }
        }

        event ApplicationEvents_11_ItemSendEventHandler ApplicationEvents_11_Event.ItemSend { add { S.ItemSend += value; } remove { S.ItemSend -= value; } }
        event ApplicationEvents_11_NewMailExEventHandler ApplicationEvents_11_Event.NewMailEx { add { S.NewMailEx += value; } remove { S.NewMailEx -= value; } }
        event ApplicationEvents_11_QuitEventHandler ApplicationEvents_11_Event.Quit { add { S.Quit += value; } remove { S.Quit -= value; } }
    }

    internal sealed class NameSpaceImpl : NameSpace
    {
        private readonly OutlookSession S;

        internal NameSpaceImpl(OutlookSession session)
        {
            S = session;
        }

        public _Application Application { get { return S.Application; } }
        public NameSpace Session { get { return this; } }
        public object Parent { get { return S.Application; } }

        /// <summary>The session itself: what Redemption's RDOSession.MAPIOBJECT and MAPIUtils attach to.</summary>
        public object MAPIOBJECT { get { return S; } }
        public Recipient CurrentUser { get { return S.CurrentUser; } }
        public string CurrentProfileName { get { return "Outlook"; } }
        public OlExchangeConnectionMode ExchangeConnectionMode { get { return OlExchangeConnectionMode.olOnline; } }
        public Folders Folders { get { return S.TopFolders; } }
        public Store DefaultStore { get { return S.Store; } }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            FolderImpl folder;
            if (!S.DefaultFolders.TryGetValue(FolderType, out folder))
            {
                throw new COMException("The operation failed.", unchecked((int)0x80070057));
            }
            return folder;
        }

        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null) { return S.FindFolder(EntryIDFolder); }
        public object GetItemFromID(string EntryIDItem, object EntryIDStore = null) { return S.FindItem(EntryIDItem); }

        /// <summary>The folder picker dialog: no one picks here, so it is cancelled (null), as in Outlook.</summary>
        public MAPIFolder PickFolder() { return null; }
    }

    internal sealed class StoreImpl : Store
    {
        internal readonly FolderImpl Root;
        private readonly string _storeID;

        internal StoreImpl(OutlookSession session, string displayName)
        {
            _storeID = "0000000038A1BB1005E5101AA1BB08002B2A56C2" + session.Guid;
            DisplayName = displayName;
            Root = new FolderImpl(session, null, displayName, OlItemType.olMailItem);
        }

        public string DisplayName { get; private set; }
        public string StoreID { get { return _storeID; } }
        public MAPIFolder GetRootFolder() { return Root; }
    }
}
