/*
 * Holds print option classes and stores them in the client configuration. PrintOptions carries the
 * display switches and update counts shared by document and item printing; by default every switch
 * is on and both counts are 10. ItemPrintOptions adds a response-field switch. PrintOptionsStorage
 * saves an options object as XML under its runtime type name, and Load<T> reads it back under
 * typeof(T).Name, so a value saved from an ItemPrintOptions is read with Load<ItemPrintOptions>.
 */
using System;
using System.IO;
using System.Xml;
using SelraNia.Common.LocalDatabase;
using System.Xml.Serialization;

namespace SelraNia.Common.DocPreview
{
    public abstract class PrintOptions
    {
        public bool ItemDisplayUpdates { get; set; }
        public bool ItemDisplayAttachments { get; set; }
        public bool ItemDisplayAttributes { get; set; }
        /// <summary>
        /// Number of the item's latest updates to show; BaseCDocPrinter casts it to ushort.
        /// </summary>
        public int ItemNumUpdates { get; set; }
        public bool SubItemDisplaySubItems { get; set; }
        public bool SubItemDisplayUpdates { get; set; }
        public bool SubItemDisplayAttributes { get; set; }
        public bool SubItemDisplayResponseFields { get; set; }
        public int SubItemNumUpdates { get; set; }
        public bool FitToPage { get; set; }

        protected PrintOptions()
        {
            ItemDisplayUpdates = true;
            ItemDisplayAttachments = true;
            ItemDisplayAttributes = true;
            SubItemDisplaySubItems = true;
            SubItemDisplayUpdates = true;
            SubItemDisplayAttributes = true;
            SubItemDisplayResponseFields = true;
            FitToPage = true;
            ItemNumUpdates = 10;
            SubItemNumUpdates = 10;
        }
    }

    public class DocPrintOptions : PrintOptions 
    {
    }

    public class ItemPrintOptions : PrintOptions 
    {
        public bool ItemDisplayResponseFields { get; set; }

        public ItemPrintOptions()
        {
            ItemDisplayResponseFields = true;
        }
    }

    public static class PrintOptionsStorage
    {
        /// <summary>
        /// Returns null when nothing is stored under the type's name, so callers must supply their
        /// own default.
        /// </summary>
        public static T Load<T>() where T : PrintOptions, new()
        {
            Type optionsType = typeof(T);
            var optionsXml = ClientDatabase.Config.Read<string>(optionsType.Name, null);

            if (optionsXml == null)
            {
                return null;
            }

            var serializer = new XmlSerializer(optionsType);
            T options;
            // DTDs are rejected and no external resources are resolved while reading.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            // Options saved by earlier versions begin with a byte order mark, which the reader rejects.
            using (TextReader textReader = new StringReader(optionsXml.TrimStart('\uFEFF')))
            using (XmlReader xmlReader = XmlReader.Create(textReader, readerSettings))
            {
                options = (T)serializer.Deserialize(xmlReader);
                textReader.Close();
            }
            return options;
        }

        public static void Save(PrintOptions printOptions)
        {
            // The runtime type, not PrintOptions, picks both the serializer and the key, matching
            // the typeof(T).Name that Load uses.
            Type optionsType = printOptions.GetType();

            var serializer = new XmlSerializer(optionsType);
            using (var ms = new MemoryStream())
            {
                // UTF8Encoding(false) writes no byte order mark.
                var writer = new StreamWriter(ms, new System.Text.UTF8Encoding(false));
                serializer.Serialize(writer, printOptions);
                writer.Flush();
                byte[] buffer = ms.ToArray();
                // Bytes are decoded as UTF-8 to match the writer's encoding; no byte
                // order mark is written, so none is in the string.
                string optionsXml = System.Text.Encoding.UTF8.GetString(buffer);
                ClientDatabase.Config.Write(optionsType.Name, optionsXml);
                ms.Close();
            }
        }
    }
}
