/*
 * Holds one CSettingsDataSet per principal, keyed by the PrincipalID in the dataset's first
 * UserDetails row. The whole set is persisted to a single hidden XML file under the user's
 * application data folder. Save runs XmlSerializer on the instance, which goes through WriteXml to
 * emit one Delegate element per entry. Load deserializes through ReadXml and falls back to an
 * empty collection when the file is absent or unreadable. Both methods log errors instead of
 * throwing, so a failure is visible only in the client log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using SelraNia.Common.Logging;
using SelraNia.Common.DataSets;
using SelraNia.Common.Utilities;
using SelraNia.Common.ClientDataSets;
using System.Xml.Schema;
using System.Data;

namespace SelraNia.Client.Logic.ServiceAgents.ClientCache.StorageManagers
{
    [Serializable]
    public class UserSettingsCollection : IXmlSerializable
    {
        private const string DelegatesSettingsFileName = "DelegatesSettings.xml";

        /// <summary>
        /// Keyed by principal ID; the dictionary's Add throws on a key that is already present.
        /// </summary>
        Dictionary<long, CSettingsDataSet> m_settingsCollection = new Dictionary<long, CSettingsDataSet>();

        [XmlElement("Delegates")]
        public CSettingsDataSet[] SettingsArray
        {
            get
            {
                // The getter returns a new array, so changing the array does not change the
                // collection, but the datasets inside it are the same objects.
                CSettingsDataSet[] temp = new CSettingsDataSet[m_settingsCollection.Count];

                m_settingsCollection.Values.CopyTo(temp, 0);

                return temp;
            }
            set
            {
                // The setter replaces all entries. Datasets that are null or have no UserDetails
                // rows are dropped, and two datasets with the same PrincipalID make Add throw.
                m_settingsCollection = new Dictionary<long, CSettingsDataSet>();
                foreach (CSettingsDataSet ds in value)
                {
                    if (ds != null && ds.UserDetails != null && ds.UserDetails.Count > 0)
                    {
                        m_settingsCollection.Add(ds.UserDetails[0].PrincipalID, ds);
                    }
                }
            }
        }

        [XmlIgnore()]
        public CSettingsDataSet this[long key]
        {
            // A missing key throws KeyNotFoundException, so check ContainsKey first. The setter
            // adds a new entry or replaces an existing one.
            get { return m_settingsCollection[key]; }
            set { m_settingsCollection[key] = value; }
        }

        [XmlIgnore]
        static string DelegatesSettingsFullPath
        {
            get
            {
                // Example: the file ends up at "<ApplicationData>\SelraNia\DelegatesSettings.xml".
                // The SelraNia folder is never created here, so it must already exist.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SelraNia\" + UserSettingsCollection.DelegatesSettingsFileName);
            }
        }

        public void Add(long key, CSettingsDataSet value)
        {
            // Throws when the key is already present, unlike the indexer setter.
            m_settingsCollection.Add(key, value);
        }

        public bool ContainsKey(long key)
        {
            return m_settingsCollection.ContainsKey(key);
        }

        public void Save()
        {
            try
            {
                if (File.Exists(UserSettingsCollection.DelegatesSettingsFullPath))
                {
                    // A previous Save leaves the file Hidden, so it is reset to Normal before
                    // StreamWriter overwrites it.
                    File.SetAttributes(UserSettingsCollection.DelegatesSettingsFullPath, FileAttributes.Normal);
                }
                XmlSerializer xmlSerializer = SerializerFactory.Instance.CreateSerializer(this.GetType());
                // The whole file is truncated and rewritten on each save.
                using (StreamWriter fileWrite = new StreamWriter(UserSettingsCollection.DelegatesSettingsFullPath))
                {
                    xmlSerializer.Serialize(fileWrite, this);
                    fileWrite.Close();
                }
                if (File.Exists(UserSettingsCollection.DelegatesSettingsFullPath))
                {
                    // The file is marked Hidden again once written; the next Save clears this at
                    // its start.
                    File.SetAttributes(UserSettingsCollection.DelegatesSettingsFullPath, FileAttributes.Hidden);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error when trying to save delegates settings file: ", ex);
            }
        }

        public static UserSettingsCollection Load()
        {
            // Uses the fixed per-user path from DelegatesSettingsFullPath.
            return UserSettingsCollection.Load(UserSettingsCollection.DelegatesSettingsFullPath);
        }

        public static UserSettingsCollection Load(string fileName)
        {
            // This empty collection is what the caller gets when the file does not exist or fails
            // to deserialize.
            UserSettingsCollection returnCollection = new UserSettingsCollection();
            if (File.Exists(fileName))
            {
                try
                {
                    using (XmlTextReader fileReader = new XmlTextReader(fileName))
                    {
                        // DTDs in the settings file are refused.
                        fileReader.DtdProcessing = DtdProcessing.Prohibit;
                        returnCollection = (UserSettingsCollection)SerializerFactory.Instance.CreateSerializer(typeof(UserSettingsCollection)).Deserialize(fileReader);
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error(ex.Message, ex);
                }
            }
            return returnCollection;
        }

        #region IXmlSerializable Members
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlDocument root = new XmlDocument();
            // The whole document is loaded into memory before entries are selected.
            root.Load(reader);

            // The path expects a root named UserSettingsCollection, the name XmlSerializer writes
            // for this type, with Delegate elements directly under it, as WriteXml produces them.
            XmlNodeList delegationList = root.SelectNodes("/UserSettingsCollection/Delegate");
            foreach (XmlNode node in delegationList)
            {
                StringReader strReader = new StringReader(node.OuterXml);
                CSettingsDataSet ds = new CSettingsDataSet();
                // Each Delegate element is parsed on its own. Its ID and Name attributes are not
                // read back; the key comes from the dataset's UserDetails row instead.
                ds.ReadXml(strReader, XmlReadMode.IgnoreSchema);

                long principalId = ds.UserDetails[0].PrincipalID;
                // Entries are added to the existing dictionary without clearing it. A dataset with
                // no UserDetails row throws on the line above, and a repeated PrincipalID throws
                // here.
                m_settingsCollection.Add(principalId, ds);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (KeyValuePair<long, CSettingsDataSet> pair in this.m_settingsCollection)
            {
                writer.WriteStartElement("Delegate");
                writer.WriteAttributeString("ID", pair.Key.ToString());
                if (pair.Value != null && pair.Value.UserDetails != null && pair.Value.UserDetails.Count > 0)
                {
                    // Name is written only when the dataset has at least one UserDetails row.
                    writer.WriteAttributeString("Name", pair.Value.UserDetails[0].Name);
                }

                // The dataset is written without its schema inside the Delegate element, matching
                // the IgnoreSchema read in ReadXml.
                pair.Value.WriteXml(writer, XmlWriteMode.IgnoreSchema);
                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
