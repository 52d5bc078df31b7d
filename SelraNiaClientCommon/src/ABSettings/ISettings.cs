/*
 * Declares three settings members: one parameterless and two taking an XmlDocument, one of which
 * returns a list of nodes.
 */
using System.Collections.Generic;
using System.Xml;

namespace SelraNia.Client.Common.ABSettings
{
    public interface ISettings
    {
        void GetNonSerializedSettings();

        void SetNonDeserializedSettings(XmlDocument doc);

        List<XmlNode> GetNonDeserializedSettings(XmlDocument doc);
    }
}
