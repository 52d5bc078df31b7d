// Stand-in for Redemption's RDOFolder, RDOItems, RDOMail, RDORecipient(s), MessageItem and SafeMailItem: views
// over the Outlook stand-in's folders and items (the same objects Outlook's object model shows), with MAPI
// access by property tag or DASL name (Fields) and folders' hidden (associated) items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace Interop.Redemption
{
    /// <summary>A MAPI object's properties by tag (an int, or a hex string "0x0037001F") or by DASL name.</summary>
    public class RDOFields
    {
        private const string NamedPrefix = "http://schemas.microsoft.com/mapi/string/";
        private const string TagPrefix = "http://schemas.microsoft.com/mapi/proptag/";
        private readonly IMapiProps _props;

        internal RDOFields(IMapiProps props)
        {
            _props = props;
        }

        public object this[object PropTag]
        {
            get
            {
                string named = NamedName(PropTag);
                if (named == null)
                {
                    return _props.GetProp(Tag(PropTag));
                }
                int id = _props.Session.GetNamedID(named, false);
                return id == 0 ? null : _props.GetProp(id << 16);
            }
            set
            {
                string named = NamedName(PropTag);
                _props.SetProp(named == null ? Tag(PropTag) : _props.Session.GetNamedID(named, true) << 16, value);
            }
        }

        /// <summary>The name in ".../mapi/string/{guid}/Name[/type]", or null for a property tag.</summary>
        private static string NamedName(object propTag)
        {
            string name = propTag as string;
            if (name == null || !name.StartsWith(NamedPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return name.Substring(NamedPrefix.Length).Split('/')[1];
        }

        private static int Tag(object propTag)
        {
            string text = propTag as string;
            if (text == null)
            {
                return Convert.ToInt32(propTag);
            }
            if (text.StartsWith(TagPrefix, StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(TagPrefix.Length);
            }
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(2);
            }
            return int.Parse(text, NumberStyles.HexNumber);
        }
    }

    public class RDOFolder
    {
        internal readonly FolderImpl Folder;

        internal RDOFolder(FolderImpl folder)
        {
            Folder = folder;
        }

        public string Name { get { return Folder.Name; } }
        public string EntryID { get { return Folder.EntryID; } }
        public string StoreID { get { return Folder.StoreID; } }
        public RDOItems Items { get { return new RDOItems(Folder, false); } }

        /// <summary>The folder's associated contents: hidden messages that Outlook's Items does not show.</summary>
        public RDOItems HiddenItems { get { return new RDOItems(Folder, true); } }

        /// <summary>Deletes the folder for good (MAPI's DeleteFolder does not use Deleted Items).</summary>
        public void Delete()
        {
            Folder.Remove();
        }
    }

    /// <summary>A folder's messages (or its hidden messages), 1-based, by index or subject.</summary>
    public class RDOItems
    {
        private readonly FolderImpl _folder;
        private readonly bool _hidden;

        internal RDOItems(FolderImpl folder, bool hidden)
        {
            _folder = folder;
            _hidden = hidden;
        }

        private List<ItemBase> List
        {
            get
            {
                lock (_folder.S.Sync)
                {
                    return new List<ItemBase>(_hidden ? _folder.Hidden : _folder.Contents);
                }
            }
        }

        /// <summary>A message by 1-based index, or the first with the given subject (null when none has it).</summary>
        public RDOMail this[object Index]
        {
            get
            {
                List<ItemBase> list = List;
                string subject = Index as string;
                if (subject == null)
                {
                    return new RDOMail(list[Convert.ToInt32(Index) - 1]);
                }
                ItemBase item = list.Find(i => i.Subject == subject);
                return item != null ? new RDOMail(item) : null;
            }
        }

        /// <summary>A new unsaved message of a message class ("IPM.Note") or Outlook item type (0 = message); Save files it.</summary>
        public RDOMail Add(object Type = null)
        {
            OlItemType kind = _folder.ItemType;
            string messageClass = Type as string;
            if (messageClass != null)
            {
                kind = messageClass.StartsWith("IPM.Appointment", StringComparison.OrdinalIgnoreCase) ? OlItemType.olAppointmentItem
                    : messageClass.StartsWith("IPM.Task", StringComparison.OrdinalIgnoreCase) ? OlItemType.olTaskItem : OlItemType.olMailItem;
            }
            else if (Type != null && Type != System.Type.Missing)
            {
                kind = (OlItemType)Convert.ToInt32(Type);
            }
            ItemBase item = _folder.S.CreateItem(kind, _folder);
            item.Associated = _hidden;
            if (messageClass != null)
            {
                item.MessageClass = messageClass;
            }
            return new RDOMail(item);
        }
    }

    public class RDOMail
    {
        internal readonly ItemBase Item;

        internal RDOMail(ItemBase item)
        {
            Item = item;
        }

        public string EntryID { get { return Item.EntryID; } }
        public string Subject { get { return Item.Subject; } set { Item.Subject = value; } }
        public RDOFields Fields { get { return new RDOFields(Item); } }
        public RDORecipients Recipients { get { return new RDORecipients(Item); } }

        public void Save()
        {
            Item.Save();
        }

        /// <summary>Deletes the message for good (dfSoftDelete, the default), or to Deleted Items with flag 1 (dfMoveToDeletedItems).</summary>
        public void Delete(object DeleteFlags = null)
        {
            if (DeleteFlags != null && DeleteFlags != System.Type.Missing && Convert.ToInt32(DeleteFlags) == 1)
            {
                Item.Delete();
                return;
            }
            Item.Remove();
        }

        public void SaveAs(string Path, object Type = null)
        {
            Item.SaveAs(Path, Type);
        }
    }

    /// <summary>A message's recipients, resolved against the session's address book.</summary>
    public class RDORecipients : IEnumerable
    {
        private readonly ItemBase _item;

        internal RDORecipients(ItemBase item)
        {
            _item = item;
        }

        /// <summary>Adds a recipient by name and/or address; Type is a recipient type (1 To, 2 CC, 3 BCC).</summary>
        public RDORecipient AddEx(object Name, object Address = null, object AddressType = null, object Type = null)
        {
            Recipient recipient = _item.Recipients.Add((Name as string) ?? (Address as string));
            if (Type != null && Type != System.Type.Missing)
            {
                recipient.Type = Convert.ToInt32(Type);
            }
            return new RDORecipient(_item, recipient);
        }

        /// <summary>Resolves every recipient; false when some name is in no address list and is no e-mail address.</summary>
        public bool ResolveAll(object ShowDialog = null, object ParentWndHandle = null)
        {
            bool all = true;
            foreach (RDORecipient recipient in this)
            {
                all &= recipient.AddressEntry != null;
            }
            return all;
        }

        public IEnumerator GetEnumerator()
        {
            List<RDORecipient> list = new List<RDORecipient>();
            foreach (Recipient recipient in _item.Recipients)
            {
                list.Add(new RDORecipient(_item, recipient));
            }
            return list.GetEnumerator();
        }
    }

    public class RDORecipient
    {
        private readonly ItemBase _item;
        private readonly Recipient _recipient;

        internal RDORecipient(ItemBase item, Recipient recipient)
        {
            _item = item;
            _recipient = recipient;
        }

        public int Type { get { return _recipient.Type; } set { _recipient.Type = value; } }

        /// <summary>The address-book entry the recipient resolves to, or null when it does not resolve.</summary>
        public RDOAddressEntry AddressEntry
        {
            get
            {
                try
                {
                    return RDOAddressBook.Of(_item.S).Find(_recipient.Address ?? _recipient.Name);
                }
                catch (COMException)
                {
                    return null;
                }
            }
        }
    }

    /// <summary>A message opened through MAPIUtils.GetItemFromID.</summary>
    public class MessageItem
    {
        private readonly ItemBase _item;

        internal MessageItem(ItemBase item)
        {
            _item = item;
        }

        public void SaveAs(string Path, object Type = null)
        {
            _item.SaveAs(Path, Type);
        }
    }

    public interface SafeMailItem
    {
        object Item { get; set; }
        string Body { get; }
        string HTMLBody { get; }
    }

    /// <summary>Reads an Outlook item's body without Outlook's security prompt (there is none here).</summary>
    public class SafeMailItemClass : SafeMailItem
    {
        private ItemBase _item;

        public object Item
        {
            get { return _item; }
            set { _item = (ItemBase)value; }
        }

        public string Body { get { return _item.Body; } }
        public string HTMLBody { get { return _item.HTMLBody; } }
    }
}
