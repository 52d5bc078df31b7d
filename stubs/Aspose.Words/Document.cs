// Stand-in for Aspose.Words' Document, FileFormatUtil and the format enums: a document is read for its
// variables and its content (see Reader), and written back with its variables, or written out as WordML or HTML
// (see Writer). A .docx keeps its variables in word/settings.xml (w:docVars), read and written
// through the framework's zip support; the Word stand-in saves .doc files in its own XML (<wordStandIn> with
// <variable name value/> elements), and that XML is taken as LoadFormat.Doc. Binary .doc files are detected
// but not read; WordprocessingML 2003 is read for its content only. A document is saved as .doc or .docx in the
// format it was read from, with everything else left as it was.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Aspose.Words.Properties;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    public enum LoadFormat
    {
        Doc = 10,
        Docx = 20,
        Unknown = 255
    }

    public enum SaveFormat
    {
        Doc = 10,
        Docx = 20,
        WordML = 30,
        Html = 50
    }

    public class FileFormatInfo
    {
        internal FileFormatInfo(LoadFormat loadFormat)
        {
            this.LoadFormat = loadFormat;
        }

        public LoadFormat LoadFormat { get; private set; }
    }

    public static class FileFormatUtil
    {
        /// <summary>Looks at the stream's content from its position and leaves the position where it was.</summary>
        public static FileFormatInfo DetectFileFormat(Stream stream)
        {
            long position = stream.Position;
            byte[] bytes;
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                bytes = copy.ToArray();
            }

            stream.Position = position;
            return new FileFormatInfo(Detect(bytes));
        }

        internal static LoadFormat Detect(byte[] bytes)
        {
            if (bytes.Length >= 4 && bytes[0] == 0xD0 && bytes[1] == 0xCF && bytes[2] == 0x11 && bytes[3] == 0xE0)
            {
                return LoadFormat.Doc;
            }

            if (bytes.Length >= 4 && bytes[0] == (byte)'P' && bytes[1] == (byte)'K')
            {
                try
                {
                    using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
                    {
                        return zip.GetEntry(Document.MainPart) != null ? LoadFormat.Docx : LoadFormat.Unknown;
                    }
                }
                catch (InvalidDataException)
                {
                    return LoadFormat.Unknown;
                }
            }

            string head = Encoding.UTF8.GetString(bytes, 0, Math.Min(bytes.Length, 300));
            return head.Contains("<" + Document.StandInRoot) ? LoadFormat.Doc : LoadFormat.Unknown;
        }
    }

    public class Document : DocumentBase
    {
        internal const string MainPart = "word/document.xml";
        internal const string SettingsPart = "word/settings.xml";
        internal const string StandInRoot = "wordStandIn";
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>Elements that follow w:docVars in w:settings, so a new w:docVars goes before the first of them.</summary>
        private static readonly string[] AfterDocVars =
        {
            "rsids", "mathPr", "attachedSchema", "themeFontLang", "clrSchemeMapping", "doNotIncludeSubdocsInStats",
            "doNotAutoCompressPictures", "forceUpgrade", "captions", "readModeInkLockDown", "smartTagType",
            "schemaLibrary", "shapeDefaults", "doNotEmbedSmartTags", "decimalSymbol", "listSeparator"
        };

        private readonly byte[] _source;
        private readonly LoadFormat _format;

        public Document(Stream stream)
        {
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                this._source = copy.ToArray();
            }

            this._format = FileFormatUtil.Detect(this._source);
            this.Variables = new VariableCollection();
            this.CustomDocumentProperties = new CustomDocumentProperties();
            if (this._format == LoadFormat.Docx)
            {
                Reader.ReadBody(this, ReadPart(this._source, MainPart).Elements().First(e => e.Name.LocalName == "body"));
                XElement custom = ReadPart(this._source, "docProps/custom.xml");
                foreach (XElement property in custom == null ? Enumerable.Empty<XElement>() : custom.Elements().Where(e => e.Name.LocalName == "property"))
                {
                    this.CustomDocumentProperties.Items.Add(new DocumentProperty((string)property.Attribute("name"), property.Elements().Select(e => e.Value).FirstOrDefault()));
                }

                XElement settings = ReadPart(this._source, SettingsPart);
                XElement docVars = settings == null ? null : settings.Element(W + "docVars");
                foreach (XElement docVar in docVars == null ? Enumerable.Empty<XElement>() : docVars.Elements(W + "docVar"))
                {
                    this.Variables.Add((string)docVar.Attribute(W + "name"), (string)docVar.Attribute(W + "val"));
                }
            }
            else if (this._format == LoadFormat.Doc && this._source[0] != 0xD0)
            {
                XElement root = XElement.Parse(Encoding.UTF8.GetString(this._source).TrimStart('\uFEFF'));
                Reader.ReadStandIn(this, root);
                foreach (XElement variable in root.Elements("variable"))
                {
                    this.Variables.Add((string)variable.Attribute("name"), (string)variable.Attribute("value"));
                }
            }
            else if (IsWordML(this._source))
            {
                Reader.ReadBody(this, XElement.Parse(Encoding.UTF8.GetString(this._source).TrimStart('\uFEFF')).Elements().First(e => e.Name.LocalName == "body"));
            }
            else
            {
                throw new NotSupportedException("Unsupported file format: only .docx files, WordML and the Word stand-in's documents can be read.");
            }
        }

        public VariableCollection Variables { get; private set; }

        public CustomDocumentProperties CustomDocumentProperties { get; private set; }

        public override NodeType NodeType
        {
            get { return NodeType.Document; }
        }

        public NodeCollection<Section> Sections
        {
            get { return new NodeCollection<Section>(this, NodeType.Section, false); }
        }

        public Section FirstSection
        {
            get { return this.Sections[0]; }
        }

        /// <summary>Takes "//Name": every node of that type, in document order.</summary>
        public NodeCollection SelectNodes(string xpath)
        {
            NodeType type;
            if (!xpath.StartsWith("//") || !Enum.TryParse(xpath.Substring(2), out type))
            {
                throw new NotSupportedException("Only //NodeType paths are supported: " + xpath);
            }

            return this.GetChildNodes(type, true);
        }

        /// <summary>Tracked changes become plain text: deleted runs go, inserted ones stay.</summary>
        public void AcceptAllRevisions()
        {
            foreach (Run run in this.Descendants().OfType<Run>().Where(r => r.IsDeleteRevision).ToList())
            {
                run.Remove();
            }
        }

        public void Save(string fileName, SaveFormat saveFormat)
        {
            using (FileStream stream = File.Create(fileName))
            {
                this.Save(stream, saveFormat);
            }
        }

        public void Save(Stream stream, HtmlSaveOptions saveOptions)
        {
            this.Save(stream, saveOptions.SaveFormat);
        }

        public void Save(Stream stream, SaveFormat saveFormat)
        {
            if (saveFormat == SaveFormat.WordML || saveFormat == SaveFormat.Html)
            {
                byte[] text = new UTF8Encoding(false).GetBytes(saveFormat == SaveFormat.WordML ? Writer.ToWordML(this) : Writer.ToHtml(this));
                stream.Write(text, 0, text.Length);
                return;
            }

            if ((int)saveFormat != (int)this._format)
            {
                throw new NotSupportedException("The document can only be saved in the format it was read from (" + this._format + ").");
            }

            byte[] bytes = this._format == LoadFormat.Docx ? this.WriteDocx() : this.WriteStandIn();
            stream.Write(bytes, 0, bytes.Length);
        }

        private static bool IsWordML(byte[] bytes)
        {
            string head = Encoding.UTF8.GetString(bytes, 0, Math.Min(bytes.Length, 500));
            return head.Contains("wordDocument") && head.Contains("http://schemas.microsoft.com/office/word/2003/wordml");
        }

        private byte[] WriteStandIn()
        {
            XElement root = XElement.Parse(Encoding.UTF8.GetString(this._source).TrimStart('\uFEFF'));
            root.Elements("variable").Remove();
            foreach (DictionaryEntry entry in this.Variables)
            {
                root.Add(new XElement("variable", new XAttribute("name", entry.Key), new XAttribute("value", entry.Value)));
            }

            return Encoding.UTF8.GetBytes(root.ToString(SaveOptions.DisableFormatting));
        }

        private byte[] WriteDocx()
        {
            using (MemoryStream result = new MemoryStream())
            {
                result.Write(this._source, 0, this._source.Length);
                using (ZipArchive zip = new ZipArchive(result, ZipArchiveMode.Update, true))
                {
                    XElement settings = ReadPart(zip, SettingsPart);
                    if (settings == null)
                    {
                        settings = new XElement(W + "settings", new XAttribute(XNamespace.Xmlns + "w", W));
                        AddSettingsPart(zip);
                    }

                    XElement docVars = new XElement(W + "docVars", this.Variables.Cast<DictionaryEntry>().Select(entry =>
                        new XElement(W + "docVar", new XAttribute(W + "name", entry.Key), new XAttribute(W + "val", entry.Value))));
                    XElement old = settings.Element(W + "docVars");
                    XElement next = settings.Elements().FirstOrDefault(e => AfterDocVars.Contains(e.Name.LocalName));
                    if (old != null)
                    {
                        old.ReplaceWith(docVars.HasElements ? docVars : null);
                    }
                    else if (docVars.HasElements && next != null)
                    {
                        next.AddBeforeSelf(docVars);
                    }
                    else if (docVars.HasElements)
                    {
                        settings.Add(docVars);
                    }

                    WritePart(zip, SettingsPart, settings);
                }

                return result.ToArray();
            }
        }

        /// <summary>A package without settings gets the part, its content type and its relationship.</summary>
        private static void AddSettingsPart(ZipArchive zip)
        {
            XNamespace types = "http://schemas.openxmlformats.org/package/2006/content-types";
            XElement contentTypes = ReadPart(zip, "[Content_Types].xml");
            contentTypes.Add(new XElement(types + "Override", new XAttribute("PartName", "/" + SettingsPart),
                new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.settings+xml")));
            WritePart(zip, "[Content_Types].xml", contentTypes);

            XNamespace rels = "http://schemas.openxmlformats.org/package/2006/relationships";
            XElement relationships = ReadPart(zip, "word/_rels/document.xml.rels") ?? new XElement(rels + "Relationships");
            relationships.Add(new XElement(rels + "Relationship", new XAttribute("Id", "rIdStandInSettings"),
                new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/settings"),
                new XAttribute("Target", "settings.xml")));
            WritePart(zip, "word/_rels/document.xml.rels", relationships);
        }

        private static XElement ReadPart(byte[] package, string name)
        {
            using (ZipArchive zip = new ZipArchive(new MemoryStream(package), ZipArchiveMode.Read))
            {
                return ReadPart(zip, name);
            }
        }

        private static XElement ReadPart(ZipArchive zip, string name)
        {
            ZipArchiveEntry entry = zip.GetEntry(name);
            if (entry == null)
            {
                return null;
            }

            using (Stream stream = entry.Open())
            {
                return XElement.Load(stream);
            }
        }

        private static void WritePart(ZipArchive zip, string name, XElement content)
        {
            ZipArchiveEntry old = zip.GetEntry(name);
            if (old != null)
            {
                old.Delete();
            }

            using (Stream stream = zip.CreateEntry(name).Open())
            {
                new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), content).Save(stream, SaveOptions.DisableFormatting);
            }
        }
    }

    /// <summary>
    /// The document's variables by case-insensitive name, kept in name order; enumerated as DictionaryEntry
    /// (name, value) pairs. A missing name reads as null; a null value is stored as an empty string.
    /// </summary>
    public class VariableCollection : IEnumerable
    {
        private readonly SortedList<string, string> _items = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);

        internal VariableCollection()
        {
        }

        public int Count
        {
            get { return this._items.Count; }
        }

        public string this[string name]
        {
            get
            {
                string value;
                return this._items.TryGetValue(name, out value) ? value : null;
            }

            set
            {
                this._items[name] = value ?? string.Empty;
            }
        }

        /// <summary>Adds the variable, or replaces the value of the one of that name.</summary>
        public void Add(string name, string value)
        {
            this[name] = value;
        }

        public void Remove(string name)
        {
            this._items.Remove(name);
        }

        public IEnumerator GetEnumerator()
        {
            return this._items.Select(pair => new DictionaryEntry(pair.Key, pair.Value)).ToList().GetEnumerator();
        }
    }
}
