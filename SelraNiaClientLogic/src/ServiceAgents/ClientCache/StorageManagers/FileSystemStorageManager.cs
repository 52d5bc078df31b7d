/*
 * Implements the storage dictionary on disk: each CTemplateDataset is one XML file in a folder,
 * named from its DoubleKey as "<PrimaryKey>_<SecondaryKey>.xml". Apart from the folder path,
 * nothing is held in memory. ContainsKey, Count and Keys query the file system on each call, and
 * every value read parses its file again. Keys are rebuilt by splitting file names at the first
 * underscore. Datasets are written and read with the schema ignored, and loaded rows are marked
 * unchanged through AcceptChanges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SelraNia.Common.ClientDataSets;
using System.Data;

namespace SelraNia.Client.Logic.ServiceAgents.ClientCache.StorageManagers
{
    class FileSystemStorageManager : BaseStorageManager<DoubleKey, CTemplateDataset>
    {
        const string DoubleKeyDelimiter = "_";
        const string ItemsExtension = "xml";
        string m_folderPath;

        public FileSystemStorageManager(string folderPath)
        {
            m_folderPath = folderPath;
            // Creates the folder when it is missing, so later file calls can assume it exists.
            if (!Directory.Exists(m_folderPath))
            {
                Directory.CreateDirectory(m_folderPath);
            }
        }

        public override ICollection<DoubleKey> Keys
        {
            get
            {
                List<DoubleKey> returnDoubleKeys = new List<DoubleKey>();
                // Every .xml file in the folder counts as an entry. A file whose name is not two
                // integers joined by an underscore makes this getter throw in CreateDoubleKey.
                string[] itemFiles = Directory.GetFiles(m_folderPath, "*." + ItemsExtension);
                foreach (string itemFile in itemFiles)
                {
                    returnDoubleKeys.Add(this.CreateDoubleKey(Path.GetFileNameWithoutExtension(itemFile)));
                }

                return returnDoubleKeys;
            }
        }

        public override ICollection<CTemplateDataset> Values
        {
            get
            {
                List<CTemplateDataset> returnValues = new List<CTemplateDataset>();
                string[] files = Directory.GetFiles(m_folderPath, "*." + ItemsExtension);
                foreach (string file in files)
                {
                    CTemplateDataset ds = new CTemplateDataset();
                    using (FileStream fs = new FileStream(file, FileMode.Open))
                    {
                        XmlTextReader reader = new XmlTextReader(fs);
                        // DTDs in the stored files are refused while parsing.
                        reader.DtdProcessing = DtdProcessing.Prohibit;
                        ds.ReadXml(reader, XmlReadMode.IgnoreSchema);
                        // Marks the loaded rows unchanged, so callers see no pending edits left
                        // over from the load.
                        ds.AcceptChanges();
                        returnValues.Add(ds);
                        reader.Close();
                        fs.Close();
                    }
                }
                return returnValues;
            }
        }

        public override CTemplateDataset this[DoubleKey key]
        {
            get
            {
                if (key.Equals(null))
                {
                    throw new ArgumentNullException("key", "key cannot be null");
                }

                if (!this.ContainsKey(key))
                {
                    // A missing key throws instead of returning null; TryGetValue is the lookup
                    // that does not throw.
                    throw new IndexOutOfRangeException("Key " + key + " does not exist in the collection");
                }

                // A new dataset is parsed on each get. Two reads of one key give separate objects,
                // and edits to either one are not saved until written back through the setter.
                CTemplateDataset ds = new CTemplateDataset();
                ds.ReadXml(CreateFilePath(key), XmlReadMode.IgnoreSchema);
                ds.AcceptChanges();
                return ds;
            }
            set
            {
                if (key.Equals(null))
                {
                    throw new ArgumentNullException("key", "key cannot be null");
                }

                if (!this.ContainsKey(key))
                {
                    // The setter only overwrites an existing file; a new key must go through Add.
                    throw new IndexOutOfRangeException("Key " + key + " does not exist in the collection");
                }

                value.WriteXml(CreateFilePath(key), XmlWriteMode.IgnoreSchema);
            }
        }

        public override int Count
        {
            get
            {
                // Counts the .xml files present at the moment of the call. This value and Keys can
                // change between calls as files are written or deleted.
                return Directory.GetFiles(m_folderPath, "*." + ItemsExtension).GetLength(0);
            }
        }

        public override void Add(DoubleKey key, CTemplateDataset value)
        {
            // Add and Remove lock this instance, so an existence check and the write or delete
            // that follows run together relative to each other. Other members take no lock.
            lock (this)
            {
                if (key.Equals(null))
                {
                    throw new ArgumentNullException("key", "key cannot be null");
                }

                if (this.ContainsKey(key))
                {
                    // Duplicate keys are refused, so replacing an entry means removing it first.
                    throw new ArgumentException("Key already exists", "key");
                }

                value.WriteXml(CreateFilePath(key), XmlWriteMode.IgnoreSchema);
            }
        }

        public override bool ContainsKey(DoubleKey key)
        {
            if (key.Equals(null))
            {
                throw new ArgumentNullException("key", "key cannot be null");
            }

            // Membership is tested only by whether the file exists; its content is not checked.
            return File.Exists(CreateFilePath(key));
        }

        public override bool Remove(DoubleKey key)
        {
            lock (this)
            {
                if (key.Equals(null))
                {
                    throw new ArgumentNullException("key", "key cannot be null");
                }

                if (!this.ContainsKey(key))
                {
                    return false;
                }

                File.Delete(CreateFilePath(key));
                return true;
            }
        }

        public override bool TryGetValue(DoubleKey key, out CTemplateDataset value)
        {
            if (key.Equals(null))
            {
                throw new ArgumentNullException("key", "key cannot be null");
            }

            if (!this.ContainsKey(key))
            {
                value = null;
                return false;
            }

            // Reads through the indexer, which runs ContainsKey a second time before parsing the
            // file.
            value = this[key];
            return true;
        }

        public override void Add(KeyValuePair<DoubleKey, CTemplateDataset> item)
        {
            this.Add(item.Key, item.Value);
        }

        public override void Clear()
        {
            // Keys returns a newly built list, so files can be deleted while looping over it.
            foreach (DoubleKey keyToRemove in Keys)
            {
                this.Remove(keyToRemove);
            }
        }

        public override bool Contains(KeyValuePair<DoubleKey, CTemplateDataset> item)
        {
            if (ContainsKey(item.Key))
            {
                CTemplateDataset ds = this[item.Key];
                // Two entries count as equal when the first Template row's TemplateID and TStamp
                // match. Other rows and tables are not compared, and both datasets need at least
                // one Template row.
                if (ds.Template[0].TemplateID == item.Value.Template[0].TemplateID && ds.Template[0].TStamp == item.Value.Template[0].TStamp)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public override bool Remove(KeyValuePair<DoubleKey, CTemplateDataset> item)
        {
            // The file is deleted only when the stored dataset matches the given pair's template
            // ID and stamp.
            if (Contains(item))
            {
                this.Remove(item.Key);
                return true;
            }
            else
                return false;
        }

        string CreateFilePath(DoubleKey key)
        {
            // Example: the key (12, 345) gives "<folder>\12_345.xml".
            return Path.Combine(m_folderPath, key.PrimaryKey.ToString() + DoubleKeyDelimiter + key.SecondaryKey.ToString() + "." + ItemsExtension);
        }

        DoubleKey CreateDoubleKey(string key)
        {
            // Example: "12_345" has its underscore at index 2, so Remove(2) gives 12 and
            // Substring(3) gives 345. A name with no underscore yields -1 here, and Remove throws.
            int firstKeyDelimiterIndex = key.IndexOf(DoubleKeyDelimiter);
            return new DoubleKey(Convert.ToInt64(key.Remove(firstKeyDelimiterIndex)), Convert.ToInt64(key.Substring(firstKeyDelimiterIndex + 1)));
        }
    }
}
