/*
 * Carries a client version, a settings hash and settings XML text in one serializable struct, and
 * turns that struct into an XML string and back with one shared XmlSerializer. ToXmlString
 * serializes through a UTF-8 XmlTextWriter into a memory stream and decodes the bytes to a string,
 * while FromXmlString encodes the string as UTF-8 and deserializes from those bytes. A separate
 * class holds two string constants.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SelraNia.Common.Types
{
    [Serializable]
    public struct ClientSettingsDetails
    {
        public string ClientVersion;
        public string SettingsHash;
        public string SettingsXml;

        public ClientSettingsDetails(string clientVersion, string settingsHash, string settingsXml)
        {
            SettingsHash = settingsHash;
            SettingsXml = settingsXml;
            ClientVersion = clientVersion;
        }
    }

    public static class ClientSettingsSerializer
    {
        /// <summary>
        /// Created once for the struct type and shared by ToXmlString and FromXmlString.
        /// </summary>
        private static XmlSerializer serializer = new XmlSerializer(typeof(ClientSettingsDetails));

        public static string ToXmlString(ClientSettingsDetails settingsDetails)
        {
            string retStr = String.Empty;

            MemoryStream stream = new MemoryStream();
            using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8))
            {
                serializer.Serialize(writer, settingsDetails);
                // The writer's base stream is the MemoryStream created above. ToArray copies every
                // byte written whatever the stream position, so the whole document is decoded.
                stream = (MemoryStream)writer.BaseStream;
                retStr = ClientSettingsSerializer.UTF8ByteArrayToString(stream.ToArray());
                writer.Close();
            }
            return retStr;
        }

        public static ClientSettingsDetails FromXmlString(string clientSettingsXml)
        {
            ClientSettingsDetails hashDetails = new ClientSettingsDetails();

            // Null or empty input skips the serializer and returns a default struct whose three
            // strings are all null.
            if (!String.IsNullOrEmpty(clientSettingsXml))
            {
                using (MemoryStream stream = new MemoryStream(ClientSettingsSerializer.StringToUTF8ByteArray(clientSettingsXml)))
                {
                    // Malformed XML is not caught here, so the serializer's exception reaches the
                    // caller.
                    hashDetails = (ClientSettingsDetails)serializer.Deserialize(stream);
                    stream.Close();
                }
            }
            return hashDetails;
        }

        private static String UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters);

            return (constructedString);
        }

        private static Byte[] StringToUTF8ByteArray(String pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);

            return byteArray;
        }
    }

    public sealed class WorkflowConstants
    {
        public const String Workflow = "Workflow";
        public const String FlowType = "FlowType";
    }
}
