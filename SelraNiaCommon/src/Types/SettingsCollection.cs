/*
 * Keeps named settings sections in a dictionary and converts them to and from XML checked against
 * a schema embedded in the assembly. Parsing turns each child of the root element into a
 * SettingsSection. Every change to the set of sections clears the cached XmlDocument, and ToXml,
 * Save and Clone rebuild it on demand. Sections are given their name and owning collection when
 * they are added, and Remove and Clear detach them again.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;

namespace SelraNia.Common.Types {
  public class SettingsCollection : IDictionary, ICollection, IEnumerable, ICloneable {
    public const string XSD_RESOURCE = "SelraNia.Common.Types.Settings.xsd";
    public const string XSD_NAMESPACE = "http://settings.example/Settings.xsd";
    /// <summary>
    /// Built once from the embedded schema by the static constructor and shared by every instance
    /// for validating input.
    /// </summary>
    private static XmlSchemaSet collection;
    static SettingsCollection() {
      using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(XSD_RESOURCE)) {
        collection = new XmlSchemaSet();
        collection.Add(XSD_NAMESPACE, new XmlTextReader(s));
        s.Close();
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Hashtable sections = new Hashtable();
    /// <summary>
    /// Cached XML form; null means it must be rebuilt from sections before output.
    /// </summary>
    private XmlDocument doc;

    public SettingsCollection() { }
    public SettingsCollection(string xml) {
      // Null or empty input gives an empty collection with no cached XML.
      if (xml == null || xml.Length == 0) {
        return;
      }

      XmlDocument xmlDoc = readXml(xml);
      foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes) {
        createSection(node);
      }

      // Assigned only after the loop because each section added through the indexer clears doc;
      // setting it earlier would lose the parsed document.
      this.doc = xmlDoc;
    }

    [DebuggerNonUserCode()]
    public bool XmlAvailable {
      get { return (this.doc != null); }
    }

    [DebuggerNonUserCode()]
    public SettingsSection this[string sectionName] {
      // A missing name is not an error: a new empty section is created and registered under it, so
      // reading an unknown name adds a section.
      get {
        SettingsSection cfgSection = sections[sectionName] as SettingsSection;
        if (cfgSection == null) {
          cfgSection = new SettingsSection();
          this[sectionName] = cfgSection;
        }
        return cfgSection;
      }
      set {
        // A section may be reassigned under its own name but not moved from another name; a
        // section with no parent can go under any name.
        if ((value.Parent != null) && (value.Name != sectionName)) {
          throw new Exception("This section already exists in a collection under the name " + value.Name);
        }

        this.invalidateXml();
        sections[sectionName] = value;
        value.setName(sectionName);
        value.setParent(this);
      }
    }

    public string ToXml() {
      buildXml();
      return doc.OuterXml;
    }

    public void Save(TextWriter writer) {
      buildXml();
      doc.Save(writer);
    }

    /// <summary>
    /// Flattens all sections into one table keyed "section.key", so entry Port in section Mail
    /// becomes "Mail.Port".
    /// </summary>
    public Hashtable ToKeyValueFormat() {
      Hashtable result = new Hashtable();
      string section;
      foreach (SettingsSection s in sections.Values) {
        section = s.Name;
        foreach (DictionaryEntry e in s) {
          result[section + "." + e.Key] = e.Value;
        }
      }
      return result;
    }

    internal void invalidateXml() {
      doc = null;
    }

    private XmlDocument readXml(string xml) {
      XmlDocument doc = new XmlDocument();
      XmlReaderSettings readerSettings = new XmlReaderSettings();
      readerSettings.Schemas.Add(collection);
      // Loading validates against the shared schema, with character-range checking turned off.
      readerSettings.ValidationType = ValidationType.Schema;
      readerSettings.CheckCharacters = false;

      TextReader reader = new StringReader(xml);
      XmlReader xmlReader = XmlReader.Create(reader, readerSettings);
      try {
        doc.Load(xmlReader);
      }
      catch (Exception ex) {
        // Any load or schema failure clears the cached XML and is rethrown wrapped, with the
        // original as inner exception.
        invalidateXml();
        throw ( new Exception("Failed to parse XML to valid SettingsCollection.", ex));
      }
      return doc;
    }

    private void createSection(XmlNode node) {
      // Each section element must carry a Name attribute; the new section is registered through
      // the string indexer.
      string name = node.Attributes["Name"].Value;
      this[name] = new SettingsSection(this, node);
    }

    private void buildXml() {
      // Reuses the cached document until a change clears it.
      if (doc != null) return;

      doc = new XmlDocument();
      XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
      XmlNode root = doc.CreateElement("xd:Settings", XSD_NAMESPACE);
      doc.AppendChild(root);
      doc.InsertBefore(dec, root);

      foreach (string key in Keys) {
        // Sections with no entries are left out, so they do not survive ToXml or Clone.
        if (this[key].Count > 0) {
          XmlElement section = doc.CreateElement("Section");
          XmlAttribute nameAttr = doc.CreateAttribute("Name");
          nameAttr.AppendChild(doc.CreateTextNode(key));
          section.Attributes.Append(nameAttr);
          doc.DocumentElement.AppendChild(section);
          this[key].buildXml(section);
        }
      }
    }

    [DebuggerNonUserCode()]
    public bool IsReadOnly {
      get { return false; }
    }

    public IDictionaryEnumerator GetEnumerator() {
      return sections.GetEnumerator();
    }

    [DebuggerNonUserCode()]
    object IDictionary.this[object key] {
      get { return sections[key]; }
      // Unlike the string indexer, this does not check an existing parent.
      set {
        // This simply overrides a section with another.
        this.invalidateXml();
        sections[key] = (SettingsSection)value;
        ((SettingsSection)value).setParent(this);
        ((SettingsSection)value).setName((string)key);
      }
    }

    public void Remove(object key) {
      // The string indexer creates and registers a section when the key is absent, and the Remove
      // below drops it again.
      SettingsSection s = this[(string)key];
      if (s != null) {
        // if the section is not null, set its
        // parent to null.
        s.setParent(null);
      }
      sections.Remove(key);
      this.invalidateXml();
    }

    public bool Contains(object key) {
      return sections.ContainsKey(key);
    }

    public void Clear() {
      // Detaches every section before the table is emptied.
      foreach (SettingsSection s in sections.Values) {
        s.setParent(null);
      }
      sections.Clear();
      this.invalidateXml();
    }

    [DebuggerNonUserCode()]
    ICollection IDictionary.Values {
      get { return sections.Values; }
    }

    void IDictionary.Add(object key, object value) {
      this.invalidateXml();
      if (value is SettingsSection) {
        sections.Add(key, value);
        ((SettingsSection)value).setParent(this);
        ((SettingsSection)value).setName((string)key);
      }
      else {
        throw new Exception("New section must be a SettingsSection object.");
      }
    }

    [DebuggerNonUserCode()]
    public ICollection Keys {
      get { return sections.Keys; }
    }

    [DebuggerNonUserCode()]
    public bool IsFixedSize {
      get { return false; }
    }

    [DebuggerNonUserCode()]
    public bool IsSynchronized {
      get { return false; }
    }

    [DebuggerNonUserCode()]
    public int Count {
      get { return sections.Count; }
    }

    public void CopyTo(Array array, int index) {
      sections.CopyTo(array, index);
    }

    [DebuggerNonUserCode()]
    public object SyncRoot {
      get { return sections.SyncRoot; }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return sections.GetEnumerator();
    }
    public object Clone() {
      // Copies by serializing and reparsing, so the clone holds new section objects, validated
      // against the schema and without empty sections.
      return new SettingsCollection(ToXml());
    }
  }
}
