// Stand-in for Outlook's MAPIFolder/Folder, Folders, View and Views: folders kept in memory under the mailbox
// root. Adding, renaming, moving and deleting folders really happens and raises Outlook's folder events;
// deleting moves a folder to Deleted Items, and deleting it there removes it for good.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    internal sealed class FolderImpl : Folder, IMapiProps
    {
        internal readonly OutlookSession S;
        internal readonly OlItemType ItemType;
        internal FolderImpl ParentFolder;
        internal readonly List<FolderImpl> Children = new List<FolderImpl>();
        internal readonly List<ItemBase> Contents = new List<ItemBase>();
        /// <summary>The folder's associated (hidden) items, reached through Redemption's HiddenItems.</summary>
        internal readonly List<ItemBase> Hidden = new List<ItemBase>();
        internal readonly FoldersImpl ChildFolders;
        internal readonly ItemsImpl AllItems;
        private readonly Dictionary<int, object> _props = new Dictionary<int, object>();
        private readonly string _entryID;
        private string _name;
        private ViewsImpl _views;
        private MAPIFolderEvents_12_BeforeItemMoveEventHandler _beforeItemMove;
        private MAPIFolderEvents_12_BeforeFolderMoveEventHandler _beforeFolderMove;

        internal FolderImpl(OutlookSession session, FolderImpl parent, string name, OlItemType itemType)
        {
            S = session;
            ParentFolder = parent;
            _name = name;
            ItemType = itemType;
            ChildFolders = new FoldersImpl(session, this, Children);
            AllItems = new ItemsImpl(this, null);
            _entryID = session.NewEntryID("01");
            lock (session.Sync)
            {
                session.FoldersByID.Add(_entryID, this);
            }
        }

        /// <summary>Adds a subfolder without raising events (the session's default folders).</summary>
        internal FolderImpl CreateChild(string name, OlItemType itemType)
        {
            FolderImpl child = new FolderImpl(S, this, name, itemType);
            lock (S.Sync)
            {
                Children.Add(child);
            }
            return child;
        }

        public _Application Application { get { return S.Application; } }
        public NameSpace Session { get { return S.NameSpace; } }
        public object Parent { get { return ParentFolder != null ? (object)ParentFolder : S.NameSpace; } }
        public string EntryID { get { return _entryID; } }
        public string StoreID { get { return S.Store.StoreID; } }
        public Folders Folders { get { return ChildFolders; } }
        public Items Items { get { return AllItems; } }
        public object MAPIOBJECT { get { return this; } }
        public string WebViewURL { get; set; }
        public bool WebViewOn { get; set; }
        public bool InAppFolderSyncObject { get; set; }

        /// <summary>Renaming raises FolderChange on the parent's Folders; a sibling's name cannot be taken.</summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (ParentFolder == null)
                {
                    _name = value;
                    return;
                }
                lock (S.Sync)
                {
                    if (ParentFolder.ChildNamed(value) != null && ParentFolder.ChildNamed(value) != this)
                    {
                        throw new COMException("Cannot rename folder. A folder with that name already exists.", unchecked((int)0x80040604));
                    }
                    _name = value;
                }
                ParentFolder.ChildFolders.RaiseChange(this);
            }
        }

        /// <summary>"\\Mailbox - user\Inbox\Sub", as Outlook writes folder paths.</summary>
        public string FolderPath
        {
            get { return ParentFolder == null ? "\\\\" + _name : ParentFolder.FolderPath + "\\" + _name; }
        }

        /// <summary>The older name of FolderPath.</summary>
        public string FullFolderPath
        {
            get { return FolderPath; }
        }

        public Views Views
        {
            get
            {
                lock (S.Sync)
                {
                    return _views ?? (_views = new ViewsImpl(this));
                }
            }
        }

        public View CurrentView { get { return ((ViewsImpl)Views).Current; } }

        internal FolderImpl ChildNamed(string name)
        {
            foreach (FolderImpl child in Children)
            {
                if (string.Equals(child.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>Moves the folder to Deleted Items, or removes it for good when it is already there.</summary>
        public void Delete()
        {
            CheckMovable();
            if (!S.IsInDeletedItems(ParentFolder))
            {
                MoveTo(S.DefaultFolders[OlDefaultFolders.olFolderDeletedItems]);
                return;
            }
            Remove();
        }

        /// <summary>Removes the folder and its contents for good (FolderRemove on the parent's Folders).</summary>
        internal void Remove()
        {
            CheckMovable();
            bool cancel = false;
            if (_beforeFolderMove != null)
            {
                _beforeFolderMove(null, ref cancel);
            }
            if (cancel)
            {
                return;
            }
            FolderImpl parent = ParentFolder;
            lock (S.Sync)
            {
                parent.Children.Remove(this);
                ParentFolder = null;
                Forget();
            }
            parent.ChildFolders.RaiseRemove();
        }

        /// <summary>The mailbox root and Outlook's default folders cannot be moved or deleted.</summary>
        private void CheckMovable()
        {
            if (ParentFolder == null || S.DefaultFolders.ContainsValue(this))
            {
                throw new COMException("Cannot move or delete this folder.", unchecked((int)0x80070005));
            }
        }

        private void Forget()
        {
            S.FoldersByID.Remove(_entryID);
            foreach (ItemBase item in Contents)
            {
                S.ItemsByID.Remove(item.EntryID);
            }
            foreach (ItemBase item in Hidden)
            {
                S.ItemsByID.Remove(item.EntryID);
            }
            foreach (FolderImpl child in Children)
            {
                child.Forget();
            }
        }

        /// <summary>Moves the folder under another: FolderRemove on the old parent's Folders, FolderAdd on the new one's.</summary>
        public void MoveTo(MAPIFolder DestinationFolder)
        {
            CheckMovable();
            FolderImpl destination = (FolderImpl)DestinationFolder;
            for (FolderImpl f = destination; f != null; f = f.ParentFolder)
            {
                if (f == this)
                {
                    throw new COMException("Cannot move the folder into itself or one of its subfolders.", unchecked((int)0x80070057));
                }
            }
            if (destination == ParentFolder)
            {
                return;
            }
            bool cancel = false;
            if (_beforeFolderMove != null)
            {
                _beforeFolderMove(destination, ref cancel);
            }
            if (cancel)
            {
                return;
            }
            FolderImpl oldParent = ParentFolder;
            lock (S.Sync)
            {
                string name = _name;
                for (int i = 2; destination.ChildNamed(_name) != null; i++)
                {
                    _name = name + i;
                }
                oldParent.Children.Remove(this);
                destination.Children.Add(this);
                ParentFolder = destination;
            }
            oldParent.ChildFolders.RaiseRemove();
            destination.ChildFolders.RaiseAdd(this);
        }

        /// <summary>Opens the folder in a new explorer window.</summary>
        public void Display()
        {
            S.Explorers.Add(this).Display();
        }

        /// <summary>Raises BeforeItemMove; true when a handler cancelled the move.</summary>
        internal bool CancelItemMove(ItemBase item, FolderImpl destination)
        {
            bool cancel = false;
            if (_beforeItemMove != null)
            {
                _beforeItemMove(item, destination, ref cancel);
            }
            return cancel;
        }

        object IMapiProps.GetProp(int tag)
        {
            int id = (tag >> 16) & 0xFFFF;
            switch (id)
            {
                case 0x0FFF: return Hex.ToBytes(_entryID);
                case 0x0FFB: return Hex.ToBytes(StoreID);
                case 0x3001: return _name;
            }
            lock (_props)
            {
                object value;
                return _props.TryGetValue(id, out value) ? value : null;
            }
        }

        void IMapiProps.SetProp(int tag, object value)
        {
            lock (_props)
            {
                if (value == null || value == Type.Missing)
                {
                    _props.Remove((tag >> 16) & 0xFFFF);
                }
                else
                {
                    _props[(tag >> 16) & 0xFFFF] = value;
                }
            }
        }

        void IMapiProps.SaveChanges() { }
        OutlookSession IMapiProps.Session { get { return S; } }

        event MAPIFolderEvents_12_BeforeItemMoveEventHandler MAPIFolderEvents_12_Event.BeforeItemMove { add { _beforeItemMove += value; } remove { _beforeItemMove -= value; } }
        event MAPIFolderEvents_12_BeforeFolderMoveEventHandler MAPIFolderEvents_12_Event.BeforeFolderMove { add { _beforeFolderMove += value; } remove { _beforeFolderMove -= value; } }
    }

    /// <summary>The subfolders of a folder (or the session's top-level folders), 1-based, by index or name.</summary>
    internal sealed class FoldersImpl : Folders
    {
        private readonly OutlookSession S;
        private readonly FolderImpl _owner;
        private readonly List<FolderImpl> _list;

        internal FoldersImpl(OutlookSession session, FolderImpl owner, List<FolderImpl> list)
        {
            S = session;
            _owner = owner;
            _list = list;
        }

        public event FoldersEvents_FolderAddEventHandler FolderAdd;
        public event FoldersEvents_FolderChangeEventHandler FolderChange;
        public event FoldersEvents_FolderRemoveEventHandler FolderRemove;

        public object Parent { get { return _owner != null ? (object)_owner : S.NameSpace; } }
        public int Count { get { lock (S.Sync) { return _list.Count; } } }

        /// <summary>A folder by 1-based index or by name; an unknown one throws, as in Outlook.</summary>
        public MAPIFolder this[object Index]
        {
            get
            {
                lock (S.Sync)
                {
                    string name = Index as string;
                    if (name == null)
                    {
                        int i = Convert.ToInt32(Index);
                        if (i >= 1 && i <= _list.Count)
                        {
                            return _list[i - 1];
                        }
                    }
                    else
                    {
                        foreach (FolderImpl folder in _list)
                        {
                            if (string.Equals(folder.Name, name, StringComparison.OrdinalIgnoreCase))
                            {
                                return folder;
                            }
                        }
                    }
                }
                throw OutlookSession.NotFound();
            }
        }

        /// <summary>Creates a subfolder; Type is an OlDefaultFolders value choosing the kind of item it holds.</summary>
        public MAPIFolder Add(string Name, object Type = null)
        {
            if (_owner == null)
            {
                throw new COMException("Cannot create a top-level folder.", unchecked((int)0x80070005));
            }
            OlItemType itemType = _owner.ItemType;
            if (Type != null && Type != System.Type.Missing)
            {
                switch ((OlDefaultFolders)Convert.ToInt32(Type))
                {
                    case OlDefaultFolders.olFolderCalendar: itemType = OlItemType.olAppointmentItem; break;
                    case OlDefaultFolders.olFolderContacts: itemType = OlItemType.olContactItem; break;
                    case OlDefaultFolders.olFolderTasks: itemType = OlItemType.olTaskItem; break;
                    case OlDefaultFolders.olFolderJournal: itemType = OlItemType.olJournalItem; break;
                    case OlDefaultFolders.olFolderNotes: itemType = OlItemType.olNoteItem; break;
                    default: itemType = OlItemType.olMailItem; break;
                }
            }
            FolderImpl folder;
            lock (S.Sync)
            {
                if (string.IsNullOrEmpty(Name) || _owner.ChildNamed(Name) != null)
                {
                    throw new COMException("Cannot create the folder.", unchecked((int)0x80040604));
                }
                folder = _owner.CreateChild(Name, itemType);
            }
            RaiseAdd(folder);
            return folder;
        }

        public void Remove(int Index)
        {
            this[Index].Delete();
        }

        public IEnumerator GetEnumerator()
        {
            lock (S.Sync)
            {
                return new List<FolderImpl>(_list).GetEnumerator();
            }
        }

        internal void RaiseAdd(FolderImpl folder)
        {
            FoldersEvents_FolderAddEventHandler handler = FolderAdd;
            if (handler != null)
            {
                handler(folder);
            }
        }

        internal void RaiseChange(FolderImpl folder)
        {
            FoldersEvents_FolderChangeEventHandler handler = FolderChange;
            if (handler != null)
            {
                handler(folder);
            }
        }

        internal void RaiseRemove()
        {
            FoldersEvents_FolderRemoveEventHandler handler = FolderRemove;
            if (handler != null)
            {
                handler();
            }
        }
    }

    /// <summary>A folder view: its name and Outlook's view XML (columns, filter), kept as written.</summary>
    internal sealed class ViewImpl : View
    {
        private readonly ViewsImpl _views;
        private readonly string _standardXml;

        internal ViewImpl(ViewsImpl views, string name, OlViewType viewType, string xml, bool standard)
        {
            _views = views;
            Name = name;
            ViewType = viewType;
            XML = xml;
            Standard = standard;
            _standardXml = standard ? xml : null;
        }

        public object Parent { get { return _views; } }
        public string Name { get; set; }
        public string XML { get; set; }
        internal OlViewType ViewType { get; private set; }
        public bool Standard { get; private set; }

        /// <summary>Makes the view the folder's current one, and the current view of explorers showing the folder.</summary>
        public void Apply()
        {
            _views.Current = this;
            _views.Folder.S.Explorers.ViewApplied(_views.Folder);
        }

        public void Save() { }

        /// <summary>Gives a standard view back its original XML; other views are left as they are.</summary>
        public void Reset()
        {
            if (_standardXml != null)
            {
                XML = _standardXml;
            }
        }

        public void Delete()
        {
            _views.Remove(this);
        }

        public View Copy(string Name, OlViewSaveOption SaveOption)
        {
            return _views.AddView(Name, ViewType, XML);
        }
    }

    internal sealed class ViewsImpl : Views
    {
        private const string DefaultXml =
            "<?xml version=\"1.0\"?>\r\n<view type=\"table\">\r\n<viewname>Messages</viewname>\r\n" +
            "<column>\r\n<heading>Importance</heading>\r\n<prop>urn:schemas:httpmail:importance</prop>\r\n</column>\r\n" +
            "<column>\r\n<heading>From</heading>\r\n<prop>urn:schemas:httpmail:fromname</prop>\r\n</column>\r\n" +
            "<column>\r\n<heading>Subject</heading>\r\n<prop>urn:schemas:httpmail:subject</prop>\r\n</column>\r\n" +
            "<column>\r\n<heading>Received</heading>\r\n<prop>urn:schemas:httpmail:datereceived</prop>\r\n</column>\r\n" +
            "<column>\r\n<heading>Size</heading>\r\n<prop>http://schemas.microsoft.com/mapi/id/{00020328-0000-0000-C000-000000000046}/8ff00003</prop>\r\n</column>\r\n" +
            "<filter></filter>\r\n</view>\r\n";

        internal readonly FolderImpl Folder;
        private readonly List<ViewImpl> _list = new List<ViewImpl>();
        internal ViewImpl Current;

        internal ViewsImpl(FolderImpl folder)
        {
            Folder = folder;
            Current = new ViewImpl(this, "Messages", OlViewType.olTableView, DefaultXml, true);
            _list.Add(Current);
        }

        public object Parent { get { return Folder; } }
        public int Count { get { lock (_list) { return _list.Count; } } }

        public View this[object Index]
        {
            get
            {
                lock (_list)
                {
                    string name = Index as string;
                    if (name == null)
                    {
                        return _list[Convert.ToInt32(Index) - 1];
                    }
                    foreach (ViewImpl view in _list)
                    {
                        if (string.Equals(view.Name, name, StringComparison.OrdinalIgnoreCase))
                        {
                            return view;
                        }
                    }
                }
                throw OutlookSession.NotFound();
            }
        }

        /// <summary>Adds a view; a name in use throws, as in Outlook.</summary>
        public View Add(string Name, OlViewType ViewType, OlViewSaveOption SaveOption = OlViewSaveOption.olViewSaveOptionThisFolderEveryone)
        {
            return AddView(Name, ViewType, DefaultXml.Replace("<viewname>Messages</viewname>", "<viewname>" + System.Security.SecurityElement.Escape(Name) + "</viewname>"));
        }

        internal ViewImpl AddView(string name, OlViewType viewType, string xml)
        {
            lock (_list)
            {
                foreach (ViewImpl view in _list)
                {
                    if (string.Equals(view.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new COMException("A view with this name already exists.", unchecked((int)0x80070057));
                    }
                }
                ViewImpl added = new ViewImpl(this, name, viewType, xml, false);
                _list.Add(added);
                return added;
            }
        }

        public void Remove(object Index)
        {
            Remove((ViewImpl)this[Index]);
        }

        internal void Remove(ViewImpl view)
        {
            lock (_list)
            {
                _list.Remove(view);
                if (Current == view)
                {
                    Current = _list.Count > 0 ? _list[0] : new ViewImpl(this, "Messages", OlViewType.olTableView, DefaultXml, true);
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            lock (_list)
            {
                return new List<ViewImpl>(_list).GetEnumerator();
            }
        }
    }

    /// <summary>Entry ids as MAPI gives them in property rows: binary, shown as hex strings.</summary>
    internal static class Hex
    {
        internal static byte[] ToBytes(string hex)
        {
            if (hex == null)
            {
                return null;
            }
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            }
            return bytes;
        }

        internal static string FromBytes(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "");
        }
    }
}
