// Stand-in for Redemption's address book (RDOAddressBook, RDOAddressList(s), RDOAddressEntry/Entries): one
// in-memory book per Outlook session with a Global Address List holding the session's user and the company
// directory, the same for every program of the machine (<AppData>/Interop.Redemption/AddressBook beside the
// credential stand-in's store, a line a user: display name and e-mail address, tab-separated), and a personal
// address book (PAB). A host fills them with AddressEntries.Add(type, name, address); a "MAPIPDL" entry is a
// distribution list whose Members are added the same way. ResolveName matches a name or address exactly, or
// the one name that starts with the text; an e-mail address no list holds resolves to a one-off SMTP entry.
// ShowAddressBook has no one to pick names, so it returns the recipients it was given, resolved.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Outlook;

namespace Interop.Redemption
{
    public class RDOAddressBook
    {
        private const int MAPI_E_USER_CANCEL = unchecked((int)0x80040113), MAPI_E_AMBIGUOUS_RECIP = unchecked((int)0x80040700);
        private static readonly ConditionalWeakTable<OutlookSession, RDOAddressBook> s_books = new ConditionalWeakTable<OutlookSession, RDOAddressBook>();
        private int _nextID;

        private RDOAddressBook(OutlookSession session)
        {
            GAL = new RDOAddressList(this, "Global Address List");
            PAB = new RDOAddressList(this, "Contacts");
            GAL.AddressEntries.Add("EX", session.CurrentUser.Name, session.CurrentUser.Address);
            string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Interop.Redemption", "AddressBook");
            foreach (string line in File.Exists(directory) ? File.ReadAllLines(directory) : new string[0])
            {
                string[] fields = line.Split('\t');
                if (fields.Length == 2)
                {
                    GAL.AddressEntries.Add("EX", fields[0], fields[1]);
                }
            }
        }

        internal static RDOAddressBook Of(OutlookSession session)
        {
            return s_books.GetValue(session, s => new RDOAddressBook(s));
        }

        internal string NewEntryID()
        {
            return "00000000DCA740C8C042101AB4B908002B2FE182" + (++_nextID).ToString("X8");
        }

        public RDOAddressList GAL { get; private set; }
        public RDOAddressList PAB { get; private set; }

        /// <summary>The entry a name or address resolves to; an unresolved name fails as MAPI's does (cancelled when a dialog was asked for).</summary>
        public RDOAddressEntry ResolveName(string Name, object ShowDialog = null, object ParentWndHandle = null)
        {
            RDOAddressEntry entry = Find(Name);
            if (entry != null)
            {
                return entry;
            }
            if (ShowDialog is bool && (bool)ShowDialog)
            {
                throw new COMException("Error in AddrBook.ResolveName: MAPI_E_USER_CANCEL", MAPI_E_USER_CANCEL);
            }
            throw new COMException("Error in AddrBook.ResolveName: MAPI_E_NOT_FOUND", OutlookSession.MAPI_E_NOT_FOUND);
        }

        internal RDOAddressEntry Find(string nameOrAddress)
        {
            if (string.IsNullOrEmpty(nameOrAddress))
            {
                return null;
            }
            RDOAddressEntry entry = GAL.Match(nameOrAddress) ?? PAB.Match(nameOrAddress);
            if (entry == null && Regex.IsMatch(nameOrAddress, @"^[^@\s<>;]+@[^@\s<>;]+$"))
            {
                entry = new RDOAddressEntry(this, "SMTP", nameOrAddress, nameOrAddress);
            }
            return entry;
        }

        /// <summary>The address book dialog: nobody picks here, so it returns the given recipients, resolved.</summary>
        public RDORecipients ShowAddressBook(object Recipients = null, object Title = null, object OneAddress = null, object ForceResolution = null,
            object RecipLists = null, object ToLabel = null, object CcLabel = null, object BccLabel = null, object ParentWindow = null)
        {
            RDORecipients recipients = Recipients as RDORecipients;
            if (recipients == null)
            {
                throw new COMException("Error in AddrBook.Address: MAPI_E_USER_CANCEL", MAPI_E_USER_CANCEL);
            }
            recipients.ResolveAll();
            return recipients;
        }

        internal static COMException Ambiguous(string name)
        {
            return new COMException("Error in AddrBook.ResolveName: MAPI_E_AMBIGUOUS_RECIP (" + name + ")", MAPI_E_AMBIGUOUS_RECIP);
        }
    }

    public class RDOAddressList
    {
        internal RDOAddressList(RDOAddressBook book, string name)
        {
            Name = name;
            AddressEntries = new RDOAddressEntries(book);
        }

        public string Name { get; private set; }
        public RDOAddressEntries AddressEntries { get; private set; }

        /// <summary>The list's child lists: the stand-in's lists have none.</summary>
        public RDOAddressLists AddressLists { get { return new RDOAddressLists(new List<RDOAddressList>()); } }

        /// <summary>The entry of this list a name or address resolves to, or null.</summary>
        public RDOAddressEntry ResolveName(string Name)
        {
            return Match(Name);
        }

        internal RDOAddressEntry Match(string text)
        {
            RDOAddressEntry prefixMatch = null;
            int prefixMatches = 0;
            foreach (RDOAddressEntry entry in AddressEntries)
            {
                if (string.Equals(entry.Name, text, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(entry.Address, text, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(entry.SMTPAddress, text, StringComparison.OrdinalIgnoreCase))
                {
                    return entry;
                }
                if (entry.Name != null && entry.Name.StartsWith(text, StringComparison.OrdinalIgnoreCase))
                {
                    prefixMatch = entry;
                    prefixMatches++;
                }
            }
            if (prefixMatches > 1)
            {
                throw RDOAddressBook.Ambiguous(text);
            }
            return prefixMatch;
        }
    }

    public class RDOAddressLists : IEnumerable
    {
        private readonly List<RDOAddressList> _lists;

        internal RDOAddressLists(List<RDOAddressList> lists)
        {
            _lists = lists;
        }

        public IEnumerator GetEnumerator()
        {
            return _lists.GetEnumerator();
        }
    }

    public class RDOAddressEntries : IEnumerable
    {
        private readonly RDOAddressBook _book;
        private readonly List<RDOAddressEntry> _list = new List<RDOAddressEntry>();

        internal RDOAddressEntries(RDOAddressBook book)
        {
            _book = book;
        }

        public int Count { get { lock (_list) { return _list.Count; } } }

        /// <summary>Adds an entry: Type "EX" (Exchange user), "SMTP" or "MAPIPDL" (distribution list).</summary>
        public RDOAddressEntry Add(string Type, object Name = null, object Address = null)
        {
            RDOAddressEntry entry = new RDOAddressEntry(_book, Type, Name as string, Address as string);
            lock (_list)
            {
                _list.Add(entry);
            }
            return entry;
        }

        public IEnumerator GetEnumerator()
        {
            lock (_list)
            {
                return new List<RDOAddressEntry>(_list).GetEnumerator();
            }
        }
    }

    public class RDOAddressEntry
    {
        private const int PR_DISPLAY_NAME = 0x3001, PR_EMAIL_ADDRESS = 0x3003, PR_TITLE = 0x3A17, PR_SMTP_ADDRESS = 0x39FE;

        internal RDOAddressEntry(RDOAddressBook book, string type, string name, string address)
        {
            EntryID = book.NewEntryID();
            Type = type;
            Name = name ?? address;
            Address = address;
            SMTPAddress = address != null && address.Contains("@") ? address : "";
            if (type == "MAPIPDL")
            {
                Members = new RDOAddressEntries(book);
            }
        }

        public string EntryID { get; private set; }
        public string Type { get; private set; }
        public string Name { get; set; }
        public string Address { get; private set; }
        public string SMTPAddress { get; private set; }
        public string JobTitle { get; set; }

        /// <summary>Outlook's display type: 5 (olPrivateDistList) for a distribution list, else 0 (olUser).</summary>
        public int DisplayType { get { return Members != null ? 5 : 0; } }

        /// <summary>The members of a distribution list; null for other entries.</summary>
        public RDOAddressEntries Members { get; private set; }

        /// <summary>The entry's MAPI properties by tag: display name, e-mail address, job title, SMTP address.</summary>
        public RDOAddressEntryFields Fields { get { return new RDOAddressEntryFields(this); } }

        internal object GetField(int tag)
        {
            switch ((tag >> 16) & 0xFFFF)
            {
                case PR_DISPLAY_NAME: return Name;
                case PR_EMAIL_ADDRESS: return Address;
                case PR_TITLE: return JobTitle;
                case PR_SMTP_ADDRESS: return SMTPAddress;
            }
            return null;
        }
    }

    public class RDOAddressEntryFields
    {
        private readonly RDOAddressEntry _entry;

        internal RDOAddressEntryFields(RDOAddressEntry entry)
        {
            _entry = entry;
        }

        public object this[object PropTag] { get { return _entry.GetField(Convert.ToInt32(PropTag)); } }
    }
}
