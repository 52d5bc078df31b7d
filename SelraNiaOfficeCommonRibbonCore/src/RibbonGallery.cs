/*
 * Describes a gallery list control. It adds grid layout and item display settings, kept in its own
 * fields except the size string, which lives in PropertyStorage. It writes them after the
 * inherited list and drop-down attributes. Item height and width are not written as values; the
 * element instead names the GetItemHeight and GetItemWidth callbacks.
 */
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    public class RibbonGallery : RibbonListControl, IItemSize
    {
        /// <summary>
        /// _rows starts at 0, so no rows attribute is written until it is set to 1 or more. _cols
        /// starts at 1, so a columns attribute is written unless it is set below 1.
        /// </summary>
        private int _rows;
        private int _cols = 1;
        private bool _invalidateContentOnDrop;
        /// <summary>
        /// Exposed through IItemSize; WriteXmlAttributes writes callback names for height and width
        /// rather than these values.
        /// </summary>
        private int _itemHeight;
        private int _itemWidth;
        private bool _showItemImage = true;
        private bool _showItemLabel = true;

        public RibbonGallery(RibbonExtension re)
            : base(re)
        {
        }

        public string SizeString
        {
            get { return this.PropertyStorage.SizeString; }
            set { this.PropertyStorage.SizeString = value; }
        }

        public int Rows
        {
            get { return _rows; }
            set
            {
                _rows = value;
            }
        }


        public int Columns
        {
            get { return _cols; }
            set { _cols = value; }
        }

        public bool InvalidateContentOnDrop
        {
            get { return _invalidateContentOnDrop; }
            set
            {
                _invalidateContentOnDrop = value;
            }
        }

        public int ItemHeight
        {
            get { return _itemHeight; }
            set { _itemHeight = value; }
        }

        public int ItemWidth
        {
            get { return _itemWidth; }
            set { _itemWidth = value; }
        }

        public bool ShowItemImage
        {
            get { return _showItemImage; }
            set { _showItemImage = value; }
        }

        public bool ShowItemLabel
        {
            get { return _showItemLabel; }
            set { _showItemLabel = value; }
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("gallery");
        }

        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            // Values below 1 suppress the attribute. For example, Columns = 0 writes nothing,
            // while Columns = 3 writes columns="3".
            if (_cols >= 1)
            {
                WriteAttribute<int>(writer, "columns", _cols);
            }
            if (_rows >= 1)
            {
                WriteAttribute<int>(writer, "rows", _rows);
            }
            // These three booleans are written every time, including when they still hold their
            // defaults.
            WriteAttribute<bool>(writer, "showItemImage", _showItemImage);
            WriteAttribute<bool>(writer, "showItemLabel", _showItemLabel);
            WriteAttribute<bool>(writer, "invalidateContentOnDrop", _invalidateContentOnDrop);
            WriteAttribute<string>(writer, "getItemHeight", "GetItemHeight");
            WriteAttribute<string>(writer, "getItemWidth", "GetItemWidth");

            // A null or empty SizeString leaves the attribute out.
            if (!string.IsNullOrEmpty(SizeString))
            {
                WriteAttribute<string>(writer, "sizeString", SizeString);
            }
        }
    }
}
