/*
 * Base for every ribbon piece that writes XML and belongs to a RibbonExtension; subclasses supply
 * Enabled and use WriteAttribute to emit ribbon-style attribute values.
 */
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    public abstract class BaseRibbonComponent : XmlWritingComponent
    {
        protected RibbonExtension _ribbonExtension;

        public abstract bool Enabled { get; set; }
        protected BaseRibbonComponent(RibbonExtension re)
        {
            _ribbonExtension = re;
        }

        public RibbonExtension RibbonExtension
        {
            get { return _ribbonExtension; }
        }

        /// <summary>
        /// Bools become "1" or "0", so value false gives name="0"; any other type uses ToString, so
        /// a null reference value throws NullReferenceException.
        /// </summary>
        protected void WriteAttribute<T>(XmlWriter writer, string name, T value)
        {
            string val;
            if (typeof(T).Equals(typeof(bool)))
            {
                val = (bool)(object)value ? "1" : "0";
            }
            else
            {
                val = value.ToString();
            }
            writer.WriteAttributeString(name, val);
        }
    }
}
