// Stand-in for Redemption's MAPIUtils (MAPIUtilsClass) and MAPITable (MAPITableClass): MAPI property access
// on the MAPIOBJECT of the Outlook stand-in's items and folders. Named properties are mapped to property ids
// per session (GetIDsFromNames), so a value set by name is the user property of that name that Outlook's
// filters and UserProperties see. Binary properties (entry ids) come back as byte arrays.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace Interop.Redemption
{
    public interface MAPIUtils
    {
        object MAPIOBJECT { get; set; }
        int GetIDsFromNames(object MAPIProp, string GUID, string ID, bool bCreate);
        object HrGetOneProp(object MAPIProp, int PropTag);
        void HrSetOneProp(object MAPIProp, int PropTag, object Value, bool bSave);
        string HrArrayToString(object InputArray);
        MessageItem GetItemFromID(string EntryID, object StoreID = null);
        void Cleanup();
    }

    public class MAPIUtilsClass : MAPIUtils
    {
        private OutlookSession _session;

        /// <summary>The MAPI session used by GetItemFromID: Outlook's NameSpace.MAPIOBJECT.</summary>
        public object MAPIOBJECT
        {
            get { return _session; }
            set { _session = value is IMapiProps ? ((IMapiProps)value).Session : (OutlookSession)value; }
        }

        /// <summary>The property tag (id in the high word, no type) of a named property.</summary>
        public int GetIDsFromNames(object MAPIProp, string GUID, string ID, bool bCreate)
        {
            return Props(MAPIProp).Session.GetNamedID(ID, bCreate) << 16;
        }

        /// <summary>A property's value, or null when the object lacks it.</summary>
        public object HrGetOneProp(object MAPIProp, int PropTag)
        {
            return Props(MAPIProp).GetProp(PropTag);
        }

        /// <summary>Sets a property (a null or missing value deletes it) and, when bSave is true, saves the object.</summary>
        public void HrSetOneProp(object MAPIProp, int PropTag, object Value, bool bSave)
        {
            IMapiProps props = Props(MAPIProp);
            props.SetProp(PropTag, Value);
            if (bSave)
            {
                props.SaveChanges();
            }
        }

        /// <summary>A binary value (an entry id) as MAPI's hex string.</summary>
        public string HrArrayToString(object InputArray)
        {
            byte[] bytes = InputArray as byte[];
            if (bytes == null)
            {
                throw new COMException("The value is not a binary array.", unchecked((int)0x80070057));
            }
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        public MessageItem GetItemFromID(string EntryID, object StoreID = null)
        {
            OutlookSession session = _session ?? OutlookSession.Running;
            if (session == null)
            {
                throw new COMException("MAPIUtils is not logged on (set MAPIOBJECT).", unchecked((int)0x80040111));
            }
            return new MessageItem(session.FindItem(EntryID));
        }

        public void Cleanup()
        {
            _session = null;
        }

        private static IMapiProps Props(object mapiProp)
        {
            IMapiProps props = mapiProp as IMapiProps;
            if (props == null)
            {
                throw new COMException("The object is not a MAPI object (IMAPIProp).", unchecked((int)0x80070057));
            }
            return props;
        }
    }

    public interface MAPITable
    {
        object Item { get; set; }
        object Columns { get; set; }
        int RowCount { get; }
        void GoToFirst();
        object GetRows(int Count);
    }

    /// <summary>A table over a folder's items (an Items collection, restricted or not): one row of column values per item.</summary>
    public class MAPITableClass : MAPITable
    {
        private List<IMapiProps> _rows = new List<IMapiProps>();
        private object[] _columns = new object[0];
        private int _position;
        private object _item;

        /// <summary>The table's source: an Outlook Items collection or folder.</summary>
        public object Item
        {
            get { return _item; }
            set
            {
                Items items = value as Items ?? (value is MAPIFolder ? ((MAPIFolder)value).Items : null);
                if (items == null)
                {
                    throw new COMException("The object does not have a contents table.", unchecked((int)0x80070057));
                }
                List<IMapiProps> rows = new List<IMapiProps>();
                foreach (object item in items)
                {
                    rows.Add((IMapiProps)item);
                }
                _item = value;
                _rows = rows;
                _position = 0;
            }
        }

        /// <summary>The columns: property tags (int or uint) or named-property names.</summary>
        public object Columns
        {
            get { return _columns; }
            set
            {
                object[] columns = value as object[];
                if (columns == null)
                {
                    throw new COMException("Columns must be an array of property tags.", unchecked((int)0x80070057));
                }
                foreach (object column in columns)
                {
                    if (!(column is int || column is uint || column is string))
                    {
                        throw new COMException("Invalid property tag in Columns.", unchecked((int)0x80070057));
                    }
                }
                _columns = columns;
            }
        }

        public int RowCount { get { return _rows.Count; } }

        public void GoToFirst()
        {
            _position = 0;
        }

        /// <summary>The next rows (up to Count) as an array of rows, each an array of column values (null when missing); null at the end.</summary>
        public object GetRows(int Count)
        {
            if (_position >= _rows.Count)
            {
                return null;
            }
            List<object> batch = new List<object>();
            for (; _position < _rows.Count && batch.Count < Count; _position++)
            {
                IMapiProps row = _rows[_position];
                object[] values = new object[_columns.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    string name = _columns[i] as string;
                    int tag = name != null ? row.Session.GetNamedID(name, false) << 16
                        : _columns[i] is uint ? unchecked((int)(uint)_columns[i]) : (int)_columns[i];
                    values[i] = tag == 0 ? null : row.GetProp(tag);
                }
                batch.Add(values);
            }
            return batch.ToArray();
        }
    }
}
