/*
 * Holds the settings for one report column: how its value is selected from an item's XML (by
 * XPath, or by XQuery when one is set), how node lists are sorted, and its caption, width, link
 * flag and the document types it applies to. ReportHelper fills instances from the fields
 * configuration file or builds custom ones, and ReportTable reads them when filling cells.
 */
using System;
using System.Xml.XPath;
using System.Collections.Generic;
using SelraNia.Common.Types;

namespace SelraNia.Common.ReportService {
    /// <summary>
    /// Represents a single report field.
    /// </summary>
    public class ReportField {
        public const Int64 NamedFieldID = -1;

        private Int64 id;
        private String name;
        private String caption;
        private String xPath;
        private String xQuery;
        private String sortBy;
        private XmlSortOrder sortOrder;
        private XmlDataType dataType;
        private String rawDataType;
        private Boolean isLink;
        private Int32 width;
        /// <summary>
        /// Starts empty so the loader can add parsed document types to it directly.
        /// </summary>
        private List<DocTypeEnum> docTypes = new List<DocTypeEnum>();

        public ReportField() {
        }

        public ReportField(Int64 id, String name, String xPath) {
            this.id = id;
            this.name = name;
            this.caption = name;
            this.xPath = xPath;
        }

        public Int64 ID {
            get { return id; }
            set { id = value; }
        }

        public List<DocTypeEnum> DocTypes {
            get { return docTypes; }
            set { docTypes = value; }
        }

        public String Name {
            get { return name; }
            set { name = value; }
        }

        public String Caption {
            get { return caption; }
            set { caption = value; }
        }

        public String XPath {
            get { return xPath; }
            set { xPath = value; }
        }

        /// <summary>
        /// When not empty, ReportTable uses it in place of XPath, with {0} replaced by the XQuery
        /// document name.
        /// </summary>
        public String XQuery {
            get { return xQuery; }
            set { xQuery = value; }
        }

        public String SortBy {
            get { return sortBy; }
            set { sortBy = value; }
        }

        /// <summary>
        /// Left at 0 unless a SortBy value was configured; ReportTable sorts only when this is
        /// non-zero.
        /// </summary>
        public XmlSortOrder SortOrder {
            get { return sortOrder; }
            set { sortOrder = value; }
        }

        public XmlDataType DataType {
            get { return dataType; }
            set { dataType = value; }
        }
        
        /// <summary>
        /// Keeps the configured text even when DataType falls back to Text or is never parsed.
        /// </summary>
        public String RawDataType {
            get { return rawDataType; }
            set { rawDataType = value; }
        }

        public Boolean IsLink {
            get { return isLink; }
            set { isLink = value; }
        }

        /// <summary>
        /// 0 means no fixed width, and ReportTable then writes auto.
        /// </summary>
        public Int32 Width {
            get { return width; }
            set { width = value; }
        }

    }
}
