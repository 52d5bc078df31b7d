// Stand-in for the VSTO runtime's ServerDocument and cached data (Microsoft.VisualStudio.Tools.Applications.Runtime):
// a document's cached data is kept inside the document's own bytes, as a trailing
// "<!--VSTO.CachedData:base64-->" block (a legal trailing comment when the document is XML), so it
// round-trips through files and byte arrays alike. A document carrying that block counts as customized;
// RemoveCustomization strips it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    public sealed class ServerDocument : IDisposable
    {
        private const string Marker = "<!--VSTO.CachedData:";
        private const string MarkerEnd = "-->";

        private readonly string _path;
        private readonly FileAccess _access;
        private byte[] _content;
        private byte[] _document;
        private bool _closed;

        public ServerDocument(string documentPath, bool onClient, FileAccess access)
        {
            if (string.IsNullOrWhiteSpace(documentPath))
            {
                throw new ArgumentNullException("documentPath");
            }

            this._path = documentPath;
            this._access = access;
            this.Load(File.ReadAllBytes(documentPath));
        }

        public ServerDocument(byte[] bytes, string fileType)
        {
            if (bytes == null || bytes.Length == 0)
            {
                throw new ArgumentNullException("bytes");
            }

            if (string.IsNullOrWhiteSpace(fileType))
            {
                throw new ArgumentNullException("fileType");
            }

            this._access = FileAccess.ReadWrite;
            this._document = bytes;
            this.Load(bytes);
        }

        public CachedData CachedData { get; private set; }

        /// <summary>The bytes of an in-memory document, as of the last Save.</summary>
        public byte[] Document
        {
            get
            {
                this.CheckOpen();
                return this._document;
            }
        }

        public void Save()
        {
            this.CheckOpen();
            if (this._access == FileAccess.Read)
            {
                throw new IOException("The document was opened with read-only access.");
            }

            byte[] bytes = Join(this._content, this.CachedData);
            if (this._path != null)
            {
                File.WriteAllBytes(this._path, bytes);
            }
            else
            {
                this._document = bytes;
            }
        }

        public void Close()
        {
            this._closed = true;
        }

        public void Dispose()
        {
            this.Close();
        }

        public static bool IsCustomized(string documentPath)
        {
            CachedData data;
            Split(File.ReadAllBytes(documentPath), out data);
            return data != null;
        }

        /// <summary>Removes the customization and with it all cached data.</summary>
        public static void RemoveCustomization(string documentPath)
        {
            CachedData data;
            byte[] content = Split(File.ReadAllBytes(documentPath), out data);
            if (data == null)
            {
                throw new InvalidOperationException("The document does not have a customization.");
            }

            File.WriteAllBytes(documentPath, content);
        }

        private void Load(byte[] bytes)
        {
            CachedData data;
            this._content = Split(bytes, out data);
            this.CachedData = data ?? new CachedData();
        }

        private void CheckOpen()
        {
            if (this._closed)
            {
                throw new ObjectDisposedException("ServerDocument");
            }
        }

        /// <summary>Separates the document's own bytes from its cached-data block (null when it has none).</summary>
        private static byte[] Split(byte[] bytes, out CachedData data)
        {
            data = null;
            string tail = Encoding.ASCII.GetString(bytes);
            int start = tail.LastIndexOf(Marker, StringComparison.Ordinal);
            if (start < 0 || !tail.EndsWith(MarkerEnd, StringComparison.Ordinal))
            {
                return bytes;
            }

            string base64 = tail.Substring(start + Marker.Length, tail.Length - start - Marker.Length - MarkerEnd.Length);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String(base64)));
            data = CachedData.FromXml(xml.DocumentElement);
            int length = bytes.Length - (tail.Length - start);
            byte[] content = new byte[length];
            Array.Copy(bytes, content, length);
            return content;
        }

        private static byte[] Join(byte[] content, CachedData data)
        {
            byte[] block = Encoding.ASCII.GetBytes(Marker + Convert.ToBase64String(Encoding.UTF8.GetBytes(data.ToXml())) + MarkerEnd);
            byte[] result = new byte[content.Length + block.Length];
            content.CopyTo(result, 0);
            block.CopyTo(result, content.Length);
            return result;
        }
    }

    public sealed class CachedData
    {
        private readonly CachedDataHostItemCollection _hostItems = new CachedDataHostItemCollection();

        public CachedDataHostItemCollection HostItems
        {
            get { return this._hostItems; }
        }

        /// <summary>Removes the cached data but keeps the description of what is cached.</summary>
        public void ClearData()
        {
            foreach (CachedDataHostItem host in this._hostItems)
            {
                foreach (CachedDataItem item in host.CachedData)
                {
                    item.Xml = null;
                }
            }
        }

        internal string ToXml()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb))
            {
                w.WriteStartElement("CachedData");
                foreach (CachedDataHostItem host in this._hostItems)
                {
                    w.WriteStartElement("HostItem");
                    w.WriteAttributeString("Id", host.Id);
                    foreach (CachedDataItem item in host.CachedData)
                    {
                        w.WriteStartElement("Item");
                        w.WriteAttributeString("Id", item.Id);
                        w.WriteAttributeString("DataType", item.DataType);
                        if (item.Xml != null)
                        {
                            w.WriteElementString("Xml", item.Xml);
                        }

                        w.WriteEndElement();
                    }

                    w.WriteEndElement();
                }

                w.WriteEndElement();
            }

            return sb.ToString();
        }

        internal static CachedData FromXml(XmlElement root)
        {
            CachedData data = new CachedData();
            foreach (XmlElement hostNode in root.SelectNodes("HostItem"))
            {
                CachedDataHostItem host = data.HostItems.Add(hostNode.GetAttribute("Id"));
                foreach (XmlElement itemNode in hostNode.SelectNodes("Item"))
                {
                    XmlNode xml = itemNode.SelectSingleNode("Xml");
                    host.CachedData.Add(itemNode.GetAttribute("Id"), itemNode.GetAttribute("DataType")).Xml = xml == null ? null : xml.InnerText;
                }
            }

            return data;
        }
    }

    public sealed class CachedDataHostItemCollection : List<CachedDataHostItem>
    {
        public CachedDataHostItem Add(string id)
        {
            CachedDataHostItem host = new CachedDataHostItem(id);
            base.Add(host);
            return host;
        }
    }

    public sealed class CachedDataHostItem
    {
        internal CachedDataHostItem(string id)
        {
            this.Id = id;
            this.CachedData = new CachedDataItemCollection();
        }

        public string Id { get; private set; }

        public CachedDataItemCollection CachedData { get; private set; }
    }

    public sealed class CachedDataItemCollection : List<CachedDataItem>
    {
        public CachedDataItem this[string id]
        {
            get { return this.Find(item => item.Id == id); }
        }

        public bool Contains(string id)
        {
            return this[id] != null;
        }

        public CachedDataItem Add(string id, string dataType)
        {
            if (this.Contains(id))
            {
                throw new ArgumentException("An item with this id is already cached: " + id, "id");
            }

            CachedDataItem item = new CachedDataItem(id, dataType);
            base.Add(item);
            return item;
        }
    }

    public sealed class CachedDataItem
    {
        internal CachedDataItem(string id, string dataType)
        {
            this.Id = id;
            this.DataType = dataType;
        }

        public string Id { get; private set; }

        /// <summary>Assembly-qualified name of the cached object's type.</summary>
        public string DataType { get; private set; }

        /// <summary>The cached object, XML-serialized.</summary>
        public string Xml { get; set; }

        public void SerializeDataInstance(object value)
        {
            if (value == null)
            {
                this.Xml = null;
                return;
            }

            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                this.Xml = writer.ToString();
            }
        }
    }
}
