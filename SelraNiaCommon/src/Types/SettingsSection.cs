using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;

namespace SelraNia.Common.Types {
    /// <summary>
    /// Represents a single section in the application settings.
    /// </summary>
    public class SettingsSection : IDictionary {
        private SettingsCollection parent;
        private string name;
        private StringDictionary dictionary = new StringDictionary();

        /// <summary>
        /// No-arg constructor.
        /// </summary>
        public SettingsSection() { }

        /// <summary>
        /// Constructs a new settings section that belongs to the specified collection
        /// </summary>
        /// <param name="parent">The settings collection of this section</param>
        internal SettingsSection(SettingsCollection parent) {
            this.parent = parent;
        }

        /// <summary>
        /// Constructs a new settings section that belongs to the specified collection, and is initialized with a single xml node.
        /// </summary>
        /// <param name="parent">The settings collection of this section</param>
        internal SettingsSection(SettingsCollection parent, XmlNode node) {
            foreach (XmlNode settingNode in node.ChildNodes) {
                string key = settingNode.Attributes["Name"].Value;
                string value = settingNode.InnerText.Trim();
                this[key] = value;
            }
        }

        /// <summary>
        /// Returns the name of this section.
        /// </summary>
        public string Name { get { return this.name; } }

        /// <summary>
        /// Allows changing the name of this settings section.
        /// </summary>
        internal void setName(string name) {
            this.name = name;
        }

        private void invalidateParent() {
            // Invalidate parent collection so when it returns the document, it will be updated with changes made here
            if (parent != null)
                parent.invalidateXml();
        }

        /// <summary>
        /// Returns the collection that this setting section belongs to.
        /// </summary>
        public SettingsCollection Parent { get { return parent; } }

        /// <summary>
        /// Allows changing the parent settings collection.
        /// </summary>
        internal void setParent(SettingsCollection parent) {
            this.parent = parent;
        }

        #region Typed accessor methods

        public string this[string key, string defValue] {
            get {
                string value = dictionary[key];
                return (value == null) ? defValue : value;
            }
        }
        public string this[string key] {
            get {
                return dictionary[key];
            }
            set {
                // Assigning null removes the key, so a stored value is never null.
                if (value == null) Remove(key);
                else {
                    // The parent is invalidated before the write, so its cached XML cannot stay in
                    // use after the change.
                    invalidateParent();
                    dictionary[key] = value;
                }
            }
        }

        public static readonly DateTime NULL_DATE = new DateTime(0);

        public long AsLong(string key) {
            return AsLong(key, 0);
        }
        public long AsLong(string key, long defValue) {
            string value = this[key];
            // Both a missing key and an empty string give the default. Any other text that is not
            // a number throws from Int64.Parse.
            return (value == null || value == String.Empty) ? defValue : Int64.Parse(value);
        }

        public float AsFloat(string key) {
            return AsFloat(key, 0f);
        }
        public float AsFloat(string key, float defValue) {
            string value = this[key];
            return (value == null || value == String.Empty) ? defValue : float.Parse(value);
        }

        public int AsInt(string key) {
            return AsInt(key, 0);
        }
        public int AsInt(string key, int defValue) {
            string value = this[key];
            // Unlike AsLong, an empty string is not treated as missing here; it reaches
            // Int32.Parse and throws.
            return (value == null) ? defValue : Int32.Parse(value);
        }

        public bool AsBool(string key) {
            return AsBool(key, false);
        }
        public bool AsBool(string key, bool defValue) {
            string value = this[key];
            // The check is case-insensitive, so "True" and "TRUE" give true. Any other stored
            // text, such as "1" or "yes", gives false rather than the default.
            return (value == null) ? defValue : (value.ToLower() == "true");
        }

        public string AsString(string key) {
            return AsString(key, null);
        }
        public string AsString(string key, string defValue) {
            string value = this[key];
            return (value == null) ? defValue : value;
        }

        public DateTime AsDate(string key) {
            return AsDate(key, NULL_DATE);
        }
        public DateTime AsDate(string key, DateTime defValue) {
            string value = this[key];
            // DateTime.Parse uses the current culture, so the same stored text can parse
            // differently on servers with different regional settings.
            return (value == null) ? defValue : DateTime.Parse(value);
        }

        /// <summary>
        /// Null removes the key; any other value is stored as its ToString() text, which the As*
        /// methods must be able to parse back.
        /// </summary>
        public void Set(string key, object value) {
            if (value == null)
                Remove(key);
            else
                this[key] = value.ToString();
        }

        public void Remove(string key) {
            invalidateParent();
            dictionary.Remove(key);
        }

        public bool ContainsKey(string key) {
            return dictionary.ContainsKey(key);
        }

        public bool ContainsValue(string value) {
            return dictionary.ContainsValue(value);
        }
        #endregion

        #region Xml building
        /// <summary>
        /// Writes one Setting element per key, with a Name attribute, in the same shape the XmlNode
        /// constructor reads.
        /// </summary>
        internal void buildXml(XmlNode sectionNode) {
            // Visit all settings in the dictionary
            foreach (string key in Keys) {
                XmlDocument doc = sectionNode.OwnerDocument;

                // Xml: create <Setting> node
                XmlElement settingNode = doc.CreateElement("Setting");

                // Xml: create the 'Name' attribute
                XmlAttribute nameAttribute = doc.CreateAttribute("Name");
                nameAttribute.AppendChild(doc.CreateTextNode(key));

                // Xml: create the value for the 'Setting' element
                XmlNode settingValueNode = doc.CreateTextNode(this[key]);
                settingNode.AppendChild(settingValueNode);

                // Xml: append the attribute and element to their parents
                settingNode.Attributes.Append(nameAttribute);

                // Xml: finally append the setting to the section node
                sectionNode.AppendChild(settingNode);
            }
        }
        #endregion

        #region Dictionary implementation

        public bool IsReadOnly { get { return false; } }

        public IDictionaryEnumerator GetEnumerator() {
            return (IDictionaryEnumerator)dictionary.GetEnumerator();
        }

        #region Keyed element access
        /// <summary>
        /// The casts throw InvalidCastException for keys or values that are not strings. A null
        /// value is stored here without being removed, unlike the string indexer.
        /// </summary>
        public object this[object key] {
            get { return dictionary[(string)key]; }
            set {
                this.invalidateParent();
                dictionary[(string)key] = (string)value;
            }
        }
        void IDictionary.Remove(object key) {
            Remove((string)key);
        }
        bool IDictionary.Contains(object key) {
            return dictionary.ContainsKey((string)key);
        }
        #endregion

        public void Clear() {
            invalidateParent();
            dictionary.Clear();
        }

        public ICollection Values { get { return dictionary.Values; } }
        public void Add(object key, object value) {
            invalidateParent();
            // Throws if the key already exists, unlike the indexer, which overwrites.
            dictionary.Add((string)key, (string)value);
        }
        public ICollection Keys { get { return dictionary.Keys; } }
        #endregion

        #region Collection implementation

        public bool IsFixedSize { get { return false; } }

        public bool IsSynchronized { get { return false; } }
        public int Count { get { return dictionary.Count; } }
        public void CopyTo(Array array, int index) {
            dictionary.CopyTo(array, index);
        }
        public object SyncRoot { get { return dictionary.SyncRoot; } }

        IEnumerator IEnumerable.GetEnumerator() {
            return ((IEnumerable)dictionary).GetEnumerator();
        }
        #endregion
    }
}
