// Stand-in for Outlook's Items collection and its Find/Restrict filters. Items is a folder's live contents
// (1-based); Restrict gives a snapshot of the matching items. Filters take Outlook's two syntaxes:
// Jet ("[Subject] = 'x' AND [ID] = 5") and DASL ("@SQL=\"http://schemas.microsoft.com/mapi/string/{guid}/ID\" = 5",
// IS NULL, LIKE with %, NOT, AND, OR, parentheses). A [name] or mapi/string name that is no item property is a user
// (named) property; mapi/proptag/0x... is a MAPI property tag; urn:schemas:httpmail:read/displayto are the read state and To.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>What MAPIOBJECT hands to Redemption: an object's MAPI properties by tag.</summary>
    internal interface IMapiProps
    {
        OutlookSession Session { get; }
        object GetProp(int tag);
        void SetProp(int tag, object value);
        void SaveChanges();
    }

    internal sealed class ItemsImpl : Items
    {
        internal readonly FolderImpl Folder;
        private readonly List<ItemBase> _snapshot;
        private Filter _findFilter;
        private int _findPosition;

        internal ItemsImpl(FolderImpl folder, List<ItemBase> snapshot)
        {
            Folder = folder;
            _snapshot = snapshot;
        }

        public event ItemsEvents_ItemAddEventHandler ItemAdd;
        public event ItemsEvents_ItemChangeEventHandler ItemChange;
        public event ItemsEvents_ItemRemoveEventHandler ItemRemove;

        private List<ItemBase> List
        {
            get
            {
                if (_snapshot != null)
                {
                    return _snapshot;
                }
                lock (Folder.S.Sync)
                {
                    return new List<ItemBase>(Folder.Contents);
                }
            }
        }

        public object Parent { get { return Folder; } }
        public int Count { get { return List.Count; } }

        /// <summary>An item by 1-based index, or by subject; an unknown one throws, as in Outlook.</summary>
        public object this[object Index]
        {
            get
            {
                List<ItemBase> list = List;
                string subject = Index as string;
                if (subject == null)
                {
                    int i = Convert.ToInt32(Index);
                    if (i >= 1 && i <= list.Count)
                    {
                        return list[i - 1];
                    }
                }
                else
                {
                    foreach (ItemBase item in list)
                    {
                        if (item.Subject == subject)
                        {
                            return item;
                        }
                    }
                }
                throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
            }
        }

        /// <summary>A new unsaved item of the given kind (the folder's kind if none); Save puts it in this folder.</summary>
        public object Add(object Type = null)
        {
            OlItemType type = Folder.ItemType;
            if (Type is string)
            {
                type = ((string)Type).StartsWith("IPM.Appointment", StringComparison.OrdinalIgnoreCase) ? OlItemType.olAppointmentItem
                    : ((string)Type).StartsWith("IPM.Task", StringComparison.OrdinalIgnoreCase) ? OlItemType.olTaskItem : OlItemType.olMailItem;
            }
            else if (Type != null && Type != System.Type.Missing)
            {
                type = (OlItemType)Convert.ToInt32(Type);
            }
            return Folder.S.CreateItem(type, Folder);
        }

        /// <summary>The first item matching the filter, or null.</summary>
        public object Find(string Filter)
        {
            _findFilter = new Filter(Filter);
            _findPosition = 0;
            List<ItemBase> list = List;
            for (; _findPosition < list.Count; _findPosition++)
            {
                if (_findFilter.Matches(list[_findPosition]))
                {
                    return list[_findPosition++];
                }
            }
            return null;
        }

        public Items Restrict(string Filter)
        {
            Filter filter = new Filter(Filter);
            List<ItemBase> matches = new List<ItemBase>();
            foreach (ItemBase item in List)
            {
                if (filter.Matches(item))
                {
                    matches.Add(item);
                }
            }
            return new ItemsImpl(Folder, matches);
        }

        /// <summary>Deletes the item at a 1-based index.</summary>
        public void Remove(int Index)
        {
            ((ItemBase)this[Index]).Delete();
        }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }

        internal void RaiseAdd(ItemBase item)
        {
            ItemsEvents_ItemAddEventHandler handler = ItemAdd;
            if (handler != null)
            {
                handler(item);
            }
        }

        internal void RaiseChange(ItemBase item)
        {
            ItemsEvents_ItemChangeEventHandler handler = ItemChange;
            if (handler != null)
            {
                handler(item);
            }
        }

        internal void RaiseRemove()
        {
            ItemsEvents_ItemRemoveEventHandler handler = ItemRemove;
            if (handler != null)
            {
                handler();
            }
        }
    }

    /// <summary>A parsed Find/Restrict filter (Jet or DASL), evaluated against items.</summary>
    internal sealed class Filter
    {
        private const string NamedPrefix = "http://schemas.microsoft.com/mapi/string/";
        private const string TagPrefix = "http://schemas.microsoft.com/mapi/proptag/0x";

        private readonly List<string> _tokens = new List<string>();
        private int _pos;
        private ItemBase _item;
        private readonly string _text;

        internal Filter(string text)
        {
            _text = text ?? "";
            string s = _text.Trim();
            if (s.StartsWith("@SQL=", StringComparison.OrdinalIgnoreCase))
            {
                s = s.Substring(5);
            }
            for (int i = 0; i < s.Length; )
            {
                char c = s[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '\'' || c == '"' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    StringBuilder sb = new StringBuilder().Append(c);
                    for (i++; i < s.Length; i++)
                    {
                        if (s[i] == close && close != ']' && i + 1 < s.Length && s[i + 1] == close)
                        {
                            sb.Append(close);
                            i++;
                        }
                        else if (s[i] == close)
                        {
                            break;
                        }
                        else
                        {
                            sb.Append(s[i]);
                        }
                    }
                    i++;
                    _tokens.Add(sb.ToString());
                }
                else if (c == '(' || c == ')')
                {
                    _tokens.Add(c.ToString());
                    i++;
                }
                else if (c == '=' || c == '<' || c == '>')
                {
                    int start = i++;
                    while (i < s.Length && (s[i] == '=' || s[i] == '>'))
                    {
                        i++;
                    }
                    _tokens.Add(s.Substring(start, i - start));
                }
                else
                {
                    int start = i;
                    while (i < s.Length && !char.IsWhiteSpace(s[i]) && "()=<>'\"[".IndexOf(s[i]) < 0)
                    {
                        i++;
                    }
                    _tokens.Add(s.Substring(start, i - start));
                }
            }
        }

        internal bool Matches(ItemBase item)
        {
            _item = item;
            _pos = 0;
            bool result = Or();
            if (_pos != _tokens.Count)
            {
                throw Invalid();
            }
            return result;
        }

        private COMException Invalid()
        {
            return new COMException("Cannot parse condition. Error at \"" + _text + "\".", unchecked((int)0x80020009));
        }

        private string Peek { get { return _pos < _tokens.Count ? _tokens[_pos] : null; } }

        private bool IsWord(string word)
        {
            return string.Equals(Peek, word, StringComparison.OrdinalIgnoreCase);
        }

        private bool Or()
        {
            bool result = And();
            while (IsWord("OR"))
            {
                _pos++;
                result = And() | result;
            }
            return result;
        }

        private bool And()
        {
            bool result = Not();
            while (IsWord("AND"))
            {
                _pos++;
                result = Not() & result;
            }
            return result;
        }

        private bool Not()
        {
            if (IsWord("NOT"))
            {
                _pos++;
                return !Not();
            }
            if (Peek == "(")
            {
                _pos++;
                bool result = Or();
                if (Peek != ")")
                {
                    throw Invalid();
                }
                _pos++;
                return result;
            }
            return Condition();
        }

        private bool Condition()
        {
            object left = Property(Next());
            if (IsWord("IS"))
            {
                _pos++;
                bool negate = IsWord("NOT");
                if (negate)
                {
                    _pos++;
                }
                if (!IsWord("NULL"))
                {
                    throw Invalid();
                }
                _pos++;
                return (left == null) != negate;
            }
            string op = Next();
            string literal = Next();
            object right = literal.StartsWith("'") || literal.StartsWith("\"") ? literal.Substring(1) : literal;
            if (string.Equals(op, "LIKE", StringComparison.OrdinalIgnoreCase))
            {
                return left != null && Regex.IsMatch(Convert.ToString(left, CultureInfo.InvariantCulture),
                    "^" + Regex.Escape((string)right).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            if (left == null)
            {
                return op == "<>" && !string.IsNullOrEmpty((string)right);
            }
            int comparison = Compare(left, (string)right);
            switch (op)
            {
                case "=": return comparison == 0;
                case "<>": return comparison != 0;
                case "<": return comparison < 0;
                case ">": return comparison > 0;
                case "<=": return comparison <= 0;
                case ">=": return comparison >= 0;
            }
            throw Invalid();
        }

        private string Next()
        {
            if (_pos >= _tokens.Count)
            {
                throw Invalid();
            }
            return _tokens[_pos++];
        }

        private static int Compare(object left, string right)
        {
            if (left is DateTime)
            {
                DateTime date;
                if (DateTime.TryParse(right, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
                {
                    return ((DateTime)left).CompareTo(date);
                }
            }
            else if (left is bool)
            {
                bool flag = right == "1" || string.Equals(right, "true", StringComparison.OrdinalIgnoreCase);
                return ((bool)left).CompareTo(flag);
            }
            double a, b;
            if (!(left is string) && double.TryParse(Convert.ToString(left, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                && double.TryParse(right, NumberStyles.Float, CultureInfo.InvariantCulture, out b))
            {
                return a.CompareTo(b);
            }
            return string.Compare(Convert.ToString(left, CultureInfo.InvariantCulture), right, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The value a property token names on the current item; null when the item lacks it.</summary>
        private object Property(string token)
        {
            string name;
            if (token.StartsWith("["))
            {
                name = token.Substring(1);
            }
            else if (token.StartsWith("\""))
            {
                name = token.Substring(1);
                if (name.StartsWith(TagPrefix, StringComparison.OrdinalIgnoreCase))
                {
                    return ((IMapiProps)_item).GetProp(int.Parse(name.Substring(TagPrefix.Length), NumberStyles.HexNumber));
                }
                if (name.Equals("urn:schemas:httpmail:read", StringComparison.OrdinalIgnoreCase))
                {
                    return !_item.UnRead;
                }
                if (name.Equals("urn:schemas:httpmail:displayto", StringComparison.OrdinalIgnoreCase))
                {
                    return _item.To;
                }
                if (!name.StartsWith(NamedPrefix, StringComparison.OrdinalIgnoreCase))
                {
                    throw Invalid();
                }
                // ".../string/{guid}/Name" or ".../string/{guid}/Name/0x00000005" (typed).
                string[] parts = name.Substring(NamedPrefix.Length).Split('/');
                return _item.GetNamed(parts[1]);
            }
            else
            {
                throw Invalid();
            }
            PropertyInfo property = _item.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property != null && property.GetIndexParameters().Length == 0)
            {
                object value = property.GetValue(_item, null);
                return value is Enum ? (object)Convert.ToInt32(value) : value;
            }
            return _item.GetNamed(name);
        }
    }
}
