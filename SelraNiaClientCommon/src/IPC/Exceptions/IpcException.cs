/*
 * Serializable IPC exception that carries an extra detail string, which DetailXml parses as XML.
 * The string travels through serialization under the key "detailString".
 */
using System;
using System.Xml;
using System.Runtime.Serialization;

namespace SelraNia.Client.Common.IPC.Exceptions
{
    [Serializable]
    public class IpcException : BaseSerializableException, ISerializable
    {
        public IpcException()
        {
        }

        public IpcException(Exception ex)
            : this(string.Empty, ex)
        {
        }

        public IpcException(string message, Exception ex)
            : base(message, ex)
        {
        }

        public IpcException(SerializationInfo serializationInfo, StreamingContext context) :base(serializationInfo, context) 
        {
            // Reads the value that GetObjectData wrote under the same key; the two key strings
            // must match.
            DetailString = serializationInfo.GetString("detailString");
        }

        /// <summary>
        /// The default text is not XML, so DetailXml returns null until DetailString is set to a
        /// well-formed document.
        /// </summary>
        private string detailString = "empty";
        public XmlNode DetailXml
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                XmlNode rootNode = null;

                try
                {
                    // A parse failure is swallowed, and rootNode stays null.
                    doc.LoadXml(detailString);
                    // The XPath "/" selects the document node itself, so callers get the whole
                    // parsed document.
                    rootNode = doc.SelectSingleNode("/");
                }
                catch { 
                    //ignore
                }
                return rootNode;
            }
        }

        public string DetailString
        {
            get { return detailString; }
            set { detailString = value; }
        }

        /// <summary>
        /// Serialization reaches this explicit implementation through ISerializable; the base call
        /// stores the standard exception fields first.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
            info.AddValue("detailString", detailString);
        }
    }
}
