/*
 * Defines the data passed around when meeting documents are published and stored, plus string
 * tokens that encode publish restrictions. DocumentItem wraps a CDocDataSet. Outside 6.1
 * compatibility mode, assigning Datasource attaches a change listener whose events set
 * SerializationRequired. WriteXml and ReadXml carry the dataset as a DiffGram inside CDATA,
 * followed by Status, FormatPath and RenderingRequired elements in a fixed order, and
 * PrepareForBinarySerialization detaches the listener ahead of binary serialization.
 * DocumentPublishPermissionsHelper builds "TYPE_" and "CREATOR_" tokens with its Create methods
 * and reads them back with its Extract methods, and GetResultType turns such a string into a
 * PublushPermissionsResult, which PublushPermissionsReturnData holds together with publisher, type
 * and template details.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Drawing.Imaging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Meeting.DocumentVariables;
using SelraNia.Common.ClientDataSets;

using System.Xml.Serialization;
using System.Xml.Schema;
using SelraNia.Common.Utilities;
using SelraNia.Common.Logging;
using SelraNia.Common.Helpers;
using SelraNia.Common.Types;

namespace SelraNia.Common.Meeting
{
    /// <summary>
    /// Payload sent when a document is published. The default constructor gives UserID -1, the
    /// Meeting subtype and the Publish action, with no file.
    /// </summary>
    [Serializable]
    public class DocumentPublishData
    {
        #region Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long _userID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _documentFile;

        private string _link;
        private List<string> _currentItemsOnDocument;
        private DocSubTypeEnum _docSubType;
        private DocSendActionEnum _docSendAction;
        #endregion

        #region Properties
        public long UserID
        {
            [DebuggerNonUserCode]
            get { return _userID; }
            [DebuggerNonUserCode]
            set { _userID = value; }
        }

        public byte[] DocumentFile
        {
            [DebuggerNonUserCode]
            get { return _documentFile; }
            [DebuggerNonUserCode]
            set { _documentFile = value; }
        }

        public string Link
        {
            get { return _link; }
            set { _link = value; }
        }
        
        public List<string> CurrentItemsOnDocument
        {
            get { return _currentItemsOnDocument; }
            set { _currentItemsOnDocument = value; }
        }

        public DocSubTypeEnum DocSubType
        {
            get { return _docSubType; }
            set { _docSubType = value; }
        }

        public DocSendActionEnum DocSendAction
        {
            get { return _docSendAction; }
            set { _docSendAction = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Link and CurrentItemsOnDocument are left null here, so readers of a default-built
        /// payload must allow for null in both.
        /// </summary>
        public DocumentPublishData()
        {
            _userID = -1;
            _docSubType = DocSubTypeEnum.Meeting;
            _documentFile = null;
            _docSendAction = DocSendActionEnum.Publish;
        }

        public DocumentPublishData(long userID, byte[] documentFile, string link, List<string> currentItemsOnDocument, DocSubTypeEnum docSubType, DocSendActionEnum docSendAction)
        {
            _userID = userID;
            _documentFile = documentFile;
            _link = link;
            // The caller's list object is stored as is, so later changes the caller makes to it
            // show through CurrentItemsOnDocument.
            _currentItemsOnDocument = currentItemsOnDocument;
            _docSubType = docSubType;
            _docSendAction = docSendAction;
        }
        #endregion
    }

    
    /// <summary>
    /// Wraps a CDocDataSet. Most properties read the primary doc row and throw when Datasource is
    /// null.
    /// </summary>
    [Serializable, DebuggerDisplay("[DocumentItem] ID: {ItemID}, Type: {ItemType}, Status: {Status}")]
    public class DocumentItem : ICloneable, IXmlSerializable
    {
        #region Fields
        private DocumentItemStatus m_status;
        private CDocDataSet m_datasource;
        private string m_formatPath;
        /// <summary>
        /// Holds only the most recently created listener, and PrepareForBinarySerialization can
        /// detach only this one.
        /// </summary>
        private DataSetChangeListener _changeListener;
        /// <summary>
        /// Within this class the flag is only ever set to true (by the Datasource setter and by
        /// change events); Clone copies the source's value, and resetting it to false is left to
        /// callers through SerializationRequired.
        /// </summary>
        private bool _serializationRequired;
        /// <summary>
        /// Set by callers and by ReadXml; this class never changes it otherwise, it only
        /// round-trips the value through XML and Clone.
        /// </summary>
        private bool _renderingRequired;
        #endregion

        #region Properties
        public DocumentItemStatus Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        public string FormatPath
        {
            get { return m_formatPath; }
            set { m_formatPath = value; }
        }

        public CDocDataSet Datasource
        {
            get { return m_datasource; }
            set 
            { 
                m_datasource = value;
                // Outside 6.1 compatibility mode, assigning a datasource marks the item for
                // serialization and starts listening for changes. Each assignment adds a new
                // listener.
                if (!DocumentVariableManager.Version6_1Compatibility)
                {
                    _serializationRequired = true;
                    CreateChangeListener();
                }
            }
        }

        public long ItemID
        {
            get
            {
                ValidateDatasource();
                return this.m_datasource.PrimaryDoc.DocID;
            }
            set
            {
                ValidateDatasource();
                this.m_datasource.PrimaryDoc.DocID = value;
            }
        }

        public string ItemGuid
        {
            get
            {
                ValidateDatasource();
                return this.m_datasource.PrimaryDoc.Reference;
            }
            set
            {
                ValidateDatasource();
                this.m_datasource.PrimaryDoc.Reference = value;
            }
        }

        public DocTypeEnum ItemType
        {
            get
            {
                ValidateDatasource();
                // Casting an int to an enum does not validate it, so a stored DocType that matches
                // no DocTypeEnum member comes back as that raw number.
                return (DocTypeEnum)this.m_datasource.PrimaryDoc.DocType;
            }
            set
            {
                ValidateDatasource();
                this.m_datasource.PrimaryDoc.DocType = (int)value;
            }
        }

        public bool SerializationRequired
        {
            get { return _serializationRequired; }
            set { _serializationRequired = value; }
        }

        public bool RenderingRequired
        {
            get { return _renderingRequired; }
            set { _renderingRequired = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves Datasource null, so no listener is attached, and ItemID, ItemGuid and ItemType
        /// throw until Datasource is set, for example by ReadXml.
        /// </summary>
        public DocumentItem() { }

        public DocumentItem(CDocDataSet doc)
            : this()
        {
            this.Datasource = doc;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Unlike the ID properties this skips ValidateDatasource, so a null Datasource ends in a
        /// NullReferenceException instead of the explicit message.
        /// </summary>
        public int GetAttachmentSize()
        {
            return this.m_datasource.GetAttachmentSize();
        }

        /// <summary>
        /// Deep-copies the dataset. Setting Datasource in the new item can set
        /// SerializationRequired, and the initializer then overwrites it with the source's value.
        /// </summary>
        public object Clone()
        {
            // The copied dataset goes through the Datasource setter, so the clone gets its own
            // listener on the copy, and edits to the clone do not set the original's flag.
            DocumentItem item = new DocumentItem((CDocDataSet)this.Datasource.Copy())
                                    {
                                        Status = this.Status,
                                        FormatPath = this.FormatPath,
                                        SerializationRequired = SerializationRequired,
                                        RenderingRequired = RenderingRequired
                                    };
            return item;
        }

        #region IXmlSerializable implementation
        /// <summary>
        /// IXmlSerializable callers expect null here; the layout is described by ReadXml and
        /// WriteXml instead of a schema.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The elements must appear in the order WriteXml writes them: dataset CDATA, Status,
        /// FormatPath, then an optional RenderingRequired element for older data.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Assigning through the property attaches the listener to the still-empty dataset
            // before any data is loaded into it.
            this.Datasource = new CDocDataSet();
            // ReadString takes the text content of the current element, which is the CDATA block
            // WriteXml wrote first.
            string str = reader.ReadString();
            DataSetHelper.ReadXmlWithExtendedProperties(this.Datasource, str);
            // Text that is not an integer makes this throw, while any integer is accepted and cast
            // without checking it against DocumentItemStatus.
            int status = reader.ReadElementContentAsInt();
            this.m_status = (DocumentItemStatus)status;
            // Reading FormatPath moves the reader to the next node, which the Name check below
            // then examines.
            this.m_formatPath = reader.ReadElementContentAsString();

            // Added for safety compatibility with the old data
            if (reader.Name == "RenderingRequired")
            {
                // Compares against "True" as produced by bool.ToString, so any other text reads as
                // false.
                _renderingRequired = reader.ReadElementContentAsString() == true.ToString();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // A DiffGram keeps row states and original values, so pending changes survive the
            // round trip.
            string str = DataSetHelper.GetXmlWithExtendedProperties(Datasource, XmlWriteMode.DiffGram); 
            writer.WriteCData(str);
            // Status is written as its integer value so that ReadElementContentAsInt in ReadXml
            // can parse it back.
            writer.WriteElementString("Status", ((int)this.m_status).ToString());
            writer.WriteElementString("FormatPath", this.m_formatPath);
            // bool.ToString writes "True" or "False", which matches the comparison ReadXml makes
            // with true.ToString().
            writer.WriteElementString("RenderingRequired", _renderingRequired.ToString());
        }

        // Serialization via BinaryFormatter can produce invalid data.
        public void PrepareForBinarySerialization()
        {
            // Only the newest listener is unsubscribed; listeners created by earlier Datasource
            // assignments keep their handlers. After this call, changes stop setting the flag
            // until Datasource is assigned again.
            if (_changeListener != null)
            {
                _changeListener.Changed -= DataSetChangeListener_Changed;
                _changeListener = null;
            }
        }
        #endregion
        #endregion
        #region Private Methods

        void ValidateDatasource()
        {
            // Throws the base Exception type, so callers cannot catch this case by a narrower
            // exception type.
            if (Datasource == null)
                throw new Exception("Operation cannot be done because Datasource is null.");
        }

        [Obsolete("Use DataSetHelper methods.", true)]
        private string GetDatasourceXml()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlTextWriter xmlWriter = new XmlTextWriter(stream, System.Text.Encoding.Unicode);
                this.Datasource.WriteXml(xmlWriter, XmlWriteMode.DiffGram);
                stream.Position = 0;
                StreamReader reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
        }
        [Obsolete("Use DataSetHelper methods.", true)]
        private void ReadDatasourceXml(string xml)
        {
            this.Datasource = new CDocDataSet();

            StringReader stringReader = new StringReader(xml);
            this.Datasource.ReadXml(stringReader);
        }

        #endregion

        #region Helpers

        private void CreateChangeListener()
        {
            _changeListener = new DataSetChangeListener(m_datasource);
            _changeListener.Changed += DataSetChangeListener_Changed;
        }

        /// <summary>
        /// Any change to the dataset marks the item for serialization again.
        /// </summary>
        private void DataSetChangeListener_Changed(object sender, DataSetChangeEventArgs e)
        {
            _serializationRequired = true;
        }
        #endregion
    }

    #region PublushPermissionsReturnData
    //! The data struct holds all data required to get the permissions
    [Serializable]
    public class PublushPermissionsReturnData
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PublushPermissionsResult permission;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string publisherName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string typeName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool hasNoType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long templateID;

        /// <summary>
        /// Holds a value of the kind GetResultType returns, such as Allowed, Offline,
        /// OriginalPublisher or BasedOnType.
        /// </summary>
        public PublushPermissionsResult Permission
        {
            [DebuggerNonUserCode]
            get { return this.permission; }
            [DebuggerNonUserCode]
            set { this.permission = value; }
        }

        /// <summary>
        /// Reads and writes publisherName, which the second constructor fills from its
        /// publisherName argument.
        /// </summary>
        public string PrublisherName
        {
            [DebuggerNonUserCode]
            get { return this.publisherName; }
            [DebuggerNonUserCode]
            set { this.publisherName = value; }
        }

        public string TypeName
        {
            [DebuggerNonUserCode]
            get { return this.typeName; }
            [DebuggerNonUserCode]
            set { this.typeName = value; }
        }

        public bool HasNoType
        {
            [DebuggerNonUserCode]
            get { return this.hasNoType; }
            [DebuggerNonUserCode]
            set { this.hasNoType = value; }
        }

        public long TemplateID
        {
            [DebuggerNonUserCode]
            get { return this.templateID; }
            [DebuggerNonUserCode]
            set { this.templateID = value; }
        }

        public PublushPermissionsReturnData()
        { }

        /// <summary>
        /// Parameter order differs from field order: hasNoType and templateID come before typeName,
        /// so positional calls must follow this order.
        /// </summary>
        public PublushPermissionsReturnData(PublushPermissionsResult result, string publisherName, bool hasNoType, long templateID, string typeName)
        {
            this.permission = result;
            this.publisherName = publisherName;
            this.typeName = typeName;
            this.hasNoType = hasNoType;
            this.templateID = templateID;
        }
    }
    #endregion
    
    #region DocumentPublishPermissionsHelper
    public class DocumentPublishPermissionsHelper
    {
        #region Methods

        #region GetResultType
        /// <summary>
        /// Empty input means Allowed, and the exact text "Offline" means Offline. A CREATOR_ marker
        /// is checked before TYPE_, so when both are present the creator wins.
        /// </summary>
        public PublushPermissionsResult GetResultType(string result)
        {
            // The checks run in order: empty, then Offline, then creator, then type, with Allowed
            // as the fallback when none of them match.
            if (string.IsNullOrEmpty(result))
                return PublushPermissionsResult.Allowed;

            // string.Equals is ordinal and case-sensitive, so "offline" or " Offline" is not
            // treated as Offline and goes on to the token checks.
            bool offline = result.Equals("Offline");
            if (offline)
                return PublushPermissionsResult.Offline;

            // The marker may appear anywhere in the text; "xCREATOR_y" still gives "y" and so
            // OriginalPublisher. "CREATOR_" with nothing after it gives an empty name and falls
            // through to the type check.
            string creatorUserName = ExtractCreatorUserName(result);

            //Check if the user who made the custom publishing is valid
            if (!string.IsNullOrEmpty(creatorUserName))
                return PublushPermissionsResult.OriginalPublisher;

            // Example: "TYPE_Legal" has no creator marker, so the name "Legal" is found here and
            // the result is BasedOnType. Plain text such as "abc" matches neither marker and ends
            // as Allowed.
            string typeName = ExtractTypeName(result);

            if (!string.IsNullOrEmpty(typeName))
                return PublushPermissionsResult.BasedOnType;

            return PublushPermissionsResult.Allowed;
        }
        #endregion
        #region CreateTypeNameStr
        /// <summary>
        /// Builds a restriction token, for example "Legal" becomes "TYPE_Legal". Null or empty
        /// input gives null.
        /// </summary>
        public static string CreateTypeNameStr(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                return null;

            // A type name that itself contains "TYPE_" does not survive a round trip: "ATYPE_B"
            // becomes "TYPE_ATYPE_B", and ExtractTypeName gives back only "A".
            string restrictionString = string.Format("{0}_{1}", "TYPE", typeName);
            return restrictionString;
        }
        #endregion
        #region CreateCreatorUserNameStr
        public static string CreateCreatorUserNameStr(string userName)
        {
            if (string.IsNullOrEmpty(userName))
                return null;

            // This is the counterpart of ExtractCreatorUserName: "jdoe" becomes "CREATOR_jdoe",
            // which GetResultType reports as OriginalPublisher.
            string restrictionString = string.Format("{0}_{1}", "CREATOR", userName);
            return restrictionString;
        }
        #endregion
        #region ExtractTypeName
        /// <summary>
        /// Returns the text after the first "TYPE_", stopping at any later "TYPE_". Throws on null
        /// input.
        /// </summary>
        public static string ExtractTypeName(string typeName)
        {
            string separationString = "TYPE_";
            string[] str;
            str = typeName.Split(new string[] { separationString }, StringSplitOptions.None);
            // StringSplitOptions.None keeps empty parts, so "TYPE_" alone splits into two empty
            // strings and returns "" rather than null; GetResultType treats "" the same as null.
            return str.Length > 1 ? str[1] : null;
        }
        #endregion
        #region ExtractCreatorUserName
        /// <summary>
        /// Returns the text after the first "CREATOR_", for example "CREATOR_jdoe" gives "jdoe".
        /// Throws on null input.
        /// </summary>
        public static string ExtractCreatorUserName(string userName)
        {
            string separationString = "CREATOR_";
            string[] str;
            str = userName.Split(new string[] { separationString }, StringSplitOptions.None);
            // Everything after the marker is returned, up to any second "CREATOR_", so
            // "CREATOR_jdoe TYPE_Legal" gives "jdoe TYPE_Legal", with the type text still
            // attached.
            return str.Length > 1 ? str[1] : null;
        }
        #endregion

        #endregion
    }
    #endregion
}
