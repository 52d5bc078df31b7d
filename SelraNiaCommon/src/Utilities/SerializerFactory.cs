using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace SelraNia.Common.Utilities
{
    /// <summary>
    /// Provides a shared XmlSerializerFactory for creating xml serializers.
    /// </summary>
    public class SerializerFactory
    {
        /// <summary>
        /// A single factory is shared by the whole process, so serializers it creates can be reused
        /// across callers.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly XmlSerializerFactory m_instance = new XmlSerializerFactory();

        public static XmlSerializerFactory Instance
        {
            [DebuggerNonUserCode]
            get { return m_instance; }
        }


        /// <summary>
        /// Never returns null; it falls back to a directly constructed serializer.
        /// </summary>
        public static XmlSerializer CreateSerializer(Type type)
        {
            XmlSerializer serializer = Instance.CreateSerializer(type);

            // fall back to a new serializer if the factory returns a null value
            if (serializer == null)
            {
                serializer = new XmlSerializer(type);
            }

            return serializer;
        }
    }
}
