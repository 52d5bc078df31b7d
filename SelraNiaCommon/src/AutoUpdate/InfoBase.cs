using System;
using System.IO;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.AutoUpdate
{
    /// <summary>
    /// Base of the update descriptions that are kept as XML (Update.xml, the local database).
    /// </summary>
    [Serializable]
    public abstract class InfoBase<T> where T : InfoBase<T>
    {
        public static T FromXml(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (T)SerializerFactory.Instance.CreateSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public string ToXml()
        {
            using (StringWriter writer = new StringWriter())
            {
                SerializerFactory.Instance.CreateSerializer(typeof(T)).Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
