using System.Xml;
using System.Web.Services.Protocols;

namespace SelraNia.Common.Logging
{
    /// <summary>
    /// Reports that an entity was changed by someone else since it was read. It carries both
    /// timestamps and the creator and modifier, so the client can explain the conflict.
    /// </summary>
    public class OptimisiticLockingException : LogicException
    {

        private readonly long entityID;

        private readonly int validTimeStamp;
        private readonly int invalidTimeStamp;
        private readonly int detailsTimeStamp;
        private readonly long creatorID;
        private readonly string creatorName;
        private readonly long modifierID;
        private readonly string modifierName;

        /// <summary>
        /// The details timestamp and the user IDs are not part of this text. They are available
        /// only through the properties.
        /// </summary>
        private const string messageFormat = "An optimistic locking has occured: entity ID = {0}; valid timestamp = {1}; invalid timestamp = {2}; created by '{3}'; modified by '{4}'.";
        private const string XML_ELEM_ENTITY_ID         = "EntityID";
        private const string XML_ELEM_VALID_TSTAMP      = "ValidTStamp";
        private const string XML_ELEM_INVALID_TSTAMP    = "InvalidTStamp";
        private const string XML_ELEM_DETAILS_TSTAMP    = "DetailsTStamp";
        private const string XML_ELEM_CREATOR_ID        = "CreatorID";
        private const string XML_ELEM_CREATOR_NAME      = "CreatorName";
        private const string XML_ELEM_MODIFIER_ID       = "ModifierID";
        private const string XML_ELEM_MODIFIER_NAME     = "ModifierName";

        /// <summary>
        /// The message is fixed here. On the client, Message is replaced by the server's text from
        /// the fault detail.
        /// </summary>
        public OptimisiticLockingException(long entityID, int validTimestamp, int invalidTimestamp, int detailsTimeStamp, long creatorID, string creatorName, long modifierID, string modifierName)
            : base(string.Format(messageFormat, entityID, validTimestamp, invalidTimestamp, creatorName, modifierName), ServerErrorCodes.OPTIMISTIC_LOCKING)
        {
            this.entityID = entityID;
            this.validTimeStamp = validTimestamp;
            this.invalidTimeStamp = invalidTimestamp;
            this.detailsTimeStamp = detailsTimeStamp;
            this.creatorID = creatorID;
            this.creatorName = creatorName;
            this.modifierID = modifierID;
            this.modifierName = modifierName;
        }

        /// <summary>
        /// Every numeric element must be present and parseable. A missing one makes Parse throw and
        /// the rebuild fail.
        /// </summary>
        public OptimisiticLockingException(XmlNode mainNode, SoapException soapException) : base(mainNode, soapException)
        {
            this.entityID           = long.Parse(LogicException.getNodeValue(mainNode, XML_ELEM_ENTITY_ID));
            this.validTimeStamp     = int.Parse(LogicException.getNodeValue(mainNode, XML_ELEM_VALID_TSTAMP));
            this.invalidTimeStamp   = int.Parse(LogicException.getNodeValue(mainNode, XML_ELEM_INVALID_TSTAMP));
            this.detailsTimeStamp   = int.Parse(LogicException.getNodeValue(mainNode, XML_ELEM_DETAILS_TSTAMP));
            this.creatorID          = long.Parse(LogicException.getNodeValue(mainNode, XML_ELEM_CREATOR_ID));
            // The names are strings, so a missing element simply gives null.
            this.creatorName        = LogicException.getNodeValue(mainNode, XML_ELEM_CREATOR_NAME);
            this.modifierID = long.Parse(LogicException.getNodeValue(mainNode, XML_ELEM_MODIFIER_ID));
            this.modifierName = LogicException.getNodeValue(mainNode, XML_ELEM_MODIFIER_NAME);
        }

        /// <summary>
        /// Gets the ID of the entity for which the exception was raised.
        /// </summary>
        public long EntityID
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.entityID;
            }
        }

        /// <summary>
        /// Gets the valid timestamp of the entity for which the exception was raised.
        /// </summary>
        public int ValidTimeStamp
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.validTimeStamp;
            }
        }

        /// <summary>
        /// Gets the invalid timestamp of the entity for which the exception was raised.
        /// </summary>
        public int InvalidTimeStamp
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.invalidTimeStamp;
            }
        }

        /// <summary>
        /// Gets the timestamp of the entity's details for which the exception was raised.
        /// </summary>
        public int DetailsTimeStamp
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.detailsTimeStamp;
            }
        }

        /// <summary>
        /// Gets the ID of the user that created the entity for which the exception was raised.
        /// </summary>
        public long CreatorID
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.creatorID;
            }
        }
        
        /// <summary>
        /// Gets the name of the user that created the entity for which the exception was raised.
        /// </summary>
        public string CreatorName
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.creatorName;
            }
        }

        /// <summary>
        /// Gets the ID of the user that last modified the entity for which the exception was raised.
        /// </summary>
        public long ModifierID
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.modifierID;
            }
        }

        /// <summary>
        /// Gets the name of the user that last modified the entity for which the exception was raised.
        /// </summary>
        public string ModifierName
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.modifierName;
            }
        }

        /// <summary>
        /// Element names here must match the ones read in the XML constructor, or the rebuild will
        /// throw.
        /// </summary>
        protected override System.Xml.XmlDocument ToXML(out System.Xml.XmlNode mainNode)
        {
            XmlDocument doc = base.ToXML(out mainNode);
            addNode(doc, mainNode, XML_ELEM_ENTITY_ID, this.entityID.ToString());
            addNode(doc, mainNode, XML_ELEM_VALID_TSTAMP, this.validTimeStamp.ToString());
            addNode(doc, mainNode, XML_ELEM_INVALID_TSTAMP, this.invalidTimeStamp.ToString());
            addNode(doc, mainNode, XML_ELEM_DETAILS_TSTAMP, this.detailsTimeStamp.ToString());
            addNode(doc, mainNode, XML_ELEM_CREATOR_ID, this.creatorID.ToString());
            // A null name becomes an empty text node. It reads back as an empty string, not null.
            addNode(doc, mainNode, XML_ELEM_CREATOR_NAME, this.creatorName);
            addNode(doc, mainNode, XML_ELEM_MODIFIER_ID, this.modifierID.ToString());
            addNode(doc, mainNode, XML_ELEM_MODIFIER_NAME, this.modifierName);
            return doc;
        }
    }
}
