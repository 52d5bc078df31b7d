// Stand-in for Outlook's items (MailItem, AppointmentItem, TaskItem, ...) with their user properties,
// recipients, attachments and actions. An item keeps its MAPI properties by tag (Subject is PR_SUBJECT, a user
// property is a named property), so the object model, filters and Redemption see the same values.
// Save puts a new item in its folder (ItemAdd) or commits changes (ItemChange); Move, Copy, Delete and Send
// really move, copy, delete and file the item, raising Outlook's events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    internal abstract class ItemBase : IMapiProps, ItemEvents_10_Event
    {
        private const int PR_MESSAGE_CLASS = 0x001A, PR_IMPORTANCE = 0x0017, PR_SUBJECT = 0x0037, PR_CLIENT_SUBMIT_TIME = 0x0039,
            PR_SENDER_NAME = 0x0C1A, PR_SENDER_EMAIL_ADDRESS = 0x0C1F, PR_MESSAGE_FLAGS = 0x0E07, PR_PARENT_ENTRYID = 0x0E09,
            PR_STORE_ENTRYID = 0x0FFB, PR_ENTRYID = 0x0FFF, PR_BODY = 0x1000, PR_HTML = 0x1013, PR_FLAG_STATUS = 0x1090,
            PR_CREATION_TIME = 0x3007, PR_LAST_MODIFICATION_TIME = 0x3008;
        private const int MSGFLAG_READ = 1, MSGFLAG_UNSENT = 8;

        internal readonly OutlookSession S;
        internal readonly OlItemType Kind;
        internal readonly Dictionary<int, object> Props = new Dictionary<int, object>();
        internal readonly UserPropertiesImpl UserProps;
        internal readonly RecipientsImpl RecipientList;
        internal readonly AttachmentsImpl AttachmentList;
        private readonly ActionsImpl _actions;
        /// <summary>The folder the item is saved in; null until the first Save.</summary>
        internal FolderImpl Folder;
        /// <summary>The folder a new item goes to on its first Save.</summary>
        internal FolderImpl Target;
        /// <summary>Whether the item is a folder's associated (hidden) item.</summary>
        internal bool Associated;
        private string _entryID;
        private bool _saved;
        internal InspectorImpl Inspector;

        private ItemEvents_10_OpenEventHandler _open;
        private ItemEvents_10_CloseEventHandler _close;
        private ItemEvents_10_WriteEventHandler _write;
        private ItemEvents_10_SendEventHandler _send;
        private ItemEvents_10_BeforeDeleteEventHandler _beforeDelete;

        protected ItemBase(OutlookSession session, FolderImpl target, OlItemType kind, string messageClass)
        {
            S = session;
            Kind = kind;
            Target = target ?? session.DefaultFolderFor(kind);
            UserProps = new UserPropertiesImpl(this);
            RecipientList = new RecipientsImpl(this);
            AttachmentList = new AttachmentsImpl(this);
            _actions = new ActionsImpl(kind == OlItemType.olMailItem ? new[] { "Reply", "Reply to All", "Forward", "Reply to Folder" } : new string[0]);
            Props[PR_MESSAGE_CLASS] = messageClass;
            Props[PR_MESSAGE_FLAGS] = MSGFLAG_READ | MSGFLAG_UNSENT;
            Props[PR_IMPORTANCE] = (int)OlImportance.olImportanceNormal;
            Props[PR_CREATION_TIME] = Props[PR_LAST_MODIFICATION_TIME] = DateTime.Now;
        }

        #region Properties kept as MAPI properties

        private object Get(int id)
        {
            lock (Props)
            {
                object value;
                return Props.TryGetValue(id, out value) ? value : null;
            }
        }

        private void Set(int id, object value)
        {
            lock (Props)
            {
                if (value == null || value == Type.Missing)
                {
                    Props.Remove(id);
                }
                else
                {
                    Props[id] = value;
                }
                _saved = false;
            }
        }

        private int Flags
        {
            get { object value = Get(PR_MESSAGE_FLAGS); return value == null ? 0 : Convert.ToInt32(value); }
            set { Set(PR_MESSAGE_FLAGS, value); }
        }

        public string Subject { get { return (string)Get(PR_SUBJECT) ?? ""; } set { Set(PR_SUBJECT, value); } }
        public string MessageClass { get { return (string)Get(PR_MESSAGE_CLASS); } set { Set(PR_MESSAGE_CLASS, value); } }
        public OlImportance Importance { get { return (OlImportance)Convert.ToInt32(Get(PR_IMPORTANCE) ?? 1); } set { Set(PR_IMPORTANCE, (int)value); } }
        public OlFlagStatus FlagStatus { get { return (OlFlagStatus)Convert.ToInt32(Get(PR_FLAG_STATUS) ?? 0); } set { Set(PR_FLAG_STATUS, (int)value); } }
        public bool UnRead { get { return (Flags & MSGFLAG_READ) == 0; } set { Flags = value ? Flags & ~MSGFLAG_READ : Flags | MSGFLAG_READ; } }

        public string Body
        {
            get { return (string)Get(PR_BODY) ?? ""; }
            set { Set(PR_BODY, value); Set(PR_HTML, null); }
        }

        /// <summary>Setting the HTML body also sets the plain body to its text and the format to HTML, as Outlook does.</summary>
        public string HTMLBody
        {
            get
            {
                string html = (string)Get(PR_HTML);
                return html ?? "<html><body>" + System.Net.WebUtility.HtmlEncode(Body).Replace("\n", "<br>\n") + "</body></html>";
            }
            set
            {
                string text = Regex.Replace(value ?? "", "<(script|style)[^>]*>.*?</\\1>|<[^>]+>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                Set(PR_BODY, System.Net.WebUtility.HtmlDecode(text).Trim());
                Set(PR_HTML, value);
                BodyFormat = OlBodyFormat.olFormatHTML;
            }
        }

        #endregion

        public _Application Application { get { return S.Application; } }
        public NameSpace Session { get { return S.NameSpace; } }
        public object Parent { get { return Folder ?? Target; } }
        public string EntryID { get { return _entryID ?? ""; } }
        public bool Saved { get { return _saved; } }
        public OlBodyFormat BodyFormat { get; set; }
        public string Categories { get; set; }
        public string BillingInformation { get; set; }
        public OlFlagIcon FlagIcon { get; set; }
        public DateTime FlagDueBy { get; set; }
        public bool ReminderSet { get; set; }
        public DateTime ReminderTime { get; set; }
        public UserProperties UserProperties { get { return UserProps; } }
        public ItemProperties ItemProperties { get { return new ItemPropertiesImpl(this); } }
        public Attachments Attachments { get { return AttachmentList; } }
        public Actions Actions { get { return _actions; } }
        public Recipients Recipients { get { return RecipientList; } }
        public object MAPIOBJECT { get { return this; } }
        public string To { get { return RecipientList.Names(1); } set { RecipientList.SetNames(1, value); } }
        public string CC { get { return RecipientList.Names(2); } set { RecipientList.SetNames(2, value); } }
        public string BCC { get { return RecipientList.Names(3); } set { RecipientList.SetNames(3, value); } }

        /// <summary>A named (user) property's value by name; null when the item lacks it.</summary>
        internal object GetNamed(string name)
        {
            int id = S.GetNamedID(name, false);
            return id == 0 ? null : Get(id);
        }

        internal void SetNamed(string name, object value)
        {
            Set(S.GetNamedID(name, true), value);
        }

        /// <summary>Raises Write, then files a new item in its folder (ItemAdd) or commits a saved one (ItemChange).</summary>
        public void Save()
        {
            bool cancel = false;
            if (_write != null)
            {
                _write(ref cancel);
            }
            if (cancel)
            {
                return;
            }
            FolderImpl added = null;
            lock (S.Sync)
            {
                Props[PR_LAST_MODIFICATION_TIME] = DateTime.Now;
                _saved = true;
                if (Folder == null)
                {
                    added = Folder = Target;
                    _entryID = S.NewEntryID("02");
                    S.ItemsByID[_entryID] = this;
                    (Associated ? Folder.Hidden : Folder.Contents).Add(this);
                }
            }
            if (Associated)
            {
                return;
            }
            if (added != null)
            {
                added.AllItems.RaiseAdd(this);
            }
            else
            {
                Folder.AllItems.RaiseChange(this);
            }
        }

        /// <summary>Moves the item to another folder, where it gets a new entry id (ItemRemove there, ItemAdd here).</summary>
        public object Move(MAPIFolder DestFldr)
        {
            FolderImpl destination = (FolderImpl)DestFldr;
            if (Folder == null)
            {
                Target = destination;
                Save();
                return this;
            }
            FolderImpl source = Folder;
            if (destination == source)
            {
                return this;
            }
            if (source.CancelItemMove(this, destination))
            {
                throw new COMException("The operation was cancelled.", unchecked((int)0x80040108));
            }
            lock (S.Sync)
            {
                if (!S.ItemsByID.Remove(_entryID))
                {
                    throw new COMException("The item has been moved or deleted.", OutlookSession.MAPI_E_NOT_FOUND);
                }
                source.Contents.Remove(this);
                _entryID = S.NewEntryID("02");
                S.ItemsByID[_entryID] = this;
                Folder = destination;
                destination.Contents.Add(this);
            }
            source.AllItems.RaiseRemove();
            destination.AllItems.RaiseAdd(this);
            return this;
        }

        /// <summary>Deletes the item: to Deleted Items, or for good when it is in Deleted Items already.</summary>
        public void Delete()
        {
            bool cancel = false;
            if (_beforeDelete != null)
            {
                _beforeDelete(this, ref cancel);
            }
            if (cancel || Folder == null)
            {
                return;
            }
            if (!Associated && !S.IsInDeletedItems(Folder))
            {
                Move(S.DefaultFolders[OlDefaultFolders.olFolderDeletedItems]);
                return;
            }
            Remove();
        }

        /// <summary>Removes the item from its folder for good (Redemption's hard delete).</summary>
        internal void Remove()
        {
            FolderImpl source = Folder;
            if (source == null)
            {
                return;
            }
            if (!Associated && source.CancelItemMove(this, null))
            {
                return;
            }
            lock (S.Sync)
            {
                if (!S.ItemsByID.Remove(_entryID))
                {
                    throw new COMException("The item has been moved or deleted.", OutlookSession.MAPI_E_NOT_FOUND);
                }
                (Associated ? source.Hidden : source.Contents).Remove(this);
                Folder = null;
            }
            if (Inspector != null)
            {
                Inspector.CloseWindow();
            }
            if (!Associated)
            {
                source.AllItems.RaiseRemove();
            }
        }

        /// <summary>A saved copy of the item in the same folder (an unsaved copy of an unsaved item).</summary>
        public object Copy()
        {
            ItemBase copy = Duplicate(Folder ?? Target);
            if (Folder != null)
            {
                copy.Save();
            }
            return copy;
        }

        /// <summary>An unsaved copy of the item that saving puts in the given folder.</summary>
        private ItemBase Duplicate(FolderImpl target)
        {
            ItemBase copy = S.CreateItem(Kind, target);
            lock (Props)
            {
                foreach (KeyValuePair<int, object> prop in Props)
                {
                    copy.Props[prop.Key] = prop.Value;
                }
            }
            copy.BodyFormat = BodyFormat;
            copy.UserProps.CopyFrom(UserProps);
            copy.RecipientList.CopyFrom(RecipientList);
            copy.AttachmentList.CopyFrom(AttachmentList);
            CopyFieldsTo(copy);
            return copy;
        }

        protected virtual void CopyFieldsTo(ItemBase copy) { }

        /// <summary>Shows the item in an inspector (its own, if open); Open handlers may cancel.</summary>
        public void Display(object Modal = null)
        {
            if (Inspector == null)
            {
                bool cancel = false;
                if (_open != null)
                {
                    _open(ref cancel);
                }
                if (cancel)
                {
                    return;
                }
                S.Inspectors.Add(this);
            }
            Inspector.Display(Modal);
        }

        /// <summary>Raises Close, saves or discards as asked, and closes the item's inspector.</summary>
        public void Close(OlInspectorClose SaveMode)
        {
            if (CloseCancelled())
            {
                return;
            }
            if (SaveMode == OlInspectorClose.olSave)
            {
                Save();
            }
            if (Inspector != null)
            {
                Inspector.CloseWindow();
            }
        }

        internal bool CloseCancelled()
        {
            bool cancel = false;
            if (_close != null)
            {
                _close(ref cancel);
            }
            return cancel;
        }

        /// <summary>
        /// Raises the item's Send and the application's ItemSend; unless cancelled, a mail is filed in Sent Items as
        /// sent by the session's user, and a copy is delivered to the Inbox when the user is a recipient. Other items
        /// (a meeting's appointment) are saved where they are.
        /// </summary>
        public void Send()
        {
            bool cancel = false;
            if (_send != null)
            {
                _send(ref cancel);
            }
            ApplicationEvents_11_ItemSendEventHandler itemSend = S.ItemSend;
            if (!cancel && itemSend != null)
            {
                itemSend(this, ref cancel);
            }
            if (cancel)
            {
                return;
            }
            if (Kind != OlItemType.olMailItem)
            {
                Save();
                return;
            }
            if (RecipientList.Count == 0)
            {
                throw new COMException("Outlook does not recognize one or more names.", unchecked((int)0x80004005));
            }
            if (Inspector != null)
            {
                Inspector.CloseWindow();
            }
            lock (Props)
            {
                Props[PR_MESSAGE_FLAGS] = Flags & ~MSGFLAG_UNSENT;
                Props[PR_CLIENT_SUBMIT_TIME] = DateTime.Now;
                Props[PR_SENDER_NAME] = S.CurrentUser.Name;
                Props[PR_SENDER_EMAIL_ADDRESS] = S.CurrentUser.Address;
            }
            Move(S.DefaultFolders[OlDefaultFolders.olFolderSentMail]);
            bool toSelf = false;
            foreach (RecipientImpl recipient in RecipientList.List)
            {
                toSelf |= S.IsCurrentUser(recipient.Address) || S.IsCurrentUser(recipient.Name);
            }
            if (toSelf)
            {
                ItemBase received = Duplicate(S.DefaultFolders[OlDefaultFolders.olFolderInbox]);
                received.UnRead = true;
                received.Save();
                ApplicationEvents_11_NewMailExEventHandler newMail = S.NewMailEx;
                if (newMail != null)
                {
                    newMail(received.EntryID);
                }
            }
        }

        /// <summary>Writes the item to a file: its HTML for olHTML, else its headers and text.</summary>
        public void SaveAs(string Path, object Type = null)
        {
            if (Type != null && Type != System.Type.Missing && (OlSaveAsType)Convert.ToInt32(Type) == OlSaveAsType.olHTML)
            {
                File.WriteAllText(Path, HTMLBody, Encoding.UTF8);
                return;
            }
            StringBuilder text = new StringBuilder();
            text.AppendLine("Subject: " + Subject);
            if (RecipientList.Count > 0)
            {
                text.AppendLine("To: " + To);
            }
            text.AppendLine().Append(Body);
            File.WriteAllText(Path, text.ToString(), Encoding.UTF8);
        }

        #region MAPI properties (MAPIOBJECT)

        OutlookSession IMapiProps.Session { get { return S; } }

        object IMapiProps.GetProp(int tag)
        {
            int id = (tag >> 16) & 0xFFFF;
            switch (id)
            {
                case PR_ENTRYID: return Hex.ToBytes(_entryID);
                case PR_PARENT_ENTRYID: return Folder != null ? Hex.ToBytes(Folder.EntryID) : null;
                case PR_STORE_ENTRYID: return Hex.ToBytes(S.Store.StoreID);
            }
            return Get(id);
        }

        void IMapiProps.SetProp(int tag, object value)
        {
            Set((tag >> 16) & 0xFFFF, value);
        }

        /// <summary>MAPI SaveChanges: commits the item as Save does.</summary>
        void IMapiProps.SaveChanges()
        {
            Save();
        }

        #endregion

        event ItemEvents_10_OpenEventHandler ItemEvents_10_Event.Open { add { _open += value; } remove { _open -= value; } }
        event ItemEvents_10_CloseEventHandler ItemEvents_10_Event.Close { add { _close += value; } remove { _close -= value; } }
        event ItemEvents_10_WriteEventHandler ItemEvents_10_Event.Write { add { _write += value; } remove { _write -= value; } }
        event ItemEvents_10_SendEventHandler ItemEvents_10_Event.Send { add { _send += value; } remove { _send -= value; } }
        event ItemEvents_10_BeforeDeleteEventHandler ItemEvents_10_Event.BeforeDelete { add { _beforeDelete += value; } remove { _beforeDelete -= value; } }
    }

    internal sealed class MailItemImpl : ItemBase, MailItem
    {
        internal MailItemImpl(OutlookSession session, FolderImpl target) : base(session, target, OlItemType.olMailItem, "IPM.Note") { }
    }

    internal sealed class AppointmentItemImpl : ItemBase, AppointmentItem
    {
        private readonly string _globalID = Guid.NewGuid().ToString("N").ToUpperInvariant();

        internal AppointmentItemImpl(OutlookSession session, FolderImpl target) : base(session, target, OlItemType.olAppointmentItem, "IPM.Appointment")
        {
            DateTime now = DateTime.Now;
            Start = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0).AddHours(1);
            End = Start.AddMinutes(30);
        }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Location { get; set; }
        public string GlobalAppointmentID { get { return "040000008200E00074C5B7101A82E008" + _globalID; } }

        protected override void CopyFieldsTo(ItemBase copy)
        {
            AppointmentItemImpl appointment = (AppointmentItemImpl)copy;
            appointment.Start = Start;
            appointment.End = End;
            appointment.Location = Location;
        }
    }

    internal sealed class TaskItemImpl : ItemBase, TaskItem
    {
        internal TaskItemImpl(OutlookSession session, FolderImpl target) : base(session, target, OlItemType.olTaskItem, "IPM.Task") { }
    }

    internal sealed class ContactItemImpl : ItemBase, ContactItem
    {
        internal ContactItemImpl(OutlookSession session, FolderImpl target) : base(session, target, OlItemType.olContactItem, "IPM.Contact") { }
    }

    internal sealed class JournalItemImpl : ItemBase, JournalItem
    {
        internal JournalItemImpl(OutlookSession session, FolderImpl target) : base(session, target, OlItemType.olJournalItem, "IPM.Activity") { }
    }

    internal sealed class NoteItemImpl : ItemBase, NoteItem
    {
        internal NoteItemImpl(OutlookSession session, FolderImpl target) : base(session, target, OlItemType.olNoteItem, "IPM.StickyNote") { }
    }

    internal sealed class PostItemImpl : ItemBase, PostItem
    {
        internal PostItemImpl(OutlookSession session, FolderImpl target) : base(session, target, OlItemType.olPostItem, "IPM.Post") { }
    }

    internal sealed class DistListItemImpl : ItemBase, DistListItem
    {
        internal DistListItemImpl(OutlookSession session, FolderImpl target) : base(session, target, OlItemType.olDistributionListItem, "IPM.DistList") { }
    }

    internal sealed class UserPropertyImpl : UserProperty
    {
        private readonly ItemBase _item;

        internal UserPropertyImpl(ItemBase item, string name, OlUserPropertyType type)
        {
            _item = item;
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }
        public OlUserPropertyType Type { get; private set; }

        /// <summary>The value, of the property's type (Outlook's default when unset); setting converts to that type.</summary>
        public object Value
        {
            get
            {
                object value = _item.GetNamed(Name);
                if (value != null)
                {
                    return value;
                }
                switch (Type)
                {
                    case OlUserPropertyType.olNumber:
                    case OlUserPropertyType.olCurrency:
                    case OlUserPropertyType.olPercent: return 0d;
                    case OlUserPropertyType.olInteger: return 0;
                    case OlUserPropertyType.olYesNo: return false;
                    case OlUserPropertyType.olDateTime: return new DateTime(4501, 1, 1);
                    default: return "";
                }
            }
            set
            {
                object converted = value;
                if (value != null && value != System.Type.Missing)
                {
                    try
                    {
                        switch (Type)
                        {
                            case OlUserPropertyType.olNumber:
                            case OlUserPropertyType.olCurrency:
                            case OlUserPropertyType.olPercent: converted = Convert.ToDouble(value); break;
                            case OlUserPropertyType.olInteger: converted = Convert.ToInt32(value); break;
                            case OlUserPropertyType.olYesNo: converted = Convert.ToBoolean(value); break;
                            case OlUserPropertyType.olDateTime: converted = Convert.ToDateTime(value); break;
                            case OlUserPropertyType.olText: converted = Convert.ToString(value); break;
                        }
                    }
                    catch (Exception e)
                    {
                        throw new COMException("Type mismatch: " + e.Message, unchecked((int)0x80020005));
                    }
                }
                _item.SetNamed(Name, converted);
            }
        }

        public void Delete()
        {
            _item.UserProps.Remove(this);
        }
    }

    internal sealed class UserPropertiesImpl : UserProperties
    {
        private readonly ItemBase _item;
        private readonly List<UserPropertyImpl> _list = new List<UserPropertyImpl>();

        internal UserPropertiesImpl(ItemBase item)
        {
            _item = item;
        }

        public int Count { get { lock (_list) { return _list.Count; } } }

        public UserProperty this[object Index]
        {
            get
            {
                string name = Index as string;
                if (name != null)
                {
                    return Find(name);
                }
                lock (_list)
                {
                    return _list[Convert.ToInt32(Index) - 1];
                }
            }
        }

        /// <summary>Defines a user property; a name the item has already throws, as in Outlook.</summary>
        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            lock (_list)
            {
                if (Find(Name) != null)
                {
                    throw new COMException("The property \"" + Name + "\" already exists.", unchecked((int)0x80020009));
                }
                UserPropertyImpl property = new UserPropertyImpl(_item, Name, Type);
                _list.Add(property);
                return property;
            }
        }

        public UserProperty Find(string Name, object Custom = null)
        {
            lock (_list)
            {
                foreach (UserPropertyImpl property in _list)
                {
                    if (string.Equals(property.Name, Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return property;
                    }
                }
                return null;
            }
        }

        public void Remove(int Index)
        {
            Remove((UserPropertyImpl)this[Index]);
        }

        internal void Remove(UserPropertyImpl property)
        {
            lock (_list)
            {
                _list.Remove(property);
            }
            _item.SetNamed(property.Name, null);
        }

        internal void CopyFrom(UserPropertiesImpl other)
        {
            lock (other._list)
            {
                foreach (UserPropertyImpl property in other._list)
                {
                    _list.Add(new UserPropertyImpl(_item, property.Name, property.Type));
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            lock (_list)
            {
                return new List<UserPropertyImpl>(_list).GetEnumerator();
            }
        }
    }

    /// <summary>An item's properties by name: its user properties, then its object-model properties.</summary>
    internal sealed class ItemPropertiesImpl : ItemProperties
    {
        private readonly ItemBase _item;

        internal ItemPropertiesImpl(ItemBase item)
        {
            _item = item;
        }

        public int Count { get { return _item.UserProps.Count; } }

        public ItemProperty this[object Index]
        {
            get
            {
                UserProperty user = _item.UserProps[Index];
                if (user != null)
                {
                    return new ItemPropertyImpl(user.Name, () => user.Value, v => user.Value = v);
                }
                PropertyInfo property = Index is string ? _item.GetType().GetProperty((string)Index, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) : null;
                if (property == null)
                {
                    return null;
                }
                return new ItemPropertyImpl(property.Name, () => property.GetValue(_item, null), v => property.SetValue(_item, v, null));
            }
        }

        public IEnumerator GetEnumerator()
        {
            List<ItemProperty> list = new List<ItemProperty>();
            foreach (UserProperty user in _item.UserProps)
            {
                list.Add(this[user.Name]);
            }
            return list.GetEnumerator();
        }
    }

    internal sealed class ItemPropertyImpl : ItemProperty
    {
        private readonly Func<object> _get;
        private readonly Action<object> _set;

        internal ItemPropertyImpl(string name, Func<object> get, Action<object> set)
        {
            Name = name;
            _get = get;
            _set = set;
        }

        public string Name { get; private set; }
        public object Value { get { return _get(); } set { _set(value); } }
    }

    internal sealed class AddressEntryImpl : AddressEntry
    {
        internal AddressEntryImpl(string name, string address)
        {
            Name = name;
            Address = address;
        }

        public string Name { get; private set; }
        public string Address { get; private set; }
        public string Type { get { return "SMTP"; } }
    }

    internal sealed class RecipientImpl : Recipient
    {
        private readonly OutlookSession S;
        internal RecipientsImpl Owner;

        internal RecipientImpl(OutlookSession session, string name, string address, int type)
        {
            S = session;
            Name = name;
            Address = address;
            Type = type;
            Resolved = address != null;
        }

        public string Name { get; private set; }
        public string Address { get; private set; }
        public int Type { get; set; }
        public bool Resolved { get; private set; }
        public AddressEntry AddressEntry { get { return Resolved ? new AddressEntryImpl(Name, Address) : null; } }

        /// <summary>Resolves an e-mail address, or the session user's name, to an SMTP address.</summary>
        public bool Resolve()
        {
            if (!Resolved)
            {
                if (S.IsCurrentUser(Name))
                {
                    Name = S.CurrentUser.Name;
                    Address = S.CurrentUser.Address;
                    Resolved = true;
                }
                else if (Regex.IsMatch(Name ?? "", @"^[^@\s<>;]+@[^@\s<>;]+$"))
                {
                    Address = Name;
                    Resolved = true;
                }
            }
            return Resolved;
        }

        public void Delete()
        {
            if (Owner != null)
            {
                Owner.Remove(this);
            }
        }
    }

    /// <summary>An item's recipients; To, CC and BCC are the names of the recipients of each type, "; "-separated.</summary>
    internal sealed class RecipientsImpl : Recipients
    {
        private readonly ItemBase _item;
        internal readonly List<RecipientImpl> List = new List<RecipientImpl>();

        internal RecipientsImpl(ItemBase item)
        {
            _item = item;
        }

        public int Count { get { lock (List) { return List.Count; } } }

        public Recipient this[object Index]
        {
            get
            {
                lock (List)
                {
                    string name = Index as string;
                    if (name == null)
                    {
                        return List[Convert.ToInt32(Index) - 1];
                    }
                    return List.Find(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
                }
            }
        }

        public Recipient Add(string Name)
        {
            RecipientImpl recipient = new RecipientImpl(_item.S, Name, null, 1) { Owner = this };
            lock (List)
            {
                List.Add(recipient);
            }
            return recipient;
        }

        public void Remove(int Index)
        {
            Remove((RecipientImpl)this[Index]);
        }

        internal void Remove(RecipientImpl recipient)
        {
            lock (List)
            {
                List.Remove(recipient);
            }
        }

        public bool ResolveAll()
        {
            bool all = true;
            foreach (RecipientImpl recipient in new List<RecipientImpl>(List))
            {
                all &= recipient.Resolve();
            }
            return all;
        }

        internal string Names(int type)
        {
            lock (List)
            {
                return string.Join("; ", List.FindAll(r => r.Type == type).ConvertAll(r => r.Name).ToArray());
            }
        }

        internal void SetNames(int type, string names)
        {
            lock (List)
            {
                List.RemoveAll(r => r.Type == type);
                foreach (string name in (names ?? "").Split(';'))
                {
                    if (name.Trim().Length > 0)
                    {
                        RecipientImpl recipient = (RecipientImpl)Add(name.Trim());
                        recipient.Type = type;
                        recipient.Resolve();
                    }
                }
            }
        }

        internal void CopyFrom(RecipientsImpl other)
        {
            lock (other.List)
            {
                foreach (RecipientImpl recipient in other.List)
                {
                    RecipientImpl copy = (RecipientImpl)Add(recipient.Name);
                    copy.Type = recipient.Type;
                    copy.Resolve();
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            lock (List)
            {
                return new List<RecipientImpl>(List).GetEnumerator();
            }
        }
    }

    /// <summary>An attached file, held in memory from the moment it is attached.</summary>
    internal sealed class AttachmentImpl : Attachment
    {
        private readonly AttachmentsImpl _owner;
        internal readonly byte[] Data;

        internal AttachmentImpl(AttachmentsImpl owner, string fileName, byte[] data)
        {
            _owner = owner;
            FileName = fileName;
            DisplayName = fileName;
            Data = data;
        }

        public int Index { get { return _owner.IndexOf(this); } }
        public string FileName { get; private set; }
        public string DisplayName { get; set; }
        public string PathName { get { return ""; } }
        public int Size { get { return Data.Length; } }

        public void SaveAsFile(string Path)
        {
            File.WriteAllBytes(Path, Data);
        }

        public void Delete()
        {
            _owner.Remove(Index);
        }
    }

    internal sealed class AttachmentsImpl : Attachments
    {
        private readonly List<AttachmentImpl> _list = new List<AttachmentImpl>();

        internal AttachmentsImpl(ItemBase item) { }

        public int Count { get { lock (_list) { return _list.Count; } } }
        public Attachment this[object Index] { get { lock (_list) { return _list[Convert.ToInt32(Index) - 1]; } } }

        /// <summary>Attaches a file (by path) or an item (saved as text) by value.</summary>
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            AttachmentImpl attachment;
            ItemBase item = Source as ItemBase;
            if (item != null)
            {
                string path = System.IO.Path.GetTempFileName();
                item.SaveAs(path);
                attachment = new AttachmentImpl(this, item.Subject + ".msg", File.ReadAllBytes(path));
                File.Delete(path);
            }
            else
            {
                string path = (string)Source;
                attachment = new AttachmentImpl(this, System.IO.Path.GetFileName(path), File.ReadAllBytes(path));
            }
            if (DisplayName is string)
            {
                attachment.DisplayName = (string)DisplayName;
            }
            lock (_list)
            {
                _list.Add(attachment);
            }
            return attachment;
        }

        public void Remove(int Index)
        {
            lock (_list)
            {
                _list.RemoveAt(Index - 1);
            }
        }

        internal int IndexOf(AttachmentImpl attachment)
        {
            lock (_list)
            {
                return _list.IndexOf(attachment) + 1;
            }
        }

        internal void CopyFrom(AttachmentsImpl other)
        {
            lock (other._list)
            {
                foreach (AttachmentImpl attachment in other._list)
                {
                    _list.Add(new AttachmentImpl(this, attachment.FileName, attachment.Data) { DisplayName = attachment.DisplayName });
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            lock (_list)
            {
                return new List<AttachmentImpl>(_list).GetEnumerator();
            }
        }
    }

    internal sealed class ActionImpl : Action
    {
        internal ActionImpl(string name)
        {
            Name = name;
            Enabled = true;
        }

        public string Name { get; private set; }
        public bool Enabled { get; set; }
    }

    /// <summary>An item's actions (Reply, Forward, ...), which can be disabled.</summary>
    internal sealed class ActionsImpl : Actions
    {
        private readonly List<ActionImpl> _list = new List<ActionImpl>();

        internal ActionsImpl(string[] names)
        {
            foreach (string name in names)
            {
                _list.Add(new ActionImpl(name));
            }
        }

        public int Count { get { return _list.Count; } }

        public Action this[object Index]
        {
            get
            {
                string name = Index as string;
                return name == null ? _list[Convert.ToInt32(Index) - 1] : _list.Find(a => a.Name == name);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }
}
