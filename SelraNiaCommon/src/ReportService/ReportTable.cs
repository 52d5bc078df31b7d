/*
 * Builds the intermediate XML for the table layout: a Report root holding a Table with a header
 * row followed by one row per item navigator. Each row gets one cell per configured report field,
 * filled from that field's XPath or XQuery. When a field selects several nodes, its cell holds a
 * nested Table of depth 2 whose rows split the nodes into repeating groups. Progress is reported
 * once per item.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Data;
using Microsoft.Xml.XQuery;
using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Utilities;
using SelraNia.Common.Types;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;

namespace SelraNia.Common.ReportService
{
    public class ReportTable : ReportBase
    {
        public ReportTable(Int64 userID, String userName)
            : base(LayoutType.Table, userID, userName)
        {
        }

        #region Override methods

        protected override XmlDocument CreateIntermediateXml()
        {
            XmlDocument intermediate = CreateXmlDocument("Report");
            XmlElement nodeTable = AppendElement(intermediate.DocumentElement, "Table");
            nodeTable.SetAttribute("Depth", "1");
            FillReportTable(nodeTable);
            return intermediate;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(true);
        }

        #endregion


        #region Private methods

        private void FillReportTable(XmlElement node)
        {
            for (Int32 i = 0; i < navigators.Length; i++)
            {
                FireEvent(i);
                // The header row is added only before the first item, so n items give n + 1 rows.
                if (i == 0)
                {
                    XmlElement head = AppendElement(node, "Row");
                    FillReportRow(true, navigators[i], head);
                }
                XmlElement record = AppendElement(node, "Row");
                FillReportRow(false, navigators[i], record);
            }
        }

        private void FillReportRow(Boolean head, XPathNavigator navigator, XmlElement node)
        {
            ReportField rf;
            String value;
            XQueryNavigatorCollection xQueryContext = new XQueryNavigatorCollection();
            xQueryContext.AddNavigator(navigator, XQUERY_DOCUMENT_NAME);

            foreach (ReportDataSet.ReportFieldsRow field in fields)
            {
                rf = ReportHelper.GetField(field.FieldID, field.IsCustom, field.IsResponse);

                value = "";

                if (head)
                {
                    // Headers are the same for all items. Make the table smaller by adding only once. When you print, you obtain a long list of headers.
                    if (field.IsCustom)
                        value = field.FieldName;
                    else
                        value = rf.Caption == null ? rf.Name : rf.Caption;

                    AppendElement(node, "Head", value);
                }
                else if (rf.XQuery == null || rf.XQuery == String.Empty)
                {
                    XPathExpression xPath = navigator.Compile(rf.XPath);

                    // SortOrder stays 0, matching neither Ascending (1) nor Descending (2), when
                    // no SortBy was configured, so only sortable fields get a sort.
                    if (rf.SortBy != null && rf.SortOrder != 0)
                        xPath.AddSort(rf.SortBy, rf.SortOrder, XmlCaseOrder.None, String.Empty, rf.DataType);

                    if (xPath.ReturnType == XPathResultType.NodeSet)
                    {
                        ProcessIterator(navigator.Select(xPath), rf, field, node);
                    }
                    else if (xPath.ReturnType == XPathResultType.Number || xPath.ReturnType == XPathResultType.String)
                    {
                        // Number and string results, such as from a count() expression, become one
                        // plain cell with no width, name or link.
                        value = navigator.Evaluate(xPath).ToString();
                        AppendElement(node, "Cell", value);
                    }
                }
                else
                {
                    // The {0} in the XQuery is replaced by the name under which this item's
                    // navigator was registered, and each element of the result is processed like
                    // an XPath node set.
                    XQueryExpression xQueryExpr = new XQueryExpression(String.Format(rf.XQuery, XQUERY_DOCUMENT_NAME));
                    ProcessIterator(xQueryExpr.Execute(xQueryContext).Select("*"), rf, field, node);
                }
            }
        }

        private void ProcessIterator(XPathNodeIterator iterator, ReportField rf, ReportDataSet.ReportFieldsRow field, XmlElement node)
        {
            // A configured width is used unless it is 0 or HTML columns auto-fit, in which case
            // the width is auto.
            String width = rf.Width != 0 && !IsHtmlColumnsAutoFit() ? rf.Width.ToString() : "auto";

            // Positions the iterator on the first node so that Current is valid below; Count gives
            // the total number of matches regardless of position.
            iterator.MoveNext();
            switch (iterator.Count)
            {
                case 0: 
                    // No match still writes an empty cell so that the column is kept.
                    var cell = AppendElement(node, "Cell");
                    cell.SetAttribute("Width", width);
                    break;
                case 1:
                    String subclass;
                    String value = FormatValue(iterator.Current, out subclass);
                    var cellSingle = AppendElement(node, "Cell", value);
                    cellSingle.SetAttribute("Name", iterator.Current.Name);
                    cellSingle.SetAttribute("Width", width);
                    if (!string.IsNullOrEmpty(subclass))
                    {
                        cellSingle.SetAttribute("Subclass", subclass);    
                    }
                    if (HasLink(field))
                        AddDocumentLink(cellSingle, iterator.Current);
                    break;
                default:
                    var cellSingleLine = AppendElement(node, "Cell");
                    var cellInner = AppendElement(cellSingleLine, "Table");
                    cellInner.SetAttribute("Depth", "2");
                    XmlElement row = null;
                    int count = 0;

                    // The first node's name marks where each nested row starts: nodes A, B, A, B
                    // give two rows of two cells.
                    var nodeName = iterator.Current.Name;
                    var isActivity = field.FieldID == (long)ReportFieldID.Activities;

                    do
                    {
                        if (iterator.Current.Name.CompareTo(nodeName) == 0)
                        {
                            // For the activities field, only nodes whose sibling TStamp equals
                            // TRANSACTION_TIMESTAMP count toward the limit; other groups still get
                            // rows.
                            if (!isActivity
                                || (isActivity && TRANSACTION_TIMESTAMP.Equals(ReportHelper.ExtractTimestamp(iterator.Current))))
                            {
                                ++count;
                            }

                            // A non-zero field Count caps the rows: with Count 2 and nodes A, B,
                            // A, B, A, B, the third A stops the loop after two rows.
                            if (count > field.Count && field.Count != 0)
                                break;
                            row = AppendElement(cellInner, "Row");
                        }

                        value = FormatValue(iterator.Current, out subclass);
                        var cellLine = AppendElement(row, "Cell", value);
                        cellLine.SetAttribute("Name", iterator.Current.Name);
                        cellLine.SetAttribute("Width", width);
                        if (HasLink(field))
                            AddDocumentLink(cellLine, iterator.Current);

                    } while (iterator.MoveNext());
                    break;
            }
        }

        #endregion

    }
}
